using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.WPF.Core;

namespace C1.WPF.Accordion
{
	/// <summary>
	/// Represents a panel on which to display the child items of a <see cref="C1Accordion"/> control.
	/// </summary>
	[C1Control(SetDefaultStyleKey = false, CheckLicense = false)]
	public class AccordionPanel : Panel, System.ComponentModel.IComponent, IDisposable
	{
		#region Fill DependencyProperty
		/// <summary>
		/// Identifies the <see cref="Fill"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FillProperty = DependencyPropertyEx.Register<AccordionPanel, bool>("Fill", false,
			null, (c, o, n) => c.OnFillChanged());
		[C1DependencyProperty]
		private bool _fill;

		#endregion Fill DependencyProperty
		#region ExpandDirection DependencyProperty

		/// <summary>
		/// Identifies the <see cref="ExpandDirection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandDirectionProperty = DependencyPropertyEx.Register<AccordionPanel, ExpandDirection>("ExpandDirection", ExpandDirection.Down,
			null, (c, o, n) => c.OnExpandDirectionChanged());
		[C1DependencyProperty]
		private ExpandDirection _expandDirection;

		#endregion ExpandDirection DependencyProperty

		#region Override Methods
		/// <summary>
		/// Layout logic for measuring.
		/// </summary>
		/// <param name="availableSize"></param>
		/// <returns></returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			bool fill = this.Fill;
			double width = 0, height = 0;
			// In the vertical branch this holds the height left for expanded items, starting from
			// the available height and reduced by each collapsed item; in the horizontal branch it
			// is passed as the height limit.
			double desiredWidth = availableSize.Height;
			double availableWidth = availableSize.Width;
			if (IsVertical)
			{
				// Collapsed items are measured first so their space can be taken away before the
				// remainder is shared among expanded items.
				foreach (C1Expander child in this.Children)
				{
					if (!child.IsExpanded)
					{
						// Collapsed items get unbounded height, so they report their natural
						// header height.
						Size proposedSize = new Size(availableWidth, double.PositiveInfinity);
						child.Measure(proposedSize);
						Size childSize = child.DesiredSize;
						width = Math.Max(width, childSize.Width);
						height += childSize.Height;
						desiredWidth -= childSize.Height;
					}
				}
				// Dividing by at least 1 avoids division by zero when nothing is expanded. For
				// example, 300 left over with 2 expanded items gives each a limit of 150.
				var expandedItemsCount = this.Children.Cast<C1Expander>().Count(item => item.IsExpanded);
				// Clamped at zero so collapsed headers taller than the available height never
				// produce a negative measure size.
				var expandedHeight = Math.Max(0, desiredWidth / Math.Max(1, expandedItemsCount));
				foreach (C1Expander child in this.Children)
				{
					if (child.IsExpanded)
					{

						Size proposedSize = new Size(availableWidth, expandedHeight);
						child.Measure(proposedSize);
						Size childSize = child.DesiredSize;
						width = Math.Max(width, childSize.Width);
						height += childSize.Height;
					}
				}
			}
			else
			{

				// The horizontal layout mirrors the vertical one: collapsed widths are subtracted
				// from availableWidth, and the rest is split among expanded items.
				foreach (C1Expander child in this.Children)
				{
					if (!child.IsExpanded)
					{
						// Collapsed items get unbounded width so they report their natural header
						// width.
						Size proposedSize = new Size(double.PositiveInfinity, desiredWidth);
						child.Measure(proposedSize);
						Size childSize = child.DesiredSize;
						width += childSize.Width;
						height = Math.Max(height, childSize.Height);
						availableWidth -= childSize.Width;
					}
				}
				var expandedItemsCount = this.Children.Cast<C1Expander>().Count(item => item.IsExpanded);
				// Example: 500 available minus 2 collapsed items of 40 each leaves 420, so 2
				// expanded items get 210 each.
				var expandedWidth = Math.Max(0, availableWidth / Math.Max(1, expandedItemsCount));
				foreach (C1Expander child in this.Children)
				{
					if (child.IsExpanded)
					{
						Size proposedSize = new Size(expandedWidth, desiredWidth);
						child.Measure(proposedSize);
						Size childSize = child.DesiredSize;
						width += childSize.Width;
						height = Math.Max(height, childSize.Height);
					}
				}
			}
			// The desired size is the sum along the stacking axis and the maximum across it. With
			// infinite available space the expanded limit is also infinite.
			return new Size(width, height);
		}

		/// <summary>
		/// Layout logic for arranging.
		/// </summary>
		/// <param name="finalSize"></param>
		/// <returns></returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			var fill = this.Fill;
			double offset = 0;
			// Arrange repeats the measure split, but with finalSize, so the expanded items share
			// whatever space the parent actually granted.
			var expandedItemsCount = this.Children.Cast<C1Expander>().Count(item => item.IsExpanded);
			if (IsVertical)
			{
				// Despite its name, this is the total height of the collapsed items.
				var heightExpandedTotal = this.Children.Cast<C1Expander>().Where(item => !item.IsExpanded).Sum(item => item.DesiredSize.Height);
				double height = 0;
				// With no expanded items, the share stays 0 and nothing is divided.
				if (expandedItemsCount > 0)
					height = (Math.Max(0, finalSize.Height - heightExpandedTotal) / expandedItemsCount);

				foreach (C1Expander child in this.Children)
				{
					double expandedHeight = 0;
					if (child.IsExpanded)
					{
						// Without Fill, an expanded item takes no more than it asked for, and no
						// more than its share, so space can be left empty below the last item.
						// With Fill, it takes its full share.
						if (!fill)
							expandedHeight = Math.Min(child.DesiredSize.Height, height);
						else
							expandedHeight = height;
					}
					else
					{
						expandedHeight = child.DesiredSize.Height;
					}
					Size proposedSize = new Size(finalSize.Width, expandedHeight);
					// Items are stacked in child order. Each offset is the running sum of the
					// heights arranged before it.
					child.Arrange(new Rect(new Point(0, offset), proposedSize));
					offset = offset + proposedSize.Height; ;
				}
				// The full finalSize is always reported, even when items do not use it all.
				return finalSize;
			}
			else
			{
				// Despite its name, this is the total width of the collapsed items.
				var widthExpandedTotal = this.Children.Cast<C1Expander>().Where(item => !item.IsExpanded).Sum(item => item.DesiredSize.Width);
				double width = 0;
				if (expandedItemsCount > 0)
					width = (Math.Max(0, finalSize.Width - widthExpandedTotal) / expandedItemsCount);

				foreach (C1Expander child in this.Children)
				{
					double widthExpanded;
					if (child.IsExpanded)
					{
						// Same Fill rule as the vertical branch, applied to width.
						if (!fill)
							widthExpanded = Math.Min(child.DesiredSize.Width, width);
						else
							widthExpanded = width;
					}
					else
					{
						widthExpanded = child.DesiredSize.Width;
					}
					double expandedWidth = widthExpanded;
					Size proposedSize = new Size(expandedWidth, finalSize.Height);
					child.Arrange(new Rect(new Point(offset, 0), proposedSize));
					offset = offset + proposedSize.Width;
				}
				return finalSize;
			}
		}

		#endregion
		#region Private Methods
		private bool IsVertical
		{
			get
			{
				// Up and Down stack items vertically. Every other direction stacks them side by
				// side.
				return this.ExpandDirection == ExpandDirection.Down || this.ExpandDirection == ExpandDirection.Up;
			}
		}
		#endregion

		#region ** property change event handlers

		private void OnFillChanged()
		{
			this.InvalidateMeasure();
		}

		/// <summary>
		/// The panel's direction is pushed to every existing child, so headers and layout agree.
		/// Measure is then invalidated because the stacking axis may have changed.
		/// </summary>
		private void OnExpandDirectionChanged()
		{
			foreach (C1Expander item in this.Children)
			{
				item.ExpandDirection = ExpandDirection;
			}
			this.InvalidateMeasure();
		}

		#endregion

		#region ** IComponent/IDispose implementation

		/// <summary>
		/// Gets a value indicating whether <see cref="AccordionPanel"/> has been disposed of.
		/// </summary>
		public bool IsDisposed
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the site of the <see cref="AccordionPanel"/>.
		/// </summary>
		public System.ComponentModel.ISite Site
		{
			get;
			set;
		}

		/// <summary>
		/// Occurs when the Dispose method is called.
		/// </summary>
		public event EventHandler Disposed;

		private bool IsUIInitialized { get; set; }

        #region ** UI theme support
        internal ThemeEx Theme { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AccordionPanel"/> class.
        /// </summary>
        public AccordionPanel()
        {
            Theme = ThemeEx.ForContext(this);
        }

        /// <summary>
        /// Builds the visual tree for the <see cref="AccordionPanel"/> control when a new template is applied. 
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="AccordionPanel"/>.
        /// </summary>
        public void Dispose()
        {
            // Only the initialized flag is reset here. The theme is released next, and Disposed is
            // raised last, so handlers see the theme already gone.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            if (Theme != null)
            {
                Theme.Dispose();
                Theme = null;
            }
            if (Disposed != null)
                Disposed(this, new EventArgs());
        }

        /// <summary> 
        /// Gets or sets a value indicating whether the Accordion should expand its items to fill all available space.
        /// </summary>
        public bool Fill
        {
            get { return (bool)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary> 
        /// Gets or sets the direction that the Accordion will use to expand its items.
        /// </summary>
        public ExpandDirection ExpandDirection
        {
            get { return (ExpandDirection)GetValue(ExpandDirectionProperty); }
            set { SetValue(ExpandDirectionProperty, value); }
        }
        #endregion
    }
}
