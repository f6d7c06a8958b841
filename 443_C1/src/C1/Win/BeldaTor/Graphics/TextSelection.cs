// Written from the callers (443's own C1FreeLayoutDocumentRange: the selection builder a text fragment fills, the text
// blocks it orders into lines, the caret coordinates of a text position; 268's PageGridPanel: a position's PageCoords;
// C1Page.HitTest: the text fragments' text positions) with 572's XAML text model as the spec (C1CaretCoords, Block,
// BlockMap, IC1TextSelectionBuilder, C1TextFragmentTextPosition): the text of a report's values and paragraphs
// (RenderTextFragment) laid out as its DrawContent draws it (the lines RenderParagraphFragment.WrapLines breaks in the
// fragment's GDI+ font), hit-tested to a caret position, its words found, and selected character by character.
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;

namespace C1.Win.BeldaTor.Util
{
    /// <summary>What a text fragment reports its selected text to (C1FreeLayoutDocumentRange's selection contexts).</summary>
    public interface IC1TextSelectionBuilder
    {
        IC1TextMeasurementContext TextMeasurementContext { get; }
        /// <summary>The fragment's content area in pixels of the context.</summary>
        Size FragmentSizePx { get; }
        bool ContainsChar(Rect rectPx);
        bool Contains(ref C1TextBlockCoords tbcPx);
        bool IntersectsWith(ref C1TextBlockCoords tbcPx);
        /// <summary>Adds a selected run of text with its bounds in pixels, relative to the fragment's content area.</summary>
        void AddTextBlock(string text, Rect boundsInFragmentContentAreaPx);
        /// <summary>Records what the fragment highlights for the range (a C1TextRange of its text).</summary>
        void AddHighlight(object highlightInfo);
    }

    /// <summary>Rectangles between pixels and document units through a measurement context.</summary>
    public static class C1TextMeasurementContextRectExt
    {
        public static Rect FromPixels(this IC1TextMeasurementContext context, Rect rectPx, UnitTypeEnum units)
        {
            return new Rect(context.FromPixelsX(rectPx.X, units), context.FromPixelsY(rectPx.Y, units),
                context.FromPixelsX(rectPx.Width, units), context.FromPixelsY(rectPx.Height, units));
        }
    }
}

namespace C1.Win.BeldaTor
{
    /// <summary>A text fragment whose characters a selection (C1FreeLayoutDocumentRange) takes.</summary>
    public interface IC1SelectableTextFragment : IC1TextFragment
    {
        /// <summary>Reports all of the fragment's text to the selection builder.</summary>
        void SelectAllText(IC1TextSelectionBuilder selectionBuilder);
        /// <summary>Reports the characters the selection builder contains.</summary>
        void SelectText(IC1TextSelectionBuilder selectionBuilder);
    }

    /// <summary>The selection calls on any text fragment: a fragment that is not selectable adds no text.</summary>
    internal static class C1TextFragmentSelection
    {
        public static void SelectAllText(this IC1TextFragment fragment, IC1TextSelectionBuilder selectionBuilder)
        {
            var f = fragment as IC1SelectableTextFragment;
            if (f != null) f.SelectAllText(selectionBuilder);
        }

        public static void SelectText(this IC1TextFragment fragment, IC1TextSelectionBuilder selectionBuilder)
        {
            var f = fragment as IC1SelectableTextFragment;
            if (f != null) f.SelectText(selectionBuilder);
        }
    }

    /// <summary>A caret: its top (Min) and bottom (Max) point on the page, in document units.</summary>
    public struct C1CaretCoords
    {
        public static readonly C1CaretCoords Zero = new C1CaretCoords();

        public Point Min;
        public Point Max;

        public C1CaretCoords(Point min, Point max)
        {
            Min = min;
            Max = max;
        }

        public void Offset(double dx, double dy)
        {
            Min.X += dx; Min.Y += dy;
            Max.X += dx; Max.Y += dy;
        }

        /// <summary>The rectangle the two points span.</summary>
        public Rect GetBounds()
        {
            double x = Math.Min(Min.X, Max.X), y = Math.Min(Min.Y, Max.Y);
            return new Rect(x, y, Math.Max(Min.X, Max.X) - x, Math.Max(Min.Y, Max.Y) - y);
        }

