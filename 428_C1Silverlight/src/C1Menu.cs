using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Media;
using C1.Silverlight;
using System.Globalization;

#if NETFX_CORE
using CoreCommands = VelteNor.Core.Commands;
using System.Collections;
using C1.Silverlight.TreeView;
using System.Windows.ApplicationModel;
#else
using System.Windows.Threading;
using System.Collections;
using C1.Silverlight.Data;
#endif

#if WINDOWS_PHONE
using C1.Silverlight.Data;
using C1.Phone.Menu;
#endif

namespace C1.Silverlight
{
	[StyleTypedProperty(Property = "SeparatorStyle", StyleTargetType = typeof(C1Separator))]
	[StyleTypedProperty(Property = "FirstLevelStyle", StyleTargetType = typeof(C1MenuItem))]
	[StyleTypedProperty(Property = "NonFirstLevelStyle", StyleTargetType = typeof(C1MenuItem))]
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	public partial class C1Menu : C1HierarchicalPresenter
	{
		#region Fields

		private C1MenuItem _highlightedItem = null;
		private C1MenuItem _lastFocus = null;
		private Panel _itemsPanel;
		private DispatcherTimer _lostFocusTimer;
		private bool _isLostFocusTimerTriggerred = false;
		#endregion

		#region Internal Properties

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

		internal bool IsSubmenuOpen
		{
			get
			{
				foreach (C1MenuItem menuItem in MenuItems)
				{
					if (menuItem.IsSubmenuOpen)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Returns only the containers (generated for the items of the C1Menu).
		/// </summary>
		internal IList MenuItems
		{
			get
			{
				IList list = new List<object>();

				foreach (object item in this.Items)
				{
					C1MenuItem container = this.GetContainer(item) as C1MenuItem;

					if (container != null)
					{
						list.Add(container);
					}
				}

				return list;
			}
		}

		#endregion

		#region Constructor

		private void SetCustomDefaultValues()
		{
			this.IsTabStop = true;
			this.TabNavigation = KeyboardNavigationMode.Once;

			this.MouseEnter += (s, e) => { this.IsMouseOver = true; };
			this.MouseLeave += (s, e) => { this.IsMouseOver = false; };

			this.KeyDown += (s, e) => { this.OnKeyDown(new C1KeyEventArgs(e)); };
			this.KeyUp += (s, e) => { this.OnKeyUp(new C1KeyEventArgs(e)); };

			this.LostFocus += this.OnLostFocus;
			this.GotFocus += this.OnGotFocus;

			this.InitializePresenter(this, null);

#if !WINDOWS_PHONE
			if (!PlatformIndependent.IsInDesignMode(this))
			{
				_lostFocusTimer = new DispatcherTimer();
				_lostFocusTimer.Interval = TimeSpan.FromMilliseconds(150);
				_lostFocusTimer.Tick += this.OnLostFocusTimerTick;
			}
#endif
		}

		private void SetMenuOpenDelayValue(int value)
		{
			this.SetValue(C1Menu.MenuOpenDelayProperty, Math.Max(0, value));
		}

		private void OnBeforeApplyTemplate()
		{
			_itemsPanel = null;
		}

		#endregion

		#region Events

		public event EventHandler<SourcedEventArgs> ItemClick;
		public event EventHandler<CancelSourceEventArgs> ItemOpening;
		public event EventHandler<SourcedEventArgs> ItemOpened;
		public event EventHandler<CancelSourceEventArgs> ItemClosing;
		public event EventHandler<SourcedEventArgs> ItemClosed;
		public event EventHandler<SourcedEventArgs> ItemChecked;
		public event EventHandler<SourcedEventArgs> ItemUnchecked;

		protected internal virtual void OnItemClick(SourcedEventArgs e)
		{
			if (this.ItemClick != null)
			{
				this.ItemClick(this, e);
			}
		}

		protected internal virtual void OnItemOpening(CancelSourceEventArgs e)
		{
			if (this.ItemOpening != null)
			{
				this.ItemOpening(this, e);
			}
		}

		protected internal virtual void OnItemOpened(SourcedEventArgs e)
		{
			if (this.ItemOpened != null)
			{
				this.ItemOpened(this, e);
			}
		}

		protected internal virtual void OnItemClosing(CancelSourceEventArgs e)
		{
			if (this.ItemClosing != null)
			{
				this.ItemClosing(this, e);
			}
		}

		protected internal virtual void OnItemClosed(SourcedEventArgs e)
		{
			if (this.ItemClosed != null)
			{
				this.ItemClosed(this, e);
			}
		}

		protected internal virtual void OnItemChecked(SourcedEventArgs e)
		{
			if (this.ItemChecked != null)
			{
				this.ItemChecked(this, e);
			}
		}

		protected internal virtual void OnItemUnchecked(SourcedEventArgs e)
		{
			if (this.ItemUnchecked != null)
			{
				this.ItemUnchecked(this, e);
			}
		}
		#endregion

		#region Dependency Properties

		#region Template

#if !WINDOWS_PHONE
		[Obsolete("Use C1Menu.FirstLevelStyle instead.", true)]
		public static readonly DependencyProperty FirstLevelTemplateProperty =
			DependencyProperty.Register(
			"FirstLevelTemplate",
			typeof(ControlTemplate),
			typeof(C1Menu),
			null
		);

		[Obsolete("Use C1Menu.FirstLevelStyle instead.", true)]
		public ControlTemplate FirstLevelTemplate
		{
			get
			{
				return (ControlTemplate)this.GetValue(C1Menu.FirstLevelTemplateProperty);
			}
			set
			{
				this.SetValue(C1Menu.FirstLevelTemplateProperty, value);
			}
		}

		[Obsolete("Use C1Menu.NonFirstLevelStyle instead.", true)]
		public static readonly DependencyProperty NonFirstLevelTemplateProperty =
			DependencyProperty.Register(
				 "NonFirstLevelTemplate",
				 typeof(ControlTemplate),
				 typeof(C1Menu),
				 null);

		[Obsolete("Use C1Menu.NonFirstLevelStyle instead.", true)]
		public ControlTemplate NonFirstLevelTemplate
		{
			get
			{
				return (ControlTemplate)this.GetValue(NonFirstLevelTemplateProperty);
			}
			set
			{
				this.SetValue(NonFirstLevelTemplateProperty, value);
			}
		}
#endif

		#endregion

		#region MenuOpenTimer

		public static readonly DependencyProperty MenuOpenDelayProperty =
		  DependencyProperty.Register(
			"MenuOpenDelay",
			typeof(int),
			typeof(C1Menu),
		new PropertyMetadata(600));

		public int MenuOpenDelay
		{
			get
			{
				return (int)this.GetValue(MenuOpenDelayProperty);
			}
			set
			{
				this.SetMenuOpenDelayValue(value);
			}
		}

		#endregion

		#region AutoClose

		public static readonly DependencyProperty AutoCloseProperty =
			DependencyProperty.Register(
				"AutoClose",
				typeof(bool),
				typeof(C1Menu),
			new PropertyMetadata(
				default(bool) /*false*/,
				new PropertyChangedCallback(OnAutoClosePropertyChanged)));

		public bool AutoClose
		{
			get
			{
				return (bool)this.GetValue(AutoCloseProperty);
			}
			set
			{
				this.SetValue(AutoCloseProperty, value);
			}
		}

		private static void OnAutoClosePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Menu c1Menu = d as C1Menu;
			bool oldValue = (bool)e.OldValue;
			c1Menu.OnAutoCloseChanged(oldValue);
		}

		protected virtual void OnAutoCloseChanged(bool oldValue)
		{
		}

		#endregion

		#region DetectBoundaries

		public static readonly DependencyProperty DetectBoundariesProperty =
			DependencyProperty.Register(
				"DetectBoundaries",
				typeof(bool),
				typeof(C1Menu),
			new PropertyMetadata(
				default(bool) /*false*/));

		public bool DetectBoundaries
		{
			get
			{
				return (bool)this.GetValue(C1Menu.DetectBoundariesProperty);
			}
			set
			{
				this.SetValue(C1Menu.DetectBoundariesProperty, value);
			}
		}

		#endregion

		#region Orientation

		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register(
				"Orientation",
				typeof(Orientation),
				typeof(C1Menu),
			new PropertyMetadata(
				Orientation.Horizontal,
				new PropertyChangedCallback(OnOrientationPropertyChanged)));

		public Orientation Orientation
		{
			get
			{
				return (Orientation)this.GetValue(C1Menu.OrientationProperty);
			}
			set
			{
				this.SetValue(C1Menu.OrientationProperty, value);
			}
		}

		private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Menu c1Menu = d as C1Menu;
			Orientation oldValue = (Orientation)e.OldValue;
			c1Menu.OnOrientationChanged(oldValue);
		}

		private void OnOrientationChanged(Orientation oldValue)
		{
			this.SetPanel();
		}

		#endregion

		#region SubMenuMaxHeight

		public static readonly DependencyProperty SubMenuMaxHeightProperty =
			DependencyProperty.Register(
				"SubMenuMaxHeight",
				typeof(double),
				typeof(C1Menu),
				new PropertyMetadata(double.PositiveInfinity));

		public double SubMenuMaxHeight
		{
			get
			{
				return (double)this.GetValue(SubMenuMaxHeightProperty);
			}
			set
			{
				this.SetValue(SubMenuMaxHeightProperty, value);
			}
		}

		#endregion

		#region SeparatorStyle

		/// <summary>
		/// Identifies the <see cref="SeparatorStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SeparatorStyleProperty =
			DependencyProperty.Register(
				"SeparatorStyle",
				typeof(Style),
				typeof(C1Menu),
				null);

		/// <summary>
		/// Gets or sets the Style designed to change the presentation of all the second-level and
		/// third-level separators.
		/// </summary>
		public Style SeparatorStyle
		{
			get
			{
				return (Style)this.GetValue(C1Menu.SeparatorStyleProperty);
			}
			set
			{
				this.SetValue(C1Menu.SeparatorStyleProperty, value);
			}
		}

		#endregion

		#region FirstLevelStyle

		/// <summary>
		/// Identifies the <see cref="FirstLevelStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FirstLevelStyleProperty =
			DependencyProperty.Register(
				"FirstLevelStyle",
				typeof(Style),
				typeof(C1Menu),
				null);

		/// <summary>
		/// Gets or sets the Style designed to change the presentation of all the first-level items.
		/// </summary>
		public Style FirstLevelStyle
		{
			get
			{
				return (Style)this.GetValue(C1Menu.FirstLevelStyleProperty);
			}
			set
			{
				this.SetValue(C1Menu.FirstLevelStyleProperty, value);
			}
		}

		#endregion

		#region NonFirstLevelStyle

		/// <summary>
		/// Identifies the <see cref="NonFirstLevelStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty NonFirstLevelStyleProperty =
			DependencyProperty.Register(
				"NonFirstLevelStyle",
				typeof(Style),
				typeof(C1Menu),
				null);

		/// <summary>
		/// Gets or sets the Style designed to change the presentation of all the second-level
		/// and third-level items.
		/// </summary>
		public Style NonFirstLevelStyle
		{
			get
			{
				return (Style)this.GetValue(C1Menu.NonFirstLevelStyleProperty);
			}
			set
			{
				this.SetValue(C1Menu.NonFirstLevelStyleProperty, value);
			}
		}

		#endregion

		#region IsFocused

		public static readonly DependencyProperty IsFocusedProperty =
			DependencyProperty.Register(
				 "IsFocused",
				 typeof(bool),
				 typeof(C1Menu),
				 new PropertyMetadata(new PropertyChangedCallback(OnIsFocusedPropertyChanged)));

		public bool IsFocused
		{
			get
			{
				return (bool)this.GetValue(C1Menu.IsFocusedProperty);
			}

			internal set
			{
				this.SetValue(C1Menu.IsFocusedProperty, value);
			}
		}

		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Menu c1Menu = d as C1Menu;
			c1Menu.ChangeVisualStateFocus(true);
		}

		#endregion

		#region FocusCuesVisibility

		public static readonly DependencyProperty FocusCuesVisibilityProperty =
			DependencyProperty.Register(
				 "FocusCuesVisibility",
				 typeof(Visibility),
				 typeof(C1Menu),
				 new PropertyMetadata(Visibility.Visible));

		public Visibility FocusCuesVisibility
		{
			get
			{
				return (Visibility)this.GetValue(C1Menu.FocusCuesVisibilityProperty);
			}
			set
			{
				this.SetValue(C1Menu.FocusCuesVisibilityProperty, value);
			}
		}

		#endregion

		#region DisabledCuesVisibility

		public static readonly DependencyProperty DisabledCuesVisibilityProperty =
			DependencyProperty.Register(
				 "DisabledCuesVisibility",
				 typeof(Visibility),
				 typeof(C1Menu),
				 new PropertyMetadata(Visibility.Visible));

		public Visibility DisabledCuesVisibility
		{
			get
			{
				return (Visibility)this.GetValue(C1Menu.DisabledCuesVisibilityProperty);
			}
			set
			{
				this.SetValue(C1Menu.DisabledCuesVisibilityProperty, value);
			}
		}

		#endregion

		#region HighlightedBackground

		/// <summary>
		/// Identifies the <see cref="HighlightedBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HighlightedBackgroundProperty =
			DependencyProperty.Register(
				"HighlightedBackground",
				typeof(Brush),
				typeof(C1Menu),
				null);

		/// <summary>
		/// Gets or sets the Brush designed to change the background of all the C1MenuItem instances highlighted.
		/// </summary>
		public Brush HighlightedBackground
		{
			get
			{
				return (Brush)this.GetValue(C1Menu.HighlightedBackgroundProperty);
			}
			set
			{
				this.SetValue(C1Menu.HighlightedBackgroundProperty, value);
			}
		}

		#endregion

		#region OpenedBackground

		/// <summary>
		/// Identifies the <see cref="OpenedBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OpenedBackgroundProperty =
			DependencyProperty.Register(
				"OpenedBackground",
				typeof(Brush),
				typeof(C1Menu),
				null);

		/// <summary>
		/// Gets or sets the Brush designed to change the background of a C1MenuItem when its submenu is opened.
		/// </summary>
		public Brush OpenedBackground
		{
			get
			{
				return (Brush)this.GetValue(C1Menu.OpenedBackgroundProperty);
			}
			set
			{
				this.SetValue(C1Menu.OpenedBackgroundProperty, value);
			}
		}
		#endregion
		#endregion

		#region Focus

		private void C1Control_LostFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = false;
		}

