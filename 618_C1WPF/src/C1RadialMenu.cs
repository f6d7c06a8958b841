using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using C1.Util.Licensing;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Shapes;

#pragma warning disable 1591 // Missing XML comment for publicly visible type or member

namespace C1.WPF
{
	[LicenseProvider]
	[TemplatePart(Name = ContextMenuPopupElementName, Type = typeof(Popup))]
	[TemplatePart(Name = CurrentItemPresenterElementName, Type = typeof(C1RadialMenuItemsPresenter))]
	[TemplatePart(Name = ColorPresenterElementName, Type = typeof(C1RadialColorItemsPresenter))]
	[TemplatePart(Name = RadialSliderElementName, Type = typeof(C1RadialSlider))]
	[TemplatePart(Name = CurrentItemRingElementName, Type = typeof(C1RadialBackgroundPresenter))]
	[TemplatePart(Name = ItemsContainerElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = MainPanelElementName, Type = typeof(Grid))]
	[TemplatePart(Name = NavigationButtonElementName, Type = typeof(Button))]
	[TemplatePart(Name = PositioningPanelElementName, Type = typeof(Canvas))]
	[TemplatePart(Name = ToolTipElementName, Type = typeof(ToolTip))]
	[TemplatePart(Name = ExpandElementName, Type = typeof(Storyboard))]
	[TemplatePart(Name = CollapseElementName, Type = typeof(Storyboard))]
	[TemplatePart(Name = SubmenuOpenElementName, Type = typeof(Storyboard))]
	[TemplatePart(Name = SubmenuCloseElementName, Type = typeof(Storyboard))]
	[TemplatePart(Name = ColorSubmenuOpenElementName, Type = typeof(Storyboard))]
	[TemplatePart(Name = ColorSubmenuCloseElementName, Type = typeof(Storyboard))]
	[TemplatePart(Name = RadialSliderOpenElementName, Type = typeof(Storyboard))]
	[TemplatePart(Name = RadialSliderCloseElementName, Type = typeof(Storyboard))]
	[StyleTypedProperty(Property = "NavigationButtonStyle", StyleTargetType = typeof(Button))]
	public class C1RadialMenu : ItemsControl , IC1ContextMenu
	{
		
		// Methods

		private void OnOffsetChanged(Point previousOffset)
		{
			if (previousOffset != this.Offset)
			{
				// The control keeps its own _offset and adds only the change in Offset. Example:
				// with _offset (100,50), a previous Offset of (0,0) and a new Offset of (10,-5),
				// the menu moves to (110,45).
				Point newOffset = new Point(_offset.X - previousOffset.X + this.Offset.X, _offset.Y - previousOffset.Y + this.Offset.Y);
				UpdateMenuLocation(this.PlacementTarget, newOffset);
			}
		}

		private void OnPlacementTargetChanged(FrameworkElement oldValue)
		{

		}

		private void OnIconChanged(object oldValue)
		{
			if (_elementNavigationButton != null)
			{
				// The main icon is shown only at the root with the slider hidden; otherwise the
				// back icon is shown.
				if (this.CurrentItem == this && _elementRadialSlider.Opacity == 0)
				{
					UpdateIcon(this.Icon);
				}
				else
				{
					UpdateIcon(this.BackIcon ?? defaultBackIcon);
				}
			}
		}

		private void UpdateIcon(object newValue)
		{
			if (PlatformIndependent.IsInDesignMode(this))
			{
				_elementNavigationButton.Content = newValue;
			}
			else
			{
				// Outside the designer the content is set through a dispatcher call, so it is
				// applied after the current layout or animation step.
				PlatformIndependent.C1BeginInvoke(this, () =>
				{
					_elementNavigationButton.Content = newValue;
				});
			}
		}

		#region **IC1MenuContext

		/// <summary>
		/// Shows context menu (control must be in collapsed mode).
		/// </summary>
		/// <param name="placementTarget">A FrameworkElement inside which we should place the menu relative to specified offset.</param>
		/// <param name="offset">An offset relative to the top-left corner of placementTarget.</param>
		public void Show(FrameworkElement placementTarget, Point offset)
		{
			Show(placementTarget, offset, false);
		}

		/// <summary>
		/// Shows context menu.
		/// </summary>
		/// <param name="placementTarget">A FrameworkElement inside which we should place the menu relative to specified offset.</param>
		/// <param name="offset">An offset relative to the top-left corner of placementTarget.</param>
		/// <param name="expand">If True, expand control if it is in collapsed mode. </param>
		public void Show(FrameworkElement placementTarget, Point offset, bool expand)
		{
			this.PlacementTarget = placementTarget;

			// set CurrentItem to the control if was collapsed, not opening submenu
			if (IsCollapsed || this.CurrentItem == null)
			{
				this.CurrentItem = this;
			}

			var args = new CancelEventArgs() { Cancel = false };
			this.OnOpening(args);
			if (!args.Cancel)
			{
				// it's a child of _root
				if (Parent == null && VisualTreeHelper.GetParent(this) == null)
				{
					var root = placementTarget ?? _root;

					Panel panel = root as Panel;
					// first try the placement target
					if (panel == null)
					{
						// find a panel inside
						panel = root.GetChildren<Panel>().FirstOrDefault();
						if (panel == null)
						{
							// there is no panel to hold it, search up the visual tree
							var parents = root.GetAllParents();
							panel = parents.FirstOrDefault(fe => fe is Panel) as Panel;
						}
					}

					// if a root is a panel
					if (panel != null)
					{
						try
						{
							panel.Children.Add(this);
						}
						catch
						{
							panel = null;
						}
					}

					if (panel == null)
					{
						Popup popup = new Popup();
						popup.FlowDirection = this.FlowDirection;
						popup.Child = this;
						popup.IsOpen = Visibility == Visibility.Visible;
					}

					// apply the template so the control manifest itself 
					this.ApplyTemplate();
				}
				// it's loaded template and now could position the control
				if (_isLoaded)
				{
					this.OnAutoCollapseChanged(false);
					if (_needsInitialization)
					{
						_needsInitialization = false;
					}

					// open the context menu
					_elementContextMenuPopup.IsOpen = Visibility == Visibility.Visible;

					_elementMainPanel.IsHitTestVisible = this.IsHitTestVisible;

					// The Y offset is shifted up by half the Height, so the given point lines up
					// with the menu's vertical centre.
					offset.X = offset.X + Offset.X;
					offset.Y = offset.Y + (Offset.Y - Height / 2);

					// The menu is positioned only when the root can hold it, because clamping
					// against a smaller root would push it off screen.
					if (_root.ActualHeight >= Height && _root.ActualWidth >= Width)
						UpdateMenuLocation(placementTarget, offset);

					// Clear the flag because we have explicit placement target (and we do not want to show context menu near last mouse pos)
					_isMousePosDirty = false;

					this.OnOpened(new EventArgs());
				}
			}

			if (expand && !args.Cancel)
				this.Expand();
		}

		/// <summary>
		/// Hides context menu.
		/// </summary>
		public void Hide()
		{
			if (_isLoaded && _elementContextMenuPopup.IsOpen)
			{
				var args = new CancelEventArgs() { Cancel = false };
				this.OnClosing(args);
				if (!args.Cancel)
				{
					Collapse();
					
					// Set the flag for the best effort to always have mouse position from which we should show it next time
					_isMousePosDirty = true;

					// hide context menu
					_elementContextMenuPopup.IsOpen = false;

					this.OnClosed(new EventArgs());
				}
			}
		}
		#endregion

		/// <summary>
		/// Expands the control.
		/// </summary>
		public void Expand()
		{
			if (IsCollapsed == false)
				return;

			var args = new CancelEventArgs() { Cancel = false };
			this.OnExpanding(args);
			if (!args.Cancel)
			{
				
				if (_elementExpand != null)
				{
					_elementExpand.Begin();
				}
				else
				{
					_elementItemsContainer.Visibility = Visibility.Visible;
				}

				foreach (var mi in MenuItems)
				{
					mi.AnimateEnter();
				}

				this.Focus();

				IsCollapsed = false;
				OnAutoCollapseChanged(false);

				this.OnExpanded(new EventArgs());

				this.UpdateRing();
			}
		}

