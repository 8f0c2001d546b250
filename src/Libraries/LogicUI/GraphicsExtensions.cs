/*
 * Static helpers for GDI+ drawing that build rounded, capsule and circle paths, draw bitmaps at
 * partial opacity, lay out and draw text with overflow handling, and paint soft shadows and
 * gradient fills. The rounded-rectangle builders hand oversized radii to GetCapsulePath, and the
 * shadow and gradient helpers that take a RectangleF wrap it in a temporary path before calling
 * their path-based overloads. DrawText measures the text, then loops until the chosen overflow
 * mode gives up or the text fits, and only then draws the text. Every path or brush created inside
 * a method is disposed there, except returned paths, which the caller owns.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

namespace NoMansSaveEditor.Libraries.LogicUI
{
    public static class GraphicsExtensions
    {
        /// <summary>
        /// Builds a closed rectangle with four quarter-circle corners, traced clockwise from the
        /// top-left arc at 180 degrees; AddArc links each arc to the previous one with a straight
        /// edge.
        /// </summary>
        public static GraphicsPath GetRoundedRectanglePath(RectangleF baseRect, float radius)
        {
            var path = new GraphicsPath();
            // A zero or negative radius gives a plain rectangle, so callers can pass 0 to turn
            // rounding off.
            if (radius <= 0.0f)
            {
                path.AddRectangle(baseRect);
                path.CloseFigure();
                return path;
            }
            // A radius of at least half the shorter side would make the corner arcs overlap, so
            // the shape becomes a capsule; for example, a 100x20 rectangle with radius 10 takes
            // this branch.
            if (radius >= (Math.Min(baseRect.Width, baseRect.Height) / 2.0))
            {
                return GraphicsExtensions.GetCapsulePath(baseRect);
            }
            // One reused arc box of diameter x diameter is moved to each corner in turn: top-left,
            // top-right, bottom-right, bottom-left.
            float diameter = radius * 2.0F;
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(baseRect.Location, sizeF);
            path.AddArc(arc, 180, 90);
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;
        }

        public static GraphicsPath GetCirclePath(RectangleF rect)
        {
            GraphicsPath ret = new GraphicsPath();
            ret.AddEllipse(rect.X, rect.Y, rect.Width, rect.Height);
            return ret;
        }

        /// <summary>
        /// Like GetRoundedRectanglePath, but only the top two corners are rounded and the bottom
        /// edge is square.
        /// </summary>
        public static GraphicsPath GetHalfRoundedRectanglePath(RectangleF baseRect, float radius)
        {
            GraphicsPath path = new GraphicsPath();
            if (radius <= 0.0F)
            {
                path.AddRectangle(baseRect);
                path.CloseFigure();
                return path;
            }
            if (radius >= (Math.Min(baseRect.Width, baseRect.Height) / 2.0))
            {
                return GetCapsulePath(baseRect);
            }
            float diameter = radius * 2.0F;
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(baseRect.Location, sizeF);
            path.AddArc(arc, 180, 90);
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);
            // The line starts at the bottom-right corner, so the path joins it to the end of the
            // top-right arc, and CloseFigure then runs up the left side back to the first arc.
            path.AddLine(new PointF(baseRect.Right, baseRect.Bottom), new PointF(baseRect.Left, baseRect.Bottom));
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Builds a pill shape whose ends are half circles with a diameter equal to the shorter
        /// side, or a circle when the rectangle is square.
        /// </summary>
        public static GraphicsPath GetCapsulePath(RectangleF baseRect)
        {
            GraphicsPath path = new GraphicsPath();
            try
            {
                float diameter;
                RectangleF arc;
                if (baseRect.Width > baseRect.Height)
                {
                    // Horizontal capsule
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // Left cap: a 180-degree sweep from 90 degrees (bottom) through 180 to 270
                    // (top); the right cap then runs 270 to 90, and the path joins the two caps
                    // with straight edges.
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    // Vertical capsule
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // Top cap runs 180 to 360 and bottom cap 0 to 180, joined by the vertical
                    // sides.
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    // Circle
                    path.AddEllipse(baseRect);
                }
            }
            catch
            {
                // Any exception while adding arcs falls back to an ellipse filling the rectangle,
                // so the caller still gets a usable path.
                path.AddEllipse(baseRect);
            }
            finally
            {
                path.CloseFigure();
            }
            return path;
        }



        /// <summary>
        /// Draws a bitmap at an opacity given in percent, clamped to the range 0 to 100.
        /// </summary>
        public static void DrawImageTransparent(this Graphics g, Bitmap source, RectangleF rect, float opacityPercent)
        {
            if (opacityPercent > 100)
            {
                opacityPercent = 100;
            }

            if (opacityPercent < 0)
            {
                opacityPercent = 0;
            }

            // Fully transparent means nothing is visible, so the method returns without drawing.
            if (opacityPercent == 0)
            {
                return;
            }
            
            // Normal method drawing!
            if (opacityPercent == 100.0f)
            {
                g.DrawImage(source, rect);
            }
            
            else // Transparent conversion is performed...
            {
                ImageAttributes imageAttributes = new ImageAttributes();
                ColorMatrix colorMatrix = new ColorMatrix();
                // Matrix33 scales the alpha channel; for example, 40 percent makes every pixel's
                // alpha 0.4 times its original value, and the identity matrix leaves the other
                // channels unchanged.
                colorMatrix.Matrix33 = opacityPercent / 100.0f;
                imageAttributes.SetColorMatrix(colorMatrix);
                // The three points are the upper-left, upper-right and lower-left corners of the
                // destination, sized to the bitmap's own pixel size, so this branch uses only the
                // location of rect.
                var destinationPoints = new PointF[]{
                    new PointF(rect.X, rect.Y),
                    new PointF(rect.X+source.Width, rect.Y),
                    new PointF(rect.X, rect.Y+source.Height)
                };
                g.DrawImage(source, destinationPoints, new Rectangle(0, 0, source.Width, source.Height), GraphicsUnit.Pixel, imageAttributes);
                imageAttributes.Dispose();
            }
        }


        /// <summary>
        /// Uses the bitmap's own size as the destination rectangle.
        /// </summary>
        public static void DrawImageTransparent(this Graphics g, Bitmap source, float x, float y, float opacityPercent)
        {
            DrawImageTransparent(g, source, new RectangleF(x, y, source.Width, source.Height), opacityPercent);
        }


        /// <summary>
        /// Helper for DrawString with lots of graphics
        /// </summary>
        public static RectangleF DrawText(this Graphics g, DrawStringMode type, ContentAlignment align, Font font, Brush brush, RectangleF rect, string text, DrawStringOverflowModes overflowMode = DrawStringOverflowModes.Ellipsis, bool actuallyDraw = true)
        {
            if (text == null)
            {
                text = "";
            }
            // The first measurement is laid out in a box one unit shorter than rect, and strRect
            // is placed from it; modes that re-measure and break after a fit replace strRect.
            SizeF strSize = g.MeasureString(text, font, new SizeF(rect.Width, rect.Height - 1));
            RectangleF strRect = ComputeDrawStringRectangle(align, rect, strSize);
            // ClearTypeGridFit is set on the caller's Graphics and stays set after this method
            // returns.
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            bool textChanged = false;
            // Fonts made by the resize modes below are disposed here; the caller's font is not.
            Font callerFont = font;
            // None, SingleLineAllorNothing and Ellipsis finish in one pass; the resize and cut
            // modes loop, shrinking the font or the text by one step each pass until the text fits
            // or the mode switches.
            while (true)
            {
                if (overflowMode == DrawStringOverflowModes.None)
                {
                    break;
                }
                int charsFitted;
                int linesFilled;
                // charsFitted and linesFilled report how much of the text fits into rect at the
                // current font; every mode decides from these two values.
                var lastStrSize = g.MeasureString(text, font, rect.Size, StringFormat.GenericDefault, out charsFitted, out linesFilled);
                if (overflowMode == DrawStringOverflowModes.SingleLineAllorNothing)
                {
                    if (linesFilled <= 1 && charsFitted == text.Length)
                    {
                        break;
                    }
                    else
                    {
                        // When the text would wrap or be cut, this mode returns an empty rectangle
                        // and draws nothing.
                        return new Rectangle(0, 0, 0, 0);
                    }
                }
                else if (overflowMode == DrawStringOverflowModes.Ellipsis)
                {
                    if (charsFitted == text.Length)
                    {
                        break;
                    }
                    // Keeps three fewer characters than fitted and appends "..."; for example, if
                    // 10 characters fit, the first 7 are kept. strRect still holds the size
                    // measured before shortening.
                    text = text.Substring(0, Math.Max(0, charsFitted - 3)) + "...";
                    textChanged = true;
                    break;
                }
                else if (overflowMode == DrawStringOverflowModes.AutoResize)
                {
                    if (charsFitted == text.Length)
                    {
                        strRect = ComputeDrawStringRectangle(align, rect, lastStrSize);
                        break;
                    }
                    // Below 8 units the font stops shrinking, and the next pass handles the text
                    // as Ellipsis.
                    if (font.Size <= 7)
                    {
                        overflowMode = DrawStringOverflowModes.Ellipsis;
                    }
                    else
                    {
                        // The new font is sized in pixels, one smaller than the current size;
                        // intermediate fonts are disposed, but the caller's font never is.
                        Font smaller = new Font(font.FontFamily, font.Size - 1, GraphicsUnit.Pixel);
                        if (font != callerFont) font.Dispose();
                        font = smaller;
                    }
                }
                else if (overflowMode == DrawStringOverflowModes.SingleLineCut || overflowMode == DrawStringOverflowModes.SingleLineEllipsis)
                {
                    if (charsFitted == text.Length && linesFilled == 1)
                    {
                        // After characters were removed, the last three of the fitting text are
                        // replaced by "...", so the result keeps the same length as what fits on
                        // one line.
                        if (textChanged && overflowMode == DrawStringOverflowModes.SingleLineEllipsis)
                        {
                            text = text.Substring(0, Math.Max(0, text.Length - 3)) + "...";
                        }
                        strRect = ComputeDrawStringRectangle(align, rect, lastStrSize);
                        break;
                    }
                    // An empty string cannot shrink further, so the loop stops instead of calling
                    // Substring with a negative length.
                    if (text.Length == 0)
                    {
                        break;
                    }
                    text = text.Substring(0, text.Length - 1);
                    textChanged = true;
                }
                else if (overflowMode == DrawStringOverflowModes.SingleLineResize)
                {
                    if (charsFitted == text.Length && linesFilled == 1)
                    {
                        strRect = ComputeDrawStringRectangle(align, rect, lastStrSize);
                        break;
                    }
                    // Below 7 units the font stops shrinking, and the next pass cuts the text and
                    // adds an ellipsis instead.
                    if (font.Size <= 6)
                    {
                        overflowMode = DrawStringOverflowModes.SingleLineEllipsis;
                    }
                    else
                    {
                        Font smaller = new Font(font.FontFamily, font.Size - 1, GraphicsUnit.Pixel);
                        if (font != callerFont) font.Dispose();
                        font = smaller;
                    }
                }
            }

            // With actuallyDraw false, the method only lays out the text and returns the rectangle
            // it would use.
            if (actuallyDraw)
            {
                switch (type)
                {
                    case DrawStringMode.AutoEmboss:
                        // The cast means AutoEmboss needs a SolidBrush. Text darker than
                        // brightness 0.65 gets a white copy one unit down and right; lighter text
                        // gets a black copy one unit up.
                        if (((SolidBrush)brush).Color.GetBrightness() < 0.65)
                        {
                            g.DrawString(text, font, Brushes.White, new RectangleF(strRect.X + 1, strRect.Y + 1, strRect.Width, strRect.Height));
                        }
                        else
                        {
                            g.DrawString(text, font, Brushes.Black, new RectangleF(strRect.X, strRect.Y - 1, strRect.Width, strRect.Height));
                        }
                        break;
                    case DrawStringMode.WhiteOnBlack:
                        // The shaded box is shifted one unit left and then grown by one unit on
                        // every side through the RectangleF Scale extension, so it frames the
                        // text.
                        RectangleF innerRect = new RectangleF(strRect.Location, strRect.Size);
                        innerRect.X -= 1;
                        using (var shade = new SolidBrush(Color.FromArgb(150, Color.Black)))
                        {
                            g.FillRectangle(shade, innerRect.Scale(1));

                            // Two shaded copies offset diagonally in opposite directions give the
                            // outline that sits under the main text drawn below.
                            g.DrawString(text, font, shade, new RectangleF(strRect.X - 1, strRect.Y - 1, strRect.Width, strRect.Height));
                            g.DrawString(text, font, shade, new RectangleF(strRect.X + 1, strRect.Y + 1, strRect.Width, strRect.Height));
                        }
                        break;
                    case DrawStringMode.Normal:
                    default:
                        break;
                }
                g.DrawString(text, font, brush, strRect);
            }
            // Disposes a font created by a resize mode; the caller's font is left alone.
            if (font != callerFont) font.Dispose();

            return strRect;
        }

        /// <summary>
        /// Places a box of strSize inside rect according to the alignment. For example,
        /// MiddleCenter with rect (0,0,100,20) and size (40,10) gives (30,5), and then Y becomes 6.
        /// </summary>
        private static RectangleF ComputeDrawStringRectangle(ContentAlignment align, RectangleF rect, SizeF strSize)
        {
            RectangleF strRect = new RectangleF(0, 0, 0, 0);

            switch (align)
            {
                case ContentAlignment.TopLeft:
                    strRect = new RectangleF(rect.X, rect.Y, strSize.Width, strSize.Height);
                    break;
                case ContentAlignment.TopCenter:
                    strRect = new RectangleF((rect.X + (rect.Width / 2)) - (strSize.Width / 2), rect.Y, strSize.Width, strSize.Height);
                    break;
                case ContentAlignment.TopRight:
                    strRect = new RectangleF((rect.X + rect.Width) - strSize.Width, rect.Y, strSize.Width, strSize.Height);
                    break;
                case ContentAlignment.MiddleLeft:
                    strRect = new RectangleF(rect.X, (rect.Y + (rect.Height / 2)) - (strSize.Height / 2), strSize.Width, strSize.Height);
                    break;
                case ContentAlignment.MiddleCenter:
                    strRect = new RectangleF((rect.X + (rect.Width / 2)) - (strSize.Width / 2), (rect.Y + (rect.Height / 2)) - (strSize.Height / 2), strSize.Width, strSize.Height);
                    break;
                case ContentAlignment.MiddleRight:
                    strRect = new RectangleF((rect.X + rect.Width) - strSize.Width, (rect.Y + (rect.Height / 2)) - (strSize.Height / 2), strSize.Width, strSize.Height);
                    break;
                case ContentAlignment.BottomLeft:
                    strRect = new RectangleF(rect.X, (rect.Y + rect.Height) - strSize.Height, strSize.Width, strSize.Height);
                    break;
                case ContentAlignment.BottomCenter:
                    strRect = new RectangleF((rect.X + (rect.Width / 2)) - (strSize.Width / 2), (rect.Y + rect.Height) - strSize.Height, strSize.Width, strSize.Height);
                    break;
                case ContentAlignment.BottomRight:
                    strRect = new RectangleF((rect.X + rect.Width) - strSize.Width, (rect.Y + rect.Height) - strSize.Height, strSize.Width, strSize.Height);
                    break;
            }

            // Every alignment is moved down one unit.
            strRect.Y += 1;

            return strRect;
        }

        /// <summary>
        /// Grows a graphics path by a number of pixels on each side... Such as a rect path
        /// </summary>
        /// <param name="pixels">is dual for each side of a rect, such as left and right sides</param>
        public static void Scale(this GraphicsPath path, float pixels)
        {
            // Warp maps the old bounds onto a parallelogram grown by pixels on each side, so the
            // width and height each grow by twice pixels; negative values shrink the path.
            RectangleF bounds = path.GetBounds();
            path.Warp(
                new PointF[]
                {
                    new PointF(bounds.X - pixels, bounds.Y - pixels),
                    new PointF(bounds.Right + pixels, bounds.Y - pixels),
                    new PointF(bounds.X - pixels, bounds.Bottom + pixels)
                }, bounds);
        }

        /// <summary>
        /// Moves every point of the path in place by the given offsets.
        /// </summary>
        public static void Move(this GraphicsPath path, float xmodifier, float ymodifier)
        {
            Matrix translateMatrix = new Matrix();
            translateMatrix.Translate(xmodifier, ymodifier);
            path.Transform(translateMatrix);
        }

        /// <summary>
        /// Draws size nested outlines around the path, from the outermost ring inward, with alpha
        /// rising toward the shape.
        /// </summary>
        public static void DrawPathShadow(this Graphics g, GraphicsPath path, int size)
        {
            if (size <= 0)
            {
                return;
            }
            GraphicsPath tmpPath = (GraphicsPath)path.Clone();
            // The clone is grown by size first and then shrunk by one unit after each ring, so the
            // caller's path is never changed.
            tmpPath.Scale(size);

            int maxAlpha = 35;
            // The alpha step is integer-divided; with size 5 the step is 7 and the rings go from
            // alpha 7 outside to 35 at the edge. When size is above 35 the step is 0 and every
            // ring uses alpha 35.
            int steps = maxAlpha / size;
            for (int i = size - 1; i >= 0; i--)
            {
                using (var ringPen = new Pen(Color.FromArgb(maxAlpha - (steps * (i)), Color.DimGray)))
                {
                    g.DrawPath(ringPen, tmpPath);
                }
                tmpPath.Scale(-1);
            }
            tmpPath.Dispose();
        }

        /// <summary>
        /// Shadow for a plain rectangle, through a temporary rectangle path.
        /// </summary>
        public static void DrawPathShadow(this Graphics g, RectangleF rect, int size)
        {
            if (size <= 0)
            {
                return;
            }
            GraphicsPath rectPath = new GraphicsPath();
            rectPath.AddRectangle(rect);
            g.DrawPathShadow(rectPath, size);
            rectPath.Dispose();
        }


        /// <summary>
        /// Fills a rectangle with one of the preset gradients, through a temporary path.
        /// </summary>
        public static void DrawGradientPath(this Graphics g, RectangleF rect, DrawGradientTypes type)
        {
            GraphicsPath gPath = new GraphicsPath();
            gPath.AddRectangle(rect);
            g.DrawGradientPath(gPath, type);
            gPath.Dispose();
        }
        /// <summary>
        /// Fills the path with a vertical gradient from transparent to a translucent black or
        /// white, running over the path's bounds either downward or upward as the type name says.
        /// </summary>
        public static void DrawGradientPath(this Graphics g, GraphicsPath path, DrawGradientTypes type)
        {
            RectangleF bounds = path.GetBounds();
            Brush brush;
            switch (type)
            {
                case DrawGradientTypes.ToBottomDark:
                    brush = new LinearGradientBrush(new PointF(bounds.X, bounds.Top), new PointF(bounds.X, bounds.Bottom), Color.FromArgb(0, 0, 0, 0), Color.FromArgb(80, 0, 0, 0));
                    break;
                case DrawGradientTypes.ToBottomLight:
                    brush = new LinearGradientBrush(new PointF(bounds.X, bounds.Top), new PointF(bounds.X, bounds.Bottom), Color.FromArgb(0, 255, 255, 255), Color.FromArgb(100, 255, 255, 255));
                    break;
                case DrawGradientTypes.ToUpDark:
                    brush = new LinearGradientBrush(new PointF(bounds.X, bounds.Bottom), new PointF(bounds.X, bounds.Top), Color.FromArgb(0, 0, 0, 0), Color.FromArgb(80, 0, 0, 0));
                    break;
                case DrawGradientTypes.ToUpLight:
                    brush = new LinearGradientBrush(new PointF(bounds.X, bounds.Bottom), new PointF(bounds.X, bounds.Top), Color.FromArgb(0, 255, 255, 255), Color.FromArgb(100, 255, 255, 255));
                    break;
                case DrawGradientTypes.ToUpDimLight:
                    brush = new LinearGradientBrush(new PointF(bounds.X, bounds.Bottom), new PointF(bounds.X, bounds.Top), Color.FromArgb(0, 255, 255, 255), Color.FromArgb(40, 255, 255, 255));
                    break;
                default:
                    // Any other type is painted the same as ToUpLight.
                    brush = new LinearGradientBrush(new PointF(bounds.X, bounds.Bottom), new PointF(bounds.X, bounds.Top), Color.FromArgb(0, 255, 255, 255), Color.FromArgb(100, 255, 255, 255));
                    break;

            }
            g.FillPath(brush, path);
            brush.Dispose();
        }

        public static void DrawGradientPath(this Graphics g, RectangleF rect, Color TopColor, Color BottomColor)
        {
            GraphicsPath gPath = new GraphicsPath();
            gPath.AddRectangle(rect);
            g.DrawGradientPath(gPath, TopColor, BottomColor);
            gPath.Dispose();
        }
        /// <summary>
        /// Fills the path with a vertical gradient from TopColor at the top of its bounds to
        /// BottomColor at the bottom.
        /// </summary>
        public static void DrawGradientPath(this Graphics g, GraphicsPath path, Color TopColor, Color BottomColor)
        {
            RectangleF bounds = path.GetBounds();
            LinearGradientBrush brush = new LinearGradientBrush(new PointF(bounds.X, bounds.Y), new PointF(bounds.X, bounds.Bottom), TopColor, BottomColor);
            g.FillPath(brush, path);
            brush.Dispose();
        }

        /// <summary>
        /// Fills the path in the top color, then paints a gradient that starts percentSplitFromTop
        /// percent of the way down the bounds and ends at the bottom.
        /// </summary>
        public static void DrawGradientPath(this Graphics g, GraphicsPath path, Color topcolor, Color bottomcolor, int percentSplitFromTop)
        {
            if (percentSplitFromTop < 0)
            {
                percentSplitFromTop = 0;
            }
            else if (percentSplitFromTop > 100)
            {
                percentSplitFromTop = 100;
            }
            // The percentage is clamped to 0 to 100 and turned into a fraction; for example, 30 on
            // a 200-tall path starts the gradient 60 below the top.
            float percentSplitFromTopFloat = (float)percentSplitFromTop / 100;
            RectangleF bounds = path.GetBounds();
            Brush brush = new LinearGradientBrush(new PointF(bounds.X, bounds.Y + (percentSplitFromTopFloat * bounds.Height)), new PointF(bounds.X, bounds.Bottom), topcolor, bottomcolor);
            using (var topBrush = new SolidBrush(topcolor))
            {
                g.FillPath(topBrush, path);
            }
            g.FillPath(brush, path);
            brush.Dispose();
        }

    }
}
