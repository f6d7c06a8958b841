// C1TextBase and C1TextBase<T>, in no part: the base of the engine's text layout (015's C1GdiPlusText, which lays
// its lines out in GDI+ document units), written from it and from its callers (017's text and field fragments,
// 015's field fragment, 018's TalleRen Field, 155's TalleRenUtils, TextFilter and XPS field writer). The base holds
// the text and its styled items, the lines and their ranges, the settings a caller gives (style, alignments, line
// direction, indent, tab positions) and the results a measure leaves (fitted size, characters and lines); it splits
// the text into lines at line breaks, cuts the lines into ranges by item, resolves the alignments along and across
// the lines from the text's angle, and finds characters' points, rectangles and regions. The derived class
// measures (InternalMeasure), wraps, draws and gives a character's corners.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace C1.FenleVel.Util
{
    /// <summary>A block of styled text (and inline objects) laid out in lines within a box, at an angle.</summary>
    internal abstract class C1TextBase : IDisposable
    {
        #region static

        /// <summary>Compares angles (degrees) within a hundredth of a degree.</summary>
        internal static readonly Utils.FC s_AngleFC = new Utils.FC(0.01);

        /// <summary>The path point types of a character's four corners (a closed figure).</summary>
        protected static readonly byte[] s_rangePointsTypes =
        {
            (byte)PathPointType.Start,
            (byte)PathPointType.Line,
            (byte)PathPointType.Line,
            (byte)(PathPointType.Line | PathPointType.CloseSubpath),
        };

        public static Utils.FC AngleFC
        {
            get { return s_AngleFC; }
        }

        /// <summary>Whether a tab's fill character draws nothing (none or a blank).</summary>
        public static bool IsEmptyFillChar(char fillChar)
        {
            return fillChar == '\0' || char.IsWhiteSpace(fillChar);
        }

        /// <summary>The angle text is drawn at, in [0, 360): the style's angle, turned a further 270 degrees for
        /// vertical (top to bottom) text.</summary>
        public static float GetRealTextAngle(float textAngle, bool verticalText)
        {
            double angle = textAngle + (verticalText ? 270.0 : 0.0);
            angle %= 360.0;
            if (angle < 0)
                angle += 360.0;
            return (float)angle;
        }

        /// <summary>Moves <paramref name="index"/> past the line break it stands on (CR, LF or CR LF); it stays
        /// where it is on any other character or at the end.</summary>
        public static void FindEndOfLineBreak(string text, ref int index)
        {
            if (text == null || index < 0 || index >= text.Length)
                return;
            if (text[index] == '\r')
            {
                index++;
                if (index < text.Length && text[index] == '\n')
                    index++;
            }
            else if (text[index] == '\n')
            {
                index++;
            }
        }

        #endregion

        #region nested types

        /// <summary>Where text sits along its lines, or where lines sit across them: at the start (Min), the end
        /// (Max), centred, or spread to both ends (by the blanks or by the characters).</summary>
        public enum AlignmentEnum
        {
            Min,
            Max,
            Center,
            Justify,
            JustifyChars,
        }

        /// <summary>How lines stack: chosen from the angle and the box (Auto), side by side (Horizontal: text
        /// runs up or down) or one under another (Vertical: text runs across).</summary>
        public enum LinesDirectionEnum
        {
            Auto,
            Horizontal,
            Vertical,
        }

        /// <summary>A tab stop: its position from the start of the line (in the document's unit), how text
        /// aligns on it and the character that fills the gap before it.</summary>
        public class TabPosition
        {
            private readonly double _position;
            private readonly TabAlignmentEnum _alignment;
            private readonly char _fillChar;

            public TabPosition(double position, TabAlignmentEnum alignment, char fillChar)
            {
                _position = position;
                _alignment = alignment;
                _fillChar = fillChar;
            }

            public double Position
            {
                get { return _position; }
            }

            public TabAlignmentEnum Alignment
            {
                get { return _alignment; }
            }

            public char FillChar
            {
                get { return _fillChar; }
            }
        }

        /// <summary>A run of the text in one style (or one inline object): its style, its place in the text and
        /// its hyperlink.</summary>
        public abstract class ItemBase : IDisposable
        {
            private readonly Style _style;
            private readonly int _from;
            private readonly int _length;
            private readonly C1Hyperlink _hyperlink;
            private C1LinkTarget _linkTarget;

            protected ItemBase(Style style, int from, int length, C1Hyperlink hyperlink)
            {
                _style = style;
                _from = from;
                _length = length;
                _hyperlink = hyperlink;
            }

            public Style Style
            {
                get { return _style; }
            }

            /// <summary>The index of the item's first character in the text.</summary>
            public int From
            {
                get { return _from; }
            }

            public int Length
            {
                get { return _length; }
            }

            public C1Hyperlink Hyperlink
            {
                get { return _hyperlink; }
            }

            /// <summary>The anchor the item's text is a target of, or null.</summary>
            public C1LinkTarget LinkTarget
            {
                get { return _linkTarget; }
                internal set { _linkTarget = value; }
            }

            /// <summary>Normal, subscript or superscript, as the style sets.</summary>
            public TextPositionEnum TextPosition
            {
                get { return _style != null ? _style.TextPosition : TextPositionEnum.Normal; }
            }

            /// <summary>Readies the item for measuring by <paramref name="c1Text"/> (fonts and sizes).</summary>
            public virtual void Prepare(C1TextBase c1Text)
            {
            }

            /// <summary>The item's font (the style's by default).</summary>
            public virtual Style.FontRef GetFont()
            {
                return _style.GetFont();
            }

            public virtual string FontFamilyName
            {
                get
                {
                    using (Style.FontRef font = GetFont())
                        return ((Font)font).Name;
                }
            }

            public virtual FontStyle FontStyle
            {
                get
                {
                    using (Style.FontRef font = GetFont())
                        return ((Font)font).Style;
                }
            }

            public virtual void Dispose()
            {
            }
        }

        /// <summary>An item of text.</summary>
        public abstract class TextItemBase : ItemBase
        {
            protected TextItemBase(Style style, int from, int length, C1Hyperlink hyperlink)
                : base(style, from, length, hyperlink)
            {
            }
        }

        /// <summary>An inline object (a picture in the text): one character of the text.</summary>
        public abstract class ObjectItemBase : ItemBase
        {
            private readonly IC1TextInlineObject _object;

            protected ObjectItemBase(Style style, IC1TextInlineObject obj, int from, C1Hyperlink hyperlink)
                : base(style, from, 1, hyperlink)
            {
                _object = obj;
            }

            public IC1TextInlineObject Object
            {
                get { return _object; }
            }
        }

        /// <summary>The part of a line that one item fills: its item, its first character counted from the
        /// line's start, and its length.</summary>
        public abstract class LineRangeBase
        {
            private readonly ItemBase _item;
            private readonly int _from;
            private readonly int _length;

            protected LineRangeBase(ItemBase item, int from, int length)
            {
                _item = item;
                _from = from;
                _length = length;
            }

            public ItemBase Item
            {
                get { return _item; }
            }

            public int From
            {
                get { return _from; }
            }

            public int Length
            {
                get { return _length; }
            }
        }

        /// <summary>A line of the text: where it starts, its lengths with and without the line break and the
        /// trailing blanks, whether a line break ends it, and its ranges (one for each item it crosses).</summary>
        public abstract class LineBase : IEnumerable
        {
            private readonly int _from;
            private readonly int _lengthNoCrLf;
            private readonly int _length;
            private readonly int _lengthNoSpaces;
            private readonly bool _crLf;
            private readonly List<LineRangeBase> _ranges = new List<LineRangeBase>();

            protected LineBase(int from, int lengthNoCrLf, int length, int lengthNoSpaces, bool crLf)
            {
                _from = from;
                _lengthNoCrLf = lengthNoCrLf;
                _length = length;
                _lengthNoSpaces = lengthNoSpaces;
                _crLf = crLf;
            }

            public int From
            {
                get { return _from; }
            }

            /// <summary>The line's characters, its line break left out.</summary>
            public int LengthNoCrLf
            {
                get { return _lengthNoCrLf; }
            }

            /// <summary>The line's characters, its line break in.</summary>
            public int Length
            {
                get { return _length; }
            }

            /// <summary>The line's characters, its line break and trailing blanks left out.</summary>
            public int LengthNoSpaces
            {
                get { return _lengthNoSpaces; }
            }

            /// <summary>Whether a line break ends the line (the next line starts a paragraph).</summary>
            public bool CrLf
            {
                get { return _crLf; }
            }

            public int Count
            {
                get { return _ranges.Count; }
            }

            public LineRangeBase this[int index]
            {
                get { return _ranges[index]; }
            }

            /// <summary>A range of this kind of line over <paramref name="item"/>.</summary>
            protected abstract LineRangeBase CreateRange(ItemBase item, int from, int length);

            internal void ClearRanges()
            {
                _ranges.Clear();
            }

            internal void AddRange(ItemBase item, int from, int length)
            {
                _ranges.Add(CreateRange(item, from, length));
            }

            public IEnumerator GetEnumerator()
            {
                return _ranges.GetEnumerator();
            }
        }

        #endregion

        #region fields

        private readonly StringBuilder _textBuilder = new StringBuilder();
        private object _context;
        private AlignHorzEnum _horzAlign = AlignHorzEnum.Left;
        private AlignVertEnum _vertAlign = AlignVertEnum.Top;
        private LinesDirectionEnum _linesDirection = LinesDirectionEnum.Auto;
        private bool _verticalText;
        private bool _isNewParagraph = true;
        private bool _forceJustifyOfLastLine;
        private bool _disposed;

        /// <summary>The text (all items' characters).</summary>
        protected string m_Text = string.Empty;
        protected readonly List<ItemBase> m_Items = new List<ItemBase>();
        protected readonly List<LineBase> m_Lines = new List<LineBase>();
        protected readonly List<TabPosition> m_TabPositions = new List<TabPosition>();
        protected Style m_Style;
        /// <summary>The indent of a paragraph's first line (negative: of its other lines), in the document's unit.</summary>
        protected double m_TextIndent;

        /// <summary>The angle the text is drawn at (degrees, [0, 360)) and its cosine and sine.</summary>
        protected double m_NormalAngle;
        protected double m_Cos = 1;
        protected double m_Sin;
        /// <summary>The sign of the sine where lines stand side by side (0 where they stack one under another).</summary>
        protected int m_HorzDirection;
        /// <summary>The sign of the cosine where lines stack one under another (0 where they stand side by side).</summary>
        protected int m_VertDirection = 1;
        /// <summary>Where text sits along a line, and where the lines sit across them.</summary>
        protected AlignmentEnum m_TextAlign;
        protected AlignmentEnum m_LinesAlign;

        /// <summary>What the layout measures with: the document's graphics, resolution and unit.</summary>
        protected Graphics m_DocumentCreationGraphics;
        protected float m_DocumentCreationDpi;
        protected UnitTypeEnum m_DocumentResolvedUnit = UnitTypeEnum.Document;

        /// <summary>What the last measure found: the size used, and the characters and lines that fit.</summary>
        protected double m_FittedWidth;
        protected double m_FittedHeight;
        protected int m_FittedCharCount;
        protected int m_FittedLineCount;

        #endregion

        #region settings

        /// <summary>What the text's tags and hyperlinks are resolved for (a fragment), or null.</summary>
        public object Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>The style of the whole text (its font, angle, word wrap, line spacing, justification).</summary>
        public Style Style
        {
            get { return m_Style; }
            set { m_Style = value; }
        }

        public AlignHorzEnum HorzAlign
        {
            get { return _horzAlign; }
            set { _horzAlign = value; }
        }

        public AlignVertEnum VertAlign
        {
            get { return _vertAlign; }
            set { _vertAlign = value; }
        }

        public LinesDirectionEnum LinesDirection
        {
            get { return _linesDirection; }
            set { _linesDirection = value; }
        }

        /// <summary>Whether the text runs top to bottom (turned 270 degrees more than the style's angle).</summary>
        public bool VerticalText
        {
            get { return _verticalText; }
            set { _verticalText = value; }
        }

        /// <summary>Whether the text's first line starts a paragraph (takes the first line's indent).</summary>
        public bool IsNewParagraph
        {
            get { return _isNewParagraph; }
            set { _isNewParagraph = value; }
        }

        public double TextIndent
        {
            get { return m_TextIndent; }
            set { m_TextIndent = value; }
        }

        /// <summary>Whether the last line is justified too (the text goes on in a next fragment).</summary>
        public bool ForceJustifyOfLastLine
        {
            get { return _forceJustifyOfLastLine; }
            set { _forceJustifyOfLastLine = value; }
        }

        public List<TabPosition> TabPositions
        {
            get { return m_TabPositions; }
        }

        /// <summary>The room a line takes, as a multiple of its height (the style's line spacing, in percent, over
        /// 100; 1 if unset).</summary>
        protected double LineSpacing
        {
            get
            {
                double spacing = m_Style != null ? m_Style.LineSpacing / 100.0 : 0;
                return spacing > 0 ? spacing : 1;
            }
        }

        /// <summary>Whether a justified paragraph's last line is justified too (the style's).</summary>
        protected bool JustifyLastLine
        {
            get { return m_Style != null && m_Style.JustifyLastLine; }
        }

        /// <summary>Whether lines ending in a line break are justified (the style's).</summary>
        protected bool JustifyEndOfLines
        {
            get { return m_Style != null && m_Style.JustifyEndOfLines; }
        }

        /// <summary>Whether the line length follows the text (no wrapping at the box).</summary>
        protected bool AutoTextSize { get; set; }

        /// <summary>Whether the room across the lines follows them.</summary>
        protected bool AutoLinesSize { get; set; }

        protected bool AllCharsFitted { get; set; }

        protected bool ClippingNeeded { get; set; }

        public IList<LineBase> Lines
        {
            get { return m_Lines; }
        }

        public Graphics DocumentCreationGraphics
        {
            get { return m_DocumentCreationGraphics; }
        }

        #endregion

        #region results

        /// <summary>The width the measured text takes (the given width where it is not measured), in the
        /// document's unit.</summary>
        public double FittedWidth
        {
            get { return m_FittedWidth; }
        }

        public double FittedHeight
        {
            get { return m_FittedHeight; }
        }

        /// <summary>How many characters of the text fit the box.</summary>
        public int FittedCharCount
        {
            get { return m_FittedCharCount; }
        }

        public int FittedLineCount
        {
            get { return m_FittedLineCount; }
        }

        /// <summary>The height of the highest line, in the document's unit.</summary>
        public abstract double GetMaxLineHeight();

        #endregion

        #region building the text

        /// <summary>Adds text in a style to the end of the text (the style's own font).</summary>
        public void AddText(C1PrintDocument doc, string text, Style style, bool drawing)
        {
            AddText(doc, text, style, null, int.MinValue, null, null, drawing);
        }

        /// <summary>Adds text in a style, in the font named <paramref name="fontName"/> where one is given.</summary>
        public void AddText(C1PrintDocument doc, string text, Style style, string fontName, bool drawing)
        {
            AddText(doc, text, style, fontName, int.MinValue, null, null, drawing);
        }

        public void AddText(C1PrintDocument doc, string text, Style style, string fontName, int fontGdiCharSet, C1Hyperlink hyperlink, bool drawing)
        {
            AddText(doc, text, style, fontName, fontGdiCharSet, hyperlink, null, drawing);
        }

        /// <summary>Adds text in a style, font (name and character set: int.MinValue for the style's), with a
        /// hyperlink and as the target of a link. A new item starts where the style, font or links change;
        /// text that goes on in the same ones joins the last item.</summary>
        public void AddText(C1PrintDocument doc, string text, Style style, string fontName, int fontGdiCharSet,
            C1Hyperlink hyperlink, C1LinkTarget linkTarget, bool drawing)
        {
            if (string.IsNullOrEmpty(text))
                return;
            if (style == null)
                style = m_Style;
            int from = _textBuilder.Length;
            _textBuilder.Append(text);
            m_Text = _textBuilder.ToString();
            ItemBase item = CreateTextItem(style, from, text.Length, fontName, fontGdiCharSet, hyperlink);
            item.LinkTarget = linkTarget;
            m_Items.Add(item);
        }

        /// <summary>Adds an inline object (a picture) as one character of the text.</summary>
        public void AddInlineObject(C1PrintDocument doc, Style style, IC1TextInlineObject obj, C1Hyperlink hyperlink, C1LinkTarget linkTarget)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            if (style == null)
                style = m_Style;
            int from = _textBuilder.Length;
            // the object stands in the text as one character that never breaks a line
            _textBuilder.Append('\u00A0');
            m_Text = _textBuilder.ToString();
            ItemBase item = CreateObjectItem(style, obj, from, hyperlink);
            item.LinkTarget = linkTarget;
            m_Items.Add(item);
        }

        /// <summary>The characters from <paramref name="from"/> on.</summary>
        public string Substring(int from, int length)
        {
            return m_Text.Substring(from, length);
        }

        protected abstract TextItemBase CreateTextItem(Style style, int from, int length, string fontName, int fontGdiCharSet, C1Hyperlink hyperlink);

        protected abstract ObjectItemBase CreateObjectItem(Style style, IC1TextInlineObject obj, int from, C1Hyperlink hyperlink);

        protected abstract LineBase CreateLine(int from, int lengthNoCrLf, int length, int lengthNoSpaces, bool crLF);

        #endregion

        #region measuring

        /// <summary>Lays the text out in a box of <paramref name="maxWidth"/> by <paramref name="maxHeight"/> (in
        /// the document's unit) measured with the document's graphics; an auto side follows the text.</summary>
        public void Measure(C1PrintDocument doc, double maxWidth, double maxHeight, bool autoWidth, bool autoHeight)
        {
            if (doc == null)
                throw new ArgumentNullException(nameof(doc));
            Measure(doc.CreationGraphics, doc.CreationDpi, UnitTypeEnum.Document, doc.ResolvedUnit, maxWidth, maxHeight, autoWidth, autoHeight);
        }

        /// <summary>Lays the text out measured with <paramref name="graphics"/> at <paramref name="dpi"/>; the box
        /// and the results are in <paramref name="resolvedUnit"/> (<paramref name="defaultUnit"/> stands for a
        /// length given with no unit).</summary>
        public void Measure(Graphics graphics, float dpi, UnitTypeEnum defaultUnit, UnitTypeEnum resolvedUnit,
            double maxWidth, double maxHeight, bool autoWidth, bool autoHeight)
        {
            if (graphics == null)
                throw new ArgumentNullException(nameof(graphics));
            if (m_Style == null)
                throw new InvalidOperationException("The text has no style.");
            m_DocumentCreationGraphics = graphics;
            m_DocumentCreationDpi = dpi;
            m_DocumentResolvedUnit = resolvedUnit == UnitTypeEnum.Default ? defaultUnit : resolvedUnit;

            m_NormalAngle = GetRealTextAngle(m_Style.TextAngle, _verticalText);
            double radians = m_NormalAngle * Math.PI / 180.0;
            m_Cos = Math.Cos(radians);
            m_Sin = Math.Sin(radians);
            if (s_AngleFC.EQ(m_NormalAngle % 90.0, 0))
            {
                // keep right angles exact (no stray 1e-16 in the directions)
                m_Cos = Math.Round(m_Cos);
                m_Sin = Math.Round(m_Sin);
            }

            m_Lines.Clear();
            if (m_Text.Length == 0)
            {
                ClearCalcValuesWhenNoText();
                m_FittedWidth = autoWidth ? 0 : maxWidth;
                m_FittedHeight = autoHeight ? 0 : maxHeight;
                return;
            }
            InternalMeasure(maxWidth, maxHeight, autoWidth, autoHeight);
        }

        /// <summary>Measures the text into lines (the derived class's layout).</summary>
        protected abstract void InternalMeasure(double maxWidth, double maxHeight, bool autoWidth, bool autoHeight);

        /// <summary>The results of a text with no characters: no lines, nothing fitted, nothing clipped.</summary>
        protected virtual void ClearCalcValuesWhenNoText()
        {
            m_Lines.Clear();
            m_FittedCharCount = 0;
            m_FittedLineCount = 0;
            AllCharsFitted = true;
            ClippingNeeded = false;
        }

        /// <summary>Splits the text into lines at its line breaks only (no wrapping).</summary>
        protected void BuildLinesWithoutWrap()
        {
            int start = 0;
            while (start < m_Text.Length)
            {
                int index = start;
                while (index < m_Text.Length && m_Text[index] != '\r' && m_Text[index] != '\n')
                    index++;
                int endNoCrLf = index;
                bool crLf = index < m_Text.Length;
                FindEndOfLineBreak(m_Text, ref index);
                int noSpaces = endNoCrLf;
                while (noSpaces > start && m_Text[noSpaces - 1] == ' ')
                    noSpaces--;
                m_Lines.Add(CreateLine(start, endNoCrLf - start, index - start, noSpaces - start, crLf));
                start = index;
            }
        }

        /// <summary>Cuts each line into ranges, one for each item its characters (its line break left out)
        /// cross.</summary>
        protected void BuildLinesRanges()
        {
            foreach (LineBase line in m_Lines)
            {
                line.ClearRanges();
                int lineEnd = line.From + line.LengthNoCrLf;
                foreach (ItemBase item in m_Items)
                {
                    int from = Math.Max(item.From, line.From);
                    int to = Math.Min(item.From + item.Length, lineEnd);
                    if (to > from || (item.Length == 0 && item.From >= line.From && item.From < lineEnd))
                        line.AddRange(item, from - line.From, Math.Max(0, to - from));
                }
            }
        }

        /// <summary>The characters of a line that are measured and drawn: its line break and trailing blanks
        /// left out.</summary>
        protected int GetLineTextLength(LineBase line)
        {
            return line.LengthNoSpaces;
        }

        /// <summary>The item holding character <paramref name="charIndex"/> of the text and the character's index
        /// in it (the last item's end for an index past the text).</summary>
        protected void GetItemByCharIndex(int charIndex, out int itemIndex, out int charIndexInItem)
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                ItemBase item = m_Items[i];
                if (charIndex >= item.From && charIndex < item.From + item.Length)
                {
                    itemIndex = i;
                    charIndexInItem = charIndex - item.From;
                    return;
                }
            }
            if (m_Items.Count == 0)
                throw new InvalidOperationException("The text has no items.");
            itemIndex = m_Items.Count - 1;
            charIndexInItem = Math.Max(0, charIndex - m_Items[itemIndex].From);
        }

        /// <summary>Resolves where text sits along its lines and where the lines sit across them from the
        /// horizontal and vertical alignments and the directions the angle gives: at 0 degrees left and top are
        /// the start, at 180 right and bottom; where lines stand side by side (90, 270) the vertical alignment is
        /// along them (bottom first at 90, top first at 270) and the horizontal one across them.</summary>
        protected void CalculateAlignments()
        {
            if (m_HorzDirection == 0)
            {
                bool reversed = m_VertDirection < 0;
                m_TextAlign = FromHorz(_horzAlign, reversed);
                m_LinesAlign = FromVert(_vertAlign, reversed);
            }
            else
            {
                m_TextAlign = FromVert(_vertAlign, m_HorzDirection > 0);
                m_LinesAlign = FromHorz(_horzAlign, m_HorzDirection < 0);
            }
        }

        private static AlignmentEnum FromHorz(AlignHorzEnum align, bool reversed)
        {
            switch (align)
            {
                case AlignHorzEnum.Center:
                    return AlignmentEnum.Center;
                case AlignHorzEnum.Right:
                    return reversed ? AlignmentEnum.Min : AlignmentEnum.Max;
                case AlignHorzEnum.Justify:
                case AlignHorzEnum.Spread:
                    return AlignmentEnum.Justify;
                case AlignHorzEnum.JustifyChars:
                    return AlignmentEnum.JustifyChars;
                default:
                    return reversed ? AlignmentEnum.Max : AlignmentEnum.Min;
            }
        }

        private static AlignmentEnum FromVert(AlignVertEnum align, bool reversed)
        {
            switch (align)
            {
                case AlignVertEnum.Center:
                    return AlignmentEnum.Center;
                case AlignVertEnum.Bottom:
                    return reversed ? AlignmentEnum.Min : AlignmentEnum.Max;
                case AlignVertEnum.Justify:
                case AlignVertEnum.Spread:
                    return AlignmentEnum.Justify;
                case AlignVertEnum.JustifyChars:
                    return AlignmentEnum.JustifyChars;
                default:
                    return reversed ? AlignmentEnum.Max : AlignmentEnum.Min;
            }
        }

        /// <summary>Bounds the characters found to fit: all of the text where every line fits, never more than
        /// the text, never less than none.</summary>
        protected void CalculateFittedCharCount()
        {
            if (AllCharsFitted)
                m_FittedCharCount = m_Text.Length;
            else if (m_FittedCharCount < 0)
                m_FittedCharCount = 0;
            else if (m_FittedCharCount > m_Text.Length)
                m_FittedCharCount = m_Text.Length;
        }

        /// <summary>The colours and underline a hyperlinked item is drawn with in its hyperlink's state (the
        /// item's style's attributes for the state), or null.</summary>
        protected C1HyperlinkAttrs GetHyperlinkAttrs(ItemBase item)
        {
            if (item == null || item.Hyperlink == null || item.Style == null)
                return null;
            C1HyperlinkStateEnum state = item.Hyperlink.State;
            if ((state & C1HyperlinkStateEnum.Active) != 0)
                return item.Style.ActiveHyperlinkAttrs;
            if ((state & C1HyperlinkStateEnum.Hover) != 0)
                return item.Style.HoverHyperlinkAttrs;
            if ((state & C1HyperlinkStateEnum.Visited) != 0)
                return item.Style.VisitedHyperlinkAttrs;
            return item.Style.HyperlinkAttrs;
        }

        #endregion

        #region drawing

        /// <summary>Draws the measured text with its box's top left corner at (x, y) pixels, within
        /// <paramref name="clip"/>.</summary>
        public void Draw(Graphics graphics, int x, int y, Rectangle clip, bool drawAsImage)
        {
            if (graphics == null)
                throw new ArgumentNullException(nameof(graphics));
            InternalDraw(graphics, x, y, clip);
        }

        /// <summary>The same; <paramref name="measured"/> tells the text is measured already (it is measured
        /// before it is drawn).</summary>
        public void Draw(Graphics graphics, int x, int y, bool measured, Rectangle clip, bool drawAsImage)
        {
            Draw(graphics, x, y, clip, drawAsImage);
        }

        /// <summary>Draws the measured text on a GDI device context.</summary>
        public void Draw(GraphicsUtils.GdiDc dc, int x, int y, bool measured, Rectangle clip, bool drawAsImage)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            InternalDraw(dc, x, y, clip);
        }

        public void Draw(GraphicsUtils.GdiDc dc, int x, int y, Rectangle clip, bool drawAsImage)
        {
            Draw(dc, x, y, true, clip, drawAsImage);
        }

        protected abstract void InternalDraw(Graphics graphics, int X, int Y, Rectangle clip);

        protected abstract void InternalDraw(GraphicsUtils.GdiDc dc, int X, int Y, Rectangle clip);

        /// <summary>The text of a line's range and its characters' widths (null where they need no more than
        /// the text).</summary>
        public abstract void GetLineFragmentInfo(int lineIndex, int fragmentIndex, out string fragmentText, out double[] charWidth);

        /// <summary>Where a line's range starts (rotated with the text) and its size, in the document's unit.</summary>
        public abstract void GetLineFragmentPos(int lineIndex, int fragmentIndex, out PointD topLeft, out double width, out double height);

        /// <summary>Draws one range of a line with its top left corner at (X, Y) pixels.</summary>
        public abstract void DrawLineFragment(Graphics graphics, double X, double Y, int lineIndex, int fragmentIndex);

        /// <summary>The ascent a range of a line is drawn with, in the document's unit.</summary>
        public abstract double GetLineRangeAscent(LineRangeBase lineRange);

        /// <summary>The four corners of a line (rotated with the text).</summary>
        public abstract void GetLineCorners(int lineIndex, out PointD topLeft, out PointD topRight, out PointD bottomRight, out PointD bottomLeft);

        #endregion

        #region characters

        /// <summary>The corners (top left, top right, bottom right, bottom left) of a character of the measured
        /// text, rotated with it, in the document's unit; null for a character in no line (a line break or past
        /// the text).</summary>
        public PointD[] GetCharPoints(int charIndex)
        {
            int lineIndex, rangeIndex, charIndexInLine, charIndexInRange;
            if (!FindChar(charIndex, out lineIndex, out rangeIndex, out charIndexInLine, out charIndexInRange))
                return null;
            return InternalGetCharPoints(charIndex, lineIndex, rangeIndex, charIndexInLine, charIndexInRange);
        }

        /// <summary>The rectangle around a character and the line it is on (-1 and an empty rectangle for a
        /// character in no line).</summary>
        public RectangleD GetCharRect(int charIndex, out int charRow)
        {
            int rangeIndex, charIndexInLine, charIndexInRange;
            if (!FindChar(charIndex, out charRow, out rangeIndex, out charIndexInLine, out charIndexInRange))
            {
                charRow = -1;
                return RectangleD.Empty;
            }
            PointD[] pts = InternalGetCharPoints(charIndex, charRow, rangeIndex, charIndexInLine, charIndexInRange);
            return BoundsOf(pts);
        }

        /// <summary>One rectangle for each line a run of characters crosses, around its characters on the line.</summary>
        public RectangleD[] GetCharRangeRects(int startCharIndex, int length)
        {
            List<RectangleD> rects = new List<RectangleD>();
            int currentRow = -1;
            RectangleD current = RectangleD.Empty;
            for (int i = startCharIndex; i < startCharIndex + length; i++)
            {
                int row;
                RectangleD rc = GetCharRect(i, out row);
                if (row < 0)
                    continue;
                if (row != currentRow)
                {
                    if (currentRow >= 0)
                        rects.Add(current);
                    currentRow = row;
                    current = rc;
                }
                else
                {
                    current = Union(current, rc);
                }
            }
            if (currentRow >= 0)
                rects.Add(current);
            return rects.Count > 0 ? rects.ToArray() : null;
        }

        /// <summary>The region the characters of a run cover (each character's rotated box), or null where none
        /// is in a line.</summary>
        public Region GetCharsRegion(int startCharIndex, int length)
        {
            Region region = null;
            for (int i = startCharIndex; i < startCharIndex + length; i++)
            {
                PointD[] pts = GetCharPoints(i);
                if (pts == null || pts.Length != 4)
                    continue;
                PointF[] points = new PointF[4];
                for (int p = 0; p < 4; p++)
                    points[p] = new PointF((float)pts[p].X, (float)pts[p].Y);
                using (GraphicsPath path = new GraphicsPath(points, s_rangePointsTypes))
                {
                    if (region == null)
                        region = new Region(path);
                    else
                        region.Union(path);
                }
            }
            return region;
        }

        /// <summary>The corners of a character found in the lines (the derived class's geometry).</summary>
        protected abstract PointD[] InternalGetCharPoints(int charIndex, int lineIndexOfChar, int rangeIndex, int charIndexInLine, int charIndexInRange);

        /// <summary>Finds the line, range and places in them of a character of the measured text.</summary>
        private bool FindChar(int charIndex, out int lineIndex, out int rangeIndex, out int charIndexInLine, out int charIndexInRange)
        {
            for (lineIndex = 0; lineIndex < m_Lines.Count; lineIndex++)
            {
                LineBase line = m_Lines[lineIndex];
                charIndexInLine = charIndex - line.From;
                if (charIndexInLine < 0 || charIndexInLine >= line.LengthNoCrLf)
                    continue;
                for (rangeIndex = 0; rangeIndex < line.Count; rangeIndex++)
                {
                    LineRangeBase range = line[rangeIndex];
                    charIndexInRange = charIndexInLine - range.From;
                    if (charIndexInRange >= 0 && charIndexInRange < range.Length)
                        return true;
                }
                break;
            }
            lineIndex = -1;
            rangeIndex = -1;
            charIndexInLine = -1;
            charIndexInRange = -1;
            return false;
        }

        private static RectangleD BoundsOf(PointD[] pts)
        {
            if (pts == null || pts.Length == 0)
                return RectangleD.Empty;
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (PointD p in pts)
            {
                minX = Math.Min(minX, p.X);
                minY = Math.Min(minY, p.Y);
                maxX = Math.Max(maxX, p.X);
                maxY = Math.Max(maxY, p.Y);
            }
            return new RectangleD(minX, minY, maxX - minX, maxY - minY);
        }

        private static RectangleD Union(RectangleD a, RectangleD b)
        {
            double left = Math.Min(a.Left, b.Left);
            double top = Math.Min(a.Top, b.Top);
            double right = Math.Max(a.Right, b.Right);
            double bottom = Math.Max(a.Bottom, b.Bottom);
            return new RectangleD(left, top, right - left, bottom - top);
        }

        #endregion

        /// <summary>Releases the items' fonts.</summary>
        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            foreach (ItemBase item in m_Items)
                item.Dispose();
            m_Items.Clear();
            m_Lines.Clear();
        }
    }

    /// <summary>The text layout in one kind of length (double: GDI+ document units; int: device pixels): the
    /// items', lines' and ranges' sizes and the layout's totals.</summary>
    internal abstract class C1TextBase<T> : C1TextBase
    {
        /// <summary>The length of a line's text room (along the lines), the margin a turned text keeps at both
        /// ends across the lines, the room all lines take, the widest and highest line, the farthest right a
        /// line (with its indent) reaches, and the room across the lines they are aligned in.</summary>
        protected T m_TextAlignSize;
        protected T m_RotateOffset;
        protected T m_SummaryHeight;
        protected T m_MaxLineHeight;
        protected T m_MaxLineWidth;
        protected T m_MaxRightBound;
        protected T m_LinesAlignSize;

        /// <summary>An item of text with its font's heights and ascents (the sub/superscript font's too) and the
        /// gap between its lines, which Prepare sets.</summary>
        public abstract class TextItem : TextItemBase
        {
            protected TextItem(Style style, int from, int length, C1Hyperlink hyperlink)
                : base(style, from, length, hyperlink)
            {
            }

            public T FontHeight { get; protected set; }

            public T FontAscent { get; protected set; }

            public T ScriptFontHeight { get; protected set; }

            public T ScriptFontAscent { get; protected set; }

            public T LineGap { get; protected set; }

            /// <summary>The item's height in a line: its font's.</summary>
            public T Height
            {
                get { return FontHeight; }
            }
        }

        /// <summary>An inline object with its size, which Prepare sets.</summary>
        public abstract class ObjectItem : ObjectItemBase
        {
            protected ObjectItem(Style style, IC1TextInlineObject obj, int from, C1Hyperlink hyperlink)
                : base(style, obj, from, hyperlink)
            {
            }

            public T Width { get; set; }

            public T Height { get; set; }
        }

        /// <summary>A line with its size and ascent, the room it takes across the lines when turned, and its
        /// centre.</summary>
        public abstract class Line : LineBase
        {
            protected Line(int from, int lengthNoCrLf, int length, int lengthNoSpaces, bool crLf)
                : base(from, lengthNoCrLf, length, lengthNoSpaces, crLf)
            {
            }

            public T Width { get; set; }

            public T Height { get; set; }

            public T Ascent { get; set; }

            public T RotatedHeight { get; set; }

            public T CenterX { get; set; }

            public T CenterY { get; set; }
        }

        /// <summary>A range of a line with its height and ascent and its top within the line.</summary>
        public abstract class LineRange : LineRangeBase
        {
            protected LineRange(ItemBase item, int from, int length)
                : base(item, from, length)
            {
            }

            /// <summary>The range's top from the line's top.</summary>
            public T TopInLine { get; set; }

            public abstract T Height { get; }

            public abstract T Ascent { get; }

            /// <summary>The height it is drawn with (a sub/superscript's font's).</summary>
            public virtual T ScriptHeight
            {
                get { return Height; }
            }

            public virtual T ScriptAscent
            {
                get { return Ascent; }
            }

            /// <summary>Measures what the range's height rests on, in <paramref name="line"/>.</summary>
            public abstract void MeasureHeight(Line line, C1TextBase<T> c1Text);

            /// <summary>Places the range's top in the line and widens the span of the line's ranges.</summary>
            public abstract void MeasureTop(Line line, ref T minRangeTop, ref T maxRangeBottom);
        }

        /// <summary>A range of text: its font's height and ascent.</summary>
        public abstract class LineTextRange : LineRange
        {
            protected LineTextRange(ItemBase item, int from, int length)
                : base(item, from, length)
            {
            }

            public override T Height
            {
                get { return ((TextItem)Item).FontHeight; }
            }

            public override T Ascent
            {
                get { return ((TextItem)Item).FontAscent; }
            }

            public override T ScriptHeight
            {
                get { return ((TextItem)Item).ScriptFontHeight; }
            }

            public override T ScriptAscent
            {
                get { return ((TextItem)Item).ScriptFontAscent; }
            }
        }

        /// <summary>The range of an inline object: one character, as high as the object, standing on the
        /// baseline.</summary>
        public abstract class LineObjectRange : LineRange
        {
            protected LineObjectRange(ItemBase item, int from)
                : base(item, from, 1)
            {
            }

            public new ObjectItem Item
            {
                get { return (ObjectItem)base.Item; }
            }

            public override T Height
            {
                get { return Item.Height; }
            }

            public override T Ascent
            {
                get { return Item.Height; }
            }
        }
    }
}
