/*
 * Lays out a run's text as line fragments and paints those fragments as WPF text. LayoutInline
 * hands margin, border and padding spacing to the span base class, and FitText does the text
 * itself. FitText walks the characters from the given offset and closes a fragment at whitespace
 * changes, newlines, tabs, style-override limits and surrogates, or when the remaining width
 * overflows. While painting, fragments with matching font, foreground and effect are batched into
 * groups in line.DeferredText. These groups stay pending across successive runs on the same line.
 * PaintDefferedText then emits them as one TextBlock plus decoration lines and clears the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.WPF.Core;
using C1.WPF.RichTextBox.Documents;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace C1.WPF.RichTextBox
{
    public class C1RunView : C1SpanView
    {
        /// <summary>
        /// These three values let a fixed-width gap be painted as a single Arial space scaled to
        /// the gap's width.
        /// </summary>
        static readonly FontFamily whitespaceFont = new FontFamily("Arial");
        static readonly uint whitespaceFontPack = TextHelper.PackFont(TextHelper.EncodeFamily(whitespaceFont), TextHelper.EncodeWeight(FontWeights.Normal), TextHelper.EncodeStyle(FontStyles.Normal));
        /// <summary>
        /// Font size per unit of space width at size 10. For example, if a space measured 2.5 at
        /// size 10, the ratio is 4, and a 12-pixel tab becomes a space at font size 48, which is
        /// about 12 pixels wide.
        /// </summary>
        static readonly double whitespaceRatio = 10 / TextHelper.Measure(' ', '\0', '\0', whitespaceFontPack, 10d);


        public C1RunView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }

        /// <summary>
        /// Returns the position where layout of the next inline should resume. The base call before
        /// FitText adds left spacing when position is ContentStart. The base call after it adds
        /// right spacing once FitText has reached ContentEnd. The base call's own return value is
        /// ignored.
        /// </summary>
        internal override C1TextPointer LayoutInline(C1Line line, C1TextPointer position, LayoutContext context)
        {
            var run = position.Element as C1Run;
            // A position outside this run adds nothing to the line and skips to the run's end.
            if (!ReferenceEquals(run, Element))
            {
                return Element.ContentEnd;
            }

            base.LayoutInline(line, position, context);

            // A collapsed run adds no text fragments, and layout steps past its end.
            if (Element.IsCollapsed)
            {
                return Element.ContentEnd.GetPositionAtOffset(1);
            }

            position = FitText(line, run, position.Offset, context);

            base.LayoutInline(line, position, context);

            // A fully placed run steps one past ContentEnd so the caller moves to the next
            // element. A partly placed run returns the mid-run pointer, so the next line resumes
            // from there.
            return !(position == Element.ContentEnd) ? position : Element.ContentEnd.GetPositionAtOffset(1);
        }

        /// <summary>
        /// Appends fragments to the line until it is full, a break is forced, or the text ends. It
        /// returns a pointer to the first character that was not placed.
        /// </summary>
        private C1TextPointer FitText(C1Line line, C1Run run, int offset, LayoutContext context)
        {
            var fontPack = TextHelper.PackFont(run.FontFamilyCode, run.FontWeightCode, run.FontStyleCode);
            var fontSize = run.FontSize;
            var space = TextHelper.Measure(' ', '\0', '\0', fontPack, fontSize);
            C1TextElementStyle styleOverride = null;

            // With no presenter both flags are false, so an overflow always breaks at the
            // overflowing character.
            var target = context.ViewManager.Presenters.LastOrDefault()?.Instance;
            var isSoftWrap = target?.contentTextWrapping == TextWrapping.WrapWithOverflow;
            var hyphenBreak = target?.contentTextWrapping == TextWrapping.Wrap;
            var fragment = line.Fragments.LastOrDefault();
            // If the previous fragment is left spacing marked NoBreakAfter, one more fragment is
            // added even when the line is already full. This keeps padding or a border attached to
            // its text.
            var forceFragement = fragment != null && fragment.NoBreakAfter;

            // The | binds tighter than &&, so this reads (room left OR forced) AND no forced
            // break.
            while ((line.Width < line.AvailableWidth) | forceFragement && !line.ForceBreak)
            {
                forceFragement = false;
                // The style override in effect at offset, and the position where that override
                // ends.
                context.NextStyleOverride(new C1TextPointer(run, offset), out var position, out var nextStyleOverride);

                // When nothing is left, windowWidth is zero or negative and the overflow test
                // below never fires, so the fragment takes everything up to the next boundary.
                var windowWidth = line.AvailableWidth - line.TotalWidth;

                var fragmentNode = new C1LineFragment(this)
                {
                    StartOffset = offset,
                    Whitespace = offset >= run.Text.Length || char.IsWhiteSpace(run.Text[offset]),
                    StyleOverride = nextStyleOverride
                };

                // Offset just after the last Japanese character in this fragment, or -1 if there
                // is none.
                var lastWordBreak = -1;

                // Font metrics are recomputed only when the override changes. The fragment's font
                // codes already reflect its StyleOverride.
                if (nextStyleOverride != styleOverride)
                {
                    styleOverride = nextStyleOverride;
                    fontPack = TextHelper.PackFont(fragmentNode.FontFamilyCode, fragmentNode.FontWeightCode, fragmentNode.FontStyleCode);
                    fontSize = fragmentNode.FontSize;
                    space = TextHelper.Measure(' ', '\0', '\0', fontPack, fontSize);
                }

                // The fragment stops where the override ends if that point is inside this run, and
                // otherwise at the end of the text.
                var endOffset = ReferenceEquals(position.Element, run) ? position.Offset : run.Text.Length;

                for (; offset < endOffset; offset++)
                {
                    var current = run.Text[offset];
                    var isJapanese = TextHelper.IsJapaneseCharacter(current);

                    // Not combining LF with CR on line layouting because that will cause unsynchronization between runs and their line fragments.
                    if (current == '\n')
                    {
                        // A newline always starts its own fragment. If characters are already
                        // collected, the fragment closes before the newline.
                        if (offset != fragmentNode.StartOffset)
                        {
                            break;
                        }

                        offset++;
                        // The newline is consumed with the width of one space and forces the line
                        // to end.
                        fragmentNode.Width += space;
                        line.ForceBreak = true;
                        fragmentNode.Whitespace = true;
                        fragmentNode.FixedWidth = true;
                        break;
                    }

                    if (current == '\t')
                    {
                        // Like a newline, a tab gets a fragment to itself.
                        if (offset != fragmentNode.StartOffset)
                        {
                            break;
                        }

                        // Calculate tab size relative to left edge of viewport.
                        var width = space * ViewManager.TabSize;
                        // IEEERemainder returns a value between -width/2 and width/2. Take space 4
                        // and TabSize 4, so width is 16. TotalWidth 20 gives remainder 4 and a tab
                        // width of 12, reaching 32. TotalWidth 28 gives remainder -4, which is at
                        // or below -3.6, so the tab width is 4, reaching 32. TotalWidth 30 gives
                        // remainder -2, so the tab width is 18, reaching 48. A stop closer than
                        // 0.9 of a space is skipped.
                        var remainder = Math.IEEERemainder(line.TotalWidth, width);
                        if (remainder > -space * 0.9)
                        {
                            fragmentNode.Width = width - remainder;
                        }
                        else
                        {
                            fragmentNode.Width = -remainder;
                        }

                        fragmentNode.Tab = true;
                        fragmentNode.Whitespace = true;
                        fragmentNode.FixedWidth = true;

                        offset++;
                        break;
                    }

                    // A change between whitespace and non-whitespace closes the fragment, so words
                    // and gaps become separate fragments.
                    if (char.IsWhiteSpace(current) != fragmentNode.Whitespace)
                    {
                        break;
                    }

                    // A low surrogate is consumed without being measured, and it closes the
                    // fragment.
                    if (current.IsLowSurrogate())
                    {
                        offset++;
                        break;
                    }

                    if (isJapanese)
                    {
                        // A break is allowed after each Japanese character.
                        lastWordBreak = offset + 1;
                        line.HasJapaneseCharacter = true;
                    }

                    // The running width is passed in and the updated width is returned.
                    fragmentNode.Width = TextHelper.Measure(run.Text, fontPack, fontSize, offset, fragmentNode.Width);
                    if ((((windowWidth > 0) && (fragmentNode.Width > windowWidth))))
                    {
                        // A break happens unless soft wrapping applies to a single word with no
                        // earlier whitespace on the line and no Japanese break point. In that case
                        // the word keeps growing past the window.
                        if (((!isSoftWrap) || (line.HasWhitespace)) || (isJapanese) || ((lastWordBreak != -1) && (lastWordBreak < offset)))
                        {
                            if (hyphenBreak || isSoftWrap)
                            {
                                // The break moves back to just after the last Japanese character
                                // in this fragment.
                                if(!isJapanese && lastWordBreak != -1 && lastWordBreak < offset)
                                {
                                    offset = lastWordBreak;
                                }
                                // The offset > 0 guard keeps run.Text[offset - 1] in range.
                                if (offset > 0 && TextHelper.IsJapanesePunctuation(current) && TextHelper.IsJapaneseCharacter(run.Text[offset - 1]))
                                {
                                    // adjust offset to handle special case of Japanese quotation mark.
                                    // if the current character is the last Japanese quotation mark,
                                    // the adjusted offset will always be before all consecutive Japanese quotation mark.
                                    if (offset > 1)
                                    {
                                        if (!TextHelper.IsJapanesePunctuation(run.Text[offset - 2]))
                                        {
                                            offset--;
                                        }
                                    }
                                    else
                                    {
                                        // Offset is 1, will be able to be moved to 0.
                                        offset--;
                                    }
                                }
                                // When the line already holds whitespace and there is no Japanese
                                // break point, the offset returns to the fragment's start. The
                                // increment below then leaves exactly one character in this
                                // fragment.
                                if (line.HasWhitespace && lastWordBreak == -1)
                                {
                                    offset = fragmentNode.StartOffset;
                                }
                            }
                            // The overflowing character, or the chosen break character, stays in
                            // this fragment, with the low half of a surrogate pair.
                            offset++;
                            // The two halves of a surrogate pair are never split across fragments.
                            if (offset < endOffset && char.IsHighSurrogate(run.Text[offset - 1]) && char.IsLowSurrogate(run.Text[offset]))
                            {
                                offset++;
                            }
                            break;
                        }
                    }
                }

                line.Add(fragmentNode);

                if (fragmentNode.Whitespace)
                {
                    line.HasWhitespace = true;
                }

                // Length is set after line.Add, from the offset at which the loop stopped.
                fragmentNode.Length = offset - fragmentNode.StartOffset;

                // For this font family, the width is measured again over the whole substring at
                // once instead of by accumulation. Newline and tab fragments keep their computed
                // width.
                if (run.FontFamily.Source.Equals("Yu Gothic UI") && fragmentNode.Width > 0 && !fragmentNode.FixedWidth)
                {
                    fragmentNode.Width = TextHelper.Measure(run.Text.Substring(fragmentNode.StartOffset, fragmentNode.Length), run.FontFamily, run.FontWeight, run.FontStyle, run.FontSize).Width;
                }

                // Reaching the end of the text stops the loop even if room remains. The returned
                // pointer then equals ContentEnd.
                if (offset >= run.Text.Length)
                {
                    break;
                }
            }

            return new C1TextPointer(run, offset);
        }

        /// <summary>
        /// Queues this run's fragments into DeferredText groups, starting at start. The groups are
        /// flushed once a non-run fragment or the line's end follows.
        /// </summary>
        internal override void PaintInlineOverride(C1PaintingContext context, C1Line line, int start)
        {
            // A line that is already painted and needs no relayout is left as it is.
            if (line.ValidPaint && !line.NeedsRefreshLayout)
            {
                return;
            }

            base.PaintInlineOverride(context, line, start);

            var i = start;
            var count = line.Fragments.Count();
            for (; i < count; i++)
            {
                var fragment = line.Fragments.ElementAt(i);

                // Try to move any whitespace to left if possible.
                if (fragment.Text.Length > 0 && fragment.Whitespace)
                {
                    // Whitespace with text is marked FixedWidth, so it is painted as a sized space
                    // and never merged into a text group.
                    fragment.FixedWidth = true;
                }

                // The first fragment that belongs to another element ends this run's part of the
                // line.
                if (!ReferenceEquals(fragment.Element as C1Run, Element))
                {
                    break;
                }

                // Try optimizing textblock runs when possible.
                var textBlock = line.DeferredText.LastOrDefault();
                var fragment0 = textBlock?.Last();
                // A fragment joins the last group only if both are auto-aligned, share the effect,
                // font and foreground, and neither is FixedWidth. A mismatch in font or foreground
                // alone starts a new group in the same pending TextBlock. A different effect or
                // alignment flushes the pending text first.
                if (fragment0 != null && fragment0.VerticalAlignment == C1VerticalAlignment.Auto && fragment.VerticalAlignment == C1VerticalAlignment.Auto && ReferenceEquals(fragment0.TextEffect, fragment.TextEffect))
                {
                    if (fragment0.FontSize == fragment.FontSize && fragment0.FontWeightCode == fragment.FontWeightCode && fragment0.FontFamilyCode == fragment.FontFamilyCode && fragment0.FontStyleCode == fragment.FontStyleCode && ReferenceEquals(fragment0.Foreground, fragment.Foreground) && !fragment0.FixedWidth && !fragment.FixedWidth)
                    {
                        textBlock.Add(fragment);
                    }
                    else
                    {
                        line.DeferredText.Add(new List<C1LineFragment> { fragment });
                    }
                }
                else
                {
                    PaintDefferedText(context, line);
                    line.DeferredText.Add(new List<C1LineFragment> { fragment });
                }
            }

            // On relayout of a canvas that is already painted, only the decoration Line shapes are
            // rebuilt, from the groups still pending. The pending text is not flushed in this
            // branch.
            if (line.NeedsRefreshLayout && line.Canvas.Children.Count > 0)
            {
                // Remove old underlines/line-throughs.
                foreach (var child in line.Canvas.Children.OfType<Line>().ToList())
                {
                    line.Canvas.Children.Remove(child);
                }

                // Repaint underlines/line-throughs.
                foreach (var fragmentRun in line.DeferredText)
                {
                    foreach (var run in Algorithms.GroupSequences(fragmentRun, (c1, c2) => ReferenceEquals(c1.TextDecorations, c2.TextDecorations)).ToList())
                    {
                        DrawTextDecorations(context, line, run);
                    }
                }
            }
            else if (i >= count || !(line.Fragments.ElementAt(i).Element is C1Run))
            {
                PaintDefferedText(context, line);
            }
        }

        /// <summary>
        /// Builds one TextBlock from every pending group and paints it at the first fragment's
        /// position. It then clears DeferredText. An empty list paints nothing.
        /// </summary>
        private static void PaintDefferedText(C1PaintingContext context, C1Line line)
        {
            if (line.DeferredText.Count == 0)
            {
                return;
            }

            var first = line.DeferredText.First().First();
            var textBlock = new TextBlock();
            // note: italic configured on style for some fonts (like: Webdings) crash on Wpf environment,
            // so we initialize the font family first.
            textBlock =
                TextHelper.CreateTextBlock(
                    null,
                    new FontFamily(""),
                    FontWeights.Normal,
                    FontStyles.Normal,
                    null,
                    LineStackingStrategy.BlockLineHeight,
                    Math.Floor(first.Height));
            textBlock.Effect = first.TextEffect;
            Typography.SetKerning(textBlock, false);

            foreach (var run in line.DeferredText)
            {
                var fragment0 = run.First();

                // A normal group becomes one Run with its concatenated text. A fixed-width group
                // becomes a single italic Arial space whose font size is the first fragment's
                // width times whitespaceRatio. A zero-width gap is left out.
                if (!fragment0.FixedWidth)
                {
                    textBlock.Inlines.Add(
                        new Run
                        {
                            FontSize = fragment0.FontSize,
                            FontWeight = fragment0.FontWeight,
                            FontFamily = fragment0.FontFamily,
                            FontStyle = fragment0.FontStyle,
                            Foreground = fragment0.Foreground,
                            Text = Aggregate(run)
                        });
                }
                else if (fragment0.Width > 0)
                {
                    textBlock.Inlines.Add(new Run
                    {
                        FontFamily = whitespaceFont,
                        FontWeight = FontWeights.Normal,
                        FontStyle = FontStyles.Italic,
                        FontSize = fragment0.Width * whitespaceRatio,
                        Text = " "
                    });
                }

                // Draw underlines/line-throughs.
                foreach (var group in Algorithms.GroupSequences(run, (c1, c2) => ReferenceEquals(c1.TextDecorations, c2.TextDecorations)).ToList())
                {
                    DrawTextDecorations(context, line, group);
                }
            }

            context.PaintInline(line, first.RelativeLeft, first.RelativeTop, C1PaintLayer.Text, textBlock);
            line.DeferredText.Clear();
        }

        /// <summary>
        /// Concatenates the fragment texts in order, so an empty sequence gives an empty string.
        /// </summary>
        private static string Aggregate(IEnumerable<C1LineFragment> fragments)
        {
            var builder = new StringBuilder();
            foreach (var fragment in fragments)
            {
                var text = fragment.Text;
                builder.Append(text);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Draws each decoration of the first fragment as a horizontal Line across the summed width
        /// of all fragments. Position, font and colour come from that first fragment.
        /// </summary>
        private static void DrawTextDecorations(C1PaintingContext context, C1Line line, IEnumerable<C1LineFragment> fragmentRun)
        {
            var fragment = fragmentRun.First();
            var textDecorations = fragment.TextDecorations;
            if (textDecorations == null)
            {
                return;
            }

            var left = fragment.RelativeLeft;
            var width = fragmentRun.Aggregate(0d, (acc, f) => acc + f.Width);

            // The underline sits 0.15 of the font size below the baseline, so at size 20 it is 3
            // pixels lower.
            const double ratio = 0.15d;

            // Converts a length to pixels: Font multiplies by the font size, Line by the line
            // height, and Pixel or any other unit is used as is.
            Func<double, C1TextDecorationUnit, double> valueConverter = (length, unit) =>
            {
                switch (unit)
                {
                    case C1TextDecorationUnit.Font:
                        return length * fragment.FontSize;
                    case C1TextDecorationUnit.Line:
                        return length * fragment.Parent.Height;
                    case C1TextDecorationUnit.Pixel:
                    default:
                        return length;
                }
            };

            foreach (var textDecoration in textDecorations)
            {
                var top = 0d;

                switch (textDecoration.Location)
                {
                    case C1TextDecorationLocation.Line:
                        // Line location uses the top of the line canvas, not the fragment.
                        top = 0d;
                        break;
                    case C1TextDecorationLocation.Baseline:
                        top = fragment.RelativeTop + fragment.Baseline;
                        break;
                    case C1TextDecorationLocation.OverLine:
                        top = fragment.RelativeTop;
                        break;
                    case C1TextDecorationLocation.Strikethrough:
                        top = fragment.RelativeTop + fragment.Baseline - fragment.XHeight / 2;
                        break;
                    case C1TextDecorationLocation.Underline:
                        top = fragment.RelativeTop + fragment.Baseline + fragment.FontSize * ratio;
                        break;
                }

                top += valueConverter(textDecoration.LocationOffset, textDecoration.LocationOffsetUnit);

                // draw a crisp line.
                top = Math.Round(top - 0.5) + 0.5;

                var line0 = new Line
                {
                    Stroke = fragment.Foreground,
                    StrokeThickness = Math.Ceiling(valueConverter(textDecoration.Thickness, textDecoration.ThicknessUnit)),
                    X1 = (line.IsRTL ? line.TotalWidth - left - line.PunctuationWidth : left),
                    X2 = (line.IsRTL ? line.TotalWidth - left - line.PunctuationWidth - width : left + width),
                    Y1 = top,
                    Y2 = top,
                };

                if (textDecoration.Style != null)
                {
                    line0.ApplyStyle(textDecoration.Style);
                }

                // The coordinates are already relative to the line, so the shape is placed at 0,0.
                context.PaintInline(line, 0, 0, C1PaintLayer.Text, line0);
            }
        }
    }
}
