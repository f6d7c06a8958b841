/*
 * Extension methods that apply text, styling and search-term highlighting to an Android TextView.
 * Highlight reads the view's current text and asks GetHighLightMatches for (query, start index)
 * pairs sorted by position. It then rebuilds the text as a SpannableStringBuilder in which matched
 * runs get the highlight color and font and the gaps between them stay plain. Depending on the
 * mode, matches come from GetMatches for every occurrence, from IndexOf or LastIndexOf for a
 * single one, or from a whole-word regex that GetPatternFromHighLightMode builds from the RegexEx
 * patterns.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace C1.Android.Core
{
    internal static class LabelEx
    {
        #region Text

        public static string GetText(this TextView label)
        {
            return label.Text;
        }

        public static void SetText(this TextView label, string text)
        {
            label.Text = text;
        }

        #endregion Text


        #region Text styling

        /// <summary>
        /// Only WordWrap allows several lines; every other mode makes the view single-line. Only
        /// TailTruncation also sets an end ellipsis, so the other modes keep whatever Ellipsize
        /// value the view already had.
        /// </summary>
        public static void SetLineBreakMode(this TextView label, LineBreakModeEx lineBreakMode)
        {
            if (lineBreakMode == LineBreakModeEx.WordWrap)
            {
                label.SetSingleLine(false);
            }
            else
            {
                label.SetSingleLine(true);

                if (lineBreakMode == LineBreakModeEx.TailTruncation)
                {
                    label.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
                }
            }
        }

        public static void SetForeground(this TextView label, Color? color)
        {
            // A null color leaves the view's current text color untouched.
            if (color.HasValue)
            {
                label.SetTextColor(color.Value);
            }
        }

        public static void SetTextAlignment(this TextView label, TextAlignment alignement)
        {
            label.TextAlignment = alignement;
        }

        public static void SetAlignments(this TextView label, GravityFlags horizontalAlignment, GravityFlags verticalAlignment)
        {
            // Horizontal and vertical gravity use separate bits, so OR-ing them gives one combined
            // gravity, e.g. CenterHorizontal | Top.
            label.Gravity = horizontalAlignment | verticalAlignment;
        }

        public static void SetMargin(this TextView label, C1Thickness thickness)
        {
            // The thickness is applied as relative padding (start, top, end, bottom), so Left
            // becomes the start edge and changes sides in right-to-left layouts. Fractions are
            // truncated, e.g. 2.7 becomes 2.
            label.SetPaddingRelative((int)thickness.Left, (int)thickness.Top, (int)thickness.Right, (int)thickness.Bottom);
        }

        public static void SetFormattedText(this TextView label, SpannableStringBuilder formattedText)
        {
            label.TextFormatted = formattedText;
        }

        public static void SetFont(this TextView label, C1Font font)
        {
            // The TextView.TextSize setter reads the value as scaled pixels (sp).
            label.TextSize = (float)font.FontSize;
            label.Typeface = font.Typeface;
        }
        #endregion Text Styling


        #region Highlighting text

        /// <summary>
        /// When no match is found the method returns without touching the view, so the existing
        /// text and any earlier formatting stay as they were.
        /// </summary>
        public static void Highlight(this TextView label, string[] highlightingStrings, Color? highlightingColor, C1Font highlighingtFont, HighLightMode highLightMode = HighLightMode.HighLightAll, bool isMatchCase = false, bool isMatchWholeWord = false)
        {
            string text = label.GetText();
            Tuple<string, int>[] matches = GetHighLightMatches(text, highlightingStrings, highLightMode, isMatchCase, isMatchWholeWord).ToArray();
            if (matches.Length > 0)
            {
                SpannableStringBuilder formattedText = new SpannableStringBuilder();

                // matchIndex marks the end of the text already emitted. Matches arrive in
                // ascending start order, so gaps are always taken from this point forward.
                int matchIndex = 0;
                foreach (Tuple<string, int> matchPair in matches)
                {
                    // E.g. text "abcabc" with matches ("bc",1) and ("bc",4) emits plain "a",
                    // highlighted "bc", plain "a" and highlighted "bc". matchIndex is then 6, so
                    // nothing trails.
                    int stringSegmentStartIndex = 0;
                    if (matchPair.Item2 > matchIndex)
                    {
                        formattedText.AddSpan(text.Substring(matchIndex, matchPair.Item2 - matchIndex));
                    }
                    else if (matchPair.Item2 < matchIndex)
                    {
                        // A match that starts inside text already emitted is clipped by skipping
                        // the overlap. E.g. in "abcde" with ("abc",0) and ("cd",2), "abc" is
                        // emitted first and matchIndex becomes 3, so only "d" is highlighted for
                        // the second match.
                        stringSegmentStartIndex = matchIndex - matchPair.Item2;
                    }
                    // A match fully covered by an earlier one, or a zero-length query, emits
                    // nothing and leaves matchIndex unchanged.
                    if (matchPair.Item1.Length > stringSegmentStartIndex)
                    {
                        formattedText.AddSpan(text.Substring(matchPair.Item2 + stringSegmentStartIndex, matchPair.Item1.Length - stringSegmentStartIndex), highlightingColor, highlighingtFont);
                        matchIndex = matchPair.Item2 + matchPair.Item1.Length;
                    }
                }

                // Appends the plain text left after the last highlighted run.
                if (matchIndex < text.Length)
                {
                    formattedText.AddSpan(text.Substring(matchIndex));
                }

                label.SetFormattedText(formattedText);
            }
        }

        /// <summary>
        /// Collects (query, index) pairs for every query part. Results are sorted by position
        /// across parts.
        /// </summary>
        private static IEnumerable<Tuple<string, int>> GetHighLightMatches(string originalText, string[] queryParts, HighLightMode highLightMode, bool isMatchCase = false, bool isMatchWholeWord = false)
        {
            List<Tuple<string, int>> matches = new List<Tuple<string, int>>();
            // Plain search uses ordinal ignore-case comparison, which mirrors the IgnoreCase
            // option used for whole-word regex search.
            StringComparison comparison = isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            foreach (string queryPart in queryParts)
            {
                switch (highLightMode)
                {
                    case HighLightMode.HighLightAll:
                        // Each part is searched on its own, so occurrences of different parts are
                        // only interleaved by the final sort.
                        matches.AddRange(GetMatches(originalText, new[] { queryPart }, isMatchCase, isMatchWholeWord));
                        break;
                    case HighLightMode.HighLightFirst:
                    case HighLightMode.HighLightLast:

                        if (isMatchWholeWord)
                        {
                            // For whole-word first/last, every match of the anchored regex is
                            // added. The start pattern can only match at index 0, and the end
                            // pattern only at the end of the text.
                            Regex regEx = new Regex(GetPatternFromHighLightMode(highLightMode, queryPart), isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);

                            if (regEx.IsMatch(originalText))
                            {
                                foreach (Match match in regEx.Matches(originalText))
                                {
                                    matches.Add(new Tuple<string, int>(queryPart, match.Index));
                                }
                            }

                            // Here continue moves to the next query part and skips the
                            // IndexOf/LastIndexOf search below.
                            continue;
                        }

                        if (highLightMode == HighLightMode.HighLightFirst)
                        {
                            int foundMatchIndex = originalText.IndexOf(queryPart, 0, comparison);
                            if (foundMatchIndex != -1)
                            {
                                matches.Add(new Tuple<string, int>(queryPart, foundMatchIndex));
                            }
                        }
                        else if (highLightMode == HighLightMode.HighLightLast)
                        {
                            int foundMatchIndex = originalText.LastIndexOf(queryPart, originalText.Length, comparison);
                            // A zero-length query is not recorded in last-match mode.
                            if (foundMatchIndex != -1 && queryPart.Length > 0)
                            {
                                matches.Add(new Tuple<string, int>(queryPart, foundMatchIndex));
                            }
                        }
                        break;
                }
            }

            // OrderBy is stable, so matches at the same index keep the order in which the query
            // parts were listed.
            return matches.OrderBy(m => m.Item2);
        }

        /// <summary>
        /// Scans from left to right. Each pass yields the earliest occurrence of any part at or
        /// after previousIndex, then resumes just past it, so the returned matches never overlap.
        /// Blank parts are ignored. With whole-word on, a part's regex matches are yielded at once
        /// and the part is left out of the scan, so the loop stops after one pass.
        /// </summary>
        private static IEnumerable<Tuple<string, int>> GetMatches(string originalText, string[] queryParts, bool isMatchCase = false, bool isMatchWholeWord = false)
        {
            int previousIndex = 0;

            while (true)
            {
                int firstIndex = -1;
                string firstQueryPart = "";

                foreach (string queryPart in queryParts)
                {
                    if (!string.IsNullOrWhiteSpace(queryPart))
                    {
                        if (isMatchWholeWord)
                        {
                            Regex regEx = new Regex(GetPatternFromHighLightMode(HighLightMode.HighLightAll, queryPart), isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);

                            if (regEx.IsMatch(originalText))
                            {
                                var matchCollection = regEx.Matches(originalText);
                                foreach (Match match in matchCollection)
                                {
                                    yield return new Tuple<string, int>(queryPart, match.Index);
                                }
                            }

                            continue;
                        }
                        else
                        {
                            int foundIndex = originalText.IndexOf(queryPart, previousIndex, isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
                            if (foundIndex >= 0)
                            {
                                // On a tie only a strictly smaller index replaces the current
                                // pick, so the part listed first wins.
                                if (firstIndex == -1 || foundIndex < firstIndex)
                                {
                                    firstIndex = foundIndex;
                                    firstQueryPart = queryPart;
                                }
                            }
                        }
                    }
                }

                if (firstIndex < 0)
                {
                    break;
                }
                else
                {
                    yield return new Tuple<string, int>(firstQueryPart, firstIndex);
                    // E.g. part "aa" in "aaaa" is found at 0, the scan resumes at 2, finds it at
                    // 2, resumes at 4 and then stops, giving two non-overlapping matches.
                    previousIndex = firstIndex + firstQueryPart.Length;
                }
            }
        }

        /// <summary>
        /// Regex.Escape makes the query match literally (e.g. "a.b" becomes a\.b) before it is
        /// placed at {0} in the RegexEx pattern for the mode.
        /// </summary>
        private static string GetPatternFromHighLightMode(HighLightMode mode, string query)
        {
            string pattern = string.Empty;
            switch (mode)
            {
                case HighLightMode.HighLightAll:
                    pattern = string.Format(RegexEx.REGEX_CONTAINS_PATTERN, Regex.Escape(query));
                    break;
                case HighLightMode.HighLightFirst:
                    pattern = string.Format(RegexEx.REGEX_STARTSWITH_PATTERN, Regex.Escape(query));
                    break;
                case HighLightMode.HighLightLast:
                    pattern = string.Format(RegexEx.REGEX_ENDSWITH_PATTERN, Regex.Escape(query));
                    break;
            }
            return pattern;
        }
        #endregion Highlighting

    }
}
