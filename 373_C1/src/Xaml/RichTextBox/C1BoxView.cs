/*
 * Wraps one content view as its only child and surrounds it with the element's margin, border and
 * padding. Layout places each child at an origin shifted by the left and top box widths. It sizes
 * the view to the largest child or the element's absolute width and height, plus the box. Painting
 * draws a XAML Border for the background and border brush, cached per presenter until the view
 * manager's layout generation changes. Children are offered the space that remains after the box
 * is removed and the element's Width and Height are applied.
 */
using System;
using System.Collections.Generic;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Serves as a decorator that measures and renders the element's borders and decorations.
    /// </summary>
    public class C1BoxView : C1TextElementView
    {
        /// <summary>
        /// Set only when CreateBorder builds a border, then reused by PaintOverride on later paints
        /// that hit the cache.
        /// </summary>
        private Point _borderPosition;
        /// <summary>
        /// Caches one Border per presenter together with the layout generation it was built in. A
        /// null Border is cached too, so it is not rebuilt until the generation changes.
        /// </summary>
        private Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>> _borders = new Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BoxView"/> class.
        /// </summary>
        /// <param name="content">The content the box view measures.</param>
        public C1BoxView(C1TextElementView content)
            : base(content.ViewManager, content.Element)
        {
            // When true, the painted border fills the container size at the view's origin instead
            // of the view's DesiredSize.
            Expand = true;

            Content = content;
            AddInternalChild(content);
        }

        internal bool Expand { get; set; }

        internal bool PaddingOnly { get; set; }

        internal bool TableBorder { get; set; }

        Windows.UI.Xaml.Thickness Margin
        {
            get
            {
                // With PaddingOnly, margin and border thickness are both zero and only padding
                // contributes to the box.
                return PaddingOnly ? default(Windows.UI.Xaml.Thickness) : Element.Margin.MakePositive();
            }
        }

        internal Windows.UI.Xaml.Thickness Padding
        {
            get
            {
                return Element.Padding.MakePositive();
            }
        }

        Windows.UI.Xaml.Thickness Border
        {
            get
            {
                if (PaddingOnly)
                {
                    return default(Windows.UI.Xaml.Thickness);
                }

                var border = Element.BorderThickness.MakePositive();

                // Dirty hack for table border
                if (TableBorder && this.Element is C1Table table && table.BorderCollapse)
                {
                    if (border != default(Windows.UI.Xaml.Thickness))
                    {
                        // Layout is going to be in physical pixel, but thinscaling boundary is 150%, therefore
                        // physical layout won't get to the point where table parts are in the center of pixel
                        // (especially vertical and horizontal borders in collapse mode), which leads to sharp borders along pixels.
                        // Setting border = 0 may cause problems, for example if there is bk spanned over this border.

                        // Another way: make border smaller
                        border.Left = Math.Floor(border.Left / 2);
                        // For example, a 3-pixel side becomes 1 and a 1-pixel side becomes 0.
                        // All-1 borders then collapse to zero, so CreateBorder draws only when the
                        // background is visible.
                        border.Right = Math.Floor(border.Right / 2);
                        border.Top = Math.Floor(border.Top / 2);
                        border.Bottom = Math.Floor(border.Bottom / 2);
                    }
                }

                return border;
            }
        }

        #region Measure

        internal override double MinimumWidth
        {
            get
            {
                // Example: content minimum 50 and absolute width 80, with margin 2, border 1 and
                // padding 3 on each side, gives 80 + 12 = 92.
                return Math.Max(Content.MinimumWidth, CalculatedWidth) + HorizontalBox;
            }
        }

        internal override double PreferredWidth
        {
            get
            {
                return Math.Max(Content.PreferredWidth, CalculatedWidth) + HorizontalBox;
            }
        }

        #region Measure helpers

        double CalculatedWidth
        {
            get
            {
                // Non-absolute widths count as 0 here; they are resolved in ComputeLength when
                // child space is computed.
                return Element.Width.IsAbsolute ? Element.Width.Value : 0;
            }
        }

        #endregion

        internal override void Layout(LayoutContext context)
        {
            var isCollapsed = Element.IsCollapsed;

            Size size = new Size();
            // A collapsed element gets no offset and, further down, no added box.
            var relativeOrigin = isCollapsed ? new Point() : new Point(Margin.Left + Border.Left + Padding.Left, Margin.Top + Border.Top + Padding.Top);
            foreach (C1TextElementView child in Children)
            {
                // Every child receives the same captured origin, so children overlap rather than
                // stack.
                child.DeferredRelativeOrigin = () => relativeOrigin;
                child.Layout(context);
                // The size is the maximum of the children's sizes, not their sum.
                size = new Size(Math.Max(size.Width, child.DesiredSize.Width), Math.Max(size.Height, child.DesiredSize.Height));
            }

            if (!isCollapsed)
            {
                size = new Size(Math.Max(size.Width, CalculatedWidth), Math.Max(size.Height, Element.Height.IsAbsolute ? Element.Height.Value : 0));
            }
            DesiredSize = isCollapsed ? size : AddBox(size);
        }

        internal override void PaintOverride(C1PaintingContext context)
        {
            KeyValuePair<uint, Border> item;
            // Rebuilds when this presenter has no entry yet or its entry predates the current
            // layout generation.
            if (!_borders.TryGetValue(context.Presenter, out item) || item.Key != ViewManager.LayoutGeneration)
            {
                var border = CreateBorder(context);

                item = new KeyValuePair<uint, Border>(ViewManager.LayoutGeneration, border); // store layout generation instead of bool, so that we don't need to reset dirty border flags
                _borders[context.Presenter] = item;
            }

            // Null when there is neither a visible background nor a visible, non-zero border.
            if (item.Value != null)
            {
                context.Presenter.Paint(_borderPosition.X, _borderPosition.Y, true, item.Value);
            }

            foreach (var child in Children)
            {
                child.Paint(context);
            }
        }

        private Border CreateBorder(C1PaintingContext context)
        {
            Border border = null;
            var background = Element.Background;
            var borderBrush = Element.BorderBrush;
            var borderThickness = Border;
            if (background.IsVisible() || (borderBrush.IsVisible() && borderThickness != default(Windows.UI.Xaml.Thickness)))
            {
                // GetContainerSize is queried at the view's vertical origin.
                Size available = Expand ? GetContainerSize(Origin.Y) : DesiredSize;
                Windows.UI.Xaml.Thickness margin = Margin;

                Windows.UI.Xaml.Controls.Border border2 = new Windows.UI.Xaml.Controls.Border();

                border2.BorderThickness = borderThickness;
                border2.CornerRadius = Element.CornerRadius;
                border2.BorderBrush = borderBrush;
                border2.Background = background;
                // The margins are removed from the outer size and the result is clamped at 0.
                // Border thickness and padding stay inside the drawn Border.
                border2.Width = Math.Max(0, available.Width - margin.Left - margin.Right);
                border2.Height = Math.Max(0, available.Height - margin.Top - margin.Bottom);

                border = border2;
                // Offsets the drawing position by the left and top margin so the Border lines up
                // with the width and height computed above.
                _borderPosition = new Point(Origin.X + margin.Left, Origin.Y + margin.Top);
            }
            return border;
        }

        internal override Size GetChildAvailableSize(C1TextElementView child, double height)
        {
            var size = base.GetChildAvailableSize(child, height);
            // Only the width is constrained here; the height from the base call is kept as is.
            size.Width = ComputeLength(Element.Width, Math.Max(size.Width - HorizontalBox, 0));
            return size;
        }

        internal override Size GetChildContainerSize(C1TextElementView child, double height)
        {
            var s = base.GetChildContainerSize(child, height);
            return new Size(
                ComputeLength(Element.Width, Math.Max(s.Width - HorizontalBox, 0)),
                ComputeLength(Element.Height, Math.Max(s.Height - VerticalBox, 0)));
        }

        private double ComputeLength(C1.Xaml.RichTextBox.Documents.C1Length length, double available)
        {
            // When the parent view belongs to the same element, the space passes through unchanged
            // rather than applying Width or Height again.
            if (Parent != null && Parent.Element == Element)
            {
                return available;
            }

            // Negative lengths of any unit yield 0.
            if (length.Value < 0)
            {
                return 0;
            }
            switch (length.UnitType)
            {
                case C1LengthUnitType.Pixel:
                    // Pixel lengths are capped at the available space. Percent lengths are not
                    // capped: 150% of 200 gives 300.
                    return Math.Min(length.Value, available);
                case C1LengthUnitType.Percent:
                    return available * length.Value / 100;
                default:
                    // Any other unit type takes all of the available space.
                    return available;
            }
        }
        #endregion

        private double HorizontalBox
        {
            get
            {
                // Each access re-reads the Margin, Border and Padding getters, so a change to
                // PaddingOnly, TableBorder or the element's thickness takes effect on the next
                // measure.
                return Margin.Left + Border.Left + Padding.Left + Padding.Right + Border.Right + Margin.Right;
            }
        }

        private double VerticalBox
        {
            get
            {
                return Margin.Top + Border.Top + Padding.Top + Padding.Bottom + Border.Bottom + Margin.Bottom;
            }
        }

        private Size AddBox(Size size)
        {
            // Used only for non-collapsed elements, turning content size into the full outer size
            // that includes both sides of the box.
            return new Size(size.Width + HorizontalBox, size.Height + VerticalBox);
        }
    }
}
