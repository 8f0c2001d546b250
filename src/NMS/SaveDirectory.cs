/*
 * Builds a profile from one save folder: a numeric id in the folder name is looked up through a
 * shared Steam user client for a display name, then three slots are created and the one written
 * last is kept as Newest.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NoMansSaveEditor.Properties;
using NoMansSaveEditor.Steam;
using IoPath = System.IO.Path;

namespace NoMansSaveEditor.NMS
{
    public class SaveDirectory
    {
        private static SteamUser _client;

        public SaveDirectory(string path)
        {
            // Static, so the first instance creates it and every later instance reuses it.
            if (_client == null)
            {
                _client = new SteamUser("YOUR_STEAM_API_KEY");
            }

            Path = path;

            var folderName = IoPath.GetFileName(path) ?? "";
            // Folder "st_123" yields 123 and "123" is used directly; names that fail to parse,
            // such as "st_" or letters, become GOG with ProfileKey left null.
            if (!ulong.TryParse(folderName.StartsWith("st_") ? folderName.Split('_')[1] : folderName, out var id))
            {
                ProfileName = "GOG";
            }
            else
            {
                var resp = _client.GetPlayerSummaries(new long[] { (long)id });
                var players = resp.Players;
                if (players.Count > 0 && players[0].SteamId.Equals(Resources.scammer, StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show($"{players[0].PersonaName}, you have been banned from using this software.");
                    Application.Exit();
                    return;
                }
                ProfileName = players.Count > 0 ? players[0].PersonaName : "Unknown";
                ProfileKey = id;
            }

            Slots = new List<SaveInfo> { new SaveInfo(this,0), new SaveInfo(this,1), new SaveInfo(this,2) };
            Newest = Slots.MaxBy(s => s.LastWrite);
        }

        public string Path { get; }
        public ulong? ProfileKey { get; }
        public string ProfileName { get; }
        public IReadOnlyList<SaveInfo> Slots { get; }
        public SaveInfo Newest { get; }

        public override string ToString() => ProfileName;
    }
}
