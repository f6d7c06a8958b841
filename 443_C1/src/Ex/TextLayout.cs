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

    public class C1TextLayout
    {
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
