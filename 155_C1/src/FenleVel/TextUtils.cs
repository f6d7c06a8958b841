// TextUtils, in no part: the layout of a text fragment's content (017's text and paragraph fragments, the field
// fragments of 015, 017 and 155, the TalleRen fields of 018 and 155) through the text the fragment builds
// (IRenderTextFragment.BuildC1Text): its size where it sizes itself, the lines' direction, tab stops and indent
// resolved once, its drawing, and its splits between lines (keeping the style's orphan lines together), the rest
// of the text passed to the next fragment. Written from its callers; the rules are those of 019's
// TextFragmentHelper and 519's FragmentLayout2 (other recoveries of it over names this build does not declare).
using System;
using System.Drawing;
using C1.FenleVel.Util;

namespace C1.FenleVel
{
    internal static class TextUtils
    {
        /// <summary>How far (pixels at 96 dpi) the area a fragment is drawn in may differ from its laid-out size
        /// before the text is laid out again for the area.</summary>
        private const int SizeTolerance = 6;

        #region what the text decides

        private static bool IsVerticalText(RenderFragment fragment)
        {
            return ((IRenderTextFragment)fragment).VerticalText;
        }

        private static bool HasText(RenderFragment fragment)
        {
            IRenderTextObject text = fragment.RenderObject as IRenderTextObject;
            return text == null || text.HasText;
        }

        private static float RealAngle(RenderFragment fragment)
        {
            return C1TextBase.GetRealTextAngle(fragment.RenderObject.Style.GetTextAngle(fragment), IsVerticalText(fragment));
        }

        /// <summary>Whether the text decides where the fragment splits across its height: it has text, its lines
        /// run across (no rotation), and its height is its text's (auto, top-aligned or justified).</summary>
        public static bool IsSplitVertByContent(RenderFragment fragment)
        {
            return IsSplitByContent(fragment, 0, fragment.RenderObject.Height);
        }

        /// <summary>The same across the width, for text turned by a right angle.</summary>
        public static bool IsSplitHorzByContent(RenderFragment fragment)
        {
            return IsSplitByContent(fragment, 90, fragment.RenderObject.Width);
        }

        private static bool IsSplitByContent(RenderFragment fragment, double angle, Unit size)
        {
            IRenderTextFragment text = (IRenderTextFragment)fragment;
            if (text.Length == 0)
                return false;
            double real = RealAngle(fragment);
            if (!C1TextBase.AngleFC.EQ(real % 180.0, angle))
                return false;
            AlignVertEnum align = fragment.RenderObject.Style.GetTextAlignVert(fragment);
            if (!size.IsAuto && align != AlignVertEnum.Top)
                return align == AlignVertEnum.Justify;
            return true;
        }

        /// <summary>Whether the text's lines stand one under another (true) rather than side by side: at 0 and
        /// 180 degrees they do, at 90 and 270 they do not; between, where both sides size themselves the larger
        /// of the angle's cosine and sine decides, where one side is fixed the lines run along it, and where
        /// both are the shorter line across the box.</summary>
        public static bool ResolveLinesDirection(float textAngle, bool verticalText, bool autoWidth, double width, bool autoHeight, double height)
        {
            double angle = C1TextBase.GetRealTextAngle(textAngle, verticalText);
            if (C1TextBase.AngleFC.EQ(angle, 0) || C1TextBase.AngleFC.EQ(angle, 180))
                return true;
            if (C1TextBase.AngleFC.EQ(angle, 90) || C1TextBase.AngleFC.EQ(angle, 270))
                return false;
            double radians = angle * Math.PI / 180.0;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            if (autoWidth && autoHeight)
                return Math.Abs(cos) > Math.Abs(sin);
            if (autoWidth)
                return false;
            if (autoHeight)
                return true;
            return Math.Abs(width / cos) < Math.Abs(height / sin);
        }

        /// <summary>Resolves, once for the render object, the lines' direction, the tab stops' positions and the
        /// first line's indent of the fragment's text.</summary>
        public static void CheckTextPropsResolved(RenderFragment fragment)
        {
            IRenderTextFragment text = (IRenderTextFragment)fragment;
            ITextResolvedInfo resolved = fragment.RenderObject.ResolvedInfo as ITextResolvedInfo;
            if (resolved == null || !resolved.IsLinesDirectionResolved)
            {
                RenderObject ro = fragment.RenderObject;
                text.IsLinesVertical = ResolveLinesDirection(ro.Style.GetTextAngle(fragment), IsVerticalText(fragment),
                    ro.Width.IsAuto, fragment.Bounds.Width, ro.Height.IsAuto, fragment.Bounds.Height);
                if (resolved != null)
                    resolved.IsLinesDirectionResolved = true;
            }
            if (resolved == null || !resolved.IsTabPositionsResolved)
            {
                text.TabPositions = GetTabPositions(fragment);
                if (resolved != null)
                    resolved.IsTabPositionsResolved = true;
            }
            if (resolved == null || !resolved.IsTextIndentResolved)
            {
                text.LeftIndent = ResolveLength(fragment, fragment.RenderObject.Style.GetTextIndent(fragment));
                if (resolved != null)
                    resolved.IsTextIndentResolved = true;
            }
        }

