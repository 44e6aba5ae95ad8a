/*
 * The player's files under Application.persistentDataPath: saves (one folder per save, holding
 * the game and its map), and the Workshop folders of maps and scenarios (one folder per item id).
 * Files are JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
            List<DataCollection> saves = new List<DataCollection>();
            foreach (string folder in Directory.GetDirectories(GetAndCreateCloudSubDir()))
            {
                string gamePath = Path.Combine(folder, scenarioFilename);
                if (!File.Exists(gamePath))
                    continue;

                DataCollection data = new DataCollection
                {
                    dataType = DataCollection.DataType.Save,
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

            UGS_Manager.OnSavesLoaded?.Invoke(saves);
        }
    }
}
