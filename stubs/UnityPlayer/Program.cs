// Stand-in for the Unity player's start: `UnityPlayer.exe [script] [+connect_lobby id]` reads the commands from
// the script file, or from standard input; the game reads its own arguments (+connect_lobby) from the command line. Settings: UNITYPLAYER_USERDIR, the user folder (persistentDataPath), by default
// ~/.local/share/ElectionCampaign; UNITYPLAYER_ASSETS, the game's Assets folder, by default the src/Assets of the
// checkout that this program was built in.
using System;
using System.IO;

static class Program
{
    static int Main(string[] args)
    {
        string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        string userDir = Environment.GetEnvironmentVariable("UNITYPLAYER_USERDIR")
            ?? Path.Combine(home, ".local", "share", "ElectionCampaign");
        string assets = Environment.GetEnvironmentVariable("UNITYPLAYER_ASSETS") ?? FindAssets();
        PlayerHost.Boot(assets, userDir);
        using (TextReader script = args.Length > 0 && !args[0].StartsWith("+") ? File.OpenText(args[0]) : Console.In)
        {
            if (new PlayerHost(Console.Out).Run(script))
                UnityEngine.EngineHost.Quit();
        }
        return 0;
    }

    static string FindAssets()
    {
        foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Directory.GetCurrentDirectory() })
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string assets = Path.Combine(dir.FullName, "src", "Assets");
                if (Directory.Exists(assets))
                    return assets;
            }
        }
        throw new DirectoryNotFoundException("src/Assets not found: set UNITYPLAYER_ASSETS");
    }
}
