/*
 * Serves as the base view for inline span elements. During layout it records the fragment height
 * as FontSize × LineHeight. It adds fixed-width fragments for left margin, border and padding when
 * the position is the content start, and for the right side at the content end. Then it hands the
 * position to the child view that owns it. During painting it draws Border rectangles behind
 * contiguous fragments: once for the element's own background or border, and once per
 * style-override range that sets those properties. PaintBorder returns the index of the last
 * fragment it covered, so the painting loop can resume after it.
 */
using System;
using System.Linq;
using C1.WPF.RichTextBox.Documents;
using System.Windows.Controls;
using System.Windows;

namespace C1.WPF.RichTextBox
{
    public class C1SpanView : C1TextElementView
    {
        /// <summary>
        /// Sets IsMargin or IsBorder on spacing fragments. Padding sets neither flag.
        /// </summary>
        enum Spacing
        {
            Margin = 0,
            Border = 1,
            Padding = 2,
        }

        /// <summary>
        /// Written on each layout pass and read by PaintBorder, so painting uses the height from
        /// the latest layout.
        /// </summary>
        double _lineFragmentHeight;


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
            var fontPack = TextHelper.PackFont(Element.FontFamilyCode, Element.FontWeightCode, Element.FontStyleCode);

            // Calculate line fragment height.
            _lineFragmentHeight = (Element.FontSize) * Element.LineHeight;

            // Add margins, borders and paddings.
            var margin = Element.Margin;
            var padding = Element.Padding;
            var border = Element.BorderThickness;
            // A collapsed span gets no spacing.
            if (!Element.IsCollapsed)
            {
                // Left spacing is added outermost first (margin, border, padding). Right spacing
                // is added in the reverse order, so the two sides mirror.
                if (margin.Left > 0 || padding.Left > 0 || border.Left > 0)
                {
                    if (position == Element.ContentStart)
                    {
                        AddSpacing(line, margin.Left, true, Spacing.Margin);
                        AddSpacing(line, border.Left, true, Spacing.Border);
                        AddSpacing(line, padding.Left, true, Spacing.Padding);
                    }
                }
                if (margin.Right > 0 || padding.Right > 0 || border.Right > 0)
                {
                    if (position == Element.ContentEnd)
                    {
                        AddSpacing(line, padding.Right, false, Spacing.Padding);
                        AddSpacing(line, border.Right, false, Spacing.Border);
                        AddSpacing(line, margin.Right, false, Spacing.Margin);
                    }
                }
            }

            // A position on the span itself, not inside a child, just steps forward by one.
            if (ReferenceEquals(position.Element, Element))
            {
                return position.GetPositionAtOffset(1);
            }

            // Layout depending children
            var child = FindChildView(position.Element);

            // A position with no child view ends this span's layout at its ContentEnd.
            return child != null ? child.LayoutInline(line, position, context) : Element.ContentEnd;
        }

        /// <summary>
        /// Adds one fixed-width spacing fragment; widths of zero or less add nothing. Left spacing
        /// is marked NoBreakAfter, which makes FitText place the following fragment even on a full
        /// line. Right spacing is marked NoBreakBefore.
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

