/*
 * Saves and restores game state by binary-serializing a SaveGameData snapshot, Base64-encoding it
 * and wrapping it in an XML document with a version header. Loading reads that XML wrapper for
 * .PM20SAVE files and treats any other extension as a raw binary stream, then deserializes through
 * a custom binder. After deserializing, it loads the map scene and defers starting the game until
 * a new map instance exists. GetSaveGameInfo reads only the header and returns negative save
 * versions for files it cannot describe.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public static class SaveAndLoadGame
{
    /// <summary>
    /// Root of the XML save document; saveData holds the BinaryFormatter output as Base64 text, so
    /// binary data can sit inside an XML element.
    /// </summary>
    [XmlRoot("SaveGame")]
    public class SaveGameFile
    {
        [XmlElement("Header")]
        public SaveGameHeader header;
        [XmlElement("SaveData")]
        public string saveData;
    };

    /// <summary>
    /// Read on its own by GetSaveGameInfo, without decoding the payload.
    /// </summary>
    public class SaveGameHeader
    {
        [XmlElement("SaveVersion")]
        public int saveVersion;
        [XmlElement("GameVersion")]
        public string gameVersion;
    };

    /// <summary>
    /// Must stay [Serializable] for BinaryFormatter, and every field type it reaches must be
    /// serializable too.
    /// </summary>
    [Serializable]
    public class SaveGameData
    {
        // Ideally this would be a dictionary (not a list), but Unity can't serialize
        // an iPhoneDictionary with the null key being a valid key.
        public List<CPlayerInfo> playerInfo = null;
        public int currentPlayer;
        public int currentWeek;
        public int weekGoal;
        public int m_difficulty;
        public float m_startingFundsMultiplier;
        public int gameSpeed;
        public PollingData[] weeklyPollingData;
        public Dictionary<int, Dictionary<string, IssueImportanceModifiers>> mapIssueImportanceModifiers;
        public Dictionary<int, OperativeAdjustments> mapOperativeAdjustments;
        public List<CAd> adList;
        public List<CPoliticalActivist> activistList;
        public List<COperative> operativeList;
        public List<NewsItem> newsItems;
        public List<CRandomEvent> randomEvents;
        public List<MapEvent> mapEvents;
        public List<int> strategyMapData;
        public List<int> winningCandidateEachWeek;
        public List<int> cachedCoinFlips;
    };

    /// <summary>
    /// For a name such as "slot1", this deletes Saves/slot1.PMSAVE if it exists and writes
    /// Saves/slot1.PM20SAVE, so an older-format file with the same base name does not remain beside
    /// the new one.
    /// </summary>
    public static void SaveGame(string saveGameFileName)
    {
        SaveGameData saveData = World.g_World.CreateSaveState();

        StringBuilder saveDir = new StringBuilder();
        saveDir.Append(saveGameFileName);
        // The builder is converted to a string here, before the next Append, so this path gets
        // only ".PMSAVE" and not both extensions.
        string saveFilePath = saveDir + ".PMSAVE";
        saveDir.Append(".PM20SAVE");

        BinaryFormatter bfRawData = new BinaryFormatter();
        string saveGameFileDir = Helpers.GetUserDataDir("/Saves");
        string rawDataFilePath = Path.Combine(saveGameFileDir, saveDir.ToString());
        // Has no effect if the folder already exists; it must run before the delete and the XML
        // write.
        Directory.CreateDirectory(saveGameFileDir);

        saveFilePath = Path.Combine(saveGameFileDir, saveFilePath);
        if (File.Exists(saveFilePath))
        {
            File.Delete(saveFilePath);
        }

        MemoryStream savedGameStream = new MemoryStream();
        bfRawData.Serialize(savedGameStream, saveData);
        savedGameStream.Close();

        SaveGameFile saveFile = new SaveGameFile();
        saveFile.header = new SaveGameHeader();
        saveFile.header.gameVersion = Application.version;
        saveFile.header.saveVersion = 1;
        // MemoryStream.GetBuffer still works after Close.
        saveFile.saveData = Convert.ToBase64String(savedGameStream.GetBuffer());

        XMLSaver.SaveXML(rawDataFilePath, saveFile);
    }

    /// <summary>
    /// Writes a caller-supplied snapshot to an exact path, without adding an extension or removing
    /// an older .PMSAVE file.
    /// </summary>
    public static void SaveGame(SaveGameData saveData, string saveFilePath)
    {
        BinaryFormatter bfRawData = new BinaryFormatter();
        Directory.CreateDirectory(Path.GetDirectoryName(saveFilePath));
        MemoryStream savedGameStream = new MemoryStream();
        bfRawData.Serialize(savedGameStream, saveData);
        savedGameStream.Close();

        SaveGameFile saveFile = new SaveGameFile();
        saveFile.header = new SaveGameHeader();
        saveFile.header.gameVersion = Application.version;
        saveFile.header.saveVersion = 1;
        saveFile.saveData = Convert.ToBase64String(savedGameStream.GetBuffer());

        XMLSaver.SaveXML(saveFilePath, saveFile);
    }

    /// <summary>
    /// saveVersion is -1 for a .PMSAVE file, which has no header, and -2 for any other extension or
    /// when a .PM20SAVE file fails to load as XML.
    /// </summary>
    public static void GetSaveGameInfo(string saveGameFileName, out string gameVersion, out int saveVersion)
    {
        // The comparison is case-sensitive, so "slot1.pm20save" falls through to the -2 result.
        if (Path.GetExtension(saveGameFileName) == ".PM20SAVE")
        {
            var saveFilePath = Path.Combine(Helpers.GetUserDataDir("/Saves"), saveGameFileName);
            var pluginsValid = false;
            var miniGamePluginsValid = false;

            SaveGameFile saveFile = XMLLoader.LoadXML<SaveGameFile>(saveFilePath, pluginsValid, miniGamePluginsValid);
            if (saveFile != null)
            {
                gameVersion = saveFile.header.gameVersion;
                saveVersion = saveFile.header.saveVersion;
                return;
            }
        }
        else
        if (Path.GetExtension(saveGameFileName) == ".PMSAVE")
        {
            gameVersion = "";
            saveVersion = -1;
            return;
        }

        gameVersion = "";
        saveVersion = -2;
    }

    public static void LoadGame(string saveGameFileName)
    {
        Stream dataFile = null;
        string saveGameFileDir = Helpers.GetUserDataDir("/Saves");
        string saveGameFilePath = Path.Combine(saveGameFileDir, saveGameFileName);

        if (Path.GetExtension(saveGameFileName) == ".PM20SAVE")
        {
            var pluginsValid = false;
            var miniGamePluginsValid = false;
            SaveGameFile loadedFile = XMLLoader.LoadXML<SaveGameFile>(saveGameFilePath, pluginsValid, miniGamePluginsValid);
            if (loadedFile != null)
            {
                string gameVersion = loadedFile.header.gameVersion;
                int saveVersion = loadedFile.header.saveVersion;
                dataFile = new MemoryStream(Convert.FromBase64String(loadedFile.saveData));
            }
        }
        else
        {
            // Any extension other than .PM20SAVE is opened as a raw binary stream with no XML
            // wrapper.
            dataFile = new FileStream(saveGameFilePath, FileMode.Open, FileAccess.Read);
        }

        // Stays null only when the XML load returned null, and in that case nothing is loaded and
        // no scene change happens.
        if (dataFile != null)
        {
            BinaryFormatter bfRawData = new BinaryFormatter { Binder = new Helpers.GameDataBinder() };
            Directory.CreateDirectory(saveGameFileDir);

            // The cast throws if the stream deserializes to a different type.
            SaveGameData save = (SaveGameData)bfRawData.Deserialize(dataFile);
            dataFile.Close();

            // The old map reference is captured before LoadScene, because the wait condition below
            // needs it to tell the replaced map from the new one. StartGame runs only once
            // CMap.g_CMap is non-null and differs from this reference, so it never starts against
            // the previous scene's map.
            CMap oldMap = CMap.g_CMap;
            SceneManager.LoadScene("MapScene");
            Game.g_game.DelayFunctionUntil(() => 
            {
                Game.g_game.StartGame(true, save);
            },
            () => 
            {
                return CMap.g_CMap != null && CMap.g_CMap != oldMap;
            });
        }
    }
}
