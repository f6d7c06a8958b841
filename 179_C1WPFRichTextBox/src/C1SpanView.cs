/*
 * Inline view for span-like elements. During layout it adds the element's left and right margin,
 * border and padding as fixed-width fragments around its content and passes positions inside child
 * elements to their views. It records the line-fragment height that painting later reads, so
 * layout must run first. Painting draws a box behind the element's contiguous fragments, then
 * walks the line for style overrides that set a background or border brush. Each such override
 * range gets its own box, whose side borders and corners are dropped where the range continues
 * past its ends.
 */
using System;
using System.Linq;
using C1.WPF.RichTextBox.Documents;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.RichTextBox
{
    public class C1SpanView : C1TextElementView
    {
        #region Ctors

        public C1SpanView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }

        #endregion

        internal override double LineFragmentHeight
        {
            get { return _lineFragmentHeight; }
        }

        /// <summary>
        /// Set on every LayoutInline call as font size times line height, for example 12 × 1.5 =
        /// 18; PaintBorder uses it for box height and baseline.
        /// </summary>
        private double _lineFragmentHeight;

        internal override C1TextPointer LayoutInline(C1Line line, C1TextPointer position, LayoutContext context)
        {
            TextHelper.PackFont(Element.FontFamilyCode, Element.FontWeightCode, Element.FontStyleCode);
            // Stored here so painting, which runs later, uses the same height.
            _lineFragmentHeight = Element.FontSize * Element.LineHeight;

            var elementMargin = Element.Margin;
            var elementPadding = Element.Padding;
            var elementBorder = Element.BorderThickness;

            if (!Element.IsCollapsed)
            {
                if (elementMargin.Left > 0 || elementPadding.Left > 0 || elementBorder.Left > 0)
                {
                    // element may have left margin, padding and border
                    if (position == Element.ContentStart)
                    {
                        AddSpacing(line, elementMargin.Left, true, Spacing.Margin);
                        AddSpacing(line, elementBorder.Left, true, Spacing.Border);
                        AddSpacing(line, elementPadding.Left, true, Spacing.Padding);
                    }
                }

                if (elementMargin.Right > 0 || elementPadding.Right > 0 || elementBorder.Right > 0)
                {
                    // element may have right margin, padding and border
                    if (position == Element.ContentEnd)
                    {
                        AddSpacing(line, elementPadding.Right, false, Spacing.Padding);
                        AddSpacing(line, elementBorder.Right, false, Spacing.Border);
                        AddSpacing(line, elementMargin.Right, false, Spacing.Margin);
                    }
                }
            }

            // A position on this element itself, rather than inside a child, is advanced by one
            // step.
            if (position.Element == Element)
            {
                return position.GetPositionAtOffset(1);
            }

            var childView = FindChildView(position.Element);

            // With no view for the child element, layout skips to this element's end.
            if (childView == null)
            {
                return Element.ContentEnd;
            }

            return childView.LayoutInline(line, position, context);
        }

        enum Spacing
        {
            Margin,
            Border,
            Padding,
        }

        /// <summary>
        /// Adds one fixed-width fragment for a spacing side; zero or negative widths add nothing.
        /// Left pieces forbid a break after them and right pieces forbid a break before them, so
        /// they stay attached to the content.
        /// </summary>
        private void AddSpacing(C1Line line, double width, bool left, Spacing spacing)
        {
            if (width > 0)
            {
                line.Add(new C1LineFragment(this)
                {
                    StartOffset = left ? 0 : Element.ContentEnd.Offset,
                    Width = width,
                    FixedWidth = true,
                    NoBreakAfter = left,
                    NoBreakBefore = !left,
                    IsBorder = spacing == Spacing.Border,
                    IsMargin = spacing == Spacing.Margin
                });
            }
        }

        #region Layout Painting

        
        /// <summary>
        /// Skipped once the line's paint is valid. The element's own box is painted first; then
        /// every fragment from start to the end of the line is checked for an override box.
        /// PaintOverrideBorder returns the last index it covered, so the increment moves past that
        /// box.
        /// </summary>
        internal override void PaintInlineOverride(C1PaintingContext context, C1Line line, int start)
        {
            if (line.ValidPaint)
            {
                return;
            }

            if (Element.Background != null || Element.BorderBrush != null)
            {
                PaintBorder(context, line, start);
            }

            while (start < line.Fragments.Count())
            {
                start = PaintOverrideBorder(context, line, start);
                start++;
            }
        }

        private int PaintBorder(C1PaintingContext context, C1Line line, int start)
        {
            return PaintBorder(context, line, start, null);
        }

        /// <summary>
        /// Paints one box starting at fragment start and returns the index of the last fragment it
        /// covers, or start itself if nothing was painted. With an override, style values come from
        /// the fragment; without one, from the element.
        /// </summary>
        private int PaintBorder(C1PaintingContext context, C1Line line, int start, C1TextElementStyle styleOverride)
        {
            var fragment = line.Fragments.ElementAt(start);
            var background = styleOverride != null ? fragment.Background : Element.Background;
            var brush      = styleOverride != null ? fragment.BorderBrush : Element.BorderBrush;

            if (!background.IsVisible() && !brush.IsVisible())
            {
                return start;
            }

            start++;
            // Leading margin fragments of this view are skipped. If the line ends or the next
            // fragment is not content, no box is painted.
            while (IsMargin(fragment, styleOverride))
            {
                if (start >= line.Fragments.Count())
                {
                    return start - 1;
                }

                fragment = line.Fragments.ElementAt(start);
                if (!IsContent(fragment, styleOverride))
                {
                    return start - 1;
                }
                start++;
            }

            var lastFragment = fragment;
            double width = fragment.Width;
            // Widths are summed over following content fragments and stop at this view's trailing
            // margin or at the first fragment outside the content.
            while (start < line.Fragments.Count())
            {
                var fragment2 = line.Fragments.ElementAt(start);

                if (IsMargin(fragment2, styleOverride))
                {
                    break;
                }

                if (!IsContent(fragment2, styleOverride))
                {
                    break;
                }

                lastFragment = fragment2;
                width += fragment2.Width;
                start++;
            }

            var fragmentBorder = styleOverride != null ? fragment.BorderThickness : Element.BorderThickness;

            // Without a visible background, a zero border thickness leaves nothing to draw.
            if (!background.IsVisible() && fragmentBorder == new Thickness())
            {
                return start - 1;
            }

            var cornerRadius = styleOverride != null ? fragment.CornerRadius : Element.CornerRadius;
            var padding = styleOverride != null ? fragment.Padding : Element.Padding;

            // When the box does not start at this view's border fragment, as on a continuation
            // line, the left border and left corners are dropped. These are struct copies, so the
            // element's values stay unchanged.
            if (!IsLeftBorder(fragment, styleOverride))
            {
                cornerRadius.BottomLeft = cornerRadius.TopLeft =
                    fragmentBorder.Left = 0;
            }

            if (!IsRightBorder(lastFragment, styleOverride))
            {
                cornerRadius.BottomRight = cornerRadius.TopRight =
                    fragmentBorder.Right = 0;
            }


            // Width adds back the fractional part of RelativeLeft, because x is floored. For
            // example, left 10.6 and width 30.2 give x 10 and width floor(30.8) = 30. Height adds
            // top and bottom border and padding to the fragment height and is rounded up.
            var border = new Border
            {
                Background      = background,
                BorderBrush     = brush,
                BorderThickness = fragmentBorder,
                CornerRadius    = cornerRadius,
                Width           = Math.Floor(Math.Max(width + (fragment.RelativeLeft - Math.Floor(fragment.RelativeLeft)), 0)),
                Height          = Math.Ceiling(Math.Max(LineFragmentHeight + fragmentBorder.Top + padding.Top + fragmentBorder.Bottom + padding.Bottom, 0)),
            };

            var fontFamilyCode          = styleOverride                                    != null ? fragment.FontFamilyCode          : Element.FontFamilyCode;
            var familyInfo              = TextHelper.GetFontFamilyInfo(fontFamilyCode);
            double baselineOffset       = LineFragmentHeight * familyInfo.Baseline;

            var verticalAlignment       = styleOverride                                    != null ? fragment.VerticalAlignment       : Element.VerticalAlignment;

            // The box top is the aligned fragment top, raised by top border and padding so the
            // text keeps its place.
            double y = C1LineFragment.AlignTop(line, verticalAlignment, baselineOffset, LineFragmentHeight);
            y -= fragmentBorder.Top + padding.Top;
            y = Math.Floor(y);

            var x = line.IsRTL ?
                    Math.Floor(line.TotalWidth - line.PunctuationWidth - fragment.RelativeLeft - border.Width ) :
                    Math.Floor(fragment.RelativeLeft);

            context.PaintInline(line, x, y, C1PaintLayer.Background, border);

            return start - 1;
        }

        /// <summary>
        /// Only overrides that set a background or border brush get a box; otherwise start is
        /// returned unchanged.
        /// </summary>
        private int PaintOverrideBorder(C1PaintingContext context, C1Line line, int start)
        {
            var fragment = line.Fragments.ElementAt(start);
            var styleOverride = fragment.StyleOverride;

            if (styleOverride != null && (styleOverride.ContainsKey(C1TextElement.BackgroundProperty)
                             || styleOverride.ContainsKey(C1TextElement.BorderBrushProperty)))
            {
                return PaintBorder(context, line, start, styleOverride);
            }
            return start;
        }

        private bool IsMargin(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            return fragment.IsMargin && fragment.View == this && fragment.StyleOverride == styleOverride;
        }

        private bool IsLeftBorder(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            if (styleOverride == null)
            {
                return fragment.IsBorder && fragment.View == this;
            }
            // For override boxes, a side has a border only where the override changes relative to
            // the neighbouring fragment, which may be on the previous or next line.
            return IsBorder(PreviousFragment(fragment), fragment);
        }

        private bool IsRightBorder(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            if (styleOverride == null)
            {
                return fragment.IsBorder && fragment.View == this;
            }
            return IsBorder(fragment, NextFragment(fragment));
        }

        /// <summary>
        /// With an override, content means the same element and the same override object; without
        /// one, any fragment whose element is this element or one of its descendants.
        /// </summary>
        private bool IsContent(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            if (styleOverride != null)
            {
                return fragment.Element == Element && fragment.StyleOverride == styleOverride;
            }

            for (var element = fragment.Element; element != null; element = element.Parent)
            {
                if (element == Element)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A missing neighbour counts as a border. Two fragments with the same override never have
        /// a border between them; with differing overrides there is one if either override sets
        /// BorderThickness.
        /// </summary>
        private static bool IsBorder(C1LineFragment fragment1, C1LineFragment fragment2)
        {
            if (fragment1 == null || fragment2 == null)
            {
                return true;
            }

            bool f1b = fragment1.StyleOverride != null && fragment1.StyleOverride.ContainsKey(C1TextElement.BorderThicknessProperty);
            bool f2b = fragment2.StyleOverride != null && fragment2.StyleOverride.ContainsKey(C1TextElement.BorderThicknessProperty);

            if (fragment1.StyleOverride != fragment2.StyleOverride)
            {
                return f1b ? true : f2b;
            }
            return false;
        }

        /// <summary>
        /// Searches the fragment's line; if it is last, the first fragment of the next line is
        /// used, and null if there is none.
        /// </summary>
        private static C1LineFragment NextFragment(C1LineFragment fragment)
        {
            var fragmentEnumerator = fragment.Parent.Fragments.GetEnumerator();
            C1LineFragment next = null;
            while (fragmentEnumerator.MoveNext())
            {
                if (fragmentEnumerator.Current == fragment)
                {
                    if (!fragmentEnumerator.MoveNext())
                    {
                        break;
                    }
                    next = fragmentEnumerator.Current;
                    break;
                }
            }
            if (next == null && fragment.Parent.Next != null)
            {
                next = fragment.Parent.Next.Fragments.FirstOrDefault();
            }
            return next;
        }

        /// <summary>
        /// Returns the fragment before this one on its line; for the first fragment, the last
        /// fragment of the previous line is used instead.
        /// </summary>
        private static C1LineFragment PreviousFragment(C1LineFragment fragment)
        {
            C1LineFragment previous = null;
            foreach (var f in fragment.Parent.Fragments)
            {
                if (f == fragment)
                {
                    break;
                }
                previous = f;
            }
            if (previous == null && fragment.Parent.Previous != null)
            {
                previous = fragment.Parent.Previous.Fragments.LastOrDefault();
            }
            return previous;
        }

        #endregion
    }
}
