/*
 * Tints the background image and its particles by the local hour: GetValueBasedOnTime passes one
 * easing input for hours 0 to 6 and another for the rest of the day, and the result is used as a
 * grey level.
 */
using System;
using AssetKits.ParticleImage;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundManager : MonoBehaviour
{
    public Image mainBackground;
    [SerializeField] public ParticleImage basicParticles;

    public void Awake()
    {
        mainBackground = GetComponent<Image>();
    }

    // Start is called before the first frame update
    public void Start()
    {
        mainBackground.color = Color.black;
        mainBackground.color += Color.white * GetValueBasedOnTime();
    }

    public void SetImageBrightness()
    {
        float val = GetValueBasedOnTime();
        mainBackground.color = Color.black + Color.white * val;
        // The particles get the inverted grey, so a brighter background gives darker particles,
        // both at the same fixed alpha.
        val = 1f - val;
        basicParticles.topColor = new Color(val, val, val, 0.141f);
        basicParticles.bottomColor = new Color(val, val, val, 0.141f);
    }

    public float GetValueBasedOnTime()
    {
        var hours = DateTime.Now.Hour;
        
        if (hours >= 0 && hours <= 6)
            hours = 0;
        else 
        {
            hours = 12;
        }

        return Easings.OutExpo(0f, hours);
    }
}
