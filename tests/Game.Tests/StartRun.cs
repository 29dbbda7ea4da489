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

    /// <summary>How the README starts a copy: its own user folder (new unless given) on the Steam folder given (new unless given).</summary>
    public static ProcessStartInfo StartInfo(string userDir = null, string steamDir = null, string steamUser = null, string steamName = null, string args = "")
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
        if (steamName != null)
            info.EnvironmentVariables["STEAM_STANDIN_NAME"] = steamName;
        return info;
    }

    public static string Run(string script, string userDir = null, string steamDir = null, string steamUser = null, string args = "")
    {
        using (Process process = Process.Start(StartInfo(userDir, steamDir, steamUser, null, args)))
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
