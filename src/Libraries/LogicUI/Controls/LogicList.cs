/*
 * Extends FastObjectListView with a 20-pixel row height, one shared light-gray gradient decoration
 * with a dark-gray border for hot and selected rows, and optional stretching of the first column
 * on resize.
 */
using System.ComponentModel;
using System.Linq;
using BrightIdeasSoftware;
using System.Drawing;
using System;

namespace NoMansSaveEditor.Libraries.LogicUI.Controls
{
    public class LogicList : FastObjectListView
    {
        private IContainer components;

        public LogicList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// -1 turns stretching off; any other value makes OnResize stretch Columns[0], whatever the
        /// number is.
        /// </summary>
        [DefaultValue(-1)]
        public int ColumnLockIndex { get; set; } = -1;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!Visible)
                return;

            if (Columns.Count == 0)
                return;
            if (ColumnLockIndex == -1)
                return;

            // The first column takes the list's width less all other columns and 22 pixels; e.g. a
            // list 500 wide with other columns totalling 300 gets a first column 178 wide.
            var otherWidth = Columns.Cast<System.Windows.Forms.ColumnHeader>().Select(c => c.Width).Sum() - Columns[0].Width;
            Columns[0].Width = this.Width - otherWidth - 22;
        }


        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            RowBorderDecoration rbd = new RowBorderDecoration();
            rbd.FillBrush = Brushes.Transparent;
            rbd.FillGradientFrom = Color.FromArgb(10, Color.Gray);
            rbd.FillGradientTo = Color.FromArgb(10, Color.Gray);
            rbd.BorderPen = new Pen(Color.DarkGray);
            rbd.BoundsPadding = new Size(0, 0);
            rbd.CornerRounding = 0.0f;
            // Any exception from setting RowHeight is ignored, and the default height stays.
            try
            {
                RowHeight = 20;
            }
            catch { }
            UseHotItem = true;
            HotItemStyle = new HotItemStyle();
            // The same decoration object serves both hot and selected rows.
            HotItemStyle.Decoration = rbd;
            SelectedRowDecoration = rbd;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }



}
