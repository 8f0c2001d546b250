/*
 * Reads and writes editor settings in an INI file through typed getters that fall back to
 * defaults. Reload binds the file and, when the stored install path lacks Binaries\NMS.exe, looks
 * the game up through GameFinder or asks the user to pick its folder. It then stores that path and
 * whether Steam found it.
 */
using IniParser.Model;
using NoMansSaveEditor.Core;
using System;
using System.IO;
using System.Windows.Forms;
using NoMansSaveEditor.Steam;

namespace NoMansSaveEditor
{
    public static class Settings
    {
        static string _file;
        static IniFile _ini;

        public static void Reload(string file)
        {
            _file = file;

            _ini = new IniFile(file);

            if (string.IsNullOrEmpty(GamePath) || !File.Exists(Path.Combine(GamePath, "Binaries", "NMS.exe")))
            {
                string path;
                bool isSteam;

                if (!TryGetInstallPath(275850, out path, out isSteam))
                {
                    // GamePath and IsSteam are left as stored when no path is found.
                    Application.Exit();
                    return;
                }

                GamePath = path;
                IsSteam = isSteam;
            }
        }

        public static string GamePath
        {
            // The setter saves the value in double quotes and they are trimmed here; a missing key
            // yields null, which ?. passes through.
            get { return _ini.Get<string>("Game", "InstallPath", null)?.Trim('"'); }
            set { _ini.Set<string>("Game", "InstallPath", '"' + value + '"'); }
        }

        public static bool IsSteam
        {
            get { return _ini.Get<bool>("Game", "IsSteam", false); }
            set { _ini.Set<bool>("Game", "IsSteam", value); }
        }

        /// <summary>
        /// This and AutoBackup default to on when the key is absent.
        /// </summary>
        public static bool AutoCheckUpdate
        {
            get { return _ini.Get<bool>("App", "AutoCheckForUpdate", true); }
            set { _ini.Set<bool>("App", "AutoCheckForUpdate", value); }
        }

        public static bool AutoBackup
        {
            get { return _ini.Get<bool>("App", "AutoBackup", true); }
            set { _ini.Set<bool>("App", "AutoBackup", value); }
        }

        public static string SteamApiUrl
        {
            get { return _ini.Get<string>("Steam", "ApiUrl", "https://api.steampowered.com"); }
        }

        static bool TryGetInstallPath(int appid, out string path, out bool isSteam)
        {
            var result = GameFinder.GetGamePath(appid);

            // A path from GameFinder counts as a Steam install; a folder picked by hand never
            // does.
            if (result.Success)
            {
                path = result.Path;
                isSteam = true;
                return true;
            }

            // Set before the prompts so every failing return below leaves false and null.
            isSteam = false;

            path = null;

            if (MessageBox.Show("Could not find install directory for No Man's Sky.\r\nSome features require the game's install path.\r\n\r\nPlease select No Man's Sky's installation path manually.") != DialogResult.OK)
            {
                return false;
            }

            var dialog = new SelectFolderDialog();
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            dialog.Title = "Select No Man's Sky's install directory";

            if (dialog.ShowDialog(Global.MainForm) != DialogResult.OK)
            {
                return false;
            }

            // The chosen folder must hold Binaries\NMS.exe, the same check Reload applies to a
            // stored path.
            if (!File.Exists(Path.Combine(dialog.SelectedPath, "Binaries", "NMS.exe")))
            {
                MessageBox.Show("The folder specified does not contain 'Binaries\\NMS.exe'.\r\nPlease restart to try again.");
                return false;
            }

            path = dialog.SelectedPath;

            return true;
        }
    }
}
