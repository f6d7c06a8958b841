/*
 * Lays out and paints an inline span. Layout adds fixed-width fragments for the span's left
 * margin, border and padding where layout reaches its content start, and for the right ones at its
 * content end. Content between them is handed to child views. Painting draws Border elements
 * behind runs of consecutive fragments belonging to the span, first with the span's own background
 * and border, then with each fragment's style override that sets a background or border brush.
 * Helpers decide which run ends are real border edges, so a span broken across lines gets open
 * sides and square corners at the break.
 */
using System;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    public class C1SpanView : C1TextElementView
    {
        /// <summary>
        /// Kind of spacing fragment; Border and Margin set the matching fragment flags, while
        /// Padding sets neither.
        /// </summary>
        private enum Spacing
        {
            Margin,
            Border,
            Padding
        }

        private double _lineFragmentHeight;

        public C1SpanView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }

        internal override double LineFragmentHeight
        {
            get { return _lineFragmentHeight; }
        }

        internal override C1TextPointer LayoutInline(C1Line line, C1TextPointer position, LayoutContext context)
        {
            TextHelper.PackFont(Element.FontFamilyCode, Element.FontWeightCode, Element.FontStyleCode);
            // Height of one line of this span, e.g. FontSize 16 with LineHeight 1.2 gives 19.2.
            _lineFragmentHeight = Element.FontSize * Element.LineHeight;

            var margin = Element.Margin;
            var padding = Element.Padding;
            var borderThickness = Element.BorderThickness;
            if (!Element.IsCollapsed)
            {
                if (margin.Left > 0 || padding.Left > 0 || borderThickness.Left > 0)
                {
                    // Left spacing is added only when layout is at the span's content start, so a
                    // span that wraps gets it once, on the line where it begins.
                    if (position == Element.ContentStart)
                    {
                        // Outer to inner on the left (margin, border, padding), mirrored on the
                        // right below so the margin is always outermost.
                        AddSpacing(line, margin.Left, true, Spacing.Margin);
                        AddSpacing(line, borderThickness.Left, true, Spacing.Border);
                        AddSpacing(line, padding.Left, true, Spacing.Padding);
                    }
                }
                if (margin.Right > 0 || padding.Right > 0 || borderThickness.Right > 0)
                {
                    if (position == Element.ContentEnd)
                    {
                        AddSpacing(line, padding.Right, false, Spacing.Padding);
                        AddSpacing(line, borderThickness.Right, false, Spacing.Border);
                        AddSpacing(line, margin.Right, false, Spacing.Margin);
                    }
                }
            }

            // The pointer sits directly in this span rather than in a child, so it only advances
            // one offset.
            if (position.Element == Element)
                return position.GetPositionAtOffset(1);

            var childView = FindChildView(position.Element);
            // Without a child view for the pointer's element, the rest of the span is skipped.
            if (childView == null)
                return Element.ContentEnd;

            return childView.LayoutInline(line, position, context);
        }

        private void AddSpacing(C1Line line, double width, bool left, Spacing spacing)
        {
            // Zero or negative widths add no fragment.
            if (width > 0)
            {
                // Left fragments start at offset 0 and refuse a break after them, so they stay
                // with the following text. Right fragments sit at the content end offset and
                // refuse a break before them.
                line.Add(new C1LineFragment(this)
                {
                    StartOffset = left ? 0 : Element.ContentEnd.Offset,
                    Width = width,
                    FixedWidth = true,
                    NoBreakAfter = left,
                    NoBreakBefore = !left,
                    IsBorder = spacing == Spacing.Border,
                    IsMargin = spacing == Spacing.Margin,
                });
            }
        }

        internal override void PaintInlineOverride(C1PaintingContext context, C1Line line, int start)
        {
            if (line.ValidPaint)
                return;
            
            if (Element.Background != null || Element.BorderBrush != null)
                PaintBorder(context, line, start);

            // PaintOverrideBorder returns the index of the last fragment it covered, and the
            // loop's increment moves past that run. This pass starts from start again, whatever
            // PaintBorder covered.
            for (; start < line.Fragments.Count(); ++start)
                start = PaintOverrideBorder(context, line, start);
        }

        private int PaintBorder(C1PaintingContext context, C1Line line, int start)
        {
            return PaintBorder(context, line, start, null);
        }

        /// <summary>
        /// Draws one Border behind a run of fragments starting at start and returns the index of
        /// the last fragment in the run. A null styleOverride uses the span's own properties and
        /// takes the whole span with its descendants as content. Otherwise it uses the first
        /// fragment's values and only fragments sharing that override object.
        /// </summary>
        private int PaintBorder(C1PaintingContext context, C1Line line, int start, C1TextElementStyle styleOverride)
        {
            var firstFragment = line.Fragments.ElementAt(start);
            var background = styleOverride != null ? firstFragment.Background : Element.Background;
            var borderBrush = styleOverride != null ? firstFragment.BorderBrush : Element.BorderBrush;

            // Neither brush is visible: nothing is painted and only the start fragment counts as
            // consumed.
            if (!background.IsVisible() && !borderBrush.IsVisible())
                return start;

            var i = start + 1;

            //skip leading margin
            while (IsMargin(firstFragment, styleOverride))
            {
                if (i >= line.Fragments.Count())
                    return i - 1;
                firstFragment = line.Fragments.ElementAt(i);
                if (!IsContent(firstFragment, styleOverride))
                    return i - 1;
                i++;
            }

            var lastFragment = firstFragment;
            var width = firstFragment.Width;

            // The run grows across consecutive content fragments and stops at a margin fragment or
            // a fragment outside the span.
            for (; i < line.Fragments.Count(); ++i)
            {
                var fragment = line.Fragments.ElementAt(i);
                if (IsMargin(fragment, styleOverride) || !IsContent(fragment, styleOverride))
                    break;
                lastFragment = fragment;
                width += fragment.Width;
            }

            var borderThickness = styleOverride != null ? firstFragment.BorderThickness : Element.BorderThickness;

            if (!background.IsVisible())
            {
                // No visible background and zero thickness: nothing would show, but the run is
                // still reported as covered.
                if (borderThickness == new Thickness())
                    return i - 1;
            }

            var cornerRadius = styleOverride != null ? firstFragment.CornerRadius : Element.CornerRadius;
            var padding = styleOverride != null ? firstFragment.Padding : Element.Padding;

            // A run that does not begin or end at a real border edge, such as a span continued
            // from or onto another line, drops that side's border and corner radii.
            if (!IsLeftBorder(firstFragment, styleOverride))
            {
                cornerRadius.BottomLeft = cornerRadius.TopLeft = borderThickness.Left = 0;
            }

            if (!IsRightBorder(lastFragment, styleOverride))
            {
                cornerRadius.BottomRight = cornerRadius.TopRight = borderThickness.Right = 0;
            }

            var border = new Border()
            {
                Background = background,
                BorderBrush = borderBrush,
                BorderThickness = borderThickness,
                CornerRadius = cornerRadius,
                Width = Math.Floor(Math.Max(width + (firstFragment.RelativeLeft - Math.Floor(firstFragment.RelativeLeft)), 0)),
                Height = Math.Ceiling(Math.Max(LineFragmentHeight + borderThickness.Top + padding.Top + borderThickness.Bottom + padding.Bottom, 0)),
            };

            var fontFamilyCode = styleOverride != null ? firstFragment.FontFamilyCode : Element.FontFamilyCode;
            var baseline = LineFragmentHeight * TextHelper.GetFontFamilyInfo(fontFamilyCode).Baseline;
            var verticalAlignment = styleOverride != null ? firstFragment.VerticalAlignment : Element.VerticalAlignment;
            // Moves up by the top border and padding so the content area lines up with the aligned
            // text.
            var top = C1LineFragment.AlignTop(line, verticalAlignment, baseline, LineFragmentHeight) - (borderThickness.Top + padding.Top);
            top = Math.Floor(top);

            // In right-to-left lines the left is mirrored from the line width minus punctuation
            // width.
            var left = line.IsRTL ?
                Math.Floor(line.TotalWidth - line.PunctuationWidth - firstFragment.RelativeLeft - border.Width) :
                Math.Floor(firstFragment.RelativeLeft);

            context.PaintInline(line, left, top, C1PaintLayer.Background, border);

            return i - 1;
        }

        // returns index of last painted fragment
        private int PaintOverrideBorder(C1PaintingContext context, C1Line line, int start)
        {
            var firstFragment = line.Fragments.ElementAt(start);
            var styleOverride = firstFragment.StyleOverride;
            // Only overrides that set Background or BorderBrush get their own border; others
            // consume just this fragment.
            if (styleOverride == null || (!styleOverride.ContainsKey(C1TextElement.BackgroundProperty)
                && !styleOverride.ContainsKey(C1TextElement.BorderBrushProperty)))
                return start;

            return PaintBorder(context, line, start, styleOverride);
        }

        private bool IsMargin(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            // Margin fragment of this span with the same override object.
            return fragment.IsMargin
                && fragment.View == this
                && fragment.StyleOverride == styleOverride;
        }

        private bool IsLeftBorder(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            if (styleOverride == null)
                return fragment.IsBorder && fragment.View == this;

            // With an override, the left edge is a border when the preceding fragment (possibly on
            // the previous line) has a different override and either one sets BorderThickness, or
            // when no fragment precedes.
            var next = PreviousFragment(fragment);
            return IsBorder(next, fragment);
        }

        private bool IsRightBorder(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            if (styleOverride == null)
                return fragment.IsBorder && fragment.View == this;

            var next = NextFragment(fragment);
            return IsBorder(fragment, next);
        }

        private bool IsContent(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            // With an override, only fragments of this exact element carrying the same override
            // object count. Otherwise any fragment whose element is this span or one of its
            // descendants counts.
            if (styleOverride != null)
                return fragment.Element == Element && fragment.StyleOverride == styleOverride;

            for (var element = fragment.Element; element != null; element = element.Parent)
            {
                if (element == Element)
                    return true;
            }
            return false;
        }

        private static bool IsBorder(C1LineFragment fragment1, C1LineFragment fragment2)
        {
            // A missing neighbour is treated as an edge. Two fragments with different override
            // objects form a border if either sets BorderThickness; the same override object never
            // does.
            if (fragment1 == null || fragment2 == null)
                return true;

            var thicknessFragment1 = fragment1.StyleOverride != null && fragment1.StyleOverride.ContainsKey(C1TextElement.BorderThicknessProperty);
            var thicknessFragment2 = fragment2.StyleOverride != null && fragment2.StyleOverride.ContainsKey(C1TextElement.BorderThicknessProperty);

            if (fragment1.StyleOverride != fragment2.StyleOverride)
            {
                return thicknessFragment1 || thicknessFragment2;
            }

            return false;
        }

        private static C1LineFragment NextFragment(C1LineFragment fragment)
        {
            // Linear scan of the containing line's fragments. After the last fragment it falls
            // back to the first fragment of Parent.Next, or null if that is absent.
            var enumerator = fragment.Parent.Fragments.GetEnumerator();
            C1LineFragment next = null;
            while (enumerator.MoveNext())
            {
                if (enumerator.Current == fragment)
                {
                    if (!enumerator.MoveNext())
                        break;
                    next = enumerator.Current;
                    break;
                }
            }

            if (next == null && fragment.Parent.Next != null)
                next = fragment.Parent.Next.Fragments.FirstOrDefault();

            return next;
        }

        private static C1LineFragment PreviousFragment(C1LineFragment fragment)
        {
            var prev = (C1LineFragment)null;
            // Scans up to the fragment itself. For the first fragment it falls back to the last
            // fragment of Parent.Previous, or null.
            foreach (var f in fragment.Parent.Fragments)
            {
                if (f == fragment)
                    break;
                prev = f;
            }
            if (prev == null && fragment.Parent.Previous != null)
                prev = fragment.Parent.Previous.Fragments.LastOrDefault();
            return prev;
        }
    }
}
