/*
 * Small shortcuts: growing a rectangle on every side, turning a rectangle into a path, and packing
 * a bool array into bytes. GraphicsExtensions uses Scale to frame text with a shaded box.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NoMansSaveEditor.Libraries.LogicUI
{
    /// <summary>
    /// Contains some extensions for faster typing and easier usage everywhere
    /// </summary>
    public static class MiscExtensions
    {
        /// <summary>
        /// Grows the rectangle by amount on each side, so width and height gain twice amount; a
        /// negative amount shrinks it.
        /// </summary>
        public static RectangleF Scale(this RectangleF rect, float amount)
        {
            return new RectangleF(rect.X - amount, rect.Y - amount, rect.Width + (amount * 2), rect.Height + (amount * 2));
        }

        /// <summary>
        /// Returns a new path the caller must dispose.
        /// </summary>
        public static GraphicsPath ToGraphicsPath(this RectangleF rect)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(rect);
            return path;
        }

        /// <summary>
        /// Packs the bits least significant bit first: bits[0] becomes bit 0 of byte 0 and bits[8]
        /// becomes bit 0 of byte 1. For example, {true,false,true} gives the single byte 5, and an
        /// empty array gives an empty byte array.
        /// </summary>
        public static byte[] ToByteArray(this bool[] bits)
        {
            // Rounds up, so 9 bits need 2 bytes and the unused high bits of the last byte stay 0.
            byte[] bytes = new byte[(bits.Length + 7) / 8];
            int k = 0; // as byte counter
            int j = 0; // as bit position
            foreach (var bit in bits)
            {
                if (bit == true)
                {
                    bytes[k] |= (byte)(1 << j);
                }
                j++;
                if (j == 8)
                {
                    j = 0;
                    k++;
                }
            }
            return bytes;
        }
    }
}
