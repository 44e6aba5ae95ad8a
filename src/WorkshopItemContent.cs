using System.Collections.Generic;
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
    public UGCUpdateHandle_t updateHandle;
}