        /// <summary>The tab stops' positions in the document's resolved unit, or null where there are none.</summary>
        private static double[] GetTabPositions(RenderFragment fragment)
        {
            IRenderTextObject text = fragment.RenderObject as IRenderTextObject;
            if (text == null || text.TabPositions == null || text.TabPositions.Count == 0)
                return null;
            double[] positions = new double[text.TabPositions.Count];
            for (int i = 0; i < positions.Length; i++)
                positions[i] = ResolveLength(fragment, text.TabPositions[i].Position);
            return positions;
        }

        /// <summary>A length along the fragment's width in the document's resolved unit: an absolute one
        /// converted, the parent's width as the fragment's inner width, none (or one only the layout engine's
        /// expressions resolve) as 0.</summary>
        private static double ResolveLength(RenderFragment fragment, Unit length)
        {
            if (length.IsEmpty || length.IsAuto)
                return 0;
            C1PrintDocument doc = fragment.Document;
            if (length.IsAbs)
                return doc.ConvertUnit(length, doc.ResolvedUnit);
            if (length.IsParentWidth || length.IsParent)
                return Math.Max(0, fragment.Bounds.Width - fragment.ContentOffsets.Left - fragment.ContentOffsets.Right);
            return 0;
        }

        #endregion

        #region size

        /// <summary>The height of the fragment's text laid out in lines <paramref name="width"/> long.</summary>
        public static double GetContentAutoHeight(RenderFragment fragment, double width)
        {
            if (!HasText(fragment))
                return 0;
            CheckTextPropsResolved(fragment);
            using (C1TextBase text = ((IRenderTextFragment)fragment).BuildC1Text(false))
            {
                text.Measure(fragment.Document, width, 0, false, true);
                return text.FittedHeight;
            }
        }

        /// <summary>The width of the fragment's text laid out within <paramref name="height"/>.</summary>
        public static double GetContentAutoWidth(RenderFragment fragment, double height)
        {
            if (!HasText(fragment))
                return 0;
            CheckTextPropsResolved(fragment);
            using (C1TextBase text = ((IRenderTextFragment)fragment).BuildC1Text(false))
            {
                text.Measure(fragment.Document, 0, height, true, false);
                return text.FittedWidth;
            }
        }

        /// <summary>The size of the fragment's text laid out with no bounds (its lines broken only where the text
        /// breaks them).</summary>
        public static void GetContentAutoSize(RenderFragment fragment, ref double width, ref double height)
        {
            if (!HasText(fragment))
            {
                width = 0;
                height = 0;
                return;
            }
            CheckTextPropsResolved(fragment);
            using (C1TextBase text = ((IRenderTextFragment)fragment).BuildC1Text(false))
            {
                text.Measure(fragment.Document, 0, 0, true, true);
                width = text.FittedWidth;
                height = text.FittedHeight;
            }
        }

        #endregion

        #region drawing

        /// <summary>The size the text is laid out in to be drawn in <paramref name="drawRect"/> (pixels at
        /// <paramref name="dpiX"/>, <paramref name="dpiY"/>): the fragment's inner size, unless the area differs
        /// from it by more than a few pixels (a zoomed or resized output), then the area's.</summary>
        private static SizeD GetDrawSize(RenderFragment fragment, Rectangle drawRect, float dpiX, float dpiY)
        {
            C1PrintDocument doc = fragment.Document;
            double innerWidth = fragment.Bounds.Width - fragment.ContentOffsets.Left - fragment.ContentOffsets.Right;
            double innerHeight = fragment.Bounds.Height - fragment.ContentOffsets.Top - fragment.ContentOffsets.Bottom;
            int width96 = Utils.Round(Utils.ConvertUnits(innerWidth, doc.ResolvedUnit, UnitTypeEnum.Pixel, doc.CreationDpi, 96f));
            int height96 = Utils.Round(Utils.ConvertUnits(innerHeight, doc.ResolvedUnit, UnitTypeEnum.Pixel, doc.CreationDpi, 96f));
            int areaWidth96 = Utils.Round(Utils.ConvertUnits(drawRect.Width, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, dpiX, 96f));
            int areaHeight96 = Utils.Round(Utils.ConvertUnits(drawRect.Height, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, dpiY, 96f));
            if (Math.Abs(width96 - areaWidth96) > SizeTolerance || Math.Abs(height96 - areaHeight96) > SizeTolerance)
                return new SizeD(
                    Utils.ConvertUnits(drawRect.Width, UnitTypeEnum.Pixel, doc.ResolvedUnit, dpiX, doc.CreationDpi),
                    Utils.ConvertUnits(drawRect.Height, UnitTypeEnum.Pixel, doc.ResolvedUnit, dpiY, doc.CreationDpi));
            return new SizeD(innerWidth, innerHeight);
        }

