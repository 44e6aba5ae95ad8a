using UnityEngine;

/// <summary>
/// Shakes this object around where it is: strength is the largest offset, vibrato the number of
/// direction changes over the whole shake and randomness (0 to 180 degrees) how far each new
/// direction may stray from the opposite of the last. The offset fades out over duration.
/// </summary>
public class ScreenShake : MonoBehaviour
{
    public float duration;
    public float strength;
    public int vibrato;
    public float randomness;

    public float timeLeft;
    public float angle;
    public float changeTimer;
    public Vector3 offset;

    public void Shake(float duration, float strength, int vibrato, float randomness)
    {
        this.duration = duration;
        this.strength = strength;
        this.vibrato = vibrato;
        this.randomness = randomness;
        timeLeft = duration;
        changeTimer = 0;
        angle = Random.Range(0f, 360f);
    }

    public void LateUpdate()
    {
        if (timeLeft <= 0)
            return;

        transform.localPosition -= offset;
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            offset = Vector3.zero;
            return;
        }

        changeTimer -= Time.deltaTime;
        if (changeTimer <= 0)
        {
            changeTimer = duration / System.Math.Max(vibrato, 1);
            angle += 180f + Random.Range(-randomness, randomness);
        }

        float size = strength * timeLeft / duration;
        offset = new Vector3(System.MathF.Cos(angle * Mathf.Deg2Rad), System.MathF.Sin(angle * Mathf.Deg2Rad), 0) * size;
        transform.localPosition += offset;
    }
}
