/*
 * Slides a sword from pos1 to pos2, turned toward the side pos2 lies on, with an eased step each
 * frame. While the easing reports its 1.35 target reached it plays the hit sound; once the value
 * reaches 1.5 it spawns a blood burst and destroys itself.
 */
using UnityEngine;

public class MapSword : MonoBehaviour
{
    public Vector3 pos1;
    public Vector3 pos2;
    public float lerpValue;

    public void Init(Vector3 pos1, Vector3 pos2)
    {
        if (pos2.x >= pos1.x)
            transform.eulerAngles += new Vector3(0, 0, -90);
        else if (pos2.x < pos1.x)
            transform.eulerAngles += new Vector3(0, 0, 90);

        this.pos1 = pos1;
        this.pos2 = pos2;
        transform.position = Vector3.Lerp(pos1, pos2, 0);
        lerpValue = 0;
    }

    public void SwingHit()
    {
        MousePointer.Instance.GetComponent<AudioSource>().PlayOneShot(AudioClipHandler.Instance.GetArmyHitClip());
    }

    public void SwingOver()
    {
        ParticleSpawner.Instance.SpawnBloodBurst(new Vector4(transform.position.x, transform.position.y, 3, 0));
    }

    public void LateUpdate()
    {
        // Vector3.Lerp clamps, so beyond 1 the sword rests at pos2.
        transform.position = Vector3.Lerp(pos1, pos2, lerpValue);
        lerpValue = Easings.InOutCubic(lerpValue, 1.35f, out bool reached, 0.075f);
        if (reached)
        {
            SwingHit();
            if (lerpValue >= 1.5f)
            {
                SwingOver();
                Destroy(gameObject);
            }
                
        }
    }
}