        /// <summary>Draws the fragment's text in <paramref name="drawRect"/> (its inner area, pixels), within
        /// <paramref name="clipRect"/>.</summary>
        public static void Draw(RenderFragment fragment, Graphics graphics, Rectangle clipRect, Rectangle drawRect, bool writeMetafileComments)
        {
            SizeD size = GetDrawSize(fragment, drawRect, graphics.DpiX, graphics.DpiY);
            using (C1TextBase text = ((IRenderTextFragment)fragment).BuildC1Text(true))
            {
                text.Measure(fragment.Document, size.Width, size.Height, false, false);
                text.Draw(graphics, drawRect.X, drawRect.Y, clipRect, writeMetafileComments);
            }
        }

        public static void Draw(RenderFragment fragment, Graphics graphics, Rectangle clipRect, Rectangle drawRect)
        {
            Draw(fragment, graphics, clipRect, drawRect, false);
        }

        public static void Draw(RenderFragment fragment, GraphicsUtils.GdiDc dc, Rectangle clipRect, Rectangle drawRect, bool writeMetafileComments)
        {
            SizeD size = GetDrawSize(fragment, drawRect, dc.DpiX, dc.DpiY);
            using (C1TextBase text = ((IRenderTextFragment)fragment).BuildC1Text(true))
            {
                text.Measure(fragment.Document, size.Width, size.Height, false, false);
                text.Draw(dc, drawRect.X, drawRect.Y, clipRect, writeMetafileComments);
            }
        }

        public static void Draw(RenderFragment fragment, GraphicsUtils.GdiDc dc, Rectangle clipRect, Rectangle drawRect)
        {
            Draw(fragment, dc, clipRect, drawRect, false);
        }

        #endregion

        #region splitting

        /// <summary>Finds where the text splits across its height at the params' position: after the last line
        /// that fits, moved back so that the style's orphan lines stay together on each side; false where not
        /// even one line (or fewer than the orphan lines) fits.</summary>
        public static bool FindVertSplitPosContent(RenderFragment fragment, SplitParams p)
        {
            return FindSplitPos(fragment, p, true);
        }

        /// <summary>The same across the width, for text turned by a right angle.</summary>
        public static bool FindHorzSplitPosContent(RenderFragment fragment, SplitParams p)
        {
            return FindSplitPos(fragment, p, false);
        }

        private static bool FindSplitPos(RenderFragment fragment, SplitParams p, bool vert)
        {
            ITextSplitParams split = p as ITextSplitParams;
            using (C1TextBase text = ((IRenderTextFragment)fragment).BuildC1Text(false))
            {
                if (vert)
                    text.Measure(fragment.Document, p.NonSplitDimensionContentSize, p.ContentRealSplitPos, false, false);
                else
                    text.Measure(fragment.Document, p.ContentRealSplitPos, p.NonSplitDimensionContentSize, false, false);
                int fitted = text.FittedLineCount;
                int total = text.Lines.Count;
                if (fitted <= 0)
                    return false;
                int minLines = fragment.RenderObject.Style.GetMinOrphanLines(fragment);
                if (minLines > 0)
                {
                    if (fitted < minLines)
                        return false;
                    if (total - fitted < minLines && fitted < total)
                    {
                        // too few lines would be left for the next fragment: split so that minLines follow
                        if (total - minLines < minLines)
                            return false;
                        int last = total - minLines - 1;
                        C1TextBase.LineBase line = text.Lines[last];
                        PointD topLeft, topRight, bottomRight, bottomLeft;
                        text.GetLineCorners(last, out topLeft, out topRight, out bottomRight, out bottomLeft);
                        p.ContentRealSplitPos = vert ? bottomRight.Y : bottomRight.X;
                        if (split != null)
                        {
                            split.AllCharsFitted = false;
                            split.FittedCharCount = line.From + line.Length;
                            split.IsNewParagraph = line.CrLf;
                        }
                        return true;
                    }
                }
                bool all = fitted >= total;
                if (split != null)
                {
                    split.AllCharsFitted = all;
                    split.FittedCharCount = text.FittedCharCount;
                    if (!all)
                        split.IsNewParagraph = text.Lines[fitted - 1].CrLf;
                }
                if (!all)
                    p.ContentRealSplitPos = vert ? text.FittedHeight : text.FittedWidth;
                return true;
            }
        }