		/// <summary>
		/// Collapses the control.
		/// </summary>
		public void Collapse()
		{
			if (IsCollapsed)
				return;

			var args = new CancelEventArgs() { Cancel = false };
			this.OnCollapsing(args);
			if (!args.Cancel)
			{
				_elementNavigationButton.Content = this.Icon;

				// begin collapsing
				if (_elementCollapse != null)
				{
					// The handler removes itself on Completed, so repeated Collapse calls do not
					// stack handlers. IsCollapsed is set only after the animation ends, so a
					// second Collapse during the animation runs it again.
					EventHandler collapseEnd = null;
					collapseEnd = (s, e) =>
						{
							if (_elementCollapse != null)
							{
								_elementCollapse.Completed -= collapseEnd;
							}
							IsCollapsed = true;
							// Any open color or slider presenter is closed before history is
							// unwound. GoBack handles the presenters first, and each history step
							// would otherwise be spent closing a presenter instead.
							if (_radialSliderIsOpen || _colorPresenterIsOpen)
							{
								GoBack();
							}
							// Unwinding the history returns CurrentItem to the root menu. If a
							// listener cancels ItemClosing, the stack is not popped-through
							// cleanly, although Pop happens before the cancel check, so the loop
							// still ends; it stops while a presenter whose closing was cancelled
							// stays open, which GoBack would otherwise retry without end.
							while (_history.Count > 0 && !_radialSliderIsOpen && !_colorPresenterIsOpen)
							{
								GoBack();
							}
							OnAutoCollapseChanged(false);
							HighlightedItem = null;
							OnCollapsed(new EventArgs());
						};

					this._elementCollapse.Completed += collapseEnd;
					this._elementCollapse.Begin();
				}
				else
				{
					_elementItemsContainer.Visibility = Visibility.Collapsed;
					IsCollapsed = true;
					if (_radialSliderIsOpen || _colorPresenterIsOpen)
					{
						GoBack();
					}
					while (_history.Count > 0 && !_radialSliderIsOpen && !_colorPresenterIsOpen)
					{
						GoBack();
					}
					OnAutoCollapseChanged(false);
					HighlightedItem = null;
					OnCollapsed(new EventArgs());
				}
			}
		}

		#region Dependency properties
		/// <summary>
		/// Gets or sets the current item in C1RadialMenu.
		/// </summary>
		public ItemsControl CurrentItem
		{
			get
			{
				return (ItemsControl)GetValue(CurrentItemProperty);
			}
			internal set
			{
				SetValue(CurrentItemProperty, value);
			}
		}

		public static readonly DependencyProperty CurrentItemProperty =
			DependencyProperty.Register(
				"CurrentItem", typeof(ItemsControl), typeof(C1RadialMenu), new PropertyMetadata(null, OnCurrentItemChanged));



		/// <summary>
		/// Handles the <see cref="CurrentItemProperty"/> changed event.
		/// </summary>
		private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var that = d as C1RadialMenu;
			if (that != null)
			{
				that.OnCurrentItemChanged((ItemsControl)e.OldValue);
			}
		}

		/// <summary>
		/// Performs the logic of the <see cref="CurrentItemProperty"/> changed event.
		/// </summary>
		private void OnCurrentItemChanged(ItemsControl oldValue)
		{
			_openingItem = null;
			HideTip();
			// Returning to the root always clears the history, so the back button shows the main
			// icon again.
			if (this.CurrentItem == this)
			{
				_history.Clear();
			}
			else
			{
				var currentMenuItem = this.CurrentItem as C1RadialMenuItem;
				// Only a forward move into a direct child pushes the previous item. GoBack sets
				// CurrentItem to a parent, whose ParentItem does not equal the old value, so going
				// back does not push onto the history again.
				if (currentMenuItem != null && (object)currentMenuItem.ParentItem == (object)oldValue)
				{
					_history.Push(oldValue);
				}
			}
			OnIconChanged(null);
			if (!IsCollapsed)
			{
				this.Focus();
			}
		}
		#endregion

		#region Dependency properties
		#region AccentBrush
		public static readonly DependencyProperty AccentBrushProperty =
			DependencyProperty.Register(
				"AccentBrush", typeof(Brush), typeof(C1RadialMenu), null);

		public Brush AccentBrush
		{
			get
			{
				return (Brush)GetValue(AccentBrushProperty);
			}
			set
			{
				SetValue(AccentBrushProperty, value);
			}
		}
		#endregion



		#region AutoCollapse
		public static readonly DependencyProperty AutoCollapseProperty =
			DependencyProperty.Register(
				"AutoCollapse", typeof(bool), typeof(C1RadialMenu), new PropertyMetadata(false, OnAutoCollapsePropertyChanged));

		public bool AutoCollapse
		{
			get
			{
				return (bool)GetValue(AutoCollapseProperty);
			}
			set
			{
				SetValue(AutoCollapseProperty, value);
			}
		}

		/// <summary>
		/// Handles the <see cref="AutoCollapseProperty"/> changed event.
		/// </summary>
		private static void OnAutoCollapsePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var that = d as C1RadialMenu;
			Debug.Assert(that != null);

