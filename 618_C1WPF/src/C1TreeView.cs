/*
 * Provides a WPF tree view on top of C1HierarchicalPresenter. It adds single, multiple and
 * extended selection, keyboard navigation with type-ahead search, in-place editing, single-branch
 * expansion and drag-and-drop of items. Selection works on positions in a flattened item list
 * (_itemList): those indexes go to a C1RangeSelectionManager, and its SelectionChanged callback
 * rebuilds SelectedItems and SelectedItem and then raises the public SelectionChanged event.
 * Dragging inside the tree runs through a C1DragDropManager that shows drop-line and drop-arrow
 * markers, while data arriving from elsewhere goes through the WPF drag-and-drop overrides. With
 * IsVirtualizing set, the control installs C1TreeViewPanel item panels, binds its offsets to the
 * template ScrollViewer, and navigates by index paths that are brought into view one level at a
 * time. Event hookups are removed and added again on every Loaded, and removed on Unloaded.
 */
using C1.Util.Licensing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Automation.Peers;

namespace C1.WPF
{
    /// <summary>
    /// Represents a control that displays hierarchical data in a tree structure that has items that can expand and collapse.
    /// </summary>
    [System.ComponentModel.LicenseProvider]
    [StyleTypedProperty(Property = "ScrollBarStyle", StyleTargetType = typeof(ScrollBar))]
    [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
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
        /// Cached automation peer, so repeated calls from the automation system return the same
        /// peer object once the factory has produced one.
        /// </summary>
        private AutomationPeer _peer = null;
        /// <summary>
		/// Gets the layout information for a provider control.
		/// </summary>
		/// <returns>An instance of the C1TreeViewPeer class that contains layout information for the C1TreeView control.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The factory is asked again on each call while it keeps returning null; in that case
            // a fresh base peer is returned every time instead of a cached one.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TreeView));
            }
            return _peer == null ? base.OnCreateAutomationPeer() : _peer;
        }

        /// <summary>
        /// Maps IsFocused onto the FocusStates visual state group. The IsFocused change callback
        /// calls it with transitions, while Loaded and OnApplyTemplate call it without them so the
        /// initial state is applied at once rather than animated.
        /// </summary>
        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            if (IsFocused)
            {
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
            }
        }

        #region public members: DragDropArrowMarker,DragDropLineMarker
        /// <summary>
        /// Returns the template part "DropArrow" after OnAfterApplyTemplate has moved it onto the
        /// drag-drop manager's canvas; it is null until a template containing that part has been
        /// applied.
        /// </summary>
        public FrameworkElement DragDropArrowMarker
        {
            get { return _dropArrow; }
        }
        /// <summary>
        /// Returns the template part "DropLine", moved onto the drag-drop canvas in the same way as
        /// the arrow marker; null before the template is applied or when the template lacks it.
        /// </summary>
        public FrameworkElement DragDropLineMarker
        {
            get { return _dropLine; }
        }
        #endregion

        #region public propeties: "AutoSearchResetDelay"
        /// <summary>
        /// Identifies the <see cref="AutoSearchResetDelay"/> dependency property.
        /// Set a time delay between key pressed and AutoSearchBufferChanged. The default delay is 400ms.
        /// </summary>
        public static readonly DependencyProperty AutoSearchResetDelayProperty = DependencyProperty.Register("AutoSearchResetDelay", typeof(int),
          typeof(C1TreeView), new PropertyMetadata(400));

        /// <summary>
        /// Negative delays are clamped to zero, so setting -50 stores 0; with a zero delay every
        /// key press counts as a pause in OnKeyDown and clears the search buffer before the new
        /// character is added.
        /// </summary>
        private void SetAutoSearchResetDelayValue(int value)
        {
            SetValue(AutoSearchResetDelayProperty, Math.Max(0, value));
        }

        /// <summary>
        /// Gets or sets a Time delay between key pressed and 
        /// AutoSearchBufferChanged.
        /// </summary>
        public int AutoSearchResetDelay
        {
            get
            {
                return (int)GetValue(AutoSearchResetDelayProperty);
            }
            set
            {
                SetAutoSearchResetDelayValue(value);
            }
        }
        #endregion

        #region public properties: ScrollViewer
        /// <summary>
        /// Exposes the template's "Scroll" part; it is null until OnApplyTemplate finds it, and
        /// Viewport, PageUp/PageDown scrolling and the virtualized navigation all read the offsets
        /// and viewport size from it.
        /// </summary>
        internal ScrollViewer ScrollViewer
        {
            get { return _elementScroll; }
        }
        #endregion

        #region public properties: Panel
        /// <summary>
        /// The items host is looked up lazily and cached in _panel only when it is a
        /// C1TreeViewPanel; if the lookup fails, _panel stays null and the lookup is repeated on
        /// the next access.
        /// </summary>
        protected internal C1TreeViewPanel Panel
        {
            get
            {
                if (_panel == null)
                {
                    // On the first successful lookup the viewport is refreshed at once, so a panel
                    // found after the scroll offsets have already changed is measured against the
                    // current scroll position.
                    _panel = this.GetItemsHost(true) as C1TreeViewPanel;
                    if (_panel != null) UpdateViewport();
                }
                return _panel;
            }
        }
        #endregion

        #region public property: IsVirtualizing
        /// <summary>
        /// Identifies the <see cref="IsVirtualizing"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsVirtualizingProperty
            = DependencyProperty.Register("IsVirtualizing",
            typeof(bool), typeof(C1TreeView), new PropertyMetadata(false));
        /// <summary>
        /// Gets or sets a value indicating whether the items in its C1TreeView control are virtualized.
        /// </summary>
        public bool IsVirtualizing
        {
            get
            {
                return (bool)GetValue(IsVirtualizingProperty);
            }
            set
            {
                SetValue(IsVirtualizingProperty, value);
            }
        }
        #endregion

        #region internal members: 
        
        internal Size? ItemSize = null;

        /// <summary>
        /// Internal mirror of the ScrollViewer's vertical offset, bound to it in
        /// InitializeScrollViewerPart; every change invalidates the panel's measure through
        /// OnVerticalOffsetChanged, so a virtualizing panel can realize the rows for the new scroll
        /// position.
        /// </summary>
        internal static readonly DependencyProperty VerticalOffsetProperty
                = DependencyProperty.Register("VerticalOffset",
                typeof(double), typeof(C1TreeView), new PropertyMetadata(0d, (d, a) => (d as C1TreeView).OnVerticalOffsetChanged()));
        /// <summary>
        /// Horizontal counterpart of VerticalOffsetProperty, bound the same way; its change
        /// callback also ends in UpdateViewport.
        /// </summary>
        internal static readonly DependencyProperty HorizontalOffsetProperty
                = DependencyProperty.Register("HorizontalOffset",
                typeof(double), typeof(C1TreeView), new PropertyMetadata(0d, (d, a) => (d as C1TreeView).OnHorizontalOffsetChanged()));
        #endregion

        #region private fields
        /// <summary>
        /// Created in SetCustomDefaultValues and never replaced; its Canvas hosts the drop markers
        /// and raises the mouse moves that can turn an internal drag into a system drag.
        /// </summary>
        private C1DragDropManager _dragDropManager;
        /// <summary>
        /// Set by HandleDragStart from the drag source; Canvas_MouseMove uses it to start a system
        /// drag-and-drop once the pointer leaves the control.
        /// </summary>
        private C1TreeViewItem _draggingItem;
        private FrameworkElement _dropArrow;
        private FrameworkElement _dropLine;
        /// <summary>
        /// Characters typed since the last pause. It is cleared when the pause reaches
        /// AutoSearchResetDelay, when a search finds nothing, after a virtualized search and after
        /// an exact header match.
        /// </summary>
        private string _searchBuffer = string.Empty;
        /// <summary>
        /// Keeps the selection as integer positions in _itemList; its SelectionChanged event is
        /// what actually updates SelectedItems and SelectedItem.
        /// </summary>
        private C1RangeSelectionManager _selectionManager;
        /// <summary>
        /// DateTime ticks, in 100-nanosecond units, of the previous key press handled while auto
        /// search was active; OnKeyDown compares against it to detect a pause in typing.
        /// </summary>
        private long _lastKeyTicks;
        /// <summary>
        /// Set by single, Ctrl-click and multiple-range selections, read as the fixed end of Shift
        /// ranges, and reset to 0 by ClearSelection().
        /// </summary>
        private Int32 __rangeSelectedItem = 0; // first clicked item index
        /// <summary>
        /// Flattened list of the tree's items, rebuilt by ToList at each selection request; an
        /// item's index here is the identity the selection manager stores, so the list must be
        /// rebuilt before indexes are computed. It is cleared when the control unloads.
        /// </summary>
        private IList<C1TreeViewItem> _itemList;
        /// <summary>
        /// While set, HandleSelectionChange and both ClearSelection overloads return at once, so
        /// selection requests that arrive while one is already being processed are dropped instead
        /// of nested.
        /// </summary>
        private bool _isProcessingSelection; // explicitly used during selection changes
        /// <summary>
        /// Weak references to the items expanded while ExpandMode is Single, used by
        /// CollapseBranches to find the open branch; the references are weak so that containers
        /// dropped by the tree can still be collected.
        /// </summary>
        private IList<WeakReference> _expandedItems;
        /// <summary>
        /// Set while CollapseBranches runs; UnRegisterExpandedItem skips its own removal then,
        /// leaving CollapseBranches to remove the entries it collapses.
        /// </summary>
        private bool _isUpdatingExpandedItems;
        /// <summary>
        /// Becomes true in OnApplyTemplate and goes back to false when a required template part is
        /// missing.
        /// </summary>
        internal bool _isLoaded;
        /// <summary>
        /// Item currently in edit mode, or null. While set, OnKeyDown stops updating the search
        /// buffer and SetSearchTextBoxFocus does not steal focus from the editor.
        /// </summary>
        private C1TreeViewItem _currentEditItem;
        internal ScrollViewer _elementScroll;
        internal const string ScrollElementName = "Scroll";
        internal Grid _elementRoot;
        internal const string RootElementName = "Root";
        /// <summary>
        /// Set by HandleDragOver when the pointer is over the middle half of the target row;
        /// HandleDragDrop then inserts the dragged item as the target's first child instead of as a
        /// sibling.
        /// </summary>
        private bool _isAppendAction;
        /// <summary>
        /// Zero-sized TextBox added to the root grid; focusing it collects typed characters, which
        /// its TextInput handler feeds to the incremental search.
        /// </summary>
        private TextBox _searchTextBox;
        /// <summary>
        /// Shared by the recursive FindItemFromDataSource calls to report that a match was found
        /// deeper down; SearchAndNaigation resets it before each search.
        /// </summary>
        private bool _isSearched = false;
        private C1TreeViewPanel _panel;
        /// <summary>
        /// Position of SelectedItem in _itemList, set by SearchTextFromPrimaryData; the forward
        /// search pass only accepts items whose position is past it.
        /// </summary>
        private int _selectedItemIndex = 0;
        /// <summary>
        /// When false, OnSelectionModePropertyChanged does not raise SelectionModeChanged. Because
        /// the control syncs its own selection manager through that event, the manager's mode would
        /// then stop following the property.
        /// </summary>
        private bool _throwSelectionModeChanged = true;
        #endregion

        /// <summary>
        /// Points the default style key at this type, so WPF applies the theme style registered for
        /// C1TreeView rather than the base class style.
        /// </summary>
        static C1TreeView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TreeView), new FrameworkPropertyMetadata(typeof(C1TreeView)));
        }

        #region public properties: SelectedItem
        /// <summary>
        /// Identifies the <see cref="SelectedItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty
            = DependencyProperty.Register("SelectedItem",
            typeof(C1TreeViewItem), typeof(C1TreeView), null);

        /// <summary>
        /// Gets the selected item.
        /// </summary>
        public C1TreeViewItem SelectedItem
        {
            get { return (C1TreeViewItem)GetValue(SelectedItemProperty); }
            // Written only by _selectionManager_SelectionChanged, which keeps SelectedItem
            // consistent with the range manager's current item.
            private set { SetValue(SelectedItemProperty, value); }
        }
        #endregion

        #region public property: AllowDragDrop
        /// <summary>
        /// Identifies the <see cref="AllowDragDrop"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowDragDropProperty
            = DependencyProperty.Register("AllowDragDrop",
            typeof(bool), typeof(C1TreeView), null);

        /// <summary>
        /// Gets or sets a value indicating whether the nodes in the tree can be drag/drop using mouse/
        /// </summary>
        public bool AllowDragDrop
        {
            get { return (bool)GetValue(AllowDragDropProperty); }
            set { SetValue(AllowDragDropProperty, value); }
        }
        #endregion

        #region public property: AutoSearch
        /// <summary>
        /// Identifies the <see cref="AutoSearch"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoSearchProperty
            = DependencyProperty.Register("AutoSearch",
            typeof(bool), typeof(C1TreeView), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether the incremental search is performed
        /// when users type a key.
        /// </summary>
        public bool AutoSearch
        {
            get { return (bool)GetValue(AutoSearchProperty); }
            set { SetValue(AutoSearchProperty, value); }
        }
        #endregion

        #region public property: KeyboardNavigation
        /// <summary>
        /// Identifies the <see cref="KeyboardNavigation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty KeyboardNavigationProperty
            = DependencyProperty.Register("KeyboardNavigation",
            typeof(bool), typeof(C1TreeView), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether a user can navigate
        /// the nodes in the tree using keyboard.
        /// </summary>
        public bool KeyboardNavigation
        {
            get { return (bool)GetValue(KeyboardNavigationProperty); }
            set { SetValue(KeyboardNavigationProperty, value); }
        }
        #endregion

        #region public property: SelectionMode
        /// <summary>
        /// Identifies the <see cref="SelectionMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty
            = DependencyProperty.Register("SelectionMode",
            typeof(C1SelectionMode), typeof(C1TreeView),
            new PropertyMetadata(C1SelectionMode.Single, OnSelectionModePropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating whether one or multiple nodes 
        /// can be selected within the tree.
        /// </summary>
        public C1SelectionMode SelectionMode
        {
            get { return (C1SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="SelectionMode"/> property changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<C1SelectionMode>> SelectionModeChanged;

        /// <summary>
        /// Raises the public event, to which the control itself subscribes OnSelectionModeChanged
        /// through RegisterSelectionManager. While the control is unloaded that subscription is
        /// removed, and the mode reaches the manager again when initEvents copies it on the next
        /// Loaded.
        /// </summary>
        private static void OnSelectionModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mc = d as C1TreeView;
            Debug.Assert(mc != null);
            // The event is only raised when there is at least one subscriber and the gate field
            // allows it.
            if (mc.SelectionModeChanged != null && mc._throwSelectionModeChanged)
            {
                mc.SelectionModeChanged(mc, new PropertyChangedEventArgs<C1SelectionMode> { OldValue = (C1SelectionMode)e.OldValue, NewValue = (C1SelectionMode)e.NewValue });
            }
        }
        #endregion

        #region public property: SelectedItems
        /// <summary>
        /// Identifies the <see cref="SelectedItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty
            = DependencyProperty.Register("SelectedItems",
            typeof(IList<C1TreeViewItem>), typeof(C1TreeView), null);

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        public IList<C1TreeViewItem> SelectedItems
        {
            // The same List instance, created in SetCustomDefaultValues, is cleared and refilled
            // on every selection change rather than replaced, so references to it held elsewhere
            // see the new contents.
            get { return (IList<C1TreeViewItem>)GetValue(SelectedItemsProperty); }
            private set { SetValue(SelectedItemsProperty, value); }
        }
        #endregion

        #region public property: ExpandOnClick
        /// <summary>
        /// Identifies the <see cref="ExpandOnClick"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandOnClickProperty
            = DependencyProperty.Register("ExpandOnClick",
            typeof(bool), typeof(C1TreeView), null);

        /// <summary>
        /// Gets or sets a value indicating whether to expand an item
        /// when it is clicked.
        /// </summary>
        public bool ExpandOnClick
        {
            get { return (bool)GetValue(ExpandOnClickProperty); }
            set { SetValue(ExpandOnClickProperty, value); }
        }
        #endregion

        #region public property: ExpandMode
        /// <summary>
        /// Identifies the <see cref="ExpandMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandModeProperty
            = DependencyProperty.Register("ExpandMode",
            typeof(ExpandMode), typeof(C1TreeView), 
            new PropertyMetadata(ExpandMode.Multiple, OnExpandModePropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating how branches of the tree expand or collapse.
        /// </summary>
        public ExpandMode ExpandMode
        {
            get { return (ExpandMode)GetValue(ExpandModeProperty); }
            set { SetValue(ExpandModeProperty, value); }
        }

        /// <summary>
        /// Forwards the old value, although OnExpandModeChanged only looks at the new mode.
        /// </summary>
        private static void OnExpandModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mc = d as C1TreeView;
            Debug.Assert(mc != null);
            var oldValue = (ExpandMode)e.OldValue;
            mc.OnExpandModeChanged(oldValue);
        }
        #endregion

        #region public property: ScrollBarStyle
        /// <summary>
        /// Identifies the <see cref="ScrollBarStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBarStyleProperty
            = DependencyProperty.Register("ScrollBarStyle",
            typeof(Style), typeof(C1TreeView), null);

        /// <summary>
        /// Gets or sets a style to override ScrollBar.
        /// </summary>
        public Style ScrollBarStyle
        {
            get { return (Style)GetValue(ScrollBarStyleProperty); }
            set { SetValue(ScrollBarStyleProperty, value); }
        }
        #endregion

        #region public property: AutoScrollMode
        /// <summary>
        /// Identifies the <see cref="AutoScrollMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoScrollModeProperty
            = DependencyProperty.Register("AutoScrollMode",
            typeof(AutoScrollMode), typeof(C1TreeView), 
            new PropertyMetadata(AutoScrollMode.Both));

        /// <summary>
        /// Gets or sets a value indicating when to show scroll-bar.
        /// </summary>
        public AutoScrollMode AutoScrollMode
        {
            get { return (AutoScrollMode)GetValue(AutoScrollModeProperty); }
            set { SetValue(AutoScrollModeProperty, value); }
        }
        #endregion

        #region public property: EditTemplate
        /// <summary>
        /// Identifies the <see cref="EditTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditTemplateProperty
            = DependencyProperty.Register("EditTemplate",
            typeof(DataTemplate), typeof(C1TreeView), null);

        /// <summary>
        /// Gets or sets a template for the selected node.
        /// </summary>
        public DataTemplate EditTemplate
        {
            get { return (DataTemplate)GetValue(EditTemplateProperty); }
            set { SetValue(EditTemplateProperty, value); }
        }
        #endregion

        #region public properties: Lines
        /// <summary>
        /// Identifies the <see cref="LineThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineThicknessProperty
            = DependencyProperty.Register("LineThickness",
            typeof(double), typeof(C1TreeView), new PropertyMetadata(1d));

        /// <summary>
        /// Gets or sets the Stroke thickness of the unindent lines.
        /// </summary>
        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="LineStroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStrokeProperty
            = DependencyProperty.Register("LineStroke",
            typeof(Brush), typeof(C1TreeView), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Gets or sets the color of the unindent lines.
        /// </summary>
        public Brush LineStroke
        {
            get { return (Brush)GetValue(LineStrokeProperty); }
            set { SetValue(LineStrokeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowLines"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowLinesProperty
            = DependencyProperty.Register("ShowLines",
            typeof(bool), typeof(C1TreeView), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets a value indicating whether show the unindent lines.
        /// </summary>
        public bool ShowLines
        {
            get { return (bool)GetValue(ShowLinesProperty); }
            set { SetValue(ShowLinesProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="LineDashArray"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LineDashArrayProperty
            = DependencyProperty.Register("LineDashArray",
            typeof(DoubleCollection), typeof(C1TreeView), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a collection of Double values that indicates the pattern of dashes and gaps that is used to outline the lines.
        /// </summary>
        public System.Windows.Media.DoubleCollection LineDashArray
        {
            get { return (System.Windows.Media.DoubleCollection)GetValue(LineDashArrayProperty); }
            set { SetValue(LineDashArrayProperty, value); }
        }
        #endregion

        #region public properties: Cues
        /// <summary>
        /// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty
            = DependencyProperty.Register("FocusCuesVisibility",
            typeof(Visibility), typeof(C1TreeView),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Gets or sets a value that indicates whether the tree item displays focus cues.
        /// </summary>
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty
            = DependencyProperty.Register("DisabledCuesVisibility",
            typeof(Visibility), typeof(C1TreeView),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Gets or sets a value that indicates whether the tree item cues when it is disabled.
        /// </summary>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }
        #endregion

        #region public properties: IsFocused

        /// <summary>
        /// Identifies the <see cref="IsFocused"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty
            = DependencyProperty.Register("IsFocused", typeof(bool),
            typeof(C1TreeView), new PropertyMetadata(OnIsFocusedPropertyChanged));

        /// <summary>
        /// Gets a value that indicates whether the control has the input focus.
        /// </summary>
        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var mc = d as C1TreeView;
            Debug.Assert(mc != null);

            mc.ChangeVisualStateFocus(true);
        }
        #endregion

        #region public properties: Validation

        /// <summary>
        /// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationDecoratorStyleProperty
            = DependencyProperty.Register("ValidationDecoratorStyle",
        typeof(Style), typeof(C1TreeView), null);

        /// <summary>
        /// Gets or sets a style to override C1ValidationDecorator.
        /// </summary>
        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        #endregion

        #region public properties: MouseOverBrush

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty
            = DependencyProperty.Register("MouseOverBrush",
        typeof(Brush), typeof(C1TreeView), null);

        /// <summary>
        /// Gets a brush to fill the tree item when the mouse hovers over it.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        #endregion

        #region public properties: SelectedBackground

        /// <summary>
        /// Identifies the <see cref="SelectedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty
            = DependencyProperty.Register("SelectedBackground",
        typeof(Brush), typeof(C1TreeView), null);

        /// <summary>
        /// Gets a brush to fill the background of the selected tree item.
        /// </summary>
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        #endregion

        #region public events: DragStart, DragOver, DragDrop
        
        public event DragDropEventHandler DragStart;

        /// <summary>
        /// Attached to the drag-drop manager's DragStart. With AllowDragDrop off, it sets the
        /// effect to None and returns without raising the public event. Otherwise it raises
        /// DragStart, whose subscribers include the control's own HandleDragStart, added on Loaded.
        /// </summary>
        protected virtual void OnDragStart(object source, DragDropEventArgs e)
        {
            if (!AllowDragDrop)
            {
                e.Effect = DragDropEffect.None;
                return;
            }

            if (DragStart != null)
            {
                DragStart(source, e);
            }
        }

        public event DragDropEventHandler DragOver;

        /// <summary>
        /// Same gate as OnDragStart for the manager's DragOver; when dragging is allowed,
        /// subscribers such as HandleDragOver decide the effect and place the markers.
        /// </summary>
        protected virtual void OnDragOver(object source,
          DragDropEventArgs e)
        {
            if (!AllowDragDrop)
            {
                e.Effect = DragDropEffect.None;
                return;
            }

            if (DragOver != null)
            {
                DragOver(source, e);
            }
        }

        public event DragDropEventHandler DragDrop;

        /// <summary>
        /// Same gate for the manager's DragDrop; when dragging is allowed, the public event lets
        /// HandleDragDrop or user handlers perform the move.
        /// </summary>
        protected virtual void OnDragDrop(object source, DragDropEventArgs e)
        {
            if (!AllowDragDrop)
            {
                e.Effect = DragDropEffect.None;
                return;
            }

            if (DragDrop != null)
            {
                DragDrop(source, e);
            }
        }
        #endregion

        #region public events: SelectionChanged, SelectionChanging
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Occurs before the selection changes; the change can be cancelled.
        /// </summary>
        public event SelectionChangingEventHandler SelectionChanging;
        #endregion

        #region public events: ItemClick

        /// <summary>
        /// Occurs when an item is clicked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClick;

        /// <summary>
        /// Raises the <see cref="ItemClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.WPF.SourcedEventArgs"/> 
        /// that contains the event data.</param>
        protected internal virtual void OnItemClick(SourcedEventArgs e)
        {
            if (ItemClick != null) ItemClick(this, e);
        }

        /// <summary>
        /// Occurs when an item is expanding.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemExpanding;

        /// <summary>
        /// Raises the <see cref="ItemExpanding"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.WPF.SourcedEventArgs"/>
        /// that contains the event data.</param>
        protected internal virtual void OnItemExpanding(SourcedEventArgs e)
        {
            if (ItemExpanding != null) ItemExpanding(this, e);
        }

        /// <summary>
        /// Occurs when an item is expanded.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemExpanded;

        /// <summary>
        /// Raises the <see cref="ItemExpanded"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.WPF.SourcedEventArgs"/>
        /// that contains the event data.</param>
        protected internal virtual void OnItemExpanded(SourcedEventArgs e)
        {
            if (ItemExpanded != null) ItemExpanded(this, e);
        }

        /// <summary>
        /// Occurs when an item is collapsing.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemCollapsing;

        /// <summary>
        /// Raises the <see cref="ItemCollapsing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.WPF.SourcedEventArgs"/>
        /// that contains the event data.</param>
        protected internal virtual void OnItemCollapsing(SourcedEventArgs e)
        {
            if (ItemCollapsing != null) ItemCollapsing(this, e);
        }

        /// <summary>
        /// Occurs when an item is collapsed.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemCollapsed;

        /// <summary>
        /// Raises the <see cref="ItemCollapsed"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.WPF.SourcedEventArgs"/>
        /// that contains the event data.</param>
        protected internal virtual void OnItemCollapsed(SourcedEventArgs e)
        {
            if (ItemCollapsed != null) ItemCollapsed(this, e);
        }
        #endregion

        #region public events: AutoSearchBufferChanged
        /// <summary>
        /// Occurs when a user typed a key.
        /// </summary>
        public event EventHandler<AutoSearchBufferChangedEventArgs> AutoSearchBufferChanged;

        /// <summary>
        /// Raises the <see cref="AutoSearchBufferChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.WPF.AutoSearchBufferChangedEventArgs"/>
        /// that contains the event data.</param>
        protected internal virtual void OnAutoSearchBufferChanged(AutoSearchBufferChangedEventArgs e)
        {
            // The event is suppressed while AutoSearch is off. SearchAndNaigation reads the
            // argument's Indexes afterwards, so a handler can answer the search by supplying an
            // index path.
            if (AutoSearchBufferChanged != null && AutoSearch)
                 AutoSearchBufferChanged(this, e);
        }
        #endregion

        #region private members: event handlers
        #region public override members: OnItemChanged

        /// <summary>
        /// Keeps selection and connecting-line positions in step with the top-level item collection
        /// and wires newly added presenters to this tree.
        /// </summary>
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            // Any existing selection is dropped outside design mode, because the selection manager
            // stores positions in the flattened list and those shift when items are added or
            // removed.
            if (!PlatformIndependent.IsInDesignMode(this))
            {
                ResetSelection();
            }
            // After a removal every top-level container gets its Position recalculated. Removing
            // the last of three items, for example, leaves index 1 as the new Last, so its
            // connecting line ends correctly.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    var container = TreeViewItemFromIndex(i as int? ?? -1);
                    if (container != null)
                    {
                        container.Position = GetItemPositionFromIndex(i);
                    }
                }
            }
            // Added items that are presenters themselves are initialized with this tree as both
            // owner and parent.
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    var node = item as C1HierarchicalPresenter;
                    if (node != null)
                    {
                        node.InitializePresenter(this, this);
                    }
                }
            }

            // A Reset, such as Items.Clear or a replaced source, clears the selection through the
            // unconditional overload.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                ClearSelection();
            }
        }

        /// <summary>
        /// Clears only when the manager currently holds a selection, so an empty selection is left
        /// untouched.
        /// </summary>
        internal void ResetSelection()
        {
            if (_selectionManager != null && _selectionManager.SelectedItems.Count != 0)
            {
                ClearSelection();
            }
        }

        /// <summary>
        /// Key presses with Ctrl or Shift held are ignored here entirely. Otherwise the pause check
        /// below runs first, and the key is then handled as navigation.
        /// </summary>
        internal void OnKeyDown(C1KeyEventArgs e)
        {
            if (!KeyboardUtil.Ctrl && !KeyboardUtil.Shift)
            {
                if (AutoSearch && _currentEditItem == null)
                {
                    // reset the search buffer when the user paused typing
                    long ticks = DateTime.Now.Ticks;
                    // Example with the default delay of 400: a key 250 ms after the previous one
                    // keeps the buffer, so "a" then "b" searches for "ab"; a key 500 ms later
                    // clears it and starts a new search.
                    TimeSpan elapsed = new TimeSpan(ticks - _lastKeyTicks);
                    _lastKeyTicks = ticks;
                    if (elapsed.TotalMilliseconds >= AutoSearchResetDelay)
                    {
                        _searchBuffer = string.Empty;
                    }
                }
                HandleKey(e);
            }
        }

        /// <summary>
        /// Called with the hidden text box's new text. It appends that text to the buffer, offers
        /// the buffer to AutoSearchBufferChanged, and then runs the search with whichever index
        /// path applies.
        /// </summary>
        private void SearchAndNaigation(string keyString)
        {
            _isSearched = false;
            if (AutoSearch)
            {
                _searchBuffer += keyString;
                var args = new AutoSearchBufferChangedEventArgs(_searchBuffer);
                OnAutoSearchBufferChanged(args);
                List<int> indexes;
                // With no handler attached, a virtualizing tree computes its own index path from
                // the item data; in every other case the handler's Indexes are used, which may be
                // null.
                if (AutoSearchBufferChanged == null && IsVirtualizing)
                {
                    indexes = SearchTextFromPrimaryData(_searchBuffer);
                }
                else
                {
                    indexes = args.Indexes;
                }
                // A failed search clears the buffer, so the next key starts a new prefix instead
                // of extending one that cannot match.
                bool found = PerformAutoSearch(_searchBuffer, indexes);
                if (!found)
                {
                    _searchBuffer = string.Empty;
                }
                // Emptying the text box means its Text holds only the characters of the next input
                // when OnSearchTextBoxTextInput runs again.
                _searchTextBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Translates navigation and editing keys into a target node, then selects it. A null
        /// target means the action happened in place, such as an expand or collapse, and the
        /// selection stays as it is.
        /// </summary>
        private void HandleKey(C1KeyEventArgs e)
        {
            if (!KeyboardNavigation)
                return;

            // With no selection, the event's source item, or its nearest C1TreeViewItem ancestor,
            // is focused and selected first, so arrow keys work from the item the user interacted
            // with.
            C1TreeViewItem node = SelectedItem;
            if (node == null)
            {
                node = e.Args.OriginalSource as C1TreeViewItem;
                if (node == null)
                {
                    var element = e.Args.OriginalSource as FrameworkElement;
                    node = VTreeHelper.GetParentOfType(element, typeof(C1TreeViewItem)) as C1TreeViewItem;
                }
                if (node != null)
                {
                    node.Focus();
                    node.IsSelected = true;
                }
            }

            bool handled = false;
            // Keys are acted on only when the current node is enabled and visible; otherwise the
            // event is left unhandled.
            if (node != null && node.IsEnabled && node.Visibility == Visibility.Visible)
            {
                switch (e.Key)
                {
                    case Key.Down:
                        node = node.NextVisibleNode;
                        handled = true;
                        break;
                    case Key.Up:
                        node = node.PrevVisibleNode;
                        handled = true;
                        break;
                    case Key.Right:
                        // Right expands a collapsed node that has children and keeps the
                        // selection; on an expanded node or a leaf it moves to the next visible
                        // node instead.
                        if (!node.IsExpanded && node.Items.Count > 0)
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
                    // Add only expands; unlike Right it never moves the selection.
                    case Key.Add:
                        if (!node.IsExpanded && node.Items.Count > 0)
                        {
                            node.Expand();
                            node = null;
                        }
                        handled = true;
                        break;
                    // Left collapses an expanded node; on a collapsed node it moves to the parent
                    // item, which is null for top-level nodes, so the selection then stays put.
                    case Key.Left:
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
                    case Key.Subtract:
                        if (node.IsExpanded)
                        {
                            node.Collapse();
                            node = null;
                        }
                        handled = true;
                        break;
                    // A virtualizing tree may have no containers for the first rows, so Home is
                    // delegated to an index-based jump; otherwise the loop walks PrevVisibleNode
                    // until none is left.
                    case Key.Home:
                        if (IsVirtualizing)
                        {
                            HandleHomeKey();
                            return;
                        }
                        for (var prevNode = node.PrevVisibleNode; prevNode != null; prevNode = prevNode.PrevVisibleNode)
                        {
                            node = prevNode;
                        }
                        handled = true;
                        break;
                    // End mirrors Home: index-based when virtualizing, otherwise a walk along
                    // NextVisibleNode to the last visible node.
                    case Key.End:
                        if (IsVirtualizing)
                        {
                            HandleEndKey();
                            return;
                        }
                        for (var nextNode = node.NextVisibleNode; nextNode != null; nextNode = nextNode.NextVisibleNode)
                        {
                            node = nextNode;
                        }
                        handled = true;
                        break;
                    // Moves by as many visible nodes as fit in the viewport, starting from the
                    // height of the current node. Example: viewport 100 and rows of 20 give 20,
                    // 40, 60, 80, 100; the next row would make 120, so the selection moves four
                    // rows.
                    case Key.PageUp:
                    case Key.PageDown:
                        {
                            // move by as many nodes as fit in the viewport
                            double height = node.Bounds.Height;
                            double viewportHeight = _elementScroll.ViewportHeight;
                            while (true)
                            {
                                C1TreeViewItem pageNode = e.Key == Key.PageUp ? node.PrevVisibleNode : node.NextVisibleNode;
                                // The loop stops at the end of the list or before the first node
                                // that would overflow the viewport, so the target stays inside one
                                // page.
                                if (pageNode == null || height + pageNode.Bounds.Height > viewportHeight)
                                {
                                    break;
                                }
                                height += pageNode.Bounds.Height;
                                node = pageNode;
                            }
                            // A virtualizing panel also scrolls explicitly. In the example above,
                            // PageUp scrolls up by 100, and PageDown scrolls down by 100 minus the
                            // target row's 20, which is 80.
                            if (IsVirtualizing)
                            {
                                if (e.Key == Key.PageUp)
                                {
                                    ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset - height);
                                }
                                else
                                {
                                    ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + (height - node.Bounds.Height));
                                }
                            }
                            handled = true;
                            break;
                        }
                    // F2 starts editing only when an EditTemplate is set; Enter commits and Escape
                    // cancels the current edit, and both move focus back to the edited item.
                    case Key.F2:
                        StartEditing(node);
                        handled = true;
                        break;
                    case Key.Enter:
                        FinishEditing(false, true);
                        handled = true;
                        break;
                    case Key.Escape:
                        FinishEditing(true, true);
                        handled = true;
                        break;
                    // The context-menu key is marked handled without moving the selection.
                    case Key.Apps:
                        handled = true;
                        break;
                    // Any other key leaves the event unhandled, so it can reach other handlers.
                    default:
                        return;
                }

                // For a virtualizing tree, selecting the target is queued on the dispatcher, so it
                // runs after the scrolling requested above instead of inside this key handler.
                if (IsVirtualizing)
                {
                    if (node != null)
                    {
                        PlatformIndependent.BeginInvoke(this.Dispatcher, new Action(() =>
                        {
                            node.IsSelected = true;
                        }));
                    }
                }
                else if (node != null)
                {
                    node.IsSelected = true;
                }
                // The event is marked handled only for the keys matched above; the target may have
                // been selected even when the event stays unhandled.
                e.Handled = handled;
            }
        }

        /// <summary>
        /// Constructor-time setup: licensing, keyboard handling for text boxes, mouse-over
        /// tracking, the drag-drop and selection managers, and the Loaded/Unloaded hookups that
        /// keep event subscriptions from piling up.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            LicenseHelper.License(typeof(C1TreeView), this);
            IsTabStop = true;
            // Registered with handledEventsToo, so keys already handled by a focused TextBox still
            // reach HandleKey. That lets the hidden search box, or an editor, keep arrow
            // navigation and Enter/Escape working.
            AddHandler(KeyDownEvent, new KeyEventHandler((s, e) =>
            {
                System.Windows.FrameworkElement ele = PlatformIndependent.GetKeyboardFocusedElement();
                if (ele != null && ele is TextBox)
                {
                    HandleKey(new C1KeyEventArgs(e));
                }
            }), true);

            // ForceMouseOver follows the pointer entering and leaving the control.
            this.MouseEnter += (s, e) => ForceMouseOver = true;
            this.MouseLeave += (s, e) => ForceMouseOver = false;

            _dragDropManager = new C1DragDropManager();
            // SelectedItems is created before any selection can happen, because the selection
            // callback clears and refills this list rather than creating a new one.
            SelectedItems = new List<C1TreeViewItem>();
            // Assigned before the selection manager exists. The manager receives the mode when
            // initEvents copies SelectionMode on Loaded, and later through OnSelectionModeChanged.
            SelectionMode = C1SelectionMode.Single;
            // The manager is subscribed right away so selection works before Loaded; the Loaded
            // handler unhooks it and subscribes it again.
            _selectionManager = new C1RangeSelectionManager();
            RegisterSelectionManager(true);
            _expandedItems = new List<WeakReference>();

            // Hooks the drag-drop manager, the built-in drag handlers and the selection manager,
            // and pushes the current SelectionMode into the manager.
            Action initEvents = () =>
            {
                RegisterDragDropManager(true);
                DragDrop += HandleDragDrop;
                DragOver += HandleDragOver;
                DragStart += HandleDragStart;
                RegisterSelectionManager(true);
                _selectionManager.SelectionMode = SelectionMode;
            };
            // Undoes initEvents, forgets tracked expanded items and the flattened list, and
            // commits any edit in progress, so an unloaded tree does not keep stale containers.
            Action unhookEvents = () =>
            {
                RegisterDragDropManager(false);
                DragDrop -= HandleDragDrop;
                DragOver -= HandleDragOver;
                DragStart -= HandleDragStart;
                RegisterSelectionManager(false);
                if (_expandedItems != null)
                {
                    _expandedItems.Clear();
                };
                if (_itemList != null)
                {
                    _itemList.Clear();
                };

                FinishEditing(false, true);
            };

            // Unhooking before hooking means a control that is loaded several times, for example
            // after being moved in the visual tree, keeps exactly one subscription of each
            // handler.
            Loaded += (a, b) =>
            {
                unhookEvents();
                initEvents();
            };

            Unloaded += (a, b) =>
            {
                unhookEvents();
            };

            InitializePresenter(this, null);
        }

        /// <summary>
        /// Registers or unregisters the control as a drop target and forwards the manager's drag
        /// events to the OnDrag virtuals. The canvas mouse-move hook is what allows a drag to leave
        /// the control.
        /// </summary>
        private void RegisterDragDropManager(bool register)
        {
            _dragDropManager.RegisterDropTarget(this, register);
            if (register)
            {
                _dragDropManager.Canvas.MouseMove += Canvas_MouseMove;
                _dragDropManager.DragOver += OnDragOver;
                _dragDropManager.DragDrop += OnDragDrop;
                _dragDropManager.DragStart += OnDragStart;
            }
            else
            {
                _dragDropManager.DragOver -= OnDragOver;
                _dragDropManager.DragDrop -= OnDragDrop;
                _dragDropManager.DragStart -= OnDragStart;
                _dragDropManager.Canvas.MouseMove -= Canvas_MouseMove;
            }
        }

        /// <summary>
        /// Subscribes or unsubscribes the manager's SelectionChanged and the control's own
        /// SelectionModeChanged handler as a pair.
        /// </summary>
        private void RegisterSelectionManager(bool register)
        {
            if (register)
            {
                _selectionManager.SelectionChanged += _selectionManager_SelectionChanged;
                SelectionModeChanged += OnSelectionModeChanged;
            }
            else
            {
                SelectionModeChanged -= OnSelectionModeChanged;
                _selectionManager.SelectionChanged -= _selectionManager_SelectionChanged;
            }
        }

        /// <summary>
        /// During an internal drag, once the pointer leaves the control's bounds, the drag is
        /// handed to WPF's system drag-and-drop. The data object carries the item itself and its
        /// header as text, so other targets, including OnDrop of another tree, can accept it.
        /// </summary>
        private void Canvas_MouseMove(object sender,
            System.Windows.Input.MouseEventArgs e)
        {
            Point mousePoint = e.GetPosition(this);
            Rect treeViewRect = new Rect(0, 0, ActualWidth, ActualHeight);

            if (!(treeViewRect.Contains(mousePoint)) &&
                _draggingItem != null && AllowDragDrop)
            {
                e.Handled = true;

                // Initialize the drag & drop operation
                DataObject data = new DataObject();
                data.SetData(_draggingItem);
                data.SetData(DataFormats.Text, _draggingItem.Header.ToString());
                // DoDragDrop blocks until the user drops or cancels, and only Move is offered as
                // an allowed effect.
                System.Windows.DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Keeps the range manager's mode in step with the property and commits any edit without
        /// moving focus.
        /// </summary>
        private void OnSelectionModeChanged(object sender, PropertyChangedEventArgs<C1SelectionMode> e)
        {
            _selectionManager.SelectionMode = SelectionMode;
            FinishEditing(false, false);
        }
        /// <summary>
        /// Rebuilds SelectedItems and SelectedItem from the manager's indexes and reports the
        /// difference. Example: previously {A, B}, now {B, C}. B is taken out of the removed list;
        /// C is marked selected and added; A is then deselected; the event reports removed [A] and
        /// added [C].
        /// </summary>
        private void _selectionManager_SelectionChanged(object sender,
            SelectionChangedEventArgs<int> e)
        {
            FinishEditing(false, false);
            // Starts by assuming every previously selected item was removed; each one still
            // selected is taken back out below.
            IList removedItems = new List<C1TreeViewItem>(SelectedItems);
            IList addedItems = new List<C1TreeViewItem>();
            SelectedItems.Clear();

            // Iteration stops at the first index past the end of _itemList, so positions left over
            // from a larger tree are not dereferenced.
            foreach (Int32 index in _selectionManager.SelectedItems)
            {
                if (index >= _itemList.Count)
                {
                    break;
                }
                // A failed Remove means the item was not selected before, so it is newly added and
                // its IsSelected flag is set.
                if (!((List<C1TreeViewItem>)removedItems).Remove(_itemList[index]))  // item is added
                {
                    _itemList[index].IsSelected = true;
                    addedItems.Add(_itemList[index]);
                }
                SelectedItems.Add(_itemList[index]);
            }

            foreach (C1TreeViewItem item in removedItems)
            {
                item.IsSelected = false;
            }

            // The manager's current item becomes SelectedItem only while its index is inside
            // _itemList; otherwise SelectedItem is cleared.
            if (_selectionManager.SelectedItem.HasValue && _selectionManager.SelectedItem.Value < _itemList.Count)
            {
                SelectedItem = _itemList[_selectionManager.SelectedItem.Value];
            }
            else
            {
                SelectedItem = null;
            }
            if (SelectedItem != null)
            {
                // The newly selected item is scrolled into view before SelectionChanged is raised.
                SelectedItem.EnsureVisible();
            }
            // TreeView first update internal selection properties and raises SelectionChanged
            if (SelectionChanged != null) SelectionChanged(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent, removedItems, addedItems));
        }
        #endregion
        
        /// <summary>
        /// Post-template setup. For virtualization it drops the cached panel, binds the scroll
        /// offsets and installs the virtualizing item panel. It then moves the drop markers onto
        /// the drag canvas and adds the hidden search text box.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            if (IsVirtualizing)
            {
                if (_panel != null)
                {
                    // The cached panel may belong to the previous template, so it is dropped and
                    // the Panel getter looks it up again.
                    _panel = null;
                }

                // bind scroll viewer's offset(vertical, 
                // horizontal) with the item panel's offset
                InitializeScrollViewerPart();

                CreateItemsPanelTemplate(this);
            }
            // set reference to the drop-line marker
            _dropLine = GetTemplateChild("DropLine") as FrameworkElement;

            // set reference to the drop-arrow marker
            _dropArrow = GetTemplateChild("DropArrow") as FrameworkElement;

            _searchTextBox = new TextBox();
            // Registered with handledEventsToo, because the TextBox consumes its own text input;
            // the handler still needs to see every character.
            _searchTextBox.AddHandler(TextBox.TextInputEvent, new TextCompositionEventHandler(OnSearchTextBoxTextInput), true);

            // Zero size keeps the box invisible while it can still hold keyboard focus; its style
            // and context menu are removed so no theme chrome appears.
            _searchTextBox.MinWidth = _searchTextBox.MinHeight =
            _searchTextBox.Height = _searchTextBox.Width = 0;
            _searchTextBox.Style = null;
            _searchTextBox.ContextMenu = null;
            _elementRoot.Children.Add(_searchTextBox);

            // remove drop-line & drop-arrow from tree-view
            // and show it at drag and drop only 
            if (_dropLine != null && _dragDropManager != null)
            {
                _dropLine.RemoveFromParent();
                _dragDropManager.Canvas.Children.Add(_dropLine);
            }

            if (_dropArrow != null && _dragDropManager != null)
            {
                _dropArrow.RemoveFromParent();
                _dragDropManager.Canvas.Children.Add(_dropArrow);
            }
        }

        /// <summary>
        /// Reads the box's whole Text; since SearchAndNaigation empties the box each time, this is
        /// just the newly typed characters.
        /// </summary>
        private void OnSearchTextBoxTextInput(object sender, TextCompositionEventArgs e)
        {
            SearchAndNaigation(_searchTextBox.Text);
        }

        /// <summary>
        /// Focus goes to the hidden box only when auto search is on, no item is being edited and
        /// the template has created the box.
        /// </summary>
        internal void SetSearchTextBoxFocus()
        {
            if (AutoSearch && _currentEditItem == null && (_searchTextBox != null))
            {
                _searchTextBox.Focus();
            }
        }
        #endregion

        #region override members: IsItemItsOwnContainerOverride
        /// <summary>
        /// Items that already are C1TreeViewItem serve as their own containers; any other data item
        /// gets a new C1TreeViewItem from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is C1TreeViewItem);
        }
        #endregion

        #region override members: GetContainerForItemOverride
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TreeViewItem();
        }
        #endregion

        #region override members: ClearContainerForItemOverride
        /// <summary>
        /// Called when a container is recycled or discarded. It unregisters the container as a drag
        /// source and marks it unprepared, which GetNode checks when virtualizing.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            UnregisterDragSource(element as C1TreeViewItem);
            if (element is C1TreeViewItem)
            {
                (element as C1TreeViewItem).IsPrepared = false;
            }

            // If the container was selected, the whole selection is cleared, not only that item.
            ClearSelection(element);
        }
        #endregion

        #region override members: PrepareContainerForItemOverride
        /// <summary>
        /// Called for each generated container. It makes the container a drag source, gives
        /// virtualized containers a virtualizing panel, binds visual properties to the tree's
        /// values, and sets the Position that drives the connecting lines.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element,
          object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var container = element as C1TreeViewItem;
            RegisterDragSource(container);
            // Nested containers need their own C1TreeViewPanel as well, so virtualization also
            // applies below the top level.
            if (IsVirtualizing)
            {
                if (container.IsNullOfPanel())
                {
                    CreateItemsPanelTemplate(container);
                }
            }

            // Bind foreground, selected-brush, lines
            var fe = element as FrameworkElement;
            // The brushes and line settings are bound, not copied, so later changes to the tree's
            // properties reach every container.
            if (fe != null)
            {
                fe.SetBinding<C1TreeView>(ForegroundProperty,
                    this, tv => tv.Foreground);
                fe.SetBinding<C1TreeView>(C1TreeViewItem.SelectedBackgroundProperty,
                    this, tv => tv.SelectedBackground);
                fe.SetBinding<C1TreeView>(C1TreeViewItem.MouseOverBrushProperty,
                    this, tv => tv.MouseOverBrush);

                var treeViewItem = fe as C1TreeViewItem;
                if (treeViewItem != null)
                {
                    treeViewItem.SetBinding<C1TreeView>(C1TreeViewItem.ShowLinesProperty,
                        this, x => x.ShowLines);
                    treeViewItem.SetBinding<C1TreeView>(C1TreeViewItem.LineStrokeProperty,
                        this, x => x.LineStroke);
                    treeViewItem.SetBinding<C1TreeView>(C1TreeViewItem.LineThicknessProperty,
                        this, x => x.LineThickness);
                    treeViewItem.SetBinding<C1TreeView>(C1TreeViewItem.LineDashArrayProperty,
                        this, x => x.LineDashArray);
                    treeViewItem.Position = GetItemPositionFromItem(item);
                    // When the new container is last, the previous last one is recalculated. With
                    // three items, preparing index 2 gives it Last, and index 1, which may have
                    // been Last, becomes Normal.
                    if (treeViewItem.Position == ItemPosition.Last && Items.Count > 1)
                    {
                        var pre = TreeViewItemFromIndex(Items.Count - 2);
                        if (pre != null)
                        {
                            pre.Position = GetItemPositionFromIndex(Items.Count - 2);
                        }
                    }
                }
            }
        }
        #endregion

        #region public methods: StartEditing, FinishEditing
        /// <summary>
        /// Starts editing the selected item.
        /// </summary>
        public void StartEditing()
        {
            // Edits SelectedItem; with nothing selected, no edit starts.
            StartEditing(SelectedItem);
        }

        /// <summary>
        /// Starts editing the specified item.
        /// </summary>
        /// <param name="item">The item to edit.</param>
        public void StartEditing(C1TreeViewItem item)
        {
            // Any edit in progress is committed first, without moving focus, so only one item is
            // ever in edit mode. Nothing starts without an EditTemplate or with a null item.
            FinishEditing(false, false);
            if (EditTemplate != null && item != null)
            {
                _currentEditItem = item;
                _currentEditItem.StartEditing();
            }
        }

        /// <summary>
        /// Commits the current edit.
        /// </summary>
        public void FinishEditing()
        {
            // Commits the edit and then focuses the edited item.
            FinishEditing(false, true);
        }

        /// <summary>
        /// Finishes the current edit.
        /// </summary>
        /// <param name="cancel">Whether to discard the changes.</param>
        /// <param name="focusElement">Whether to focus the edited item afterwards.</param>
        public void FinishEditing(bool cancel, bool focusElement)
        {
            // Does nothing when no edit is active. The field is cleared afterwards, so a second
            // call cannot finish the same item twice.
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

        #region private members: auto search
        /// <summary>
        /// Returns whether a match was found. The three paths are an index path supplied by an
        /// AutoSearchBufferChanged handler, an index path for a virtualizing tree, or a walk over
        /// the realized visible nodes.
        /// </summary>
        private bool PerformAutoSearch(string search, List<int> indexes)
        {
            // A handler's non-empty index path is resolved directly, whatever the virtualization
            // setting.
            if (AutoSearchBufferChanged != null && indexes != null && indexes.Count != 0)
            {
                return FindItem(indexes);
            }

            // A virtualizing tree jumps along the computed path and clears the buffer, so each key
            // press there searches afresh.
            if (IsVirtualizing)
            {
                if (indexes == null || indexes.Count == 0)
                {
                    return false;
                }
                FindVirtualizationItem(indexes);
                _searchBuffer = string.Empty;
                return true;
            }

            // Non-virtual search starts after the selected node and wraps to the first visible
            // node, stopping when it comes back to the selection. With nothing selected, nothing
            // is searched and the result is false.
            C1TreeViewItem selected = SelectedItem;
            C1TreeViewItem node = selected;
            if (node != null)
            {
                node = node.NextVisibleNode;
                if (node == null)
                {
                    node = GetFirstNode(true);
                }
                while (node != null && node != selected)
                {
                    string headerText = node.Header != null ? GetHeaderText(node) : "";
                    if (!string.IsNullOrEmpty(search) && !string.IsNullOrEmpty(headerText)
                        && headerText.StartsWith(search, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Matching is a case-insensitive prefix test. An exact, case-sensitive
                        // match clears the buffer, so after "Bee" matches exactly, the next key
                        // starts a new prefix.
                        if (headerText == search)
                        {
                            _searchBuffer = string.Empty;
                        }
                        node.IsSelected = true;
                        return true;
                    }
                    node = node.NextVisibleNode;
                    if (node == null)
                    {
                        node = GetFirstNode(true);
                    }
                }
                // After a full cycle without a match, node is the selected item again; focus moves
                // to its header element and then to the first focusable element inside it.
                node._elementHeader.Focus();
                node._elementHeader.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
            return false;
        }

        /// <summary>
        /// Returns the first enabled node, also skipping hidden nodes when visible is true.
        /// Items[0] is read directly, so there must be at least one item; PerformAutoSearch only
        /// calls it while a node is selected.
        /// </summary>
        private C1TreeViewItem GetFirstNode(bool visible)
        {
            C1TreeViewItem node = (C1TreeViewItem)GetContainer(Items[0]);
            while (node != null && (!node.IsEnabled || visible && node.Visibility != Visibility.Visible))
            {
                node = visible ? node.NextVisibleNode : node.NextNode;
            }
            return node;
        }

        private string GetHeaderText(C1TreeViewItem item)
        {
            return ItemConverter.ConvertToString(item);
        }
        #endregion

        #region public methods: FindItem, GetNode
        /// <summary>
        /// Finds the first item whose text matches the specified text.
        /// </summary>
        /// <param name="text">The text to look for.</param>
        /// <returns>The matching item, or null.</returns>
        public C1TreeViewItem FindItem(string text)
        {
            // Searches the hierarchy through First with CompareItem and returns the first item
            // whose text equals the given text, or null.
            return First(new Func<C1HierarchicalPresenter, object, bool>(CompareItem), text, this) as C1TreeViewItem;
        }

        private bool CompareItem(C1HierarchicalPresenter item, object text)
        {
            // Uses the ItemConverter's text when a converter is set, otherwise ToString.
            // string.CompareTo uses the current culture and is case-sensitive, so "apple" does not
            // match "Apple".
            string itemText = ItemConverter == null ? item.ToString() : ItemConverter.ConvertToString(item);
            return itemText.CompareTo(text) == 0;
        }

        /// <summary>
        /// Gets the item located at the specified position.
        /// </summary>
        /// <param name="position">The position relative to the root visual.</param>
        /// <returns>The nearest item above the position, or null.</returns>
        public C1TreeViewItem GetNode(Point position)
        {
            // Starts the search from the tree itself with no candidate yet; the point is in
            // root-visual coordinates.
            return GetNode(null, this, position);
        }

        /// <summary>
        /// Walks siblings in order. Every container whose top lies above the point becomes the
        /// candidate, and expanded candidates are searched recursively. The first container at or
        /// below the point ends the level. Example: tops at 0, 20 and 40 with Y = 30 pick the
        /// second item when it is collapsed.
        /// </summary>
        private C1TreeViewItem GetNode(C1TreeViewItem nearest, C1HierarchicalPresenter currentNode, Point position)
        {
            C1TreeViewItem result = nearest;
            try
            {
                UIElement root = UIElementEx.C1GetRootVisual(this);
                foreach (object item in currentNode.Items)
                {
                    C1TreeViewItem container = (C1TreeViewItem)currentNode.GetContainer(item);
                    // When virtualizing, rows without a prepared container are skipped, since they
                    // have no position on screen.
                    if (IsVirtualizing && (container == null || !container.IsPrepared))
                    {
                        continue;
                    }
                    Point location = container.TransformToVisual(root).Transform(new Point());
                    // The test is strict, so a point exactly on an item's top edge still belongs
                    // to the item above.
                    double distance = position.Y - location.Y;
                    if (distance > 0)
                    {
                        result = container;
                        if (container.IsExpanded && container.Items.Count > 0)
                        {
                            result = GetNode(result, container, position);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch
            {
            }
            // Any exception during the transforms is swallowed, and the best candidate found up to
            // that point is returned.
            return result;
        }
        #endregion

        #region internal mehtods: HandleSelectionChange
        internal void HandleSelectionChange(C1TreeViewItem item)
        {
            HandleSelectionChange(item, true);
        }

        internal void HandleSelectionChanging(C1TreeViewItem item)
        {
            // Forwards the item's current IsSelected value to the overload below.
            HandleSelectionChanging(item, item.IsSelected);
        }

        /// <summary>
        /// Entry point for a selection request from an item. It rebuilds the flattened list,
        /// ignores items not in this tree, and lets the mode-specific helper fill two lists for
        /// SelectionChanging. Only when no handler cancels does the request go to
        /// HandleSelectionChange, and the range manager then performs the change.
        /// </summary>
        internal void HandleSelectionChanging(C1TreeViewItem item, bool isSelected)
        {
            _itemList = this.ToList<C1TreeViewItem>();
            if (_itemList.Count > 0)
            {
                if (_itemList.IndexOf(item) < 0)
                {
                    return;
                }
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
                IList<object> addedItem = addItems.Cast<object>().ToList();
                IList<object> removedItem = removeItems.Cast<object>().ToList();
                var eventArgs = new SelectionChangingEventArgs(addItems, removeItems);
                if (SelectionChanging != null)
                    SelectionChanging(this, eventArgs);
                if (!eventArgs.Cancel)
                {
                    HandleSelectionChange(item, true);
                }
                addedItem.Clear();
                addedItem = null;
                removedItem.Clear();
                removedItem = null;
            }
        }

        /// <summary>
        /// Puts every currently selected item into one list and the clicked item into the other,
        /// and moves the range anchor to the clicked item.
        /// </summary>
        private void HandleSingleSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            // get all the items first
            foreach (C1TreeViewItem childItem in SelectedItems.ToList())
            {
                removeItems.Add(childItem);
            }

            __rangeSelectedItem = _itemList.IndexOf(item);
            addItems.Add(item);
        }

        /// <summary>
        /// Ctrl-click toggle: a selected item goes to the removal list; an unselected one is added
        /// and becomes the new anchor.
        /// </summary>
        private void HandleNonConsecutiveSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            // add to removeItems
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

        private void HandleConsecutiveSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            int firstSelectedItem;
            int lastSelectedItem = 0;

            // The clicked item's position in the flattened item list is compared with the anchor,
            // so the range runs from the anchor to the clicked item in either direction. For
            // example, anchor 5 and a click on 2 select 2 through 5.
            if (_itemList.IndexOf(item) > __rangeSelectedItem)
            {
                firstSelectedItem = __rangeSelectedItem;
                lastSelectedItem = _itemList.IndexOf(item);
            }
            else
            {
                firstSelectedItem = _itemList.IndexOf(item);
                lastSelectedItem = __rangeSelectedItem;
            }

            // Every current selection is treated as a candidate for removal before the range is
            // collected.
            removeItems = SelectedItems.ToList();

            for (int i = firstSelectedItem; i <= lastSelectedItem; i++)
            {
                // The loop ends early when the range runs past the end of the flattened list;
                // items in the range that are already selected are not added again.
                if (i >= _itemList.Count)
                {
                    return;
                }
                if (!SelectedItems.Contains(_itemList[i]))
                    addItems.Add(_itemList[i]);
            }
        }
        /// <summary>
        /// Range selection from the anchor, after which the clicked item becomes the new anchor.
        /// Example: anchor 2, click 5 collects 2 to 5 and moves the anchor to 5; a later click on 7
        /// collects 5 to 7.
        /// </summary>
        private void HandleMultipleRangeSelection(IList addItems, IList removeItems, C1TreeViewItem item)
        {
            HandleConsecutiveSelection(addItems, removeItems, item);
            __rangeSelectedItem = _itemList.IndexOf(item);
        }
        /// <summary>
        /// Extended mode chooses by modifier keys: Ctrl+Shift selects a range and moves the anchor,
        /// Ctrl toggles one item, Shift selects a range from a fixed anchor, and no modifier
        /// selects a single item.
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
        /// Hands the item's position in a freshly rebuilt flattened list to the range manager,
        /// whose SelectionChanged is handled by _selectionManager_SelectionChanged. Items not found
        /// in the tree are ignored, and the guard drops calls that arrive while a selection is
        /// being processed.
        /// </summary>
        internal void HandleSelectionChange(C1TreeViewItem item, bool isSelected)
        {
            if (!_isProcessingSelection && _selectionManager != null)
            {

                _isProcessingSelection = true;
                _itemList = this.ToList<C1TreeViewItem>();
                if (_itemList.Count > 0)
                {
                    if (_itemList.IndexOf(item) >= 0)
                    {
                        _selectionManager.HandleSelectionChange(_itemList.IndexOf(item), isSelected);
                    }
                }
                _isProcessingSelection = false;
            }
        }
        /// <summary>
        /// Clears the whole selection, but only when the given container is among SelectedItems;
        /// used when a container is discarded.
        /// </summary>
        internal void ClearSelection(object item)
        {
            if (!_isProcessingSelection && _selectionManager != null)
            {
                _isProcessingSelection = true;
                var tv = item as C1TreeViewItem;
                if (tv != null && SelectedItems.Contains(tv))
                {
                    _selectionManager.ClearSelection();
                }
                _isProcessingSelection = false;
            }
        }

        /// <summary>
        /// Clears the manager's selection and resets the anchor to 0, so a later Shift-click on
        /// item 3 selects items 0 to 3.
        /// </summary>
        internal void ClearSelection()
        {
            if (!_isProcessingSelection)
            {
                _isProcessingSelection = true;
                if (_selectionManager != null)
                {

                    _selectionManager.ClearSelection();
                }
                __rangeSelectedItem = 0;
                _isProcessingSelection = false;

            }
        }

        /// <summary>
        /// In Single mode, expanding an item first collapses every tracked item that is not one of
        /// its ancestors, then tracks the new one. Example: with A expanded, expanding its sibling
        /// B collapses A, while expanding a child of B leaves B open.
        /// </summary>
        internal void RegisterExpandedItem(C1TreeViewItem item)
        {
            if (ExpandMode == C1.WPF.ExpandMode.Single)
            {
                CollapseBranches(item);
                _expandedItems.Add(new WeakReference(item));
            }
        }

        /// <summary>
        /// Removes the first live reference that points at the collapsed item, and only in Single
        /// mode.
        /// </summary>
        internal void UnRegisterExpandedItem(C1TreeViewItem item)
        {
            if (ExpandMode == C1.WPF.ExpandMode.Single)
            {
                if (_isUpdatingExpandedItems == false)
                {
                    for (int i = 0; i < _expandedItems.Count; i++)
                    {
                        if (_expandedItems[i].IsAlive && _expandedItems[i].Target == (item))
                        {
                            _expandedItems.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Iterates a snapshot because entries are removed from _expandedItems during the loop, and
        /// collapsing an item can call back into UnRegisterExpandedItem. References whose targets
        /// have been collected are skipped.
        /// </summary>
        private void CollapseBranches(C1TreeViewItem itemToExpand)
        {
            if (ExpandMode == C1.WPF.ExpandMode.Single)
            {
                _isUpdatingExpandedItems = true;
                List<WeakReference> temp = _expandedItems.ToList();
                for (int i = 0; i < temp.Count; i++)
                {
                    if (temp[i].IsAlive)
                    {
                        C1TreeViewItem item = (C1TreeViewItem)temp[i].Target;
                        if (!(item.IsAncestorOf(itemToExpand)))
                        {
                            ((C1TreeViewItem)temp[i].Target).IsExpanded = false;
                            _expandedItems.Remove(temp[i]);
                        }
                    }
                }
                _isUpdatingExpandedItems = false;
            }
        }

        /// <summary>
        /// Switching to Multiple forgets the tracked items. Tracking only happens in Single mode,
        /// so items expanded before a switch to Single are not collapsed automatically.
        /// </summary>
        private void OnExpandModeChanged(ExpandMode oldValue)
        {
            if (ExpandMode == C1.WPF.ExpandMode.Multiple)
            {
                _expandedItems.Clear();
            }
        }

        #endregion
        #region private members: HandleDragDrop

        /// <summary>
        /// Built-in marker logic, used only while it is the sole DragOver subscriber, so attaching
        /// another handler turns it off. Each target row is split into quarters: the top quarter
        /// puts a line above it, the middle half an arrow (drop as child), and the bottom quarter a
        /// line below it.
        /// </summary>
        private void HandleDragOver(object source, DragDropEventArgs e)
        {
            if (DragOver.GetInvocationList().Length == 1)
            {
                // hide the markers
                _dropLine.Visibility = Visibility.Collapsed;
                _dropArrow.Visibility = Visibility.Collapsed;

                e.Effect = DragDropEffect.None;
                _isAppendAction = false;
                // The target is the nearest item above the pointer. It is rejected when it is the
                // dragged item itself or one of its descendants, because moving a node into its
                // own subtree is not allowed.
                C1TreeViewItem newLocation = GetNode(e.GetPosition(null));
                // new location found
                if (newLocation != null &&
                    IsValidTarget(e.DragSource as C1HierarchicalPresenter,
                    (C1HierarchicalPresenter)newLocation))
                {
                    Point newLocationTransformed =
                      newLocation.TransformToVisual(_dragDropManager.Canvas).Transform(new Point(0, 0));
                    Point currentPoint = e.GetPosition(newLocation);
                    double oldHeight = newLocation.RenderSize.Height / 4;

                    // default is marker below current position
                    FrameworkElement marker = _dropLine;
                    // Example with a 24-pixel row, quarter 6: Y = 4 shows the line at the row's
                    // top, Y = 12 shows the arrow 12 pixels down, and Y = 20 shows the line at the
                    // row's bottom, 24 pixels down.
                    if (currentPoint.Y > oldHeight && currentPoint.Y < (oldHeight * 3))
                    {
                        // append the current node with the new node
                        marker = _dropArrow;
                        newLocationTransformed.Y += (oldHeight * 2);
                        _isAppendAction = true;
                    }
                    else if (currentPoint.Y >= (oldHeight * 3))
                    {
                        newLocationTransformed.Y = newLocationTransformed.Y +
                          (newLocation.RenderSize.Height);
                    }


                    // provide visual feedback from drag and drop
                    newLocationTransformed.Y = newLocationTransformed.Y -
                      (marker.RenderSize.Height / 2);

                    // The marker is first shifted up by half its own height, so it is centered on
                    // the chosen edge.
                    marker.SetValue(Canvas.LeftProperty, newLocationTransformed.X);
                    marker.SetValue(Canvas.TopProperty, newLocationTransformed.Y);
                    marker.Visibility = Visibility.Visible;
                    e.Effect = DragDropEffect.Move;
                }
            }
        }

        /// <summary>
        /// Performs the move, again only while it is the sole DragDrop subscriber. It works on the
        /// parents' ItemsSource lists when bound and on Items otherwise, and skips the move when
        /// either list is missing or read-only.
        /// </summary>
        private void HandleDragDrop(object source, DragDropEventArgs e)
        {
            if (DragDrop.GetInvocationList().Length == 1)
            {
                // move data from one to another node
                if (e.Effect != DragDropEffect.None)
                {
                    // source node
                    var oldLoc = e.DragSource as C1TreeViewItem;
                    if (oldLoc != null)
                    {
                        C1TreeViewItem newLoc = GetNode(e.GetPosition(null));
                        // destination node
                        if (newLoc != null)
                        {
                            int oldPos = oldLoc.Index;
                            int newPos = newLoc.Index;
                            IList oldItems = oldLoc.ParentPresenter.Items;
                            if(oldLoc.ParentPresenter.ItemsSource != null)
                            {
                                oldItems = oldLoc.ParentPresenter.ItemsSource as IList;
                            }

                            IList newItems = newLoc.ParentPresenter.Items;
                            if (newLoc.ParentPresenter.ItemsSource != null)
                            {
                                newItems = newLoc.ParentPresenter.ItemsSource as IList;
                            }
                            // An append inserts the dragged item as the first child of the target,
                            // using the target's own item list.
                            if (_isAppendAction)
                            {
                                newItems = newLoc.Items;
                                if (newLoc.ItemsSource != null)
                                {
                                    newItems = newLoc.ItemsSource as IList;
                                }
                                newPos = 0;
                            }
                            else
                            {
                                // Dropping on the lower half of the target places the item after
                                // it. Within the same list, moving down needs one less, because
                                // removing the item shifts later ones. Example: [a,b,c,d,e], b
                                // dropped on d's lower half gives 4, then 3, which yields
                                // [a,c,d,b,e].
                                if (e.GetPosition(newLoc).Y >
                              (newLoc.RenderSize.Height / 2)) newPos++;

                                if (oldItems == newItems &&
                                  oldPos < newPos) newPos--;

                            }
                            if (oldItems != null && newItems != null && !oldItems.IsReadOnly && !newItems.IsReadOnly)
                            {
                                // The container itself is moved when it is an entry of the list;
                                // otherwise its Header is removed and inserted instead.
                                var obj = oldItems.IndexOf(oldLoc) == -1 ? oldLoc.Header : oldLoc;
                                    oldItems.Remove(obj);
                                    newItems.Insert(newPos, obj);
                            }


                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remembers the item being dragged for Canvas_MouseMove.
        /// </summary>
        private void HandleDragStart(object source, DragDropEventArgs e)
        {
            _draggingItem = e.DragSource as C1TreeViewItem;
        }

        /// <summary>
        /// Handles system drops, including drags started in Canvas_MouseMove. The drop is rejected
        /// unless Copy or Move is offered and the data passes IsValidData. Text becomes a new item,
        /// and a C1TreeViewItem is taken as it is. The source is not removed here, so this acts as
        /// a copy.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            var dataObject = e.Data;
            if (!((e.Effects & DragDropEffects.Copy) == DragDropEffects.Copy
              ||
              (e.Effects & DragDropEffects.Move) == DragDropEffects.Move)
              || !IsValidData(dataObject))
            {
                e.Effects = DragDropEffects.None;
                return;
            }
            string data = string.Empty;
            C1TreeViewItem draggedItem = null;
            if (dataObject.GetDataPresent(typeof(string)))
            {
                data = (string)dataObject.GetData(typeof(string));
                draggedItem = new C1TreeViewItem { Header = data };
            }
            else if (dataObject.GetDataPresent(typeof(C1TreeViewItem)))
            {
                draggedItem = (C1TreeViewItem)dataObject.GetData(typeof(C1TreeViewItem));
            }

            if (draggedItem != null)
            {
                // find the closest treeview item to mousedown position
                C1TreeViewItem treeViewItem = GetNode(e.GetPosition(UIElementEx.C1GetRootVisual(this)));
                if (treeViewItem != null)
                {
                    // copy, if not then move the item from current
                    // position to the new position

                    // insert at the same level of node as target/child node
                    int insertPosition = treeViewItem.Index;
                    // The target's siblings are its parent's ItemsSource list when that is a list,
                    // otherwise the parent's Items; without a parent, the tree's own source or
                    // Items are used.
                    IList itemCollection = treeViewItem.ParentPresenter != null ? (treeViewItem.ParentPresenter.ItemsSource as IList ?? treeViewItem.ParentPresenter.Items) : ((ItemsSource as IList) ?? Items);
                    // As in HandleDragDrop, the lower half of the target row inserts after it.
                    if (e.GetPosition(treeViewItem).Y >
                      (treeViewItem.RenderSize.Height / 2)) insertPosition++;

                    // A bound parent receives the dragged item's DataContext, while an unbound
                    // parent receives a clone of the item.
                    if (treeViewItem.ParentPresenter.ItemsSource != null)
                    {
                        itemCollection.Insert(insertPosition, draggedItem.DataContext);
                    }
                    else
                    {
                        itemCollection.Insert(insertPosition, draggedItem.Clone(draggedItem));
                    }
                }
            }

            base.OnDrop(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            // The base handler runs only for data this tree accepts; GetDrgEvent has already set
            // the effects.
            if (GetDrgEvent(e))
            {
                base.OnDragOver(e);
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            if (GetDrgEvent(e))
            {
                base.OnDragEnter(e);
            }
        }

        /// <summary>
        /// Starts from None and, for valid data, prefers Copy over Move. Valid data returns true
        /// even when neither effect is allowed, and the effects then stay None.
        /// </summary>
        private bool GetDrgEvent(DragEventArgs drgevent)
        {
                drgevent.Effects = DragDropEffects.None;
                if (IsValidData(drgevent.Data))
                {
                    if ((drgevent.AllowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
                    {
                        drgevent.Effects = DragDropEffects.Copy;
                    }
                    else if ((drgevent.AllowedEffects & DragDropEffects.Move) ==
                      DragDropEffects.Move)
                    {
                        drgevent.Effects = DragDropEffects.Move;
                    }
                    return true;
                }
                else return false;
        }

        /// <summary>
        /// A bound tree accepts only a C1TreeViewItem whose DataContext has exactly the element
        /// type of ItemsSource, so instances of derived types are refused. An unbound tree accepts
        /// text or an item.
        /// </summary>
        private bool IsValidData(IDataObject data)
        {
            if (this.ItemsSource != null)
            {
                if (data.GetDataPresent(typeof(C1TreeViewItem)))
                {
                    if ((data.GetData(typeof(C1TreeViewItem)) as C1TreeViewItem).DataContext.GetType() == ItemsSource.AsQueryable().ElementType)
                        return true;
                }
                return false;
            }
            else
            {
                return data.GetDataPresent(typeof(string)) ||
                  data.GetDataPresent(typeof(C1TreeViewItem));
            }
        }
        #endregion

        /// <summary>
        /// Installs a template that creates a C1TreeViewPanel. The current panel template is
        /// instantiated with LoadContent to check its type, and it is replaced only when it exists
        /// and produces some other panel.
        /// </summary>
        internal void CreateItemsPanelTemplate(ItemsControl control)
        {
            FrameworkElementFactory templateRoot = new FrameworkElementFactory(typeof(C1TreeViewPanel));
            ItemsPanelTemplate template = new ItemsPanelTemplate(templateRoot);
            if (control.ItemsPanel != null && !(control.ItemsPanel.LoadContent() is C1TreeViewPanel))
            {
                control.ItemsPanel = template;
            }
        }

        /// <summary>
        /// Binds the internal offset properties to the ScrollViewer and listens for its size
        /// changes, so that scrolling or resizing re-measures the virtualizing panel. It relies on
        /// _elementScroll having been found in OnApplyTemplate.
        /// </summary>
        private void InitializeScrollViewerPart()
        {
            this.SetBinding(HorizontalOffsetProperty, new System.Windows.Data.Binding("HorizontalOffset") { Source = _elementScroll });
            this.SetBinding(VerticalOffsetProperty, new System.Windows.Data.Binding("VerticalOffset") { Source = _elementScroll });
            _elementScroll.SizeChanged += OnScrollViewerSizeChanged;
        }

        #region internal members: RegisterDragSource, UnregisterDragSource
        internal void RegisterDragSource(C1TreeViewItem item)
        {
            if (item != null && _dragDropManager != null)
            {
                // Registers the container for move drags with no modifier key required.
                _dragDropManager.RegisterDragSource(item, DragDropEffect.Move, ModifierKeys.None, true);
            }
        }
        internal void UnregisterDragSource(C1TreeViewItem item)
        {
            if (item != null && _dragDropManager != null)
            {
                // Passing false to RegisterDragSource removes the earlier registration.
                _dragDropManager.RegisterDragSource(item, DragDropEffect.None, ModifierKeys.None, false);
            }
        }
        #endregion
        #region private members: IsValidTarget, TreeViewItemFromItem, TreeViewItemFromIndex, GetItemPositionFromIndex, GetItemPositionFromItem
        private bool IsValidTarget(C1HierarchicalPresenter source, C1HierarchicalPresenter target)
        {
            // A node may not be dropped onto itself or onto any of its descendants; a missing
            // source or target is never valid.
            if (source != null && target != null)
                return !(source.IsAncestorOf(target)) && source != target;
            else
                return false;
        }
        private C1TreeViewItem TreeViewItemFromItem(object item)
        {
            C1TreeViewItem itemContainer = item as C1TreeViewItem;

            if (itemContainer != null)
            {
                return itemContainer;
            }

            // Data items are mapped through the container generator, which yields null when no
            // container has been generated for the item.
            return (C1TreeViewItem)ItemContainerGenerator.ContainerFromItem(item);
        }
        private C1TreeViewItem TreeViewItemFromIndex(int index)
        {
            // An out-of-range index, including -1, yields null instead of throwing.
            if (index >= Items.Count || index < 0)
            {
                return null;
            }

            return TreeViewItemFromItem(Items[index]);
        }

        /// <summary>
        /// Line position for top-level index i. With four items, index 0 is Root, 1 and 2 are
        /// Normal and 3 is Last; a single item is Exclusive.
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
        /// Resolves an index path, one index per level, through the item container generators. For
        /// example, [2, 0] is the first child of the third top-level item. A virtualizing tree
        /// delegates to FindVirtualizationItem.
        /// </summary>
        private bool FindItem(List<int> indexes)
        {
            int length = indexes.Count;
            int i = 0;
            ItemsControl tempControl = this;
            if (IsVirtualizing)
            {
                FindVirtualizationItem(indexes);
                _searchBuffer = "";
                return true;
            }
            // iterate through the listbox items 
            while (i < length && tempControl != null)
            {
                tempControl = tempControl.ItemContainerGenerator.ContainerFromIndex(indexes[i]) as ItemsControl;
                i++;
            }
            C1TreeViewItem itemFound = tempControl as C1TreeViewItem;
            // A found item is selected only when it is top-level or its parent is expanded, yet
            // the method reports true either way.
            if (itemFound != null)
            {
                C1TreeViewItem parentItem = itemFound.ParentItem;
                if (parentItem == null || parentItem.IsExpanded)
                {
                    itemFound.IsSelected = true;
                    return true;
                }
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// The ScrollViewer's viewport size, or 0 by 0 before the template has supplied the
        /// ScrollViewer.
        /// </summary>
        internal Size Viewport
        {
            get
            {
                if (ScrollViewer != null)
                    return new Size(ScrollViewer.ViewportWidth, ScrollViewer.ViewportHeight);
                else
                    return new Size(0, 0);
            }
        }

        private void HandleHomeKey()
        {
            // Jumps to the first top-level item by index.
            FindVirtualizationItem(new List<int> { 0 });
        }

        /// <summary>
        /// Builds the path to the last visible row: the last top-level item, then the last child
        /// for as long as the node is expanded, enabled and has children. Example: five top-level
        /// items, the last expanded with three collapsed children, gives [4, 2].
        /// </summary>
        private void HandleEndKey()
        {
            if (!HasItems)
                return;

            List<int> indexes = new List<int>();
            int lastIndex = Items.Count - 1;
            indexes.Add(lastIndex);
            var lastItem = Panel.ContainerFromIndex(lastIndex);
            if (lastItem != null)
            {

                while (lastItem != null && lastItem.HasItems && lastItem.IsExpanded && lastItem.IsEnabled)
                {
                    int newIndex = lastItem.Items.Count - 1;
                    indexes.Add(newIndex);
                    lastItem = lastItem.Panel.ContainerFromIndex(newIndex);
                }
            }

            FindVirtualizationItem(indexes);
        }

        /// <summary>
        /// Brings an index path into view, expanding ancestors as it goes, and selects the final
        /// item. When the owning panel is not scrolling, it selects and settles at once; otherwise
        /// it scrolls to a computed offset and queues ResetBringIntoViewSymbol to correct it after
        /// layout.
        /// </summary>
        private bool FindVirtualizationItem(List<int> indexes)
        {
            // bring the item into view
            C1TreeViewItem lastItem = null;
            int length = indexes.Count;

            if (indexes == null || length == 0)
                return false;

            BringIndexesIntoView(indexes, out lastItem);

            if (lastItem != null)
            {
                // A nested item whose parent panel reports no scrolling is selected, and the view
                // jumps to its computed offset.
                if (lastItem.ParentItem != null
                    && lastItem.ParentItem.Panel != null
                    && (lastItem.ParentItem.Panel.ScrollingDirection == ScrollingDirection.None))
                {
                    lastItem.IsSelected = true;
                    double newOffset = GetOffset(indexes, false);
                    ScrollViewer.ScrollToVerticalOffset(newOffset);
                    return true;
                }
                else
                {
                    // A top-level item in a non-scrolling tree panel is selected, and the panel's
                    // bring-into-view flag is reset before it is re-laid out.
                    if (lastItem.ParentPresenter is C1TreeView)
                    {
                        lastItem.IsSelected = true;
                        if (Panel != null && Panel.ScrollingDirection == ScrollingDirection.None)
                        {
                            Panel.IsBringIntoView = false;
                            Panel.InvalidateMeasure();
                            Panel.InvalidateArrange();
                            return true;
                        }
                    }
                    double bringIntoViewOffset = GetOffset(indexes, true);

                    // A one-entry path follows the tree panel's scrolling direction; deeper paths
                    // follow the direction of the parent item's panel.
                    ScrollingDirection direction = (length == 1) ? Panel.ScrollingDirection : lastItem.ParentItem.Panel.ScrollingDirection;

                    ScrollViewer.ScrollToVerticalOffset(Math.Max(0, GetOffset(bringIntoViewOffset, direction)));

                    PlatformIndependent.BeginInvoke(this.Dispatcher, new Action(() =>
                    {
                        ResetBringIntoViewSymbol(bringIntoViewOffset, indexes, lastItem);
                    }));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// After layout, the offset is recomputed from the realized panels. While it differs from
        /// the previous value, the view scrolls again and the check is queued once more; when two
        /// successive values agree, the panel is simply re-measured and re-arranged.
        /// </summary>
        private void ResetBringIntoViewSymbol(double offset, List<int> indexes, C1TreeViewItem treeViewItem)
        {
            double newOffset = GetOffset(indexes, false);
            if (treeViewItem != null && !treeViewItem.IsSelected)
            {
                treeViewItem.IsSelected = true;
            }
            if (offset != newOffset)
            {
                ScrollViewer.ScrollToVerticalOffset(GetOffset(newOffset, treeViewItem.ParentItem.Panel.ScrollingDirection));
                PlatformIndependent.BeginInvoke(this.Dispatcher, new Action(() =>
                {
                    ResetBringIntoViewSymbol(newOffset, indexes, treeViewItem);
                }));
            }
            else
            {
                Panel.InvalidateMeasure();
                Panel.InvalidateArrange();
            }
        }

        /// <summary>
        /// Sums each level's ScrollingTable offset for the path. Nested levels also add the panel's
        /// default item height. Example: path [3, 1], offset 60 for index 3, child offset 20 and
        /// default height 20 give 100.
        /// </summary>
        private double GetOffset(List<int> indexes, bool isBringIntoView)
        {
            int i = 0;
            double offset = 0;
            int length = indexes.Count;
            ItemsControl parentControl = this;

            while (i < length)
            {
                var treeView = parentControl as C1TreeView;
                if (treeView != null)
                {
                    offset += treeView.Panel.ScrollingTable.FindByIndex(indexes[i]).Offset;
                    parentControl = treeView.Panel.ContainerFromIndex(indexes[i]);
                    if (!isBringIntoView)
                        treeView.Panel.IsBringIntoView = isBringIntoView;
                }
                else
                {
                    var treeViewItem = parentControl as C1TreeViewItem;
                    if (treeViewItem != null)
                    {
                        // The intermediate item is expanded and layout is forced synchronously, so
                        // its child panel and scrolling table exist before they are read.
                        treeViewItem.IsExpanded = true;
                        UpdateLayout();
                        if (treeViewItem.Panel == null)
                            break;
                        offset = offset + treeViewItem.Panel.ScrollingTable.FindByIndex(indexes[i]).Offset + treeViewItem.Panel.DefaultItemSize.Value.Height;
                        parentControl = treeViewItem.Panel.ContainerFromIndex(indexes[i]);
                        if (!isBringIntoView)
                            treeViewItem.Panel.IsBringIntoView = isBringIntoView;
                    }
                }
                i++;
            }

            return offset;
        }

        /// <summary>
        /// Turns a row offset into a scroll position. Down places the row at the bottom: offset
        /// 300, viewport 200 and row height 20 give 120. Up places the row at the top, and any
        /// other direction gives 0.
        /// </summary>
        private double GetOffset(double offset, ScrollingDirection scrollingDirection)
        {
            switch (scrollingDirection)
            {
                case ScrollingDirection.Down:
                    return offset - Viewport.Height + Panel.DefaultItemSize.Value.Height;
                case ScrollingDirection.Up:
                    return offset;
                case ScrollingDirection.None:
                    return 0;
                default:
                    return 0;
            }
        }
        private void BringIndexIntoView(int index)
        {
            // Out-of-range indexes are ignored, as are calls made before the panel exists.
            if (index > -1 && index < Items.Count)
            {
                if (Panel != null)
                {
                    Panel.BringIntoView(index);
                }
            }
        }
        #region Virtualisation methods
        /// <summary>
        /// Returns an index path from the tree to the first match under the given top-level item. A
        /// match on the item itself wins and yields a one-entry path. Otherwise the deepest-first
        /// indexes from FindItemFromDataSource get the item's index appended and are reversed.
        /// Example: child 2's child 1 under item 4 gives [1, 2], then [1, 2, 4], then [4, 2, 1].
        /// </summary>
        private List<int> FindVirtualizationItem(string searchBuffer, C1TreeViewItem item, bool forward)
        {
            List<int> searchedIndexes = new List<int>();
            FindItemFromDataSource(item, searchBuffer, ref searchedIndexes, forward);
            string itemHeaderAsText = item.Header != null ? GetHeaderText(item) : "";

            // In the forward pass, the item itself counts only when it lies past the selection in
            // the flattened list; selected items never match.
            if (itemHeaderAsText.StartsWith(searchBuffer, StringComparison.InvariantCultureIgnoreCase) && !item.IsSelected
                && (forward ? _itemList == null || _itemList.IndexOf(item) > _selectedItemIndex : true))
            {
                searchedIndexes.Clear();
                searchedIndexes.Add(this.Items.IndexOf(item));
                return searchedIndexes;
            }
            else
            {
                if (searchedIndexes.Count != 0)
                {
                    searchedIndexes.Add(this.Items.IndexOf(item));
                }
                searchedIndexes = Reverse(searchedIndexes);
                return searchedIndexes;
            }
        }

        /// <summary>
        /// Depth-first search that stops at the first match on each level and records the child
        /// index on the way back up. Selected children are skipped, and so are children at or
        /// before the selection in the forward pass.
        /// </summary>
        private void FindItemFromDataSource(C1TreeViewItem item, string searchBuffer, ref List<int> searchedIndexes, bool forward)
        {
            for (int i = 0; i < item.Items.Count; i++)
            {
                var child = item.Items[i] as C1TreeViewItem;
                if (child == null || child.IsSelected || (forward ? _itemList != null && _itemList.IndexOf(child) <= _selectedItemIndex : false))
                {
                    continue;
                }
                string childItemHeaderAsText = item.Header != null ? GetHeaderText(child) : "";
                if (childItemHeaderAsText.StartsWith(searchBuffer, StringComparison.InvariantCultureIgnoreCase))
                {
                    _isSearched = true;
                    searchedIndexes.Add(i);
                    break;
                }
                else
                {
                    // find item
                    FindItemFromDataSource(child, searchBuffer, ref searchedIndexes, forward);
                    if (_isSearched)
                    {
                        searchedIndexes.Add(i);
                        break;
                    }
                }
            }
        }

        private List<int> Reverse(List<int> list)
        {
            List<int> reverseList = new List<int>();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                reverseList.Add(list[i]);
            }
            return reverseList;
        }

        /// <summary>
        /// Builds a one-path search answer for a virtualizing tree. Without DisplayMemberPath,
        /// items are containers: a forward pass past the selection runs first, then a pass without
        /// that limit wraps around. With DisplayMemberPath, the scan runs over data objects from
        /// after the selection and then from the start up to it.
        /// </summary>
        private List<int> SearchTextFromPrimaryData(string search)
        {
            List<int> indexes = new List<int>();
            if (string.IsNullOrEmpty(DisplayMemberPath))
            {

                if (this.Items.Count != 0)
                {
                    if (SelectedItem != null)
                    {
                        _selectedItemIndex = _itemList.IndexOf(SelectedItem);
                    }
                    else
                    {
                        _selectedItemIndex = 0;
                    }
                    foreach (var obj in this.Items)
                    {
                        C1TreeViewItem item = obj as C1TreeViewItem;
                        if (item == null)
                            continue;
                        else
                        {
                            List<int> res = FindVirtualizationItem(search, item, true);
                            if (res.Count != 0)
                            {
                                return res;
                            }
                        }
                    }
                    foreach (var obj in this.Items)
                    {
                        C1TreeViewItem item = obj as C1TreeViewItem;
                        if (item == null)
                            continue;
                        else
                        {
                            List<int> res = FindVirtualizationItem(search, item, false);
                            if (res.Count != 0)
                            {
                                return res;
                            }
                        }
                    }
                }
                return indexes;
            }
            else
            {
                var item = this.SelectedItem;
                // With DisplayMemberPath, the selected container's Header is looked up in Items,
                // and the container itself is tried when that fails. Example: items Ant, Bee, Bat
                // with Bee selected and search "b" check Bat first and return [2].
                int itemIndex = item != null ? this.Items.IndexOf(item.Header) : -1;
                if (itemIndex == -1 && this.Items.Count > 0)
                {
                    itemIndex = this.Items.IndexOf(item);
                }
                for (int i = Math.Max(0, itemIndex + 1); i < this.Items.Count; i++)
                {
                    var itemObj = Items[i];
                    var prop = GetPropertyValue(itemObj);
                    if (!string.IsNullOrEmpty(search) && prop.ToString().StartsWith(search, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        indexes.Add(i);
                        break;
                    }
                }

                if (indexes.Count == 0)
                {
                    for (int i = 0; i < itemIndex; i++)
                    {
                        var itemObj = Items[i];
                        var prop = GetPropertyValue(itemObj);
                        if (!string.IsNullOrEmpty(search) && prop.ToString().StartsWith(search, System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            indexes.Add(i);
                            break;
                        }
                    }
                }
                return indexes;
            }
        }

        /// <summary>
        /// Treats DisplayMemberPath as the name of a single property on the item's runtime type,
        /// read through reflection, not as a binding path.
        /// </summary>
        private object GetPropertyValue(object item)
        {
            var info = item.GetType().GetProperty(DisplayMemberPath);
            var prop = info.GetValue(item, null);
            return prop;
        }

        /// <summary>
        /// Walks the path level by level. Each index is brought into view on the owning panel
        /// before its container is fetched, and every container except the last is expanded so the
        /// next level's panel has content. lastItem receives the final container, or null.
        /// </summary>
        private void BringIndexesIntoView(List<int> indexes, out C1TreeViewItem lastItem)
        {
            int length = indexes.Count;
            int i = 0;
            ItemsControl tempControl = this;
            while (i < length)
            {
                C1TreeViewItem item = tempControl as C1TreeViewItem;
                if (item != null)
                {
                    item.BringIndexIntoView(indexes[i]);
                    // get the last found container
                    tempControl = item.Panel.ContainerFromIndex(indexes[i]);
                    if (i < (indexes.Count - 1) && tempControl is C1TreeViewItem)
                    {
                        ((C1TreeViewItem)tempControl).IsExpanded = true;
                    }
                }
                else
                {
                    C1TreeView treeView = tempControl as C1TreeView;
                    if (treeView != null)
                    {
                        treeView.BringIndexIntoView(indexes[i]);
                        tempControl = treeView.Panel.ContainerFromIndex(indexes[i]);
                        if (i < (indexes.Count - 1) && tempControl != null && tempControl is C1TreeViewItem)
                        {
                            ((C1TreeViewItem)tempControl).IsExpanded = true;
                        }
                    }
                }
                i++;
            }
            if (tempControl != null)
            {
                lastItem = tempControl as C1TreeViewItem;
            }
            else
            {
                lastItem = null;
            }
        }
        #endregion

        /// <summary>
        /// Invalidating the panel's measure is how scroll offset and viewport changes reach the
        /// virtualizing layout.
        /// </summary>
        internal void UpdateViewport() 
        {
            if (Panel != null) Panel.InvalidateMeasure(); 
        }
        private void OnVerticalOffsetChanged() 
        {
            UpdateViewport(); 
        }
        private void OnHorizontalOffsetChanged() 
        { 
            UpdateViewport(); 
        }
        private void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e) 
        { 
            UpdateViewport(); 
        }

        #region ctor: C1TreeView
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeView"/> class.
        /// </summary>
        public C1TreeView()
        {
            // The focus visual state is set without transitions on Loaded. GotFocus and LostFocus
            // are routed and bubble, so IsFocused also follows focus moving among descendants:
            // leaving one child raises LostFocus before the next child's GotFocus, which ends with
            // IsFocused true.
            this.Loaded += (a, b) =>
            {
                ChangeVisualStateFocus(false);
            };
            this.GotFocus += new RoutedEventHandler(C1Control_GotFocus);
            this.LostFocus += new RoutedEventHandler(C1Control_LostFocus);

            SetCustomDefaultValues();
        }
        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }
        #endregion

        #region public override methods: OnApplyTemplate
        /// <summary>
        /// Called when the template's tree is generated.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Finds the required "Scroll" and "Root" parts. When one is missing, _isLoaded goes
            // back to false; with no template at all it returns quietly, and outside design mode
            // it throws. In design mode it continues without OnAfterApplyTemplate.
            string errorMessage = string.Empty;
            base.OnApplyTemplate();

            _isLoaded = true;

            _elementScroll = GetTemplateChild<ScrollViewer>(ScrollElementName, true, ref errorMessage);
            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errorMessage);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                _isLoaded = false;
                if (this.Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                      "Template cannot be applied to C1TreeView.\nDetails: {0}", errorMessage));
                }
            }
            else
            {
                // The post-template setup runs only when both parts were found, since it uses
                // _elementScroll and _elementRoot directly.
                ChangeVisualStateFocus(false);
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Looks up a named part and passes it to ApplyTemplateHelper.VerifyTemplateChild together
        /// with the shared error string, then returns it cast to T, or null when it is missing or
        /// of another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
         where T : class
        {
            DependencyObject templateChild = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild,
                required, ref errors);
            return templateChild as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root,
            string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource,
                required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName,
            bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
