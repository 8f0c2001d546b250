/*
 * Builds a label and a numeric field for each of the six stat keys that data.Player holds. Each
 * field is named after its key, so that Save can write every field's value back to that key as a
 * long.
 */
using System.Linq;
using System.Windows.Forms;
using NoMansSaveEditor.NMS;

namespace NoMansSaveEditor.Tabs
{
    /// <summary>
    /// The player's numeric stats. A value the save does not hold gets no field.
    /// </summary>
    public class TabStats : TabPage, ISaveTab
    {
        private static readonly string[] Keys = { "Units", "Health", "Shield", "Energy", "ShipHealth", "ShipShield" };

        private readonly TableLayoutPanel _fields = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
        private SaveData _data;

        public TabStats()
        {
            Text = "Stats";
            Controls.Add(_fields);
        }

        public void Update(SaveData data)
        {
            // Clearing first keeps the fields of an earlier save from piling up alongside the new
            // ones.
            Reset();
            _data = data;
            foreach (var key in Keys.Where(k => data.Player?[k] != null))
            {
                _fields.Controls.Add(new Label { Text = key, AutoSize = true, Anchor = AnchorStyles.Left });
                _fields.Controls.Add(new NumericUpDown
                {
                    Name = key,
                    Width = 160,
                    Minimum = long.MinValue,
                    Maximum = long.MaxValue,
                    Value = (decimal)data.Player[key]
                });
            }
        }

        public void Reset()
        {
            _data = null;
            _fields.Controls.Clear();
        }

        public void Save()
        {
            // After Reset there are no fields, so Save writes nothing and never touches the null
            // _data.
            foreach (var field in _fields.Controls.OfType<NumericUpDown>())
            {
                _data.Player[field.Name] = (long)field.Value;
            }
        }
    }
}
