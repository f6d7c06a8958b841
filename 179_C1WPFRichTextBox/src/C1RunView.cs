/*
 * Lays out and paints the text of a single run. During layout, LayoutInline lets the span base add
 * left and right margin, border and padding, while FitText cuts the run's text into line
 * fragments. The cuts fall at whitespace changes, newlines, tabs, style-override boundaries and
 * the line's remaining width, and FitText returns where the next line must resume. During
 * painting, fragments are merged into groups in line.DeferredText, and PaintDefferedText flushes
 * those groups as one TextBlock. Fixed-width whitespace is drawn as a space scaled through
 * whitespaceRatio, and decorations are drawn as separate Line shapes for each run of equal
 * decorations.
 */
using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace C1.WPF.RichTextBox
{
    public class C1RunView : C1SpanView
    {
        public C1RunView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }

        static readonly FontFamily whitespaceFont = new FontFamily("Arial");
        static readonly uint whitespaceFontPack = TextHelper.PackFont(TextHelper.EncodeFamily(whitespaceFont), TextHelper.EncodeWeight(FontWeights.Normal), TextHelper.EncodeStyle(FontStyles.Normal));
        /// <summary>
        /// Font size per unit of width for a normal Arial space: a space of width w is drawn at
        /// size w * whitespaceRatio. If a space measured 2.5 at size 10, the ratio would be 4, and
        /// a 20-wide tab would be painted as a space at size 80.
        /// </summary>
        static readonly double whitespaceRatio = 10.0 / TextHelper.Measure(' ', '\0', '\0', whitespaceFontPack, 10.0);

        internal override C1TextPointer LayoutInline(C1Line line, C1TextPointer position, LayoutContext context)
        {
            var run = position.Element as C1Run;

            // A position inside another element has nothing to lay out here, so the caller is sent
            // to the end of this run.
            if (run != Element)
            {
                return Element.ContentEnd;
            }

            // The base adds the left margin, border and padding fragments only when the position
            // is the run's content start; its return value is not needed here.
            base.LayoutInline(line, position, context);
            // A collapsed run gets no fragments and no spacing; stepping one past ContentEnd
            // leaves the run entirely.
            if (Element.IsCollapsed)
            {
                return Element.ContentEnd.GetPositionAtOffset(1);
            }

            position = FitText(line, run, position.Offset, context);
            // Called again with the fitted position so the right padding, border and margin are
            // appended only when the text was consumed up to ContentEnd.
            base.LayoutInline(line, position, context);

            // Once all text is placed, step one past ContentEnd so layout continues after this
            // run; otherwise the returned position is where the next line restarts inside the run.
            if (position == Element.ContentEnd)
            {
                return Element.ContentEnd.GetPositionAtOffset(1);
            }
            return position;
        }

        /// <summary>
        /// Appends fragments to the line until it is full, force-broken, or the run's text ends.
        /// Each fragment is all whitespace or all non-whitespace, has a single style override, and
        /// stops at a newline, tab, surrogate pair or width overflow. The returned pointer marks
        /// the first character that was not placed.
        /// </summary>
        private C1TextPointer FitText(C1Line line, C1Run run, int offset, LayoutContext context)
        {
            var fontPack = TextHelper.PackFont(run.FontFamilyCode, run.FontWeightCode, run.FontStyleCode);
            var fontSize = run.FontSize;
            var tabSpace = TextHelper.Measure(' ', '\0', '\0', fontPack, fontSize);

            C1TextElementStyle styleOverride = null;
            var lastFragment = line.Fragments.LastOrDefault();
            // A preceding fragment marked NoBreakAfter, such as a span's left spacing, forces at
            // least one fragment onto this line even if it is already full.
            var forceNextFragment = lastFragment != null && lastFragment.NoBreakAfter;

            while ((line.Width < line.AvailableWidth || forceNextFragment) && !line.ForceBreak)
            {
                forceNextFragment = false;

                C1TextPointer next;
                C1TextElementStyle nextStyleOverride;
                // Gives the next style-override boundary at or after offset and the override that
                // applies from offset.
                context.NextStyleOverride(
                    new C1TextPointer(run, offset),
                    out next,
                    out nextStyleOverride);

                // Room left on the line before this fragment; the inner loop compares the
                // fragment's accumulated width against it.
                double available = line.AvailableWidth - line.TotalWidth;

                var fragment = new C1LineFragment(this)
                {
                    StartOffset = offset,
                    Whitespace = offset >= run.Text.Length || Char.IsWhiteSpace(run.Text[offset]),
                    StyleOverride = nextStyleOverride
                };

                // When the override changes, the font, size and space width are reread from the
                // fragment, which reflects its StyleOverride.
                if (nextStyleOverride != styleOverride)
                {
                    styleOverride = nextStyleOverride;
                    fontPack = TextHelper.PackFont(fragment.FontFamilyCode, fragment.FontWeightCode, fragment.FontStyleCode);
                    fontSize = fragment.FontSize;
                    tabSpace = TextHelper.Measure(' ', '\0', '\0', fontPack, fontSize);
                }

                // Characters are taken only up to the next override boundary when that boundary
                // lies inside this run.
                var end = next.Element == run ? next.Offset : run.Text.Length;
                for (; offset < end; offset++)
                {
                    var c = run.Text[offset];

                    if (c == '\n')
                    {
                        // A newline always starts its own fragment; if text precedes it, the
                        // current fragment closes first and the next iteration handles it.
                        if (offset != fragment.StartOffset) break;

                        offset++;
                        // The newline is consumed, takes the width of one space, and sets
                        // ForceBreak, which ends the outer loop.
                        fragment.Width += tabSpace;
                        line.ForceBreak = true;
                        fragment.Whitespace = fragment.FixedWidth = true;
                        break;
                    }
                    if (c == '\t')
                    {
                        if (offset != fragment.StartOffset) break;

                        // Tab stops lie every TabSize spaces. IEEERemainder gives the signed
                        // distance d from the nearest stop. If the next stop is closer than 0.9 of
                        // a space, it is skipped. Example with a space of 4 and TabSize 4, so
                        // stops every 16: at 10, d = -6, so width = 6 and the tab reaches 16. At
                        // 14, d = -2 > -3.6, so width = 18 and the tab reaches 32. At 5, d = 5, so
                        // width = 11 and the tab reaches 16.
                        var tabWidth = tabSpace * ViewManager.TabSize;
                        var position = line.TotalWidth;
                        var d = Math.IEEERemainder(position, tabWidth);

                        if (d > (-tabSpace * 0.9))
                        {
                            fragment.Width = tabWidth - d;
                        }
                        else
                        {
                            fragment.Width = -d;
                        }

                        fragment.Tab = true;
                        fragment.Whitespace = true;
                        fragment.FixedWidth = true;
                        offset++;
                        break;
                    }
                    // A change between whitespace and non-whitespace closes the fragment, keeping
                    // words and spaces in separate fragments.
                    if (Char.IsWhiteSpace(c) != fragment.Whitespace)
                    {
                        break;
                    }

                    // A low surrogate is taken unmeasured after its high surrogate and closes the
                    // fragment, so every surrogate pair ends the current fragment.
                    if (c.IsLowSurrogate())
                    {
                        offset++;
                        break;
                    }
                    // Measure returns the fragment width extended by the character at offset, so
                    // the width accumulates one character per step.
                    fragment.Width = TextHelper.Measure(run.Text, fontPack, fontSize, offset, fragment.Width);
                    if (fragment.Width > available)
                    {
                        // The overflowing character still joins the fragment, together with its
                        // low surrogate if one follows. Each fragment therefore holds at least one
                        // character, so the layout always advances.
                        offset++;
                        if (Char.IsHighSurrogate(c) && offset < end && Char.IsLowSurrogate(run.Text[offset]))
                        {
                            offset++;
                        }
                        break;
                    }
                }

                line.Add(fragment);
                // Length is set after the fragment is added to the line.
                fragment.Length = offset - fragment.StartOffset;

                // The run is finished even when space remains; the next element continues on this
                // line.
                if (offset >= run.Text.Length)
                {
                    break;
                }
            }

            return new C1TextPointer(run, offset);
        }

        /// <summary>
        /// Groups this run's fragments, from start onward, for painting. Consecutive baseline
        /// fragments with the same effect go into one TextBlock, and within it into runs of
        /// identical font and brush. The block is flushed when the alignment or effect changes,
        /// when the line ends, or when the next fragment does not belong to a run. Because
        /// DeferredText lives on the line, adjacent runs share a block.
        /// </summary>
        internal override void PaintInlineOverride(C1PaintingContext context, C1Line line, int start)
        {
            if (line.ValidPaint && !line.NeedsRefreshLayout)
            {
                return;
            }

            // The span base paints background and border boxes before the text is queued.
            base.PaintInlineOverride(context, line, start);

            var position = start;
            while (position < line.Fragments.Count())
            {
                var fragment = line.Fragments.ElementAt(position);
                if (fragment.Text.Length > 0)
                {
                    // Non-empty whitespace is marked fixed width, so it is painted as a sized
                    // space and is never merged with text.
                    if (fragment.Whitespace)
                    {
                        fragment.FixedWidth = true;
                    }
                }

                C1Run run;
                // Only this run's fragments are handled; the next element's view continues from
                // here.
                if ((run = fragment.Element as C1Run) != Element)
                {
                    break;
                }

                var last = line.DeferredText.LastOrDefault();
                var lfragment = (last != null ? last.Last() : null);

                if (lfragment != null && lfragment.VerticalAlignment == C1VerticalAlignment.Baseline && fragment.VerticalAlignment == C1VerticalAlignment.Baseline &&
                    lfragment.TextEffect == fragment.TextEffect)
                {
                    // A fragment is appended to the previous group only if font, size, weight,
                    // style and foreground match and neither fragment is fixed width. As a result,
                    // every group starting with a fixed-width fragment holds exactly that one
                    // fragment.
                    if (lfragment.FontSize == fragment.FontSize && 
                        lfragment.FontWeightCode == fragment.FontWeightCode &&
                        lfragment.FontFamilyCode == fragment.FontFamilyCode &&
                        lfragment.FontStyleCode == fragment.FontStyleCode &&
                        lfragment.Foreground == fragment.Foreground &&
                        !(lfragment.FixedWidth) && !(fragment.FixedWidth))
                    {
                        last.Add(fragment);
                    }
                    else
                    {
                        line.DeferredText.Add(new List<C1LineFragment> { fragment });
                    }
                }
                else
                {
                    // A different alignment or effect needs its own TextBlock, so the pending
                    // groups are painted first.
                    PaintDefferedText(context, line);
                    line.DeferredText.Add(new List<C1LineFragment> { fragment });
                }

                position++;
            }
            // On a layout refresh with existing visuals, all Line shapes on the canvas are removed
            // and decorations are redrawn for the groups still pending, without flushing their
            // text.
            if (line.NeedsRefreshLayout && line.Canvas.Children.Count > 0)
            {
                var lines = line.Canvas.Children.OfType<Line>().ToList();
                foreach (var l in lines)
                {
                    line.Canvas.Children.Remove(l);
                }
                foreach (var g in line.DeferredText)
                {
                    foreach (var f in g.GroupSequences((c1, c2) => c1.TextDecorations == c2.TextDecorations).ToList())
                    {
                        DrawTextDecorations(context, line, f);
                    }
                }
            }
            else
            {
                // The pending block is flushed only when no run fragment follows on the line;
                // otherwise the following run keeps adding to it.
                if (position >= line.Fragments.Count() || !(line.Fragments.ElementAt(position).Element is C1Run) )
                {
                    PaintDefferedText(context, line);
                }
            }
        }

        /// <summary>
        /// Turns all pending groups of the line into a single TextBlock at the first fragment's
        /// position. Each group becomes one inline, and decorations are drawn for each group. The
        /// list is then emptied.
        /// </summary>
        static void PaintDefferedText(C1PaintingContext context, C1Line line)
        {
            if (line.DeferredText.Count == 0)
            {
                return;
            }

            var firstFragment = line.DeferredText.First().First();

            var block = new TextBlock();
            // The line height is fixed to the first fragment's floored height, so all inlines
            // share one line box.
            block = TextHelper.CreateTextBlock(null, new FontFamily(""), FontWeights.Normal, FontStyles.Normal, null, LineStackingStrategy.BlockLineHeight, Math.Floor(firstFragment.Height));
            block.Effect = firstFragment.TextEffect;
            Typography.SetKerning(block, false);

            foreach (var fs in line.DeferredText)
            {
                var firstInFs = fs.First();

                // A text group becomes one WPF Run with the group's font and the concatenated text
                // of its fragments.
                if (!firstInFs.FixedWidth)
                {
                    block.Inlines.Add 
                    (
                        new System.Windows.Documents.Run
                        {
                            FontSize = firstInFs.FontSize,
                            FontWeight = firstInFs.FontWeight,
                            FontFamily = firstInFs.FontFamily,
                            FontStyle = firstInFs.FontStyle,
                            Foreground = firstInFs.Foreground,
                            Text = Aggregate(fs),
                        }
                    );
                }
                else if (firstInFs.Width > 0)
                {
                    block.Inlines.Add
                    (
                        new System.Windows.Documents.Run
                        {
                            FontFamily = whitespaceFont,
                            FontWeight = FontWeights.Normal,
                            FontStyle  = FontStyles.Italic,
                            FontSize = firstInFs.Width * whitespaceRatio,
                            Text = " ",
                        }
                    );
                }

                foreach (var f in fs.GroupSequences((c1, c2) => c1.TextDecorations == c2.TextDecorations).ToList())
                {
                    DrawTextDecorations(context, line, f);
                }

            }

            context.PaintInline(line, firstFragment.RelativeLeft, firstFragment.RelativeTop, C1PaintLayer.Text, block);

            // Emptying the list ensures the next flush starts a new block.
            line.DeferredText.Clear();
        }

        private static string Aggregate(IEnumerable<C1LineFragment> fragments)
        {
            var sb = new StringBuilder();
            foreach (var fragment in fragments)
            {
                var text = fragment.Text;
                sb.Append(text);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Draws each decoration of the sequence's first fragment as a horizontal Line spanning the
        /// summed width of the sequence; nothing is drawn when the decorations are null.
        /// </summary>
        private static void DrawTextDecorations(C1PaintingContext context, C1Line line, IEnumerable<C1LineFragment> fragmentRun)
        {
            var fragment = fragmentRun.First();
            var textDecos = fragment.TextDecorations;

            if (textDecos == null)
            {
                return;
            }

            double left  = fragment.RelativeLeft;
            double total = fragmentRun.Aggregate(0.0, (acc, f) => acc + f.Width);

            // underline decorations drawn in regards to font, not line
            const double UnderlineBaselineOffset = 0.15;

            // Converts a length by its unit: Font multiplies by the font size, for example 0.1 at
            // size 20 gives 2. Line multiplies by the line's height. Any other unit is used as
            // given.
            Func<double, C1TextDecorationUnit, double> CD = (length, unit) =>
            {
                switch (unit)
                {
                    case C1TextDecorationUnit.Font:
                        return length * fragment.FontSize;
                    case C1TextDecorationUnit.Line:
                        return length * fragment.Parent.Height;
                    default:
                        return length;
                }
            };

            foreach (var item in textDecos)
            {
                double top = 0;
                switch (item.Location)
                {
                    case C1TextDecorationLocation.Line:
                        top = 0;
                        break;
                    case C1TextDecorationLocation.Baseline:
                        top = fragment.RelativeTop + fragment.Baseline;
                        break;
                    case C1TextDecorationLocation.OverLine:
                        top = fragment.RelativeTop;
                        break;
                    case C1TextDecorationLocation.Strikethrough:
                        // The strike line sits half the x-height above the baseline.
                        top = fragment.RelativeTop + fragment.Baseline - fragment.XHeight / 2;
                        break;
                    case C1TextDecorationLocation.Underline:
                        top = fragment.RelativeTop + fragment.Baseline + fragment.FontSize * UnderlineBaselineOffset;
                        break;
                }

                // The item's own offset, converted through its unit, shifts whichever location was
                // chosen.
                top += CD(item.LocationOffset, item.LocationOffsetUnit);

                // Snaps to a half pixel, so 12.3 becomes round(11.8) + 0.5 = 12.5, putting the
                // centre of a one-pixel stroke on a pixel row.
                top = Math.Round(top - 0.5) + 0.5;

                // In right-to-left lines the x coordinates are mirrored from the line's width
                // minus the punctuation width, so X2 lies left of X1.
                var line1 = new Line()
                {
                    Stroke = fragment.Foreground,
                    StrokeThickness = Math.Ceiling(CD(item.Thickness, item.ThicknessUnit)),
                    X1 = line.IsRTL ? line.TotalWidth - left - line.PunctuationWidth : left,
                    X2 = line.IsRTL ? line.TotalWidth - left - line.PunctuationWidth - total : left + total,
                    Y1 = top,
                    Y2 = top
                };
                if (item.Style != null)
                {
                    line1.ApplyStyle(item.Style);
                }

                // The coordinates are already relative to the line, so the shape is painted at
                // origin 0,0.
                context.PaintInline(line, 0, 0, C1PaintLayer.Text, line1);
            }
        }
    }
}
