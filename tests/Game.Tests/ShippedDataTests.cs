using System.IO;
using UnityEngine;

// Loads the shipped data into the test process, as the map scene's DataLoader does, for the tests that call the
// game's code in process.
public static class ShippedDataTests
{
    // The paths are set before anything touches DataManager, whose static initialiser reads English.str. The data
    // loads once per process (a second load would checksum the same files twice), so a run that already loaded it
    // keeps it. The map path is the one that the scene gives DataLoader in its inspector fields.
    internal static void EnsureLoaded()
    {
        if (XMLLoader.fileHashDictionary.Count > 0)
            return;
        EngineHost.SetPaths(StartRun.Assets(), Path.Combine(Path.GetTempPath(), "ShippedDataTests"));
        var go = new GameObject("DataLoader");
        go.SetActive(false);
        DataLoader loader = go.AddComponent<DataLoader>();
        loader.m_mapFilepath = "/Data/English/Maps/Mini";
        loader.m_mapFilename = "/Map.xml";
        go.SetActive(true);
    }
}
