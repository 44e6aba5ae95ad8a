/*
 * Shows the average frame rate, refreshed every pollingTime seconds of unscaled time, and asks the
 * engine for a 60 FPS target.
 */
using UnityEngine;
using TMPro;

public class FPSCounter : MonoBehaviour
{
    public float pollingTime = 0.5f; // Update FPS every 0.5 seconds
    public float time;
    public int frameCount;
    public TextMeshProUGUI fpsText;

    public void Start() {
        Application.targetFrameRate = 60;
    }

    public void Update()
    {
        time += Time.unscaledDeltaTime;
        frameCount++;

        if (time >= pollingTime)
        {
            fpsText.text = Mathf.RoundToInt(frameCount / time).ToString() + " FPS";

            // The time past pollingTime is kept. For example, 30 frames in 0.5 s shows 60.
            time -= pollingTime;
            frameCount = 0;
        }
    }
}
