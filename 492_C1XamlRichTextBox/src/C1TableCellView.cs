/*
 * Lays out and paints one table cell whose content is a flow view wrapped in a non-expanding box
 * view, added as an internal child. The box keeps only padding and drops borders when the
 * enclosing table collapses borders; this is checked again before each width query and layout.
 * Layout is skipped while the cached available size is unchanged and no invalidation happened, and
 * the child's origin is computed later to honour middle or bottom vertical alignment. Painting
 * draws a Border cached per presenter, with a background from the cell, its row or the table
 * column, before painting the content.
 */
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    using C1.Xaml.RichTextBox.Documents;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Windows.Foundation;
    using Windows.UI.Xaml.Media;

    public class C1TableCellView : C1TextElementView
    {
        private C1BoxView _box;
        /// <summary>
        /// Per presenter: the layout generation a Border was built for, and that Border, which is
        /// null when nothing is to be drawn.
        /// </summary>
        private Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>> _borders = new Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>>();
        /// <summary>
        /// Top-left of the last Border built, inside the cell margin.
        /// </summary>
        private Point _borderPosition;

        /// <summary>
        /// Row and Column are not set in this class; Column selects the table column whose
        /// background applies.
        /// </summary>
        internal int Row;
        internal int Column;

        /// <summary>
        /// ValidLayout and AvailableSize cache the last layout; InvalidateLayout clears
        /// ValidLayout.
        /// </summary>
        internal bool ValidLayout;
        internal Size AvailableSize;

        public C1TableCellView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
            this.Content = new C1FlowView(viewManager, element);

            _box = new C1BoxView(this.Content)
            {
                Expand = false
            };

            AddInternalChild(_box);

            UpdateBox();
        }

        /// <summary>
        /// Refreshes the box's padding-only mode before reading the width, so a change to the
        /// table's BorderCollapse is seen.
        /// </summary>
        internal override double MinimumWidth
        {
            get
            {
                UpdateBox();
                return this.Children.First().MinimumWidth;
            }
        }

        internal override double PreferredWidth
        {
            get
            {
                UpdateBox();
                return this.Children.First().PreferredWidth;
            }
        }

        /// <summary>
        /// Lays the box out against the size available at this cell's top; skipped when ValidLayout
        /// is set and that size equals the cached one. The child's origin is supplied later by
        /// CalcChildOrigin instead of being fixed now.
        /// </summary>
        internal override void Layout(LayoutContext context)
        {
            var availableSize = GetAvailableSize(Origin.Y);

            // skip layout if unchanged
            if (ValidLayout && availableSize == AvailableSize)
            {
                return;
            }

            AvailableSize = availableSize;

            UpdateBox();

            var child = Children.First();

            child.Layout(context);
            child.DeferredRelativeOrigin = this.CalcChildOrigin;

            this.DesiredSize = child.DesiredSize;

            ValidLayout = true;
        }

        internal override Size GetChildAvailableSize(C1TextElementView child, double height)
        {
            // Returns the cached AvailableSize when asked at the cell's own top, the height Layout
            // uses; other heights go to the base class.
            if (height == Origin.Y) return AvailableSize;
            return base.GetChildAvailableSize(child, height);
        }

        /// <summary>
        /// Offsets the content vertically inside the cell. With container height 100 and content
        /// height 60, Middle gives 20 and Bottom gives 40; negative results clamp to 0. The offset
        /// applies only when the container is no taller than AvailableSize; other alignments or a
        /// taller container give (0,0).
        /// </summary>
        private Point CalcChildOrigin()
        {
            var child = this.Children.First();
            if (child.Element is C1TableCell) child = child.Content;
            switch (this.Element.VerticalAlignment)
            {
                case C1VerticalAlignment.Middle:
                    var availableHeight = this.GetContainerSize(this.Origin.Y).Height;
                    if (availableHeight <= AvailableSize.Height)
                        return new Point(0, System.Math.Max(System.Math.Round((availableHeight - child.DesiredSize.Height) / 2d), 0d));
                    break;
                case C1VerticalAlignment.Bottom:
                    var availableHeight2 = this.GetContainerSize(this.Origin.Y).Height;
                    if (availableHeight2 <= AvailableSize.Height)
                        return new Point(0, System.Math.Max(availableHeight2 - child.DesiredSize.Height, 0d));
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
            KeyValuePair<uint, Border> value;

            // A Border is rebuilt when this presenter has none or the layout generation changed; a
            // null Border is cached too, so a cell with nothing to draw skips the search until the
            // next generation.
            if (!this._borders.TryGetValue(context.Presenter, out value) || value.Key != ViewManager.LayoutGeneration)
            {
                Border border = null;

                // get background color: 

                var viewTypes = new Type[] { typeof(C1TableCellView), typeof(C1TableRowView), typeof(C1TableView) };

                Brush background = null;
                C1TextElementView view = this;
                // Searches outward while no background is found and the view is a cell, row or
                // table view; at the table view the column's background is used if the table has
                // that column, and the search ends.
                while (view != null && background == null && viewTypes.Contains(view.GetType()))
                {
                    C1TableView parent = view as C1TableView;
                    if (parent != null)
                    { /* TableView, fetch the column information */
                        if (parent.Table.Columns.Count <= Column)
                        {
                            break;
                        }

                        background = parent.Table.Columns[Column].Background;
                        break;
                    }

                    background = view.Element.Background;

                    view = view.Parent;
                }

                // With collapsed borders the cell draws no border of its own, only its background.
                var borderBrush = !this._box.PaddingOnly ? Element.BorderBrush : null;
                var borderThickness = this._box.PaddingOnly ? new Thickness() : Extensions.MakePositive(Element.BorderThickness);

                if ((background.IsVisible() || borderBrush.IsVisible() && borderThickness != new Thickness()))
                {
                    // The Border fills the container at this cell's top less the cell's margin
                    // made positive, never below 0; e.g. width 120 with side margins 5 and 5 gives
                    // 110.
                    var availableSize = this.GetContainerSize(this.Origin.Y);

                    var tableMargin = Extensions.MakePositive(Element.Margin);

                    border = new Border
                    {
                        BorderThickness = borderThickness,
                        BorderBrush = borderBrush,
                        Background = background,

                        Width = System.Math.Max(0, availableSize.Width - tableMargin.Left - tableMargin.Right),
                        Height = System.Math.Max(0, availableSize.Height - tableMargin.Top - tableMargin.Bottom)
                    };

                    this._borderPosition = new Point(Origin.X + tableMargin.Left, Origin.Y + tableMargin.Top);
                }

                value = new KeyValuePair<uint, Border>(ViewManager.LayoutGeneration, border);
                this._borders[context.Presenter] = value;
            }

            if (value.Value != null)
            {
                // The cached Border is painted before the content, so text is drawn over it.
                context.Presenter.Paint(this._borderPosition.X, this._borderPosition.Y, true, value.Value);
            }

            this.Content.Paint(context);
        }

        /// <summary>
        /// Walks up through rows and row groups to the owning table; PaddingOnly is true only when
        /// a table is found and it collapses borders.
        /// </summary>
        private void UpdateBox()
        {
            var owner = Element.Parent;
            while (owner != null && !(owner is C1Table) && (owner is C1TableRow || owner is C1TableRowGroup))
            {
                owner = owner.Parent;
            }
            C1Table table = owner as C1Table;
            this._box.PaddingOnly = table != null && table.BorderCollapse;
        }
    }

}
