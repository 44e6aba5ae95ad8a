using UnityEngine;

public class GameSounds : MySingleton<GameSounds> {

    public AnimationCurve zoomSoundCurve; //public class variable
    public AudioClip warDeclaration;
    public AudioClip peaceResolution;
    public AudioClip allianceJoin;
    public AudioClip puppetSound;
    public AudioClip death;
    public AudioClip spawn;
    public AudioClip coins;
    public AudioSource audioSource;

    public override void Awake() {
        base.Awake();
        // Always takes the first AudioSource on the object; the object must carry at least one or
        // this throws.
        audioSource = GetComponents<AudioSource>()[0];
    }

    public void OnDisable() {

    }

    /// <summary>
    /// Receives the clamped camera zoom and its limits (1 to 500) every frame from CameraMovement.
    /// </summary>
    public void UpdatePopupVolume(float zoom, Vector2 limits) {
        // The curve maps the zoom's place between the limits (0 closest, 1 farthest) to a volume.
        audioSource.volume = zoomSoundCurve.Evaluate(Mathf.InverseLerp(limits.x, limits.y, zoom));
    }

    // Sound Effects
    // changed to use the parameterless method categories and separate into their own calls. This is necessary for them to be used on button components.

    public void PlayWarSound() {
    }

    public void PlayPeaceSound() {
    }

    public void PlayAllyJoinSound() {
    }

    /// <summary>
    /// PlayOneShot lets overlapping effects stack on the single source instead of cutting each
    /// other off.
    /// </summary>
    public void PlayDeathSound() {
        audioSource.PlayOneShot(death);
    }

    public void PlaySpawnSound() {
        audioSource.PlayOneShot(spawn);
    }

    public void PlayCoinSound() {
        audioSource.PlayOneShot(coins);
    }

    public void PlayPuppetSound() {
        audioSource.PlayOneShot(puppetSound);
    }

}
