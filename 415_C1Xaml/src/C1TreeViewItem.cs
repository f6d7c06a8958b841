/*
 * Supplies the container control for one node of a hierarchical tree view. It looks up named
 * template parts, wires pointer, tap and drag input to them, and forwards expand, collapse, click,
 * selection, keyboard and drag events to the owning C1TreeView, which it reaches through the
 * TreeView property. Expansion and selection live in dependency properties whose callbacks raise
 * events and update visual states, but the tree-level work runs only after OnApplyTemplate has set
 * _isLoaded; values set earlier are replayed by InvokeDeferredProperties. This item creates and
 * prepares its child containers, binding fonts, brushes and line settings down to them and marking
 * the last child with ItemPosition.Last so LineAdjustment draws the matching connector shape. The
 * navigation properties walk the tree in display order by combining child containers,
 * ParentCollection, Index and ParentItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Input;
using System.Reflection;
using Windows.UI.Core;
using Windows.UI.Xaml.Input;
using Windows.System;
using Windows.Foundation.Collections;
using Windows.Foundation.Diagnostics;

namespace C1.Xaml
{
    /// <summary>
    /// The C1TreeViewItem control represents the container UI element for an item in the C1TreeView control
    /// </summary>
    [TemplatePart(Name = HeaderPanelElementName, Type = typeof(Grid))]
    [TemplatePart(Name = HeaderElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = ExpandButtonElementName, Type = typeof(ToggleButton))]
    [TemplatePart(Name = ChildrenPanelElementName, Type = typeof(ItemsPresenter))]
    [TemplatePart(Name = HeaderPanelContainerElementName, Type = typeof(Grid))]
    [TemplatePart(Name = HeaderEditorElementName, Type = typeof(ContentControl))]
    [TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "Expanded", GroupName = "ExpandedStatesStates")]
    [TemplateVisualState(Name = "Collapsed", GroupName = "ExpandedStatesStates")]
    [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
    public partial class C1TreeViewItem : C1HierarchicalPresenter
    {
        #region Static.

        /// <summary>
        /// PrepareContainerForItemOverride binds this from each parent item to its child
        /// containers, and OnAfterApplyTemplate binds it to a C1TreeViewExpandButton part. Its
        /// callback switches between the ShowLines and HideLines visual states.
        /// </summary>
        internal static readonly DependencyProperty ShowLinesProperty =
            DependencyProperty.Register("ShowLines", typeof(bool), typeof(C1TreeViewItem), new PropertyMetadata(false, new PropertyChangedCallback(ShowLinesChanged)));

        /// <summary>
        /// Records where the item sits among its siblings and defaults to Normal;
        /// PrepareContainerForItemOverride and OnItemsChanged set Last on the final child. The
        /// callback picks the matching line visual state, and LineAdjustment uses the same value to
        /// choose which template line to size and draw.
        /// </summary>
        internal static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(ItemPosition), typeof(C1TreeViewItem), new PropertyMetadata(ItemPosition.Normal, new PropertyChangedCallback(IsLastItemChanged)));

        /// <summary>
        /// Identifies the TextAlignment dependency property
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(C1TreeViewItem), null);

        /// <summary>
        /// Identifies the TextWrapping dependency property
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(C1TreeViewItem), null);

        /// <summary>
        /// Identifies the IsSelected dependency property
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1TreeViewItem),
            new PropertyMetadata(null, OnIsSelectedPropertyChanged));

        /// <summary>
        /// Identifies the IsExpanded dependency property
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(C1TreeViewItem),
            new PropertyMetadata(null, OnIsExpandedPropertyChanged));

        /// <summary>
        /// Identifies the EditTemplateProperty dependency property
        /// </summary>
        public static readonly DependencyProperty EditTemplateProperty =
            DependencyProperty.Register("EditTemplate", typeof(DataTemplate), typeof(C1TreeViewItem), null);



        /// <summary>
        /// Identifies the LineThickness dependency property
        /// </summary>
        public static readonly DependencyProperty LineThicknessProperty =
            DependencyProperty.Register("LineThickness", typeof(double), typeof(C1TreeViewItem), null);


        /// <summary>
        /// Identifies the LineStroke dependency property
        /// </summary>
        public static readonly DependencyProperty LineStrokeProperty =
            DependencyProperty.Register("LineStroke", typeof(Brush), typeof(C1TreeViewItem),
            new PropertyMetadata(new SolidColorBrush(Colors.Black)));


        /// <summary>
        /// Identifies the LineDashArray dependency property.
        /// </summary>
        public static readonly DependencyProperty LineDashArrayProperty =
            DependencyProperty.Register("LineDashArray", typeof(DoubleCollection), typeof(C1TreeViewItem),
            new PropertyMetadata(null));

        /// <summary>
        /// Identifies the MouseOverBrushProperty dependency property
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TreeViewItem), null);

        /// <summary>
        /// Identifies the SelectedBackgroundProperty dependency property
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1TreeViewItem), null);

        #endregion Static.


        #region Instance.
        /// <summary>
        /// Cached automation peer: OnCreateAutomationPeer builds it through AutomationPeerFactory
        /// on the first successful call and returns the same instance afterwards.
        /// </summary>
        private AutomationPeer _peer;

        /// <summary>
        /// Names of the template parts that OnApplyTemplate looks up. HeaderPanel, Header,
        /// ExpandButton and ChildrenPanel are requested as required parts; HeaderPanelContainer and
        /// HeaderEditor are requested as optional ones.
        /// </summary>
        internal const string HeaderPanelElementName = "HeaderPanel";
        internal const string HeaderElementName = "Header";
        internal const string ExpandButtonElementName = "ExpandButton";
        internal const string ChildrenPanelElementName = "ChildrenPanel";
        internal const string HeaderPanelContainerElementName = "HeaderPanelContainer";
        internal const string HeaderEditorElementName = "HeaderEditor";

        /// <summary>
        /// Set by EnsureVisible when it is called before the template is applied;
        /// OnAfterApplyTemplate then scrolls, focuses and clears the flag.
        /// </summary>
        bool _ensureVisible;
        /// <summary>
        /// True while the header editor is shown; FinishEditing swaps the header and editor
        /// visibility back only when this is set.
        /// </summary>
        bool _isEditing;
        /// <summary>
        /// Built in OnAfterApplyTemplate on the header container grid; its Tapped and DoubleTapped
        /// events go to OnTapped and OnDoubleTapped.
        /// </summary>
        C1TapHelper _tapHelper;
        /// <summary>
        /// Created lazily on a pointer press when the tree allows drag and drop. It is finalized
        /// and reset to null on pointer release, on drag completion and when the container is
        /// cleared, so each item holds at most one live helper.
        /// </summary>
        C1DragHelper _dragHelper;

        /// <summary>
        /// Set when OnApplyTemplate starts resolving parts and cleared again if any lookup reports
        /// an error. Expansion, selection, Bounds and EnsureVisible do their tree-level work only
        /// while it is true.
        /// </summary>
        internal bool _isLoaded;
        /// <summary>
        /// True only when no template part lookup reported an error; OnAfterApplyTemplate wires the
        /// input handlers only in that case.
        /// </summary>
        internal bool _templateLoadedProperly;
        /// <summary>
        /// Template parts resolved in OnApplyTemplate. The container grid and the header editor may
        /// stay null because they are optional; the others are present whenever the template loaded
        /// properly.
        /// </summary>
        internal Grid _elementHeaderPanel;
        internal ContentControl _elementHeader;
        internal ToggleButton _elementExpandButton;
        internal ItemsPresenter _elementChildrenPanel;
        internal Grid _elementHeaderPanelContainer;
        internal ContentControl _elementHeaderEditor;

        #endregion Instance.

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TreeViewItem));
            }
            // When the factory yields no peer, the field stays null and the factory is asked again
            // on the next call.
            if (_peer == null)
                return base.OnCreateAutomationPeer();
            return _peer;
        }

        /// <summary>
        /// Handles changing the IsSelected property of the tree view item.
        /// </summary>
        /// <param name="oldValue">The old value of the IsSelected property.</param>
        private void OnIsSelectedChanged(bool oldValue)
        {
            // Only the current value matters here: the tree view receives the present IsSelected,
            // and nothing happens until the template is loaded.
            HandleIsSelectedPropertyChanged();
        }

        /// <summary>
        /// Handles changing the IsExpanded property of the tree view item.
        /// </summary>
        /// <param name="oldValue">The old value of the IsExpanded property.</param>
        private void OnIsExpandedChanged(bool oldValue)
        {
            // This change event fires on every IsExpanded change, even before loading, whereas the
            // Expanding and Expanded pair raised by HandleIsExpandedPropertyChanged requires
            // _isLoaded.
            if (IsExpandedChanged != null)
                IsExpandedChanged(this, new PropertyChangedEventArgs<bool>() { OldValue = oldValue, NewValue = IsExpanded });

            HandleIsExpandedPropertyChanged();
        }



        /// <summary>
        /// The root element that contains a set of items which is this item contained in
        /// </summary>
        public C1TreeView TreeView
        {
            get
            {
                // RootPresenter is null until the item is attached to a presenter hierarchy. Both
                // failure cases throw, so every member that uses TreeView, including the event
                // raisers below, throws for an item outside a C1TreeView.
                if (RootPresenter != null)
                {
                    if (RootPresenter is C1TreeView)
                    {
                        return (C1TreeView)RootPresenter;
                    }
                    throw new InvalidOperationException("C1TreeViewItem must be descendant of a C1TreeView control");
                }

                throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
            }
        }

        /// <summary>
        /// The up one level tree view item in a tree view item collection.
        /// </summary>
        public C1TreeViewItem ParentItem
        {
            get
            {
                if (ParentPresenter != null)
                {
                    // For a top-level item the parent presenter is the tree view itself, so the as
                    // cast yields null; GetNextNode and GetPrevNode use that null to stop
                    // climbing.
                    return ParentPresenter as C1TreeViewItem;
                }

                throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
            }
        }

        /// <summary>
		/// Obsolete. Use the <see cref="ParentItem"/> instead.
		/// </summary>        
        [Obsolete("The Parent property overload is obsolete, use the ParentItem property instead.")]
        public C1TreeViewItem Parent
        {
            get { return ParentItem; }
        }

        /// <summary>
		/// Occurs after the C1TreeViewItem IsExpanded property has changed.
        /// </summary> 
        /// <remarks>Please, use <see cref="Expanding"/>/<see cref="Expanded"/>, <see cref="Collapsing"/>/<see cref="Collapsed"/> events instead</remarks>
        [Obsolete("Use Expanding/Expanded and Collapsing/Collapsed events instead")]
        public event EventHandler<PropertyChangedEventArgs<bool>> IsExpandedChanged;

        /// <summary>
        /// Occurs before the C1TreeViewItem is expanded.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Expanding;
        /// <summary>
        /// Occurs after the C1TreeViewItem is expanded.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Expanded;
        /// <summary>
        /// Occurs before the C1TreeViewItem is collapsed.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Collapsing;
        /// <summary>
        /// Occurs after the C1TreeViewItem is collapsed.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Collapsed;
        /// <summary>
        /// Occurs when the C1TreeViewItem is clicked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Click;

        /// <summary>
        /// Raises the Expanding event.
        /// </summary>       
        protected virtual void OnExpanding(SourcedEventArgs e)
        {
            // Listeners on this item are notified before the tree-wide handler, and both receive
            // the same args object. The other raisers below follow the same order.
            if (Expanding != null)
                Expanding(this, e);
            TreeView.OnItemExpanding(e);
        }

        /// <summary>
        /// Raises the Expanded event.
        /// </summary>        
        protected virtual void OnExpanded(SourcedEventArgs e)
        {
            if (Expanded != null)
                Expanded(this, e);
            TreeView.OnItemExpanded(e);
        }

        /// <summary>
        /// Raises the Collapsing event.
        /// </summary>        
        protected virtual void OnCollapsing(SourcedEventArgs e)
        {
            if (Collapsing != null)
                Collapsing(this, e);
            TreeView.OnItemCollapsing(e);
        }

        /// <summary>
        /// Raises the Collapsed event.
        /// </summary>        
        protected virtual void OnCollapsed(SourcedEventArgs e)
        {
            if (Collapsed != null)
                Collapsed(this, e);
            TreeView.OnItemCollapsed(e);
        }

        /// <summary>
        /// Raises the Click event.
        /// </summary>        
        protected virtual void OnClick(SourcedEventArgs e)
        {
            if (Click != null)
                Click(this, e);
            TreeView.OnItemClick(e);
        }


        protected internal override void OnItemCleared(ItemPreparedEventArgs e)
        {
            // The base handling runs first; then the tree view observes the cleared container.
            // OnItemPrepared follows the same order.
            base.OnItemCleared(e);
            TreeView.OnItemCleared(e);
        }

        protected internal override void OnItemPrepared(ItemPreparedEventArgs e)
        {
            base.OnItemPrepared(e);
            TreeView.OnItemPrepared(e);
        }



        private void TreeViewItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The connector line height follows the header height, so every resize redraws it.
            LineAdjustment();
        }

        /// <summary>
        /// Picks the template line element that matches Position and applies its template so that
        /// its _elementLine exists. It then sizes the element to the header height, with a floor of
        /// 32, and rebuilds the geometry through LineData. If the named line part is absent it
        /// returns without drawing, because the error text from the lookup is not used.
        /// </summary>
        internal void LineAdjustment()
        {
            string errors = string.Empty;
            C1TreeViewLine treeViewLine = new C1TreeViewLine();
            Path linePath = new Path();

            const double standardHeightItem = 32;

            switch (Position)
            {
                // Exclusive measures the header content rather than the panel and adds no padding.
                // With height 32, LineData(0, 0, 16, 16) gives a zero-length vertical stroke and
                // only the horizontal tick from (16,16) to (32,16).
                case ItemPosition.Exclusive:
                    treeViewLine = GetTemplateChild<C1TreeViewLine>("ExclusiveItemLine", true, ref errors);
                    if (treeViewLine == null)
                        return;
                    // ApplyTemplate is forced so the line control has resolved _elementLine before
                    // it is read.
                    treeViewLine.ApplyTemplate();
                    linePath = treeViewLine._elementLine as Path;
                    if (linePath != null)
                    {
                        double desiredHeight = _elementHeader.DesiredSize.Height > standardHeightItem ? _elementHeader.DesiredSize.Height : standardHeightItem;
                        treeViewLine.Height = desiredHeight;
                        linePath.Height = desiredHeight;

                        linePath.Data = LineData(0, 0, linePath.Height / 2, linePath.Height / 2);
                    }
                    break;

                case ItemPosition.Root:
                    treeViewLine = GetTemplateChild<C1TreeViewLine>("RootItemLine", true, ref errors);
                    if (treeViewLine == null)
                        return;
                    treeViewLine.ApplyTemplate();
                    linePath = treeViewLine._elementLine as Path;
                    if (linePath != null)
                    {
                        double desiredHeight = _elementHeaderPanel.DesiredSize.Height > standardHeightItem ? _elementHeaderPanel.DesiredSize.Height : standardHeightItem;
                        treeViewLine.Height = desiredHeight;
                        linePath.Height = desiredHeight;

                        // The top padding extends the path but not the line control, so the drawn
                        // stroke also covers the padded area above the header.
                        // UpdatePaddingForChangedItem relies on this after it changes Padding.
                        linePath.Height += Padding.Top;
                        // Root example: a panel height of 32 and a Padding.Top of 8 give a path 40
                        // high. LineData(40, 20, 20, 20) draws the vertical stroke from the bottom
                        // (y 40) up to the middle (y 20) and the tick from x 16 to x 32 at y 20.
                        linePath.Data = LineData(linePath.Height, linePath.Height / 2, linePath.Height / 2, linePath.Height / 2);
                    }
                    break;

                case ItemPosition.Last:
                    treeViewLine = GetTemplateChild<C1TreeViewLine>("LastItemLine", true, ref errors);
                    if (treeViewLine == null)
                        return;
                    treeViewLine.ApplyTemplate();
                    linePath = treeViewLine._elementLine as Path;
                    if (linePath != null)
                    {
                        double desiredHeight = _elementHeaderPanel.DesiredSize.Height > standardHeightItem ? _elementHeaderPanel.DesiredSize.Height : standardHeightItem;
                        treeViewLine.Height = desiredHeight;
                        linePath.Height = desiredHeight;

                        linePath.Height += Padding.Top;
                        // Last item: the vertical stroke runs only from the top to the middle,
                        // forming an L. With height 40 that is y 0 to 20, followed by the tick at
                        // y 20.
                        linePath.Data = LineData(0, linePath.Height / 2, linePath.Height / 2, linePath.Height / 2);
                    }
                    break;

                default:
                    treeViewLine = GetTemplateChild<C1TreeViewLine>("NormalItemLine", true, ref errors);
                    if (treeViewLine == null)
                        return;
                    treeViewLine.ApplyTemplate();
                    linePath = treeViewLine._elementLine as Path;
                    if (linePath != null)
                    {
                        double desiredHeight = _elementHeaderPanel.DesiredSize.Height > standardHeightItem ? _elementHeaderPanel.DesiredSize.Height : standardHeightItem;
                        treeViewLine.Height = desiredHeight;
                        linePath.Height = desiredHeight;

                        linePath.Height += Padding.Top;
                        // Normal item: the vertical stroke spans the full height so that it meets
                        // the next sibling's line. With height 40 it runs from y 0 to 40, and the
                        // tick sits at y 20.
                        linePath.Data = LineData(0, linePath.Height, linePath.Height / 2, linePath.Height / 2);
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds a geometry of two open figures. The first is a vertical segment at x 16 from y m1
        /// to y p1. The second runs from (16, m2) to (32, p2) and is horizontal whenever m2 equals
        /// p2, as in every call in LineAdjustment. Both x positions are fixed, independent of the
        /// line element's size.
        /// </summary>
        private PathGeometry LineData(double m1, double p1, double m2, double p2)
        {
            double _x = 16;
            double _x2 = 32;

            PathGeometry lineData = new PathGeometry();
            PathFigureCollection figures = new PathFigureCollection();
            PathFigure figure = new PathFigure();
            figure.StartPoint = new Point(_x, m1);
            PathSegmentCollection pathSegments = new PathSegmentCollection();
            PolyLineSegment polyline = new PolyLineSegment();
            polyline.Points = new PointCollection();
            polyline.Points.Add(new Point(_x, p1));
            pathSegments.Add(polyline);
            figure.Segments = pathSegments;
            figures.Add(figure);

            figure = new PathFigure();
            figure.StartPoint = new Point(_x, m2);
            pathSegments = new PathSegmentCollection();
            polyline = new PolyLineSegment();
            polyline.Points = new PointCollection();
            polyline.Points.Add(new Point(_x2, p2));
            pathSegments.Add(polyline);
            figure.Segments = pathSegments;
            figures.Add(figure);
            lineData.Figures = figures;
            return lineData;
        }

        private void OnBeforeApplyTemplate()
        {
            // Before re-templating, the old header part releases Header, so the same element can
            // be placed in the new template's header part; an element can have only one parent.
            if (_elementHeaderPresenter == null && _elementHeader != null)
            {
                _elementHeader.Content = null;
            }
        }

        protected override void OnHeaderChanged(object oldValue)
        {
            base.OnHeaderChanged(oldValue);
            // Keeps the header part in step when Header changes after the template is applied.
            // When _elementHeaderPresenter is set, this item leaves the header content alone.
            if (_elementHeaderPresenter == null && _elementHeader != null)
            {
                _elementHeader.Content = Header;
            }
        }

        private void InitializeHeaderPart()
        {
            // The header part is taken out of tab navigation.
            _elementHeader.IsTabStop = false;
            if (_elementHeaderPresenter == null)
            {
                try
                {
                    // Assigning an element that already has a parent throws. The catch detaches
                    // the element and retries, and if that also fails it wraps the element in a
                    // new ContentPresenter.
                    _elementHeader.Content = Header;
                }
                catch (Exception)
                {
                    var headerFE = Header as FrameworkElement;
                    if (headerFE != null)
                    {
                        try
                        {
                            // in the case if Header is bound and we assign Header as a content, 
                            // the binding path will be incorrect, so we must remove header
                            // from the logical parent first
                            headerFE.RemoveFromParent();
                            _elementHeader.Content = Header;
                        }
                        catch
                        {
                            _elementHeader.Content = new ContentPresenter { Content = headerFE };
                        }
                    }
                }
            }
        }

        private void InitializeExpandButtonPart()
        {
            // Both toggle transitions go to OnExpandButtonClick, which reads IsChecked to choose
            // between Expand and Collapse.
            _elementExpandButton.Checked += (s, e) =>
            {
                OnExpandButtonClick();
            };

            _elementExpandButton.Unchecked += (s, e) =>
            {
                OnExpandButtonClick();
            };
        }

        /// <summary>
        /// Provides the behavior for the Measure pass of Silverlight layout. Classes can override this method to define their own Measure pass behavior.
        /// </summary>
        /// <param name="constraint">The available size that the object can give to child objects. Infinity (<see cref="F:System.Double.PositiveInfinity"/>) can be specified as a value to indicate that the object will size to whatever content is available.</param>
        /// <returns>The size that the object determines it needs during layout, based on its calculations of child object allotted sizes.</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // In design mode the deferred expansion and selection are replayed on every measure
            // pass, because OnAfterApplyTemplate skips them there.
            if ((PlatformIndependent.IsInDesignMode(this)))
            {
                InvokeDeferredProperties();
            }

            return base.MeasureOverride(constraint);
        }

        private void OnAfterApplyTemplate()
        {
            if (_templateLoadedProperly)
            {
                // Outside design mode, the handlers ignored any IsExpanded or IsSelected value set
                // before the template existed, because _isLoaded was still false; those values are
                // replayed here once.
                if (!(PlatformIndependent.IsInDesignMode(this)))
                {
                    InvokeDeferredProperties();
                }

                // The expand button is shown only when Items is non-empty.
                ResetExpandButton();

                if (_ensureVisible)
                {
                    EnsureVisible();
                    _ensureVisible = false;
                }

                // Tap, hover and release handling attach to the optional outer container when the
                // template has one, and to the header panel otherwise. Press handling attaches
                // only to the header content.
                Grid gridWithEvents = _elementHeaderPanelContainer ?? _elementHeaderPanel;
                _tapHelper = new C1TapHelper(gridWithEvents);
                _tapHelper.Tapped += OnTapped;
                _tapHelper.DoubleTapped += OnDoubleTapped;

                gridWithEvents.PointerEntered += HeaderContainer_PointerEntered;
                gridWithEvents.PointerExited += HeaderContainer_PointerExited;

                if (_elementHeader != null)
                {
                    _elementHeader.PointerPressed += HeaderContainer_PointerPressed;
                }
                gridWithEvents.PointerReleased += HeaderContainer_PointerReleased;

                // A separate tap helper on the expand button routes its taps to
                // OnExpandButtonTapped, which marks them handled.
                C1TapHelper ExpandButtonTapHelper = new C1TapHelper(_elementExpandButton);
                ExpandButtonTapHelper.Tapped += OnExpandButtonTapped;
            }

            // The line states are applied without transitions, so the initial look appears at
            // once.
            ChangeVisualStateShowLines(false);
            ChangeVisualStateItemLine(false);

            if (_elementExpandButton != null && _elementExpandButton is C1TreeViewExpandButton)
            {
                var button = _elementExpandButton as C1TreeViewExpandButton;
                // A binding keeps the button's ShowLines equal to this item's.
                button.SetBinding(C1TreeViewExpandButton.ShowLinesProperty, this,
    x => x.ShowLines);
            }

        }

        private void InvokeDeferredProperties()
        {
            // Only true values are replayed; a false IsExpanded or IsSelected is left as it is.
            if (IsExpanded)
            {
                HandleIsExpandedPropertyChanged();
            }
            if (IsSelected)
            {
                HandleIsSelectedPropertyChanged();
            }
        }

        #region LogicalChildren



        /// <summary>
        /// Determines if the specified item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>True if the item is (or is eligible to be) its own container; otherwise, false.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that are already C1TreeViewItem objects serve as their own containers, so
            // TreeViewItemFromItem can return them directly.
            return (item is C1TreeViewItem);
        }

        /// <summary>
        /// Creates or identifies the element that is used to display the given item.
        /// </summary>
        /// <returns>The element that is used to display the given item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TreeViewItem();
        }

        /// <summary>
        /// Undoes the effects of the PrepareContainerForItemOverride method.
        /// </summary>
        /// <param name="element">The container element.</param>
        /// <param name="item">The item.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Before the container is reused or dropped, its drag helper is finalized and the tree
            // view is told to clear that element from its selection.
            base.ClearContainerForItemOverride(element, item);
            if (element is C1TreeViewItem)
            {
                (element as C1TreeViewItem).DetachEvents();
            }
            TreeView.ClearSelection(element);
        }

        internal DataTemplate GetItemDataTemplate(C1TreeViewItem tItem, object dataItem)
        {
            DataTemplate result = null;

            // The selector runs first, but a non-null ItemTemplate overwrites its result, so
            // ItemTemplate takes precedence when both are set; with neither set the result is
            // null.
            if (ItemTemplateSelector != null)
            {
                result = ItemTemplateSelector.SelectTemplate(dataItem, tItem);
            }

            if (ItemTemplate != null)
            {
                result = ItemTemplate;
            }

            return result;
        }


        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">The element that is used to display the given item.</param>
        /// <param name="item">The item to display.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            FrameworkElement feElement = element as FrameworkElement;
            if (feElement != null)
            {
                // Font, foreground, brush and edit template values flow from this item to each
                // child container through one-way bindings, so setting them on an ancestor
                // restyles the whole subtree below it.
                feElement.SetBinding(Control.FontFamilyProperty, this, tvi => tvi.FontFamily);
                feElement.SetBinding(Control.FontSizeProperty, this, tvi => tvi.FontSize);
                feElement.SetBinding(Control.FontStretchProperty, this, tvi => tvi.FontStretch);
                feElement.SetBinding(Control.FontStyleProperty, this, tvi => tvi.FontStyle);
                feElement.SetBinding(Control.FontWeightProperty, this, tvi => tvi.FontWeight);
                feElement.SetBinding(Control.ForegroundProperty, this, tvi => tvi.Foreground);
                feElement.SetBinding(SelectedBackgroundProperty, this, tvi => tvi.SelectedBackground);
                feElement.SetBinding(MouseOverBrushProperty, this, tvi => tvi.MouseOverBrush);
                feElement.SetBinding(EditTemplateProperty, this, tv => tv.EditTemplate);

                C1TreeViewItem element1 = feElement as C1TreeViewItem;

                if (element1 != null)
                {
                    // Line settings are bound only for C1TreeViewItem children, which are the only
                    // containers that own these properties.
                    element1.SetBinding(ShowLinesProperty, this, x => x.ShowLines);

                    element1.SetBinding(LineStrokeProperty, this, x => x.LineStroke);
                    element1.SetBinding(LineThicknessProperty, this, x => x.LineThickness);
                    element1.SetBinding(LineDashArrayProperty, this, x => x.LineDashArray);
                    // Position is decided by a reference comparison with the last entry of Items.
                    // With three items, preparing the third sets it to Last and resets the second
                    // to Normal if its container is found; preparing the first sets it to Normal.
                    element1.Position = Items[Items.Count - 1] == item ? ItemPosition.Last : ItemPosition.Normal;
                    if (element1.Position == ItemPosition.Last && Items.Count > 1 && TreeViewItemFromIndex(Items.Count - 2) != null)
                    {
                        TreeViewItemFromIndex(Items.Count - 2).Position = ItemPosition.Normal;
                    }
                }
            }
        }

        #endregion Logical Children.

        /// <summary>
        /// Handles clicking on the expand button.
        /// </summary>
        protected virtual void OnExpandButtonClick()
        {
            // IsChecked is a nullable bool: only true expands, while false or null collapses.
            if (_elementExpandButton.IsChecked == true)
            {
                Expand();
            }
            else
            {
                Collapse();
            }
        }
        protected void HeaderContainer_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            // Hover tracking reacts only to mouse pointers, so touch and pen input leave the hover
            // flags unchanged.
            if (e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
            {
                ForceMouseOver = IsMouseOver = false;
            }
        }

        protected void HeaderContainer_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            if (e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
            {
                ForceMouseOver = IsMouseOver = true;
            }
        }
        private void HeaderContainer_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // Touch presses ask the drag helper to use manipulation events; the other device types
            // use pointer events.
            var isUseManipulationEvent = e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Touch;
            AttachEvents(isUseManipulationEvent);
        }

        private void AttachEvents(bool isUseManipulationEvent)
        {
            // A helper is created at most once per press, and only if the tree allows drag and
            // drop; AllowDragDrop is read again on every press.
            if (_dragHelper == null && TreeView.AllowDragDrop)
            {
                _dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, 20, true, false, isUseManipulationEvent);
                _dragHelper.DragStarted += HandleDragStarted;
                _dragHelper.DragDelta += HandleDragDelta;
                _dragHelper.DragCompleted += HandleDragCompleted;
            }
        }

        private void DetachEvents()
        {
            if(_dragHelper != null)
            {
                // The helper is finalized before the reference is dropped, so the next press
                // creates a new helper.
                _dragHelper.FinalizeHelper();
                _dragHelper = null;
            }
        }
        private void HeaderContainer_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            DetachEvents();
        }

        private void HandleDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // All drag logic lives in the tree view; the item only forwards the start, delta and
            // completion events with their sender.
            TreeView.onDragStart(sender, e);
        }

        private void HandleDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            TreeView.OnDragDrop(sender, e);
            // After the drop, the window cursor is set back to the arrow and the helper is
            // released.
            Window.Current.CoreWindow.PointerCursor = new CoreCursor(CoreCursorType.Arrow, 2);
            DetachEvents();
        }

        private void HandleDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            TreeView.OnDragOver(sender, e);
        }

        /// <summary>
        /// Measures the header panel twice to find how much height the new padding adds: first with
        /// zero padding, when the current top padding is at most 50, and then with newPadding. For
        /// example, a baseline of 32 and a new Padding.Top of 8 measuring 40 move the selection
        /// border down 8 and the expand button down 4. When the current top padding exceeds 50, the
        /// baseline is the measurement taken with the existing padding.
        /// </summary>
        internal void UpdatePaddingForChangedItem(Thickness newPadding)
        {
            double heightPanel = 0;
            if (this != null)
            {
                if (Padding.Top <= 50)
                {
                    this.Padding = new Thickness(0, 0, 0, 0);
                    this.Measure(new Size(System.Double.PositiveInfinity, System.Double.PositiveInfinity));
                    heightPanel = _elementHeaderPanel.DesiredSize.Height;
                }
                heightPanel = _elementHeaderPanel.DesiredSize.Height;
                this.Padding = newPadding;
                this.Measure(new Size(System.Double.PositiveInfinity, System.Double.PositiveInfinity));
                // The inner header grid is held at the header content height with a floor of 32,
                // the same minimum that LineAdjustment uses.
                double headerHeight = _elementHeader.DesiredSize.Height > 32 ? _elementHeader.DesiredSize.Height : 32.0;


                Grid elementMainPanel = _elementHeaderPanel.Children[0] as Grid;
                if (elementMainPanel != null)
                {
                    elementMainPanel.Height = headerHeight;
                }

                if (Items.Count > 0)
                {
                    // Only items with children show an expand button; it is shifted down by half
                    // the new top padding, for example 4 for a padding of 8.
                    _elementExpandButton.RenderTransform = new TranslateTransform() { Y = newPadding.Top / 2 };
                }


                // Only the selected item's SelectedElement border is pushed down by the added
                // height, and a negative difference clamps to 0. Every other item has its border's
                // top margin reset to 0.
                if (this == TreeView.SelectedItem)
                {
                    var selectedElement = GetTemplateChild("SelectedElement") as Border;
                    var margin = selectedElement.Margin;
                    margin.Top = _elementHeaderPanel.DesiredSize.Height - heightPanel < 0 ? 0 : _elementHeaderPanel.DesiredSize.Height - heightPanel;
                    selectedElement.Margin = margin;
                }
                else
                {
                    var selectedElement = GetTemplateChild("SelectedElement") as Border;
                    selectedElement.Margin = new Thickness(selectedElement.Margin.Left, 0, selectedElement.Margin.Right, selectedElement.Margin.Bottom);
                }

                // Padding now holds the new value, so the redrawn line includes the new top
                // padding.
                LineAdjustment();
            }
        }

        /// <summary>
        /// Builds a new item with the same Header and IsExpanded and recursively clones every entry
        /// of Items; each entry is cast to C1TreeViewItem, so any other item type throws. A null
        /// item gives null. Header is assigned by value, so a reference-type header object ends up
        /// shared by the original and the clone.
        /// </summary>
        internal C1TreeViewItem Clone(C1TreeViewItem item)
        {
            C1TreeViewItem clone;
            if (item != null)
            {
                clone = new C1TreeViewItem();
                clone = new C1TreeViewItem
                {
                    Header = item.Header,
                    IsExpanded = item.IsExpanded
                };

                for (int i = 0; i < item.Items.Count; i++)
                {
                    C1TreeViewItem cloneSubItem = this.Clone((C1TreeViewItem)item.Items[i]);
                    clone.Items.Add(cloneSubItem);
                }
                return clone;
            }
            return null;

        }



        /// <summary>
        /// Handles a pointer tap.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnTapped(object sender, C1TappedEventArgs e)
        {
            // The tree view is told about the selection before Click is raised, and the Click args
            // name this item as their source.
            TreeView.HandleSelectionChanging(this);
            SourcedEventArgs args = new SourcedEventArgs();
            args.Source = this;
            OnClick(args);
            // ChangeCheckState(false) is called only when the expand button part is a C1TreeViewExpandButton.
            if (TreeView.ExpandOnClick)
            {
                // With ExpandOnClick a single tap toggles expansion; otherwise OnDoubleTapped
                // toggles it, so exactly one of the two gestures changes IsExpanded.
                IsExpanded = !IsExpanded;
                C1TreeViewExpandButton button1 = _elementExpandButton as C1TreeViewExpandButton;
                if (button1 != null)
                    button1.ChangeCheckState(false);
            }
        }

        private void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            if (!TreeView.ExpandOnClick)
            {
                IsExpanded = !IsExpanded;
                C1TreeViewExpandButton button1 = _elementExpandButton as C1TreeViewExpandButton;

                if (button1 != null)
                    button1.ChangeCheckState(false);
            }
        }

        /// <summary>
        /// Handles a key down event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // The platform key is wrapped in a C1KeyEventArgs so that the tree view can handle it,
            // and the tree view's Handled result is copied back.
            C1KeyEventArgs keyEventArgs = new C1KeyEventArgs() { Key = e.Key, Handled = e.Handled };
            TreeView.OnKeyDown(keyEventArgs);
            e.Handled = keyEventArgs.Handled;

            // Arrow keys are always marked handled after the tree view has seen them, so ordinary
            // handlers further up ignore them.
            if (e.Key == VirtualKey.Up || e.Key == VirtualKey.Down || e.Key == VirtualKey.Left || e.Key == VirtualKey.Right)
            {
                e.Handled = true;
            }

            if (!(e.Handled))
            {
                // Any key that is still unhandled moves focus to the tree view's search box.
                TreeView.SetSearchTextBoxFocus();
            }
        }

        /// <summary>
        /// Handles a pointer tap.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnExpandButtonTapped(object sender, C1TappedEventArgs e)
        {
            // The tap is only marked handled here; expansion through the button is driven by its
            // Checked and Unchecked events.
            e.Handled = true;
        }

        private void C1TreeViewItem_LostFocus(object sender, RoutedEventArgs e)
        {
            // Editing is finished without cancel only when focus has moved to an element outside
            // the editor. A null focused element, or a missing editor part, leaves editing active.
            FrameworkElement fe = FocusManager.GetFocusedElement() as FrameworkElement;
            if (_elementHeaderEditor != null && fe != null && !fe.GetAllParents().Contains(_elementHeaderEditor))
            {
                FinishEditing(false);
            }
        }

        /// <summary>
        /// Notify the C1TreeViewItem that the Items property has changed.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnItemsChanged(object e)
        {
            base.OnItemsChanged(e);
            // After any change to Items, the last child's container becomes Last and redraws its
            // line. TreeViewItemFromIndex returns null for an empty list, which skips that step.
            C1TreeViewItem temp = TreeViewItemFromIndex(Items.Count - 1);
            if (temp != null)
            {
                temp.Position = ItemPosition.Last;
                temp.LineAdjustment();
            }
            ResetExpandButton();
        }




        /// <summary>
        /// Scrolls the C1TreeViewItem if necessary to bring the it into view within the C1TreeView.
        /// </summary>
        public void EnsureVisible()
        {
            // Before loading, the request is stored in _ensureVisible and carried out by
            // OnAfterApplyTemplate.
            if (_isLoaded)
            {
                ScrollIntoView(TreeView.ScrollViewer, Bounds);

                // Focus goes to the header part first; if the header cannot take focus, the item
                // itself is focused.
                if (!_elementHeader.Focus())
                {
                    Focus();
                }
            }
            else
            {
                _ensureVisible = true;
            }
        }

        private void ScrollIntoView(ScrollViewer sv, Rect r)
        {
            // Horizontal adjustment happens only in Both mode, and scrolling to the right edge
            // happens only when the viewport is wider than the item. For example, a
            // HorizontalOffset of 100 with an item left edge of 50 scrolls to 50.
            if (TreeView.AutoScrollMode == AutoScrollMode.Both)
            {
                if (sv.HorizontalOffset > r.Left)
                {
                    sv.ScrollToHorizontalOffset(r.Left);
                }
                else if (sv.HorizontalOffset < r.Right - sv.ViewportWidth && sv.ViewportWidth > r.Width)
                {
                    sv.ScrollToHorizontalOffset(r.Right - sv.ViewportWidth);
                }
            }
            // Vertical adjustment runs in Both or Vertical mode. For example, a VerticalOffset of
            // 0, a viewport of 300 and an item bottom of 400 scroll to 100; a VerticalOffset of
            // 200 with an item top of 150 scrolls to 150.
            if (TreeView.AutoScrollMode == AutoScrollMode.Both || TreeView.AutoScrollMode == AutoScrollMode.Vertical)
            {
                if (sv.VerticalOffset > r.Top)
                {
                    sv.ScrollToVerticalOffset(r.Top);
                }
                else if (sv.VerticalOffset < r.Bottom - sv.ViewportHeight)
                {
                    sv.ScrollToVerticalOffset(r.Bottom - sv.ViewportHeight);
                }
            }
        }

        /// <summary>
        /// Collapses a specified item.
        /// </summary>
        public void Collapse()
        {
            IsExpanded = false;
        }

        /// <summary>
        /// Expands a specified item.
        /// </summary>
        public void Expand()
        {
            IsExpanded = true;
        }

        private void HandleIsExpandedPropertyChanged()
        {
            // Runs only after loading. In order, it raises Expanding or Collapsing, syncs the
            // toggle button, moves the selection up if a selected descendant is being hidden,
            // updates the tree view's register of expanded items, and finally raises Expanded or
            // Collapsed.
            if (_isLoaded)
            {
                SourcedEventArgs args = new SourcedEventArgs();
                args.Source = this;

                if (IsExpanded)
                {
                    OnExpanding(args);
                }
                else
                {
                    OnCollapsing(args);
                }

                C1TreeView parent = TreeView;
                // Setting IsChecked raises Checked or Unchecked, which calls Expand or Collapse.
                // IsExpanded already holds that value, so the dependency property does not change
                // again and this method is not re-entered.
                _elementExpandButton.IsChecked = IsExpanded;
                VisualStateManager.GoToState(_elementExpandButton, (IsExpanded) ? "Checked" : "CheckedPointOver", false);

                // Collapsing an ancestor of the selected item moves the selection to this item, so
                // the selected item is not left hidden inside a collapsed branch.
                if (!IsExpanded && parent.SelectedItem != null && IsAncestorOf(parent.SelectedItem))
                {
                    IsSelected = true;
                }
                if (IsExpanded)
                {
                    parent.RegisterExpandedItem(this);
                    OnExpanded(args);
                }
                else
                {
                    parent.UnRegisterExpandedItem(this);
                    OnCollapsed(args);
                }
            }
        }

        private void HandleIsSelectedPropertyChanged()
        {
            if (_isLoaded)
            {
                // The tree view receives the current value; before loading, this work waits for
                // InvokeDeferredProperties.
                TreeView.HandleSelectionChange(this, IsSelected);
            }
        }

        /// <summary>
        /// The header panel rectangle, positioned relative to the container of the tree view's
        /// first item and sized by the panel's actual size; ScrollIntoView compares it with the
        /// scroll offsets. Before loading, it is an empty Rect.
        /// </summary>
        internal Rect Bounds
        {
            get
            {
                if (_isLoaded)
                {
                    FrameworkElement container = TreeView.GetContainer(TreeView.Items[0]);
                    Point connectionPoint = _elementHeaderPanel.C1TransformToVisual(container).Transform(new Point(0, 0));
                    Rect result = new Rect(connectionPoint.X, connectionPoint.Y, _elementHeaderPanel.ActualWidth, _elementHeaderPanel.ActualHeight);
                    return result;
                }
                return new Rect();
            }
        }

        private void ResetExpandButton()
        {
            if (_elementExpandButton != null)
            {
                // A null or empty Items collection hides the button with Collapsed, so leaf items
                // reserve no layout space for it.
                bool hasItems = Items != null && Items.Count > 0;
                _elementExpandButton.Visibility = hasItems ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        internal void FinishEditing(bool cancel)
        {
            // Removing a handler that was never added has no effect, so this removal runs in every
            // state.
            _elementHeader.LostFocus -= C1TreeViewItem_LostFocus;

            object editorObject = _elementHeaderEditor;
            // The header is shown again, the editor hidden and _isEditing cleared only when an
            // editor part exists and editing is active.
            if (editorObject != null && _isEditing)
            {
                object oldHeader = Header;
                _elementHeader.Visibility = Visibility.Visible;
                _elementHeaderEditor.Visibility = Visibility.Collapsed;

                _isEditing = false;
            }
        }

        private void ActivateEditor()
        {
            if (_elementHeaderEditor != null)
            {
                // Focus goes to the first Control found depth-first inside the editor. If the
                // editor also contains a TextBox, its whole text is selected so that typing
                // replaces it.
                Control element = GetChildrenOfType<Control>(_elementHeaderEditor).FirstOrDefault();
                if (element != null)
                {
                    element.Focus();

                    TextBox textBox = GetChildrenOfType<TextBox>(_elementHeaderEditor).FirstOrDefault();
                    if (textBox != null)
                    {
                        textBox.SelectAll();
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields every descendant of type T in depth-first pre-order, each parent before
        /// its children; a null root yields nothing. The recursion is as deep as the visual tree
        /// below e.
        /// </summary>
        private IEnumerable<T> GetChildrenOfType<T>(DependencyObject e) where T : DependencyObject
        {
            if (e == null)
            {
                yield break;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(e, i);

                if (child != null && child is T)
                {
                    yield return (T)child;
                }

                foreach (T item in GetChildrenOfType<T>(child))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Gets an integer position of the item.
        /// </summary>
        /// <value>An integer position of the item.</value>
        public int Index
        {
            // Position of this item among its parent's containers as returned by
            // GetParentContainers; GetNextNode and GetPrevNode pair it with ParentCollection to
            // find siblings.
            get { return GetParentContainers<C1TreeViewItem>().IndexOf(this); }
        }

        /// <summary>
        /// Walks the tree in display order. It tries the first child when descending is allowed,
        /// then the next sibling, then the next sibling of the nearest ancestor that has one, and
        /// returns null at the end. With visible true, descending requires IsExpanded and items
        /// that are disabled or not Visible are skipped; with visible false, only disabled items
        /// are skipped. Each skip works by recursing from the skipped item.
        /// </summary>
        private C1TreeViewItem GetNextNode(bool visible)
        {
            C1TreeViewItem tvi = null;
            if (!visible || IsExpanded)
            {
                if (Items.Count > 0)
                {
                    tvi = (C1TreeViewItem)GetContainer(Items[0]);
                    // An item is accepted when it is enabled and either Visible or the walk
                    // ignores visibility; otherwise the walk continues from it, which can lead
                    // into its own children. A null container is returned as it is.
                    if (tvi != null && !((tvi.IsEnabled
                        && tvi.Visibility == Visibility.Visible)
                        || (tvi.IsEnabled
                        && !visible)))
                    {
                        return tvi.GetNextNode(visible);
                    }
                    return tvi;
                }
            }
            var ic = this.ParentCollection;
            var i = this.Index + 1;
            if (i < ic.Count)
            {
                tvi = (C1TreeViewItem)this.ParentPresenter.GetContainer(ic[i]);
                if (tvi != null && !((tvi.IsEnabled
                        && tvi.Visibility == Visibility.Visible)
                        || (tvi.IsEnabled
                        && !visible)))
                {
                    return tvi.GetNextNode(visible);
                }
                return tvi;
            }

            // Climbs the ancestors until one has a following sibling; ParentItem becomes null at
            // the top level, which ends the loop.
            for (var x = this.ParentItem; x != null; x = x.ParentItem)
            {
                ic = x.ParentCollection;
                i = x.Index + 1;
                if (i < ic.Count)
                {
                    tvi = (C1TreeViewItem)x.ParentPresenter.GetContainer(ic[i]);
                    if (tvi != null && !((tvi.IsEnabled
                        && tvi.Visibility == Visibility.Visible)
                        || (tvi.IsEnabled
                        && !visible)))
                    {
                        return tvi.GetNextNode(visible);
                    }
                    else return tvi;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirrors GetNextNode. The first child steps back to its parent; otherwise the previous
        /// sibling is taken, and if it may be descended into, the walk moves forward from its first
        /// child with GetNextNode until it reaches this item. That leaves the last node shown
        /// before this one. Example: an expanded sibling B with children B1 and B2 is walked B1,
        /// B2, and the walk stops when the next node is this item, giving B2.
        /// </summary>
        private C1TreeViewItem GetPrevNode(bool visible)
        {
            C1TreeViewItem tvi = null;
            int i = this.Index;
            // An Index of 0 or below means there is no previous sibling, so the parent is the
            // previous node; for a top-level item that parent is null.
            if (i <= 0)
            {
                tvi = this.ParentItem;
                if (tvi != null && !((tvi.IsEnabled
                        && tvi.Visibility == Visibility.Visible)
                        || (tvi.IsEnabled
                        && !visible)))
                {
                    return tvi.GetPrevNode(visible);
                }
                else return tvi;
            }
            tvi = (C1TreeViewItem)this.ParentPresenter.GetContainer(this.ParentCollection[i - 1]);
            if (tvi != null && (!visible || tvi.IsExpanded))
            {
                if (tvi.Items.Count > 0)
                {

                    // The forward walk stops when it reaches this item, or breaks when GetNextNode
                    // returns null.
                    for (var x = (C1TreeViewItem)tvi.GetContainer(tvi.Items[0]); x != this; x = x.GetNextNode(visible))
                    {
                        tvi = x;
                        if (tvi == null)
                        {
                            break;
                        }
                    }
                }
            }

            if (tvi != null && !((tvi.IsEnabled
                        && tvi.Visibility == Visibility.Visible)
                        || (tvi.IsEnabled
                        && !visible)))
            {
                return tvi.GetPrevNode(visible);
            }
            return tvi;
        }

        /// <summary>
        /// Gets the next item in the tree view.
        /// </summary>
        /// <value>The next item in the tree view.</value>
        public C1TreeViewItem NextNode
        {
            get
            {
                return GetNextNode(false);
            }
        }

        /// <summary>
        /// Gets the next visible item in the tree view.
        /// </summary>
        /// <value>The next visible item in the tree view.</value>
        public C1TreeViewItem NextVisibleNode
        {
            get
            {
                return GetNextNode(true);
            }
        }

        /// <summary>
        /// Gets the previous item in the tree view.
        /// </summary>
        /// <value>The previous item in the tree view.</value>
        public C1TreeViewItem PrevNode
        {
            get
            {
                return GetPrevNode(false);
            }
        }

        /// <summary>
        /// Gets the previous visible item in the tree view.
        /// </summary>
        /// <value>The previous visible item in the tree view.</value>
        public C1TreeViewItem PrevVisibleNode
        {
            get
            {
                return GetPrevNode(true);
            }
        }

        /// <summary>
        /// Gets the first child item contained within this item.
        /// </summary>
        /// <value>The first child item contained within this item.</value>
        public C1TreeViewItem FirstNode
        {
            get
            {
                // Null when there are no children; otherwise the container of the first entry in
                // Items.
                return (this.Items.Count > 0) ? (C1TreeViewItem)this.GetContainer(this.Items[0]) : null;
            }
        }

        /// <summary>
        /// Gets the last child item contained within this item.
        /// </summary>
        /// <value>The last child item contained within this item.</value>
        public C1TreeViewItem LastNode
        {
            get
            {
                return (this.Items.Count > 0) ? (C1TreeViewItem)this.GetContainer(this.Items[this.Items.Count - 1]) : null;
            }
        }

        private C1TreeViewItem TreeViewItemFromItem(object item)
        {
            // Items that are their own containers are returned directly; the others are looked up
            // through the ItemContainerGenerator.
            C1TreeViewItem conatiner = item as C1TreeViewItem;
            if (conatiner != null)
            {
                return conatiner;
            }
            return (C1TreeViewItem)ItemContainerGenerator.ContainerFromItem(item);
        }

        private C1TreeViewItem TreeViewItemFromIndex(int index)
        {
            // Out-of-range indices, including -1 for an empty Items list, return null instead of
            // throwing; OnItemsChanged and PrepareContainerForItemOverride rely on this.
            if (index >= Items.Count || index < 0)
            {
                return null;
            }
            return TreeViewItemFromItem(Items[index]);
        }

        private int IndexFromTreeViewItem(C1TreeViewItem item)
        {
            if (item == null)
            {
                return -1;
            }
            // Items is checked first, for entries that are their own containers; the generator is
            // asked only when the item is not found there.
            var i = Items.IndexOf(item);
            if (i != -1)
            {
                return i;
            }
            return ItemContainerGenerator.IndexFromContainer(item);
        }

        internal bool ShowLines
        {
            get
            {
                return (bool)GetValue(ShowLinesProperty);
            }
            set
            {
                SetValue(ShowLinesProperty, value);
            }
        }

        /// <summary>
        /// Applies the ShowLines or HideLines state with transitions, because the value changed
        /// while the item was already in use.
        /// </summary>
        static void ShowLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            C1TreeViewItem item = d as C1TreeViewItem;

            item.ChangeVisualStateShowLines(true);
        }

        internal ItemPosition Position
        {
            get
            {
                return (ItemPosition)GetValue(PositionProperty);
            }
            set
            {
                SetValue(PositionProperty, value);
            }
        }


        /// <summary>
        /// Runs on every Position change, not only changes to Last, and moves to the line state for
        /// the new position with transitions.
        /// </summary>
        static void IsLastItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            C1TreeViewItem item = d as C1TreeViewItem;

            item.ChangeVisualStateItemLine(true);
        }

        /// <summary>
        /// Updates the hide/show lines on visual states.
        /// </summary>
        /// <param name="useTransitions">if set to <c>true</c> use transitions.</param>
        protected void ChangeVisualStateShowLines(bool useTransitions)
        {
            if (ShowLines)
            {
                VisualStateHelper.GoToState(this, "ShowLines", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "HideLines", useTransitions);
            }
        }

        /// <summary>
        /// Updates the line on visual states.
        /// </summary>
        /// <param name="useTransitions">if set to <c>true</c> use transitions.</param>
        protected void ChangeVisualStateItemLine(bool useTransitions)
        {
            // Each ItemPosition maps to one state: Exclusive, Root and Last to their own states,
            // and any other value to ShowNormalItemLine.
            if (Position == ItemPosition.Exclusive)
            {
                VisualStateHelper.GoToState(this, "ShowExclusiveItemLine", useTransitions);
            }
            else
            {
                if (Position == ItemPosition.Root)
                {
                    VisualStateHelper.GoToState(this, "ShowRootItemLine", useTransitions);
                }
                else
                {
                    if (Position == ItemPosition.Last)
                    {
                        VisualStateHelper.GoToState(this, "ShowLastItemLine", useTransitions);
                    }
                    else
                    {
                        VisualStateHelper.GoToState(this, "ShowNormalItemLine", useTransitions);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the expanded state on visual states.
        /// </summary>
        /// <param name="useTransitions">if set to <c>true</c> use transitions.</param>
        protected void ChangeVisualStateExpandedStates(bool useTransitions)
        {
            if (IsExpanded)
            {
                VisualStateHelper.GoToState(this, "Expanded", useTransitions);
            }
            if (!IsExpanded)
            {
                VisualStateHelper.GoToState(this, "Collapsed", useTransitions);
            }
        }

        /// <summary>
        /// Updates the selection on visual states.
        /// </summary>
        /// <param name="useTransitions">if set to <c>true</c> use transitions.</param>
        protected void ChangeVisualStateSelection(bool useTransitions)
        {
            if (IsSelected)
            {
                VisualStateHelper.GoToState(this, "Selected", useTransitions);
            }
            if (!IsSelected)
            {
                VisualStateHelper.GoToState(this, "Unselected", useTransitions);
            }
        }

        /// <summary>
        /// Gets or sets the alignment direction for the text in a tree view item.
        /// </summary>
        /// <value>The alignment direction for the text in a tree view item.</value>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the wrapping function for text in a tree view item.
        /// </summary>
        /// <value>The wrapping function for text in a tree view item.</value>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether a item is selected.
        /// </summary>
        /// <value>True if the tree view item is selected; otherwise, false.</value>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Provides change notifications for the IsSelected property.
        /// </summary>
        /// <param name="d">The dependency object whose property value is changing.</param>
        /// <param name="e">Event data for the event.</param>
        private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeViewItem item = d as C1TreeViewItem;

            bool oldValue = (bool)e.OldValue;
            // The instance handler runs before the Selected or Unselected visual state is applied.
            item.OnIsSelectedChanged(oldValue);

            item.ChangeVisualStateSelection(true);
        }

        /// <summary>
        /// Gets or sets a value indicating if an item is currently in an expanded state.
        /// </summary>
        /// <value>True if it is expanded; otherwise, false.</value>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Provides change notifications for the IsExpanded property.
        /// </summary>
        /// <param name="d">The dependency object whose property value is changing.</param>
        /// <param name="e">Event data for the event.</param>
        private static void OnIsExpandedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeViewItem item = d as C1TreeViewItem;

            bool oldValue = (bool)e.OldValue;
            // The IsExpandedChanged event and the expand logic run before the Expanded or
            // Collapsed visual state is applied.
            item.OnIsExpandedChanged(oldValue);

            item.ChangeVisualStateExpandedStates(true);
        }

        /// <summary>
        /// Gets or sets the DataTemplate to apply.
        /// </summary>
        /// <value>DataTemplate to apply.</value>
        public DataTemplate EditTemplate
        {
            get { return (DataTemplate)GetValue(EditTemplateProperty); }
            set { SetValue(EditTemplateProperty, value); }
        }


        /// <summary>
        /// Gets or sets the LineThickness.
        /// </summary>
        /// <value>LineThickness.</value>
        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }

        }

        /// <summary>
        /// Gets or sets the LineStroke.
        /// </summary>
        /// <value>The LineStroke.</value>
        public Brush LineStroke
        {
            get { return (Brush)GetValue(LineStrokeProperty); }
            set { SetValue(LineStrokeProperty, value); }

        }

        /// <summary>
        /// Gets or sets the LineDashArray.
        /// </summary>
        /// <value>The LineDashArray.</value>
        public DoubleCollection LineDashArray
        {
            get { return (DoubleCollection)GetValue(LineDashArrayProperty); }
            set { SetValue(LineDashArrayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used as default value to paint the MouseOver state of the item
        /// </summary>
        /// <value> The <see cref="Brush"/> used as default MouseOver brush</value>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used as default value to paint the Selected state of the item
        /// </summary>
        /// <value> The <see cref="Brush"/> used to paint the selected item </value> 
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }


        /// <summary>
        /// Initializes a new instance of the C1TreeViewItem class.
        /// </summary>
        public C1TreeViewItem()
        {
            // DefaultStyleKey selects the default style keyed by this type; SetCustomDefaultValues
            // then applies further default values.
            DefaultStyleKey = typeof(C1TreeViewItem);
            SetCustomDefaultValues();
        }
        /// <summary>
        /// Resolves all template parts and collects the lookup errors into one string. On any error
        /// the item is marked unloaded; it returns quietly when no Template is set and throws
        /// outside design mode otherwise. On success it applies the expanded and selection states
        /// without transitions and runs OnAfterApplyTemplate.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // The old header part releases Header before the base call installs the new template.
            OnBeforeApplyTemplate();

            string errors = string.Empty;

            base.OnApplyTemplate();
            // Set before the parts are read and reset below if any lookup reported an error.
            _isLoaded = true;

            _elementHeaderPanel = GetTemplateChild<Grid>(HeaderPanelElementName, true, ref errors);

            _elementHeader = GetTemplateChild<ContentControl>(HeaderElementName, true, ref errors);
            if (_elementHeader != null)
            {
                InitializeHeaderPart();
            }

            _elementExpandButton = GetTemplateChild<ToggleButton>(ExpandButtonElementName, true, ref errors);
            if (_elementExpandButton != null)
            {
                InitializeExpandButtonPart();
            }

            _elementChildrenPanel = GetTemplateChild<ItemsPresenter>(ChildrenPanelElementName, true, ref errors);
            // These two parts are looked up with required set to false.
            _elementHeaderPanelContainer = GetTemplateChild<Grid>(HeaderPanelContainerElementName, false, ref errors);
            _elementHeaderEditor = GetTemplateChild<ContentControl>(HeaderEditorElementName, false, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                _templateLoadedProperly = false;
                _isLoaded = false;
                if (Template == null)
                {
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1TreeViewItem.\nDetails: {0}", errors));
                }
            }
            else
            {
                _templateLoadedProperly = true;

                ChangeVisualStateExpandedStates(false);
                ChangeVisualStateSelection(false);

                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Wraps the framework lookup so that each part is checked against T and the required flag
        /// through ApplyTemplateHelper; the as cast yields null when the element has a different
        /// type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject obj2 = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, obj2, required, ref errors);

            return obj2 as T;
        }

        /// <summary>
        /// Applies the same check to a named entry of the given element's Resources instead of a
        /// template part; the overload below fixes T to Storyboard.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object result = null;
            result = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, result, required, ref errors);
            return result as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
    }
}
