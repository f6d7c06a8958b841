/*
 * Lays out one text run into line fragments and paints them as XAML text. During layout,
 * LayoutInline hands FitText the run and a start offset. FitText cuts the text into fragments at
 * newlines, tabs, whitespace changes, style override limits and the line's right edge, and adds
 * each fragment to the line. During painting, fragments from consecutive runs that share font,
 * size, weight, style and foreground are batched in the line's shared DeferredText list and
 * emitted as one TextBlock. Tabs and newlines are drawn as single spaces in a separate font, sized
 * to the fragment's width. Decorations such as underlines become Line shapes, one per stretch of
 * fragments with equal decorations.
 */
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    using C1.Xaml.RichTextBox.Documents;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Windows.UI.Text;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Documents;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Shapes;

    // view/layout of a single text element
    public class C1RunView : C1SpanView
    {
        /// <summary>
        /// Thread-static because the constructor fills these lazily for the first view created on
        /// each thread; whitespaceFontPack is the packed key used to measure in whitespaceFont.
        /// </summary>
        [ThreadStatic]
        private static uint whitespaceFontPack;
        /// <summary>
        /// Font size per pixel of space width: 10 divided by the measured width of a space at size
        /// 10. If that space measures 2.5 px, the ratio is 4, so a 16 px fixed-width gap is drawn
        /// as one space at font size 64.
        /// </summary>
        [ThreadStatic]
        private static double whitespaceRatio;
        [ThreadStatic]
        private static FontFamily whitespaceFont = null;

        public C1RunView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
            // Runs only while this thread has no whitespace font yet; the ratio measured here is
            // reused by every later PaintDefferedText call on the thread.
            if (whitespaceFont == null)
            { // Global font, whitespace character are not bounded by the gliph edges like other fonts. Hopefully less or no device has this font.
                whitespaceFont = new FontFamily("Global User Interface");
                whitespaceFontPack = TextHelper.PackFont(TextHelper.EncodeFamily(whitespaceFont), TextHelper.EncodeWeight(FontWeights.Normal), TextHelper.EncodeStyle(FontStyle.Normal));
                whitespaceRatio = 10d/ TextHelper.Measure(' ', '\0', '\0',  whitespaceFontPack, 10);
            }
        }

        /// <summary>
        /// Returns where layout of the line continues. A position outside this run yields the run's
        /// ContentEnd with no fitting. A collapsed run, or a run whose text has all been placed,
        /// yields one past ContentEnd so the caller moves on to the next element. Otherwise it
        /// yields the pointer inside the run where the line filled up or was forced to break.
        /// </summary>
        internal override C1TextPointer LayoutInline(C1Line line, C1TextPointer position, LayoutContext context)
        {
            var run = position.Element as C1Run;
            if (run != Element)
            {
                return Element.ContentEnd;
            }

            // Base layout runs both before fitting and again with the position FitText returns.
            base.LayoutInline(line, position, context);

            if (Element.IsCollapsed)
            {
                return Element.ContentEnd.GetPositionAtOffset(1);
            }

            position = FitText(line, run, position.Offset, context);
            base.LayoutInline(line, position, context);

            return position == Element.ContentEnd ? Element.ContentEnd.GetPositionAtOffset(1) : position;
        }


        /// <summary>
        /// Appends fragments for the run text from offset until the text ends, the line is full or
        /// a forced break is set, then returns a pointer just past the last consumed character. A
        /// full line still takes another fragment when its last fragment has NoBreakAfter, so such
        /// text stays on the same line.
        /// </summary>
        private C1TextPointer FitText(C1Line line, C1Run run, int offset, LayoutContext context)
        {
            // first or continuous line fragment

            // measurements
            uint font;
            double size;
            double spaceWidth;
            C1TextElementStyle prevStyle = null;
            C1LineFragment lastFragment = line.Fragments.LastOrDefault();
            bool fragmentBreak = lastFragment != null ? lastFragment.NoBreakAfter : false;

            // Starts with the run's own font; a style override in the loop replaces it.
            font = TextHelper.PackFont(run.FontFamilyCode, run.FontWeightCode, run.FontStyleCode);
            size = run.FontSize;
            spaceWidth = TextHelper.Measure(' ', '\0', '\0', font, size);

            // loop until
            // 1) this element is over
            // 2) there is no space left
            // 3) the line is forced to break
            while ((line.Width < line.AvailableWidth || fragmentBreak) && !line.ForceBreak)
            {
                // prepare inline formatting
                fragmentBreak = false;
                C1TextPointer offset2;
                C1TextElementStyle styleOverride;
                // offset2 receives where the current style override stops, which bounds the
                // fragment's end below.
                context.NextStyleOverride(new C1TextPointer(run, offset), out offset2, out styleOverride);
                var remainingWidth = line.AvailableWidth - line.TotalWidth;

                // measure fragment
                var fragment = new C1LineFragment(this)
                {
                    StartOffset = offset,
                    Whitespace = offset >= run.Text.Length || Char.IsWhiteSpace(run.Text[offset]),

                    StyleOverride = styleOverride
                };

                // apply formatting for this style
                if (styleOverride != prevStyle)
                {
                    // Font, size and space width are derived again only when the override differs
                    // from the previous fragment's, so fragments under one override reuse the
                    // measured space width.
                    prevStyle = styleOverride;

                    font = TextHelper.PackFont(fragment.FontFamilyCode, fragment.FontWeightCode, fragment.FontStyleCode);
                    size = fragment.FontSize;
                    spaceWidth = TextHelper.Measure(' ', '\0', '\0', font, size);
                }

                // loop until 
                // 1) the element switches change white space / non-white space, 
                // 2) element ends 
                // 3) no space left (for character)
                int runEnd = offset2.Element == run ? offset2.Offset : run.Text.Length;
                // The scan stops at runEnd: the next override's offset when that override lies in
                // this run, otherwise the text length, so each fragment carries a single style.
                for (; offset < runEnd; offset++)
                {
                    char c = run.Text[offset];

                    // 1) line break
                    if (c == '\n')
                    {
                        // A newline that is not the fragment's first character is left for the
                        // next fragment, so each newline gets a fragment of its own.
                        if (offset != fragment.StartOffset)
                        {
                            // include '\n' behind fragments...
                            break;
                        }
                        else
                        {
                            // The newline is consumed, given one space's width and ends the line;
                            // FixedWidth later makes it paint as a sized space rather than as
                            // text.
                            offset++;
                            fragment.Width += spaceWidth;
                            line.ForceBreak = true;
                            fragment.Whitespace = true;
                            fragment.FixedWidth = true;
                            break;
                        }
                    }
                    // 2) tab, treated like line break with fixed width & '\n'
                    else if (c == '\t')
                    {
                        if (offset != fragment.StartOffset)
                        {
                            // include '\t' behind fragments...
                            break;
                        }
                        else
                        {
                            // Tab width is TabSize spaces of the current font, e.g. a 4 px space
                            // with TabSize 4 gives 16 px, whatever the fragment's position on the
                            // line.
                            double tabWidth = spaceWidth * ViewManager.TabSize;

                            fragment.Width = tabWidth;
                            fragment.Tab = true;
                            fragment.Whitespace = true;
                            fragment.FixedWidth = true;
                            offset++;
                            break;
                        }
                    }

                    // break if white space vs. non white space transition occurs

                    if (!Char.IsWhiteSpace(c) != !fragment.Whitespace)
                    {
                        break;
                    }

                    if(c.IsLowSurrogate())
                    { // break fragment at the last char of the character.
                        offset++;
                        break;
                    }

                    // measure
                    fragment.Width = TextHelper.Measure(run.Text, font, size, offset, fragment.Width);

                    // break if edge of the line reached
                    if (fragment.Width > remainingWidth)
                    {
                        // The overflowing character stays in this fragment, so a fragment can be
                        // wider than the remaining space; the line's full state then ends the
                        // outer loop. A surrogate pair is kept whole.
                        offset++;
                        if (Char.IsHighSurrogate(c) && offset < runEnd && Char.IsLowSurrogate(run.Text[offset]))
                        {
                            offset++;
                        }
                        break;
                    }
                }

                // add fragment
                line.Add(fragment);

                // set length
                fragment.Length = offset - fragment.StartOffset;

                // Reaching the end of the run text ends the outer loop here; a full line or a
                // forced break ends it through the while condition.
                if (offset >= run.Text.Length)
                {
                    break;
                }
            }

            // return
            return new C1TextPointer(run, offset);
        }

        /// <summary>
        /// Adds this run's fragments, from index start, to the line's DeferredText batches, and
        /// paints them once the batch cannot continue into a following run. Returns at once when
        /// the line's paint is still valid and no layout refresh is pending.
        /// </summary>
        internal override void PaintInlineOverride(C1PaintingContext context, C1Line line, int start)
        {
            if (line.ValidPaint && !line.NeedsRefreshLayout)
            {
                return;
            }

            // collect deferred texts
            base.PaintInlineOverride(context, line, start);

            int index = start;
            for (; index < line.Fragments.Count(); index++)
            {
                var fragment = line.Fragments.ElementAt(index);

                // Whitespace fragments with text are forced to FixedWidth, so they never merge
                // into a text batch and are drawn as a sized space.
                if (fragment.Text.Length > 0 && fragment.Whitespace)
                {
                    fragment.FixedWidth = true;
                }

                var run2 = fragment.Element as C1Run;
                // Stops at the first fragment of another element; index then points to it for the
                // check after the loop.
                if (run2 != Element)
                {
                    break;
                }

                var lastDeferredSegment = line.DeferredText.LastOrDefault();
                var deferredFragment = lastDeferredSegment != null ? lastDeferredSegment.Last() : null;

                // Merging needs both fragments on the baseline, equal font, size, weight, style
                // and foreground, and neither of fixed width; otherwise a new batch starts. A
                // non-baseline fragment, or an empty batch list, first paints everything pending,
                // so it is drawn separately.
                if (deferredFragment != null && deferredFragment.VerticalAlignment == C1VerticalAlignment.Baseline && fragment.VerticalAlignment == C1VerticalAlignment.Baseline)
                {
                    if (deferredFragment.FontSize == fragment.FontSize
                        && deferredFragment.FontWeightCode == fragment.FontWeightCode
                        && deferredFragment.FontFamilyCode == fragment.FontFamilyCode
                        && deferredFragment.FontStyleCode == fragment.FontStyleCode
                        && deferredFragment.Foreground == fragment.Foreground
                        && !deferredFragment.FixedWidth && !fragment.FixedWidth)
                    {
                        lastDeferredSegment.Add(fragment);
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

            // On a layout refresh with content already on the canvas, only decoration lines are
            // rebuilt: existing Line shapes are removed and redrawn from the pending batches, and
            // the method returns without painting text.
            if (line.NeedsRefreshLayout && line.Canvas.Children.Count > 0)
            {
                var lines = line.Canvas.Children.OfType<Line>().ToList();
                foreach (var v in lines)
                {
                    line.Canvas.Children.Remove(v);
                }
                foreach (var fragments in line.DeferredText)
                {
                    foreach (var fragmentRun in fragments.GroupSequences(delegate(C1LineFragment c1, C1LineFragment c2) { return c1.TextDecorations == c2.TextDecorations; }).ToList())
                    {
                        DrawTextDecorations(context, line, fragmentRun);
                    }
                }
                return;
            }

            // deferred painting is performed on the last run
            if (index < line.Fragments.Count() && line.Fragments.ElementAt(index).Element is C1Run)
            {
                return;
            }

            PaintDefferedText(context, line);
        }

        /// <summary>
        /// Turns all pending batches into one TextBlock placed at the first fragment's position,
        /// then empties DeferredText; does nothing when no batch is pending.
        /// </summary>
        private void PaintDefferedText(C1PaintingContext context, C1Line line)
        {
            if (line.DeferredText.Count == 0)
            {
                return;
            }

            var firstFragment = line.DeferredText.First().First();

            // prevent single tab from being wrong glyph
            StringBuilder tabAndSpace = new StringBuilder();
            for (int i = 0; i < ViewManager.TabSize; i++) 
            {
                tabAndSpace.Append(" ");
            }
            var str = tabAndSpace.ToString();

            // create text block
            TextBlock tx = new TextBlock();
            // Line height is the floor of the first fragment's height with BlockLineHeight
            // stacking, e.g. a 17.8 px fragment gives a 17 px line.
            tx = TextHelper.CreateTextBlock(null, tx.FontFamily, FontWeights.Normal, FontStyle.Normal, null, LineStackingStrategy.BlockLineHeight, Math.Floor(firstFragment.Height));

            Typography.SetKerning(tx, false);

            // text
            foreach (var deferred in line.DeferredText)
            {
                var firstInDeferred = deferred.First();

                // A regular batch becomes one Run with the first fragment's formatting, which
                // every merged fragment shares. A fixed-width batch with positive width becomes
                // one space in whitespaceFont at font size Width times whitespaceRatio; a
                // zero-width one adds no text.
                if (!firstInDeferred.FixedWidth)
                { // regular text
                    tx.Inlines.Add(new Run { Text = Aggregate(deferred), FontSize = firstInDeferred.FontSize, FontWeight = firstInDeferred.FontWeight, FontFamily = firstInDeferred.FontFamily, FontStyle = firstInDeferred.FontStyle, Foreground = firstInDeferred.Foreground });
                }
                else if (firstInDeferred.Width > 0)
                { // whitespace
                    // tab character is invisible due to font substitution
                    tx.Inlines.Add(new Run { FontFamily = whitespaceFont, FontWeight = FontWeights.Normal, FontStyle = FontStyle.Normal, FontSize = firstInDeferred.Width*whitespaceRatio, Text= " "});
                }

                // underline, etc.
                foreach (var fragmentRun in deferred.GroupSequences(delegate(C1LineFragment c1, C1LineFragment c2) { return c1.TextDecorations == c2.TextDecorations; }).ToList())
                {
                    // Decorations are drawn per stretch of consecutive fragments whose
                    // TextDecorations compare equal with ==, so one line spans the whole stretch.
                    DrawTextDecorations(context, line, fragmentRun);
                }
            }

            // draw text

            context.PaintInline(line, firstFragment.RelativeLeft, firstFragment.RelativeTop, C1PaintLayer.Text, tx);

            // clear
            line.DeferredText.Clear();
        }

        /// <summary>
        /// Concatenates the fragments' Text values in order; an empty sequence gives an empty
        /// string.
        /// </summary>
        private static string Aggregate(IEnumerable<C1LineFragment> fragments)
        {
            var s = new StringBuilder();
            foreach ( var f in fragments)
            {
                var ss = f.Text;
                s.Append(ss);
            }
            return s.ToString();
        }

        /// <summary>
        /// Draws each decoration of the group's first fragment as a horizontal Line whose length is
        /// the summed width of all fragments in the group. Position, font size, brush and baseline
        /// come from the first fragment alone. Returns without drawing when it has no decorations.
        /// </summary>
        private static void DrawTextDecorations(C1PaintingContext context, C1Line line, IEnumerable<C1LineFragment> fragmentRun)
        {
            var fragment = fragmentRun.First();
            var decorations = fragment.TextDecorations;
            if (decorations == null)
            {
                return;
            }

            double left = fragment.RelativeLeft;
            double width = fragmentRun.Aggregate(0d, (acc, f) => acc + f.Width);
            // An underline sits 0.15 font sizes below the baseline, e.g. 3 px for a 20 px font.
            double underlineFactor = 0.15;

            // convert a length given in a decoration unit to pixels
            Func<double, C1TextDecorationUnit, double> toPixels = (length, unit) =>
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

            foreach (C1TextDecoration decoration in decorations)
            {
                double y = 0;
                switch (decoration.Location)
                {
                    case C1TextDecorationLocation.Line:
                        y = 0;
                        break;
                    case C1TextDecorationLocation.Baseline:
                        y = fragment.RelativeTop + fragment.Baseline;
                        break;
                    case C1TextDecorationLocation.OverLine:
                        y = fragment.RelativeTop;
                        break;
                    case C1TextDecorationLocation.Strikethrough:
                        // Strikethrough lies half an x-height above the baseline.
                        y = fragment.RelativeTop + fragment.Baseline - fragment.XHeight / 2d;
                        break;
                    case C1TextDecorationLocation.Underline:
                        y = fragment.RelativeTop + fragment.Baseline + fragment.FontSize * underlineFactor;
                        break;
                }

                y += toPixels(decoration.LocationOffset, decoration.LocationOffsetUnit);

                // snap to the pixel center
                y = Math.Round(y - 0.5) + 0.5;

                // After snapping, y = 12.3 became Round(11.8) + 0.5 = 12.5. Thickness rounds up,
                // so 0.8 px strokes at 1 px. In right-to-left lines X is mirrored from TotalWidth
                // less PunctuationWidth, and the line extends leftward by width.
                var decorationLine = new Line
                {
                    Stroke = fragment.Foreground,
                    StrokeThickness = Math.Ceiling(toPixels(decoration.Thickness, decoration.ThicknessUnit)),
                    X1 = line.IsRTL ? line.TotalWidth - left - line.PunctuationWidth : left,
                    X2 = line.IsRTL ? line.TotalWidth - left - line.PunctuationWidth - width : left + width,
                    Y1 = y,
                    Y2 = y
                };

                if (decoration.Style != null)
                {
                    C1.Xaml.Extensions.ApplyStyle(decorationLine, decoration.Style);
                }

                // Coordinates are already line-relative, so the shape is painted at offset 0,0 on
                // the text layer.
                context.PaintInline(line, 0, 0, C1PaintLayer.Text, decorationLine);
            }
        }
    }
}
