using System;

/// <summary>
/// Stepwise easings. Each call takes the current eased value, finds where it lies on the curve
/// from 0 to target, moves that progress on by step and returns the eased value there. Called once
/// a frame, the value follows the curve from 0 to target in about 1 / step frames.
/// </summary>
public static class Easings
{
    public const float DEFAULT_STEP = 0.02f;

    /// <summary>
    /// Cubic ease-in-out. reached turns true once the progress passes the end of the curve; the
    /// curve keeps rising past target (1 + 4 (t - 1)^3), so further calls go on beyond it.
    /// </summary>
    public static float InOutCubic(float value, float target, out bool reached, float step = DEFAULT_STEP)
    {
        if (target == 0f)
        {
            reached = true;
            return target;
        }

        double y = value / (double)target;
        // Inverse of the curve: 4 t^3 below the middle, 1 - (2 - 2t)^3 / 2 above it.
        double t = y < 0.5 ? Math.Cbrt(y / 4.0) : 1.0 - Math.Cbrt(2.0 * (1.0 - y)) / 2.0;
        t += step;

        double eased = t < 0.5 ? 4.0 * t * t * t : 1.0 - Math.Pow(-2.0 * t + 2.0, 3) / 2.0;
        // Compared on the curve, where float rounding of the fed-back value is tiny.
        reached = eased >= 1.0 - 1e-6;
        return (float)(eased * target);
    }

    /// <summary>
    /// Exponential ease-out (1 - 2^(-10 t)): fast at the start, slowing towards target. OutExpo(0,
    /// 12) gives 12 * (1 - 2^-0.2), about 1.55; OutExpo(0, 0) gives 0.
    /// </summary>
    public static float OutExpo(float value, float target, float step = DEFAULT_STEP)
    {
        if (target == 0f)
            return target;

        double y = value / (double)target;
        if (y >= 1.0)
            return target;

        double t = -Math.Log(1.0 - y, 2.0) / 10.0 + step;
        double eased = t >= 1.0 ? 1.0 : 1.0 - Math.Pow(2.0, -10.0 * t);
        return (float)(eased * target);
    }
}
