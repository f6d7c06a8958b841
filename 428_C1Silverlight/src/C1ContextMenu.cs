using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.Silverlight
{
	/// <summary>
	/// Represents a control that provides a 
	/// customizable hierarchical menu to display a selection 
	/// of commands to the user.
	/// </summary>
	[TemplatePart(Name = PositioningPanelElementName, Type = typeof(Canvas))]
	[TemplatePart(Name = MainPanelElementName, Type = typeof(Grid))]
	[TemplatePart(Name = ContextMenuPopupElementName, Type = typeof(System.Windows.Controls.Primitives.Popup))]
	public class C1ContextMenu : C1Menu, IC1ContextMenu
	{
        private bool _needUpdatemenuLocation = true;

		#region Fields
		internal const string PositioningPanelElementName = "PositioningPanel";
		internal const string MainPanelElementName = "MainPanel";
		internal const string ContextMenuPopupElementName = "ContextMenuPopup";

		private event EventHandler _offsetChanged;
		private event EventHandler<CancelEventArgs> _closing;
		private event EventHandler<CancelEventArgs> _opening;
		private event EventHandler _opened;
		private event EventHandler _closed;
		
		private FrameworkElement _root;
		private Point _offset;
		private bool _needsInitialization;
		private bool _isMousePosDirty;
		private C1TapHelper _closeTapHelper;
		private bool _isAutoclosing;
		internal bool _isLoaded = false;

		internal Canvas _elementPositioningPanel;
		internal Grid _elementMainPanel;
		internal System.Windows.Controls.Primitives.Popup _elementContextMenuPopup;
		#endregion

		#region Public Events
		/// <summary>
		/// Raised when the <see cref="C1ContextMenu"/> offset is changed.
		/// </summary>
		public event EventHandler OffsetChanged
		{
			add { this._offsetChanged += value; }
			remove { this._offsetChanged -= value; }
		}

		/// <summary>
		/// Raised when the <see cref="C1ContextMenu"/> is closing.
		/// </summary>
		public event EventHandler<CancelEventArgs> Closing
		{
			add { this._closing += value; }
			remove { this._closing -= value; }
		}

		/// <summary>
		/// Raised when the <see cref="C1ContextMenu"/> is opening.
		/// </summary>
		public event EventHandler<CancelEventArgs> Opening
		{
			add { this._opening += value; }
			remove { this._opening -= value; }
		}

		/// <summary>
		/// Raised when the <see cref="C1ContextMenu"/> is opened.
		/// </summary>
		public event EventHandler Opened
		{
			add { this._opened += value; }
			remove { this._opened -= value; }
		}

		/// <summary>
		/// Raised when the <see cref="C1ContextMenu"/> is closed.
		/// </summary>
		public event EventHandler Closed
		{
			add { this._closed += value; }
			remove { this._closed -= value; }
		}
		#endregion

		#region Custom Default Values

		#region virtual SetCustomDefaultValues()

		private void SetCustomDefaultValues()
		{
			this._needsInitialization = true;
			LayoutUpdated += (s, e) =>
			{
                if (_needUpdatemenuLocation)
                {
                    _needUpdatemenuLocation = false;
                    UpdateMenuLocation(PlacementTarget, _offset);
                }
			};
		}

		#endregion

		#endregion

		#region Initialization

		private void InitializeContextMenuPopupPart()
		{
			this._elementContextMenuPopup.FlowDirection = FlowDirection.LeftToRight;
			this._elementContextMenuPopup.IsOpen = false;
		}

		private void InitializePositioningPanelPart()
		{
			this._elementPositioningPanel.Background = AutoClose == true ? new SolidColorBrush(Colors.Transparent) : null;
			_closeTapHelper = new C1TapHelper(_elementPositioningPanel, false);
		}

		private void AutoCloseCtxMenu()
		{
			CancelEventArgs ce = new CancelEventArgs() { Cancel = false };
			this._isAutoclosing = true;
			this.OnAutoClosing(ce);
			if (ce.Cancel == false)
			{
				this.Hide();
				this.OnAutoClosed(new EventArgs());
			}
			this._isAutoclosing = false;
		}
		#endregion

		#region Events

		/// <summary>
		/// Raises the <see cref="E:Closed"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected virtual void OnClosed(EventArgs e)
		{
			if (this._closed != null && this._isAutoclosing == false)
			{
				this._closed(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:Opened"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected virtual void OnOpened(EventArgs e)
		{
			if (this._opened != null)
			{
				this._opened(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:Closing"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		protected virtual void OnClosing(CancelEventArgs e)
		{
			if (this._closing != null && this._isAutoclosing == false)
			{
				this._closing(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:Opening"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		protected virtual void OnOpening(CancelEventArgs e)
		{
			if (this._opening != null)
			{
				this._opening(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:OffsetChanged"/> event.
		/// </summary>
		/// <param name="previousOffset">The previous offset.</param>
		private void OnOffsetChanged(Point previousOffset)
		{
			if (previousOffset != this.Offset && this._offsetChanged != null)
			{
				this._offsetChanged(this, new EventArgs());
			}
		}

		private void OnPositioningPanelRightTapped(object sender, C1TappedEventArgs e)
		{
			if (!this._isMousePosDirty)
			{
				try
				{
                    if (UIElementEx.HitTestProjectionWorkaround(_root, e.GetPosition(_root)).Contains(PlacementTarget))
					{
						Point offset = e != null ? e.GetPosition(PlacementTarget) : new Point();
						foreach (C1MenuItem item in this.MenuItems)
						{
							item.OnSubmenuClosing(new CancelSourceEventArgs() { Source = item, Cancel = false });
						}
						this.HighlightedItem = null;
						UpdateMenuLocation(PlacementTarget, offset);
						this.Offset = offset;
					}
					else
					{
						this.AutoCloseCtxMenu();
					}
				}
				catch
				{
				}
			}
			else if (this._elementContextMenuPopup.IsOpen == true)
			{
				this._isMousePosDirty = false;
			}
		}

		private void OnAfterApplyTemplate()
		{
			if (!PlatformIndependent.IsInDesignMode(this))
			{
				this._root = Application.Current.RootVisual as FrameworkElement;
				this._elementPositioningPanel.Width = this._root.ActualWidth;
				this._elementPositioningPanel.Height = this._root.ActualHeight;
				this.OnAutoCloseChanged(false);
			}
		}

		private void OnPlacementTargetChanged(FrameworkElement oldValue)
		{
		}

		/// <summary>
		/// This method is called when AutoClose property is changed.
		/// </summary>
		/// <param name="oldValue">Old value of AutoClose property.</param>
		protected override void OnAutoCloseChanged(bool oldValue)
		{
			if (this._isLoaded)
			{
				this._elementPositioningPanel.Background = AutoClose == true ? new SolidColorBrush(Colors.Transparent) : null;
			}
		}

		internal override void OnKeyDown(C1KeyEventArgs e)
		{
			if (this._elementContextMenuPopup != null && this._elementContextMenuPopup.IsOpen)
			{
				base.OnKeyDown(e);
				if (HighlightedItem == null && HasItems)
				{
					object firstNotDisabled = null;
					if (e.Key == Key.Down)
					{
						firstNotDisabled = Items[0];
					}
					else if (e.Key == Key.Up)
					{
						firstNotDisabled = Items[Items.Count - 1];
					}
					if (firstNotDisabled != null)
					{
						C1MenuItem item = GetContainer(firstNotDisabled) as C1MenuItem;
						if (item != null)
						{
							item.IsHighlighted = true;
						}
					}	
				}
			}
		}


		#endregion

		#region Public properties

		#region IC1ContextMenu Members

		internal bool IsOpen
		{
			get { return _elementContextMenuPopup != null && _elementContextMenuPopup.IsOpen; }
		}

		internal override void CloseMenu()
		{
			CancelEventArgs cancelArgs = new CancelEventArgs { Cancel = false };
			this.OnClosing(cancelArgs);
			if (cancelArgs.Cancel == false)
			{
				base.CloseMenu();
				_isMousePosDirty = true;
				_elementContextMenuPopup.IsOpen = false;
				DetachEvents();
				OnClosed(new EventArgs());
			}
		}
        internal override void UpdateAutoCloseAreas()
        {

        }


		internal override void OnGotFocus(object sender, RoutedEventArgs e)
		{
		}

		internal override void OnLostFocus(object sender, RoutedEventArgs e)
		{
			FrameworkElement o = PlatformIndependent.C1GetLogicalFocusedElement(this);
			if (o == null || !this.BelongsToMenu(o))
			{
				// If user click an menu item that shows a dialog, we don't close the menu.
				if (this._elementContextMenuPopup.IsOpen && AutoClose)
				{
					CloseMenu();
				}
			}
		}

        /// <summary>
		/// Shows the <see cref="C1ContextMenu"/> at the desired placement location and offset.
		/// </summary>
		/// <param name="placementTarget">The FrameworkElement that establishes the coordinate system for the context menu placement.</param>
		/// <param name="offset">The point, relative to placementTarget coordinate system, where the context menu should be positioned.</param>
		public void Show(FrameworkElement placementTarget, Point offset)
		{
			this.PlacementTarget = placementTarget; 
			CancelEventArgs cancelArgs = new CancelEventArgs {Cancel = false};
			OnOpening(cancelArgs);
			if (cancelArgs.Cancel == false)
			{
				if (this.Parent == null && VisualTreeHelper.GetParent(this) == null)
				{
					FrameworkElement parent = placementTarget ?? _root;
					Panel panel = parent as Panel;
					if (panel == null)
					{
						panel = FrameworkElementEx.GetChildren<Panel>(parent).FirstOrDefault();
					}
					if (panel == null)
					{
						IList<FrameworkElement> parents = Extensions.GetAllParents(parent);
						panel = parents.FirstOrDefault(fe => fe is Panel) as Panel;
					}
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
					if (panel==null)
					{
						System.Windows.Controls.Primitives.Popup popup = new System.Windows.Controls.Primitives.Popup();
						popup.Child = this;
						popup.IsOpen = this.Visibility == Visibility.Visible;
					}
					this.ApplyTemplate();
				}

				if (!this._isLoaded)
				{
					this.ApplyTemplate();
				}


				if (this._isLoaded)
				{
					if (this._needsInitialization)
					{
						this._needsInitialization = false;
					}

					bool wasOpen = this._elementContextMenuPopup.IsOpen && !this.AutoClose;

					// Open the popup.
					this._elementContextMenuPopup.IsOpen = this.Visibility == Visibility.Visible;

					this._elementMainPanel.IsHitTestVisible = this.IsHitTestVisible;
					this.UpdateMenuLocation(placementTarget, offset);
					foreach (C1MenuItem item in this.MenuItems)
					{
						if (item.IsSubmenuOpen)
						{
							if (item._elementSubItemsPopup != null)
							{
								item._elementSubItemsPopup.IsOpen = false;
							}
							if (wasOpen == false)
							{
								break;
							}
							item._elementSubItemsPopup.IsOpen = true;
							break;
						}
					}
					this.AttachEvents();
					this.Focus();
					this.OnOpened(new EventArgs());
				}
			}
		}
		/// <summary>
		/// Hide control.
		/// </summary>
		public void Hide()
		{
			if (this._isLoaded)
			{
				base.CloseMenu();
				FrameworkElement o = FocusManager.GetFocusedElement() as FrameworkElement;
				if (this.BelongsToMenu(o))
				{
					this.CloseMenu();
				}
				else
				{
					this._isMousePosDirty = true;
				}

				this._elementContextMenuPopup.IsOpen = false;
				this.DetachEvents();
			}
		}

        #region GetDetailsOption

        private bool IsRigthToLeft
        {
            get 
            {
                FrameworkElement parent = Parent as FrameworkElement;
                if (parent != null)
                {
                    return parent.FlowDirection != FlowDirection.RightToLeft && FlowDirection == FlowDirection.RightToLeft;
                }
                else
                {
                    return FlowDirection == FlowDirection.RightToLeft;
                }
            }
        }
        /// <summary>
        /// Puts the context menu in the correct location relative to the placement target and offset.
        /// </summary>
        /// <param name="placementTarget">The element that establishes the coordinate system for the placement.</param>
        /// <param name="offset">The point, relative to placementTarget, where the menu should be positioned.</param>
        private void UpdateMenuLocation(FrameworkElement placementTarget, Point offset)
        {
            if (this._isLoaded)
            {
                
				Point thisAbsolutePosition = Extensions.C1TransformToVisual(this, UIElementEx.C1GetRootVisual(this)).Transform(new Point());
				if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
				{
                    this._elementContextMenuPopup.RenderTransform = new TranslateTransform() { X = -thisAbsolutePosition.X + ActualWidth, Y = -thisAbsolutePosition.Y};
				}
				else
				{
					this._elementContextMenuPopup.RenderTransform = new TranslateTransform() { X = -thisAbsolutePosition.X, Y = -thisAbsolutePosition.Y };
				}

                FrameworkElement placeTarget = placementTarget ?? _root;
                if (_root != null)
                {
                    _elementPositioningPanel.FlowDirection = this.FlowDirection;
                    _elementPositioningPanel.Width = _root.ActualWidth;
                    _elementPositioningPanel.Height = _root.ActualHeight;
                }
				Point targetAbsolutePosition = Extensions.C1TransformToVisual(placeTarget, _root).Transform(new Point());
                Point boundedOffset = new Point(offset.X + targetAbsolutePosition.X, offset.Y + targetAbsolutePosition.Y);
                if (this.IsRigthToLeft == true)
                {
                    boundedOffset.X = _root.ActualWidth - boundedOffset.X;
                }
                else if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
                {
                    boundedOffset.X = _root.ActualWidth + offset.X - targetAbsolutePosition.X;
                }

                if (this.DetectBoundaries == true)
                {
                    this.UpdateOffset(ref boundedOffset);
                }

                Canvas.SetTop(_elementMainPanel, boundedOffset.Y);
                Canvas.SetLeft(_elementMainPanel, boundedOffset.X);
            }

            this.PlacementTarget = placementTarget;
            this._offset = offset;
			this.Offset = this._offset;
        }

        #endregion GetDetailsOption

        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">Element that is used to display the given item.</param>
        /// <param name="item">Specified item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            C1MenuItem menuItem = element as C1MenuItem;
            if (menuItem != null)
            {
                menuItem.MenuBehavior = new C1ContextMenuItemBehavior(menuItem);
            }
        }

		/// <summary>
		/// Attaches all needed event handlers.
		/// </summary>
		private void AttachEvents()
		{
			if (this._root != null)
			{
				this._root.SizeChanged += new SizeChangedEventHandler(root_SizeChanged);
			}
			this.SizeChanged += new SizeChangedEventHandler(child_SizeChanged);
			this._isMousePosDirty = false;

			this._elementPositioningPanel.MouseLeftButtonDown +=new MouseButtonEventHandler(_elementPositioningPanel_MouseLeftButtonDown);
			this._closeTapHelper.RightTapped += OnPositioningPanelRightTapped;

		}

		/// <summary>
		/// Detaches all needed event handlers.
		/// </summary>
		private void DetachEvents()
		{
			if (this._root != null)
			{
				this._root.SizeChanged -= new SizeChangedEventHandler(root_SizeChanged);
			}
			this.SizeChanged -= new SizeChangedEventHandler(child_SizeChanged);
			this._elementPositioningPanel.MouseLeftButtonDown -= new MouseButtonEventHandler(_elementPositioningPanel_MouseLeftButtonDown);
			this._closeTapHelper.RightTapped -= OnPositioningPanelRightTapped;
		}

		/// <summary>
		/// Called when _elementPositioningPanel button is pressed.
		/// </summary>
		/// <param name="sender">The sender of event.</param>
		/// <param name="e">Event argument.</param>
		private void _elementPositioningPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.AutoClose)
			{
				AutoCloseCtxMenu();
			}
		}


		/// <summary>
		/// This method is called when the context menu is resized.
		/// </summary>
		/// <param name="sender">The sender of event.</param>
		/// <param name="e">Event argument.</param>
		private void child_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateMenuLocation(this.PlacementTarget, this._offset);
		}

		/// <summary>
		/// This method is called when the root object is resized. The method updates the context menu's location,
		/// because after the resize this location can be incorrect.
		/// </summary>
		/// <param name="sender">The sender of event.</param>
		/// <param name="e">Event argument.</param>
		private void root_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateMenuLocation(this.PlacementTarget, this._offset);
		}

		/// <summary>
		/// This method test and tries to correct the context menu's position in order to be visible completely.
		/// </summary>
		/// <param name="offset">The offset argument.</param>
		private void UpdateOffset(ref Point offset)
		{
			List<AnchorMatching> anchorMatchePreferedList = this.GetPreferedLocations();
			Point correctPoint = offset;
			int indexOfList = 0;
			bool wasCorrected = false;
			do
			{
                AnchorMatching anchorMatch = anchorMatchePreferedList[indexOfList];
                
                if (this._elementMainPanel.DesiredSize.Height == 0)
                {
                    if (this._elementMainPanel.DesiredSize.Width == 0 && _elementContextMenuPopup.IsOpen)
                    {
                        _needUpdatemenuLocation = true;
                    }
                }

				correctPoint = this.TestPosition(offset, this._elementMainPanel.DesiredSize, anchorMatch.MoveableElementAnchor);

				if (this._root != null)
				{
					wasCorrected = this.IsOutOfBorders(correctPoint, this._elementMainPanel.DesiredSize, Extensions.ActualSize(this._root));
				}

				indexOfList++;
			}
			while (wasCorrected && indexOfList < anchorMatchePreferedList.Count);

			offset.X = correctPoint.X;
			offset.Y = correctPoint.Y;
		}

		/// <summary>
		/// This method is used for correction of the context menu's location. The method forms a sequence of prefered anchors.
		/// </summary>
		/// <returns>The list sorted by prefered element</returns>
		private List<AnchorMatching> GetPreferedLocations()
		{
			return new List<AnchorMatching>() { 
			                                  		new AnchorMatching() { FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft },
			                                  		new AnchorMatching() { FixedElementAnchor = Anchor.BottomRight, MoveableElementAnchor = Anchor.TopRight},
			                                  		new AnchorMatching() { FixedElementAnchor = Anchor.TopLeft, MoveableElementAnchor = Anchor.BottomLeft},
			                                  		new AnchorMatching() { FixedElementAnchor = Anchor.TopRight, MoveableElementAnchor = Anchor.BottomRight},
			                                  		new AnchorMatching() { FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft }
			                                  	};
		}

		/// <summary>
		/// This test the location of the moveable element.
		/// </summary>
		/// <param name="offset">The offset argument.</param>
		/// <param name="movableElementSize">The moveable element size.</param>
		/// <param name="movableElementAnchor">The element anchor relative to fixed element.</param>
		private Point TestPosition(Point offset, Size movableElementSize, Anchor movableElementAnchor)
		{
			try
			{
				Point movPoint = new Point();
				if (movableElementAnchor == Anchor.TopRight || movableElementAnchor == Anchor.BottomRight)
				{
					movPoint.X += Double.IsNaN(movableElementSize.Width) ? 0 : movableElementSize.Width;
				}
				if (movableElementAnchor == Anchor.BottomLeft || movableElementAnchor == Anchor.BottomRight)
				{
					movPoint.Y += Double.IsNaN(movableElementSize.Height) ? 0 : movableElementSize.Height;
				}
				return new Point(offset.X - movPoint.X, offset.Y - movPoint.Y);
			}
			catch (Exception)
			{
				return new Point();
			}
		}

		/// <summary>
		/// Checks elements borders. Used for correction of the context menu's location.
		/// </summary>
		/// <param name="location">The location argument.</param>
		/// <param name="size">The size argument.</param>
		/// <param name="borderSize">Size of the border.</param>
		/// <returns>Is the element out of borders.</returns>
		private bool IsOutOfBorders(Point location, Size size, Size borderSize)
		{
			return location.X < 0 || location.Y < 0
				|| location.X + size.Width > borderSize.Width
				|| location.Y + size.Height > borderSize.Height;
		}
        #endregion

        #region IC1ContextMenu Members

		/// <summary>
		/// Gets the offset from placementTarget when the context menu is opened.
		/// </summary>
		public Point Offset
		{
			get { return (Point)this.GetValue(OffsetProperty); }
			private set { this.SetValue(OffsetProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="Offset"/> DependencyProperty
		/// </summary>
		public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register(
			"Offset",
			typeof(Point),
			typeof(C1ContextMenu),
			new PropertyMetadata(OnOffsetPropertyChanged));

		/// <summary>
		/// OnOffsetChanged static method handler.
		/// </summary>
		/// <param name="d">The dependency object</param>
		/// <param name="e">The arguments</param>
		private static void OnOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ContextMenu menu = d as C1ContextMenu;
			Point oldOffset = (Point)e.OldValue;
			menu.OnOffsetChanged(oldOffset);
		}

		/// <summary>
		/// Gets or sets the parent of context menu.
		/// </summary>
		public FrameworkElement PlacementTarget
		{
			get { return (FrameworkElement)this.GetValue(PlacementTargetProperty); }
			set { this.SetValue(PlacementTargetProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="PlacementTarget"/> DependencyProperty
		/// </summary>
		public static readonly DependencyProperty PlacementTargetProperty = DependencyProperty.Register(
			"PlacementTarget",
			typeof(FrameworkElement),
			typeof(C1ContextMenu),
			new PropertyMetadata(OnPlacementTargetPropertyChanged));

		/// <summary>
		/// OnPlacementTargetChanged static method handler.
		/// </summary>
		/// <param name="d">The dependency object</param>
		/// <param name="e">The arguments</param>
		private static void OnPlacementTargetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1ContextMenu menu = d as C1ContextMenu;
			FrameworkElement value = (FrameworkElement)e.OldValue;
			menu.OnPlacementTargetChanged(value);
		}
        /// <summary>
        /// Identifies the <see cref="HighlightedBackground"/> DependencyProperty
        /// </summary>
        public static readonly DependencyProperty HighlightedBackgroundProperty = DependencyProperty.Register(
            "HighlightedBackground",
            typeof(Brush),
            typeof(C1ContextMenu),
            null);
		/// <summary>
		/// Gets or sets the brush used to for a highlighted item.
		/// </summary>
		public Brush HighlightedBackground
		{
			get { return (Brush) this.GetValue(HighlightedBackgroundProperty); }
			set { this.SetValue(HighlightedBackgroundProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="OpenedBackground"/> DependencyProperty
		/// </summary>
		public static readonly DependencyProperty OpenedBackgroundProperty = DependencyProperty.Register(
			"OpenedBackground",
			typeof(Brush),
			typeof(C1ContextMenu),
			null);
		/// <summary>
		/// Gets or sets the brush used to background when an item is opened.
		/// </summary>
		public Brush OpenedBackground
		{
			get { return (Brush) this.GetValue(OpenedBackgroundProperty); }
			set { this.SetValue(OpenedBackgroundProperty, value); }
		}
		#endregion IC1ContextMenu Members
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ContextMenu"/> class.
		/// </summary>
		public C1ContextMenu()
		{
			this.DefaultStyleKey = typeof(C1ContextMenu);

			// Set custom default values && start listening to LayoutUpdated to do
			// what is needed once the layout is updated.
			SetCustomDefaultValues();
		}
		#endregion

		#region Template Part Management Methods

        #region virtual OnApplyTemplate()
		/// <summary>
		/// When implemented in a derived class, when the Silverlight application framework or an external caller calls 
		/// System.Windows.Controls.Control.OnTemplateChanged(System.Windows.Controls.ControlTemplate,System.Windows.Controls.ControlTemplate), 
		/// the application code or internal processes, such as a rebuilding layout pass, can call System.Windows.Controls.Control.OnApplyTemplate. 
		/// In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			string errorMesage = string.Empty; // Error message returned from GetTemplateChild

			// Call the base class method.
			base.OnApplyTemplate();

			// populate indicator before continue
			this._isLoaded = true;
			this._elementPositioningPanel = GetTemplateChild<Canvas>(PositioningPanelElementName, true, ref errorMesage);
			if (this._elementPositioningPanel != null)
			{
				InitializePositioningPanelPart();
			}
			this._elementMainPanel = GetTemplateChild<Grid>(MainPanelElementName, true, ref errorMesage);
			this._elementContextMenuPopup = GetTemplateChild<System.Windows.Controls.Primitives.Popup>(ContextMenuPopupElementName, true, ref errorMesage);
			if (this._elementContextMenuPopup != null)
			{
				InitializeContextMenuPopupPart();
			}

			if (!string.IsNullOrEmpty(errorMesage))
			{
				this._isLoaded = false;
				if (this.Template == null)
				{
					return;
				}
				// An error occurred while applying the template.
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ContextMenu.\nDetails: {0}", errorMesage));
				}
			}
			else
			{
				OnAfterApplyTemplate();
			}
		}
	#endregion virtual OnApplyTemplate()

        #region Protected void GetTemplateChild<T>(String childName, Boolean required, ref System.String errors)
		/// <summary>
		/// Helper method to retrieve control template children.
		/// </summary>
		/// <typeparam name="T">Type of the template child</typeparam>
		/// <param name="childName">String specifying the name of the template part child</param>
		/// <param name="required">Bool specifying if template part is required or not</param>
		/// <param name="errors">Error message string - collects all errors</param>
		/// <returns>T as the template part defined in the static part constructor with attributes</returns>
		private T GetTemplateChild<T>(String childName, Boolean required, ref System.String errors) where T : class
		{
			//Set the dependency object to null
			DependencyObject dependencyObject = null;

			// Set the dependency object to the control template child based upon the child name parameter.
			dependencyObject = GetTemplateChild(childName);

			// Verify if template child meets requirements
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, dependencyObject, required, ref errors);

			// Return dependency object or null
			return dependencyObject as T;
		}
	#endregion Protected void GetTemplateChild<T>(String childName, Boolean required, ref System.String errors)

        #region Protected void GetTemplateChildResource<T>(String resourceName, Boolean required, ref System.String errors)
		/// <summary>
		/// Predicate to retrieve the template resource for an element.
		/// </summary>
		/// <typeparam name="T">Type of the template child resource</typeparam>
		/// <param name="root">FrameworkElement as the root element</param>
		/// <param name="resourceName">String specifying the name of the resource to be verified</param>
		/// <param name="required">Bool specifying if the resource is required or not</param>
		/// <param name="errors">Error message string - collects all errors</param>
		/// <returns>T as the final child to be returned</returns>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			//Set the dependency object and assign from the resource dictionary
			object resource = root.Resources[resourceName];

			//Check that the resource meets the reqirements for being a template child
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);

			return resource as T;
		}
	#endregion Protected void GetTemplateChildResource<T>(String resourceName, Boolean required, ref System.String errors)

		#region Protected void GetTemplateChildResource(String resourceName, Boolean required, ref System.String errors)
		/// <summary>
		/// Predicate to retrieve the template resource for an element.
		/// </summary>
		/// <param name="root">FrameworkElement as the root element</param>
		/// <param name="resourceName">String specifying the name of the resource to be verified</param>
		/// <param name="required">Bool specifying if the resource is required or not</param>
		/// <param name="errors">Error message string - collects all errors</param>
		/// <returns>Storyboard as a convience method that returns the specific type as Storyboard for this control</returns>
		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
		#endregion
		#endregion Template Part Management Methods
	}
}
