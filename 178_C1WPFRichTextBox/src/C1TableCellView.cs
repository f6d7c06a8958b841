/*
 * Lays out and paints one table cell of a rich text view. The constructor wraps the cell's flow
 * content in a non-expanding box view. UpdateBox decides whether that box keeps only padding and
 * is re-run before each width query and layout. Layout hands the box a deferred origin that
 * applies the cell's vertical alignment. Painting builds a background border per presenter, cached
 * by layout generation, then trims it to the presenter's visible band before drawing the cell
 * content.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media;
using Windows = System.Windows;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
	public class C1TableCellView : C1TextElementView
	{
		private C1BoxView _box;
		private Point _borderPosition;
		/// <summary>
		/// Holds one border per presenter, paired with the layout generation it was built for; a
		/// null border is cached too when nothing needs drawing.
		/// </summary>
		private Dictionary<C1RichTextPresenterSource, KeyValuePair<UInt32, Border>> _borders = 
			new Dictionary<C1RichTextPresenterSource, KeyValuePair<uint, Border>>();

		internal int Row;
		internal int Column;
		internal bool ValidLayout;
		internal Size AvailableSize;

		public C1TableCellView(C1RichTextViewManager viewManager, C1.WPF.RichTextBox.Documents.C1TextElement element)
			:base(viewManager, element)
		{
			Content = new C1FlowView(viewManager, element);
			_box = new C1BoxView(Content) { Expand = false };
			AddInternalChild(_box);

			// determine whether to use PaddingOnly setting
			UpdateBox();
		}


		internal override double MinimumWidth
		{
			get
			{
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
			Size availableSize = GetAvailableSize(Origin.Y);
			// Layout is skipped while the cached layout is valid and the available size is
			// unchanged; InvalidateLayout clears ValidLayout to force a new pass.
			if (ValidLayout && availableSize == AvailableSize)
				return;

			AvailableSize = availableSize;
			UpdateBox();

			var container = Children.First();
			container.Layout(context);
			// The origin is set as a callback, so it is computed after the container's size is
			// known and alignment can use the final height.
			container.DeferredRelativeOrigin = CalcChildOrigin;
			DesiredSize = container.DesiredSize;
			
			ValidLayout = true;
		}

		/// <summary>
		/// When asked for the cell's own top, this returns the stored cell size so the content is
		/// sized to the cell; other heights go to the base.
		/// </summary>
		internal override Size GetChildAvailableSize(C1TextElementView child, double height)
		{
			// return table cell width for correct table cell size calculation
			if (height == Origin.Y)
				return AvailableSize;
			// return base container height.
			return base.GetChildAvailableSize(child, height);
		}

		private Point CalcChildOrigin()
		{
			var c = Children.First();

			if (c.Element is C1.WPF.RichTextBox.Documents.C1TableCell)
				c = c.Content; // In autonestable scenario

			var box = c.Parent as C1BoxView;

			// calculate new origin according to Cell.VerticalAlignment
			switch (Element.VerticalAlignment)
			{
				case C1.WPF.RichTextBox.Documents.C1VerticalAlignment.Bottom:

					// Alignment only applies when the container fits in AvailableSize. For
					// example, a container height of 100, content height of 40 and padding of 5
					// and 5 give an offset of 50. Negative results clamp to 0.
					var rect = GetContainerSize(Origin.Y);
					if (rect.Height <= AvailableSize.Height)
						return new Point(0, Math.Max(rect.Height - c.DesiredSize.Height - ((box != null) ? box.Padding.Top + box.Padding.Bottom : 0), 0));
					break;

				case C1.WPF.RichTextBox.Documents.C1VerticalAlignment.Middle:
					// Middle ignores padding, so (100 - 40) / 2 gives an offset of 30, rounded.
					rect = GetContainerSize(Origin.Y);
					if (rect.Height <= AvailableSize.Height)
						return new Point(0, Math.Max(Math.Round((rect.Height - c.DesiredSize.Height) / 2), 0));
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
			// draw border background
			Border border = null;
			KeyValuePair<UInt32, Border> pair;
			if (!_borders.TryGetValue(context.Presenter, out pair) ||
					pair.Key != ViewManager.LayoutGeneration)
			{
				// Walks up from this cell through row and table views only and keeps the first
				// background found. At the table, the column background is used if that column
				// exists.
				var generations = new Type[] { typeof(C1TableCellView), typeof(C1TableRowView), typeof(C1TableView) };
				Brush bgr = null;
				for (C1TextElementView e = this; e != null && bgr == null && generations.Contains(e.GetType()); e = e.Parent)
				{
					var v = e as C1TableView;
					if (v != null)
					{
						if (v.Table.Columns.Count <= Column)
							break;

						bgr = v.Table.Columns[Column].Background;
						break;
					}
					else
						bgr = e.Element.Background;
				}

				// With collapsed borders the cell draws no border of its own, only its background.
				Brush brs = (_box.PaddingOnly == false) ? Element.BorderBrush : null;
				Thickness thk = (_box.PaddingOnly == true) ? new Thickness(0) : Element.BorderThickness.MakePositive();
				if (bgr.IsVisible() || (brs.IsVisible() && thk != new Thickness()))
				{
					var mrg = Element.Margin.MakePositive();
					var s = GetContainerSize(Origin.Y);
					border = new Border
					{
						BorderThickness = thk,
						BorderBrush = brs,
						Background = bgr,
						Width =  Math.Max(0, s.Width - mrg.Left - mrg.Right),
						Height = Math.Max(0, s.Height - mrg.Top - mrg.Bottom),
					};

					// Moves the background rectangle related spanning 
					_borderPosition = new Point(
							x: Origin.X + mrg.Left,
							y: Origin.Y + mrg.Top);
				}
				pair = new KeyValuePair<UInt32, Border>( ViewManager.LayoutGeneration, border);
				_borders[context.Presenter] = pair;
			}
			else
				border = pair.Value;

			var o = _borderPosition;
			if (border != null)
			{
				var thk = border.BorderThickness;
				var top = context.Presenter.Top;
				var bottom = top + context.Presenter.AvailableSize.Height - 1;
				var y = o.Y - top;
				var height = border.Height;
				bool needNewBorder = false;
				// A border starting above the presenter's top has its hidden part cut off and is
				// moved to the top, keeping at least the top and bottom thickness. For example,
				// top 100, border at 80 and height 50 give height 30, drawn at 100.
				if (y < 0)
				{
					y = Math.Abs(y);
					height = Math.Max(thk.Top + thk.Bottom, height - y);
					o = new Point(o.X, top);
					needNewBorder = true;
				}

				// This trims in the same way any part that reaches past the presenter's last
				// visible line.
				y = o.Y + height - bottom;
				if (y > 0)
				{
					height = Math.Max(thk.Top + thk.Bottom, bottom - o.Y); 
					needNewBorder = true;
				}

				if (needNewBorder)
				{
					// A trimmed copy is drawn, so the cached border keeps its full size.
					border = new Border
					{
						BorderThickness = thk,
						BorderBrush = border.BorderBrush, 
						Background = border.Background,
						Width =  border.Width,
						Height = height,
					};
				}

				context.Presenter.Paint(o.X, o.Y, true, border);
			}

			// draw cell content as it is not table.
			Content.Paint(context);
		}

		private void UpdateBox()
		{
			C1.WPF.RichTextBox.Documents.C1TextElement p = Element.Parent;
			while (p != null && !(p is C1.WPF.RichTextBox.Documents.C1Table) && 
				(p is C1.WPF.RichTextBox.Documents.C1TableRow || p is C1.WPF.RichTextBox.Documents.C1TableRowGroup))
				p = p.Parent;
			var table = p as C1.WPF.RichTextBox.Documents.C1Table;
			// The box uses only padding when the nearest table above any rows or row groups
			// collapses its borders.
			_box.PaddingOnly = table != null && table.BorderCollapse;
		}
	}
}
