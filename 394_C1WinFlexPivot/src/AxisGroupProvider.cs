/*
 * Builds grouped axis labels for a chart from a pivot engine's row fields. GetRanges walks the
 * pivot view's rows, groups consecutive rows that share a formatted value in an outer row field,
 * and turns each group into a labelled range over those row positions. Each label is fitted to
 * that field's width by Wrap, which breaks it into lines measured with the axis font, and Compact,
 * which shortens text with an ellipsis. The engine, chart and axis passed to the constructor are
 * shared by every method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DorviRo;

namespace C1.Win.FlexPivot
{
    internal class AxisGroupProvider : IAxisGroupProvider
    {
        private C1.PivotEngine.C1PivotEngine eng;
        private C1.Win.Chart.FlexChart chart;
        private C1.Win.Chart.Axis axis;
        public AxisGroupProvider(C1.PivotEngine.C1PivotEngine eng, C1.Win.Chart.FlexChart chart, C1.Win.Chart.Axis axis)
        {
            this.eng = eng;
            this.chart = chart;
            this.axis = axis;
        }
        private static readonly string EllipsisChars = "...";
        /// <summary>
        /// One grouping level per row field except the innermost, so three row fields give two
        /// levels; the range argument is not used.
        /// </summary>
        public int GetLevels(IRange range)
        {
            return eng.RowFields.Count - 1;
        }

        /// <summary>
        /// Level 0 yields an empty list; for level L the grouped field is RowFields[Count - L - 1],
        /// so with three row fields level 1 groups by the middle field and level 2 by the
        /// outermost.
        /// </summary>
        public IList<IRange> GetRanges(IRange range, int level)
        {
            var ranges = new List<IRange>();
            if (level > 0)
            {
                var bindList = eng.PivotDefaultView;
                var totalRows = eng.GetTotalRows();
                string key = null;
                int startIndex = 0;
                int width = 0;
                // At most the first 1000 view rows are scanned.
                for (int i = 0; i < bindList.Count && i < 1000; i++)
                {
                    // Bar charts walk the view from its end, so i counts rows in reversed order.
                    DataRowView v = chart.ChartType == DorviRo.ChartType.Bar
                            ? bindList[bindList.Count - i - 1] as DataRowView
                            : bindList[i] as DataRowView;
                    // Total rows and rows without a pivot key are skipped, but i still advances,
                    // so range bounds stay in view-row positions.
                    if (totalRows != null && totalRows.ContainsKey(v.Row)) continue;
                    var pivotKey = eng.GetPivotKey(v.Row);
                    if (pivotKey == null) continue;
                    var pkey = pivotKey.GetFormattedValue(eng.RowFields.Count - level - 1);
                    // A change of key closes the previous group; rows with keys A, A, B give A
                    // from -0.5 to 1.5, so each bound falls halfway between row centres.
                    if (pkey != key)
                    {
                        if (key != null)
                        {
                            ranges.Add(new DoubleRange(Wrap(key, width), startIndex - 0.5, i - 0.5));
                        }
                        key = pkey;
                        startIndex = i;
                        // The label wrap width comes from the grouped field's Width at the row
                        // that starts the group.
                        width = pivotKey.Fields[eng.RowFields.Count - level - 1].Width;
                    }
                }
                // The last group is added when it starts within the view, and it extends
                // to the end of the view.
                if (key != null && startIndex < bindList.Count)
                {
                    ranges.Add(new DoubleRange(Wrap(key, width), startIndex - 0.5, bindList.Count - 0.5));
                }
            }

            return ranges;
        }

        /// <summary>
        /// A new Graphics is created and disposed for each measurement; the axis font is used when
        /// set, otherwise the chart font.
        /// </summary>
        private static System.Drawing.SizeF MeasureString(C1.Win.Chart.FlexChart chart, C1.Win.Chart.Axis axis, string s)
        {
            using (var g = chart.CreateGraphics())
            {
                var font = axis.Style.Font ?? chart.Font;
                return g.MeasureString(s, font);
            }
        }

        /// <summary>
        /// Greedily packs space-separated words into lines no wider than w, joined with CRLF; a
        /// width of zero or less returns the text unchanged.
        /// </summary>
        private string Wrap(string s, double w, int maxLines = 0)
        {
            if (w <= 0)
                return s;
            var texts = s.Split(' ');
            var newTexts = new List<string>();
            var newText = new System.Text.StringBuilder();

            foreach (var text in texts)
            {
                var text1 = newText.ToString();
                if (newText.Length > 0)
                {
                    newText.Append(" " + text);
                }
                else
                {
                    newText.Append(text);
                }
                if (MeasureString(chart, axis, newText.ToString()).Width > w)
                {
                    // When the word that overflowed is the first on its line, the whole string is
                    // compacted to a single line instead of being wrapped.
                    if (text1.Length > 0)
                    {
                        newTexts.Add(text1);
                        newText.Clear();
                        newText.Append(text);
                    }
                    else
                    {
                        return Compact(s, w);
                    }
                }
            }
            if (newText.Length > 0)
            {
                newTexts.Add(newText.ToString());
            }
            // With a positive maxLines, extra lines are dropped and the last kept line gets an
            // ellipsis before compacting; otherwise only the last line is compacted.
            if (maxLines > 0 && newTexts.Count > maxLines)
            {
                newTexts = new List<string>(newTexts.GetRange(0, maxLines));
                newTexts[newTexts.Count - 1] = Compact(newTexts[newTexts.Count - 1] + EllipsisChars, w);
            }
            else if (newTexts.Count > 0)
            {
                newTexts[newTexts.Count - 1] = Compact(newTexts[newTexts.Count - 1], w);
            }
            return string.Join("\r\n", newTexts);
        }

        /// <summary>
        /// Returns s unchanged if it fits; otherwise searches for the longest prefix that still
        /// fits with an ellipsis appended.
        /// </summary>
        public static string Compact(
            C1.Win.Chart.FlexChart chart,
            C1.Win.Chart.Axis axis, string s, double w)
        {
            var size = MeasureString(chart, axis, s);
            if (size.Width <= w) return s;
            int start = 0, len = s.Length;
            string result = "";
            while (len > 1)
            {
                // len shrinks by half, rounded up, each pass: for ten characters the tried lengths
                // are 5, 3, 2, 1. A fitting candidate moves start forward. If the fitting limit is
                // a 7-character prefix, ends 5 and 7 fit while 8 fails twice, giving the first
                // seven characters plus the ellipsis.
                len -= len / 2;
                var end = start + len;
                if (end <= s.Length)
                {
                    var str = s.Substring(0, end) + EllipsisChars + s.Substring(s.Length);
                    size = MeasureString(chart, axis, str);
                    if (size.Width <= w)
                    {
                        start += len;
                        result = str;
                    }
                }
            }
            // When no prefix fits, only the ellipsis is returned.
            if (start == 0) return EllipsisChars;
            return result;
        }

        private string Compact(string s, double w)
        {
            return Compact(chart, axis, s, w);
        }
    }
}
