/*
 * Lays out and paints a table cell by wrapping its flow content in a box view. Layout is skipped
 * while it is still valid and the available size is unchanged. Otherwise the box is refreshed and
 * laid out, and the child's origin is deferred to CalcChildOrigin so that middle and bottom
 * alignment use the final container height. Painting builds one Border for the cell's background
 * and border and caches it per presenter by layout generation, then paints the content over it.
 * When the table collapses borders, the box applies only padding and the cell draws no border.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.RichTextBox.Documents;
using System.Windows.Media;

namespace C1.WPF.RichTextBox
{
    public class C1TableCellView : C1TextElementView
    {
        private C1BoxView _box;
        /// <summary>
        /// Per-presenter cache of the painted Border, keyed by the layout generation it was built
        /// for. A null Border is cached too, meaning the cell has nothing to draw.
        /// </summary>
        private Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>> _borders = new Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>>();
        private Point _borderPosition;

        /// <summary>
        /// Column selects the table column whose background the cell can inherit.
        /// </summary>
        internal int Row, Column;
        /// <summary>
        /// Cleared by InvalidateLayout; together with AvailableSize it decides whether Layout can
        /// return early.
        /// </summary>
        internal bool ValidLayout;
        internal Size AvailableSize;

        public C1TableCellView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
            Content = new C1FlowView(viewManager, element);
            // The box holds the flow content and is the first child.
            _box = new C1BoxView(Content) { Expand = false };
            AddInternalChild(_box);

            UpdateBox();
        }

        internal override double MinimumWidth
        {
            get 
            { 
                // PaddingOnly is refreshed from the table's current BorderCollapse before the box
                // is asked for its width.
                UpdateBox();
                return Children.First().MinimumWidth; 
            }
        }

        internal override double PreferredWidth
        {
            get 
            {
                UpdateBox();
                return Children.First().PreferredWidth; 
            }
        }

        internal override void Layout(LayoutContext context)
        {
            // A layout is reused only when it is still valid and the size available at the cell's
            // top is unchanged.
            var size = GetAvailableSize(this.Origin.Y);

            if (ValidLayout && size == this.AvailableSize)
            {
                return;
            }

            AvailableSize = size;

            UpdateBox();

            var child = Children.First();
            child.Layout(context);
            // The origin is computed later because vertical alignment needs the final container
            // height.
            child.DeferredRelativeOrigin = CalcChildOrigin;

            this.DesiredSize = child.DesiredSize;

            ValidLayout = true;
        }

        internal override Size GetChildAvailableSize(C1TextElementView child, double height)
        {
            // A child asking for the cell's own top gets the cached size; other heights go to the
            // base.
            if (height == Origin.Y)
            {
                return AvailableSize;
            }
            return base.GetChildAvailableSize(child, height);
        }

        private Point CalcChildOrigin()
        {
            var child = Children.First();
            // When the first child's element is the cell, its Content, the flow view, supplies the
            // content height.
            if (child.Element is C1TableCell)
            {
                child = child.Content;
            }

            switch (Element.VerticalAlignment)
            {
                case C1VerticalAlignment.Middle:
                    {
                        // If the container is taller than the available size, the content stays at
                        // the top. Otherwise it is centered, rounded and never negative. For
                        // example, a container of 100 and content of 40 give an offset of 30.
                        double containerHeight = GetContainerSize(this.Origin.Y).Height;
                        if (containerHeight > AvailableSize.Height)
                        {
                            return new Point();
                        }
                        return new Point(0, Math.Max(Math.Round((containerHeight - child.DesiredSize.Height) / 2), 0));
                    }

                case C1VerticalAlignment.Bottom:
                    {
                        double containerHeight = GetContainerSize(this.Origin.Y).Height;
                        if (containerHeight > AvailableSize.Height)
                        {
                            return new Point();
                        }
                        // Bottom alignment pushes the content down by the free height, 60 in the
                        // same example, and never negative.
                        return new Point(0, Math.Max(containerHeight - child.DesiredSize.Height, 0));
                    }

                default:
                    break;
            }

            return new Point();
        }

        internal override double InvalidateLayout(C1TextRange range)
        {
            ValidLayout = false;
            return base.InvalidateLayout(range);
        }

        internal override void PaintOverride(C1PaintingContext context)
        {
            KeyValuePair<uint, Border> pair;

            // The Border is rebuilt only for a new presenter or after the layout generation
            // changes.
            if (!_borders.TryGetValue(context.Presenter, out pair) || pair.Key != ViewManager.LayoutGeneration)
            {
                Border cellBorder = null;
                

                var resetBackgroundTypes = new Type[] { typeof(C1TableCellView), typeof(C1TableRowView), typeof(C1TableView) };
                Brush background = null;
                // Walks up from the cell through row and table views and keeps the first non-null
                // background. Any other view type ends the walk.
                for (C1TextElementView view = this; view != null && background == null && resetBackgroundTypes.Contains(view.GetType()); view = view.Parent)
                {
                    var tableView = view as C1TableView;
                    if (tableView != null)
                    {
                        // override with column background
                        if (tableView.Table.Columns.Count <= Column)
                        {
                            break;
                        }

                        background = tableView.Table.Columns[Column].Background;
                        break;
                    }

                    background = view.Element.Background;
                }
                var borderBrush = !_box.PaddingOnly ? Element.BorderBrush : (null);

                Thickness border = _box.PaddingOnly ? new Thickness() : Element.BorderThickness.MakePositive();
                // Painting needs a visible background, or a visible brush together with a non-zero
                // thickness.
                if (background.IsVisible() || borderBrush.IsVisible() && border != new Thickness())
                {
                    var sz = GetContainerSize(this.Origin.Y);

                    var margin = Element.Margin.MakePositive();

                    // The Border fills the container minus the cell's margins and is placed inset
                    // by the left and top margin.
                    cellBorder = new Border()
                    {
                        BorderThickness = border,
                        BorderBrush = borderBrush,
                        Background = background,

                        Width = Math.Max(0, sz.Width - margin.Left - margin.Right),
                        Height = Math.Max(0, sz.Height - margin.Top - margin.Bottom),
                    };

                    _borderPosition = new Point(Origin.X + margin.Left, Origin.Y + margin.Top);
                }

                pair = new KeyValuePair<uint, Border>(ViewManager.LayoutGeneration, cellBorder);
                _borders[context.Presenter] = pair;

            }

            if (pair.Value != null)
            {
                context.Presenter.Paint(_borderPosition.X, _borderPosition.Y, true, pair.Value);
            }

            Content.Paint(context);
        }

        /// <summary>
        /// Climbs through row and row-group parents to the table. If the chain reaches any other
        /// element, there is no table and PaddingOnly is false.
        /// </summary>
        private void UpdateBox()
        {
            var parent = Element.Parent;
            while (parent != null && !(parent is C1Table) && (parent is C1TableRow || parent is C1TableRowGroup))
            {
                parent = parent.Parent;
            }

            var table = parent as C1Table;

            _box.PaddingOnly = table != null && table.BorderCollapse;
        }
    }
}
