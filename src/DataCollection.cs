using System;
using UnityEngine;

/// <summary>
/// One loadable map, save or scenario file plus its preview texture and parsed game data.
/// </summary>
[Serializable]
public class DataCollection
{
    public DataCollection.DataType dataType;
    public GameData.DataSource dataSource;
    public DateTime lastEdited;
    public string filePath;
    [Space(8)]
    public Texture2D mapTexture;
    public string mapName;
    [Space(10)]
    public GameData gameData;

    public string description;
    public Sprite previewImage;
    public string previewImagePath;
    public string previewImageURL;
    public float waterLevel;
    public DataSourceType sourceType;

    /// <summary>
    /// The name shown in lists, which is also the file or folder name.
    /// </summary>
    public string name { get => mapName; set => mapName = value; }
    public string fileName { get => mapName; set => mapName = value; }
    /// <summary>
    /// Last edit as a round-trip date string.
    /// </summary>
    public string date => lastEdited.ToString("o");
    public Vector2Int size => gameData != null ? new Vector2Int(gameData.width, gameData.height) : new Vector2Int(0, 0);

    /// <summary>
    /// Stores a published item's data in the Workshop folder of its kind under its new id, so it is
    /// found like any subscribed item.
    /// </summary>
    public static void CacheData(WorkshopItemContent item)
    {
        if (item.data == null || item.data.gameData == null)
            return;

        bool scenario = item.mode == WorkshopItemMode.Scenario;
        string folder = (scenario ? UGS.UGS_CloudFile.scenarioDirectory : UGS.UGS_CloudFile.mapDirectory) + item.publishedItemID;
        System.IO.Directory.CreateDirectory(folder);
        string path = System.IO.Path.Combine(folder, scenario ? UGS.UGS_CloudFile.scenarioFilename : UGS.UGS_CloudFile.mapFilename);
        // The map data is this file, named relative to the Workshop folder of its kind
        // (SteamWorkshop.LoadWorkshopScenario resolves it from there).
        item.data.gameData.mapDataPath = System.IO.Path.GetRelativePath(System.IO.Path.GetDirectoryName(folder), path);
        System.IO.File.WriteAllText(path, Newtonsoft.Json.JsonConvert.SerializeObject(item.data.gameData));
    }

    /// <summary>
    /// Returns the translated label for the data type; out-of-range values fall back to an
    /// untranslated "Unknown".
    /// </summary>
    public string GetDataNameLocalized()
    {
        switch (dataType)
        {
            case DataType.Map: return LocalizationManager.Instance.GetTranslatedString("Map", "UI Element");
            case DataType.Save: return LocalizationManager.Instance.GetTranslatedString("Save", "UI Element");
            case DataType.Scenario: return LocalizationManager.Instance.GetTranslatedString("Scenario", "UI Element");
            default: return "Unknown";
        }
    }

    /// <summary>
    /// Untranslated counterpart of the method above, for use where a stable name is needed.
    /// </summary>
    public string GetDataName()
    {
        switch (dataType)
        {
            case DataType.Map: return "Map";
            case DataType.Save: return "Save";
            case DataType.Scenario: return "Scenario";
            default: return "Unknown";
        }
    }

    /// <summary>
    /// Does nothing when no game data is attached or it has no nations.
    /// </summary>
    public void ApplyLocalizationToDataCollection(bool use_key_names)
    {
        if (this.gameData == null)
        {
            return;
        }

        if (gameData.nations != null)
        {
            // Apply localization to normal nations (not tags)
            if (gameData.customLocalizedTextUsesKeys)
            {
                // text was created using keys, just ignore translation file and use the keys and write in english
                LocalizationManager.Instance.ignoreTranslationFile = true;
                // The flag is switched off again right after, so it only affects this one
                // localization pass.
                this.gameData.ApplyLocalizationToGameData();
                LocalizationManager.Instance.ignoreTranslationFile = false;
            }
            else
            {
                // text was created using text and not keys, this requires using the translation file
                this.gameData.ApplyLocalizationToGameData();
            }

            // this is used when we export a texture with localized text to search paths
            if (!Application.isPlaying)
            {
                // Apply localization to tags
                foreach (var nation in gameData.nations)
                {
                    // replace info in tags
                    if (use_key_names)
                    {
                        // Outside play mode names are rewritten in place, so the data should not
                        // be reused afterwards as the untouched source.
                        nation.name = Nation.GetExtraInfoFromString(nation.name);
                    }
                    else
                    {
                        nation.name = LocalEditorLib.GetLocalizedOrKeyText(nation.name, false, null, false, Nation.dynamicPlayerFallbackName);
                    }
                }
            }
        }
    }

    public enum DataType
    {
        Map,
        Save,
        Scenario
    }
}
