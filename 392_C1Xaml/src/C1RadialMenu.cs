/*
 * Implements a radial context menu on top of ItemsControl. OnApplyTemplate resolves the named
 * template parts and storyboards and sets _isLoaded only when every required part is present. Show
 * hosts the control in a panel or a new Popup, opens the context popup and places the main panel
 * on a canvas that covers the window content. Expand shows the ring of items, and OpenSubmenu and
 * GoBack move CurrentItem between nested items, with a history stack recording the path. Color and
 * slider submenus are separate presenters, and their Opacity decides what GoBack, the navigation
 * button and the icon do. Most actions raise a cancelable "-ing" event before the matching "-ed"
 * event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml
{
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
	public partial class C1RadialMenu : ItemsControl, IC1ContextMenu
	{
		/// <summary>
		/// Wraps the positioning canvas. A tap calls _elementPositioningPanel_Tapped and a right
		/// tap calls _elementPositioningPanel_RightTapped; it is created in
		/// InitializePositioningPanelPart.
		/// </summary>
		private C1TapHelper _positioningPanelTapHelper;
		/// <summary>
		/// Wraps the current-item ring so that a tap on the ring goes back one level through
		/// GoBack.
		/// </summary>
		private C1TapHelper _currentItemRingTapHelper;

		/// <summary>
		/// Window content captured in OnAfterApplyTemplate outside design mode. It is the
		/// coordinate space for placement and the bounds that UpdateOffset clamps the menu to.
		/// </summary>
		private FrameworkElement _root;
		/// <summary>
		/// Last offset handed to UpdateMenuLocation. It is stored even while the popup is closed,
		/// so a root resize or an Offset change can reposition the menu from it.
		/// </summary>
		private Point _offset;
		bool _needsInitialization;
		/// <summary>
		/// Set by Hide and cleared by Show. While it is set, a right tap on the positioning panel
		/// does not move the menu; it only clears the flag, and only if the popup is open.
		/// </summary>
		bool _isMousePosDirty;

		/// <summary>
		/// Backing field for HighlightedItem; the setter clears IsHighlighted on the previous item.
		/// </summary>
		private C1RadialMenuItem _highlightedItem;

		/// <summary>
		/// Raised by UpdateOffset when the main panel has no measured size yet while the popup is
		/// open, which means the position could not be computed.
		/// </summary>
		private bool _needUpdatemenuLocation = true;
		/// <summary>
		/// Content for the navigation button when a submenu, color presenter or slider is showing
		/// and BackIcon is null.
		/// </summary>
		private TextBlock defaultBackIcon = new TextBlock()
		{
			Text = ((char)223).ToString(),
			FontSize = 18,
			FontFamily = new FontFamily("Wingdings"),
			Margin = new Thickness(0, 0, 0, -4),
		};
		internal bool isLeftMouseButtonDown;

		/// <summary>
		/// Delays closing the tooltip by 10 ms. A ShowTip call that arrives within that interval
		/// stops the timer, so the tip stays open with the new content instead of closing and
		/// reopening.
		/// </summary>
		private Windows.UI.Xaml.DispatcherTimer _tipCloseDelayTimer;

		/// <summary>
		/// Ancestors of the current level, with the nearest on top. OnCurrentItemChanged pushes the
		/// old level when moving into a child, GoBack pops it, and returning to the menu itself
		/// clears the stack.
		/// </summary>
		private Stack<ItemsControl> _history = new Stack<ItemsControl>();

		/// <summary>
		/// Raised by Hide while the popup is open; setting Cancel leaves the menu shown and
		/// expanded.
		/// </summary>
		public event EventHandler<CancelEventArgs> Closing;

		protected virtual void OnClosing(CancelEventArgs e)
		{
			// The tip is hidden before any handler runs, so it stays hidden even if a handler
			// cancels.
			HideTip();
			if (Closing != null)
			{
				Closing(this, e);
			}
		}

		/// <summary>
		/// Raised by Show after PlacementTarget and CurrentItem are set; Cancel skips hosting,
		/// positioning and the optional expand.
		/// </summary>
		public event EventHandler<CancelEventArgs> Opening;
		protected virtual void OnOpening(CancelEventArgs e)
		{
			if (this.Opening != null)
			{
				this.Opening(this, e);
			}
		}

		/// <summary>
		/// Raised at the end of Show, only when the template is loaded and Opening was not
		/// canceled.
		/// </summary>
		public event EventHandler Opened;
		protected virtual void OnOpened(EventArgs e)
		{
			if (this.Opened != null)
			{
				this.Opened(this, e);
			}
		}

		/// <summary>
		/// Raised by Hide after Collapse has run and the popup is closed.
		/// </summary>
		public event EventHandler Closed;
		protected virtual void OnClosed(EventArgs e)
		{
			if (this.Closed != null)
			{
				this.Closed(this, e);
			}
		}

		/// <summary>
		/// Cancelable notice before collapsing; the tooltip is hidden before the handlers run.
		/// </summary>
		public event EventHandler<CancelEventArgs> Collapsing;
		protected virtual void OnCollapsing(CancelEventArgs e)
		{
			HideTip();
			if (this.Collapsing != null)
			{
				this.Collapsing(this, e);
			}
		}

		public event EventHandler<EventArgs> Collapsed;
		protected virtual void OnCollapsed(EventArgs e)
		{
			if (this.Collapsed != null)
			{
				this.Collapsed(this, e);
			}
		}

		/// <summary>
		/// Raised by Expand only while collapsed; Cancel leaves IsCollapsed true and the items
		/// hidden.
		/// </summary>
		public event EventHandler<CancelEventArgs> Expanding;
		protected virtual void OnExpanding(CancelEventArgs e)
		{
			if (this.Expanding != null)
			{
				this.Expanding(this, e);
			}
		}

		/// <summary>
		/// Raised after the items are animated in and IsCollapsed is false, just before the ring is
		/// refreshed.
		/// </summary>
		public event EventHandler<EventArgs> Expanded;
		protected virtual void OnExpanded(EventArgs e)
		{
			if (this.Expanded != null)
			{
				this.Expanded(this, e);
			}
		}

		/// <summary>
		/// Notifies that an item was clicked; the Source is the item.
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemClick;
		protected internal virtual void OnItemClick(SourcedEventArgs e)
		{
			// A click from a C1RadialMenuItem without content is dropped. Any other source reaches
			// the handlers unchanged.
			if(e.Source is C1RadialMenuItem && !(e.Source as C1RadialMenuItem).HasContent)
				return;

			if (this.ItemClick != null)
			{
				this.ItemClick(this, e);
			}
		}

		/// <summary>
		/// Raised by OpenSubmenu with the item as Source; Cancel keeps CurrentItem where it is.
		/// </summary>
		public event EventHandler<CancelSourceEventArgs> ItemOpening;
		protected internal virtual void OnItemOpening(CancelSourceEventArgs e)
		{
			if (this.ItemOpening != null)
			{
				this.ItemOpening(this, e);
			}
		}

		/// <summary>
		/// Raised after SetCurrentItem, with the same Source as the ItemOpening arguments.
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemOpened;
		protected internal virtual void OnItemOpened(SourcedEventArgs e)
		{
			if (this.ItemOpened != null)
			{
				this.ItemOpened(this, e);
			}
		}

		/// <summary>
		/// Raised by GoBack with the open color presenter's item, the slider's numeric item, or the
		/// current submenu as Source; Cancel leaves that level open.
		/// </summary>
		public event EventHandler<CancelSourceEventArgs> ItemClosing;
		protected internal virtual void OnItemClosing(CancelSourceEventArgs e)
		{
			if (this.ItemClosing != null)
			{
				this.ItemClosing(this, e);
			}
		}

		/// <summary>
		/// Raised by GoBack after the color presenter, the slider or the previous level has been
		/// restored.
		/// </summary>
		public event EventHandler<SourcedEventArgs> ItemClosed;
		protected internal virtual void OnItemClosed(SourcedEventArgs e)
		{
			if (this.ItemClosed != null)
			{
				this.ItemClosed(this, e);
			}
		}

		public event EventHandler<SourcedEventArgs> ItemChecked;
		protected internal virtual void OnItemChecked(SourcedEventArgs e)
		{
			if (this.ItemChecked != null)
			{
				this.ItemChecked(this, e);
			}
		}

		public event EventHandler<SourcedEventArgs> ItemUnchecked;
		protected internal virtual void OnItemUnchecked(SourcedEventArgs e)
		{
			if (this.ItemUnchecked != null)
			{
				this.ItemUnchecked(this, e);
			}
		}

		/// <summary>
		/// Assigning a new item clears IsHighlighted on the previous one but does not set it on the
		/// new one; callers such as OnKeyDown do that. Assigning the same item again changes
		/// nothing.
		/// </summary>
		internal C1RadialMenuItem HighlightedItem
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
		/// Builds a new list on every read. Each entry in Items is mapped through GetContainer, and
		/// entries whose container is not a C1RadialMenuItem are left out, so the list can be
		/// shorter than Items.
		/// </summary>
		internal IList<C1RadialMenuItem> MenuItems
		{
			get
			{
				IList<C1RadialMenuItem> items = new List<C1RadialMenuItem>();

				foreach (var item in this.Items)
				{
					var cont = this.GetContainer(item) as C1RadialMenuItem;
					if (cont != null)
					{
						items.Add(cont);
					}
				}

				return items;
			}
		}

		public bool HasItems
		{
			get
			{
				// Counts raw Items, so it includes entries that MenuItems leaves out.
				return this.Items.Count > 0;
			}
		}

		/// <summary>
		/// Becomes false in Expand. Only members of this class can change it; Show, the navigation
		/// button and OnKeyDown read it to choose between expanding and collapsing.
		/// </summary>
		public bool IsCollapsed { get; private set; }

		public FrameworkElement RootElement
		{
			// Null until OnApplyTemplate finds the MainPanel part.
			get
			{
				return this._elementMainPanel;
			}
		}

		#region public static readonly DependencyProperty CurrentItemProperty
		/// <summary>
		/// The ItemsControl whose children are on display: the menu itself or a nested
		/// C1RadialMenuItem. The change callback keeps _history and the navigation icon in step.
		/// </summary>
		public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register("CurrentItem", typeof(ItemsControl), typeof(C1RadialMenu), new PropertyMetadata(null, new PropertyChangedCallback(OnCurrentItemChanged)));
		#endregion public static readonly DependencyProperty CurrentItemProperty

		#region public static readonly DependencyProperty AutoCollapseProperty
		/// <summary>
		/// When true and the menu is expanded, the positioning panel gets a transparent background,
		/// so taps anywhere over the window reach it. OnKeyDown also collapses the menu on any key
		/// it leaves unhandled.
		/// </summary>
		public static readonly DependencyProperty AutoCollapseProperty = DependencyProperty.Register("AutoCollapse", typeof(bool), typeof(C1RadialMenu), new PropertyMetadata(false, new PropertyChangedCallback(OnAutoCollapsePropertyChanged)));

		public bool AutoCollapse
		{
			get { return (bool)this.GetValue(AutoCollapseProperty); }
			set { this.SetValue(AutoCollapseProperty, value); }
		}

		private static void OnAutoCollapsePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RadialMenu source = d as C1RadialMenu;
			bool oldValue = (bool)e.OldValue;
			// Forwards to the instance handler, which repaints the positioning panel background.
			source.OnAutoCollapseChanged(oldValue);
		}
		#endregion public static readonly DependencyProperty AutoCollapseProperty

		#region public static readonly DependencyProperty ExpandAreaThicknessProperty
		public static readonly DependencyProperty ExpandAreaThicknessProperty = DependencyProperty.Register("ExpandAreaThickness", typeof(double), typeof(C1RadialMenu), new PropertyMetadata(25d));

		public double ExpandAreaThickness
		{
			get { return (double)this.GetValue(ExpandAreaThicknessProperty); }
			set { this.SetValue(ExpandAreaThicknessProperty, value); }
		}
		#endregion public static readonly DependencyProperty ExpandAreaThicknessProperty

		#region public static readonly DependencyProperty AccentBrushProperty
		public static readonly DependencyProperty AccentBrushProperty = DependencyProperty.Register("AccentBrush", typeof(Brush), typeof(C1RadialMenu), null);

		public Brush AccentBrush
		{
			get { return (Brush)this.GetValue(AccentBrushProperty); }
			set { this.SetValue(AccentBrushProperty, value); }
		}
		#endregion public static readonly DependencyProperty AccentBrushProperty

		#region public static readonly DependencyProperty IconProperty
		/// <summary>
		/// Navigation button content shown while the menu itself is current and the slider is
		/// hidden; the callback chooses between this icon and the back icon.
		/// </summary>
		public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(object), typeof(C1RadialMenu), new PropertyMetadata("A", new PropertyChangedCallback(OnIconPropertyChanged)));

		public object Icon
		{
			get { return this.GetValue(IconProperty); }
			set { this.SetValue(IconProperty, value); }
		}

		private static void OnIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RadialMenu source = d as C1RadialMenu;
			object oldValue = e.OldValue;
			source.OnIconChanged(oldValue);
		}
		#endregion public static readonly DependencyProperty IconProperty

		#region public static readonly DependencyProperty ItemIconStyleProperty
		public static readonly DependencyProperty ItemIconStyleProperty = DependencyProperty.Register("ItemIconStyle", typeof(Style), typeof(C1RadialMenu), null);

		public Style ItemIconStyle
		{
			get { return (Style)this.GetValue(ItemIconStyleProperty); }
			set { this.SetValue(ItemIconStyleProperty, value); }
		}
		#endregion public static readonly DependencyProperty ItemIconStyleProperty

		#region public static readonly DependencyProperty ColorItemStyleProperty
		public static readonly DependencyProperty ColorItemStyleProperty = DependencyProperty.Register("ColorItemStyle", typeof(Style), typeof(C1RadialMenu), null);

		public Style ColorItemStyle
		{
			get { return (Style)this.GetValue(ColorItemStyleProperty); }
			set { this.SetValue(ColorItemStyleProperty, value); }
		}
		#endregion public static readonly DependencyProperty ColorItemStyleProperty

		#region public static readonly DependencyProperty RadialSliderStyleProperty
		public static readonly DependencyProperty RadialSliderStyleProperty = DependencyProperty.Register("RadialSliderStyle", typeof(Style), typeof(C1RadialMenu), null);

		public Style RadialSliderStyle
		{
			get { return (Style)this.GetValue(RadialSliderStyleProperty); }
			set { this.SetValue(RadialSliderStyleProperty, value); }
		}
		#endregion public static readonly DependencyProperty RadialSliderStyleProperty

		#region public static readonly DependencyProperty NavigationButtonRelativeSizeProperty
		/// <summary>
		/// Fraction of the smaller of ActualWidth and ActualHeight used as the navigation button's
		/// side; for a 300 by 200 control at the default 0.15, the button is 30 by 30.
		/// </summary>
		public static readonly DependencyProperty NavigationButtonRelativeSizeProperty = DependencyProperty.Register("NavigationButtonRelativeSize", typeof(double), typeof(C1RadialMenu), new PropertyMetadata(0.15));

		public double NavigationButtonRelativeSize
		{
			get { return (double)this.GetValue(NavigationButtonRelativeSizeProperty); }
			set { this.SetValue(NavigationButtonRelativeSizeProperty, value); }
		}
		#endregion public static readonly DependencyProperty NavigationButtonRelativeSizeProperty

		#region public static readonly DependencyProperty NavigationButtonStyleProperty
		public static readonly DependencyProperty NavigationButtonStyleProperty = DependencyProperty.Register("NavigationButtonStyle", typeof(Style), typeof(C1RadialMenu), null);

		public Style NavigationButtonStyle
		{
			get { return (Style)this.GetValue(NavigationButtonStyleProperty); }
			set { this.SetValue(NavigationButtonStyleProperty, value); }
		}
		#endregion public static readonly DependencyProperty NavigationButtonStyleProperty

		#region public static readonly DependencyProperty OffsetProperty
		/// <summary>
		/// Extra displacement added to the point given to Show. Later changes shift an open menu by
		/// the difference between the old and new values.
		/// </summary>
		public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register("Offset", typeof(Point), typeof(C1RadialMenu), new PropertyMetadata(new Point(), new PropertyChangedCallback(OnOffsetPropertyChanged)));

		public Point Offset
		{
			get { return (Point)this.GetValue(OffsetProperty); }
			set { this.SetValue(OffsetProperty, value); }
		}

		private static void OnOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RadialMenu source = d as C1RadialMenu;
			Point oldValue = (Point)e.OldValue;
			source.OnOffsetChanged(oldValue);
		}
		#endregion public static readonly DependencyProperty OffsetProperty

		#region public static readonly DependencyProperty PlacementTargetProperty
		/// <summary>
		/// Element whose top-left corner the placement offset is measured from. UpdateMenuLocation
		/// falls back to _root when it is null, and the right-tap handler repositions only when the
		/// tap hits this element.
		/// </summary>
		public static readonly DependencyProperty PlacementTargetProperty = DependencyProperty.Register("PlacementTarget", typeof(FrameworkElement), typeof(C1RadialMenu), new PropertyMetadata(null, new PropertyChangedCallback(OnPlacementTargetPropertyChanged)));

		public FrameworkElement PlacementTarget
		{
			get { return (FrameworkElement)this.GetValue(PlacementTargetProperty); }
			set { this.SetValue(PlacementTargetProperty, value); }
		}

		private static void OnPlacementTargetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RadialMenu source = d as C1RadialMenu;
			FrameworkElement oldValue = (FrameworkElement)e.OldValue;
			source.OnPlacementTargetChanged(oldValue);
		}
		#endregion public static readonly DependencyProperty PlacementTargetProperty

		#region public static readonly DependencyProperty ToolTipPlacementProperty
		public static readonly DependencyProperty ToolTipPlacementProperty = DependencyProperty.Register("ToolTipPlacement", typeof(PlacementMode), typeof(C1RadialMenu), new PropertyMetadata(PlacementMode.Top));

		public PlacementMode ToolTipPlacement
		{
			get { return (PlacementMode)this.GetValue(ToolTipPlacementProperty); }
			set { this.SetValue(ToolTipPlacementProperty, value); }
		}
		#endregion public static readonly DependencyProperty ToolTipPlacementProperty

		#region public static readonly DependencyProperty ToolTipTemplateProperty
		public static readonly DependencyProperty ToolTipTemplateProperty = DependencyProperty.Register("ToolTipTemplate", typeof(DataTemplate), typeof(C1RadialMenu), null);

		public DataTemplate ToolTipTemplate
		{
			get { return (DataTemplate)this.GetValue(ToolTipTemplateProperty); }
			set { this.SetValue(ToolTipTemplateProperty, value); }
		}
		#endregion public static readonly DependencyProperty ToolTipTemplateProperty

		#region public static readonly DependencyProperty ShowToolTipProperty
		/// <summary>
		/// Checked by both ShowTip overloads, and also by the tooltip's Opened handler, which
		/// closes any tip opened while this is false.
		/// </summary>
		public static readonly DependencyProperty ShowToolTipProperty = DependencyProperty.Register("ShowToolTip", typeof(bool), typeof(C1RadialMenu), new PropertyMetadata(true));

		public bool ShowToolTip
		{
			get { return (bool)this.GetValue(ShowToolTipProperty); }
			set { this.SetValue(ShowToolTipProperty, value); }
		}
		#endregion public static readonly DependencyProperty ShowToolTipProperty

		#region public static readonly DependencyProperty SectorCountProperty
		public static readonly DependencyProperty SectorCountProperty = DependencyProperty.Register("SectorCount", typeof(int), typeof(C1RadialMenu), new PropertyMetadata(-1));

		public int SectorCount
		{
			get { return (int)this.GetValue(SectorCountProperty); }
			set { this.SetValue(SectorCountProperty, value); }
		}
		#endregion public static readonly DependencyProperty SectorCountProperty

		#region public static readonly DependencyProperty BackIconProperty
		/// <summary>
		/// Navigation button content for going back; when null, defaultBackIcon is used.
		/// </summary>
		public static readonly DependencyProperty BackIconProperty = DependencyProperty.Register("BackIcon", typeof(object), typeof(C1RadialMenu), null);

		public object BackIcon
		{
			get { return this.GetValue(BackIconProperty); }
			set { this.SetValue(BackIconProperty, value); }
		}
		#endregion public static readonly DependencyProperty BackIconProperty

		/// <summary>
		/// Item most recently opened by OpenSubmenu. It stops a repeated open of the same item,
		/// except for color and numeric items, and every CurrentItem change clears it.
		/// </summary>
		private C1RadialMenuItem _openingItem;

		#region private Dictionary<string, List<C1RadialMenuItem>> _checkGRoups
		/// <summary>
		/// Maps a group name to the items registered in it through MoveToGroupName. Empty groups
		/// are removed, and UpdateGroupChecks uses the lists to uncheck siblings.
		/// </summary>
		private Dictionary<string, List<C1RadialMenuItem>> _checkGRoups = new Dictionary<string, List<C1RadialMenuItem>>();
		#endregion private Dictionary<string, List<C1RadialMenuItem>> _checkGRoups

		#region public C1RadialMenu()
		/// <summary>
		/// Initializes a new instance of the <see cref="C1RadialMenu"/> class.
		/// </summary>
		public C1RadialMenu()
		{
			// Makes the framework look up the default template for this exact type.
			this.DefaultStyleKey = typeof(C1RadialMenu);

			this.SetCustomDefaultValues();
		}

		/// <summary>
		/// RadialMenu on before apply template
		/// </summary>
		private void OnBeforeApplyTemplate()
		{
		}
		#endregion public C1RadialMenu()

		/// <summary>
		/// True only after every required template part was found. Show, Hide, UpdateMenuLocation
		/// and OnAutoCollapseChanged check it before they touch parts.
		/// </summary>
		internal bool _isLoaded;

		#region Template parts
		/// <summary>
		/// Template parts and storyboards filled by OnApplyTemplate. The string constants are the
		/// names the template must use, and they match the TemplatePart attributes.
		/// </summary>
		internal Popup _elementContextMenuPopup;
		internal const string ContextMenuPopupElementName = "ContextMenuPopup";
		internal C1RadialMenuItemsPresenter _elementCurrentItemPresenter;
		internal const string CurrentItemPresenterElementName = "CurrentItemPresenter";
		internal C1RadialColorItemsPresenter _elementColorPresenter;
		internal const string ColorPresenterElementName = "ColorPresenter";
		internal C1RadialSlider _elementRadialSlider;
		internal const string RadialSliderElementName = "RadialSlider";
		internal C1RadialBackgroundPresenter _elementCurrentItemRing;
		internal const string CurrentItemRingElementName = "CurrentItemRing";
		internal FrameworkElement _elementItemsContainer;
		internal const string ItemsContainerElementName = "ItemsContainer";
		internal Grid _elementMainPanel;
		internal const string MainPanelElementName = "MainPanel";
		internal Button _elementNavigationButton;
		internal const string NavigationButtonElementName = "NavigationButton";
		internal Canvas _elementPositioningPanel;
		internal const string PositioningPanelElementName = "PositioningPanel";
		internal ToolTip _elementToolTip;
		internal const string ToolTipElementName = "ToolTip";
		internal Storyboard _elementExpand;
		internal const string ExpandElementName = "Expand";
		internal Storyboard _elementCollapse;
		internal const string CollapseElementName = "Collapse";
		internal Storyboard _elementSubmenuOpen;
		internal const string SubmenuOpenElementName = "SubmenuOpen";
		internal Storyboard _elementSubmenuClose;
		internal const string SubmenuCloseElementName = "SubmenuClose";
		internal Storyboard _elementColorSubmenuOpen;
		internal const string ColorSubmenuOpenElementName = "ColorSubmenuOpen";
		internal Storyboard _elementColorSubmenuClose;
		internal const string ColorSubmenuCloseElementName = "ColorSubmenuClose";
		internal Storyboard _elementRadialSliderOpen;
		internal const string RadialSliderOpenElementName = "RadialSliderOpen";
		internal Storyboard _elementRadialSliderClose;
		internal const string RadialSliderCloseElementName = "RadialSliderClose";
		#endregion Template parts

		#region protected override void OnApplyTemplate()
		/// <summary>
		/// When overridden in a derived class, is invoked whenever application 
		/// code or internal processes (such as a rebuilding layout pass) call 
		/// <see cref="M:Windows.UI.Xaml.Controls.Control.ApplyTemplate"/>. 
		/// In simplest terms, this means the method is called just before a UI 
		/// element displays in an application.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			OnBeforeApplyTemplate();

			// Collects a message for each required part that is missing or of the wrong type,
			// through GetTemplateChild.
			string errors = string.Empty;

			base.OnApplyTemplate();

			// Set before the parts are initialized so that initializers such as
			// InitializePositioningPanelPart, which calls OnAutoCollapseChanged, already see the
			// control as loaded. It is reset below if anything was missing.
			this._isLoaded = true;

			#region Part ContextMenuPopup
			this._elementContextMenuPopup = GetTemplateChild<Popup>(ContextMenuPopupElementName, true, ref errors);
			if (this._elementContextMenuPopup != null)
			{
				InitializeContextMenuPopupPart();
			}
			#endregion Part ContextMenuPopup

			#region Part CurrentItemPresenter
			this._elementCurrentItemPresenter = GetTemplateChild<C1RadialMenuItemsPresenter>(CurrentItemPresenterElementName, true, ref errors);
			if (this._elementCurrentItemPresenter != null)
			{
				InitializeCurrentItemPresenterPart();
			}
			#endregion Part CurrentItemPresenter

			#region Part ColorPresenter
			this._elementColorPresenter = GetTemplateChild<C1RadialColorItemsPresenter>(ColorPresenterElementName, true, ref errors);
			if (this._elementColorPresenter != null)
			{
				InitializeColorPresenterPart();
			}
			#endregion Part ColorPresenter

			#region Part RadialSlider
			this._elementRadialSlider = GetTemplateChild<C1RadialSlider>(RadialSliderElementName, true, ref errors);
			if (this._elementRadialSlider != null)
			{
				InitializeRadialSliderPart();
			}
			#endregion Part RadialSlider

			#region Part CurrentItemRing
			// The ring is optional, so every use of it checks for null.
			this._elementCurrentItemRing = GetTemplateChild<C1RadialBackgroundPresenter>(CurrentItemRingElementName, false, ref errors);
			if (this._elementCurrentItemRing != null)
			{
				InitializeCurrentItemRingPart();
			}
			#endregion Part CurrentItemRing

			#region Part ItemsContainer
			this._elementItemsContainer = GetTemplateChild<FrameworkElement>(ItemsContainerElementName, true, ref errors);
			if (this._elementItemsContainer != null)
			{
				InitializeItemsContainerPart();
			}
			#endregion Part ItemsContainer

			#region Part MainPanel
			this._elementMainPanel = GetTemplateChild<Grid>(MainPanelElementName, true, ref errors);
			#endregion Part MainPanel

			#region Part NavigationButton
			this._elementNavigationButton = GetTemplateChild<Button>(NavigationButtonElementName, true, ref errors);
			if (this._elementNavigationButton != null)
			{
				InitializeNavigationButtonPart();
			}
			#endregion Part NavigationButton

			#region Part PositioningPanel
			this._elementPositioningPanel = GetTemplateChild<Canvas>(PositioningPanelElementName, true, ref errors);
			if (this._elementPositioningPanel != null)
			{
				InitializePositioningPanelPart();
			}
			#endregion Part PositioningPanel

			#region Part ToolTip
			this._elementToolTip = GetTemplateChild<ToolTip>(ToolTipElementName, true, ref errors);
			if (this._elementToolTip != null)
			{
				InitializeToolTipPart();
			}
			#endregion Part ToolTip

			#region Resource Expand
			// The storyboards are optional. Each lookup may yield null, in which case the code
			// switches Visibility or Opacity directly, and OnAfterApplyTemplate replaces them with
			// MainPanel resources of the same name.
			this._elementExpand = GetTemplateChild<Storyboard>(ExpandElementName, false, ref errors);
			#endregion Resource Expand

			#region Resource Collapse
			this._elementCollapse = GetTemplateChild<Storyboard>(CollapseElementName, false, ref errors);
			#endregion Resource Collapse

			#region Resource SubmenuOpen
			this._elementSubmenuOpen = GetTemplateChild<Storyboard>(SubmenuOpenElementName, false, ref errors);
			#endregion Resource SubmenuOpen

			#region Resource SubmenuClose
			this._elementSubmenuClose = GetTemplateChild<Storyboard>(SubmenuCloseElementName, false, ref errors);
			#endregion Resource SubmenuClose

			#region Resource ColorSubmenuOpen
			this._elementColorSubmenuOpen = GetTemplateChild<Storyboard>(ColorSubmenuOpenElementName, false, ref errors);
			#endregion Resource ColorSubmenuOpen

			#region Resource ColorSubmenuClose
			this._elementColorSubmenuClose = GetTemplateChild<Storyboard>(ColorSubmenuCloseElementName, false, ref errors);
			#endregion Resource ColorSubmenuClose

			#region Resource RadialSliderOpen
			this._elementRadialSliderOpen = GetTemplateChild<Storyboard>(RadialSliderOpenElementName, false, ref errors);
			#endregion Resource RadialSliderOpen

			#region Resource RadialSliderClose
			this._elementRadialSliderClose = GetTemplateChild<Storyboard>(RadialSliderCloseElementName, false, ref errors);
			#endregion Resource RadialSliderClose

			// Any error leaves _isLoaded false. Without a template, or in design mode, the method
			// returns quietly; at run time it throws with the collected details.
			if (!string.IsNullOrEmpty(errors))
			{
				this._isLoaded = false;
				if (this.Template == null)
				{
					return;
				}

				if (!PlatformIndependent.IsInDesignMode(this))
					throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1RadialMenu.\nDetails: {0}", errors));
			}
			else
			{
				// Runs only when every required part exists, because it dereferences MainPanel and
				// PositioningPanel without checks.
				OnAfterApplyTemplate();
			}
		}
		#endregion protected override void OnApplyTemplate()

		/// <summary>
		/// Looks the part up by name and passes it, with the required flag, to
		/// ApplyTemplateHelper.VerifyTemplateChild, which gets errors by reference. The result is
		/// null when the part is absent or is not a T.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = base.GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Like GetTemplateChild, but the key is looked up in root.Resources instead of the
		/// template namescope.
		/// </summary>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		private void InitializeContextMenuPopupPart()
		{
			// The context popup starts closed; Show opens it and Hide closes it.
			this._elementContextMenuPopup.IsOpen = false;
		}

		private void InitializePositioningPanelPart()
		{
			// From here on, a tap on empty canvas collapses the menu and a right tap may move it.
			_positioningPanelTapHelper = new C1TapHelper(_elementPositioningPanel, false);
			_positioningPanelTapHelper.Tapped += _elementPositioningPanel_Tapped;
			_positioningPanelTapHelper.RightTapped += _elementPositioningPanel_RightTapped;
			
			// Applies the AutoCollapse background at once; this works because _isLoaded is already
			// true.
			OnAutoCollapseChanged(false);
		}

		private void InitializeCurrentItemPresenterPart()
		{
			// Gives the presenter a back-reference to this menu.
			this._elementCurrentItemPresenter.Menu = this;
		}

		private void InitializeItemsContainerPart()
		{
		}

		private void InitializeCurrentItemRingPart()
		{
			this._elementCurrentItemRing.Menu = this;

			_currentItemRingTapHelper = new C1TapHelper(_elementCurrentItemRing, false);
			// The event is marked handled so the same tap does not also reach the positioning
			// panel and collapse the menu.
			_currentItemRingTapHelper.Tapped += (s, e) =>
				{
					GoBack();
					e.Handled = true;
				}; 
		}

		private void InitializeColorPresenterPart()
		{
			this._elementColorPresenter.Menu = this;
			// The color presenter starts hidden from input; GoBack sets this back to false each
			// time it closes the presenter.
			this._elementColorPresenter.IsHitTestVisible = false;
		}

		private void InitializeRadialSliderPart()
		{
			this._elementRadialSlider.Menu = this;
			// The slider also starts hidden from input, and GoBack resets this after closing it.
			this._elementRadialSlider.IsHitTestVisible = false;
		}

		private void SetNavigationButtonSize()
		{
			// The width and height are assigned only when the size really differs, to avoid
			// needless layout passes.
			double newSize = Math.Min(this.ActualHeight, this.ActualWidth) * NavigationButtonRelativeSize;
			if (this._elementNavigationButton.Width != newSize || this._elementNavigationButton.Height != newSize)
			{
				 this._elementNavigationButton.Width =  this._elementNavigationButton.Height = newSize;
			}
		}

		private void InitializeToolTipPart()
		{
			// Covers opens that do not come through ShowTip: when ShowToolTip is false, the
			// tooltip closes as soon as it opens.
			this._elementToolTip.Opened += (s, e) =>
				{
					if (!ShowToolTip)
					{
						this._elementToolTip.IsOpen = false;
					}
				};

			this._tipCloseDelayTimer = new DispatcherTimer();
			this._tipCloseDelayTimer.Interval = TimeSpan.FromMilliseconds(10);
			this._tipCloseDelayTimer.Tick += (s, e) =>
				{
					// Stopped first so the tick fires once per HideTip call.
					this._tipCloseDelayTimer.Stop();
					this._elementToolTip.IsOpen = false;
				};
		}

		/// <summary>
		/// Needs ShowToolTip, the ToolTip part and a non-null ToolTipInternal; a string tip that is
		/// empty after trimming is ignored. Color items give the tooltip their own Brush and
		/// Foreground, and other items clear those local values so the style applies again.
		/// </summary>
		internal void ShowTip(C1RadialMenuItem item)
		{
			if (ShowToolTip && this._elementToolTip != null && item.ToolTipInternal != null)
			{
				if (item.ToolTipInternal is string && string.IsNullOrEmpty((item.ToolTipInternal as string).Trim()))
					return;

				// Stopping the timer cancels a pending close from HideTip, so the tip is not
				// closed right after its content is set.
				this._tipCloseDelayTimer.Stop();
				this._elementToolTip.Content = item.ToolTipInternal;

				if (item is C1RadialColorItem)
				{
					this._elementToolTip.Background = (item as C1RadialColorItem).Brush;
					this._elementToolTip.Foreground = (item as C1RadialColorItem).Foreground;
				}
				else
				{
					this._elementToolTip.ClearValue(ToolTip.BackgroundProperty);
					this._elementToolTip.ClearValue(ToolTip.ForegroundProperty);
				}

				this.ShowTip();
			}
		}

		/// <summary>
		/// Shows plain text with the default colors. A null or empty tip is ignored, and any other
		/// text is trimmed.
		/// </summary>
		internal void ShowTip(string tip)
		{
			if (ShowToolTip && this._elementToolTip != null && !string.IsNullOrEmpty(tip))
			{
				this._tipCloseDelayTimer.Stop();
				this._elementToolTip.Content = tip.Trim();
				this._elementToolTip.ClearValue(ToolTip.BackgroundProperty);
				this._elementToolTip.ClearValue(ToolTip.ForegroundProperty);
				this.ShowTip();
			}
		}

		private void ShowTip()
		{
			_elementToolTip.IsOpen = true;
		}

		/// <summary>
		/// Does not close the tip right away. It starts the 10 ms timer, and only if the tip is
		/// open and the timer is not already running. The timer exists whenever the ToolTip part
		/// does, because InitializeToolTipPart creates both.
		/// </summary>
		internal void HideTip()
		{
			if (this._elementToolTip != null && this._elementToolTip.IsOpen == true)
			{
				if (!_tipCloseDelayTimer.IsEnabled)
				{
					_tipCloseDelayTimer.Start();
				}
			}
		}

		/// <summary>
		/// While collapsed, expands. While a submenu is in the history or the slider is showing,
		/// goes back one level. Otherwise it collapses. The event is marked handled in all three
		/// cases.
		/// </summary>
		private void _elementNavigationButton_Tapped(object sender, Windows.UI.Xaml.Input.TappedRoutedEventArgs e)
		{
			if (IsCollapsed)
			{
				Expand();
				e.Handled = true;
			}
			else if (_history.Count > 0 || _elementRadialSlider.Opacity != 0)
			{
				GoBack();
				e.Handled = true;
			}
			else
			{
				Collapse();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Runs only after a successful template application, so MainPanel and PositioningPanel are
		/// present.
		/// </summary>
		private void OnAfterApplyTemplate()
		{
			if (!PlatformIndependent.IsInDesignMode(this))
			{
				// The positioning canvas is stretched to the window content so it can place the
				// menu anywhere and catch taps outside it.
				this._root = Window.Current.Content as FrameworkElement;

				this._elementPositioningPanel.Width = this._root.ActualWidth;
				this._elementPositioningPanel.Height = this._root.ActualHeight;

				// Each resize of the window content reapplies the last placement target and
				// offset.
				if(this._root != null)
					this._root.SizeChanged += (s, e) =>
						{
							this.UpdateMenuLocation(PlacementTarget, _offset);
						};
			}

			// Runs the CurrentItem logic once with the current value, so the icon and history
			// match before any navigation happens.
			this.OnCurrentItemChanged(null);

			// Storyboards declared as MainPanel resources take the place of the template children
			// looked up in OnApplyTemplate; names that are not present keep the earlier value.
			if (this._elementMainPanel.Resources.Contains(ExpandElementName))
			{
				this._elementExpand = this._elementMainPanel.Resources[ExpandElementName] as Storyboard;
			}

			if (this._elementMainPanel.Resources.Contains(CollapseElementName))
			{
				this._elementCollapse = this._elementMainPanel.Resources[CollapseElementName] as Storyboard;
			}

			if (this._elementMainPanel.Resources.Contains(SubmenuOpenElementName))
			{
				this._elementSubmenuOpen = this._elementMainPanel.Resources[SubmenuOpenElementName] as Storyboard;
			}

			if (this._elementMainPanel.Resources.Contains(SubmenuCloseElementName))
			{
				this._elementSubmenuClose = this._elementMainPanel.Resources[SubmenuCloseElementName] as Storyboard;
			}

			if (this._elementMainPanel.Resources.Contains(ColorSubmenuCloseElementName))
			{
				this._elementColorSubmenuClose = this._elementMainPanel.Resources[ColorSubmenuCloseElementName] as Storyboard;
			}

			if (this._elementMainPanel.Resources.Contains(ColorSubmenuOpenElementName))
			{
				this._elementColorSubmenuOpen = this._elementMainPanel.Resources[ColorSubmenuOpenElementName] as Storyboard;
			}

			if (this._elementMainPanel.Resources.Contains(RadialSliderCloseElementName))
			{
				this._elementRadialSliderClose = this._elementMainPanel.Resources[RadialSliderCloseElementName] as Storyboard;
			}

			if (this._elementMainPanel.Resources.Contains(RadialSliderOpenElementName))
			{
				this._elementRadialSliderOpen = this._elementMainPanel.Resources[RadialSliderOpenElementName] as Storyboard;
			}
		}

		/// <summary>
		/// No background while collapsed or when AutoCollapse is false, so taps on empty canvas
		/// pass through. A transparent brush makes the whole canvas hit-testable, so taps outside
		/// the items reach the tap helper and collapse the menu. Nothing happens before the
		/// template has loaded.
		/// </summary>
		protected virtual void OnAutoCollapseChanged(bool oldValue)
		{
			if (this._isLoaded)
			{
				this._elementPositioningPanel.Background = (IsCollapsed || !AutoCollapse) ? null : new SolidColorBrush(Colors.Transparent);
			}
		}


		/// <summary>
		/// Applies only the change in Offset to the stored position. For example, with _offset
		/// (100, 50) and Offset going from (0, 0) to (10, -5), the menu moves to (110, 45).
		/// </summary>
		private void OnOffsetChanged(Point previousOffset)
		{
			if (previousOffset != Offset)
			{
				Point newp = new Point(_offset.X - previousOffset.X + Offset.X, _offset.Y - previousOffset.Y + Offset.Y);
				this.UpdateMenuLocation(this.PlacementTarget, newp);
			}
		}

		private void OnPlacementTargetChanged(FrameworkElement oldValue)
		{
		}

		/// <summary>
		/// Requires the navigation button. It shows Icon only at the root with the slider hidden,
		/// and otherwise shows BackIcon, or defaultBackIcon when that is null. OnCurrentItemChanged
		/// also calls it, with null.
		/// </summary>
		private void OnIconChanged(object oldValue)
		{
			if (this._elementNavigationButton != null)
			{
				if (CurrentItem == this && _elementRadialSlider.Opacity == 0)
				{
					UpdateIcon(this.Icon);
				}
				else
				{
					UpdateIcon(BackIcon ?? defaultBackIcon);
				}
			}
		}

		/// <summary>
		/// In design mode the content is set at once. At run time the assignment is posted through
		/// PlatformIndependent.C1BeginInvoke instead of being done inline.
		/// </summary>
		private void UpdateIcon(object newValue)
		{
			if (PlatformIndependent.IsInDesignMode(this))
			{
				this._elementNavigationButton.Content = newValue;
			}
			else
			{
				PlatformIndependent.C1BeginInvoke(this, () =>
					{
						this._elementNavigationButton.Content = newValue;
					});
			}

		}

		#region public void Show(FrameworkElement placementTarget, Point offset)
		public void Show(FrameworkElement placementTarget, Point offset)
		{
			Show(placementTarget, offset, false);
		}
		#endregion public void Show(FrameworkElement placementTarget, Point offset)

		#region public void Show(FrameworkElement placementTarget, Point offset, bool expand)
		/// <summary>
		/// Sets PlacementTarget and resets CurrentItem to the menu when collapsed or unset, then
		/// raises Opening. If not canceled, it hosts the control if needed, opens the popup and
		/// positions the menu, and finally expands when asked to.
		/// </summary>
		public void Show(FrameworkElement placementTarget, Point offset, bool expand)
		{
			PlacementTarget = placementTarget;

			if (IsCollapsed || CurrentItem == null)
				CurrentItem = this;

			CancelEventArgs args = new CancelEventArgs() { Cancel = false };
			this.OnOpening(args);
			if (!args.Cancel)
			{
				// No logical or visual parent yet. The host is the placement target, or _root, or
				// the window content if it is itself a Panel; otherwise its first Panel child;
				// otherwise its nearest Panel ancestor.
				if (Parent == null && VisualTreeHelper.GetParent(this) == null)
				{
					FrameworkElement placementCorrected = placementTarget ?? _root ?? Window.Current.Content as FrameworkElement;

					Panel panel = placementCorrected as Panel
						                                      ?? placementCorrected.GetChildren<Panel>().FirstOrDefault()
						                                      ?? placementCorrected.GetAllParents().FirstOrDefault(fe => fe is Panel) as Panel;

					if (panel != null)
					{
						// If the panel refuses the child, the control falls back to a standalone
						// Popup.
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
						popup.FlowDirection = FlowDirection;
						popup.Child = this;
						// The new popup opens only if the control is Visible.
						popup.IsOpen = Visibility == Windows.UI.Xaml.Visibility.Visible;
					}

					// Forces the template to apply now, so _isLoaded can already be true in the
					// check below.
					this.ApplyTemplate();
				}

				if (this._isLoaded)
				{
					this.OnAutoCollapseChanged(false);

					if (this._needsInitialization)
					{
						this._needsInitialization = false;
					}


					this._elementContextMenuPopup.IsOpen = (Visibility == Windows.UI.Xaml.Visibility.Visible);

					// The main panel copies the control's hit-test setting.
					this._elementMainPanel.IsHitTestVisible = IsHitTestVisible;

					// Adds Offset, then moves Y up by half the Height so the given point lands at
					// the vertical middle; for example, offset (50, 200) with Offset (0, 0) and
					// Height 300 gives (50, 50).
					offset.X = offset.X + Offset.X;
					offset.Y = offset.Y + (Offset.Y - Height / 2);
					this.UpdateMenuLocation(placementTarget, offset);
					this._isMousePosDirty = false;
					this.OnOpened(new EventArgs());
				}
			}

			// Expansion happens whenever Opening was not canceled, even if the template did not
			// load.
			if (expand && !args.Cancel)
			{
				this.Expand();
			}
		}
		#endregion public void Show(FrameworkElement placementTarget, Point offset, bool expand)

		#region public void Hide()
		/// <summary>
		/// Only acts on a loaded menu with its popup open. A canceled Closing leaves everything as
		/// it was. Otherwise it collapses first, marks the pointer position as stale so the next
		/// right tap does not move the menu, closes the popup and raises Closed.
		/// </summary>
		public void Hide()
		{
			if (this._isLoaded)
			{
				if (this._elementContextMenuPopup.IsOpen)
				{
					CancelEventArgs args = new CancelEventArgs() { Cancel = false };
					this.OnClosing(args);
					if (!args.Cancel)
					{
						this.Collapse();
						this._isMousePosDirty = true;
						this._elementContextMenuPopup.IsOpen = false;
						this.OnClosed(new EventArgs());
					}    
				}
			}
		}
		#endregion public void Hide()

		#region public void Expand()
		/// <summary>
		/// Does nothing when already expanded. Otherwise it raises Expanding, plays the Expand
		/// storyboard or makes the items container visible, animates each container in, takes
		/// focus, refreshes the background and ring, and raises Expanded.
		/// </summary>
		public void Expand()
		{
			if (!IsCollapsed)
				return;

			CancelEventArgs args = new CancelEventArgs(){ Cancel = false };
			OnExpanding(args);
			if (!args.Cancel)
			{
				// expand
				if (this._elementExpand != null)
				{
					this._elementExpand.Begin();
				}
				else
				{
					this._elementItemsContainer.Visibility = Windows.UI.Xaml.Visibility.Visible;
				}


				foreach (var item in MenuItems)
				{
					item.AnimateEnter();
				}

				// Takes focus so that key presses reach this control.
				this.Focus();

				IsCollapsed = false;
				// Runs after IsCollapsed becomes false, so with AutoCollapse on the canvas gets
				// its transparent, tap-catching background.
				OnAutoCollapseChanged(false);

				this.OnExpanded(new EventArgs());

				// Binds the ring to the current level's items once the menu is visible.
				UpdateRing();
			}
		}
		#endregion public void Expand()

		#region public ItemsControl CurrentItem
		/// <summary>
		/// Gets or sets the current item.
		/// </summary>
		/// <value>The current item.</value>
		public ItemsControl CurrentItem
		{
			get
			{
				return (ItemsControl)this.GetValue(CurrentItemProperty);
			}
			// The setter is internal, so outside code cannot set CurrentItem; it changes through
			// Show, OpenSubmenu and GoBack.
			internal set
			{
				this.SetValue(CurrentItemProperty, value);
			}
		}
		#endregion

		#region private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)


		private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RadialMenu ctrl = d as C1RadialMenu;
			if (ctrl != null)
			{
				ctrl.OnCurrentItemChanged((ItemsControl)e.OldValue);
			}
		}

		#endregion private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)

		#region private void OnCurrentItemChanged(ItemsControl oldValue)
		/// <summary>
		/// Clears _openingItem and hides the tip, then updates the history. Going back to the menu
		/// clears it. Moving into a child whose ParentItem is the old level pushes the old level.
		/// Any other move pushes nothing. For example, menu to A pushes the menu and A to B pushes
		/// A. Going back from B to A pushes nothing, because A's parent is the menu and not B.
		/// </summary>
		private void OnCurrentItemChanged(ItemsControl oldValue)
		{
			_openingItem = null;

			HideTip();
			if (CurrentItem == this)
			{
				_history.Clear();
			}
			else
			{
				C1RadialMenuItem item = CurrentItem as C1RadialMenuItem;
				if (item != null && item.ParentItem == oldValue)
				{
					_history.Push(oldValue);
				}
			}

			// Passes null because OnIconChanged reads the current state, not the old value.
			OnIconChanged(null);

			// Takes focus again after navigation, but only while expanded.
			if (!IsCollapsed)
				this.Focus();
		}

		#endregion private void OnCurrentItemChanged(ItemsControl oldValue)

		/// <summary>
		/// Ignores items without children and the item that is already current. The same item is
		/// not reopened twice in a row unless it is a color or numeric item, which appear to be
		/// shown by separate presenters.
		/// </summary>
		internal void OpenSubmenu(C1RadialMenuItem item)
		{
			if (item.HasItems && CurrentItem != item)
			{
				if (_openingItem != item || item is C1RadialColorItem || item is C1RadialNumericItem)
				{
					CancelSourceEventArgs args = new CancelSourceEventArgs() { Source = item };
					OnItemOpening(args);

					if (!args.Cancel)
					{
						// Recorded before SetCurrentItem; if that call changes CurrentItem,
						// OnCurrentItemChanged clears it again.
						_openingItem = item;

						SetCurrentItem(item);

						OnItemOpened(new SourcedEventArgs() { Source = args.Source });
					}
				}
			}
		}

		#region public void GoBack()
		/// <summary>
		/// Checks three cases in order: an open color presenter, then an open slider, then the
		/// history stack. A presenter counts as open when its Opacity is not 0. Each case raises
		/// ItemClosing and, unless canceled, restores the previous view and raises ItemClosed.
		/// </summary>
		public void GoBack()
		{
			if (this._elementColorPresenter.Opacity != 0)
			{
				CancelSourceEventArgs args = new CancelSourceEventArgs() { Source = this._elementColorPresenter.CurrentItem };
				OnItemClosing(args);
				if (!args.Cancel)
				{
					if (this._elementColorSubmenuClose != null)
					{
						this._elementColorSubmenuClose.Begin();
						if (IsCollapsed)
						{
							// While collapsed, the storyboard jumps straight to its end state so
							// nothing plays on a hidden menu.
							this._elementColorSubmenuClose.SkipToFill();
						}
					}
					else
					{
						// Without a storyboard, the color presenter is hidden and the items
						// presenter is shown directly.
						this._elementColorPresenter.Opacity = 0;
						this._elementCurrentItemPresenter.Visibility = Windows.UI.Xaml.Visibility.Visible;
					}

					// Input goes back to the item presenter and no longer reaches the hidden color
					// presenter.
					_elementColorPresenter.IsHitTestVisible = false;

					OnItemClosed(new SourcedEventArgs() { Source = args.Source });

					// Inside a submenu the back icon stays; at the root the main Icon comes back.
					UpdateIcon(CurrentItem != this ? (BackIcon ?? defaultBackIcon) : Icon);
				}
			}
			else if (this._elementRadialSlider.Opacity != 0)
			{
				CancelSourceEventArgs args = new CancelSourceEventArgs() { Source = _elementRadialSlider.RadialNumericItem };
				OnItemClosing(args);
				if (!args.Cancel)
				{
					if (this._elementRadialSliderClose != null)
					{
						this._elementRadialSliderClose.Begin();
						if (IsCollapsed)
						{
							this._elementRadialSliderClose.SkipToFill();
						}
					}
					else
					{
						// Without a storyboard, the slider is hidden and the items presenter is
						// shown directly.
						this._elementCurrentItemPresenter.Visibility = Windows.UI.Xaml.Visibility.Visible;
						this._elementRadialSlider.Opacity = 0;
					}

					_elementRadialSlider.IsHitTestVisible = false;

					OnItemClosed(new SourcedEventArgs() { Source = args.Source });

					UpdateIcon(CurrentItem != this ? (BackIcon ?? defaultBackIcon) : Icon);
				}
			}
			else if (_history.Count > 0)
			{
				// The parent level is taken from the stack. Because it is not a child of the
				// current level, setting it does not push a new entry in OnCurrentItemChanged.
				ItemsControl prev = _history.Pop();
				if (prev != null)
				{
					CancelSourceEventArgs args = new CancelSourceEventArgs() { Source = CurrentItem };
					OnItemClosing(args);
					if (!args.Cancel)
					{
						SetCurrentItem(prev);

						OnItemClosed(new SourcedEventArgs() { Source = args.Source });
					}
				}
			}
		}
		#endregion public void GoBack()

		/// <summary>
		/// Binds the ring to CurrentItem.Items. It assumes CurrentItem is set, which Show ensures.
		/// </summary>
		private void UpdateRing()
		{
			if (_elementCurrentItemRing != null)
			{
				_elementCurrentItemRing.ItemsSource = CurrentItem.Items;
			}
		}

		/// <summary>
		/// Clears the highlight, then asks each container of the current level to clean up. The
		/// menu's own containers are used when CurrentItem is the menu.
		/// </summary>
		private void Cleanup()
		{
			HighlightedItem = null;

			if (CurrentItem is C1RadialMenuItem)
			{foreach (var item in (CurrentItem as C1RadialMenuItem).MenuItems)
			{
				item.Cleanup();
			}}
			else if (CurrentItem == this)
			{foreach (var item in MenuItems)
			{
				item.Cleanup();
			}}
		}

		private void _elementPositioningPanel_Tapped(object sender, C1TappedEventArgs e)
		{
			// The hit test uses window coordinates and is limited to this control's subtree. A tap
			// over any Ellipse inside the menu is ignored, and any other tap on the canvas
			// collapses it.
			var el = VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(null), this).FirstOrDefault(uie => uie is Ellipse);
			if (el is Ellipse)
			{return;}

			Collapse();
		}

		/// <summary>
		/// When the pointer position is fresh, a right tap inside the positioning panel is ignored.
		/// A right tap over PlacementTarget moves the menu to that point and clears the highlight,
		/// and one elsewhere collapses the menu. Just after Hide, the tap only resets the stale
		/// flag.
		/// </summary>
		private void _elementPositioningPanel_RightTapped(object sender, C1TappedEventArgs e)
		{
			if (!this._isMousePosDirty)
			{
				try
				{
					var originalSource = e.OriginalSource;
					if (originalSource != null && originalSource is FrameworkElement && (originalSource as FrameworkElement).GetParents(true).Contains(this._elementPositioningPanel))
					{
						return;
					}

					if (this._root.HitTestProjectionWorkaround(e.GetPosition(this._root)).Contains(this.PlacementTarget))
					{
						// The position is taken relative to PlacementTarget, which is how
						// UpdateMenuLocation reads its offset.
						var pt = e == null ? default(Point) : e.GetPosition(this.PlacementTarget);
						this.HighlightedItem = null;

						UpdateMenuLocation(this.PlacementTarget, pt);
					}
					else
					{
						Collapse();
					}
				}
				catch
				{}
			}
			else
			{
				if(this._elementContextMenuPopup.IsOpen)
					this._isMousePosDirty = false;
			}
		}

		/// <summary>
		/// Escape goes back, then collapses, then hides, whichever applies first. Enter over the
		/// navigation button goes back or expands. Other keys go to the highlighted item, and
		/// HandleKey returns the item to highlight next. With AutoCollapse on, a key nobody handled
		/// collapses the menu and returns focus to PlacementTarget if it is a Control.
		/// </summary>
		internal virtual void OnKeyDown(C1KeyEventArgs e)
		{
			if (e.Key == VirtualKey.Escape)
			{
				if(_history.Count > 0)
				{
					this.GoBack();
					e.Handled = true;
				}
				else if (!IsCollapsed)
				{
					this.Collapse();
					e.Handled = true;
				}
				else
				{
					this.Hide();
					e.Handled = true;
				}
			}
			else if (e.Key == VirtualKey.Enter && _elementNavigationButton.IsPointerOver)
			{
				if (_history.Count > 0)
				{
					this.GoBack();
					e.Handled = true;
				}
				else if (IsCollapsed)
				{
					this.Expand();
					e.Handled = true;
				}
			}
			else if (HighlightedItem != null)
			{
				var h = HighlightedItem.HandleKey(e.Key);
				if (h != null)
				{
					h.IsHighlighted = true;
					e.Handled = true;
				}
			}

			// Escape is always handled above, so only keys the menu did not use reach this branch.
			if (!e.Handled && AutoCollapse)
			{
				this.Collapse();
				if (PlacementTarget != null && PlacementTarget is Control)
					((Control)PlacementTarget).Focus();
			}
		}

		/// <summary>
		/// Clamps the offset so the main panel stays inside _root. For example, with a root of 800
		/// by 600 and a 300 by 300 panel, (700, -20) becomes (500, 0). If the panel has not been
		/// measured while the popup is open, it only sets _needUpdatemenuLocation and leaves the
		/// offset unchanged.
		/// </summary>
		private void UpdateOffset(ref Point offset)
		{
			if (this._elementMainPanel.DesiredSize.Height == 0)
			{
				if (this._elementMainPanel.DesiredSize.Width == 0 && this._elementContextMenuPopup.IsOpen)
				{
					this._needUpdatemenuLocation = true;
					return;
				}
			}

			var newOffset = offset;
			if (newOffset.Y < 0)
			{
				newOffset.Y = 0;
			}
			if (newOffset.Y + this._elementMainPanel.DesiredSize.Height > this._root.ActualHeight)
			{
				newOffset.Y = this._root.ActualHeight - this._elementMainPanel.DesiredSize.Height;
			}
			if (newOffset.X < 0)
			{
				newOffset.X = 0;
			}
			// In mirrored layout the right edge is checked against Width: with a root 800 wide,
			// Width 300 and X 600, 800 - 600 - 300 is -100, so X becomes 500.
			if (IsRigthToLeft)
			{
				if (this._root.ActualWidth - newOffset.X - (this.Width) < 0)
				{
					newOffset.X = this._root.ActualWidth - this.Width;
				}
			}
			else if (newOffset.X + this._elementMainPanel.DesiredSize.Width > this._root.ActualWidth)
			{
				newOffset.X = this._root.ActualWidth - this._elementMainPanel.DesiredSize.Width;
			}
			offset.X = newOffset.X;
			offset.Y = newOffset.Y;
		}

		/// <summary>
		/// True when this control is right-to-left but its parent is not, which is when coordinates
		/// need mirroring here. Without a parent, the control's own FlowDirection decides.
		/// </summary>
		private bool IsRigthToLeft
		{
			get
			{
				var parent = Parent as FrameworkElement;
				if (parent != null)
				{
					// If the parent is also right-to-left, the parent already mirrors the layout,
					// so this returns false.
					return (parent.FlowDirection != FlowDirection.RightToLeft) && FlowDirection == FlowDirection.RightToLeft;
				}

				return FlowDirection == FlowDirection.RightToLeft;
			}
		}

		/// <summary>
		/// When the menu is loaded and open, cancels the menu's own position with a translate on
		/// the popup, so that canvas coordinates match _root. It then sizes the canvas to _root,
		/// adds the target's origin to the offset, mirrors it for right-to-left, clamps it and
		/// places MainPanel. The target and offset are stored in every case.
		/// </summary>
		private void UpdateMenuLocation(FrameworkElement placementTarget, Point offset)
		{
			if (_isLoaded && _elementContextMenuPopup.IsOpen)
			{
				Point menuPoint = this.C1TransformToVisual(this.C1GetRootVisual()).Transform(default(Point));
				if (FlowDirection == FlowDirection.RightToLeft)
				{
					// With right-to-left flow, the extra Width shifts the popup so the mirrored
					// canvas still lines up with the root.
					_elementContextMenuPopup.RenderTransform = new TranslateTransform() { X = -menuPoint.X + Width, Y = -menuPoint.Y };
				}
				else
				{
					_elementContextMenuPopup.RenderTransform = new TranslateTransform() { X = -menuPoint.X, Y = -menuPoint.Y };
				}

				FrameworkElement pt = placementTarget;
				if (placementTarget == null)
				{
					pt = this._root;
				}

				_elementPositioningPanel.FlowDirection = FlowDirection;
				_elementPositioningPanel.Width = _root.ActualWidth;
				_elementPositioningPanel.Height = _root.ActualHeight;

				Point placementPoint = pt.C1TransformToVisual(_root).Transform(default(Point));
				Point newp = new Point(offset.X + placementPoint.X, offset.Y + placementPoint.Y);

				// For example, with a root 1000 wide, offset.X 50 and the target at X 200: a
				// locally mirrored menu gets 1000 - 250 = 750, and one that inherits right-to-left
				// gets 1000 + 50 - 200 = 850.
				if (IsRigthToLeft)
				{
					newp.X = _root.ActualWidth - newp.X;
				}
				else if (FlowDirection == FlowDirection.RightToLeft)
				{
					newp.X = _root.ActualWidth + offset.X - placementPoint.X;
				}

				UpdateOffset(ref newp);

				// Positions are set on MainPanel, which sits inside the positioning canvas.
				Canvas.SetTop(this._elementMainPanel, newp.Y);
				Canvas.SetLeft(this._elementMainPanel, newp.X);
			}

			this.PlacementTarget = placementTarget;
			this._offset = offset;
		}

		/// <summary>
		/// Only acts for a checked item with a group name. It unchecks every other checked member
		/// of that group, and only members registered through MoveToGroupName are seen.
		/// </summary>
		internal void UpdateGroupChecks(C1RadialMenuItem checkedItem)
		{
			if (!string.IsNullOrEmpty(checkedItem.GroupName) && checkedItem.IsChecked)
			{
				List<C1RadialMenuItem> group = null;
				if (this._checkGRoups.TryGetValue(checkedItem.GroupName, out group))
				{
					foreach (var item in group)
					{
						if (item.IsChecked && item != checkedItem)
						{
							item.IsChecked = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes the item from its old group and drops the group once it is empty. It then
		/// appends the item to the new group, creating the list on first use. A null or empty name
		/// on either side means no group.
		/// </summary>
		internal void MoveToGroupName(string oldGroup, string newGroup, C1RadialMenuItem item)
		{
			List<C1RadialMenuItem> group = null;
			if (!string.IsNullOrEmpty(oldGroup) && this._checkGRoups.TryGetValue(oldGroup, out group))
			{
				group.Remove(item);
				if (group.Count == 0)
				{
					this._checkGRoups.Remove(oldGroup);
				}
			}

			if (!string.IsNullOrEmpty(newGroup))
			{
				if (!this._checkGRoups.ContainsKey(newGroup))
				{
					this._checkGRoups.Add(newGroup, new List<C1RadialMenuItem>());
				}
				this._checkGRoups[newGroup].Add(item);
			}
		}

		/// <summary>
		/// Gives every direct C1RadialMenuItem this menu as ParentItem before the base handler
		/// runs. OnCurrentItemChanged relies on that link to push the menu onto the history when a
		/// top-level submenu opens.
		/// </summary>
		protected override void OnItemsChanged(object e)
		{
			foreach (var item in this.Items)
			{
				var menuItem = item as C1RadialMenuItem;
				if (menuItem != null)
				{
					menuItem.ParentItem = this;
				}
			}

			base.OnItemsChanged(e);
		}
	}
}