        /// <summary>Splits a text laid out in a column higher than <paramref name="avail"/> between its lines (as
        /// RenderTableFragment.SplitRows between rows): this fragment keeps the lines that fit (one at least at a
        /// column's start), a new fragment of the object, returned, the rest of the text. Null where nothing is
        /// split off: the text is not split by its lines, all of it fits, or no line fits away from a column's start.</summary>
        internal static RenderFragment SplitLines(RenderTextFragmentBase fragment, double avail, bool atColumnStart)
        {
            if (!IsSplitVertByContent(fragment))
                return null;
            IRenderTextFragment text = fragment;
            OffsetsD offsets = fragment.ContentOffsets;
            int fitted;
            bool newParagraph;
            using (C1TextBase c1Text = text.BuildC1Text(false))
            {
                c1Text.Measure(fragment.Document, fragment.Bounds.Width - offsets.Left - offsets.Right,
                    Math.Max(0, avail - offsets.Top - offsets.Bottom), false, false);
                int lines = Math.Min(c1Text.FittedLineCount, c1Text.Lines.Count);
                if (lines <= 0 && atColumnStart)
                    lines = 1;
                if (lines <= 0 || lines >= c1Text.Lines.Count)
                    return null;
                C1TextBase.LineBase last = c1Text.Lines[lines - 1];
                fitted = last.From + last.Length;
                newParagraph = last.CrLf;
            }
            RenderObject ro = fragment.RenderObject;
            IRenderTextFragment tail = (IRenderTextFragment)ro.CreateFragment();
            ro.InitFragment((RenderFragment)tail);
            tail.TabPositions = text.TabPositions;
            tail.LeftIndent = text.LeftIndent;
            tail.IsLinesVertical = text.IsLinesVertical;
            tail.FirstCharIndex = text.FirstCharIndex + fitted;
            tail.Length = text.Length < 0 ? -1 : Math.Max(0, text.Length - fitted);
            tail.IsNewParagraph = newParagraph;
            text.Length = fitted;
            // this fragment laid out again over its lines; the object's height left for the rest's layout
            FragmentResolvedInfo info = ro.InternalResolvedInfo;
            info.ResetDim(RefDim.Height);
            fragment.ResolveLayout();
            info.ResetDim(RefDim.Height);
            return (RenderFragment)tail;
        }

        /// <summary>Splits the fragment across its height where FindVertSplitPosContent found: the new fragment
        /// takes the text that fits, this one keeps the rest; where the text does not decide the split, the
        /// fragment splits as any other and both keep its text.</summary>
        public static void SplitVertContent(RenderFragment fragment, RenderFragment newFragment, SplitParams p)
        {
            Split(fragment, newFragment, p, IsSplitVertByContent(fragment), true);
        }

        public static void SplitHorzContent(RenderFragment fragment, RenderFragment newFragment, SplitParams p)
        {
            Split(fragment, newFragment, p, IsSplitHorzByContent(fragment), false);
        }

        private static void Split(RenderFragment fragment, RenderFragment newFragment, SplitParams p, bool byContent, bool vert)
        {
            IRenderTextFragment text = (IRenderTextFragment)fragment;
            IRenderTextFragment newText = (IRenderTextFragment)newFragment;
            newText.TabPositions = text.TabPositions == null || text.TabPositions.Length == 0 ? null : text.TabPositions;
            newText.LeftIndent = text.LeftIndent;
            newText.IsLinesVertical = text.IsLinesVertical;
            ITextSplitParams split = p as ITextSplitParams;
            if (!byContent || split == null)
            {
                if (vert)
                    text.BaseSplitVertContent(newFragment, p);
                else
                    text.BaseSplitHorzContent(newFragment, p);
                newText.FirstCharIndex = text.FirstCharIndex;
                newText.Length = text.Length;
                return;
            }
            int fitted = split.FittedCharCount;
            newText.FirstCharIndex = text.FirstCharIndex;
            newText.IsNewParagraph = text.IsNewParagraph;
            if (split.AllCharsFitted)
            {
                newText.Length = text.Length;
                text.Length = 0;
                return;
            }
            newText.Length = fitted;
            text.FirstCharIndex += fitted;
            // a length of -1 runs to the text's end
            text.Length = text.Length < 0 ? -1 : Math.Max(0, text.Length - fitted);
            text.IsNewParagraph = split.IsNewParagraph;
        }

        #endregion
    }
}
