/*
 * Builds the editor window and drives one save slot through its tabs. LoadProfiles fills the
 * profile list. Selecting a profile runs ShowProfile, which fills the slot list and selects the
 * newest slot. That selection runs ShowSlot, which loads the slot into _data and passes it to each
 * tab, or resets every tab when nothing loads. _data is the state these steps share: SaveSlot does
 * nothing without it, and otherwise has each tab write its edits into it before it backs up the
 * slot's folder and saves the data.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NoMansSaveEditor.Core;
using NoMansSaveEditor.Libraries.LogicUI.Controls;
using NoMansSaveEditor.NMS;
using NoMansSaveEditor.Properties;
using NoMansSaveEditor.Tabs;

namespace NoMansSaveEditor.Forms
{
    /// <summary>
    /// The editor's window: a header with the toolbar and the profile and slot lists, over the
    /// three tabs.
    /// </summary>
    public class FormMain : LogicForm
    {
        private readonly LogicComboBox _profiles = new LogicComboBox { Width = 200 };
        private readonly LogicComboBox _slots = new LogicComboBox { Width = 260 };
        private readonly TabControl _tabs = new TabControl();
        private SaveData _data;

        public FormMain()
        {
            Size = new Size(900, 600);
            MinimumSize = new Size(500, 300);
            StartPosition = FormStartPosition.CenterScreen;
            ShowRandomAssLine = true;

            var header = new ToolStrip
            {
                Dock = DockStyle.Top,
                AutoSize = false,
                Height = 49,
                GripStyle = ToolStripGripStyle.Hidden,
                Renderer = new ToolStripProfessionalRenderer(new LogicColorTable())
            };
            header.Items.Add(new ToolStripButton("Refresh", Resources.ui_bar_refresh, (s, e) => LoadProfiles()));
            header.Items.Add(new ToolStripButton("Save", Resources.ui_bar_save, (s, e) => SaveSlot()));
            header.Items.Add(new ToolStripSeparator());
            header.Items.Add(new ToolStripControlHost(_profiles));
            header.Items.Add(new ToolStripControlHost(_slots));
            Controls.Add(header);

            // Below the line that LogicForm draws under the header.
            _tabs.Bounds = new Rectangle(1, 80, ClientSize.Width - 2, ClientSize.Height - 81);
            // Anchoring all four sides keeps the 1-pixel side margins and the 80-pixel top offset
            // as the window is resized; for example, a 900 by 600 client area gives tabs at (1,
            // 80) sized 898 by 519.
            _tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(_tabs);

            // These two handlers chain the steps: a new profile selection fills the slots, and a
            // new slot selection loads the save.
            _profiles.SelectedIndexChanged += (s, e) => ShowProfile();
            _slots.SelectedIndexChanged += (s, e) => ShowSlot();
        }

        /// <summary>
        /// Builds a new array on each read, but always of the same three shared tab objects; their
        /// order is the order of the tab pages.
        /// </summary>
        private ISaveTab[] SaveTabs => new ISaveTab[] { Global.TabStats, Global.TabPlayerInv, Global.TabShipInv };

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Text = $"No Man's Sky Save Editor {Global.Version}";
            // Cast<TabPage> throws unless every tab is a TabPage, which both TabStats and
            // TabInventory are.
            _tabs.TabPages.AddRange(SaveTabs.Cast<TabPage>().ToArray());
            LoadProfiles();
        }

        /// <summary>
        /// Lists every folder of the save folder that holds a slot's metadata file.
        /// </summary>
        private void LoadProfiles()
        {
            // Both lists are cleared first so that Refresh drops profiles and slots that are no
            // longer on disk.
            _profiles.Items.Clear();
            _slots.Items.Clear();
            if (!Directory.Exists(Global.AppData)) return;
            // Only subfolders with at least one file matching mf_storage*.hg count as profiles.
            foreach (var path in Directory.GetDirectories(Global.AppData).Where(d => Directory.GetFiles(d, "mf_storage*.hg").Any()))
            {
                var profile = new SaveDirectory(path);
                // A banned profile has no slots, and the application is exiting.
                if (profile.Slots == null) return;
                _profiles.Items.Add(profile);
            }
            // Selecting the first profile raises SelectedIndexChanged, which runs ShowProfile.
            if (_profiles.Items.Count > 0) _profiles.SelectedIndex = 0;
        }

        private void ShowProfile()
        {
            var profile = (SaveDirectory)_profiles.SelectedItem;
            _slots.Items.Clear();
            // AddRange takes object[], hence the ToArray<object>.
            _slots.Items.AddRange(profile.Slots.ToArray<object>());
            // Selecting the newest slot runs ShowSlot through its handler.
            _slots.SelectedItem = profile.Newest;
        }

        private void ShowSlot()
        {
            var slot = (SaveInfo)_slots.SelectedItem;
            // Cleared first so that a slot that is missing or fails to load leaves no earlier save
            // behind for SaveSlot to write.
            _data = null;
            if (slot != null && File.Exists(slot.Storage))
            {
                try
                {
                    _data = new SaveData(slot);
                }
                catch (Exception ex)
                {
                    // The exception's message is all the user sees; _data stays null, so the tabs
                    // below are reset.
                    MessageBox.Show(ex.Message);
                }
            }
            foreach (var tab in SaveTabs)
            {
                if (_data == null) tab.Reset();
                else tab.Update(_data);
            }
        }

        private void SaveSlot()
        {
            if (_data == null) return;
            // Tabs copy their edits into _data before anything is written, so the saved files hold
            // the current edits.
            foreach (var tab in SaveTabs)
            {
                tab.Save();
            }
            // The backup of the slot's folder is taken before _data.Save overwrites its files.
            Global.MakeBackup(_data.Info.Directory);
            _data.Save();
        }
    }
}
