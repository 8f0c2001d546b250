namespace NoMansSaveEditor.Libraries.LogicUI
{
    /// <summary>
    /// Numbering starts at 1, so a zeroed DrawStringMode field holds no named mode.
    /// </summary>
    public enum DrawStringMode : byte
    {
        Normal = 1,

        /// <summary>Specified string will be drawn with emboss effect which font is color is adjusted automatically.</summary>
        AutoEmboss = 2,

        WhiteOnBlack = 3
    }

    public enum DrawStringOverflowModes : byte
    {
        /// <summary>
        /// None is 0, so an unset overflow mode means None.
        /// </summary>
        None = 0,
        /// <summary>Multiple lines. If text is cut, adding ... at the end</summary>
        Ellipsis = 1,
        /// <summary>Multiple lines. Declared bounds will be ignored before text fits into area.</summary>
        AutoResize = 2,
        SingleLineCut = 3,
        SingleLineEllipsis = 4,
        SingleLineResize = 5,
        SingleLineAllorNothing = 6
    }

    public enum DrawGradientTypes : byte
    {
        ToUpDark = 0,
        ToUpLight = 1,
        ToBottomDark = 2,
        ToBottomLight = 3,
        ToUpDimLight = 4,
    }
}
