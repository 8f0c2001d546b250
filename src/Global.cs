/*
 * Holds application-wide state that Load fills once at startup: the game's AppData folder, the
 * editor's Documents folder, settings, the main form, its three tabs and the SemVer version.
 * MakeBackup zips a save directory into AppData\Backup when the AutoBackup setting allows.
 */
using NoMansSaveEditor.Forms;
using NoMansSaveEditor.NMS;
using NoMansSaveEditor.Tabs;
using System;
using System.Windows.Forms;
using Semver;
using System.IO;
using System.IO.Compression;

namespace NoMansSaveEditor
{
    static class Global
    {
        public static void Load(FormMain mainForm)
        {
            AppData = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HelloGames", "NMS");
            Docs = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NMSSE");

            // Runs before MainForm is assigned, so Global.MainForm is still null if Reload shows
            // the folder dialog.
            Settings.Reload(Path.Combine(Docs, "settings.ini"));

            MainForm = mainForm;

            TabStats = new TabStats();
            TabPlayerInv = new TabPlrInv();
            TabShipInv = new TabShipInv();

            var assemblyVersion = new Version(Application.ProductVersion);

            string suffix = "-beta.1";

            Version = SemVersion.Parse(string.Format("{0}.{1}.{2}{3}", assemblyVersion.Major, assemblyVersion.Minor, assemblyVersion.Build, suffix), SemVersionStyles.Any);
        }

        public static FormMain MainForm { get; private set; }

        public static TabStats TabStats { get; private set; }

        public static TabPlrInv TabPlayerInv { get; private set; }

        public static TabShipInv TabShipInv { get; private set; }

        public static string Docs { get; private set; }

        public static string AppData { get; private set; }

        public static SemVersion Version { get; private set; }

        public static void MakeBackup(SaveDirectory dir)
        {
            if (!Settings.AutoBackup) return;

            string backupDir = Path.Combine(AppData, "Backup");
            // The name joins the save folder's name and the local time to the second, so backups
            // taken at different seconds get separate archives.
            string zipPath = Path.Combine(backupDir, string.Format("{0}-{1}.zip", Path.GetFileName(dir.Path), DateTime.Now.ToString("yyyyMMddHHmmss")));

            if (!Directory.Exists(backupDir))
            {
                Directory.CreateDirectory(backupDir);
            }

            System.IO.Compression.ZipFile.CreateFromDirectory(dir.Path, zipPath);
        }
    }
}
