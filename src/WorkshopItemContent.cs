using System.Collections.Generic;
using System.IO;
using Steamworks;

/// <summary>
/// One map or scenario on its way to the Workshop: the data it publishes, its kind and tags, and
/// the ids Steam gives it.
/// </summary>
public class WorkshopItemContent
{
    public DataCollection data;
    public WorkshopItemMode mode;
    public List<string> tags = new List<string>();
    public ulong publishedItemID;
    public string title;
    public string description;

    UGCUpdateHandle_t _updateHandle;

    /// <summary>
    /// Taking an update handle sets the item's title, description, tags, content folder (the
    /// data's folder) and preview on it, so they are what the update submits.
    /// </summary>
    public UGCUpdateHandle_t updateHandle
    {
        get => _updateHandle;
        set
        {
            _updateHandle = value;
            SteamUGC.SetItemTitle(value, title);
            SteamUGC.SetItemDescription(value, description);
            SteamUGC.SetItemTags(value, tags);
            SteamUGC.SetItemContent(value, Path.GetDirectoryName(data.filePath));
            SteamUGC.SetItemPreview(value, data.previewImagePath);
        }
    }
}
