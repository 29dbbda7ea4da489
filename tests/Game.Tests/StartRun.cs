using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

// Runs the start (stubs/UnityPlayer) as the README does, in its own process, with a typed script and a fresh user
// folder and Steam folder unless given; returns what it printed.
public static class StartRun
{
    public static string Assets([CallerFilePath] string thisFile = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "src", "Assets"));
    }

    public static string NewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Run(string script, string userDir = null, string steamDir = null, string steamUser = null, string args = "")
    {
        var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UnityPlayer.exe") + "\" " + args)
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.EnvironmentVariables["UNITYPLAYER_ASSETS"] = Assets();
        info.EnvironmentVariables["UNITYPLAYER_USERDIR"] = userDir ?? NewFolder();
        info.EnvironmentVariables["STEAM_STANDIN_DIR"] = steamDir ?? NewFolder();
        if (steamUser != null)
            info.EnvironmentVariables["STEAM_STANDIN_USERID"] = steamUser;
        using (Process process = Process.Start(info))
        {
            var error = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(script);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output + error.Result;
        }
    }
}