		private void C1Control_GotFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = true;
		}

		#endregion

		public C1Menu()
		{
			_checkGRoups = new Dictionary<string, List<C1MenuItem>>();

#if NETFX_CORE
			if (Windows.ApplicationModel.DesignMode.DesignModeEnabled)
			{
				DefaultStyleKey = typeof(C1Menu);
			}
#else
			DefaultStyleKey = typeof(C1Menu);
#endif
			this.Loaded += (s, e) =>
			{
				this.ChangeVisualStateFocus(false);
			};

			GotFocus += new RoutedEventHandler(C1Control_GotFocus);
			LostFocus += new RoutedEventHandler(C1Control_LostFocus);

			SetCustomDefaultValues();
		}

		public override void OnApplyTemplate()
		{
			this.OnBeforeApplyTemplate();
			var message = string.Empty;

			base.OnApplyTemplate();

			if (!string.IsNullOrEmpty(message))
			{
				if (this.Template == null)
				{
					return;
				}

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1Menu.\nDetails: {0}", message));
				}
			}
			else
			{
				this.ChangeVisualStateFocus(false);
			}
		}

		#region Methods

		#region Item handling

		public void Close()
		{
			CloseMenu();
		}

		#endregion
		#endregion

		internal virtual void CloseMenu()
		{
			foreach (C1MenuItem menuItem in MenuItems)
			{
				menuItem.OnSubmenuClosing(new CancelSourceEventArgs { Source = menuItem, Cancel = false });
			}

			if (HighlightedItem != null)
			{
				HighlightedItem.IsHighlighted = false;
				HighlightedItem = null;
			}
		}


		#region Item handling


		private DataTemplate GetItemDataTemplate(C1MenuItem menuItem, object dataItem)
		{
			DataTemplate template = null;

			if (ItemTemplateSelector != null)
			{
				template = ItemTemplateSelector.SelectTemplate(dataItem, menuItem);
			}

			if (ItemTemplate != null)
			{
				template = ItemTemplate;
			}

			return template;
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			SetPanel();

			C1MenuItem container = element as C1MenuItem;

			if (container != null)
			{
				base.PrepareContainerForItemOverride(element, item);
				container.IsFirstLevel = true;

				if (container != item)
				{
					var template = GetItemDataTemplate(container, item);

					if (template is HierarchicalDataTemplate)
					{
						var hierarchicalTemplate = template as HierarchicalDataTemplate;
						container.SetBinding(C1MenuItem.ItemsSourceProperty, hierarchicalTemplate.ItemsSource);

						if (hierarchicalTemplate.ItemTemplate == null)
						{
							container.ItemTemplate = ItemTemplate;
						}
						else
						{
							container.ItemTemplate = hierarchicalTemplate.ItemTemplate;
						}
					}
				}

				if (container.Style == null && FirstLevelStyle != null)
				{
					container.Style = FirstLevelStyle;
				}

				container.MenuBehavior = new C1MenuItemFirstLevel(container);

				container.SetBinding<C1Menu>(FontFamilyProperty, this, (m) => m.FontFamily);
				container.SetBinding<C1Menu>(FontSizeProperty, this, (m) => m.FontSize);
				container.SetBinding<C1Menu>(FontStretchProperty, this, (m) => m.FontStretch);
				container.SetBinding<C1Menu>(FontStyleProperty, this, (m) => m.FontStyle);
				container.SetBinding<C1Menu>(FontWeightProperty, this, (m) => m.FontWeight);
				container.SetBinding<C1Menu>(BackgroundProperty, this, (m) => m.Background);
				container.SetBinding<C1Menu>(ForegroundProperty, this, (m) => m.Foreground);

				container.SetBinding<C1Menu>(C1MenuItem.HeaderBackgroundProperty, this, (m) => m.Background);
				container.SetBinding<C1Menu>(C1MenuItem.HeaderForegroundProperty, this, (m) => m.Foreground);
				container.SetBinding<C1Menu>(BorderBrushProperty, this, (m) => m.BorderBrush);
				container.SetBinding<C1Menu>(OpacityProperty, this, (m) => m.Opacity);

				container.SetBinding<C1Menu>(C1MenuItem.HighlightedBackgroundProperty, this, (m) => m.HighlightedBackground);

				container.SetBinding<C1Menu>(C1MenuItem.OpenedBackgroundProperty, this, (m) => m.OpenedBackground);
				container.SetBinding<C1Menu>(C1MenuItem.SubMenuMaxHeightProperty, this, (m) => m.SubMenuMaxHeight);
				container.SetBinding<C1Menu>(IsEnabledProperty, this, x => x.IsEnabled);

				container.UpdateGroupChecks(string.Empty, container.GroupName);
			}

			C1Separator separator = item as C1Separator;

			if (separator != null)
			{
				separator.SetBinding(
					C1Separator.OrientationProperty,
					new Binding { Converter = CustomConverter.Create((value, type, parameter, culture) => (Orientation)value == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal) }
						.From<C1Menu>(this, x => x.Orientation, null));

				separator.Style = SeparatorStyle;

				separator.SetBinding<C1Menu>(BackgroundProperty, this, (m) => m.Background);
			}
		}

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

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is C1MenuItem || item is C1Separator;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new C1MenuItem();
		}

		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);

			C1MenuItem container = element as C1MenuItem;

			if (container != null && !PlatformIndependent.IsInDesignMode(this))
			{
				container.UpdateGroupChecks(container.GroupName, string.Empty);
			}
		}

		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);

			IList items = e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset ? base.Items : e.NewItems;

			if (items != null && !PlatformIndependent.IsInDesignMode(this))
			{
				foreach (object item in items)
				{
					C1HierarchicalPresenter menu = item as C1HierarchicalPresenter;

					if (menu != null)
					{
						menu.InitializePresenter(this, this);
					}

					C1MenuItem menuItem = item as C1MenuItem;

					if (menuItem != null)
					{
						this.MoveToGroupName(menuItem.GroupName, menuItem.GroupName, menuItem);
						UpdateGroupChecks(menuItem);
						foreach (C1MenuItem childRadio in menuItem.ToList<C1MenuItem>())
						{
							this.MoveToGroupName(childRadio.GroupName, childRadio.GroupName, childRadio);
							UpdateGroupChecks(childRadio);
						}
					}
				}
			}
		}

		#endregion

		#region View handling

		protected void ChangeVisualStateFocus(bool useTransitions)
		{
			if (this.IsFocused)
			{
				VisualStateHelper.GoToState(this, "Focused", useTransitions);
			}

			if (!this.IsFocused)
			{
				VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
			}
		}

		#endregion
	}
}
