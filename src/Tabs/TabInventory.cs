/*
 * Shows the slot objects of one inventory array in data.Player as list rows, each tagged with its
 * JSON object. Selecting a row loads its Amount into a numeric box, and changing the box writes
 * the new value into that row's object and redraws the row. Update works on a deep copy, Save
 * writes a fresh copy back under the inventory's key, and Reset drops everything. The two
 * subclasses only choose the tab title and the inventory key.
 */
using System.Windows.Forms;
using BrightIdeasSoftware;
using NoMansSaveEditor.Libraries.LogicUI.Controls;
using NoMansSaveEditor.NMS;
using Newtonsoft.Json.Linq;

namespace NoMansSaveEditor.Tabs
{
    /// <summary>
    /// The slots of one inventory of PlayerStateData, with the selected slot's Amount editable.
    /// Edits are made on a copy of the slots, which Save puts back into the save.
    /// </summary>
    public abstract class TabInventory : TabPage, ISaveTab
    {
        private readonly string _inventory;
        private readonly LogicList _list = new LogicList { Dock = DockStyle.Fill };
        /// <summary>
        /// The bounds of long let any whole-number amount in the save fit, and the value written
        /// back as long cannot overflow.
        /// </summary>
        private readonly NumericUpDown _amount = new NumericUpDown { Name = "Amount", Dock = DockStyle.Bottom, Minimum = long.MinValue, Maximum = long.MaxValue, Enabled = false };
        private SaveData _data;
        private JArray _slots;

        protected TabInventory(string text, string inventory)
        {
            Text = text;
            _inventory = inventory;
            _list.Columns.AddRange(new ColumnHeader[]
            {
                new OLVColumn { Text = "Item", Width = 200, AspectGetter = slot => ((JToken)slot)["Id"] },
                new OLVColumn { Text = "Type", Width = 120, AspectGetter = slot => ((JToken)slot)["Type"]?["InventoryType"] },
                new OLVColumn { Text = "Amount", Width = 90, AspectGetter = slot => ((JToken)slot)["Amount"] },
                new OLVColumn { Text = "Max", Width = 90, AspectGetter = slot => ((JToken)slot)["MaxAmount"] }
            });
            _list.SelectedIndexChanged += (s, e) =>
            {
                // A row without Amount, or no selection, leaves the box disabled.
                var amount = (_list.SelectedObject as JToken)?["Amount"];
                _amount.Enabled = amount != null;
                if (amount != null) _amount.Value = (decimal)amount;
            };
            _amount.ValueChanged += (s, e) =>
            {
                // The equality check skips the write when the box only took the slot's own value
                // on selection, so selecting a row does not rewrite or redraw it.
                if (_list.SelectedObject is JObject slot && slot["Amount"] != null && (decimal)slot["Amount"] != _amount.Value)
                {
                    // Stored as a long integer token, replacing whatever type Amount held before.
                    slot["Amount"] = (long)_amount.Value;
                    _list.RefreshObject(slot);
                }
            };
            Controls.Add(_list);
            Controls.Add(_amount);
        }

        public void Update(SaveData data)
        {
            _data = data;
            // Null when Player, the inventory or its Slots is missing, or when Slots is not an
            // array; the list then shows nothing and Save writes nothing.
            _slots = (data.Player?[_inventory]?["Slots"] as JArray)?.DeepClone() as JArray;
            _list.SetObjects(_slots);
            _amount.Enabled = false;
        }

        public void Reset()
        {
            _data = null;
            _slots = null;
            _list.SetObjects(null);
            _amount.Enabled = false;
        }

        public void Save()
        {
            if (_slots != null)
            {
                // Cloned again so that the list keeps its own copy; later edits reach the save
                // only through the next Save.
                _data.Player[_inventory]["Slots"] = _slots.DeepClone();
            }
        }
    }

    public class TabPlrInv : TabInventory
    {
        public TabPlrInv() : base("Exosuit", "Inventory")
        {
        }
    }

    public class TabShipInv : TabInventory
    {
        public TabShipInv() : base("Ship", "ShipInventory")
        {
        }
    }
}
