/*
 * Lays out and paints a table cell. The cell's content flow view is wrapped in a C1BoxView, and
 * the cell places that view vertically according to the cell's VerticalAlignment. Layout is cached
 * through ValidLayout and AvailableSize until InvalidateLayout runs or the available size changes.
 * Painting builds a background and border box for each presenter, reuses it until the view
 * manager's LayoutGeneration changes, clips it to the presenter's visible height, and then paints
 * the content over it. UpdateBox keeps the box in padding-only mode while the enclosing table uses
 * BorderCollapse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Represents a view for <see cref="C1TableCell"/>.
	/// </summary>
	/// <remarks>View elements are created when a <see cref="C1TextDocument.Text"/> property is assigned or the text is loaded from the stream.</remarks>
	public class C1TableCellView : C1TextElementView
	{
		/// <summary>
		/// Cached box for each presenter, tagged with the LayoutGeneration it was built for; a null
		/// Border is also cached, meaning nothing needs drawing.
		/// </summary>
		private Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>> _borders = new Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>>();			
		private C1BoxView _box;
		/// <summary>
		/// Top-left of the cached box in document coordinates; it is set only when a new box is
		/// built.
		/// </summary>
		private Point _borderPosition;
		internal int Row;
		internal int Column;
        internal bool ValidLayout;             
        internal Size AvailableSize;

        /// <summary>
        /// UpdateBox runs first because the collapse setting changes whether the box reserves
        /// border space, and that changes the measured width.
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
        /// Initializes a new instance of the <see cref="C1TableCellView"/> class.
        /// </summary>
        /// <param name="viewManager">The view manager that manages the view.</param>
        /// <param name="element">A text element corresponding to the view.</param>
        public C1TableCellView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
            Content = new C1FlowView(viewManager, element);
            // Expand is false, so the box takes the content's size; the cell supplies alignment
            // itself through CalcChildOrigin.
            _box = new C1BoxView(Content) { Expand = false};
            AddInternalChild(_box);            
            UpdateBox();
        }

        internal override void Layout(LayoutContext context)
		{
            Size availableSize = this.GetAvailableSize(Origin.Y);
            // Layout is skipped only when it is still valid and the size available at the cell's
            // origin is exactly the same as before.
            if (ValidLayout && availableSize == AvailableSize)
                return;
		    AvailableSize = availableSize;
            UpdateBox();
		    var contentView = Children.First();
			contentView.Layout(context);
            // Given as a delegate, so the vertical offset is computed when the origin is
            // requested, using the container height known at that point.
            contentView.DeferredRelativeOrigin = CalcChildOrigin;
            DesiredSize = contentView.DesiredSize;
		    ValidLayout = true;
		}
		
		internal override Size GetChildAvailableSize(C1TextElementView child, double height)
		{
            // A child asking at the cell's own top receives the size the cell was laid out with,
            // which keeps the two consistent.
            if (height == Origin.Y)
                return AvailableSize;                        
			return base.GetChildAvailableSize (child, height);
		}

        private Point CalcChildOrigin()
        {
            var contentView = Children.First();
            if (contentView.Element is C1TableCell)
                contentView = contentView.Content;
            var box = contentView.Parent as C1BoxView;
            // Bottom: container 100, content 60 and box padding 5 + 5 give y = 30. Middle:
            // round((100 − 60) / 2) = 20, with no padding subtracted. If the container is taller
            // than AvailableSize.Height, or the alignment is another value, the content stays at
            // the top.
            switch (this.Element.VerticalAlignment)
            {
                case C1VerticalAlignment.Bottom:
                    {
                        var containerHeight = GetContainerSize(Origin.Y).Height;
                        if (containerHeight <= AvailableSize.Height)
                            return new Point(0, Math.Max(containerHeight - contentView.DesiredSize.Height - (box != null ? box.Padding.Top + box.Padding.Bottom : 0), 0));
                    }
                    break;
                case C1VerticalAlignment.Middle:
                    {
                        var containerHeight = GetContainerSize(Origin.Y).Height;
                        if (containerHeight <= AvailableSize.Height)
                            return new Point(0, Math.Max(Math.Round((containerHeight - contentView.DesiredSize.Height) / 2), 0));
                    }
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
            KeyValuePair<uint, Border> item;
            Border border = null;
            if (!this._borders.TryGetValue(context.Presenter, out item) || item.Key != this.ViewManager.LayoutGeneration)
            {
                // Looks for a background on the cell, then the row, then the table's column at
                // Column. The first non-null value wins, and the walk stops at any view whose
                // exact type is not in this list.
                Type[] types = {typeof(C1TableCellView), typeof(C1TableRowView), typeof(C1TableView) };
                Brush background = null;
                for (C1TextElementView parent = this; parent != null && background == null && types.Contains(parent.GetType()); parent = parent.Parent)
                {
                    var tableView = parent as C1TableView;
                    if (tableView != null)
                    {
                        if (tableView.Table.Columns.Count <= this.Column)
                            break;
                        background = tableView.Table.Columns[Column].Background;
                        break;
                    }
                    background = parent.Element.Background;
                }
                // Under collapsed borders the cell draws no border, only its background.
                var borderBrush = this._box.PaddingOnly ? (Brush)null : this.Element.BorderBrush;
                var borderThickness = this._box.PaddingOnly ? new Thickness() : this.Element.BorderThickness.MakePositive();
                // A box is needed only for a visible background or for a visible brush with
                // nonzero thickness.
                if (background.IsVisible() || borderBrush.IsVisible() && borderThickness != new Thickness())
                {
                    var containerSize = this.GetContainerSize(this.Origin.Y);
                    var margin = this.Element.Margin.MakePositive();
                    border = new Border();
                    border.BorderThickness = borderThickness;
                    border.BorderBrush = borderBrush;
                    border.Background = background;
                    border.Width = Math.Max(0.0, containerSize.Width - margin.Left - margin.Right);
                    border.Height = Math.Max(0.0, containerSize.Height - margin.Top - margin.Bottom);
                    this._borderPosition = new Point(this.Origin.X + margin.Left, this.Origin.Y + margin.Top);
                }
                item = new KeyValuePair<uint, Border>(this.ViewManager.LayoutGeneration, border);
                this._borders[context.Presenter] = item;
            }
            else
                border = item.Value;
            var borderPosition = this._borderPosition;
            if (border != null)
            {
                var thickness = border.BorderThickness;
                var top = context.Presenter.Top;
                // The presenter's visible band runs from Top to Top + height − 1.
                var bottom = top + context.Presenter.AvailableSize.Height - 1.0;
                var offset = borderPosition.Y - top;
                var height = border.Height;
                var resized = false;
                // A box that starts above the band is moved to its top and shortened by the
                // overlap: y 90 with height 50 and top 100 gives y 100 and height 40. The height
                // never drops below the top plus bottom border thickness, so both edges still
                // show.
                if (offset < 0.0)
                {
                    offset = Math.Abs(offset);
                    height = Math.Max(thickness.Top + thickness.Bottom, height - offset);
                    borderPosition = new Point(borderPosition.X, top);
                    resized = true;
                }
                var belowBottom = borderPosition.Y + height - bottom;
                if (belowBottom > 0.0)
                {
                    height = Math.Max(thickness.Top + thickness.Bottom, bottom - borderPosition.Y);
                    resized = true;
                }
                // A clipped copy is painted so that the cached full-size border stays unchanged
                // for later passes.
                if (resized)
                {
                    var clipped = new Border();
                    clipped.BorderThickness = thickness;
                    clipped.BorderBrush = border.BorderBrush;
                    clipped.Background = border.Background;
                    clipped.Width = border.Width;
                    clipped.Height = height;
                    border = clipped;
                }
                context.Presenter.Paint(borderPosition.X, borderPosition.Y, true, border);
            }
            // Content is painted after the box so that the text appears above the background.
            this.Content.Paint(context);
        }

        private void UpdateBox()
		{
		    var parent = Element.Parent;
			// Climbs past any rows and row groups. parent is a C1Table only if the climb stops on
			// one, and otherwise PaddingOnly becomes false.
			while (parent != null && (!(parent is C1Table) && (parent is C1TableRow || parent is C1TableRowGroup)))
				parent = parent.Parent;
			var table = parent as C1Table;
			_box.PaddingOnly = table != null && table.BorderCollapse;
		}
	}		
}
