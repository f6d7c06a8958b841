/*
 * Turns a render fragment's bounds into pixel rectangles and chooses the border shape for its
 * rounded border. FragmentLayout3 converts the fragment's page bounds from render units to pixels
 * and lets GetDrawParams derive the spacing, border, padding, inner, draw-inner and background
 * rectangles, which PageRenderer.WriteFragments then reads to decide on clipping, background,
 * content and borders. BorderShapeTable packs the four drawn-side flags into a 4-bit index and
 * looks it up in one of three fixed 16-entry tables, chosen by the horizontal and vertical split
 * modes; PageRenderer.ComputeBorderGeometry stores the result as the geometry's round border mode.
 */
using System;
using System.Windows.Xps.Packaging;
using C1.FenleVel;

/// <summary>
/// Holds the pixel rectangles of one fragment at one DPI; each field is set once by the constructor
/// and only read afterwards.
/// </summary>
class FragmentLayout3
{
    public System.Drawing.Rectangle spacingRect;
    public System.Drawing.Rectangle bordersRect;
    public System.Drawing.Rectangle paddingRect;
    public System.Drawing.Rectangle innerRect;
    public System.Drawing.Rectangle drawInnerRect;
    public System.Drawing.Rectangle backgroundRect;

    public OffsetsI bordersOffsets;

    /// <summary>
    /// Set from the same BackgroundPx value as backgroundRect; WriteFragments passes this one to
    /// ComputeBorderGeometry and backgroundRect to RenderBox.
    /// </summary>
    public System.Drawing.Rectangle backgroundBounds;

    /// <summary>
    /// Converts BoundsOnPage from render units to pixels with the same DPI on both axes, then hands
    /// the result to the other constructor.
    /// </summary>
    public FragmentLayout3(RenderFragment rf, float dpi)
        : this(rf, dpi,
        rf.Document.FromRU(rf.BoundsOnPage, dpi, dpi, false))
    {
    }

    public FragmentLayout3(RenderFragment rf, float dpi, System.Drawing.Rectangle boundsPx)
    {
        DrawParams dp;
        dp = new DrawParams();
        // BoundsPx is set before the params are passed by ref to GetDrawParams, which fills in the
        // members copied below.
        dp.BoundsPx = boundsPx;
        rf.GetDrawParams(dpi, dpi, ref dp);

        this.spacingRect = dp.SpacingPx;
        this.bordersRect = dp.BordersPx;
        this.paddingRect = dp.PaddingPx;
        this.innerRect = dp.InnerPx;

        this.drawInnerRect = dp.DrawInnerPx;
        this.backgroundRect = dp.BackgroundPx;

        this.bordersOffsets = dp.BordersOffsetsPx;

        this.backgroundBounds = dp.BackgroundPx;
    }


    /// <summary>
    /// True when the border, draw-inner or background rectangle is not wholly inside bounds. For
    /// example, bounds 0,0,100,100 and a border rectangle at x 90 with width 20 give true, because
    /// the border reaches x 110.
    /// </summary>
    public bool IntersectsClip(System.Drawing.Rectangle bounds)
    {
        return !bounds.Contains(bordersRect)
            || !bounds.Contains(drawInnerRect)
            || !bounds.Contains(backgroundRect);
    }

    /// <summary>
    /// True when the drawn area differs from the inner area in position or size; WriteFragments
    /// then clips the content to innerRect.
    /// </summary>
    public bool HasInnerOffset
    {
        get
        {
            return !innerRect.Equals(drawInnerRect);
        }
    }

    /// <summary>
    /// Both Width and Height must be positive, so a zero-width or negative rectangle counts as no
    /// background.
    /// </summary>
    public bool HasBackground
    {
        get
        {
            // in XPS encoded only when non-empty
            return backgroundRect.Height > 0 && backgroundRect.Width > 0;
        }
    }

    public bool HasDrawInner
    {
        get
        {
            // in XPS encoded only when non-empty
            return drawInnerRect.Height > 0 && drawInnerRect.Width > 0;
        }
    }

    /// <summary>
    /// WriteFragments draws borders only when this is true, after the background and content.
    /// </summary>
    public bool HasBorders
    {
        get
        {
            // in XPS encoded only when non-empty
            return bordersRect.Height > 0 && bordersRect.Width > 0;
        }
    }
}

static class BorderShapeTable
{
    /// <summary>
    /// One table per split case, each indexed by the 4-bit mask from GetBorderIndex.
    /// </summary>
    static BorderShape[] FullBorders, HalfTopBorders, HalfLeftBorders;

    /// <summary>
    /// Round on both axes returns Full without a lookup. Round on the horizontal axis selects
    /// HalfTopBorders, and otherwise Round on the vertical axis selects HalfLeftBorders. Any other
    /// mode uses FullBorders. For example, top and left drawn with no Round split gives index 9,
    /// which is TopLeft.
    /// </summary>
    public static BorderShape GetBorderShape(bool top, bool right, bool bottom, bool left, 
        BordersSplitMode horSplitMode, BordersSplitMode vertSplitMode)
    {
        if (horSplitMode == BordersSplitMode.Round && vertSplitMode == BordersSplitMode.Round)
        {
            return BorderShape.Full;
        }
        int borderIndex = GetBorderIndex(top, right, bottom, left);
        if (horSplitMode == BordersSplitMode.Round)
        {
            return HalfTopBorders[borderIndex];
        }
        else if (vertSplitMode == BordersSplitMode.Round)
        {
            return HalfLeftBorders[borderIndex];
        }

        return FullBorders[borderIndex];
    }

