using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.Accordion;
using C1.Util.Licensing;

namespace C1.WPF.Accordion
{
	/// <summary>
	/// Arranges child elements of <see cref="C1Accordion"/>.
	/// </summary>
	public class AccordionPanel : Panel
	{
		#region DependencyProperties

		// Identifies the <see cref="Fill"/> dependency property.
		public static readonly DependencyProperty FillProperty =
			DependencyPropertyEx.Register<AccordionPanel, bool>(nameof(Fill),
			false,
			null,
			(c, o, n) => c.OnFillPropertyChanged(o, n));

		// Identifies the <see cref="ExpandDirection"/> dependency property.
		public static readonly DependencyProperty ExpandDirectionProperty =
			DependencyPropertyEx.Register<AccordionPanel, ExpandDirection>(nameof(ExpandDirection),
			ExpandDirection.Down,
			null,
			(c, o, n) => c.OnExpandDirectionPropertyChanged(o, n));
		#endregion

		#region ctor

		///<summary>Raises license validation.</summary>
		public AccordionPanel()
		{
			LicenseHelper.Validate(typeof(AccordionPanel), this);
		}

		#endregion ctor
		#region object model

		/// <summary>
		/// Measures in a rotated frame where Height is the stacking axis, so one algorithm serves
		/// both directions. Collapsed children are measured first because their total decides what
		/// is left for the expanded ones.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			// Accordion panel assumes that it is measured with infinity for collapsed items and a concrete value for expanded (measured channel).
			bool fill = Fill;
			double width = 0d;
			double height = 0d;
			availableSize = OrientedSize(availableSize);
			double availableExpandedHeight = availableSize.Height;

			foreach (C1Expander child in Children)
			{
				if (!child.IsExpanded)
				{
					Size suggestedSize = new Size(availableSize.Width, double.PositiveInfinity);
					child.Measure(OrientedSize(suggestedSize));
					var desiredSize = OrientedSize(child.DesiredSize);
					width = Math.Max(width, desiredSize.Width);
					height += desiredSize.Height;
					availableExpandedHeight -= desiredSize.Height;
				}
			}

			int expandedItemCount = Children.Cast<C1Expander>().Count(item => item.IsExpanded);
			// With Fill on, expanded children share the leftover height equally, clamped at zero.
			// For example, 300 available minus 60 of collapsed headers over 2 expanded gives 120
			// each. Math.Max(1, ...) keeps a zero count from dividing by zero; with Fill off they
			// get unlimited height.
			double availableItemHeight = fill ? Math.Max(0d, availableExpandedHeight / Math.Max(1, expandedItemCount)) : double.PositiveInfinity;

			foreach (C1Expander child in Children)
			{
				if (child.IsExpanded)
				{
					var suggestedSize = OrientedSize(new Size(availableSize.Width, availableItemHeight));
					child.Measure(suggestedSize);
					var desiredSize = OrientedSize(child.DesiredSize);
					width = Math.Max(width, desiredSize.Width);
					height += desiredSize.Height;
				}
			}

			// Swapped back to real width and height, since everything above works in the rotated
			// frame.
			var desiredPanelSize = OrientedSize(new Size(width, height));

			return desiredPanelSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			bool fill = Fill;
			double offset = 0d;

			finalSize = OrientedSize(finalSize);
			// sum up the sizes of collapsed items
			double collapsedDesiredHeight = Children.Cast<C1Expander>().Where(item => !item.IsExpanded).Sum(item => OrientedSize(item.DesiredSize).Height);
			// count the expanded items
			int expandedCount = Children.Cast<C1Expander>().Count(item =>item.IsExpanded);
			// height available to each expanded item
			double expandedHeight = 0d;
			// With no expanded children the share stays 0 and is never read, because only expanded
			// children use it.
			if (expandedCount > 0)
				expandedHeight = Math.Max(0d, finalSize.Height - collapsedDesiredHeight) / expandedCount;

			// arrange the childre considering expanded/collapsed and desired heights, keeping the @offset on track.
			foreach (C1Expander child in Children)
			{
				// Only expanded children are stretched to the equal share, and only when Fill is
				// on. Collapsed children, and all children when Fill is off, keep the height they
				// measured.
				double height = child.IsExpanded && fill ? expandedHeight : OrientedSize(child.DesiredSize).Height;
				var size = new Size(finalSize.Width, height);

				// Children are stacked from offset 0 along the stacking axis and span the full
				// cross-axis width. Up and Left stack in the same order as Down and Right.
				child.Arrange(new Rect(OrientedPoint(new Point(0, offset)), OrientedSize(size)));
				offset += size.Height;
			}

			var newFinalSize = OrientedSize(finalSize);
			return newFinalSize;
		}

		/// <summary>
		/// Down and Up stack vertically and leave the size unchanged. Any other direction swaps
		/// width and height. Applying it twice returns the original size.
		/// </summary>
		private Size OrientedSize(Size size)
		{
			if (ExpandDirection == ExpandDirection.Down || ExpandDirection == ExpandDirection.Up) return size;
			else return new Size(size.Height, size.Width);
		}

		private Point OrientedPoint(Point point)
		{
			if (ExpandDirection == ExpandDirection.Down || ExpandDirection == ExpandDirection.Up) return point;
			else return new Point(point.Y, point.X);
		}
		#endregion

		#region Properties
		// Gets or sets the value which turns on/off the filling across the panel size for the expanded items.
		public bool Fill
		{
			get { return (bool)GetValue(FillProperty); }
			set { SetValue(FillProperty, value); }
		}
		/// <summary>
		/// Fill changes how much space expanded children receive, so a new measure pass is needed,
		/// not just a new arrange.
		/// </summary>
		private void OnFillPropertyChanged(bool oldValue, bool newValue)
		{
			if (newValue != oldValue)
			{
				InvalidateMeasure();
			}
		}

		// Gets or sets the value of expand direction.
		public ExpandDirection ExpandDirection
		{
			get { return (ExpandDirection)GetValue(ExpandDirectionProperty); }
			set { SetValue(ExpandDirectionProperty, value); }
		}
		/// <summary>
		/// Changing the direction changes which axis is stacked, so the panel must be measured
		/// again.
		/// </summary>
		private void OnExpandDirectionPropertyChanged(ExpandDirection oldValue, ExpandDirection newValue)
		{
			if (newValue != oldValue)
			{
				InvalidateMeasure();
			}
		}
		#endregion
	}
}
