// Stand-in for the Steam client's sign-in and its shared state: the settings of the local user and the folder,
// shared by the copies of the game on this machine, that holds lobbies, P2P inboxes, invites, names and stats.
//   STEAM_STANDIN_DIR     the folder (default: <system temp folder>/steam-standin)
//   STEAM_STANDIN_USERID  the local user's 64-bit id (default 76561197960265729)
//   STEAM_STANDIN_NAME    the local user's persona name (default "Player")
// Layout: users/<id> (persona name), inbox/<id>/*.pkt (P2P packets), invites/<id>/*.inv, stats/<id>,
// lobbies/<lobby id>/{owner, meta, members/<id>, data/<key>}.
// Files that another process may read are written under a temporary name and then moved into place.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Steamworks
{
    internal static class Store
    {
        internal const ulong DefaultUserID = 76561197960265729;

        internal static string Root;
        internal static ulong UserID;
        internal static string Name;

        private static readonly int s_processID = Process.GetCurrentProcess().Id;
        private static long s_lastStamp;
        private static int s_seq;

        /// <summary>Reads the settings, writes the user's name, and empties the user's inbox and invites of an earlier run.</summary>
        internal static void Open()
        {
            Root = Environment.GetEnvironmentVariable("STEAM_STANDIN_DIR");
            if (string.IsNullOrEmpty(Root))
            {
                Root = Path.Combine(Path.GetTempPath(), "steam-standin");
            }
            if (!ulong.TryParse(Environment.GetEnvironmentVariable("STEAM_STANDIN_USERID"), out UserID) || UserID == 0)
            {
                UserID = DefaultUserID;
            }
            Name = Environment.GetEnvironmentVariable("STEAM_STANDIN_NAME");
            if (string.IsNullOrEmpty(Name))
            {
                Name = "Player";
            }

            WriteText(Path.Combine(Dir("users"), UserID.ToString()), Name);
            foreach (string stale in Directory.GetFiles(Dir("inbox", UserID.ToString()), "*.pkt"))
            {
                File.Delete(stale);
            }
            foreach (string stale in Directory.GetFiles(Dir("invites", UserID.ToString()), "*.inv"))
            {
                File.Delete(stale);
            }
        }

        /// <summary>A folder under the root, created if missing.</summary>
        internal static string Dir(params string[] parts)
        {
            string dir = Path.Combine(Root, Path.Combine(parts));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A name that sorts after every earlier one made by this process: time stamp, then a counter.</summary>
        internal static string NextStamp()
        {
            s_lastStamp = Math.Max(s_lastStamp + 1, DateTime.UtcNow.Ticks);
            return s_lastStamp.ToString("D19");
        }

        internal static void WriteText(string path, string text)
        {
            WriteBytes(path, Encoding.UTF8.GetBytes(text));
        }

        /// <summary>Writes beside the target under a name no reader looks at, then moves it over the target.</summary>
        internal static void WriteBytes(string path, byte[] data)
        {
            string temp = path + "." + s_processID + "." + (++s_seq) + ".tmp";
            File.WriteAllBytes(temp, data);
            if (File.Exists(path))
            {
                File.Replace(temp, path, null);
            }
            else
            {
                File.Move(temp, path);
            }
        }

        /// <summary>The file's text, or null when it does not exist.</summary>
        internal static string ReadText(string path)
        {
            try
            {
                return File.ReadAllText(path, Encoding.UTF8);
            }
            catch (IOException)
            {
                return null;
            }
        }

        /// <summary>The file names (not paths) in a folder, in ordinal order; none when the folder does not exist.</summary>
        internal static string[] List(string dir, string pattern)
        {
            if (!Directory.Exists(dir))
            {
                return new string[0];
            }
            string[] files = Directory.GetFiles(dir, pattern);
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = Path.GetFileName(files[i]);
            }
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }
    }
}
