/*
 * Lays out and paints an inline span that can carry its own margin, border, padding, background
 * and corner radius. During layout, LayoutInline adds fixed-width spacing fragments at the span's
 * start and end, and passes positions inside the span to the child views. During painting, a
 * single Border is drawn behind each run of fragments that belong to the span, and another is
 * drawn behind each run that shares a style override setting Background or BorderBrush. Runs are
 * found by index over line.Fragments, so layout must run before painting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    /// <summary>Represents a view for <see cref="T:C1.Xaml.RichTextBox.Documents.C1Span" />.<br />View elements are created when a <see cref="P:C1.Xaml.RichTextBox.Documents.C1TextDocument.Text" /> property is assigned or the text is loaded from the stream.</summary>
    public class C1SpanView : C1TextElementView
    {
        /// <summary>
        /// Set on every LayoutInline call and read while painting to size the border box; it is the
        /// font size times the line-height factor, so 12 × 1.5 gives 18.
        /// </summary>
        private double _lineFragmentHeight;

        internal override double LineFragmentHeight
        {
            get
            {
                return this._lineFragmentHeight;
            }
        }

        /// <summary>Initializes a new instance of the <see cref="T:C1.Xaml.RichTextBox.C1SpanView" /> class.</summary>
        /// <param name="viewManager">The view manager that manages the view. </param>
        /// <param name="element">A text element corresponding to the view.</param>
        public C1SpanView(C1RichTextViewManager viewManager, C1TextElement element)
          : base(viewManager, element)
        {
        }

        internal override C1TextPointer LayoutInline(
          C1Line line,
          C1TextPointer position,
          LayoutContext context)
        {
            // Recomputed here because layout can run again after the element's font or line height
            // has changed.
            TextHelper.PackFont(this.Element.FontFamilyCode, this.Element.FontWeightCode, this.Element.FontStyleCode);
            this._lineFragmentHeight = this.Element.FontSize * this.Element.LineHeight;
            Thickness margin = this.Element.Margin;
            Thickness padding = this.Element.Padding;
            Thickness borderThickness = this.Element.BorderThickness;
            // Collapsed spans get no spacing fragments, but layout still advances through them as
            // usual.
            if (!this.Element.IsCollapsed)
            {
                // Opening spacing is added only when layout reaches the span's ContentStart. It is
                // added outermost first (margin, border, padding), so the line reads
                // margin|border|padding|content from left to right.
                if ((margin.Left > 0.0 || padding.Left > 0.0 || borderThickness.Left > 0.0) && position == this.Element.ContentStart)
                {
                    this.AddSpacing(line, margin.Left, true, C1SpanView.Spacing.Margin);
                    this.AddSpacing(line, borderThickness.Left, true, C1SpanView.Spacing.Border);
                    this.AddSpacing(line, padding.Left, true, C1SpanView.Spacing.Padding);
                }
                // Closing spacing is added in the reverse order (padding, border, margin), which
                // mirrors the opening side around the content.
                if ((margin.Right > 0.0 || padding.Right > 0.0 || borderThickness.Right > 0.0) && position == this.Element.ContentEnd)
                {
                    this.AddSpacing(line, padding.Right, false, C1SpanView.Spacing.Padding);
                    this.AddSpacing(line, borderThickness.Right, false, C1SpanView.Spacing.Border);
                    this.AddSpacing(line, margin.Right, false, C1SpanView.Spacing.Margin);
                }
            }
            // A position on the span itself moves one step forward. A position in a descendant
            // element goes to that child's view. If no child view matches, the rest of the span is
            // skipped by returning ContentEnd.
            if (position.Element == this.Element)
                return position.GetPositionAtOffset(1);
            C1TextElementView childView = this.FindChildView(position.Element);
            if (childView == null)
                return this.Element.ContentEnd;
            return childView.LayoutInline(line, position, context);
        }

        /// <summary>
        /// Builds one fixed-width fragment for one side and one kind of spacing; a zero or negative
        /// width adds nothing.
        /// </summary>
        private void AddSpacing(C1Line line, double width, bool left, C1SpanView.Spacing spacing)
        {
            if (width <= 0.0)
                return;
            // NoBreakAfter on the left side and NoBreakBefore on the right side keep spacing on
            // the same line as the adjacent content. Padding sets neither IsBorder nor IsMargin,
            // so the painting code treats it as content inside the border box.
            line.Add(new C1LineFragment(this)
            {
                StartOffset = left ? 0 : this.Element.ContentEnd.Offset,
                Width = width,
                FixedWidth = true,
                NoBreakAfter = left,
                NoBreakBefore = !left,
                IsBorder = (spacing == C1SpanView.Spacing.Border),
                IsMargin = (spacing == C1SpanView.Spacing.Margin)
            });
        }

        /// <summary>
        /// Fragments are visited by index. Each paint helper returns the index of the last fragment
        /// it covered, and ++start moves to the next fragment, so each run is painted once.
        /// </summary>
        internal override void PaintInlineOverride(C1PaintingContext context, C1Line line, int start)
        {
            if (line.ValidPaint)
                return;
            // The span's own border is tried only at start, and its returned index is discarded,
            // so the override loop below still checks every fragment from start.
            if (this.Element.Background != null || this.Element.BorderBrush != null)
                this.PaintBorder(context, line, start);
            while (start < line.Fragments.Count<C1LineFragment>())
            {
                start = this.PaintOverrideBorder(context, line, start);
                ++start;
            }
        }

        private int PaintBorder(C1PaintingContext context, C1Line line, int start)
        {
            return this.PaintBorder(context, line, start, (C1TextElementStyle)null);
        }

        /// <summary>
        /// A null styleOverride means the span's own properties are painted; otherwise values come
        /// from the fragment. The method returns the index of the last fragment in the painted run,
        /// or start if there is nothing to draw.
        /// </summary>
        private int PaintBorder(
          C1PaintingContext context,
          C1Line line,
          int start,
          C1TextElementStyle styleOverride)
        {
            C1LineFragment fragment = line.Fragments.ElementAt<C1LineFragment>(start);
            Brush background = styleOverride != null ? fragment.Background : this.Element.Background;
            Brush borderBrush = styleOverride != null ? fragment.BorderBrush : this.Element.BorderBrush;
            if (!background.IsVisible() && !borderBrush.IsVisible())
                return start;
            int next = start + 1;
            // Skips leading margin fragments, because margin lies outside the border. If the line
            // ends, or a non-content fragment follows, the run is empty.
            while (this.IsMargin(fragment, styleOverride))
            {
                if (next >= line.Fragments.Count<C1LineFragment>())
                    return next - 1;
                fragment = line.Fragments.ElementAt<C1LineFragment>(next);
                if (!this.IsContent(fragment, styleOverride))
                    return next - 1;
                ++next;
            }
            C1LineFragment lastFragment = fragment;
            double width = fragment.Width;
            C1LineFragment candidate;
            // Adds the widths of the contiguous content, border and padding fragments and stops at
            // the trailing margin. For example, border 1 + padding 2 + text 40 + padding 2 +
            // border 1 gives 46.
            for (; next < line.Fragments.Count<C1LineFragment>(); ++next)
            {
                candidate = line.Fragments.ElementAt<C1LineFragment>(next);
                if (this.IsMargin(candidate, styleOverride) || !this.IsContent(candidate, styleOverride))
                    break;
                lastFragment = candidate;
                width += candidate.Width;
            }
            Thickness thickness = styleOverride != null ? fragment.BorderThickness : this.Element.BorderThickness;
            if (!background.IsVisible() && thickness == new Thickness())
                return next - 1;
            CornerRadius cornerRadius = styleOverride != null ? fragment.CornerRadius : this.Element.CornerRadius;
            Thickness thickness2 = styleOverride != null ? fragment.Padding : this.Element.Padding;
            if (!this.IsLeftBorder(fragment, styleOverride))
            {
                double zero;
                cornerRadius.TopLeft = zero = thickness.Left = 0.0;
                cornerRadius.BottomLeft = zero;
            }
            if (!this.IsRightBorder(lastFragment, styleOverride))
            {
                double zero;
                cornerRadius.TopRight = zero = thickness.Right = 0.0;
                cornerRadius.BottomRight = zero;
            }
            Border border = new Border();
            border.Background = background;
            border.BorderBrush = borderBrush;
            border.BorderThickness = thickness;
            border.CornerRadius = cornerRadius;
            // Adds the fractional part of RelativeLeft to the width so the floored box still
            // reaches the run's right end. RelativeLeft 10.4 with width 46 gives width floor(46.4)
            // = 46 at x = 10.
            border.Width = Math.Floor(Math.Max(width + (fragment.RelativeLeft - Math.Floor(fragment.RelativeLeft)), 0.0));
            // Height is the line fragment height plus the vertical border and padding: 18 + 1 + 2
            // + 1 + 2 gives 24.
            border.Height = Math.Ceiling(Math.Max(this.LineFragmentHeight + thickness.Top + thickness2.Top + thickness.Bottom + thickness2.Bottom, 0.0));
            uint fontFamilyCode = styleOverride != null ? fragment.FontFamilyCode : this.Element.FontFamilyCode;
            double baseline = this.LineFragmentHeight * TextHelper.GetFontFamilyInfo(fontFamilyCode).Baseline;
            C1VerticalAlignment verticalAlignment = styleOverride != null ? fragment.VerticalAlignment : this.Element.VerticalAlignment;
            double top = C1LineFragment.AlignTop(line, verticalAlignment, baseline, this.LineFragmentHeight);
            // The box starts above the aligned text top by the top border and top padding, so the
            // padding surrounds the glyphs.
            double borderTop = top - (thickness.Top + thickness2.Top);
            double y = Math.Floor(borderTop);
            // In right-to-left lines the x position is mirrored from the usable line width, which
            // excludes PunctuationWidth.
            double x = line.IsRTL ? Math.Floor(line.TotalWidth - line.PunctuationWidth - fragment.RelativeLeft - border.Width) : Math.Floor(fragment.RelativeLeft);
            context.PaintInline(line, x, y, C1PaintLayer.Background, border);
            return next - 1;
        }

        /// <summary>
        /// Starts an override run only when the fragment's override sets Background or BorderBrush;
        /// otherwise start is returned unchanged and the caller moves on.
        /// </summary>
        private int PaintOverrideBorder(C1PaintingContext context, C1Line line, int start)
        {
            C1TextElementStyle styleOverride = line.Fragments.ElementAt<C1LineFragment>(start).StyleOverride;
            if (styleOverride == null || !styleOverride.ContainsKey(C1TextElement.BackgroundProperty) && !styleOverride.ContainsKey(C1TextElement.BorderBrushProperty))
                return start;
            return this.PaintBorder(context, line, start, styleOverride);
        }

        /// <summary>
        /// A margin counts only when this view created it and it has the same override object, so
        /// margins from nested spans do not end the run.
        /// </summary>
        private bool IsMargin(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            if (fragment.IsMargin && fragment.View == this)
                return fragment.StyleOverride == styleOverride;
            return false;
        }

        /// <summary>
        /// Without an override, the edge is the span's own border fragment. With an override, the
        /// edge is where the previous fragment, which may be the last one on the previous line, has
        /// a different override and either side sets BorderThickness.
        /// </summary>
        private bool IsLeftBorder(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            if (styleOverride == null)
                return fragment.IsBorder && fragment.View == this;
            return C1SpanView.IsBorder(C1SpanView.PreviousFragment(fragment), fragment);
        }

        private bool IsRightBorder(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            if (styleOverride == null)
                return fragment.IsBorder && fragment.View == this;
            return C1SpanView.IsBorder(fragment, C1SpanView.NextFragment(fragment));
        }

        /// <summary>
        /// With an override, only this element's fragments that share the same override object
        /// count. Otherwise any fragment whose element is this element or a descendant counts,
        /// found by walking Parent links.
        /// </summary>
        private bool IsContent(C1LineFragment fragment, C1TextElementStyle styleOverride)
        {
            if (styleOverride != null)
                return fragment.Element == this.Element && fragment.StyleOverride == styleOverride;
            C1TextElement element = fragment.Element;
            while (element != null)
            {
                if (element == this.Element)
                    return true;
                element = element.Parent;
            }
            return false;
        }

        /// <summary>
        /// A missing neighbour always counts as an edge, for example the first fragment of the
        /// first line.
        /// </summary>
        private static bool IsBorder(C1LineFragment fragment1, C1LineFragment fragment2)
        {
            if (fragment1 == null || fragment2 == null)
                return true;
            bool hasThickness1 = fragment1.StyleOverride != null && fragment1.StyleOverride.ContainsKey(C1TextElement.BorderThicknessProperty);
            bool hasThickness2 = fragment2.StyleOverride != null && fragment2.StyleOverride.ContainsKey(C1TextElement.BorderThicknessProperty);
            return fragment1.StyleOverride != fragment2.StyleOverride && (hasThickness1 | hasThickness2);
        }

        /// <summary>
        /// Finds the fragment's successor in its parent's list, and takes the first fragment of the
        /// parent's Next when the fragment is last.
        /// </summary>
        private static C1LineFragment NextFragment(C1LineFragment fragment)
        {
            IEnumerator<C1LineFragment> enumerator = ((IEnumerable<C1LineFragment>)fragment.Parent.Fragments).GetEnumerator();
            C1LineFragment c1LineFragment = (C1LineFragment)null;
            while (enumerator.MoveNext())
            {
                if (enumerator.Current == fragment)
                {
                    if (enumerator.MoveNext())
                    {
                        c1LineFragment = enumerator.Current;
                        break;
                    }
                    break;
                }
            }
            if (c1LineFragment == null && fragment.Parent.Next != null)
                c1LineFragment = fragment.Parent.Next.Fragments.FirstOrDefault<C1LineFragment>();
            return c1LineFragment;
        }

        /// <summary>
        /// Walks the list up to the fragment itself. If the fragment comes first, it falls back to
        /// the last fragment of the parent's Previous.
        /// </summary>
        private static C1LineFragment PreviousFragment(C1LineFragment fragment)
        {
            C1LineFragment c1LineFragment = (C1LineFragment)null;
            foreach (C1LineFragment fragment1 in (IEnumerable<C1LineFragment>)fragment.Parent.Fragments)
            {
                if (fragment1 == fragment)
                    break;
                c1LineFragment = fragment1;
            }
            if (c1LineFragment == null && fragment.Parent.Previous != null)
                c1LineFragment = fragment.Parent.Previous.Fragments.LastOrDefault<C1LineFragment>();
            return c1LineFragment;
        }

        private enum Spacing
        {
            Margin,
            Border,
            Padding,
        }
    }
}
