/*
 * Lays out toolbar items in a row or column and moves items that do not fit into an overflow
 * dropdown, shown either as a panel of re-hosted items or as a context menu. MeasureOverride does
 * the work on every layout pass: it measures each item container, sets First/Middle/Last/Alone
 * visual states, and collapses containers once the running size plus the dropdown button would
 * reach the available size. The overflowed items are kept in overItems between passes, so each
 * pass can compare its result with the previous one and raise OverflowItemAdded or
 * OverflowItemRemoved. OnApplyTemplate must run first: until the "overflow" part is found,
 * measuring only returns the available size.
 */
namespace C1.WPF.Toolbar
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Media;

    [LicenseProvider]
    public class C1ToolbarStrip : ItemsControl
    {
        #region ** fields
        /// <summary>
        /// Hosts the overflowed items in Panel mode. The constructor creates a horizontal
        /// StackPanel, and the OverflowPanel template replaces it. If it is null, overflowed items
        /// are collapsed but shown nowhere.
        /// </summary>
        private Panel overflowPanel;
        private ContextMenu menu;
        private C1ToolbarDropDown overflow;
        private Grid root;
        /// <summary>
        /// Items that overflowed in the latest measure pass. The next pass copies it to find which
        /// items entered or left the overflow. OnApplyTemplate uses it to detach those items from
        /// their host panels.
        /// </summary>
        private List<object> overItems = new List<object>();
        /// <summary>
        /// Cached size of the overflow dropdown. Zero in both dimensions means it has not been
        /// measured yet. After that it only grows to the dropdown's actual size and never shrinks.
        /// </summary>
        private Size ddsize = new Size();
        /// <summary>
        /// Kept in step by the menu's Opened and Closed handlers, so MeasureOverride knows whether
        /// it must close the menu.
        /// </summary>
        private bool isMenuOpen = false;
        #endregion ** fields

        #region ** events
        public event EventHandler OverflowItemAdded;
        public event EventHandler OverflowItemRemoved;
        #endregion ** events

        #region ** properties
        /// <summary>
        /// Gets or sets the value indicates the overflow mode when 
        /// the toolbar strip items take more space then it is available.
        /// </summary>
        public ToolbarOverflow Overflow
        {
            // Changes go through OnOverflowChanged, which invalidates measure so items are
            // redistributed.
            get { return (ToolbarOverflow)GetValue(OverflowProperty); }
            set { SetValue(OverflowProperty, value); }
        }

        /// <summary>
        /// Gets or sets DataTemplate used by Overflow Panel.
        /// </summary>
        public DataTemplate OverflowPanel
        {
            // OnOverflowPanelChanged builds the template's content once and uses it as the
            // overflow host.
            get { return (DataTemplate)GetValue(OverflowPanelProperty); }
            set { SetValue(OverflowPanelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the orientation of the toolbar strip.
        /// </summary>
        public Orientation Orientation
        {
            // OnOrientationChanged moves the dropdown inside the template grid and remeasures.
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets the items displayed in the overflow dropdown when the overflow mode is 
        /// set to ToolbarOverflow.Menu.
        /// </summary>
        public ObservableCollection<object> OverflowMenuItems
        {
            get
            {
                // Created on first access. Nothing in this class adds to it; UpadateMenu copies
                // its contents into the context menu.
                if (_menuItems == null)
                {
                    _menuItems = new ObservableCollection<object>();
                }
                return _menuItems;
            }
        }
        #endregion ** properties

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the C1ToolbarStrip class.
        /// </summary>
        public C1ToolbarStrip()
        {
            // The default style supplies the template whose parts OnApplyTemplate looks up by
            // name.
            this.DefaultStyleKey = typeof(C1ToolbarStrip);
            this.SetCustomDefaultValues();
        }
        #endregion ** ctor

       #region ** private methods

        private void SetCustomDefaultValues()
        {
            // Used as the overflow host until an OverflowPanel template is set.
            this.overflowPanel = new StackPanel() { Orientation = Orientation.Horizontal };
            C1Toolbar.LicenseHelper(typeof(C1ToolbarStrip), this);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Empties the previous template's hosts before the new parts are fetched, so no
            // overflowed item keeps an old parent.
            if (this.overflowPanel != null)
            {
                this.overflowPanel.Children.Clear();
            }

            if (this.root != null)
            {
                this.root.Children.Clear();
            }

            // An element can have only one visual parent, so each overflowed UIElement is removed
            // from whatever Panel holds it before it can be placed again. Failures here are
            // ignored.
            if (this.overItems != null && this.overItems.Count > 0)
            {
                foreach (object obj in this.overItems)
                {
                    try
                    {
                        UIElement ui = obj as UIElement;
                        if (ui != null)
                        {
                            Panel p = VisualTreeHelper.GetParent(ui) as Panel;
                            if (p != null && p.Children.Contains(ui))
                            {
                                p.Children.Remove(ui);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }

            // Template parts are looked up by name. Any part may be missing, and each use below is
            // guarded by a null check.
            this.overflow = this.GetTemplateChild("overflow") as C1ToolbarDropDown;
            this.menu = this.GetTemplateChild("menu") as ContextMenu;
            this.root = this.GetTemplateChild("root") as Grid;

            if (this.menu != null)
            {
                this.menu.Opened += (s, e) => { isMenuOpen = true; };
                // Closing the menu also closes the dropdown, so the dropdown's open state matches
                // the menu.
                this.menu.Closed += (s, e) => { isMenuOpen = false; this.overflow.IsDropDownOpen = false; };
            }

            if (this.overflow != null)
            {
                this.overflow.IsDropDownOpenChanged += (s, e) =>
                {
                    // Only the opening edge is handled; closing needs no work here.
                    if (this.overflow.IsDropDownOpen)
                    {
                        switch (this.Overflow)
                        {
                            case ToolbarOverflow.Menu:
                                // In Menu mode the dropdown's own popup is made invisible and
                                // zero-width, so only the context menu appears when the button is
                                // pressed.
                                if (this.overflow.popup != null && this.overflow.popup.Child != null)
                                {
                                    this.overflow.popup.Child.Opacity = 0;
                                    this.overflow.popup.Width = 0;
                                }

                                // An empty menu would show nothing, so the dropdown is closed
                                // again at once rather than left open with no content.
                                if (this.menu.Items.Count > 0)
                                {
                                    ContextMenuService.SetPlacementTarget(this.menu, this.overflow);
                                    ContextMenuService.SetPlacement(this.menu, PlacementMode.Bottom);
                                    this.menu.IsOpen = true;
                                }
                                else
                                {
                                    this.overflow.IsDropDownOpen = false;
                                }
                                break;
                            case ToolbarOverflow.Panel:
                                // Panel mode undoes the Menu-mode hiding, in case the mode changed
                                // between openings.
                                if (this.overflow.popup != null && this.overflow.popup.Child != null)
                                {
                                    this.overflow.popup.Child.Opacity = 1;
                                    this.overflow.popup.ClearValue(FrameworkElement.WidthProperty);
                                }
                                break;
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Returns a size built from the padding plus the sizes of the items that stay visible,
        /// plus the dropdown button if it is shown. It also rebuilds the overflow panel and menu as
        /// a side effect of each pass.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (this.overflow == null)
            {
                return availableSize;
            }

            // Any open dropdown or menu is closed, because its contents are about to be rebuilt.
            this.overflow.IsDropDownOpen = false;
            ToolbarOverflow o = this.Overflow;

            // A strip inside a C1ToolbarGroup never overflows, whatever its Overflow property
            // says.
            if (this.Parent is C1ToolbarGroup)
            {
                o = ToolbarOverflow.None;
            }

            if (this.isMenuOpen && this.menu != null)
            {
                this.menu.IsOpen = false;
            }

            // The first pass measures the dropdown to learn how much room it needs. Later passes
            // reuse that size instead of measuring it again.
            if (this.ddsize.Width == 0d && this.ddsize.Height == 0d)
            {
                this.overflow.Measure(availableSize);
                this.ddsize = this.overflow.DesiredSize;
            }

            if (this.overflow.ActualWidth > this.ddsize.Width)
            {
                ddsize.Width = this.overflow.ActualWidth;
            }

            if (this.overflow.ActualHeight > this.ddsize.Height)
            {
                ddsize.Height = this.overflow.ActualHeight;
            }

            // Items from the previous pass are detached from their wrapper Grids before the panel
            // is cleared. Without this they would keep a visual parent and could not be re-hosted.
            if (this.overflowPanel != null)
            {
                foreach (UIElement item in this.overflowPanel.Children)
                {
                    Grid g = item as Grid;
                    if (g != null)
                    {
                        g.Children.Clear();
                    }
                }

                this.overflowPanel.Children.Clear();
            }

            // Keeps a snapshot of last pass's overflowed items, so the events below fire only for
            // items whose state changed.
            List<object> old = new List<object>();
            old.AddRange(this.overItems);
            this.overItems.Clear();

            StackPanel ip = this.GetItemsPanel();
            if (ip != null)
            {
                ip.Orientation = this.Orientation;
            }

            bool vertical = this.Orientation == Orientation.Vertical;

            Size finalSize = availableSize;
            // The base measure sizes the items presenter. Its width seeds curw, and its height
            // sets the minimum height in horizontal layout.
            Size size = base.MeasureOverride(availableSize);

            // w and h both start from the padding and grow along the strip's direction. curh and
            // curw track the largest extent across it.
            double w = this.Padding.Left + this.Padding.Right, h = this.Padding.Top + this.Padding.Bottom, curh = 0d, curw = size.Width;
            int cnt = this.Items.Count;

            for (int i = 0; i < cnt; i++)
            {
                object item = this.Items[i];
                C1ToolbarStripItem si = this.ItemContainerGenerator.ContainerFromItem(item) as C1ToolbarStripItem;
                // Items with no C1ToolbarStripItem container, such as separators, add their size
                // to both w and h and are never moved to the overflow.
                if (si == null)
                {
                    UIElement uie = item as UIElement;
                    if (uie != null)
                    {
                        uie.Measure(availableSize);
                        w += uie.DesiredSize.Width;
                        h += uie.DesiredSize.Height;
                    }

                    continue;
                }

                si.SetOrientation(this.Orientation);
                // Each pass starts with the container visible. The binding then makes it follow
                // the wrapped element's own Visibility, until an overflow move below sets a local
                // value over it.
                si.Visibility = Visibility.Visible;

                UIElement ui = item as UIElement;
                if (ui != null)
                {
                    Binding b = new Binding("Visibility") { Source = ui };
                    si.SetBinding(UIElement.VisibilityProperty, b);
                }

                string state = "None";
                if (this.IsToolStripControl(item))
                {
                    // Runs of adjacent IC1ToolbarControl items are styled as a group. For example,
                    // two such items followed by a plain element get "First", "Last" and "None". A
                    // single such item between plain elements gets "Alone".
                    bool first = i == 0 || (i > 0 && !this.IsToolStripControl(this.Items[i - 1])), last = i == cnt - 1 || (i < cnt - 1 && !this.IsToolStripControl(this.Items[i + 1]));
                    if (first && last)
                    {
                        state = "Alone";
                    }
                    else if (first)
                    {
                        state = "First";
                    }
                    else if (last)
                    {
                        state = "Last";
                    }
                    else
                    {
                        state = "Middle";
                    }
                }

                VisualStateManager.GoToState(si, state, false);

                if (item == null || si == null)
                {
                    continue;
                }

                si.SetOrientation(this.Orientation);

                // An earlier overflow move may have cleared the container's Content, so the item
                // is put back before it is measured.
                if (si != item && si.Content != item)
                {
                    si.Content = item;
                }

                si.Measure(availableSize);
                Size isize = si.DesiredSize;

                if (vertical)
                {
                    h += isize.Height;
                }
                else
                {
                    w += isize.Width;
                }

                // The dropdown's room is reserved once an item has overflowed in this pass, or if
                // the dropdown was visible after the last pass.
                bool needOverflow = this.overItems.Count > 0 || this.overflow.Visibility == System.Windows.Visibility.Visible;
                // Example: horizontal layout, available width 200, no padding, dropdown width 20,
                // items 80 wide each. The sums 80 and 160 fit, so those items stay. At 240 the
                // third item moves and w goes back to 160. A later item 10 wide would still fit,
                // since 170 + 20 < 200. Because later items are still tested, overflowed items
                // need not all be at the end.
                bool move = vertical ? h + (needOverflow ? ddsize.Height : 0d) >= finalSize.Height : w + (needOverflow ? ddsize.Width : 0d) >= finalSize.Width;

                if (o != ToolbarOverflow.None && move)
                {
                    // The moved item's size is taken back out, so only items that stay visible
                    // count toward the desired size.
                    if (vertical)
                    {
                        h -= isize.Height;
                    }
                    else
                    {
                        w -= isize.Width;
                    }

                    si.Visibility = System.Windows.Visibility.Collapsed;
                    if (si != item)
                    {
                        // Clearing Content frees the item so it can be added to the overflow Grid.
                        // A container that is the item itself keeps its state.
                        si.Content = null;
                    }

                    if (this.overflowPanel != null)
                    {
                        Grid gp = new Grid();
                        if ((item as UIElement) != null)
                        {
                            // The item is removed as a logical child of the strip before it joins
                            // the Grid. If adding it still fails, it is skipped without error.
                            this.RemoveLogicalChild(item as DependencyObject);
                            try
                            {
                                gp.Children.Add(item as UIElement);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            gp.Children.Add(new ContentPresenter() { Content = item });
                        }

                        // A fresh strip item, sized to the item's measured size and given the same
                        // visual state, goes into the same Grid. This keeps the item's strip look
                        // and footprint in the overflow panel. Separators keep their natural size.
                        C1ToolbarStripItem gg = new C1ToolbarStripItem();
                        if (!(item is C1Separator))
                        {
                            gg.Width = isize.Width;
                            gg.Height = isize.Height;
                        }

                        gp.Children.Add(gg);

                        this.overflowPanel.Children.Add(gp);
                        gg.InitialState = state;
                    }

                    this.overItems.Add(item);
                }
                else
                {
                    // Only items that stay visible widen the cross dimension of the strip.
                    if (vertical)
                    {
                        curw = Math.Max(curw, isize.Width);
                    }
                    else
                    {
                        curh = Math.Max(curh, isize.Height);
                    }
                }
            }

            // Compares the previous pass's overflow with this one. The item itself is passed as
            // the sender. Items no longer in Items raise no event.
            for (int i = cnt - 1; i >= 0; i--)
            {
                var o1 = this.Items[i];

                if (old.Contains(o1) && !this.overItems.Contains(o1))
                {
                    this.FireOverflowItemRemoved(o1, EventArgs.Empty);
                }
                else if (!old.Contains(o1) && this.overItems.Contains(o1))
                {
                    this.FireOverflowItemAdded(o1, EventArgs.Empty);
                }
            }

            // Only Panel mode shows the overflow panel inside the dropdown. The other modes clear
            // its content.
            if (this.overItems.Count > 0)
            {
                if (o == ToolbarOverflow.Panel)
                {
                    this.overflow.Content = this.overflowPanel;
                }
                else
                {
                    this.overflow.Content = null;
                }


                // The menu is refilled on every pass with overflow, whatever the mode. In Menu
                // mode, an empty menu hides the dropdown button, because pressing it would show
                // nothing.
                if (!this.UpadateMenu() && o == ToolbarOverflow.Menu)
                {
                    this.overflow.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.overflow.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                this.overflow.Visibility = System.Windows.Visibility.Collapsed;
            }

            // The dropdown's cached size is added only when the button ended up visible. This
            // matches the reservation made while testing items.
            if (vertical)
            {
                if (overflow.Visibility == System.Windows.Visibility.Visible)
                {
                    h += this.ddsize.Height;
                }

                finalSize.Height = h;
                finalSize.Width = curw;
            }
            else
            {
                if (overflow.Visibility == System.Windows.Visibility.Visible)
                {
                    w += ddsize.Width;
                }

                finalSize.Width = w;
                finalSize.Height = Math.Max(curh, size.Height);
            }

            return finalSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Children are arranged by the base class, but the strip always claims the full size
            // it is given.
            base.ArrangeOverride(finalSize);
            return finalSize;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each new container gets the current orientation right away, before its first
            // measure.
            C1ToolbarStripItem stripItem = new C1ToolbarStripItem();
            stripItem.SetOrientation(this.Orientation);
            return stripItem;
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // These two types are placed in the strip directly. Anything else is wrapped in a new
            // C1ToolbarStripItem.
            return item is C1ToolbarStripItem || item is C1Separator;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            C1ToolbarStripItem si = element as C1ToolbarStripItem;
            if (si != null)
            {
                // When the container is a wrapper, it shows the item as its content.
                if (si != item)
                {
                    si.Content = item;
                }

                // Each container's brushes follow the strip's matching properties through
                // bindings, so changing a brush on the strip restyles every item.
                si.SetBinding<C1ToolbarStrip>(C1ToolbarStripItem.BackgroundProperty, this, ts => ts.ButtonBackground);
                si.SetBinding<C1ToolbarStrip>(C1ToolbarStripItem.ForegroundProperty, this, ts => ts.ButtonForeground);
                si.SetBinding<C1ToolbarStrip>(C1ToolbarStripItem.BorderBrushProperty, this, ts => ts.BorderBrush);
                si.SetBinding<C1ToolbarStrip>(C1ToolbarStripItem.MouseOverBrushProperty, this, ts => ts.MouseOverBrush);
                si.SetBinding<C1ToolbarStrip>(C1ToolbarStripItem.PressedBrushProperty, this, ts => ts.PressedBrush);
                si.SetBinding<C1ToolbarStrip>(C1ToolbarStripItem.FocusBrushProperty, this, ts => ts.FocusBrush);

                // Toolbar buttons, toggle buttons and dropdowns get the same brushes bound
                // directly, so the inner control matches its container.
                C1ToolbarButton tb = item as C1ToolbarButton;
                if (tb != null)
                {
                    tb.SetBinding<C1ToolbarStrip>(C1ToolbarButton.BackgroundProperty, this, ts => ts.ButtonBackground);
                    tb.SetBinding<C1ToolbarStrip>(C1ToolbarButton.ForegroundProperty, this, ts => ts.ButtonForeground);
                    tb.SetBinding<C1ToolbarStrip>(C1ToolbarButton.BorderBrushProperty, this, ts => ts.BorderBrush);
                    tb.SetBinding<C1ToolbarStrip>(C1ToolbarButton.MouseOverBrushProperty, this, ts => ts.MouseOverBrush);
                    tb.SetBinding<C1ToolbarStrip>(C1ToolbarButton.PressedBrushProperty, this, ts => ts.PressedBrush);
                }

                C1ToolbarToggleButton ts1 = item as C1ToolbarToggleButton;
                if (ts1 != null)
                {
                    ts1.SetBinding<C1ToolbarStrip>(C1ToolbarToggleButton.BackgroundProperty, this, ts => ts.ButtonBackground);
                    ts1.SetBinding<C1ToolbarStrip>(C1ToolbarToggleButton.ForegroundProperty, this, ts => ts.ButtonForeground);
                    ts1.SetBinding<C1ToolbarStrip>(C1ToolbarToggleButton.BorderBrushProperty, this, ts => ts.BorderBrush);
                    ts1.SetBinding<C1ToolbarStrip>(C1ToolbarToggleButton.MouseOverBrushProperty, this, ts => ts.MouseOverBrush);
                    ts1.SetBinding<C1ToolbarStrip>(C1ToolbarToggleButton.PressedBrushProperty, this, ts => ts.PressedBrush);
                }

                C1ToolbarDropDown td = item as C1ToolbarDropDown;
                if (td != null)
                {
                    td.SetBinding<C1ToolbarStrip>(C1ToolbarDropDown.BackgroundProperty, this, ts => ts.ButtonBackground);
                    td.SetBinding<C1ToolbarStrip>(C1ToolbarDropDown.ForegroundProperty, this, ts => ts.ButtonForeground);
                    td.SetBinding<C1ToolbarStrip>(C1ToolbarDropDown.BorderBrushProperty, this, ts => ts.BorderBrush);
                    td.SetBinding<C1ToolbarStrip>(C1ToolbarDropDown.MouseOverBrushProperty, this, ts => ts.MouseOverBrush);
                    td.SetBinding<C1ToolbarStrip>(C1ToolbarDropDown.PressedBrushProperty, this, ts => ts.PressedBrush);
                }
            }

            C1Separator s = element as C1Separator;
            if (s != null)
            {
                // A separator runs across the strip, so its orientation is the strip's, flipped: a
                // Horizontal strip gives a Vertical separator, and a Vertical strip a Horizontal
                // one.
                Binding ob = new Binding()
                {
                    Converter = CustomConverter.Create(new Func<object, Type, object, CultureInfo, object>(
                        (value, type, parameter, culture) => (Orientation)value == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal))
                };
                s.SetBinding(C1Separator.OrientationProperty, Extensions.From<C1ToolbarStrip>(ob, this, x => x.Orientation, null));
                s.SetBinding<C1ToolbarStrip>(C1Separator.BackgroundProperty, this, ts => ts.Background);
            }
        }
        #endregion ** private methods

        #region ** private utils methods

        /// <summary>
        /// Replaces the context menu's items with the current OverflowMenuItems. Returns true only
        /// when the template has a menu and it ended up non-empty.
        /// </summary>
        private bool UpadateMenu()
        {
            if (this.menu != null)
            {
                this.menu.Items.Clear();

                int cnt = this.OverflowMenuItems.Count;
                for (int i = 0; i < cnt; i++)
                {
                    this.menu.Items.Add(this.OverflowMenuItems[i]);
                }
            }

            return this.menu != null && this.menu.Items.Count > 0;
        }

        /// <summary>
        /// The menu item's Tag holds the toolbar control it stands for, and the click is forwarded
        /// to that control. Toolbar controls fire their own click. A plain Button is invoked, and a
        /// ToggleButton is toggled, through their UI Automation providers, which act as a user
        /// press does.
        /// </summary>
        private void mi_Click(object sender, SourcedEventArgs e)
        {
            C1MenuItem mi = (C1MenuItem)sender;
            sender = mi.Tag;
            IC1ToolbarControl ibi = sender as IC1ToolbarControl;
            if (ibi != null)
            {
                ibi.FireClick();
            }
            else
            {
                Button b = sender as Button;
                if (b != null)
                {
                    ButtonAutomationPeer b1 = new ButtonAutomationPeer(b);
                    IInvokeProvider invoke = b1.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                    invoke.Invoke();
                }
                else
                {
                    ToggleButton tb = sender as ToggleButton;
                    if (tb != null)
                    {
                        ToggleButtonAutomationPeer tb1 = new ToggleButtonAutomationPeer(tb);
                        IToggleProvider toggle = tb1.GetPattern(PatternInterface.Toggle) as IToggleProvider;
                        toggle.Toggle();
                    }
                }
            }
        }


        /// <summary>
        /// Returns a new centered, unstretched Image that shares the source of the given Image,
        /// because an element already in the tree cannot be placed a second time. Any other content
        /// gives null.
        /// </summary>
        private Image GetImage(object content)
        {
            var img = content as Image;
            if (img != null)
            {
                img = new Image() { Source = img.Source, Stretch = Stretch.None, HorizontalAlignment = HorizontalAlignment.Center };
            }

            return img;
        }

        /// <summary>
        /// The items panel is the first visual child of the template part "ip". Null is returned
        /// when that part is missing, has no child yet, or its panel is not a StackPanel.
        /// </summary>
        private StackPanel GetItemsPanel()
        {
            var ip = this.GetTemplateChild("ip") as ItemsPresenter;
            if (ip != null && VisualTreeHelper.GetChildrenCount(ip) > 0)
            {
                return VisualTreeHelper.GetChild(ip, 0) as StackPanel;
            }

            return null;
        }

        /// <summary>
        /// Returns null for null content, and otherwise the content's ToString text.
        /// </summary>
        private string GetContent(object content)
        {
            return content != null ? content.ToString() : null;
        }

        /// <summary>
        /// Only IC1ToolbarControl items count toward the First/Middle/Last grouping in
        /// MeasureOverride.
        /// </summary>
        private bool IsToolStripControl(object obj)
        {
            return obj is IC1ToolbarControl;
        }

        /// <summary>
        /// The item is passed as the sender, not this strip.
        /// </summary>
        private void FireOverflowItemAdded(object sender, EventArgs args)
        {
            if (this.OverflowItemAdded != null)
            {
                this.OverflowItemAdded(sender, args);
            }
        }

        private void FireOverflowItemRemoved(object sender, EventArgs args)
        {
            if (this.OverflowItemRemoved != null)
            {
                this.OverflowItemRemoved(sender, args);
            }
        }
        #endregion ** util methods

        #region ** dependency properties
        /// <summary>
        /// Defaults to Panel, so overflowed items appear in the dropdown's panel unless another
        /// mode is set.
        /// </summary>
        public static readonly DependencyProperty OverflowProperty =
            DependencyProperty.Register(
            "Overflow",
            typeof(ToolbarOverflow),
            typeof(C1ToolbarStrip),
            new PropertyMetadata(ToolbarOverflow.Panel, new PropertyChangedCallback(OnOverflowChanged)));

        public static readonly DependencyProperty OverflowPanelProperty =
            DependencyProperty.Register(
            "OverflowPanel",
            typeof(DataTemplate),
            typeof(C1ToolbarStrip),
            new PropertyMetadata(null, new PropertyChangedCallback(OnOverflowPanelChanged)));

        /// <summary>
        /// Defaults to Horizontal. Changing it moves the dropdown and remeasures.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(
            "Orientation",
            typeof(Orientation),
            typeof(C1ToolbarStrip),
            new PropertyMetadata(Orientation.Horizontal, new PropertyChangedCallback(OnOrientationChanged)));

        /// <summary>
        /// The brush properties below have no default and no change callback. Items pick up changes
        /// through the bindings made in PrepareContainerForItemOverride.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register(
            "MouseOverBrush",
            typeof(Brush),
            typeof(C1ToolbarStrip),
            null);

        public static readonly DependencyProperty PressedBrushProperty =
           DependencyProperty.Register(
           "PressedBrush",
           typeof(Brush),
           typeof(C1ToolbarStrip),
           null);

        public static readonly DependencyProperty ButtonBackgroundProperty =
           DependencyProperty.Register(
           "ButtonBackground",
           typeof(Brush),
           typeof(C1ToolbarStrip),
           null);

        public static readonly DependencyProperty ButtonForegroundProperty =
           DependencyProperty.Register(
           "ButtonForeground",
           typeof(Brush),
           typeof(C1ToolbarStrip),
           null);

        public static readonly DependencyProperty FocusBrushProperty =
           DependencyProperty.Register(
           "FocusBrush",
           typeof(Brush),
           typeof(C1ToolbarStrip),
           null);

        /// <summary>
        /// Gets or sets the color for mouse over state.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color for pressed state.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }


        /// <summary>
        /// Gets or sets the button background.
        /// </summary>
        public Brush ButtonBackground
        {
            get { return (Brush)GetValue(ButtonBackgroundProperty); }
            set { SetValue(ButtonBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the button foreground.
        /// </summary>
        public Brush ButtonForeground
        {
            get { return (Brush)GetValue(ButtonForegroundProperty); }
            set { SetValue(ButtonForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the focus background brush.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }
        #endregion ** dependency properties

        #region ** event handlers
        private static void OnOverflowChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            C1ToolbarStrip ts = (C1ToolbarStrip)sender;
            ts.InvalidateMeasure();
        }

        private static void OnOverflowPanelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // The old panel is emptied first, so its children can be re-hosted in the new one.
            C1ToolbarStrip ts = (C1ToolbarStrip)sender;
            if (ts.overflowPanel != null)
            {
                ts.overflowPanel.Children.Clear();
            }

            ts.overflowPanel = null;
            var dt = args.NewValue as DataTemplate;
            if (dt != null)
            {
                // Builds the template's content once. A root that is not a Panel leaves
                // overflowPanel null.
                ts.overflowPanel = dt.LoadContent() as Panel;
            }

            ts.InvalidateMeasure();
        }

        private static void OnOrientationChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            C1ToolbarStrip ts = (C1ToolbarStrip)sender;
            bool vertical = ts.Orientation == Orientation.Vertical;
            // Has no effect before the template is applied, since overflow is still null then.
            if (ts.overflow != null)
            {
                if (vertical)
                {
                    // Vertical strips put the dropdown in the row below the items, aligned to the
                    // bottom. Horizontal strips put it in the column to the right, aligned to the
                    // right.
                    Grid.SetRow(ts.overflow, 1);
                    Grid.SetColumn(ts.overflow, 0);
                    ts.overflow.VerticalAlignment = VerticalAlignment.Bottom;
                    ts.overflow.ClearValue(FrameworkElement.HorizontalAlignmentProperty);
                }
                else
                {
                    Grid.SetRow(ts.overflow, 0);
                    Grid.SetColumn(ts.overflow, 1);
                    ts.overflow.HorizontalAlignment = HorizontalAlignment.Right;
                    ts.overflow.ClearValue(FrameworkElement.VerticalAlignmentProperty);
                }
            }

            ts.InvalidateMeasure();
        }

        #endregion ** event handlers

        /// <summary>
        /// Backing field for OverflowMenuItems. It stays null until first accessed.
        /// </summary>
        private ObservableCollection<object> _menuItems;
    }
}