        /// <summary>The rectangle both carets span (a found text from its start to its end on one line).</summary>
        public static Rect GetBounds(C1CaretCoords c1, C1CaretCoords c2)
        {
            Rect b1 = c1.GetBounds(), b2 = c2.GetBounds();
            double x = Math.Min(b1.Left, b2.Left), y = Math.Min(b1.Top, b2.Top);
            return new Rect(x, y, Math.Max(b1.Right, b2.Right) - x, Math.Max(b1.Bottom, b2.Bottom) - y);
        }
    }

    /// <summary>A run of selected text placed on the page; BlockMap orders them into lines.</summary>
    internal class Block
    {
        public bool EndOfLine;
        public Rect Bounds;
    }

    /// <summary>Text blocks ordered into lines (blocks whose heights overlap), each line left to right.</summary>
    internal class BlockMap<TItem> : List<TItem> where TItem : Block
    {
        public void Build()
        {
            Sort(CompareTopLeft);
            int i = 0;
            while (i < Count)
            {
                var first = this[i];
                double d = first.Bounds.Height / 100;
                int count = 1;
                for (int j = i + 1; j < Count; j++)
                {
                    var b = this[j];
                    double d2 = b.Bounds.Height / 100;
                    if (FC.AreIntersecting(first.Bounds.Top + d, first.Bounds.Bottom - d, b.Bounds.Top + d2, b.Bounds.Bottom - d2))
                    {
                        RemoveAt(j);
                        Insert(i + count, b);
                        count++;
                    }
                }
                Sort(i, count, Comparer<TItem>.Create((x, y) => FC.EQ(x.Bounds.Left, y.Bounds.Left) ? 0 : Math.Sign(x.Bounds.Left - y.Bounds.Left)));
                i += count;
                this[i - 1].EndOfLine = true;
            }
        }

        static int CompareTopLeft(TItem x, TItem y)
        {
            if (!FC.EQ(x.Bounds.Top, y.Bounds.Top))
                return Math.Sign(x.Bounds.Top - y.Bounds.Top) * 2;
            return FC.EQ(x.Bounds.Left, y.Bounds.Left) ? 0 : Math.Sign(x.Bounds.Left - y.Bounds.Left);
        }
    }

    /// <summary>A caret in a text fragment: before the character at Index (Index = the text's length: after the last).</summary>
    public sealed class C1TextFragmentTextPosition : BeldaTorTextPosition
    {
        readonly RenderTextFragment _fragment;
        readonly int _index;
        readonly C1CaretCoords _pageCoords;

        public C1TextFragmentTextPosition(RenderTextFragment fragment, int index, C1CaretCoords pageCoords)
        {
            _fragment = fragment;
            _index = index;
            _pageCoords = pageCoords;
        }

        public RenderTextFragment Fragment { get { return _fragment; } }
        public int Index { get { return _index; } }
        public override RenderFragment RenderFragment { get { return _fragment; } }
        public override C1CaretCoords PageCoords { get { return _pageCoords; } }

        public override Rect GetVisualPosition() { return _pageCoords.GetBounds(); }

        // the same caret of the same fragment, wherever it was measured
        public override bool Equals(object obj)
        {
            var o = obj as C1TextFragmentTextPosition;
            return o != null && o._fragment == _fragment && o._index == _index;
        }

        public override int GetHashCode() { return _fragment.GetHashCode() ^ _index; }
    }

    /// <summary>The fragment's text laid out in pixels of a measurement context, as DrawContent draws it.</summary>
    internal sealed class C1FragmentTextLayout
    {
        public string Text;
        /// <summary>Each character's box, relative to the content area.</summary>
        public Rect[] Chars;
        /// <summary>Each line: its first character and length.</summary>
        public List<KeyValuePair<int, int>> Lines;
        public double LineHeight;
        /// <summary>Where the content area stands on the page (document units).</summary>
        public Point ContentOrigin;
        public UnitTypeEnum Units;
        public IC1TextMeasurementContext Context;

        public int LineOf(int index)
        {
            for (int i = 0; i < Lines.Count; i++)
                if (index < Lines[i].Key + Lines[i].Value || i == Lines.Count - 1)
                    return i;
            return 0;
        }

