// C1.FenleVel.Util.C1Text, in no part: the GDI text of the text layout (the one the text and field fragments of
// 015, 017, 155 and the TalleRen fields of 017, 018, 155 make where the document does not ask for GDI+ text), over
// 519's GDI tab layout TabbedTextRenderer (its lines wrapped at tab stops and word breaks, measured and drawn in
// device pixels through GDI): the text's items, style, alignments, direction, tab stops and indent are handed to a
// TabbedTextRenderer, laid out there, and its lines, runs, fitted characters and lines and size are this text's.
// Written from its callers.
using System;
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel.Util
{
    internal class C1Text : C1TextBase<int>
    {
        private TabbedTextRenderer _renderer;

        /// <summary>The layout the last measure made (null before one), which the XPS writer draws.</summary>
        internal TextLayoutBase Layout
        {
            get { return _renderer; }
        }

        #region nested types

        /// <summary>A run of text in one style and font (a name and a GDI character set where given).</summary>
        public class TextItem : C1TextBase<int>.TextItem
        {
            public TextItem(Style style, int from, int length, string fontName, int fontGdiCharSet, C1Hyperlink hyperlink)
                : base(style, from, length, hyperlink)
            {
                FontName = fontName;
                FontGdiCharSet = fontGdiCharSet;
            }

            /// <summary>The font's name where it is not the style's, else null.</summary>
            public string FontName { get; private set; }

            /// <summary>The font's GDI character set, int.MinValue for the style's.</summary>
            public int FontGdiCharSet { get; private set; }

            /// <summary>Sets the full-size font's height and ascent, the drawn (sub/superscript) font's, and the
            /// line gap a superscript rises by, in pixels.</summary>
            internal void SetMetrics(int fontHeight, int fontAscent, int scriptHeight, int scriptAscent, int lineGap)
            {
                FontHeight = fontHeight;
                FontAscent = fontAscent;
                ScriptFontHeight = scriptHeight;
                ScriptFontAscent = scriptAscent;
                LineGap = lineGap;
            }
        }

        public class ObjectItem : C1TextBase<int>.ObjectItem
        {
            public ObjectItem(Style style, IC1TextInlineObject obj, int from, C1Hyperlink hyperlink)
                : base(style, obj, from, hyperlink)
            {
            }
        }

        public class Line : C1TextBase<int>.Line
        {
            public Line(int from, int lengthNoCrLf, int length, int lengthNoSpaces, bool crLf)
                : base(from, lengthNoCrLf, length, lengthNoSpaces, crLf)
            {
            }

            protected override LineRangeBase CreateRange(ItemBase item, int from, int length)
            {
                if (item is ObjectItem)
                    return new LineObjectRange(item, from);
                return new LineTextRange(item, from, length);
            }
        }

        /// <summary>A range of text: the GDI layout's run of the same characters.</summary>
        public class LineTextRange : C1TextBase<int>.LineTextRange
        {
            public LineTextRange(ItemBase item, int from, int length)
                : base(item, from, length)
            {
            }

            internal LayoutBase<int>.d Run { get; set; }

            /// <summary>The GDI layout measured the line; the range's height is its text item's.</summary>
            public override void MeasureHeight(C1TextBase<int>.Line line, C1TextBase<int> c1Text)
            {
            }

            public override void MeasureTop(C1TextBase<int>.Line line, ref int minRangeTop, ref int maxRangeBottom)
            {
                minRangeTop = Math.Min(minRangeTop, TopInLine);
                maxRangeBottom = Math.Max(maxRangeBottom, TopInLine + Height);
            }
        }

        public class LineObjectRange : C1TextBase<int>.LineObjectRange
        {
            public LineObjectRange(ItemBase item, int from)
                : base(item, from)
            {
            }

            internal LayoutBase<int>.d Run { get; set; }

            public override void MeasureHeight(C1TextBase<int>.Line line, C1TextBase<int> c1Text)
            {
            }

            public override void MeasureTop(C1TextBase<int>.Line line, ref int minRangeTop, ref int maxRangeBottom)
            {
                minRangeTop = Math.Min(minRangeTop, TopInLine);
                maxRangeBottom = Math.Max(maxRangeBottom, TopInLine + Height);
            }
        }

        #endregion

        #region items and lines

        protected override TextItemBase CreateTextItem(Style style, int from, int length, string fontName, int fontGdiCharSet, C1Hyperlink hyperlink)
        {
            return new TextItem(style, from, length, fontName, fontGdiCharSet, hyperlink);
        }

        protected override ObjectItemBase CreateObjectItem(Style style, IC1TextInlineObject obj, int from, C1Hyperlink hyperlink)
        {
            return new ObjectItem(style, obj, from, hyperlink);
        }

        protected override LineBase CreateLine(int from, int lengthNoCrLf, int length, int lengthNoSpaces, bool crLF)
        {
            return new Line(from, lengthNoCrLf, length, lengthNoSpaces, crLF);
        }

        #endregion

        #region measuring

        /// <summary>The GDI layout of this text's items and settings.</summary>
        private TabbedTextRenderer CreateRenderer()
        {
            TabbedTextRenderer renderer = new TabbedTextRenderer();
            renderer.Style = m_Style;
            renderer.ScriptContext = Context as IScriptContext;
            renderer.HorzAlignment = HorzAlign;
            renderer.VertAlignment = VertAlign;
            // vertical text: turned a further 270 degrees, in a vertical font
            renderer.Flipped = VerticalText;
            switch (LinesDirection)
            {
                case LinesDirectionEnum.Vertical:
                    // lines one under another: the text runs across them
                    renderer.Direction = TextLayoutBase.Direction2.Horizontal;
                    break;
                case LinesDirectionEnum.Horizontal:
                    renderer.Direction = TextLayoutBase.Direction2.Vertical;
                    break;
                default:
                    renderer.Direction = TextLayoutBase.Direction2.Auto2;
                    break;
            }
            foreach (TabPosition tab in m_TabPositions)
                renderer.Tabs.Add(new TextLayoutBase.TabStop(tab.Position, tab.Alignment, tab.FillChar));
            // the first line takes the paragraph's indent (the layout reads its line spacing as that indent)
            renderer.KeepMarks = IsNewParagraph;
            renderer.LineSpacing = m_TextIndent;
            // the last line is justified too where the text goes on in a next fragment
            renderer.Wrapped = ForceJustifyOfLastLine;
            foreach (ItemBase item in m_Items)
            {
                if (item is ObjectItem)
                {
                    renderer.AddFieldWithLink(null, item.Style, ((ObjectItem)item).Object, item.Hyperlink, item.LinkTarget);
                }
                else
                {
                    TextItem text = (TextItem)item;
                    renderer.AppendText(null, m_Text.Substring(item.From, item.Length), item.Style, text.FontName, text.FontGdiCharSet,
                        item.Hyperlink, item.LinkTarget, false);
                }
            }
            return renderer;
        }

        protected override void InternalMeasure(double maxWidth, double maxHeight, bool autoWidth, bool autoHeight)
        {
            if (_renderer != null)
                _renderer.Dispose();
            _renderer = CreateRenderer();
            _renderer.PrepareGraphics(m_DocumentCreationGraphics, m_DocumentCreationDpi, m_DocumentResolvedUnit, m_DocumentResolvedUnit,
                maxWidth, maxHeight, autoWidth, autoHeight);

            // the layout's lines, runs and items' metrics are this text's
            m_Lines.Clear();
            m_MaxLineHeight = 0;
            m_MaxLineWidth = 0;
            m_SummaryHeight = 0;
            for (int i = 0; i < _renderer.LineCollection.Count; i++)
            {
                TabbedTextRenderer.TextLine source = (TabbedTextRenderer.TextLine)_renderer.LineCollection[i];
                Line line = (Line)CreateLine(source.Start, source.TextLength, source.Length, source.VisibleLength, source.HasLineBreak);
                line.Width = source.h;
                line.Height = source.g;
                line.Ascent = source.i;
                line.RotatedHeight = source.j;
                line.CenterX = source.l;
                line.CenterY = source.k;
                foreach (TextLayoutBase.LayoutRun run in source)
                {
                    int itemIndex = _renderer.ItemList.IndexOf(run.Item);
                    line.AddRange(m_Items[itemIndex], run.Offset, run.RunLength);
                    LayoutBase<int>.d sized = (LayoutBase<int>.d)run;
                    C1TextBase<int>.LineRange range = (C1TextBase<int>.LineRange)line[line.Count - 1];
                    range.TopInLine = sized.c;
                    if (range is LineTextRange)
                        ((LineTextRange)range).Run = sized;
                    else
                        ((LineObjectRange)range).Run = sized;
                    LayoutBase<int>.a font = run.Item as LayoutBase<int>.a;
                    if (font != null)
                        ((TextItem)m_Items[itemIndex]).SetMetrics(font.p_b, font.p_d, font.p_c, font.p_e, font.p_f);
                    LayoutBase<int>.b size = run.Item as LayoutBase<int>.b;
                    if (size != null)
                    {
                        ((ObjectItem)m_Items[itemIndex]).Width = size.p_b;
                        ((ObjectItem)m_Items[itemIndex]).Height = size.p_a;
                    }
                }
                m_Lines.Add(line);
                m_MaxLineHeight = Math.Max(m_MaxLineHeight, source.g);
                m_MaxLineWidth = Math.Max(m_MaxLineWidth, source.h);
                m_SummaryHeight += source.j;
            }

            // a turned text that does not fit tells no fitted lines (-1): none is cut, all are kept
            int filledLines = _renderer.FilledLineCount;
            m_FittedLineCount = filledLines < 0 ? m_Lines.Count : filledLines;
            m_FittedCharCount = _renderer.FilledLength;
            AllCharsFitted = _renderer.AutoSize;
            ClippingNeeded = !_renderer.AutoSize;
            m_FittedWidth = _renderer.ContentWidth;
            m_FittedHeight = _renderer.ContentHeight;
            CalculateFittedCharCount();
        }

        public override double GetMaxLineHeight()
        {
            return _renderer == null ? 0 : _renderer.MeasureHeight();
        }

        #endregion

        #region drawing and geometry

        protected override void InternalDraw(Graphics graphics, int X, int Y, Rectangle clip)
        {
            // the GDI layout draws on a device context
            using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(graphics, false))
                InternalDraw(dc, X, Y, clip);
        }

        protected override void InternalDraw(GraphicsUtils.GdiDc dc, int X, int Y, Rectangle clip)
        {
            if (_renderer != null)
                _renderer.Draw(dc, X, Y, clip, false);
        }

        public override void GetLineFragmentInfo(int lineIndex, int fragmentIndex, out string fragmentText, out double[] charWidth)
        {
            _renderer.GetTextInfo(lineIndex, fragmentIndex, out fragmentText, out charWidth);
        }

        public override void GetLineFragmentPos(int lineIndex, int fragmentIndex, out PointD topLeft, out double width, out double height)
        {
            _renderer.GetPointInfo(lineIndex, fragmentIndex, out topLeft, out width, out height);
        }

        public override void DrawLineFragment(Graphics graphics, double X, double Y, int lineIndex, int fragmentIndex)
        {
            _renderer.RenderText(graphics, X, Y, lineIndex, fragmentIndex);
        }

        public override double GetLineRangeAscent(LineRangeBase lineRange)
        {
            LayoutBase<int>.d run = lineRange is LineTextRange ? ((LineTextRange)lineRange).Run
                : lineRange is LineObjectRange ? ((LineObjectRange)lineRange).Run : null;
            return run == null ? 0 : _renderer.MeasureRun(run);
        }

        public override void GetLineCorners(int lineIndex, out PointD topLeft, out PointD topRight, out PointD bottomRight, out PointD bottomLeft)
        {
            _renderer.GetLineCorners(lineIndex, out topLeft, out topRight, out bottomRight, out bottomLeft);
        }

        protected override PointD[] InternalGetCharPoints(int charIndex, int lineIndexOfChar, int rangeIndex, int charIndexInLine, int charIndexInRange)
        {
            return _renderer.GetCharCorners(charIndex);
        }

        #endregion
    }
}
