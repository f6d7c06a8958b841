// Written from the callers (476's report fields measure their text through the measurement context's reusable
// layout: options, AddText, MeasureAutoSize, the measured size and lines; TextBrick splits a text at a line boundary
// through GetSplitPosition and has a text fragment fill the layout with BuildTextLayout): a text layout over GDI+, in
// the pixels of the context it measures on. The XAML library's C1TextLayout (446) has the same members over
// DirectWrite. A text of several runs is measured in the first run's font; lines wrap at word ends (RenderParagraph-
// Fragment.WrapLines) and break at new lines.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Util
{
    /// <summary>How a layout's lines follow one another (C1TextLayout.LinesFlowDirection).</summary>
    [Flags]
    public enum LinesFlowDirections
    {
        /// <summary>Vertical lines (vertically written text), following one another across the page.</summary>
        Vertical = 0,
        /// <summary>Horizontal lines, following one another down the page.</summary>
        Horizontal = 1,
    }

    public class C1TextLayout : IDisposable
    {
        /// <summary>The highlighted ranges (C1FragmentHighlight with a C1TextBlockRange) drawn with their colours; null for none.</summary>
        public IList<C1FragmentHighlight> Highlight;
        public AlignHorzEnum TextAlign;
        public AlignVertEnum LinesAlign;
        public WritingMode WritingMode;
        public bool WordWrap = true;
        public bool RightToLeft;
        public bool GdiCompatible;
        public bool NewParagraph = true;
        public bool JustifyLastLine;
        public double TextIndent;
        public float TextAngle;
        public double LineSpacing = 1.0;
        public double? MaxWidth;
        public double? MaxHeight;
        /// <summary>The measured size, in pixels.</summary>
        public double Width;
        public double Height;
        /// <summary>The measured lines (MeasureAutoSize), their heights with the line spacing.</summary>
        public readonly List<Line> Lines = new List<Line>();

        readonly IC1TextMeasurementContext _context;
        readonly List<KeyValuePair<string, C1TextFormat?>> _runs = new List<KeyValuePair<string, C1TextFormat?>>();

        /// <summary>A measured line: its characters (from the start of the text) and size in pixels.</summary>
        public struct Line
        {
            public int FirstCharIndex;
            public int Length;
            public double Width;
            public double Height;
        }

        public C1TextLayout(IC1TextMeasurementContext context)
        {
            _context = context;
        }

        /// <summary>How the lines follow one another: horizontal lines, unless the text is written vertically.</summary>
        public LinesFlowDirections LinesFlowDirection
        {
            get { return WritingMode == WritingMode.Horizontal ? LinesFlowDirections.Horizontal : LinesFlowDirections.Vertical; }
        }

        /// <summary>Removes the text and the measured size and lines; the options stay.</summary>
        public void Clear()
        {
            _runs.Clear();
            Lines.Clear();
            Width = 0;
            Height = 0;
        }

        /// <summary>Adds a run of text in its format (the default font when null).</summary>
        public void AddText(string text, C1TextFormat? format)
        {
            _runs.Add(new KeyValuePair<string, C1TextFormat?>(text ?? string.Empty, format));
        }

        /// <summary>Adds a run of text in the font and colour of a format (the default font when null).</summary>
        public void AddText(string text, IC1TextFormat format)
        {
            AddText(text, format == null ? (C1TextFormat?)null : C1TextFormat.From(format));
        }

        /// <summary>The whole text.</summary>
        public string GetText()
        {
            var sb = new System.Text.StringBuilder();
            foreach (var r in _runs)
                sb.Append(r.Key);
            return sb.ToString();
        }

        internal System.Drawing.Font CreateFont()
        {
            var f = _runs.Count == 0 ? null : _runs[0].Value;
            return f.HasValue ? f.Value.ToGdiFont() : new System.Drawing.Font("Arial", 10f, GraphicsUnit.Point);
        }

        Graphics MeasureGraphics()
        {
            var g = _context == null ? null : _context.Handle as Graphics;
            if (g == null)
                throw new InvalidOperationException("The text is measured through GDI+.");
            return g;
        }

        /// <summary>
        /// Measures the text within the maximum width (none where null; a vertical text swaps the axes): sets Width,
        /// Height and Lines. Line spacing scales the lines' heights; a turned text gives the bounds of the turned box.
        /// </summary>
        public void MeasureAutoSize()
        {
            Lines.Clear();
            Width = 0;
            Height = 0;
            string text = GetText();
            if (text.Length == 0)
                return;
            var g = MeasureGraphics();
            bool vertical = WritingMode != WritingMode.Horizontal;
            double? max = vertical ? MaxHeight : MaxWidth;
            double spacing = LineSpacing > 0 ? LineSpacing : 1.0;
            using (var font = CreateFont())
            {
                double lineHeight = font.GetHeight(g) * spacing;
                double wrapAt = WordWrap && max.HasValue ? max.Value : double.PositiveInfinity;
                double w = 0;
                foreach (var l in RenderParagraphFragment.WrapLines(g, font, text, wrapAt))
                {
                    double lw = l.Value == 0 ? 0 : g.MeasureString(text.Substring(l.Key, l.Value), font, PointF.Empty, StringFormat.GenericTypographic).Width;
                    Lines.Add(new Line { FirstCharIndex = l.Key, Length = l.Value, Width = lw, Height = lineHeight });
                    w = Math.Max(w, lw);
                }
                // the characters between a line and the next (spaces at a wrap, the new line) count with the line before
                for (int i = 0; i + 1 < Lines.Count; i++)
                {
                    var line = Lines[i];
                    line.Length = Lines[i + 1].FirstCharIndex - line.FirstCharIndex;
                    Lines[i] = line;
                }
                double h = Lines.Count * lineHeight;
                if (vertical)
                {
                    double t = w;
                    w = h;
                    h = t;
                }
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
        }

        /// <summary>Lays the text out in lines for drawing and hit-testing (the lines and size of MeasureAutoSize).</summary>
        public void MeasureLayout()
        {
            MeasureAutoSize();
        }

        /// <summary>Measures the text and draws it with the top left of its box at (x, y).</summary>
        public void MeasureAndDraw(C1Graphics graphics, double x, double y)
        {
            MeasureLayout();
            Draw(graphics, x, y);
        }

        /// <summary>Removes the text and the highlight.</summary>
        public void Dispose()
        {
            Clear();
            Highlight = null;
        }

        // the box the lines are aligned in: the maximum size where given, else the measured one (unturned)
        void GetBox(out double boxWidth, out double boxHeight, out double textHeight)
        {
            textHeight = 0;
            double w = 0;
            foreach (var l in Lines)
            {
                textHeight += l.Height;
                w = Math.Max(w, l.Width);
            }
            boxWidth = MaxWidth.HasValue ? MaxWidth.Value : w;
            boxHeight = MaxHeight.HasValue ? MaxHeight.Value : textHeight;
        }

        double LineX(Line line, double boxWidth)
        {
            var align = TextAlign;
            if (RightToLeft && align == AlignHorzEnum.Near) align = AlignHorzEnum.Far;
            switch (align)
            {
                case AlignHorzEnum.Center: return (boxWidth - line.Width) / 2;
                case AlignHorzEnum.Far: return boxWidth - line.Width;
                default: return 0;
            }
        }

        double LinesY(double boxHeight, double textHeight)
        {
            switch (LinesAlign)
            {
                case AlignVertEnum.Center: return (boxHeight - textHeight) / 2;
                case AlignVertEnum.Bottom: return boxHeight - textHeight;
                default: return 0;
            }
        }

        static double MeasureWidth(Graphics g, System.Drawing.Font font, string text)
        {
            return text.Length == 0 ? 0 : g.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic).Width;
        }

        /// <summary>
        /// Draws the measured lines (MeasureLayout) with the top left of the layout's box at (x, y), each line aligned in
        /// the box, in the first run's colour; highlighted characters on their highlight's colours. A turned text (TextAngle,
        /// counter-clockwise) turns around the box's top left, on a GDI+ surface.
        /// </summary>
        public void Draw(C1Graphics graphics, double x, double y)
        {
            string text = GetText();
            if (text.Length == 0 || Lines.Count == 0)
                return;
            var g = MeasureGraphics();
            var first = _runs[0].Value;
            var color = first.HasValue && first.Value.ForeColor.A != 0 ? first.Value.ForeColor : Color.Black;
            double boxWidth, boxHeight, textHeight;
            GetBox(out boxWidth, out boxHeight, out textHeight);
            var gdi = graphics as C1GdiGraphics;
            System.Drawing.Drawing2D.GraphicsState state = null;
            double ox = x, oy = y;
            if (TextAngle % 360 != 0 && gdi != null)
            {
                // the turned box's bounds (Width, Height) have their top left at (x, y): the unturned box is placed in them
                state = gdi.Graphics.Save();
                gdi.Graphics.TranslateTransform((float)(x + Width / 2), (float)(y + Height / 2));
                gdi.Graphics.RotateTransform(-TextAngle);
                ox = -boxWidth / 2;
                oy = -boxHeight / 2;
            }
            try
            {
                using (var font = CreateFont())
                {
                    double ly = oy + LinesY(boxHeight, textHeight);
                    foreach (var line in Lines)
                    {
                        string s = text.Substring(line.FirstCharIndex, line.Length).TrimEnd('\r', '\n');
                        double lx = ox + LineX(line, boxWidth);
                        graphics.DrawString(s, font, color, lx, ly);
                        DrawHighlight(graphics, g, font, s, line.FirstCharIndex, lx, ly, line.Height);
                        ly += line.Height;
                    }
                }
            }
            finally
            {
                if (state != null)
                    gdi.Graphics.Restore(state);
            }
        }

        void DrawHighlight(C1Graphics graphics, Graphics g, System.Drawing.Font font, string s, int start, double lx, double ly, double height)
        {
            if (Highlight == null)
                return;
            foreach (var h in Highlight)
            {
                var ranges = h.Range as C1.Win.BeldaTor.C1TextBlockRange;
                if (ranges == null)
                    continue;
                foreach (var r in ranges)
                {
                    int a = Math.Max(r.StartPosition, start) - start;
                    int b = (int)Math.Min((long)r.StartPosition + r.Length, (long)start + s.Length) - start;
                    if (b <= a)
                        continue;
                    double x0 = lx + MeasureWidth(g, font, s.Substring(0, a));
                    double w = MeasureWidth(g, font, s.Substring(a, b - a));
                    if (h.Attrs.BackColor.A != 0)
                        graphics.FillRectangle(h.Attrs.BackColor, new Rect(x0, ly, w, height));
                    graphics.DrawString(s.Substring(a, b - a), font, h.Attrs.ForeColor.A != 0 ? h.Attrs.ForeColor : Color.Black, x0, ly);
                }
            }
        }

        /// <summary>What a point of the layout (pixels from its box's top left) hits: a character and the caret's places beside it.</summary>
        public struct HitTestInfo
        {
            /// <summary>The character hit, from the start of the text, and its length (1; 0 in an empty text).</summary>
            public int StartPosition;
            public int Length;
            /// <summary>The character's box.</summary>
            public Rect Bounds;
            /// <summary>The point is on the character's trailing half (the caret goes after it).</summary>
            public bool IsTrailingHit;
            /// <summary>The point is within the text's lines.</summary>
            public bool IsInside;
            public bool IsText;
            /// <summary>The caret before and after the character (zero-width boxes as high as its line).</summary>
            public Rect CaretCoordsBefore;
            public Rect CaretCoordsAfter;

            public int TextPosition { get { return IsTrailingHit ? StartPosition + 1 : StartPosition; } }
        }

        /// <summary>The character nearest a point (pixels from the box's top left) of the measured lines (MeasureLayout).</summary>
        public HitTestInfo HitTest(double x, double y)
        {
            var hti = new HitTestInfo();
            string text = GetText();
            if (Lines.Count == 0)
                return hti;
            var g = MeasureGraphics();
            double boxWidth, boxHeight, textHeight;
            GetBox(out boxWidth, out boxHeight, out textHeight);
            double ly = LinesY(boxHeight, textHeight);
            int li = 0;
            while (li < Lines.Count - 1 && y >= ly + Lines[li].Height)
                ly += Lines[li++].Height;
            var line = Lines[li];
            string s = text.Substring(line.FirstCharIndex, line.Length).TrimEnd('\r', '\n');
            double lx = LineX(line, boxWidth);
            hti.IsInside = y >= LinesY(boxHeight, textHeight) && y < LinesY(boxHeight, textHeight) + textHeight && x >= lx && x < lx + line.Width;
            using (var font = CreateFont())
            {
                int n = s.Length;
                int c = Math.Max(0, n - 1);
                double left = lx + MeasureWidth(g, font, s.Substring(0, c)), right = lx + line.Width;
                for (int i = 0; i < n; i++)
                {
                    double r = lx + MeasureWidth(g, font, s.Substring(0, i + 1));
                    if (x < r)
                    {
                        c = i;
                        left = lx + MeasureWidth(g, font, s.Substring(0, i));
                        right = r;
                        break;
                    }
                }
                hti.StartPosition = line.FirstCharIndex + c;
                hti.Length = n == 0 ? 0 : 1;
                hti.IsText = n > 0;
                hti.IsTrailingHit = n > 0 && x >= (left + right) / 2;
                hti.Bounds = new Rect(left, ly, right - left, line.Height);
                hti.CaretCoordsBefore = new Rect(left, ly, 0, line.Height);
                hti.CaretCoordsAfter = new Rect(right, ly, 0, line.Height);
            }
            return hti;
        }

        /// <summary>Where a measured text splits: the lines before and the lines after a position.</summary>
        public struct SplitPositionInfo
        {
            public Piece Before, After;

            /// <summary>A run of whole lines: its size along the lines' flow (pixels), first character and length.</summary>
            public struct Piece
            {
                public double Size;
                public int FirstCharIndex;
                public int Length;
            }
        }

        /// <summary>
        /// The split at the last line boundary at or before <paramref name="pos"/> (pixels along the lines' flow) that
        /// keeps <paramref name="minOrphanLines"/> lines (one at least) on each side; false if no boundary does. Uses the
        /// lines MeasureAutoSize found.
        /// </summary>
        public bool GetSplitPosition(double pos, int minOrphanLines, out SplitPositionInfo spi)
        {
            spi = new SplitPositionInfo();
            int keep = Math.Max(1, minOrphanLines), n = Lines.Count;
            // sizes and character counts of the first k lines, k = 0..n
            var size = new double[n + 1];
            var chars = new int[n + 1];
            for (int k = 0; k < n; k++)
            {
                size[k + 1] = size[k] + Lines[k].Height;
                chars[k + 1] = chars[k] + Lines[k].Length;
            }
            for (int k = n - keep; k >= keep; k--)
            {
                if (FC.G(size[k], pos))
                    continue;
                spi.Before = new SplitPositionInfo.Piece { Size = size[k], FirstCharIndex = 0, Length = chars[k] };
                spi.After = new SplitPositionInfo.Piece { Size = size[n] - size[k], FirstCharIndex = chars[k], Length = chars[n] - chars[k] };
                return true;
            }
            return false;
        }
    }

    /// <summary>The conversions and the reusable layout every measurement context has.</summary>
    public static class C1TextMeasurementContextExt
    {
        static readonly ConditionalWeakTable<IC1TextMeasurementContext, C1TextLayout> s_layouts = new ConditionalWeakTable<IC1TextMeasurementContext, C1TextLayout>();

        static double Dpi(IC1TextMeasurementContext context)
        {
            // ToPixels converts twips: its value for an inch is the context's resolution
            return context.ToPixels(1440);
        }

        public static double ToPixelsX(this IC1TextMeasurementContext context, double value, UnitTypeEnum units) { return Unit.Convert(value, units, Dpi(context)); }
        public static double ToPixelsY(this IC1TextMeasurementContext context, double value, UnitTypeEnum units) { return Unit.Convert(value, units, Dpi(context)); }
        public static double FromPixelsX(this IC1TextMeasurementContext context, double value, UnitTypeEnum units) { return Unit.Convert(value, Dpi(context), units); }
        public static double FromPixelsY(this IC1TextMeasurementContext context, double value, UnitTypeEnum units) { return Unit.Convert(value, Dpi(context), units); }

        /// <summary>A new layout of its own on the context (the caller disposes it).</summary>
        public static C1TextLayout CreateTextLayout(this IC1TextMeasurementContext context)
        {
            return new C1TextLayout(context);
        }

        extension(IC1TextMeasurementContext context)
        {
            /// <summary>The context's own layout, made once and reused (each caller clears it first).</summary>
            public C1TextLayout TextLayout
            {
                get { return s_layouts.GetValue(context, c => new C1TextLayout(c)); }
            }
        }
    }
}
