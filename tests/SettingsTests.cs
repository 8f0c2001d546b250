/*
 * Covers finding the game through Steam and reading settings files, all inside the test HOME.
 * InstallSteam writes a Steam path under HKCU and a libraryfolders.vdf naming one extra library.
 * On request it also writes the game's app manifest and Binaries/NMS.exe, so each GameFinder
 * failure reason can be produced in turn. The other tests check IniFile round trips and defaults,
 * and the properties AppAcfFile parses from a manifest.
 */
using System.IO;
using Microsoft.Win32;
using NoMansSaveEditor.Core;
using NoMansSaveEditor.Steam;
using Xunit;

namespace NoMansSaveEditor.Tests
{
    public class SettingsTests
    {
        private static readonly string Steam = Path.Combine(TestEnvironment.Home, "steam");
        private static readonly string Library = Path.Combine(Steam, "library");

        /// <summary>
        /// A Steam folder in the registry whose library lists the game's manifest.
        /// </summary>
        private static string InstallSteam(bool withManifest, bool withGame)
        {
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Valve\Steam").SetValue("SteamPath", Steam);
            Directory.CreateDirectory(Path.Combine(Steam, "steamapps"));
            Directory.CreateDirectory(Path.Combine(Library, "steamapps"));
            // The VDF lists one extra library under key "1", and the manifest and game folder are
            // written there rather than under the main Steam folder.
            File.WriteAllText(Path.Combine(Steam, "steamapps", "libraryfolders.vdf"), $"\"LibraryFolders\"\n{{\n\t\"1\"\t\t\"{Library}\"\n}}\n");
            if (withManifest)
            {
                // The manifest's installdir names the folder under steamapps/common that
                // InstallSteam returns as the game path.
                File.WriteAllText(Path.Combine(Library, "steamapps", "appmanifest_275850.acf"), "\"AppState\"\n{\n\t\"appid\"\t\t\"275850\"\n\t\"installdir\"\t\t\"No Man's Sky\"\n}\n");
            }
            var game = Path.Combine(Library, "steamapps", "common", "No Man's Sky");
            if (withGame)
            {
                Directory.CreateDirectory(Path.Combine(game, "Binaries"));
                File.WriteAllText(Path.Combine(game, "Binaries", "NMS.exe"), "");
            }
            return game;
        }

        [Fact]
        public void FirstStartFindsTheSteamInstallWithoutAsking()
        {
            // The settings start without an install path, so Reload must look it up through Steam
            // and write it back to the file.
            TestEnvironment.FreshSettings(withGame: false);
            var game = InstallSteam(true, true);

            Settings.Reload(TestEnvironment.SettingsFile);

            var written = new IniFile(TestEnvironment.SettingsFile);
            // The stored path keeps its surrounding quotes, and IsSteam is written as true beside
            // it.
            Assert.Equal($"\"{game}\"", written.Get<string>("Game", "InstallPath", null));
            Assert.True(written.Get("Game", "IsSteam", false));

            // A kept path without Binaries, as after the game was moved, is found again.
            written.Set("Game", "InstallPath", $"\"{TestEnvironment.Home}\"");
            Settings.Reload(TestEnvironment.SettingsFile);
            Assert.Equal($"\"{game}\"", new IniFile(TestEnvironment.SettingsFile).Get<string>("Game", "InstallPath", null));
        }

        [Fact]
        public void GameFinderGivesTheReasonItFailed()
        {
            TestEnvironment.FreshSettings();
            // With the Valve key removed, the first step fails; passing false keeps a missing key
            // from throwing.
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Valve", false);
            Assert.StartsWith("Could not find Steam's install directory", GameFinder.GetGamePath(275850).Reason);

            // Steam is present but no manifest exists, which gives the next reason.
            InstallSteam(false, false);
            Assert.Equal("Could not find the game's manifest file.", GameFinder.GetGamePath(275850).Reason);

            // With the manifest but no game folder, the result fails, has no path and gives its
            // own reason.
            InstallSteam(true, false);
            var result = GameFinder.GetGamePath(275850);
            Assert.False(result.Success);
            Assert.Null(result.Path);
            Assert.Equal("The directory found does not exist.", result.Reason);
        }

        [Fact]
        public void IniFileKeepsValuesAndGivesDefaultsForAbsentKeys()
        {
            var file = Path.Combine(TestEnvironment.Home, "ini", "new", "test.ini");
            // A file left by an earlier run is removed, so the first IniFile starts from nothing,
            // in folders that may not exist yet.
            if (File.Exists(file)) File.Delete(file);

            new IniFile(file).Set("App", "AutoBackup", false);

            var reread = new IniFile(file);
            Assert.False(reread.Get("App", "AutoBackup", true));
            // Absent keys, in a known section or an unknown one, give back the default passed in,
            // with its type.
            Assert.Equal(7, reread.Get("App", "Absent", 7));
            Assert.Equal("x", reread.Get("Other", "Absent", "x"));
        }

        [Fact]
        public void AppAcfFileReadsAManifest()
        {
            var folder = Path.Combine(TestEnvironment.Home, "acf", "steamapps");
            Directory.CreateDirectory(folder);
            var keys = new[] { "appid", "Universe", "name", "StateFlags", "installdir", "LastUpdated", "UpdateResult", "SizeOnDisk", "buildid", "LastOwner", "BytesToDownload", "BytesDownloaded", "AutoUpdateBehavior", "AllowOtherDownloadsWhileRunning", "language" };
            var file = Path.Combine(folder, "appmanifest_275850.acf");
            // Each of the 15 keys gets the value key-value, so "name" holds "name-value".
            File.WriteAllText(file, "\"AppState\"\n{\n" + string.Concat(System.Array.ConvertAll(keys, k => $"\t\"{k}\"\t\t\"{k}-value\"\n")) + "}\n");

            var acf = new AppAcfFile(file);

            Assert.Equal("name-value", acf.Name);
            // The install directory is the common folder inside the manifest's own steamapps
            // folder, joined with installdir.
            Assert.Equal(Path.Combine(folder, "common", "installdir-value"), acf.InstallDirectory);
            var properties = acf.ListProperties();
            // ListProperties gives one entry per key plus two more: buildid comes back under
            // BuildID, and AcfFileName holds the file's name.
            Assert.Equal(keys.Length + 2, properties.Count);
            Assert.Contains(properties, p => p.Key == "BuildID" && p.Value == "buildid-value");
            Assert.Contains(properties, p => p.Key == "AcfFileName" && p.Value == "appmanifest_275850.acf");
        }
    }
}
