/*
 * Implements a hierarchical menu whose first-level entries are C1MenuItem or C1Separator
 * containers, and coordinates highlighting, keyboard navigation, submenu opening and closing,
 * focus cues and radio-style check groups. Key events are wrapped in C1KeyEventArgs and routed to
 * HighlightedItem, which decides the next item to highlight. When focus leaves the menu for an
 * element outside it, a 150 ms timer closes every submenu. With AutoClose set, deactivating,
 * moving or resizing the parent window closes the menu, and so does a left click on the root
 * visual outside this menu's items, which first raises the cancellable AutoClosing. Containers
 * receive the first-level style, behavior and bindings to the menu's font and brush properties as
 * they are prepared, and a dictionary keyed by GroupName lets a checked item uncheck the rest of
 * its group.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Collections;
using System.Windows.Media;
using System.Windows.Threading;
using C1.Util.Licensing;

namespace C1.WPF
{
	[StyleTypedProperty(Property = "SeparatorStyle", StyleTargetType = typeof(C1Separator))]
	[StyleTypedProperty(Property = "FirstLevelStyle", StyleTargetType = typeof(C1MenuItem))]
	[StyleTypedProperty(Property = "NonFirstLevelStyle", StyleTargetType = typeof(C1MenuItem))]
	[LicenseProvider]

	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	public partial class C1Menu : C1HierarchicalPresenter
	{
		#region Protected

        /// <summary>
        /// Change visual state Focus
        /// </summary>
        /// <param name="useTransitions">Use Transistions or not</param>
        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            // IsFocused is the property declared further down in this class, which the GotFocus
            // and LostFocus handlers set. The state names must match the TemplateVisualState
            // attributes on the class.
            if (IsFocused)
            {
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
            }
        }

		#endregion

		#region Members
		/// <summary>
		/// The item currently drawn as highlighted. Key presses are forwarded to it, and while it
		/// is null no arrow-key navigation happens.
		/// </summary>
		private C1MenuItem _highlightedItem;
		/// <summary>
		/// The highlighted item saved when focus moved to another element inside the menu.
		/// OnGotFocus highlights it again, and the close timer clears it so the next focus starts
		/// at the first item.
		/// </summary>
		private C1MenuItem _lastFocus;
		/// <summary>
		/// Panel hosting the first-level containers. SetPanel finds it lazily, and
		/// OnBeforeApplyTemplate resets it so that a new template's panel is looked up again.
		/// </summary>
		private Panel _itemsPanel;
		/// <summary>
		/// Delays the close after focus loss. It is created only at run time, never in design mode.
		/// </summary>
		private DispatcherTimer _lostFocusTimer;
		/// <summary>
		/// Window found when the template is applied. Its Deactivated, SizeChanged and
		/// LocationChanged events close the menu when AutoClose is set.
		/// </summary>
		private Window _parentWindow;
		/// <summary>
		/// Root visual whose PreviewMouseLeftButtonDown is hooked while auto-close areas are shown.
		/// A non-null value means the handler is attached, which stops a second subscription.
		/// </summary>
		private FrameworkElement _root = null;
		#endregion

		#region Internal properties
		/// <summary>
		/// The setter clears IsHighlighted on the previous item only when the new value differs,
		/// and it does not mark the new item itself. Assigning the same item therefore changes
		/// nothing.
		/// </summary>
		internal C1MenuItem HighlightedItem
		{
			get
			{
				return _highlightedItem;
			}
			set
			{
				if (_highlightedItem != null && _highlightedItem != value)
				{
					_highlightedItem.IsHighlighted = false;
				}
				_highlightedItem = value;
			}
		}

		/// <summary>
		/// True when any generated first-level C1MenuItem has its submenu open. Separators and
		/// items without a container are ignored.
		/// </summary>
		internal bool IsSubmenuOpen
		{
			get
			{
				foreach (C1MenuItem item in this.MenuItems)
				{
					if (item.IsSubmenuOpen)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Builds a fresh list on every read by mapping each entry of Items to its container and
		/// keeping only C1MenuItem instances. For example, Items holding [item, separator, item]
		/// yields two entries, and an item whose container is not generated yet is skipped.
		/// </summary>
		internal IList MenuItems
		{
			get
			{
				IList items = new List<object>();
				foreach (object item in this.Items)
				{
					C1MenuItem c1mi = GetContainer(item) as C1MenuItem;
					if (c1mi != null)
					{
						items.Add(c1mi);
					}
				}
				return items;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// False between starting the lost-focus timer and its tick. OnGotFocus stops the timer
		/// only while this flag is false.
		/// </summary>
		bool _isLostFocusTimerTriggerred = false;

		/// <summary>
		/// Makes the default style lookup use C1Menu's own type key instead of the base class key.
		/// </summary>
		static C1Menu()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Menu),
				new FrameworkPropertyMetadata(typeof(C1Menu)));
		}

		/// <summary>
		/// On Loaded the menu shows the Unfocused state without transitions, and from then on the
		/// GotFocus and LostFocus handlers drive the focus state through IsFocused.
		/// </summary>
		public C1Menu()
        {
            // add focus cue binding

            Loaded += new RoutedEventHandler(
                delegate(object sender, RoutedEventArgs e)
                {
                    // set not focused
                    ChangeVisualStateFocus(false);
                });

            // Set focus cue visibility
            GotFocus += new RoutedEventHandler(C1Control_GotFocus);
            LostFocus += new RoutedEventHandler(C1Control_LostFocus);

            // SetCustomDefaultValues subscribes a second pair of focus handlers, OnGotFocus and
            // OnLostFocus, after the visual-cue handlers above. Both pairs run on each focus
            // change.
            SetCustomDefaultValues();
		}
 
        /// <summary>
        /// Called from OnApplyTemplate. Window.GetWindow returns null while the menu is not inside
        /// a window, and then no window events are hooked. Subscribing on Loaded and unsubscribing
        /// on Unloaded keeps the window from holding the handlers after the menu leaves the tree.
        /// </summary>
        void OnBeforeApplyTemplate()
		{
			_itemsPanel = null;

			// Subscribe for parent window events
			_parentWindow = Window.GetWindow(this);

			if (_parentWindow != null)
			{
				this.Loaded += delegate(Object a, RoutedEventArgs b)
				{
					_parentWindow.Deactivated += ParentWindow_Deactivated;
					_parentWindow.SizeChanged += ParentWindow_SizeChanged;
					_parentWindow.LocationChanged += ParentWindow_LocationChanged;
				};

				this.Unloaded += delegate(Object a, RoutedEventArgs b)
				{
					_parentWindow.Deactivated -= ParentWindow_Deactivated;
					_parentWindow.SizeChanged -= ParentWindow_SizeChanged;
					_parentWindow.LocationChanged -= ParentWindow_LocationChanged;
				};
			}
		}
 
		#endregion

		#region Custom Initialization

		/// <summary>
		/// Hides a base member with the same name. Making the menu its own focus scope keeps
		/// logical focus inside it separate from the window's. KeyboardNavigationMode.Once means
		/// Tab enters the menu once and the next Tab leaves it, instead of visiting every item.
		/// </summary>
		new private void SetCustomDefaultValues()
		{
			FocusManager.SetIsFocusScope(this, true);
			LicenseHelper.License(typeof(C1Menu), this);	
		
			IsTabStop = true;
			KeyboardNavigation.SetTabNavigation(this, KeyboardNavigationMode.Once);

			// Routes WPF key events through the wrapper type into the virtual OnKeyDown and
			// OnKeyUp, so subclasses can override the handling.
			KeyDown += delegate(object s, KeyEventArgs e) { OnKeyDown(new C1KeyEventArgs(e)); };
			KeyUp += delegate(object s, KeyEventArgs e) { OnKeyUp(new C1KeyEventArgs(e)); };

			LostFocus += new RoutedEventHandler(OnLostFocus);
			GotFocus += new RoutedEventHandler(OnGotFocus);

			InitializePresenter(this, null);
			this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(OnIsEnabledChanged);

			// Closing happens on the first tick, 150 ms after focus left, which gives OnGotFocus
			// time to cancel it if focus returns to the menu.
			if (!PlatformIndependent.IsInDesignMode(this))
			{
				_lostFocusTimer = new DispatcherTimer();
				_lostFocusTimer.Interval = new TimeSpan(0, 0, 0, 0, 150);
				_lostFocusTimer.Tick += new EventHandler(timer_Tick);
			}
		}

		void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Only generated containers that are C1MenuItem are updated; separators and
			// containers not generated yet are skipped.
			foreach(C1MenuItem item in MenuItems)
			{
				item.SetIsEnableFromMenu(this.IsEnabled);
			}
		}

		/// <summary>
		/// Clamps negative values to zero, so setting -50 stores 0. XAML and bindings call SetValue
		/// directly and bypass the CLR setter, so only code that uses the MenuOpenDelay property
		/// gets this clamp.
		/// </summary>
		private void SetMenuOpenDelayValue(int value)
		{
			SetValue(MenuOpenDelayProperty, Math.Max(0, value));
		}

		/// <summary>
		/// Like the size and deactivation handlers below, this closes all submenus without raising
		/// AutoClosing, so that event cannot cancel the close on these paths.
		/// </summary>
		void ParentWindow_LocationChanged(object sender, EventArgs e)
		{
			if (AutoClose)
			{
				CloseMenu();
			}
		}

		void ParentWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (AutoClose)
			{
				CloseMenu();
			}
		}

		void ParentWindow_Deactivated(object sender, EventArgs e)
		{
			if (AutoClose)
			{
				CloseMenu();
			}
		}
		#endregion		

		#region Overrides
		// Event ItemClick
		public event EventHandler<SourcedEventArgs> ItemClick;
		// Event ItemOpening
		public event EventHandler<CancelSourceEventArgs> ItemOpening;
		// Event ItemOpened
		public event EventHandler<SourcedEventArgs> ItemOpened;
		// Event ItemClosing
		public event EventHandler<CancelSourceEventArgs> ItemClosing;
		// Event ItemClosed
		public event EventHandler<SourcedEventArgs> ItemClosed;
		// Event ItemChecked
		public event EventHandler<SourcedEventArgs> ItemChecked;
		// Event ItemUnchecked
		public event EventHandler<SourcedEventArgs> ItemUnchecked;
		// Event AutoClosing
		public event EventHandler<CancelEventArgs> AutoClosing;
		// Event AutoClosed
		public event EventHandler<EventArgs> AutoClosed;

		/// <summary>
		/// Raises the ItemClick event.
		/// 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemClick(SourcedEventArgs e)
		{
			// These protected internal virtual raisers let menu items and subclasses raise the
			// events. The sender is always the menu, and the affected item travels in the Source
			// of e.
			if (ItemClick != null)
				ItemClick(this, e);
		}

		/// <summary>
		/// Raises the ItemOpening event.
		/// 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemOpening(CancelSourceEventArgs e)
		{
			if (ItemOpening != null)
				ItemOpening(this, e);
		}

		/// <summary>
		/// Raises the ItemOpened event.
		/// 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemOpened(SourcedEventArgs e)
		{
			if (ItemOpened != null)
				ItemOpened(this, e);
		}

		/// <summary>
		/// Raises the ItemClosing event.
		/// 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemClosing(CancelSourceEventArgs e)
		{
			if (ItemClosing != null)
				ItemClosing(this, e);
		}

		/// <summary>
		/// Raises the ItemClosed event.
		/// 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemClosed(SourcedEventArgs e)
		{
			if (ItemClosed != null)
				ItemClosed(this, e);
		}

		/// <summary>
		/// Raises the ItemChecked event.
		/// 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemChecked(SourcedEventArgs e)
		{
			if (ItemChecked != null)
				ItemChecked(this, e);
		}

		/// <summary>
		/// Raises the ItemUnchecked event.
		/// 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected internal virtual void OnItemUnchecked(SourcedEventArgs e)
		{
			if (ItemUnchecked != null)
				ItemUnchecked(this, e);
		}

		/// <summary>
		/// Enter acts on key release: the highlighted item is clicked as if with the mouse, with
		/// null sender and arguments. OnKeyDown skips Return, so one press activates the item only
		/// once.
		/// </summary>
		internal virtual void OnKeyUp(C1KeyEventArgs e)
		{
			if (HighlightedItem != null)
			{
				if (e.Key == Key.Return)
				{
					HighlightedItem.OnMouseClick(null, null);
				}
			}
		}

		/// <summary>
		/// Escape closes everything whether or not an item is highlighted. For any other key except
		/// Return, HandleKey returns the item to highlight next. If that item is the current item's
		/// parent, as when moving back out of a submenu, the parent's submenu is closed first. Its
		/// ancestors are then opened and it is highlighted. Only navigation keys are marked
		/// handled, so other keys, such as letters, keep routing.
		/// </summary>
		internal virtual void OnKeyDown(C1KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				this.CloseMenu();
			}
			else if (HighlightedItem != null)
			{
				if (e.Key != Key.Return)
				{
					C1MenuItem newMI = HighlightedItem.HandleKey(e.Key);
					if (HighlightedItem.ParentItem == newMI)
						newMI.OnSubmenuClosing(new CancelSourceEventArgs() { Source = newMI, Cancel = false });
					EnsureVisible(newMI);
					newMI.IsHighlighted = true;
					if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Home ||
						e.Key == Key.End)
					{
						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// Makes sure every ancestor submenu of the item is open before the item is highlighted.
		/// </summary>
		private void EnsureVisible(C1MenuItem menuItem)
		{
			// can happen in wpf
			OpenHierarchy(menuItem);
		}

		/// <summary>
		/// Recurses before opening, so ancestors open top-down. For a third-level item whose parent
		/// and grandparent are both closed, the grandparent's submenu opens first and then the
		/// parent's. The walk stops at a first-level item, at an item with no ParentItem, or at the
		/// first ancestor that is already open.
		/// </summary>
		private void OpenHierarchy(C1MenuItem menuItem)
		{
			if (!menuItem.IsFirstLevel && menuItem.ParentItem != null)
			{
				if (!menuItem.ParentItem.IsSubmenuOpen)
				{
					OpenHierarchy(menuItem.ParentItem);
					menuItem.ParentItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = menuItem.ParentItem, Cancel = false });
				}
			}
		}

		/// <summary>
		/// Runs once after focus has left the menu. It closes every submenu and forgets _lastFocus
		/// so that the next focus starts at the first item. It sets the flag and stops the timer so
		/// the tick does not repeat.
		/// </summary>
		void timer_Tick(object sender, EventArgs e)
		{
			CloseMenu();
			_lastFocus = null;

			_isLostFocusTimerTriggerred = true;
			_lostFocusTimer.Stop();
		}

		/// <summary>
		/// Reacts only when the menu itself receives focus, not when the event bubbles up from a
		/// child. A close still pending from a recent focus loss is cancelled here.
		/// </summary>
		internal virtual void OnGotFocus(object sender, RoutedEventArgs e)
		{
			if (e != null && e.OriginalSource != this)
			{
				return;
			}

			if (!_isLostFocusTimerTriggerred)
			{
				_lostFocusTimer.Stop();
			}

			// With nothing highlighted, the item saved by OnLostFocus is restored, or else the
			// first C1MenuItem container is used. Separators are never in MenuItems, so index 0 is
			// always a menu item.
			if (MenuItems.Count > 0 && HighlightedItem == null)
			{
				if (_lastFocus == null)
				{
					((C1MenuItem)MenuItems[0]).IsHighlighted = true;
				}
				else
				{
					_lastFocus.IsHighlighted = true;
				}
			}
		}

		/// <summary>
		/// Like OnGotFocus, this ignores focus events bubbling from children. If AutoClose is on
		/// and the newly focused element is null or lies outside the menu, the close timer starts.
		/// Otherwise the current highlight is saved and the menu stays open, which is always the
		/// case when AutoClose is off.
		/// </summary>
		internal virtual void OnLostFocus(object sender, RoutedEventArgs e)
		{
			if (e != null && e.OriginalSource != this)
			{
				return;
			}

			FrameworkElement focusedElement = Keyboard.FocusedElement as FrameworkElement;

			if (AutoClose && (focusedElement == null || !BelongsToMenu(focusedElement)))
			{
				_lostFocusTimer.Start();
				_isLostFocusTimerTriggerred = false;
			}
			else
			{
				_lastFocus = HighlightedItem;
			}
		}

		/// <summary>
		/// Returns true for the menu itself, for any element with the menu among its visual
		/// ancestors, and for an element inside a C1MenuItem whose Menu is this menu. A null target
		/// returns false.
		/// </summary>
		internal bool BelongsToMenu(FrameworkElement target)
		{
			bool isFocusedChildElement = false;
			if (target != null)
			{
				if (target == this)
				{
					isFocusedChildElement = true;
				}
				else
				{
					var allParents = GetAllParents(target);
					if (allParents.Contains(this))
						isFocusedChildElement = true;
					else
					{
						// del is possible in case submenu is shown but popup not in visual tree
						var menuItemContainer = allParents.FirstOrDefault(fe => typeof(C1MenuItem).IsAssignableFrom(fe.GetType()))
							as C1MenuItem;
						if (menuItemContainer != null && menuItemContainer.Menu == this)
						{
							isFocusedChildElement = true;
						}
					}
				}
			}

			return isFocusedChildElement;
		}

		/// <summary>
		/// Walks up through visual parents. When there is none, it falls back to a logical parent
		/// of type Popup so the walk continues from popup content into the popup's owner. The
		/// result runs nearest parent first and excludes elem. A visual parent that is not a
		/// FrameworkElement ends the walk.
		/// </summary>
		IList<FrameworkElement> GetAllParents(FrameworkElement elem)
		{
			var parents = new List<FrameworkElement>();
			if (elem == null)
				return parents;

			FrameworkElement tempElement = elem;
			bool tempElementIsNull = false;
			while (!tempElementIsNull)
			{
				FrameworkElement parent = VisualTreeHelper.GetParent(tempElement) as FrameworkElement;
				parent = parent ?? tempElement.Parent as Popup;  // may be returned by t.InputHitTest(mousePosition) for submenu items
				if (parent != null)
				{
					tempElement = parent;
					parents.Add(tempElement);
				}
				tempElementIsNull = parent == null;
			}

			return parents;
		}
 
		/// <summary>
		/// Public entry point that closes the menu the same way CloseMenu does, without raising
		/// AutoClosing or AutoClosed.
		/// </summary>
		public void Close()
		{
			CloseMenu();
		}

		/// <summary>
		/// Sends a non-cancelled closing request to every first-level C1MenuItem, then clears the
		/// highlight so the next focus or key press starts fresh.
		/// </summary>
		internal virtual void CloseMenu()
		{
			foreach (C1MenuItem item in MenuItems)
			{
				item.OnSubmenuClosing(new CancelSourceEventArgs() { Source = item, Cancel = false });
			}
			if (HighlightedItem != null)
			{
				HighlightedItem.IsHighlighted = false;
				HighlightedItem = null;
			}
		}

		/// <summary>
		/// A change of Orientation is pushed to the cached StackPanel, while separators follow it
		/// through their bindings.
		/// </summary>
		private void OnOrientationChanged(Orientation oldValue)
		{
			SetPanel();
		}

		/// <summary>
		/// Hook for subclasses, called with the previous value whenever AutoClose changes.
		/// </summary>
		protected virtual void OnAutoCloseChanged(Boolean oldValue)
		{ }

		/// <summary>
		/// A C1MenuItem or C1Separator placed directly in Items serves as its own container. Any
		/// other item gets a new C1MenuItem from GetContainerForItemOverride.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is C1MenuItem || item is C1Separator;
		}

		/// <summary>
		/// Each preparation also refreshes the panel orientation. For a separator, item and element
		/// are the same object, because separators are their own containers.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			SetPanel();

			//First Level MenuItems
			C1MenuItem menuItem = element as C1MenuItem;
			if (menuItem != null)
			{
				base.PrepareContainerForItemOverride(element, item);

				// DevDiv 190712: let C1MenuItem know it is a first level item
				// behavior will be set only after the style has been defined
				// (otherwise behavior treats it as a non-first level item)
				menuItem.IsFirstLevel = true;

				// DevDiv 287336: set default style first if no style is defined
				if (menuItem.Style == null && this.FirstLevelStyle != null)
				{
					menuItem.Style = this.FirstLevelStyle;
				}
            	else if (menuItem.ReadLocalValue(C1MenuItem.StyleProperty) == DependencyProperty.UnsetValue &&
            	    this.ReadLocalValue(C1Menu.FirstLevelStyleProperty) != DependencyProperty.UnsetValue)
            	{
					// FirstLevelStyle is applied when the item has no style at all, or when the
					// item has no local style and FirstLevelStyle is set locally on the menu. A
					// style set locally on the item is never overwritten.
					menuItem.Style = this.FirstLevelStyle;
            	}
 
				menuItem.MenuBehavior = new C1MenuItemFirstLevel(menuItem);
				
				// Binds the menu's appearance properties one way onto each first-level item. A
				// binding replaces a value set locally on the item, so these menu-level values win
				// over the item's own settings for these properties.
				menuItem.SetBinding(C1MenuItem.FontFamilyProperty,this, m => m.FontFamily);
				menuItem.SetBinding(C1MenuItem.FontSizeProperty, this, m => m.FontSize);
				menuItem.SetBinding(C1MenuItem.FontStretchProperty,this, m=>m.FontStretch);
				menuItem.SetBinding(C1MenuItem.FontStyleProperty, this, m => m.FontStyle);
				menuItem.SetBinding(C1MenuItem.FontWeightProperty, this, m => m.FontWeight);
	
                menuItem.SetBinding(C1MenuItem.BackgroundProperty, this, m => m.Background);

                menuItem.SetBinding(C1MenuItem.ForegroundProperty, this, m => m.Foreground);

				// Header brushes reuse the menu's plain Background and Foreground, not separate
				// header properties.
				menuItem.SetBinding(C1MenuItem.HeaderBackgroundProperty, this, m => m.Background);
				menuItem.SetBinding(C1MenuItem.HeaderForegroundProperty, this, m => m.Foreground);
 
				menuItem.SetBinding(C1MenuItem.BorderBrushProperty, this, m => m.BorderBrush);

				menuItem.SetBinding(C1MenuItem.OpacityProperty, this, m => m.Opacity);

				menuItem.SetBinding(C1MenuItem.HighlightedBackgroundProperty, this, m=>m.HighlightedBackground);
				menuItem.SetBinding(C1MenuItem.OpenedBackgroundProperty, this, m=>m.OpenedBackground);
				menuItem.SetBinding(C1MenuItem.SubMenuMaxHeightProperty, this, m=> m.SubMenuMaxHeight);

				// Registers the item under its GroupName, treating it as moving from the empty
				// group.
				menuItem.UpdateGroupChecks(string.Empty, menuItem.GroupName);
			}

			//Separator
			C1Separator separator = item as C1Separator;
			if (separator != null)
			{
				// The separator runs perpendicular to the menu: in a horizontal menu the converter
				// yields Vertical, which gives upright lines between items.
				separator.SetBinding(C1Separator.OrientationProperty,
					new Binding()
					{
						Converter = CustomConverter.Create((object value, Type type, object parameter, CultureInfo culture) =>
							{
								return ((Orientation)value) == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
							}
						)
					}.From(
						//Source object
						this,
						//Source property value
						x => x.Orientation
					)
				);

				// Assigned unconditionally, so a style set on the separator itself is replaced by
				// SeparatorStyle.
				separator.Style = SeparatorStyle;
				separator.SetBinding(C1Separator.BackgroundProperty, this, m=>m.Background);
			}
		}
 
		/// <summary>
		/// The panel is found from the visual parent of container 0, which works only after that
		/// container is in the visual tree. Orientation is applied only when the panel is a
		/// StackPanel. For example, Vertical on the default stack lays the items top to bottom,
		/// while other panel types are left unchanged.
		/// </summary>
		private void SetPanel()
		{
			if (_itemsPanel == null && ItemContainerGenerator.ContainerFromIndex(0) != null)
			{
				_itemsPanel = VisualTreeHelper.GetParent(ItemContainerGenerator.ContainerFromIndex(0)) as Panel;
			}

			if (_itemsPanel != null && _itemsPanel is StackPanel)
			{
				_itemsPanel.SetValue(StackPanel.OrientationProperty, Orientation);
			}
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new C1MenuItem();
		}

		/// <summary>
		/// Takes the container out of its check group by moving it to the empty group name, except
		/// in design mode.
		/// </summary>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);

			// remove item from the group
			C1MenuItem menuItem = element as C1MenuItem;
			if (menuItem != null && !PlatformIndependent.IsInDesignMode(this))
			{
				menuItem.UpdateGroupChecks(menuItem.GroupName, string.Empty);
			}
		}

		/// <summary>
		/// A Reset carries no NewItems, so the whole Items list is scanned again. Only entries that
		/// are themselves presenters or menu items are handled here.
		/// </summary>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);

			IList newItems = e.Action != NotifyCollectionChangedAction.Reset ? e.NewItems : this.Items;
			if (newItems != null && !PlatformIndependent.IsInDesignMode(this))
			{
				foreach (object item in newItems)
				{
					C1HierarchicalPresenter child = item as C1HierarchicalPresenter;
					if (child != null)
					{
						child.InitializePresenter(this, this);
					}

					C1MenuItem checkGroupMenuItem = item as C1MenuItem;
					if (checkGroupMenuItem != null)
					{
						// Passing the same name as old and new removes the item and then re-adds
						// it. An item already registered under "A" therefore ends with exactly one
						// entry in "A".
						MoveToGroupName(checkGroupMenuItem.GroupName, checkGroupMenuItem.GroupName, checkGroupMenuItem);
						// If the added item is checked, any other checked member of its group is
						// unchecked. The C1MenuItem children that ToList returns are registered
						// the same way.
						UpdateGroupChecks(checkGroupMenuItem);

						foreach (C1MenuItem childItem in checkGroupMenuItem.ToList<C1MenuItem>())
						{
							MoveToGroupName(childItem.GroupName, childItem.GroupName, childItem);
							UpdateGroupChecks(childItem);
						}
					}
				}
			}
		}
 
		/// <summary>
		/// Does nothing unless AutoClose is set, and a non-null _root means the handler is already
		/// attached. The preview event tunnels, so HandleAutoClose sees each left click before the
		/// clicked element handles it.
		/// </summary>
		internal virtual void ShowAutoCloseAreas()
		{
			if (this.AutoClose)
			{
				if (_root != null)
					return;

				_root = this.C1GetRootVisual() as FrameworkElement;
				if (_root == null)
					return;

				_root.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(HandleAutoClose);
			}
		}

		internal void HideAutoCloseAreas()
		{
			if (_root == null)
				return;

			// A new delegate for the same method on the same instance compares equal, so this
			// removes the handler that ShowAutoCloseAreas added.
			_root.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(HandleAutoClose);
			_root = null;
		}

		/// <summary>
		/// A click inside any C1MenuItem of this menu, including items inside popups, is ignored.
		/// Any other click raises AutoClosing with Cancel false. A handler can set Cancel to keep
		/// the menu open; otherwise the menu closes and AutoClosed follows.
		/// </summary>
		private void HandleAutoClose(object sender, MouseEventArgs e)
		{
			// DevDiv2 #19718 - <dut-64_1-3> - C1M034: Menu does not auto open a submenu in a specific scenario
			// No AutoClosing needed when clicking on a menu item of a submenu. This is reasonable
			// AutoClosing, on the other hand, is needed when clicking on template controls (Rectangle in the example project)
			FrameworkElement clickedElement = e.OriginalSource as FrameworkElement;
			if (clickedElement != null)
			{
				// find parent menu item
				var menuItemContainer = clickedElement.GetAllParents().FirstOrDefault(p => p is C1MenuItem)
					as C1MenuItem;
				// if in fact it is from 'this' menu, do nothing - part of the menu
				if (menuItemContainer != null && menuItemContainer.Menu == this)
				{
					return;
				}
			}

			CancelEventArgs cea = new CancelEventArgs() { Cancel = false };
			OnAutoClosing(cea);
			if (!cea.Cancel)
			{
				CloseMenu();
				OnAutoClosed(new EventArgs());
			}
		}

		/// <summary>
		/// Raises the AutoClosing event.
		/// 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnAutoClosing(CancelEventArgs e)
		{
			if (AutoClosing != null)
				AutoClosing(this, e);
		}

		/// <summary>
		/// Raises the AutoClosed event.
		/// 
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnAutoClosed(EventArgs e)
		{
			if (AutoClosed != null)
				AutoClosed(this, e);
		}

		#endregion

		#region Check groups
		/// <summary>
		/// Maps each group name to its member items across all levels. Empty lists are removed, so
		/// every key has at least one member, and null or empty names are never stored.
		/// </summary>
		Dictionary<string, List<C1MenuItem>> _checkGRoups = new Dictionary<string, List<C1MenuItem>>();

		/// <summary>
		/// An unchecked item changes nothing. For example, if group "Size" holds Small, Medium
		/// (checked) and Large, checking Large and calling this unchecks Medium. The item itself
		/// need not be in the list.
		/// </summary>
		internal void UpdateGroupChecks(C1MenuItem checkedItem)
		{
			//empty group - no checks in group so nothing to update
			if (!string.IsNullOrEmpty(checkedItem.GroupName) && checkedItem.IsChecked)
			{
				List<C1MenuItem> childrenInGroup = null;
				if (_checkGRoups.TryGetValue(checkedItem.GroupName, out childrenInGroup))
				{
					foreach (C1MenuItem child in childrenInGroup)
					{
						if (child.IsChecked && child != checkedItem)
						{
							child.IsChecked = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Moving from "A" to "B" removes the item from "A", dropping that key if the list empties,
		/// and then appends it to "B". Removing an item the group does not contain is harmless,
		/// because List.Remove returns false.
		/// </summary>
		internal void MoveToGroupName(string oldGroup, string newGroup, C1MenuItem item)
		{
			//remove from node group
			if (!string.IsNullOrEmpty(oldGroup))
			{
				List<C1MenuItem> groupMenuItems;
				if (_checkGRoups.TryGetValue(oldGroup, out groupMenuItems))
				{
					groupMenuItems.Remove(item);
					if (groupMenuItems.Count == 0)
					{
						_checkGRoups.Remove(oldGroup);
					}
				}
			}

			//add to node group
			if (!string.IsNullOrEmpty(newGroup))
			{
				if (!_checkGRoups.ContainsKey(newGroup))
				{
					_checkGRoups.Add(newGroup, new List<C1MenuItem>());
				}
				_checkGRoups[newGroup].Add(item);
			}
		}
		#endregion

		#region Dependency properties

		#region FirstLevelTemplate

		/// <summary>
		/// With the error flag set on Obsolete, any code that references this member fails to
		/// compile.
		/// </summary>
		[Obsolete("Use C1Menu.FirstLevelStyle instead.", true)]
		public static readonly DependencyProperty FirstLevelTemplateProperty = DependencyProperty.Register(
			"FirstLevelTemplate", typeof(ControlTemplate), typeof(C1Menu), null);
		[Obsolete("Use C1Menu.FirstLevelStyle instead.", true)]
		public ControlTemplate FirstLevelTemplate
		{
			get
			{
				return (ControlTemplate)GetValue(FirstLevelTemplateProperty);
			}
			set
			{
				SetValue(FirstLevelTemplateProperty, value);
			}
		}
		#endregion

		#region NonFirstLevelTemplate

		[Obsolete("Use C1Menu.NonFirstLevelStyle instead.", true)]
		public static readonly DependencyProperty NonFirstLevelTemplateProperty = DependencyProperty.Register(
			"NonFirstLevelTemplate", typeof(ControlTemplate), typeof(C1Menu), null);
		[Obsolete("Use C1Menu.NonFirstLevelStyle instead.", true)]
		public ControlTemplate NonFirstLevelTemplate
		{
			get
			{
				return (ControlTemplate)GetValue(NonFirstLevelTemplateProperty);
			}
			set
			{
				SetValue(NonFirstLevelTemplateProperty, value);
			}
		}
		#endregion

		#region Menu Open Delay

		/// <summary>
		/// Default value 600. The CLR setter clamps negative values through SetMenuOpenDelayValue.
		/// </summary>
		public static readonly DependencyProperty MenuOpenDelayProperty =
			DependencyProperty.Register("MenuOpenDelay", typeof(int), typeof(C1Menu)
										, new PropertyMetadata(600));

		public int MenuOpenDelay
		{
			get { return (int)GetValue(MenuOpenDelayProperty); }
			set
			{
				SetMenuOpenDelayValue(value);
			}
		}

		#endregion

		#region AutoClose

		/// <summary>
		/// Defaults to false. It is read by the window handlers, OnLostFocus and
		/// ShowAutoCloseAreas, and a change calls OnAutoCloseChanged.
		/// </summary>
		public static readonly DependencyProperty AutoCloseProperty =
			DependencyProperty.Register(
				"AutoClose", typeof(Boolean), typeof(C1Menu),
				new PropertyMetadata(false, OnAutoClosePropertyChanged));

		public Boolean AutoClose
		{
			get
			{
				return (Boolean)GetValue(AutoCloseProperty);
			}
			set
			{
				SetValue(AutoCloseProperty, value);
			}
		}
		private static void OnAutoClosePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Menu ctl = d as C1Menu;
			Debug.Assert(ctl != null);
			Boolean oldValue = (Boolean)e.OldValue;
			ctl.OnAutoCloseChanged(oldValue);
		}
		#endregion

		#region DetectBoundaries

		public static readonly DependencyProperty DetectBoundariesProperty =
			DependencyProperty.Register(
				"DetectBoundaries", typeof(Boolean), typeof(C1Menu),
				new PropertyMetadata(false));

		public Boolean DetectBoundaries
		{
			get
			{
				return (Boolean)GetValue(DetectBoundariesProperty);
			}
			set
			{
				SetValue(DetectBoundariesProperty, value);
			}
		}

		#endregion

		#region Orientation

		/// <summary>
		/// Defaults to Horizontal. A change reaches the items panel through OnOrientationChanged
		/// and reaches each separator through its converter binding.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register(
				"Orientation", typeof(Orientation), typeof(C1Menu),
				new PropertyMetadata(Orientation.Horizontal, OnOrientationPropertyChanged));
		public Orientation Orientation
		{
			get
			{
				return (Orientation)GetValue(OrientationProperty);
			}
			set
			{
				SetValue(OrientationProperty, value);
			}
		}
		private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Menu ctl = d as C1Menu;
			Debug.Assert(ctl != null);
			Orientation oldValue = (Orientation)e.OldValue;
			ctl.OnOrientationChanged(oldValue);
		}

		#endregion

		#region SubMenuMaxHeight

		/// <summary>
		/// PositiveInfinity means no height limit. The value is bound into each first-level item.
		/// </summary>
		public static readonly DependencyProperty SubMenuMaxHeightProperty =
			DependencyProperty.Register(
				"SubMenuMaxHeight", typeof(Double), typeof(C1Menu),
				new PropertyMetadata(Double.PositiveInfinity));

		public Double SubMenuMaxHeight
		{
			get
			{
				return (Double)GetValue(SubMenuMaxHeightProperty);
			}
			set
			{
				SetValue(SubMenuMaxHeightProperty, value);
			}
		}
		#endregion

		#region Separator style

		public static readonly DependencyProperty SeparatorStyleProperty =
			DependencyProperty.Register("SeparatorStyle", typeof(Style), typeof(C1Menu), null);
		public Style SeparatorStyle
		{
			get
			{
				return (Style)GetValue(SeparatorStyleProperty);
			}
			set
			{
				SetValue(SeparatorStyleProperty, value);
			}
		}
		#endregion

		#region First level style

		public static readonly DependencyProperty FirstLevelStyleProperty =
			DependencyProperty.Register("FirstLevelStyle", typeof(Style), typeof(C1Menu), null);
		public Style FirstLevelStyle
		{
			get
			{
				return (Style)GetValue(FirstLevelStyleProperty);
			}
			set
			{
				SetValue(FirstLevelStyleProperty, value);
			}
		}
		#endregion

		#region Non first level style

		public static readonly DependencyProperty NonFirstLevelStyleProperty = 
			DependencyProperty.Register("NonFirstLevelStyle", typeof(Style), typeof(C1Menu), null);
		public Style NonFirstLevelStyle
		{
			get
			{
				return (Style)GetValue(NonFirstLevelStyleProperty);
			}
			set
			{
				SetValue(NonFirstLevelStyleProperty, value);
			}
		}
		#endregion
		
		/// <summary>
		/// Declared here so the template's Focused and Unfocused states follow it. With no default
		/// given, a Boolean starts false. Each change plays the new state with transitions, and
		/// only code inside the assembly can set it.
		/// </summary>
		public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.Register("IsFocused", typeof(Boolean), typeof(C1Menu),
			new PropertyMetadata(OnIsFocusedPropertyChanged));

		public Boolean IsFocused
		{
			get 
			{ 
				return (Boolean)GetValue(IsFocusedProperty); 
			}
			internal set 
			{ 
				SetValue(IsFocusedProperty, value); 
			}
		}

		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Menu ctl = d as C1Menu;
			Debug.Assert(ctl != null);
			ctl.ChangeVisualStateFocus(true);
		}
		/// <summary>
		/// Visibility of if-focused cues.
		/// </summary>
		public static readonly DependencyProperty FocusCuesVisibilityProperty = DependencyProperty.Register("FocusCuesVisibility",
			typeof(Visibility), typeof(C1Menu), new PropertyMetadata(Visibility.Visible));
		/// <summary>
		/// Gets or sets Visibility of if-focused cues.
		/// </summary>
		public Visibility FocusCuesVisibility
		{
			get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
			set { SetValue(FocusCuesVisibilityProperty, value); }
		}
		/// <summary>
		/// Identifies the DisabledCuesVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty DisabledCuesVisibilityProperty = DependencyProperty.Register("DisabledCuesVisibility",
			typeof(Visibility), typeof(C1Menu), new PropertyMetadata(Visibility.Visible));
		/// <summary>
		/// Gets or sets Visibility of disabled cues.
		/// </summary>
		public Visibility DisabledCuesVisibility
		{
			get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
			set { SetValue(DisabledCuesVisibilityProperty, value); }
		}

		#region Highlighted background

		/// <summary>
		/// Defaults to null. Like OpenedBackground, it is bound into every first-level item when
		/// the container is prepared.
		/// </summary>
		public static readonly DependencyProperty HighlightedBackgroundProperty =
			DependencyProperty.Register("HighlightedBackground", 
				typeof(Brush), 
				typeof(C1Menu), 
				null);
		
		public Brush HighlightedBackground
		{
			get { return (Brush)GetValue(HighlightedBackgroundProperty); }
			set { SetValue(HighlightedBackgroundProperty, value); }
		}
		#endregion

		#region Opened background

		public static readonly DependencyProperty OpenedBackgroundProperty =
			DependencyProperty.Register("OpenedBackground",
				typeof(Brush),
				typeof(C1Menu),
				null);

		public Brush OpenedBackground
		{
			get
			{
				return (Brush)GetValue(OpenedBackgroundProperty);
			}
			set
			{
				SetValue(OpenedBackgroundProperty, value);
			}
		}
		#endregion

		#endregion

        #region ** event handlers

        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            // DvDiv 374174: set this property first in order not to
            // redraw visual state twice
            IsFocused = false;
        }

        /// <summary>
        /// Setting IsFocused triggers OnIsFocusedPropertyChanged, which switches the template to
        /// the Focused state.
        /// </summary>
        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }
        #endregion		
	}
}
