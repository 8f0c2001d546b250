/*
 * Locates a Steam game's install folder: reads Steam's path from the current user's registry,
 * scans libraryfolders.vdf for library roots, takes the first root holding the app's manifest, and
 * resolves the install directory from it. Every failure, including thrown exceptions, comes back
 * as a GamePathResult with Success false and a reason.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace NoMansSaveEditor.Steam
{
    public static class GameFinder
    {
        /// <summary>
        /// Success true pairs with a non-null Path and null Reason; failures carry a null Path and
        /// a Reason.
        /// </summary>
        public class GamePathResult
        {
            public GamePathResult(string path, bool success, string reason)
            {
                Path = path;
                Success = success;
                Reason = reason;
            }

            public string Path { get; }
            public bool Success { get; }
            public string Reason { get; }
        }

        public static GamePathResult GetGamePath(string appid)
        {
            try
            {
                string steamDir;
                using (var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Valve\Steam"))
                {
                    if (key?.GetValue("SteamPath") is string regValue)
                    {
                        steamDir = regValue;
                    }
                    else
                    {
                        return new GamePathResult(null, false, "Could not find Steam's install directory in the registry.\r\nSteam may not be installed correctly.");
                    }
                }
                var libVdf = File.ReadAllText(Path.Combine(steamDir, "steamapps", "libraryfolders.vdf"));
                // Matches lines of the form "<digits>", two tabs, "<path>", one per library root.
                var matches = Regex.Matches(libVdf, @"[""](?<num>\d+)[""]\t{2}[""](?<path>.+)[""]");

                // With no matches only the main Steam folder is tried; otherwise the first library
                // whose appmanifest_<appid>.acf exists wins, or null when none does.
                var gamePath = matches.Count == 0
                    ? Path.Combine(steamDir, "steamapps", $"appmanifest_{appid}.acf")
                    : matches.Cast<Match>().Select(m => Path.Combine(m.Groups["path"].Value, "steamapps", $"appmanifest_{appid}.acf")).FirstOrDefault(File.Exists);

                // File.Exists returns false for null, so this also covers the case where no
                // library held the manifest.
                if (!File.Exists(gamePath))
                {
                    return new GamePathResult(null, false, "Could not find the game's manifest file.");
                }
                if (gamePath == null)
                {
                    return new GamePathResult(null, false, "Could not find the game's manifest file.");
                }
                var acfFile = new AppAcfFile(gamePath);
                if (!Directory.Exists(acfFile.InstallDirectory))
                {
                    return new GamePathResult(null, false, "The directory found does not exist.");
                }
                return new GamePathResult(acfFile.InstallDirectory, true, null);
            }
            catch (Exception ex)
            {
                return new GamePathResult(null, false, ex.Message);
            }
        }
        public static GamePathResult GetGamePath(int appid) => GetGamePath(appid.ToString());
    }
}
