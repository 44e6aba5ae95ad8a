/*
 * Tints a sprite with the colour of the nation owning the city with the highest total military, at
 * alpha 100/255, or clears it when no city exists.
 */
using System.Linq;
using UnityEngine;

public class BiggestNationHighlight : MonoBehaviour
{
    [SerializeField]
    public SpriteRenderer spriteRenderer;
    public float updateFrequency = 20f;

    public float timer;

    public void Update()
    {
        // Refreshes once timer passes 1/updateFrequency seconds, which is 0.05 s at the default
        // 20; frames in between only add to the timer.
        if(timer >= 1.0f / updateFrequency)
        {
            City cityToDisplayFor = City.all.OrderBy(c => -c.population.totalMilitary.value).FirstOrDefault();
            if(cityToDisplayFor == null)
            {
                spriteRenderer.color = new Color(0, 0, 0, 0);
            } else
            {
                Nation nationToDisplayFor = cityToDisplayFor.nation;

                spriteRenderer.color = new Color(nationToDisplayFor.color.r, nationToDisplayFor.color.g, nationToDisplayFor.color.b, 100f / 255f);
            }

            timer = 0f;
        } else
        {
            timer += Time.deltaTime;
        }
    }
}
