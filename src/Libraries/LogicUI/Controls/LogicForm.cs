/*
 * Turns a borderless window into one with a self-painted title bar, minimize, maximize and close
 * buttons, border and icon, while handing dragging, edge resizing and the system menu to Windows
 * through native calls. OnResize lays out the rectangles that OnPaint, UpdateButtons and WndProc
 * hit-test against. OnMouseMove records the edge under the pointer, and OnMouseDown turns it into
 * a native resize through ResizeForm and the 0xA1 branch of WndProc. MaximizeWindow emulates
 * maximizing with the monitor work area and _maximized. A process-wide MouseMessageFilter feeds
 * every mouse move into OnMouseMove.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NoMansSaveEditor.Libraries.LogicUI.Controls
{
    public class LogicForm : Form, ILogicControl
    {
        // Fonts
        static readonly Font titleBarFont = new Font("Segoe UI", 9, FontStyle.Regular);

        /// <summary>
        /// Which title bar button the pointer is over (Over) or pressing with the left button
        /// (Down); drives both painting and the button actions in UpdateButtons.
        /// </summary>
        private enum ButtonState
        {
            XOver,
            MaxOver,
            MinOver,
            XDown,
            MaxDown,
            MinDown,
            None
        }

        /// <summary>
        /// Edge or corner under the pointer, set by OnMouseMove within borderWidth pixels of the
        /// form's edge and consumed by OnMouseDown.
        /// </summary>
        private enum ResizeDirection
        {
            Top,
            TopRight,
            TopLeft,
            BottomLeft,
            Left,
            Right,
            BottomRight,
            Bottom,
            None
        }

        // Resize direction
        private ResizeDirection _resizeDir = ResizeDirection.None;

        // Hit test locations
        const int htbottomleft = 16;
        /// <summary>
        /// Together with htbottomleft above, these are Windows hit-test codes that ResizeForm sends
        /// as the wParam of 0xA1 and that WndProc looks up in _resizingLocationsToCmd.
        /// </summary>
        const int htbottomright = 17;
        const int htleft = 10;
        const int htright = 11;
        const int htbottom = 15;
        const int httop = 12;
        const int httopleft = 13;
        const int httopright = 14;

        // Border width
        const int borderWidth = 7;

        // WM Param refrences
        const int wmszTop = 3;
        /// <summary>
        /// Together with wmszTop above, these are sizing directions OR'd into 0xF000 to form the
        /// size system command in WndProc; e.g. wmszBottomright 8 gives 0xF008.
        /// </summary>
        const int wmszTopleft = 4;
        const int wmszTopright = 5;
        const int wmszLeft = 1;
        const int wmszRight = 2;
        const int wmszBottom = 6;
        const int wmszBottomleft = 7;
        const int wmszBottomright = 8;

        // Title bar button widths
        const int titleBarButtonWidth = 29;
        /// <summary>
        /// Also the height of each button rectangle; the 30-pixel top padding set in the
        /// constructor leaves this plus one pixel above the content.
        /// </summary>
        const int titleBarHeight = 29;
        /// <summary>
        /// Smallest window width; the MinimumSize setter adds it to any value set.
        /// </summary>
        const int minFormWidth = 116;

        // Native values
        const uint tpmLeftalign = 0;
        /// <summary>
        /// Makes TrackPopupMenuEx return the chosen command instead of posting it, so the code can
        /// forward it as wmSyscommand itself.
        /// </summary>
        const uint tpmReturncmd = 0x100;
        const int wmSyscommand = 0x112;
        /// <summary>
        /// Window styles OR'd into CreateParams so the borderless window keeps a system menu and
        /// minimize support.
        /// </summary>
        const int wsMinimizebox = 0x20000;
        const int wsSysmenu = 0x80000;
        /// <summary>
        /// Lets MaximizeWindow get the monitor nearest the window even when the window lies on none
        /// of them.
        /// </summary>
        const int monitorDefaulttonearest = 2;

        private ButtonState _buttonState = ButtonState.None;
        /// <summary>
        /// Maps each resize hit-test code to its sizing direction; any other code, such as the
        /// caption code 2 sent when dragging, is absent, so WndProc does no sizing for it.
        /// </summary>
        private readonly Dictionary<int, int> _resizingLocationsToCmd = new Dictionary<int, int>
        {
            {httop,wmszTop },
            {httopleft,wmszTopleft },
            {httopright,wmszTopright },
            {htleft,wmszLeft },
            {htright,wmszRight },
            {htbottom,wmszBottom },
            {htbottomleft,wmszBottomleft },
            {htbottomright,wmszBottomright }
        };
        /// <summary>
        /// Cursors OnMouseMove may set for resizing; once the pointer is on no edge, a cursor from
        /// this list is reset to default while any other cursor is left alone.
        /// </summary>
        private readonly Cursor[] _resizeCursors = new[]
        {
            Cursors.SizeNESW,
            Cursors.SizeWE,
            Cursors.SizeNWSE,
            Cursors.SizeWE,
            Cursors.SizeNS
        };

        // Rectangles
        private Rectangle _iconBounds, _minButtonBounds, _maxButtonBounds, _xButtonBounds, _titleBarBounds;

        // Brushes
        private Brush _titleBarBackColor = Brushes.White;
        private Color _borderColor = Color.DimGray;
        private Brush _ctrlBtnHoverColor = Brushes.DarkGray;
        private Brush _ctrlBtnDownColor = Brushes.DarkGray;
        private Color _ctrlBtnForeColor = Color.Black;
        private Color _titleBarForeColor = Color.Black;

        /// <summary>
        /// _maximized tracks the emulated maximized state, as MaximizeWindow never changes
        /// WindowState; _previousSize and _previousLocation hold the bounds to restore and are
        /// saved only when maximizing.
        /// </summary>
        private bool _maximized = false;
        private Size _previousSize;
        private Point _previousLocation;

        public MouseState MouseState { get; set; }

        /// <summary>
        /// Exposed as an amount on top of the fixed floor of minFormWidth by titleBarHeight:
        /// setting 200×100 stores 316×129 in the base, and reading gives 200×100 back.
        /// </summary>
        public override Size MinimumSize
        {
            get
            {
                return new Size(base.MinimumSize.Width - minFormWidth, base.MinimumSize.Height - titleBarHeight);
            }
            set
            {
                base.MinimumSize = new Size(value.Width + minFormWidth, value.Height + titleBarHeight);
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // The title is painted by OnPaint, so a repaint is needed for the new text to
                // appear.
                base.Text = value;
                Invalidate();
            }
        }
        public FormBorderStyle FormBorderStyle
        {
            get
            {
                return base.FormBorderStyle;
            }
            set
            {
                base.FormBorderStyle = value;
            }
        }

        public bool Sizable { get; set; }
        public Color TitleBarBackColor
        {
            get
            {
                // The color is read back by wrapping the stored brush in a pen, which takes its
                // color from the brush.
                return new Pen(_titleBarBackColor).Color;
            }
            set
            {
                // Each color setter replaces the brush or color and repaints; the hover and down
                // colors below follow the same pattern.
                _titleBarBackColor = new SolidBrush(value);
                Invalidate();
            }
        }
        public Color TitleBarForeColor
        {
            get
            {
                return _titleBarForeColor;
            }
            set
            {
                _titleBarForeColor = value;
                Invalidate();
            }
        }
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }
        public Color ControlButtonHoverColor
        {
            get
            {
                return new Pen(_ctrlBtnHoverColor).Color;
            }
            set
            {
                _ctrlBtnHoverColor = new SolidBrush(value);
                Invalidate();
            }
        }
        public Color ControlButtonDownColor
        {
            get
            {
                return new Pen(_ctrlBtnDownColor).Color;
            }
            set
            {
                _ctrlBtnDownColor = new SolidBrush(value);
                Invalidate();
            }
        }
        public Color ControlButtonForeColor
        {
            get
            {
                return _ctrlBtnForeColor;
            }
            set
            {
                _ctrlBtnForeColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Set when the left button goes down on the title bar while maximized; the next mouse move
        /// over the title bar then restores and starts a drag, and a button release clears it.
        /// </summary>
        private bool _headerMouseDown = false;

        /// <summary>
        /// One filter per form, but the MouseMove event it raises is static and shared by every
        /// LogicForm.
        /// </summary>
        private readonly MouseMessageFilter _mouseMessageFilter = new MouseMessageFilter();

        public LogicForm()
        {
            // With no native border or caption, everything in the frame is drawn in OnPaint and
            // driven through WndProc and the mouse handlers.
            FormBorderStyle = FormBorderStyle.None;
            Sizable = true;

            DoubleBuffered = true;
            BackColor = Color.White;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            // The top padding of 30 keeps docked children below the 29-pixel title bar, and the
            // 1-pixel sides leave the drawn border visible.
            Padding = new Padding(1, 30, 1, 1);
            // Setting the base directly makes the public MinimumSize read as 0×0 until a caller
            // sets it.
            base.MinimumSize = new Size(minFormWidth, titleBarHeight);

            // Mouse moves anywhere in the application now reach OnMouseMove, even over child
            // controls, which would otherwise take the move messages themselves; Dispose removes
            // both registrations.
            Application.AddMessageFilter(_mouseMessageFilter);
            MouseMessageFilter.MouseMove += OnGlobalMouseMove;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the filter and handler added above, so a closed form is not kept or called.
            if (disposing)
            {
                Application.RemoveMessageFilter(_mouseMessageFilter);
                MouseMessageFilter.MouseMove -= OnGlobalMouseMove;
            }
            base.Dispose(disposing);
        }

        //
        //
        // Operating System Window Processes
        //
        //
        #region NC Messages
        protected override void WndProc(ref Message m)
        {
            // This has to be here.
            base.WndProc(ref m);

            // Each branch below hit-tests the cursor, converted to client coordinates, against the
            // rectangles laid out in OnResize.
            if (DesignMode || IsDisposed) return;

            // Left button double click on the title bar, away from its buttons and resize edges
            if (m.Msg == 0x203)
            {
                var p = PointToClient(Cursor.Position);
                // The resize-direction check keeps a double click on the top resize edge, which
                // lies inside the title bar, from toggling maximize.
                if (_titleBarBounds.Contains(p) && _resizeDir == ResizeDirection.None &&
                    !_minButtonBounds.Contains(p) && !_maxButtonBounds.Contains(p) && !_xButtonBounds.Contains(p))
                {
                    MaximizeWindow(!_maximized);
                }
            }
            // Restore from maximized when the title bar is dragged
            else if (m.Msg == 0x200 && _maximized && _titleBarBounds.Contains(PointToClient(Cursor.Position)) &&
                     !_minButtonBounds.Contains(PointToClient(Cursor.Position)) && !_maxButtonBounds.Contains(PointToClient(Cursor.Position)) && !_xButtonBounds.Contains(PointToClient(Cursor.Position)))
            {
                // Only a press that began on the title bar while maximized gets here; the 0x201
                // branch below sets the flag.
                if (_headerMouseDown)
                {
                    _maximized = false;
                    _headerMouseDown = false;
                    var loc = PointToClient(Cursor.Position);
                    // The restored window is placed so the cursor keeps a sensible spot on it.
                    // Example with a 1920-wide maximized window and an 800-wide previous size:
                    // cursor at x 300 stays 300 from the left; at x 700 it lands at the middle,
                    // 400; at x 1800, 120 from the right edge, it stays 120 from the new right
                    // edge.
                    if (loc.X < (Width / 2))
                    {
                        // Left of middle
                        if (loc.X < (_previousSize.Width / 2))
                        {
                            // Normally allign header to the left of the cursor
                            Location = new Point(Cursor.Position.X - loc.X, Cursor.Position.Y - loc.Y);
                        }
                        else
                        {
                            // If width exceeds window bounds align to the middle of the window
                            Location = new Point(Cursor.Position.X - (_previousSize.Width / 2), Cursor.Position.Y - loc.Y);
                        }
                    }
                    else
                    {
                        // Right of middle
                        if (Width - loc.X < (_previousSize.Width / 2))
                        {
                            // Align the calculated right
                            Location = new Point(Cursor.Position.X - _previousSize.Width + (Width - loc.X), Cursor.Position.Y - loc.Y);
                        }
                        else
                        {
                            // Align to middle
                            Location = new Point(Cursor.Position.X - _previousSize.Width / 2, Cursor.Position.Y - loc.Y);
                        }
                    }
                    // The size is restored only after Location, so the placement above still
                    // compares against the maximized Width.
                    Size = _previousSize;
                    // Releasing capture and sending 0xA1 with wParam 2, the caption hit-test code,
                    // hands the drag to Windows, which moves the window until the button is
                    // released.
                    NativeMethods.ReleaseCapture();
                    NativeMethods.SendMessage(Handle, 0xA1, 0x2, 0);

                }
            }
            // Handle the title bar
            else if (m.Msg == 0x201 && _titleBarBounds.Contains(PointToClient(Cursor.Position)) &&
                     !_minButtonBounds.Contains(PointToClient(Cursor.Position)) && !_maxButtonBounds.Contains(PointToClient(Cursor.Position)) && !_xButtonBounds.Contains(PointToClient(Cursor.Position)) &&
                     !_iconBounds.Contains(PointToClient(Cursor.Position)))
            {
                // When not maximized, a title bar press starts the native drag at once; when
                // maximized, the drag waits for the mouse move branch above so the window restores
                // first.
                if (!_maximized)
                {
                    NativeMethods.ReleaseCapture();
                    NativeMethods.SendMessage(Handle, 0xA1, 0x2, 0);
                }
                else
                {
                    _headerMouseDown = true;
                }
                return;
            }
            // Handle the has menu option
            else if (m.Msg == 0x204)
            {
                var p = PointToClient(Cursor.Position);

                // A right click on the title bar outside the buttons opens the system menu at the
                // cursor, and the command TrackPopupMenuEx returns is sent to the window as a
                // system command.
                if (_titleBarBounds.Contains(p) &&
                    !_minButtonBounds.Contains(p) && !_maxButtonBounds.Contains(p) && !_xButtonBounds.Contains(p))
                {


                    var cmd = NativeMethods.TrackPopupMenuEx(NativeMethods.GetSystemMenu(Handle, false), tpmReturncmd,
                                                            Cursor.Position.X, Cursor.Position.Y, Handle, IntPtr.Zero);
                    NativeMethods.SendMessage(Handle, wmSyscommand, cmd, 0);
                }
            }
            // Jesus christ sizing in any direction is a mess
            else if (m.Msg == 0xA1)
            {
                // With Sizable false, the resize requests that ResizeForm sends are ignored.
                if (!Sizable)
                {
                    return;
                }

                // hitArea stays 0 for any wParam not in the map, so only edge and corner codes
                // lead to sizing.
                byte hitArea = 0x0;

                // Get which part of window was hit
                if (_resizingLocationsToCmd.ContainsKey((int)m.WParam))
                {
                    hitArea = (byte)_resizingLocationsToCmd[(int)m.WParam];
                }

                // If its a form resize, send windows a message
                if (hitArea != 0x0)
                {
                    // OR-ing the direction into 0xF000 forms the size system command; e.g. htleft
                    // 10 maps to wmszLeft 1 and sends 0xF001, passing the original lParam along.
                    NativeMethods.SendMessage(Handle, wmSyscommand, 0xF000 | hitArea, (int)m.LParam);
                }
            }
            else if (m.Msg == 0x202)
            {
                // Releasing the left button cancels any pending restore-drag from the maximized
                // title bar.
                _headerMouseDown = false;
            }
        }
        protected override CreateParams CreateParams
        {
            get
            {
                var c = base.CreateParams;
                // Adding these styles keeps a system menu for GetSystemMenu and lets the
                // borderless window be minimized.
                c.Style |= wsMinimizebox | wsSysmenu;
                return c;
            }
        }
        #endregion NC messages

        //
        // Mouse Events
        //
        #region Mouse Events
        protected override void OnMouseDown(MouseEventArgs e)
        {

            if (DesignMode) return;

            // Depress buttons, dirty rect.
            UpdateButtons(e);

            // Resize
            if (e.Button == MouseButtons.Left && !_maximized)
            {
                // _resizeDir is the edge last found by OnMouseMove, and with None ResizeForm only
                // releases capture; no resizing starts while maximized.
                ResizeForm(_resizeDir);
            }

            // Update mouse pos
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (DesignMode) return;
            // Click buttons, dirty rect.
            UpdateButtons(e, true);

            // Places System menu on the form
            if (e.Button == MouseButtons.Left)
            {
                // A left-button release over the icon opens the system menu just below it, at
                // client point (1, titleBarHeight) converted to screen coordinates.
                if (_iconBounds.Contains(e.Location))
                {

                    var iconPos = PointToScreen(new Point(1, titleBarHeight));

                    var cmd = NativeMethods.TrackPopupMenuEx(NativeMethods.GetSystemMenu(Handle, false), tpmReturncmd,
                                                             iconPos.X, iconPos.Y, Handle, IntPtr.Zero);

                    NativeMethods.SendMessage(Handle, wmSyscommand, cmd, 0);
                }
            }

            // Update mouse pos
            base.OnMouseUp(e);
            NativeMethods.ReleaseCapture();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (DesignMode) return;

            // Hide all depressed controls
            _buttonState = ButtonState.None;
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (DesignMode) return;

            // Set the cursor to the correct position on mouse move
            if (Sizable)
            {
                // A child control under the pointer stops any resize edge from being detected at
                // that point.
                var containsChild = GetChildAtPoint(e.Location) != null;
                // Order matters: each corner is tested before the edges that share its sides, so a
                // point near both the bottom and left edges picks BottomLeft, not Left. With an
                // 800 by 600 form, (795, 3) is TopRight, (795, 300) is Right and (400, 598) is
                // Bottom.
                if (e.Location.X < borderWidth && e.Location.Y > Height - borderWidth && !containsChild && !_maximized)
                {
                    // Bottom left
                    _resizeDir = ResizeDirection.BottomLeft;
                    Cursor = Cursors.SizeNESW;
                }
                else if (e.Location.X < borderWidth && e.Location.Y < borderWidth && !containsChild && !_maximized)
                {
                    // Top left
                    _resizeDir = ResizeDirection.TopLeft;
                    Cursor = Cursors.SizeNWSE;
                }
                else if (e.Location.X > Width - borderWidth && e.Location.Y < borderWidth && !containsChild && !_maximized)
                {
                    // Top right
                    _resizeDir = ResizeDirection.TopRight;
                    Cursor = Cursors.SizeNESW;
                }
                else if (e.Location.X < borderWidth && !containsChild && !_maximized)
                {
                    // Left
                    _resizeDir = ResizeDirection.Left;
                    Cursor = Cursors.SizeWE;
                }
                else if (e.Location.X > Width - borderWidth && e.Location.Y > Height - borderWidth && !containsChild && !_maximized)
                {
                    // Bottom right
                    _resizeDir = ResizeDirection.BottomRight;
                    Cursor = Cursors.SizeNWSE;
                }
                else if (e.Location.X > Width - borderWidth && !containsChild && !_maximized)
                {
                    // Right
                    _resizeDir = ResizeDirection.Right;
                    Cursor = Cursors.SizeWE;
                }
                else if (e.Location.Y > Height - borderWidth && !containsChild && !_maximized)
                {
                    // Bottom
                    _resizeDir = ResizeDirection.Bottom;
                    Cursor = Cursors.SizeNS;
                }
                else if (e.Location.Y < borderWidth && !containsChild && !_maximized)
                {
                    //Top
                    _resizeDir = ResizeDirection.Top;
                    Cursor = Cursors.SizeNS;
                }
                else
                {
                    _resizeDir = ResizeDirection.None;
                    if (_resizeCursors.Contains(Cursor))
                    {
                        // Default cursor, resize directions fail to reset this.
                        Cursor = Cursors.Default;
                    }
                }
            }

            // Runs on every move, including those forwarded from OnGlobalMouseMove, so the hover
            // highlight follows the pointer.
            UpdateButtons(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Setup component locations
            _iconBounds = new Rectangle(7, 7, 15, 15);
            // Buttons sit right to left from a 7-pixel right margin; with Width 800, the minimize,
            // maximize and close rectangles start at x 706, 735 and 764, each 29 wide and as high
            // as the title bar.
            _minButtonBounds = new Rectangle(Width - 7 - titleBarButtonWidth * 3, 0, titleBarButtonWidth, titleBarHeight);
            _maxButtonBounds = new Rectangle(Width - 7 - titleBarButtonWidth * 2, 0, titleBarButtonWidth, titleBarHeight);
            _xButtonBounds = new Rectangle(Width - 7 - titleBarButtonWidth, 0, titleBarButtonWidth, titleBarHeight);
            _titleBarBounds = new Rectangle(0, 0, Width, titleBarHeight);
        }


        /// <summary>
        /// When set, OnPaint draws an extra border-colored horizontal line across the form at y 79.
        /// </summary>
        public bool ShowRandomAssLine { get; set; }
        #endregion Mouse Events
        //
        //
        // Paint the form
        //
        //
        protected override void OnPaint(PaintEventArgs e)
        {
            // Paints background, title bar, button highlight, button glyphs, border, then title
            // text and icon, each drawn over the ones before it.
            Graphics g = e.Graphics;
            g.Clear(BackColor);

            // Draw the title area
            g.FillRectangle(_titleBarBackColor, _titleBarBounds);


            // A button counts only when ControlBox is also on; with the maximize box hidden, the
            // minimize button takes the maximize slot, so its highlight and glyph use
            // _maxButtonBounds.
            bool hasMinBox = MinimizeBox && ControlBox;
            bool hasMaxBox = MaximizeBox && ControlBox;

            // Paint button events
            if (_buttonState == ButtonState.MinOver && hasMinBox)
            {
                g.FillRectangle(_ctrlBtnHoverColor, (hasMaxBox)?_minButtonBounds:_maxButtonBounds);
            }
            if (_buttonState == ButtonState.MinDown && hasMinBox)
            {
                g.FillRectangle(_ctrlBtnDownColor, (hasMaxBox) ? _minButtonBounds : _maxButtonBounds);
            }

            if (_buttonState == ButtonState.MaxOver && hasMaxBox)
            {
                g.FillRectangle(_ctrlBtnHoverColor, _maxButtonBounds);
            }
            if (_buttonState == ButtonState.MaxDown && hasMaxBox)
            {
                g.FillRectangle(_ctrlBtnDownColor, _maxButtonBounds);
            }
            if (_buttonState == ButtonState.XOver && ControlBox)
            {
                g.FillRectangle(_ctrlBtnHoverColor, _xButtonBounds);
            }
            if (_buttonState == ButtonState.XDown && ControlBox)
            {
                g.FillRectangle(_ctrlBtnDownColor, _xButtonBounds);
            }

            using (var boxPen = new Pen(_ctrlBtnForeColor))
            {

                if (hasMinBox)
                {
                    var X = (hasMaxBox) ? _minButtonBounds.X : _maxButtonBounds.X;
                    var Y = (hasMaxBox) ? _minButtonBounds.Y : _maxButtonBounds.Y;
                    // The minimize glyph is a horizontal line at two thirds of the height, from a
                    // third to two thirds of the width; for a 29-pixel button, that runs from x+9
                    // to x+19 at y+19.
                    g.DrawLine(boxPen, X + (int)(_minButtonBounds.Width * .33), Y + (int)(_minButtonBounds.Height * .66f),
                                   X + (int)(_minButtonBounds.Width * .66), Y + (int)(_minButtonBounds.Height * .66f));
                }
                if (hasMaxBox)
                {
                    // The maximize glyph is an outlined box; for a 29 by 29 button it starts 9 in
                    // and 10 down and is 11 wide by 8 high.
                    g.DrawRectangle(boxPen, _maxButtonBounds.X + (int)(_maxButtonBounds.Width * .33f), _maxButtonBounds.Y + (int)(_maxButtonBounds.Height * .36f),
                                    (int)(_maxButtonBounds.Width * .39f), (int)(_maxButtonBounds.Height * .31f));
                }
                if (ControlBox)
                {
                    // Anti-aliasing is on only for the diagonal strokes of the close glyph and is
                    // reset afterwards, so the other lines stay crisp.
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.DrawLine(boxPen, _xButtonBounds.X + (int)(_xButtonBounds.Width * .33f), _xButtonBounds.Y + (int)(_xButtonBounds.Height * 0.33f),
                                   _xButtonBounds.X + (int)(_xButtonBounds.Width * .66f), _xButtonBounds.Y + (int)(_xButtonBounds.Height * 0.66f));
                    g.DrawLine(boxPen, _xButtonBounds.X + (int)(_xButtonBounds.Width * .66f), _xButtonBounds.Y + (int)(_xButtonBounds.Height * 0.33f),
                                   _xButtonBounds.X + (int)(_xButtonBounds.Width * .33f), _xButtonBounds.Y + (int)(_xButtonBounds.Height * 0.66f));
                    g.SmoothingMode = SmoothingMode.None;
                }
            }

            //
            // Draw the form border
            //

            using (var borderPen = new Pen(_borderColor, 1))
            {
                ControlPaint.DrawBorder(g, ClientRectangle,
                        borderPen.Color, ButtonBorderStyle.Solid);
                if (ShowRandomAssLine)
                {
                    var randomAssLine = 79;
                    g.DrawLine(borderPen, 0, randomAssLine, this.Width, randomAssLine);
                }
            }

            // The title text space leaves out the visible buttons plus the 7-pixel margin and,
            // with ShowIcon, the icon's 22 pixels; at Width 800 with every button and the icon,
            // the text starts at x 22 and is 684 wide.
            int calcWidth = _xButtonBounds.Width + 7;
            if (hasMaxBox) calcWidth += _maxButtonBounds.Width;
            if (hasMinBox) calcWidth += _minButtonBounds.Width;
            var titleBarTextBounds = new Rectangle(_titleBarBounds.X + ((ShowIcon) ? _iconBounds.X + _iconBounds.Width : 0), _titleBarBounds.Y,
                                                   _titleBarBounds.Width - ((ShowIcon) ? (_iconBounds.X + _iconBounds.Width) : 0) - calcWidth, _titleBarBounds.Height);

            //
            // Draw TItle area and icon
            //
            using (var titleBrush = new SolidBrush(_titleBarForeColor))
            {
                // The two leading spaces pad the title away from the icon or the left edge.
                g.DrawText(DrawStringMode.Normal, ContentAlignment.MiddleLeft, titleBarFont, titleBrush, titleBarTextBounds, string.Format("  {0}", Text));
            }
            if (ShowIcon)
            {
                g.DrawIcon(Icon, _iconBounds);
            }
        }

        //
        //
        // Helpers
        //
        //

        /// <summary>
        /// Forwards mouse moves from anywhere in the application to the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGlobalMouseMove(object sender, MouseEventArgs e)
        {

            if (!IsDisposed)
            {
                // The filter supplies screen coordinates; converting them lets OnMouseMove run its
                // edge and button tests as for a move over the form itself, even when the pointer
                // is over a child or outside the form.
                var clientPoint = PointToClient(e.Location);
                var mouseE = new MouseEventArgs(MouseButtons.None, 0, clientPoint.X, clientPoint.Y, 0);
                OnMouseMove(mouseE);
            }
        }

        /// <summary>
        /// Updates the title bar button states
        /// </summary>
        /// <param name="e"> Mouse event args</param>
        private void UpdateButtons(MouseEventArgs e, bool up = false)
        {
            if (DesignMode) return;
            var prevBtnState = _buttonState;
            var minBox = MinimizeBox && ControlBox;
            var maxBox = MaximizeBox && ControlBox;
            // A press only marks the button under the pointer as Down; nothing is triggered until
            // the release.
            if (e.Button == MouseButtons.Left && !up)
            {
                if (minBox && !maxBox && _maxButtonBounds.Contains(e.Location))
                {
                    _buttonState = ButtonState.MinDown;
                }
                else if ((minBox & maxBox) && _minButtonBounds.Contains(e.Location))
                {
                    _buttonState = ButtonState.MinDown;
                }
                else if (maxBox && _maxButtonBounds.Contains(e.Location))
                {
                    _buttonState = ButtonState.MaxDown;
                }
                else if (ControlBox && _xButtonBounds.Contains(e.Location))
                {
                    _buttonState = ButtonState.XDown;
                }
                else
                {
                    _buttonState = ButtonState.None;
                }
            }
            else
            {
                // Releases and plain moves set the hover state; an action fires only when up is
                // true and the previous state was the matching Down, so a press released over a
                // different button or elsewhere does nothing.
                if (minBox && !maxBox && _maxButtonBounds.Contains(e.Location))
                {
                    _buttonState = ButtonState.MinOver;
                    if (prevBtnState == ButtonState.MinDown && up)
                    {
                        WindowState = FormWindowState.Minimized;
                    }
                }
                else if ((minBox & maxBox) && _minButtonBounds.Contains(e.Location))
                {
                    _buttonState = ButtonState.MinOver;
                    if (prevBtnState == ButtonState.MinDown && up)
                    {
                        WindowState = FormWindowState.Minimized;
                    }
                }
                else if (MaximizeBox && ControlBox && _maxButtonBounds.Contains(e.Location))
                {
                    _buttonState = ButtonState.MaxOver;
                    if (prevBtnState == ButtonState.MaxDown && up)
                    {
                        MaximizeWindow(!_maximized);
                    }
                }
                else if (ControlBox && _xButtonBounds.Contains(e.Location))
                {
                    _buttonState = ButtonState.XOver;
                    if (prevBtnState == ButtonState.XDown && up)
                    {
                        Close();
                    }
                }
                else
                {
                    _buttonState = ButtonState.None;
                }
            }
            // Repainting only on a state change avoids redrawing the frame on every mouse move.
            if (prevBtnState != _buttonState)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Maximizes the form
        /// </summary>
        private void MaximizeWindow(bool maximize)
        {
            // Without a visible maximize button there is no maximizing or restoring, including by
            // a title bar double click.
            if (!MaximizeBox || !ControlBox)
            {
                return;
            }
            _maximized = maximize;
            if (maximize)
            {
                // The work area of the nearest monitor leaves out the taskbar, and that rectangle
                // becomes the window bounds.
                IntPtr h = NativeMethods.MonitorFromWindow(
                    Handle,
                    monitorDefaulttonearest);


                NativeMethods.MONITORINFOEX info = new NativeMethods.MONITORINFOEX();
                NativeMethods.GetMonitorInfo(new HandleRef(null, h), info);


                // Bounds are saved only when maximizing, so restoring returns to the size and
                // place held just before.
                _previousSize = Size;
                _previousLocation = Location;
                Size = new Size(info.rcWork.Width(), info.rcWork.Height());
                Location = new Point(info.rcWork.left, info.rcWork.top);
            }
            else
            {
                Size = _previousSize;
                Location = _previousLocation;
            }
        }

        /// <summary>
        /// Resize the form based on the resize direction
        /// </summary>
        /// <param name="direction">Resize Direction</param>
        private void ResizeForm(ResizeDirection direction)
        {
            if (DesignMode) return;
            // -1 means no edge; then only the capture is released.
            var hitTest = -1;
            switch (direction)
            {
                case ResizeDirection.Top:
                    hitTest = httop;
                    break;
                case ResizeDirection.TopLeft:
                    hitTest = httopleft;
                    break;
                case ResizeDirection.TopRight:
                    hitTest = httopright;
                    break;
                case ResizeDirection.BottomLeft:
                    hitTest = htbottomleft;
                    break;
                case ResizeDirection.Left:
                    hitTest = htleft;
                    break;
                case ResizeDirection.Right:
                    hitTest = htright;
                    break;
                case ResizeDirection.BottomRight:
                    hitTest = htbottomright;
                    break;
                case ResizeDirection.Bottom:
                    hitTest = htbottom;
                    break;
            }
            // Releasing capture first lets the sent 0xA1 message act as a press on that border,
            // which the 0xA1 branch of WndProc turns into a size command.
            NativeMethods.ReleaseCapture();
            if (hitTest != -1)
            {
                NativeMethods.SendMessage(Handle, 0xa1, hitTest, 0);
            }
        }
    }
}



//
//
// Mouse message filter
//
//
namespace NoMansSaveEditor.Libraries.LogicUI.Controls
{
    /// <summary>
    /// Raises a static MouseMove event for each mouse-move message the application dispatches, with
    /// a null sender and screen coordinates read from Control.MousePosition rather than from the
    /// message.
    /// </summary>
    public class MouseMessageFilter : IMessageFilter
    {
        public static event MouseEventHandler MouseMove;

        public bool PreFilterMessage(ref Message m)
        {
            const int wmMousemove = 0x0200;

            // Nothing is raised while no handler is subscribed.
            if (m.Msg == wmMousemove && MouseMove != null)
            {
                var x = Control.MousePosition.X;
                var y = Control.MousePosition.Y;
                MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            }
            // Returning false lets every message go on to its target control unchanged.
            return false;
        }
    }
}
