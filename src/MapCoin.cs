/*
 * Flies a coin from start to end with an eased step each frame while spinning it at 500 degrees a
 * second; once the easing reports the target reached, it plays a hit sound, bursts particles
 * shaped like the coin sprite, shakes the screen and destroys itself.
 */
using UnityEngine;

public class MapCoin : MonoBehaviour
{
    public Vector3 start;
    public Vector3 end;
    public float lerpValue;
    [SerializeField] public ParticleSystem particles;
    [SerializeField] public GameObject coinSprite;

    public void Init(Vector3 start, Vector3 end)
    {
        this.start = start;
        this.end = end;

        // Lerp at 0 is start, so the coin begins there.
        transform.position = Vector3.Lerp(start, end, 0);
        lerpValue = 0;
    }

    public void SwingHit()
    {
        MousePointer.Instance.GetComponent<AudioSource>().PlayOneShot(AudioClipHandler.Instance.GetArmyHitClip());
        var newParticle = Instantiate(particles, transform.position, Quaternion.identity);
        var shape = newParticle.shape;
        shape.texture = ParticleSpawner.Instance.coinSprite.texture;
        newParticle.transform.localScale *= 50;
        MousePointer.Instance.GetComponent<ScreenShake>().Shake(0.35f, 2, 20, 30);
    }

    public void SwingOver()
    {
        Destroy(gameObject);
    }

    public void LateUpdate()
    {
        transform.position = Vector3.Lerp(start, end, lerpValue);
        lerpValue = Easings.InOutCubic(lerpValue, 1f, out bool reached);
        
        if (reached)
        {
            SwingHit();
            SwingOver();
        }

        transform.eulerAngles += new Vector3(0, 0, 500 * Time.deltaTime);
    }
}
