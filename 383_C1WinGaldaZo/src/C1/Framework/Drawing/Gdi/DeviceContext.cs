using System;
using System.Drawing.Drawing2D;

namespace C1.Framework.Drawing.Gdi
{
    /// <summary>
    /// Specifies the dash cap style used at the end of a dashed line or within a DashPattern.
    /// </summary>
    [Serializable]
    public enum DashCap
    {
        /// <summary>
        /// Specifies a round dash cap.
        /// </summary>
        Round = 0,

        /// <summary>
        /// Specifies a flat dash cap.
        /// </summary>
        Flat = 1,

        /// <summary>
        /// Specifies a square dash cap.
        /// </summary>
        Square = 2
    }

    /// <summary>
    /// Specifies the type of line used when drawing with this Pen.
    /// </summary>
    [Serializable]
    public enum DashStyle
    {
        /// <summary>
        /// Specifies a line consisting of dashes.
        /// </summary>
        Dash = 1,

        /// <summary>
        /// Specifies a line consisting of dots.
        /// </summary>
        Dot = 2,

        /// <summary>
        /// Specifies a line consisting of a repeating pattern of dash-dot.
        /// </summary>
        DashDot = 3,

        /// <summary>
        /// Specifies a line consisting of a repeating pattern of dash-dot-dot.
        /// </summary>
        DashDotDot = 4,
    }

    /// <summary>
    /// Specifies the join style for the ends of two consecutive lines drawn with this Pen.
    /// </summary>
    [Serializable]
    public enum LineJoin
    {
        /// <summary>
        /// Specifies a beveled join. This produces a diagonal corner.
        /// </summary>
        Bevel = 0,

        /// <summary>
        /// Specifies a mitered join.
        /// This produces a sharp corner at the intersection of line segments.
        /// </summary>
        Miter = 1,

        /// <summary>
        /// Specifies a round join. This produces a rounded effect at the join between line segments.
        /// </summary>
        Round = 2
    }

    /// <summary>
    /// Each value is the bit depth itself, so a member can serve as a bits-per-pixel count. 0
    /// leaves the depth to the pixel format.
    /// </summary>
    public enum BitsPerPixel
    {
        SpecifiedByFormat = 0,
        Bits1Monochrome = 1,
        Bits4Colors16 = 4,
        Bits8Colors256 = 8,
        Bits16TrueColors = 16,
        Bits24TrueColors = 24,
        Bits32TrueColors = 32,
    }

    /// <summary>
    /// Values 0–5 match the GDI hatch-style codes in order. The trailing comments sketch each
    /// pattern.
    /// </summary>
    public enum HatchStyle
    {
        Horizontal = 0,       /* ----- */
        Vertical = 1,       /* ||||| */
        ForwardDiagonal = 2,       /* \\\\\ */
        BackwardDiagonal = 3,       /* ///// */
        Cross = 4,       /* +++++ */
        DiagonalCross = 5,       /* xxxxx */
    }
}

namespace C1.Framework.Drawing.Gdi.DeviceContexts
{
    /// <summary>
    /// Members are listed from 8 down to 1, but each carries its GDI mapping-mode number
    /// explicitly, so their order here does not matter.
    /// </summary>
    public enum MappingMode
    {
        /// <summary>
        /// Logical units map to arbitrary units with arbitrarily scaled axes.
        /// </summary>
        Anisotropic = 8,

        /// <summary>
        /// Logical units map to arbitrary units with equally scaled axes.
        /// </summary>
        Isotropic = 7,

        /// <summary>
        /// 1 logical unit = 1/20 printer point (or 1/1440 inch, also called a 'twip').
        /// </summary>
        Twips = 6,

        /// <summary>
        /// Each logical unit = 0.001 inch.
        /// </summary>
        HiEnglish = 5,

        /// <summary>
        /// Each logical unit = 0.01 inch.
        /// </summary>
        LoEnglish = 4,

        /// <summary>
        /// Each logical unit = 0.01 mm.
        /// </summary>
        HiMetric = 3,

        /// <summary>
        /// Each logical unit = 0.1 mm.
        /// </summary>
        LoMetric = 2,

        /// <summary>
        /// 1 logical unit = 1 device pixel.
        /// </summary>
        Text = 1
    }

    /// <summary>
    /// Specifies the graphics mode for the Device Context.
    /// </summary>
    public enum GraphicsMode
    {
        /// <summary>
        /// Compatible with the Windows 95/98/ME, Windows NT 4.0 operating systems.
        /// </summary>
        Compatible = 1,

        /// <summary>
        /// Supports the world-to-device transformation on a device context for all text output.
        /// </summary>
        Advance = 2,
    }

    /// <summary>
    /// Specifies the background mix mode.
    /// </summary>
    public enum BackgroundMode
    {
        /// <summary>
        /// Background remains untouched.
        /// </summary>
        Transparent = 1,

        /// <summary>
        /// Background is filled with the current background color before the text, hatched
        /// brush, or pen is drawn. This is the default background mode.
        /// </summary>
        Opaque = 2
    }

    /// <summary>
    /// There is no zero member, so default(CircumDirection) is not a named value.
    /// </summary>
    public enum CircumDirection
    {
        Counterclockwise = 1,
        Clockwise = 2,
    }

    /// <summary>
    /// Specifies how to set the polyn fill mode.
    /// </summary>
    public enum PolyFillMode
    {
        /// <summary>
        /// Selects alternate mode (fills area between odd-numbered and even-numbered polygon sides on each scan line).
        /// </summary>
        Alternate = 1,

