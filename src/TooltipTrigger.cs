/*
 * Tooltip of an interface element. description_key names the Loc table text it shows; tooltipList
 * holds the fixed tooltip texts, such as the Workshop tag names. An observing bubble moves by the
 * offset its owner gives while it follows a group of elements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TooltipTrigger : MonoBehaviour
{
    public string description_key;

    [SerializeField] public GameObject currentBubble;

    public Dictionary<string, string> tooltipList = new Dictionary<string, string>
    {
        { "Workshop.TagHistorical", SteamWorkshop.TAG_M_HISTORICAL },
        { "Workshop.TagAlternative_History", SteamWorkshop.TAG_M_ALT_HISTORY },
        { "Workshop.TagFantasy", SteamWorkshop.TAG_M_FANTASY },
        { "Workshop.TagModern_Day", SteamWorkshop.TAG_M_MODERN },
    };

    public Func<float> observedOffset;
    public float baseY;

    public void DestroyCurrentBubble()
    {
        if (currentBubble != null)
            Destroy(currentBubble);
        currentBubble = null;
    }

    /// <summary>
    /// Keeps this element beside the given ones, shifted vertically by what offset returns.
    /// </summary>
    public void observeChildrenOf(List<RectTransform> transforms, Func<float> offset)
    {
        observedOffset = offset;
        baseY = transform.localPosition.y;
    }

    public void LateUpdate()
    {
        if (observedOffset == null)
            return;
        Vector3 position = transform.localPosition;
        position.y = baseY + observedOffset();
        transform.localPosition = position;
    }
}