        internal override void PaintInlineOverride(C1PaintingContext context, C1Line line, int start)
        {
            // Unlike the run view, this check ignores NeedsRefreshLayout.
            if (line.ValidPaint)
            {
                return;
            }

            if (Element.Background != null || Element.BorderBrush != null)
            {
                PaintBorder(context, line, start);
            }

            // Each override range is painted once. For example, if an override covers fragments 2
            // to 4, PaintOverrideBorder(2) returns 4, and the increment moves on to 5.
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
        /// Paints one Border behind the contiguous fragments from start and returns the index of
        /// the last fragment covered. With an override, the brushes, thickness, radius, padding,
        /// font and alignment come from the fragment. Without one, they come from the element.
        /// </summary>
        private int PaintBorder(C1PaintingContext context, C1Line line, int start, C1TextElementStyle styleOverride)
        {
            // Skip margins.
            var fragment = line.Fragments.ElementAt(start);
            var background = styleOverride != null ? fragment.Background : Element.Background;
            var borderBrush = styleOverride != null ? fragment.BorderBrush : Element.BorderBrush;
            if (!background.IsVisible() && !borderBrush.IsVisible())
            {
                return start;
            }
            var i = start + 1;
            // Leading margin fragments are skipped. Running off the line or reaching foreign
            // content returns without painting.
            while (IsMargin(fragment, styleOverride))
            {
                if (i >= line.Fragments.Count())
                {
                    return i - 1;
                }

                fragment = line.Fragments.ElementAt(i);
                if (!IsContent(fragment, styleOverride))
                {
                    return i - 1;
                }

                i++;
            }

            // Calculate border dimension.
            var fragment0 = fragment;
            var width = fragment.Width;
            // The covered width grows until a margin (the right margin) or a fragment outside this
            // content.
            for (; i < line.Fragments.Count(); i++)
            {
                var fragment1 = line.Fragments.ElementAt(i);
                if (IsMargin(fragment1, styleOverride) || !IsContent(fragment1, styleOverride))
                {
                    break;
                }

                fragment0 = fragment1;
                width += fragment1.Width;
            }

            var thickness = styleOverride != null ? fragment.BorderThickness : Element.BorderThickness;
            // With no background and zero thickness there is nothing visible to draw.
            if (!background.IsVisible() && thickness == default(Thickness))
            {
                return i - 1;
            }
            var cornerRadius = styleOverride != null ? fragment.CornerRadius : Element.CornerRadius;
            var padding = styleOverride != null ? fragment.Padding : Element.Padding;
            // An edge that is not a real border, such as text continuing from another line, gets
            // no thickness and square corners, so the pieces join seamlessly.
            if (!IsLeftBorder(fragment, styleOverride))
            {
                cornerRadius.TopLeft = thickness.Left = 0;
                cornerRadius.BottomLeft = 0;
            }
            if (!IsRightBorder(fragment0, styleOverride))
            {
                cornerRadius.TopRight = thickness.Right = 0;
                cornerRadius.BottomRight = 0;
            }

            var rectangle = new Border()
            {
                Background = background,
                BorderBrush = borderBrush,
                BorderThickness = thickness,
                CornerRadius = cornerRadius,
                Width = Math.Floor(Math.Max(width + (fragment.RelativeLeft - Math.Floor(fragment.RelativeLeft)), 0)),
                Height = Math.Ceiling(Math.Max(LineFragmentHeight + thickness.Top + padding.Top + thickness.Bottom + padding.Bottom, 0)),
            };
            var fontPack = styleOverride != null ? fragment.FontFamilyCode : Element.FontFamilyCode;
            var baseline = LineFragmentHeight * TextHelper.GetFontFamilyInfo(fontPack).Baseline;
            var verticalAlignment = styleOverride != null ? fragment.VerticalAlignment : Element.VerticalAlignment;
            var top = C1LineFragment.AlignTop(line, verticalAlignment, baseline, LineFragmentHeight);
            // Moving up by the top border and padding keeps the content box aligned with the text.
            top -= thickness.Top + padding.Top;
            top = Math.Floor(top);
            var left2 =
                line.IsRTL
                ? Math.Floor(line.TotalWidth - line.PunctuationWidth - fragment.RelativeLeft - rectangle.Width)
                : Math.Floor(fragment.RelativeLeft);
            context.PaintInline(line, left2, top, C1PaintLayer.Background, rectangle);

            return i - 1;
        }

        private int PaintOverrideBorder(C1PaintingContext context, C1Line line, int start)
        {
            var styleOverride = line.Fragments.ElementAt(start).StyleOverride;
            // Ranges whose override sets neither a background nor a border brush are skipped.
            if (styleOverride == null || (!styleOverride.ContainsKey(C1TextElement.BackgroundProperty) && !styleOverride.ContainsKey(C1TextElement.BorderBrushProperty)))
            {
                return start;
            }

            return PaintBorder(context, line, start, styleOverride);
        }

        private bool IsMargin(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            // A fragment counts as a margin only if it is this view's margin fragment under the
            // same override object.
            return fragment.IsMargin && ReferenceEquals(fragment.View, this) && fragment.StyleOverride == styleOverride;
        }

        private bool IsLeftBorder(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            // Without an override, the fragment must be this view's border fragment. With an
            // override, an edge exists where the neighbouring fragment has a different override
            // and either side sets a border thickness.
            return
                styleOverride == null
                ? fragment.IsBorder && ReferenceEquals(fragment.View, this)
                : IsBorder(PreviousFragment(fragment), fragment);
        }

        private bool IsRightBorder(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            return
                styleOverride == null
                ? fragment.IsBorder && ReferenceEquals(fragment.View, this)
                : IsBorder(fragment, NextFragment(fragment));
        }

        /// <summary>
        /// With an override, a fragment is content only if it belongs directly to the element and
        /// has the same override object. Otherwise any fragment whose element is this element or a
        /// descendant of it counts.
        /// </summary>
        private bool IsContent(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            if (styleOverride != null)
            {
                return ReferenceEquals(fragment.Element, Element) && fragment.StyleOverride == styleOverride;
            }

            for (var parent = fragment.Element; parent != null; parent = parent.Parent)
            {
                if (ReferenceEquals(parent, Element))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsBorder(C1LineFragment fragment1, C1LineFragment fragment2)
        {
            // A missing neighbour, at the start or end of the line chain, always counts as an
            // edge.
            if (fragment1 == null || fragment2 == null)
            {
                return true;
            }

            var b1 = fragment1.StyleOverride != null && fragment1.StyleOverride.ContainsKey(C1TextElement.BorderThicknessProperty);
            var b2 = fragment2.StyleOverride != null && fragment2.StyleOverride.ContainsKey(C1TextElement.BorderThicknessProperty);
            return fragment1.StyleOverride != fragment2.StyleOverride && (b1 || b2);
        }

        /// <summary>
        /// Returns the fragment after this one on its line, or else the first fragment of the next
        /// line, or null if neither exists.
        /// </summary>
        private static C1LineFragment NextFragment(C1LineFragment fragment)
        {
            using (var e = fragment.Parent.Fragments.GetEnumerator())
            {
                C1LineFragment result = null;
                while (e.MoveNext())
                {
                    if (ReferenceEquals(e.Current, fragment))
                    {
                        if (e.MoveNext())
                        {
                            result = e.Current;
                        }
                        break;
                    }
                }

                if (result == null && fragment.Parent.Next != null)
                {
                    result = fragment.Parent.Next.Fragments.FirstOrDefault();
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the fragment before this one on its line, or else the last fragment of the
        /// previous line, or null if neither exists.
        /// </summary>
        private static C1LineFragment PreviousFragment(C1LineFragment fragment)
        {
            C1LineFragment previous = null;
            foreach (var fragment0 in fragment.Parent.Fragments)
            {
                if (ReferenceEquals(fragment0, fragment))
                {
                    break;
                }

                previous = fragment0;
            }

            if (previous == null && fragment.Parent.Previous != null)
            {
                previous = fragment.Parent.Previous.Fragments.LastOrDefault();
            }

            return previous;
        }
    }
}
