/*
 * Implements a tab control as an items control whose containers are C1TabItem instances, with a
 * Ranking that maps item indexes to display ranks so tabs can be moved or closed without touching
 * the item collection. SelectedItem and SelectedIndex keep each other in step through their change
 * callbacks. An index that is out of range when set is parked in _desiredIndex and applied once
 * OnItemsChanged sees enough items. The selected tab's content goes into the template's content
 * presenter, where a grid of per-item presenters can keep unselected content alive.
 * OnApplyTemplate collects the parts and OnAfterApplyTemplate fills the tab panel. From then on
 * every collection change re-ranks, resyncs the panel, re-chooses the selection and refreshes the
 * menu, close buttons and scroll buttons.
 */
using System;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Brushes = Windows.UI.Xaml.Media.SolidColorBrush;
using TextBox = Windows.UI.Xaml.Controls.TextBox;
using TextBlock = Windows.UI.Xaml.Controls.TextBlock;
using ListBoxItem = Windows.UI.Xaml.Controls.ListBoxItem;
using HorizontalAlignment = Windows.UI.Xaml.HorizontalAlignment;
using VerticalAlignment = Windows.UI.Xaml.VerticalAlignment;

namespace C1.Xaml
{
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Items")]
    [Windows.UI.Xaml.TemplatePart(Name = "TabPanel", Type = typeof(C1TabPanel))]
    [Windows.UI.Xaml.TemplatePart(Name = "CloseButton", Type = typeof(Button))]
    [Windows.UI.Xaml.TemplatePart(Name = "SelectedItemContent", Type = typeof(ContentPresenter))]
    [Windows.UI.Xaml.TemplatePart(Name = "PreviousButton", Type = typeof(Windows.UI.Xaml.Controls.Primitives.ButtonBase))]
    [Windows.UI.Xaml.TemplatePart(Name = "NextButton", Type = typeof(Windows.UI.Xaml.Controls.Primitives.ButtonBase))]
    [Windows.UI.Xaml.TemplatePart(Name = "Menu", Type = typeof(C1Menu))]
    [Windows.UI.Xaml.TemplatePart(Name = "TabStripDropDown", Type = typeof(C1DropDownButton))]

