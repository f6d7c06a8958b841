using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
    /// <c1info/>
    /// <summary>
    /// Represents a control that displays hierarchical data in a tree structure that has items that can expand and collapse.
    /// </summary>
    [TemplatePart(Name = ScrollElementName, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = RootElementName, Type = typeof(Grid))]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    public class C1TreeView : C1HierarchicalPresenter
    {
        #region ** static fields
        /// <summary>
        /// Defaults to Move; HandleDragStart, HandleDragOver and HandleDragDrop all return at once
        /// when it is None, and Copy makes a dropped container be inserted as a clone rather than
        /// moved.
        /// </summary>
        public static readonly DependencyProperty DropActionProperty = DependencyProperty.Register("DropAction", typeof(DropAction), typeof(C1TreeView), new PropertyMetadata(DropAction.Move));

        /// <summary>
        /// Default 400 ms pause after which OnKeyDown empties the search buffer before the next key
        /// is handled.
        /// </summary>
        public static readonly DependencyProperty AutoSearchResetDelayProperty = DependencyProperty.Register("AutoSearchResetDelay", typeof(int), typeof(C1TreeView), new PropertyMetadata(400));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(C1TreeViewItem), typeof(C1TreeView), null);
        public static readonly DependencyProperty AllowDragDropProperty = DependencyProperty.Register("AllowDragDrop", typeof(bool), typeof(C1TreeView), null);
        public static readonly DependencyProperty AutoSearchProperty = DependencyProperty.Register("AutoSearch", typeof(bool), typeof(C1TreeView), new PropertyMetadata(true));
        public static readonly DependencyProperty KeyboardNavigationProperty = DependencyProperty.Register("KeyboardNavigation", typeof(bool), typeof(C1TreeView), new PropertyMetadata(true));
        /// <summary>
        /// Defaults to Single; the change callback only forwards the old and new values to
        /// SelectionModeChanged subscribers, and only while _throwSelectionModeChanged is true.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register("SelectionMode", typeof(C1SelectionMode), typeof(C1TreeView), new PropertyMetadata(C1SelectionMode.Single, OnSelectionModePropertyChanged));
        /// <summary>
        /// No default value is registered, so the list is null until assigned;
        /// _selectionManager_SelectionChanged clears and refills this same list instance rather
        /// than replacing it.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItems", typeof(IList<C1TreeViewItem>), typeof(C1TreeView), null);
        public static readonly DependencyProperty ExpandOnClickProperty = DependencyProperty.Register("ExpandOnClick", typeof(bool), typeof(C1TreeView), null);
        /// <summary>
        /// Defaults to Multiple; the callback passes the old value to OnExpandModeChanged, which
        /// drops every tracked expanded item when switching to Multiple.
        /// </summary>
        public static readonly DependencyProperty ExpandModeProperty = DependencyProperty.Register("ExpandMode", typeof(ExpandMode), typeof(C1TreeView), new PropertyMetadata(ExpandMode.Multiple, OnExpandModePropertyChanged));
        public static readonly DependencyProperty ScrollBarStyleProperty = DependencyProperty.Register("ScrollBarStyle", typeof(Style), typeof(C1TreeView), null);
        public static readonly DependencyProperty AutoScrollModeProperty = DependencyProperty.Register("AutoScrollMode", typeof(AutoScrollMode), typeof(C1TreeView), new PropertyMetadata(Xaml.AutoScrollMode.Both));
        public static readonly DependencyProperty EditTemplateProperty = DependencyProperty.Register("EditTemplate", typeof(DataTemplate), typeof(C1TreeView), null);
        public static readonly DependencyProperty LineThicknessProperty = DependencyProperty.Register("LineThickness", typeof(double), typeof(C1TreeView), new PropertyMetadata(1.0d));
        public static readonly DependencyProperty LineStrokeProperty = DependencyProperty.Register("LineStroke", typeof(Brush), typeof(C1TreeView), new PropertyMetadata(new SolidColorBrush(Windows.UI.Colors.Black)));
        public static readonly DependencyProperty ShowLinesProperty = DependencyProperty.Register("ShowLines", typeof(bool), typeof(C1TreeView), new PropertyMetadata(false));
        public static readonly DependencyProperty LineDashArrayProperty = DependencyProperty.Register("LineDashArray", typeof(DoubleCollection), typeof(C1TreeView), new PropertyMetadata(null));
        public static readonly DependencyProperty FocusCuesVisibilityProperty = DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1TreeView), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty DisabledCuesVisibilityProperty = DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1TreeView), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// Each change runs OnIsFocusedPropertyChanged, which moves the control to the Focused or
        /// Unfocused visual state with transitions.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1TreeView), new PropertyMetadata(false, OnIsFocusedPropertyChanged));
        public static readonly DependencyProperty ValidationDecoratorStyleProperty = DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1TreeView), null);
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TreeView), null);
        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1TreeView), null);
        #endregion

        #region ** fields

        /// <summary>
        /// Names of the required template parts; OnApplyTemplate records an error when either is
        /// missing or of the wrong type.
        /// </summary>
        internal const string ScrollElementName = "Scroll";
        internal const string RootElementName = "Root";

        /// <summary>
        /// Automation peer built once and then reused by OnCreateAutomationPeer.
        /// </summary>
        AutomationPeer _peer;
        /// <summary>
        /// DateTime ticks of the previous key seen by OnKeyDown, used to measure the pause between
        /// keys.
        /// </summary>
        private long _lastKeyTicks;
        /// <summary>
        /// Accumulated auto-search text; it grows with each typed input and is emptied after a long
        /// pause, a failed search, or an exact header match.
        /// </summary>
        private string _searchBuffer;
        /// <summary>
        /// Extra top padding, in pixels, added to an item during a drag to open a visible gap where
        /// the dragged item would land; it is subtracted again afterwards without going below zero.
        /// </summary>
        private const double _topOffset = 50.0;
        private const int AutoScrollEdge = 5;
        /// <summary>
        /// Auto-scroll moves the view by AutoScrollStep pixels when the pointer is within that many
        /// pixels of an edge, and repeats after AutoScrollDelay milliseconds.
        /// </summary>
        private const int AutoScrollStep = 10;
        private const int AutoScrollDelay = 120;

        /// <summary>
        /// Returned by DragDropArrowMarker and DragDropLineMarker.
        /// </summary>
        private FrameworkElement _dropArrow, _dropLine;

        /// <summary>
        /// Holds the selection as indexes into _itemList; its SelectionChanged callback is where
        /// SelectedItems, SelectedItem and each item's IsSelected are actually updated.
        /// </summary>
        C1RangeSelectionManager _selectionManager;
        /// <summary>
        /// Flattened snapshot of the tree's items, rebuilt before each selection change so that
        /// manager indexes map back to containers.
        /// </summary>
        IList<C1TreeViewItem> _itemList;
        /// <summary>
        /// Re-entrancy guard: while set, HandleSelectionChange and both ClearSelection overloads do
        /// nothing, so selection changes raised during processing do not recurse.
        /// </summary>
        bool _isProcessingSelection;
        /// <summary>
        /// Anchor index into _itemList for Shift range selection; set by single and Ctrl selection,
        /// moved by Ctrl+Shift selection, and reset to 0 by ClearSelection().
        /// </summary>
        int __rangeSelectedItem;

        /// <summary>
        /// Weak references to items expanded in SingleBranch mode, so a discarded container is not
        /// kept alive only because it is listed here.
        /// </summary>
        IList<WeakReference> _expandedItems;
        /// <summary>
        /// True while CollapseBranches rewrites _expandedItems; UnRegisterExpandedItem skips its
        /// removal then, so the list is not edited by two paths at once.
        /// </summary>
        bool _isUpdatingExpandedItems;

        /// <summary>
        /// The item currently in edit mode, or null; auto-search and search-box focusing only act
        /// while it is null.
        /// </summary>
        C1TreeViewItem _currentEditItem;
        C1IMETextBox _searchTextBox;

        /// <summary>
        /// Last drag-over event, kept so the auto-scroll timer can redo target processing without a
        /// new pointer event.
        /// </summary>
        C1DragDeltaEventArgs _lastDragDeltaEvents;
        /// <summary>
        /// Pointer position relative to the ScrollViewer from the last drag-over, read by
        /// PerformAutoScroll.
        /// </summary>
        Point _relativeToScrollPt;
        bool _isExpand;

        /// <summary>
        /// Header opacity saved before a drag hides the header, restored by HandleDragDrop.
        /// </summary>
        double _opacity;

        /// <summary>
        /// _changedItem is the item currently carrying the extra top padding; _sourceItem is the
        /// item being dragged.
        /// </summary>
        C1TreeViewItem _changedItem, _sourceItem;

        /// <summary>
        /// Popup content: a large translucent canvas holding the marker border; created on the
        /// first drag-over and discarded by ClosePopup.
        /// </summary>
        Canvas _canvas;
        Border _targetMarkerParent;
        Border _targetMarker;
        Popup _popup;
        Storyboard _sbScroll;

        /// <summary>
        /// True when the last target processing chose to drop the item as a child of the target
        /// rather than beside it.
        /// </summary>
        bool _isAppendAction;

        Point _targetPoint;

        /// <summary>
        /// Header and item template of the dragged item, captured at drag start to build the
        /// preview tree shown in the popup.
        /// </summary>
        Object _draggedHeader;
        DataTemplate _draggedItemTemplate;

        bool _throwSelectionModeChanged;

        #endregion

        #region ** Automation Peers
        /// <summary>
        /// Caches the peer from AutomationPeerFactory; if the factory yields null, the base peer is
        /// returned and the factory is tried again on the next call.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TreeView));
            }

            if (_peer == null)
            {
                return base.OnCreateAutomationPeer();
            }
            return _peer;
        }
        #endregion

        #region ** public visuals

        public FrameworkElement DragDropArrowMarker
        {
            get
            {
                return _dropArrow;
            }
        }

        public FrameworkElement DragDropLineMarker
        {
            get
            {
                return _dropLine;
            }
        }

        /// <summary>
        /// Sets the value of AutoSearchResetDelay.
        /// </summary>
        /// <param name="value">
        /// New Value to Set
        /// </param>
        private void SetAutoSearchResetDelayValue(int value)
        {
            SetValue(AutoSearchResetDelayProperty, Math.Max(0, value));
        }

        #endregion

        #region ** Implementation in XAML
        /// <summary>
        /// Indicate whether the control drawing has completed.
        /// </summary>
        internal bool _isLoaded;

        /// <summary>
        /// Template parts set by OnApplyTemplate; they stay null until a template is applied.
        /// </summary>
        internal ScrollViewer _elementScroll;

        internal ScrollViewer ScrollViewer
        {
            get { return this._elementScroll; }
        }

        internal Grid _elementRoot;

        #endregion

        #region ** public properties
        /// <summary>
        /// Gets or Sets the Drop action
        /// </summary>
        public DropAction DropAction
        {
            get { return (DropAction)GetValue(DropActionProperty); }
            set { SetValue(DropActionProperty, value); }
        }
        #endregion

        #region ** private handlers
        /// <summary>
        /// A holding gesture puts the selected item into edit mode; with no selection or no
        /// EditTemplate, StartEditing only ends any current edit.
        /// </summary>
        private void C1TreeView_Holding(object sender, HoldingRoutedEventArgs e)
        {
            StartEditing(SelectedItem);
        }

        /// <summary>
        /// Keeps the selection manager's mode in step with the property and leaves edit mode
        /// without refocusing the edited item.
        /// </summary>
        private void OnSelectionModeChanged(object sender, PropertyChangedEventArgs<C1SelectionMode> e)
        {
            _selectionManager.SelectionMode = SelectionMode;
            FinishEditing(false, false);
        }

        /// <summary>
        /// Rebuilds SelectedItems from the manager's index set. removedItems starts as the whole
        /// previous selection; each index still selected is struck from it, and one not found there
        /// is newly selected and recorded as added. What remains afterwards has lost selection. For
        /// example, previous {A, B} and manager indexes for {B, C}: B is struck, C is selected and
        /// added, and A is left over and deselected.
        /// </summary>
        private void _selectionManager_SelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            FinishEditing(false, false);

            List<object> removedItems = new List<object>(SelectedItems);
            List<object> addedItems = new List<object>();
            SelectedItems.Clear();

            foreach (int index in _selectionManager.SelectedItems)
            {
                // Indexes past the end of the current snapshot end the loop, since the snapshot
                // may hold fewer items than the manager's index set refers to.
                if (index >= _itemList.Count)
                    break;

                if (!removedItems.Remove(_itemList[index]))
                {
                    _itemList[index].IsSelected = true;
                    addedItems.Add(_itemList[index]);
                }
                SelectedItems.Add(_itemList[index]);
            }

            foreach (C1TreeViewItem removedItem in removedItems)
            {
                removedItem.IsSelected = false;
            }

            // SelectedItem follows the manager's single current index and is scrolled into view
            // before SelectionChanged is raised with the removed and added lists.
            SelectedItem = _selectionManager.SelectedItem.HasValue ? _itemList[_selectionManager.SelectedItem.Value] : null;
            if (SelectedItem != null)
            {
                SelectedItem.EnsureVisible();
            }

            if (SelectionChanged != null)
            {
                SelectionChanged(this, new SelectionChangedEventArgs(removedItems, addedItems));
            }
        }

        /// <summary>
        /// When the search box gains focus while still holding text, that text is searched at once.
        /// </summary>
        private void OnSearchTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            if (_searchTextBox.Text == string.Empty)
                return;

            SearchAndNaigation(_searchTextBox.Text);
        }

        /// <summary>
        /// Each text input searches with the box's whole content; SearchAndNaigation empties the
        /// box afterwards, so the content is only the newest input.
        /// </summary>
        private void OnSearchTextBoxTextInput(object sender, TextCompositionEventArgs e)
        {
            SearchAndNaigation(_searchTextBox.Text);
        }

        /// <summary>
        /// Moves focus to the search box only when auto-search is on, no edit is in progress and
        /// the box exists, so typed text then reaches OnSearchTextBoxTextInput.
        /// </summary>
        internal void SetSearchTextBoxFocus()
        {
            if (AutoSearch && _currentEditItem == null && _searchTextBox != null)
            {
                _searchTextBox.Focus();
            }
        }
        #endregion

        #region ** protected behaviors
        /// <summary>
        /// Items that are already C1TreeViewItem are used directly as their own containers; any
        /// other data item gets a new C1TreeViewItem from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1TreeViewItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TreeViewItem();
        }

        /// <summary>
        /// When a container is released, the whole selection is cleared if that container was
        /// selected, so no removed item stays in SelectedItems.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            ClearSelection(element);
        }

        /// <summary>
        /// Returns the template for a data item. The selector is asked first, but a non-null
        /// ItemTemplate then replaces its result, so with both set ItemTemplate wins; with neither
        /// set the result is null.
        /// </summary>
        private DataTemplate GetItemDataTemplate(C1TreeViewItem tItem, object dataItem)
        {
            DataTemplate dataTemplate = null;

            if (this.ItemTemplateSelector != null)
            {
                dataTemplate = ItemTemplateSelector.SelectTemplate(dataItem, tItem);
            }
            if (this.ItemTemplate != null)
            {
                dataTemplate = this.ItemTemplate;
            }
            return dataTemplate;
        }

        /// <summary>
        /// Binds font, foreground, brushes and edit template of each container to this control, and
        /// for C1TreeViewItem containers also the line settings, so later changes here reach every
        /// item. Then the item's position is computed; when a new item becomes Last in a list of
        /// more than one, the item before it is recomputed, since it was Last until now. For
        /// example, preparing a third item: index 2 becomes Last and index 1 is reset to Normal.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            FrameworkElement treeItem = element as FrameworkElement;

            if (treeItem != null)
            {
                treeItem.SetBinding(C1TreeViewItem.FontFamilyProperty, this, x => x.FontFamily);
                treeItem.SetBinding(C1TreeViewItem.FontSizeProperty, this, x => x.FontSize);
                treeItem.SetBinding(C1TreeViewItem.FontStretchProperty, this, x => x.FontStretch);
                treeItem.SetBinding(C1TreeViewItem.FontStyleProperty, this, x => x.FontStyle);
                treeItem.SetBinding(C1TreeViewItem.FontWeightProperty, this, x => x.FontWeight);
                treeItem.SetBinding(C1TreeViewItem.ForegroundProperty, this, x => x.Foreground);
                treeItem.SetBinding(C1TreeViewItem.SelectedBackgroundProperty, this, x => x.SelectedBackground);
                treeItem.SetBinding(C1TreeViewItem.MouseOverBrushProperty, this, x => x.MouseOverBrush);
                treeItem.SetBinding(C1TreeViewItem.EditTemplateProperty, this, x => x.EditTemplate);

                C1TreeViewItem tItem = treeItem as C1TreeViewItem;

                if (tItem != null)
                {
                    tItem.SetBinding(C1TreeViewItem.ShowLinesProperty, this, x => x.ShowLines);
                    tItem.SetBinding(C1TreeViewItem.LineStrokeProperty, this, x => x.LineStroke);
                    tItem.SetBinding(C1TreeViewItem.LineThicknessProperty, this, x => x.LineThickness);
                    tItem.SetBinding(C1TreeViewItem.LineDashArrayProperty, this, x => x.LineDashArray);

                    tItem.Position = GetItemPositionFromItem(item);

                    if (tItem.Position == ItemPosition.Last && this.Items.Count > 1)
                    {
                        C1TreeViewItem tItem2 = TreeViewItemFromIndex(Items.Count - 2);
                        if (tItem2 != null)
                        {
                            tItem2.Position = GetItemPositionFromIndex(Items.Count - 2);
                        }
                    }
                }
            }
        }
        #endregion

        #region draganddrop

        public event EventHandler<C1DragStartedEventArgs> DragStart;

        /// <summary>
        /// Each drag raiser forwards to subscribers only when AllowDragDrop is true, and passes the
        /// original source rather than this control as sender.
        /// </summary>
        internal virtual void onDragStart(object source, C1DragStartedEventArgs e)
        {
            if (!AllowDragDrop) return;

            if (DragStart != null)
            {
                DragStart(source, e);
            }
        }

        public event EventHandler<C1DragDeltaEventArgs> DragOver;

        internal virtual void OnDragOver(object source, C1DragDeltaEventArgs e)
        {
            if (!AllowDragDrop) return;

            if (DragOver != null)
            {
                DragOver(source, e);
            }
        }

        public event EventHandler<C1DragCompletedEventArgs> DragDrop;

        internal virtual void OnDragDrop(object source, C1DragCompletedEventArgs e)
        {
            if (!AllowDragDrop) return;

            if (DragDrop != null)
            {
                DragDrop(source, e);
            }
        }

        #endregion

        #region ** events

        /// <summary>
        /// This event is fired when the selection has changed.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// This event is fired before the selection changes.
        /// </summary>
        public event SelectionChangingEventHandler SelectionChanging;

        /// <summary>
        /// This event is fired when an item's expand/collapse button is single clicked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClick;
        /// <summary>
        /// Raises ItemClick with this control as sender; the expanding, expanded, collapsing and
        /// collapsed raisers below follow the same pattern.
        /// </summary>
        protected internal virtual void OnItemClick(SourcedEventArgs e)
        {
            if (ItemClick != null)
            {
                ItemClick(this, e);
            }
        }

        /// <summary>
        /// This event is fired when an item is about to expand.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemExpanding;
        protected internal virtual void OnItemExpanding(SourcedEventArgs e)
        {
            if (ItemExpanding != null)
            {
                ItemExpanding(this, e);
            }
        }

        /// <summary>
        /// This event is fired when an item has expanded.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemExpanded;
        protected internal virtual void OnItemExpanded(SourcedEventArgs e)
        {
            if (ItemExpanded != null)
            {
                ItemExpanded(this, e);
            }
        }

        /// <summary>
        /// This event is fired when an item is about to collapse.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemCollapsing;
        protected internal virtual void OnItemCollapsing(SourcedEventArgs e)
        {
            if (ItemCollapsing != null)
            {
                ItemCollapsing(this, e);
            }
        }

        /// <summary>
        /// This event is fired when an item has collapsed.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemCollapsed;
        protected internal virtual void OnItemCollapsed(SourcedEventArgs e)
        {
            if (ItemCollapsed != null)
            {
                ItemCollapsed(this, e);
            }
        }

        /// <summary>
        /// This event is fired when the AutoSearch buffer changes.
        /// </summary>
        public event EventHandler<AutoSearchBufferChangedEventArgs> AutoSearchBufferChanged;
        /// <summary>
        /// Unlike the other raisers, this one is suppressed while AutoSearch is off;
        /// SearchAndNaigation reads the Indexes that handlers may set on the event args.
        /// </summary>
        protected internal virtual void OnAutoSearchBufferChanged(AutoSearchBufferChangedEventArgs e)
        {
            if (AutoSearchBufferChanged != null && AutoSearch)
            {
                AutoSearchBufferChanged(this, e);
            }
        }
        #endregion

        #region ** keyboard and search
        /// <summary>
        /// After the item list changes, the first container is marked Root and the last one Last,
        /// each redrawing its lines. With a single item both lookups return the same container, so
        /// it ends up Last rather than the Exclusive that GetItemPositionFromIndex would give.
        /// </summary>
        protected override void OnItemsChanged(object e)
        {
            base.OnItemsChanged(e);

            C1TreeViewItem tItem = TreeViewItemFromIndex(0);

            if (tItem != null)
            {
                tItem.Position = ItemPosition.Root;
                tItem.LineAdjustment();
            }

            tItem = TreeViewItemFromIndex(Items.Count - 1);

            if (tItem != null)
            {
                tItem.Position = ItemPosition.Last;
                tItem.LineAdjustment();
            }
        }

        /// <summary>
        /// Only keys pressed without Ctrl or Shift are processed. When auto-search applies, the
        /// time since the previous key decides whether the buffer is kept: with the default 400 ms,
        /// keys at 0 and 250 ms share one buffer, while a key 700 ms after the previous one starts
        /// a fresh buffer. The key is then passed to HandleKey.
        /// </summary>
        internal void OnKeyDown(C1KeyEventArgs e)
        {
            if ((KeyboardUtil.Ctrl == false) && (KeyboardUtil.Shift == false))
            {
                if (AutoSearch && _currentEditItem == null)
                {
                    long nowTicks = DateTime.Now.Ticks;
                    TimeSpan elapsed = new TimeSpan(nowTicks - _lastKeyTicks);
                    _lastKeyTicks = nowTicks;

                    if (elapsed.TotalMilliseconds >= AutoSearchResetDelay)
                    {
                        _searchBuffer = string.Empty;
                    }
                }

                HandleKey(e);
            }
        }

        /// <summary>
        /// Appends the new text to the buffer, then lets AutoSearchBufferChanged handlers supply an
        /// index path in the event args. PerformAutoSearch follows that path or falls back to a
        /// header scan; on failure the buffer is emptied so the next input starts a new search. The
        /// text box is always emptied so each input is read on its own.
        /// </summary>
        private void SearchAndNaigation(string keyString)
        {
            if (!AutoSearch)
                return;

            bool perform = false;
            _searchBuffer += keyString;

            AutoSearchBufferChangedEventArgs evt = new AutoSearchBufferChangedEventArgs(_searchBuffer);
            OnAutoSearchBufferChanged(evt);
            List<int> indexes = evt.Indexes;
            indexes = evt.Indexes;
            perform = PerformAutoSearch(_searchBuffer, indexes);

            if (!perform)
                _searchBuffer = string.Empty;

            _searchTextBox.Text = string.Empty;
        }

        /// <summary>
        /// Moves the selection relative to SelectedItem, so nothing happens without a selected,
        /// enabled, visible item. Cases that expand or collapse set item to null so the selection
        /// stays put, and keys not listed return without marking the event handled. Only a non-null
        /// resulting item is selected.
        /// </summary>
        private void HandleKey(C1KeyEventArgs e)
        {
            if (KeyboardNavigation)
            {
                C1TreeViewItem item = SelectedItem;
                bool handled = false;

                if (item != null && item.IsEnabled && item.Visibility == Visibility.Visible)
                {
                    switch (e.Key)
                    {
                        case VirtualKey.Down:
                            item = item.NextVisibleNode;
                            handled = true;
                            break;
                        case VirtualKey.Up:
                            item = item.PrevVisibleNode;
                            handled = true;
                            break;
                        case VirtualKey.Right:
                            if (!item.IsExpanded && item.Items.Count > 0)
                            {
                                item.Expand();
                                item = null;
                            }
                            else
                            {
                                item = item.NextVisibleNode;
                            }
                            handled = true;
                            break;
                        case VirtualKey.Left:
                            if (item.IsExpanded)
                            {
                                item.Collapse();
                                item = null;
                            }
                            else
                            {
                                item = item.ParentItem;
                            }
                            handled = true;
                            break;
                        case VirtualKey.Home:
                            // Home keeps stepping to the previous visible node until none is left,
                            // ending on the first visible node; End mirrors this forward to the
                            // last visible node.
                            for (C1TreeViewItem tmpItem = item.PrevVisibleNode; tmpItem != null; tmpItem = item.PrevVisibleNode)
                            {
                                item = tmpItem;
                            }
                            handled = true;
                            break;
                        case VirtualKey.End:
                            for (C1TreeViewItem tmpItem = item.NextVisibleNode; tmpItem != null; tmpItem = item.NextVisibleNode)
                            {
                                item = tmpItem;
                            }
                            handled = true;
                            break;
                        case VirtualKey.PageUp:
                        case VirtualKey.PageDown:
                            // Page keys walk from the selected item, adding row heights until the
                            // next row would overflow the viewport. Example: viewport 100 and rows
                            // of 30: the running height goes 30, 60, 90, and the next row would
                            // make 120, so the walk stops two rows away.
                            double height = item.Bounds.Height;
                            double viewPortHeight = _elementScroll.ViewportHeight;

                            C1TreeViewItem tmpItem2;
                            while (true)
                            {
                                tmpItem2 = e.Key == VirtualKey.PageUp ? item.PrevVisibleNode : item.NextVisibleNode;
                                if (tmpItem2 == null)
                                    break;

                                if (height + tmpItem2.Bounds.Height > viewPortHeight)
                                    break;

                                height += tmpItem2.Bounds.Height;
                                item = tmpItem2;
                            }
                            handled = true;

                            break;
                        // Enter commits and Escape cancels the current edit, both refocusing the
                        // edited item; the selection is left unchanged.
                        case VirtualKey.Enter:
                            FinishEditing(false, true);
                            handled = true;
                            break;
                        case VirtualKey.Escape:
                            FinishEditing(true, true);
                            handled = true;
                            break;
                        // Keypad plus and minus only expand or collapse the selected item and
                        // never move the selection.
                        case VirtualKey.Add:
                            if (!item.IsExpanded && item.Items.Count > 0)
                            {
                                item.Expand();
                                item = null;
                            }
                            handled = true;
                            break;
                        case VirtualKey.Subtract:
                            if (item.IsExpanded)
                            {
                                item.Collapse();
                                item = null;
                            }
                            handled = true;
                            break;
                        case VirtualKey.F2:
                            StartEditing(item);
                            handled = true;
                            break;
                        // The Application key is marked handled with no other action.
                        case VirtualKey.Application:
                            handled = true;
                            break;
                        default:
                            return;
                    }

                    if (item != null)
                    {
                        item.IsSelected = true;
                    }

                    e.Handled = handled;
                }
            }
        }

        /// <summary>
        /// Forces an item into its edit mode.
        /// </summary>
        public void StartEditing()
        {
            StartEditing(SelectedItem);
        }

        /// <summary>
        /// Activates an item for editing.
        /// </summary>
        /// <param name="item">The item that will be placed in edit mode.</param>
        public void StartEditing(C1TreeViewItem item)
        {
            // to make shure another items are not in edit mode
            FinishEditing(false, false);

            // Editing needs an EditTemplate; without one, or with a null item, the call only ends
            // the previous edit.
            if (EditTemplate != null && item != null)
            {
                _currentEditItem = item;
                _currentEditItem.StartEditing();
            }
        }

        /// <summary>
        /// Finishes editing of the current item and gives it focus.
        /// </summary>
        public void FinishEditing()
        {
            FinishEditing(false, true);
        }

        /// <summary>
        /// Finishes editing of the current item, optionally discarding changes.
        /// </summary>
        /// <param name="cancel">Determines whether the changes in edit should be saved to the source.</param>
        /// <param name="focusElement">Determines whether the current item should gain focus.</param>
        public void FinishEditing(bool cancel, bool focusElement)
        {
            // Does nothing when no item is in edit mode; otherwise ends the edit, optionally
            // refocuses the item, and clears _currentEditItem so auto-search can resume.
            if (_currentEditItem != null)
            {
                _currentEditItem.FinishEditing(cancel);
                if (focusElement)
                    _currentEditItem.Focus();
                _currentEditItem = null;
            }
        }

        /// <summary>
        /// When a buffer handler supplied a non-empty index path, that path alone decides the
        /// result. Otherwise the scan starts just after the selected item, wraps to the first
        /// visible node, and stops on returning to where it began. The first header that starts
        /// with the buffer, by case-sensitive culture-based StartsWith, is selected, and an exact
        /// match also empties the buffer. Without a selected item nothing is scanned and false is
        /// returned.
        /// </summary>
        private bool PerformAutoSearch(string search, List<int> indexes)
        {
            if (AutoSearchBufferChanged != null && indexes != null && indexes.Count > 0)
                return FindItem(indexes);

            C1TreeViewItem firstSelectedItem = SelectedItem;
            C1TreeViewItem item = firstSelectedItem;

            if (item != null)
            {
                item = item.NextVisibleNode ?? GetFirstNode(true);

                for (; item != null && item != firstSelectedItem; item = item.NextVisibleNode ?? GetFirstNode(true))
                {
                    string text = item.Header != null ? GetHeaderText(item) : "";
                    if (!string.IsNullOrEmpty(search) && !string.IsNullOrEmpty(text) && text.StartsWith(search))
                    {
                        if (text == search)
                            _searchBuffer = string.Empty;

                        item.IsSelected = true;
                        return true;
                    }
                }

                // After a full loop without a match, focus goes to the header of the item the scan
                // started from, falling back to the item itself.
                if (!item._elementHeader.Focus())
                    item.Focus();
            }
            return false;
        }

        /// <summary>
        /// Starts at the first top-level container and advances until an enabled node is found;
        /// when visible is true the node must also be visible and stepping uses NextVisibleNode,
        /// otherwise NextNode.
        /// </summary>
        private C1TreeViewItem GetFirstNode(bool visible)
        {
            C1TreeViewItem node = (C1TreeViewItem)GetContainer(Items[0]);
            while (node != null && !(node.IsEnabled && (!visible || node.Visibility == Visibility.Visible)))
            {
                node = visible ? node.NextVisibleNode : node.NextNode;
            }
            return node;
        }

        /// <summary>
        /// String headers are used as they are; any other header goes through ConvertToString,
        /// which calls its ToString.
        /// </summary>
        private string GetHeaderText(C1TreeViewItem item)
        {
            if (item.Header is string)
                return item.Header.ToString();
            else
                return ConvertToString(item);
        }

        /// <summary>
        /// Finds the first C1TreeViewItem with the specified header text or null one is not encountered.
        /// </summary>
        /// <param name="text">The Header to find.</param>
        /// <returns>A <see cref="C1TreeViewItem"/> object or null if not found.</returns>
        public C1TreeViewItem FindItem(string text)
        {
            // Delegates to First with CompareItem, passing text as the comparison argument and
            // this control as the presenter to start from.
            return First(
                new Func<C1HierarchicalPresenter, object, bool>(CompareItem),
                text,
                this) as C1TreeViewItem;
        }

        /// <summary>
        /// Exact match by string.CompareTo, a culture-sensitive comparison, against the header text
        /// or, when there is no header, the item's own ToString.
        /// </summary>
        private bool CompareItem(C1HierarchicalPresenter item, object text)
        {
            string itemContent = ConvertToString(item);
            return itemContent.CompareTo(text.ToString()) == 0;
        }

        private string ConvertToString(C1HierarchicalPresenter item)
        {
            if (item != null && item.Header != null)
            {
                return item.Header.ToString();
            }
            else if (item != null)
            {
                return item.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Return the item at the specific position.
        /// </summary>
        /// <param name="position">Desired position</param>
        /// <returns>The item at the position or null.</returns>
        public C1TreeViewItem GetNode(Point position)
        {
            return GetNode(null, this, position);
        }

        /// <summary>
        /// Walks items in display order and keeps the last one whose top lies above the pointer,
        /// descending into expanded items that have children. The first item whose top is at or
        /// below position.Y ends the walk at that level, since later items lie lower. Example: tops
        /// at 0, 30 and 60 with Y 45 pick the item at 30. Any exception ends the walk and returns
        /// the best match so far, which may be null.
        /// </summary>
        private C1TreeViewItem GetNode(C1TreeViewItem nearest, C1HierarchicalPresenter currentNode, Point position)
        {
            C1TreeViewItem temp = nearest;

            try
            {
                UIElement tv = this.C1GetRootVisual();

                foreach (object item in currentNode.Items)
                {
                    C1TreeViewItem element = (C1TreeViewItem)currentNode.GetContainer(item);

                    Point transformPosition = element.TransformToVisual(tv).Transform(new Point());

                    double mouseGap = position.Y - transformPosition.Y;

                    if (mouseGap <= 0)
                        break;
                    else
                    {
                        temp = element;
                        if (element.IsExpanded && element.Items.Count > 0)
                        {
                            temp = GetNode(temp, element, position);
                        }
                    }
                }
            }
            catch { }

            return temp;
        }
        #endregion

        #region ** _itemList handling
        /// <summary>
        /// Applying a selection through this overload always passes isSelected as true.
        /// </summary>
        internal void HandleSelectionChange(C1TreeViewItem item)
        {
            HandleSelectionChange(item, true);
        }

        internal void HandleSelectionChanging(C1TreeViewItem item)
        {
            HandleSelectionChanging(item, item.IsSelected);
        }

        /// <summary>
        /// Takes a fresh flat snapshot and, for an item in it, fills two lists according to
        /// SelectionMode, raises SelectionChanging with them, and applies the change through
        /// HandleSelectionChange unless a handler set Cancel. Items not found in the snapshot are
        /// ignored.
        /// </summary>
        internal void HandleSelectionChanging(C1TreeViewItem item, bool isSelected)
        {
            _itemList = this.ToList<C1TreeViewItem>();
            if (_itemList.Count > 0 && _itemList.IndexOf(item) >= 0)
            {
                IList addItems = new List<C1TreeViewItem>();
                IList removeItems = new List<C1TreeViewItem>();
                switch (SelectionMode)
                {
                    case C1SelectionMode.Multiple:
                        HandleMultipleRangeSelection(removeItems, addItems, item);
                        break;
                    case C1SelectionMode.Single:
                        HandleSingleSelection(removeItems, addItems, item);
                        break;
                    case C1SelectionMode.Extended:
                        HandleExtendedSelection(removeItems, addItems, item);
                        break;
                }
                var addedItems = addItems.Cast<object>().ToList();
                var removedItems = removeItems.Cast<object>().ToList();

                SelectionChangingEventArgs changingArgs = new SelectionChangingEventArgs(addedItems, removedItems);
                if (SelectionChanging != null)
                    SelectionChanging(this, changingArgs);

                if (changingArgs.Cancel == false)
                    HandleSelectionChange(item, true);
            }
        }

        /// <summary>
        /// Puts every currently selected item into removeItems and the item into addItems, and
        /// makes the item the range anchor.
        /// </summary>
        private void HandleSingleSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            foreach (C1TreeViewItem selectedItem in SelectedItems.ToList())
            {
                removeItems.Add(selectedItem);
            }
            __rangeSelectedItem = _itemList.IndexOf(item);
            addItems.Add(item);
        }

        /// <summary>
        /// Ctrl-click toggling: a selected item goes into removeItems, while an unselected one goes
        /// into addItems and becomes the anchor.
        /// </summary>
        private void HandleNonConsecutiveSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            if (SelectedItems.Contains(item))
            {
                removeItems.Add(item);
            }
            else
            {
                addItems.Add(item);
                __rangeSelectedItem = _itemList.IndexOf(item);
            }
        }

        /// <summary>
        /// Range from the anchor to the item, inclusive, in either direction: anchor 2 and item 5
        /// give 2..5, while item 0 gives 0..2. Items in the range not yet selected go into
        /// addItems, and the loop stops at the end of the list.
        /// </summary>
        private void HandleConsecutiveSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            int startIndex;
            int endIndex = 0;
            if (_itemList.IndexOf(item) > this.__rangeSelectedItem)
            {
                startIndex = this.__rangeSelectedItem;
                endIndex = _itemList.IndexOf(item);
            }
            else
            {
                startIndex = _itemList.IndexOf(item);
                endIndex = this.__rangeSelectedItem;
            }
            removeItems = SelectedItems.ToList();
            for (int index = startIndex; index <= endIndex; index++)
            {
                if (index >= _itemList.Count)
                    return;

                if (!SelectedItems.Contains(_itemList[index]))
                {
                    addItems.Add(_itemList[index]);
                }
            }
        }

        /// <summary>
        /// Same range as a Shift selection, then moves the anchor to the item so the next range
        /// starts there.
        /// </summary>
        private void HandleMultipleRangeSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            HandleConsecutiveSelection(addItems, removeItems, item);
            __rangeSelectedItem = _itemList.IndexOf(item);
        }

        /// <summary>
        /// Chooses by the modifier keys held at the time of the call: Ctrl+Shift selects a range
        /// and moves the anchor, Ctrl toggles, Shift selects a range from the anchor, and no
        /// modifier selects just this item.
        /// </summary>
        private void HandleExtendedSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            if (KeyboardUtil.Ctrl && KeyboardUtil.Shift)
            {
                HandleMultipleRangeSelection(addItems, removeItems, item);
            }
            else if (KeyboardUtil.Ctrl)
            {
                HandleNonConsecutiveSelection(addItems, removeItems, item);
            }
            else if (KeyboardUtil.Shift)
            {
                HandleConsecutiveSelection(addItems, removeItems, item);
            }
            else
            {
                HandleSingleSelection(addItems, removeItems, item);
            }
        }

        /// <summary>
        /// Maps the item to its index in a fresh snapshot and passes it to the selection manager,
        /// whose SelectionChanged callback does the rest. The guard flag makes nested calls during
        /// that callback return at once, and an item not in the tree is ignored.
        /// </summary>
        internal void HandleSelectionChange(C1TreeViewItem item, bool isSelected)
        {
            if (!_isProcessingSelection)
            {
                _isProcessingSelection = true;
                _itemList = this.ToList<C1TreeViewItem>();
                if (_itemList.Count > 0 && _itemList.IndexOf(item) >= 0)
                {
                    // Handle selecting
                    _selectionManager.HandleSelectionChange(_itemList.IndexOf(item), isSelected);
                }
                _isProcessingSelection = false;
            }
        }

        /// <summary>
        /// Clears the entire selection, not just this item, and only when the given container is
        /// currently selected.
        /// </summary>
        internal void ClearSelection(object item)
        {
            if (_isProcessingSelection == false)
            {
                _isProcessingSelection = true;
                C1TreeViewItem treeItem = item as C1TreeViewItem;
                if (treeItem != null && SelectedItems.Contains(treeItem))
                    _selectionManager.ClearSelection();
                _isProcessingSelection = false;
            }
        }

        /// <summary>
        /// Clears all selection and resets the range anchor to the first item.
        /// </summary>
        internal void ClearSelection()
        {
            if (_isProcessingSelection == false)
            {
                _isProcessingSelection = true;
                _selectionManager.ClearSelection();
                __rangeSelectedItem = 0;
                _isProcessingSelection = false;
            }
        }

        /// <summary>
        /// In SingleBranch mode, expanding an item first collapses every tracked expanded item that
        /// is not one of its ancestors, then starts tracking the item. In Multiple mode nothing is
        /// tracked.
        /// </summary>
        internal void RegisterExpandedItem(C1TreeViewItem item)
        {
            if (ExpandMode == ExpandMode.SingleBranch)
            {
                CollapseBranches(item);
                _expandedItems.Add(new WeakReference(item));
            }
        }

        /// <summary>
        /// Removes the first live reference to the item; skipped outside SingleBranch mode or while
        /// CollapseBranches is updating the list.
        /// </summary>
        internal void UnRegisterExpandedItem(C1TreeViewItem item)
        {
            if (ExpandMode == ExpandMode.SingleBranch && !_isUpdatingExpandedItems)
            {
                for (int index = 0; index < _expandedItems.Count; index++)
                {
                    if (_expandedItems[index].IsAlive && _expandedItems[index].Target == item)
                    {
                        _expandedItems.RemoveAt(index);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Iterates a copy because entries are removed from _expandedItems inside the loop.
        /// Ancestors of the item being expanded stay open, so expanding a grandchild keeps its
        /// parent and grandparent expanded while other branches collapse.
        /// </summary>
        private void CollapseBranches(C1TreeViewItem itemToExpand)
        {
            if (ExpandMode == ExpandMode.SingleBranch)
            {
                _isUpdatingExpandedItems = true;
                List<WeakReference> list = _expandedItems.ToList();
                for (int index = 0; index < list.Count; index++)
                {
                    if (list[index].IsAlive)
                    {
                        C1TreeViewItem cItem = (C1TreeViewItem)list[index].Target;
                        if (!cItem.IsAncestorOf(itemToExpand))
                        {
                            ((C1TreeViewItem)list[index].Target).IsExpanded = false;
                            _expandedItems.Remove(list[index]);
                        }
                    }
                }
                _isUpdatingExpandedItems = false;
            }
        }

        /// <summary>
        /// Leaving SingleBranch for Multiple discards tracked items, so a later switch back starts
        /// with an empty list and does not collapse items expanded in between.
        /// </summary>
        private void OnExpandModeChanged(ExpandMode oldValue)
        {
            if (ExpandMode == ExpandMode.Multiple)
            {
                _expandedItems.Clear();
            }
        }
        #endregion

        #region ** drag and drop
        /// <summary>
        /// At drag start, remembers the dragged header, its template and its expanded state,
        /// collapses the item, and hides its header by setting opacity to zero, saving the old
        /// value for HandleDragDrop to restore.
        /// </summary>
        private void HandleDragStart(object sender, C1DragStartedEventArgs e)
        {
            if (DropAction == DropAction.None) return;

            C1TreeViewItem source = sender as C1TreeViewItem;

            if (source != null)
            {
                _draggedHeader = source.Header;
                _draggedItemTemplate = source.GetItemDataTemplate(source, source.Header);
                _isExpand = source.IsExpanded;

                source.IsExpanded = false;
                _opacity = source._elementHeader.Opacity;
                source._elementHeader.Opacity = 0;
            }
        }

        /// <summary>
        /// On each drag move: refreshes the popup preview at the pointer, shows a hand cursor,
        /// stores the event and source for the auto-scroll timer, and resets _isAppendAction. When
        /// the view can scroll and the pointer lies above or below the viewport, the previous gap
        /// is removed and nothing else happens. Otherwise it may auto-scroll; then the node under
        /// the pointer is found, the previous gap padding is undone, and the new target is
        /// processed.
        /// </summary>
        private void HandleDragOver(object sender, C1DragDeltaEventArgs e)
        {
            if (DropAction == DropAction.None) return;

            C1TreeViewItem source = sender as C1TreeViewItem;
            Point position = e.GetPosition(null);

            ShowPopup(source, position);

            Window.Current.CoreWindow.PointerCursor = new CoreCursor(CoreCursorType.Hand, 2);

            _isAppendAction = false;
            _lastDragDeltaEvents = e;
            _sourceItem = source;

            if (ScrollViewer != null && (ScrollViewer.ScrollableHeight > 0 || ScrollViewer.ScrollableWidth > 0))
            {
                _relativeToScrollPt = e.GetPosition(ScrollViewer);

                if (IsOutOfViewPort(_relativeToScrollPt))
                {
                    if (_changedItem != null)
                    {
                        Thickness tn = _changedItem.Padding;
                        // Removing the gap subtracts _topOffset but never leaves negative padding:
                        // a top of 50 becomes 0, and a top of 20 also becomes 0.
                        tn.Top = tn.Top - _topOffset <= 0 ? 0 : tn.Top - _topOffset;
                        _changedItem.UpdatePaddingForChangedItem(tn);
                    }

                    return;
                }

                _targetPoint = _relativeToScrollPt;

                PerformAutoScroll();
            }

            C1TreeViewItem target = GetNode(e.GetPosition(null));
            if (_changedItem != null)
            {
                Thickness th1 = _changedItem.Padding;
                th1.Top = th1.Top - _topOffset <= 0 ? 0 : th1.Top - _topOffset;
                _changedItem.UpdatePaddingForChangedItem(th1);
            }
            ProcessTargetItemAction(e, target, source);
        }

        /// <summary>
        /// Splits the target header into quarters by the marker's offset within the target. With a
        /// 40-pixel header the quarter is 10: offsets in (10, 30) mean drop as a child, at least 30
        /// mean insert after the target, and at most 10 mean insert before it. Before and after
        /// inserts add _topOffset padding to the target or to the next node to open a gap, and
        /// remember that item in _changedItem. A target that is the source or lies inside its
        /// subtree is ignored, as is a type mismatch.
        /// </summary>
        private void ProcessTargetItemAction(C1DragDeltaEventArgs e, C1TreeViewItem target, C1TreeViewItem source)
        {
            if (target != null && IsValidTarget(source, target))
            {
                Point position = target.TransformToVisual(_canvas).Transform(new Point());

                Point translatedPosition = _targetMarkerParent.C1TransformToVisual(target).Transform(new Point(0, 0));
                double gap = target._elementHeader.RenderSize.Height / 4.0;

                if (translatedPosition.Y > gap && translatedPosition.Y < (gap * 3.0))
                {
                    position.Y += (gap * 2.0);
                    _isAppendAction = true;

                    if (IsSameType(target, source, true) == false)
                        return;
                }
                else
                {
                    if (IsSameType(target, source, false) == false)
                        return;

                    if (translatedPosition.Y >= (gap * 3.0))
                        position.Y += target.RenderSize.Height;

                    _isAppendAction = false;

                    if (translatedPosition.Y <= gap)
                    {
                        Thickness th2 = target.Padding;
                        th2.Top = th2.Top + _topOffset;
                        target.UpdatePaddingForChangedItem(th2);
                        _changedItem = target;
                        return;
                    }
                    else
                    {
                        C1TreeViewItem tempNode = GetNexNode(target);

                        if (tempNode != null)
                        {
                            Thickness th3 = tempNode.Padding;
                            th3.Top = th3.Top + _topOffset;
                            tempNode.UpdatePaddingForChangedItem(th3);
                            _changedItem = tempNode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For a drop beside the target, the target's and source's header types must match exactly.
        /// For an append, the source header type must equal the child type found by
        /// GetChildItemType, or that lookup must find no child at all.
        /// </summary>
        private bool IsSameType(C1TreeViewItem target, C1TreeViewItem source, bool isAppend)
        {
            if (target == null || source == null)
                return false;

            if (isAppend == false)
            {
                return target.Header.GetType() == source.Header.GetType();
            }
            else
            {
                if (GetChildItemType(target) == source.Header.GetType() || GetChildItemType(target) == null)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Looks through the containers in the item's parent presenter, using ItemsSource when set
        /// and Items otherwise, and returns the type of the first child found under any of them: a
        /// C1TreeViewItem child's header type, or else the data item's own type. Returns null when
        /// no container has children.
        /// </summary>
        private Type GetChildItemType(C1TreeViewItem item)
        {
            IList itemsSource = null;
            if (item.ParentPresenter.ItemsSource != null)
            {
                itemsSource = item.ParentPresenter.ItemsSource as IList;
            }
            else if (item.ParentPresenter.Items != null)
            {
                itemsSource = item.ParentPresenter.Items.ToList();
            }
            else
            {
                return null;
            }

            foreach (object childNode in itemsSource)
            {
                C1TreeViewItem treeViewItem = item.ParentPresenter.GetContainer(childNode) as C1TreeViewItem;
                if (treeViewItem != null)
                {
                    object childItem = null;
                    if (treeViewItem.ItemsSource != null && (treeViewItem.ItemsSource as IList).Count > 0)
                    {
                        childItem = (treeViewItem.ItemsSource as IList)[0];
                    }
                    else if (treeViewItem.Items != null && treeViewItem.Items.Count > 0)
                    {
                        childItem = treeViewItem.Items[0];
                    }

                    if (childItem != null)
                    {
                        if (childItem is C1TreeViewItem)
                        {
                            return (childItem as C1TreeViewItem).Header.GetType();
                        }
                        else
                        {
                            return childItem.GetType();
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the node after the item at its level or above: the next sibling, or, when the item
        /// is the last of its siblings, the node after its parent. Top-level items are looked up in
        /// the tree view's Items, so the last top-level item yields null.
        /// </summary>
        private C1TreeViewItem GetNexNode(C1TreeViewItem item)
        {
            if (item == null)
            {
                return null;
            }

            IList children = item.ParentCollection;

            if (children == null)
            {
                return null;
            }

            if (item.ParentPresenter is C1TreeView)
            {
                if (item.Index + 1 >= item.TreeView.Items.Count)
                {
                    return null;
                }
                return (C1TreeViewItem)(item.TreeView.GetContainer(item.TreeView.Items[item.Index + 1]));
            }
            else
            {
                C1TreeViewItem parentItem = item.ParentItem;
                if (item.Index + 1 >= children.Count)
                {
                    return GetNexNode(parentItem);
                }

                if (parentItem == null)
                {
                    return null;
                }

                return (C1TreeViewItem)parentItem.GetContainer(children[item.Index + 1]);
            }
        }

        /// <summary>
        /// On drop: stops auto-scroll, closes the popup, restores the header opacity, and removes
        /// the gap padding. The target is found under the pointer or, when the pointer is above or
        /// below the viewport, at the top or bottom edge of the control. Collections come from
        /// ItemsSource when bound, else Items, and an append drops into the target's own children
        /// at index 0. For Move the item is first removed from its source collection, then inserted
        /// into the target collection unless already there.
        /// </summary>
        private void HandleDragDrop(object sender, C1DragCompletedEventArgs e)
        {
            if (DropAction == DropAction.None) return;

            if (_sbScroll != null)
            {
                _sbScroll.Stop();
                _sbScroll = null;
            }

            C1TreeViewItem source = sender as C1TreeViewItem;

            ClosePopup();

            if (source != null)
                source._elementHeader.Opacity = _opacity;

            if (_changedItem != null)
            {
                Thickness th1 = _changedItem.Padding;
                double topPadding = th1.Top - _topOffset < 0 ? 0 : _changedItem.Padding.Top - _topOffset;
                th1 = _changedItem.Padding;
                th1.Top = topPadding;
                _changedItem.UpdatePaddingForChangedItem(th1);
            }

            if (source != null)
            {
                C1TreeViewItem target = null;
                var point = e.GetPosition(ScrollViewer);
                if (IsOutOfViewPort(point))
                {
                    var rootVisual = this.C1GetRootVisual();
                    if (point.Y <= 0)
                    {
                        // Point (0, 1) in control coordinates picks the row at the top edge; (0,
                        // ActualHeight) picks the row reaching the bottom edge.
                        target = GetNode(this.C1TransformToVisual(rootVisual).Transform(new Point(0, 1)));
                    }
                    else if (point.Y >= ScrollViewer.ActualHeight)
                    {
                        target = GetNode(this.C1TransformToVisual(rootVisual).Transform(new Point(0, ActualHeight)));
                    }
                }
                else
                {
                    target = GetNode(e.GetPosition(null));
                }
                if (target != null)
                {
                    int sourceIndex = source.Index;
                    int targetIndex = target.Index;

                    // Collections are taken from each item's parent presenter; when ItemsSource is
                    // set, that bound list is the one edited rather than Items.
                    var sourceParentCollection = source.ParentPresenter.Items;
                    IList sourceChildCollection = null;

                    if (source.ParentPresenter.ItemsSource != null)
                    {
                        sourceChildCollection = source.ParentPresenter.ItemsSource as IList;
                    }

                    var targetParentCollection = target.ParentPresenter.Items;
                    IList targetChildCollection = null;

                    if (target.ParentPresenter.ItemsSource != null)
                    {
                        targetChildCollection = target.ParentPresenter.ItemsSource as IList;
                    }

                    if (_isAppendAction)
                    {
                        if (target.ItemsSource != null)
                        {
                            targetChildCollection = target.ItemsSource as IList;
                        }
                        else
                        {
                            targetParentCollection = target.Items;
                            targetChildCollection = null;
                        }

                        targetIndex = 0;
                    }
                    else
                    {
                        Point translatedPosition = e.GetPosition(target);

                        // For a drop beside the target, the lower half of the target means after
                        // it. When source and target share a collection and the source comes
                        // first, removing the source shifts later items up by one, so the index is
                        // reduced: source 1 dropped on the lower half of target 4 gives 5, then 4.
                        if (translatedPosition.Y > (target.RenderSize.Height / 2.0))
                        {
                            targetIndex++;
                        }

                        if (sourceParentCollection == targetParentCollection && sourceChildCollection == null && targetChildCollection == null && sourceIndex < targetIndex)
                        {
                            targetIndex--;
                        }
                        else if (sourceChildCollection != null && targetChildCollection != null && targetChildCollection == sourceChildCollection && sourceIndex < targetIndex)
                        {
                            targetIndex--;
                        }
                    }

                    object sourceData = null;

                    // When the collection holds data rather than containers, the container is not
                    // found in it, so its header, which is the data item, is moved instead.
                    if (sourceChildCollection != null)
                    {
                        sourceData = sourceChildCollection.IndexOf(source) == -1 ? source.Header : source;
                    }
                    else
                    {
                        sourceData = sourceParentCollection.IndexOf(source) == -1 ? source.Header : source;
                    }

                    // Copy of a container: a clone is inserted so the original stays where it is.
                    if (sourceData is C1TreeViewItem && this.DropAction == DropAction.Copy)
                    {
                        C1TreeViewItem tViewItem = sourceData as C1TreeViewItem;
                        sourceData = tViewItem.Clone(tViewItem);
                    }

                    // The type check runs again here, before anything is removed, so a mismatched
                    // drop changes no collection.
                    if (IsSameType(target, source, _isAppendAction) == false)
                        return;

                    if (this.DropAction == DropAction.Move)
                    {
                        if (sourceChildCollection != null)
                        {
                            if (sourceChildCollection.Contains(sourceData))
                            {
                                sourceChildCollection.Remove(sourceData);
                            }
                        }
                        else
                        {
                            if (sourceParentCollection.Contains(sourceData))
                            {
                                sourceParentCollection.Remove(sourceData);
                            }
                        }
                    }

                    if (targetChildCollection != null)
                    {
                        if (targetChildCollection.Contains(sourceData) == false)
                        {
                            // If inserting the item directly throws, it is retried wrapped in a
                            // ContentPresenter whose Content is the item.
                            try
                            {
                                targetChildCollection.Insert(targetIndex, sourceData);
                            }
                            catch (Exception)
                            {
                                targetChildCollection.Insert(targetIndex, new ContentPresenter()
                                {
                                    Content = sourceData
                                });
                            }
                        }
                    }
                    else if (targetParentCollection != null)
                    {
                        if (targetParentCollection.Contains(sourceData) == false)
                        {
                            try
                            {
                                targetParentCollection.Insert(targetIndex, sourceData);
                            }
                            catch (Exception)
                            {
                                targetParentCollection.Insert(targetIndex, new ContentPresenter()
                                {
                                    Content = sourceData
                                });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the popup and empties and drops the canvas, so the next drag-over builds new
        /// marker elements.
        /// </summary>
        private void ClosePopup()
        {
            if (_popup != null)
                _popup.IsOpen = false;

            if (_canvas != null)
                _canvas.Children.Clear();
            _canvas = null;
        }

        /// <summary>
        /// Builds a new one-item C1TreeView over the dragged header and template on every call and
        /// places it in the marker at the pointer. The canvas, marker and popup are created only
        /// when _canvas is null, which is on first use or after ClosePopup. The marker width
        /// follows the measured preview when the header is a UIElement, otherwise the dragged
        /// item's own desired width.
        /// </summary>
        private void ShowPopup(C1TreeViewItem draggedItem, Point position)
        {
            C1TreeViewItem panel = new C1TreeViewItem()
            {
                Padding = new Thickness(0, 0, 0, 0)
            };

            ObservableCollection<Object> collection = new ObservableCollection<object>();
            collection.Add(_draggedHeader);

            C1TreeView tv = new C1TreeView()
            {
                ItemsSource = collection,
                ItemTemplate = _draggedItemTemplate,
            };

            if (_canvas == null)
            {
                _canvas = new Canvas();
                _canvas.Height = _canvas.Width = 30000;
                _canvas.Background = new SolidColorBrush(Color.FromArgb(0x28, 0x96, 0x96, 0x96));

                Button b = new Button();
                b.Opacity = 0;
                b.IsTabStop = true;
                _canvas.Children.Add(b);

                var c = Color.FromArgb(0xe0, 110, 160, 215);
                _targetMarker = new Border();

                c = Color.FromArgb(0xff, 0x7F, 0x7F, 0x7F);
                _targetMarker.Background = GetMarkerBrush(c);
                _targetMarker.BorderBrush = new SolidColorBrush(c);
                _targetMarker.BorderThickness = new Thickness(0);
                _targetMarker.CornerRadius = new CornerRadius(0);

                _targetMarkerParent = new Border()
                {
                    Child = _targetMarker,
                };

                _canvas.Children.Add(_targetMarkerParent);

                _targetMarkerParent.Visibility = Visibility.Visible;

                _popup = new Popup();
                _popup.Child = _canvas;
            }

            _popup.IsOpen = true;

            _targetMarkerParent.SetValue(Canvas.LeftProperty, position.X);
            _targetMarkerParent.SetValue(Canvas.TopProperty, position.Y);

            _targetMarker.Child = tv;

            // When the gap is on the dragged item itself, the marker height is reduced by
            // _topOffset, unless that would reach zero or below, in which case the full height is
            // kept.
            if (_changedItem == draggedItem)
            {
                _targetMarker.Height = _changedItem != draggedItem ? draggedItem.DesiredSize.Height
                                                                   : (draggedItem.DesiredSize.Height - _topOffset <= 0 ? draggedItem.DesiredSize.Height : draggedItem.DesiredSize.Height - _topOffset);
            }

            if (draggedItem != null && draggedItem.Header is UIElement)
            {
                tv.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                _targetMarker.Width = tv.DesiredSize.Width;
            }
            else
            {
                _targetMarker.Width = draggedItem.DesiredSize.Width;
            }
        }

        /// <summary>
        /// Vertical three-stop gradient of the given color with alpha i*(2-i)*50+50: i=0 gives 50,
        /// i=1 gives 100 and i=2 gives 50, so the middle stop is the most opaque.
        /// </summary>
        private Brush GetMarkerBrush(Color c)
        {
            LinearGradientBrush lgBrush = new LinearGradientBrush();

            lgBrush.StartPoint = new Point(0, 0);
            lgBrush.EndPoint = new Point(0, 1);

            for (int i = 0; i < 3; i++)
            {
                GradientStop gStop = new GradientStop();
                gStop.Color = Color.FromArgb((byte)((i * (2 - i)) * 50 + 50), c.R, c.G, c.B);
                lgBrush.GradientStops.Add(gStop);
            }
            return lgBrush;
        }

        /// <summary>
        /// Computes a step per axis from the pointer's place inside the ScrollViewer: within 10
        /// pixels of the near edge it is -10, within 10 of the far edge +10, else 0. Example: width
        /// 300 and X 295 give +10. If the offset actually changed, the storyboard runs again so
        /// scrolling repeats every 120 ms. With any nonzero step the target under the marker is
        /// found and processed again, since content has moved under the pointer. Negative
        /// coordinates return at once.
        /// </summary>
        private void PerformAutoScroll()
        {
            int autoScrollStep = Math.Max(0, AutoScrollStep);
            int scrollDelayInMilliseconds = Math.Max(0, AutoScrollDelay);
            Point changed = new Point(0, 0);

            ScrollViewer sw = ScrollViewer;

            Point point = _relativeToScrollPt;

            if (point.X < 0 || point.Y < 0)
            {
                return;
            }

            changed.X = (point.X < autoScrollStep && point.X > 0) ? -autoScrollStep : (point.X >= (sw.ActualWidth - autoScrollStep) && point.X < sw.ActualWidth) ? autoScrollStep : 0;
            changed.Y = (point.Y < autoScrollStep && point.Y > 0) ? -autoScrollStep : (point.Y > (sw.ActualHeight - autoScrollStep) && point.Y < sw.ActualHeight) ? autoScrollStep : 0;

            if (changed.X != 0 || changed.Y != 0)
            {
                if (ApplyOffset(changed, sw) == true)
                {
                    // One storyboard is reused; its Completed handler calls back into this method,
                    // forming the repeat loop that HandleDragDrop stops.
                    if (_sbScroll == null)
                    {
                        // Duration seems to be required...
                        _sbScroll = new Storyboard();
                        _sbScroll.Duration = new Duration(TimeSpan.FromMilliseconds(scrollDelayInMilliseconds));
                        _sbScroll.Completed += _sbScroll_Completed;
                    }

                    _sbScroll.Begin();
                }

                UIElement uiRoot = this.C1GetRootVisual();

                Point screenPoint = _targetMarkerParent.TransformToVisual(uiRoot).Transform(new Point(0, 0));
                C1TreeViewItem target = GetNode(screenPoint);

                if (_changedItem != null)
                {
                    Thickness th2 = _changedItem.Padding;
                    th2.Top = th2.Top - _topOffset <= 0 ? 0 : th2.Top - _topOffset;
                    _changedItem.UpdatePaddingForChangedItem(th2);
                }

                ProcessTargetItemAction(_lastDragDeltaEvents, target, _sourceItem);
            }
        }

        /// <summary>
        /// Outside means at or above the top edge, or below the bottom; horizontal position is not
        /// checked, and without a ScrollViewer nothing counts as outside.
        /// </summary>
        private bool IsOutOfViewPort(Point targetPoint)
        {
            if (ScrollViewer != null)
            {
                if (targetPoint.Y <= 0 || targetPoint.Y > ScrollViewer.ActualHeight)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Timer tick: continues auto-scrolling only while the view still has something to scroll.
        /// </summary>
        private void _sbScroll_Completed(object sender, object e)
        {
            if (ScrollViewer != null)
            {
                if (ScrollViewer.ScrollableHeight > 0 || ScrollViewer.ScrollableWidth > 0)
                {
                    PerformAutoScroll();
                }
            }
        }

        /// <summary>
        /// Adds delta to the current offsets and clamps each to the range from 0 to the scrollable
        /// extent, so offset 5 with delta -10 becomes 0. Scrolls without animation and returns true
        /// only when an offset changes, which ends the repeat loop once an edge is reached. Each
        /// successful scroll also shifts _targetPoint by 10 on both axes.
        /// </summary>
        private bool ApplyOffset(Point delta, ScrollViewer scroller)
        {
            Point actual = new Point(scroller.HorizontalOffset, scroller.VerticalOffset);

            Point changed = actual;

            changed.X += delta.X;
            changed.Y += delta.Y;

            changed.X = Math.Max(0, Math.Min(scroller.ScrollableWidth, changed.X));
            changed.Y = Math.Max(0, Math.Min(scroller.ScrollableHeight, changed.Y));

            if ((scroller.VerticalOffset != changed.Y || scroller.HorizontalOffset != changed.X) && (changed.Y >= 0 && changed.X >= 0))
            {
                scroller.ChangeView(changed.X, changed.Y, null, true);
                _targetPoint.Y += 10;
                _targetPoint.X += 10;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rejects dropping an item onto itself or into its own subtree.
        /// </summary>
        private bool IsValidTarget(C1HierarchicalPresenter source, C1HierarchicalPresenter target)
        {
            return source != null && target != null && (source.IsAncestorOf(target) == false && source != target);
        }
        #endregion

        #region ** internal internals
        /// <summary>
        /// A container item is returned as itself; any other data item is mapped to its container
        /// through the ItemContainerGenerator.
        /// </summary>
        private C1TreeViewItem TreeViewItemFromItem(object item)
        {
            C1TreeViewItem tItem = item as C1TreeViewItem;

            if (tItem != null)
            {
                return tItem;
            }

            return (C1TreeViewItem)ItemContainerGenerator.ContainerFromItem(item);
        }

        /// <summary>
        /// Out-of-range indexes, including -1 and any index on an empty list, return null.
        /// </summary>
        private C1TreeViewItem TreeViewItemFromIndex(int index)
        {
            if (index >= Items.Count || index < 0)
                return null;

            return TreeViewItemFromItem(Items[index]);
        }

        /// <summary>
        /// Position by index: Exclusive for the only item, Root for index 0, Last for the final
        /// index, Normal otherwise. With three items, index 0 is Root, 1 is Normal and 2 is Last.
        /// </summary>
        private ItemPosition GetItemPositionFromIndex(int itemIndex)
        {
            ItemPosition position = ItemPosition.Normal;

            if (Items.Count == 1)
            {
                position = ItemPosition.Exclusive;
            }
            else if (itemIndex == 0)
            {
                position = ItemPosition.Root;
            }
            else if (itemIndex == Items.Count - 1)
            {
                position = ItemPosition.Last;
            }
            return position;
        }

        private ItemPosition GetItemPositionFromItem(object item)
        {
            return GetItemPositionFromIndex(Items.IndexOf(item));
        }

        /// <summary>
        /// Follows the index path one level at a time through ContainerFromIndex. The match is
        /// selected when it is a top-level item or its parent is expanded. One under a collapsed
        /// parent still reports success without selecting anything.
        /// </summary>
        private bool FindItem(List<int> indexes)
        {
            int count = indexes.Count;
            int i = 0;
            ItemsControl itm = this;
            // An empty path leaves itm as this control, which is not a C1TreeViewItem, so the
            // result is false; a missing container at any level ends the loop with itm null.
            for (; i < count && itm != null; itm = itm.ContainerFromIndex(indexes[i]) as ItemsControl, i++)
            { }

            C1TreeViewItem cItem = itm as C1TreeViewItem;
            if (cItem != null)
            {
                C1TreeViewItem parentItem = cItem.ParentItem;
                if (parentItem == null || parentItem.IsExpanded)
                {
                    cItem.IsSelected = true;
                    return true;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Drives the FocusStates visual state group from IsFocused.
        /// </summary>
        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            if (IsFocused)
            {
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            }

            if (!IsFocused)
            {
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
            }
        }
        #endregion

        #region ** public properties (continued)
        /// <summary>
        /// Gets or sets the delay (in milliseconds) before the AutoSearch 
        /// buffer is cleared.
        /// </summary>
        /// <remarks>
        /// Specify zero to prevent clearing of the buffer.  Should be a 
        /// positive whole number; negative numbers are replaced with zero.
        /// For compatibility purposes with .Net Framework strings, this 
        /// property is typed as an Integer.
        /// </remarks>
        public int AutoSearchResetDelay
        {
            get { return (int)GetValue(AutoSearchResetDelayProperty); }
            set { SetAutoSearchResetDelayValue(value); }
        }

        /// <summary>
        /// Gets the selected item.
        /// </summary>
        public C1TreeViewItem SelectedItem
        {
            get { return (C1TreeViewItem)GetValue(SelectedItemProperty); }
            private set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the user can drag and drop items.
        /// </summary>
        public bool AllowDragDrop
        {
            get { return (bool)GetValue(AllowDragDropProperty); }
            set { SetValue(AllowDragDropProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether users can incrementally search for Items by typing.
        /// </summary>
        public bool AutoSearch
        {
            get { return (bool)GetValue(AutoSearchProperty); }
            set { SetValue(AutoSearchProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the keyboard navigation is enabled.
        /// </summary>
        public bool KeyboardNavigation
        {
            get { return (bool)GetValue(KeyboardNavigationProperty); }
            set { SetValue(KeyboardNavigationProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the user can select one, multiple or no items in 
        /// the list.
        /// </summary>
        /// <value>
        /// A <see cref="C1SelectionMode"/> value.  The default is Single, meaning 
        /// that users can select one item at a time.
        /// </value>
        public C1SelectionMode SelectionMode
        {
            get { return (C1SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<C1SelectionMode>> SelectionModeChanged;

        private static void OnSelectionModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var treeView = d as C1TreeView;
            if (treeView.SelectionModeChanged != null && treeView._throwSelectionModeChanged)
                treeView.SelectionModeChanged(treeView, new PropertyChangedEventArgs<C1SelectionMode> { OldValue = (C1SelectionMode)e.OldValue, NewValue = (C1SelectionMode)e.NewValue });
        }

        /// <summary>
        /// Gets the list of selected items in the list.
        /// </summary>
        public IList<C1TreeViewItem> SelectedItems
        {
            get { return (IList<C1TreeViewItem>)GetValue(SelectedItemsProperty); }
            private set { SetValue(SelectedItemsProperty, value); }
        }

        /// <summary>
        /// Indicates whether the expander button expands the tree node on single click.
        /// </summary>
        public bool ExpandOnClick
        {
            get { return (bool)GetValue(ExpandOnClickProperty); }
            set { SetValue(ExpandOnClickProperty, value); }
        }

        /// <summary>
        /// Gets or sets the expand mode.
        /// </summary>
        public ExpandMode ExpandMode
        {
            get { return (ExpandMode)GetValue(ExpandModeProperty); }
            set { SetValue(ExpandModeProperty, value); }
        }

        private static void OnExpandModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tv = d as C1TreeView;
            var oldValue = (ExpandMode)e.OldValue;

            tv.OnExpandModeChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the style of the ScrollBar that appears inside TreeView.
        /// </summary>
        /// 
        /// <see cref="Style"/> object that represents a style that is applied to the ScrollBar that appears inside TreeView. 
        public Style ScrollBarStyle
        {
            get { return (Style)GetValue(ScrollBarStyleProperty); }
            set { SetValue(ScrollBarStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether and in which direction(s) auto scrolling is supported during item dragging.
        /// </summary>
        public AutoScrollMode AutoScrollMode
        {
            get { return (AutoScrollMode)GetValue(AutoScrollModeProperty); }
            set { SetValue(AutoScrollModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the edit template.
        /// </summary>
        public DataTemplate EditTemplate
        {
            get { return (DataTemplate)GetValue(EditTemplateProperty); }
            set { SetValue(EditTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the line thickness.
        /// </summary>
        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the line stroke.
        /// </summary>
        public Brush LineStroke
        {
            get { return (Brush)GetValue(LineStrokeProperty); }
            set { SetValue(LineStrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether to show vertical and horizontal link lines.
        /// </summary>
        public bool ShowLines
        {
            get { return (bool)GetValue(ShowLinesProperty); }
            set { SetValue(ShowLinesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the line dash array.
        /// </summary>
        public DoubleCollection LineDashArray
        {
            get { return (DoubleCollection)GetValue(LineDashArrayProperty); }
            set { SetValue(LineDashArrayProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the control should 
        /// indicate focus.
        /// </summary>
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the control should 
        /// indicate focus when disabled.
        /// </summary>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets a value that indicates whether the control has focus.
        /// </summary>
        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeView ctrl = d as C1TreeView;
            ctrl.ChangeVisualStateFocus(true);
        }

        /// <summary>
        /// Gets or sets the ControlValidationProviderDecorator style for the control.
        /// </summary>
        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mouse over brush.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected item background.
        /// </summary>
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }
        #endregion

        #region ** focus events
        /// <summary>
        /// Focus handlers only set IsFocused, whose change callback switches the visual state.
        /// </summary>
        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }
        #endregion

        #region ** template stuff

        /// <summary>
        /// Marks the control loaded, then fetches the Scroll and Root parts, gathering any problems
        /// into errors. Missing parts clear _isLoaded; with no template at all it simply returns,
        /// and outside design mode it throws InvalidOperationException. On success the focus state
        /// is applied without transitions and OnAfterApplyTemplate runs.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;

            this._elementScroll = this.GetTemplateChild<ScrollViewer>(ScrollElementName, true, ref errors);
            this._elementRoot = this.GetTemplateChild<Grid>(RootElementName, true, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (this.Template == null)
                {
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to {0}.\nDetails: {1}", typeof(C1TreeView).Name, errors));
                }
            }
            else
            {
                ChangeVisualStateFocus(false);

                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Looks up a named part, lets ApplyTemplateHelper append to errors when it is absent or of
        /// the wrong type, and returns it cast to T, or null.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName) as DependencyObject;
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Same check as GetTemplateChild, applied to an entry found in root.Resources.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var resource = (object)root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion

        #region ** input handlers
        /// <summary>
        /// Key presses here go straight to HandleKey, without the modifier check and search-buffer
        /// timing done in OnKeyDown.
        /// </summary>
        private void C1TreeView_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            HandleKey(new C1KeyEventArgs(e));
        }

        /// <summary>
        /// Pointer enter and exit set ForceMouseOver and IsMouseOver together to the same value.
        /// </summary>
        private void C1TreeView_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            ForceMouseOver = IsMouseOver = true;
        }

        private void C1TreeView_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            ForceMouseOver = IsMouseOver = false;
        }
        #endregion
    }
}
