using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using NoMansSaveEditor.NMS;
using SteamWebApi;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace NoMansSaveEditor.Tests
{
    /// <summary>
    /// The tests' own HOME (see tests.runsettings), the Steam Web API stand-in and save slots.
    /// </summary>
    internal static class TestEnvironment
    {
        public static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static readonly string Docs = Path.Combine(Home, "NMSSE");
        public static readonly string AppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HelloGames", "NMS");
        public static readonly string SettingsFile = Path.Combine(Docs, "settings.ini");

        public const string Json = @"{""Version"":4135,""PlayerStateData"":{""Units"":1000,""Health"":8,""Shield"":100,""Energy"":100,""ShipHealth"":200,
""Inventory"":{""Slots"":[{""Type"":{""InventoryType"":""Substance""},""Id"":""^FUEL1"",""Amount"":250,""MaxAmount"":9999}]},
""ShipInventory"":{""Slots"":[{""Type"":{""InventoryType"":""Technology""},""Id"":""^LAUNCHER"",""Amount"":100,""MaxAmount"":100}]}}}";

        private static SteamWebApiServer _steam;

        public static string SteamUrl
        {
            get
            {
                if (_steam == null)
                {
                    var listener = new TcpListener(IPAddress.Loopback, 0);
                    listener.Start();
                    var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                    listener.Stop();
                    _steam = new SteamWebApiServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "steam-data.json"), port);
                    _steam.Start();
                }
                return _steam.Url;
            }
        }

        /// <summary>
        /// Empties the test HOME, then writes and loads a settings.ini that points at the Steam
        /// stand-in and, unless told not to, at a game folder holding Binaries/NMS.exe. Without
        /// the game, loading it is left to the test.
        /// </summary>
        public static void FreshSettings(bool withGame = true)
        {
            foreach (var name in new[] { "NMSSE", ".config", "game", "steam" })
            {
                if (Directory.Exists(Path.Combine(Home, name))) Directory.Delete(Path.Combine(Home, name), true);
            }
            var game = Path.Combine(Home, "game");
            Directory.CreateDirectory(Path.Combine(game, "Binaries"));
            File.WriteAllText(Path.Combine(game, "Binaries", "NMS.exe"), "");
            Directory.CreateDirectory(Docs);
            File.WriteAllText(SettingsFile, (withGame ? $"[Game]\nInstallPath = \"{game}\"\n" : "") + $"[Steam]\nApiUrl = {SteamUrl}\n");
            if (withGame) Settings.Reload(SettingsFile);
        }

        /// <summary>
        /// Writes the JSON to a slot of the profile folder with Storage.Write, as SaveData.Save does.
        /// </summary>
        public static SaveInfo WriteSlot(string folder, int slot = 0, string json = Json)
        {
            var path = Path.Combine(AppData, folder);
            Directory.CreateDirectory(path);
            var info = new SaveDirectory(path).Slots[slot];
            var file = Path.GetTempFileName();
            File.WriteAllText(file, json);
            Storage.Write(file, info.Metadata, info.Storage, info.Slot, info.Directory.ProfileKey);
            File.Delete(file);
            return info;
        }
    }
}
