/*
 * Extension methods that set a TextBlock's text, wrapping, brush, alignment and font, plus a
 * search highlighter. Highlight gets (query, start index) pairs sorted by position from
 * GetHighLightMatches, which uses GetMatches in highlight-all mode and otherwise IndexOf,
 * LastIndexOf or a regex from GetPatternFromHighLightMode. Highlight then cuts the text into plain
 * and styled Runs in a FormattedString and swaps them into the label's Inlines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace C1.WPF.Core
{
    internal static class LabelEx
    {
        public static string GetText(this TextBlock label)
        {
            return label.Text;
        }

        public static void SetText(this TextBlock label, string text)
        {
            label.Text = text;
        }

        /// <summary>
        /// Only WordWrap turns wrapping on and only TailTruncation adds a word ellipsis, so
        /// TailTruncation gives one unwrapped line trimmed at a word, and any other mode gives
        /// neither.
        /// </summary>
        public static void SetLineBreakMode(this TextBlock label, C1LineBreakMode lineBreakMode)
        {
            label.TextWrapping = lineBreakMode == C1LineBreakMode.WordWrap
                ? TextWrapping.Wrap
                : TextWrapping.NoWrap;
            label.TextTrimming = lineBreakMode == C1LineBreakMode.TailTruncation
                ? TextTrimming.WordEllipsis
                : TextTrimming.None;
        }

        public static void SetForeground(this TextBlock label, Brush brush)
        {
            // A null brush clears the local value instead of assigning null, so a styled or
            // inherited foreground applies again.
            if (brush == null)
                label.ClearValue(TextBlock.ForegroundProperty);
            else
                label.Foreground = brush;
        }

        public static void SetTextAlignment(this TextBlock label, TextAlignment alignement)
        {
            label.TextAlignment = alignement;
        }

        public static void SetAlignments(this TextBlock label, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            label.HorizontalAlignment = horizontalAlignment;
            label.VerticalAlignment = verticalAlignment;
        }

        public static void SetMargin(this TextBlock label, Thickness thickness)
        {
            label.Margin = thickness;
        }

        public static void SetFormattedText(this TextBlock label, FormattedString formattedText)
        {
            // Existing inlines are dropped first, so the label shows only the given spans.
            label.Inlines.Clear();
            foreach (var span in formattedText)
            {
                label.Inlines.Add(span);
            }
        }

        public static void SetFont(this TextBlock label, C1Font font)
        {
            // A size that DoubleEx.IsFinite rejects is not assigned; a previously set local size
            // is cleared instead so the style or inherited size applies, and a null or blank
            // family name follows the same rule.
            if (DoubleEx.IsFinite(font.FontSize))
            {
                label.FontSize = font.FontSize;
            }
            else if (label.ReadLocalValue(TextBlock.FontSizeProperty) != DependencyProperty.UnsetValue)
            {
                label.ClearValue(TextBlock.FontSizeProperty);
            }

            if(!string.IsNullOrWhiteSpace(font.FontFamily))
            {
                label.FontFamily = new FontFamily(font.FontFamily);
            }
            else if (label.ReadLocalValue(TextBlock.FontFamilyProperty) != DependencyProperty.UnsetValue)
            {
                label.ClearValue(TextBlock.FontFamilyProperty);
            }

            label.FontWeight = font.FontWeight;
            label.FontStyle = font.FontStyle;
        }

        public static void Highlight(this TextBlock label, string[] highlightingStrings, Brush highlightingColor, C1Font highlighingtFont, HighLightMode highLightMode = HighLightMode.HighLightAll, bool isMatchCase = false, bool isMatchWholeWord = false)
        {
            // The text is read before any inlines change, so it is the plain string the match
            // indices refer to.
            var originalText = label.GetText();
            var matches = GetHighLightMatches(originalText, highlightingStrings, highLightMode, isMatchCase, isMatchWholeWord).ToArray();

            if (matches.Length > 0)
            {
                var formattedText = new FormattedString();

                // lastIndex marks the end of text already emitted; matches arrive sorted by start,
                // so each one either starts after it, leaving a plain gap span, or overlaps it.
                int lastIndex = 0;

                foreach (var match in matches)
                {
                    // Overlap traced on "abcdef" with ("bcd",1) and ("cde",2): the first emits
                    // plain "a" and highlighted "bcd", lastIndex 4; the second starts at 2, so
                    // skipNum is 2 and only "e" is highlighted, lastIndex 5; the tail adds plain
                    // "f". A match lying wholly inside emitted text is dropped without moving
                    // lastIndex.
                    var skipNum = 0;
                    if (match.Item2 > lastIndex)
                    {
                        formattedText.AddSpan(originalText.Substring(lastIndex, match.Item2 - lastIndex));
                    }
                    else if (match.Item2 < lastIndex)
                    {
                        skipNum = lastIndex - match.Item2;
                    }

                    if (match.Item1.Length > skipNum)
                    {
                        // The highlighted piece is cut from the original string, so a
                        // case-insensitive match keeps the label's own casing.
                        formattedText.AddSpan(originalText.Substring(match.Item2 + skipNum, match.Item1.Length - skipNum), highlightingColor, highlighingtFont);
                        lastIndex = match.Item2 + match.Item1.Length;
                    }
                }

                if (lastIndex < originalText.Length)
                {
                    formattedText.AddSpan(originalText.Substring(lastIndex));
                }

                label.SetFormattedText(formattedText);
            }
        }

        /// <summary>
        /// Each query part is searched separately and the results are ordered by start index, the
        /// order Highlight needs to walk the text left to right; matches of different parts may
        /// overlap.
        /// </summary>
        private static IEnumerable<Tuple<string, int>> GetHighLightMatches(string originalText, string[] queryParts, HighLightMode highLightMode, bool isMatchCase = false, bool isMatchWholeWord = false)
        {
            var result = new List<Tuple<string, int>>();
            var comparisonType = isMatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;

            foreach (var queryPart in queryParts)
            {
                switch (highLightMode)
                {
                    case HighLightMode.HighLightAll:
                        result.AddRange(GetMatches(originalText, new[] { queryPart }, isMatchCase, isMatchWholeWord));
                        break;
                    case HighLightMode.HighLightFirst:
                    case HighLightMode.HighLightLast:
                        // Whole-word first and last use an anchored regex, so a part counts only
                        // at the start or end of the text.
                        if (isMatchWholeWord)
                        {
                            var regex = new System.Text.RegularExpressions.Regex(GetPatternFromHighLightMode(highLightMode, queryPart), isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
                            if (regex.IsMatch(originalText))
                            {
                                foreach (Match m in regex.Matches(originalText))
                                    result.Add(new Tuple<string, int>(queryPart, m.Index));
                            }
                        }
                        else
                        {
                            if (highLightMode == HighLightMode.HighLightFirst)
                            {
                                var firstIndex = originalText.IndexOf(queryPart, 0, comparisonType);
                                if (firstIndex != -1)
                                    result.Add(new Tuple<string, int>(queryPart, firstIndex));
                            }
                            else if (highLightMode == HighLightMode.HighLightLast)
                            {
                                var lastIndex = originalText.LastIndexOf(queryPart, originalText.Length, comparisonType);
                                // An empty part is skipped here so no zero-length match is added.
                                if (lastIndex != -1 && queryPart.Length > 0)
                                    result.Add(new Tuple<string, int>(queryPart, lastIndex));
                            }
                        }
                        break;
                }
            }

            return result.OrderBy(m => m.Item2);
        }

        /// <summary>
        /// Lazy iterator: each pass picks the part occurring earliest at or after previousIndex,
        /// yields it and moves previousIndex past it, so occurrences never overlap; "aaaa" with
        /// "aa" gives 0 and 2.
        /// </summary>
        private static IEnumerable<Tuple<string, int>> GetMatches(string originalText, string[] queryParts, bool isMatchCase = false, bool isMatchWholeWord = false)
        {
            var previousIndex = 0;
            while (true)
            {
                string firstQueryPart = "";
                var firstIndex = -1;
                foreach (var queryPart in queryParts)
                {
                    // Skipping blank parts guarantees each match is non-empty, so previousIndex
                    // strictly grows and the loop ends.
                    if (!string.IsNullOrWhiteSpace(queryPart))
                    {
                        // In whole-word mode every regex match over the full text is yielded
                        // directly and firstIndex stays -1, so the while loop stops after one
                        // pass.
                        if (isMatchWholeWord)
                        {
                            var regex = new System.Text.RegularExpressions.Regex(GetPatternFromHighLightMode(HighLightMode.HighLightAll, queryPart), isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
                            if (regex.IsMatch(originalText))
                            {
                                var matches = regex.Matches(originalText);
                                foreach (Match m in matches)
                                    yield return new Tuple<string, int>(queryPart, m.Index);
                            }
                        }
                        else
                        {
                            var index = originalText.IndexOf(queryPart, previousIndex, isMatchCase ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase);
                            if (index >= 0)
                            {
                                if (firstIndex == -1 || index < firstIndex)
                                {
                                    firstIndex = index;
                                    firstQueryPart = queryPart;
                                }
                            }
                        }
                    }
                }

                if (firstIndex < 0)
                    break;

                yield return new Tuple<string, int>(firstQueryPart, firstIndex);
                previousIndex = firstIndex + firstQueryPart.Length;
            }
        }

        /// <summary>
        /// Regex.Escape makes the query match literally and \b requires word boundaries around it;
        /// the First pattern is anchored with ^, the Last pattern ends in $ allowing at most one
        /// character after the query, and an unhandled mode gives an empty pattern.
        /// </summary>
        private static string GetPatternFromHighLightMode(HighLightMode mode, string query)
        {
            var pattern = string.Empty;

            switch (mode)
            {
                case HighLightMode.HighLightAll:
                    pattern = string.Format(@"\b{0}\b", Regex.Escape(query));
                    break;
                case HighLightMode.HighLightFirst:
                    pattern = string.Format(@"^(\b{0}\b)", Regex.Escape(query));
                    break;
                case HighLightMode.HighLightLast:
                    pattern = string.Format(@"(\b{0}(\b|.))$", Regex.Escape(query));
                    break;
            }

            return pattern;
        }
    }

    /// <summary>
    /// Ordered list of runs that Highlight fills and SetFormattedText adds to a TextBlock.
    /// </summary>
    internal class FormattedString : List<Inline>
    {
        public void AddSpan(string text, Brush foreground = null, C1Font font = null)
        {
            // Without brush or font a Run carries no local formatting and inherits the
            // TextBlock's.
            var run = new Run
            {
                Text = text
            };

            if (foreground != null)
            {
                run.Foreground = foreground;
            }

            // A font sets family only when named and size only when not NaN; weight and style are
            // always applied.
            if (font != null)
            {
                if (!string.IsNullOrWhiteSpace(font.FontFamily))
                {
                    run.FontFamily = new FontFamily(font.FontFamily);
                }
                if (!double.IsNaN(font.FontSize))
                {
                    run.FontSize = font.FontSize;
                }

                run.FontWeight = font.FontWeight;
                run.FontStyle = font.FontStyle;
            }

            Add(run);
        }
    }
}
