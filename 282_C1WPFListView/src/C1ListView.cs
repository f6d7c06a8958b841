/*
 * A list control that tracks selection as item indices in a C1RangeSelectionManager. It mirrors
 * that selection onto ListViewItem.IsSelected flags, onto the ListViewPanel views, onto the
 * SelectedItem, SelectedIndex and SelectedItems properties, and onto a select-all caption check
 * box. Items come from direct additions or from ItemsSource, which is wrapped in an
 * IDataCollection; that collection's change notifications rebuild Items and then shift, remap or
 * reset the selection. Taps, keys and touch cross-slide drags reach the manager through
 * HandleSelectedItem, and every manager change flows back through
 * SelectionManager_SelectionChanged. The flags _updatingSelectionDP, _updatingSelectionManager,
 * _selectedAll and _skipSelectionChanged stop these paths from feeding back into each other, and
 * scroll and zoom changes from the scroll viewer are turned into an unzoomed panel viewport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using C1.CodeGeneration;
using C1.DataCollection;
using C1.Util.Licensing;
using C1.WPF.Core;
using C1.WPF.DataCollection;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Represents a control that displays a list of items in either a vertical or horizontal orientation.
    /// <para>The ListView supports zooming the content; depending on the ZoomMode option, you can zoom with touch, mouse, and keyboard.</para>
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "ScrollViewer", Type = typeof(C1ScrollViewer))]
    [C1TemplatePart(Name = "Caption", Type = typeof(C1CheckBox))]
    [C1VisualState(Name = "ShowDisableCaption", GroupName = "ShowCaption", Condition = "ShowSelectAll && (SelectionMode == C1SelectionMode.Single || !CanSelectAll || SelectionMode == C1SelectionMode.None || Items.Count == 0)")]
    [C1VisualState(Name = "ShowEnableCaption", GroupName = "ShowCaption", Condition = "ShowSelectAll")]
    [C1VisualState(Name = "HideCaption", GroupName = "ShowCaption")]
    [StyleTypedProperty(Property = "CaptionStyle", StyleTargetType = typeof(C1CheckBox))]
    [TemplatePart(Name = "ScrollViewer", Type = typeof(C1ScrollViewer))]
    [TemplatePart(Name = "Caption", Type = typeof(C1CheckBox))]
    [TemplateVisualState(Name = "ShowDisableCaption", GroupName = "ShowCaptionStates")]
    [TemplateVisualState(Name = "ShowEnableCaption", GroupName = "ShowCaptionStates")]
    [TemplateVisualState(Name = "HideCaption", GroupName = "ShowCaptionStates")]
    public partial class C1ListView : C1ItemsControl, INotifyPropertyChanged
    {
        #region fields
        
        /// <summary>
        /// Indicates whether the ListView is scrolling.
        /// </summary>
        bool _isScrolling;

        /// <summary>
        /// Indicates whether the ListView is zooming.
        /// </summary>
        bool _isZooming;

        /// <summary>
        /// The keyboard navigation.
        /// </summary>
        bool _isKeyboard;

        /// <summary>
        /// The panel in ListView.
        /// </summary>
        ListViewPanel _panel;

        /// <summary>
        /// The selection manager.
        /// </summary>
        C1RangeSelectionManager _selectionManager;

        /// <summary>
        /// When updating selected items manually (not from CV event update).
        /// </summary>
        bool _updatingSelectionDP;

        /// <summary>
        /// When updating SelectionManager manually.
        /// </summary>
        bool _updatingSelectionManager;

        /// <summary>
        /// When updating SelectAll
        /// </summary>
        bool _selectedAll;

        /// <summary>
        /// When changing the selectedIndex manually (programmatically).
        /// </summary>
        bool _skipSelectionChanged;

        /// <summary>
        /// The direction for drag to select.
        /// </summary>
        C1DragDirection _dragDirection;

        /// <summary>
        /// The dragged item.
        /// </summary>
        ListViewItemView _draggedItem;
        
        /// <summary>
        /// The index of the dragged item.
        /// </summary>
        int _draggedItemIndex;

        /// <summary>
        /// Indicates whether the dragged item was selected.
        /// </summary>
        bool _draggedItemIsSelected;

        /// <summary>
        /// Created in InitializePanel, but only outside design time. It drives touch cross-slide
        /// selection through OnDragStarted, OnDragDelta and OnDragCompleted, and FinalizeUI unhooks
        /// and finalizes it.
        /// </summary>
        C1DragHelper _dragHelper;

        /// <summary>
        /// Created together with the panel in InitializePanel. Its taps and holds are hit-tested
        /// into item views by OnPanelTapped and OnPanelHolding.
        /// </summary>
        C1TapHelper _tapHelper;

        /// <summary>
        /// Movement threshold passed to the drag helper, which it must exceed before a drag is
        /// reported.
        /// </summary>
        internal const double GESTURE_THRESHOLD = 10;
        /// <summary>
        /// Cross-axis travel at which a touch cross-slide flips the dragged item's selection in
        /// OnDragDelta. For example, on an item that started unselected, a travel of 25 selects it
        /// while a travel of 15 leaves it as it was.
        /// </summary>
        internal const double HINTING_THRESHOLD = 20;

        /// <summary>
        /// specified in CheckBox caption, used for set \ get caption margin.
        /// </summary>
        Thickness? _captionThickness;
        #endregion

        /// <summary>
        /// The C1DependencyProperty attribute surfaces this field as a property, in the same way
        /// the other attributed fields surface as the Zoom, SelectionMode, SelectedItem and similar
        /// properties used below.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ListViewProperties.PreviewItemTemplate", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        DataTemplate _previewItemTemplate;

        /// <summary>
        /// Gets or sets the zoom mode that is used in the ListView.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("FlexBoxPanelProperties.ZoomMode", typeof(C1FlexBoxPanelResources))]
        [C1DependencyProperty]
        ZoomMode _zoomMode;

        /// <summary>
        /// Gets or sets the Brush for MouseOver in ListView.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ListViewProperties.MouseOverBrush", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        Brush _mouseOverBrush;

        /// <summary>
        /// Gets or sets the Brush for CursorBorder in ListView which allow developer to customize the CursorBorder color.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ListViewProperties.CursorBorderBrush", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        Brush _cursorBorderBrush;

        /// <summary>
        /// The current selected item in the ListView control
        /// </summary>
        /// <remarks>
        /// To change the selected item, set the SelectedItem property. Based on the selection mode,
        /// other items might also become selected when setting this property.
        /// If more than one items are currently selected, this property specifies the first selected item.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.SelectedItem", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        object _selectedItem;

        /// <summary>
        /// Gets a collection that contains any currently selected items.
        /// </summary>
        /// <remarks>
        /// Populates the SelectedItems collection when more than one item is selected.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("SelectorProperties.SelectedItems", typeof(C1GridListResources))]
        [C1DependencyProperty]
        IEnumerable<object> _selectedItems;

        /// <summary>
        /// Get or set a value that indicates whether the item check box is visibility.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.ShowCheckBoxes", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        bool _showCheckBoxes;

        /// <summary>
        /// Get or set a value that indicates whether child UI items for "SelectAll" and "UnSelectAll" have visible UI.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.ShowSelectAll", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        bool _showSelectAll;

        /// <summary>
        /// Get or set a value that indicates the style of select all caption.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.CaptionStyle", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        Style _captionStyle;

        /// <summary>
        /// Gets or sets the "SelectAll" caption.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.SelectAllCaption", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        string _selectAllCaption;

        /// <summary>
        /// Gets or sets the "UnSelectAll" caption.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("ListViewProperties.UnSelectAllCaption", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        string _unSelectAllCaption;

        /// <summary>
        /// Gets or sets the selected items background in ListView.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ListViewProperties.SelectedBackground", typeof(C1ListViewResources))]
        [C1DependencyProperty]
        Brush _selectedBackground;

        /// <summary>
        /// Identifies HorizontalOffset dependency property.
        /// </summary>
        internal static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double),
            typeof(C1ListView), new PropertyMetadata(0d, (d, a) => (d as C1ListView).OnHorizontalOffsetChanged()));

        /// <summary>
        /// Identifies VerticalOffset dependency property.
        /// </summary>
        internal static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(double),
            typeof(C1ListView), new PropertyMetadata(0d, (d, a) => (d as C1ListView).OnVerticalOffsetChanged()));

        /// <summary>
        /// Identifies ItemsSource dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<C1ListView, IEnumerable>("ItemsSource", null, 
                onNewValueChanged: (s, o, n) => s.OnItemsSourceChanged(o, n));

        #region Properties

        /// <summary>
        /// True while the selection code itself writes the selection dependency properties. During
        /// that time OnSelectedIndexChanged and OnSelectedItemsChanged return early instead of
        /// pushing the new values back into the manager.
        /// </summary>
        internal bool AreSelectionEventsSuspended
        {
            get
            {
                return _updatingSelectionDP;
            }
        }
      
        /// <summary>
        /// A Reset that leaves Items empty is treated as a clear, which drops selection and focus.
        /// Every other change re-applies item IsSelected flags and refreshes the layout through
        /// ReLoad.
        /// </summary>
        private void ListViewItemsCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset && Items.Count == 0)
            {
                OnItemsCleared();
                return;
            }
            ReLoad();
        }

        /// <summary>
        /// Uses _panel directly, so this never creates a panel that does not exist yet.
        /// </summary>
        internal void InvalidateMaxWidth()
        {
            _panel?.InvalidateMaxContentWidth();
        }

        /// <summary>
        /// Forwards the manager's pre-change notification unchanged to the public SelectionChanging
        /// event.
        /// </summary>
        private void SelectionManager_SelectionChanging(object sender, SelectionChangedEventArgs<int> e)
        {
            OnSelectionChanging(this, e);
        }

        /// <summary>
        /// Sink for every manager change. It copies removed and added indices onto the matching
        /// ListViewItem flags and panel views, then refreshes the caption. Unless a caller that
        /// syncs on its own is driving the manager, it also rebuilds SelectedItems and
        /// SelectedItem. While SelectAll runs (_selectedAll) this per-index work is skipped, and
        /// SelectAll syncs once afterwards.
        /// </summary>
        private void SelectionManager_SelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            if (!_selectedAll)
            {
                int itemsCount = Items.Count;
                foreach (int index in e.RemovedItems)
                {
                    // Only indices inside Items have a ListViewItem whose flag can change, but the
                    // panel is told about every index.
                    if (index >= 0 && index < itemsCount)
                        Items[index].IsSelected = false;
                    Panel.UpdateIsSelected(index, false);
                }
                foreach (int index in e.AddedItems)
                {
                    if (index >= 0 && index < itemsCount)
                        Items[index].IsSelected = true;
                    Panel.UpdateIsSelected(index, true);
                }
                UpdateCaptionState();
                // ClearSelection, OnSelectedItemsChanged and Single-mode
                // UpdateSelectionInteraction set this flag and call SyncSelectedItems themselves
                // once they finish.
                if (!_updatingSelectionManager)
                    SyncSelectedItems();
            }
            // The Move branch of UpdateSelection sets this flag, so its programmatic reselect
            // raises no SelectionChanged.
            if (!_skipSelectionChanged)
                this.OnSelectionChanged(this, e);
        }

        /// <summary>
        /// Pushes items already flagged IsSelected into the manager. Indices the manager already
        /// holds are skipped, so each index is handled once.
        /// </summary>
        private void InitializeSelection()
        {
            foreach (ListViewItem item in Items.Where<ListViewItem>(x => x.IsSelected))
            {
                int index = IndexOf(item);
                if (!SelectionManager.SelectedItems.Contains(index))
                {
                    HandleSelectedItem(index, item.IsSelected);
                }
            }
        }

        /// <summary>
        /// The ListView main tasks on loaded.
        /// </summary>
        private void C1ListView_Loaded(object sender, RoutedEventArgs e)
        {
            // The caption's own margin is captured only once, so repeated Loaded events do not
            // keep widening it. With right-aligned content, the right margin grows by the size
            // ScrollViewer.GetScrollBarSize reports for the current orientation.
            if (_elementCaption != null)
            {
                if (!_captionThickness.HasValue)
                    _captionThickness = _elementCaption.Margin;
                if (HorizontalContentAlignment == HorizontalAlignment.Right)
                {
                    var margin = _captionThickness.Value;
                    _elementCaption.Margin = new Thickness(margin.Left, margin.Top,
                        margin.Right + ScrollViewer.GetScrollBarSize(Orientation != Orientation.Horizontal), margin.Bottom);
                }
                else if (_captionThickness.HasValue)
                {
                    _elementCaption.Margin = _captionThickness.Value;
                }
            }

            // Re-applies the current offsets together with the Zoom property, so the scroll viewer
            // starts at the configured zoom.
            ScrollViewer?.ChangeView(ScrollViewer.HorizontalOffset, ScrollViewer.VerticalOffset, Zoom, true);
            // Only lists filled directly, without ItemsSource, that already hold items need their
            // preset IsSelected flags collected here.
            if (ItemsSource != null)
                return;
            if (Items == null || Items.Count == 0)
                return;
            InitializeSelection();
            Panel.InvalidateMeasure();
        }

        #region reference
        /// <summary>
        /// Runs from the Panel getter the first time the panel is created. It sets the viewport and
        /// hooks tap and hold handling; outside the designer it also adds the drag helper for
        /// cross-slide selection. FinalizeUI unhooks exactly these handlers, so an override should
        /// keep them.
        /// </summary>
        protected virtual void InitializePanel()
        {
            UpdateViewport();
            _tapHelper = new C1TapHelper(Panel, false, true, true);
            _tapHelper.Tapped += OnPanelTapped;
            _tapHelper.Holding += OnPanelHolding;
            if (ViewEx.IsDesignTime(this))
            {
                return;
            }
            UpdatePanelOrientation();
            _dragHelper = new C1DragHelper(Panel, (C1DragHelperMode.Grip | C1DragHelperMode.Edge | 
                C1DragHelperMode.Mouse | C1DragHelperMode.Touch), GESTURE_THRESHOLD);
            _dragHelper.DragStarted += OnDragStarted;
            _dragHelper.DragDelta += OnDragDelta;
            _dragHelper.DragCompleted += OnDragCompleted;
        }
        #endregion

        /// <summary>
        /// When set, the next OnPreviewKeyUp skips key-up selection once and clears the flag again.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal bool SkipSelection { get; set; }

        /// <summary>
        /// Occurs when the current selection is changing, and user interface changes are about to occur.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanging;

        /// <summary>
        /// Occurs when the current selection has changed.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanged;

        /// <summary>
        /// Gets the SelectionManager.
        /// </summary>
        internal C1RangeSelectionManager SelectionManager { get { return _selectionManager; } }

        /// <summary>
        /// Creates the panel through GetPanel on first access and runs InitializePanel. FinalizeUI
        /// nulls _panel, so the next access builds a fresh panel. Members that must not create a
        /// panel read _panel instead.
        /// </summary>
        private ListViewPanel Panel
        {
            get
            {
                if (_panel == null)
                {
                    _panel = GetPanel();
                    _panel.HorizontalAlignment = HorizontalAlignment.Stretch;
                    InitializePanel();
                }
                return _panel;
            }
            set
            {
                _panel = value;
            }
        }

        /// <summary>
        /// Factory for the item panel; a subclass can return a derived ListViewPanel.
        /// </summary>
        protected virtual ListViewPanel GetPanel()
        {
            return new ListViewPanel(this);
        }

        /// <summary>
        /// Raised by ScrollToVerticalOffset and again whenever the VerticalOffset bound to the
        /// scroll viewer changes.
        /// </summary>
        public event EventHandler VerticalOffsetChanged;

        public event EventHandler HorizontalOffsetChanged;

        /// <summary>
        /// Raised by UpdateViewport when ZoomScale changes and by OnZoomChanged.
        /// </summary>
        public event EventHandler ZoomChanged;

        /// <summary>
        /// Raised through OnItemContainerLoaded with the item view as sender.
        /// ItemContainerUnloading is raised the same way through OnItemContainerUnloaded.
        /// </summary>
        public event EventHandler ItemContainerLoaded;

        public event EventHandler ItemContainerUnloading;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// ItemTapping fires before tap selection is applied and can stop it by setting Handled;
        /// ItemTapped fires after the selection has changed.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> ItemTapping;

        public event EventHandler<C1TappedEventArgs> ItemTapped;

        public event EventHandler<C1TappedEventArgs> ItemHolding;

        /// <summary>
        /// True from a scroll viewer ViewChanging until the next ViewChanged.
        /// </summary>
        public bool IsScrolling
        {
            get
            {
                return _isScrolling;
            }
        }

        protected internal C1ScrollViewer ScrollViewer { get { return _elementScrollViewer; } }

        /// <summary>
        /// Gets the actual minimum zoom that the ListView allow to zoom. Greater than zero.
        /// </summary>
        public double ActualMinZoom
        {
            get
            {
                // NaN, infinite, zero and negative MinZoom values fall back to Double.Epsilon. For
                // example, MinZoom 0 gives Epsilon and MinZoom 0.3 stays 0.3.
                return !double.IsNaN(MinZoom) && !double.IsInfinity(MinZoom) && MinZoom >= Double.Epsilon ? MinZoom : Double.Epsilon;
            }
        }

        /// <summary>
        /// Gets the actual maximum zoom that the ListView allow to zoom. Positive infinity or greater than 0.
        /// </summary>
        public double ActualMaxZoom
        {
            get
            {
                // NaN, infinite or non-positive MaxZoom values mean no upper bound. For example,
                // MaxZoom -1 gives PositiveInfinity and 3.0 stays 3.0.
                return !double.IsNaN(MaxZoom) && !double.IsInfinity(MaxZoom) && MaxZoom >= Double.Epsilon ? MaxZoom : Double.PositiveInfinity;
            }
        }

        /// <summary>
        /// Setting it raises PropertyChanged, and CallerMemberName supplies the name IsZooming.
        /// </summary>
        public bool IsZooming
        {
            get
            {
                return _isZooming;
            }
            private set
            {
                _isZooming = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the source collection which includes the items of the ListBoxItem.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets a collection that contains the items for a <see cref="C1ListView"/>.
        /// </summary>
        public ListViewItemsCollection Items { get; private set; }

        /// <summary>
        /// The IDataCollection that OnItemsSourceChanged builds for ItemsSource; each of its change
        /// notifications regenerates Items from it.
        /// </summary>
        public IDataCollection<object> DataCollection { get; internal set; }

        /// <summary>
        /// Stored on the panel, so reading or writing it creates the panel if needed; -1 means no
        /// item has focus.
        /// </summary>
        internal int FocusIndex
        {
            get
            {
                return Panel.FocusIndex;
            }
            private set
            {
                Panel.FocusIndex = value;
            }
        }
        internal bool IsKeyboard => _isKeyboard;
        /// <summary>
        /// Records whether a key counts as keyboard navigation. Arrow keys count only along the
        /// list orientation (Up and Down when vertical, Left and Right when horizontal), while
        /// PageUp, PageDown, Home, End and F4 always count. Any other key, or a call with
        /// isKeyboard false, clears the flag; for example, Key.Left on a vertical list returns
        /// false.
        /// </summary>
        internal bool SetIsKeyboard(bool isKeyboard, Key key)
        {
            _isKeyboard = false;
            if (isKeyboard)
            {
                switch (key)
                {
                    case Key.Up:
                    case Key.Down:
                        if (Orientation == Orientation.Vertical)
                            _isKeyboard = true;
                        break;
                    case Key.PageUp:
                    case Key.PageDown:
                    case Key.End:
                    case Key.Home:
                    case Key.F4:
                        _isKeyboard = true;
                        break;
                    case Key.Left:
                    case Key.Right:
                        if (Orientation == Orientation.Horizontal)
                            _isKeyboard = true;
                        break;
                }
            }
            return _isKeyboard;
        }

        /// <summary>
        /// Read by the ShowDisableCaption condition; the setter re-evaluates the caption visual
        /// state.
        /// </summary>
        bool _canSelectAll = true;

        public bool CanSelectAll
        {
            get
            {
                return this._canSelectAll;
            }
            set
            {
                this._canSelectAll = value;
                OnShowSelectAllChanged();
            }
        }

        private void SelectAll_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateCaptionState();
        }

        /// <summary>
        /// Derives the caption text and tri-state check from the manager's count. With nothing
        /// selected it shows SelectAllCaption unchecked, with some selected SelectAllCaption
        /// indeterminate (null), and with all selected UnSelectAllCaption checked. For example, 3
        /// of 10 gives null and 10 of 10 gives true. A disabled caption is only forced unchecked in
        /// Single mode.
        /// </summary>
        private void UpdateCaptionState()
        {
            if (_elementCaption == null)
                return;

            if (_elementCaption.IsEnabled)
            {
                var selectedCount = SelectionManager.SelectedItems.Count;
                // An empty list has 0 selected of 0 items; the selectedCount == 0 test keeps it in
                // the unchecked select-all state rather than the all-selected one.
                if (selectedCount != Items.Count || selectedCount == 0)
                {
                    _elementCaption.Content = SelectAllCaption;
                    _elementCaption.IsChecked = selectedCount <= 0 ? false : (bool?)null;
                    return;
                }
                _elementCaption.Content = UnSelectAllCaption;
                _elementCaption.IsChecked = true;
            }
            else
            {
                if (SelectionMode == C1SelectionMode.Single)
                {
                    _elementCaption.IsChecked = false;
                    return;
                }
            }
        }

        /// <summary>
        /// IsChecked as it stands when the click arrives decides the action: false unselects all,
        /// true selects all, and null does neither before the caption is re-evaluated. In None mode
        /// the caption is unchecked and nothing else happens.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (SelectionMode == C1SelectionMode.None)
            {
                if (_elementCaption != null)
                {
                    _elementCaption.IsChecked = false;
                }
                return;
            }
            if (IsSelectAll == false)
            {
                UnselectAll();
            }
            else if (IsSelectAll == true)
            {
                SelectAll();
            }
            UpdateCaptionState();
        }

        internal void OnItemContainerUnloaded(ListViewItemView item)
        {
            if (ItemContainerUnloading != null)
            {
                ItemContainerUnloading.Invoke(item, new EventArgs());
            }
        }

        internal void OnItemContainerLoaded(ListViewItemView item)
        {
            if (ItemContainerLoaded != null)
            {
                ItemContainerLoaded.Invoke(item, new EventArgs());
            }
        }

        /// <summary>
        /// Runs only at design time and only when Items is empty, adding ten placeholder items so
        /// the designer shows content.
        /// </summary>
        private void LoadDesignTimeData()
        {
            if (Items.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    Items.Add(new ListViewItem() { Content = "Lorem ipsum" });
                }
            }
        }

        #region Public Methods

        /// <summary>
        /// Returns early in None and Single modes and for an empty list. Otherwise it selects
        /// indices 0 to Count-1 with _selectedAll set, so SelectionManager_SelectionChanged skips
        /// per-index work. It then syncs SelectedItems once and re-measures the panel.
        /// </summary>
        public void SelectAll()
        {
            if (SelectionMode == C1SelectionMode.None || SelectionMode == C1SelectionMode.Single)
                return;

            int last = Items.Count - 1;
            if (last < 0) return;

            _selectedAll = true;
            SelectionManager.SelectAllItems(last);
            _selectedAll = false;
            if (_elementCaption != null)
            {
                // Checked only when the manager really holds as many indices as Items has.
                _elementCaption.IsChecked = (SelectionManager.SelectedItems.Count == Items.Count);
            }
            SyncSelectedItems();
            _panel?.InvalidateMeasure();
        }

        /// <summary>
        /// Resets the manager, the selection properties, every item's IsSelected flag and the
        /// focus. It then raises SelectionChanging and SelectionChanged itself, after the changes
        /// are made, with an empty set and a set holding the range 0 to last.
        /// </summary>
        public void UnselectAll()
        {
            int last = Items.Count - 1;
            if (last < 0) return;
            SelectionManager.SelectedItems.RemoveRange(0, last);

            if (_elementCaption != null)
            {
                _elementCaption.IsChecked = false;
            }

            SyncSelectedItems();

            foreach (var item in Items.Where<ListViewItem>(x => x.IsSelected))
            {
                item.IsSelected = false;
            }
            FocusIndex = -1;
            _panel?.InvalidateMeasure();

            var e = new SelectionChangedEventArgs<int>(new C1OrderedSet(),
                new C1OrderedSet { new Range<int>(0, last) });
            this.OnSelectionChanging(this, e);
            this.OnSelectionChanged(this, e);
        }

        /// <summary>
        /// Gets the item index in the ListViewItemsCollection.
        /// </summary>
        /// <param name="item">The item to get the index from.</param>
        internal int IndexOf(ListViewItem item)
        {
            // The position in Items is cached on the item in DataIndex, where -1 means it is not
            // computed yet. DataCollection_CollectionChanged resets every DataIndex to -1 when
            // grouping is active.
            if (item.DataIndex == -1)
            {
                item.DataIndex = Items.IndexOf(item);
            }
            return item.DataIndex;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Moves the change subscription from the old data collection to the new one. A
        /// C1CollectionView contributes its DataCollection, an IDataCollection is used as it is,
        /// and any other enumerable is wrapped in a C1DataCollection. Items is then rebuilt, or
        /// cleared for null, and selection, focus and panel caches are reset, so a new source
        /// starts with nothing selected.
        /// </summary>
        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            FocusIndex = SelectedIndex;
            if (DataCollection != null)
            {
                // Unsubscribing first keeps the replaced source from rebuilding Items later.
                DataCollection.CollectionChanged -= DataCollection_CollectionChanged;
            }
            if (newValue != null)
            {
                C1CollectionView cv = newValue as C1CollectionView;
                if (cv != null)
                {
                    DataCollection = cv.DataCollection;
                }
                else
                {
                    DataCollection = newValue as IDataCollection<object> ?? new C1DataCollection<object>(newValue);
                }
                if (DataCollection != null)
                {
                    DataCollection.CollectionChanged += DataCollection_CollectionChanged;
                }
                Items.BuildItems(DataCollection);
            }
            else
            {
                Items.Clear();
            }
            SelectionManager.ClearSelection();
            FocusIndex = -1;
            Panel.InvalidateCachedData();
            Panel.InvalidateMeasure();
            OnShowSelectAllChanged();
        }

        /// <summary>
        /// Every source change rebuilds all of Items before the selection is reconciled by change
        /// kind in UpdateSelection. With grouping active, cached DataIndex values are reset so
        /// IndexOf recomputes them.
        /// </summary>
        private void DataCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Items.BuildItems(DataCollection);
            var dc = DataCollection;
            var groupDescriptions = dc.GetGroupDescriptions();
            if (dc != null && groupDescriptions != null && groupDescriptions.Count > 0)
            {
                foreach (var item in Items)
                {
                    item.DataIndex = -1;
                }
            }
            ReLoad();
            UpdateSelection(e);
            OnShowSelectAllChanged();
        }

        /// <summary>
        /// Maps a source change onto the index-based selection. Add calls the manager's Shift with
        /// the insert position, and Remove deselects the removed index. Reset either clears
        /// everything, when a filter is active, or looks up SelectedItem's new index. Move selects
        /// the item at its new position, and Replace clears the selection and selects the replaced
        /// position.
        /// </summary>
        private void UpdateSelection(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    SelectionManager.Shift(e.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    HandleSelectedItem(e.OldStartingIndex, false, true);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    var filter = DataCollection.GetFilterExpression();
                    // A filter expression whose Value is a non-empty string counts as active; the
                    // old selection is then dropped instead of remapped.
                    if (filter != null && !string.IsNullOrEmpty(filter.GetPropertyValue<string>("Value", null, null, null)))
                    {
                        SelectionManager.ClearSelection();
                        SelectedIndex = -1;
                        SelectedItem = null;
                        FocusIndex = -1;
                        // SelectedItems is nulled with _updatingSelectionDP raised, so
                        // OnSelectedItemsChanged does not drive the manager again.
                        _updatingSelectionDP = true;
                        SelectedItems = null;
                        _updatingSelectionDP = false;
                    }
                    else
                    {
                        SelectedIndex = Panel.GetItemIndex(SelectedItem);
                        FocusIndex = SelectedIndex;
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    if (e.NewStartingIndex > -1 && e.NewStartingIndex < Items.Count)
                    {
                        try
                        {
                            // The finally block lowers the flag even if reselecting throws, so
                            // later changes still raise SelectionChanged.
                            _skipSelectionChanged = true;
                            SelectedIndex = e.NewStartingIndex;
                            FocusIndex = SelectedIndex;
                            Items[e.NewStartingIndex].IsSelected = true;
                        }
                        finally
                        {
                            _skipSelectionChanged = false;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    SelectedIndex = -1;
                    SelectionManager.ClearSelection();
                    HandleSelectedItem(e.NewStartingIndex, isSelected: true);
                    break;
            }
        }

        /// <summary>
        /// Set between BeginUpdate and EndUpdate; ReLoad does nothing while it is set, and
        /// EndUpdate performs one ReLoad at the end.
        /// </summary>
        bool _updating;
        /// <summary>
        /// Reload items, related for refresh selection.
        /// </summary>
        private void ReLoad()
        {
            if (_updating) return;
            InitializeSelection();
            _panel?.InvalidateCachedData();
            Refresh();

        }

        internal void BeginUpdate()
        {
            _updating = true;
        }

        internal void EndUpdate()
        {
            _updating = false;
            ReLoad();
        }

        /// <summary>
        /// Resets focus and selection before emptying Items. Any exception from RemoveRange is
        /// caught and ignored, so the selection reset has already happened either way.
        /// </summary>
        internal void OnItemsCleared()
        {
            FocusIndex = -1;
            SelectionManager.SelectedItems.Clear();
            SyncSelectedItems();
            try
            {
                Items?.RemoveRange(0, Items.Count);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the index of the item at the given point in screen coordinates.
        /// </summary>
        /// <param name="screenPoint">The point for which to get the index.</param>
        public int GetIndexAt(Point screenPoint)
        {
            return -1;
        }

        /// <summary>
        /// Adds the scroll offsets to a viewport point without dividing out the zoom. For example,
        /// the point (10,20) with offsets (0,300) gives (10,320).
        /// </summary>
        private Point GetAbsolutePoint(Point screenPoint)
        {
            return new Point(ScrollViewer.HorizontalOffset + screenPoint.X, ScrollViewer.VerticalOffset + screenPoint.Y);
        }

        /// <summary>
        /// Does nothing until the template supplies a scroll viewer. It raises
        /// VerticalOffsetChanged itself, in addition to the event raised when the bound
        /// VerticalOffset changes.
        /// </summary>
        public void ScrollToVerticalOffset(double offset)
        {
            if (_elementScrollViewer != null)
            {
                _elementScrollViewer.ChangeView(null, offset, null, true);
                RaiseVerticalOffsetChanged();
            }
        }

        public void ScrollToHorizontalOffset(double offset)
        {
            if (_elementScrollViewer != null)
            {
                _elementScrollViewer.ChangeView(offset, null, null, true);
                RaiseHorizontalOffsetChanged();
            }
        }


        private void UpdatePanelOrientation()
        {
        }

        /// <summary>
        /// ViewChanging carries the target view, so the panel viewport moves to it at once but is
        /// not refreshed; the re-measure happens in ViewChanged.
        /// </summary>
        private void OnScrollViewerViewChanging(object sender, C1ScrollViewerViewChangingEventArgs e)
        {
            _isScrolling = true;
            UpdateViewport(e.NextView.HorizontalOffset, e.NextView.VerticalOffset, e.NextView.ZoomFactor, false);
        }

        private void OnScrollViewerViewChanged(object sender, C1ScrollViewerViewChangedEventArgs e)
        {
            _isScrolling = false;
            if (_panel != null)
            {
                _panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Zero until the template provides a scroll viewer; the same holds for ViewportHeight.
        /// </summary>
        internal double ViewportWidth
        {
            get
            {
                return ScrollViewer?.ViewportWidth ?? 0;
            }
        }

        internal double ViewportHeight
        {
            get
            {
                return ScrollViewer?.ViewportHeight ?? 0;
            }
        }

        /// <summary>
        /// Only an offset along the list orientation needs a new panel viewport; a cross-axis
        /// offset only raises the event.
        /// </summary>
        private void OnVerticalOffsetChanged()
        {
            if (Orientation == Orientation.Vertical)
            {
                UpdateViewport();
            }
            RaiseVerticalOffsetChanged();
        }

        private void OnHorizontalOffsetChanged()
        {
            if (Orientation == Orientation.Horizontal)
            {
                UpdateViewport();
            }
            RaiseHorizontalOffsetChanged();
        }


        /// <summary>
        /// Uses the scroll viewer's current offsets, or zero before it exists, together with the
        /// current ZoomScale.
        /// </summary>
        private void UpdateViewport()
        {
            UpdateViewport(ScrollViewer == null ? 0 : ScrollViewer.HorizontalOffset, ScrollViewer == null ? 0 : ScrollViewer.VerticalOffset, ZoomScale);
        }

        /// <summary>
        /// Turns zoomed scroll-viewer coordinates into panel coordinates by dividing by the zoom.
        /// For example, a 400x600 viewport at offset (0,900) and zoom 1.5 gives the panel rect (0,
        /// 600, 266.7, 400). ZoomChanged fires only when the scale actually differs from the
        /// previous ZoomScale.
        /// </summary>
        private void UpdateViewport(double horizontalOffset, double verticalOffset, double zoomScale, bool refresh = true)
        {
            bool zoomChanged = !(ZoomScale == zoomScale);
            ZoomScale = zoomScale;

            if (ScrollViewer != null)
            {
                double width = ViewportWidth / zoomScale;
                // WPF's Rect throws on a negative width or height, so both sizes are clamped at
                // zero.
                width = Math.Max(0, width);

                double height = ViewportHeight / zoomScale;
                height = Math.Max(0, height);

                var verticalScrollOffset = verticalOffset / zoomScale;
                var horizontalScrollOffset = horizontalOffset / zoomScale;

                if (_panel != null)
                    _panel.Viewport = new Rect(horizontalScrollOffset, verticalScrollOffset, width, height);
            }
            // OnScrollViewerViewChanging passes false here, leaving the re-measure to ViewChanged.
            if (refresh)
                Refresh();
            if (zoomChanged && ZoomChanged != null)
                ZoomChanged.Invoke(this, new EventArgs());
        }

        private void RaiseVerticalOffsetChanged()
        {
            if (VerticalOffsetChanged != null)
            {
                VerticalOffsetChanged.Invoke(this, new EventArgs());
            }
        }

        private void RaiseHorizontalOffsetChanged()
        {
            if (HorizontalOffsetChanged != null)
            {
                HorizontalOffsetChanged.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Re-measures the scroll viewer and panel only if they exist, then re-evaluates the
        /// caption visual state, since the item count feeds its condition.
        /// </summary>
        private void Refresh()
        {
            ScrollViewer?.InvalidateMeasure();
            _panel?.InvalidateMeasure();
            OnShowSelectAllChanged();
        }

        /// <summary>
        /// Handles a changed ListViewItem property. IsSelected is pushed into the manager and the
        /// panel's view, and any other property makes the panel rebind that item.
        /// </summary>
        internal void Refresh(object item, string propertyName)
        {
            var listViewItem = item as ListViewItem;
            if (propertyName == "IsSelected")
            {
                int index = IndexOf(listViewItem);
                HandleSelectedItem(index, listViewItem.IsSelected);
                Panel.UpdateIsSelected(index, listViewItem.IsSelected);
            }
            else
            {
                Panel.RebindItem(listViewItem);
            }
        }

        /// <summary>
        /// Tab is swallowed when the control is not a tab stop and otherwise goes to the base.
        /// Every other key goes to panel navigation first and reaches the base only if navigation
        /// left it unhandled.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                if (!IsTabStop)
                {
                    e.Handled = true;
                }
                else
                {
                    base.OnPreviewKeyDown(e);
                }
            }
            else
            {
                NavigateItem(e);
                if (!e.Handled)
                {
                    base.OnPreviewKeyDown(e);
                }
            }
        }

        /// <summary>
        /// Keys on the focused caption check box bypass list selection. Otherwise the keyboard flag
        /// is recorded, and the panel applies key-up selection unless SkipSelection asks to skip
        /// this one key. The base runs only if nothing handled the key.
        /// </summary>
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            if (_elementCaption != null && _elementCaption.IsFocused)
            {
                base.OnPreviewKeyUp(e);
                return;
            }
            SetIsKeyboard(true, e.Key);
            if (!SkipSelection)
            {
                HandlePreviewKeyUp(e);
            }
            else
            {
                SkipSelection = false;
            }
            if (!e.Handled)
            {
                base.OnPreviewKeyUp(e);
            }
        }

        internal void HandlePreviewKeyUp(KeyEventArgs e, bool forceSelection = false)
        {
            if (_panel != null)
            {
                _panel.HandlePreviewKeyUp(e, forceSelection);
            }
        }

        internal void HandlePreviewKeyDown(KeyEventArgs e)
        {
            _panel?.HandlePreviewKeyDown(e);
        }

        internal double GetItemSizeByIndex(int index)
        {
            return _panel.GetItemSizeByIndex(index);
        }

        /// <summary>
        /// Records whether the key counts as keyboard navigation before the panel handles it,
        /// passing isPerformSelect on.
        /// </summary>
        internal void NavigateItem(KeyEventArgs e, bool isPerformSelect = true)
        {
            SetIsKeyboard(true, e.Key);
            _panel.NavigateItem(e, isPerformSelect);
        }

        internal Rect PanelViewport
        {
            get
            {
                return Panel.Viewport;
            }
        }

        /// <summary>
        /// Occurs when any item in the ListView has been tapped
        /// </summary>  
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">Event data for the event.</param>
        private void OnPanelTapped(object sender, C1TappedEventArgs e)
        {
            if (SelectionMode == C1SelectionMode.None)
                return;

            if (_panel != null && e.IsDown)
            {
                Point p = e.GetPosition();
                var item = this.HitTest(p).OfType<ListViewItemView>().FirstOrDefault();
                if (item != null)
                {
                    OnItemTapped(item, e);
                }
                Focus();
            }
        }

        /// <summary>
        /// Occurs when any item in the ListView has been tapped
        /// </summary>
        /// <param name="item"></param>
        /// <param name="e"></param>
        protected virtual void OnItemTapped(ListViewItemView item, C1TappedEventArgs e)
        {
            if (ItemTapping != null)
            {
                ItemTapping.Invoke(item, e);
            }
            if (e.Handled)
            {
                return;
            }

            // A tap is pointer input, so the keyboard flag is cleared before focus moves to the
            // tapped index.
            SetIsKeyboard(false, Key.None);
            FocusIndex = item.Index;
            try
            {
                _updatingSelectionDP = true;
                if (SelectionMode == C1SelectionMode.Single)
                {
                    if (!item.IsSelected)
                    {
                        HandleSelectedItem(item.Index, true);
                    }
                    else if (e.IsCtrlPressed || ShowCheckBoxes)
                    {
                        HandleSelectedItem(item.Index, false, true);
                    }
                }
                else if (SelectionMode == C1SelectionMode.MultipleExtended)
                {
                    if (e.IsCtrlPressed || e.IsShiftPressed)
                    {
                        HandleSelectedItem(item.Index, !item.IsSelected, e.IsCtrlPressed, e.IsShiftPressed, true);
                    }
                    else if (!item.IsSelected)
                    {
                        HandleSelectedItem(item.Index, true);
                    }
                }
                else
                {
                    HandleSelectedItem(item.Index, !item.IsSelected, e.IsCtrlPressed, e.IsShiftPressed, true);
                }
            }
            finally
            {
                _updatingSelectionDP = false;
            }
            if (ItemTapped != null)
            {
                ItemTapped.Invoke(item, e);
            }
            if (!e.IsRightTapped)
            {
                e.Handled = true;
            }

        }

        /// <summary>
        /// Occurs when any item in the ListView has been holded
        /// </summary>  
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">Event data for the event.</param>
        private void OnPanelHolding(object sender, C1TappedEventArgs e)
        {
            if (_panel != null)
            {
                Point p = e.GetPosition();
                var item = this.HitTest(p).OfType<ListViewItemView>().FirstOrDefault();
                if (item != null)
                {
                    OnItemHolding(item, e);
                }
            }
        }

        /// <summary>
        /// Occurs when any item in the ListView has been holded
        /// </summary>
        ///<param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">Event data for the event.</param>
        protected virtual void OnItemHolding(object sender, C1TappedEventArgs e)
        {
            if (ItemHolding != null)
            {
                ItemHolding.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Scrolls so the area's top-left, in unzoomed panel coordinates, becomes the viewport
        /// origin; a negative Left or Top keeps the current viewport position on that axis. With
        /// changeZoomIfNecessary, the zoom becomes the smaller of the current zoom and the one at
        /// which the area's cross extent fits, clamped to the actual limits. For example, at zoom 1
        /// a vertical list with an 800-wide area in a 400-wide viewport gets min(1, 1/2) = 0.5.
        /// completed is invoked as soon as ChangeView returns.
        /// </summary>
        public void BringIntoView(Rect area, bool changeZoomIfNecessary = true, Action completed = null)
        {
            if (_panel == null || ScrollViewer == null || Items.Count == 0)
                return;

            var viewport = Panel.Viewport;
            var zoom = ZoomScale;

            if (changeZoomIfNecessary)
                zoom = Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, Math.Min(ZoomScale, ZoomScale / (Orientation == Orientation.Vertical ? area.Width / ViewportWidth : area.Height / ViewportHeight))));

            double? horizontalOffset, verticalOffset;

            if (Orientation == Orientation.Horizontal)
            {
                horizontalOffset = area.Left < 0 ? viewport.Left : area.Left;
                verticalOffset = area.Top < 0 ? viewport.Top : area.Top;
            }
            else
            {
                horizontalOffset = area.Left < 0 ? viewport.Left : area.Left;
                verticalOffset = area.Top < 0 ? viewport.Top : area.Top;
            }
            // The offsets are in unzoomed panel coordinates; the scroll viewer takes them scaled by
            // the target zoom.
            ScrollViewer.ChangeView(horizontalOffset * zoom, verticalOffset * zoom, zoom, true);

            if (completed != null)
                completed.Invoke();
        }

        /// <summary>
        /// Starts from the item's offset along the list axis; a non-empty subOffset adds its
        /// position and supplies its size. For example, a vertical offset of 500 with subOffset
        /// (10,20,100,30) gives the area (10,520,100,30). Without subOffset the area has zero
        /// width, so the zoom ratio divides by 0, becomes infinite, and the current zoom is kept.
        /// </summary>
        public void BringIndexIntoView(int index, Rect? subOffset = null, bool changeZoomIfNecessary = true, Action completed = null)
        {
            if (_panel == null || ScrollViewer == null || Items.Count == 0)
                return;

            var offset = GetItemOffset(index);
            var rect = new Rect();
            if (Orientation == Orientation.Horizontal)
                rect.X = offset;
            else rect.Y = offset;
            if (subOffset != null)
            {
                var subRect = subOffset.Value;
                if (!subRect.IsEmpty)
                {
                    subOffset = subRect;
                    rect = new Rect(rect.X + subRect.X, rect.Y + subRect.Y, subRect.Width, subRect.Height);
                }
            }
            BringIntoView(rect, changeZoomIfNecessary, completed);
        }

        #endregion

        #region public methods


        /// <summary>
        /// CallerMemberName supplies the calling member's name, which the IsZooming setter relies
        /// on.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this,
                    new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region drag helper handler

        /// <summary>
        /// Considers only touch drags while cross-slide is enabled. A drag in the cross-slide
        /// direction (right on a vertical list, up on a horizontal one) captures the item under the
        /// start point and whether it was selected, then marks the drag handled.
        /// </summary>
        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch && this.CrossSlideEnabled)
            {
                _dragDirection = e.Direction;
                if (this.IsCrossSlide)
                {
                    _draggedItem = (this.Panel.HitTest(e.Origin)
                        .FirstOrDefault(uie => uie is ListViewItemView) as ListViewItemView);
                    if (_draggedItem != null)
                    {
                        this._draggedItemIndex = _draggedItem.Index;
                        this._draggedItemIsSelected = SelectionManager.Contains(_draggedItemIndex);
                    }
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Sets the captured item's selection relative to its state when the drag started. Once
        /// cross-axis travel reaches HINTING_THRESHOLD the item takes the opposite state, and
        /// dropping back under the threshold restores the original state. An inertial delta
        /// completes the drag and commits the opposite state. While dragging, the item is raised in
        /// z-order and hints along the cross axis.
        /// </summary>
        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch && this.CrossSlideEnabled && this.IsCrossSlide && this._draggedItem != null)
            {
                bool isSelected = this._draggedItemIsSelected;
                if (e.IsInertial)
                {
                    e.Complete();
                    isSelected = !_draggedItemIsSelected;
                    if (this._draggedItem.IsSelected != isSelected)
                    {
                        this.SelectionManager.HandleSelectionChange(this._draggedItemIndex, isSelected);
                    }
                }
                else
                {
                    BringToFront(_draggedItem);
                    // only check on current direction
                    var decisionValue = Orientation == Orientation.Vertical ? e.CumulativeTranslation.X : e.CumulativeTranslation.Y;
                    if (Math.Abs(decisionValue) >= HINTING_THRESHOLD)
                    {
                        isSelected = (!this._draggedItemIsSelected);
                    }
                    // The hint runs perpendicular to the list orientation.
                    var currentDirection = Orientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
                    this._draggedItem.Hinting(currentDirection, decisionValue);
                    if (this._draggedItem.IsSelected != isSelected)
                    {
                        this.SelectionManager.HandleSelectionChange(this._draggedItemIndex, isSelected);
                    }
                }
                e.Handled = true;
            }
        }

        bool IsCrossSlide
        {
            get
            {
                return (Orientation == Orientation.Vertical && _dragDirection == C1DragDirection.Right) || (Orientation == Orientation.Horizontal && _dragDirection == C1DragDirection.Up);
            }
        }

        /// <summary>
        /// Stops the hint on the item captured when the drag started.
        /// </summary>
        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch && this.CrossSlideEnabled && this._draggedItem != null)
            {
                this._draggedItem.StopHinting();
            }
        }

        /// <summary>
        /// Gives the dragged view ZIndex 1 and every other panel child 0, so the hinting item draws
        /// above its neighbours.
        /// </summary>
        private void BringToFront(ListViewItemView listBoxItem)
        {
            foreach (UIElement child in Panel.Children)
            {
                System.Windows.Controls.Panel.SetZIndex(child, ReferenceEquals(child, listBoxItem) ? 1 : 0);
            }
        }

        #endregion

        #region SelectionManager Methods

        /// <summary>
        /// Adapts the existing selection to a new mode. None clears it. Single clears the manager,
        /// re-assigns the remembered SelectedIndex when an item was selected, and syncs the
        /// properties once. The multiple modes keep the selection and only refresh the caption.
        /// </summary>
        private void UpdateSelectionInteraction()
        {
            switch (SelectionMode)
            {
                case C1SelectionMode.None:
                    UpdateCaptionState();
                    ClearSelection(); // calls SelectionManager, so no need to update managers
                    break;
                case C1SelectionMode.Single:
                    _updatingSelectionManager = true;
                    var item = SelectedItem;
                    var index = SelectedIndex;
                    SelectionManager.ClearSelection();
                    if (item != null)
                        SelectedIndex = index;
                    _updatingSelectionManager = false;
                    SyncSelectedItems();
                    UpdateCaptionState();
                    break;
                case C1SelectionMode.MultipleExtended:
                case C1SelectionMode.MultipleSimple:
                    UpdateCaptionState();
                    break;
            }
        }

        /// <summary>
        /// Cross-slide selection needs IsSwipeEnabled and a SelectionMode other than None.
        /// </summary>
        private bool CrossSlideEnabled
        {
            get
            {
                return IsSwipeEnabled && SelectionMode != C1SelectionMode.None;
            }
        }

        /// <summary>
        /// Suppresses per-change syncing in SelectionManager_SelectionChanged, then syncs once;
        /// with nothing selected that also resets SelectedItem to null and SelectedIndex to -1.
        /// </summary>
        public void ClearSelection()
        {
            _updatingSelectionManager = true;
            SelectionManager.ClearSelection();
            _updatingSelectionManager = false;
            SyncSelectedItems();
        }

        /// <summary>
        /// Single way into the manager for one index. In Single mode with ShowCheckBoxes, ctrl is
        /// always passed as true, the same condition under which OnItemTapped lets a selected item
        /// be deselected. suspendEvents keeps the resulting property writes from re-entering the
        /// manager, and the caption is refreshed afterwards.
        /// </summary>
        internal void HandleSelectedItem(int index, bool isSelected, bool ctrl = false, bool shift = false, bool suspendEvents = false)
        {
            if (suspendEvents)
                _updatingSelectionDP = true;
            this.SelectionManager.HandleSelectionChange(index, isSelected, ctrl || (SelectionMode == C1SelectionMode.Single && ShowCheckBoxes), shift);
            if (suspendEvents)
                _updatingSelectionDP = false;

            UpdateCaptionState();
        }

        /// <summary>
        /// Ignores indices at or past Count. Selecting moves focus to the index. Deselecting the
        /// focused index keeps FocusIndex but clears the cursor on its view, if that view is in the
        /// viewport.
        /// </summary>
        internal void UpdateSelectedItem(int index, bool isSelected, bool isCtrl = false)
        {
            if (Items.Count > index)
            {
                HandleSelectedItem(index, isSelected, isCtrl);
                if (isSelected)
                {
                    FocusIndex = index;
                    return;
                }
                else if (FocusIndex == index)
                {
                    var listViewItem = Panel.GetViewPortItemByIndex(index);
                    if (listViewItem != null)
                    {
                        listViewItem.IsCursor = false;
                    }
                }
            }
        }

        /// <summary>
        /// Points SelectedItems at a lazy sequence over the manager's indices, so every enumeration
        /// reads the current selection, and makes its first element SelectedItem. With nothing
        /// selected it resets SelectedItem, SelectedIndex and the manager. The guard flag is raised
        /// only if it was not already up, so a caller's own guard is not lowered early.
        /// </summary>
        private void SyncSelectedItems()
        {
            bool updateDP = !AreSelectionEventsSuspended;
            if (updateDP)
                _updatingSelectionDP = true;

            SelectedItems = GetSelectedItems();

            if(SelectedItems.Any())
            {
                var selectedItem = SelectedItems.ElementAt(0);
                // SelectedItem is assigned only when it differs from the first selected item,
                // compared with Equals.
                if (SelectedItem == null || !SelectedItem.Equals(selectedItem))
                {
                    SelectedItem = selectedItem;
                }
            }
            else
            {
                SelectedItem = null;
                SelectedIndex = -1;
                SelectionManager.SelectedItems.Clear();
            }

            if (updateDP)
                _updatingSelectionDP = false;
        }

        protected virtual void OnSelectionChanging(object sender, SelectionChangedEventArgs<int> e)
        {
            if (this.SelectionChanging != null)
            {
                this.SelectionChanging(this, e);
            }
        }

        protected virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Null both when there is no caption and when the caption is indeterminate.
        /// </summary>
        internal bool? IsSelectAll
        {
            get { return _elementCaption?.IsChecked; }
        }

        internal bool IsChecked(int index)
        {
            return SelectionManager.SelectedItems?.Contains(index) == true;
        }

        /// <summary>
        /// Maps each selected index to its item's actual data through GetActualItem and skips
        /// indices outside Items.
        /// </summary>
        private IEnumerable<object> GetSelectedItems()
        {
            foreach (var item in SelectionManager.SelectedItems)
            {
                if (item > -1 && item < Items.Count)
                {
                    yield return Items[item].GetActualItem();
                }
            }
        }

        /// <summary>
        /// Accepts a ListViewItem itself, or a data object matched by Equals against each item's
        /// Content. The first match wins, so items with equal content resolve to the earliest one.
        /// </summary>
        private ListViewItem GetListViewItemFromModel(object model)
        {
            ListViewItem listViewItem = model as ListViewItem;
            if (listViewItem != null)
            {
                return listViewItem;
            }
            return Items.FirstOrDefault(x => x != null && x.Content != null && x.Content.Equals(model));
        }

        /// <summary>
        /// Needs at least one selected index, because Last is called on the manager's set.
        /// </summary>
        internal void RemoveLastItem()
        {
            var index = SelectionManager.SelectedItems.Last();
            UpdateSelectedItem(index, false);
        }

        /// <summary>
        /// Widest item content plus the vertical scroll bar width, where each part counts as 0 if
        /// it is missing.
        /// </summary>
        internal double GetMaxWidth()
        {
            return (_panel?.MaxContentWidth ?? 0) + (ScrollViewer?.VerticalScrollBarWidth ?? 0);
        }

        internal double GetItemOffset(int index)
        {
            return Panel.GetItemOffset(index);
        }

        #endregion

        #region overrides
        /// <summary>
        /// These properties change how items are drawn, so a change re-measures the panel if one
        /// exists.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ItemsControl.HorizontalContentAlignmentProperty ||
                e.Property == ItemsControl.VerticalContentAlignmentProperty ||
                e.Property == ItemsControl.DisplayMemberPathProperty ||
                e.Property == SelectedBackgroundProperty ||
                e.Property == MouseOverBrushProperty ||
                e.Property == CursorBorderBrushProperty)
                _panel?.InvalidateMeasure();
        }

        /// <summary>
        /// UpdateCursor is called with false when focus is lost and with its default when focus
        /// returns, so the focused item's cursor follows keyboard focus.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            Panel.UpdateCursor(FocusIndex, false);
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            Panel.UpdateCursor(FocusIndex);
        }

        /// <summary>
        /// Scans forward from currentIndex, inclusive, for an enabled item and returns -1 if there
        /// is none. For example, with items 3 and 4 disabled, a call with 3 returns 5.
        /// </summary>
        internal int GetNextAvailableItemIndex(int currentIndex)
        {
            for (int i = currentIndex; i < Items.Count; i++)
                if (Items[i].IsEnabled) return i;
            return -1;
        }

        /// <summary>
        /// Scans backward from currentIndex, inclusive, which must be below Count; returns -1 when
        /// no earlier item is enabled.
        /// </summary>
        internal int GetPreviousAvailableItemIndex(int currentIndex)
        {
            for (int i = currentIndex; i > -1; i--)
                if (Items[i].IsEnabled) return i;
            return -1;
        }

        internal void ChangeFocusIndex(int index)
        {
            FocusIndex = index;
        }
        #endregion

        #region ** ISupportInitialize
        private bool IsUIInitialized { get; set; }
        #endregion
    }
}
