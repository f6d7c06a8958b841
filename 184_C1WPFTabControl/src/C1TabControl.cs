/*
 * Hosts a set of tabs on top of an items control: each item gets a C1TabItem container, and a
 * separate ranking maps item indices to display ranks so tabs can be moved or hidden without
 * touching the items. The template's C1TabPanel shows a window of ranks starting at its StartRank,
 * and the control drives the panel's scroll buttons, drop-down menu, global close button,
 * selected-content presenter and an animated selection indicator around it. Selection lives in two
 * dependency properties, SelectedItem and SelectedIndex, whose change callbacks set each other and
 * validate against the ranking. OnItemsChanged reconciles ranking, selection, menu and buttons
 * after every collection change, and BeginUpdate/EndUpdate batch such changes into one Reset.
 * InitializeModel hooks the control's own events, while OnApplyTemplate looks up the template
 * parts and InitializeUI wires them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Input;
using C1.WPF.Menu;
using SmartAssembly.Attributes;
namespace C1.WPF.TabControl
{
    /// <summary>
    /// Represents a container to display the collection of <see cref="C1TabItem"/> instances.
    /// </summary>
    [C1Control(NeedsInitializeStatic = true, GenerateCommonApi = true)]
    [C1.CodeGeneration.C1TemplatePart(Name = "TabPanel", Type = typeof(C1TabPanel))]
    [C1.CodeGeneration.C1TemplatePart(Name = "CloseButton", Type = typeof(C1Button))]
    [C1.CodeGeneration.C1TemplatePart(Name = "SelectedItemContent", Type = typeof(ContentPresenter))]
    [C1.CodeGeneration.C1TemplatePart(Name = "PreviousButton", Type = typeof(C1RepeatButton))]
    [C1.CodeGeneration.C1TemplatePart(Name = "NextButton", Type = typeof(C1RepeatButton))]
    [C1.CodeGeneration.C1TemplatePart(Name = "Menu", Type = typeof(C1MenuList))]
    [C1.CodeGeneration.C1TemplatePart(Name = "TabStripDropDown", Type = typeof(C1DropDownButton))]
    [C1TemplatePart(Name = "Indicator", Type = typeof(Rectangle))]
    [C1TemplatePart(Name = "IndicatorScale", Type = typeof(ScaleTransform))]
    [C1TemplatePart(Name = "IndicatorTrans", Type = typeof(TranslateTransform))]
    [C1.CodeGeneration.C1VisualState(Name = "LeftTabStripPlacement", GroupName = "TabStripPlacement", Condition = "TabStripPlacement == Dock.Left")]
    [C1.CodeGeneration.C1VisualState(Name = "TopTabStripPlacement", GroupName = "TabStripPlacement", Condition = "TabStripPlacement == Dock.Top")]
    [C1.CodeGeneration.C1VisualState(Name = "RightTabStripPlacement", GroupName = "TabStripPlacement", Condition = "TabStripPlacement == Dock.Right")]
    [C1.CodeGeneration.C1VisualState(Name = "BottomTabStripPlacement", GroupName = "TabStripPlacement", Condition = "TabStripPlacement == Dock.Bottom")]
    [C1.CodeGeneration.C1VisualState(Name = "Rectangle", GroupName = "Shape", Condition = "TabItemShape == C1TabItemShape.Rectangle")]
    [C1.CodeGeneration.C1VisualState(Name = "Rounded", GroupName = "Shape", Condition = "TabItemShape == C1TabItemShape.Rounded")]
    [C1.CodeGeneration.C1VisualState(Name = "Sloped", GroupName = "Shape", Condition = "TabItemShape == C1TabItemShape.Sloped")]
    [C1.CodeGeneration.C1VisualState(Name = "Ribbon", GroupName = "Shape", Condition = "TabItemShape == C1TabItemShape.Ribbon")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "LeftTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [TemplateVisualState(Name = "TopTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [TemplateVisualState(Name = "RightTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [TemplateVisualState(Name = "BottomTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [TemplateVisualState(Name = "Rectangle", GroupName = "ShapeStates")]
    [TemplateVisualState(Name = "Rounded", GroupName = "ShapeStates")]
    [TemplateVisualState(Name = "Sloped", GroupName = "ShapeStates")]
    [TemplateVisualState(Name = "Ribbon", GroupName = "ShapeStates")]

    [ContentProperty("Items")]
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(C1TabItem))]
    [StyleTypedProperty(Property = "TabStripDropDownIconStyle", StyleTargetType = typeof(ContentControl))]
    [StyleTypedProperty(Property = "NextIconStyle", StyleTargetType = typeof(ContentControl))]
    [StyleTypedProperty(Property = "PreviousIconStyle", StyleTargetType = typeof(ContentControl))]
    [StyleTypedProperty(Property = "NextButtonStyle", StyleTargetType = typeof(C1RepeatButton))]
    [StyleTypedProperty(Property = "PreviousButtonStyle", StyleTargetType = typeof(C1RepeatButton))]
    [StyleTypedProperty(Property = "TabStripDropDownStyle", StyleTargetType = typeof(C1DropDownButton))]
    [StyleTypedProperty(Property = "CloseIconStyle", StyleTargetType = typeof(ContentControl))]
    [StyleTypedProperty(Property = "CloseButtonStyle", StyleTargetType = typeof(C1Button))]
    [StyleTypedProperty(Property = "TabHeaderStyle", StyleTargetType = typeof(C1TabItemPresenter))]
    [StyleTypedProperty(Property = "SelectedTabHeaderStyle", StyleTargetType = typeof(C1TabItemPresenter))]
    [StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1PopupBorder))]
    public partial class C1TabControl : C1ItemsControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Indicates whether a tab strip should be shown even if there is only one <see cref="C1TabItem"/> instance.
        /// </summary>
        [C1DependencyProperty]
        private bool _showSingleTab = false;

        /// <summary>
        /// Indicates a <see cref="C1TabItem"/> instance's tab strip placement.
        /// </summary>
        [C1DependencyProperty]
        private Dock _tabStripPlacement = Dock.Top;

        /// <summary>
        /// Indicates the value how many pixels are used to overlap the <see cref="C1TabItem"/> instance's tab strip.
        /// </summary>
        [C1DependencyProperty]
        private int _tabStripOverlap = 0;

        /// <summary>
        /// Indicates the value that determines the overlap direction for tab strips of <see cref="C1TabItem"/> instances.
        /// </summary>
        [C1DependencyProperty]
        private C1TabPanelOverlapDirection _tabStripOverlapDirection = C1TabPanelOverlapDirection.Right;

        /// <summary>
        /// Indicates the tab item shape.
        /// </summary>
        [C1DependencyProperty]
        private C1TabItemShape _tabItemShape = C1TabItemShape.Rectangle;

        /// <summary>
        /// Indicates the tab item close button visibility.
        /// </summary>
        [C1DependencyProperty]
        private C1TabItemCloseOptions _tabItemClose = C1TabItemCloseOptions.TabItemClose;

        /// <summary>
        /// Indicates menu visibility on the tab strip.
        /// </summary>
        [C1DependencyProperty]
        private Visibility _tabStripMenuVisibility = Visibility.Visible;

        /// <summary>
        /// Indicates whether a user can reorder tab strips by drag and drop at runtime.
        /// </summary>
        [C1DependencyProperty]
        private bool _canUserReorder = false;

        /// <summary>
        /// Indicates whether ObservableCollection or List is updateded from rearanging.
        /// </summary>
        [C1DependencyProperty]
        private bool _updateSourceCollection = false;

        /// <summary>
        /// Gets or sets the horizontal alignment of tabstrip.
        /// </summary>
        [C1DependencyProperty]
        private HorizontalAlignment _tabStripHorizontalAlignment = HorizontalAlignment.Left;

        /// <summary>
        /// Gets or sets the vertical alignment of tabstrip.
        /// </summary>
        [C1DependencyProperty]
        private VerticalAlignment _tabStripVerticalAlignment = VerticalAlignment.Center;

        /// <summary>
        /// Indicates the content template.
        /// </summary>
        [C1DependencyProperty]
        private DataTemplate _contentTemplate = null;

        /// <summary>
        /// Indicates the unselected content mode.
        /// </summary>
        [C1DependencyProperty]
        private UnselectedContentMode _unselectedContentMode = UnselectedContentMode.Unloaded;

        /// <summary>
        /// Indicates the indicator brush.
        /// </summary>
        [C1DependencyProperty]
        private Brush _indicatorBrush = new SolidColorBrush(Color.FromArgb(100, 0, 0, 140));

        /// <summary>
        /// Indicates the tab item rotation.
        /// </summary>
        [C1DependencyProperty]
        private int _tabItemRotation = 0;

        /// <summary>
        /// Indicates the indicator placement.
        /// </summary>
        [C1DependencyProperty]
        private Dock _indicatorPlacement = Dock.Bottom;

        /// <summary>
        /// Indicates the indicator visibility.
        /// </summary>
        [C1DependencyProperty]
        private Visibility _indicatorVisibility = Visibility.Visible;

        /// <summary>
        /// Indicates the indicator size.
        /// </summary>
        [C1DependencyProperty]
        private double _indicatorSize = 2;

        /// <summary>
        /// Indicates the icon template of <see cref="TabStripDropDownButton"/>.
        /// </summary>
        [C1DependencyProperty]
        private C1IconTemplate _tabStripDropDownIconTemplate = C1IconTemplate.UnorganizedList;

        /// <summary>
        /// Indicates the style of icon in <see cref="TabStripDropDownButton"/>.
        /// </summary>
        [C1DependencyProperty]
        private Style _tabStripDropDownIconStyle;

        /// <summary>
        /// Identifies the next icon template of <see cref="NextButton"/>.
        /// </summary>
        [C1DependencyProperty]
        private C1IconTemplate _nextIconTemplate = C1IconTemplate.ChevronRight;

        /// <summary>
        /// Indicates the style of icon in <see cref="NextButton"/>.
        /// </summary>
        [C1DependencyProperty]
        private Style _nextIconStyle;

        /// <summary>
        /// Indicates the previous icon template of <see cref="PreviousButton"/>.
        /// </summary>
        [C1DependencyProperty]
        private C1IconTemplate _previousIconTemplate = C1IconTemplate.ChevronLeft;

        /// <summary>
        /// Indicates the style of icon in <see cref="PreviousButton"/>.
        /// </summary>
        [C1DependencyProperty]
        private Style _previousIconStyle;

        /// <summary>
        /// Indicates the <see cref="NextButton"/> style.
        /// </summary>
        [C1DependencyProperty]
        private Style _nextButtonStyle;

        /// <summary>
        /// Indicates the <see cref="PreviousButton"/> style.
        /// </summary>
        [C1DependencyProperty]
        private Style _previousButtonStyle;

        /// <summary>
        /// Indicates the <see cref="TabStripDropDownButton"/> style.
        /// </summary>
        [C1DependencyProperty]
        private Style _tabStripDropDownStyle;

        /// <summary>
        /// Indicates the style of icon in <see cref="C1TabItem.CloseButton"/>.
        /// </summary>
        [C1DependencyProperty]
        private Style _closeIconStyle;

        /// <summary>
        /// Indicates the close icon template.
        /// </summary>
        [C1DependencyProperty]
        private C1IconTemplate _closeIconTemplate = C1IconTemplate.Close;

        /// <summary>
        /// Indicates the <see cref="C1TabItem.CloseButton"/> style.
        /// </summary>
        [C1DependencyProperty]
        private Style _closeButtonStyle;

        /// <summary>
        /// Identifies the <see cref="TabHeaderStyle"/> dependency property.
        /// </summary>
        [C1DependencyProperty]
        private Style _tabHeaderStyle;

        /// <summary>
        /// Identifies the <see cref="SelectedTabHeaderStyle"/> dependency property.
        /// </summary>
        [C1DependencyProperty]
        private Style _selectedTabHeaderStyle;

        /// <summary>
        /// Identifies the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        [C1DependencyProperty]
        private Style _popupStyle;

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        [C1DependencyProperty]
        private Brush _mouseOverBrush = new SolidColorBrush(Colors.Transparent);

        /// <summary>
        /// Identifies the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        [C1DependencyProperty]
        private Brush _pressedBrush = new SolidColorBrush(Colors.Transparent);

        #region Internal fields

        // While true, OnSelectedItemChanged still updates index, content and flags but skips
        // raising SelectionChanged.
        internal bool IsPinnedChanging;

        // Number of ranked items whose container reports ActualPinMode Pinned; recomputed from
        // scratch by UpdatePinnedItemsCount after item changes and virtual removals.
        internal int PinnedItemsCount;

        // Index whose container takes mouse capture when PrepareContainerForItemOverride prepares
        // it; reset to -1 after each preparation, after each items change and on the control's
        // left-button release.
        internal int IndexToRecapture = -1;

        // Holds a SelectedIndex that was out of range when set; OnSelectedIndexChanged stores it,
        // and OnItemsChanged applies and clears it once it fits. Example: SelectedIndex = 3 with
        // two items falls back to -1 and stores 3 here; adding three more items selects index 3.
        private int _desiredIndex = -1;
        // Rank of the current selection, cached so UpdateSelection can search around the old
        // position after the selected tab disappears from the ranking.
        private int SelectedRank = -1;

        #endregion Internal fields

        #region Private fields

        // Nesting depth of BeginUpdate calls; while above zero OnItemsChanged stops right after
        // the base call.
        private int _updating;

        // Items the tab panel reports as shown, set through ChangeVisibleItems; null until the
        // panel reports.
        private ReadOnlyCollection<object> _visibleItems = null;

        // Maps item index to display rank and back; a rank of -1 is treated throughout as an item
        // that is not shown (for example after a virtual close).
        private Ranking _ranking = new Ranking();

        #endregion Private fields

        // While true, OnSelectionChanged raises no SelectionChanged event, so the indicator and
        // listeners are not notified mid-drag.
        internal bool IsDragging { get; set; }

        // Called first by the control's own left-button-up handler in InitializeModel, which
        // invokes it directly, so it has to be assigned before a left-button release reaches the
        // control.
        internal Action InternalMouseLeftButtonUp;

        #region Events

        /// <summary>
        /// Occurs after the user has closed the <see cref="C1TabItem"/> instance.
        /// </summary>
        public event EventHandler<SourcedEventArgs> TabItemClosed;

        /// <summary>
        /// Occurs when the user closes the <see cref="C1TabItem"/> instance.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> TabItemClosing;

        /// <summary>
        /// Occurs when the underlying Items have changed.
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> ItemsChanged;

        #endregion Events

        #region INotifyPropertyChanged

        // ActualSelectedTabHeaderStyle is a plain property, so tab items bound to it by
        // BindInheritedProperties learn about changes through this event.
        public event PropertyChangedEventHandler PropertyChanged;

        // CallerMemberName supplies the caller's name when no name is passed;
        // InvalidateActualSelectedTabHeaderStyle passes it explicitly.
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged

        #region IEditableCollectionView provided members

        /// <summary>
        /// BeginUpdate disables Refresh.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest; each BeginUpdate needs a matching EndUpdate before notifications resume.
            _updating++;
        }

        /// <summary>
        /// EndUpdate enables Refresh.
        /// </summary>
        public void EndUpdate()
        {
            // Decrements the depth; the Reset is raised only when the outermost EndUpdate brings
            // it to zero. Example: Begin, Begin, End leaves 1 and raises nothing; the next End
            // reaches 0 and raises one Reset.
            _updating--;
            if (_updating <= 0)
            {
                // An extra EndUpdate would push the counter below zero; clamping keeps a later
                // BeginUpdate working as a single level.
                _updating = 0;
                // A Reset makes OnItemsChanged rebuild the ranking for all items and re-evaluate
                // selection, covering every change that was skipped while updating.
                OnItemsChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        #endregion IEditableCollectionView provided members

        /// <summary>
        /// Raises the <see cref="ItemsChanged"/> event.
        /// </summary>
        /// <param name="e">NotifyCollectionChangedEventArgs that contains the event data.</param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // The base runs first so Items and the container generator already reflect the change
            // before ranking and selection are recomputed.
            base.OnItemsChanged(e);
            if (_updating > 0)
                return;

            // Listeners are notified before the ranking is updated below, so inside a handler the
            // ranks still describe the previous item layout.
            if (ItemsChanged != null)
            {
                ItemsChanged(this, e);
            }
            UpdateCloseButtons();

            int newIndex = -1;
            bool newItemsHasSelectedItem = false;
            IList newItems = null;

            // Reset rebuilds the ranking for the whole count and treats all items as new; Add
            // shifts ranks for the inserted block; Remove drops the removed block. Other actions
            // such as Move and Replace leave the ranking untouched and leave newItems null, so
            // selection is not re-derived here.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    _ranking.OnReset(Items.Count);
                    newItems = Items;
                    break;

                case NotifyCollectionChangedAction.Add:
                    _ranking.OnAdded(e.NewStartingIndex, e.NewItems.Count, Items.Count);
                    newItems = e.NewItems;
                    break;

                case NotifyCollectionChangedAction.Remove:

                    // Called while the ranking still contains the removed items, before OnRemoved
                    // changes the mapping.
                    if (_elementTabPanel != null)
                        _elementTabPanel.SyncMeasureStartRank();

                    _ranking.OnRemoved(e.OldStartingIndex, e.OldItems.Count);

                    break;
            }

            // Looks for the new selection among the new items: a new container that is already
            // IsSelected wins outright; failing that, a SelectedItem that no longer sits at
            // SelectedIndex is looked up again, or a pending in-range _desiredIndex is applied and
            // consumed.
            if (newItems != null)
            {
                //check if new item is from old tabitem
                foreach (object item in newItems)
                {
                    C1TabItem tabItem = TabItemFromItem(item);
                    // The container's template is applied before its IsSelected flag is read and
                    // before later layout uses it.
                    if (tabItem != null) tabItem.ApplyTemplate();

                    int index = Items.IndexOf(item);
                    if (!newItemsHasSelectedItem)
                    {
                        if (tabItem != null && tabItem.IsSelected)
                        {
                            newIndex = index;
                            newItemsHasSelectedItem = true;
                        }
                        else
                        {
                            // True when the selected item has moved to another index; its new
                            // position is taken so the same object stays selected.
                            if (SelectedItem != GetItemAtIndex(SelectedIndex))
                                newIndex = Items.IndexOf(SelectedItem);
                            else if (_desiredIndex < Items.Count && _desiredIndex >= 0)
                            {
                                newIndex = _desiredIndex;
                                _desiredIndex = -1;
                            }
                        }
                    }
                }

                // When no new index was found, any container anywhere that is already selected
                // means the selection is left to UpdateSelection below.
                bool hasSelectedTab = false;
                if (newIndex == -1)
                    foreach (object item in Items)
                    {
                        C1TabItem tabItem = TabItemFromItem(item);
                        if (tabItem != null && tabItem.IsSelected)
                        {
                            hasSelectedTab = true;
                            break;
                        }
                    }

                // Fallback order: the current index of SelectedItem, then index 0. Example: a
                // Reset to an empty list gives newIndex 0, GetItemAtIndex returns null, and
                // OnSelectedIndexChanged turns 0 back into -1.
                if (!hasSelectedTab)
                {
                    if (newIndex == -1)
                    {
                        newIndex = Items.IndexOf(SelectedItem);
                    }

                    if (newIndex == -1)
                    {
                        newIndex = 0;
                    }

                    // OnSelectedIndexChanged clears _desiredIndex on any valid index, so it is
                    // saved and put back around these two assignments.
                    int desiredIndex = _desiredIndex;
                    SelectedItem = GetItemAtIndex(newIndex);
                    SelectedIndex = newIndex;
                    _desiredIndex = desiredIndex;
                }
            }

            // After the structure settles, these calls recompute pinned count, reconcile selection
            // with the new ranking, refresh the cached rank, tab-strip visibility, menu and scroll
            // buttons in that order.
            UpdatePinnedItemsCount();
            UpdateSelection();
            SelectedRank = _ranking.RankFromIndex(SelectedIndex);
            UpdateShowTabs();
            UpdateMenuItems();
            UpdateTabPanelScrollButtons(null, new EventArgs());
            // Any capture request pending for this change ends here; containers prepared later do
            // not pick it up.
            IndexToRecapture = -1;
        }

        /// <summary>
        /// Happens when VisibleItems collection is changed.
        /// </summary>
        public event EventHandler VisibleItemsChanged;

        /// <summary>
        /// Gets the read-only collection of items that are currently visible.
        /// </summary>
        public ReadOnlyCollection<object> VisibleItems
        {
            // Null until the tab panel has reported its shown items at least once.
            get
            {
                return _visibleItems;
            }
        }

        // Called with the items the panel currently arranges. Only a real difference replaces the
        // collection, notifies the panel, raises VisibleItemsChanged (which InitializeModel routes
        // to InvalidateIndicator) and refreshes close buttons, since the global close button
        // depends on this count.
        internal void ChangeVisibleItems(List<object> visualItems)
        {
            if (!CompareList(_visibleItems, visualItems))
            {
                if (visualItems == null)
                {
                    _visibleItems = null;
                }
                else
                {
                    // AsReadOnly wraps the passed list without copying it, so VisibleItems
                    // reflects that same list object.
                    _visibleItems = visualItems.AsReadOnly();
                }

                _elementTabPanel.OnVisibleItemsChanged();
                RaiseVisibleItemsChange();
                UpdateCloseButtons();
            }
        }

        // Null and empty count as equal; otherwise lists match only with the same count and the
        // same object at each position. Examples: null vs empty gives true, [a, b] vs [a, b] gives
        // true, [a, b] vs [b, a] gives false.
        private bool CompareList(IList<object> list1, IList<object> list2)
        {
            bool comparisonResults = true;
            if ((list1 == null || list1.Count == 0) && (list2 == null || list2.Count == 0))
            {
                return true;
            }

            if (list1 == null || list2 == null)
            {
                comparisonResults = false;
            }
            else
            {
                if (list1.Count != list2.Count)
                {
                    comparisonResults = false;
                }
                else
                {
                    for (int i = 0; i < list1.Count; i++)
                    {
                        // The operands are typed object, so this is reference comparison: two
                        // boxed copies of the same value count as different.
                        if (list1[i] != list2[i])
                        {
                            comparisonResults = false;
                            break;
                        }
                    }
                }
            }
            return comparisonResults;
        }

        private void RaiseVisibleItemsChange()
        {
            if (VisibleItemsChanged != null)
                VisibleItemsChanged(this, new EventArgs());
        }

        // Applies the container's template, then ties each listed item property to the control
        // property named in the string, so changing the control's value restyles every tab. The
        // selected header style comes from the merged ActualSelectedTabHeaderStyle rather than
        // SelectedTabHeaderStyle alone.
        internal void BindInheritedProperties(C1TabItem tabItem)
        {
            tabItem.ApplyTemplate();
            tabItem.SetBinding(C1TabItem.CloseButtonStyleProperty, this, "CloseButtonStyle");
            tabItem.SetBinding(C1TabItem.CloseIconStyleProperty, this, "CloseIconStyle");
            tabItem.SetBinding(C1TabItem.BackgroundProperty, this, "Background");
            tabItem.SetBinding(C1TabItem.BorderBrushProperty, this, "BorderBrush");
            tabItem.SetBinding(C1TabItem.BorderThicknessProperty, this, "BorderThickness");
            tabItem.SetBinding(C1TabItem.TabShapeProperty, this, "TabItemShape");
            tabItem.SetBinding(C1TabItem.MouseOverBrushProperty, this, "MouseOverBrush");
            tabItem.SetBinding(C1TabItem.PressedBrushProperty, this, "PressedBrush");
            tabItem.SetBinding(C1TabItem.TabHeaderStyleProperty, this, "TabHeaderStyle");
            tabItem.SetBinding(C1TabItem.SelectedTabHeaderStyleProperty, this, "ActualSelectedTabHeaderStyle");
            tabItem.BindRotationAngle();
        }

        // Rebuilds the drop-down menu with one entry per rank in rank order, bold for the selected
        // index. Because entry position equals rank, OnMenuItemClicked turns a clicked entry's
        // Index back into an item index through IndexFromRank. Entries for tabs that are not
        // really selectable are collapsed.
        internal void UpdateMenuItems()
        {
            if (_elementMenu == null)
            {
                return;
            }

            // The menu is cleared before the visibility check, so a collapsed menu ends up with no
            // entries.
            _elementMenu.Items.Clear();

            if (TabStripMenuVisibility == Visibility.Collapsed)
            {
                return;
            }

            for (int i = 0; i < _ranking.RankedCount; i++)
            {
                int index = _ranking.IndexFromRank(i);

                var item = new C1MenuItem();
                // The selected tab's entry is shown in bold; UpdateIsSelected and
                // PrepareContainerForItemOverride keep this weight current without a rebuild.
                item.FontWeight = index == SelectedIndex ? FontWeights.Bold : FontWeights.Normal;

                var iPresenter = new ContentPresenter();
                item.Header = iPresenter;
                _elementMenu.Items.Add(item);

                C1TabItem tabItem = TabItemFromIndex(index);
                // No container generated yet: the raw item is shown through the control's
                // ItemTemplate, bound so later template changes apply.
                if (tabItem == null)
                {
                    iPresenter.Content = Items[index];
                    iPresenter.SetBinding(ContentPresenter.ContentTemplateProperty, new Binding().From<C1TabControl>(this, x => x.ItemTemplate));
                }
                else
                {
                    // manage visibility
                    item.Visibility = tabItem.IsReallySelectable.ToVisibility();

                    // For a TextBlock header only its Text is bound, so the entry shows the same
                    // text without the TextBlock element itself, which is already displayed in the
                    // tab, needing a second parent.
                    if (tabItem.Header is TextBlock)
                    {
                        TextBlock text = tabItem.Header as TextBlock;
                        iPresenter.SetBinding(ContentPresenter.ContentProperty, new Binding().From<TextBlock>(text, x => x.Text));
                    }
                    else
                    {
                        // Other headers are bound together with the header template so the entry
                        // renders like the tab.
                        iPresenter.SetBinding(ContentPresenter.ContentProperty, new Binding().From<C1TabItem>(tabItem, x => x.Header));
                        iPresenter.SetBinding(ContentPresenter.ContentTemplateProperty, new Binding().From<C1TabItem>(tabItem, x => x.HeaderTemplate));
                    }
                }
            }
        }

        // Reapplies the new ItemContainerStyle to each container whose Style is unset or still the
        // previous container style, leaving individually styled tabs alone. When the new style is
        // null nothing is changed, so containers keep the style they have.
        private void OnItemContainerStyleChanged(object oldValue, object newValue)
        {
            if (_elementTabPanel == null)
                return;
            if (ItemContainerStyle == null)
                return;
            foreach (C1TabItem item in _elementTabPanel.Children.OfType<C1TabItem>())
            {
                // ReadLocalValue returns only a locally set style; styles from resources or themes
                // read as UnsetValue and are therefore replaced.
                object value = item.ReadLocalValue(FrameworkElement.StyleProperty);
                if (value == DependencyProperty.UnsetValue || value == oldValue)
                {
                    item.SetValue(FrameworkElement.StyleProperty, ItemContainerStyle);
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="DataTemplateSelector"/> that provides logic for selecting the <see cref="ContentTemplate"/> for each <see cref="C1TabItem"/> instance.
        /// </summary>
        public DataTemplateSelector ContentTemplateSelector
        {
            // Consulted by GetItemContentDataTemplate; ContentTemplate set on the control takes
            // precedence over it.
            get { return (DataTemplateSelector)GetValue(ContentTemplateSelectorProperty); }
            set { SetValue(ContentTemplateSelectorProperty, value); }
        }

        // Identifies the ContentTemplateSelector dependency property.
        public static readonly DependencyProperty ContentTemplateSelectorProperty =
            DependencyProperty.Register("ContentTemplateSelector", typeof(DataTemplateSelector), typeof(C1TabControl), new PropertyMetadata(null));

        #region ranking related code

        /// <summary>
        /// Gets the maximum rank (workable tab part count)
        /// </summary>
        internal int MaxRank
        {
            // Count of ranked tabs; KeyBoardNavigate uses it as the starting point for the End
            // key.
            get
            {
                return _ranking.RankedCount;
            }
        }

        // Goes item, then index, then rank; an item not in Items gives index -1 before the ranking
        // lookup.
        private int RankFromItem(C1TabItem item)
        {
            return _ranking.RankFromIndex(IndexFromTabItem(item));
        }

        internal int RankFromIndex(int index)
        {
            return _ranking.RankFromIndex(index);
        }

        internal int IndexFromRank(int rank)
        {
            return _ranking.IndexFromRank(rank);
        }

        // An item that is itself a C1TabItem is its own container; otherwise the generated
        // container is returned, or null when none has been generated.
        internal C1TabItem TabItemFromItem(object item)
        {
            C1TabItem tabItem = item as C1TabItem;
            if (tabItem != null)
            {
                return tabItem;
            }

            return (C1TabItem)ItemContainerGenerator.ContainerFromItem(item);
        }

        // Out-of-range indices give null from GetItemAtIndex and then fall through to the
        // generator lookup by index.
        internal C1TabItem TabItemFromIndex(int index)
        {
            C1TabItem tabItem = GetItemAtIndex(index) as C1TabItem;

            if (tabItem != null)
            {
                return tabItem;
            }

            return (C1TabItem)ItemContainerGenerator.ContainerFromIndex(index);
        }

        // Direct tab items are found in Items; generated containers are not items themselves, so
        // their index comes from the generator. A null item gives -1.
        internal int IndexFromTabItem(C1TabItem item)
        {
            if (item == null)
                return -1;
            int index = Items.IndexOf(item);

            if (index != -1)
            {
                return index;
            }

            return ItemContainerGenerator.IndexFromContainer(item);
        }

        // Bounds-checked access: any index outside 0 to Count - 1, including -1, yields null.
        private object GetItemAtIndex(int index)
        {
            if (index < 0 || index >= Items.Count)
            {
                return null;
            }

            return Items[index];
        }

        // Steps through at most RankedCount ranks in the given direction with wrap-around and
        // returns the container of the first selectable tab. Example with four ranks: start 3,
        // direction +1 checks ranks 0, 1, 2, 3. A rank whose item has no container returns null,
        // the same result as finding no selectable tab.
        internal object FindNextItem(int startRank, int direction)
        {
            int rank = startRank;

            // find next item searching forwards with wrap-about
            for (int i = 0; i < _ranking.RankedCount; i++)
            {
                rank += direction; // search in the desired direction

                // Wrap-around lets Home start at -1 and End at RankedCount: the first step lands
                // on rank 0 or on RankedCount - 1 respectively.
                if (rank >= _ranking.RankedCount)
                {
                    // if index runs off the end, start at first item
                    rank = 0;
                }
                else if (rank < 0)
                {
                    rank = _ranking.RankedCount - 1;
                }

                C1TabItem tabItem = TabItemFromIndex(_ranking.IndexFromRank(rank));
                if (tabItem == null || tabItem.IsReallySelectable)
                {
                    return tabItem;
                }
            }

            return null;
        }

        #endregion ranking related code

        #region event handlers

        // Re-evaluates the indicator whenever the tab strip changes size, since its position and
        // length come from the selected tab's layout.
        private void _elementTabPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Dispatcher.Invoke(new Action(
                () =>
                {
                    InvalidateIndicator();
                }));
        }

        // Keys pressed on the drop-down button navigate relative to the selected tab's container.
        private void _elementTabStripDropDown_KeyDown(object sender, KeyEventArgs e)
        {
            if (SelectedItem != null)
            {
                KeyBoardNavigate(TabItemFromItem(SelectedItem), e);
            }
        }

        // Maps keys to a direction and a starting rank: arrows step one rank, Home starts before
        // rank 0, End starts after the last rank, Ctrl+Tab and Ctrl+Shift+Tab step forward and
        // back. Plain Tab and other keys are left unhandled. The result is assigned to
        // SelectedItem and focused, and the key is marked handled only when the selection actually
        // changes.
        internal void KeyBoardNavigate(C1TabItem item, KeyEventArgs e)
        {
            object loc = null;
            int dir = 0;
            int rank = RankFromItem(item);
            int topBoundary = -1;
            int bottomBoundary = MaxRank;

            switch (e.Key)
            {
                case Key.Right:
                case Key.Down:
                    dir = 1;
                    break;

                case Key.Left:
                case Key.Up:
                    dir = -1;
                    break;

                case Key.Home:
                    dir = 1;
                    rank = topBoundary;
                    break;

                case Key.End:
                    dir = -1;
                    rank = bottomBoundary;
                    break;

                case Key.Tab:
                    if (KeyboardUtil.Ctrl)
                    {
                        if (KeyboardUtil.Shift)
                        {
                            dir = -1;
                        }
                        else
                        {
                            dir = 1;
                        }
                    }
                    else
                    {
                        return;
                    }

                    break;

                default:
                    return;
            }

            // In right-to-left flow the direction is reversed, Home included: from rank -1 moving
            // by -1 wraps to the last rank.
            loc = FindNextItem(rank, FlowDirection == FlowDirection.LeftToRight ? dir : (-dir));

            if (loc != null)
            {
                if (loc != this.SelectedItem)
                {
                    e.Handled = true;
                    var tabItem = loc as C1TabItem;
                    // A container is assigned; for bound data OnSelectedIndexChanged then replaces
                    // SelectedItem with the data item at that index, so SelectedItem ends up
                    // holding the data item.
                    this.SelectedItem = tabItem;

                    if (tabItem != null)
                    {
                        tabItem.Focus();
                    }
                }
            }
        }

        // Clips the presenter's parent to its own bounds, from (0, 0) to its ActualWidth and
        // ActualHeight, so selected content cannot draw outside the content area.
        private void _elementSelectedItemContent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_elementSelectedItemContent != null)
            {
                FrameworkElement container = _elementSelectedItemContent.Parent as FrameworkElement;
                if (container != null)
                {
                    container.Clip = new RectangleGeometry()
                    {
                        Rect = new Rect(0, 0, container.ActualWidth, container.ActualHeight)
                    };
                }
            }
        }

        // Runs only after the template parts are loaded. The global close button is visible only
        // in GlobalClose mode with at least one tab shown, counted from VisibleItems or, before
        // the panel reports, from the ranking; each container then refreshes its own close button.
        private void UpdateCloseButtons()
        {
            if (IsUIInitialized)
            {
                _elementCloseButton.Visibility = (TabItemClose == C1TabItemCloseOptions.GlobalClose && (VisibleItems == null ? _ranking.Count : VisibleItems.Count) > 0).ToVisibility();

                for (int i = 0; i < Items.Count; i++)
                {
                    C1TabItem tabItem = TabItemFromIndex(i);
                    if (tabItem != null)
                    {
                        tabItem.UpdateCloseButton();
                    }
                }
            }
        }

        // The global close button always closes the selected tab and does nothing when no tab is
        // selected.
        private void OnSelectedTabClosed(object sender, RoutedEventArgs e)
        {
            if (SelectedIndex != -1)
            {
                OnTabItemClosing(SelectedIndex);
            }
        }

        // Menu entry position equals rank, so the clicked entry's Index maps back to an item index
        // through the ranking.
        private void OnMenuItemClicked(object sender, SourcedEventArgs e)
        {
            C1MenuItem menuItem = (C1MenuItem)e.Source;
            SelectedIndex = _ranking.IndexFromRank(menuItem.Index);
            UpdateTabPanelScrollButtons(null, new EventArgs());
            ScrollIntoView(SelectedItem);
            _elementTabPanel.InvalidateMeasure();
        }

        // Scrolls the strip one rank forward, then skips collapsed tabs so the window starts at a
        // visible one.
        private void OnNextClicked(object sender, RoutedEventArgs e)
        {
            _elementTabPanel.StartRank += 1;
            SkipInvisible(true);
            UpdateTabPanelScrollButtons(null, new EventArgs());
            _elementTabPanel.InvalidateMeasure();
        }

        // Scrolls one rank back, skipping collapsed tabs backwards.
        private void OnPreviousClicked(object sender, RoutedEventArgs e)
        {
            _elementTabPanel.StartRank -= 1;
            SkipInvisible(false);
            UpdateTabPanelScrollButtons(null, new EventArgs());
            _elementTabPanel.InvalidateMeasure();
        }

        // Treats the panel's child position as the rank and moves StartRank to the nearest visible
        // child at or after it (forward) or at or before it (backward); if none is visible
        // StartRank stays as set. Example: StartRank 2 with children 2 and 3 collapsed and 4
        // visible moves it forward to 4.
        private void SkipInvisible(bool forward)
        {
            int rank = _elementTabPanel.StartRank;
            if (forward)
            {
                for (int i = rank; i < _elementTabPanel.Children.Count; i++)
                {
                    if (_elementTabPanel.Children[i].Visibility == Visibility.Visible)
                    {
                        _elementTabPanel.StartRank = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = rank; i >= 0; i--)
                {
                    if (_elementTabPanel.Children[i].Visibility == Visibility.Visible)
                    {
                        _elementTabPanel.StartRank = i;
                        break;
                    }
                }
            }
        }

        // True when no item has a Visible container; items whose container lookup gives no
        // UIElement count as not visible, and an empty Items collection returns true.
        private bool IsAllItemsCollapsed()
        {
            foreach (object item in Items)
            {
                UIElement objectItem = ItemContainerGenerator.ContainerFromItem(item) as UIElement;
                if (objectItem != null && objectItem.Visibility == Visibility.Visible)
                {
                    return false;
                }
            }
            return true;
        }

        // Adapter with the event-handler signature, attached to the panel's VisibleItemsChanged in
        // InitializeUI.
        private void UpdateTabPanelScrollButtons(object sender, EventArgs e)
        {
            UpdateTabPanelScrollButtons();
        }

        // Scroll buttons appear only when the panel shows fewer tabs than are ranked and at least
        // one container is visible. Previous appears when StartRank > 0, Next when StartRank +
        // VisibleItemsCount < RankedCount. Example: 10 ranks, 4 shown, StartRank 6 shows Previous
        // and hides Next because 6 + 4 = 10.
        private void UpdateTabPanelScrollButtons()
        {
            if (_elementTabPanel == null)
                return;
            if (_elementTabPanel.VisibleItemsCount < _ranking.RankedCount && !IsAllItemsCollapsed())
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

                if (_elementTabPanel.StartRank + _elementTabPanel.VisibleItemsCount < _ranking.RankedCount)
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
                // Buttons are collapsed and disabled together so a hidden repeat button cannot
                // keep firing.
                _elementPreviousButton.Visibility = Visibility.Collapsed;
                _elementNextButton.Visibility = Visibility.Collapsed;
                _elementPreviousButton.IsEnabled = false;
                _elementNextButton.IsEnabled = false;
            }
        }

        // Recounts from zero each time; items with rank -1 and items with no container yet are not
        // counted.
        internal void UpdatePinnedItemsCount()
        {
            PinnedItemsCount = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                if (_ranking.RankFromIndex(i) == -1)
                {
                    continue;
                }

                C1TabItem item = null;
                if (Items[i] is C1TabItem)
                {
                    item = Items[i] as C1TabItem;
                }
                else
                {
                    item = TabItemFromIndex(i);
                }

                if (item != null && item.ActualPinMode == PinMode.Pinned)
                {
                    PinnedItemsCount += 1;
                }
            }
        }

        // Returns the collection that closing edits directly, or null to keep the change virtual
        // through the ranking. A list is returned only when UpdateSourceCollection is true, and
        // then either Items itself (no ItemsSource) or an ItemsSource that is an IList raising
        // change notifications, neither fixed-size nor read-only. Example: an ObservableCollection
        // qualifies, an array is rejected as fixed-size.
        internal IList SourceList()
        {
            if (!UpdateSourceCollection)
            {
                return null;
            }

            if (ItemsSource == null)
                return Items;

            IList sourceList = ItemsSource as IList;
            if (sourceList == null)
            {
                return null;
            }

            // Without change notifications, a removal from the source would never reach
            // OnItemsChanged and the ranking would fall out of step.
            if (!(sourceList is INotifyCollectionChanged))
            {
                return null;
            }

            if (sourceList.IsFixedSize)
            {
                return null;
            }

            if (sourceList.IsReadOnly)
            {
                return null;
            }

            return sourceList;
        }

        // Closes the tab at an item index: unranked indices and tabs with CanUserClose false are
        // ignored. Listeners of TabItemClosing can cancel; otherwise the item is removed from the
        // editable source list or hidden through the ranking, and TabItemClosed follows. The event
        // source is the container and can be null when none was generated.
        internal virtual void OnTabItemClosing(int index)
        {
            if (_ranking.RankFromIndex(index) == -1)
            {
                return;
            }

            C1TabItem tabItem = TabItemFromIndex(index);

            if (tabItem != null && !tabItem.CanUserClose)
            {
                return;
            }

            //if closing item is the last one , the focus will be transfered to previous tab item.
            if (index == Items.Count - 1)
            {
                // Closing the last, selected tab first moves focus to the tab before it, so focus
                // stays inside the strip.
                if (index > 0)
                {
                    if (tabItem != null && tabItem.IsSelected)
                    {
                        TabItemFromIndex(index - 1)?.Focus();
                    }
                }
            }
            // Close buttons refresh before listeners run, so they see the buttons in their
            // pre-close state.
            UpdateCloseButtons();

            CancelSourceEventArgs e = new CancelSourceEventArgs();
            e.Cancel = false;
            e.Source = tabItem;

            if (TabItemClosing != null)
            {
                TabItemClosing(this, e);
            }

            if (!e.Cancel)
            {
                IList sourceList = SourceList();
                if (sourceList != null)
                {
                    // Removing from the source raises a collection change, and OnItemsChanged then
                    // updates the ranking and selection.
                    sourceList.RemoveAt(index);
                }
                else
                {
                    // The item stays in Items but loses its rank, so it disappears from the strip
                    // and menu; the menu and panel are refreshed by hand because no collection
                    // change is raised.
                    VirtualRemove(index);
                    UpdateMenuItems();

                    _elementTabPanel.InvalidateMeasure();
                }

                if (TabItemClosed != null)
                {
                    TabItemClosed(this, new SourcedEventArgs()
                    {
                        Source = tabItem
                    });
                    // This second remeasure runs only when TabItemClosed has listeners, after they
                    // may have changed the tabs.
                    _elementTabPanel.InvalidateMeasure();
                }
            }
        }

        // Keeps the selection in step with the items' current item: no container clears
        // SelectedIndex, otherwise the container is flagged as selected.
        private void Items_CurrentChanged(object sender, EventArgs e)
        {
            C1TabItem tabItem = TabItemFromItem(Items.CurrentItem);

            if (tabItem == null)
            {
                SelectedIndex = -1;
            }
            else
            {
                tabItem.IsSelected = true;
            }
        }

        // ShowTabs depends on IsLoaded, so it is computed again once the control loads; the
        // indicator needs real sizes, which exist from this point.
        private void C1TabControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateShowTabs();
            InvalidateIndicator();
        }

        // Runs after each layout pass. When the selected content is an element that is not loaded
        // while its tab is loaded, the tab's Content is cleared and set back so the element is
        // attached again. BeginInvoke queues this work to run after the current layout pass
        // instead of inside it.
        private void C1TabControl_LayoutUpdated(object sender, EventArgs e)
        {
            if (IsLoaded && _elementSelectedItemContent != null && _elementSelectedItemContent.IsLoaded)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (SelectedContent is FrameworkElement && !((FrameworkElement)SelectedContent).IsLoaded)
                    {
                        if (SelectedItem is C1TabItem && ((C1TabItem)SelectedItem).IsLoaded)
                        {
                            ((C1TabItem)SelectedItem).Content = null;
                            ((C1TabItem)SelectedItem).Content = SelectedContent;
                        }
                    }
                }));
            }
        }

        #endregion event handlers

        #region View Manipulation

        #region override methods

        // Only C1TabItem instances serve as their own containers; any other item gets a generated
        // container.
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1TabItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // New containers know their owner from creation, before
            // PrepareContainerForItemOverride sets it again.
            return new C1TabItem() { TabControlParent = this };
        }

        // Header template precedence, lowest to highest: the container's HeaderTemplate, the
        // control's ItemTemplateSelector, the control's ItemTemplate; for items that are
        // themselves tabs, their own HeaderTemplateSelector and HeaderTemplate then override
        // again. Example: a data item with both ItemTemplateSelector and ItemTemplate set gets
        // ItemTemplate. A selector that returns null replaces an earlier template with null.
        private DataTemplate GetItemHeaderDataTemplate(C1TabItem tabItem, object item)
        {
            // Selectors receive the header for direct tabs and the data item otherwise.
            object container = (tabItem == item) ? tabItem.Header : item;
            DataTemplate headertemplate = tabItem.HeaderTemplate;

            if (ItemTemplateSelector != null)
            {
                headertemplate = ItemTemplateSelector.SelectTemplate(container, tabItem);
            }

            if (ItemTemplate != null)
            {
                headertemplate = ItemTemplate;
            }

            //provide C1TabItem with priority
            if (tabItem == item)
            {
                if (tabItem.HeaderTemplateSelector != null)
                {
                    headertemplate = tabItem.HeaderTemplateSelector.SelectTemplate(container, tabItem);
                }

                if (tabItem.HeaderTemplate != null)
                {
                    headertemplate = tabItem.HeaderTemplate;
                }
            }

            return headertemplate;
        }

        // Same precedence as for headers: container ContentTemplate, the control's
        // ContentTemplateSelector, the control's ContentTemplate, then for direct tabs their own
        // selector and template.
        private DataTemplate GetItemContentDataTemplate(C1TabItem tabItem, object item)
        {
            object container = (tabItem == item) ? tabItem.Content : item;
            DataTemplate contenttemplate = tabItem.ContentTemplate;

            if (ContentTemplateSelector != null)
            {
                contenttemplate = ContentTemplateSelector.SelectTemplate(container, tabItem);
            }

            if (ContentTemplate != null)
            {
                contenttemplate = ContentTemplate;
            }

            //provide C1TabItem with priority
            if (tabItem == item)
            {
                if (tabItem.ContentTemplateSelector != null)
                {
                    contenttemplate = tabItem.ContentTemplateSelector.SelectTemplate(container, tabItem);
                }

                if (tabItem.ContentTemplate != null)
                {
                    contenttemplate = tabItem.ContentTemplate;
                }
            }

            return contenttemplate;
        }

        // Prepares each container: applies ItemContainerStyle unless the tab has a local Style,
        // keeps any Content binding through base preparation, links the tab to this control, picks
        // header and content templates, sets IsSelected, and hands over mouse capture when this
        // index is waiting for it.
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            C1TabItem tabItem = (C1TabItem)element;
            if (tabItem.ReadLocalValue(FrameworkElement.StyleProperty) == DependencyProperty.UnsetValue && (ItemContainerStyle != null))
            {
                tabItem.SetValue(FrameworkElement.StyleProperty, ItemContainerStyle);
            }

            BindingBase itemBinding = null;
            // A local Content binding is captured before base preparation and set back afterwards,
            // so it survives whatever the base assigns to Content.
            if (tabItem.ReadLocalValue(ContentControl.ContentProperty) is BindingExpressionBase)
            {
                itemBinding = ((BindingExpressionBase)tabItem.ReadLocalValue(ContentControl.ContentProperty)).ParentBindingBase;
            }

            base.PrepareContainerForItemOverride(element, item);

            if (itemBinding != null)
            {
                tabItem.SetBinding(ContentControl.ContentProperty, itemBinding);
                itemBinding = null;
            }

            int index = IndexFromTabItem(tabItem);
            tabItem.TabControlParent = this;
            #region bind properties from tabcontrol
            BindInheritedProperties(tabItem);
            #endregion bind properties from tabcontrol
            tabItem.UpdateVisualState(); //need to update appearance for tabitem
            tabItem.UpdateCloseButton();

            // A data item becomes the header unless the container already has one.
            if (item != tabItem && tabItem.Header == null)
            {
                tabItem.Header = item;
            }

            //header
            tabItem.HeaderTemplate = GetItemHeaderDataTemplate(tabItem, item);

            //content
            tabItem.ContentTemplate = GetItemContentDataTemplate(tabItem, item);

            // Content is refreshed after the templates are chosen, so a newly prepared selected
            // tab shows its content with the right template.
            UpdateSelectedContent();

            //IsSelected
            if (SelectedIndex != -1)
            {
                // IsSelected follows SelectedIndex, or the items' current position when nothing is
                // selected.
                tabItem.IsSelected = index == SelectedIndex;
            }
            else
            {
                tabItem.IsSelected = index == Items.CurrentPosition;
            }

            // Keeps the menu entry's weight in line without rebuilding the menu; the bound check
            // skips entries that do not exist yet.
            if (_elementMenu != null)
            {
                int rank = _ranking.RankFromIndex(index);
                if (rank != -1 && rank < _elementMenu.Items.Count)
                {
                    ((C1MenuItem)_elementMenu.Items[rank]).FontWeight = index == SelectedIndex ? FontWeights.Bold : FontWeights.Normal;
                }
            }

            // Hands mouse capture from the control to the newly prepared container and attaches
            // its drag handlers, so a drag survives the container being regenerated. When no
            // container takes it, the control's own left-button-up handler releases capture.
            if (index == IndexToRecapture)
            {
                ReleaseMouseCapture();
                if (tabItem.TryCaptureMouse())
                {
                    tabItem.MouseMove += tabItem.C1TabItem_MouseMove;
                    tabItem.LostMouseCapture += tabItem.C1TabItem_LostMouseCapture;
                    tabItem.MouseLeftButtonUp += tabItem.C1TabItem_MouseLeftButtonUp;
                }
            }

            IndexToRecapture = -1;
        }

        // Drops the owner link when a container is recycled or removed.
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            ((C1TabItem)element).TabControlParent = null;
        }

        #endregion override methods

        #region Selection

        /// <summary>
        /// Gets or sets the selected item in the tab control.
        /// </summary>
        public object SelectedItem
        {
            get { return (object)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        // Static callback required by the dependency property system; forwards to the instance
        // method.
        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1TabControl)d).OnSelectedItemChanged(e);
        }

        // after a drag-move, store here the item that it changed to, so that I don't break the binding trying to find it
        private object tempItem = null;

        // Validates and applies a new SelectedItem: a non-null value that is not in Items or whose
        // tab is not really selectable is rejected by restoring the old value. Otherwise
        // SelectedIndex, selected content, IsSelected flags, the SelectionChanged event and the
        // panel's arrangement follow in that order.
        private void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
            // With an editable source list, the items' current item is moved to the new selection.
            if (e.NewValue != null && SourceList() != null)
            {
                Items.MoveCurrentTo(e.NewValue);
            }

            C1TabItem item;
            // tempItem is consumed once and cleared, so it cannot affect a later change.
            if (tempItem != null)
            {
                item = tempItem as C1TabItem;
                tempItem = null;
            }
            else
            {
                item = TabItemFromItem(e.NewValue);
            }
            // null maps to -1; a value with a container uses the container's index; one without
            // uses its position in Items.
            int index = e.NewValue == null ? -1 : (item == null ? Items.IndexOf(e.NewValue) : IndexFromTabItem(item));

            if (e.NewValue != null)
            {
                if (index == -1 || (item != null && !item.IsReallySelectable))
                {
                    // Setting the old value re-enters this callback, which then applies the old
                    // selection again.
                    SelectedItem = e.OldValue;
                    return;
                }
            }

            // Setting SelectedIndex runs OnSelectedIndexChanged, which can itself assign
            // SelectedItem; when both already agree the values are unchanged and no further
            // callback runs.
            SelectedIndex = index;
            UpdateSelectedContent();
            UpdateIsSelected();

            if (!IsPinnedChanging)
            {
                OnSelectionChanged(e.OldValue);
            }

            if (_elementTabPanel != null)
            {
                _elementTabPanel.InvalidateArrange();
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected item in a tab control.
        /// </summary>
        public int SelectedIndex
        {
            // Setting this runs OnSelectedIndexChanged, which validates the value and may reset it
            // to -1 or to the previous index.
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Occurs after the user has selected the <see cref="C1TabItem"/> instance.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        // Identifies the SelectedItem dependency property.
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(C1TabControl),
            new PropertyMetadata(null, new PropertyChangedCallback(OnSelectedItemChanged)));

        // Moves focus off the old tab's content, caches the new rank, then validates: -1 clears
        // the item; below -1 becomes -1; past the end, or any index when nothing is ranked,
        // becomes -1 with the value kept in _desiredIndex; otherwise SelectedItem is set from
        // Items. A tab that is not really selectable reverts to the previous index.
        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TabControl tc = (C1TabControl)d;
            int oldIndex = (int)e.OldValue;

            tc.TabItemContentLostFocus(oldIndex);

            tc.SelectedRank = tc._ranking.RankFromIndex(tc.SelectedIndex);

            // validate the new value
            C1TabItem tabItem;
            if (tc.SelectedIndex == -1)
            {
                tc.SelectedItem = null;
                tc._desiredIndex = -1;
            }
            else if (tc.SelectedIndex < -1)
            {
                // Re-entrant assignment: the inner callback handles -1, then this outer call
                // continues with the rest of the method.
                tc.SelectedIndex = -1;
            }
            else if (tc.SelectedIndex >= tc.Items.Count ||
                (tc._ranking.RankedCount == 0 && tc.SelectedIndex >= tc._ranking.RankedCount))
            {
                // Example: SelectedIndex = 7 with three items: the inner call for -1 clears
                // _desiredIndex, and this outer call then stores 7 for OnItemsChanged to use
                // later.
                int desiredIndex = tc.SelectedIndex;

                tc.SelectedIndex = -1;

                tc._desiredIndex = desiredIndex;
            }
            else if (tc.IndexFromTabItem(tc.TabItemFromItem(tc.Items[tc.SelectedIndex])) != tc.SelectedIndex)
            {
                // The container at the index is passed through tempItem so OnSelectedItemChanged
                // uses it instead of searching by item.
                tc.tempItem = tc.TabItemFromIndex(tc.SelectedIndex);

                tc.SelectedItem = tc.Items[tc.SelectedIndex];
                // if not validated, clear the desired index, so that the min(old, count) rule applies
                tc._desiredIndex = -1;
            }
            else
            {
                tc.SelectedItem = tc.Items[tc.SelectedIndex];
                // if not validated, clear the desired index, so that the min(old, count) rule applies
                tc._desiredIndex = -1;
            }

            // Scrolls the new selection into the strip when it is selectable or has no container
            // yet.
            tabItem = tc.TabItemFromItem(tc.SelectedItem);
            if (tabItem == null || tabItem.IsReallySelectable)
            {
                tc.ScrollIntoView(tc.SelectedItem);
            }
            else
            {
                // tc is a bad selection - reset it to the prior value
                tc.SelectedIndex = oldIndex;
            }

            // Direct tabs that are not selected are taken out of the Tab order; the selected tab's
            // IsTabStop is left as it is.
            foreach (var item in tc.Items)
            {
                C1TabItem _item = item as C1TabItem;
                if (_item != null && !_item.IsSelected)
                    _item.IsTabStop = false;
            }
        }

        // When keyboard focus is inside the tab being left, walking up through visual and logical
        // parents reaches its content, the tab or this control, and focus is moved to that tab.
        // Skipped at design time and for indices outside Items.
        private void TabItemContentLostFocus(int index)
        {
            if (!this.IsDesignTime() &&
                   index > -1 && index < Items.Count)
            {
                C1TabItem item = TabItemFromIndex(index);

                DependencyObject focused = FocusManager.GetFocusedElement(this) as DependencyObject;
                while (focused != null)
                {
                    if (item != null)
                    {
                        if (focused == item.Content || focused == item || focused == this)
                        {
                            item.Focus();
                        }
                    }

                    focused = focused.GetVisualOrLogicalParent();
                }
            }
        }

        // Identifies the SelectedIndex dependency property.
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(C1TabControl),
            new PropertyMetadata(-1, new PropertyChangedCallback(OnSelectedIndexChanged)));

        /// <summary>
        /// Indicates whether selected item is being reordered.
        /// </summary>
        internal bool reordering = false;

        /// <summary>
        /// Makes the given item visible as the selected module.
        /// </summary>
        /// <param name="item">The item to make visible.</param>
        public void ScrollIntoView(object item)
        {
            // Without the template's panel there is no window to scroll.
            if (_elementTabPanel == null)
                return;

            int index = Items.IndexOf(item);
            if (index == -1)
                return;

            // StartRank changes only when the rank lies outside the shown window from StartRank up
            // to StartRank + VisibleItemsCount - 1. Example: StartRank 2 with 3 shown: rank 6
            // moves StartRank to 6, rank 3 leaves it alone.
            int rank = _ranking.RankFromIndex(index);
            if (rank < _elementTabPanel.StartRank ||
                _elementTabPanel.StartRank + _elementTabPanel.VisibleItemsCount <= rank)
            {
                _elementTabPanel.StartRank = rank;
            }
        }

        // Raised only when there are listeners and no reorder or drag is in progress; the removed
        // and added arrays hold zero or one item each.
        internal void OnSelectionChanged(object oldItem)
        {
            if (SelectionChanged != null && !reordering && !IsDragging)
            {
                SelectionChangedEventArgs e = new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                    oldItem == null ? new object[0] : new object[] { oldItem },
                    SelectedItem == null ? new object[0] : new object[] { SelectedItem });

                SelectionChanged(this, e);
            }
        }

        #region selection

        /// <summary>
        /// Identifies the SelectedContent dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedContentProperty =
            DependencyProperty.Register("SelectedContent", typeof(object), typeof(C1TabControl),
            new PropertyMetadata(null));

        // Sets IsSelected on every generated container and keeps the menu's bold entry on the
        // selected index.
        private void UpdateIsSelected()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                C1TabItem tabItem = TabItemFromIndex(i);
                if (tabItem != null)
                {
                    tabItem.IsSelected = (i == SelectedIndex);

                    if (_elementMenu != null)
                    {
                        int rank = _ranking.RankFromIndex(i);
                        if (rank != -1 && rank < _elementMenu.Items.Count)
                        {
                            ((C1MenuItem)_elementMenu.Items[rank]).FontWeight = i == SelectedIndex ? FontWeights.Bold : FontWeights.Normal;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the selected content.
        /// </summary>
        public object SelectedContent
        {
            get { return (object)GetValue(SelectedContentProperty); }
            internal set { SetValue(SelectedContentProperty, value); }
        }

        // Presenter that remembers which item it displays, so HandleUnselectedContentMode can
        // find, reuse and drop presenters per item.
        private class ItemPresenter : ContentPresenter
        {
            public object Item;
        }

        // Takes content and content template from the selected tab's container, publishes them as
        // SelectedContent and, when the template provides the presenter, places them according to
        // the unselected-content mode.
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
                C1TabItem tabItem = SelectedItem as C1TabItem;
                if (tabItem == null)
                {
                    tabItem = TabItemFromItem(SelectedItem);
                }

                if (tabItem != null)
                {
                    content = tabItem.Content;
                    template = tabItem.ContentTemplate;
                }
            }
            SelectedContent = content;

            if (_elementSelectedItemContent != null)
            {
                HandleUnselectedContentMode(content, template);
            }
        }

        // Two paths. Content with a template, while the presenter does not hold a UserControl, is
        // shown directly. Otherwise the presenter holds a Grid with one ItemPresenter per visited
        // tab: presenters of removed items are dropped, the selected one is shown and refreshed,
        // others are collapsed, and a new presenter is added for a first visit.
        private void HandleUnselectedContentMode(object content, DataTemplate template)
        {
            if (content != null && !(_elementSelectedItemContent.Content is UserControl) && template != null)
            {
                if (SelectedItem != null)
                {
                    _elementSelectedItemContent.Content = content;
                    _elementSelectedItemContent.ContentTemplate = template;
                }
            }
            else
            {
                Grid grid = _elementSelectedItemContent.Content as Grid;
                if (grid == null)
                {
                    grid = new Grid();
                    _elementSelectedItemContent.Content = grid;
                }

                //Determine if selected item is on TabContent
                bool foundItem = false;
                ItemPresenter oldPresenter = null;
                // The index advances only when a child is kept, since RemoveAt shifts the
                // remaining children down.
                for (int i = 0; i < grid.Children.Count;)
                {
                    // Every child of this grid is assumed to be an ItemPresenter created below.
                    ItemPresenter itemPresenter = (ItemPresenter)grid.Children[i];
                    // if item is no longer a valid item, remove it from Grid.
                    // note for collection changes, we already cleared the old value
                    if (!Items.Contains(itemPresenter.Item))
                    {
                        itemPresenter.Item = null;
                        itemPresenter.ContentTemplate = null;
                        itemPresenter.Content = null;
                        grid.Children.RemoveAt(i);
                    }
                    else if (itemPresenter.Item == SelectedItem) //Selected item: item lookup but different presenter
                    {
                        itemPresenter.Visibility = Visibility.Visible;
                        itemPresenter.Content = content;
                        itemPresenter.ContentTemplate = template;
                        foundItem = true;
                        ++i;
                    }
                    else
                    {
                        C1TabItem tabItem = itemPresenter.Item as C1TabItem;
                        if (tabItem == null)
                        {
                            tabItem = TabItemFromItem(itemPresenter.Item);
                        }

                        if (tabItem != null)
                        {
                            // An unselected tab's presenter qualifies for removal when the tab's
                            // mode is OutsideVisualTree, or the tab's mode is Unset and the
                            // control's mode is OutsideVisualTree or Unset. Other presenters stay
                            // in the grid collapsed.
                            if (tabItem.UnselectedContentMode == UnselectedContentMode.OutsideVisualTree ||
                                (tabItem.UnselectedContentMode == UnselectedContentMode.Unset &&
                                (UnselectedContentMode == UnselectedContentMode.OutsideVisualTree || UnselectedContentMode == UnselectedContentMode.Unset)
                                ))
                            {
                                oldPresenter = itemPresenter;
                            }
                        }

                        itemPresenter.Visibility = Visibility.Collapsed;
                        ++i;
                    }
                }

                // Only the last qualifying presenter found in this pass is removed. Example with
                // OutsideVisualTree: select A, then B: A's presenter is removed and the grid holds
                // only B's.
                if (oldPresenter != null)
                {
                    grid.Children.Remove(oldPresenter);
                }

                // First visit to the selected item: a new presenter is added, which is how the
                // grid grows to one presenter per tab visited.
                if (!foundItem && SelectedItem != null)
                {
                    ItemPresenter newPresenter = new ItemPresenter();
                    newPresenter.Item = SelectedItem;
                    newPresenter.Content = content;
                    newPresenter.ContentTemplate = template;
                    grid.Children.Add(newPresenter);
                }
            }
        }

        //
        // Summary:
        //     Updates the select state of every data item in the Selector.
        internal void UpdateSelection()
        {
            // Reconciles SelectedIndex with the ranking: keeps the current selection if it is
            // ranked and selectable, otherwise adopts a direct tab flagged IsSelected, otherwise
            // searches from the old rank forward, then backward, and finally clears to -1.
            // _desiredIndex is saved and restored in finally because the assignments here would
            // clear it.
            int desiredIndex = _desiredIndex;
            try
            {
                int selectedIndex = IndexFromTabItem(TabItemFromItem(SelectedItem));
                if (selectedIndex != -1)
                {
                    // A selected item that lost its rank, for example after a virtual close, falls
                    // through to the rank search below.
                    if (_ranking.RankFromIndex(selectedIndex) != -1)
                    {
                        C1TabItem item = TabItemFromIndex(selectedIndex);
                        if (item == null || item.IsReallySelectable)
                        {
                            SelectedIndex = selectedIndex;
                            return;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        C1TabItem tab = Items[i] as C1TabItem;
                        if (tab != null)
                        {
                            if (tab.IsSelected)
                            {
                                SelectedIndex = i;
                                SelectedItem = tab;
                                return;
                            }
                        }
                    }
                }

                // search around the old first
                SelectedRank = Math.Max(0, Math.Min(_ranking.RankedCount - 1, SelectedRank));
                // The old rank is first clamped into range. Example: five tabs with rank 4
                // selected; after it is removed only four remain, so the search starts at rank 3
                // and, failing that, tries ranks 2, 1, 0.
                for (int r = SelectedRank; r < _ranking.RankedCount; ++r)
                {
                    selectedIndex = _ranking.IndexFromRank(r);
                    C1TabItem item = TabItemFromIndex(selectedIndex);

                    if (item == null || item.IsReallySelectable)
                    {
                        if (selectedIndex < Items.Count)
                        {
                            SelectedIndex = selectedIndex;
                            SelectedItem = Items[selectedIndex];
                            return;
                        }
                    }
                }

                // The backward pass uses r - 1, so it starts one rank below the one the forward
                // pass began at.
                for (int r = SelectedRank; r > 0; --r)
                {
                    selectedIndex = _ranking.IndexFromRank(r - 1);
                    C1TabItem item = TabItemFromIndex(selectedIndex);
                    if (item == null || item.IsReallySelectable)
                    {
                        if (selectedIndex < Items.Count)
                        {
                            SelectedIndex = selectedIndex;
                            SelectedItem = Items[selectedIndex];
                            return;
                        }
                    }
                }

                // No selectable tab remains.
                SelectedIndex = -1;
            }
            finally
            {
                // avoid churn in _desiredIndex involved with making any simple selection change
                _desiredIndex = desiredIndex;
            }
        }

        // Updates only the visibility of this tab's menu entry, without rebuilding the menu.
        internal void UpdateMenuItems(C1TabItem item)
        {
            if (_elementMenu != null)
            {
                int rank = RankFromItem(item);
                if (rank != -1 && rank < _elementMenu.Items.Count)
                {
                    (_elementMenu.Items[rank] as C1MenuItem).Visibility = item.IsReallySelectable.ToVisibility();
                }
            }
        }

        #endregion selection

        #endregion Selection

        #endregion View Manipulation

        #region ShowTabs

        // Drives whether the template shows the tab strip; written by UpdateShowTabs.
        internal bool ShowTabs
        {
            get { return (bool)GetValue(ShowTabsProperty); }
            set { SetValue(ShowTabsProperty, value); }
        }

        internal static readonly DependencyProperty ShowTabsProperty =
            DependencyProperty.Register("ShowTabs", typeof(bool), typeof(C1TabControl),
                new PropertyMetadata(true));

        // Counts all entries in Items, including virtually closed ones. Example: one item with
        // ShowSingleTab false gives false; two items give true. Before the control is loaded the
        // value is left alone, and the Loaded handler computes it.
        private void UpdateShowTabs()
        {
            if (IsLoaded)
            {
                ShowTabs = ShowSingleTab || Items.Count > 1;
            }
        }

        #endregion ShowTabs

        #region Processing on VirtualItems

        // Exposes the template's tab panel; null before OnApplyTemplate and after Dispose.
        protected C1TabPanel TabPanel
        {
            get
            {
                return _elementTabPanel;
            }
        }

        // Reorders tabs in the ranking only, leaving Items as it is, then refreshes the cached
        // rank, layout and menu order.
        internal void VirtualMove(int oldIndex, int newIndex)
        {
            _ranking.VirtualMove(oldIndex, newIndex);
            SelectedRank = _ranking.RankFromIndex(SelectedIndex);
            _elementTabPanel.InvalidateMeasure();

            UpdateMenuItems();
        }

        // Drops the index from the ranking; SelectedRank is updated only while the selected item
        // is still ranked, so after closing the selected tab UpdateSelection searches around its
        // old rank.
        private void VirtualRemove(int index)
        {
            _ranking.VirtualRemove(index);
            int selectRank = _ranking.RankFromIndex(SelectedIndex);
            if (selectRank != -1)
            {
                SelectedRank = selectRank;
            }
            UpdateSelection();
            UpdatePinnedItemsCount();

            if (_elementTabPanel != null)
                _elementTabPanel.SyncMeasureStartRank();
        }

        #endregion Processing on VirtualItems

        #region VisualStates

        // Virtual; the base returns TabStripPlacement, and UpdateVisualState reads this value for
        // icons and states.
        [DoNotObfuscate]
        internal virtual Dock ActualTabStripPlacement
        {
            get { return this.TabStripPlacement; }
        }

        // Swaps scroll icons between horizontal and vertical chevrons only when they still hold
        // the other orientation's default, so custom icons are kept. Then moves to the placement
        // state and, once the panel is loaded, updates each tab's visual state.
        [DoNotObfuscate]
        internal virtual void UpdateVisualState()
        {
            if (ActualTabStripPlacement == Dock.Top || ActualTabStripPlacement == Dock.Bottom)
            {
                if (NextIconTemplate == C1IconTemplate.ChevronDown)
                    NextIconTemplate = C1IconTemplate.ChevronRight;

                if (PreviousIconTemplate == C1IconTemplate.ChevronUp)
                    PreviousIconTemplate = C1IconTemplate.ChevronLeft;
            }
            else
            {
                if (NextIconTemplate == C1IconTemplate.ChevronRight)
                    NextIconTemplate = C1IconTemplate.ChevronDown;

                if (PreviousIconTemplate == C1IconTemplate.ChevronLeft)
                    PreviousIconTemplate = C1IconTemplate.ChevronUp;
            }

            // The state name is the Dock name plus a suffix, for example Dock.Left gives
            // LeftTabStripPlacement, matching the declared states.
            VisualStateManagerEx.GoToState(this, ActualTabStripPlacement.ToString() + "TabStripPlacement", true);

            if (_elementTabPanel == null || !_elementTabPanel.IsLoaded)
                return;

            foreach (var item in _elementTabPanel.Children)
            {
                var tabItem = item as C1TabItem;
                if (tabItem != null)
                    tabItem.UpdateVisualState();
            }
        }

        #endregion VisualStates

        #region Indicator

        // 300 ms for the indicator's slide; the next field is the same length for its resize.
        private TimeSpan defaultMoveTimeSpan = TimeSpan.FromMilliseconds(300);
        private TimeSpan defaultWidthTimeSpan = TimeSpan.FromMilliseconds(300);

        /// <summary>
        /// Occurs when indicator moved.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMoveIndicator(object sender, SelectionChangedEventArgs e)
        {
            // Moves the indicator only when something was selected; clearing the selection leaves
            // it where it is.
            if (e.AddedItems.Count > 0)
                InvalidateIndicator();
        }

        // A changed set of shown tabs can move or hide the selected tab, so the indicator is
        // checked again.
        private void OnVisibleItemsChanged(object sender, EventArgs e)
        {
            InvalidateIndicator();
        }

        /// <summary>
        /// Moves indicator with animation.
        /// </summary>
        /// <param name="selectedItem"></param>
        /// <param name="timeSpan"></param>
        private void MoveIndicator(C1TabItem selectedItem, TimeSpan? timeSpan = null)
        {
            // Animates the indicator onto the selected tab: the offset across the strip animates
            // to 0 and the offset along it to the tab's position in the indicator's canvas.
            // Example: horizontal strip with the tab at (120, 4) in canvas coordinates: X animates
            // to 120 and Y to 0.
            if (selectedItem != null)
            {
                bool horizontal = IsHorizontal();

                // The indicator's parent is expected to be a Canvas; the tab's origin is converted
                // into its coordinates.
                Point selectedItemPt = selectedItem.TranslatePoint(new Point(0, 0), _elementIndicator.Parent as Canvas);
                Duration duration = new Duration(timeSpan == null ? defaultMoveTimeSpan : timeSpan.Value);
                if (horizontal)
                {
                    _elementIndicatorTrans.BeginAnimation(TranslateTransform.YProperty, new DoubleAnimation(0, duration) { EasingFunction = new CircleEase() { EasingMode = EasingMode.EaseIn } });
                }
                else
                {
                    _elementIndicatorTrans.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(0, duration) { EasingFunction = new CircleEase() { EasingMode = EasingMode.EaseIn } });
                }

                _elementIndicatorTrans.BeginAnimation(
                    horizontal ? TranslateTransform.XProperty : TranslateTransform.YProperty,
                    new DoubleAnimation(horizontal ? selectedItemPt.X : selectedItemPt.Y, duration) { EasingFunction = new CircleEase() { EasingMode = EasingMode.EaseIn } });
            }
        }

        /// <summary>
        /// Sets indicator size with animation based on content.
        /// </summary>
        /// <param name="selectedItem"></param>
        private void SetIndicatorSize(C1TabItem selectedItem)
        {
            // Sizes the indicator to the selected tab along the strip and to IndicatorSize across
            // it, then animates the scale to tab length over indicator length. Example: a
            // 96-pixel-wide tab on a top strip gives Width 96, Height IndicatorSize, and a ScaleX
            // animation to 96 / 96 = 1.
            if (selectedItem != null)
            {
                bool horizontal = IsHorizontal();

                double size = horizontal ? selectedItem.ActualWidth : selectedItem.ActualHeight;

                // Measuring with unbounded space refreshes the tab's desired size; ActualWidth and
                // ActualHeight read here stay as laid out.
                selectedItem.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                if (horizontal)
                {
                    _elementIndicator.Width = selectedItem.ActualWidth;
                    _elementIndicator.Height = IndicatorSize;
                }
                else
                {
                    _elementIndicator.Height = selectedItem.ActualHeight;
                    _elementIndicator.Width = IndicatorSize;
                }

                // A tab with no size yet gets a SizeChanged handler that repeats this work once it
                // has one.
                if (size > 0)
                {
                    SetIndicatorPlace();
                    _elementIndicatorScale.BeginAnimation(horizontal ? ScaleTransform.ScaleXProperty : ScaleTransform.ScaleYProperty,
                        new DoubleAnimation(horizontal ?
                        size / _elementIndicator.Width :
                        size / _elementIndicator.Height,
                        new Duration(defaultWidthTimeSpan))
                        {
                            EasingFunction = new CircleEase() { EasingMode = EasingMode.EaseOut }
                        });
                }
                else
                {
                    selectedItem.SizeChanged += new SizeChangedEventHandler(TabItem_SizeChanged);
                }
            }
        }

        // Top and bottom strips run horizontally; left and right run vertically.
        private bool IsHorizontal()
        {
            return TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom;
        }

        /// <summary>
        /// Invalidates indicator.
        /// </summary>
        private void InvalidateIndicator()
        {
            // Shows the indicator only when it is enabled, its canvas has a nonzero size, and
            // SelectedItem is itself a C1TabItem with a nonzero size that is among the shown tabs.
            // Hidden keeps its layout slot. A canvas of zero size leaves the indicator as it was.
            if (_elementIndicator == null)
                return;

            if (IndicatorVisibility == Visibility.Visible)
            {
                // do nothing if indicator parent is not valid for alignment
                if (_elementIndicator.Parent != null &&
                    (_elementIndicator.Parent as Canvas).ActualWidth != 0 &&
                    (_elementIndicator.Parent as Canvas).ActualHeight != 0)
                {
                    C1TabItem selectedItem = SelectedItem as C1TabItem;
                    if (selectedItem != null && selectedItem.ActualWidth != 0 && selectedItem.ActualHeight != 0 &&
                        VisibleItems.Contains(SelectedItem))
                    {
                        _elementIndicator.Visibility = Visibility.Visible;
                        SetIndicatorSize(selectedItem);
                        MoveIndicator(selectedItem);
                    }
                    else
                    {
                        _elementIndicator.Visibility = Visibility.Hidden;
                    }
                }
            }
            else
            {
                _elementIndicator.Visibility = Visibility.Hidden;
            }
        }

        // Pins the indicator 1 unit from the chosen edge of its canvas and clears the other three
        // attached offsets, so only one edge applies.
        private void SetIndicatorPlace()
        {
            if (IndicatorPlacement == Dock.Top)
            {
                _elementIndicator.SetValue(Canvas.TopProperty, 1.0);
                _elementIndicator.ClearValue(Canvas.BottomProperty);
                _elementIndicator.ClearValue(Canvas.LeftProperty);
                _elementIndicator.ClearValue(Canvas.RightProperty);
            }
            else if (IndicatorPlacement == Dock.Bottom)
            {
                _elementIndicator.ClearValue(Canvas.TopProperty);
                _elementIndicator.SetValue(Canvas.BottomProperty, 1.0);
                _elementIndicator.ClearValue(Canvas.LeftProperty);
                _elementIndicator.ClearValue(Canvas.RightProperty);
            }
            else if (IndicatorPlacement == Dock.Left)
            {
                _elementIndicator.ClearValue(Canvas.TopProperty);
                _elementIndicator.ClearValue(Canvas.BottomProperty);
                _elementIndicator.SetValue(Canvas.LeftProperty, 1.0);
                _elementIndicator.ClearValue(Canvas.RightProperty);
            }
            else if (IndicatorPlacement == Dock.Right)
            {
                _elementIndicator.ClearValue(Canvas.TopProperty);
                _elementIndicator.ClearValue(Canvas.BottomProperty);
                _elementIndicator.ClearValue(Canvas.LeftProperty);
                _elementIndicator.SetValue(Canvas.RightProperty, 1.0);
            }
        }

        /// <summary>
        /// Event handler for TabItem SizeChange event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // One-shot handler: sizes the indicator once the tab has a size, then detaches itself.
            SetIndicatorSize(sender as C1TabItem);
            (sender as C1TabItem).SizeChanged -= new SizeChangedEventHandler(TabItem_SizeChanged);
        }

        #endregion Indicator

        #region ActualSelectedTabHeaderStyle

        // Merged header style for the selected tab, cached and rebuilt by
        // GetSelectedTabHeaderStyle after either header style changes; tab items bind to it by
        // name.
        public Style ActualSelectedTabHeaderStyle
        {
            get { return this._actualSelectedTabHeaderStyle.Value; }
        }

        private CachedValue<Style> _actualSelectedTabHeaderStyle;

        // Invalidates the cache and raises PropertyChanged so bound tab items read the new merged
        // style.
        private void InvalidateActualSelectedTabHeaderStyle()
        {
            _actualSelectedTabHeaderStyle.Invalidate();
            OnPropertyChanged(nameof(ActualSelectedTabHeaderStyle));
        }

        // Builds a style for C1TabItemPresenter by merging TabHeaderStyle first and
        // SelectedTabHeaderStyle second, so the selected style's settings come later in the merged
        // style.
        private Style GetSelectedTabHeaderStyle()
        {
            Style style = new Style(typeof(C1TabItemPresenter));
            style.Merge(TabHeaderStyle);

            if (SelectedTabHeaderStyle != null)
            {
                style.Merge(SelectedTabHeaderStyle);
            }

            return style;
        }

        #endregion ActualSelectedTabHeaderStyle

        #region UI part

        // True from OnApplyTemplate until Dispose; guards FinalizeUI and UpdateCloseButtons.
        private bool IsUIInitialized { get; set; }

        // Template parts, found by name in OnApplyTemplate and cleared in Dispose.
        private C1TabPanel _elementTabPanel;
        private C1Button _elementCloseButton;
        private ContentPresenter _elementSelectedItemContent;
        private C1RepeatButton _elementPreviousButton;
        private C1RepeatButton _elementNextButton;
        private C1MenuList _elementMenu;
        private C1DropDownButton _elementTabStripDropDown;
        private Rectangle _elementIndicator;
        private ScaleTransform _elementIndicatorScale;
        private TranslateTransform _elementIndicatorTrans;

        // On a repeated template application the previous parts are unhooked first. The parts are
        // then looked up, the states are set without transitions, and InitializeUI wires them.
        // InitializeUI uses TabPanel, CloseButton, PreviousButton, NextButton, Menu and
        // TabStripDropDown directly, so the template has to supply them.
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();
            IsUIInitialized = true;

            _elementTabPanel = GetTemplateChild("TabPanel") as C1TabPanel;
            _elementCloseButton = GetTemplateChild("CloseButton") as C1Button;
            _elementSelectedItemContent = GetTemplateChild("SelectedItemContent") as ContentPresenter;
            _elementPreviousButton = GetTemplateChild("PreviousButton") as C1RepeatButton;
            _elementNextButton = GetTemplateChild("NextButton") as C1RepeatButton;
            _elementMenu = GetTemplateChild("Menu") as C1MenuList;
            _elementTabStripDropDown = GetTemplateChild("TabStripDropDown") as C1DropDownButton;
            _elementIndicator = GetTemplateChild("Indicator") as Rectangle;
            _elementIndicatorScale = GetTemplateChild("IndicatorScale") as ScaleTransform;
            _elementIndicatorTrans = GetTemplateChild("IndicatorTrans") as TranslateTransform;

            ChangeVisualStateCommon(false);
            ChangeVisualStateTabStripPlacement(false);
            ChangeVisualStateShape(false);

            InitializeUI();
        }

        // Unhooks the template parts, disposes the parts that support it and drops every part
        // reference; the base Dispose runs in every case.
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        this.FinalizeUI();
                        IsUIInitialized = false;
                    }

                    _elementCloseButton?.Dispose();
                    _elementPreviousButton?.Dispose();
                    _elementNextButton?.Dispose();
                    _elementMenu?.Dispose();
                    _elementTabStripDropDown?.Dispose();

                    _elementTabPanel = null;
                    _elementCloseButton = null;
                    _elementSelectedItemContent = null;
                    _elementPreviousButton = null;
                    _elementNextButton = null;
                    _elementMenu = null;
                    _elementTabStripDropDown = null;
                    _elementIndicator = null;
                    _elementIndicatorScale = null;
                    _elementIndicatorTrans = null;
                }
            }
            base.Dispose(disposing);
        }

        // Arrow-key navigation is kept inside the control, the control itself is out of the Tab
        // order by default, and ItemContainerStyle changes are routed to
        // OnItemContainerStyleChanged.
        private static void InitializeStatic()
        {
            // Required to get keyboard input
            KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(C1TabControl),
                 new FrameworkPropertyMetadata(KeyboardNavigationMode.Contained));
            // fully prevent tab access because we are handling it explicitly
            IsTabStopProperty.OverrideMetadata(typeof(C1TabControl),
                new FrameworkPropertyMetadata(false));

            ItemContainerStyleProperty.OverrideMetadata(typeof(C1TabControl),
                new FrameworkPropertyMetadata((s, a) => { (s as C1TabControl).OnItemContainerStyleChanged(a.OldValue, a.NewValue); }));
        }

        // One-time setup of the instance: the cached merged header style, mouse release handling,
        // layout and current-item tracking, and the indicator hooks. The indicator follows the
        // public SelectionChanged event, so it stays still while a reorder or drag suppresses that
        // event.
        private void InitializeModel()
        {
            IsTabStop = false; // don't allow tabbing to this control, we are handling the key directly

            this._actualSelectedTabHeaderStyle = new CachedValue<Style>(GetSelectedTabHeaderStyle);

            // This will release the mouse when the mouse button is released but capture wasn't transfered to a C1TabItem
            this.MouseLeftButtonUp += (a, c) =>
            {
                // The callback runs before capture is released and before any pending capture
                // handover is cancelled.
                this.InternalMouseLeftButtonUp();
                this.ReleaseMouseCapture();

                this.IndexToRecapture = -1;
            };

            this.LayoutUpdated += new EventHandler(C1TabControl_LayoutUpdated);
            this.Items.CurrentChanged += new EventHandler(Items_CurrentChanged);
            Loaded += new RoutedEventHandler(C1TabControl_Loaded);

            SelectionChanged += new SelectionChangedEventHandler(OnMoveIndicator);
            VisibleItemsChanged += new EventHandler(OnVisibleItemsChanged);
        }

        // Wires the template parts: button and key handlers, the panel as items host linked back
        // to this control, overlap bindings and menu clicks. It then scrolls to the selection and
        // syncs selection, content, menu, close buttons, visual state and scroll buttons. The menu
        // is rebuilt again after UpdateSelection, so its bold entry shows the selection that
        // results.
        private void InitializeUI()
        {
            _elementTabStripDropDown.KeyDown += _elementTabStripDropDown_KeyDown;
            _elementCloseButton.Click += new RoutedEventHandler(OnSelectedTabClosed);
            _elementNextButton.Click += new RoutedEventHandler(OnNextClicked);
            _elementPreviousButton.Click += new RoutedEventHandler(OnPreviousClicked);

            // The panel must host the items so the generator places containers in it.
            if (!_elementTabPanel.IsItemsHost)
            {
                _elementTabPanel.IsItemsHost = true;
            }
            _elementTabPanel.TabControl = this;
            _elementTabPanel.VisibleItemsChanged += UpdateTabPanelScrollButtons;

            if (_elementTabPanel != null)
            {
                // Overlap settings flow one way from the control to the panel.
                _elementTabPanel.SetBinding(C1TabPanel.OverlapDirectionProperty, new Binding().From<C1TabControl>(this, x => x.TabStripOverlapDirection));
                _elementTabPanel.SetBinding(C1TabPanel.OverlapProperty, new Binding().From<C1TabControl>(this, x => x.TabStripOverlap));

                _elementTabPanel.SizeChanged += new SizeChangedEventHandler(_elementTabPanel_SizeChanged);
            }

            _elementMenu.ItemClick += new EventHandler<SourcedEventArgs>(OnMenuItemClicked);
            UpdateMenuItems();
            if (this.SelectedIndex != -1)
            {
                // The strip starts scrolled so the selected tab is the first one shown.
                _elementTabPanel.StartRank = _ranking.RankFromIndex(this.SelectedIndex);
            }

            UpdateSelection();
            UpdateSelectedContent();
            UpdateMenuItems();
            UpdateCloseButtons();
            UpdateVisualState();

            UpdateTabPanelScrollButtons();
        }

        // Undoes InitializeUI's wiring before new parts are taken or the control is disposed.
        // Removing a freshly created delegate works because delegates with the same target and
        // method compare equal. The panel stops being the items host and its children are cleared.
        private void FinalizeUI()
        {
            if (_elementTabStripDropDown != null)
            {
                _elementTabStripDropDown.KeyDown -= _elementTabStripDropDown_KeyDown;
            }

            // remove event handlers
            if (_elementMenu != null)
            {
                _elementMenu.ItemClick -= new EventHandler<SourcedEventArgs>(OnMenuItemClicked);
                _elementMenu.Items.Clear();
            }
            if (_elementCloseButton != null)
            {
                _elementCloseButton.Click -= new RoutedEventHandler(OnSelectedTabClosed);
            }
            if (_elementNextButton != null)
            {
                _elementNextButton.Click -= new RoutedEventHandler(OnNextClicked);
            }
            if (_elementPreviousButton != null)
            {
                _elementPreviousButton.Click -= new RoutedEventHandler(OnPreviousClicked);
            }
            if (_elementTabPanel != null)
            {
                _elementTabPanel.IsItemsHost = false;
                _elementTabPanel.Children.Clear();
                _elementTabPanel.VisibleItemsChanged -= UpdateTabPanelScrollButtons;
            }
            if (_elementSelectedItemContent != null)
            {
                _elementSelectedItemContent.Content = null;
            }
        }

        #endregion UI part

        #region Dependency properties

        #region IsFocused

        // Set by the GotFocus and LostFocus handlers and read by ChangeVisualStateCommon; it hides
        // the inherited member of the same name, so code typed as UIElement reads the base value
        // instead.
        public bool IsFocused { get; private set; }

        #endregion IsFocused

        #region ShowSingleTab

        /// <summary>
        /// Gets or sets a value that indicates whether a tab strip should be shown even if there is only one <see cref="C1TabItem"/> instance.
        /// </summary>
        public bool ShowSingleTab
        {
            get { return (bool)GetValue(ShowSingleTabProperty); }
            set { SetValue(ShowSingleTabProperty, value); }
        }

        // Recomputes ShowTabs when the single-tab option changes.
        private void OnShowSingleTabChanged()
        {
            UpdateShowTabs();
        }

        #endregion ShowSingleTab

        #region TabStripPlacement

        /// <summary>
        /// Gets or sets a <see cref="C1TabItem"/> instance's tab strip placement.
        /// </summary>
        public Dock TabStripPlacement
        {
            get { return (Dock)GetValue(TabStripPlacementProperty); }
            set { SetValue(TabStripPlacementProperty, value); }
        }

        // UpdateVisualState also swaps the scroll icons between horizontal and vertical chevrons.
        private void OnTabStripPlacementChanged()
        {
            UpdateVisualState();
        }

        #endregion TabStripPlacement

        #region TabStripOverlap

        /// <summary>
        /// Gets or sets the value how many pixels are used to overlap the <see cref="C1TabItem"/> instance's tab strip.
        /// </summary>
        public int TabStripOverlap
        {
            get { return (int)GetValue(TabStripOverlapProperty); }
            set { SetValue(TabStripOverlapProperty, value); }
        }

        #endregion TabStripOverlap

        #region TabStripOverlapDirection

        // Bound onto the tab panel's OverlapDirection in InitializeUI, next to TabStripOverlap,
        // which goes to its Overlap.
        public C1TabPanelOverlapDirection TabStripOverlapDirection
        {
            get { return (C1TabPanelOverlapDirection)GetValue(TabStripOverlapDirectionProperty); }
            set { SetValue(TabStripOverlapDirectionProperty, value); }
        }

        #endregion TabStripOverlapDirection

        #region TabItemShape

        /// <summary>
        /// Gets or sets the tab item shape.
        /// </summary>
        public C1TabItemShape TabItemShape
        {
            get { return (C1TabItemShape)GetValue(TabItemShapeProperty); }
            set { SetValue(TabItemShapeProperty, value); }
        }

        // Moves to the matching shape state with transitions.
        private void OnTabItemShapeChanged()
        {
            ChangeVisualStateShape(true);
        }

        #endregion TabItemShape

        #region TabItemClose

        /// <summary>
        /// Gets or sets the tab item close button visibility.
        /// </summary>
        public C1TabItemCloseOptions TabItemClose
        {
            get { return (C1TabItemCloseOptions)GetValue(TabItemCloseProperty); }
            set { SetValue(TabItemCloseProperty, value); }
        }

        // The close option decides whether the global button or per-tab buttons show, so all of
        // them are refreshed.
        private void OnTabItemCloseChanged()
        {
            UpdateCloseButtons();
        }

        #endregion TabItemClose

        #region TabStripMenuVisibility

        /// <summary>
        /// Gets or sets menu visibility on the tab strip.
        /// </summary>
        public Visibility TabStripMenuVisibility
        {
            get { return (Visibility)GetValue(TabStripMenuVisibilityProperty); }
            set { SetValue(TabStripMenuVisibilityProperty, value); }
        }

        // Collapsing the menu empties it in UpdateMenuItems; making it visible rebuilds it.
        private void OnTabStripMenuVisibilityChanged()
        {
            UpdateMenuItems();
        }

        #endregion TabStripMenuVisibility

        #region CanUserReorder

        /// <summary>
        /// Gets or sets a value that indicates whether a user can reorder tab strips by drag and drop at runtime.
        /// </summary>
        public bool CanUserReorder
        {
            get { return (bool)GetValue(CanUserReorderProperty); }
            set { SetValue(CanUserReorderProperty, value); }
        }

        #endregion CanUserReorder

        #region UpdateCollection

        /// <summary>
        /// Gets or sets the updateSoruceCollection property. This value indicates whether ObservableCollection or List is updateded from rearanging.
        /// </summary>
        public bool UpdateSourceCollection
        {
            // Read by SourceList: when false, closing a tab changes only the ranking and never the
            // bound collection.
            get { return (bool)GetValue(UpdateSourceCollectionProperty); }
            set { SetValue(UpdateSourceCollectionProperty, value); }
        }

        #endregion UpdateCollection

        #region TabStripHorizontalAlignment

        /// <summary>
        /// Gets or sets the horizontal alignment of tabstrip.
        /// </summary>
        public HorizontalAlignment TabStripHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(TabStripHorizontalAlignmentProperty); }
            set { SetValue(TabStripHorizontalAlignmentProperty, value); }
        }

        #endregion TabStripHorizontalAlignment

        #region TabStripVerticalAlignment

        /// <summary>
        /// Gets or sets the vertical alignment of tabstrip.
        /// </summary>
        public VerticalAlignment TabStripVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(TabStripVerticalAlignmentProperty); }
            set { SetValue(TabStripVerticalAlignmentProperty, value); }
        }

        #endregion TabStripVerticalAlignment

        #region ContentTemplate

        /// <summary>
        /// Gets or sets the content template.
        /// </summary>
        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        #endregion ContentTemplate

        #region UnselectedContentMode

        /// <summary>
        /// Gets or sets the value indicating the mode in which items are hidden.
        /// </summary>
        public UnselectedContentMode UnselectedContentMode
        {
            // Read in HandleUnselectedContentMode; at control level Unset is handled the same as
            // OutsideVisualTree.
            get { return (UnselectedContentMode)GetValue(UnselectedContentModeProperty); }
            set { SetValue(UnselectedContentModeProperty, value); }
        }

        #endregion UnselectedContentMode

        #region IndicatorBrush

        /// <summary>
        /// Gets or sets the indicator brush.
        /// </summary>
        public Brush IndicatorBrush
        {
            get { return (Brush)GetValue(IndicatorBrushProperty); }
            set { SetValue(IndicatorBrushProperty, value); }
        }

        #endregion IndicatorBrush

        #region TabItemRotation

        /// <summary>
        /// Gets or sets the tab item rotation.
        /// </summary>
        public int TabItemRotation
        {
            get { return (int)GetValue(TabItemRotationProperty); }
            set { SetValue(TabItemRotationProperty, value); }
        }

        #endregion TabItemRotation

        #region IndicatorPlacement

        /// <summary>
        /// Gets or sets the indicator placement.
        /// </summary>
        public Dock IndicatorPlacement
        {
            get { return (Dock)GetValue(IndicatorPlacementProperty); }
            set { SetValue(IndicatorPlacementProperty, value); }
        }

        // Placement changes are applied through SetIndicatorPlace during the next indicator
        // refresh.
        private void OnIndicatorPlacementChanged()
        {
            InvalidateIndicator();
        }

        #endregion IndicatorPlacement

        #region IndicatorVisibility

        /// <summary>
        /// Gets or sets the indicator visibility.
        /// </summary>
        public Visibility IndicatorVisibility
        {
            get { return (Visibility)GetValue(IndicatorVisibilityProperty); }
            set { SetValue(IndicatorVisibilityProperty, value); }
        }

        // Hiding the indicator sets it to Hidden; showing it again re-runs sizing and positioning.
        private void OnIndicatorVisibilityChanged()
        {
            InvalidateIndicator();
        }

        #endregion IndicatorVisibility

        #region IndicatorSize

        /// <summary>
        /// Gets or sets the indicator size.
        /// </summary>
        public double IndicatorSize
        {
            get { return (double)GetValue(IndicatorSizeProperty); }
            set { SetValue(IndicatorSizeProperty, value); }
        }

        // The new thickness is applied when InvalidateIndicator sizes the indicator again.
        private void OnIndicatorSizeChanged()
        {
            InvalidateIndicator();
        }

        #endregion IndicatorSize

        #region IconTemplate, IconStyle

        /// <summary>
        /// Gets or sets the icon template of <see cref="TabStripDropDownButton"/>.
        /// </summary>
        public C1IconTemplate TabStripDropDownIconTemplate
        {
            get { return (C1IconTemplate)GetValue(TabStripDropDownIconTemplateProperty); }
            set { SetValue(TabStripDropDownIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of icon in <see cref="TabStripDropDownButton"/>.
        /// </summary>
        public Style TabStripDropDownIconStyle
        {
            get { return (Style)GetValue(TabStripDropDownIconStyleProperty); }
            set { SetValue(TabStripDropDownIconStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the next icon template of <see cref="NextButton"/>.
        /// </summary>
        public C1IconTemplate NextIconTemplate
        {
            // Defaults to ChevronRight; UpdateVisualState switches it to ChevronDown for vertical
            // strips while it still holds the horizontal default.
            get { return (C1IconTemplate)GetValue(NextIconTemplateProperty); }
            set { SetValue(NextIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of icon in <see cref="NextButton"/>.
        /// </summary>
        public Style NextIconStyle
        {
            get { return (Style)GetValue(NextIconStyleProperty); }
            set { SetValue(NextIconStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the previous icon template of <see cref="PreviousButton"/>.
        /// </summary>
        public C1IconTemplate PreviousIconTemplate
        {
            // Defaults to ChevronLeft and is switched to ChevronUp for vertical strips in the same
            // way.
            get { return (C1IconTemplate)GetValue(PreviousIconTemplateProperty); }
            set { SetValue(PreviousIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of icon in <see cref="PreviousButton"/>.
        /// </summary>
        public Style PreviousIconStyle
        {
            get { return (Style)GetValue(PreviousIconStyleProperty); }
            set { SetValue(PreviousIconStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="NextButton"/> style.
        /// </summary>
        public Style NextButtonStyle
        {
            get { return (Style)GetValue(NextButtonStyleProperty); }
            set { SetValue(NextButtonStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="PreviousButton"/> style.
        /// </summary>
        public Style PreviousButtonStyle
        {
            get { return (Style)GetValue(PreviousButtonStyleProperty); }
            set { SetValue(PreviousButtonStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="TabStripDropDownButton"/> style.
        /// </summary>
        public Style TabStripDropDownStyle
        {
            get { return (Style)GetValue(TabStripDropDownStyleProperty); }
            set { SetValue(TabStripDropDownStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of icon in <see cref="C1TabItem.CloseButton"/>.
        /// </summary>
        public Style CloseIconStyle
        {
            get { return (Style)GetValue(CloseIconStyleProperty); }
            set { SetValue(CloseIconStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the close icon template.
        /// </summary>
        public C1IconTemplate CloseIconTemplate
        {
            get { return (C1IconTemplate)GetValue(CloseIconTemplateProperty); }
            set { SetValue(CloseIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1TabItem.CloseButton"/> style.
        /// </summary>
        public Style CloseButtonStyle
        {
            get { return (Style)GetValue(CloseButtonStyleProperty); }
            set { SetValue(CloseButtonStyleProperty, value); }
        }

        #endregion IconTemplate, IconStyle

        #region Styles

        /// <summary>
        /// Gets or sets the <see cref="TabHeaderStyle"/> dependency property.
        /// </summary>
        public Style TabHeaderStyle
        {
            get { return (Style)GetValue(TabHeaderStyleProperty); }
            set { SetValue(TabHeaderStyleProperty, value); }
        }

        // Either header style changing invalidates the merged selected header style.
        private void OnTabHeaderStyleChanged()
        {
            InvalidateActualSelectedTabHeaderStyle();
        }


        /// <summary>
        /// Gets or sets the <see cref="SelectedTabHeaderStyle"/> dependency property.
        /// </summary>
        public Style SelectedTabHeaderStyle
        {
            get { return (Style)GetValue(SelectedTabHeaderStyleProperty); }
            set { SetValue(SelectedTabHeaderStyleProperty, value); }
        }

        private void OnSelectedTabHeaderStyleChanged()
        {
            InvalidateActualSelectedTabHeaderStyle();
        }


        /// <summary>
        /// Gets or sets the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        public Style PopupStyle
        {
            get { return (Style)GetValue(PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }

        #endregion Styles

        #region MouseOverBrush

        /// <summary>
        /// Gets or sets the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        #endregion MouseOverBrush

        #region PressedBrush

        /// <summary>
        /// Gets or sets the <see cref="PressedBrush"/> dependency property.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        #endregion PressedBrush

        #endregion Dependency properties

        #region General Appearance

        #region VisualStates

        // State priority: Disabled over Focused over MouseOver over Normal.
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (!IsEnabled)
            {
                VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
            }
            else if (IsFocused)
            {
                VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
            }
            else if (IsMouseOver)
            {
                VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
            }
        }

        // Each Dock value maps to one of the four placement states declared on the class.
        protected void ChangeVisualStateTabStripPlacement(bool useTransitions)
        {
            if (TabStripPlacement == Dock.Left)
            {
                VisualStateManagerEx.GoToState(this, "LeftTabStripPlacement", useTransitions);
            }
            else if (TabStripPlacement == Dock.Top)
            {
                VisualStateManagerEx.GoToState(this, "TopTabStripPlacement", useTransitions);
            }
            else if (TabStripPlacement == Dock.Right)
            {
                VisualStateManagerEx.GoToState(this, "RightTabStripPlacement", useTransitions);
            }
            else if (TabStripPlacement == Dock.Bottom)
            {
                VisualStateManagerEx.GoToState(this, "BottomTabStripPlacement", useTransitions);
            }
        }

        // Each shape value maps to the state of the same name; any other value leaves the state
        // unchanged.
        protected void ChangeVisualStateShape(bool useTransitions)
        {
            if (TabItemShape == C1TabItemShape.Rectangle)
            {
                VisualStateManagerEx.GoToState(this, "Rectangle", useTransitions);
            }
            else if (TabItemShape == C1TabItemShape.Rounded)
            {
                VisualStateManagerEx.GoToState(this, "Rounded", useTransitions);
            }
            else if (TabItemShape == C1TabItemShape.Sloped)
            {
                VisualStateManagerEx.GoToState(this, "Sloped", useTransitions);
            }
            else if (TabItemShape == C1TabItemShape.Ribbon)
            {
                VisualStateManagerEx.GoToState(this, "Ribbon", useTransitions);
            }
        }

        // Enabling or disabling the control moves it between Disabled and the other common states.
        private void C1TabControl_IsEnabledChanged(object s, DependencyPropertyChangedEventArgs e)
        {
            ChangeVisualStateCommon(true);
        }

        // Pointer entry and exit re-evaluate the common state, which MouseOver enters only when
        // the control is enabled and not focused.
        private void C1TabControl_MouseEnter(object s, MouseEventArgs e)
        {
            ChangeVisualStateCommon(true);
        }

        private void C1TabControl_MouseLeave(object s, MouseEventArgs e)
        {
            ChangeVisualStateCommon(true);
        }

        // IsFocused is updated before the state change so ChangeVisualStateCommon sees the new
        // value.
        private void C1TabControl_GotFocus(object s, RoutedEventArgs e)
        {
            IsFocused = true;
            ChangeVisualStateCommon(true);
        }

        // Clearing IsFocused first lets the state fall back to MouseOver or Normal.
        private void C1TabControl_LostFocus(object s, RoutedEventArgs e)
        {
            IsFocused = false;
            ChangeVisualStateCommon(true);
        }

        #endregion VisualStates

        #endregion General Appearance
    }
}
