/*
 * Owner-draws a drop-down-list combo box, painting each item's ToString text in the item's fore
 * color with ClearType grid-fitted rendering over the standard background.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace NoMansSaveEditor.Libraries.LogicUI.Controls
{
    public class LogicComboBox : ComboBox
    {

        public LogicComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            // Owner drawing makes OnDrawItem paint every item.
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.State == DrawItemState.Focus)
            {
                e.DrawFocusRectangle();
            }

            var index = e.Index;
            // Index is -1 when there is no item to draw; only the background is painted then.
            if (index < 0 || index >= Items.Count)
            {
                return;
            }

            var text = Items[index]?.ToString() ?? "(null)";
            using (SolidBrush brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                e.Graphics.DrawString(text, e.Font, brush, e.Bounds);

            }
        }
    }
}
