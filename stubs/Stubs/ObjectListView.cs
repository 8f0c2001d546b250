// Stand-in for the ObjectListView control library (BrightIdeasSoftware), which NuGet does not
// serve. It holds only the members that LogicList and the tabs call: a details list that shows
// each object as a row of its columns. The decoration values are kept but not drawn.
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);

    /// <summary>
    /// A column whose cell text is what AspectGetter returns for the row's object.
    /// </summary>
    public class OLVColumn : ColumnHeader
    {
        public AspectGetterDelegate AspectGetter { get; set; }
    }

    public class RowBorderDecoration
    {
        public Brush FillBrush { get; set; }
        public Color FillGradientFrom { get; set; }
        public Color FillGradientTo { get; set; }
        public Pen BorderPen { get; set; }
        public Size BoundsPadding { get; set; }
        public float CornerRounding { get; set; }
    }

    public class HotItemStyle
    {
        public RowBorderDecoration Decoration { get; set; }
    }

    public class FastObjectListView : ListView
    {
        public FastObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
            HideSelection = false;
            MultiSelect = false;
        }

        public int RowHeight { get; set; }
        public bool UseHotItem { get; set; }
        public HotItemStyle HotItemStyle { get; set; }
        public RowBorderDecoration SelectedRowDecoration { get; set; }

        /// <summary>
        /// The object of the first selected row, or null.
        /// </summary>
        public object SelectedObject => SelectedItems.Count > 0 ? SelectedItems[0].Tag : null;

        /// <summary>
        /// Shows one row for each object, in order; null shows none.
        /// </summary>
        public void SetObjects(IEnumerable objects)
        {
            BeginUpdate();
            Items.Clear();
            foreach (var rowObject in objects ?? new object[0])
            {
                Items.Add(new ListViewItem(Texts(rowObject)) { Tag = rowObject });
            }
            EndUpdate();
        }

        /// <summary>
        /// Reads the row of the given object from it again.
        /// </summary>
        public void RefreshObject(object rowObject)
        {
            foreach (ListViewItem item in Items)
            {
                if (item.Tag != rowObject) continue;
                var texts = Texts(rowObject);
                for (int i = 0; i < texts.Length; i++)
                {
                    item.SubItems[i].Text = texts[i];
                }
            }
        }

        private string[] Texts(object rowObject)
        {
            return Columns.Cast<ColumnHeader>()
                .Select(c => (c as OLVColumn)?.AspectGetter?.Invoke(rowObject)?.ToString() ?? "")
                .ToArray();
        }
    }
}
