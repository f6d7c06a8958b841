using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.UI.Xaml;
using C1.Xaml.Document.Util;
using Windows.Foundation;
using Windows.UI;
using C1.Xaml.Document;
using Windows.UI.Xaml.Controls;
namespace C1.Xaml.Document.Util
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class C1TextLayout : IDisposable
    {
        /// <summary>Describes the positional metrics of a character within a layout.</summary>
        public struct HitTestInfo
        {
            // flags:
            public const int c_flgIsText = 0x01;
            /// <summary>
            /// Each flag is a distinct bit in _flags, so all four can be set together; a new flag
            /// needs an unused bit such as 0x10.
            /// </summary>
            public const int c_flgIsTrimmed = 0x02;
            public const int c_flgIsTrailingHit = 0x04;
            public const int c_flgIsInside = 0x08;

            /// <summary>
            /// One integer backs the four boolean properties below.
            /// </summary>
            int _flags;

            /// <summary>The absolute character offset within a backing store where a position belongs.</summary>
            public int StartPosition;

            /// <summary>The absolute character offset within a backing store of where a position, including any of its repeated glyph identities, ends.</summary>
            /// <remarks>The character offset is identical to Position + CharCount and points to the character after the last character of the character range containing a hit-tested position.</remarks>
            public int Length;
            /// <summary>The pixel boundaries describing a location within a format-specific text layout.</summary>
            public Rect Bounds;

            /// <summary>Text belonging to a hit-tested location.</summary>
            public bool IsText
            {
                // The flag properties read and write bits through Utils.GetFlag and Utils.SetFlag.
                get { return Utils.GetFlag(_flags, c_flgIsText); }
                set { Utils.SetFlag(ref _flags, c_flgIsText, value); }
            }

            /// <summary>Trailing white space (e.g. space, tab) belonging to a hit-tested location.</summary>
            public bool IsTrimmed
            {
                get { return Utils.GetFlag(_flags, c_flgIsTrimmed); }
                set { Utils.SetFlag(ref _flags, c_flgIsTrimmed, value); }
            }



            /// <summary>The location of the hit test is on the trailing side of the character hit by the test.</summary>
            public bool IsTrailingHit
            {
                get { return Utils.GetFlag(_flags, c_flgIsTrailingHit); }
                set { Utils.SetFlag(ref _flags, c_flgIsTrailingHit, value); }
            }

            /// <summary>The location of the hit test is in the text range. Returns false if the test position is outside the text range or if it falls on a text boundary (for example, at the edges of the range).</summary>
            /// <remarks>This property is used to determine whether the position described by the TextPosition and IsTrailingHit properties is indeed the position hit by the hit test.</remarks>
            public bool IsInside
            {
                get { return Utils.GetFlag(_flags, c_flgIsInside); }
                set { Utils.SetFlag(ref _flags, c_flgIsInside, value); }
            }

            ///  <summary>The character position of the text.</summary>
            public int TextPosition
            {
                get
                {
                    // A trailing hit moves the caret past the character cluster, e.g. StartPosition 5
                    // with Length 2 and a trailing hit gives 7.
                    return IsTrailingHit ? StartPosition + Length : StartPosition;
                }
            }

            /// <summary>The resolved bidirectional level of the text to facilitate caller-implemented visual ordering of the line.</summary>
            /// <remarks>This value may differ from the layout’s overall flow direction if the text category (i.e. numbers, western, etc.) is being overridden to enforce directional progression and position.</remarks>
            public int BidiLevel;
        }

        /// <summary>Describes the size of a substantially formatted block of text.</summary>
        public struct Metrics
        {
            /// <summary>Overall width of the formatted string, that is, the distance between its furthest trailing points in a single line or a single column.</summary>
            /// <remarks>The width of the string ignores any trailing white spaces at the end of each line.</remarks>
            public double Width;

            /// <summary>
            /// Overall height of the formatted string in a single line or a single column.
            /// </summary>
            public double Height;

            /// <summary>Number of formatted text lines.</summary>
            public int LineCount;
        }

        /// <summary>Describes the size of a substantially formatted block of text.</summary>
        public struct MetricsEx
        {
            /// <summary>Normal metrics.</summary>
            public Metrics Metrics;

            /// <summary>Line information.</summary>
            public Line[] Lines;

            /// <summary>Line information.</summary>
            public struct Line
            {
                /// <summary>Line length including white space.</summary>
                public int Length;
                /// <summary>White space length.</summary>
                public int TrailingWhitespaceLength;
                /// <summary>Length of the formatted line's newline sequence.</summary>
                public int NewlineLength;
                /// <summary>Height of the formatted line.</summary>
                public double Height;
            }
        }

        /// <exclude/>
        public abstract void Draw(C1Graphics graphics, double x, double y);

        /// <exclude/>
        public abstract Metrics Measure();

        /// <exclude/>
        public abstract MetricsEx MeasureEx();

        /// <exclude/>
        public abstract void SetFormat(int startPosition, int length, IC1TextFormat textFormat, IList<C1FragmentHighlight> highlight);

        /// <exclude/>
        public abstract void SetInlineObject(int firstIndex, int length, RenderParagraphInlineContainer pio, IList<C1FragmentHighlight> highlight);

        /// <exclude/>
        public abstract void BuildSelection(IC1TextSelectionContext ctx);

        /// <exclude/>
        public abstract Rect HitTestTextPosition(int textPosition, bool isTrailingHit);

        /// <exclude/>
        public abstract HitTestInfo HitTest(double x, double y);

        /// <exclude/>
        public virtual void Dispose()
        {
        }

        #region The reusable layout (written from the report engine's callers)
        // A layout handed out by a measurement context (C1TextMeasurementContextExt.TextLayout) is reused: it is
        // cleared, given its options and its text (AddText, or a fragment's text through
        // RenderTextFragment.BuildTextLayout), and measured (MeasureAutoSize) through a layout of the context's own
        // (IC1TextMeasurementContext.CreateTextLayout), which gives the size, the lines and the split positions.

        /// <summary>Horizontal alignment of the text.</summary>
        public AlignHorzEnum TextAlign;
        /// <summary>Vertical alignment of the lines.</summary>
        public AlignVertEnum LinesAlign;
        /// <summary>Direction the text is written in.</summary>
        public WritingMode WritingMode;
        /// <summary>Whether lines wrap at the maximum width.</summary>
        public bool WordWrap = true;
        /// <summary>Whether the text reads right to left.</summary>
        public bool RightToLeft;
        /// <summary>Whether the text is measured as GDI does.</summary>
        public bool GdiCompatible;
        /// <summary>Whether the text starts a paragraph.</summary>
        public bool NewParagraph = true;
        /// <summary>Whether the last line is justified too.</summary>
        public bool JustifyLastLine;
        /// <summary>Indent of the first line, in pixels.</summary>
        public double TextIndent;
        /// <summary>Angle the text is turned by, in degrees counterclockwise.</summary>
        public float TextAngle;
        /// <summary>Line spacing as a factor (1 is single spacing).</summary>
        public double LineSpacing = 1.0;
        /// <summary>Maximum width in pixels, or null for none.</summary>
        public double? MaxWidth;
        /// <summary>Maximum height in pixels, or null for none.</summary>
        public double? MaxHeight;
        /// <summary>Measured width in pixels (MeasureAutoSize), of the turned text's bounds.</summary>
        public double Width;
        /// <summary>Measured height in pixels (MeasureAutoSize), of the turned text's bounds.</summary>
        public double Height;
        /// <summary>The measured lines (MeasureAutoSize), their heights with the line spacing.</summary>
        public readonly List<MetricsEx.Line> Lines = new List<MetricsEx.Line>();

        internal IC1TextMeasurementContext Context;
        private readonly List<KeyValuePair<string, IC1TextFormat>> _textRanges = new List<KeyValuePair<string, IC1TextFormat>>();
        private Func<double, double, C1TextLayout> _source;

        /// <summary>How the lines follow one another: horizontal lines, unless the text is written vertically.</summary>
        public LinesFlowDirections LinesFlowDirection
        {
            get { return WritingMode == WritingMode.Horizontal ? LinesFlowDirections.Horizontal : LinesFlowDirections.Vertical; }
        }

        /// <summary>Removes the text and the measured size and lines; the options stay.</summary>
        public void Clear()
        {
            _textRanges.Clear();
            _source = null;
            Lines.Clear();
            Width = 0;
            Height = 0;
        }

        /// <summary>Adds a run of text in its format.</summary>
        public void AddText(string text, IC1TextFormat format)
        {
            _source = null;
            _textRanges.Add(new KeyValuePair<string, IC1TextFormat>(text ?? string.Empty, format));
        }

        /// <summary>Has the text measured by layouts the source makes for a maximum width and height in pixels.</summary>
        internal void SetSource(Func<double, double, C1TextLayout> source)
        {
            _textRanges.Clear();
            _source = source;
        }

        /// <summary>
        /// Measures the text within the maximum width and height (none where null): sets Width, Height and
        /// Lines. Line spacing scales the lines' heights; a turned text gives the bounds of the turned box.
        /// </summary>
        public void MeasureAutoSize()
        {
            Lines.Clear();
            Width = 0;
            Height = 0;
            double maxWidth = MaxWidth ?? double.PositiveInfinity;
            double maxHeight = MaxHeight ?? double.PositiveInfinity;
            var tl = _source != null ? _source(maxWidth, maxHeight) : CreateFromTextRanges(maxWidth, maxHeight);
            if (tl == null)
                return;
            MetricsEx m;
            try
            {
                m = tl.MeasureEx();
            }
            finally
            {
                tl.Dispose();
            }
            SetMeasured(m);
        }

        /// <summary>Takes a measurement's size and lines, with the line spacing and the text angle.</summary>
        internal void SetMeasured(MetricsEx m)
        {
            Lines.Clear();
            double spacing = LineSpacing > 0 ? LineSpacing : 1.0;
            if (m.Lines != null)
            {
                foreach (var line in m.Lines)
                {
                    var l = line;
                    l.Height *= spacing;
                    Lines.Add(l);
                }
            }
            double w = m.Metrics.Width;
            double h = m.Metrics.Height * spacing;
            double a = TextAngle % 360 * Math.PI / 180;
            if (a != 0)
            {
                double cos = Math.Abs(Math.Cos(a)), sin = Math.Abs(Math.Sin(a));
                double rw = w * cos + h * sin;
                h = w * sin + h * cos;
                w = rw;
            }
            Width = w;
            Height = h;
        }

        private C1TextLayout CreateFromTextRanges(double maxWidth, double maxHeight)
        {
            if (_textRanges.Count == 0 || Context == null)
                return null;
            var text = string.Concat(_textRanges.Select(r => r.Key));
            if (text.Length == 0)
                return null;
            var tl = Context.CreateTextLayout(text, LayoutFormat(_textRanges[0].Value), maxWidth, maxHeight, GdiCompatible);
            int pos = _textRanges[0].Key.Length;
            for (int i = 1; i < _textRanges.Count; i++)
            {
                int length = _textRanges[i].Key.Length;
                if (length > 0)
                    tl.SetFormat(pos, length, LayoutFormat(_textRanges[i].Value), null);
                pos += length;
            }
            return tl;
        }

        /// <summary>A run's format with this layout's alignment, direction and wrapping.</summary>
        private IC1TextFormat LayoutFormat(IC1TextFormat f)
        {
            var tf = new C1TextFormat
            {
                TextAlignHorz = TextAlign,
                TextAlignVert = LinesAlign,
                WritingMode = WritingMode,
                WordWrap = WordWrap,
                RightToLeft = RightToLeft,
            };
            if (f != null)
            {
                tf.FontName = f.FontName;
                tf.FontWeight = f.FontWeight;
                tf.FontStyle = f.FontStyle;
                tf.FontSize = f.FontSize;
                tf.Culture = f.Culture;
                tf.TextDecoration = f.TextDecoration;
                tf.BackColor = f.BackColor;
                tf.Brush = f.Brush;
                tf.ForeColor = f.ForeColor;
                tf.RightToLeft = RightToLeft || f.RightToLeft;
            }
            return tf;
        }

        /// <summary>Where a measured text splits: the lines before and the lines after a position.</summary>
        public struct SplitPositionInfo
        {
            /// <summary>The lines before the split and the lines after it.</summary>
            public Piece Before, After;

            /// <summary>A run of whole lines.</summary>
            public struct Piece
            {
                /// <summary>Height of the lines (width for vertical lines), in pixels.</summary>
                public double Size;
                /// <summary>Index of the first character, from the start of the text.</summary>
                public int FirstCharIndex;
                /// <summary>Number of characters.</summary>
                public int Length;
            }
        }

        /// <summary>
        /// Finds the last line boundary at or before <paramref name="pos"/> (pixels along the lines' flow) that
        /// leaves at least <paramref name="minOrphanLines"/> lines on each side (one at least); false if there
        /// is none. Uses the lines MeasureAutoSize found.
        /// </summary>
        public bool GetSplitPosition(double pos, int minOrphanLines, out SplitPositionInfo spi)
        {
            spi = new SplitPositionInfo();
            int minLines = Math.Max(1, minOrphanLines);
            int found = -1;
            double size = 0, foundSize = 0;
            for (int i = 0; i < Lines.Count; i++)
            {
                size += Lines[i].Height;
                int before = i + 1;
                if (FC.G(size, pos))
                    break;
                if (before >= minLines && Lines.Count - before >= minLines)
                {
                    found = before;
                    foundSize = size;
                }
            }
            if (found < 0)
                return false;
            int chars = 0, total = 0;
            double totalSize = 0;
            for (int i = 0; i < Lines.Count; i++)
            {
                if (i < found)
                    chars += Lines[i].Length;
                total += Lines[i].Length;
                totalSize += Lines[i].Height;
            }
            spi.Before.Size = foundSize;
            spi.Before.FirstCharIndex = 0;
            spi.Before.Length = chars;
            spi.After.Size = totalSize - foundSize;
            spi.After.FirstCharIndex = chars;
            spi.After.Length = total - chars;
            return true;
        }
        #endregion
    }

    /// <summary>How a layout's lines follow one another (C1TextLayout.LinesFlowDirection).</summary>
    [Flags]
    public enum LinesFlowDirections
    {
        /// <summary>Vertical lines (vertically written text), following one another across the page.</summary>
        Vertical = 0,
        /// <summary>Horizontal lines, following one another down the page.</summary>
        Horizontal = 1,
    }
}
