/*
 * Wraps another element view in a box of margin, border and padding taken from the element's
 * properties, much like a CSS box. The constructor adds the wrapped view as a child and sets it as
 * Content, so the base class's hit-testing and navigation queries forward to it. Layout offsets
 * children by the left and top box edges and grows the desired size by the box totals. Painting
 * draws background and border as a XAML Border, cached per presenter until the view manager's
 * layout generation changes. Child size queries shrink this view's sizes by the box and then apply
 * the element's Width and Height lengths.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    public class C1BoxView : C1TextElementView
    {
        /// <summary>
        /// Border cache, one entry per presenter, tagged with the layout generation it was built
        /// in; a null Border records that nothing needs drawing for that generation.
        /// </summary>
        private Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>> _borders =
            new Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>>();

        /// <summary>
        /// Top-left corner, just inside the margin, where a cached border is painted; written only
        /// when a border is built.
        /// </summary>
        private Point _borderPosition;

        public C1BoxView(C1TextElementView content)
            : base(content.ViewManager, content.Element)
        {
            // With Expand on, the painted border fills the container size instead of just
            // DesiredSize.
            this.Expand = true;
            this.Content = content;
            AddInternalChild(content);
        }

        internal bool Expand
        {
            get;
            set;
        }

        internal bool PaddingOnly
        {
            get;
            set;
        }

        internal bool TableBorder
        {
            get;
            set;
        }

        private Thickness Margin
        {
            get
            {
                // PaddingOnly removes the margin here and the border in Border, so only padding
                // adds to the box.
                return this.PaddingOnly ? new Thickness() : this.Element.Margin.MakePositive();
            }
        }

        private Thickness Padding
        {
            get
            {
                return this.Element.Padding.MakePositive();
            }
        }

        private Thickness Border
        {
            get
            {
                if (this.PaddingOnly)
                    return new Thickness();

                Thickness border = this.Element.BorderThickness.MakePositive();

                C1Table table = this.Element as C1Table;

                // With collapsed table borders, each side counts only half its thickness, rounded
                // down; for example, a 3 px border counts as 1 px per side.
                if (this.TableBorder && table != null && table.BorderCollapse)
                {
                    if (border != new Thickness())
                    {
                        border.Left = Math.Floor(border.Left / 2);
                        border.Right = Math.Floor(border.Right / 2);
                        border.Top = Math.Floor(border.Top / 2);
                        border.Bottom = Math.Floor(border.Bottom / 2);
                    }
                }

                return border;
            }
        }

        internal override double MinimumWidth
        {
            get
            {
                // Box extras are added to the larger of the content's minimum and an absolute
                // Width: content 80, Width 100 px and 10 px of box on each side give 120.
                return Math.Max(this.Content.MinimumWidth, this.CalculatedWidth) + this.HorizontalBox;
            }
        }

        internal override double PreferredWidth
        {
            get
            {
                return Math.Max(this.Content.PreferredWidth, this.CalculatedWidth) + this.HorizontalBox;
            }
        }

        private double CalculatedWidth
        {
            get
            {
                C1Length cw = this.Element.Width;
                // Only absolute widths count; any other length contributes 0.
                return cw.IsAbsolute ? this.Element.Width.Value : 0;
            }
        }

        internal override void Layout(LayoutContext context)
        {
            // A collapsed element gets neither the box offset for its children nor the box added
            // to its size.
            bool customLayout = this.Element.IsCollapsed;
            Size size = new Size();
            Point relativeOrigin = customLayout ? new Point() : new Point(
                this.Margin.Left + this.Border.Left + this.Padding.Left,
                this.Margin.Top + this.Border.Top + this.Padding.Top);

            foreach (C1TextElementView child in this.Children)
            {
                // The lambda captures relativeOrigin, so each child reads it whenever its Origin
                // is computed.
                child.DeferredRelativeOrigin = () => relativeOrigin;
                child.Layout(context);
                // The content size is the largest child extent in each dimension, because children
                // are stacked at one origin.
                size = new Size(Math.Max(size.Width, child.DesiredSize.Width), Math.Max(size.Height, child.DesiredSize.Height));
            }

            if (!customLayout)
            {
                // Absolute Width and Height act as minimums for the content area, before the box
                // is added.
                size = new Size(
                    Math.Max(size.Width, this.Element.Width.IsAbsolute ? this.Element.Width.Value : 0),
                    Math.Max(size.Height, this.Element.Height.IsAbsolute ? this.Element.Height.Value : 0));
            }

            this.DesiredSize = customLayout ? size : this.AddBox(size);
        }

        internal override void PaintOverride(C1PaintingContext context)
        {
            KeyValuePair<uint, Border> existing;
            
            // The border is rebuilt when this presenter has no entry or its entry comes from an
            // older layout generation.
            if (!_borders.TryGetValue(context.Presenter, out existing) || existing.Key != ViewManager.LayoutGeneration)
            {
                Border border = null;

                Brush background = this.Element.Background;
                Brush borderBrush = this.Element.BorderBrush;
                Thickness borderThickness = this.Border;

                // Because && binds tighter than ||, a visible background alone is enough, while a
                // visible border brush also needs a nonzero thickness.
                if (background.IsVisible() || borderBrush.IsVisible() && borderThickness != new Thickness())
                {
                    Size size = this.Expand ? this.GetContainerSize(this.Origin.Y) : this.DesiredSize;

                    Thickness margin = this.Margin;
                    border = new Border();
                    border.BorderThickness = borderThickness;
                    border.CornerRadius = this.Element.CornerRadius;
                    border.BorderBrush = borderBrush;
                    border.Background = background;
                    // The border's size excludes the margin and is clamped at zero; border
                    // thickness and padding lie inside it.
                    border.Width = Math.Max(0, size.Width - margin.Left - margin.Right);
                    border.Height = Math.Max(0, size.Height - margin.Top - margin.Bottom);

                    _borderPosition = new Point(this.Origin.X + margin.Left, this.Origin.Y + margin.Top);
                }

                // A null entry is also stored, so an invisible box is not checked again until the
                // layout generation changes.
                existing = new KeyValuePair<uint, Border>(ViewManager.LayoutGeneration, border);
                _borders[context.Presenter] = existing;
            }

            if (existing.Value != null)
            {
                context.Presenter.Paint(_borderPosition.X, _borderPosition.Y, true, existing.Value);
            }

            foreach (C1TextElementView child in this.Children)
            {
                child.Paint(context);
            }
        }

        internal override Size GetChildAvailableSize(C1TextElementView child, double height)
        {
            Size result = base.GetChildAvailableSize(child, height);
            // Content width is the parent's available width minus the horizontal box, then
            // resolved against the element's Width.
            result.Width = this.ComputeLength(this.Element.Width, Math.Max(result.Width - this.HorizontalBox, 0));
            return result;
        }

        internal override Size GetChildContainerSize(C1TextElementView child, double height)
        {
            Size size = base.GetChildContainerSize(child, height);

            return new Size(
                this.ComputeLength(this.Element.Width, Math.Max(size.Width - this.HorizontalBox, 0)),
                this.ComputeLength(this.Element.Height, Math.Max(size.Height - this.VerticalBox, 0)));
        }

        private double ComputeLength(C1Length length, double available)
        {
            if (this.Parent != null && this.Parent.Element == this.Element)
            {
                return available; // Optimisation
            }

            // A negative length gives 0 whatever its unit.
            if (length.Value < 0) return 0;

            switch (length.UnitType)
            {
                case C1LengthUnitType.Pixel:
                    // Pixel lengths are capped by the space available: a 300 px Width with 200
                    // available gives 200.
                    return Math.Min(length.Value, available);

                case C1LengthUnitType.Percent:
                    // Percent is taken of the available space: 50 % of 200 gives 100.
                    return available * length.Value / 100;

                default:
                    // Any other unit takes all the available space.
                    return available;
            }
        }

        private double HorizontalBox
        {
            get
            {
                Thickness margin = this.Margin;

                // Total of the left and right margin, border and padding.
                return margin.Left + this.Border.Left + this.Padding.Left +
                    this.Padding.Right + this.Border.Right + this.Margin.Right;
            }
        }

        private double VerticalBox
        {
            get
            {
                Thickness margin = this.Margin;

                // Total of the top and bottom margin, border and padding.
                return margin.Top + this.Border.Top + this.Padding.Top +
                    this.Padding.Bottom + this.Border.Bottom + this.Margin.Bottom;
            }
        }

        private Size AddBox(Size size)
        {
            return new Size(
                size.Width + this.HorizontalBox,
                size.Height + this.VerticalBox);
        }
    }
}