			bool previousValue = (bool)e.OldValue;
			that.OnAutoCollapseChanged(previousValue);
		}
		#endregion // AutoCollapse


		#region ExpandAreaThickness
		public static readonly DependencyProperty ExpandAreaThicknessProperty =
			DependencyProperty.Register(
				"ExpandAreaThickness", typeof(double), typeof(C1RadialMenu), new PropertyMetadata(25d));

		/// <summary>
		/// Gets or sets expand area thickness.
		/// </summary>
		public double ExpandAreaThickness
		{
			get
			{
				return (double)GetValue(ExpandAreaThicknessProperty);
			}
			set
			{
				SetValue(ExpandAreaThicknessProperty, value);
			}
		}
		#endregion



		#region Icon
		public static readonly DependencyProperty IconProperty =
			DependencyProperty.Register(
				"Icon", typeof(object), typeof(C1RadialMenu), new PropertyMetadata("A", OnIconPropertyChanged));

		public object Icon
		{
			get
			{
				return GetValue(IconProperty);
			}
			set
			{
				SetValue(IconProperty, value);
			}
		}

		/// <summary>
		/// Handles the <see cref="IconProperty"/> changed event.
		/// </summary>
		private static void OnIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var that = d as C1RadialMenu;
			Debug.Assert(that != null);

			var previousValue = e.OldValue;
			that.OnIconChanged(previousValue);
		}
		#endregion



		#region ItemIconStyle
		public static readonly DependencyProperty ItemIconStyleProperty =
			DependencyProperty.Register(
				"ItemIconStyle", typeof(Style), typeof(C1RadialMenu), null);

		public Style ItemIconStyle
		{
			get
			{
				return (Style)GetValue(ItemIconStyleProperty);
			}
			set
			{
				SetValue(ItemIconStyleProperty, value);
			}
		}
		#endregion



		#region ColorItemStyle
		public static readonly DependencyProperty ColorItemStyleProperty =
			DependencyProperty.Register(
				"ColorItemStyle", typeof(Style), typeof(C1RadialMenu), null);

		public Style ColorItemStyle
		{
			get
			{
				return (Style)GetValue(ColorItemStyleProperty);
			}
			set
			{
				SetValue(ColorItemStyleProperty, value);
			}
		}
		#endregion



		#region RadialSliderStyle
		public static readonly DependencyProperty RadialSliderStyleProperty =
			DependencyProperty.Register(
				"RadialSliderStyle", typeof(Style), typeof(C1RadialMenu), null);

		public Style RadialSliderStyle
		{
			get
			{
				return (Style)GetValue(RadialSliderStyleProperty);
			}
			set
			{
				SetValue(RadialSliderStyleProperty, value);
			}
		}
		#endregion



		#region NavigationButtonRelativeSize
		public static readonly DependencyProperty NavigationButtonRelativeSizeProperty =
			DependencyProperty.Register(
				"NavigationButtonRelativeSize", typeof(double), typeof(C1RadialMenu), new PropertyMetadata(.15));

		public double NavigationButtonRelativeSize
		{
			get
			{
				return (double)GetValue(NavigationButtonRelativeSizeProperty);
			}
			set
			{
				SetValue(NavigationButtonRelativeSizeProperty, value);
			}
		}
		#endregion




		#region NavigationButtonStyle
		public static readonly DependencyProperty NavigationButtonStyleProperty =
			DependencyProperty.Register(
				"NavigationButtonStyle", typeof(Style), typeof(C1RadialMenu), null);

		public Style NavigationButtonStyle
		{
			get
			{
				return (Style)GetValue(NavigationButtonStyleProperty);
			}
			set
			{
				SetValue(NavigationButtonStyleProperty, value);
			}
		}
		#endregion

		#region Offset
		public static readonly DependencyProperty OffsetProperty =
			DependencyProperty.Register(
				"Offset", typeof(Point), typeof(C1RadialMenu), new PropertyMetadata(OnOffsetPropertyChanged));

		public Point Offset
		{
			get
			{
				return (Point)GetValue(OffsetProperty);
			}
			set
			{
				SetValue(OffsetProperty, value);
			}
		}

		/// <summary>
		/// Handles the <see cref="OffsetProperty"/> changed event.
		/// </summary>
		private static void OnOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var that = d as C1RadialMenu;
			Debug.Assert(that != null);

			var previousValue = (Point)e.OldValue;
			that.OnOffsetChanged(previousValue);
		}
		#endregion // Offset


		#region PlacementTarget
		public static readonly DependencyProperty PlacementTargetProperty =
			DependencyProperty.Register(
				"PlacementTarget", typeof(FrameworkElement), typeof(C1RadialMenu), new PropertyMetadata(OnPlacementTargetPropertyChanged));

		public FrameworkElement PlacementTarget
		{
			get
			{
				return (FrameworkElement)GetValue(PlacementTargetProperty);
			}
			set
			{
				SetValue(PlacementTargetProperty, value);
			}
		}

		/// <summary>
		/// Handles the <see cref="PlacementTargetProperty"/> changed event.
		/// </summary>
		private static void OnPlacementTargetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var that = d as C1RadialMenu;
			Debug.Assert(that != null);

			var previousValue = (FrameworkElement)e.OldValue;
			that.OnPlacementTargetChanged(previousValue);
		}
		#endregion // PlacementTarget

		#region ToolTipPlacement
		public static readonly DependencyProperty ToolTipPlacementProperty =
			DependencyProperty.Register(
				"ToolTipPlacement", typeof(PlacementMode), typeof(C1RadialMenu), new PropertyMetadata(PlacementMode.Top));

		public PlacementMode ToolTipPlacement
		{
			get
			{
				return (PlacementMode)GetValue(ToolTipPlacementProperty);
			}
			set
			{
				SetValue(ToolTipPlacementProperty, value);
			}
		}
		#endregion


		#region ToolTipTemplate
		public static readonly DependencyProperty ToolTipTemplateProperty =
			DependencyProperty.Register(
				"ToolTipTemplate", typeof(DataTemplate), typeof(C1RadialMenu), null);

		public DataTemplate ToolTipTemplate
		{
			get
			{
				return (DataTemplate)GetValue(ToolTipTemplateProperty);
			}
			set
			{
				SetValue(ToolTipTemplateProperty, value);
			}
		}
		#endregion


		#region ShowToolTip
		public static readonly DependencyProperty ShowToolTipProperty =
			DependencyProperty.Register(
				"ShowToolTip", typeof(bool), typeof(C1RadialMenu), new PropertyMetadata(true));

		public bool ShowToolTip
		{
			get
			{
				return (bool)GetValue(ShowToolTipProperty);
			}
			set
			{
				SetValue(ShowToolTipProperty, value);
			}
		}
		#endregion

		#region SectorCount
		/// <summary>
		/// Identifies the <see cref="SectorCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SectorCountProperty =
			DependencyProperty.Register(
				"SectorCount", typeof(int), typeof(C1RadialMenu),
				new PropertyMetadata(-1));

		/// <summary>
		/// Allows specify a custom sector count of items.
		/// </summary>
		public int SectorCount
		{
			get
			{
				return (int)GetValue(SectorCountProperty);
			}
			set
			{
				SetValue(SectorCountProperty, value);
			}
		}
		#endregion


		#region BackIcon
		/// <summary>
		/// Identifies the <see cref="BackIcon"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BackIconProperty =
			DependencyProperty.Register(
			"BackIcon",
			typeof(object),
			typeof(C1RadialMenu),
			null);

		/// <summary>
		///  Gets or sets a special icon of the "Back" navigation button.
		/// </summary>
		public object BackIcon
		{
			get
			{
				return (object)this.GetValue(BackIconProperty);
			}
			set
			{
				this.SetValue(BackIconProperty, value);
			}
		}
		#endregion
		#endregion

		#region Events

		
		/// <summary>
		/// Occurs when this control is being closed and cancellation is still possible.
		/// </summary>
		public event EventHandler<CancelEventArgs> Closing;
		protected virtual void OnClosing(CancelEventArgs e)
		{
			HideTip();
			if (Closing != null)
				Closing(this, e);
		}

		/// <summary>
		/// Occurs when this control is being opened and cancellation is still possible.
		/// </summary>
		public event EventHandler<CancelEventArgs> Opening;
		protected virtual void OnOpening(CancelEventArgs e)
		{
			if (Opening != null)
				Opening(this, e);
		}

		/// <summary>
		/// Occurs when this control is opened.
		/// </summary>
		public event EventHandler Opened;
		protected virtual void OnOpened(EventArgs e)
		{
			if (Opened != null)
				Opened(this, e);
		}

		/// <summary>
		/// Occurs when this control is closed.
		/// </summary>
		public event EventHandler Closed;
		protected virtual void OnClosed(EventArgs e)
		{
			if (Closed != null)
				Closed(this, e);
		}

		/// <summary>
		/// Occurs when the control is being collapsed and cancellation is stull possible.
		/// </summary>
		public event EventHandler<CancelEventArgs> Collapsing;
		protected virtual void OnCollapsing(CancelEventArgs e)
		{
			HideTip();
			if (Collapsing != null)
				Collapsing(this, e);
		}

		/// <summary>
		/// Occures when the control was collapsed.
		/// </summary>
		public event EventHandler<EventArgs> Collapsed;
		protected virtual void OnCollapsed(EventArgs e)
		{
			if (Collapsed != null)
				Collapsed(this, e);
		}

		/// <summary>
		/// Occurs when the control is being expanded and cancellation is still possible.
		/// </summary>
		public event EventHandler<CancelEventArgs> Expanding;
		protected virtual void OnExpanding(CancelEventArgs e)
		{
			if (Expanding != null)
				Expanding(this, e);
		}

		/// <summary>
		/// Occurs when the control was expanded.
		/// </summary>
		public event EventHandler<EventArgs> Expanded;
		protected virtual void OnExpanded(EventArgs e)
		{
			if (Expanded != null)
				Expanded(this, e);
		}

		/// <summary>
		/// Occurs when element is clicked.
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemClick;
		/// <summary>
		/// Raises the <see cref="ItemClick"/> event.
		/// </summary>
		/// <param name="e">
		/// The <see cref="SourcedEventArgs"/> containing the event data.
		/// </param>
		protected internal virtual void OnItemClick(SourcedEventArgs e)
		{
			var item = e.Source as C1RadialMenuItem;
			// Clicks on items without content are not raised as ItemClick.
			if (item != null && !item.HasContent)
			{
			}
			else if (ItemClick != null)
			{
				ItemClick(this, e);
			}
		}

		/// <summary>
		/// Occurs when element is opening and the cancellation is still possible.
		/// </summary>
		public event EventHandler<CancelSourceEventArgs> ItemOpening;
		/// <summary>
		/// Raises the <see cref="ItemOpening"/> event.
		/// </summary>
		/// <param name="e">
		/// The <see cref="CancelSourceEventArgs"/> containing the event data.
		/// </param>
		protected internal virtual void OnItemOpening(CancelSourceEventArgs e)
		{
			if (ItemOpening != null)
				ItemOpening(this, e);
		}

		/// <summary>
		/// Occurs when element has been opened.
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemOpened;
		/// <summary>
		/// Raises the <see cref="ItemOpened"/> event.
		/// </summary>
		/// <param name="e">
		/// The <see cref="SourcedEventArgs"/> containing the event data.
		/// </param>
		protected internal virtual void OnItemOpened(SourcedEventArgs e)
		{
			if (ItemOpened != null)
				ItemOpened(this, e);
		}

		/// <summary>
		/// Occurs when element is closing and the cancellation is still possible.
		/// </summary>
		public event EventHandler<CancelSourceEventArgs> ItemClosing;
		/// <summary>
		/// Raises the <see cref="ItemClosing"/> event.
		/// </summary>
		/// <param name="e">
		/// The <see cref="CancelSourceEventArgs"/> containing the event data.
		/// </param>
		protected internal virtual void OnItemClosing(CancelSourceEventArgs e)
		{
			if (ItemClosing != null)
				ItemClosing(this, e);
		}

		/// <summary>
		/// Occurs when element has been closed.
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemClosed;
		/// <summary>
		/// Raises the ItemClosed event.
		/// </summary>
		/// <param name="e">
		/// The <see cref="SourcedEventArgs"/> containing the event data.
		/// </param>
		protected internal virtual void OnItemClosed(SourcedEventArgs e)
		{
			if (ItemClosed != null)
				ItemClosed(this, e);
		}

		/// <summary>
		/// Occurs when item was checked.
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemChecked;
		/// <summary>
		/// Raises the <see cref="ItemChecked"/> event.
		/// </summary>
		/// <param name="e">
		/// The <see cref="SourcedEventArgs"/> containing the event data.
		/// </param>
		protected internal virtual void OnItemChecked(SourcedEventArgs e)
		{
			if (ItemChecked != null)
				ItemChecked(this, e);
		}

		/// <summary>
		/// Occurs when item was unchecked.
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemUnchecked;
		/// <summary>
		/// Raises the ItemUnchecked event.
		/// </summary>
		/// <param name="e">
		/// The <see cref="SourcedEventArgs"/> containing the event data.
		/// </param>
		protected internal virtual void OnItemUnchecked(SourcedEventArgs e)
		{
			if (ItemUnchecked != null)
				ItemUnchecked(this, e);
		}
		#endregion

		internal const string ContextMenuPopupElementName = "ContextMenuPopup";
		internal const string CurrentItemPresenterElementName = "CurrentItemPresenter";
		internal const string ColorPresenterElementName = "ColorPresenter";
		internal const string RadialSliderElementName = "RadialSlider";
		internal const string CurrentItemRingElementName = "CurrentItemRing";
		internal const string ItemsContainerElementName = "ItemsContainer";
		internal const string MainPanelElementName = "MainPanel";
		internal const string NavigationButtonElementName = "NavigationButton";
		internal const string PositioningPanelElementName = "PositioningPanel";
		internal const string ToolTipElementName = "ToolTip";
		internal const string ExpandElementName = "Expand";
		internal const string CollapseElementName = "Collapse";
		internal const string SubmenuOpenElementName = "SubmenuOpen";
		internal const string SubmenuCloseElementName = "SubmenuClose";
		internal const string ColorSubmenuOpenElementName = "ColorSubmenuOpen";
		internal const string ColorSubmenuCloseElementName = "ColorSubmenuClose";
		internal const string RadialSliderOpenElementName = "RadialSliderOpen";
		internal const string RadialSliderCloseElementName = "RadialSliderClose";

		internal Popup _elementContextMenuPopup;
		internal C1RadialMenuItemsPresenter _elementCurrentItemPresenter;
		internal C1RadialColorItemsPresenter _elementColorPresenter;
		internal C1RadialSlider _elementRadialSlider;
		internal C1RadialBackgroundPresenter _elementCurrentItemRing;
		internal FrameworkElement _elementItemsContainer;
		internal Grid _elementMainPanel;
		internal Button _elementNavigationButton;
		internal Canvas _elementPositioningPanel;
		internal ToolTip _elementToolTip;
		internal Storyboard _elementExpand;
		internal Storyboard _elementCollapse;
		internal Storyboard _elementSubmenuOpen;
		internal Storyboard _elementSubmenuClose;
		internal Storyboard _elementColorSubmenuOpen;
		internal Storyboard _elementColorSubmenuClose;
		internal Storyboard _elementRadialSliderOpen;
		internal Storyboard _elementRadialSliderClose;

		private C1TapHelper _positioningPanelTapHelper;
		private C1TapHelper _currentItemRingTapHelper;

		DispatcherTimer _tipCloseDelayTimer;

		bool _needUpdatemenuLocation = true;

		//Flags to indicate what element is openned as submenu
		bool _colorPresenterIsOpen = false;
		bool _radialSliderIsOpen = false;

		TextBlock defaultBackIcon = new TextBlock()
		{
			Text = 'ß'.ToString(),
			FontSize = 18,
			FontFamily = new FontFamily("Wingdings"),
			Margin = new Thickness(0d,0d,0d,-4d)//Algorythm for center the text by vertical
		};

		/// <summary>
		/// Root element
		/// </summary>
		FrameworkElement _root;

		/// <summary>
		/// The offset from topmost unhittable canvas
		/// </summary>
		Point _offset;

		/// <summary>
		/// Flag for the first opening
		/// </summary>
		bool _needsInitialization;

		bool _isMousePosDirty;

		internal bool isLeftMouseButtonDown = false;

		internal bool _isLoaded;
		Stack<ItemsControl> _history = new Stack<ItemsControl>();
		C1RadialMenuItem _openingItem = null;
		Dictionary<string, List<C1RadialMenuItem>> _checkGRoups = new Dictionary<string, List<C1RadialMenuItem>>();

		/// <summary>
		/// A reference to the highlighted menu item
		/// </summary>
		internal C1RadialMenuItem HighlightedItem
		{
			get
			{
				return _highlightedItem;
			}
			set
			{
				// The previous item is unhighlighted only when it is replaced; setting the same
				// item again keeps its state.
				if (_highlightedItem != null && _highlightedItem != value )
				{
					_highlightedItem.IsHighlighted = false;
				}
				_highlightedItem = value;
			}
		}
		private C1RadialMenuItem _highlightedItem;

		internal IList<C1RadialMenuItem> MenuItems
		{
			get
			{
				IList<C1RadialMenuItem> result = new List<C1RadialMenuItem>();
				foreach (object item in this.Items)
				{
					C1RadialMenuItem menuItem = C1RadialMenuExtensions.GetContainer(this, item) as C1RadialMenuItem;
					if (menuItem != null)
					{
						result.Add(menuItem);
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Indicates whether control has items, just as ContextMenu of Winforms.
		/// </summary>
		public bool HasItems
		{
			get
			{
				return this.Items.Count > 0;
			}
		}

		/// <summary>
		/// Indicates whether control is culapsed.
		/// </summary>
		public bool IsCollapsed
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a reference to the root element of this context menu.
		/// </summary>
		public FrameworkElement RootElement
		{
			get
			{
				return _elementMainPanel;
			}
		}

		/// <summary>
		/// Initializes the static resources of the <see cref="C1RadialMenu"/> control.
		/// </summary>
		static C1RadialMenu()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RadialMenu), new FrameworkPropertyMetadata(typeof(C1RadialMenu)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1RadialMenu"/> class.
		/// </summary>
		public C1RadialMenu()
		{
			SetCustomDefaultValues();
		}

		/// <summary>
		/// Set custom default values, such as CurrentItem property and binding's initialization
		/// </summary>
		private void SetCustomDefaultValues()
		{
			LicenseHelper.License(typeof(C1RadialMenu), this);
			// Control is collapsed by default
			IsCollapsed = true;

			// Set default value for the CurrentItem property so it represents 
			this.CurrentItem = this;

			// So the control receive focus
			this.IsTabStop = true;
			KeyboardNavigation.SetTabNavigation(this, KeyboardNavigationMode.Once);

			_needsInitialization = true;

			// Hook to control's keyboard event
			KeyDown += (s, e) => OnKeyDown(new C1KeyEventArgs(e));

			//hock for the menuLocation changed
			this.LayoutUpdated += (s, e) =>
			{
				// This runs one deferred placement, requested by UpdateOffset before layout had
				// produced a size.
				if (_needUpdatemenuLocation)
				{
					_needUpdatemenuLocation = false;
					this.UpdateMenuLocation(this.PlacementTarget, _offset);
				}
			};

			//Applay new location if the control size changed
			this.SizeChanged += (s, e) =>
			{
				this.UpdateMenuLocation(this.PlacementTarget, _offset);
			};

			this.MouseMove += (s, e) =>
			{
				if (e.LeftButton == MouseButtonState.Pressed)
				{
					// A drag with the left button is marked handled so it does not reach elements
					// behind the menu.
					e.Handled = true;
				}
			};
		}

		private void InitializeContextMenuPopupPart()
		{
			_elementContextMenuPopup.IsOpen = false;
		}

		private void InitializePositioningPanelPart()
		{
			_positioningPanelTapHelper = new C1TapHelper(_elementPositioningPanel, false);
			_positioningPanelTapHelper.Tapped += _elementPositioningPanel_Tapped;
			_positioningPanelTapHelper.RightTapped += _elementPositioningPanel_RightTapped;
			this.OnAutoCollapseChanged(false);
		}

		private void InitializeCurrentItemPresenterPart()
		{
			_elementCurrentItemPresenter.Menu = this;
		}

		private void InitializeItemsContainerPart()
		{
		}

		private void InitializeCurrentItemRingPart()
		{
			_elementCurrentItemRing.Menu = this;
			_currentItemRingTapHelper = new C1TapHelper(_elementCurrentItemRing, false);
			_currentItemRingTapHelper.Tapped += (s, e) =>
				{
					GoBack();
					e.Handled = true;
				};
		}

		private void InitializeColorPresenterPart()
		{
			_elementColorPresenter.Menu = this;
			_elementColorPresenter.IsHitTestVisible = false;
		}

		private void InitializeRadialSliderPart()
		{
			_elementRadialSlider.Menu = this;
			_elementRadialSlider.IsHitTestVisible = false;
		}

		private void InitializeNavigationButtonPart()
		{
			_elementNavigationButton.Click += _elementNavigationButton_Tapped;

			this.SizeChanged += (s, e) =>
			{
				this.SetNavigationButtonSize();
			};

			_elementNavigationButton.KeyDown += (s, e) => OnKeyDown(new C1KeyEventArgs(e));

			_elementNavigationButton.SizeChanged += (s, e) =>
			{
				this.SetNavigationButtonSize();
			};

			// Change content
			this.OnIconChanged(this.Icon);
		}

		private void SetNavigationButtonSize()
		{
			// The button is a fraction of the smaller side. Example: with a 300×200 size and a
			// fraction of 0.15, it is 30×30.
			double btnSize = Math.Min(this.ActualHeight, this.ActualWidth) * NavigationButtonRelativeSize;
			if (_elementNavigationButton.Width != btnSize || _elementNavigationButton.Height != btnSize)
			{
				_elementNavigationButton.Width = _elementNavigationButton.Height = btnSize;
			}
		}

		private void InitializeToolTipPart()
		{
			// hide the tip right away when tooltips are turned off
			_elementToolTip.Opened += (s, e) =>
			{
				if (!this.ShowToolTip)
				{
					_elementToolTip.IsOpen = false;
				}
			};
			_tipCloseDelayTimer = new DispatcherTimer();
			// A 10 ms delay lets a tip shown for the next item cancel the close, so moving between
			// items does not make the tip flicker.
			_tipCloseDelayTimer.Interval = TimeSpan.FromMilliseconds(10);
			//close the tip with delay to prevent flickering
			_tipCloseDelayTimer.Tick += (s, e) =>
			{
				_tipCloseDelayTimer.Stop();
				_elementToolTip.IsOpen = false;
			};
		}

		internal void ShowTip(C1RadialMenuItem item)
		{
			if (ShowToolTip && _elementToolTip != null && item.ToolTipInternal != null)
			{
				// A tooltip made of only whitespace is treated as empty and not shown.
				if (item.ToolTipInternal is string && string.IsNullOrEmpty(((string)item.ToolTipInternal).Trim()))
				{
					//Avoid showing tooltip if it is empty
					return;
				}

				if (_elementToolTip.PlacementTarget == null)
				{
					_elementToolTip.PlacementTarget = _elementMainPanel;
				}
				_tipCloseDelayTimer.Stop();

				_elementToolTip.Content = item.ToolTipInternal;

				if (item is C1RadialColorItem)
				{
					_elementToolTip.Background = ((C1RadialColorItem)item).Brush;
					_elementToolTip.Foreground = ((C1RadialColorItem)item).Foreground;
				}
				else
				{
					_elementToolTip.ClearValue(Control.BackgroundProperty);
					_elementToolTip.ClearValue(Control.ForegroundProperty);
				}
				this.ShowTip();
			}
		}

		internal void ShowTip(string tip)
		{
			if (ShowToolTip && _elementToolTip != null && !string.IsNullOrEmpty(tip))
			{
				_tipCloseDelayTimer.Stop();
				if (_elementToolTip.PlacementTarget == null)
				{
					_elementToolTip.PlacementTarget = _elementMainPanel;
				}
				_elementToolTip.Content = tip.Trim();
				_elementToolTip.ClearValue(Control.BackgroundProperty);
				_elementToolTip.ClearValue(Control.ForegroundProperty);
				this.ShowTip();
			}
		}

		/// <summary>
		/// helper for showing tooltip, used by ShowTip method
		/// </summary>
		private void ShowTip()
		{
			//place it immediatly then show ////
			SetToolTipOffsetByPlacement();
			_elementToolTip.IsOpen = true;
			// in any case tip should become open, on Opened event handler will hide it if neccessary
			SetToolTipOffsetByPlacement();
		}

		private void SetToolTipOffsetByPlacement()
		{
			double x = 0;
			double y = 0;

			// invalidate size, so we are able measure it
			_elementToolTip.Measure(new Size(0, 0));
			_elementToolTip.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

			switch (_elementToolTip.Placement)
			{
				case PlacementMode.Bottom:
				case PlacementMode.Top:
					// This centres the tip horizontally on the menu. Example: with a menu width of
					// 300 and a tip width of 100, x is 100. The value is negated when
					// MenuDropAlignment is set.
					x = (this.ActualWidth - _elementToolTip.DesiredSize.Width) / 2;
					if (SystemParameters.MenuDropAlignment)
					{
						// RTL reading
						x = -x;
					}
					break;
				case PlacementMode.Right:
				case PlacementMode.Left:
					y = (this.ActualHeight - _elementToolTip.DesiredSize.Height) / 2;
					if (SystemParameters.MenuDropAlignment)
					{
						// RTL reading
						if (_elementToolTip.Placement == PlacementMode.Left)
							x = -(this.ActualWidth + _elementToolTip.DesiredSize.Width);
						else
							x = this.ActualWidth + _elementToolTip.DesiredSize.Width;
					}
					break;
			}
			_elementToolTip.VerticalOffset = y;
			_elementToolTip.HorizontalOffset = x;
		}

		internal void HideTip()
		{
			if (_elementToolTip != null && _elementToolTip.IsOpen)
			{
				if (!_tipCloseDelayTimer.IsEnabled)
				{
					_tipCloseDelayTimer.Start();
				}
			}

		}

		private void _elementNavigationButton_Tapped(object sender, RoutedEventArgs e)
		{
			if (IsCollapsed)
			{
				this.Expand();
				e.Handled = true;
			}
			else
			{
				// A visible slider, even with an empty history, means the back button must close
				// the slider instead of collapsing the menu.
				if (_history.Count > 0 || _elementRadialSlider.Opacity != 0)
				{
					GoBack();
					e.Handled = true;
				}
				else
				{
					this.Collapse();
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Behavior that should occured after applaying the template
		/// </summary>
		private void OnAfterApplyTemplate()
		{
			// Hook to root element mouse events to make Context Menu auto collapsed.
			if (!PlatformIndependent.IsInDesignMode(this))
			{
				_root = this.C1GetRootVisual() as FrameworkElement;
				_elementContextMenuPopup.PlacementTarget = _root;
				_elementContextMenuPopup.Placement = PlacementMode.Center;

				_elementPositioningPanel.Width = _root.ActualWidth;
				_elementPositioningPanel.Height = _root.ActualHeight;

				//our menu should use the same root element as the placement target of the context menu
				if (_root != null)
				{
					_root.SizeChanged += (s, e) =>
					{
						// When the menu is larger than the root, its location is left unchanged
						// instead of being clamped.
						if (_root.ActualHeight < this.Height || _root.ActualWidth < this.Width )
						{
							//the location is kept while the menu is larger than the root
						}
						else
							this.UpdateMenuLocation(this.PlacementTarget, _offset);
					};
					if (!BrowserInteropHelper.IsBrowserHosted)
					{
						var rootWindow = _root as Window;
						if (rootWindow != null)
						{
							rootWindow.LocationChanged += rootWindow_LocationChanged;
							// The menu hides when its window loses activation, as a context menu
							// does.
							rootWindow.Deactivated += (s, e) => this.Hide();
						}
					}
				}
			}

			OnCurrentItemChanged(null);

			// Storyboards stored in the main panel's resources override those found as template
			// parts.
			if (_elementMainPanel.Resources.Contains(ExpandElementName))
			{
				_elementExpand = _elementMainPanel.Resources[ExpandElementName] as Storyboard;
			}
			if (_elementMainPanel.Resources.Contains(CollapseElementName))
			{
				_elementCollapse = _elementMainPanel.Resources[CollapseElementName] as Storyboard;
			}
			if (_elementMainPanel.Resources.Contains(SubmenuOpenElementName))
			{
				_elementSubmenuOpen = _elementMainPanel.Resources[SubmenuOpenElementName] as Storyboard;
			}
			if (_elementMainPanel.Resources.Contains(SubmenuCloseElementName))
			{
				_elementSubmenuClose = _elementMainPanel.Resources[SubmenuCloseElementName] as Storyboard;
			}
			if (_elementMainPanel.Resources.Contains(ColorSubmenuCloseElementName))
			{
				_elementColorSubmenuClose = _elementMainPanel.Resources[ColorSubmenuCloseElementName] as Storyboard;
			}
			if (_elementMainPanel.Resources.Contains(ColorSubmenuOpenElementName))
			{
				_elementColorSubmenuOpen = _elementMainPanel.Resources[ColorSubmenuOpenElementName] as Storyboard;
			}
			if (_elementMainPanel.Resources.Contains(RadialSliderCloseElementName))
			{
				_elementRadialSliderClose = _elementMainPanel.Resources[RadialSliderCloseElementName] as Storyboard;
			}
			if (_elementMainPanel.Resources.Contains(RadialSliderOpenElementName))
			{
				_elementRadialSliderOpen = _elementMainPanel.Resources[RadialSliderOpenElementName] as Storyboard;

			}
		}

		/// <summary>
		/// Performs the logic of the <see cref="AutoCollapseProperty"/> changed event.
		/// </summary>
		protected virtual void OnAutoCollapseChanged(bool oldValue)
		{
			if (_isLoaded)
			{
				// The background is a near-transparent brush rather than null because a null
				// background is not hit-testable in WPF; with AutoCollapse on and the menu
				// expanded, the positioning panel must catch taps outside the ring so they can
				// collapse the menu.
				_elementPositioningPanel.Background =
					IsCollapsed == false && AutoCollapse == true
						? new SolidColorBrush(Color.FromArgb(0x01, 0x01, 0x01, 0x01))
						: null;
			}
		}

		private void rootWindow_LocationChanged(object sender, EventArgs e)
		{
			// Nudging VerticalOffset up by one and back forces the popup to recompute its screen
			// position, so the menu follows the window when it is dragged; setting the same value
			// alone would not trigger a change.
			var vOffset = _elementContextMenuPopup.VerticalOffset;
			_elementContextMenuPopup.VerticalOffset = vOffset + 1;
			_elementContextMenuPopup.VerticalOffset = vOffset;
		}

		private void _elementPositioningPanel_Tapped(object sender, C1TappedEventArgs e)
		{
			// A tap that lands on an Ellipse is taken to be on the menu's round surface, so the
			// menu stays open; any other tap on the panel collapses it.
			Ellipse omittedEllispe = null;
			VisualTreeHelper.HitTest(
				_elementPositioningPanel, null,
				(hit) =>
				{
					omittedEllispe = hit.VisualHit as Ellipse;
					if (omittedEllispe != null)
					{
						return HitTestResultBehavior.Stop;
					}
					return HitTestResultBehavior.Continue;
				},
				new PointHitTestParameters(e.GetPosition((UIElement)sender)));
			if (omittedEllispe == null)
			{
				this.Collapse();
			}

		}

		private void _elementPositioningPanel_RightTapped(object sender, C1TappedEventArgs e)
		{
			// After Hide, the first right tap only clears the flag while the popup is open. Later
			// right taps move the menu to the pointer inside the placement target, or collapse it
			// when the pointer is outside.
			if (!_isMousePosDirty)
			{
				try
				{
					if (e.OriginalSource != null && e.OriginalSource is FrameworkElement)
					{
						var parents = (e.OriginalSource as FrameworkElement).GetParents( true);
						if (parents.Contains(_elementPositioningPanel))
						{
							return;
						}
					}
					if (_root.HitTestProjectionWorkaround(e.GetPosition(_root)).Contains(this.PlacementTarget))
					{
						HighlightedItem = null;
						this.UpdateMenuLocation(this.PlacementTarget, e == null ? new Point() : e.GetPosition(this.PlacementTarget));
					}
					else
					{
						Collapse();
					}
				}
				catch
				{
				}
			}
			else if (_elementContextMenuPopup.IsOpen) // if the control is already open
			{
				_isMousePosDirty = false;
			}
		}

		/// <summary>
		/// Handles the key down event
		/// </summary>
		/// <param name="e">The event arguments</param>
		internal virtual void OnKeyDown(C1KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				if (_history.Count > 0)
				{
					// go back
					GoBack();
					e.Handled = true;
				}
				else if (IsCollapsed == false)
				{
					//collapse
					Collapse();
					e.Handled = true;
				}
				else
				{
					// hide
					Hide();
					e.Handled = true;
				}
			}
			else if (e.Key == Key.Return && _elementNavigationButton.IsMouseOver)
			{
				if (_history.Count > 0)
				{
					// go back
					GoBack();
					e.Handled = true;
				}
				else if (IsCollapsed)
				{
					Expand();
					e.Handled = true;
				}

			}
			else if (HighlightedItem != null)
			{
				// The highlighted item decides which item is highlighted next for the key; a null
				// result leaves the key unhandled.
				C1RadialMenuItem handlerItem = HighlightedItem.HandleKey(e.Key);
				if (handlerItem != null)
				{
					handlerItem.IsHighlighted = true;
					e.Handled = true;
				}
			}

			// With AutoCollapse on, any key that was not handled collapses the menu. Focus goes
			// back to the target here, because after collapsing that is no longer possible.
			if (!e.Handled && AutoCollapse)
			{
				Collapse();
				// We can't move the focus to placement target after it was collapsed, so lets try to do this here
				if (PlacementTarget != null && PlacementTarget is Control)
				{
					((Control)PlacementTarget).Focus();
				}
			}
		}

		/// <summary>
		/// Update offset
		/// </summary>
		private void UpdateOffset(ref Point offset)
		{
			// A zero desired size while the popup is open means layout has not run yet, so
			// clamping now would use wrong sizes; the flag defers the move to the next
			// LayoutUpdated pass.
			if (_elementMainPanel.DesiredSize.Height == 0 && _elementMainPanel.DesiredSize.Width == 0 && _elementContextMenuPopup.IsOpen)
			{
				this._needUpdatemenuLocation = true;
			}
			else
			{
				// The clamp keeps the panel inside the root. The top and left edges are pinned to
				// zero first, then the far edge is pulled back. If the panel is larger than the
				// root, the far-edge rule wins and the offset can go negative.
				Point currentOffset = offset;
				if (currentOffset.Y < 0)
				{
					currentOffset.Y = 0;
				}
				if (currentOffset.Y + _elementMainPanel.DesiredSize.Height > _root.ActualHeight)
				{
					currentOffset.Y = _root.ActualHeight - _elementMainPanel.DesiredSize.Height;
				}

				if (currentOffset.X < 0)
				{
					currentOffset.X = 0;
				}
				if (this.IsRigthToLeft == true)
				{
					// In right-to-left mode X is measured from the right edge and the control's
					// Width is used instead of the panel's desired width. Example: with a root
					// width of 800, a Width of 300 and X of 600, X is clamped to 500.
					if (_root.ActualWidth - currentOffset.X - this.Width < 0)
					{
						currentOffset.X = _root.ActualWidth - this.Width;
					}

				}
				else
				{
					if (currentOffset.X + _elementMainPanel.DesiredSize.Width > _root.ActualWidth)
					{
						currentOffset.X = _root.ActualWidth - _elementMainPanel.DesiredSize.Width;
					}
				}

				offset.X = currentOffset.X;
				offset.Y = currentOffset.Y;
			}
		}

		/// <summary>
		/// It the FlowDirection is RTL for control itself or for it's parent
		/// </summary>
		private bool IsRigthToLeft
		{
			get
			{
				var parent = this.Parent as FrameworkElement;
				if (parent != null)
				{
					// This is true only when the control turns right-to-left and its parent is not
					// already right-to-left; a parent that is right-to-left already mirrors the
					// coordinates.
					return parent.FlowDirection != FlowDirection.RightToLeft && this.FlowDirection == FlowDirection.RightToLeft;
				}
				return this.FlowDirection == FlowDirection.RightToLeft;
			}
		}

		/// <summary>
		/// Updates menu location
		/// </summary>
		private void UpdateMenuLocation(FrameworkElement placementTarget, Point offset)
		{
			if (_isLoaded && _elementContextMenuPopup.IsOpen)
			{
				this.UpdatePopupRoot();
				// The popup is translated back by the control's own origin in the root visual, so
				// Canvas positions on the main panel are in root coordinates whatever the
				// control's real location is.
				Point origin = this.C1TransformToVisual(this.C1GetRootVisual()).Transform(new Point());
				if (this.FlowDirection == FlowDirection.RightToLeft)
				{
					// A right-to-left layout mirrors around the control, so its Width is added
					// back to keep the popup's left edge at the root's origin.
					_elementContextMenuPopup.RenderTransform = new TranslateTransform() { X = -origin.X + this.Width, Y = -origin.Y };
				}
				else
				{
					_elementContextMenuPopup.RenderTransform = new TranslateTransform() { X = -origin.X, Y = -origin.Y };
				}

				var root = placementTarget ?? this._root;
				_elementPositioningPanel.FlowDirection = this.FlowDirection;
				_elementPositioningPanel.Width = _root.ActualWidth;
				_elementPositioningPanel.Height = _root.ActualHeight;

				Point targetOffset = root.C1TransformToVisual(_root).Transform(new Point());

				Point newActualOffset = new Point(offset.X + targetOffset.X, offset.Y + targetOffset.Y);

				// This mirrors X against the root width. Example: with a root width of 800 and an
				// offset of 100, X becomes 700.
				if (IsRigthToLeft)
				{
					newActualOffset.X = _root.ActualWidth - newActualOffset.X;
				}
				else if (this.FlowDirection == FlowDirection.RightToLeft)
				{
					newActualOffset.X = _root.ActualWidth + offset.X - targetOffset.X;
				}

				UpdateOffset(ref newActualOffset);

				Canvas.SetTop(_elementMainPanel, newActualOffset.Y);
				Canvas.SetLeft(_elementMainPanel, newActualOffset.X);
			}
			// The target and offset are stored even when the popup is closed or the template is
			// not loaded, so later LayoutUpdated, SizeChanged and Offset changes can place the
			// menu again.
			this.PlacementTarget = placementTarget;
			this._offset = offset;
		}
		/// <summary>
		/// Keeps rootPopup sizes same as the root's size to have valid desired size during its open.
		/// This hack help to avoid context menu's problems in case if Popup-parent present in control's parents, and placementTarget isn't the root
		/// </summary>
		private void UpdatePopupRoot()
		{
			//keep root's sizes same as root element to have valid desired size;
			DependencyObject currentDependecyObject = _elementContextMenuPopup.Child;
			// This walks up from the popup child to the first PopupRoot and sizes it to the root,
			// so the main panel's DesiredSize is measured against the full area.
			do
			{
				currentDependecyObject = VisualTreeHelper.GetParent(currentDependecyObject);
				// PopupRoot is internal to WPF, so it is matched by its type name string; if that
				// type is renamed, the search quietly finds nothing.
				if (currentDependecyObject != null && currentDependecyObject.ToString() == "System.Windows.Controls.Primitives.PopupRoot")
				{
					FrameworkElement currentFrameworkElement = currentDependecyObject as FrameworkElement;
					currentFrameworkElement.Height = _root.ActualHeight;
					currentFrameworkElement.Width = _root.ActualWidth;
					break;
				}
			} while (currentDependecyObject != null);
		}


		internal void UpdateGroupChecks(C1RadialMenuItem checkedItem)
		{
			// Only a checked item with a group unchecks its peers, so unchecking never affects the
			// others.
			if (!string.IsNullOrEmpty(checkedItem.GroupName) && checkedItem.IsChecked)
			{
				List<C1RadialMenuItem> checked_items = null;
				if (_checkGRoups.TryGetValue(checkedItem.GroupName, out checked_items))
				{
					foreach (C1RadialMenuItem cItem in checked_items)
					{
						if (cItem.IsChecked == true && cItem != checkedItem)
						{
							cItem.IsChecked = false;
						}
					}
				}
			}
		}

		internal void MoveToGroupName(string oldGroup, string newGroup, C1RadialMenuItem item)
		{
			//Remove old group
			if (!string.IsNullOrEmpty(oldGroup))
			{
				List<C1RadialMenuItem> checked_items;
				if (_checkGRoups.TryGetValue(oldGroup, out checked_items))
				{
					checked_items.Remove(item);
					// An empty group is removed, so the dictionary holds no stale keys.
					if (checked_items.Count == 0)
					{
						_checkGRoups.Remove(oldGroup);
					}
				}
			}

			//Move to new group
			if (!string.IsNullOrEmpty(newGroup))
			{
				if (!_checkGRoups.ContainsKey(newGroup))
				{
					_checkGRoups.Add(newGroup, new List<C1RadialMenuItem>());
				}
				_checkGRoups[newGroup].Add(item);
			}
		}

		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Every item is given this menu as parent again on each change. OnCurrentItemChanged
			// relies on ParentItem to decide whether to push history.
			foreach (Object item in this.Items)
			{
				var currentItem = item as C1RadialMenuItem;
				if (currentItem != null) currentItem.ParentItem = this;
			}
			base.OnItemsChanged(e);
		}

		internal void OpenSubmenu(C1RadialMenuItem item)
		{
			// A color or numeric item may be reopened even when it is already _openingItem,
			// because its presenter closes without changing CurrentItem.
			if (item.HasItems && CurrentItem != item && (_openingItem != item || (_openingItem is C1RadialColorItem) || (_openingItem is C1RadialNumericItem)))
			{
				var args = new CancelSourceEventArgs() { Source = item };
				this.OnItemOpening(args);
				if (!args.Cancel)
				{
					_openingItem = item;
					SetCurrentItem(item);
					this.OnItemOpened(new SourcedEventArgs() { Source = args.Source });
				}
			}
		}

		/// <summary>
		/// returns to the parent element (in case of color or radial number presenters) or 
		/// to the parent RadialMenuItem (in all other cases)
		/// </summary>
		public void GoBack()
		{
			if (_colorPresenterIsOpen == true)
			{
				var args = new CancelSourceEventArgs() { Source = _elementColorPresenter.CurrentItem };
				this.OnItemClosing(args);
				if (!args.Cancel)
				{
					// Need two different ways to end animation. In case of Collapsed, if you want to change visibilyty property during animation, 
					// the value can't be applied
					// In other case - use usual change of visibility property of "_elementColorPresenter"
					if (_elementColorSubmenuClose != null)
					{
						// SkipToFill is used when collapsed because the close animation would
						// otherwise still be running and visibility changes made by the storyboard
						// would not take effect while the menu is hidden.
						_elementColorSubmenuClose.Begin();
						if (IsCollapsed == true)
							_elementColorSubmenuClose.SkipToFill();
					}
					else
					{
						_elementColorPresenter.Opacity = 0;
						_elementCurrentItemPresenter.Visibility = Visibility.Visible;
					}
					_colorPresenterIsOpen = false;
					_elementColorPresenter.IsHitTestVisible = false;
					this.OnItemClosed(new SourcedEventArgs() { Source = args.Source });
					UpdateIcon(this.CurrentItem != this ? this.BackIcon ?? defaultBackIcon : this.Icon);
				}
			}
			else if (_radialSliderIsOpen == true)
			{
				var args = new CancelSourceEventArgs() { Source = _elementRadialSlider.RadialNumericItem };
				this.OnItemClosing(args);
				if (!args.Cancel)
				{
					// As in case of C1RadialColorItem
					if (_elementRadialSliderClose != null)
					{
						_elementRadialSliderClose.Begin();
						if (IsCollapsed == true)
						{
							_elementRadialSliderClose.SkipToFill();
						}
					}
					else
					{
						_elementCurrentItemPresenter.Visibility = Visibility.Visible;
						_elementRadialSlider.Opacity = 0;
					}
					_radialSliderIsOpen = false;
					_elementRadialSlider.IsHitTestVisible = false;
					this.OnItemClosed(new SourcedEventArgs() { Source = args.Source });
					UpdateIcon(this.CurrentItem != this ? this.BackIcon ?? defaultBackIcon : this.Icon);
				}
			}
			else if (_history.Count > 0)
			{
				var item = _history.Pop();
				if (item != null)
				{
					var args = new CancelSourceEventArgs() { Source = this.CurrentItem };
					this.OnItemClosing(args);
					if (!args.Cancel)
					{
						SetCurrentItem(item);
						this.OnItemClosed(new SourcedEventArgs() { Source = args.Source });
					}
				}
			}
		}

		private void UpdateRing()
		{
			if (_elementCurrentItemRing != null)
			{
				_elementCurrentItemRing.ItemsSource = CurrentItem.Items;
			}
		}

		/// <summary>
		/// Updates the <see cref="CurrentItem"/>, removing all remembered states
		/// </summary>
		private void SetCurrentItem(ItemsControl newValue)
		{
			if (newValue is C1RadialColorItem)
			{
				_elementColorPresenter.CurrentItem = newValue;
				_elementColorPresenter.ItemsSource = newValue.Items;
				_elementColorPresenter.IsHitTestVisible = true;
				// When collapsed, the animation is skipped and the presenter is shown at once,
				// because a storyboard started while hidden would not be seen.
				if (!IsCollapsed && _elementColorSubmenuOpen != null)
				{
					_elementColorSubmenuOpen.Begin();
				}
				else
				{
					_elementCurrentItemPresenter.Visibility = Visibility.Collapsed;
					_elementColorPresenter.Opacity = 1;
				}
				_colorPresenterIsOpen = true;
				this.UpdateIcon(this.BackIcon ?? defaultBackIcon);
			}
			else if (newValue is C1RadialNumericItem)
			{
				_elementRadialSlider.RadialNumericItem = (C1RadialNumericItem)newValue;
				this.HideTip();
				if (_elementRadialSliderOpen != null)
				{
					_elementRadialSliderOpen.Begin();
				}
				else
				{
					_elementCurrentItemPresenter.Visibility = Visibility.Collapsed;
					_elementRadialSlider.Opacity = 1;
				}
				_radialSliderIsOpen = true;
				_elementRadialSlider.IsHitTestVisible = true;
				this.UpdateIcon(this.BackIcon ?? defaultBackIcon);
			}
			else
			{
				// The submenu switch is chained: first the close animation runs, then Cleanup and
				// the CurrentItem change, then the open animation, then UpdateRing. Each handler
				// removes itself so that every storyboard runs it only once.
				if (!IsCollapsed && _elementSubmenuClose != null)
				{
					// begin long manipulation of submenu opening...
					EventHandler handler = null;
					handler = (s, e) =>
					{
						_elementSubmenuClose.Completed -= handler;
						this.Cleanup();
						this.CurrentItem = newValue;

						if (_elementSubmenuOpen != null)
						{
							EventHandler handler2 = null;
							handler2 = (s2, e2) =>
							{
								_elementSubmenuOpen.Completed -= handler2;
								this.UpdateRing();
							};
							_elementSubmenuOpen.Completed += handler2;
							_elementSubmenuOpen.Begin();
						}
						else
						{
							this.UpdateRing();
						}
					};
					// close current submenu and then open next s submenu then ring will be updated as well
					_elementSubmenuClose.Completed += handler;
					_elementSubmenuClose.Begin();

				}
				else
				{
					// just switch context to a new submenu
					this.Cleanup();
					this.CurrentItem = newValue;
				}
			}
		}

		/// <summary>
		/// Cleanup states of the current list
		/// </summary>
		private void Cleanup()
		{
			this.HighlightedItem = null;

			if (this.CurrentItem is C1RadialMenuItem)
			{
				foreach (C1RadialMenuItem item in ((C1RadialMenuItem)this.CurrentItem).MenuItems)
				{
					item.Cleanup();
				}
			}
			else if (this.CurrentItem == this)
			{
				foreach (C1RadialMenuItem item in this.MenuItems)
				{
					item.Cleanup();
				}
			}
		}

		/// <summary>
		/// Behavior that should occured before applaying the template
		/// </summary>
		private void OnBeforeApplyTemplate()
		{
		}

		/// <summary>
		/// Apply the template
		/// </summary>
		public override void OnApplyTemplate()
		{
			OnBeforeApplyTemplate();

			string errorMessage = string.Empty;

			base.OnApplyTemplate();
			// _isLoaded is set before the parts are read, so the Initialize helpers that call
			// OnAutoCollapseChanged see it as true; it is reset if any required part is missing.
			_isLoaded = true;

			// Template 
			_elementContextMenuPopup = this.GetTemplateChild<Popup>(ContextMenuPopupElementName, true,ref errorMessage);//check visualtemplate exist
			if (_elementContextMenuPopup != null)InitializeContextMenuPopupPart();

			_elementCurrentItemPresenter = this.GetTemplateChild<C1RadialMenuItemsPresenter>(CurrentItemPresenterElementName, true,ref errorMessage);//check visualtemplate exist
			if (_elementCurrentItemPresenter != null)InitializeCurrentItemPresenterPart();

			_elementColorPresenter = this.GetTemplateChild<C1RadialColorItemsPresenter>(ColorPresenterElementName, true, ref errorMessage);//check visualtemplate exist
			if (_elementColorPresenter != null)InitializeColorPresenterPart();

			_elementRadialSlider = this.GetTemplateChild<C1RadialSlider>(RadialSliderElementName, true, ref errorMessage);//check visualtemplate exist
			if (_elementRadialSlider != null)InitializeRadialSliderPart();

			_elementCurrentItemRing = this.GetTemplateChild<C1RadialBackgroundPresenter>(CurrentItemRingElementName, false, ref errorMessage);//check visualtemplate exist
			if (_elementCurrentItemRing != null)InitializeCurrentItemRingPart();

			_elementItemsContainer = this.GetTemplateChild<FrameworkElement>(ItemsContainerElementName, true, ref errorMessage);//check visualtemplate exist
			if (_elementItemsContainer != null)InitializeItemsContainerPart();

			_elementMainPanel = this.GetTemplateChild<Grid>(MainPanelElementName, true,ref errorMessage);

			_elementNavigationButton = this.GetTemplateChild<Button>(NavigationButtonElementName, true,ref errorMessage);//check visualtemplate exist
			if (_elementNavigationButton != null)InitializeNavigationButtonPart();

			_elementPositioningPanel = this.GetTemplateChild<Canvas>(PositioningPanelElementName, true, ref errorMessage);//check visualtemplate exist
			if (_elementPositioningPanel != null)InitializePositioningPanelPart();

			_elementToolTip = this.GetTemplateChild<ToolTip>(ToolTipElementName, true, ref errorMessage);//check visualtemplate exist
			if (_elementToolTip != null) InitializeToolTipPart();

			_elementExpand = this.GetTemplateChild<Storyboard>(ExpandElementName, false, ref errorMessage);

			_elementCollapse = this.GetTemplateChild<Storyboard>(CollapseElementName, false, ref errorMessage);

			_elementSubmenuOpen = this.GetTemplateChild<Storyboard>(SubmenuOpenElementName, false, ref errorMessage);

			_elementSubmenuClose = this.GetTemplateChild<Storyboard>(SubmenuCloseElementName, false, ref errorMessage);

			_elementColorSubmenuOpen = this.GetTemplateChild<Storyboard>(ColorSubmenuOpenElementName, false, ref errorMessage);

			_elementColorSubmenuClose = this.GetTemplateChild<Storyboard>(ColorSubmenuCloseElementName, false, ref errorMessage);

			_elementRadialSliderOpen = this.GetTemplateChild<Storyboard>(RadialSliderOpenElementName, false, ref errorMessage);

			_elementRadialSliderClose = this.GetTemplateChild<Storyboard>(RadialSliderCloseElementName, false, ref errorMessage);

			// Validation template's setting
			if (!string.IsNullOrEmpty(errorMessage))
			{
				// A missing required part throws at runtime but is silent in the designer, so the
				// design surface still renders.
				_isLoaded = false;
				if (this.Template != null)
				{
					if (!PlatformIndependent.IsInDesignMode(this))
					{
						throw new InvalidOperationException(
							string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1RadialMenu.\nDetails: {0}",errorMessage)
						);
					}
				}

				return;
			}

			OnAfterApplyTemplate();
		}

		static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return (resource as T);
		}

		static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject templateChild = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
			return (templateChild as T);
		}		
	}
}

#pragma warning restore 1591
