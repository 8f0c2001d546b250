/*
 * Supplies the colors that a professional tool strip renderer uses for menus, tool strips and
 * status strips. It replaces the theme gradients with mostly flat white surfaces, dark gray
 * borders and translucent gray fills for hover and press. The highlight and border properties
 * return other properties of this same table instead of literals. Through virtual dispatch they
 * resolve to this class's own overrides, so changing one gradient middle or border here also
 * changes every highlight that points at it. Many gradients use identical begin, middle and end
 * colors, which gives a flat fill rather than a visible gradient.
 */
using System.Drawing;
using System.Windows.Forms;

namespace NoMansSaveEditor.Core
{
    /// <summary>
    /// Only the overridden properties change; every color not listed here keeps
    /// ProfessionalColorTable's theme-based default.
    /// </summary>
    internal class LogicColorTable : ProfessionalColorTable
    {
        public override Color ButtonSelectedHighlight
        {
            get
            {
                // Resolves to the overridden ButtonSelectedGradientMiddle, the faint alpha 20
                // gray, so a hover highlight matches the hover fill.
                return ButtonSelectedGradientMiddle;
            }
        }

        public override Color ButtonSelectedHighlightBorder
        {
            get
            {
                return ButtonSelectedBorder;
            }
        }

        public override Color ButtonPressedHighlight
        {
            get
            {
                // Resolves to the alpha 60 pressed middle, so the pressed highlight matches the
                // pressed fill.
                return ButtonPressedGradientMiddle;
            }
        }

        public override Color ButtonPressedHighlightBorder
        {
            get
            {
                // Two hops: ButtonPressedBorder returns ButtonSelectedBorder, which returns
                // DarkGray, so editing ButtonSelectedBorder alone moves this color as well.
                return ButtonPressedBorder;
            }
        }

        public override Color ButtonCheckedHighlight
        {
            get
            {
                return ButtonCheckedGradientMiddle;
            }
        }

        public override Color ButtonCheckedHighlightBorder
        {
            get
            {
                // Points at the selected border, not a checked one, so checked, pressed and
                // selected highlights all share the same DarkGray outline.
                return ButtonSelectedBorder;
            }
        }

        public override Color ButtonPressedBorder
        {
            get
            {
                return ButtonSelectedBorder;
            }
        }

        public override Color ButtonSelectedBorder
        {
            get
            {
                // The single source of the DarkGray outline that ButtonPressedBorder,
                // ButtonPressedHighlightBorder, ButtonSelectedHighlightBorder and
                // ButtonCheckedHighlightBorder all resolve to.
                return Color.FromName("DarkGray");
            }
        }

        public override Color ButtonCheckedGradientBegin
        {
            get
            {
                // Mid gray at alpha 20 of 255, about 8 percent opacity. Over white it blends to
                // roughly 255 - 127 × 20 / 255 ≈ 245 per channel, so it gives only a faint tint.
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color ButtonCheckedGradientMiddle
        {
            get
            {
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color ButtonCheckedGradientEnd
        {
            get
            {
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color ButtonSelectedGradientBegin
        {
            get
            {
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color ButtonSelectedGradientMiddle
        {
            get
            {
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color ButtonSelectedGradientEnd
        {
            get
            {
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color ButtonPressedGradientBegin
        {
            get
            {
                // Alpha 60 blends over white to about 255 - 127 × 60 / 255 ≈ 225 per channel, so a
                // pressed button reads darker than a hovered one at about 245.
                return Color.FromArgb(60, 128, 128, 128);
            }
        }

        public override Color ButtonPressedGradientMiddle
        {
            get
            {
                return Color.FromArgb(60, 128, 128, 128);
            }
        }

        public override Color ButtonPressedGradientEnd
        {
            get
            {
                return Color.FromArgb(60, 128, 128, 128);
            }
        }

        public override Color CheckBackground
        {
            get
            {
                // Uses the same faint tint as the selected gradients, so a checked item's
                // background looks like a hovered item's.
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color CheckSelectedBackground
        {
            get
            {
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color CheckPressedBackground
        {
            get
            {
                // Alpha 100 blends over white to about 205 per channel, the strongest translucent
                // fill in the table, which marks a check being pressed.
                return Color.FromArgb(100, 128, 128, 128);
            }
        }

        public override Color GripDark
        {
            get
            {
                // An opaque fixed light gray, while GripLight below is the named system color
                // Window, so only the light half of the grip follows the user's color settings.
                return Color.FromArgb(255, 184, 184, 184);
            }
        }

        public override Color GripLight
        {
            get
            {
                return Color.FromName("Window");
            }
        }

        public override Color ImageMarginGradientBegin
        {
            get
            {
                // All six image margin properties return white, matching
                // ToolStripDropDownBackground, so the icon column does not stand out from the rest
                // of the drop-down.
                return Color.FromName("White");
            }
        }

        public override Color ImageMarginGradientMiddle
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ImageMarginGradientEnd
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ImageMarginRevealedGradientBegin
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ImageMarginRevealedGradientMiddle
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ImageMarginRevealedGradientEnd
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color MenuStripGradientBegin
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color MenuStripGradientEnd
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color MenuItemSelected
        {
            get
            {
                // The same faint gray as the selected gradient begin and end below, so a hovered
                // menu item looks the same whichever of these the renderer uses.
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color MenuItemBorder
        {
            get
            {
                return Color.FromName("DarkGray");
            }
        }

        public override Color MenuBorder
        {
            get
            {
                return Color.FromName("DarkGray");
            }
        }

        public override Color MenuItemSelectedGradientBegin
        {
            get
            {
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get
            {
                return Color.FromArgb(20, 128, 128, 128);
            }
        }

        public override Color MenuItemPressedGradientBegin
        {
            get
            {
                // Pressed menu items get no fill, unlike pressed buttons, and stay white like the
                // strip behind them.
                return Color.FromName("White");
            }
        }

        public override Color MenuItemPressedGradientMiddle
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color RaftingContainerGradientBegin
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color RaftingContainerGradientEnd
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color SeparatorDark
        {
            get
            {
                // The dark line is a fixed opaque gray, while the light line uses the system
                // ButtonHighlight color.
                return Color.FromArgb(255, 189, 189, 189);
            }
        }

        public override Color SeparatorLight
        {
            get
            {
                return Color.FromName("ButtonHighlight");
            }
        }

        public override Color StatusStripGradientBegin
        {
            get
            {
                // The only true gradient in the table: it runs from the system ButtonFace color to
                // a nearly white 252, 252, 252.
                return Color.FromName("ButtonFace");
            }
        }

        public override Color StatusStripGradientEnd
        {
            get
            {
                return Color.FromArgb(255, 252, 252, 252);
            }
        }

        public override Color ToolStripBorder
        {
            get
            {
                // White on a white strip, so the tool strip border does not show.
                return Color.FromName("White");
            }
        }

        public override Color ToolStripDropDownBackground
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ToolStripGradientBegin
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ToolStripGradientMiddle
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ToolStripGradientEnd
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ToolStripContentPanelGradientBegin
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ToolStripContentPanelGradientEnd
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ToolStripPanelGradientBegin
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color ToolStripPanelGradientEnd
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color OverflowButtonGradientBegin
        {
            get
            {
                // The overflow button stays white on all three stops, so it blends into the white
                // tool strip until it is hovered or pressed.
                return Color.FromName("White");
            }
        }

        public override Color OverflowButtonGradientMiddle
        {
            get
            {
                return Color.FromName("White");
            }
        }

        public override Color OverflowButtonGradientEnd
        {
            get
            {
                return Color.FromName("White");
            }
        }
    }
}