        /// <summary>The caret before the character at index on the page (after the last one on its line for index = length).</summary>
        public C1CaretCoords GetCaret(int index)
        {
            double x, top;
            if (Chars.Length == 0)
            {
                x = 0; top = 0;
            }
            else if (index < Chars.Length)
            {
                x = Chars[index].X; top = Chars[index].Y;
            }
            else
            {
                x = Chars[Chars.Length - 1].Right; top = Chars[Chars.Length - 1].Y;
            }
            double px = ContentOrigin.X + Context.FromPixelsX(x, Units), py = ContentOrigin.Y + Context.FromPixelsY(top, Units);
            return new C1CaretCoords(new Point(px, py), new Point(px, py + Context.FromPixelsY(LineHeight, Units)));
        }

        /// <summary>The caret nearest to a point given in pixels relative to the content area.</summary>
        public int IndexAt(double xPx, double yPx)
        {
            if (Chars.Length == 0 || Lines.Count == 0)
                return 0;
            int li = (int)Math.Floor(yPx / LineHeight);
            li = Math.Max(0, Math.Min(Lines.Count - 1, li));
            int ls = Lines[li].Key, ll = Lines[li].Value;
            if (ll == 0)
                return ls;
            for (int i = ls; i < ls + ll; i++)
                if (xPx < Chars[i].X + Chars[i].Width / 2)
                    return i;
            return ls + ll;
        }
    }

    partial class RenderTextFragment : IC1SelectableTextFragment
    {
        RenderFragment IC1TextFragment.Fragment { get { return this; } }

        bool IC1TextFragment.HasText(IC1TextMeasurementContext tmc) { return HasText(); }

        /// <summary>
        /// Lays the fragment's text out in pixels of the context (null without one): on its GDI+ surface, else (a Direct2D
        /// surface's context) on a GDI+ surface of the context's resolution.
        /// </summary>
        internal C1FragmentTextLayout GetTextLayout(IC1TextMeasurementContext tmc, double offsX, double offsY)
        {
            if (tmc == null)
                return null;
            var g = tmc.Handle as System.Drawing.Graphics;
            if (g != null)
                return GetTextLayout(tmc, g, offsX, offsY);
            using (var bmp = new System.Drawing.Bitmap(1, 1))
            {
                float dpi = (float)tmc.ToPixels(1440);
                bmp.SetResolution(dpi, dpi);
                using (var mg = System.Drawing.Graphics.FromImage(bmp))
                {
                    mg.PageUnit = GraphicsUnit.Pixel;
                    return GetTextLayout(tmc, mg, offsX, offsY);
                }
            }
        }

        C1FragmentTextLayout GetTextLayout(IC1TextMeasurementContext tmc, System.Drawing.Graphics g, double offsX, double offsY)
        {
            var units = Document == null ? UnitTypeEnum.Dip : Document.MeasurementUnits;
            var content = GetContentBounds();
            var layout = new C1FragmentTextLayout
            {
                Text = GetText(),
                Units = units,
                Context = tmc,
                ContentOrigin = new Point(offsX + Bounds.X + content.X, offsY + Bounds.Y + content.Y),
            };
            using (var font = CreateFont())
            {
                layout.LineHeight = font.GetHeight(g);
                layout.Lines = RenderParagraphFragment.WrapLines(g, font, layout.Text, tmc.ToPixelsX(content.Width, units));
                layout.Chars = new Rect[layout.Text.Length];
                for (int li = 0; li < layout.Lines.Count; li++)
                {
                    int ls = layout.Lines[li].Key, ll = layout.Lines[li].Value;
                    double y = li * layout.LineHeight, x0 = 0;
                    for (int i = ls; i < ls + ll; i++)
                    {
                        double x1 = RenderParagraphFragment.Measure(g, font, layout.Text.Substring(ls, i + 1 - ls));
                        layout.Chars[i] = new Rect(x0, y, Math.Max(0, x1 - x0), layout.LineHeight);
                        x0 = x1;
                    }
                    // the spaces a line break swallowed stand at its end with no width
                    int next = li + 1 < layout.Lines.Count ? layout.Lines[li + 1].Key : layout.Text.Length;
                    for (int i = ls + ll; i < next; i++)
                        layout.Chars[i] = new Rect(x0, y, 0, layout.LineHeight);
                }
            }
            return layout;
        }

