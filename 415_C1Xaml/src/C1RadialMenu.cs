/*
 * Implements a radial context menu that is shown over a placement target, expands and collapses
 * with optional storyboards, and navigates into nested levels of items. OnApplyTemplate looks up
 * the named template parts, wires the tap helpers and the tooltip timer, and leaves _isLoaded true
 * only when no part problem was recorded; most other methods check _isLoaded or rely on those
 * parts. Show attaches the control to a panel or a new Popup, opens the inner popup and positions
 * the main panel on a canvas sized to the window content. Navigation keeps previous levels in
 * _history, which OpenSubmenu and GoBack change through SetCurrentItem and the CurrentItem change
 * callback. Colour and numeric items instead overlay separate presenters, and their Opacity marks
 * them as open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml
{
  /// <summary>
  /// Represents a control that displays a list of menu items in concentric circles with back menu navigation.
  /// </summary>
  [TemplatePart(Name = C1RadialMenu.ItemsContainerElementName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = C1RadialMenu.CollapseElementName, Type = typeof(Storyboard))]
  [TemplatePart(Name = C1RadialMenu.ToolTipElementName, Type = typeof(ToolTip))]
  [TemplatePart(Name = C1RadialMenu.ContextMenuPopupElementName, Type = typeof(Popup))]
  [TemplatePart(Name = C1RadialMenu.CurrentItemPresenterElementName, Type = typeof(C1RadialMenuItemsPresenter))]
  [TemplatePart(Name = C1RadialMenu.RadialSliderCloseElementName, Type = typeof(Storyboard))]
  [TemplatePart(Name = C1RadialMenu.RadialSliderElementName, Type = typeof(C1RadialSlider))]
  [TemplatePart(Name = C1RadialMenu.CurrentItemRingElementName, Type = typeof(C1RadialBackgroundPresenter))]
  [TemplatePart(Name = C1RadialMenu.MainPanelElementName, Type = typeof(Grid))]
  [TemplatePart(Name = C1RadialMenu.NavigationButtonElementName, Type = typeof(Button))]
  [TemplatePart(Name = C1RadialMenu.PositioningPanelElementName, Type = typeof(Canvas))]
  [TemplatePart(Name = C1RadialMenu.ColorPresenterElementName, Type = typeof(C1RadialColorItemsPresenter))]
  [TemplatePart(Name = C1RadialMenu.ExpandElementName, Type = typeof(Storyboard))]
  [TemplatePart(Name = C1RadialMenu.SubmenuOpenElementName, Type = typeof(Storyboard))]
  [TemplatePart(Name = C1RadialMenu.SubmenuCloseElementName, Type = typeof(Storyboard))]
  [TemplatePart(Name = C1RadialMenu.ColorSubmenuOpenElementName, Type = typeof(Storyboard))]
  [TemplatePart(Name = C1RadialMenu.ColorSubmenuCloseElementName, Type = typeof(Storyboard))]
  [TemplatePart(Name = C1RadialMenu.RadialSliderOpenElementName, Type = typeof(Storyboard))]
  public partial class C1RadialMenu : ItemsControl, IC1ContextMenu
  {
    // Names passed to GetTemplateChild in OnApplyTemplate; the storyboard names are also used as
    // resource keys on the main panel in OnAfterApplyTemplate, so a template can supply a
    // storyboard either way.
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

    #region events

    // The first helper routes taps and right taps on the full-window positioning canvas to the
    // outside-tap handlers; the second turns a tap on the ring into GoBack. Both are created while
    // the template parts are initialized.
    private C1TapHelper _positioningPanelTapHelper;
    private C1TapHelper _currentItemRingTapHelper;

    /// <summary>
    /// Occurs before the context menu closes.
    /// </summary>
    public event EventHandler<CancelEventArgs> Closing;

    /// <summary>
    /// Raises the <see cref="Closing"/> event.
    /// </summary>
    /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
    protected virtual void OnClosing(CancelEventArgs e)
    {
      // hide tip
      HideTip();

      // Handlers can set e.Cancel; Hide reads it after this returns and keeps the menu open when
      // it is set. The tip has already been hidden either way.
      if (this.Closing != null)
      {
        this.Closing(this, e);
      }
    }

    /// <summary>
    /// Occurs before the context menu opens.
    /// </summary>
    public event EventHandler<CancelEventArgs> Opening;

    /// <summary>
    /// Raises the <see cref="Opening"/> event.
    /// </summary>
    /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
    protected virtual void OnOpening(CancelEventArgs e)
    {
      // Show checks e.Cancel after this call; a cancelled opening skips attaching, positioning,
      // Opened and the requested expand.
      if (this.Opening != null)
      {
        this.Opening(this, e);
      }
    }

    /// <summary>
    /// Occurs after the context menu has opened.
    /// </summary>
    public event EventHandler Opened;

    /// <summary>
    /// Raises the <see cref="Opened"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnOpened(EventArgs e)
    {
      if (this.Opened != null)
      {
        this.Opened(this, e);
      }
    }

    /// <summary>
    /// Occurs after the context menu has closed.
    /// </summary>
    public event EventHandler Closed;

    /// <summary>
    /// Raises the <see cref="Closed"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnClosed(EventArgs e)
    {
      if (this.Closed != null)
      {
        this.Closed(this, e);
      }
    }

    /// <summary>
    /// Occurs before the context menu switches to "Collapsed" state.
    /// </summary>
    public event EventHandler<CancelEventArgs> Collapsing;

    /// <summary>
    /// Raises the <see cref="Collapsing" /> event.
    /// </summary>
    /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
    protected virtual void OnCollapsing(CancelEventArgs e)
    {
      // hide tip
      HideTip();

      // If a handler cancels, Collapse leaves the items visible and IsCollapsed unchanged,
      // although the tip is already hidden.
      if (this.Collapsing != null)
      {
        this.Collapsing(this, e);
      }
    }

    /// <summary>
    /// Occurs after the context menu switches to "Collapsed" state.
    /// </summary>
    public event EventHandler<EventArgs> Collapsed;

    /// <summary>
    /// Raises the <see cref="Collapsed"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnCollapsed(EventArgs e)
    {
      if (this.Collapsed != null)
      {
        this.Collapsed(this, e);
      }
    }

    /// <summary>
    /// Occurs before the context menu switches to "Expanded" state.
    /// </summary>
    public event EventHandler<CancelEventArgs> Expanding;

    /// <summary>
    /// Raises the <see cref="Expanding" /> event.
    /// </summary>
    /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
    protected virtual void OnExpanding(CancelEventArgs e)
    {
      // A cancel here makes Expand return without starting the storyboard, playing item animations
      // or changing IsCollapsed.
      if (this.Expanding != null)
      {
        this.Expanding(this, e);
      }
    }

    /// <summary>
    /// Occurs after the context menu switches to "Expanded" state.
    /// </summary>
    public event EventHandler<EventArgs> Expanded;

    /// <summary>
    /// Raises the <see cref="Expanded"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected virtual void OnExpanded(EventArgs e)
    {
      if (this.Expanded != null)
      {
        this.Expanded(this, e);
      }
    }

    /// <summary>
    /// Occurs when an item is clicked.
    /// </summary>
    public event EventHandler<SourcedEventArgs> ItemClick;

    /// <summary>
    /// Raises the <see cref="ItemClick"/> event.
    /// </summary>
    /// <param name="e">A <see cref="SourcedEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnItemClick(SourcedEventArgs e)
    {
      // A click on a C1RadialMenuItem without content is swallowed; any other source, including
      // null, raises the event.
      C1RadialMenuItem menuItem = e.Source as C1RadialMenuItem;
      if (menuItem != null && !menuItem.HasContent) return;

      if (this.ItemClick != null)
      {
        this.ItemClick(this, e);
      }
    }

    /// <summary>
    /// Occurs before an item's submenu opens.
    /// </summary>
    public event EventHandler<CancelSourceEventArgs> ItemOpening;

    /// <summary>
    /// Raises the <see cref="ItemOpening"/> event.
    /// </summary>
    /// <param name="e">A <see cref="CancelSourceEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnItemOpening(CancelSourceEventArgs e)
    {
      // OpenSubmenu abandons the navigation when a handler sets Cancel, and _openingItem stays
      // unchanged.
      if (this.ItemOpening != null)
      {
        this.ItemOpening(this, e);
      }
    }

    /// <summary>
    /// Occurs after an item's submenu has opened.
    /// </summary>
    public event EventHandler<SourcedEventArgs> ItemOpened;

    /// <summary>
    /// Raises the <see cref="ItemOpened"/> event.
    /// </summary>
    /// <param name="e">A <see cref="SourcedEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnItemOpened(SourcedEventArgs e)
    {
      if (this.ItemOpened != null)
      {
        this.ItemOpened(this, e);
      }
    }

    /// <summary>
    /// Occurs before an item's submenu closes.
    /// </summary>
    public event EventHandler<CancelSourceEventArgs> ItemClosing;

    /// <summary>
    /// Raises the <see cref="ItemClosing"/> event.
    /// </summary>
    /// <param name="e">A <see cref="CancelSourceEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnItemClosing(CancelSourceEventArgs e)
    {
      // GoBack uses Cancel to keep the colour presenter, the slider or the current level open.
      if (this.ItemClosing != null)
      {
        this.ItemClosing(this, e);
      }
    }

    /// <summary>
    /// Occurs after an item's submenu has closed.
    /// </summary>
    public event EventHandler<SourcedEventArgs> ItemClosed;

    /// <summary>
    /// Raises the <see cref="ItemClosed"/> event.
    /// </summary>
    /// <param name="e">A <see cref="SourcedEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnItemClosed(SourcedEventArgs e)
    {
      if (this.ItemClosed != null)
      {
        this.ItemClosed(this, e);
      }
    }

    /// <summary>
    /// Occurs when item is checked.
    /// </summary>
    public event EventHandler<SourcedEventArgs> ItemChecked;

    /// <summary>
    /// Raises the <see cref="ItemChecked"/> event.
    /// </summary>
    /// <param name="e">A <see cref="SourcedEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnItemChecked(SourcedEventArgs e)
    {
      if (this.ItemChecked != null)
      {
        this.ItemChecked(this, e);
      }
    }

    /// <summary>
    /// Occurs when item is unchecked.
    /// </summary>
    public event EventHandler<SourcedEventArgs> ItemUnchecked;

    /// <summary>
    /// Raises the <see cref="ItemUnchecked"/> event.
    /// </summary>
    /// <param name="e">A <see cref="SourcedEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnItemUnchecked(SourcedEventArgs e)
    {
      if (this.ItemUnchecked != null)
      {
        this.ItemUnchecked(this, e);
      }
    }
    #endregion

    #region internals

    // Only the previously highlighted item is switched off here; setting the new item's
    // IsHighlighted is left to the caller, as OnKeyDown does. Assigning null clears the highlight
    // entirely, and assigning the same item again leaves it highlighted.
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

    // Builds a new list on each call by mapping each entry of Items to its container and dropping
    // entries whose container is not a C1RadialMenuItem, so the result is a snapshot rather than a
    // live view.
    internal IList<C1RadialMenuItem> MenuItems
    {
      get
      {
        IList<C1RadialMenuItem> items = new List<C1RadialMenuItem>();

        foreach (var item in Items)
        {
          var container = this.GetContainer(item) as C1RadialMenuItem;
          if (container != null)
          {
            items.Add(container);
          }
        }

        return items;
      }
    }
    #endregion

    #region public properties

    /// <summary>
    /// Gets a value indicating whether the control contains child items.
    /// </summary>
    public bool HasItems
    {
      get
      {
        return Items.Count > 0;
      }
    }
    /// <summary>
    /// Gets a value indicating whether the control is in the "Collapse" state.
    /// </summary>
    public bool IsCollapsed { get; private set; }

    /// <summary>
    /// Gets root FrameworkElement.
    /// </summary>
    public FrameworkElement RootElement
    {
      get
      {
        // Null until OnApplyTemplate has looked up the MainPanel part.
        return this._elementMainPanel;
      }
    }
    #endregion

    #region part initialization

    // The inner popup starts closed; Show opens it and Hide closes it, and UpdateMenuLocation does
    // nothing while it is closed.
    private void InitializeContextMenuPopupPart()
    {
      _elementContextMenuPopup.IsOpen = false;
    }

    private void InitializePositioningPanelPart()
    {
      // The canvas spans the window content, so taps outside the menu can land on it and reach the
      // two handlers below.
      this._positioningPanelTapHelper = new C1TapHelper(_elementPositioningPanel, false);
      _positioningPanelTapHelper.Tapped += _elementPositioningPanel_Tapped;
      _positioningPanelTapHelper.RightTapped += _elementPositioningPanel_RightTapped;

      // _isLoaded is already true at this point, so the background is applied at once; the
      // argument is ignored by OnAutoCollapseChanged.
      OnAutoCollapseChanged(false);
    }

    private void InitializeCurrentItemPresenterPart()
    {
      _elementCurrentItemPresenter.Menu = this;
    }

    private void InitializeItemsContainerPart()
    {
    }

    // The ring part is optional; when present, a tap on it goes back one level and is marked
    // handled so it does not also reach the canvas handlers.
    private void InitializeCurrentItemRingPart()
    {
      _elementCurrentItemRing.Menu = this;
      _currentItemRingTapHelper = new C1TapHelper(_elementCurrentItemRing, false);
      _currentItemRingTapHelper.Tapped += delegate(object s, C1TappedEventArgs e)
      {
        GoBack();
        e.Handled = true;
      };
    }

    // The colour presenter and the radial slider start out non-interactive; SetCurrentItem enables
    // them when a colour or numeric item opens and GoBack disables them again.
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

    private void SetNavigationButtonSize()
    {
      // Sizes the square navigation button as a fraction of the control's smaller side: a 300×400
      // control with the default 0.15 gives 45×45. Width and Height are written only when either
      // differs from that size.
      double innerSize = Math.Min(ActualHeight, ActualWidth) * NavigationButtonRelativeSize;
      if (_elementNavigationButton.Width != innerSize || _elementNavigationButton.Height != innerSize)
      {
        _elementNavigationButton.Height = _elementNavigationButton.Width = innerSize;

      }
    }

    private void InitializeToolTipPart()
    {
      // A tooltip that opens while ShowToolTip is false is closed at once, so the template's own
      // opening logic cannot bypass the setting.
      _elementToolTip.Opened += delegate(object s, RoutedEventArgs e)
      {
        if (!this.ShowToolTip) _elementToolTip.IsOpen = false;
      };
      // Closing goes through a 10 ms timer so that a ShowTip call within the delay stops it and
      // the tip stays open with new content; the timer stops itself on its first tick, so each
      // HideTip closes the tip at most once.
      _tipCloseDelayTimer = new DispatcherTimer();
      _tipCloseDelayTimer.Interval = TimeSpan.FromMilliseconds(10);
      _tipCloseDelayTimer.Tick += delegate(object s, object e) { _tipCloseDelayTimer.Stop(); _elementToolTip.IsOpen = false; };
    }
    #endregion

    #region events handlers
    // A tap has three outcomes: a collapsed menu expands; an expanded menu with history or an open
    // slider goes back one step; an expanded top level collapses. Every branch marks the event
    // handled.
    private void _elementNavigationButton_Tapped(object sender, TappedRoutedEventArgs e)
    {
      // main menu should be expanded by tap on button
      if (IsCollapsed)
      {
        Expand();
        e.Handled = true;
      }
      else
      {
        if (_history.Count > 0 || _elementRadialSlider.Opacity != 0)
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
    }
    #endregion

    #region ApplyTemplate

    private void OnBeforeApplyTemplate()
    {
    }

    // Runs only after every required part was found. Outside the designer it takes the window
    // content as the root that bounds the menu, sizes the positioning canvas to it and re-places
    // the menu at the stored offset whenever that content resizes.
    private void OnAfterApplyTemplate()
    {
      if (!PlatformIndependent.IsInDesignMode(this))
      {
        _root = Window.Current.Content as FrameworkElement;
        _elementPositioningPanel.Width = _root.ActualWidth;
        _elementPositioningPanel.Height = _root.ActualHeight;
        if (_root != null)
        {
          _root.SizeChanged += delegate(object s, SizeChangedEventArgs e)
          {
            UpdateMenuLocation(PlacementTarget, _offset);
          };
        }
      }

      // Re-runs the current-item logic with no old level, so the history, tip and navigation icon
      // match whatever CurrentItem is set now.
      OnCurrentItemChanged(null);

      // Storyboards found in MainPanel's resources replace any found as named template parts; a
      // resource with one of these keys that is not a Storyboard sets the field to null.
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
    #endregion

    #region Auto collapse

    /// <summary>
    /// Gets or sets a value indicating whether the menu must be automatically collapsed.
    /// </summary>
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
    private static void OnAutoCollapsePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var menu = d as C1RadialMenu;
      var oldValue = (bool)e.OldValue;
      menu.OnAutoCollapseChanged(oldValue);
    }

    // The positioning canvas gets a transparent background only while the menu is expanded with
    // AutoCollapse on; a transparent brush makes the full-window canvas hit-testable so outside
    // taps reach its Tapped handler and collapse the menu, whereas a null background lets them
    // pass through to the page. Before the template is loaded nothing happens; Expand, Collapse,
    // Show and the part initialization call this again.
    protected virtual void OnAutoCollapseChanged(bool oldValue)
    {
      if (_isLoaded)
      {
        _elementPositioningPanel.Background = IsCollapsed || !AutoCollapse ? (Brush)null : new SolidColorBrush(Colors.Transparent);
      }
    }
    #endregion

    #region Expand area thickness

    /// <summary>
    /// Gets or sets a value indicating the expand area thickness.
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

    #region Accent brush

    /// <summary>
    /// Gets or sets a value indicating the fill brush to apply to the menu items.
    /// </summary>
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

    #region Icon

    /// <summary>
    /// Gets or sets a value indicating the invoker icon.
    /// </summary>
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
    private static void OnIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var menu = d as C1RadialMenu;
      var oldValue = e.OldValue;
      menu.OnIconChanged(oldValue);
    }

    // The button shows Icon only at the top level with the slider hidden; at any deeper level, or
    // while the slider shows, it gets BackIcon, or the built-in back glyph when BackIcon is null.
    // OnCurrentItemChanged calls this too, so navigation keeps the icon in step.
    private void OnIconChanged(object oldValue)
    {
      if (_elementNavigationButton != null)
      {
        if (CurrentItem == this && _elementRadialSlider.Opacity == 0)
        {
          UpdateIcon(Icon);
        }
        else
        {
          UpdateIcon(BackIcon ?? defaultBackIcon);
        }
      }
    }
    #endregion

    #region Item icon style

    /// <summary>
    /// Gets or sets a value indicating the icon <see cref="Style"/> for the menu items.
    /// </summary>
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

    #region Color item style

    /// <summary>
    /// Gets or sets a value indicating the <see cref="Style"/> for the <see cref="C1RadialColorItem"/> items.
    /// </summary>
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

    #region Radial slider style

    /// <summary>
    /// Gets or sets a value indicating the <see cref="Style"/> for the <see cref="C1RadialNumericItem"/> items.
    /// </summary>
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

    #region Navigation Button Relative Size

    /// <summary>
    /// Gets or sets a value indicating the navigation button relative size.
    /// </summary>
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

    #region Navigation Button Style

    /// <summary>
    /// Gets or sets a value indicating a <see cref="Style"/> for the navigation <see cref="Button"/>.
    /// </summary>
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

    /// <summary>
    /// Gets or sets a value indicating the offset.
    /// </summary>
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
    private static void OnOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var menu = d as C1RadialMenu;
      var oldValue = (Point)e.OldValue;
      menu.OnOffsetChanged(oldValue);
    }

    // Moves the menu by the change in Offset rather than to it: the stored position _offset
    // already includes the previous Offset, so the old value is swapped for the new one. With
    // _offset (100,50), previous Offset (10,0) and new Offset (20,5) the menu goes to (110,55).
    private void OnOffsetChanged(Point previousOffset)
    {
      if (previousOffset != Offset)
      {
        var p = new Point(_offset.X - previousOffset.X + Offset.X, _offset.Y - previousOffset.Y + Offset.Y);
        UpdateMenuLocation(PlacementTarget, p);
      }
    }
    #endregion

    #region PlacementTarget

    /// <summary>
    /// Gets or sets a value defining a target for the nenu relative placement.
    /// </summary>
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
    private static void OnPlacementTargetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var menu = d as C1RadialMenu;
      var oldValue = (FrameworkElement)e.OldValue;
      menu.OnPlacementTargetChanged(oldValue);
    }

    private void OnPlacementTargetChanged(FrameworkElement oldValue)
    {
    }
    #endregion

    #region Tip placement

    /// <summary>
    /// Gets or sets a value representing the preferred popup placement.
    /// </summary>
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

    #region Tip template

    /// <summary>
    /// Gets or set a value representing the template used to display the tips.
    /// </summary>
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

    #region ShowTip

    /// <summary>
    /// Gets or sets a value indicating whether the tips should be shown.
    /// </summary>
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

    #region Items sector count

    /// <summary>
    /// Gets or sets a value indicating the maximum number of segments to appear in <see cref="C1RadialMenu"/> segment container <see cref="FrameworkElement"/> within <see cref="C1RadialMenu"/>'s content.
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

    #region CurrentItem

    /// <summary>
    /// Gets or sets a value representing the current item.
    /// </summary>
    public ItemsControl CurrentItem
    {
      get
      {
        return (ItemsControl)GetValue(CurrentItemProperty);
      }
      // Only this assembly can set the level, and each assignment runs OnCurrentItemChanged, which
      // maintains the navigation history.
      internal set
      {
        SetValue(CurrentItemProperty, value);
      }
    }
    // The old value is forwarded so the instance method can tell whether the move went one level
    // deeper.
    private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var menu = d as C1RadialMenu;
      if (menu != null)
      {
        menu.OnCurrentItemChanged((ItemsControl)e.OldValue);
      }
    }

    private void OnCurrentItemChanged(ItemsControl oldValue)
    {
      // Cleared on every level change so that OpenSubmenu raises ItemOpening again for the same
      // item later.
      _openingItem = null;

      // hide tip
      HideTip();

      // Returning to the menu itself drops the whole history. Moving to a child of the previous
      // level pushes that level so GoBack can return to it: top level to A (A's ParentItem is the
      // menu) pushes the menu, then A to B pushes A. Setting a popped level moves to a parent
      // rather than a child, so nothing is pushed and the stack shrinks on the way back.
      if (CurrentItem == this)
      {
        _history.Clear();
      }
      else
      {

        var newItem = CurrentItem as C1RadialMenuItem;
        if (newItem != null && newItem.ParentItem == oldValue)
        {
          _history.Push(oldValue);
        }
      }

      OnIconChanged(null);

      // Focus is taken only while expanded, so an open menu keeps keyboard focus after navigation.
      if (!IsCollapsed)
      {
        this.Focus();
      }
    }
    #endregion

    #region BackIcon

    /// <summary>
    /// Gets or sets a value indicating a back icon for a navigation button for submenu. If the value is not set a default "go back" icon will appear.
    /// </summary>
    public object BackIcon
    {
      get
      {
        return GetValue(BackIconProperty);
      }
      set
      {
        SetValue(BackIconProperty, value);
      }
    }

    #endregion

    #region .ctors
    /// <summary>
    /// Initializes a new instance of the <see cref="C1RadialMenu"/> class.
    /// </summary>    
    public C1RadialMenu()
    {
      _needUpdatemenuLocation = true;
      // Builds the built-in back glyph used whenever BackIcon is null: a single symbol-font
      // character with a small negative bottom margin.
      var textBlock = new TextBlock();
      textBlock.Text = ((char)223).ToString();
      textBlock.FontSize = 18;
      textBlock.FontFamily = new FontFamily("Wingdings");
      textBlock.Margin = new Thickness(0, 0, 0, -4);
      defaultBackIcon = textBlock;
      // The history stack and the check-group map are created here, so navigation and group
      // registration never meet a null collection, even before the template is applied.
      _history = new Stack<ItemsControl>();
      _checkGRoups = new Dictionary<string, List<C1RadialMenuItem>>();


      // Selects the default style keyed by this type, which supplies the template that
      // OnApplyTemplate reads.
      DefaultStyleKey = typeof(C1RadialMenu);
      SetCustomDefaultValues();
    }
    #endregion

    #region ApplyTemplate
    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
    /// </summary>
    protected override void OnApplyTemplate()
    {
      OnBeforeApplyTemplate();

      var errors = string.Empty;

      base.OnApplyTemplate();
      // Set before the parts are read because part initializers, such as the positioning panel's,
      // call OnAutoCollapseChanged, which does nothing unless this is true; it is reset below if
      // any problem was recorded.
      _isLoaded = true;

      // Each part is initialized only if found, so a missing part leaves its field null and is
      // reported through errors rather than failing inside an initializer.
      _elementContextMenuPopup = GetTemplateChild<Popup>(ContextMenuPopupElementName, true, ref errors);
      if (_elementContextMenuPopup != null)
      {
        InitializeContextMenuPopupPart();
      }
      _elementCurrentItemPresenter = GetTemplateChild<C1RadialMenuItemsPresenter>(CurrentItemPresenterElementName, true, ref errors);
      if (_elementCurrentItemPresenter != null)
      {
        InitializeCurrentItemPresenterPart();
      }
      _elementColorPresenter = GetTemplateChild<C1RadialColorItemsPresenter>(ColorPresenterElementName, true, ref errors);
      if (_elementColorPresenter != null)
      {
        InitializeColorPresenterPart();
      }
      _elementRadialSlider = GetTemplateChild<C1RadialSlider>(RadialSliderElementName, true, ref errors);
      if (_elementRadialSlider != null)
      {
        InitializeRadialSliderPart();
      }
      _elementCurrentItemRing = GetTemplateChild<C1RadialBackgroundPresenter>(CurrentItemRingElementName, false, ref errors);
      if (_elementCurrentItemRing != null)
      {
        InitializeCurrentItemRingPart();
      }
      _elementItemsContainer = GetTemplateChild<FrameworkElement>(ItemsContainerElementName, true, ref errors);
      if (_elementItemsContainer != null)
      {
        InitializeItemsContainerPart();
      }
      // MainPanel needs no setup of its own; UpdateMenuLocation places it with Canvas.SetTop and
      // Canvas.SetLeft.
      _elementMainPanel = GetTemplateChild<Grid>(MainPanelElementName, true, ref errors);
      _elementNavigationButton = GetTemplateChild<Button>(NavigationButtonElementName, true, ref errors);
      if (_elementNavigationButton != null)
      {
        InitializeNavigationButtonPart();
      }
      _elementPositioningPanel = GetTemplateChild<Canvas>(PositioningPanelElementName, true, ref errors);
      if (_elementPositioningPanel != null)
      {
        InitializePositioningPanelPart();
      }
      _elementToolTip = GetTemplateChild<ToolTip>(ToolTipElementName, true, ref errors);
      if (_elementToolTip != null)
      {
        InitializeToolTipPart();
      }

      // The storyboards are passed as optional; where a field stays null, Expand, Collapse,
      // SetCurrentItem and GoBack switch visibility or opacity directly instead of animating.
      _elementExpand = GetTemplateChild<Storyboard>(ExpandElementName, false, ref errors);
      _elementCollapse = GetTemplateChild<Storyboard>(CollapseElementName, false, ref errors);
      _elementSubmenuOpen = GetTemplateChild<Storyboard>(SubmenuOpenElementName, false, ref errors);
      _elementSubmenuClose = GetTemplateChild<Storyboard>(SubmenuCloseElementName, false, ref errors);
      _elementColorSubmenuOpen = GetTemplateChild<Storyboard>(ColorSubmenuOpenElementName, false, ref errors);
      _elementColorSubmenuClose = GetTemplateChild<Storyboard>(ColorSubmenuCloseElementName, false, ref errors);
      _elementRadialSliderOpen = GetTemplateChild<Storyboard>(RadialSliderOpenElementName, false, ref errors);
      _elementRadialSliderClose = GetTemplateChild<Storyboard>(RadialSliderCloseElementName, false, ref errors);


      // Any recorded problem marks the control unloaded, which stops Show's positioning, Hide and
      // UpdateMenuLocation from acting. Without a template it returns quietly, in the designer the
      // problems are ignored, and otherwise the exception lists every problem found.
      if (!string.IsNullOrEmpty(errors))
      {
        _isLoaded = false;
        if (Template == null)
        {
          return;
        }
        if (!PlatformIndependent.IsInDesignMode(this))
        {
          throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1RadialMenu.\nDetails: {0}", errors));
        }
      }
      else
      {
        OnAfterApplyTemplate();
      }
    }

    // Looks up a named part, passes it to ApplyTemplateHelper.VerifyTemplateChild with the
    // required flag so problems can be appended to errors, and returns it cast to T, which is null
    // for a missing part or a part of another type.
    private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
    {
      var child = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
      return child as T;
    }

    // Same pattern as GetTemplateChild<T>, but reads an entry from root's resource dictionary and
    // labels it as a resource.
    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
    {
      var resource = root.Resources[resourceName];
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
      return resource as T;
    }

    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }
    #endregion

    #region overrides

    internal virtual void OnKeyDown(C1KeyEventArgs e)
    {
      // Escape unwinds one step per press: back one level while history remains, then collapse,
      // then hide.
      if (e.Key == VirtualKey.Escape)
      {
        if (_history.Count > 0)
        {
          GoBack();
          e.Handled = true;
        }
        else if (!this.IsCollapsed)
        {
          Collapse();
          e.Handled = true;
        }
        else
        {
          Hide();
          e.Handled = true;
        }
      }
      else if (e.Key == VirtualKey.Enter && _elementNavigationButton.IsPointerOver)
      {
        if (_history.Count > 0)
        {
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
        // HandleKey returns the item to highlight next; only a non-null result counts as handled,
        // and a null result lets the key fall through to the AutoCollapse check below.
        C1RadialMenuItem newHighlightedItem = HighlightedItem.HandleKey(e.Key);
        if (newHighlightedItem != null)
        {
          newHighlightedItem.IsHighlighted = true;
          e.Handled = true;
        }
      }

      // With AutoCollapse on, any key the menu did not use collapses it and returns focus to the
      // placement target when that is a Control.
      if (!e.Handled && AutoCollapse)
      {
        Collapse();
        if (PlacementTarget != null && PlacementTarget is Control)
        {
          ((Control)PlacementTarget).Focus();
        }
      }
    }
    #endregion overrides

    #region public methods

    /// <summary>
    /// Shows the context menu.
    /// </summary>
    /// <param name="placementTarget">An <see cref="FrameworkElement"/> that defines a placement target for the context menu placement.</param>
    /// <param name="offset">A <see cref="Point"/> that defines the offset from the upper left corner of the placement target.</param>
    public void Show(FrameworkElement placementTarget, Point offset)
    {
      Show(placementTarget, offset, false);
    }

    /// <summary>
    /// Shows the context menu in either expanded or collapsed state.
    /// </summary>
    /// <param name="placementTarget">An <see cref="FrameworkElement"/> that defines a placement target for the context menu placement.</param>
    /// <param name="offset">A <see cref="Point"/> that defines the offset from the upper left corner of the placement target.</param>
    /// <param name="expand">A value indicating whether the menu must be opened in expanded state.</param>
    /// <exception cref="System.InvalidOperationException"></exception>
    public void Show(FrameworkElement placementTarget, Point offset, bool expand)
    {
      // PlacementTarget is stored before Opening so handlers can read it; a collapsed or
      // never-navigated menu restarts at the top level, while an expanded one keeps its current
      // level.
      PlacementTarget = placementTarget;
      if (this.IsCollapsed || CurrentItem == null)
      {
        CurrentItem = this;
      }

      var args = new CancelEventArgs() { Cancel = false };
      OnOpening(args);

      if (!args.Cancel)
      {
        // Only a menu that is in no tree yet is attached: it joins the target if that is a Panel,
        // else the first Panel among its children, else among its ancestors, and falls back to a
        // new Popup when no panel is found or the panel refuses the child.
        if (this.Parent == null && Windows.UI.Xaml.Media.VisualTreeHelper.GetParent(this) == null)
        {
          //create elements
          FrameworkElement par = placementTarget ?? this._root ?? Window.Current.Content as FrameworkElement;
          // find first panel
          Panel panel = par as Panel;
          if (panel == null)
          {
            panel = par.GetChildren<Panel>().FirstOrDefault();
          }
          if (panel == null)
          {
            var parents = par.GetAllParents();
            panel = parents.FirstOrDefault(fe => fe is Panel) as Panel;
          }

          if (panel != null)
          {
            // Adding a child can throw; the catch sends such cases to the Popup path instead of
            // failing Show.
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
            Popup p = new Popup();
            p.FlowDirection = this.FlowDirection;
            p.Child = this;

            // The popup opens only when the control is visible.
            p.IsOpen = this.Visibility == Visibility.Visible;
          }
          // Applying the template right after attaching makes _isLoaded and the parts available
          // for the positioning below on the first Show.
          ApplyTemplate();
        }

        if (this._isLoaded)
        {
          OnAutoCollapseChanged(false);
          if (this._needsInitialization)
          {
            this._needsInitialization = false;
          }
          // The inner popup mirrors Visibility, so for a hidden control UpdateMenuLocation only
          // records the target and offset.
          this._elementContextMenuPopup.IsOpen = Visibility == Visibility.Visible;

          // sync current IsHitTestVisible state
          this._elementMainPanel.IsHitTestVisible = this.IsHitTestVisible;

          // The point is shifted by Offset and raised by half the control's Height, so offset sets
          // the menu's vertical centre: Height 300, offset (50,200) and Offset (0,0) give (50,50).
          // The stored _offset therefore includes Offset, which OnOffsetChanged relies on.
          offset.X += Offset.X;
          offset.Y += Offset.Y - this.Height / 2;
          UpdateMenuLocation(placementTarget, offset);

          // Cleared so the next right tap on the canvas can move or collapse the menu instead of
          // only resetting this flag.
          _isMousePosDirty = false;

          OnOpened(new EventArgs());
        }
      }

      // Expand is requested only after Opened, so Expanding and Expanded follow the Opening/Opened
      // pair.
      if (expand && !args.Cancel)
      {
        Expand();
      }
    }

    /// <summary>
    /// Hides the context menu.
    /// </summary>
    public void Hide()
    {
      // Only a loaded, open menu can be hidden, and a cancelled Closing leaves it fully open.
      // Collapse runs first, so Collapsing fires before Closed; with a Collapse storyboard,
      // Collapsed can follow Closed because it waits for the animation or its timer.
      if (this._isLoaded && this._elementContextMenuPopup.IsOpen)
      {
        var args = new CancelEventArgs() { Cancel = false };
        OnClosing(args);
        if (!args.Cancel)
        {
          //close menu
          Collapse();
          // While set, the next right tap seen with the popup open only clears this flag rather
          // than moving or collapsing the menu.
          _isMousePosDirty = true;

          this._elementContextMenuPopup.IsOpen = false;
          OnClosed(new EventArgs());
        }
      }
    }
    /// <summary>
    /// Expands the menu if not expanded.
    /// </summary>
    public void Expand()
    {
      // A no-op unless collapsed, so repeated calls raise Expanding only once.
      if (!IsCollapsed)
      {
        return;
      }
      var args = new CancelEventArgs() { Cancel = false };
      OnExpanding(args);

      if (!args.Cancel)
      {
        // Without an Expand storyboard the items container is simply shown; each item then plays
        // its own enter animation either way.
        if (_elementExpand != null)
        {
          _elementExpand.Begin();
        }
        else
        {
          _elementItemsContainer.Visibility = Visibility.Visible;
        }

        foreach (var item in MenuItems)
        {
          item.AnimateEnter();
        }

        this.Focus();
        // IsCollapsed flips right away rather than when the storyboard ends, so a Collapse during
        // the expand animation is accepted.
        IsCollapsed = false;

        OnAutoCollapseChanged(false);

        OnExpanded(new EventArgs());
        // Requires CurrentItem to be set, as Show does, because the ring is bound to the current
        // level's items.
        UpdateRing();
      }
    }
    /// <summary>
    /// Collapses the menu.
    /// </summary>
    public void Collapse()
    {
      if (IsCollapsed)
      {
        return;
      }

      var args = new CancelEventArgs() { Cancel = false };
      OnCollapsing(args);

      if (!args.Cancel)
      {
        // The button shows the top-level Icon at once, although the levels are unwound only when
        // the handler below runs.
        _elementNavigationButton.Content = this.Icon;

        // The completion handler reuses args: after a non-cancelled Collapsing its Cancel is
        // false, and the first run of the handler sets it so any later run returns at once.
        EventHandler<object> handler = null;
        handler = delegate(object s, object e)
        {
          if (_elementCollapse != null)
          {
            _elementCollapse.Completed -= handler;
          }
          if (s is DispatcherTimer)
          {
            ((DispatcherTimer)s).Stop();
            ((DispatcherTimer)s).Tick -= handler;
          }
          // prevent executing handler twice
          if (args.Cancel) return;
          args.Cancel = true;

          // IsCollapsed is set before unwinding, so GoBack jumps the colour and slider close
          // storyboards to their end and SetCurrentItem switches levels without the submenu
          // storyboards.
          IsCollapsed = true;
          // An open colour presenter or slider is closed first, because GoBack always handles
          // those before popping the history.
          if (_elementRadialSlider.Opacity != 0 || _elementColorPresenter.Opacity != 0)
          {
            GoBack();
          }
          // Each GoBack pops one level. The loop ends when the history is empty, or when an
          // ItemClosing handler cancelled the closing of the colour presenter or slider above,
          // which GoBack would otherwise retry without end.
          while (_history.Count > 0 && _elementRadialSlider.Opacity == 0 && _elementColorPresenter.Opacity == 0)
          {
            GoBack();
          }

          OnAutoCollapseChanged(false);

          // Clears the highlight so a later expand starts with no item marked.
          HighlightedItem = null;

          OnCollapsed(new EventArgs());
        };

        // The handler is attached both to the storyboard's Completed event and to a 500 ms timer,
        // so completion runs even if Completed never arrives; whichever fires first does the work
        // and the timer stops itself when it ticks.
        if (_elementCollapse != null)
        {
          _elementCollapse.Completed += handler;
          DispatcherTimer timer = new DispatcherTimer();
          timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
          timer.Tick += handler;
          timer.Start();
          _elementCollapse.Begin();
        }
        else
        {
          // Without a Collapse storyboard the container is hidden and completion runs
          // synchronously, so Collapsed fires before Collapse returns.
          _elementItemsContainer.Visibility = Visibility.Collapsed;
          handler(this, null);
        }
      }
    }
    #endregion

    #region handlers
    #region callbacks
    #endregion

    #region private UI handlers

    private void _elementPositioningPanel_Tapped(object sender, C1TappedEventArgs e)
    {
      // Hit-tests the tap point against this menu's visuals; a tap that reaches no Ellipse of the
      // menu is treated as outside and collapses it.
      var element = VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(null), this).Where(uie => uie is Ellipse).FirstOrDefault() as Ellipse;
      if (element == null)
      {
        Collapse();
      }
    }

    private void _elementPositioningPanel_RightTapped(object sender, C1TappedEventArgs e)
    {
      // A right tap whose source lies inside the positioning canvas is ignored. Otherwise, when
      // the root hit test at the tap point includes PlacementTarget, the menu moves to that point
      // relative to the target, keeping its expanded state but dropping its highlight; anywhere
      // else it collapses. Any exception from the hit test or the transforms is swallowed.
      if (!_isMousePosDirty)
      {
        try
        {
          var allParents = (e.OriginalSource != null && e.OriginalSource is FrameworkElement)
            ? (e.OriginalSource as FrameworkElement).GetParents(true)
            : (IEnumerable<FrameworkElement>)null;

          if (allParents != null && allParents.Contains(this._elementPositioningPanel))
            return;

          if (this._root.HitTestProjectionWorkaround(e.GetPosition(this._root)).Contains(PlacementTarget))
          {
            var p = e != null ? e.GetPosition(PlacementTarget) : new Point();
            HighlightedItem = null;
            UpdateMenuLocation(PlacementTarget, p);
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
      else
      {
        // After Hide, the first right tap seen while the popup is open again only clears the flag;
        // later ones reposition or collapse.
        if (_elementContextMenuPopup.IsOpen)
        {
          _isMousePosDirty = false;
        }
      }
    }

    #endregion private UI handlers
    #endregion handlers

    #region implementation

    #region position helpers

    // Clamps the menu's top-left point so the main panel's desired size fits inside the root:
    // negative coordinates become 0, and overflow past the bottom or right edge pulls the point
    // back. With a root of 800×600 and a panel of 300×300, (700,-20) becomes (500,0). Top is
    // clamped before bottom, so a panel taller than the root ends with a negative Y aligned to the
    // bottom.
    private void UpdateOffset(ref Point offset)
    {
      // An open panel with no measured size yet leaves the point as given and only sets
      // _needUpdatemenuLocation.
      if (_elementMainPanel.DesiredSize.Height == 0 && _elementMainPanel.DesiredSize.Width == 0 && _elementContextMenuPopup.IsOpen)
      {
        _needUpdatemenuLocation = true;
        return;
      }

      var p = offset;
      if (p.Y < 0)
      {
        p.Y = 0;
      }
      if (p.Y + _elementMainPanel.DesiredSize.Height > _root.ActualHeight)
      {
        p.Y = _root.ActualHeight - _elementMainPanel.DesiredSize.Height;
      }

      if (p.X < 0)
      {
        p.X = 0;
      }

      // In a direction flipped against the parent, X is measured from the right edge, so the test
      // uses the control's Width instead of the panel's desired width.
      if (IsRigthToLeft)
      {
        if (_root.ActualWidth - p.X - this.Width < 0)
          p.X = _root.ActualWidth - this.Width;
      }
      else
      {
        if (p.X + _elementMainPanel.DesiredSize.Width > _root.ActualWidth)
        {
          p.X = _root.ActualWidth - _elementMainPanel.DesiredSize.Width;
        }
      }
      offset.X = p.X;
      offset.Y = p.Y;
    }

    // True only when this control is right-to-left and its logical parent is not, i.e. the
    // direction flips at the menu; without a FrameworkElement parent it falls back to the
    // control's own FlowDirection.
    private bool IsRigthToLeft
    {
      get
      {
        var par = Parent as FrameworkElement;
        if (par != null)
        {
          return par.FlowDirection != FlowDirection.RightToLeft && this.FlowDirection == FlowDirection.RightToLeft;
        }
        return this.FlowDirection == FlowDirection.RightToLeft;
      }
    }

    // Positions the main panel on the full-window canvas at offset relative to placementTarget, or
    // to the root when that is null. Target and offset are stored even while closed, so a root
    // resize or an Offset change can re-place the menu later with the same values.
    private void UpdateMenuLocation(FrameworkElement placementTarget, Point offset)
    {
      if (_isLoaded && _elementContextMenuPopup.IsOpen)
      {
        // The inner popup is moved back by the menu's own position in the visual root, so canvas
        // coordinates become root coordinates wherever the menu is attached: a menu at (40,30)
        // gets a translate of (-40,-30). In right-to-left layout the translate also adds the
        // control's Width.
        var menuRoot = this.C1TransformToVisual(this.C1GetRootVisual()).Transform(new Point());
        if (this.FlowDirection == FlowDirection.RightToLeft)
        {
          _elementContextMenuPopup.RenderTransform = new TranslateTransform() { X = -menuRoot.X + this.Width, Y = -menuRoot.Y };
        }
        else
        {
          _elementContextMenuPopup.RenderTransform = new TranslateTransform() { X = -menuRoot.X, Y = -menuRoot.Y };
        }

        var ph = placementTarget ?? this._root;
        _elementPositioningPanel.FlowDirection = this.FlowDirection;

        _elementPositioningPanel.Width = _root.ActualWidth;
        _elementPositioningPanel.Height = _root.ActualHeight;
        var rootOffset = ph.C1TransformToVisual(_root).Transform(new Point());

        // The target's origin in the root is added to offset: a target at (200,100) with offset
        // (10,20) gives (210,120). When the direction flips at the menu, X is measured from the
        // right edge instead, so a root 800 wide gives 590.
        var p = new Point(offset.X + rootOffset.X, offset.Y + rootOffset.Y);
        if (IsRigthToLeft)
        {
          p.X = _root.ActualWidth - p.X;
        }
        else if (this.FlowDirection == FlowDirection.RightToLeft)
        {
          // With both menu and parent right-to-left, X becomes root width plus offset minus the
          // target's X, e.g. 800 + 10 - 200 = 610.
          p.X = _root.ActualWidth + offset.X - rootOffset.X;
        }

        UpdateOffset(ref p);

        Canvas.SetTop(_elementMainPanel, p.Y);
        Canvas.SetLeft(_elementMainPanel, p.X);
      }

      // Keeps the property in step with targets passed from right taps and Offset changes as well
      // as from Show.
      PlacementTarget = placementTarget;
      _offset = offset;
    }
    #endregion

    #region icons

    // Built once in the constructor and reused whenever BackIcon is null.
    private TextBlock defaultBackIcon;
    // In the designer the content is set directly; at run time the assignment is handed to
    // PlatformIndependent.C1BeginInvoke.
    private void UpdateIcon(object newValue)
    {
      if (PlatformIndependent.IsInDesignMode(this))
      {
        _elementNavigationButton.Content = newValue;
      }
      else
      {
        PlatformIndependent.C1BeginInvoke(this, delegate { _elementNavigationButton.Content = newValue; });
      }
    }
    #endregion

    #region Hide and show tips
    // Created in InitializeToolTipPart during the same template step that sets _elementToolTip, so
    // the tip methods use it whenever the tooltip part exists.
    private DispatcherTimer _tipCloseDelayTimer;

    internal void ShowTip(C1RadialMenuItem item)
    {
      // Nothing is shown for a missing tip or a whitespace-only string. Colour items tint the tip
      // with their own Brush and Foreground, and any other item clears those values so a tint does
      // not carry over to the next tip.
      if (this.ShowToolTip && _elementToolTip != null && item.ToolTipInternal != null)
      {
        if (item.ToolTipInternal is string && string.IsNullOrEmpty(((string)item.ToolTipInternal).Trim())) return;
        // Stopping the close timer cancels a HideTip issued just before, so moving between items
        // keeps the tip open with the new content.
        _tipCloseDelayTimer.Stop();
        _elementToolTip.Content = item.ToolTipInternal;
        if (item is C1RadialColorItem)
        {
          _elementToolTip.Background = ((C1RadialColorItem)item).Brush;
          _elementToolTip.Foreground = ((C1RadialColorItem)item).Foreground;
        }
        else
        {
          _elementToolTip.ClearValue(ToolTip.BackgroundProperty);
          _elementToolTip.ClearValue(ToolTip.ForegroundProperty);
        }
        ShowTip();
      }
    }
    internal void ShowTip(string tip)
    {
      // Text variant of the item overload: the text is trimmed and the tip always uses the default
      // colours.
      if (ShowToolTip && _elementToolTip != null && !string.IsNullOrEmpty(tip))
      {
        _tipCloseDelayTimer.Stop();
        _elementToolTip.Content = tip.Trim();
        _elementToolTip.ClearValue(ToolTip.BackgroundProperty);
        _elementToolTip.ClearValue(ToolTip.ForegroundProperty);
        ShowTip();
      }
    }

    private void ShowTip()
    {
      _elementToolTip.IsOpen = true;
    }

    // Closing is deferred to the 10 ms timer; a tip that is closed or already closing is left
    // alone, so repeated calls do not restart the delay.
    internal void HideTip()
    {
      if (_elementToolTip != null)
      {
        if (_elementToolTip.IsOpen == true && !_tipCloseDelayTimer.IsEnabled)
        {
          _tipCloseDelayTimer.Start();
        }
      }
    }

    #endregion
    #region navigation

    internal void OpenSubmenu(C1RadialMenuItem item)
    {
      // Only items with children that are not already the current level open. The same item is not
      // opened again while it is still _openingItem, i.e. until the level changes, except colour
      // and numeric items, which never change CurrentItem and so must be allowed to reopen.
      if (item.HasItems && CurrentItem != item)
      {
        if (_openingItem != item || _openingItem is C1RadialColorItem || _openingItem is C1RadialNumericItem)
        {
          CancelSourceEventArgs args = new CancelSourceEventArgs() { Source = item };
          OnItemOpening(args);
          if (!args.Cancel)
          {
            // Set before SetCurrentItem because an animated level change assigns CurrentItem
            // later, and repeat requests in between must be ignored.
            _openingItem = item;
            SetCurrentItem(item);

            // Fires as soon as SetCurrentItem returns, which can be before an animated level
            // change has finished.
            OnItemOpened(new SourcedEventArgs() { Source = args.Source });
          }
        }
      }
    }

    /// <summary>
    /// Navigates back.
    /// </summary>
    public void GoBack()
    {
      // GoBack closes one layer per call in a fixed order: the colour presenter if visible, else
      // the radial slider, else the previous level from the history. Opacity 0 is what marks the
      // presenter and the slider as closed.
      if (_elementColorPresenter.Opacity != 0)
      {
        var args = new CancelSourceEventArgs() { Source = _elementColorPresenter.CurrentItem };
        OnItemClosing(args);

        if (!args.Cancel)
        {
          if (_elementColorSubmenuClose != null)
          {
            _elementColorSubmenuClose.Begin();
            // While collapsed the close storyboard jumps to its end, so the presenter is hidden
            // without animating.
            if (IsCollapsed)
            {
              _elementColorSubmenuClose.SkipToFill();
            }
          }
          else
          {
            _elementColorPresenter.Opacity = 0;
            _elementCurrentItemPresenter.Visibility = Visibility.Visible;
          }
          _elementColorPresenter.IsHitTestVisible = false;
          OnItemClosed(new SourcedEventArgs() { Source = args.Source });
          // The button keeps the back icon unless the menu is at its top level, since closing an
          // overlay does not change CurrentItem.
          UpdateIcon(CurrentItem != this ? this.BackIcon ?? this.defaultBackIcon : this.Icon);
        }
      }
      else if (_elementRadialSlider.Opacity != 0)
      {
        var args = new CancelSourceEventArgs() { Source = _elementRadialSlider.RadialNumericItem };
        OnItemClosing(args);

        if (!args.Cancel)
        {
          if (_elementRadialSliderClose != null)
          {
            _elementRadialSliderClose.Begin();
            if (IsCollapsed)
            {
              _elementRadialSliderClose.SkipToFill();
            }
          }
          else
          {
            _elementCurrentItemPresenter.Visibility = Visibility.Visible;
            _elementRadialSlider.Opacity = 0;
          }
          _elementRadialSlider.IsHitTestVisible = false;
          OnItemClosed(new SourcedEventArgs() { Source = args.Source });
          UpdateIcon(CurrentItem != this ? this.BackIcon ?? this.defaultBackIcon : this.Icon);
        }
      }
      else if (_history.Count > 0)
      {
        // ItemClosing and ItemClosed report the level being left, not the one returned to.
        ItemsControl oldValue = _history.Pop();
        if (oldValue != null)
        {
          var args = new CancelSourceEventArgs() { Source = this.CurrentItem };
          OnItemClosing(args);

          if (!args.Cancel)
          {
            SetCurrentItem(oldValue);

            OnItemClosed(new SourcedEventArgs() { Source = args.Source });
          }
        }
      }
    }

    // Binds the optional ring to the items of the current level; Expand calls it, and so does the
    // end of a level change that uses SubmenuClose.
    private void UpdateRing()
    {
      if (_elementCurrentItemRing != null)
      {
        _elementCurrentItemRing.ItemsSource = CurrentItem.Items;
      }
    }

    // Handles three kinds of target: a colour item fills and shows the colour presenter, a numeric
    // item loads the radial slider, and anything else becomes the new CurrentItem. Colour and
    // numeric items leave CurrentItem and the history untouched, which is why GoBack closes their
    // overlays before popping a level.
    private void SetCurrentItem(ItemsControl newValue)
    {
      if (newValue is C1RadialColorItem)
      {
        _elementColorPresenter.CurrentItem = newValue;
        _elementColorPresenter.ItemsSource = newValue.Items;
        _elementColorPresenter.IsHitTestVisible = true;
        // While collapsed, or with no ColorSubmenuOpen storyboard, the presenter is shown at once
        // by hiding the level's items; a storyboard that is already running is not restarted.
        if (!IsCollapsed && _elementColorSubmenuOpen != null)
        {
          if (_elementColorSubmenuOpen.GetCurrentState() != ClockState.Active)
          _elementColorSubmenuOpen.Begin();
        }
        else
        {
          _elementCurrentItemPresenter.Visibility = Visibility.Collapsed;
          _elementColorPresenter.Opacity = 1;
        }
        UpdateIcon(this.BackIcon ?? this.defaultBackIcon);
      }
      else if (newValue is C1RadialNumericItem)
      {
        // The slider takes the numeric item and becomes hit-testable, and the button switches to
        // the back icon as for any submenu.
        _elementRadialSlider.RadialNumericItem = (C1RadialNumericItem)newValue;

        HideTip();
        if (_elementRadialSliderOpen != null)
        {
          _elementRadialSliderOpen.Begin();
        }
        else
        {
          _elementCurrentItemPresenter.Visibility = Visibility.Collapsed;
          _elementRadialSlider.Opacity = 1;
        }
        _elementRadialSlider.IsHitTestVisible = true;
        UpdateIcon(this.BackIcon ?? this.defaultBackIcon);
      }
      else
      {
        // An expanded menu with a SubmenuClose storyboard animates the change: the old level
        // closes, then Cleanup runs, CurrentItem changes and SubmenuOpen plays, and the ring is
        // rebound when that ends. Otherwise the change below is immediate.
        if (!IsCollapsed && _elementSubmenuClose != null)
        {
          // The close handler is attached both to Completed and to a 500 ms timer, as in Collapse;
          // handlerHandled keeps its work to one run.
          bool handlerHandled = false;
          EventHandler<object> handler = null;
          handler = delegate(object s, object e)
          {
            _elementSubmenuClose.Completed -= handler;

            if (s is DispatcherTimer)
            {
              ((DispatcherTimer)s).Stop();
              ((DispatcherTimer)s).Tick -= handler;
            }
            if (handlerHandled) return;
            handlerHandled = true;

            // Cleanup reads CurrentItem, so it has to run before CurrentItem moves on to reset the
            // level being left.
            Cleanup();

            CurrentItem = newValue;

            if (_elementSubmenuOpen != null)
            {
              // handler1Handled makes the ring update run at most once after the open storyboard.
              bool handler1Handled = false;
              EventHandler<object> handler1 = null;
              handler1 = delegate(object s1, object e1)
              {
                _elementSubmenuOpen.Completed -= handler1;

                if (s is DispatcherTimer)
                {
                  ((DispatcherTimer)s).Stop();
                  ((DispatcherTimer)s).Tick -= handler1;
                }

                if (handler1Handled) return;
                handler1Handled = true;
                UpdateRing();
              };

              _elementSubmenuOpen.Completed += handler1;
              var openTimer = new DispatcherTimer();
              openTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
              openTimer.Tick += handler;
              openTimer.Start();

              _elementSubmenuOpen.Begin();
            }
            else
            {
              UpdateRing();
            }
          };
          _elementSubmenuClose.Completed += handler;
          var timer = new DispatcherTimer();
          timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
          timer.Tick += handler;
          timer.Start();

          _elementSubmenuClose.Begin();
        }
        else
        {
          // Cleanup must run while CurrentItem is still the level being left.
          Cleanup();
          CurrentItem = newValue;
        }
      }
    }

    // Clears the highlight and resets every item container of the current level: a
    // C1RadialMenuItem's MenuItems or, at the top level, this menu's own; any other CurrentItem
    // only loses its highlight.
    private void Cleanup()
    {
      HighlightedItem = null;
      if (CurrentItem is C1RadialMenuItem)
      {
        foreach (var item in ((C1RadialMenuItem)CurrentItem).MenuItems)
        {
          item.Cleanup();
        }
      }
      else
      {
        if (CurrentItem == this)
        {
          foreach (var item in this.MenuItems)
          {
            item.Cleanup();
          }
        }
      }
    }
    #endregion

    #region auxilary
    // Window content captured in OnAfterApplyTemplate; it bounds the positioning and is the base
    // for right-tap hit tests.
    private FrameworkElement _root;
    // Last offset passed to UpdateMenuLocation, relative to PlacementTarget and including Offset
    // when it came from Show; reused when the root resizes.
    private Point _offset;
    internal bool isLeftMouseButtonDown = false;
    private bool _needsInitialization;
    // Set by Hide and cleared by Show or by the first right tap while open; while set, right taps
    // on the canvas neither move nor collapse the menu.
    private bool _isMousePosDirty;
    private C1RadialMenuItem _highlightedItem;

    #endregion
    #region overrides

    // Set by the constructor and by UpdateOffset when the panel has no measured size yet.
    private bool _needUpdatemenuLocation;
    #endregion overrides

    #region grouping
    // Radio-style grouping: when a grouped item becomes checked, every other checked item
    // registered under the same GroupName is unchecked. Unchecking, or an item without a group,
    // changes nothing.
    internal void UpdateGroupChecks(C1RadialMenuItem checkedItem) {
        if (!string.IsNullOrEmpty(checkedItem.GroupName) && checkedItem.IsChecked)
        {
          List<C1RadialMenuItem> checks = null;
          if (_checkGRoups.TryGetValue(checkedItem.GroupName, out checks))
          {
            foreach (var ch in checks)
            {
              if (ch.IsChecked && ch != checkedItem)
              {
                ch.IsChecked = false;
              }
            }
          }
        }
    }

    // Keeps _checkGRoups in step with an item's GroupName: it is removed from the old group's
    // list, which is deleted once empty, and appended to the new one, which is created on first
    // use. Null or empty names stand for no group, and the list does not check for an item added
    // twice.
    internal void MoveToGroupName(string oldGroup, string newGroup, C1RadialMenuItem item)
    {
      List<C1RadialMenuItem> items;
      if (!string.IsNullOrEmpty(oldGroup) && _checkGRoups.TryGetValue(oldGroup, out items))
      {
        items.Remove(item);
        if (items.Count == 0)
        {
          _checkGRoups.Remove(oldGroup);
        }
      }
      if (!string.IsNullOrEmpty(newGroup))
      {
        if (!_checkGRoups.ContainsKey(newGroup))
        {
          _checkGRoups.Add(newGroup, new List<C1RadialMenuItem>());
        }
        _checkGRoups[newGroup].Add(item);
      }
    }

    // Levels to return to, the top being the parent of CurrentItem; pushed in
    // OnCurrentItemChanged, popped by GoBack and cleared at the top level.
    private Stack<ItemsControl> _history;
    // Item whose opening is in progress or last completed; cleared on each CurrentItem change.
    private C1RadialMenuItem _openingItem;
    // Maps a GroupName to the items registered under it; an entry exists only while its list is
    // non-empty.
    private Dictionary<string, List<C1RadialMenuItem>> _checkGRoups;

    #endregion
    // On any change, sets ParentItem of every top-level C1RadialMenuItem to this menu before the
    // base handling; OnCurrentItemChanged compares ParentItem to decide whether to push history.
    protected override void OnItemsChanged(object e)
    {
      foreach (var item in this.Items)
      {
        var cRadialItem = item as C1RadialMenuItem;
        if (cRadialItem != null)
        {
          cRadialItem.ParentItem = this;
        }
      }
      base.OnItemsChanged(e);
    }
    #endregion
    #region events

    #endregion
  }
}