    [Windows.UI.Xaml.TemplateVisualState(Name = "LeftTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [Windows.UI.Xaml.TemplateVisualState(Name = "TopTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [Windows.UI.Xaml.TemplateVisualState(Name = "RightTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [Windows.UI.Xaml.TemplateVisualState(Name = "BottomTabStripPlacement", GroupName = "TabStripPlacementStates")]   

    [Windows.UI.Xaml.TemplateVisualState(Name = "Rectangle", GroupName = "ShapeStates")]
    [Windows.UI.Xaml.TemplateVisualState(Name = "Rounded", GroupName = "ShapeStates")]
    [Windows.UI.Xaml.TemplateVisualState(Name = "Sloped", GroupName = "ShapeStates")]
    [Windows.UI.Xaml.TemplateVisualState(Name = "Ribbon", GroupName = "ShapeStates")]

    [Windows.UI.Xaml.TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [Windows.UI.Xaml.TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]

    [Windows.UI.Xaml.TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    public partial class C1TabControl : C1ItemsControl
    {
        // Cached automation peer; the factory is asked until it returns a peer, and while it
        // returns null the base peer is used instead.
        AutomationPeer _peer;      
        ReadOnlyCollection<object> _visibleItems;
        // While true, OnSelectedItemChanged still updates the index, content and IsSelected flags
        // but does not raise SelectionChanged.
        internal bool IsPinnedChanging = false;
        // Maps item indexes to display ranks and back; RankFromIndex returns -1 for an item that
        // has no rank, and such items are skipped by closing, pin counting and UpdateSelection.
        internal Ranking Ranking;
        // Recomputed by UpdatePinnedItemsCount as the number of ranked items whose tab item has
        // ActualPinMode Pinned.
        internal int PinnedItemsCount = 0;
        // When PrepareContainerForItemOverride prepares the container at this index, the control
        // releases its pointer captures; the value is reset to -1 after every prepare and every
        // collection change.
        internal int IndexToRecapture = -1;
        // Set only for the duration of the IsEnabled setter; while true, UpdateSelection skips its
        // rank search and the fallback to -1.
        bool isEnableChanging = false;
        #region Public overrides

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TabControl));
            }
            if (_peer == null)
                return base.OnCreateAutomationPeer();
            return _peer;
        } 
        #endregion //Public overrides

        #region Visual States

        // Only the four shape values have a matching state; any other value leaves the ShapeStates
        // group unchanged.
        protected void ChangeVisualStateShape(bool useTransitions)
        {
            switch (TabItemShape)
            {
                case C1TabItemShape.Rectangle:
                    VisualStateHelper.GoToState(this, "Rectangle", useTransitions);
                    break;
                case C1TabItemShape.Rounded:
                    VisualStateHelper.GoToState(this, "Rounded", useTransitions);
                    break;
                case C1TabItemShape.Sloped:
                    VisualStateHelper.GoToState(this, "Sloped", useTransitions);
                    break;
                case C1TabItemShape.Ribbon:
                    VisualStateHelper.GoToState(this, "Ribbon", useTransitions);
                    break;
            }
        }

        // Disabled takes priority over hover: a disabled control shows Disabled even if
        // IsMouseOver or ForceMouseOver is true.
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled)
            {
                if (IsMouseOver || ForceMouseOver)
                  VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
                else
                  VisualStateHelper.GoToState(this, "Normal", useTransitions);
            }
            else
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
        }

        private void OnTabStripPlacementChanged(Dock oldValue)
        {
            UpdateVisualState();
        }

        // The placement used for the visual state name; derived classes can report a value other
        // than TabStripPlacement.
        internal virtual Dock ActualTabStripPlacement
        {
            get { return TabStripPlacement; }
        }

        // The control's own placement state is set even before the template exists; the per-item
        // refresh needs the tab panel and is skipped until it is assigned.
        internal virtual void UpdateVisualState()
        {
            VisualStateHelper.GoToState(this, ActualTabStripPlacement.ToString() + "TabStripPlacement", true);
            if (_elementTabPanel == null)
                return;
            foreach (var child in _elementTabPanel.Children)
            {
                var tabItem = child as C1TabItem;
                if (tabItem != null)
                    tabItem.UpdateVisualState();
            }
        }
        
        #endregion

        #region VisibleItems

        public event EventHandler VisibleItemsChanged;
        public ReadOnlyCollection<object> VisibleItems { get { return _visibleItems; } }

        // Does nothing when CompareList finds the lists equal, so the panel, the event and the
        // close buttons are touched only on a real change. ReadOnlyCollection wraps the passed
        // list rather than copying it. This path dereferences the tab panel without a check, so it
        // expects the template to be applied.
        internal void ChangeVisibleItems(List<object> visualItems)
        {
            if (!CompareList(_visibleItems, visualItems))
            {
                if (visualItems == null)
                    _visibleItems = null;
                else
                    _visibleItems = new ReadOnlyCollection<object>(visualItems);
                _elementTabPanel.OnVisibleItemsChanged();
                RaiseVisibleItemsChange();
                UpdateCloseButtons();
            }
        }

        // Treats null and empty as equal and otherwise compares element by element by reference:
        // null vs an empty list gives true, [a, b] vs [a, c] gives false at index 1, and lists of
        // different length give false without a loop.
        private bool CompareList(IList<object> list1, IList<object> list2)
        {
            bool isEquals = true;
            if ((list1 == null || list1.Count == 0) && (list2 == null || list2.Count == 0))
                isEquals = true;
            else
            {
                if (list1 == null || list2 == null)
                    isEquals = false;
                else if (list1.Count != list2.Count)
                    isEquals = false;
                else
                {
                    for (int i = 0; i < list1.Count; i++)
                    {
                        if (list1[i] != list2[i])
                        {
                            isEquals = false; 
                            break;
                        }
                    }
                }
            }
            return isEquals;
        }

        private void RaiseVisibleItemsChange()
        {
            if (VisibleItemsChanged != null)
                VisibleItemsChanged(this, new EventArgs());
        }
        #endregion //VisibleItems

        #region Index - Item mapping
        // A C1TabItem placed directly in Items is its own container; any other item is looked up
        // through the generator, which may have no container for it yet.
        internal C1TabItem TabItemFromItem(object item)
        {
            C1TabItem tabItem = item as C1TabItem;
            if (tabItem != null)
                return tabItem;
            return (C1TabItem)ItemContainerGenerator.ContainerFromItem(item);
        }

        // An index out of range yields null from GetItemAtIndex, so the lookup falls through to
        // the generator with that same index.
        internal C1TabItem TabItemFromIndex(int index)
        {
            C1TabItem tabItem = GetItemAtIndex(index) as C1TabItem;
            if (tabItem != null)
                return tabItem;
            return (C1TabItem)ItemContainerGenerator.ContainerFromIndex(index);
        }
       
        // Checks Items first because a self-container tab item sits in Items itself; generated
        // containers are only known to the generator. Null gives -1.
        internal int IndexFromTabItem(C1TabItem item)
        {
            if (item == null)
                return -1;
            var indexByItem = Items.IndexOf(item);
            if (indexByItem != -1)
                return indexByItem;
            return ItemContainerGenerator.IndexFromContainer(item);
        }
        #endregion

        #region Tab item shape

        private void OnTabItemShapeChanged(C1TabItemShape oldValue)
        {
        }

        #endregion

        #region SelectedItemContent part

        // Pushes the current selection into the newly found content presenter.
        private void InitializeSelectedItemContentPart()
        {
            UpdateSelectedContent();      
        }

        #endregion //SelectedItemContent part

        #region CloseButton part

        private void InitializeCloseButtonPart()
        {
            _elementCloseButton.Click += OnSelectedTabClosed;
        }

        #endregion //CloseButton part

        #region NextButton part

        // Next and Previous shift the tab strip's StartRank by one rank; their handlers are in the
        // scroll button region.
        private void InitializeNextButtonPart()
        {
            _elementNextButton.Click += OnNextClicked;
        }

        #endregion //NextButton part

        #region PreviousButton part

        private void InitializePreviousButtonPart()
        {
            _elementPreviousButton.Click += OnPreviousClicked;
        }

        #endregion //PreviousButton part

        #region TabPanel part

        // The panel gets a back reference to this control and refreshes the scroll buttons
        // whenever its visible items change. The two bindings keep its overlap settings equal to
        // TabStripOverlap and TabStripOverlapDirection.
        private void InitializeTabPanelPart()
        {
            _elementTabPanel.TabControl = this;
            _elementTabPanel.VisibleItemsChanged += UpdateTabPanelScrollButtons;

            _elementTabPanel.SetBinding(C1TabPanel.OverlapDirectionProperty,
                new Windows.UI.Xaml.Data.Binding().From(this, x => x.TabStripOverlapDirection, null));
            _elementTabPanel.SetBinding(C1TabPanel.OverlapProperty,
                new Windows.UI.Xaml.Data.Binding().From(this, x => x.TabStripOverlap, null));
        }

        #endregion //TabPanel part

        #region Menu part

        private void InitializeMenuPart()
        {
            _elementMenu.ItemClick += OnMenuItemClicked;
            UpdateMenuItems();
        }

        private void OnTabStripMenuVisibilityChanged(Visibility old)
        {
            UpdateMenuItems();
        }

        // Rebuilds the menu from scratch in rank order, so a menu item's position equals its tab's
        // rank; OnMenuItemClicked relies on this when it converts the clicked index back to an
        // item index. The entry for the selected index is bold. Items with no container show the
        // raw item through ItemTemplate. Realized tabs bind to their header and are hidden when
        // IsReallySelectable is false.
        internal void UpdateMenuItems()
        {
            if (_elementMenu == null)
                return;

            _elementMenu.Items.Clear();

            if (TabStripMenuVisibility == Visibility.Collapsed)
                return;

            for (var rank = 0; rank < Ranking.RankedCount; rank++)
            {

                var index = Ranking.IndexFromRank(rank);

                var mi = new C1MenuItem
                {
                    FontWeight = index == SelectedIndex ? FontWeights.Bold : FontWeights.Normal
                };

                var contPres = new ContentPresenter();
                mi.Header = contPres;
                _elementMenu.Items.Add(mi);

                var item = TabItemFromIndex(index);
                if (item == null)
                {
                    contPres.Content = Items[index];
                    contPres.SetBinding(ContentPresenter.ContentTemplateProperty,
                        new Windows.UI.Xaml.Data.Binding().From(this, x => x.ItemTemplate, null));
                    continue;
                }

                mi.Visibility = item.IsReallySelectable.ToVisibility();

                // A TextBlock header is already a visual child of the tab, so the menu binds to
                // its Text instead of reusing the element.
                if (item.Header is TextBlock)
                {
                    var txtblock = item.Header as TextBlock;

                    contPres.SetBinding(ContentPresenter.ContentProperty,
                        new Windows.UI.Xaml.Data.Binding().From(txtblock, x => x.Text, null));
                }
                else
                {
                    contPres.SetBinding(ContentPresenter.ContentProperty,
                        new Windows.UI.Xaml.Data.Binding().From(item, x => x.Header, null));
                    contPres.SetBinding(ContentPresenter.ContentTemplateProperty,
                        new Windows.UI.Xaml.Data.Binding().From(item, x => x.HeaderTemplate, null));
                }
            }

        }

        #endregion //Menu part

        #region Insert/Remove

        // Asks the generator to produce the container at this index and inserts it into the panel
        // at the same child index, then prepares it. A container that is already a child is left
        // alone, and nothing happens before the panel exists.
        private void InsertIntoTabPanel(int index, C1TabItem insertedItem)
        {
            if (_elementTabPanel == null)
                return;
            var itemGenerator = ItemContainerGenerator;
            var pos = ItemContainerGenerator.GeneratorPositionFromIndex(index);
            itemGenerator.StartAt(pos, Windows.UI.Xaml.Controls.Primitives.GeneratorDirection.Forward, true);

            var canInsert = true;
            var newItem = (C1TabItem)itemGenerator.GenerateNext(out canInsert);
            if (!_elementTabPanel.Children.Contains(newItem))
            {
                _elementTabPanel.Children.Insert(index, newItem);
                itemGenerator.PrepareItemContainer(newItem);
            }
        }

        // Assumes the panel's children line up with Items by index, as InsertIntoTabPanel keeps
        // them.
        private void RemoveFromTabPanel(int index)
        {
            if (_elementTabPanel != null)
                _elementTabPanel.Children.RemoveAt(index);
        }

        private void ClearTabPanel()
        {
            if (_elementTabPanel != null)
                _elementTabPanel.Children.Clear();
        }

        #endregion

        #region ItemContainer stuff

        // Tab items placed in Items are used directly; any other item gets a generated C1TabItem.
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is C1TabItem);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TabItem { TabControlParent = this };
        }

        // Each source that applies overwrites the previous choice, so later checks win. The order
        // runs from the tab's HeaderTemplate, to ContentTemplate under DisplayMemberPath,
        // ItemTemplateSelector, ItemTemplate, and, for self-container tabs only, their
        // HeaderTemplateSelector and HeaderTemplate. Example: a data item with both
        // ItemTemplateSelector and ItemTemplate set gets ItemTemplate. A selector that returns
        // null replaces an earlier template with null.
        private DataTemplate GetItemHeaderDataTemplate(C1TabItem tabItem, object item)
        {
            var hdrItem = tabItem == item ? tabItem.Header : item;
            var template = tabItem.HeaderTemplate;

            // Lowest precedence: DisplayMemberPath
            if (DisplayMemberPath != null)
            {
                template = tabItem.ContentTemplate;
            }
            // Next precedence: ItemTemplateSelector
            if (ItemTemplateSelector != null)
            {
                template = ItemTemplateSelector.SelectTemplate(hdrItem, tabItem);
            }
            // Next precedence: ItemTemplate
            if (ItemTemplate != null)
            {
                template = ItemTemplate;
            }

            if (tabItem == item)  // the item is its own container
            {
                // Next precedence: the tabItem's HeaderTemplateSelector
                if (tabItem.HeaderTemplateSelector != null)
                {
                    template = tabItem.HeaderTemplateSelector.SelectTemplate(hdrItem, tabItem);
                }
                // Highest precedence: the TabItem's HeaderTemplate
                if (tabItem.HeaderTemplate != null)
                {
                    template = tabItem.HeaderTemplate;
                }
            }
            return template;
        }

        // Same layered precedence as the header, without DisplayMemberPath:
        // ContentTemplateSelector, then ContentTemplate, then a self-container tab's own selector
        // and template; a null selector result also replaces the earlier choice.
        private DataTemplate GetItemContentDataTemplate(C1TabItem tabItem, object item)
        {
            var dataItem = tabItem == item ? tabItem.Content : item;
            var template = tabItem.ContentTemplate;

            // nb: DisplayMemberPath not used by content

            // Next precedence: ContentTemplateSelector
            if (ContentTemplateSelector != null)
            {
                template = ContentTemplateSelector.SelectTemplate(dataItem, tabItem);
            }
            // Next precedence: ContentTemplate
            if (ContentTemplate != null)
            {
                template = ContentTemplate;
            }

            if (tabItem == item)  // the item is its own container
            {
                // Next precedence: the tabItem's ContentTemplateSelector
                if (tabItem.ContentTemplateSelector != null)
                {
                    template = tabItem.ContentTemplateSelector.SelectTemplate(dataItem, tabItem);
                }
                // Highest precedence: the TabItem's ContentTemplate
                if (tabItem.ContentTemplate != null)
                {
                    template = tabItem.ContentTemplate;
                }
            }                      

            return template;
        }

        // Styles the container, runs base preparation, then wires the tab to this control, binds
        // the inherited brushes, picks the header and content templates, and syncs selection and
        // menu bolding for its index.
        protected override void PrepareContainerForItemOverride(Windows.UI.Xaml.DependencyObject element, object item)
        {
            var tabItem = (C1TabItem)element;

            SetItemStyle(tabItem);
            // The ContentTemplate held before base preparation is put back afterwards, so a value
            // written by base preparation does not survive into the precedence computation below.
            var oldContentTemplate = tabItem.ContentTemplate;
            base.PrepareContainerForItemOverride(element, item);
            tabItem.ContentTemplate = oldContentTemplate;

            // The index comes from Items or the generator and drives IsSelected, the menu bolding
            // and the pointer capture check below.
            int itemIndex = IndexFromTabItem(tabItem);

            tabItem.TabControlParent = this;
            BindInheritedProperties(tabItem);

            tabItem.UpdateVisualState();
            tabItem.UpdateCloseButton();
            if (item != tabItem)
            {
                // A data item without an explicit header becomes the header itself; an existing
                // header is kept.
                if (tabItem.Header == null)
                    tabItem.Header = item;
            }

            tabItem.HeaderTemplate = GetItemHeaderDataTemplate(tabItem, item);
            tabItem.ContentTemplate = GetItemContentDataTemplate(tabItem, item);

            // The selected container may only now exist, so the displayed content is refreshed
            // before IsSelected is set.
            UpdateSelectedContent();
            tabItem.IsSelected = (itemIndex == SelectedIndex);
            if (_elementMenu != null)
            {
                int rank = Ranking.RankFromIndex(itemIndex);
                if (rank != -1 && rank < _elementMenu.Items.Count)
                    (_elementMenu.Items[rank] as C1MenuItem).FontWeight =
                    itemIndex == SelectedIndex ? FontWeights.Bold : FontWeights.Normal;
            }
            if (itemIndex == this.IndexToRecapture)
                ReleasePointerCaptures();
            IndexToRecapture = -1;   
        }

        // Drops the back reference set in GetContainerForItemOverride and
        // PrepareContainerForItemOverride.
        protected override void ClearContainerForItemOverride(Windows.UI.Xaml.DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            var tabItem = (C1TabItem)element;
            tabItem.TabControlParent = null;
        }
        #endregion

        #region SelectedItem

        // Handoff from OnSelectedIndexChanged to OnSelectedItemChanged: when looking up a
        // container by item gives an index other than SelectedIndex, for example when one item
        // appears at two indexes, the container at SelectedIndex is stored here and used once
        // instead.
        private object tempItem;

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return GetValue(SelectedItemProperty);
            }

            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get { return (bool)GetValue(Windows.UI.Xaml.Controls.Control.IsEnabledProperty); }
            // Marks the change while SetValue runs, so code reached through IsEnabledChanged sees
            // isEnableChanging and UpdateSelection leaves the selection alone; only assignments
            // through a C1TabControl reference use this setter.
            set
            {
                isEnableChanging = true;
                SetValue(Windows.UI.Xaml.Controls.Control.IsEnabledProperty, value);
                isEnableChanging = false;
            }
        }

        /// <summary>
        /// SelectedItemProperty property changed handler.
        /// </summary>
        /// <param name="d">C1TabControl that changed its SelectedItem.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Finds the container and index for the new item: null maps to -1, a data item without
            // a container is found with Items.IndexOf, and otherwise the container's index is
            // used. An item that is not in Items, or whose tab is not selectable, is rejected by
            // setting SelectedItem back to the old value, which re-enters this callback. Otherwise
            // it sets SelectedIndex, refreshes content and IsSelected, raises SelectionChanged
            // unless IsPinnedChanging, and re-arranges the panel.
            var obj = (C1TabControl)d;
            C1TabItem tabitem;
            if (obj.tempItem != null)
            {
                tabitem =  obj.tempItem as C1TabItem;
                obj.tempItem = null;
            }
            else
                tabitem = obj.TabItemFromItem(e.NewValue);
            var index = e.NewValue == null ? -1 : (tabitem == null ?
                obj.Items.IndexOf(e.NewValue) : obj.IndexFromTabItem(tabitem));

            if (e.NewValue != null && (index == -1 || (tabitem != null && !tabitem.IsReallySelectable)))
            {
                obj.SelectedItem = e.OldValue;
                return;
            }

            obj.SelectedIndex = index;

            obj.UpdateSelectedContent();
            obj.UpdateIsSelected();

            if (!obj.IsPinnedChanging)
                obj.OnSelectionChanged(e.OldValue);
            if (obj._elementTabPanel != null)
                obj._elementTabPanel.InvalidateArrange();
        }
        #endregion

        #region SelectedIndex

        /// <summary>
        /// Gets or sets the index of the selected item.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return (int)GetValue(SelectedIndexProperty);
            }

            set
            {
                SetValue(SelectedIndexProperty, value);
            }
        }

        /// <summary>
        /// Occurs when the selected item changes.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        // While true, OnSelectionChanged does not raise SelectionChanged.
        internal bool reordering = false;

        /// <summary>
        /// SelectedIndex property changed handler.
        /// </summary>
        /// <param name="d">C1TabControl that changed its SelectedIndex.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Normalizes the new index: -1 clears SelectedItem; values below -1 become -1; an
            // index at or past Items.Count, or any non-negative index while nothing is ranked, is
            // parked in _desiredIndex and replaced by -1. Example: SelectedIndex 3 set before any
            // items exist becomes -1 with _desiredIndex 3, and OnItemsChanged selects index 3 once
            // Items.Count reaches 4. Only a valid index syncs SelectedItem.
            var obj = (C1TabControl)d;
            var oldItemIndex = (int)e.OldValue;
            // Runs before the index is normalized, so it works with the old tab that is losing
            // selection.
            obj.TabItemContentLostFocus(oldItemIndex);

            obj.SelectedRank = obj.Ranking.RankFromIndex(obj.SelectedIndex);

            if (obj.SelectedIndex == -1)
            {
                obj.SelectedItem = null;
                obj._desiredIndex = -1;
            }

            else if (obj.SelectedIndex < -1)
                obj.SelectedIndex = -1;
            else if (obj.SelectedIndex >= obj.Items.Count || (obj.Ranking.RankedCount == 0 && obj.SelectedIndex >= obj.Ranking.RankedCount))
            {
                var t = obj.SelectedIndex;
                obj.SelectedIndex = -1;
                obj._desiredIndex = t;
            }
            else
            {
                // When the item-to-container lookup lands on a different index, the container at
                // SelectedIndex is handed to OnSelectedItemChanged through tempItem so it does not
                // compute the wrong index.
                if (obj.IndexFromTabItem(obj.TabItemFromItem(obj.Items[obj.SelectedIndex]))
                    != obj.SelectedIndex)
                    obj.tempItem = obj.TabItemFromIndex(obj.SelectedIndex);

                obj.SelectedItem = obj.Items[obj.SelectedIndex];
                obj._desiredIndex = -1;
            }

            // If the newly selected tab cannot be selected, the index is set back to the old one,
            // which runs this callback again; otherwise the selected tab is scrolled into the
            // strip.
            var item = obj.TabItemFromItem(obj.SelectedItem);
            if (item == null || item.IsReallySelectable)
                obj.ScrollIntoView(obj.SelectedItem);
            else
                obj.SelectedIndex = oldItemIndex;

            // Only self-container tab items are checked: those that are not selected get IsTabStop
            // false, while generated containers are not touched here.
            foreach (var it in obj.Items)
            {
                var tabItem = it as C1TabItem;
                if (tabItem != null && !tabItem.IsSelected)
                  tabItem.IsTabStop = false;
            }
        }

        // Walks up the visual or logical parents of the focused element; if the old tab's content,
        // the old tab or this control is on that chain, focus moves to the old tab item. It does
        // nothing in design mode or for an index outside Items.
        private void TabItemContentLostFocus(int index)
        {
            if (PlatformIndependent.IsInDesignMode(this))
                return;
            if (index > -1 && index < Items.Count)
            {
                var item = TabItemFromIndex(index);
                var focusedObj = Windows.UI.Xaml.Input.FocusManager.GetFocusedElement() as DependencyObject;
                while (focusedObj != null)
                {
                    if (item != null)
                    {
                        if (focusedObj == item.Content || focusedObj == item || focusedObj == this)
                            item.Focus();
                    }
                    focusedObj = focusedObj.GetVisualOrLogicalParent();
                }
            }
        }

        // Moves StartRank only when the item's rank lies outside the visible window [StartRank,
        // StartRank + VisibleItemsCount). Example: StartRank 2 and 3 visible tabs show ranks 2 to
        // 4; rank 6 sets StartRank to 6, and rank 3 changes nothing.
        public void ScrollIntoView(object item)
        {
            if (_elementTabPanel == null)
                return;
            int index = Items.IndexOf(item);
            if (index == -1)
                return;
            int rank = Ranking.RankFromIndex(index);
            if (rank < _elementTabPanel.StartRank || _elementTabPanel.StartRank + _elementTabPanel.VisibleItemsCount <= rank)
                _elementTabPanel.StartRank = rank;
        
        }

        #endregion

        #region SelectionChanged
        // Reports at most one removed and one added item, using empty arrays for null.
        internal void OnSelectionChanged(object oldItem)
        {
            if (SelectionChanged != null && !reordering)
            {
                var removedItems = oldItem == null ? new object[0] : new object[] { oldItem };
                var addedItems = SelectedItem == null ? new object[0] : new object[] { SelectedItem };

                var e = new SelectionChangedEventArgs(removedItems, addedItems);
                SelectionChanged(this, e);
            }
        }
        #endregion

        #region IsSelected implementation for TabItem

        // Syncs IsSelected and the menu's bold entry for every index that has a container; indexes
        // without one, or without a rank in the menu, are skipped.
        private void UpdateIsSelected()
        {
            for (var i = 0; i < Items.Count; i++)
            {
                var item = TabItemFromIndex(i);

                if (item != null)
                {
                    item.IsSelected = i == SelectedIndex;
                    if (_elementMenu != null)
                    {
                        int rank = Ranking.RankFromIndex(i);
                        if (rank != -1 && rank < _elementMenu.Items.Count)
                            (_elementMenu.Items[rank] as C1MenuItem).FontWeight = 
                                i == SelectedIndex ? FontWeights.Bold : FontWeights.Normal;
                    }
                }
            }
        }
        #endregion

        #region SelectedContent

        /// <summary>
        /// Gets the content of the selected tab item.
        /// </summary>
        public object SelectedContent
        {
            get { return GetValue(SelectedContentProperty); }
            internal set { SetValue(SelectedContentProperty, value); }
        }

        private object GetItemAtIndex(int index)
        {
            return index < 0 || index >= Items.Count ? null : Items[index];
        }

        // SelectedContent is always updated, even before the template exists; the presenter is fed
        // only after the SelectedItemContent part is found.
        internal void UpdateSelectedContent()
        {
            object content = null;
            DataTemplate template = null;
            if (SelectedIndex == -1)
            {
                content = null;
                template = null;
            }
            else
            {
                C1TabItem selectedTabItem = SelectedItem as C1TabItem;
                if (selectedTabItem == null)
                    selectedTabItem = TabItemFromItem(SelectedItem);
                if (selectedTabItem != null)
                {
                    content = selectedTabItem.Content;
                    template = selectedTabItem.ContentTemplate;
                }
            }

            SelectedContent = content;
            if (_elementSelectedItemContent != null)
                HandleUnselectedContentMode(content, template);
        }
        // Uses a fast path that puts the content straight into the presenter when the mode is not
        // Collapsed, content and template exist, the presenter does not hold a UserControl and
        // there is no ContentTemplateSelector. Otherwise it keeps a ContentGrid in the presenter
        // with one ItemPresenter per tab, showing the selected one and collapsing the rest.
        private void HandleUnselectedContentMode(object content, DataTemplate template)
        {
            if (UnselectedContentMode != UnselectedContentMode.Collapsed && content != null &&
                !(_elementSelectedItemContent.Content is UserControl) && template != null &&
                ContentTemplateSelector == null)
            {
                if (SelectedItem != null)
                {
                    _elementSelectedItemContent.Content = content;
                    _elementSelectedItemContent.ContentTemplate = template;
                }
                return;
            }

            ContentGrid grid = _elementSelectedItemContent.Content as ContentGrid;
            if (grid == null)
            {
                grid = new ContentGrid();
                _elementSelectedItemContent.Content = grid;
            }

            bool found = false;
            ItemPresenter hiddenPres = null;
            // The index advances manually because pruning removes the child at i and the next
            // child moves into that slot.
            for (int i = 0; i < grid.Children.Count;)
            {
                ItemPresenter pres = (ItemPresenter)grid.Children[i];
                // Presenters for items that left Items are emptied and removed, so closed tabs do
                // not keep their content alive.
                if (!Items.Contains(pres.Item))
                {
                    pres.Item = null;
                    pres.ContentTemplate = null;
                    pres.Content = null;
                    grid.Children.RemoveAt(i);
                    continue;
                }

                // An exact match for item, content and template ends the loop; presenters after it
                // are not revisited.
                if (pres.Item == SelectedItem && pres.Content == content && pres.ContentTemplate == template)
                {
                    found = true;
                    break;
                }

                // Same item but new content or template: the presenter is reused and made visible
                // instead of creating another.
                if (pres.Item == SelectedItem)
                {
                    pres.Visibility = Visibility.Visible;
                    pres.Content = content;
                    pres.ContentTemplate = template;
                    found = true;
                    i++;
                    continue;
                }
                
                // The tab's own mode decides whether its hidden presenter leaves the grid:
                // OutsideVisualTree always, and Default only when the control's mode is Default or
                // OutsideVisualTree. Example: with the control in Default and the tab in
                // Collapsed, the presenter stays in the grid collapsed. Only the last matching
                // presenter found in one pass is removed.
                var tabItem = pres.Item as C1TabItem;
                if (tabItem == null)
                    tabItem = TabItemFromItem(pres.Item);
                if (tabItem != null)
                {
                    if (tabItem.UnselectedContentMode == UnselectedContentMode.OutsideVisualTree
                                   || (tabItem.UnselectedContentMode == UnselectedContentMode.Default && (UnselectedContentMode == UnselectedContentMode.OutsideVisualTree
                                    || UnselectedContentMode == UnselectedContentMode.Default)))
                        hiddenPres = pres;
                }
       
                pres.Visibility = Visibility.Collapsed;
                i++;
            }
            if (hiddenPres != null)
            {
                grid.Children.Remove(hiddenPres);
            }
            // Creates a presenter for the selected item when none matched; an earlier in-place
            // update sets found and prevents a duplicate.
            if (SelectedItem != null && !found)
            {
                var newPres = new ItemPresenter { Item = SelectedItem, Content = content, ContentTemplate = template };
                grid.Children.Add(newPres);
            }

        }

       
        // A marker type, so HandleUnselectedContentMode can tell its own grid apart from any other
        // content in the presenter.
        private class ContentGrid : Grid
        {
        }

        // Remembers which item a presenter was created for, so the grid can be matched against
        // SelectedItem and pruned against Items.
        private class ItemPresenter : ContentPresenter
        {
            public object Item;
        }


        #endregion //SelectedContent

        #region ItemsChanged

        // An index requested before it existed in Items; -1 means nothing is pending.
        private int _desiredIndex;
        // Nesting depth of BeginUpdate calls; OnItemsChanged does no work of its own while it is
        // above zero.
        private int _updating;

        public event EventHandler<System.Collections.Specialized.NotifyCollectionChangedEventArgs> ItemsChanged;

        /// <summary>
        /// Locks the tab control from changing any properties that
        /// affect the ranking order.  The ranking will not be updated again
        /// until you call EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>
        /// Releases the lock on the tab control and returns it
        /// to normal functioning, refreshing it as if its items were reset.
        /// </summary>
        public void EndUpdate()
        {
            // The count is clamped at zero, so an extra EndUpdate still triggers a refresh.
            // Example: Begin, Begin, End leaves 1 and does nothing; the next End reaches 0 and
            // replays a Reset.
            _updating--;
            if (_updating <= 0)
            {
                _updating = 0;
                OnItemsChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        // While updating, only the base runs: no ItemsChanged event, no generator notification and
        // no ranking change, which is why EndUpdate replays a Reset. Reset and Add rebuild the
        // panel and re-choose the selection; Remove drops ranks and panel children. Replace and
        // Move get only the common refresh at the end.
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs args)
        {
            base.OnItemsChanged(args);
            if (_updating > 0)
                return;         

            // Raise our custom ItemsChanged event
            var h = ItemsChanged;
            if (h != null)
                h(this, args);

            UpdateCloseButtons();            
            // Holds the index chosen for selection from the added or reset items; -1 means no
            // candidate yet.
            int newPotentialSelectedIndex = -1;
            if (ItemContainerGenerator != null)
               ItemContainerGenerator.ItemsChanged(args);

            IList list = null;
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    // Re-ranks every item, clears the panel and treats all items as added so the
                    // panel is rebuilt in order.
                    Ranking.OnReset(Items.Count);
                    ClearTabPanel();
                    list = Items;
                    break;
                case NotifyCollectionChangedAction.Add:
                    Ranking.OnAdded(args.NewStartingIndex, args.NewItems.Count, Items.Count);
                    list = args.NewItems;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        // The panel's start rank is synced before the ranking changes. In
                        // Collapsed mode the content grid is refreshed so presenters of removed
                        // items are pruned at once.
                        if (_elementTabPanel != null)
                          _elementTabPanel.SyncMeasureStartRank();
                        Ranking.OnRemoved(args.OldStartingIndex, args.OldItems.Count);
                        for (var i = 0; i < args.OldItems.Count; i++)
                        {
                            RemoveFromTabPanel(args.OldStartingIndex + i);
                        }
                        if (UnselectedContentMode == UnselectedContentMode.Collapsed)
                            UpdateSelectedContent();
                        break;
                    }
            }
            if (list != null)
            {
                // For each item, the first rule that applies proposes a selection: a container
                // that already has IsSelected, which ends further proposals; a SelectedItem that
                // no longer sits at SelectedIndex, giving that item's new index; or a pending
                // _desiredIndex now in range. Example: _desiredIndex 2 and a Reset to five items
                // propose index 2.
                var hidden = false;
                foreach (var item in list)
                {
                    C1TabItem finalTabItem = TabItemFromItem(item);
                    var index = Items.IndexOf(item);
                    InsertIntoTabPanel(index, finalTabItem);
                    if (!hidden)
                    {
                        if (finalTabItem != null && finalTabItem.IsSelected)
                        {
                            newPotentialSelectedIndex = index;
                            hidden = true;
                        }
                        else if (SelectedItem != GetItemAtIndex(SelectedIndex))
                        {
                            newPotentialSelectedIndex = Items.IndexOf(SelectedItem);
                        }
                        else if (_desiredIndex < Items.Count && _desiredIndex >= 0)
                        {
                            newPotentialSelectedIndex = _desiredIndex;
                            _desiredIndex = -1;
                        }
                    }
                }
                // With no proposal, an existing IsSelected tab is accepted as is. Otherwise the
                // index falls back to SelectedItem's index and then to 0. _desiredIndex is
                // restored after both setters because their callbacks overwrite it. With no items,
                // index 0 is out of range and OnSelectedIndexChanged turns it into -1.
                var hasSelectedTab = false;
                if (newPotentialSelectedIndex == -1)
                {
                    foreach (var item in Items)
                    {
                        var tabItem = TabItemFromItem(item);
                        if (tabItem != null && tabItem.IsSelected)
                        {
                            hasSelectedTab = true;
                            break;
                        }
                    }
                }
                if (!hasSelectedTab)
                {
                    if (newPotentialSelectedIndex == -1)
                        newPotentialSelectedIndex = Items.IndexOf(SelectedItem);

                    if (newPotentialSelectedIndex == -1)
                        newPotentialSelectedIndex = 0;

                    var t = _desiredIndex;
                    SelectedItem = GetItemAtIndex(newPotentialSelectedIndex);
                    SelectedIndex = newPotentialSelectedIndex;
                    _desiredIndex = t;
                }
            }
            // These refreshes run for every action, including Replace and Move, after the ranking
            // and panel are up to date.
            UpdatePinnedItemsCount();
            UpdateSelection();
            SelectedRank = Ranking.RankFromIndex(SelectedIndex);
            UpdateShowTabs();
            UpdateMenuItems();
            UpdateTabPanelScrollButtons(null, EventArgs.Empty);
            IndexToRecapture = -1;
        }

        #endregion

        #region ShowTabs

        /// <summary>
        /// Gets whether or not items headers should be visible.
        /// </summary>
        internal Visibility ShowTabs
        {
            get { return (Visibility)GetValue(ShowTabsProperty); }
            set { SetValue(ShowTabsProperty, value); }
        }

        private void OnShowSingleTabChanged(bool oldValue)
        {
            UpdateShowTabs();
        }

        // Example: ShowSingleTab false with one item gives Collapsed, and with two items gives
        // Visible; ShowSingleTab true always gives Visible.
        private void UpdateShowTabs()
        {
            ShowTabs = ShowSingleTab || Items.Count > 1
                           ? Visibility.Visible
                           : Visibility.Collapsed;
        }

        #endregion

        #region Style for the item

        // Only containers without a local Style, or whose Style this control set earlier, are
        // touched. The flag matters because a style assigned here also reads back as a local
        // value. A null ItemContainerStyle clears the style rather than assigning null.
        internal void SetItemStyle(C1TabItem tabItem)
        {

            if ((tabItem.ReadLocalValue(Windows.UI.Xaml.FrameworkElement.StyleProperty) == DependencyProperty.UnsetValue) ||
                    tabItem.IsStyleSetByTabControl)
            {
                if (tabItem.Style != ItemContainerStyle)
                {
                    if (ItemContainerStyle == null)
                    {
                        tabItem.ClearValue(Windows.UI.Xaml.FrameworkElement.StyleProperty);
                    }
                    else
                    {
                        tabItem.Style = ItemContainerStyle;
                    }
                }
                tabItem.IsStyleSetByTabControl = true; 
            }
        }

        private void OnItemContainerStyleChanged(Style oldValue)
        {
            if (_elementTabPanel == null)
                return;
            foreach (C1TabItem tabItem in _elementTabPanel.Children.OfType<C1TabItem>())
                SetItemStyle(tabItem);
        }

        // Binds the tab's background, foreground, border, shape and state brushes to the control's
        // properties, so changes on the control reach every prepared tab.
        internal void BindInheritedProperties(C1TabItem tabItem)
        {
            tabItem.SetBinding<C1TabControl>(Windows.UI.Xaml.Controls.Control.BackgroundProperty, this, tc => tc.TabStripBackground);
            tabItem.SetBinding<C1TabControl>(Windows.UI.Xaml.Controls.Control.ForegroundProperty, this, tc => tc.TabStripForeground);
            tabItem.SetBinding<C1TabControl>(Windows.UI.Xaml.Controls.Control.BorderBrushProperty, this, tc => tc.BorderBrush);
            tabItem.SetBinding<C1TabControl>(Windows.UI.Xaml.Controls.Control.BorderThicknessProperty, this, tc => tc.BorderThickness);

            tabItem.SetBinding<C1TabControl>(C1TabItem.TabShapeProperty, this, tc => tc.TabItemShape);
            tabItem.SetBinding<C1TabControl>(C1TabItem.MouseOverBrushProperty, this, tc => tc.MouseOverBrush);
            tabItem.SetBinding<C1TabControl>(C1TabItem.PressedBrushProperty, this, tc => tc.PressedBrush);
            tabItem.SetBinding<C1TabControl>(C1TabItem.SelectedBackgroundProperty, this, tc => tc.SelectedBackground);
        }
        #endregion

        #region Selection

        // The rank of the selection as last recorded; UpdateSelection starts its search for a
        // replacement from here when the selected tab loses its rank.
        private int SelectedRank;

        // Reorders ranks without touching Items, then records the selected item's new rank.
        internal void VirtualMove(int oldIndex, int newIndex)
        {
            Ranking.VirtualMove(oldIndex, newIndex);
            SelectedRank = Ranking.RankFromIndex(SelectedIndex);
        }

        // Drops the rank and keeps the old SelectedRank if the selected item now has none, so
        // UpdateSelection looks for a neighbour at the same position. Example: ranks A, B, C with
        // B selected at rank 1; after removing B, the forward search from rank 1 selects C.
        internal void VirtualRemove(int index)
        {
            Ranking.VirtualRemove(index);

            var newSelectedRank = Ranking.RankFromIndex(SelectedIndex);
            if (newSelectedRank != -1)
            {
                SelectedRank = newSelectedRank;
            }

            UpdateSelection();
            UpdatePinnedItemsCount();
            if (_elementTabPanel != null)
              _elementTabPanel.SyncMeasureStartRank();
        }

        // Keeps the current selection when its index has a rank and a selectable tab. If
        // SelectedItem has no index, it selects the first self-container tab with IsSelected.
        // Otherwise it searches ranks forward from SelectedRank, then backward, for a selectable
        // item, and sets -1 when none is found. _desiredIndex is restored in finally because the
        // setters overwrite it.
        internal void UpdateSelection()
        {
            var t = _desiredIndex;
            try
            {
                var tempSelectedIndex = IndexFromTabItem(TabItemFromItem(SelectedItem));
                if (tempSelectedIndex != -1)
                {
                    if (Ranking.RankFromIndex(tempSelectedIndex) != -1)
                    {
                        var item = TabItemFromIndex(tempSelectedIndex);
                        if (item == null || item.IsReallySelectable)
                        {
                            SelectedIndex = tempSelectedIndex;
                            return;
                        }
                    }
                }
                else
                {
                    for (var i = 0; i < Items.Count; i++)
                    {
                        var tabItem = Items[i] as C1TabItem;
                        if (tabItem != null && tabItem.IsSelected)
                        {
                            SelectedIndex = i;
                            SelectedItem = tabItem;
                            return;
                        }
                    }
                }

                // Clamps the start rank into range: with 3 ranked items, a SelectedRank of 5
                // becomes 2; with none ranked, the result is 0, neither loop runs and the index
                // becomes -1.
                SelectedRank = Math.Max(0, Math.Min(Ranking.RankedCount - 1, SelectedRank));

                 if (!isEnableChanging)
                 {
                     for (int rank = SelectedRank; rank < Ranking.RankedCount; rank++)
                     {
                         tempSelectedIndex = Ranking.IndexFromRank(rank);
                         var item = TabItemFromIndex(tempSelectedIndex);
                         if (item == null || item.IsReallySelectable)
                         {
                             if (tempSelectedIndex < Items.Count)
                             {
                                 SelectedIndex = tempSelectedIndex;
                                 SelectedItem = Items[tempSelectedIndex];
                                 return;
                             }
                         }
                     }

                     for (int rank = SelectedRank; rank > 0; rank--)
                     {
                         tempSelectedIndex = Ranking.IndexFromRank(rank - 1);
                         var item = TabItemFromIndex(tempSelectedIndex);
                         if (item == null || item.IsReallySelectable)
                         {
                             if (tempSelectedIndex < Items.Count)
                             {
                                 SelectedIndex = tempSelectedIndex;
                                 SelectedItem = Items[tempSelectedIndex];
                                 return;
                             }
                         }
                     }
                     SelectedIndex = -1;
                }
            }
            finally
            {
                _desiredIndex = t;
            }
        }

        // Steps through ranks cyclically, wrapping at both ends, for at most one full lap.
        // Example: 4 ranked items, start 3 and direction +1 check rank 0 first. It returns null
        // when no rank has a selectable tab.
        internal object FindNextItem(int startRank, int direction)
        {
            int rank = startRank;
            for (int i = 0; i < Ranking.RankedCount; i++)
            {
                rank += direction;
                if (rank >= Ranking.RankedCount)
                    rank = 0;
                else if (rank < 0)
                    rank = Ranking.RankedCount - 1;
                var item = TabItemFromIndex(Ranking.IndexFromRank(rank));
                if (item == null || item.IsReallySelectable)
                    return item;
            }
            return null;
        }
        #endregion

        #region ApplyTemplate

        // Fills the panel with containers for items that existed before the template, scrolls the
        // strip to the selected rank, and then syncs selection, content, menu, close buttons,
        // visual state and scroll buttons. The panel is filled first because later steps read the
        // containers.
        private void OnAfterApplyTemplate()
        {
            for (int i = 0; i < Items.Count; i++)
                InsertIntoTabPanel(i, null);
            if (SelectedIndex != -1)
                _elementTabPanel.StartRank = Ranking.RankFromIndex(SelectedIndex);
            UpdateSelection();
            UpdateSelectedContent();            
            UpdateMenuItems();
            UpdateCloseButtons();
            UpdateVisualState();
            UpdateTabPanelScrollButtons();
            if (_elementSelectedItemContent != null)
                _elementSelectedItemContent.SizeChanged += _elementSelectedItemContent_SizeChanged;
        }

        // Forwards keys pressed on the tab strip drop-down to the selected tab's keyboard
        // navigation.
        private void _elementTabStripDropDown_KeyDown(object sender, Windows.UI.Xaml.Input.KeyRoutedEventArgs e)
        {
            if (SelectedItem != null)
            {
                var selectedTabItem = TabItemFromItem(SelectedItem);
                if (selectedTabItem != null)
                    selectedTabItem.KeyBoardNavigate(e);
            }
        }

        // Clips the presenter's parent to its own size on every size change, so content larger
        // than that area is not drawn outside it.
        private void _elementSelectedItemContent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_elementSelectedItemContent != null)
            {
                var parent = _elementSelectedItemContent.Parent as FrameworkElement;
                if (parent != null)
                    parent.Clip = new RectangleGeometry { Rect = new Windows.Foundation.Rect(0, 0, parent.ActualWidth, parent.ActualHeight) };

            }
        }

        #endregion //ApplyTemplate

        #region CloseButton & TabPanel ScrollButtons

        private void OnTabItemCloseChanged(C1TabItemCloseOptions oldValue)
        {
            UpdateCloseButtons();
        }

        // Does nothing until the template has been applied without errors. The global close button
        // shows only for GlobalClose with items in Ranking; each realized tab updates its own
        // close button.
        private void UpdateCloseButtons()
        {
            if (_isLoaded)
            {
                _elementCloseButton.Visibility = (TabItemClose == C1TabItemCloseOptions.GlobalClose &&
                                                 Ranking.Count > 0).ToVisibility();
                for (var i = 0; i < Items.Count; i++)
                {
                    var item = TabItemFromIndex(i);
                    if (item != null)
                        item.UpdateCloseButton();
                }
            }
        }

        private void OnSelectedTabClosed(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            if (SelectedIndex != -1)
                OnTabItemClosing(SelectedIndex);
        }

        // The menu item's index is its rank, because UpdateMenuItems adds entries in rank order,
        // so it is converted back to an item index before selecting.
        private void OnMenuItemClicked(object sender, SourcedEventArgs e)
        {
            var itm = (C1MenuItem)e.Source;
            SelectedIndex = Ranking.IndexFromRank(itm.Index);
            UpdateTabPanelScrollButtons(null, EventArgs.Empty);
            ScrollIntoView(SelectedItem);
            _elementTabPanel.InvalidateMeasure();
        }

        // After moving one rank forward, SkipInvisible may jump further past collapsed tabs before
        // the scroll buttons and layout are refreshed.
        private void OnNextClicked(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            _elementTabPanel.StartRank += 1;
            SkipInvisible(true);
            UpdateTabPanelScrollButtons(null, EventArgs.Empty);
            _elementTabPanel.InvalidateMeasure();
        }

        private void OnPreviousClicked(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            _elementTabPanel.StartRank -= 1;
            SkipInvisible(false);
            UpdateTabPanelScrollButtons(null, EventArgs.Empty);
            _elementTabPanel.InvalidateMeasure();
        }

        // Uses StartRank as a child index of the panel and moves it to the nearest Visible child
        // at or after it (forward) or at or before it (backward); with no such child, StartRank
        // stays as it is.
        private void SkipInvisible(bool forward)
        {
            int startRank = _elementTabPanel.StartRank;
            if (forward)
            {
                for (int i = startRank; i < _elementTabPanel.Children.Count; i++)
                {
                    if (_elementTabPanel.Children[i].Visibility == Visibility.Visible)
                    {
                        _elementTabPanel.StartRank = i;
                        return;
                    }
                }
            }
            else
            {
                for (int i = startRank; i >= 0; i--)
                {
                    if (_elementTabPanel.Children[i].Visibility == Visibility.Visible)
                    {
                        _elementTabPanel.StartRank = i;
                        return;
                    }
                }
            }
        }

        // Items without a realized container are ignored, so an empty collection, or one with no
        // containers yet, counts as all collapsed.
        private bool IsAllItemsCollapsed()
        {
            foreach (var item in Items)
            {
                var containter = ItemContainerGenerator.ContainerFromItem(item) as UIElement;
                if (containter != null && containter.Visibility != Visibility.Collapsed)
                    return false;
            }
            return true;
        }

        private void UpdateTabPanelScrollButtons(object sender, EventArgs e)
        {
            UpdateTabPanelScrollButtons();
        }

        // Scroll buttons appear only when the panel shows fewer tabs than are ranked and at least
        // one tab is visible. Example: 10 ranked, 4 visible and StartRank 6 show Previous but not
        // Next, since 6 + 4 is not below 10.
        private void UpdateTabPanelScrollButtons()
        {
            if (_elementTabPanel == null)
                return;
            if (_elementTabPanel.VisibleItemsCount < Ranking.RankedCount && !IsAllItemsCollapsed())
            {
                if (_elementTabPanel.StartRank > 0)
                {
                    _elementPreviousButton.Visibility = Visibility.Visible;
                    _elementPreviousButton.IsEnabled = true;
                }
                else
                {
                    _elementPreviousButton.Visibility = Visibility.Collapsed;
                    _elementPreviousButton.IsEnabled = false;
                }

                if (_elementTabPanel.StartRank + _elementTabPanel.VisibleItemsCount <
                    Ranking.RankedCount)
                {
                    _elementNextButton.Visibility = Visibility.Visible;
                    _elementNextButton.IsEnabled = true;
                }
                else
                {
                    _elementNextButton.Visibility = Visibility.Collapsed;
                    _elementNextButton.IsEnabled = false;
                }
            }
            else
            {
                _elementPreviousButton.Visibility = Visibility.Collapsed;
                _elementNextButton.Visibility = Visibility.Collapsed;
                _elementPreviousButton.IsEnabled = false;
                _elementNextButton.IsEnabled = false;
            }
        }

        #endregion //CloseButton & TabPanel ScrollButtons

        #region PinnedItemsCount

        // Counts only ranked items, so tabs removed through VirtualRemove never count as pinned.
        internal void UpdatePinnedItemsCount()
        {
            PinnedItemsCount = 0;
            for (int i = 0; i < Items.Count; i++)
            {

                if (Ranking.RankFromIndex(i) != -1)
                {
                    C1TabItem item = null;
                    if (Items[i] is C1TabItem)
                        item = Items[i] as C1TabItem;
                    else
                        item = TabItemFromIndex(i);
                    if (item != null && item.ActualPinMode == PinMode.Pinned)
                        PinnedItemsCount++;
                }
            }
        }
        #endregion

        #region ItemCloseEvent

        public event EventHandler<SourcedEventArgs> TabItemClosed;
        public event EventHandler<CancelSourceEventArgs> TabItemClosing;

        // Returns the list that closing removes items from, or null to make closing virtual. Items
        // is used when there is no ItemsSource; an ItemsSource qualifies only as a growable,
        // writable IList that implements INotifyCollectionChanged.
        internal IList SourceList()
        {
            if (!UpdateSourceCollection)
                return null;
            if (ItemsSource == null)
                return Items;

            var list = ItemsSource as IList;
            if (list == null)
                return null;
            if (!(list is INotifyCollectionChanged))
                return null;
            if (list.IsFixedSize)
                return null;
            if (list.IsReadOnly)
                return null;
            return list;
        }

        // Clears nested ContentControl content depth first, then the outer content.
        internal void ReleaseTabItemContent(ContentControl itemDelete)
        {
            if (itemDelete.Content != null)
            {
                var con = itemDelete.Content as ContentControl;
                if (con != null)
                {
                    if (con.Content != null)
                    {
                        ReleaseTabItemContent(con);
                        con.Content = null;
                    }
                }
                itemDelete.Content = null;
            }
        }

        // Ignores unranked tabs and tabs that cannot be closed. TabItemClosing can cancel;
        // otherwise the item is removed from the source list, which runs OnItemsChanged, or only
        // from Ranking when SourceList returns null. The same index is used for the source list
        // and for Items.
        internal virtual void OnTabItemClosing(int index)
        {
            if (Ranking.RankFromIndex(index) == -1)
                return;
            var item = TabItemFromIndex(index);
            if (item != null && !item.CanUserClose)
                return;
            // Closing the selected last tab with a tab before it moves focus to that earlier tab
            // first.
            if (index == Items.Count - 1 && index > 0 && item != null && item.IsSelected)
            {
                var previousItem = TabItemFromIndex(index - 1);
                if (previousItem != null)
                    previousItem.Focus();
            }
            UpdateCloseButtons();

            var e = new CancelSourceEventArgs(){ Cancel = false, Source = item };
            if (TabItemClosing != null)
                TabItemClosing(this, e);
            if (!e.Cancel)
            {
                var list = SourceList();

                if (list != null)
                {
                    var delObject = list[index];
                    list.RemoveAt(index);

                    if (delObject is ContentControl)
                        ReleaseTabItemContent(delObject as ContentControl);

                    // Without a TabItemClosed handler the local reference is dropped, because it
                    // is only needed for the event.
                    if (TabItemClosed == null)
                        item = null;
                }
                else
                {
                    VirtualRemove(index);
                    UpdateMenuItems();
                    _elementTabPanel.InvalidateMeasure();
                }
                if (TabItemClosed != null)
                {
                    TabItemClosed(this, new SourcedEventArgs() { Source = item });
                    _elementTabPanel.InvalidateMeasure();
                }
            }
        }

        #endregion //ItemCloseEvent
    }
}