        /// <summary>The caret nearest to a page point (the parent's children area at offsX, offsY on the page).</summary>
        public BeldaTorTextPosition GetNearestTextPosition(IC1TextMeasurementContext tmc, Point point, double offsX, double offsY)
        {
            var layout = GetTextLayout(tmc, offsX, offsY);
            if (layout == null)
                return null;
            int index = layout.IndexAt(tmc.ToPixelsX(point.X - layout.ContentOrigin.X, layout.Units), tmc.ToPixelsY(point.Y - layout.ContentOrigin.Y, layout.Units));
            return new C1TextFragmentTextPosition(this, index, layout.GetCaret(index));
        }

        /// <summary>Takes the caret under the point when the point is inside the text; the link of the object as well.</summary>
        protected internal override void CalcHitTest(IC1TextMeasurementContext tmc, HitTestInfo hti, Point point, Rect pageBounds, double offsX, double offsY)
        {
            base.CalcHitTest(tmc, hti, point, pageBounds, offsX, offsY);
            if (!HasText())
                return;
            var pos = GetNearestTextPosition(tmc, point, offsX, offsY);
            if (pos == null)
                return;
            hti.TextPosition = pos;
            var caret = pos.PageCoords.GetBounds();
            hti.IsInsideText = FC.GEQ(point.Y, caret.Top) && FC.LEQ(point.Y, caret.Bottom);
        }

        /// <summary>The word (letters, digits and marks) around a caret of this fragment, as positions.</summary>
        internal bool GetWordPositions(IC1TextMeasurementContext tmc, C1TextFragmentTextPosition position, out C1TextFragmentTextPosition start, out C1TextFragmentTextPosition end)
        {
            start = end = null;
            var page = Page;
            var pb = GetPageBounds();
            var layout = GetTextLayout(tmc, pb.X - Bounds.X, pb.Y - Bounds.Y);
            if (layout == null || layout.Text.Length == 0)
                return false;
            string text = layout.Text;
            int i = Math.Min(position.Index, text.Length - 1);
            if (!IsWordChar(text[i]) && i > 0 && IsWordChar(text[i - 1]))
                i--;
            int s = i, e = i + 1;
            if (IsWordChar(text[i]))
            {
                while (s > 0 && IsWordChar(text[s - 1])) s--;
                while (e < text.Length && IsWordChar(text[e])) e++;
            }
            start = new C1TextFragmentTextPosition(this, s, layout.GetCaret(s));
            end = new C1TextFragmentTextPosition(this, e, layout.GetCaret(e));
            return true;
        }

        internal static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.NonSpacingMark;
        }

        public void SelectAllText(IC1TextSelectionBuilder selectionBuilder)
        {
            SelectChars(selectionBuilder, true);
        }

        public void SelectText(IC1TextSelectionBuilder selectionBuilder)
        {
            SelectChars(selectionBuilder, false);
        }

        /// <summary>
        /// Reports the selected characters line by line as text blocks and their run as the fragment's highlight
        /// (a C1TextRange of its text, which DrawContent draws behind the characters).
        /// </summary>
        void SelectChars(IC1TextSelectionBuilder sb, bool all)
        {
            var layout = GetTextLayout(sb.TextMeasurementContext, 0, 0);
            if (layout == null || layout.Text.Length == 0)
                return;
            int first = -1, last = -1;
            foreach (var line in layout.Lines)
            {
                int ls = line.Key, ll = line.Value, bs = -1, be = -1;
                for (int i = ls; i < ls + ll; i++)
                {
                    if (all || sb.ContainsChar(layout.Chars[i]))
                    {
                        if (bs < 0) bs = i;
                        be = i;
                    }
                }
                if (bs < 0)
                    continue;
                if (first < 0) first = bs;
                last = be;
                var r = new Rect(layout.Chars[bs].X, layout.Chars[bs].Y, layout.Chars[be].Right - layout.Chars[bs].X, layout.LineHeight);
                sb.AddTextBlock(layout.Text.Substring(bs, be - bs + 1), r);
            }
            if (first >= 0)
                sb.AddHighlight(new C1TextRange(first, last - first + 1));
        }
    }
}