        /// <summary>
        /// Selects winding mode (fills any region that has a nonzero winding value).
        /// </summary>
        Winding = 2,
    }

    /// <summary>
    /// Specifies the raster-operation code.
    /// </summary>
    public enum RasterOperationCode
    {
        /// <summary>Source rectangle or pattern is combined with the destination rectangle using the Boolean AND operator.</summary>
        SourceAnd = 0x008800C6, // DSa,
        /// <summary>Source rectangle or pattern is combined with the destination rectangle using the Boolean EXCLUSIVE OR operator.</summary>
        SourceInvert = 0x00660046, //DSx,
        /// <summary>Source rectangle is combined with the inverse of the destination rectangle using the Boolean AND operator.</summary>
        SourceErase = 0x00440328, // SDna,
        /// <summary>Source rectangle is combined with the destination rectangle using the Boolean OR operator. </summary>
        SourcePaint = 0x00EE0086, // DSo,
        /// <summary>Inverted source rectangle is to be copied to the destination.</summary>
        NotSourceCopy = 0x00330008, // Sn,
        /// <summary>Source rectangle is copied to the destination</summary>
        SourceCopy = 0x00CC0020, // SRCCOPY,
        /// <summary>Inverted source rectangle is combined with the destination rectangle using the Boolean AND operator.</summary>
        NotSourceErase = 0x001100A6, // DSon,
        /// <summary>
        /// Fills the destination with black and ignores source and brush.
        /// </summary>
        Blackness = 0x00000042, // BLACKNESS,
        /// <summary>Color of the destination rectangle is inverted. The source rectangle and the brush used to select the scan converted area are ignored in this operation.</summary>
        DestinationInvert = 0x00550009,
        /// <summary>
        /// Same code as DestinationInvert, so either name gives the same value.
        /// </summary>
        Invert = 0x00550009, // DSTINVERT,
        /// <summary>Brush used to select the scan converted area is combined with the destination rectangle using the Boolean OR operator.</summary>
        PatPaint = 0x00FB0A09, // DPSnoo,
        /// <summary>Brush used to select the scan converted area is copied to the destination rectangle.</summary>
        PatCopy = 0x00F00021, // PatCopy, PATCOPY,
        /// <summary>Inverted source rectangle is combined with the destination rectangle using the Boolean OR operator.</summary>
        MergePaint = 0x00BB0226, // MergePaint, DSno,
        /// <summary>Source rectangle is combined with the brush used to select the scan converted area using the Boolean AND operator.</summary>
        MergeCopy = 0x00C000CA, // MergeCopy, PSa,
        /// <summary>Brush used to select the scan converted area is combined with the destination rectangle using the Boolean AND operator.</summary>
        PatAnd = 0x00A000C9, // PatAnd, DPa,
        /// <summary>Brush used to select the scan converted area is combined with the destination rectangle using the Boolean EXCLUSIVE OR operator.</summary>
        PatInvert = 0x005A0049, // PatInvert, DPx,
        /// <summary>The brush color is combined with the destination color using the Boolean OR operator.</summary>
        PatOr = 0x00FA0089, // PatOr, DPo,
        /// <summary>
        /// Fills the destination with white and ignores source and brush.
        /// </summary>
        Whiteness = unchecked((int)0x00FF0062), // WHITENESS,
    }

    /// <summary>
    /// Do not set by using values of TA_LEFT, TA_RIGHT, TA_CENTER, TA_BASELINE. You need to
    /// specify right value combination to set text alignment.
    /// </summary>
    [Flags]
    public enum TextAlignment
    {
        /// <summary>
        /// Horizontal values (Left 0, Right 2, Center 6) and vertical values (Top 0, Bottom 8,
        /// Baseline 24) form two groups; OR one of each, for example Center | Baseline = 30. Left
        /// and Top are 0, so HasFlag on them is always true.
        /// </summary>
        Left = 0,
        Right = 2,
        Center = 6,
        Top = 0,
        Bottom = 8,
        Baseline = 24
    }

    /// <summary>
    /// Top and Left are 0, so they apply whenever no vertical or horizontal bit is set.
    /// </summary>
    [Flags]
    public enum TextFormat
    {
        Default = 0,
        Top = 0x00000000,
        /// <summary>
        /// DrawText honours VerticalCenter and Bottom only together with SingleLine.
        /// </summary>
        VerticalCenter = 0x00000004,
        Bottom = 0x00000008,
        Left = 0x00000000,
        HorizontalCenter = 0x00000001,
        Right = 0x00000002,
        EndEllipsis = 0x00008000,
        WordEllipsis = 0x00040000,
        PathEllipsis = 0x00004000,
        /// <summary>
        /// NoPrefix draws '&amp;' literally. HidePrefix consumes '&amp;' without underlining.
        /// PrefixOnly draws only the underline.
        /// </summary>
        NoPrefix = 0x00000800,
        HidePrefix = 0x00100000,
        PrefixOnly = 0x00200000,
        NoClip = 0x00000100,
        ExternalLeading = 0x00000200,
        EditControl = 0x00002000,
        RightToLeft = 0x00020000,
        SingleLine = 0x00000020,
        WordBreak = 0x00000010,
        NoFullWidthCharacterBreak = 0x00080000,
        ExpandTabs = 0x00000040,
    }
}
