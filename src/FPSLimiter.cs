using UnityEngine;

public class FPSLimiter : MonoBehaviour
{
    public void Awake()
    {
        // Ensure we're capping to 60 FPS
        Application.targetFrameRate = 60;
    }
}
