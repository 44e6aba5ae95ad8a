/*
 * The player's files under Application.persistentDataPath: saves (one folder per save, holding
 * the game and its map), and the Workshop folders of maps and scenarios (one folder per item id).
 * The map editor saves its maps with the Workshop's; the setup saves scenarios in
 * StreamingAssets/Maps. Files are JSON; the lists are announced through UGS_Manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace UGS
{
    public class UGS_CloudFile
    {
        public static readonly UGS_CloudFile Instance = new UGS_CloudFile();

        public const string mapFilename = "map.json";
        public const string scenarioFilename = "scenario.json";
        public const string previewFilename = "preview.png";

        public static string mapDirectory => Application.persistentDataPath + "/Workshop/Maps/";
        public static string scenarioDirectory => Application.persistentDataPath + "/Workshop/Scenarios/";

        public static T LoadFile<T>(string path)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }

        /// <summary>
        /// The saves folder, created when missing.
        /// </summary>
        public string GetAndCreateCloudSubDir()
        {
            string path = Application.persistentDataPath + "/Saves";
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Reads every save folder (newest first) and hands the list to UGS_Manager.OnSavesLoaded.
        /// </summary>
        public void GetSavedData()
        {
            // Only saves of a version this one loads (Constants.compatibleGameVersionsForSave).
            UGS_Manager.OnSavesLoaded?.Invoke(ReadFolders(DataCollection.DataType.Save, scenarioFilename, GetAndCreateCloudSubDir())
                .FindAll(save => Constants.compatibleGameVersionsForSave[Application.version].Contains(save.gameData.version)));
        }

        /// <summary>
        /// The maps (the editor's and the cached Workshop ones), for UGS_Manager.OnMapsLoaded.
        /// </summary>
        public void GetMapData()
        {
            UGS_Manager.OnMapsLoaded?.Invoke(ReadFolders(DataCollection.DataType.Map, mapFilename, mapDirectory));
        }

        /// <summary>
        /// The scenarios saved from the setup (StreamingAssets/Maps) and the Workshop ones, for
        /// UGS_Manager.OnScenariosLoaded.
        /// </summary>
        public void GetScenarioData()
        {
            UGS_Manager.OnScenariosLoaded?.Invoke(ReadFolders(DataCollection.DataType.Scenario, scenarioFilename, Application.streamingAssetsPath + "/Maps", scenarioDirectory));
        }

        /// <summary>
        /// One entry per folder of the directories that holds fileName (with its preview.png), newest first.
        /// </summary>
        List<DataCollection> ReadFolders(DataCollection.DataType type, string fileName, params string[] directories)
        {
            List<DataCollection> saves = new List<DataCollection>();
            foreach (string folder in directories.Where(Directory.Exists).SelectMany(Directory.GetDirectories))
            {
                string gamePath = Path.Combine(folder, fileName);
                if (!File.Exists(gamePath))
                    continue;

                DataCollection data = new DataCollection
                {
                    dataType = type,
                    dataSource = GameData.DataSource.Custom,
                    filePath = gamePath,
                    mapName = Path.GetFileName(folder),
                    lastEdited = File.GetLastWriteTime(gamePath),
                    gameData = LoadFile<GameData>(gamePath),
                };

                string previewPath = Path.Combine(folder, previewFilename);
                if (File.Exists(previewPath))
                {
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(File.ReadAllBytes(previewPath));
                    data.mapTexture = texture;
                    data.previewImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    data.previewImagePath = previewPath;
                }
                saves.Add(data);
            }
            saves.Sort((a, b) => b.lastEdited.CompareTo(a.lastEdited));
            return saves;
        }
    }
}
