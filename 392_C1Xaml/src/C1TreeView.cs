/*
 * Implements a tree control that turns its items into C1TreeViewItem containers and binds their
 * foreground, brushes and connector lines to the tree's own dependency properties. Keys pass from
 * OnKeyDown to HandleKey for moving, expanding and editing, while typed text goes to a hidden
 * zero-size TextBox whose changes drive auto-search over visible nodes. A selection request goes
 * through HandleSelectionChanging, which builds added and removed lists for the SelectionMode and
 * raises SelectionChanging. It then passes an index in a flattened item list to a range selection
 * manager, whose SelectionChanged callback rebuilds SelectedItems and SelectedItem. In single
 * expand mode, expanded items are tracked by weak references so non-ancestors can be collapsed.
 * Drag and drop shows a popup preview, pads the item at the insertion point, auto-scrolls near the
 * edges through a storyboard loop, and on drop moves or copies the item between Items or
 * ItemsSource collections.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Windows.UI;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using C1.Xaml;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Automation.Peers;
using Windows.System;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Core;
using Windows.Foundation;

namespace C1.Xaml
{
    /// <summary>
    /// Represents a hierarchical list of <see cref="C1TreeViewItem"/> objects.
    /// </summary>
    [TemplatePart(Name = C1TreeView.ScrollElementName, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = C1TreeView.RootElementName, Type = typeof(Grid))]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    public class C1TreeView : C1HierarchicalPresenter
    {
        /// <summary>
        /// Cached peer, so the factory runs only until it returns a non-null peer; after that the
        /// same instance is returned on every call.
        /// </summary>
        private AutomationPeer _peer;

        /// <summary>
        /// Creates a new <see cref="C1TreeView"/> peer.
        /// </summary>
        /// <returns>A new <see cref="AutomationPeer"/>.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // While nothing is cached the factory is tried again on each call, so an earlier null
            // result is not remembered.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TreeView));
            }
            // When the factory gives no peer, the base control supplies one for this call only.
            if (_peer == null)
            { 
                return base.OnCreateAutomationPeer();
            }

            return _peer;
        }

        /// <summary>
        /// Changes the visual states of the control into a Focused or Unfocused state.
        /// </summary>
        /// <param name="useTransitions">True to use transitions when updating visual states, false to
        /// skip transitions.</param>
        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            // IsFocused is this control's own dependency property. Its change callback calls this
            // method with transitions, while OnApplyTemplate calls it without transitions to set
            // the first state.
            if (IsFocused)
            {
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
            }
        }

        /// <summary>
        /// Returns the "DropArrow" template part found in OnAfterApplyTemplate. It is null before
        /// the template is applied or when the template has no such element, and it is detached and
        /// transparent once found.
        /// </summary>
        public FrameworkElement DragDropArrowMarker
        {
            get
            {
                return _dropArrow;
            }
        }

        /// <summary>
        /// Returns the "DropLine" template part, which OnAfterApplyTemplate also detaches and makes
        /// transparent; null when the template has none.
        /// </summary>
        public FrameworkElement DragDropLineMarker
        {
            get
            {
                return _dropLine;
            }
        }


        #region ** Layout

        /// <summary>
        /// Negative values are clamped to zero. For example, setting -50 stores 0, and then every
        /// key press in OnKeyDown finds an elapsed time of at least 0 ms and clears the search
        /// buffer.
        /// </summary>
        private void SetAutoSearchResetDelayValue(int value)
        {
            SetValue(AutoSearchResetDelayProperty, Math.Max(0, value));
        }

        /// <summary>
        /// Exposes the "Scroll" template part; null until OnApplyTemplate resolves it, so the drag
        /// scrolling and paging code that reads it needs an applied template.
        /// </summary>
        internal ScrollViewer ScrollViewer
        {
            get 
            {
                return _elementScroll;
            }
        }

        /// <summary>
        /// Marker elements from the template, held after they are taken out of the visual tree so
        /// they can be placed elsewhere.
        /// </summary>
        private FrameworkElement _dropArrow = null;
        private FrameworkElement _dropLine = null;

        /// <summary>
        /// True only while the last OnApplyTemplate found both required parts; it is reset to false
        /// when either part is missing.
        /// </summary>
        internal bool _isLoaded;
        /// <summary>
        /// Scroll host from the template. PageUp/PageDown reads its viewport height, and drag
        /// scrolling changes its offsets.
        /// </summary>
        internal ScrollViewer _elementScroll;
        internal const string ScrollElementName = "Scroll";
        /// <summary>
        /// Root grid of the template; the hidden auto-search TextBox is added as its child.
        /// </summary>
        internal Grid _elementRoot;
        internal const string RootElementName = "Root";

        #endregion

        #region ** Drag Drop

        /// <summary>
        /// Gets or sets a value that indicates which drop action to perform: either move or copy.
        /// Default is move.
        /// </summary>
        public DropAction DropAction
        {
            get { return (DropAction)GetValue(DropActionProperty); }
            set { SetValue(DropActionProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DropAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropActionProperty;

        #endregion

        /// <summary>
        /// Registers every dependency property of the control. Properties given null metadata get
        /// the type default (false for bool, null for references), so AllowDragDrop and
        /// ExpandOnClick start false and SelectedItem starts null.
        /// </summary>
        static C1TreeView()
        {
            DropActionProperty = DependencyProperty.Register(
                "DropAction", typeof(DropAction), typeof(C1TreeView), new PropertyMetadata(C1.Xaml.DropAction.Move));

            // Default of 400, read by OnKeyDown as milliseconds: a pause of at least this long
            // between keys starts a new search string.
            AutoSearchResetDelayProperty = DependencyProperty.Register(
                "AutoSearchResetDelay", typeof(int), typeof(C1TreeView), new PropertyMetadata(400));

            SelectedItemProperty = DependencyProperty.Register(
                "SelectedItem", typeof(C1TreeViewItem), typeof(C1TreeView), null);

            AllowDragDropProperty = DependencyProperty.Register(
                "AllowDragDrop", typeof(bool), typeof(C1TreeView), null);

            AutoSearchProperty = DependencyProperty.Register(
                "AutoSearch", typeof(bool), typeof(C1TreeView), new PropertyMetadata(true));

            KeyboardNavigationProperty = DependencyProperty.Register(
                "KeyboardNavigation", typeof(bool), typeof(C1TreeView), new PropertyMetadata(true));

            // The change callback raises SelectionModeChanged only when _throwSelectionModeChanged
            // is true.
            SelectionModeProperty = DependencyProperty.Register(
                "SelectionMode", typeof(C1SelectionMode), typeof(C1TreeView), new PropertyMetadata(C1SelectionMode.Single, OnSelectionModePropertyChanged));

            // Registered without metadata, so the list reads null unless one has been stored
            // through the private setter. The selection code calls ToList, Clear, Add and Contains
            // on it, so it must be set before any selection happens.
            SelectedItemsProperty = DependencyProperty.Register(
                "SelectedItems", typeof(IList<C1TreeViewItem>), typeof(C1TreeView), null);

            ExpandOnClickProperty = DependencyProperty.Register(
                "ExpandOnClick", typeof(bool), typeof(C1TreeView), null);

            // Its change callback passes the old value to OnExpandModeChanged, which drops the
            // tracked expanded items when the mode becomes Multiple.
            ExpandModeProperty = DependencyProperty.Register(
                "ExpandMode", typeof(ExpandMode), typeof(C1TreeView), new PropertyMetadata(C1.Xaml.ExpandMode.Multiple, OnExpandModePropertyChanged));

            ScrollBarStyleProperty = DependencyProperty.Register(
                "ScrollBarStyle", typeof(Style), typeof(C1TreeView), null);

            AutoScrollModeProperty = DependencyProperty.Register(
                "AutoScrollMode", typeof(AutoScrollMode), typeof(C1TreeView), new PropertyMetadata(C1.Xaml.AutoScrollMode.Both));

            EditTemplateProperty = DependencyProperty.Register(
                "EditTemplate", typeof(DataTemplate), typeof(C1TreeView), null);

            LineThicknessProperty = DependencyProperty.Register(
                "LineThickness", typeof(double), typeof(C1TreeView), new PropertyMetadata((double)1));

            // The default brush is created once in this static constructor, so every tree that
            // does not set LineStroke shares that one brush instance.
            LineStrokeProperty = DependencyProperty.Register(
                "LineStroke", typeof(Brush), typeof(C1TreeView), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

            ShowLinesProperty = DependencyProperty.Register(
                "ShowLines", typeof(bool), typeof(C1TreeView), new PropertyMetadata(false));

            LineDashArrayProperty = DependencyProperty.Register(
                "LineDashArray", typeof(DoubleCollection), typeof(C1TreeView), new PropertyMetadata(null));

            FocusCuesVisibilityProperty = DependencyProperty.Register(
                "FocusCuesVisibility", typeof(Visibility), typeof(C1TreeView), new PropertyMetadata(Visibility.Visible));

            DisabledCuesVisibilityProperty = DependencyProperty.Register(
                "DisabledCuesVisibility", typeof(Visibility), typeof(C1TreeView), new PropertyMetadata(Visibility.Visible));

            // Each change of IsFocused switches the Focused/Unfocused visual state with
            // transitions.
            IsFocusedProperty = DependencyProperty.Register(
                "IsFocused", typeof(bool), typeof(C1TreeView), new PropertyMetadata(false, OnIsFocusedPropertyChanged));

            ValidationDecoratorStyleProperty = DependencyProperty.Register(
                "ValidationDecoratorStyle", typeof(Style), typeof(C1TreeView), null);

            MouseOverBrushProperty = DependencyProperty.Register(
                "MouseOverBrush", typeof(Brush), typeof(C1TreeView), null);

            SelectedBackgroundProperty = DependencyProperty.Register(
                "SelectedBackground", typeof(Brush), typeof(C1TreeView), null);

        }

        /// <summary>
        ///  Register unregister selection manager event
        /// </summary>
        /// <param name="register"></param>
        private void RegisterSelectionManager(bool register)
        {
            // Registering attaches both the manager's SelectionChanged and this control's
            // SelectionModeChanged; unregistering detaches them in reverse order. Removal works
            // with freshly created delegates because delegate equality compares target and method.
            // Each true call should be matched by one false call, or the handlers run more than
            // once.
            if (register)
            {
                _selectionManager.SelectionChanged += new EventHandler<SelectionChangedEventArgs<int>>(_selectionManager_SelectionChanged);
                SelectionModeChanged += new EventHandler<PropertyChangedEventArgs<C1SelectionMode>>(OnSelectionModeChanged);
            }
            else
            {
                SelectionModeChanged -= new EventHandler<PropertyChangedEventArgs<C1SelectionMode>>(OnSelectionModeChanged);
                _selectionManager.SelectionChanged -= new EventHandler<SelectionChangedEventArgs<int>>(_selectionManager_SelectionChanged);
            }
        }

        /// <summary>
        /// A hold gesture edits the current SelectedItem; StartEditing does nothing when there is
        /// no EditTemplate or no selected item.
        /// </summary>
        private void C1TreeView_Holding(object sender, HoldingRoutedEventArgs e)
        {
            StartEditing(SelectedItem);
        }

        /// <summary>
        /// Keeps the manager's mode the same as the control's, and ends any edit in progress
        /// without cancelling it and without moving focus.
        /// </summary>
        private void OnSelectionModeChanged(object sender, PropertyChangedEventArgs<C1SelectionMode> e)
        {
            _selectionManager.SelectionMode = SelectionMode;
            FinishEditing(false, false);
        }

        // Update selection from the selection manager
        private void _selectionManager_SelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            // Any edit is committed first. removedItems starts as a copy of the old selection, and
            // every index the manager still reports is taken out of it. For example, with {A, B}
            // selected and the manager reporting B and C, removedItems ends as {A}, addItems as
            // {C}, and SelectedItems as [B, C].
            FinishEditing(false, false);
            IList<object> removedItems = new List<object>(SelectedItems);
            IList<object> addItems = new List<object>();
            SelectedItems.Clear();

            foreach (int index in _selectionManager.SelectedItems)
            {
                // Indexes refer to the flattened _itemList built at the last selection request.
                // The first index at or past its end stops the loop, so that index and any later
                // ones are dropped.
                if (index >= _itemList.Count)
                {
                    break;
                }

                // Remove returns true when the item was already selected. That item stays selected
                // without being flagged again; only newly reported items get IsSelected set and go
                // into addItems.
                if (!removedItems.Remove(_itemList[index]))
                {
                    _itemList[index].IsSelected = true;
                    addItems.Add(_itemList[index]);
                }

                SelectedItems.Add(_itemList[index]);
            }

            // Items still in this list are ones the manager no longer reports, so their flags are
            // cleared.
            foreach (C1TreeViewItem item in removedItems)
            {
                item.IsSelected = false;
            }

            // The manager's nullable anchor index is mapped back through the same _itemList; a
            // null or out-of-range index clears SelectedItem.
            if (_selectionManager.SelectedItem != null && _selectionManager.SelectedItem.Value < _itemList.Count)
            {
                SelectedItem = _itemList[_selectionManager.SelectedItem.Value];
            }
            else
            {
                SelectedItem = null;
            }


            // Brings the newly selected item into view after the selection state is complete.
            if (SelectedItem != null)
            {
                SelectedItem.EnsureVisible();
            }

            // The event fires last, after the IsSelected flags, SelectedItems and SelectedItem
            // already show the new state.
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new SelectionChangedEventArgs(removedItems, addItems));
            }
        }

        /// <summary>
        /// Runs only after both required template parts were resolved. It takes the two drag
        /// markers and builds the hidden TextBox that receives typed characters for auto-search,
        /// with IME composition events deciding when its text is handled.
        /// </summary>
        void OnAfterApplyTemplate()
        {
            _dropLine = GetTemplateChild("DropLine") as FrameworkElement;
            _dropArrow = GetTemplateChild("DropArrow") as FrameworkElement;

            _searchTextBox = new TextBox();
            _searchTextBox.TextCompositionStarted += _searchTextBox_TextCompositionStarted;
            _searchTextBox.TextCompositionEnded += _searchTextBox_TextCompositionEnded;
            _searchTextBox.TextChanged += _searchTextBox_TextChanged;
            // The chained assignment sets width, height and both minimums to 0, so the box takes
            // no room in the layout but can still hold focus and receive text.
            _searchTextBox.Width = _searchTextBox.Height = _searchTextBox.MinWidth = _searchTextBox.MinHeight = 0;
            _searchTextBox.Style = null;
            // _elementRoot is non-null here because OnApplyTemplate calls this method only when no
            // template part errors were found.
            this._elementRoot.Children.Add(_searchTextBox);


            // remove drag/drop markers
            if (_dropLine != null)
            {
                // A XAML element can have only one parent, so taking the marker out of the
                // template tree makes it free to be placed elsewhere; opacity 0 keeps it hidden
                // meanwhile.
                _dropLine.RemoveFromParent();
                _dropLine.Opacity = 0;
            }
            if (_dropArrow != null)
            {
                _dropArrow.RemoveFromParent();
                _dropArrow.Opacity = 0;
            }
        }

        /// <summary>
        /// Created again on each successful template application, replacing any earlier instance.
        /// </summary>
        TextBox _searchTextBox;
        void _searchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text is handled only after an IME composition has ended and only while AutoSearch is
            // on, so partial composition strings never reach the search.
            if (isTextCompleted)
                if (AutoSearch)
                    SearchAndNaigation(_searchTextBox.Text);
        }

        /// <summary>
        /// Set true when a composition ends and false when one starts; it starts false.
        /// </summary>
        bool isTextCompleted = false; //uses to handle multiple characters input with IME
        void _searchTextBox_TextCompositionEnded(TextBox sender, TextCompositionEndedEventArgs args)
        {
            isTextCompleted = true;
        }

        void _searchTextBox_TextCompositionStarted(TextBox sender, TextCompositionStartedEventArgs args)
        {
            isTextCompleted = false; 
        }

        /// <summary>
        /// Moves keyboard focus to the hidden box so that typed characters feed auto-search. It is
        /// skipped while an item is being edited, so the edit field keeps focus, and skipped before
        /// the template has created the box.
        /// </summary>
        internal void SetSearchTextBoxFocus()
        {
            if (AutoSearch && _currentEditItem == null)
            {
                if (_searchTextBox != null)
                    _searchTextBox.Focus();
            }
        }

        #region ** Methods

        /// <summary>
        /// Returns true if the content is itself a TreeViewItem.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// True if object is a TreeViewItem
        /// </returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that already are C1TreeViewItem objects are used as their own containers; any
            // other item gets a new container from GetContainerForItemOverride.
            return (item is C1TreeViewItem);
        }

        /// <summary>
        /// Creates new instance of a TreeViewItem.
        /// </summary>
        /// <returns>
        /// A new TreeViewItem
        /// </returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TreeViewItem();
        }

        /// <summary>
        /// Clears the container.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="item">The item.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // If the released container is in SelectedItems, the whole selection is cleared
            // through the manager, not just that item.
            base.ClearContainerForItemOverride(element, item);
            ClearSelection(element);
        }

        /// <summary>
        /// The selector, when set, is asked first and is always invoked, but a non-null
        /// ItemTemplate replaces its answer. With neither set, null is returned.
        /// </summary>
        private DataTemplate GetItemDataTemplate(C1TreeViewItem tItem, object dataItem)
        {
            DataTemplate dataTemplate = null;

            if (ItemTemplateSelector != null)
            {
                dataTemplate = ItemTemplateSelector.SelectTemplate(dataItem, tItem);
            }

            // ItemTemplate takes precedence over ItemTemplateSelector (as per ListBox and LongListSelector)
            if (ItemTemplate != null)
            {
                dataTemplate = ItemTemplate;
            }
            return dataTemplate;
        }

        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">Element that is used to display the given item.</param>
        /// <param name="item">Specified item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // The base preparation runs first so the container is filled in before the tree-level
            // bindings are added.
            base.PrepareContainerForItemOverride(element, item);

            FrameworkElement fe = element as FrameworkElement;
            if (fe != null)
            {
                // Each container property is bound to the tree property named in the lambda, so
                // changing Foreground, SelectedBackground or MouseOverBrush on the tree updates
                // every prepared item.
                fe.SetBinding(Control.ForegroundProperty, this, tv => tv.Foreground);
                fe.SetBinding(C1TreeViewItem.SelectedBackgroundProperty, this, tv => tv.SelectedBackground);
                fe.SetBinding(C1TreeViewItem.MouseOverBrushProperty, this, tv => tv.MouseOverBrush);

                var tvi = fe as C1TreeViewItem;
                if (tvi != null)
                {
                    tvi.SetBinding(C1TreeViewItem.ShowLinesProperty, this, x => x.ShowLines);
                    tvi.SetBinding(C1TreeViewItem.LineStrokeProperty, this, x => x.LineStroke);
                    tvi.SetBinding(C1TreeViewItem.LineThicknessProperty, this, x => x.LineThickness);
                    tvi.SetBinding(C1TreeViewItem.LineDashArrayProperty, this, x => x.LineDashArray);
                    // Position follows the item's index: Exclusive when there is one item, Root at
                    // index 0, Last at the end, and Normal otherwise.
                    tvi.Position = GetItemPositionFromItem(item);

                    // A newly prepared last item shifts the earlier last item. For example, when a
                    // third item arrives, the item at index 1 was Last and is now recomputed as
                    // Normal, so connector lines end at the right place.
                    if ((tvi.Position == ItemPosition.Last) && (Items.Count > 1))
                    {
                        var lastButOneitem = TreeViewItemFromIndex(Items.Count - 2);
                        if (lastButOneitem != null)
                        {
                            lastButOneitem.Position = GetItemPositionFromIndex(Items.Count - 2);
                        }
                    }
                }
            }
        }
        #endregion

        #region ** Events

        /// <summary>
        /// Occurs when a drag operation starts.
        /// </summary>
        public event EventHandler<C1DragStartedEventArgs> DragStart;
        /// <summary>
        /// Drag notifications reach subscribers only while AllowDragDrop is true. The dragged
        /// source is passed as sender instead of the tree.
        /// </summary>
        internal virtual void onDragStart(object source, C1DragStartedEventArgs e)
        {
            if (AllowDragDrop && DragStart != null)
            {
                DragStart(source, e);
            }
        }

        /// <summary>
        /// Occurs when a drag starts and the mouse enters the TreeView control or the mouse position moves when it is inside the TreeView control.
        /// </summary>
        public event EventHandler<C1DragDeltaEventArgs> DragOver;
        /// <summary>
        /// Same rule as onDragStart: subscribers are called only while AllowDragDrop is true, with
        /// the source as sender.
        /// </summary>
        internal virtual void OnDragOver(object source, C1DragDeltaEventArgs e)
        {
            if (AllowDragDrop && DragOver != null)
            {
                DragOver(source, e);
            }
        }

        /// <summary>
        /// Occurs when the mouse button with which the drag was started released.
        /// </summary>
        public event EventHandler<C1DragCompletedEventArgs> DragDrop;
        internal virtual void OnDragDrop(object source, C1DragCompletedEventArgs e)
        {
            if (AllowDragDrop && DragDrop != null)
            {
                DragDrop(source, e);
            }
        }

        /// <summary>
        /// Occurs when selection is changed.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Occurs when selection is about to change.
        /// </summary>
        public event SelectionChangingEventHandler SelectionChanging;

        /// <summary>
        /// Occurs when an item is clicked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClick;
        /// <summary>
        /// Raises the <see cref="ItemClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnItemClick(SourcedEventArgs e)
        {
            // The item notifications below use the tree as sender and are raised whenever a
            // subscriber exists, whatever AllowDragDrop is set to.
            if (ItemClick != null)
            {
                ItemClick(this, e);
            }
        }

        /// <summary>
        /// Occurs when an item is expanding.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemExpanding;
        /// <summary>
        /// Raises the <see cref="ItemExpanding"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnItemExpanding(SourcedEventArgs e)
        {
            if (ItemExpanding != null)
            {
                ItemExpanding(this, e);
            }
        }

        /// <summary>
        /// Occurs when an item is expanded.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemExpanded;
        /// <summary>
        /// Raises the <see cref="ItemExpanded"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnItemExpanded(SourcedEventArgs e)
        {
            if (ItemExpanded != null)
            {
                ItemExpanded(this, e);
            }
        }

        /// <summary>
        /// Occurs when an item is collapsing.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemCollapsing;
        /// <summary>
        /// Raises the <see cref="ItemCollapsing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnItemCollapsing(SourcedEventArgs e)
        {
            if (ItemCollapsing != null)
            {
                ItemCollapsing(this, e);
            }
        }

        /// <summary>
        /// Occurs when an item is collapsed.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemCollapsed;
        /// <summary>
        /// Raises the <see cref="ItemCollapsed"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnItemCollapsed(SourcedEventArgs e)
        {
            if (ItemCollapsed != null)
            {
                ItemCollapsed(this, e);
            }
        }

        /// <summary>
        /// Occurs when the auto search buffer changes.
        /// </summary>
        public event EventHandler<AutoSearchBufferChangedEventArgs> AutoSearchBufferChanged;
        /// <summary>
        /// Raises the <see cref="AutoSearchBufferChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnAutoSearchBufferChanged(AutoSearchBufferChangedEventArgs e)
        {
            // Raised only while AutoSearch is on. A handler may fill the Indexes of the arguments
            // with a path of child indexes, which PerformAutoSearch then uses in place of text
            // matching.
            if (AutoSearchBufferChanged != null && AutoSearch)
            {
                AutoSearchBufferChanged(this, e);
            }
        }

        /// <summary>
        /// Called when the items collection changes.
        /// </summary>
        /// <param name="e">Arguments of the change.</param>
        protected override void OnItemsChanged(object e)
        {
            // After the base update, only the first and last containers get new positions; middle
            // items keep theirs. With a single item both assignments reach the same container,
            // which ends as Last.
            base.OnItemsChanged(e);

            C1TreeViewItem firstItem = TreeViewItemFromIndex(0);
            if (firstItem != null)
            {
                firstItem.Position = ItemPosition.Root;
            }

            // For an empty list the index is -1, which TreeViewItemFromIndex turns into null, so
            // nothing is changed.
            C1TreeViewItem lastItem = TreeViewItemFromIndex(Items.Count - 1);
            if (lastItem != null)
            {
                lastItem.Position = ItemPosition.Last;
            }
        }

        /// <summary>
        /// Keys pressed with Ctrl or Shift held are ignored here completely, both for search timing
        /// and for navigation.
        /// </summary>
        internal void OnKeyDown(C1KeyEventArgs e)
        {
            if (!KeyboardUtil.Ctrl && !KeyboardUtil.Shift)
            {
                if (AutoSearch && _currentEditItem == null)
                {
                    // DateTime ticks are 100 ns units, which is what the TimeSpan(long)
                    // constructor expects. _lastKeyTicks starts at 0, so the first key always sees
                    // a huge gap and clears the buffer.
                    long ticks = System.DateTime.Now.Ticks;
                    TimeSpan span = new TimeSpan(ticks - _lastKeyTicks);
                    _lastKeyTicks = ticks;

                    // With the default 400 ms, keys typed 250 ms apart keep adding to one search
                    // string, while a 500 ms pause starts a new one.
                    if (span.TotalMilliseconds >= AutoSearchResetDelay)
                    {
                        _searchBuffer = string.Empty;
                    }                      
                }

                // Navigation runs whether or not auto-search is on; the two paths share only the
                // reset timing above.
                HandleKey(e);
            }
        }

        /// <summary>
        /// Appends the new characters to the buffer and raises AutoSearchBufferChanged so a handler
        /// can supply an index path. Then it searches and clears the text box, so the next
        /// TextChanged carries only newly typed characters.
        /// </summary>
        void SearchAndNaigation(string keyString)
        {
            if (!AutoSearch)
                return;

             _searchBuffer += keyString;
            var args = new AutoSearchBufferChangedEventArgs(_searchBuffer);
            OnAutoSearchBufferChanged(args);
            List<int> indexes = args.Indexes;
            indexes = args.Indexes;

            // A failed search clears the buffer, so the next key starts a fresh prefix instead of
            // growing one that cannot match.
            if (!PerformAutoSearch(_searchBuffer, indexes))
            {
                _searchBuffer = string.Empty;
            }
            _searchTextBox.Text = string.Empty;
        }

        void HandleKey(C1KeyEventArgs e)
        {
            // Navigation needs KeyboardNavigation on and a SelectedItem that is enabled and
            // Visible; otherwise the key is left unhandled.
            if (KeyboardNavigation)
            {
                C1TreeViewItem node = SelectedItem;
                bool handled = false;
                // node starts as the current selection. Each case either moves it to a new target
                // or sets it to null when the key only expanded or collapsed, so the selection
                // stays where it is.
                if ((node != null) && (node.IsEnabled) && (node.Visibility == Visibility.Visible))
                {
                    
                    switch (e.Key)
                    {
                        // down
                        case VirtualKey.Down:
                            // At the last visible node, NextVisibleNode gives null, so the
                            // selection stays but the key is still marked handled.
                            node = node.NextVisibleNode;
                            handled = true;
                            break;

                        // up
                        case VirtualKey.Up:
                            node = node.PrevVisibleNode;
                            handled = true;
                            break;

                        // right
                        case VirtualKey.Right:
                            // Right first expands a collapsed node that has children; on an
                            // already expanded node or a leaf it moves down one visible node.
                            if (!node.IsExpanded && (node.Items.Count > 0))
                            {
                                node.Expand();
                                node = null;
                            }
                            else
                            {
                                node = node.NextVisibleNode;
                            }
                            handled = true;
                            break;

                        // left
                        case VirtualKey.Left:
                            // Left collapses an expanded node; otherwise the selection moves to
                            // the parent item.
                            if (node.IsExpanded)
                            {
                                node.Collapse();
                                node = null;
                            }
                            else
                            {
                                node = node.ParentItem;
                            }
                            handled = true;
                            break;

                        // home
                        case VirtualKey.Home:
                            // Home walks backwards one visible node at a time until none is left,
                            // ending at the first visible node.
                            for (C1TreeViewItem prevNode = node.PrevVisibleNode; prevNode != null; prevNode = prevNode.PrevVisibleNode)
                            {
                                node = prevNode;
                            }
                            handled = true;
                            break;

                        // end
                        case VirtualKey.End:
                            // End walks forward the same way to the last visible node.
                            for (C1TreeViewItem nextNode = node.NextVisibleNode; nextNode != null; nextNode = nextNode.NextVisibleNode)
                            {
                                node = nextNode;
                            }
                            handled = true;
                            break;

                        // pagedown
                        case VirtualKey.PageDown:
                        // Paging adds up node heights, starting with the current node, and moves
                        // while the total still fits the viewport. For example, with a viewport of
                        // 100 and rows of 20, the sums go 40, 60, 80, 100 and then 120 would not
                        // fit, so the selection moves 4 rows.
                        case VirtualKey.PageUp:
                            double heightPage = node.Bounds.Height;
                            double viewportHeight = this._elementScroll.ViewportHeight;
                            while(true)
                            {
                                var next = (e.Key == VirtualKey.PageUp) ? node.PrevVisibleNode : node.NextVisibleNode;
                                if (next == null)
                                    break;

                                // The check uses greater-than, so a total that exactly equals the
                                // viewport height still counts as fitting.
                                if (heightPage + next.Bounds.Height > viewportHeight)
                                    break;

                                heightPage += next.Bounds.Height;
                                node = next;
                            }
                            handled = true;
                            break;

                        // enter
                        case VirtualKey.Enter:
                            // Enter commits the edit and puts focus back on the edited item;
                            // Escape below cancels the edit the same way.
                            FinishEditing(false, true);
                            handled = true;
                            break;

                        // esc
                        case VirtualKey.Escape:
                            FinishEditing(true, true);
                            handled = true;
                            break;

                        // context menu key
                        case VirtualKey.Application:
                            // The context menu key is consumed without any action.
                            handled = true;
                            break;

                        // plus (numpad)
                        case VirtualKey.Add:
                            // Numpad plus only expands; unlike Right, it never moves the
                            // selection.
                            if (!node.IsExpanded && node.Items.Count > 0)
                            {
                                node.Expand();
                                node = null;
                            }
                            handled = true;
                            break;

                        // minus (numpad)
                        case VirtualKey.Subtract:
                            if (node.IsExpanded)
                            {
                                node.Collapse();
                                node = null;
                            }
                            handled = true;
                            break;

                        // F2
                        case VirtualKey.F2:
                            // F2 begins editing the selected node. The node then stays selected,
                            // because node is not changed.
                            StartEditing(node);
                            handled = true;
                            break;

                        // Any other key returns at once, leaving e.Handled untouched so other
                        // handlers can see the key.
                        default:
                            return;
                    }

                    // Selecting the target makes the item raise its own selection path, which ends
                    // in the manager callback that updates SelectedItem.
                    if (node != null)
                    {
                        node.IsSelected = true;
                    }

                    e.Handled = handled;
                }
            }
        }

        #endregion

        #region ** Edit Template

        /// <summary>
        /// Convenience overload that edits the current SelectedItem.
        /// </summary>
        public void StartEditing()
        {
            StartEditing(SelectedItem);
        }

        /// <summary>
        /// Any running edit is committed first, so at most one item is ever in edit mode. Editing
        /// needs an EditTemplate and a non-null item, and while _currentEditItem is set,
        /// auto-search is turned off.
        /// </summary>
        public void StartEditing(C1TreeViewItem item)
        {
            FinishEditing(false, false);
            if (EditTemplate != null)
            {
                if (item != null)
                {
                    _currentEditItem = item;
                    _currentEditItem.StartEditing();
                }
            }
        }

        public void FinishEditing()
        {
            FinishEditing(false, true);
        }

        /// <summary>
        /// Does nothing when no item is being edited. cancel tells the item to discard its edit,
        /// focusElement puts focus back on the item, and clearing _currentEditItem turns
        /// auto-search back on.
        /// </summary>
        public void FinishEditing(bool cancel, bool focusElement)
        {
            if (_currentEditItem != null)
            {
                _currentEditItem.FinishEditing(cancel);
                if (focusElement)
                {
                    _currentEditItem.Focus();
                }
                _currentEditItem = null;
            }
        }

        #endregion

        #region ** AutoSearch

        /// <summary>
        /// The single item currently in edit mode, or null.
        /// </summary>
        C1TreeViewItem _currentEditItem = null;
        /// <summary>
        /// Tick count of the previous key press, used to measure the pause against
        /// AutoSearchResetDelay.
        /// </summary>
        private long _lastKeyTicks;
        /// <summary>
        /// The prefix typed so far. It starts null, and C# string concatenation with += treats null
        /// as empty, so the first append just gives the typed text.
        /// </summary>
        private string _searchBuffer;

        /// <summary>
        /// An index path from an AutoSearchBufferChanged handler takes priority over text matching.
        /// Otherwise the visible nodes are scanned as a ring starting after SelectedItem, and the
        /// first header that starts with the buffer is selected. Example: with Apple selected, "b"
        /// selects Banana; then "be" typed soon after starts after Banana and selects Berry. With
        /// no SelectedItem nothing is searched and false is returned.
        /// </summary>
        private bool PerformAutoSearch(string search, List<int> indexes)
        {
            if (AutoSearchBufferChanged != null && indexes != null && indexes.Count > 0)
            {
                return FindItem(indexes);
            }

            C1TreeViewItem firstNode = SelectedItem;
            C1TreeViewItem node = firstNode;
            if (node != null)
            {
                // The scan starts after the selection and wraps to the first enabled visible node,
                // so repeating a key steps through all matches in turn.
                node = node.NextVisibleNode;
                if (node == null)
                {
                    node = GetFirstNode(true);
                }

                while ((node != null) && (node != firstNode))
                {
                    string txt = node.Header != null ? GetHeaderText(node) : "";

                    // String.StartsWith(string) compares case-sensitively with the current
                    // culture, so "b" does not match "Banana".
                    if (!string.IsNullOrEmpty(search) && !string.IsNullOrEmpty(txt) && txt.StartsWith(search))
                    {
                        // An exact match empties the buffer, so the next key starts a new prefix
                        // instead of extending a finished word.
                        if (txt == search)
                        {
                            _searchBuffer = string.Empty;
                        }
                        node.IsSelected = true;
                        return true;
                    }
                    else
                    {
                        node = node.NextVisibleNode;
                        if (node == null)
                        {
                            node = GetFirstNode(true);
                        }
                    }
                }
                // After a full ring with no match, node is back at the original selection; focus
                // goes to its header, or to the item itself when the header does not accept focus.
                if (!node._elementHeader.Focus())
                    node.Focus();
            }
            return false;
        }

        /// <summary>
        /// Starts at the container of the first top-level item and skips disabled nodes, and, when
        /// visible is true, nodes that are not Visible, stepping with NextVisibleNode or NextNode.
        /// Items must hold at least one entry for Items[0].
        /// </summary>
        private C1TreeViewItem GetFirstNode(bool visible)
        {
            C1TreeViewItem node = (C1TreeViewItem)GetContainer(Items[0]);
            while (node != null && (!node.IsEnabled || (visible && node.Visibility != Visibility.Visible)))
            {
                node = visible ? node.NextVisibleNode : node.NextNode;
            }

            return node;
        }

        private string GetHeaderText(C1TreeViewItem item)
        {
            // String headers are used as they are; any other header goes through ConvertToString,
            // which calls Header.ToString().
            return (item.Header is string ? item.Header.ToString() : ConvertToString(item));
        }

        public C1TreeViewItem FindItem(string text)
        {   
            // Passes CompareItem and the text to First with this tree as the root; a result that
            // is not a C1TreeViewItem comes back as null.
            return First(CompareItem, text, this) as C1TreeViewItem;
        }

        private bool CompareItem(C1HierarchicalPresenter item, object text)
        {
            // String.CompareTo uses culture-aware comparison and returns 0 for equal strings, so
            // this tests for the whole header text, not a prefix.
            return ConvertToString(item).CompareTo(text.ToString()) == 0;
        }

        private string ConvertToString(C1HierarchicalPresenter item)
        {
            // Order of text sources: the header's ToString, then the item's own ToString when
            // there is no header, and an empty string for a null item.
            if (item != null && item.Header != null)
            {
                return item.Header.ToString();
            }
            if (item != null)
            {
                return item.ToString();
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns the C1TreeViewItem at the specified position within the tree
        /// </summary>
        /// <param name="position">Position object</param>
        public C1TreeViewItem GetNode(Point position)
        {
            // Starts the nearest-node search at the tree root with no candidate; position is in
            // root-visual coordinates.
            return GetNode(null, this, position);
        }

        /// <summary>
        /// Walks items in display order and keeps the last one whose top-left corner lies above the
        /// point, going into expanded children. Example: with tops at 0, 20 and 40 and a point at Y
        /// 30, the result is the item at 20, or its deepest expanded child above 30. Any exception
        /// ends the walk and returns the best candidate found so far.
        /// </summary>
        private C1TreeViewItem GetNode(C1TreeViewItem nearest, C1HierarchicalPresenter currentNode, Point position)
        {
            C1TreeViewItem nearestNode = nearest;

            try
            {
                UIElement rootVisual = this.C1GetRootVisual();
                foreach (var item in currentNode.Items)
                {
                    C1TreeViewItem node = (C1TreeViewItem)currentNode.GetContainer(item);
                    var elementPoint = node.TransformToVisual(rootVisual).Transform(new Point());
                    // The first item whose top is at or below the point ends this level, because
                    // every later sibling lies lower still.
                    if ((position.Y - elementPoint.Y) <= 0)
                    {
                        break;
                    }
                    else
                    {
                        nearestNode = node;
                        // Only expanded nodes with children are searched further, so collapsed
                        // subtrees never give a hit.
                        if (node.IsExpanded && node.Items.Count > 0)
                        {
                            nearestNode = GetNode(nearestNode, node, position);
                        }

                    }
                }
            }
            catch
            {
            }
            return nearestNode;
        }

        #endregion

        #region ** Selection Change

        /// <summary>
        /// Selects the item through the manager; this overload always asks for a selected state.
        /// </summary>
        internal void HandleSelectionChange(C1TreeViewItem item)
        {
            HandleSelectionChange(item, true);
        }

        internal void HandleSelectionChanging(C1TreeViewItem item)
        {
            // Asks for the opposite of the item's current state, so a repeated request toggles it.
            HandleSelectionChanging(item, !item.IsSelected);
        }

        internal void HandleSelectionChanging(C1TreeViewItem item, bool isSelected)
        {
            // Rebuilds the flattened list of containers; the request is dropped unless the item is
            // in that list.
            _itemList = this.ToList<C1TreeViewItem>();
            if (_itemList.Count > 0 && _itemList.IndexOf(item) >= 0)
            {
                // The two lists are passed to the helpers in reverse order of their parameters and
                // reversed again when the event arguments are built, so the event's removed list
                // holds what the helper removed and its added list what it added.
                System.Collections.IList addItems = new List<C1TreeViewItem>();
                System.Collections.IList removeItems = new List<C1TreeViewItem>();

                switch (this.SelectionMode)
                {
                    case C1SelectionMode.Multiple:
                        this.HandleMultipleRangeSelection(removeItems, addItems, item);
                        break;

                    case C1SelectionMode.Single:
                        this.HandleSingleSelection(removeItems, addItems, item);
                        break;

                    case C1SelectionMode.Extended:
                        this.HandleExtendedSelection(removeItems, addItems, item);
                        break;
                }

                // The lists are copied into object lists for SelectionChangingEventArgs.
                var removedItems = ((IEnumerable)addItems).Cast<object>().ToList();
                IList<object> addedItems = ((IEnumerable)removeItems).Cast<object>().ToList();

                SelectionChangingEventArgs e = new SelectionChangingEventArgs(removedItems, addedItems);
                if (SelectionChanging != null)
                {
                    SelectionChanging(this, e);
                }

                // A handler that sets Cancel stops the change before the manager is told anything.
                if (!e.Cancel)
                {
                    HandleSelectionChange(item, isSelected);
                }

                // The argument lists are cleared once the event returns, so handlers that want to
                // keep them must copy them.
                removedItems.Clear();
                addedItems.Clear();
                addedItems = null;
            }
        }

        private void HandleSingleSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            // Single selection removes every current selection, adds the item and makes it the new
            // anchor for later range selections.
            foreach (var selectedItem in SelectedItems.ToList())
            {
                removeItems.Add(selectedItem);
            }

            _rangeSelectedItem = _itemList.IndexOf(item);
            addItems.Add(item);
        }

        /// <summary>
        /// Ctrl-click toggles one item; the anchor moves only when the item is being added.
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
                _rangeSelectedItem = _itemList.IndexOf(item);
            }
        }

        private void HandleConsecutiveSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            // The range runs from the anchor to the clicked index in either direction. Example:
            // anchor 2 and a click on 5 gives indices 2 to 5; a click on 0 gives 0 to 2.
            int start;
            int end = 0;
            if (_itemList.IndexOf(item) > _rangeSelectedItem)
            {
                start = _rangeSelectedItem;
                end = _itemList.IndexOf(item);
            }
            else
            {
                start = _itemList.IndexOf(item);
                end = _rangeSelectedItem;
            }

            // Store already selected in deselected list - we'll transfer the items back to 
            // added list after we update the selectedItems.

            removeItems = SelectedItems.ToList();

            // Add items since last range selected to the end of selected list
            // if not already present.

            for (int i = start; i <= end; i++)
            {
                // The anchor comes from an earlier flattened list and can point past the current
                // one, so the loop stops at the end of the list.
                if (i >= _itemList.Count)
                {
                    break;
                }

                if (!SelectedItems.Contains(_itemList[i]))
                {
                    addItems.Add(_itemList[i]);
                }
            }
        }

        private void HandleMultipleRangeSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            // Range selection followed by moving the anchor to the clicked item, so the next range
            // starts there.
            HandleConsecutiveSelection(addItems, removeItems, item);
            _rangeSelectedItem = _itemList.IndexOf(item);
        }

        private void HandleExtendedSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            // Extended mode picks a helper from the modifier keys: Ctrl+Shift selects a range and
            // moves the anchor, Ctrl toggles, Shift selects a range and keeps the anchor, and no
            // modifier gives single selection.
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

        internal void HandleSelectionChange(C1TreeViewItem item, bool isSelected)
        {
            // The _isProcessingSelection flag makes any nested call that arrives while the manager
            // is updating a no-op.
            if (!_isProcessingSelection)
            {
                if (_selectionManager != null)
                {
                    _isProcessingSelection = true;
                    _itemList = this.ToList<C1TreeViewItem>();
                    if (_itemList.Count > 0 && _itemList.IndexOf(item) >= 0)
                    {
                        // The manager works with indexes in _itemList; its callback maps them back
                        // through the same list.
                        _selectionManager.HandleSelectionChange(_itemList.IndexOf(item), isSelected);
                    }
                    _isProcessingSelection = false;
                }
            }
        }

        internal void ClearSelection(object item)
        {
            if (!_isProcessingSelection)
            {
                if (_selectionManager != null)
                {
                    _isProcessingSelection = true;

                    // Only a container that is currently selected clears the selection, and the
                    // whole selection is cleared.
                    C1TreeViewItem node = item as C1TreeViewItem;

                    if (node != null)
                    {
                        if (SelectedItems.Contains(node))
                        {
                            _selectionManager.ClearSelection();
                        }
                    }

                    _isProcessingSelection = false;
                }
            }
        }

        internal void ClearSelection()
        {
            if (!_isProcessingSelection)
            {
                // Like the overload above, but it clears without conditions and also resets the
                // range anchor.
                _isProcessingSelection = true;

                if (_selectionManager != null)
                {
                    _selectionManager.ClearSelection();
                }
                // A reset anchor makes the next Shift range start from the first item in the list.
                _rangeSelectedItem = 0;
                _isProcessingSelection = false;
            }
        }

        /// <summary>
        /// Index-based selection engine; its SelectionChanged drives SelectedItems and
        /// SelectedItem.
        /// </summary>
        private C1RangeSelectionManager _selectionManager = null;
        /// <summary>
        /// Flattened list of containers taken at the last selection request; manager indexes are
        /// positions in it.
        /// </summary>
        private IList<C1TreeViewItem> _itemList = null;
        /// <summary>
        /// Re-entry guard for the selection paths.
        /// </summary>
        private bool _isProcessingSelection = false;
        /// <summary>
        /// Anchor index in _itemList that Shift ranges start from.
        /// </summary>
        private int _rangeSelectedItem = 0;

        public int AutoSearchResetDelay
        {
            // The value is in milliseconds; the setter clamps negative values to zero.
            get { return (int)GetValue(AutoSearchResetDelayProperty); }
            set { SetAutoSearchResetDelayValue(value); }
        }

        /// <summary>
        /// Identifies the <see cref="AutoSearchResetDelay"/>  dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoSearchResetDelayProperty;
        /// <summary>
        /// Gets or sets the currently selected item.
        /// </summary>
        public C1TreeViewItem SelectedItem
        {
            get { return (C1TreeViewItem)GetValue(SelectedItemProperty); }
            // The setter is private; inside this class only the manager callback writes the
            // selected item.
            private set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty;

        /// <summary>
        /// Gets or sets a value indicating whether drag and drop is enabled.
        /// </summary>
        public bool AllowDragDrop
        {
            get { return (bool)GetValue(AllowDragDropProperty); }
            set { SetValue(AllowDragDropProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="AllowDragDrop"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowDragDropProperty;


        public bool AutoSearch
        {
            get { return (bool)GetValue(AutoSearchProperty); }
            set { SetValue(AutoSearchProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="AutoSearch"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoSearchProperty;



        /// <summary>
        /// Gets or sets a value indicating whether keyboard navigation is enabled.
        /// </summary>
        public bool KeyboardNavigation
        {
            get { return (bool)GetValue(KeyboardNavigationProperty); }
            set { SetValue(KeyboardNavigationProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="KeyboardNavigation"/>  dependency property.
        /// </summary>
        public static readonly DependencyProperty KeyboardNavigationProperty;


        public C1SelectionMode SelectionMode
        {
            get { return (C1SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty;

        /// <summary>
        /// Occurs when the SelectionMode property value changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<C1SelectionMode>> SelectionModeChanged;
        /// <summary>
        /// Starts false; OnSelectionModePropertyChanged raises SelectionModeChanged only while it
        /// is true.
        /// </summary>
        private bool _throwSelectionModeChanged = false;

        private static void OnSelectionModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeView tv = d as C1TreeView;
            // The cast assumes d is a C1TreeView, which holds for the owner type the property was
            // registered on.
            if (tv.SelectionModeChanged != null && tv._throwSelectionModeChanged)
            {
                tv.SelectionModeChanged(tv, new PropertyChangedEventArgs<C1SelectionMode>() { OldValue = (C1SelectionMode)e.OldValue, NewValue = (C1SelectionMode)e.NewValue });
            }
        }

        public IList<C1TreeViewItem> SelectedItems
        {
            // The setter is private, so outside code can read and change the list's contents but
            // cannot replace the list.
            get { return (IList<C1TreeViewItem>)GetValue(SelectedItemsProperty); }
            private set { SetValue(SelectedItemsProperty, value); }
        }

        /// <summary>
        ///Identifies the <see cref="SelectedItems"/>  dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty;

        public bool ExpandOnClick
        {
            get { return (bool)GetValue(ExpandOnClickProperty); }
            set { SetValue(ExpandOnClickProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ExpandOnClick"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandOnClickProperty;


        /// <summary>
        /// Gets or sets a value indicating whether all tree nodes can be expanded at once or only a single tree node can be expanded at a time.
        /// </summary>
        public ExpandMode ExpandMode
        {
            // The change callback runs OnExpandModeChanged with the old value.
            get { return (ExpandMode)GetValue(ExpandModeProperty); }
            set
            {
                SetValue(ExpandModeProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="ExpandMode"/>  dependency property.
        /// </summary>
        /// <remarks>If this property is set to <see cref="C1.Xaml.ExpandMode.Multiple"/> all items may be expanded at a time,
        /// if it is set to <see cref="C1.Xaml.ExpandMode.Single"/> only a single item can be expanded at a time.</remarks>
        public static readonly DependencyProperty ExpandModeProperty;


        private static void OnExpandModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards the old value; OnExpandModeChanged reads the new mode from the property
            // itself.
            C1TreeView tv = d as C1TreeView;
            ExpandMode oldValue = (ExpandMode)e.OldValue;
            tv.OnExpandModeChanged(oldValue);
        }

        /// <summary>
        /// Replaces the system default ScrollViewer style with a custom style.
        /// </summary>
        public Style ScrollBarStyle
        {
            // The style is only stored here; this class does not apply it anywhere.
            get { return (Style)GetValue(ScrollBarStyleProperty); }
            set { SetValue(ScrollBarStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ScrollBarStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBarStyleProperty;

        /// <summary>
        /// Gets or sets a value indicating whether the control is scrolled vertically and horizontally, or both, to maintain the focused item in view. 
        /// </summary>
        public AutoScrollMode AutoScrollMode
        {
            get { return (AutoScrollMode)GetValue(AutoScrollModeProperty); }
            set { SetValue(AutoScrollModeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="AutoScrollMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoScrollModeProperty;



        /// <summary>
        /// Gets or sets the DataTemplate used to display the edit ContentControl displayed inside the header each time it is set to edit mode.
        /// </summary>
        public DataTemplate EditTemplate
        {
            get { return (DataTemplate)GetValue(EditTemplateProperty); }
            set { SetValue(EditTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="EditTemplate"/>  dependency property.
        /// </summary>
        public static readonly DependencyProperty EditTemplateProperty;


        /// <summary>
        /// Gets or sets the stroke thickness of the line.
        /// </summary>
        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="LineThickness"/>  dependency property.
        /// </summary>
        public static readonly DependencyProperty LineThicknessProperty;


        /// <summary>
        /// Gets or sets a Brush with which to initialize the Stroke property of the line.
        /// </summary>
        public Brush LineStroke
        {
            get { return (Brush)GetValue(LineStrokeProperty); }
            set { SetValue(LineStrokeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="LineStroke"/>  dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStrokeProperty;


        public bool ShowLines
        {
            get { return (bool)GetValue(ShowLinesProperty); }
            set { SetValue(ShowLinesProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowLines"/>  dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowLinesProperty;


        /// <summary>
        /// Gets or sets a collection of System.Double values that indicate the pattern of dashes and gaps that are used to outline the line.
        /// </summary>
        public DoubleCollection LineDashArray
        {
            get { return (DoubleCollection)GetValue(LineDashArrayProperty); }
            set { SetValue(LineDashArrayProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="LineDashArray"/>  dependency property.
        /// </summary>
        public static readonly DependencyProperty LineDashArrayProperty;


        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty;



        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty;


        public bool IsFocused
        {
            // The setter is internal so only the focus handlers in this assembly update it, and
            // its callback keeps the visual state in step.
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }


        /// <summary>
        /// Identifies the <see cref="IsFocused"/>  dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty;


        /// <summary>
        /// Casts the target to this control; every focus change switches the visual state with
        /// transitions.
        /// </summary>
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1TreeView).ChangeVisualStateFocus(true);
        }


        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationDecoratorStyleProperty;




        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty;


        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty;

        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus clears IsFocused, which switches the control to the Unfocused state.
            this.IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            this.IsFocused = true;
        }

        /// <summary>
        /// Applies the control template and resolves its template parts.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Template part errors are collected in this string; either required part missing
            // makes it non-empty.
            string errors = string.Empty;

            base.OnApplyTemplate();
            // Set true before the parts are checked and turned back to false when any is missing.
            _isLoaded = true;
            _elementScroll = GetTemplateChild<ScrollViewer>(C1TreeView.ScrollElementName, true, ref errors);
            _elementRoot = GetTemplateChild<Grid>(C1TreeView.RootElementName, true, ref errors);

            // With missing parts, the method returns quietly when no template is set at all. With
            // a template it throws at run time but not in design mode, leaving the control not
            // loaded.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TreeView.\nDetails: {0}", errors));
                }
            }
            else
            {
                // On success the focus state is set without transitions, and then the search box
                // and drag markers are built.
                ChangeVisualStateFocus(false);
                OnAfterApplyTemplate();
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // The as cast gives null when the element is missing or of another type;
            // VerifyTemplateChild is given the element and the shared errors string by reference.
            DependencyObject element = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);
            return element as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, String resourceName, bool required, ref string errors) where T : class
        {
            // Resources come from the given root's dictionary rather than from the control
            // template's named parts.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);

            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, String resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion

        #region ** Expand Mode

        internal void RegisterExpandedItem(C1TreeViewItem item)
        {
            // In Single mode, expanding an item first collapses every tracked item that is not its
            // ancestor, then tracks it. Example: with A expanded, expanding its child A1 keeps A
            // open; expanding B afterwards collapses both A and A1.
            if (ExpandMode == C1.Xaml.ExpandMode.Single)
            {
                CollapseBranches(item);
                _expandedItems.Add(new WeakReference(item));
            }
        }

        internal void UnRegisterExpandedItem(C1TreeViewItem item)
        {
            // Skipped while CollapseBranches is running, because that method removes its own
            // entries; otherwise only the first live reference to the item is removed.
            if (ExpandMode == C1.Xaml.ExpandMode.Single && !_isUpdatingExpandedItems)
            {
                for (int i = 0; i < _expandedItems.Count; i++)
                {
                    // Entries whose targets have been collected are not checked and stay in the
                    // list.
                    if (_expandedItems[i].IsAlive &&
                        _expandedItems[i].Target == item)
                    {
                        _expandedItems.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        private void CollapseBranches(C1TreeViewItem itemToExpand)
        {
            // Walks a copy, because entries are removed from _expandedItems during the loop.
            if (ExpandMode == C1.Xaml.ExpandMode.Single)
            {
                _isUpdatingExpandedItems = true;
                // The copy is a snapshot, so an item added by a collapse side effect is not
                // visited in this pass.
                List<WeakReference> refList = _expandedItems.ToList();
                for (int i = 0; i < refList.Count; i++)
                {
                    if (refList[i].IsAlive)
                    {
                        // Ancestors of the item being expanded stay open, so expanding deep into a
                        // branch keeps the path to it visible.
                        if (!((C1TreeViewItem)refList[i].Target).IsAncestorOf(itemToExpand))
                        {
                            ((C1TreeViewItem)refList[i].Target).IsExpanded = false;
                            _expandedItems.Remove(refList[i]);
                        }
                    }
                }
                _isUpdatingExpandedItems = false;
            }
        }

        private void OnExpandModeChanged(ExpandMode oldValue)
        {
            // Switching to Multiple drops all tracking. Items expanded before a switch to Single
            // are not tracked, so later expansions do not collapse them.
            if (this.ExpandMode == C1.Xaml.ExpandMode.Multiple)
            {
                _expandedItems.Clear();
            }
        }

        /// <summary>
        /// Weak references, so tracking an expanded item does not keep its container alive.
        /// </summary>
        private IList<WeakReference> _expandedItems = null;

        /// <summary>
        /// Guard that tells UnRegisterExpandedItem to do nothing while CollapseBranches is
        /// collapsing items.
        /// </summary>
        private bool _isUpdatingExpandedItems = false;

        #endregion
        //***** Drag Drop handling

        #region ** Drag Drop handling

        private object _draggedHeader;
        /// <summary>
        /// Template used to draw the dragged header in the popup preview; found at drag start.
        /// </summary>
        private DataTemplate _draggedItemTemplate;
        /// <summary>
        /// Remembers whether the dragged item was expanded before the drag collapsed it.
        /// </summary>
        private bool _isExpand = false;
        /// <summary>
        /// Original header opacity, put back when the drop completes.
        /// </summary>
        private double _opacity;
        /// <summary>
        /// Item whose top padding was increased by _topOffset to open a gap at the insertion point;
        /// the gap is removed before a new one is chosen.
        /// </summary>
        private C1TreeViewItem _changedItem = null;

        private void HandleDragStart(object sender, C1DragStartedEventArgs e)
        {
            // DropAction None turns off all drag handling; the same check starts the drag-over and
            // drop handlers.
            if (this.DropAction == DropAction.None)
                return;

            C1TreeViewItem tvItem = sender as C1TreeViewItem;
            if (tvItem != null)
            {
                // The header and its template are kept so ShowPopup can draw a copy of the dragged
                // item.
                _draggedHeader = tvItem.Header;
                _draggedItemTemplate = tvItem.GetItemDataTemplate(tvItem, tvItem.Header);
                _isExpand = tvItem.IsExpanded;
                // The dragged item is collapsed so its children do not move with it or serve as
                // drop targets.
                tvItem.IsExpanded = false;

                _opacity = tvItem._elementHeader.Opacity;
                // The header is hidden but still takes up space, so the layout does not shift
                // during the drag.
                tvItem._elementHeader.Opacity = 0;
            }
        }

        /// <summary>
        /// Height in pixels of the gap opened above the insertion point. Adding it and later
        /// removing it with a floor of zero turns a top padding of 0 into 50 and back into 0.
        /// </summary>
        private const double _topOffset = 50d;
        private void HandleDragOver(object sender, C1DragDeltaEventArgs e)
        {
            if (this.DropAction == DropAction.None)
                return;

            C1TreeViewItem draggedItem = sender as C1TreeViewItem;

            // The preview is placed at this position, taken relative to the window root.
            var position = e.GetPosition(null);
            ShowPopup(draggedItem, position);

            Windows.UI.Xaml.Window.Current.CoreWindow.PointerCursor = new CoreCursor(CoreCursorType.Hand, 2);

            // Cleared on each move; ProcessTargetItemAction sets it again when the pointer is over
            // the middle of a target.
            _isAppendAction = false;
            _lastDragDeltaEvents = e;
            _sourceItem = draggedItem;

            if (ScrollViewer != null)
            {
                // Auto-scroll and the viewport check apply only when the content can scroll in at
                // least one direction.
                if (ScrollViewer.ScrollableHeight > 0 || ScrollViewer.ScrollableWidth > 0)
                {
                    _relativeToScrollPt = e.GetPosition(ScrollViewer);

                    // With the pointer above or below the scroll viewport, the open gap is removed
                    // and no target is chosen for this move.
                    if (IsOutOfViewPort(_relativeToScrollPt))
                    {
                        // restore the item's style
                        if (_changedItem != null)
                        {
                            Thickness oldPadding = _changedItem.Padding;
                            oldPadding.Top = (oldPadding.Top - _topOffset) <= 0 ? 0 : (oldPadding.Top - _topOffset);
                            _changedItem.UpdatePaddingForChangedItem(oldPadding);
                        }
                        return;
                    }
                    // The viewport-relative point is stored before scrolling; PerformAutoScroll
                    // reads _relativeToScrollPt, and ApplyOffset nudges _targetPoint.
                    _targetPoint = _relativeToScrollPt;
                    PerformAutoScroll();
                }
            }

            // Target is the nearest node above the pointer, in the same root-based coordinates
            // GetNode expects.
            C1TreeViewItem target = GetNode(e.GetPosition(null));

            // restore the item's style
            if (_changedItem != null)
            {
                // The previous gap is removed before a new target is chosen; the clamp keeps the
                // padding from going below zero.
                Thickness oldPadding = _changedItem.Padding;
                oldPadding.Top = (oldPadding.Top - _topOffset) <= 0 ? 0 : (oldPadding.Top - _topOffset);
                _changedItem.UpdatePaddingForChangedItem(oldPadding);
            }

            ProcessTargetItemAction(e, target, draggedItem);
        }

        private void ProcessTargetItemAction(C1DragDeltaEventArgs e, C1TreeViewItem target, C1TreeViewItem source)
        {
            // The target's header is split into quarters, and the preview marker's offset inside
            // it picks the action. Example: for a 40-pixel header h is 10, so an offset of 15
            // appends as a child, 5 inserts before the target, and 35 inserts after it.
            if (target != null)
            {
                if (IsValidTarget(source, target))
                {
                    // Position of the target on the popup canvas; it is shifted below by the
                    // chosen action.
                    Point relativeTo = target.TransformToVisual(_canvas).Transform(new Point());
                    Point relativeToTarget = _targetMarkerParent.C1TransformToVisual(target).Transform(new Point(0, 0));
                    // h is a quarter of the header height, so the middle band spans from h to 3h.
                    double h = target._elementHeader.RenderSize.Height / 4;

                    // The middle band appends into the target, but only when the target's child
                    // type is compatible with the dragged header.
                    if (relativeToTarget.Y > h && relativeToTarget.Y < 3 * h)
                    {
                        relativeTo.Y += h * 2;
                        _isAppendAction = true;
                        if (IsSameType(target, source, true) == false) return;
                    }
                    else
                    {
                        if (IsSameType(target, source, false) == false) return;

                        // The bottom quarter puts the drop after the target, so the gap opens
                        // above the next node instead.
                        if (relativeToTarget.Y >= h * 3)
                        {
                            relativeTo.Y += target.RenderSize.Height;
                        }
                        _isAppendAction = false;
                        // adjust the padding for the changed item
                        if (relativeToTarget.Y <= h)
                        {
                            // The top quarter opens the gap above the target itself.
                            Thickness newPadding = target.Padding;
                            newPadding.Top += _topOffset;
                            target.UpdatePaddingForChangedItem(newPadding);
                            _changedItem = target;
                        }
                        else
                        {
                            // The next node may belong to a higher level when the target is the
                            // last child of its parent; at the end of the tree there is none and
                            // no gap opens.
                            var nextTarget = GetNexNode(target);
                            if (nextTarget != null)
                            {
                                Thickness newPadding = nextTarget.Padding;
                                newPadding.Top += _topOffset;
                                nextTarget.UpdatePaddingForChangedItem(newPadding);
                                _changedItem = nextTarget;
                            }
                        }
                    }
                }
            }
        }

        private bool IsSameType(C1TreeViewItem target, C1TreeViewItem source, bool isAppend)
        {
            // Sibling insertion needs header runtime types to match exactly; appending needs the
            // target level's child type to match the dragged header or to be unknown.
            if (target == null || source == null) return false;
            
            // Used for drops before or after the target.
            if (!isAppend) return target.Header.GetType() == source.Header.GetType();
            
            // A null child type means no sibling has children yet, so appending any type is
            // allowed.
            if (GetChildItemType(target) == source.Header.GetType() || GetChildItemType(target) == null) return true;
            return false;
        }

        private Type GetChildItemType(C1TreeViewItem item)
        {
            // Reads the collection the item belongs to, preferring an ItemsSource that is an IList
            // over Items.
            System.Collections.IList list = null;

            // With neither collection available, the child type is unknown and null is returned.
            if (item.ParentPresenter.ItemsSource != null)
                list = item.ParentPresenter.ItemsSource as System.Collections.IList;
            else if (item.ParentPresenter.Items != null)
                list = item.ParentPresenter.Items.ToList();
            else return null;

            // Scans the item and its siblings, and returns the type of the first child of the
            // first one that has children. Example: if the first sibling is empty and the second
            // holds data objects of type X, the result is X.
            foreach (object child in list)
            {
                C1TreeViewItem itemChild = item.ParentPresenter.GetContainer(child) as C1TreeViewItem;
                if (itemChild != null)
                {
                    object childItem = null;
                    // A bound list is checked before the generated Items.
                    if (itemChild.ItemsSource != null && (itemChild.ItemsSource as System.Collections.IList).Count > 0)
                        childItem = (itemChild.ItemsSource as System.Collections.IList)[0];
                    else if (itemChild.Items != null && itemChild.Items.Count > 0)
                        childItem = itemChild.Items[0];

                    if (childItem != null)
                    {
                        // Child containers report the type of their header, so containers and data
                        // items are compared by the same kind of type.
                        if (childItem is C1TreeViewItem) return (childItem as C1TreeViewItem).Header.GetType();
                        else return childItem.GetType();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the node after the item in document order when it has no children to go into:
        /// the next sibling, or, for a last child, the sibling after its parent. At top level the
        /// tree's Items are used, and the last top-level item gives null.
        /// </summary>
        private C1TreeViewItem GetNexNode(C1TreeViewItem item)
        {
            if (item == null) return null;
            var list = item.ParentCollection;
            if (list == null) return null;

            // the parent is treeview
            if (item.ParentPresenter is C1TreeView)
            {
                // At top level, index plus one at or past the count means there is no next node.
                if ((item.Index + 1) >= item.TreeView.Items.Count) return null;
                return (C1TreeViewItem)item.TreeView.GetContainer(item.TreeView.Items[item.Index + 1]);
            }

            // A last child goes up a level and continues from its parent.
            C1TreeViewItem parent = item.ParentItem;
            if (item.Index + 1 >= list.Count)
                return GetNexNode(parent);

            if (parent == null) return null;
            return (C1TreeViewItem)parent.GetContainer(list[item.Index + 1]);
        }

        private void HandleDragDrop(object sender, C1DragCompletedEventArgs e)
        {
            // Drop handling is turned off entirely when DropAction is None.
            if (this.DropAction == DropAction.None)
                return;
            // stop scroll storyboard
            if (_sbScroll != null)
            {
                // Stops the auto-scroll loop so it does not go on after the drop.
                _sbScroll.Stop();
                _sbScroll = null;
            }

            // The preview is closed and the header opacity restored before anything moves, even
            // when no target is found.
            C1TreeViewItem tvItem = sender as C1TreeViewItem;
            ClosePopup();
            if (tvItem != null)
            {

                // Puts back the header opacity saved when the drag started.
                tvItem._elementHeader.Opacity = _opacity;
            }

            // restore the item's style
            if (_changedItem != null)
            {
                // Removes the insertion gap from the last padded item, with a floor of zero.
                double top = (_changedItem.Padding.Top - _topOffset) < 0 ? 0 : (_changedItem.Padding.Top - _topOffset);
                Thickness padding = _changedItem.Padding;
                padding.Top = top;
                _changedItem.UpdatePaddingForChangedItem(padding);
            }

            if (tvItem != null)
            {
                C1TreeViewItem targetItem = null;
                // The viewport-relative drop point decides whether the pointer left the scrolled
                // area.
                Point relativeToScrollPt = e.GetPosition(ScrollViewer);

                // Dropping above the viewport targets the item just inside the top edge of the
                // control; dropping below targets the item at its bottom edge.
                if (IsOutOfViewPort(relativeToScrollPt))
                {
                    var rootVisual = this.C1GetRootVisual();
                    if (relativeToScrollPt.Y <= 0)
                    {
                        targetItem = GetNode(UIElementEx.C1TransformToVisual(this, rootVisual).Transform(new Point(0, 1)));
                    }
                    else if (relativeToScrollPt.Y >= ScrollViewer.ActualHeight)
                    {
                        targetItem = GetNode(UIElementEx.C1TransformToVisual(this, rootVisual).Transform(new Point(0, ActualHeight)));
                    }
                }
                else
                {
                    targetItem = GetNode(e.GetPosition(null));
                }
                if (targetItem != null)
                {
                    // Indexes in each parent collection; newIndex is adjusted below for the drop
                    // action.
                    int oldIndex = tvItem.Index;
                    int newIndex = targetItem.Index;
                    var oldParentItems = tvItem.ParentPresenter.Items;
                    System.Collections.IList oldParentItemsSource = null;
                    if (tvItem.ParentPresenter.ItemsSource != null)
                        oldParentItemsSource = tvItem.ParentPresenter.ItemsSource as System.Collections.IList;
                    var newParentItems = targetItem.ParentPresenter.Items;
                    System.Collections.IList newParentItemsSource = null;
                    if (targetItem.ParentPresenter.ItemsSource != null)
                        newParentItemsSource = targetItem.ParentPresenter.ItemsSource as System.Collections.IList;

                    // An append makes the target's own children the destination, using its bound
                    // list when present and otherwise its Items, and inserts at index 0.
                    if (_isAppendAction)
                    {
                        if (targetItem.ItemsSource != null)
                            newParentItemsSource = targetItem.ItemsSource as System.Collections.IList;
                        else
                        {
                            newParentItems = targetItem.Items;
                            newParentItemsSource = null;
                        }
                        newIndex = 0;
                    }
                    else
                    {
                        // A drop in the lower half of the target inserts after it.
                        Point relativeToTarget = e.GetPosition(targetItem);
                        if (relativeToTarget.Y > targetItem.RenderSize.Height / 2)
                        {
                            newIndex++;
                        }
                        // Within one collection, removing the item first moves later entries down
                        // by one. Example: moving b after d in [a,b,c,d,e] gives newIndex 4,
                        // lowered to 3, and removing b then inserting gives [a,c,d,b,e].
                        if (oldParentItems == newParentItems && oldParentItemsSource == null && newParentItemsSource == null)
                        {
                            if (oldIndex < newIndex)
                                newIndex--;
                        }
                        else if (oldParentItemsSource != null && newParentItemsSource != null)
                        {
                            if (newParentItemsSource == oldParentItemsSource && oldIndex < newIndex)
                                newIndex--;
                        }
                    }

                    // The container itself is moved when the collection holds containers;
                    // otherwise its Header, which is the data item, is moved.
                    object tempTreeViewItem = null;
                    if (oldParentItemsSource != null)
                    {
                        tempTreeViewItem = (oldParentItemsSource.IndexOf(tvItem) == -1) ? tvItem.Header : tvItem;
                    }
                    else tempTreeViewItem = (oldParentItems.IndexOf(tvItem) == -1) ? tvItem.Header : tvItem;

                    // Copy with a container clones it, so the original stays where it was.
                    if (tempTreeViewItem is C1TreeViewItem && this.DropAction == DropAction.Copy)
                    {
                        tempTreeViewItem = (tempTreeViewItem as C1TreeViewItem).Clone(tempTreeViewItem as C1TreeViewItem);
                    }

                    // Types are checked again at drop time; a mismatch drops the operation with
                    // nothing removed or inserted.
                    if (IsSameType(targetItem, tvItem, _isAppendAction) == false) return;

                    // Only Move takes the item out of its old collection, and only when that
                    // collection contains it.
                    if (this.DropAction == DropAction.Move)
                    {
                        // remove item from its old collection
                        if (oldParentItemsSource != null)
                        {
                            if (oldParentItemsSource.Contains(tempTreeViewItem))
                            {
                                oldParentItemsSource.Remove(tempTreeViewItem);
                            }
                        }
                        else if (oldParentItems.Contains(tempTreeViewItem))
                        {
                            oldParentItems.Remove(tempTreeViewItem);
                        }
                    }

                    // insert into new items
                    if (newParentItemsSource != null)
                    {
                        // An entry already in the destination is not inserted again, which also
                        // covers copying a data item into its own list.
                        if (!newParentItemsSource.Contains(tempTreeViewItem))
                        {
                            // When Insert throws, for example because the list does not accept the
                            // type, the entry is wrapped in a ContentPresenter and inserted again;
                            // a second failure propagates.
                            try
                            {
                                newParentItemsSource.Insert(newIndex, tempTreeViewItem);
                            }
                            catch (Exception)
                            {
                                newParentItemsSource.Insert(newIndex, new ContentPresenter { Content = tempTreeViewItem });
                            }
                        }
                    }
                    else if (newParentItems != null && !newParentItems.Contains(tempTreeViewItem))
                    {
                        try
                        {
                            newParentItems.Insert(newIndex, tempTreeViewItem);
                        }
                        catch (Exception)
                        {
                            newParentItems.Insert(newIndex, new ContentPresenter { Content = tempTreeViewItem });
                        }
                    }
                }
            }
        }

        #region ** Drag Drop Template

        /// <summary>
        /// Set by ProcessTargetItemAction and read at drop time to choose between appending and
        /// inserting as a sibling.
        /// </summary>
        private bool _isAppendAction = false;
        /// <summary>
        /// Dragged item kept so PerformAutoScroll can check the target again without a new drag
        /// event.
        /// </summary>
        private C1TreeViewItem _sourceItem = default(C1TreeViewItem);

        /// <summary>
        /// Closes the popup and throws away the canvas. The next ShowPopup then builds a new canvas
        /// and marker and makes it the popup's child.
        /// </summary>
        private void ClosePopup()
        {
            if (_popup != null)
            {
                _popup.IsOpen = false;
            }

            // Clearing the children detaches the preview tree and marker before the canvas is
            // dropped.
            if (_canvas != null)
            {
                _canvas.Children.Clear();
                _canvas = null;
            }
        }

        /// <summary>
        /// Canvas shown in the popup, holding the preview marker; rebuilt after each ClosePopup.
        /// </summary>
        private Canvas _canvas = default(Canvas);
        /// <summary>
        /// Outer border positioned on the canvas; its position is also used to find the drop
        /// target.
        /// </summary>
        private Border _targetMarkerParent = default(Border);
        /// <summary>
        /// Inner border that holds the preview tree and is sized to the dragged item.
        /// </summary>
        private Border _targetMarker = default(Border);
        /// <summary>
        /// Popup that shows the canvas; it is kept and reused between drags.
        /// </summary>
        private Popup _popup = default(Popup);
        private void ShowPopup(C1TreeViewItem draggedItem, Point position)
        {
            C1TreeViewItem copiedItem = new C1TreeViewItem
            {
                Padding = new Thickness(0,0,0,0)
            };

            System.Collections.ObjectModel.ObservableCollection<object> items = new System.Collections.ObjectModel.ObservableCollection<object>();
            items.Add(_draggedHeader);

            // A new one-item tree showing the dragged header with its template is built on every
            // move to serve as the preview.
            C1TreeView tree = new C1TreeView();
            tree.ItemsSource = items;
            tree.ItemTemplate = _draggedItemTemplate;

            // The canvas and marker are built once per drag and reused for every later move until
            // ClosePopup.
            if (_canvas == null)
            {
                _canvas = new Canvas();
                _canvas.Height = _canvas.Width = 30000;
                _canvas.Background = (new SolidColorBrush(Color.FromArgb((byte)40, (byte)150, (byte)150, (byte)150)));

                // Use this button to help set focus to the popup
                Button faceButton = new Button();
                // The button is invisible but can take focus, which gives the popup something to
                // focus.
                faceButton.Opacity = 0;
                faceButton.IsTabStop = true;
                _canvas.Children.Add(faceButton);

                Windows.UI.Color c = Windows.UI.Color.FromArgb(224, 110, 160, 215);

                // The marker background is a vertical gradient of the given color, with a border
                // of the same color and zero thickness.
                _targetMarker = new Border();
                c = Windows.UI.Color.FromArgb(255, 127, 127, 127);
                _targetMarker.Background = GetMarkerBrush(c);
                _targetMarker.BorderBrush = (new SolidColorBrush(c));
                _targetMarker.BorderThickness = new Thickness(0);
                _targetMarker.CornerRadius = new CornerRadius(0);
                _targetMarkerParent = new Border();
                _targetMarkerParent.Child = _targetMarker;
                _canvas.Children.Add(_targetMarkerParent);
                _targetMarkerParent.Visibility = Visibility.Visible;

                // Created again for each drag, with the new canvas as its child.
                _popup = new Popup();
                _popup.Child = _canvas;
            }

            // Reopened on every move; setting IsOpen to true again while it is open is harmless.
            _popup.IsOpen = true;

            // Moves the marker to the pointer position in canvas coordinates.
            _targetMarkerParent.SetValue(Canvas.LeftProperty, position.X);
            _targetMarkerParent.SetValue(Canvas.TopProperty, position.Y);
            _targetMarker.Child = tree;

            // When the dragged item is the padded one, the gap is left out of its height. Example:
            // desired height 80 gives 30; desired height 40 would give -10, so the full 40 is
            // used.
            if (_changedItem == draggedItem)
            {
                _targetMarker.Height = _changedItem == draggedItem ? (draggedItem.DesiredSize.Height - _topOffset) > 0 ? draggedItem.DesiredSize.Height - _topOffset : draggedItem.DesiredSize.Height : draggedItem.DesiredSize.Height;
            }
            // UIElement headers are measured through the preview tree with unlimited space to get
            // their width; other headers use the dragged item's desired width.
            if (draggedItem != null && draggedItem.Header is UIElement)
            {
                //get the desired width of the tree template
                tree.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                _targetMarker.Width = tree.DesiredSize.Width;
            }
            else
            {
                _targetMarker.Width = draggedItem.DesiredSize.Width;
            }
        }

        /// <summary>
        /// Builds a top-to-bottom gradient with three stops that share the color's RGB values.
        /// </summary>
        private Brush GetMarkerBrush(Color c)
        {
            LinearGradientBrush brush = new LinearGradientBrush();
            brush.StartPoint = new Point(0, 0);
            brush.EndPoint = new Point(0, 1);
            for (int i = 0; i < 3; i++)
            {
                GradientStop stop = new GradientStop();
                // The alpha is i*(2-i)*50+50, which gives 50, 100 and 50 for i = 0, 1 and 2.
                stop.Color = Color.FromArgb((byte)(i * (2 - i) * 50 + 50), c.R, c.G, c.B);
                brush.GradientStops.Add(stop);
            }

            return brush;
        }
        #endregion

        #region ** Drag scrolling

        private const int AutoScrollEdge = 5;
        /// <summary>
        /// Pixels scrolled per tick; it is also the width of the edge band where scrolling starts.
        /// </summary>
        private const int AutoScrollStep = 10;
        /// <summary>
        /// Milliseconds between scroll ticks, used as the storyboard duration.
        /// </summary>
        private const int AutoScrollDelay = 120;
        /// <summary>
        /// An empty storyboard used as a timer; its Completed handler calls PerformAutoScroll,
        /// which starts it again while scrolling still moves the view.
        /// </summary>
        Storyboard _sbScroll

        ;
        /// <summary>
        /// Last drag-move arguments, reused when a scroll tick checks the drop target again.
        /// </summary>
        private C1DragDeltaEventArgs _lastDragDeltaEvents;
        /// <summary>
        /// Pointer position relative to the ScrollViewer from the last drag move; scroll ticks
        /// reuse it while the pointer stays still.
        /// </summary>
        private Point _relativeToScrollPt;
        /// <summary>
        /// Target point nudged by ApplyOffset after each scroll.
        /// </summary>
        private Point _targetPoint;

        /// <summary>
        /// Scrolls by one step when the pointer is inside a 10-pixel band at an edge. Example: in a
        /// 300-high viewer, Y 5 scrolls up 10, Y 295 scrolls down 10, and Y 150 does nothing. After
        /// a scroll, the drop target is worked out again.
        /// </summary>
        private void PerformAutoScroll()
        {
            // Both values are clamped at zero, so a negative step could not reverse the direction.
            int step = Math.Max(0, AutoScrollStep);
            int step2 = Math.Max(0, AutoScrollStep);
            Point offsetDelta = new Point(0, 0);

            var scroller = ScrollViewer;
            var relativeToScrollPt = _relativeToScrollPt;

            // Points left of or above the viewer do nothing; they are handled by the viewport
            // check in the drag handlers instead.
            if (relativeToScrollPt.X < 0
                || relativeToScrollPt.Y < 0)
            {
                return;
            }

            // Horizontal - when mouse is <step> inside the left/right edges, scroll by <step> in that direction
            offsetDelta.X = relativeToScrollPt.X < step && relativeToScrollPt.X > 0 ? -step2 : relativeToScrollPt.X >= scroller.ActualWidth - step && relativeToScrollPt.X < scroller.ActualWidth
                ? step2 : 0;
            // Vertical - when mouse is <step> inside the top/bottom edges, scroll by <step> in that direction
            offsetDelta.Y = relativeToScrollPt.Y < step && relativeToScrollPt.Y > 0 ? -step2 : relativeToScrollPt.Y > scroller.ActualHeight - step && relativeToScrollPt.Y < scroller.ActualHeight
                ? step2 : 0;


            // With the pointer away from every edge, neither scrolling nor a new target check
            // happens.
            if (offsetDelta.X != 0 || offsetDelta.Y != 0)
            {
                // The storyboard is started only when the offset really changed, so the loop stops
                // by itself at the scroll limits.
                if (ApplyOffset(offsetDelta, scroller))
                {
                    // Storyboard scroll
                    if (_sbScroll == null)
                    {
                        // Make sure the duration is at least zero
                        int d = Math.Max(0, AutoScrollDelay);

                        // Created once; Begin restarts the same storyboard on every tick.
                        _sbScroll = new Storyboard();
                        _sbScroll.Duration = new Duration(TimeSpan.FromMilliseconds(d));
                        _sbScroll.Completed += _sbScroll_Completed;
                    }

                    _sbScroll.Begin();
                }

                // Content moved under a still pointer, so the target is found again from the
                // marker's position in root coordinates.
                var args = _lastDragDeltaEvents.OriginalEventArgs;
                var rootVisual = this.C1GetRootVisual();
                var relativeToTarget = _targetMarkerParent.TransformToVisual(rootVisual).Transform(new Point(0, 0));
                // The node under the marker's top-left corner becomes the candidate, and the old
                // gap is removed before the new target is processed.
                var newTarget = GetNode(relativeToTarget);
                if (_changedItem != null)
                {
                    Thickness oldPadding = _changedItem.Padding;
                    oldPadding.Top = (oldPadding.Top - _topOffset) <= 0 ? 0 : (oldPadding.Top - _topOffset);
                    _changedItem.UpdatePaddingForChangedItem(oldPadding);
                }
                ProcessTargetItemAction(_lastDragDeltaEvents, newTarget, _sourceItem);
            }
        }

        /// <summary>
        /// Check if the mouse is outside of sight
        /// </summary>
        private bool IsOutOfViewPort(Point targetPoint)
        {
            // Only the vertical axis is checked: Y at or below 0, or past the viewer's height,
            // counts as outside. Without a ScrollViewer the answer is false.
            if (ScrollViewer != null)
            {
                if (targetPoint.Y <= 0 || targetPoint.Y > ScrollViewer.ActualHeight)
                {
                    return true;
                }
            }
            return false;
        }


        void _sbScroll_Completed(object sender, object e)
        {
            // Added the following code to ensure that the task of auto scroll
            // is always being done whenever we drag with mouse !
            if (ScrollViewer != null)
            {
                // Ticks go on only while the content can scroll; PerformAutoScroll then decides
                // whether the pointer is still in an edge band.
                if (ScrollViewer.ScrollableHeight != 0 || ScrollViewer.ScrollableWidth != 0)
                {
                    PerformAutoScroll();
                }
            }
        }

        /// <summary>
        /// Adds the delta to the current offsets and clamps them to the scrollable range. Example:
        /// vertical offset 5 and delta -10 gives -5, clamped to 0. Returns true only when the view
        /// actually moves.
        /// </summary>
        private bool ApplyOffset(Point delta, ScrollViewer scroller)
        {
            Point oldViewLoc = new Point(scroller.HorizontalOffset, scroller.VerticalOffset);
            Point newViewLoc = oldViewLoc;

            newViewLoc.X += delta.X;
            newViewLoc.Y += delta.Y;


            // Cap viewport
            newViewLoc.X = Math.Max(0, Math.Min(scroller.ScrollableWidth, newViewLoc.X));
            // Clamping keeps the request within the range ChangeView can scroll to.
            newViewLoc.Y = Math.Max(0, Math.Min(scroller.ScrollableHeight, newViewLoc.Y));


            // Once both clamped values equal the current offsets, false is returned, which ends
            // the scroll loop.
            if (scroller.VerticalOffset != newViewLoc.Y ||
               scroller.HorizontalOffset != newViewLoc.X)
            {
                // The last argument turns off animation, so the offset is applied at once and the
                // next tick sees the new value.
                scroller.ChangeView((double?)newViewLoc.X, (double?)newViewLoc.Y, null, true);

                // Update the scroll-relative position so that the target doesn't re-compute as
                // the mouse stays still while the scroll is happening !
                _targetPoint.X = _targetPoint.X + 10;
                _targetPoint.Y = _targetPoint.Y + 10;
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// A node cannot be dropped onto itself or onto any of its descendants.
        /// </summary>
        private bool IsValidTarget(C1HierarchicalPresenter source, C1HierarchicalPresenter target)
        {
            return source != null && target != null && !(source.IsAncestorOf(target)) && source != target;
        }

        private C1TreeViewItem TreeViewItemFromItem(object item)
        {
            C1TreeViewItem tvItem = item as C1TreeViewItem;
            // An item that is its own container is returned directly; otherwise the generator is
            // asked, and it gives null when no container exists yet.
            return (tvItem != null) ? tvItem : (C1TreeViewItem)ItemContainerGenerator.ContainerFromItem(item);
        }

        private C1TreeViewItem TreeViewItemFromIndex(int index)
        {
            // Any index outside the item range gives null, so callers can pass -1 for an empty
            // list.
            return (index < Items.Count && index >= 0) ? TreeViewItemFromItem(Items[index]) : null;
        }

        private ItemPosition GetItemPositionFromIndex(int itemIndex)
        {
            ItemPosition position = ItemPosition.Normal;

            // One item is always Exclusive. Otherwise index 0 is Root, the last index is Last, and
            // everything else, including -1 for an item not found, is Normal.
            if (Items.Count == 1)
            {
                position = ItemPosition.Exclusive;
            }
            else if (itemIndex == 0)
            {
                position = ItemPosition.Root;
            }
            else if (itemIndex == (Items.Count - 1))
            {
                position = ItemPosition.Last;
            }
            return position;
        }

        /// <summary>
        /// Positions by the item's index in the top-level Items only.
        /// </summary>
        private ItemPosition GetItemPositionFromItem(object item)
        {
            return GetItemPositionFromIndex(Items.IndexOf(item));
        }

        /// <summary>
        /// Follows a path of child indexes from the root. Example: [2, 0] goes to the third
        /// top-level container and then to its first child. Returns false when the path does not
        /// lead to a tree item, and the caller then clears the buffer.
        /// </summary>
        private bool FindItem(List<int> indexes)
        {
            int count = indexes.Count;
            int i = 0;
            ItemsControl itemsControl = this;
            // The walk stops early when a container is missing or is not an ItemsControl, leaving
            // itemsControl null.
            while (i < count && itemsControl != null)
            {
                itemsControl = itemsControl.ContainerFromIndex(indexes[i]) as ItemsControl;
                i++;
            }

            // Only a tree item at the end of the path counts as found; a shorter path that ends on
            // the tree itself gives false.
            C1TreeViewItem tvItem = itemsControl as C1TreeViewItem;
            if (tvItem != null)
            {
                C1TreeViewItem parent = tvItem.ParentItem;
                // The found item is selected when it is a root item or its parent is expanded. Once
                // the item is found, true is returned either way, so the search buffer is kept.
                if (parent == null || parent.IsExpanded)
                {
                    tvItem.IsSelected = true;
                    return true;
                }
                else
                    return true;
            }

            return false;
        }

        #endregion
    }
} 
