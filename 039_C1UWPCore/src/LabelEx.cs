/*
 * Builds styled text for TextBlock labels and sets their text, wrapping, color, font and layout.
 * FormattedString collects Runs with optional color and font, and SetFormattedText swaps them in
 * as the label's inlines. Highlight ties these together: GetMatches scans the label's current Text
 * for search terms, and Highlight rebuilds it as plain runs between highlighted ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.UWP.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Media = Windows.UI.Xaml.Media;
using Windows.UI;

namespace C1.UWP.Core
{
    internal class FormattedString : List<Inline>
    {
        /// <summary>
        /// A null foreground or font leaves the Run's own values so it inherits from the label;
        /// from a font, the family is set only when not blank and the size only when not NaN, while
        /// weight and style are always copied.
        /// </summary>
        public void AddSpan(string text, Brush foreground = null, C1Font font = null)
        {
            var run = new Run { Text = text };
            if (foreground != null)
                run.Foreground = foreground;
            if (font != null)
            {
                if (!string.IsNullOrWhiteSpace(font.FontFamily))
                    run.FontFamily = new FontFamily(font.FontFamily);
                if(!double.IsNaN(font.FontSize))
                    run.FontSize = font.FontSize;
                run.FontWeight = font.FontWeight;
                run.FontStyle = font.FontStyle;
            }

            Add(run);
        }
    }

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

        public static void SetLineBreakMode(this TextBlock label, LineBreakModeEx lineBreakMode)
        {
            // WordWrap wraps whole words without trimming, TailTruncation stays on one line ending
            // in a word ellipsis, and any other mode neither wraps nor trims.
            label.TextWrapping = lineBreakMode == LineBreakModeEx.WordWrap ? TextWrapping.WrapWholeWords : TextWrapping.NoWrap;
            label.TextTrimming = lineBreakMode == LineBreakModeEx.TailTruncation ? TextTrimming.WordEllipsis : TextTrimming.None;
        }
        public static void SetForegroundColor(this TextBlock label, Brush color)
        {
            // Null clears the local value, so a style or inherited foreground applies again.
            if (color == null)
                label.ClearValue(TextBlock.ForegroundProperty);
            else
                label.Foreground = color;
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
            // Existing inlines are dropped first, so the label shows only the given runs, in list
            // order.
            label.Inlines.Clear();
            foreach (var inline in formattedText)
                label.Inlines.Add(inline);
        }

        public static void SetFont(this TextBlock label, C1Font font)
        {
            // A size that IsFinite rejects, like a blank family below, clears the local value
            // instead of being applied.
            if (font.FontSize.IsFinite())
                label.FontSize = font.FontSize;
            else
                label.ClearValue(TextBlock.FontSizeProperty);

            if(!string.IsNullOrWhiteSpace(font.FontFamily))
                label.FontFamily = new FontFamily(font.FontFamily);
            else
                label.ClearValue(TextBlock.FontFamilyProperty);

            label.FontWeight = font.FontWeight;
            label.FontStyle = font.FontStyle;
        }

        public static void Highlight(this TextBlock label, string[] highlightingStrings, Brush highlightingColor, C1Font highlighingtFont)
        {
            // split using highlightingStrings
            var originalText = label.GetText();
            // With no match the label is left untouched.
            var highlightedMatches = GetMatches(originalText, highlightingStrings).ToArray();
            if (highlightedMatches.Length > 0)
            {
                //make formatted string with highlighted text
                FormattedString formattedText = new FormattedString();
                // Trace: text "Hello world" with term "o w" gives one match at 4, producing
                // "Hell", highlighted "o w", then "orld" from lastIndex 7.
                int lastIndex = 0;
                foreach (var hightlightedMatch in highlightedMatches)
                {
                    // Matches arrive ordered and non-overlapping, so lastIndex never passes the
                    // next start; a gap before a match becomes a plain span.
                    if (hightlightedMatch.Item2 > lastIndex)
                        formattedText.AddSpan(originalText.Substring(lastIndex, hightlightedMatch.Item2 - lastIndex));

                    // The highlighted text is cut from the original, so its casing is kept even
                    // though matching ignores case.
                    formattedText.AddSpan(originalText.Substring(hightlightedMatch.Item2, hightlightedMatch.Item1.Length), highlightingColor, highlighingtFont);

                    lastIndex = hightlightedMatch.Item2 + hightlightedMatch.Item1.Length;
                }
                if (lastIndex < originalText.Length)
                    formattedText.AddSpan(originalText.Substring(lastIndex));
                label.SetFormattedText(formattedText);
            }
        }

        // parses the original text to return any matches with queryParts
        static IEnumerable<Tuple<string, int>> GetMatches(string originalText, string[] queryParts)
        {
            // Each pass searches from lastIndex for every term and keeps the earliest hit, the
            // first listed term winning a tie; the next pass starts after it. For "abcabc" with
            // terms "bc" and "a": "a" at 0, "bc" at 1, "a" at 3, "bc" at 4, then none.
            int lastIndex = 0;
            while (true)
            {
                int minMatch = -1;
                string foundPart = "";
                foreach (var queryPart in queryParts)
                {
                    // An empty term would be found at lastIndex on every pass and never move it
                    // forward.
                    if (string.IsNullOrWhiteSpace(queryPart))
                        continue;

                    var matchIndex = originalText.IndexOf(queryPart, lastIndex, StringComparison.CurrentCultureIgnoreCase);
                    if (matchIndex >= 0)
                    {
                        if (minMatch == -1 || matchIndex < minMatch)
                        {
                            minMatch = matchIndex;
                            foundPart = queryPart;
                        }
                    }
                }
                if (minMatch >= 0)
                {
                    yield return new Tuple<string, int>(foundPart, minMatch);
                    lastIndex = minMatch + foundPart.Length;
                }
                else
                {
                    break;
                }
            }
            yield break;
        }

    }
}
