/*
 * Exercises the LogicUI window and drawing helpers on real, shown forms. PressedForm feeds made-up
 * mouse input straight to the protected handlers, so the caption buttons, the title-bar double
 * click and the close-on-release rule can be tested without a pointer. Other tests cover
 * MouseMessageFilter's static MouseMove handlers around a closed form, the MinimumSize reserve,
 * the path and text helpers, bit packing and LogicList's locked column.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using NoMansSaveEditor.Libraries.LogicUI;
using NoMansSaveEditor.Libraries.LogicUI.Controls;
using Xunit;

namespace NoMansSaveEditor.Tests
{
    public class LogicUITests
    {
        /// <summary>
        /// A LogicForm pressed and released with the left button, as the pointer would.
        /// </summary>
        private class PressedForm : LogicForm
        {
            /// <summary>
            /// Down and up go straight to the handlers, so the release point can differ from the
            /// press point, as when the pointer is dragged off a button before letting go.
            /// </summary>
            public void PressAndRelease(int x, int y, int releaseX, int releaseY)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, releaseX, releaseY, 0));
            }

            /// <summary>
            /// Width - 50 at y 14 is where the tests click maximize, and Width - 20 is where they
            /// click close.
            /// </summary>
            public void ClickMaximize() => PressAndRelease(Width - 50, 14, Width - 50, 14);

            public void ClickClose(int releaseX, int releaseY) => PressAndRelease(Width - 20, 14, releaseX, releaseY);

            /// <summary>
            /// The pointer moves to the client point and the window gets a left double click.
            /// </summary>
            public void DoubleClickAt(int x, int y)
            {
                // The cursor and a move event are put on the point first, as a real pointer would
                // be, before the double-click message arrives.
                Cursor.Position = PointToScreen(new Point(x, y));
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
                // 0x203 is the Win32 left-button double-click message: wParam 1 marks the left
                // button down, and lParam packs y in the high word and x in the low, so (300, 14)
                // gives 0x000E012C.
                var message = Message.Create(Handle, 0x203, (IntPtr)1, (IntPtr)((y << 16) | x));
                WndProc(ref message);
            }
        }

        private static PressedForm ShowForm()
        {
            // A manual start position keeps exactly these bounds, so a restore can be compared
            // with 40, 30, 600 x 400.
            var form = new PressedForm { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(40, 30, 600, 400) };
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void MaximizeFillsTheWorkAreaAndRestores()
        {
            using (var form = ShowForm())
            {
                form.ClickMaximize();
                Assert.Equal(Screen.PrimaryScreen.Bounds, form.Bounds);

                // A second click brings back the bounds held before maximizing.
                form.ClickMaximize();
                Assert.Equal(new Rectangle(40, 30, 600, 400), form.Bounds);
            }
        }

        [Fact]
        public void DoubleClickTogglesMaximizeOnlyOnTheTitleBar()
        {
            using (var form = ShowForm())
            {
                var normal = form.Bounds;
                // The body, the left and top resize edges and the maximize button
                foreach (var point in new[] { new Point(300, 200), new Point(2, 100), new Point(300, 2), new Point(form.Width - 50, 14) })
                {
                    // Each of these points must leave the bounds as they were; only the bare
                    // title-bar point after the loop maximizes.
                    form.DoubleClickAt(point.X, point.Y);
                    Assert.Equal(normal, form.Bounds);
                }

                form.DoubleClickAt(300, 14);
                Assert.Equal(Screen.PrimaryScreen.Bounds, form.Bounds);
            }
        }

        [Fact]
        public void AClosedFormNoLongerGetsTheForwardedMouseMoves()
        {
            // The private static MouseMove event field is read by reflection; a null delegate
            // counts as zero handlers.
            var field = typeof(MouseMessageFilter).GetField("MouseMove", BindingFlags.NonPublic | BindingFlags.Static);
            int Handlers() => ((Delegate)field.GetValue(null))?.GetInvocationList().Length ?? 0;
            var before = Handlers();

            // After the form is shown and closed, the handler count must equal its earlier value,
            // so whatever the form added is gone again.
            ShowForm().Close();

            Assert.Equal(before, Handlers());
        }

        [Fact]
        public void CloseActsOnlyOnAReleaseOverIt()
        {
            using (var form = ShowForm())
            {
                // Pressed on close but released over the body, the form stays open.
                form.ClickClose(300, 200);
                Assert.False(form.IsDisposed);

                // Pressing and releasing on the close button closes the shown form, which disposes
                // it.
                form.ClickClose(form.Width - 20, 14);
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void MinimumSizeKeepsItsReserve()
        {
            // The getter reads base.MinimumSize less the reserve, so a round trip shows the
            // reserve of 116x29 is added on the way in.
            using (var form = new PressedForm())
            {
                // A new form reads as an empty minimum size, since the getter takes the reserve
                // off again.
                Assert.Equal(Size.Empty, form.MinimumSize);
                form.MinimumSize = new Size(200, 100);
                Assert.Equal(new Size(200, 100), form.MinimumSize);
            }
        }

        [Fact]
        public void PathBuildersFallBackToRectangleAndCapsule()
        {
            var rect = new RectangleF(0, 0, 40, 20);
            // A radius of zero or below gives a plain four-point rectangle.
            Assert.Equal(4, GraphicsExtensions.GetRoundedRectanglePath(rect, 0).PointCount);
            Assert.Equal(4, GraphicsExtensions.GetHalfRoundedRectanglePath(rect, -1).PointCount);
            var capsule = GraphicsExtensions.GetCapsulePath(rect).PathPoints;
            // A radius of half the 20-unit height or more gives the capsule's points: 10 for the
            // rounded path and 15 for the half-rounded one.
            Assert.Equal(capsule, GraphicsExtensions.GetRoundedRectanglePath(rect, 10).PathPoints);
            Assert.Equal(capsule, GraphicsExtensions.GetHalfRoundedRectanglePath(rect, 15).PathPoints);
            // A radius of 5 keeps the path's bounds on the rectangle itself.
            Assert.Equal(Rectangle.Round(rect), Rectangle.Round(GraphicsExtensions.GetRoundedRectanglePath(rect, 5).GetBounds()));
        }

        [Fact]
        public void DrawTextFitsTextAsItsOverflowModeSays()
        {
            using (var bitmap = new Bitmap(200, 100))
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 10))
            {
                var narrow = new RectangleF(0, 0, 40, 60);
                const string text = "A rather long line of text";
                RectangleF Measure(DrawStringOverflowModes mode) =>
                    g.DrawText(DrawStringMode.Normal, ContentAlignment.TopLeft, font, Brushes.Black, narrow, text, mode, false);

                // All-or-nothing cannot fit the line into a 40-wide box, so nothing is drawn and
                // an empty rectangle comes back; at 200 wide the line fits.
                Assert.Equal(RectangleF.Empty, Measure(DrawStringOverflowModes.SingleLineAllorNothing));
                Assert.NotEqual(RectangleF.Empty, g.DrawText(DrawStringMode.Normal, ContentAlignment.TopLeft, font, Brushes.Black, new RectangleF(0, 0, 200, 60), text, DrawStringOverflowModes.SingleLineAllorNothing, false));

                var none = Measure(DrawStringOverflowModes.None);
                // With no overflow handling the text wraps past one and a half line heights; a
                // single-line cut stays under that height and inside the 40 width.
                Assert.True(none.Height > font.GetHeight(g) * 1.5);
                var cut = Measure(DrawStringOverflowModes.SingleLineCut);
                Assert.True(cut.Height < font.GetHeight(g) * 1.5 && cut.Width <= narrow.Width);
                Assert.Equal(1, cut.Y);
            }
        }

        [Fact]
        public void MiscExtensionsScaleAndPackBits()
        {
            // Scale moves every side out by the amount: 1 turns 10, 10, 20 x 20 into 9, 9, 22 x
            // 22, and -1 shrinks it to 11, 11, 18 x 18.
            Assert.Equal(new RectangleF(9, 9, 22, 22), new RectangleF(10, 10, 20, 20).Scale(1));
            Assert.Equal(new RectangleF(11, 11, 18, 18), new RectangleF(10, 10, 20, 20).Scale(-1));
            // Booleans pack with the first value in the lowest bit: true, false, true is 0b101 =
            // 0x05, and a ninth value starts a second byte, giving 0x00, 0x01.
            Assert.Equal(new byte[] { 0x05 }, new[] { true, false, true }.ToByteArray());
            Assert.Equal(new byte[] { 0x00, 0x01 }, new[] { false, false, false, false, false, false, false, false, true }.ToByteArray());
        }

        [Fact]
        public void LogicListFillsTheLockedColumn()
        {
            using (var list = new LogicList { Width = 300 })
            {
                list.Columns.Add("First", 100);
                list.Columns.Add("Second", 100);
                list.Columns.Add("Third", 200);

                // With no lock index set, widening the list leaves every column at its added
                // width.
                list.Width = 500;
                Assert.Equal(100, list.Columns[0].Width);

                list.ColumnLockIndex = 0;
                list.Width = 501;
                // With column 0 locked, that column takes the width the others leave: 501 less
                // their 300, less a further 22, gives 179.
                Assert.Equal(501 - 300 - 22, list.Columns[0].Width);
            }
        }
    }
}