    /// <summary>
    /// Bit weights are top 8, right 4, bottom 2 and left 1, so top, right and bottom give 14 and no
    /// sides give 0; the result is always in the range 0 to 15.
    /// </summary>
    static int GetBorderIndex(bool top, bool right, bool bottom, bool left)
    {
        return (
            (top ? 1 : 0) << 3 |
            (right ? 1 : 0) << 2 |
            (bottom ? 1 : 0) << 1 |
            (left ? 1 : 0)
            );
    }

    /// <summary>
    /// Runs before the first GetBorderShape call and fills all 16 entries of each table, so every
    /// index from GetBorderIndex has a value.
    /// </summary>
    static BorderShapeTable()
    {
        // 16 items, 4 bits
        FullBorders = new BorderShape[0x10];
        HalfTopBorders = new BorderShape[0x10];
        HalfLeftBorders = new BorderShape[0x10];

        FullBorders[GetBorderIndex(false, false, false, false)] = BorderShape.None;
        HalfTopBorders[GetBorderIndex(false, false, false, false)] = BorderShape.None;
        HalfLeftBorders[GetBorderIndex(false, false, false, false)] = BorderShape.None;

        // A single drawn side gives None, except in the half table for that side's axis, where it
        // gives the matching half shape.
        FullBorders[GetBorderIndex(false, false, false, true)] = BorderShape.None;
        HalfTopBorders[GetBorderIndex(false, false, false, true)] = BorderShape.None;
        HalfLeftBorders[GetBorderIndex(false, false, false, true)] = BorderShape.HalfLeft;

        FullBorders[GetBorderIndex(false, false, true, false)] = BorderShape.None;
        HalfTopBorders[GetBorderIndex(false, false, true, false)] = BorderShape.HalfBottom;
        HalfLeftBorders[GetBorderIndex(false, false, true, false)] = BorderShape.None;

        FullBorders[GetBorderIndex(false, false, true, true)] = BorderShape.BottomLeft;
        HalfTopBorders[GetBorderIndex(false, false, true, true)] = BorderShape.HalfBottom;
        HalfLeftBorders[GetBorderIndex(false, false, true, true)] = BorderShape.HalfLeft;

        FullBorders[GetBorderIndex(false, true, false, false)] = BorderShape.None;
        HalfTopBorders[GetBorderIndex(false, true, false, false)] = BorderShape.None;
        HalfLeftBorders[GetBorderIndex(false, true, false, false)] = BorderShape.HalfRight;

        FullBorders[GetBorderIndex(false, true, false, true)] = BorderShape.None;
        HalfTopBorders[GetBorderIndex(false, true, false, true)] = BorderShape.None;
        HalfLeftBorders[GetBorderIndex(false, true, false, true)] = BorderShape.Full;

        FullBorders[GetBorderIndex(false, true, true, false)] = BorderShape.BottomRight;
        HalfTopBorders[GetBorderIndex(false, true, true, false)] = BorderShape.HalfBottom;
        HalfLeftBorders[GetBorderIndex(false, true, true, false)] = BorderShape.HalfRight;

        FullBorders[GetBorderIndex(false, true, true, true)] = BorderShape.HalfBottom;
        HalfTopBorders[GetBorderIndex(false, true, true, true)] = BorderShape.HalfBottom;
        HalfLeftBorders[GetBorderIndex(false, true, true, true)] = BorderShape.Full;

        FullBorders[GetBorderIndex(true, false, false, false)] = BorderShape.None;
        HalfTopBorders[GetBorderIndex(true, false, false, false)] = BorderShape.HalfTop;
        HalfLeftBorders[GetBorderIndex(true, false, false, false)] = BorderShape.None;

        FullBorders[GetBorderIndex(true, false, false, true)] = BorderShape.TopLeft;
        HalfTopBorders[GetBorderIndex(true, false, false, true)] = BorderShape.HalfTop;
        HalfLeftBorders[GetBorderIndex(true, false, false, true)] = BorderShape.HalfLeft;

        FullBorders[GetBorderIndex(true, false, true, false)] = BorderShape.None;
        HalfTopBorders[GetBorderIndex(true, false, true, false)] = BorderShape.Full;
        HalfLeftBorders[GetBorderIndex(true, false, true, false)] = BorderShape.None;

        FullBorders[GetBorderIndex(true, false, true, true)] = BorderShape.HalfLeft;
        HalfTopBorders[GetBorderIndex(true, false, true, true)] = BorderShape.Full;
        HalfLeftBorders[GetBorderIndex(true, false, true, true)] = BorderShape.HalfLeft;

        FullBorders[GetBorderIndex(true, true, false, false)] = BorderShape.TopRight;
        HalfTopBorders[GetBorderIndex(true, true, false, false)] = BorderShape.HalfTop;
        HalfLeftBorders[GetBorderIndex(true, true, false, false)] = BorderShape.HalfRight;

        FullBorders[GetBorderIndex(true, true, false, true)] = BorderShape.HalfTop;
        HalfTopBorders[GetBorderIndex(true, true, false, true)] = BorderShape.HalfTop;
        HalfLeftBorders[GetBorderIndex(true, true, false, true)] = BorderShape.Full;

        FullBorders[GetBorderIndex(true, true, true, false)] = BorderShape.HalfRight;
        HalfTopBorders[GetBorderIndex(true, true, true, false)] = BorderShape.Full;
        HalfLeftBorders[GetBorderIndex(true, true, true, false)] = BorderShape.HalfRight;

        // With all four sides drawn, every table gives Full.
        FullBorders[GetBorderIndex(true, true, true, true)] = BorderShape.Full;
        HalfTopBorders[GetBorderIndex(true, true, true, true)] = BorderShape.Full;
        HalfLeftBorders[GetBorderIndex(true, true, true, true)] = BorderShape.Full;
    }
}
