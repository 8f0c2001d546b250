/*
 * Checks the three editor tabs against a DefaultUser slot that is written and loaded fresh for
 * each test. Each test edits one control, lets the tab save into the SaveData and saves that to
 * disk. It then reads the slot again to see that the change was kept and that fields the sample
 * lacks are still absent. Reset then empties the tab.
 */
using System.Linq;
using System.Windows.Forms;
using NoMansSaveEditor.Libraries.LogicUI.Controls;
using NoMansSaveEditor.NMS;
using NoMansSaveEditor.Tabs;
using Xunit;

namespace NoMansSaveEditor.Tests
{
    public class TabTests
    {
        private readonly SaveInfo _slot;
        private readonly SaveData _data;

        public TabTests()
        {
            TestEnvironment.FreshSettings();
            _slot = TestEnvironment.WriteSlot("DefaultUser");
            _data = new SaveData(_slot);
        }

        [Fact]
        public void StatsAreEditedAndSaved()
        {
            var tab = new TabStats();
            tab.Update(_data);

            // The sample save has no ShipShield, and the stats tab shows no control for it.
            Assert.Empty(tab.Controls.Find("ShipShield", true));
            ((NumericUpDown)tab.Controls.Find("Health", true).Single()).Value = 42;
            tab.Save();
            _data.Save();

            var saved = new SaveData(_slot).Player;
            Assert.Equal(42, (int)saved["Health"]);
            Assert.Equal(1000, (int)saved["Units"]);
            // Saving does not add ShipShield to the player data.
            Assert.Null(saved["ShipShield"]);

            tab.Reset();
            Assert.Empty(tab.Controls.Find("Health", true));
        }

        [Fact]
        public void ExosuitAmountIsEditedAndSaved()
        {
            AssertAmountEditedAndSaved(new TabPlrInv(), "Inventory");
        }

        [Fact]
        public void ShipAmountIsEditedAndSaved()
        {
            AssertAmountEditedAndSaved(new TabShipInv(), "ShipInventory");
        }

        private void AssertAmountEditedAndSaved(TabPage tab, string inventory)
        {
            var form = new Form();
            form.Controls.Add(new TabControl { TabPages = { tab } });
            form.Show();
            var list = tab.Controls.OfType<LogicList>().Single();
            var amount = (NumericUpDown)tab.Controls.Find("Amount", false).Single();
            ((ISaveTab)tab).Update(_data);

            // Selecting the first row enables the amount box, and a new value shows in the row's
            // third column at once.
            list.Items[0].Selected = true;
            Assert.True(amount.Enabled);
            amount.Value = 77;
            Assert.Equal("77", list.Items[0].SubItems[2].Text);
            ((ISaveTab)tab).Save();
            _data.Save();

            var slot = new SaveData(_slot).Player[inventory]["Slots"][0];
            Assert.Equal(77, (int)slot["Amount"]);
            // The sample slot has no DamageFactor, and saving does not add one.
            Assert.Null(slot["DamageFactor"]);

            ((ISaveTab)tab).Reset();
            // Reset clears the list and disables the amount box again.
            Assert.Empty(list.Items);
            Assert.False(amount.Enabled);
            form.Dispose();
        }
    }
}
