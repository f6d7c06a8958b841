/*
 * Wraps a DirectWrite text layout built from one default Style and adds per-range style overrides,
 * drawing, measuring, hit testing and selection building. The constructor calls Init, which builds
 * a TextFormat from the style, remembers its font settings as defaults, and creates the layout
 * with flow, reading direction and alignment. SetStyle is then called for text ranges: it sends
 * only the settings that differ from the defaults. Unless the layout is measure-only, SetStyle
 * also registers each range, split by any highlights, as a drawing effect in _drawingEffects. Draw
 * passes a TextRenderer that looks those ranges up by key, so SetStyle calls must come before
 * Draw, and Dispose releases the layout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Windows.Foundation;
using Windows.UI;

using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;

using C1.Xaml.Document.Graphics;

namespace C1.Xaml.Document
{
    public partial class C1DXTextLayout : IDisposable
    {
        /// <summary>
        /// Result of a point hit test; the four boolean properties are packed as bits into _flags.
        /// </summary>
        public struct HitTestInfo
        {
            /// <summary>
            /// Each flag is a distinct bit, so all four can be set together in _flags.
            /// </summary>
            public const int c_flgIsText = 0x00000001;
            public const int c_flgIsTrimmed = 0x00000002;
            public const int c_flgIsTrailingHit = 0x00000004;
            public const int c_flgIsInside = 0x00000008;
            /// <summary>
            /// Holds the c_flg bits; a default-constructed value has every flag false.
            /// </summary>
            private int _flags;
            public int StartPosition;
            public int Length;
            public Rect Bounds;
            public int BidiLevel;
            public bool IsText
            {
                get { return Utils.GetFlag(_flags, c_flgIsText); }
                set { Utils.SetFlag(ref _flags, c_flgIsText, value); }
            }
            public bool IsTrimmed
            {
                get { return Utils.GetFlag(_flags, c_flgIsTrimmed); }
                set { Utils.SetFlag(ref _flags, c_flgIsTrimmed, value); }
            }

            public bool IsTrailingHit
            {
                get { return Utils.GetFlag(_flags, c_flgIsTrailingHit); }
                set { Utils.SetFlag(ref _flags, c_flgIsTrailingHit, value); }
            }
            public bool IsInside
            {
                get { return Utils.GetFlag(_flags, c_flgIsInside); }
                set { Utils.SetFlag(ref _flags, c_flgIsInside, value); }
            }
            public int TextPosition
            {
                get
                {
                    // A trailing hit puts the caret after the hit cluster, so the position is
                    // the start plus the cluster length.
                    return IsTrailingHit ? StartPosition + Length : StartPosition;
                }
            }
        }
        /// <summary>
        /// Orders text ranges by StartPosition; BuildSelection uses it to sort collected ranges
        /// before building a paragraph range.
        /// </summary>
        private class C1TextRangeComparer : IComparer<C1TextRange>
        {
            public static readonly C1TextRangeComparer Instance = new C1TextRangeComparer();
            public int Compare(C1TextRange x, C1TextRange y)
            {
                return x.StartPosition - y.StartPosition;
            }
        }

        /// <summary>
        /// Colors painted in list order over a range. MixWith ignores invisible colors, and an
        /// opaque color clears earlier entries because it would cover them. For example,
        /// [translucent red] plus opaque blue gives [blue], and adding translucent green then gives
        /// [blue, translucent green].
        /// </summary>
        private class ColorStack : List<Color>
        {
            public void MixWith(Color color)
            {
                if (!C1Colors.IsVisible(color)) return;
                if (C1Colors.IsOpaque(color))
                {
                    Clear();
                }
                Add(color);
            }
        }
        /// <summary>
        /// A styled span with highlight colors layered on it. EndPosition is inclusive:
        /// StartPosition 5 with Length 3 gives EndPosition 7.
        /// </summary>
        private class Range
        {
            public int StartPosition;
            public int Length;
            public int EndPosition
            {
                get { return StartPosition + Length - 1; }
            }
            public Style Style;
            public ColorStack BackColor = new ColorStack();
            public ColorStack ForeColor = new ColorStack();

            public void MixWith(C1HighlightAttrs attrs)
            {
                BackColor.MixWith(attrs.BackColor);
                ForeColor.MixWith(attrs.ForeColor);
            }
            /// <summary>
            /// Copies Style and the two color lists into new lists, so mixing into the clone leaves
            /// this range unchanged. StartPosition and Length are not copied and must be set by the
            /// caller.
            /// </summary>
            public Range Clone()
            {
                var r = new Range();
                r.Style = Style;
                r.BackColor.AddRange(BackColor);
                r.ForeColor.AddRange(ForeColor);
                return r;
            }
        }

        /// <summary>
        /// Consecutive spans of one styled run, which MixWith splits at highlight boundaries.
        /// </summary>
        private class Ranges : List<Range>
        {

            /// <summary>
            /// Overlays one paragraph highlight, splitting spans so that each span is either wholly
            /// inside or wholly outside a highlight sub-range. For example, one span [0..9] with
            /// highlight [3..5] is split into head [0..2], then [3..5] is mixed, and tail [6..9] is
            /// inserted after it.
            /// </summary>
            private void MixWith(C1ParagraphHighlight ph)
            {
                int rangeIndex = 0;
                int phIndex;
                // The scan of highlight sub-ranges starts at the index FindTextRange returns for
                // the first span's start.
                ph.Range.FindTextRange(this[0].StartPosition, out phIndex);
                // This is the inclusive end position of the last span, not a length; highlight
                // sub-ranges that start after it end the loop.
                var textLength = this[Count - 1].EndPosition;
                while (rangeIndex < Count && phIndex < ph.Range.Count && ph.Range[phIndex].StartPosition <= textLength)
                {
                    while (rangeIndex < Count && this[rangeIndex].EndPosition < ph.Range[phIndex].StartPosition) rangeIndex++;
                    // The span starts before the highlight, so its leading part is cut off as an
                    // unhighlighted clone. The original keeps the rest, starting at the highlight
                    // start.
                    if (this[rangeIndex].StartPosition < ph.Range[phIndex].StartPosition)
                    {
                        var newRange = this[rangeIndex].Clone();
                        newRange.StartPosition = this[rangeIndex].StartPosition;
                        newRange.Length = ph.Range[phIndex].StartPosition - this[rangeIndex].StartPosition;

                        this[rangeIndex].StartPosition = ph.Range[phIndex].StartPosition;
                        this[rangeIndex].Length -= newRange.Length;
                        Insert(rangeIndex, newRange);
                        rangeIndex++;
                    }
                    // Spans that end inside the highlight get its colors whole.
                    while (rangeIndex < Count && this[rangeIndex].EndPosition <= ph.Range[phIndex].EndPosition)
                    {
                        this[rangeIndex].MixWith(ph.Attrs);
                        rangeIndex++;
                    }
                    // This span straddles the highlight end. It is shortened to end there and
                    // mixed, and the remainder after the end is inserted as an unmixed clone.
                    if (rangeIndex < Count && this[rangeIndex].StartPosition <= ph.Range[phIndex].EndPosition)
                    {
                        if (this[rangeIndex].EndPosition > ph.Range[phIndex].EndPosition)
                        {
                            var newRange = this[rangeIndex].Clone();
                            newRange.StartPosition = ph.Range[phIndex].EndPosition + 1;
                            newRange.Length = this[rangeIndex].EndPosition - ph.Range[phIndex].EndPosition;

                            this[rangeIndex].Length = ph.Range[phIndex].EndPosition - this[rangeIndex].StartPosition + 1;
                            this[rangeIndex].MixWith(ph.Attrs);
                            rangeIndex++;

                            Insert(rangeIndex, newRange);
                        }
                    }
                    // rangeIndex is not reset, so the next sub-range continues from where this one
                    // stopped.
                    phIndex++;
                }

            }

            public void Add(int startPosition, int length, Style style)
            {
                Add(new Range() { StartPosition = startPosition, Length = length, Style = style });
            }

            /// <summary>
            /// Highlights are applied in list order, so each later one's colors stack on top
            /// through ColorStack.MixWith.
            /// </summary>
            public void MixWith(IList<C1ParagraphHighlight> phl)
            {
                foreach (var ph in phl)
                {
                    MixWith(ph);
                }
            }
        }

        /// <summary>
        /// When true, no drawing effects or decorations are set and _drawingEffects stays null.
        /// </summary>
        bool _measureOnly;
        TextLayout1 _textLayout;

        /// <summary>
        /// Defaults from the constructor's style; SetStyle compares against these to skip overrides
        /// that change nothing.
        /// </summary>
        string _defFontName;
        FontWeight _defFontWeight;
        FontStyle _defFontStyle;
        float _defFontSize;
        CultureInfo _defCulture;

        /// <summary>
        /// Maps the key returned by SetDrawingEffect to its Range; the renderer looks spans up by
        /// the effect pointer it receives.
        /// </summary>
        Dictionary<IntPtr, Range> _drawingEffects;

        /// <summary>
        /// The context's Handle must be a DirectWrite Factory; it is cast directly.
        /// </summary>
        public C1DXTextLayout(IC1TextMeasurementContext context, string text, Style style, double maxWidth, double maxHeight, bool gdiCompatible, bool measureOnly)
        {
            _measureOnly = measureOnly;
            Init((Util.DX.DirectWrite.Factory)context.Handle, text, style, maxWidth, maxHeight, gdiCompatible);
        }

        private void Init(Util.DX.DirectWrite.Factory factory, string text, Style style, double maxWidth, double maxHeight, bool gdiCompatible)
        {
            // The default font fields are assigned inside the arguments, so they always match the
            // format. The format is disposed once the layout has been created from it.
            using (var format = new TextFormat(
                factory,
                _defFontName = style.FontName,
                null,
                FontWeightToDXFontWeight(_defFontWeight = style.FontWeight),
                FontStyleToDXFontStyle(_defFontStyle = style.FontStyle),
                FontStretch.Normal,
                FontSizeToDXFontSize(_defFontSize = style.FontSize),
                CultureToDXLocaleName(_defCulture = style.Culture)))
            {
                var textDirection = style.Direction;
                // horizontal_tb gives top-to-bottom line flow, with RTL reading right to left. Any
                // other writing mode gives left-to-right flow with vertical reading: bottom to top
                // for RTL, top to bottom otherwise.
                switch (style.WritingMode)
                {
                    case WritingModeEnum.horizontal_tb:
                        format.SetFlowDirection(Util.DX.DirectWrite.FlowDirection.TopToBottom);
                        switch (textDirection)
                        {
                            case Direction.RTL:
                                format.SetReadingDirection(Util.DX.DirectWrite.ReadingDirection.RightToLeft);
                                break;
                            default:
                                format.SetReadingDirection(Util.DX.DirectWrite.ReadingDirection.LeftToRight);
                                break;
                        }
                        break;
                    default:
                        format.SetFlowDirection(Util.DX.DirectWrite.FlowDirection.LeftToRight);
                        switch (textDirection)
                        {
                            case Direction.RTL:
                                format.SetReadingDirection(Util.DX.DirectWrite.ReadingDirection.BottomToTop);
                                break;
                            default:
                                format.SetReadingDirection(Util.DX.DirectWrite.ReadingDirection.TopToBottom);
                                break;
                        }
                        break;
                }

                // Infinite limits are kept as float infinity; other values are narrowed to float.
                float dxMaxWidth = double.IsPositiveInfinity(maxWidth) ? float.PositiveInfinity : (float)maxWidth;
                float dxMaxHeight = double.IsPositiveInfinity(maxHeight) ? float.PositiveInfinity : (float)maxHeight;

                _textLayout = new TextLayout1(factory, text, format, dxMaxWidth, dxMaxHeight, 1, !gdiCompatible);
            }
            // The effect map exists only when the layout will be drawn.
            if (!_measureOnly)
            {
                _drawingEffects = new Dictionary<IntPtr, Range>();
            }
            // Far maps to Trailing, both justify modes map to Justified, and anything else maps to
            // Leading.
            switch (style.TextAlignHorz)
            {
                case AlignHorzEnum.Center:
                    _textLayout.SetTextAlignment(Util.DX.DirectWrite.TextAlignment.Center);
                    break;
                case AlignHorzEnum.Far:
                    _textLayout.SetTextAlignment(Util.DX.DirectWrite.TextAlignment.Trailing);
                    break;
                case AlignHorzEnum.Justify:
                case AlignHorzEnum.JustifyChars:
                    _textLayout.SetTextAlignment(Util.DX.DirectWrite.TextAlignment.Justified);
                    break;
                default:
                    _textLayout.SetTextAlignment(Util.DX.DirectWrite.TextAlignment.Leading);
                    break;
            }
            // Bottom maps to Far, Center maps to Center, and anything else maps to Near.
            switch (style.TextAlignVert)
            {
                case AlignVertEnum.Bottom:
                    _textLayout.SetParagraphAlignment(Util.DX.DirectWrite.ParagraphAlignment.Far);
                    break;
                case AlignVertEnum.Center:
                    _textLayout.SetParagraphAlignment(Util.DX.DirectWrite.ParagraphAlignment.Center);
                    break;
                default:
                    _textLayout.SetParagraphAlignment(Util.DX.DirectWrite.ParagraphAlignment.Near);
                    break;
            }
        }

        /// <summary>
        /// Attaches the range to its text span in the layout and stores it under the returned key.
        /// Dictionary.Add throws if that key is already present. This requires a drawing layout,
        /// since _drawingEffects is null when measure-only.
        /// </summary>
        private void AddDrawingEffect(Range range)
        {
            var key = _textLayout.SetDrawingEffect(range, new global::C1.Util.DX.DirectWrite.TextRange(range.StartPosition, range.Length));
            _drawingEffects.Add(key, range);
        }

        /// <summary>
        /// Clears the field after disposing, so a second call does nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (_textLayout != null)
            {
                _textLayout.Dispose();
                _textLayout = null;
            }
        }

        /// <summary>
        /// Applies a style to one text span. Only font name, size, style, weight and culture that
        /// differ from the defaults are sent to the layout. Underline and strikethrough are set
        /// only for those two decoration values, and other values leave the span as it is. With
        /// highlights, the span is split by Ranges, and each piece becomes its own drawing effect
        /// carrying its own highlight colors.
        /// </summary>
        public void SetStyle(int startPosition, int length, Style style, IList<C1ParagraphHighlight> highlight)
        {
            var tr = new global::C1.Util.DX.DirectWrite.TextRange(startPosition, length);
            var fontName = style.FontName;
            if (fontName != _defFontName)
            {
                _textLayout.SetFontFamilyName(fontName, tr);
            }
            var fontSize = style.FontSize;
            if (fontSize != _defFontSize)
            {
                _textLayout.SetFontSize(FontSizeToDXFontSize(fontSize), tr);
            }
            var fontStyle = style.FontStyle;
            if (fontStyle != _defFontStyle)
            {
                _textLayout.SetFontStyle(FontStyleToDXFontStyle(fontStyle), tr);
            }
            var fontWeight = style.FontWeight;
            if (fontWeight != _defFontWeight)
            {
                _textLayout.SetFontWeight(FontWeightToDXFontWeight(fontWeight), tr);
            }
            var culture = style.Culture;
            if (!Utils.IsCulturesSame(culture, _defCulture))
            {
                _textLayout.SetLocaleName(CultureToDXLocaleName(culture), tr);
            }
            if (!_measureOnly)
            {
                switch (style.TextDecoration)
                {
                    case TextDecoration.Underline:
                        _textLayout.SetUnderline(true, tr);
                        break;
                    case TextDecoration.Strikeout:
                        _textLayout.SetStrikethrough(true, tr);
                        break;
                }
                // Highlight splitting starts from a single span covering the whole styled range.
                if (highlight != null && highlight.Count > 0)
                {
                    var ranges = new Ranges();
                    ranges.Add(startPosition, length, style);
                    ranges.MixWith(highlight);

                    foreach (var r in ranges)
                    {
                        AddDrawingEffect(r);
                    }
                }
                else
                {
                    // Without highlights, the whole span is one drawing effect.
                    AddDrawingEffect(new Range() { Style = style, StartPosition = tr.StartPosition, Length = tr.Length });
                }

            }
        }

        /// <summary>
        /// The renderer receives this layout and the graphics object cast to C1DXGraphics. It is
        /// disposed as soon as drawing returns, and no client drawing context is passed.
        /// </summary>
        public void Draw(C1Graphics graphics, double x, double y)
        {
            using (var renderer = new TextRenderer() { TextLayout = this, Graphics = (C1DXGraphics)graphics })
            {
                _textLayout.Draw(null, renderer, (float)x, (float)y);
            }
        }

        /// <summary>
        /// Layout size in DIPs and number of lines, as reported by DirectWrite.
        /// </summary>
        public struct Metrics
        {
            public double Width;
            public double Height;
            public int LineCount;
        }
        /// <summary>
        /// Copies width, height and line count from the layout's text metrics.
        /// </summary>
        public Metrics Measure()
        {
            TextMetrics textMetrics;
            _textLayout.GetMetrics(out textMetrics);

            return new Metrics() { Height = textMetrics.Height, Width = textMetrics.Width, LineCount = textMetrics.LineCount };
        }

        /// <summary>
        /// Maps a point to the cluster under it. The trailing and inside results come back as out
        /// flags and are packed into HitTestInfo together with the cluster's bounds and bidi level.
        /// </summary>
        public HitTestInfo HitTest(double x, double y)
        {
            Bool trail;
            Bool inside;
            var m = _textLayout.HitTestPoint((float)x, (float)y, out trail, out inside);
            return
                new HitTestInfo()
                {
                    StartPosition = m.TextPosition,
                    Length = m.Length,
                    BidiLevel = m.BidiLevel,
                    Bounds = new Rect(m.Left, m.Top, m.Width, m.Height),
                    IsInside = inside,
                    IsText = m.IsText,
                    IsTrailingHit = trail,
                    IsTrimmed = m.IsTrimmed
                };
        }

        /// <summary>
        /// Returns a zero-width caret rectangle at the position's x and y, as tall as the hit
        /// metrics for that position.
        /// </summary>
        public Rect HitTestTextPosition(int textPosition, bool isTrailingHit)
        {
            float x, y;
            var m = _textLayout.HitTestTextPosition(textPosition, isTrailingHit, out x, out y);
            return new Rect(x, y, 0,  m.Height);
        }

        /// <summary>
        /// Collects the selected parts of this layout. Each hit-test block of the whole text is
        /// checked against the selection. A fully contained block is added whole. A partly
        /// intersecting block is walked cluster by cluster, using widths from GetClusterMetrics,
        /// which is fetched once and only when needed. Each unbroken run of characters for which
        /// ContainsChar is true is added as its own range.
        /// </summary>
        public void BuildSelection(IC1TextSelectionContext ctx)
        {
            // A range starting at 0 with length int.MaxValue asks for blocks covering all the
            // text.
            var metrics = _textLayout.HitTestTextRange(0, int.MaxValue, 0, 0);
            ClusterMetrics[] cm = null;
            var textRanges = new List<C1TextRange>();
            foreach (var m in metrics)
            {
                var r = new Rect(m.Left, m.Top, m.Width, m.Height);
                if (ctx.ContainsTextBlock(r))
                {
                    var tr = new C1TextRange(m.TextPosition, m.Length);
                    textRanges.Add(tr);
                    ctx.AddTextRange(tr, r);
                }
                else if (ctx.IntersectsWithTextBlock(r))
                {
                    if (cm == null)
                    {
                        cm = _textLayout.GetClusterMetrics();
                    }
                    // x steps across the block from its left edge by cluster widths, indexed in cm
                    // by text position.
                    double x = r.X;
                    int i = 0;
                    while (i < m.Length)
                    {
                        // Skips characters until one lies inside the selection; if none is found,
                        // the outer loop ends.
                        for (; i < m.Length; i++)
                        {
                            var r2 = new Rect(x, m.Top, cm[i + m.TextPosition].Width, m.Height);
                            x += cm[i + m.TextPosition].Width;
                            if (ctx.ContainsChar(r2)) break;
                        }
                        if (i >= m.Length) continue;

                        int start = i;
                        double startx = x;
                        i++;
                        // Extends the run while characters remain inside the selection.
                        for (; i < m.Length; i++)
                        {
                            var r2 = new Rect(x, m.Top, cm[i + m.TextPosition].Width, m.Height);
                            x += cm[i + m.TextPosition].Width;
                            if (!ctx.ContainsChar(r2)) break;
                        }
                        var tr = new C1TextRange(m.TextPosition + start, i - start);
                        ctx.AddTextRange(tr, new Rect(startx, r.Top, x-startx, r.Height));
                        textRanges.Add(tr);
                        // Steps past the character that ended the run, which already tested
                        // outside the selection.
                        i++;
                    }
                }
            }
            // Blocks and partial runs are gathered in metric order, so they are sorted by start
            // before becoming a single paragraph range. Nothing is added when the selection is
            // empty.
            if (textRanges.Count > 0)
            {
                textRanges.Sort(C1TextRangeComparer.Instance);
                ctx.AddParagraphRange(new C1ParagraphRange(textRanges));
            }
        }

        /// <summary>
        /// Any value not listed falls to Normal through the default label.
        /// </summary>
        public static Util.DX.DirectWrite.FontWeight FontWeightToDXFontWeight(FontWeight fontWeight)
        {
            switch (fontWeight)
            {
                case FontWeight.Thin:
                    return Util.DX.DirectWrite.FontWeight.Thin;
                case FontWeight.ExtraLight:
                    return Util.DX.DirectWrite.FontWeight.ExtraLight;
                case FontWeight.Light:
                    return Util.DX.DirectWrite.FontWeight.Light;
                case FontWeight.SemiLight:
                    return Util.DX.DirectWrite.FontWeight.SemiLight;
                default:
                case FontWeight.Normal:
                    return Util.DX.DirectWrite.FontWeight.Normal;
                case FontWeight.Medium:
                    return Util.DX.DirectWrite.FontWeight.Medium;
                case FontWeight.SemiBold:
                    return Util.DX.DirectWrite.FontWeight.SemiBold;
                case FontWeight.Bold:
                    return Util.DX.DirectWrite.FontWeight.Bold;
                case FontWeight.ExtraBold:
                    return Util.DX.DirectWrite.FontWeight.ExtraBold;
                case FontWeight.Black:
                    return Util.DX.DirectWrite.FontWeight.Black;
                case FontWeight.ExtraBlack:
                    return Util.DX.DirectWrite.FontWeight.ExtraBlack;
            }
        }

        /// <summary>
        /// Every value other than Italic maps to Normal.
        /// </summary>
        public static Util.DX.DirectWrite.FontStyle FontStyleToDXFontStyle(FontStyle fontStyle)
        {
            switch (fontStyle)
            {
                default:
                case FontStyle.Normal:
                    return Util.DX.DirectWrite.FontStyle.Normal;
                case FontStyle.Italic:
                    return Util.DX.DirectWrite.FontStyle.Italic;
            }
        }

        /// <summary>
        /// Style sizes are in points while DirectWrite uses DIPs; with 72 points and 96 DIPs per
        /// inch, 12 points become 16 DIPs.
        /// </summary>
        public static float FontSizeToDXFontSize(float fontSize)
        {
            return (float)Unit.Convert(fontSize, UnitTypeEnum.Point, UnitTypeEnum.Dip);
        }
        /// <summary>
        /// A null culture gives an empty locale name.
        /// </summary>
        public static string CultureToDXLocaleName(CultureInfo culture)
        {
            if (culture != null) return culture.Name;
            return string.Empty;
        }

    }
}
