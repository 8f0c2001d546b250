/*
 * Drives the main form against the prepared test HOME. The first test checks the three tab pages
 * in order and that the title shows the version. The second writes two slots for one Steam profile
 * and checks that the newer slot is preselected with its Units shown. It then edits Units, clicks
 * Save and checks that one backup zip appears and the new value reads back from disk.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NoMansSaveEditor.Forms;
using NoMansSaveEditor.Libraries.LogicUI.Controls;
using NoMansSaveEditor.NMS;
using Xunit;

namespace NoMansSaveEditor.Tests
{
    public class FormMainTests
    {
        [Fact]
        public void StartShowsTheMainFormWithTheThreeTabs()
        {
            TestEnvironment.FreshSettings();

            Global.Load(new FormMain());
            using (var form = Global.MainForm)
            {
                form.Show();
                Application.DoEvents();

                var tabs = form.Controls.OfType<TabControl>().Single();
                Assert.Equal(new TabPage[] { Global.TabStats, Global.TabPlayerInv, Global.TabShipInv }, tabs.TabPages.Cast<TabPage>());
                Assert.Contains(Global.Version.ToString(), form.Text);
            }
        }

        [Fact]
        public void OpensTheNewestSlotAndSavesItWithABackup()
        {
            TestEnvironment.FreshSettings();
            var older = TestEnvironment.WriteSlot("st_76561198000000001", 1, TestEnvironment.Json.Replace("1000", "7"));
            // The older slot's write time is set an hour back, so slot 0 is the newest by write
            // time; that slot holds Units 7, which would show if it were picked.
            File.SetLastWriteTimeUtc(older.Storage, File.GetLastWriteTimeUtc(older.Storage).AddHours(-1));
            var newest = TestEnvironment.WriteSlot("st_76561198000000001", 0);

            Global.Load(new FormMain());
            using (var form = Global.MainForm)
            {
                form.Show();
                Application.DoEvents();

                var header = form.Controls.OfType<ToolStrip>().Single();
                // The header's hosted combo boxes are taken in item order: the first lists
                // profiles and the second lists that profile's slots.
                var lists = header.Items.OfType<ToolStripControlHost>().Select(h => (LogicComboBox)h.Control).ToArray();
                Assert.Equal("Traveller One", lists[0].Items.Cast<SaveDirectory>().Single().ProfileName);
                Assert.Equal(newest.Storage, ((SaveInfo)lists[1].SelectedItem).Storage);
                var units = (NumericUpDown)Global.TabStats.Controls.Find("Units", true).Single();
                Assert.Equal(1000, units.Value);

                units.Value = 5000;
                header.Items.Cast<ToolStripItem>().Single(i => i.Text == "Save").PerformClick();
            }

            // One zip named after the profile folder, in the Backup folder under AppData, shows
            // that Save made a backup.
            Assert.Single(Directory.GetFiles(Path.Combine(TestEnvironment.AppData, "Backup"), "st_76561198000000001-*.zip"));
            Assert.Equal(5000, (int)new SaveData(newest).Player["Units"]);
        }
    }
}
