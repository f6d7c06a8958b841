/// <summary>
/// Measures, paints and splits text for a fragment that is also a TextFragmentState and whose
/// render object is a TextRenderObject. ResolveTextLayout fills the state's line direction, tab
/// positions and indent once, guarded by flags on the render object's LayoutCache, and the three
/// measure methods call it before they build a TextLayoutBase. The paint methods lay the text out
/// in a box taken from the fragment or from the work area, then draw it. TrySplitVertical and
/// TrySplitHorizontal lay the text out at a proposed split, move the split back to honour the
/// minimum orphan line count, and record the outcome in the SplitState. SplitVertical and
/// SplitHorizontal then use that record to divide the text range between the old fragment and the
/// new one, when the text sizes itself along that axis.
/// </summary>
internal static class TextFragmentHelper
{
    /// <summary>
    /// Largest pixel difference on either side between the fragment's content box and the work area
    /// for which PaintText and PaintTextGdi still lay out at the fragment's own size.
    /// </summary>
    private const int SizeTolerance = 6;

    /// <summary>
    /// Returns true only for a fragment with text whose angle counts as zero once AdjustAngle has
    /// applied the rendering flag. Height then counts as automatic when the object's Height is
    /// Auto, or the vertical alignment is Top or Justify. Measuring and splitting use the result to
    /// decide whether to add content offsets and whether to split by text position.
    /// </summary>
    public static bool IsAutoHeight(global::C1.FenleVel.RenderFragment Fragment)
    {
        TextFragmentState state = Fragment as TextFragmentState;
        // Zero length means no text. The -1 that SplitHorizontal and SplitVertical can store still
        // passes this test.
        if (state.TextLength != 0)
        {
            if (TextLayoutBase.IsZeroAngle(TextLayoutBase.AdjustAngle(Fragment.RenderObject.Style.GetTextAngle(Fragment), state.IsRendering)))
            {
                if (!Fragment.RenderObject.Height.IsAuto && Fragment.RenderObject.Style.GetTextAlignVert(Fragment) != global::C1.FenleVel.AlignVertEnum.Top)
                {
                    return Fragment.RenderObject.Style.GetTextAlignVert(Fragment) == global::C1.FenleVel.AlignVertEnum.Justify;
                }
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Width counterpart of IsAutoHeight: it needs text and an adjusted angle that IsRightAngle
    /// accepts. Width then counts as automatic when Width is Auto, or the vertical alignment (not
    /// the horizontal one) is Top or Justify.
    /// </summary>
    public static bool IsAutoWidth(global::C1.FenleVel.RenderFragment Fragment)
    {
        TextFragmentState state = Fragment as TextFragmentState;
        if (state.TextLength != 0)
        {
            if (TextLayoutBase.IsRightAngle(TextLayoutBase.AdjustAngle(Fragment.RenderObject.Style.GetTextAngle(Fragment), state.IsRendering)))
            {
                if (!Fragment.RenderObject.Width.IsAuto && Fragment.RenderObject.Style.GetTextAlignVert(Fragment) != global::C1.FenleVel.AlignVertEnum.Top)
                {
                    return Fragment.RenderObject.Style.GetTextAlignVert(Fragment) == global::C1.FenleVel.AlignVertEnum.Justify;
                }
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Stores each of three layout inputs in the fragment state only while its own flag on the
    /// render object's LayoutCache is unset, and sets the flag after storing the value. While a
    /// flag stays set, later calls leave the matching value as it is.
    /// </summary>
    public static void ResolveTextLayout(global::C1.FenleVel.RenderFragment Fragment)
    {
        TextFragmentState state = (TextFragmentState)Fragment;
        // The cast requires the render object's overridden cached data to be a LayoutCache.
        LayoutCache cache = (LayoutCache)Fragment.RenderObject.OverridenCachedData;
        if (!cache.IsLinesDirectionResolved)
        {
            state.IsLinesHorizontal = IsLinesDirectionHorizontal(Fragment);
            cache.IsLinesDirectionResolved = true;
        }
        if (!cache.IsTabPositionsResolved)
        {
            state.TabPositions = GetTabPositions(Fragment);
            cache.IsTabPositionsResolved = true;
        }
        if (!cache.IsTextIndentResolved)
        {
            state.TextIndent = GetTextIndent(Fragment);
            cache.IsTextIndentResolved = true;
        }
    }

    /// <summary>
    /// Converts the style's text indent to a length, using width as the reference dimension. The
    /// page area resolved by CalcLength is discarded and only the size is returned.
    /// </summary>
    public static double GetTextIndent(global::C1.FenleVel.RenderFragment Fragment)
    {
        Fragment.CalcLength(global::C1.FenleVel.RefDim.Width, Fragment.RenderObject.Style.GetTextIndent(Fragment), true, out global::C1.FenleVel.PageAreaBase _, out double size);
        return size;
    }

    /// <summary>
    /// Converts each tab stop position to a length against the width, keeping the order of the Tabs
    /// list. A null Tabs list gives null, and an empty list gives an empty array.
    /// </summary>
    public static double[] GetTabPositions(global::C1.FenleVel.RenderFragment Fragment)
    {
        // The discarded cast still throws if the fragment is not a TextFragmentState.
        _ = (TextFragmentState)Fragment;
        TextRenderObject textObject = (TextRenderObject)Fragment.RenderObject;
        if (textObject.Tabs == null)
        {
            return null;
        }
        double[] array = new double[textObject.Tabs.Count];
        for (int i = 0; i < textObject.Tabs.Count; i++)
        {
            // Each converted length goes straight into its array slot through the out argument.
            Fragment.CalcLength(global::C1.FenleVel.RefDim.Width, textObject.Tabs[i].Position.AsUnit, true, out global::C1.FenleVel.PageAreaBase _, out array[i]);
        }
        return array;
    }

    /// <summary>
    /// Chooses horizontal lines (true) or vertical lines (false) from the adjusted, normalized
    /// angle and from which sides of the box are fixed. For example, at 30 degrees with width 100
    /// and height 40 both fixed, 100/0.866 ≈ 115 is not below 40/0.5 = 80, so the result is false.
    /// </summary>
    public static bool IsHorizontalIntersectFirst(float aFontAngle, bool aRender, bool aIsWidthAuto, double aWidth, bool aIsHeightAuto, double aHeight)
    {
        double angle = global::C1.FenleVel.Utils.NormalizeAngle(TextLayoutBase.AdjustAngle(aFontAngle, aRender));
        // Angles equal to 0 or 180 under Comparer.EQ return at once, and so do 90 or 270. This
        // keeps the divisions below away from angles whose cosine or sine is zero.
        if (TextLayoutBase.Comparer.EQ(angle, 0.0) || TextLayoutBase.Comparer.EQ(angle, 180.0))
        {
            return true;
        }
        if (TextLayoutBase.Comparer.EQ(angle, 90.0) || TextLayoutBase.Comparer.EQ(angle, 270.0))
        {
            return false;
        }
        double radians = angle * System.Math.PI / 180.0;
        // With both sides auto, the axis the angle leans toward more wins. At 30 degrees, |cos|
        // 0.87 exceeds |sin| 0.5, so the result is true.
        if (aIsWidthAuto && aIsHeightAuto)
        {
            return System.Math.Abs(System.Math.Cos(radians)) > System.Math.Abs(System.Math.Sin(radians));
        }
        // With only one side fixed, that side decides. A fixed height gives false and a fixed
        // width gives true, whatever the angle.
        if (aIsWidthAuto && !aIsHeightAuto)
        {
            return false;
        }
        if (!aIsWidthAuto && aIsHeightAuto)
        {
            return true;
        }
        // With both sides fixed, returns true when width/|cos| is smaller than height/|sin|, that
        // is, when a line at this angle meets the left and right sides before the top and bottom.
        return System.Math.Abs(aWidth / System.Math.Cos(radians)) < System.Math.Abs(aHeight / System.Math.Sin(radians));
    }

    /// <summary>
    /// Builds the box for IsHorizontalIntersectFirst. A dimension held in the cache counts as fixed
    /// with its cached size; otherwise its unit decides whether it is auto, and its size is 0. A
    /// non-auto side missing from the cache is therefore passed as fixed with size 0, and with both
    /// sides like that the comparison 0 &lt; 0 gives false.
    /// </summary>
    public static bool IsLinesDirectionHorizontal(global::C1.FenleVel.RenderFragment Fragment)
    {
        bool isWidthAuto;
        double width;
        if (Fragment.RenderObject.OverridenCachedData.HasDim(global::C1.FenleVel.RefDim.Width))
        {
            isWidthAuto = false;
            width = Fragment.RenderObject.OverridenCachedData.Width;
        }
        else
        {
            isWidthAuto = Fragment.RenderObject.WidthUnit.IsAuto;
            width = 0.0;
        }
        bool isHeightAuto;
        double height;
        if (Fragment.RenderObject.OverridenCachedData.HasDim(global::C1.FenleVel.RefDim.Height))
        {
            isHeightAuto = false;
            height = Fragment.RenderObject.OverridenCachedData.Height;
        }
        else
        {
            isHeightAuto = Fragment.RenderObject.HeightUnit.IsAuto;
            height = 0.0;
        }
        TextFragmentState state = Fragment as TextFragmentState;
        // Passes the raw style angle, because IsHorizontalIntersectFirst adjusts and normalizes it
        // itself.
        return TextFragmentHelper.IsHorizontalIntersectFirst(Fragment.RenderObject.Style.GetTextAngle(Fragment), state.IsRendering, isWidthAuto, width, isHeightAuto, height);
    }

    /// <summary>
    /// Lays the text out against MaxWidth and returns layout.TextHeight, adding the top and bottom
    /// content offsets unless IsAutoHeight holds. Without text it returns 0 and leaves the cache
    /// flags untouched.
    /// </summary>
    public static double MeasureTextHeight(global::C1.FenleVel.RenderFragment Fragment, double MaxWidth)
    {
        TextFragmentState state = (TextFragmentState)Fragment;
        if (((TextRenderObject)Fragment.RenderObject).HasText)
        {
            // Runs before CreateTextLayout, so the state already holds line direction, tabs and
            // indent when the layout is built.
            TextFragmentHelper.ResolveTextLayout(Fragment);
            using TextLayoutBase layout = state.CreateTextLayout(false);
            // The layout created above is disposed when the method returns.
            layout.Layout(Fragment.Document, MaxWidth, 0.0, false, true);
            double height = layout.TextHeight;
            if (!TextFragmentHelper.IsAutoHeight(Fragment))
            {
                height += Fragment.ContentOffsets.Top + Fragment.ContentOffsets.Bottom;
            }
            return height;
        }
        return 0.0;
    }

    /// <summary>
    /// Same steps as MeasureTextHeight with the axes swapped: MaxHeight goes in the height
    /// argument, the two flags are flipped, and left and right offsets are added unless IsAutoWidth
    /// holds.
    /// </summary>
    public static double MeasureTextWidth(global::C1.FenleVel.RenderFragment Fragment, double MaxHeight)
    {
        TextFragmentState state = (TextFragmentState)Fragment;
        if (((TextRenderObject)Fragment.RenderObject).HasText)
        {
            TextFragmentHelper.ResolveTextLayout(Fragment);
            using TextLayoutBase layout = state.CreateTextLayout(false);
            layout.Layout(Fragment.Document, 0.0, MaxHeight, true, false);
            double width = layout.TextWidth;
            if (!TextFragmentHelper.IsAutoWidth(Fragment))
            {
                width += Fragment.ContentOffsets.Left + Fragment.ContentOffsets.Right;
            }
            return width;
        }
        return 0.0;
    }

    /// <summary>
    /// Measures both sizes from a single layout with both size arguments 0 and both flags true,
    /// writing the width into TextSize and the height into TextHeight. Each axis gets its content
    /// offsets unless it is automatic. Without text both outputs are set to 0, so callers always
    /// get values back.
    /// </summary>
    public static void MeasureTextOffsets(global::C1.FenleVel.RenderFragment Fragment, ref double TextSize, ref double TextHeight)
    {
        TextFragmentState state = (TextFragmentState)Fragment;
        if (((TextRenderObject)Fragment.RenderObject).HasText)
        {
            TextFragmentHelper.ResolveTextLayout(Fragment);
            using TextLayoutBase layout = state.CreateTextLayout(false);
            layout.Layout(Fragment.Document, 0.0, 0.0, true, true);
            TextSize = layout.TextWidth;
            TextHeight = layout.TextHeight;
            if (!TextFragmentHelper.IsAutoHeight(Fragment))
            {
                TextHeight += Fragment.ContentOffsets.Top + Fragment.ContentOffsets.Bottom;
            }
            if (!TextFragmentHelper.IsAutoWidth(Fragment))
            {
                TextSize += Fragment.ContentOffsets.Left + Fragment.ContentOffsets.Right;
            }
        }
        else
        {
            TextSize = 0.0;
            TextHeight = 0.0;
        }
    }

    /// <summary>
    /// Lays the text out and draws it at the work area's top-left corner. Neither paint method
    /// calls ResolveTextLayout, so both use whatever the fragment state holds. If the content box
    /// and the work area differ by more than SizeTolerance pixels on either side, the work area
    /// (converted back to document units) sets the layout size; otherwise the fragment's content
    /// size does. For example, content 200 px against an area of 205 px differs by 5 and keeps the
    /// fragment size, while 210 px differs by 10 and switches.
    /// </summary>
    public static void PaintText(global::C1.FenleVel.RenderFragment Fragment, global::System.Drawing.Graphics Graphics, global::System.Drawing.Rectangle TextBounds, global::System.Drawing.Rectangle WorkAreaBounds, bool ForceHTMLOutput)
    {
        TextFragmentState state = (TextFragmentState)Fragment;
        // The content size is the fragment size minus the content offsets on both sides, converted
        // from the document unit at its creation dpi to 96-dpi pixels and rounded.
        int fragmentWidth = global::C1.FenleVel.Utils.Round(global::C1.FenleVel.Utils.ConvertUnits(Fragment.FragmentWidth - Fragment.ContentOffsets.Left - Fragment.ContentOffsets.Right, Fragment.Document.ResolvedUnit, global::C1.FenleVel.UnitTypeEnum.Pixel, Fragment.Document.CreationDpi, 96f));
        int fragmentHeight = global::C1.FenleVel.Utils.Round(global::C1.FenleVel.Utils.ConvertUnits(Fragment.FragmentHeight - Fragment.ContentOffsets.Top - Fragment.ContentOffsets.Bottom, Fragment.Document.ResolvedUnit, global::C1.FenleVel.UnitTypeEnum.Pixel, Fragment.Document.CreationDpi, 96f));
        // Converts the work area from pixels at the Graphics resolution to pixels at 96 dpi, the
        // basis of the fragment sizes above, so the two can be compared.
        int areaWidth = global::C1.FenleVel.Utils.Round(global::C1.FenleVel.Utils.ConvertUnits(WorkAreaBounds.Width, global::C1.FenleVel.UnitTypeEnum.Pixel, global::C1.FenleVel.UnitTypeEnum.Pixel, Graphics.DpiX, 96f));
        int areaHeight = global::C1.FenleVel.Utils.Round(global::C1.FenleVel.Utils.ConvertUnits(WorkAreaBounds.Height, global::C1.FenleVel.UnitTypeEnum.Pixel, global::C1.FenleVel.UnitTypeEnum.Pixel, Graphics.DpiY, 96f));
        double layoutWidth;
        double layoutHeight;
        if (global::System.Math.Abs(fragmentWidth - areaWidth) > SizeTolerance || global::System.Math.Abs(fragmentHeight - areaHeight) > SizeTolerance)
        {
            layoutWidth = global::C1.FenleVel.Utils.ConvertUnits(WorkAreaBounds.Size.Width, global::C1.FenleVel.UnitTypeEnum.Pixel, Fragment.Document.ResolvedUnit, Graphics.DpiX, Fragment.Document.CreationDpi);
            layoutHeight = global::C1.FenleVel.Utils.ConvertUnits(WorkAreaBounds.Size.Height, global::C1.FenleVel.UnitTypeEnum.Pixel, Fragment.Document.ResolvedUnit, Graphics.DpiY, Fragment.Document.CreationDpi);
        }
        else
        {
            layoutWidth = Fragment.FragmentWidth - Fragment.ContentOffsets.Left - Fragment.ContentOffsets.Right;
            layoutHeight = Fragment.FragmentHeight - Fragment.ContentOffsets.Top - Fragment.ContentOffsets.Bottom;
        }
        using TextLayoutBase layout = state.CreateTextLayout(true);
        // The layout is created with true here, where the measure and split methods pass false,
        // and it is laid out with both flags false.
        layout.Layout(Fragment.Document, layoutWidth, layoutHeight, false, false);
        // TextBounds and ForceHTMLOutput are handed to Draw unchanged.
        layout.Draw(Graphics, WorkAreaBounds.X, WorkAreaBounds.Y, TextBounds, ForceHTMLOutput);
    }

    /// <summary>
    /// Repeats the steps of PaintText, drawing through a GdiDc instead of a Graphics. A change to
    /// the sizing rule in one paint method needs the same change in the other.
    /// </summary>
    public static void PaintTextGdi(global::C1.FenleVel.RenderFragment Fragment, global::C1.FenleVel.GraphicsUtils.GdiDc Graphics, global::System.Drawing.Rectangle TextBounds, global::System.Drawing.Rectangle WorkAreaBounds, bool ForceHTMLOutput)
    {
        TextFragmentState state = (TextFragmentState)Fragment;
        int fragmentWidth = global::C1.FenleVel.Utils.Round(global::C1.FenleVel.Utils.ConvertUnits(Fragment.FragmentWidth - Fragment.ContentOffsets.Left - Fragment.ContentOffsets.Right, Fragment.Document.ResolvedUnit, global::C1.FenleVel.UnitTypeEnum.Pixel, Fragment.Document.CreationDpi, 96f));
        int fragmentHeight = global::C1.FenleVel.Utils.Round(global::C1.FenleVel.Utils.ConvertUnits(Fragment.FragmentHeight - Fragment.ContentOffsets.Top - Fragment.ContentOffsets.Bottom, Fragment.Document.ResolvedUnit, global::C1.FenleVel.UnitTypeEnum.Pixel, Fragment.Document.CreationDpi, 96f));
        int areaWidth = global::C1.FenleVel.Utils.Round(global::C1.FenleVel.Utils.ConvertUnits(WorkAreaBounds.Width, global::C1.FenleVel.UnitTypeEnum.Pixel, global::C1.FenleVel.UnitTypeEnum.Pixel, Graphics.DpiX, 96f));
        int areaHeight = global::C1.FenleVel.Utils.Round(global::C1.FenleVel.Utils.ConvertUnits(WorkAreaBounds.Height, global::C1.FenleVel.UnitTypeEnum.Pixel, global::C1.FenleVel.UnitTypeEnum.Pixel, Graphics.DpiY, 96f));
        double layoutWidth;
        double layoutHeight;
        if (global::System.Math.Abs(fragmentWidth - areaWidth) > SizeTolerance || global::System.Math.Abs(fragmentHeight - areaHeight) > SizeTolerance)
        {
            layoutWidth = global::C1.FenleVel.Utils.ConvertUnits(WorkAreaBounds.Size.Width, global::C1.FenleVel.UnitTypeEnum.Pixel, Fragment.Document.ResolvedUnit, Graphics.DpiX, Fragment.Document.CreationDpi);
            layoutHeight = global::C1.FenleVel.Utils.ConvertUnits(WorkAreaBounds.Size.Height, global::C1.FenleVel.UnitTypeEnum.Pixel, Fragment.Document.ResolvedUnit, Graphics.DpiY, Fragment.Document.CreationDpi);
        }
        else
        {
            layoutWidth = Fragment.FragmentWidth - Fragment.ContentOffsets.Left - Fragment.ContentOffsets.Right;
            layoutHeight = Fragment.FragmentHeight - Fragment.ContentOffsets.Top - Fragment.ContentOffsets.Bottom;
        }
        using TextLayoutBase layout = state.CreateTextLayout(true);
        layout.Layout(Fragment.Document, layoutWidth, layoutHeight, false, false);
        layout.Draw(Graphics, WorkAreaBounds.X, WorkAreaBounds.Y, TextBounds, ForceHTMLOutput);
    }

    /// <summary>
    /// Lays the text out in the non-split width and the proposed split height, then decides where
    /// the first part ends and writes the result into SplitParams and its SplitState. It returns
    /// false when no line fits, or when the orphan minimum cannot be met. When too few lines would
    /// go to the next part, the split moves back so that part gets exactly minLines lines.
    /// </summary>
    public static bool TrySplitVertical(global::C1.FenleVel.RenderFragment Fragment, global::C1.FenleVel.SplitParams SplitParams)
    {
        TextFragmentState state = (TextFragmentState)Fragment;
        SplitState splitState = (SplitState)SplitParams;
        using (TextLayoutBase layout = state.CreateTextLayout(false))
        {
            layout.Layout(Fragment.Document, SplitParams.NonSplitDimensionContentSize, SplitParams.ContentRealSplitPos, false, false);
            if (layout.LineCount == 0)
            {
                return false;
            }
            int minLines = Fragment.RenderObject.Style.GetMinOrphanLines(Fragment);
            // A minimum of 0 skips orphan control entirely.
            if (minLines != 0)
            {
                if (layout.LineCount < minLines)
                {
                    return false;
                }
                // Lines past those that fit go to the next part. Example: 10 lines, 8 fit and
                // minLines 3 leave 2 < 3, so the split moves to follow line index 6 and the next
                // part gets 3 lines. When every line fits, the remainder is 0, so this branch also
                // runs.
                if (layout.LineCollection.Count - layout.LineCount < minLines)
                {
                    // Both parts need minLines lines. With 5 lines and minLines 3, 5 - 3 = 2 < 3,
                    // so there is no split.
                    if (layout.LineCollection.Count - minLines < minLines)
                    {
                        return false;
                    }
                    TextLayoutBase.TextLine line = layout.LineCollection[layout.LineCollection.Count - minLines - 1];
                    layout.GetSegmentQuad(layout.LineCollection.Count - minLines - 1, out global::C1.FenleVel.PointD _, out global::C1.FenleVel.PointD _, out global::C1.FenleVel.PointD startPos, out global::C1.FenleVel.PointD _);
                    // The new split is the Y of the third point GetSegmentQuad returns for the
                    // last line kept.
                    SplitParams.ContentRealSplitPos = startPos.Y;
                    splitState.FitsEntirely = false;
                    // SplitPosition is the text index just past the last kept line: its start plus
                    // its length.
                    splitState.SplitPosition = line.StartIndex + line.Length;
                    splitState.HasLineBreak = line.HasLineBreak;
                    return true;
                }
            }
            // Without an orphan adjustment, FitsEntirely takes IsLayoutDirty and SplitPosition
            // takes the laid-out TextLength.
            splitState.FitsEntirely = layout.IsLayoutDirty;
            splitState.SplitPosition = layout.TextLength;
            if (!splitState.FitsEntirely)
            {
                // LineCount is at least 1 here, so LineCount - 1 indexes the last fitting line.
                // The laid-out TextHeight becomes the split position.
                splitState.HasLineBreak = layout.LineCollection[layout.LineCount - 1].HasLineBreak;
                SplitParams.ContentRealSplitPos = layout.TextHeight;
            }
            return true;
        }
    }

    /// <summary>
    /// Mirrors TrySplitVertical with the axes swapped: the split position is passed as the width
    /// and the non-split size as the height. A moved split reads X, and an unmoved one reads
    /// TextWidth.
    /// </summary>
    public static bool TrySplitHorizontal(global::C1.FenleVel.RenderFragment Fragment, global::C1.FenleVel.SplitParams SplitParams)
    {
        TextFragmentState state = (TextFragmentState)Fragment;
        SplitState splitState = (SplitState)SplitParams;
        using (TextLayoutBase layout = state.CreateTextLayout(false))
        {
            layout.Layout(Fragment.Document, SplitParams.ContentRealSplitPos, SplitParams.NonSplitDimensionContentSize, false, false);
            if (layout.LineCount == 0)
            {
                return false;
            }
            int minLines = Fragment.RenderObject.Style.GetMinOrphanLines(Fragment);
            if (minLines != 0)
            {
                if (layout.LineCount < minLines)
                {
                    return false;
                }
                if (layout.LineCollection.Count - layout.LineCount < minLines)
                {
                    if (layout.LineCollection.Count - minLines < minLines)
                    {
                        return false;
                    }
                    TextLayoutBase.TextLine line = layout.LineCollection[layout.LineCollection.Count - minLines - 1];
                    layout.GetSegmentQuad(layout.LineCollection.Count - minLines - 1, out global::C1.FenleVel.PointD _, out global::C1.FenleVel.PointD _, out global::C1.FenleVel.PointD startPos, out global::C1.FenleVel.PointD _);
                    SplitParams.ContentRealSplitPos = startPos.X;
                    splitState.FitsEntirely = false;
                    splitState.SplitPosition = line.StartIndex + line.Length;
                    splitState.HasLineBreak = line.HasLineBreak;
                    return true;
                }
            }
            splitState.FitsEntirely = layout.IsLayoutDirty;
            splitState.SplitPosition = layout.TextLength;
            if (!splitState.FitsEntirely)
            {
                splitState.HasLineBreak = layout.LineCollection[layout.LineCount - 1].HasLineBreak;
                SplitParams.ContentRealSplitPos = layout.TextWidth;
            }
            return true;
        }
    }

    /// <summary>
    /// Copies the resolved tab positions, indent and line direction to the new fragment. The tab
    /// array is shared by reference, and an empty one becomes null. If width is not automatic, the
    /// base split runs and both fragments keep the same text range; otherwise the text range is cut
    /// at the position stored in the SplitState.
    /// </summary>
    public static void SplitHorizontal(global::C1.FenleVel.RenderFragment Fragment, global::C1.FenleVel.RenderFragment NewFragment, global::C1.FenleVel.SplitParams SplitParams)
    {
        TextFragmentState state = (TextFragmentState)Fragment;
        TextFragmentState newState = (TextFragmentState)NewFragment;
        if (state.TabPositions == null || state.TabPositions.Length == 0)
        {
            newState.TabPositions = null;
        }
        else
        {
            newState.TabPositions = state.TabPositions;
        }
        newState.TextIndent = state.TextIndent;
        newState.IsLinesHorizontal = state.IsLinesHorizontal;
        if (!TextFragmentHelper.IsAutoWidth(Fragment))
        {
            state.BaseSplitHorizontal(NewFragment, SplitParams);
            // The new fragment takes the old fragment's TextStart and TextLength as they stand
            // after the base split.
            newState.TextStart = state.TextStart;
            newState.TextLength = state.TextLength;
            return;
        }
        // The new fragment starts where the old one did. The old one advances by SplitPosition and
        // gets length 0 if FitsEntirely, otherwise -1. Example: start 0, SplitPosition 120 and
        // FitsEntirely false give new (0, 120) and old (120, -1).
        SplitState splitState = (SplitState)SplitParams;
        newState.TextStart = state.TextStart;
        newState.TextLength = (splitState.FitsEntirely ? (-1) : splitState.SplitPosition);
        state.TextStart = state.TextStart + splitState.SplitPosition;
        state.TextLength = (splitState.FitsEntirely ? 0 : (-1));
        // Copies the HasLineBreak that TrySplitHorizontal or TrySplitVertical stored in the split
        // state.
        state.HasLineBreak = splitState.HasLineBreak;
    }

    /// <summary>
    /// Mirrors SplitHorizontal but tests IsAutoHeight and calls BaseSplitVertical. In the automatic
    /// case the same start and length rules apply.
    /// </summary>
    public static void SplitVertical(global::C1.FenleVel.RenderFragment Fragment, global::C1.FenleVel.RenderFragment NewFragment, global::C1.FenleVel.SplitParams SplitParams)
    {
        TextFragmentState state = (TextFragmentState)Fragment;
        TextFragmentState newState = (TextFragmentState)NewFragment;
        if (state.TabPositions == null || state.TabPositions.Length == 0)
        {
            newState.TabPositions = null;
        }
        else
        {
            newState.TabPositions = state.TabPositions;
        }
        newState.TextIndent = state.TextIndent;
        newState.IsLinesHorizontal = state.IsLinesHorizontal;
        if (!TextFragmentHelper.IsAutoHeight(Fragment))
        {
            state.BaseSplitVertical(NewFragment, SplitParams);
            newState.TextStart = state.TextStart;
            newState.TextLength = state.TextLength;
            return;
        }
        SplitState splitState = (SplitState)SplitParams;
        newState.TextStart = state.TextStart;
        newState.TextLength = (splitState.FitsEntirely ? (-1) : splitState.SplitPosition);
        state.TextStart = state.TextStart + splitState.SplitPosition;
        state.TextLength = (splitState.FitsEntirely ? 0 : (-1));
        state.HasLineBreak = splitState.HasLineBreak;
    }
}
