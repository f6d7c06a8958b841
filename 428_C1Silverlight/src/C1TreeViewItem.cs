/*
 * Implements a tree node control that shows a header, an expand toggle and a panel of child nodes,
 * and reports its expand, collapse, click and selection changes to the owning C1TreeView.
 * OnApplyTemplate resolves the named template parts and, only when every required part is found,
 * keeps _isLoaded set and wires taps, hover and the toggle; expand or select values set earlier
 * are replayed then through InvokeDeferredProperties. Child containers are prepared in
 * PrepareContainerForItemOverride, which binds them to this item's font, brush, line and
 * edit-template settings and marks the last child so connector lines follow ItemPosition.
 * Navigation walks siblings and ancestors through ParentCollection, Index and GetContainer, and
 * header editing runs from StartEditing to FinishEditing through IEditableCollectionView or
 * IEditableObject.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Collections;
using System.Collections.Specialized;

namespace C1.Silverlight
{
    /// <summary>
    /// Represents an item of a <see cref="C1TreeView"/> control.
    /// </summary>
    [TemplatePart(Name = HeaderPanelElementName, Type = typeof(Grid))]
    [TemplatePart(Name = HeaderPanelContainerElementName, Type = typeof(Grid))]
    [TemplatePart(Name = HeaderElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = HeaderEditorElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = ExpandButtonElementName, Type = typeof(ToggleButton))]
    [TemplatePart(Name = ChildrenPanelElementName, Type = typeof(ItemsPresenter))]

    // Expanded, Collapsed
    [TemplateVisualState(Name = "Expanded", GroupName = "ExpandedStatesStates")]
    [TemplateVisualState(Name = "Collapsed", GroupName = "ExpandedStatesStates")]

    // Selected, Unselected
    [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]

    public class C1TreeViewItem : C1HierarchicalPresenter
    {
        #region ** fields

        #region ** obsolete

        /// <summary>
        /// Raised when the IsExpanded property is changed.
        /// </summary>
        [Obsolete("Use Expanding/Expanded and Collapsing/Collapsed events instead")]
        public event EventHandler<PropertyChangedEventArgs<bool>> IsExpandedChanged;

        /// <summary>
        /// Part names looked up in OnApplyTemplate, so a custom template must use them exactly;
        /// HeaderPanel, Header, ExpandButton and ChildrenPanel are looked up as required, while
        /// HeaderPanelContainer and HeaderEditor are optional and may stay null.
        /// </summary>
        internal const string HeaderPanelElementName = "HeaderPanel";
        internal const string HeaderElementName = "Header";
        internal const string ExpandButtonElementName = "ExpandButton";
        internal const string ChildrenPanelElementName = "ChildrenPanel";
        internal const string HeaderPanelContainerElementName = "HeaderPanelContainer";
        internal const string HeaderEditorElementName = "HeaderEditor";
 
 
        /// <summary>
        /// Automation peer cached after its first successful creation in OnCreateAutomationPeer and
        /// returned on every later request.
        /// </summary>
        private AutomationPeer _peer;
        /// <summary>
        /// Set when EnsureVisible is called before the template has loaded; OnAfterApplyTemplate
        /// then performs the deferred scroll and focus and clears the flag.
        /// </summary>
        private bool _ensureVisible;
        /// <summary>
        /// True between StartEditing and FinishEditing; while it is set OnTapped returns early, so
        /// taps inside the editor neither change selection, raise Click nor toggle expansion.
        /// </summary>
        private bool _isEditing;

        /// <summary>
        /// _isLoaded is set in OnApplyTemplate and cleared again if a required part is missing;
        /// expand and select handling, EnsureVisible and Bounds do nothing useful until it is true.
        /// _templateLoadedProperly records whether every required part was found.
        /// </summary>
        internal bool _isLoaded;
        internal bool _templateLoadedProperly;

        /// <summary>
        /// Recognizes tap and double tap on the header area; a new one is created in
        /// OnAfterApplyTemplate each time a template is applied.
        /// </summary>
        private C1TapHelper _tapHelper;
        /// <summary>
        /// Template parts resolved in OnApplyTemplate; each is null when the template lacks a
        /// matching element of the expected type.
        /// </summary>
        internal Grid _elementHeaderPanel;
        internal ContentControl _elementHeader;
        internal ToggleButton _elementExpandButton;
 
        internal ItemsPresenter _elementChildrenPanel;
        internal Grid _elementHeaderPanelContainer;
        internal ContentControl _elementHeaderEditor;

        /// <summary>
        /// Items host of this item's children, cached by the Panel property and looked up again
        /// when it has been detached from the visual tree.
        /// </summary>
        private C1TreeViewPanel _panel;

        #endregion

        #region ** property dependencies

        /// <summary>
        /// Internal line settings pushed from parent to child by the bindings set in
        /// PrepareContainerForItemOverride; a change moves the item to the matching
        /// ShowLines/HideLines state with transitions.
        /// </summary>
        internal static readonly DependencyProperty ShowLinesProperty =
            DependencyProperty.Register("ShowLines", typeof(bool),
                typeof(C1TreeViewItem), new PropertyMetadata(false, new PropertyChangedCallback(ShowLinesChanged)));

        /// <summary>
        /// Which connector line this item draws; defaults to Normal, and every change reselects the
        /// item-line visual state through IsLastItemChanged.
        /// </summary>
        internal static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(ItemPosition),
                typeof(C1TreeViewItem), new PropertyMetadata(ItemPosition.Normal, new PropertyChangedCallback(IsLastItemChanged)));
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(C1TreeViewItem), null);

        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(C1TreeViewItem), null);

        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(C1TreeViewItem), null);

        /// <summary>
        /// Both callbacks first run the item's own change handling (events, tree registration) and
        /// then move to the matching visual state with transitions.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1TreeViewItem), new PropertyMetadata(new PropertyChangedCallback(OnIsSelectedPropertyChanged)));

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(C1TreeViewItem), new PropertyMetadata(new PropertyChangedCallback(OnIsExpandedPropertyChanged)));

        /// <summary>
        /// Propagated from each item to its children by binding, so one value set on an upper item
        /// reaches every nested level.
        /// </summary>
        public static readonly DependencyProperty EditTemplateProperty =
                    DependencyProperty.Register("EditTemplate", typeof(DataTemplate), typeof(C1TreeViewItem), null);

        public static readonly DependencyProperty LineThicknessProperty =
                    DependencyProperty.Register("LineThickness", typeof(double), typeof(C1TreeViewItem), null);

        /// <summary>
        /// LineStroke defaults to a solid black brush; like LineThickness and LineDashArray it is
        /// bound from parent to child so the whole subtree shares one setting.
        /// </summary>
        public static readonly DependencyProperty LineStrokeProperty =
                    DependencyProperty.Register("LineStroke", typeof(Brush), typeof(C1TreeViewItem), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        public static readonly DependencyProperty LineDashArrayProperty =
                    DependencyProperty.Register("LineDashArray", typeof(DoubleCollection), typeof(C1TreeViewItem), new PropertyMetadata(null));

        /// <summary>
        /// Both brushes are passed to each child container by binding in
        /// PrepareContainerForItemOverride, so setting them on an upper item restyles its
        /// descendants.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
                    DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TreeViewItem), null);

        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1TreeViewItem), null);

        #endregion

        #endregion

        #region ** property overrides

        /// <summary>
        /// Returns class-specific <see cref="AutomationPeer"/> subclass to used by the Silverlight automation infrastructure.
        /// </summary>
        /// <returns>The automation peer to use with Silverlight automation infrastructure.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The factory is asked only while no peer is cached; if it returns null the base peer
            // is returned and the factory is tried again on the next request.
            if (this._peer == null)
            {
                this._peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TreeViewItem));
            }

            return this._peer ?? base.OnCreateAutomationPeer();
        }

        /// <summary>
        /// Forwards to HandleIsSelectedPropertyChanged, which ignores the change until the template
        /// has loaded.
        /// </summary>
        private void OnIsSelectedChanged(bool oldValue)
        {
            this.HandleIsSelectedPropertyChanged();
        }

        /// <summary>
        /// Raises the obsolete IsExpandedChanged event first, with old and new values, and only
        /// then the Expanding/Expanded or Collapsing/Collapsed sequence.
        /// </summary>
        private void OnIsExpandedChanged(bool oldValue)
        {
            if (this.IsExpandedChanged != null)
            {
                this.IsExpandedChanged(this, new PropertyChangedEventArgs<bool>() { OldValue = oldValue, NewValue = this.IsExpanded });
            }

            this.HandleIsExpandedPropertyChanged();
        }
        #endregion

        #region ** object model

        /// <summary>
        /// Gets the <see cref="C1TreeView"/> that contains this <see cref="C1TreeViewItem"/>.
        /// </summary>
        public C1TreeView TreeView
        {
            // Resolves the owning tree from RootPresenter; it throws rather than returning null
            // when the item has no root yet or its root is not a C1TreeView, so any caller reached
            // before initialization fails loudly.
            get
            {
                if (this.RootPresenter != null)
                {
                    if (this.RootPresenter is C1TreeView)
                    {
                        return (C1TreeView)this.RootPresenter;
                    }
                    else
                    {
                        throw new InvalidOperationException("C1TreeViewItem must be descendant of a C1TreeView control");
                    }
                }
                else
                {
                    throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
                }
            }
        }

        /// <summary>
        /// Gets the parent of the <see cref="C1TreeViewItem"/> if one exists; otherwise, null if the <see cref="C1TreeViewItem"/> is a root item.
        /// </summary>
        public C1TreeViewItem ParentItem
        {
            // A root item's parent presenter is the tree itself, which is not a C1TreeViewItem, so
            // the cast yields null; the getter throws only when no parent presenter has been set
            // at all.
            get
            {
                if (this.ParentPresenter != null)
                {
                    return this.ParentPresenter as C1TreeViewItem;
                }
                else
                {
                    throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
                }
            }
        }

        /// <summary>
        /// Gets the parent of the <see cref="C1TreeViewItem"/> if one exists; otherwise, null if the <see cref="C1TreeViewItem"/> is a root item.
        /// </summary>
        [Obsolete("The Parent property overload is obsolete, use the ParentItem property instead.")]
        public C1TreeViewItem Parent
        {
            get
            {
                return this.ParentItem;
            }
        }

        /// <summary>
        /// Reads the cached field directly, without the host lookup the Panel getter performs, so
        /// PrepareContainerForItemOverride can tell whether a child already has a panel.
        /// </summary>
        internal bool IsNullOfPanel()
        {
            return this._panel == null;
        }

        /// <summary>
        /// Gets the Panel that this control references.
        /// </summary>
        protected internal C1TreeViewPanel Panel
        {
            get
            {
                // The first access looks up the items host and, when found, invalidates its
                // measure through UpdateViewport. Any exception during the lookup yields null and
                // leaves the field null, so the next access tries again.
                if (this._panel == null)
                {
                    try
                    {
                        this._panel = this.GetItemsHost(true) as C1TreeViewPanel;

                        if (this._panel != null)
                        {
                            this.UpdateViewport();
                        }
                        return this._panel;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }

                var parent = VisualTreeHelper.GetParent(this._panel);
                // when panel is detached (happenes when using dynamic item templates)
                // then search another one ...
                if (parent == null)
                {
                    this._panel = null;
                    this._panel = this.GetItemsHost(true) as C1TreeViewPanel;
                }

                return this._panel;
            }
        }

        /// <summary>
        /// Hooks keyboard and resize handling and makes the item a tab stop; when the item becomes
        /// disabled its hover flags are cleared so no mouse-over look remains.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            this.KeyDown += this.OnKeyDown;
            this.SizeChanged += TreeViewItem_SizeChanged;
            this.IsEnabledChanged += (s, e) => 
            {
                if (!this.IsEnabled)
                {
                    this.ForceMouseOver = this.IsMouseOver = false;
                }};
            this.IsTabStop = true;
        }

        /// <summary>
        /// Indexes outside 0..Items.Count-1 are ignored, as is a missing panel; with 3 items, index
        /// 3 or -1 does nothing.
        /// </summary>
        internal void BringIndexIntoView(int index)
        {
            if (index > -1 && index < this.Items.Count && this.Panel != null)
            {
                this.Panel.BringIntoView(index);
            }
        }

        /// <summary>
        /// Returns the height this item occupies, adding each child's recursively measured height
        /// when expanded. isOutofView is passed by reference through the recursion, so a child that
        /// runs out of room also stops its ancestors' loops from continuing past it.
        /// </summary>
        internal double MeasureItem(double availableHeight, double defaultItemHeight, ref bool isOutofView)
        {
            double measuredHeight = defaultItemHeight;
            if (this.IsExpanded)
            {
                // Walks children from the last index down to 0; the header itself counts once
                // through defaultItemHeight.
                for (int index = this.Items.Count - 1; index >= 0; index--)
                {
                    if (this.Panel == null)
                    {
                        // Forces a measure so the template and items host exist before
                        // ContainerFromIndex is called on the panel.
                        this.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    }

                    var container = this.Panel.ContainerFromIndex(index);
                    double childHeight = container.MeasureItem(availableHeight, defaultItemHeight, ref isOutofView);
                    measuredHeight += childHeight;
                    // The child's own height is subtracted on each pass, so the remaining height
                    // falls as the content grows. With 100 available and two children of 20
                    // each: 100-20=80, then 80-20=60.
                    availableHeight -= childHeight;
                    // With 30 available and two children of 20, the second pass leaves -10, so
                    // isOutofView becomes true and any earlier-indexed children are not measured.
                    if (availableHeight < 0)
                    {
                        isOutofView = true;
                        break;
                    }
                }
            }

            return measuredHeight;
        }

        /// <summary>
        /// Invalidates only when a panel is already cached, so it never starts the initial host
        /// lookup performed by the Panel getter.
        /// </summary>
        internal void UpdateViewport()
        {
            if (this._panel != null)
            {
                this.Panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Connector geometry depends on the header's height, so it is rebuilt on every size
        /// change.
        /// </summary>
        private void TreeViewItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.LineAdjustment();
        }

        /// <summary>
        /// Picks the template line named for the current Position, sizes it to the header's desired
        /// height with a minimum of 20, and rebuilds its geometry through LineData. When the named
        /// line part is absent the method returns and nothing changes.
        /// </summary>
        internal void LineAdjustment()
        {
            string error = string.Empty;
            C1TreeViewLine templateLine = new C1TreeViewLine();
            Path controlLine = new Path();
            // Lower bound for line height: a header measuring 12 still gets 20-unit lines, while
            // one measuring 32 gets 32-unit lines.
            double minHeight = 20;

            switch (this.Position)
            {
                case ItemPosition.Exclusive:
                    templateLine = this.GetTemplateChild<C1TreeViewLine>("ExclusiveItemLine", true, ref error);
                    if (templateLine == null)
                    {
                        return;
                    }
                    else
                    {
                        templateLine.ApplyTemplate();
                        controlLine = templateLine._elementLine as Path;
                        if (controlLine != null)
                        {
                            double lineHeight = this._elementHeader.DesiredSize.Height > minHeight ? this._elementHeader.DesiredSize.Height : minHeight;
                            templateLine.Height = lineHeight;
                            controlLine.Height = lineHeight;
                            // Exclusive: the vertical figure runs from 0 to 0 and so has no
                            // length, leaving only the stub; with height 20 the stub goes from
                            // (6.5,10) to (15,10).
                            controlLine.Data = LineData(0, 0, controlLine.Height / 2, controlLine.Height / 2);
                        }
                    }

                    break;

                case ItemPosition.Root:
                    templateLine = this.GetTemplateChild<C1TreeViewLine>("RootItemLine", true, ref error);
                    if (templateLine == null)
                    {
                        return;
                    }
                    else
                    {
                        templateLine.ApplyTemplate();
                        controlLine = templateLine._elementLine as Path;
                        if (controlLine != null)
                        {
                            double lineHeight = this._elementHeader.DesiredSize.Height > minHeight ? this._elementHeader.DesiredSize.Height : minHeight;
                            templateLine.Height = lineHeight;
                            controlLine.Height = lineHeight;
                            // Root: the vertical runs from the bottom up to the middle, y=20 to
                            // y=10 for height 20, so the trunk connects only downward, plus the
                            // stub at y=10.
                            controlLine.Data = LineData(controlLine.Height, controlLine.Height / 2, controlLine.Height / 2, controlLine.Height / 2);
                        }
                    };

                    break;

                case ItemPosition.Last:
                    templateLine = this.GetTemplateChild<C1TreeViewLine>("LastItemLine", true, ref error);
                    if (templateLine == null)
                    {
                        return;
                    }
                    else
                    {
                        templateLine.ApplyTemplate();
                        controlLine = templateLine._elementLine as Path;
                        if (controlLine != null)
                        {
                            double lineHeight = this._elementHeader.DesiredSize.Height > minHeight ? this._elementHeader.DesiredSize.Height : minHeight;
                            templateLine.Height = lineHeight;
                            controlLine.Height = lineHeight;
                            // Last: the vertical runs from the top to the middle, y=0 to y=10 for
                            // height 20, so the trunk ends at this item, plus the stub at y=10.
                            controlLine.Data = LineData(0, controlLine.Height / 2, controlLine.Height / 2, controlLine.Height / 2);
                        }
                    };

                    break;

                default:
                    templateLine = this.GetTemplateChild<C1TreeViewLine>("NormalItemLine", true, ref error);
                    if (templateLine == null)
                    {
                        return;
                    }
                    else
                    {
                        templateLine.ApplyTemplate();
                        controlLine = templateLine._elementLine as Path;
                        if (controlLine != null)
                        {
                            double lineHeight = this._elementHeader.DesiredSize.Height > minHeight ? this._elementHeader.DesiredSize.Height : minHeight;
                            templateLine.Height = lineHeight;
                            controlLine.Height = lineHeight;
                            // Normal: a full-height vertical, y=0 to y=20 for height 20, so the
                            // trunk continues to the next sibling, plus the stub at mid height.
                            controlLine.Data = LineData(0, controlLine.Height, controlLine.Height / 2, controlLine.Height / 2);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds two figures: a vertical segment at x=6.5 from y=m1 to y=p1, and a segment from
        /// (6.5, m2) to (15, p2), which is horizontal whenever m2 equals p2, as in every call from
        /// LineAdjustment.
        /// </summary>
        private PathGeometry LineData(double m1, double p1, double m2, double p2)
        {
            double sx1 = 6.5;
            double sx2 = 15;

            PathGeometry lineObject = new PathGeometry()
            {
                Figures = new PathFigureCollection()
                {
                    new PathFigure(){
                        StartPoint = new Point(sx1, m1),
                        Segments = new PathSegmentCollection(){
                            new PolyLineSegment(){
                                Points = new PointCollection(){
                                    new Point(sx1, p1),
                                }
                            }
                        }
                    },
                    new PathFigure(){
                        StartPoint = new Point(sx1, m2),
                        Segments = new PathSegmentCollection(){
                            new PolyLineSegment(){
                                Points = new PointCollection(){
                                    new Point(sx2, p2),
                                }
                            }
                        },
                    }
                }
            };

            return lineObject;
        }

        // Event handlers

        private void OnBeforeApplyTemplate()
        {
            // When _elementHeaderPresenter is null the header part holds Header directly; a UI
            // element can have only one parent, so the old part's Content is cleared before the
            // new template's part is given the same header.
            if ((this._elementHeaderPresenter == null) && (this._elementHeader != null))
            {
                this._elementHeader.Content = null;
            }
        }
        /// <summary>
        /// Keeps the header part in step with Header whenever no _elementHeaderPresenter is in use.
        /// </summary>
        protected override void OnHeaderChanged(object oldValue)
        {
            base.OnHeaderChanged(oldValue);
            if ((this._elementHeaderPresenter == null) && (this._elementHeader != null))
            {
                this._elementHeader.Content = this.Header;
            }
        }

        /// <summary>
        /// Places Header into the header part. If the assignment throws and the header is a
        /// FrameworkElement, it is detached with RemoveFromParent and assigned again; if that also
        /// fails it is wrapped in a new ContentPresenter. A non-element header whose assignment
        /// throws leaves Content unset.
        /// </summary>
        private void InitializeHeaderPart()
        {
            this._elementHeader.IsTabStop = false;
            if (this._elementHeaderPresenter == null)
            {
                try
                {
                    this._elementHeader.Content = this.Header;
                }
                catch (Exception)
                {
                    FrameworkElement element = this.Header as FrameworkElement;
                    if (element != null)
                    {
                        try
                        {
                            element.RemoveFromParent();
                            this._elementHeader.Content = this.Header;
                        }
                        catch
                        {
                            this._elementHeader.Content = new ContentPresenter() { Content = element };
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Checked and Unchecked both route to OnExpandButtonClick, which reads IsChecked. When
        /// HandleIsExpandedPropertyChanged syncs IsChecked these fire too, but IsExpanded already
        /// holds that value, so the dependency property reports no second change.
        /// </summary>
        private void InitializeExpandButtonPart()
        {
            this._elementExpandButton.Checked += (s, e) =>
            {
                this.OnExpandButtonClick();
            };
            this._elementExpandButton.Unchecked += (s, e) =>
            {
                this.OnExpandButtonClick();
            };
        }

        /// <summary>
        /// In design mode deferred expand and select values are applied on each measure, because
        /// OnAfterApplyTemplate skips them there; the children panel is invalidated on every
        /// measure of this item.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (PlatformIndependent.IsInDesignMode(this))
            {
                this.InvokeDeferredProperties();
            }

            if (this.Panel != null)
            {
                this.Panel.InvalidateMeasure();
            }

            return base.MeasureOverride(constraint);
        }

        /// <summary>
        /// Called from OnApplyTemplate after every required part was found. Deferred
        /// IsExpanded/IsSelected values are replayed now that _isLoaded is true, toggle visibility
        /// is set, a pending EnsureVisible runs, and then tap and hover tracking is attached.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            if (this._templateLoadedProperly)
            {
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    this.InvokeDeferredProperties();
                }

                this.ResetExpandButton();

                if (this._ensureVisible)
                {
                    this.EnsureVisible();
                    this._ensureVisible = false;
                }

                Grid toTrack = this._elementHeaderPanelContainer ?? this._elementHeaderPanel; // prefer rendering on _elementHeaderPanelContainer if it's set

                // A new tap helper and new hover handlers are attached each time a template is
                // applied, on the container grid if present, else on the header panel.
                this._tapHelper = new C1TapHelper(toTrack, true);
                this._tapHelper.Tapped += this.OnTapped;
                this._tapHelper.DoubleTapped += this.OnDoubleTapped;

                toTrack.MouseEnter += (s, e) =>
                {
                    this.ForceMouseOver = this.IsMouseOver = true;
                };

                toTrack.MouseLeave += (s, e) =>
                {
                    this.ForceMouseOver = this.IsMouseOver = false;
                };
            }

            // Line states are set without transitions so a freshly applied template shows the
            // current lines at once.
            this.ChangeVisualStateShowLines(false);
            this.ChangeVisualStateItemLine(false);

            // Only a C1TreeViewExpandButton has a ShowLines property; binding it keeps the
            // button's value equal to this item's.
            if (this._elementExpandButton != null && this._elementExpandButton is C1TreeViewExpandButton)
            {
                C1TreeViewExpandButton templateExpandButton = this._elementExpandButton as C1TreeViewExpandButton;
                templateExpandButton.SetBinding<C1TreeViewItem>(C1TreeViewExpandButton.ShowLinesProperty, this, x => x.ShowLines);
            }
        }

        /// <summary>
        /// Replays only true values: changes made before load were ignored because _isLoaded was
        /// false, so an item created expanded or selected registers with the tree here. A false
        /// value needs no replay since nothing was registered.
        /// </summary>
        private void InvokeDeferredProperties()
        {
            if (this.IsExpanded)
            {
                this.HandleIsExpandedPropertyChanged();
            }

            if (this.IsSelected)
            {
                this.HandleIsSelectedPropertyChanged();
            }
        }

        /// <summary>
        /// A C1TreeViewItem placed directly in Items serves as its own container; any other object
        /// gets a new C1TreeViewItem from GetContainerForItemOverride.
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
        /// Reverses the registration done in PrepareContainerForItemOverride: the container is
        /// removed as a drag source, marked unprepared and passed to the tree's ClearSelection.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            this.TreeView.UnregisterDragSource(element as C1TreeViewItem);
            if (element is C1TreeViewItem)
            {
                (element as C1TreeViewItem).IsPrepared = false;
            }

            this.TreeView.ClearSelection(element);
        }

        /// <summary>
        /// The selector is asked first, but a non-null ItemTemplate replaces its result, so
        /// ItemTemplate takes precedence when both are set; null is returned when neither is set.
        /// </summary>
        internal DataTemplate GetItemDataTemplate(C1TreeViewItem tItem, object dataItem)
        {
            DataTemplate itemTemplate = null;
            if (this.ItemTemplateSelector != null)
            {
                itemTemplate = this.ItemTemplateSelector.SelectTemplate(dataItem, tItem);
            }
            if (this.ItemTemplate != null)
            {
                itemTemplate = ItemTemplate;
            }

            return itemTemplate;
        }

        /// <summary>
        /// Prepares a child container: registers it as a drag source, builds its items panel when
        /// virtualizing, applies a HierarchicalDataTemplate's ItemsSource and child template for
        /// data items, binds inherited appearance settings to this item, and assigns its
        /// connector-line Position.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            C1TreeViewItem tvli = element as C1TreeViewItem;

            this.TreeView.RegisterDragSource(tvli);

            // When virtualizing, a child without a panel gets one from the tree and is measured at
            // this item's desired size so its host exists before descendants are needed.
            if (this.TreeView.IsVirtualizing && tvli.IsNullOfPanel())
            {
                this.TreeView.CreateItemsPanelTemplate(tvli);
                tvli.Measure(this.DesiredSize);
            }

            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement != null)
            {
                // don't apply ItemTemplate while Templating with replication
                if (tvli != item)
                {
                    // from ItemTemplateSelector or ItemTemplate
                    DataTemplate itemTemplate = this.GetItemDataTemplate(tvli, item);

                    // template HierarchicalDataTemplate
                    if (itemTemplate is HierarchicalDataTemplate)
                    {
                        // The child's ItemsSource is bound with the template's ItemsSource
                        // binding, which resolves against the child's DataContext; the child item
                        // template falls back to this item's ItemTemplate when the hierarchical
                        // template defines none.
                        HierarchicalDataTemplate hierarchicalItemTemplate = itemTemplate as HierarchicalDataTemplate;
                        tvli.SetBinding(ItemsControl.ItemsSourceProperty, hierarchicalItemTemplate.ItemsSource);

                        if (hierarchicalItemTemplate.ItemTemplate == null)
                            tvli.ItemTemplate = this.ItemTemplate;
                        else tvli.ItemTemplate = hierarchicalItemTemplate.ItemTemplate;

                    }
                }

                // Bind to FontFamilyProperty
                frameworkElement.SetBinding<C1TreeViewItem>(Control.FontFamilyProperty, this, tvi => tvi.FontFamily);

                // Bind to FontSizeProperty
                frameworkElement.SetBinding<C1TreeViewItem>(Control.FontSizeProperty, this, tvi => tvi.FontSize);

                // Bind to FontStretchProperty
                frameworkElement.SetBinding<C1TreeViewItem>(Control.FontStretchProperty, this, tvi => tvi.FontStretch);

                // Bind to FontStyleProperty
                frameworkElement.SetBinding<C1TreeViewItem>(Control.FontStyleProperty, this, tvi => tvi.FontStyle);

                // Bind to FontWeightProperty
                frameworkElement.SetBinding<C1TreeViewItem>(Control.FontWeightProperty, this, tvi => tvi.FontWeight);

                // Bind to ForegroundProperty
                frameworkElement.SetBinding<C1TreeViewItem>(Control.ForegroundProperty, this, tvi => tvi.Foreground);

                // Bind to selected background
                frameworkElement.SetBinding<C1TreeViewItem>(SelectedBackgroundProperty, this, tvi => tvi.SelectedBackground);

                // Bind to mouse over brush
                frameworkElement.SetBinding<C1TreeViewItem>(MouseOverBrushProperty, this, tvi => tvi.MouseOverBrush);

                // Bind to edit template, all nested (grandchild) items should bind to the same template property
                frameworkElement.SetBinding<C1TreeViewItem>(EditTemplateProperty, this, tv => tv.EditTemplate);

                // new lines support
                C1TreeViewItem tvliContainer = frameworkElement as C1TreeViewItem;
                // Each child binds its line settings to its parent item, so a value set on an
                // upper item reaches every descendant through this chain of bindings.
                if (tvliContainer != null)
                {
                    tvliContainer.SetBinding<C1TreeViewItem>(ShowLinesProperty, this, x => x.ShowLines);
                    tvliContainer.SetBinding<C1TreeViewItem>(LineStrokeProperty, this, x => x.LineStroke);
                    tvliContainer.SetBinding<C1TreeViewItem>(LineThicknessProperty, this, x => x.LineThickness);
                    tvliContainer.SetBinding<C1TreeViewItem>(LineDashArrayProperty, this, x => x.LineDashArray);

                    // Only the container of the last entry in Items becomes Last; when a new last
                    // child is prepared the previous last child is set back to Normal. With A and
                    // B present and C added, C becomes Last and B returns to Normal.
                    tvliContainer.Position = this.Items[this.Items.Count - 1] == item ? ItemPosition.Last : ItemPosition.Normal;
                    if (tvliContainer.Position == ItemPosition.Last && this.Items.Count > 1)
                    {
                        if (this.TreeViewItemFromIndex(this.Items.Count - 2) != null)
                            this.TreeViewItemFromIndex(this.Items.Count - 2).Position = ItemPosition.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the toggle state to Expand or Collapse; a null IsChecked counts as collapse.
        /// </summary>
        protected virtual void OnExpandButtonClick()
        {
            if (this._elementExpandButton.IsChecked == true)
            {
                this.Expand();
            }
            else
            {
                this.Collapse();
            }
        }

        /// <summary>
        /// Captures the mouse, then ignores taps whose source lies inside the expand button,
        /// leaving them to the toggle, and taps made while editing. Otherwise selection is handled
        /// by the tree before Click is raised, and with ExpandOnClick a single tap also toggles
        /// IsExpanded.
        /// </summary>
        protected internal virtual void OnTapped(object sender, C1TappedEventArgs e)
        {
            this.TryCaptureMouse();

            IEnumerable<FrameworkElement> parents = (e.OriginalSource as FrameworkElement).GetAllParents();

            // If we clicked in the tree's toggle button, do nothing.
            if (parents.Contains(this._elementExpandButton))
            {
                return;
            }

            if (this._isEditing)
            {
                return;
            }

            // Do selection change
            this.TreeView.HandleSelectionChanging(this);

            // raise the news
            var args = new SourcedEventArgs() {Source = this};
            this.OnClick(args);

            // Expand/collapse this node
            if (this.TreeView.ExpandOnClick)
            {
                this.IsExpanded = !this.IsExpanded;
            }
        }

        /// <summary>
        /// Double tap toggles expansion only when ExpandOnClick is off; with it on, toggling is
        /// done by OnTapped instead.
        /// </summary>
        private void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            // Expand/collapse this node
            if (!this.TreeView.ExpandOnClick)
            {
                this.IsExpanded = !this.IsExpanded;
            }
        }

        /// <summary>
        /// Keys are handled by the tree; any key the tree leaves unhandled sends focus to its
        /// search text box.
        /// </summary>
        protected virtual void OnKeyDown(object sender, KeyEventArgs e)
        {
            this.TreeView.OnKeyDown(new C1KeyEventArgs(e));
            if (!e.Handled)
            {
                this.TreeView.SetSearchTextBoxFocus();
            }
        }

        #endregion


        /// <summary>
        /// Cleared by ClearContainerForItemOverride when this item's container is removed from its
        /// parent.
        /// </summary>
        internal bool IsPrepared { get; set; }

        #region ** events

        public event EventHandler<SourcedEventArgs> Expanding;
        public event EventHandler<SourcedEventArgs> Expanded;
        public event EventHandler<SourcedEventArgs> Collapsing;
        public event EventHandler<SourcedEventArgs> Collapsed;
        public event EventHandler<SourcedEventArgs> Click;

        /// <summary>
        /// Each raiser calls the item's own event first and then forwards the same args to the
        /// tree's matching handler, so tree-level listeners see every item's expand, collapse and
        /// click.
        /// </summary>
        protected virtual void OnExpanding(SourcedEventArgs e)
        {
            if (this.Expanding != null)
                this.Expanding(this, e);

            this.TreeView.OnItemExpanding(e);
        }
        protected virtual void OnExpanded(SourcedEventArgs e)
        {
            if (this.Expanded != null)
                this.Expanded(this, e);

            this.TreeView.OnItemExpanded(e);
        }
        protected virtual void OnCollapsing(SourcedEventArgs e)
        {
            if (this.Collapsing != null)
                this.Collapsing(this, e);

            this.TreeView.OnItemCollapsing(e);
        }
        protected virtual void OnCollapsed(SourcedEventArgs e)
        {
            if (this.Collapsed != null)
                this.Collapsed(this, e);

            this.TreeView.OnItemCollapsed(e);
        }

        protected virtual void OnClick(SourcedEventArgs e)
        {
            if (this.Click != null)
                this.Click(this, e);

            this.TreeView.OnItemClick(e);
        }
        #endregion

        #region ** event handlers

        /// <summary>
        /// Commits the edit when focus moves to an element outside the header editor; focus moving
        /// within the editor's subtree keeps editing, and nothing happens when no element reports
        /// focus.
        /// </summary>
        private void C1TreeViewItem_LostFocus(object sender, RoutedEventArgs e)
        {
            FrameworkElement focusedElement = FocusManager.GetFocusedElement() as FrameworkElement;
            if ((this._elementHeaderEditor != null) && (focusedElement != null))
            {
                IEnumerable<FrameworkElement> parents = focusedElement.GetAllParents();
                if (!parents.Contains(this._elementHeaderEditor))
                {
                    this.FinishEditing(false);
                }
            }
        }

        #endregion

        #region ** ItemContainerHelper

        /// <summary>
        /// Both container notifications are passed to the tree after the base class has handled
        /// them.
        /// </summary>
        protected internal override void OnItemCleared(ItemPreparedEventArgs e)
        {
            base.OnItemCleared(e);

            this.TreeView.OnItemCleared(e);
        }

        protected internal override void OnItemPrepared(ItemPreparedEventArgs e)
        {
            base.OnItemPrepared(e);

            this.TreeView.OnItemPrepared(e);
        }

        #endregion

        #region ** HierarchicalPresenter updates

        /// <summary>
        /// On removal every remaining child's Position is recomputed so the new last child shows a
        /// Last line; removing C from A, B, C makes B Last. After the base update the tree
        /// selection is reset, toggle visibility follows the new count, and a Reset also clears the
        /// tree's selection.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // new lines
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    C1TreeViewItem item = this.TreeViewItemFromIndex(i);
                    if (item != null)
                    {
                        item.Position = i == this.Items.Count - 1 ? ItemPosition.Last : ItemPosition.Normal;
                    }
                }
            }

            base.OnItemsChanged(e);
            // Skipped before load and in design mode, so the tree is only asked to reset selection
            // once this item has a working template.
            if (!PlatformIndependent.IsInDesignMode(this) && this._isLoaded)
            {
                this.TreeView.ResetSelection();
            }
            this.ResetExpandButton();

            // Each new item that is itself a C1HierarchicalPresenter is initialized against this
            // item as it is added.
            if (e.NewItems != null)
            {
                foreach (var ni in e.NewItems)
                {
                    var hp = ni as C1HierarchicalPresenter;
                    if (hp != null)
                    {
                        hp.InitializePresenter(null, this);
                    }
                }
            }

            if ((e.Action == NotifyCollectionChangedAction.Reset) && this._isLoaded)
            {
                this.TreeView.ClearSelection();
            }
        }

        #endregion

        #region ** public interface

        /// <summary>
        /// Scrolls the header into the tree's ScrollViewer and focuses the header, falling back to
        /// the item itself; before load it only sets _ensureVisible so OnAfterApplyTemplate does
        /// the work later.
        /// </summary>
        public void EnsureVisible()
        {
            if (this._isLoaded)
            {
                this.ScrollIntoView(this.TreeView.ScrollViewer, this.Bounds);

                if (!this._elementHeader.Focus())
                {
                    this.Focus();
                }
            }
            else
            {
                this._ensureVisible = true;
            }
        }

        /// <summary>
        /// Horizontal scrolling happens only in AutoScrollMode.Both, vertical in Both or Vertical.
        /// The near edge wins: a rect starting before the offset is scrolled to, otherwise the far
        /// edge is aligned. With offset 0, viewport 100 and a rect from 150 to 170, the vertical
        /// offset becomes 70.
        /// </summary>
        private void ScrollIntoView(ScrollViewer sv, Rect r)
        {
            // H
            if (this.TreeView.AutoScrollMode == AutoScrollMode.Both)
            {
                if (sv.HorizontalOffset > r.Left)
                {
                    sv.ScrollToHorizontalOffset(r.Left);
                }
                else if (sv.HorizontalOffset < r.Right - sv.ViewportWidth && sv.ViewportWidth > r.Width)
                {
                    // Right-alignment is done only when the whole rect fits in the viewport; a
                    // rect wider than the viewport keeps the current offset.
                    sv.ScrollToHorizontalOffset(r.Right - sv.ViewportWidth);
                }
            }

            // V
            if (this.TreeView.AutoScrollMode == AutoScrollMode.Both || this.TreeView.AutoScrollMode == AutoScrollMode.Vertical)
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

        public void Collapse()
        {
            this.IsExpanded = false;
        }

        public void Expand()
        {
            this.IsExpanded = true;
        }

        /// <summary>
        /// Header panel rectangle in the coordinates used for scrolling: relative to the tree's
        /// panel when virtualizing, otherwise relative to the container of the tree's first item.
        /// Before load an empty Rect is returned.
        /// </summary>
        internal Rect Bounds
        {
            get
            {
                if (this._isLoaded)
                {
                    FrameworkElement parentElement = this.TreeView.GetContainer(this.TreeView.Items[0]);
                    Point origin = new Point();
                    
                    if (this.TreeView.IsVirtualizing)
                    {
                        origin = this._elementHeaderPanel.C1TransformToVisual(this.TreeView.Panel).Transform(new Point(0, 0));
                    }
                    else
                    {
                        origin = this._elementHeaderPanel.C1TransformToVisual(parentElement).Transform(new Point(0, 0));
                    }

                    Rect result = new Rect(
                        origin.X,
                        origin.Y,
                        this._elementHeaderPanel.ActualWidth,
                        this._elementHeaderPanel.ActualHeight);

                    return result;
                }
                else
                {
                    return new Rect();
                }
            }
        }

        #endregion

        #region ** internal members

        /// <summary>
        /// Runs only after load. The order is Expanding or Collapsing, sync the toggle, move
        /// selection here when collapsing hides the selected item, register or unregister with the
        /// tree's expanded items, then Expanded or Collapsed, and finally refresh the virtualizing
        /// panel's scroll table.
        /// </summary>
        private void HandleIsExpandedPropertyChanged()
        {
            if (this._isLoaded)
            {
                SourcedEventArgs ea = new SourcedEventArgs() { Source = this };
                if (this.IsExpanded)
                {
                    this.OnExpanding(ea);
                }
                else
                {
                    this.OnCollapsing(ea);
                }

                C1TreeView tv = this.TreeView;

                this._elementExpandButton.IsChecked = this.IsExpanded;
 
                // Collapsing an ancestor of the selected item selects this item instead, so the
                // selection is not left on a node the collapse hides.
                if (!this.IsExpanded && tv.SelectedItem != null && this.IsAncestorOf(tv.SelectedItem))
                {
                    this.IsSelected = true;
                }

                if (this.IsExpanded)
                {
                    tv.RegisterExpandedItem(this);
                    this.OnExpanded(ea);
                }
                else
                {
                    tv.UnRegisterExpandedItem(this);
                    this.OnCollapsed(ea);
                }

                // Only virtualizing trees keep a scroll table; items with no children skip the
                // update.
                if (this.TreeView != null && this.TreeView.IsVirtualizing)
                {
                    if (this.Panel != null)
                    {
                        if (this.Items.Count != 0)
                            this.Panel.UpdateScrollTable(this);
                    }
                }
            }
        }

        /// <summary>
        /// Selection bookkeeping lives in the tree; before load the change is left to
        /// InvokeDeferredProperties.
        /// </summary>
        private void HandleIsSelectedPropertyChanged()
        {
            if (this._isLoaded)
                this.TreeView.HandleSelectionChange(this, this.IsSelected);
        }
        /// <summary>
        /// Shows the toggle only when there are children; called after template load and after
        /// every items change.
        /// </summary>
        private void ResetExpandButton()
        {
            if (this._elementExpandButton != null)
            {
                this._elementExpandButton.Visibility = this.Items != null && this.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Swaps the header part for the editor part holding the same Header object. Editing opens
        /// through the parent's IEditableCollectionView when it is one and not already editing this
        /// header; otherwise BeginEdit is called if the header is an IEditableObject. Nothing
        /// happens without a HeaderEditor part.
        /// </summary>
        internal void StartEditing()
        {
            if (this._elementHeaderEditor != null)
            {
                object header = this.Header;
                this._elementHeaderEditor.Content = header;
                this._elementHeaderEditor.Visibility = Visibility.Visible;
                this._elementHeader.Visibility = Visibility.Collapsed;

                IEditableCollectionView newItemsView = this.ParentPresenter.ItemsSource as IEditableCollectionView;
                IEditableObject editableObject = header as IEditableObject;
                if ((newItemsView != null) && (newItemsView.CurrentEditItem != header))
                {
                    newItemsView.EditItem(header);
                }
                else if (editableObject != null)
                {
                    editableObject.BeginEdit();
                }

                // Focus leaving the editor ends the edit; FinishEditing detaches this handler
                // again.
                this.LostFocus += this.C1TreeViewItem_LostFocus;
                
                // Focusing is queued on the dispatcher so ActivateEditor searches the editor's
                // visual children after the content just set has had a chance to build them.
                base.Dispatcher.BeginInvoke(this.ActivateEditor);
                this._isEditing = true;
            }
        }

        /// <summary>
        /// Commits, or with cancel true cancels, through the same interface StartEditing used, then
        /// restores the header part. The LostFocus handler is detached first, even when no edit is
        /// active.
        /// </summary>
        internal void FinishEditing(bool cancel)
        {
            this.LostFocus -= this.C1TreeViewItem_LostFocus;

            if (this._elementHeaderEditor != null && this._isEditing)
            {
                object header = this.Header;
                IEditableCollectionView itemsView = this.ParentPresenter.ItemsSource as IEditableCollectionView;
                IEditableObject editableObject = header as IEditableObject;

                if (cancel)
                {
                    // A view that cannot cancel, or is not editing this header, falls through to
                    // CancelEdit on the header if it is an IEditableObject.
                    if ((itemsView != null) && (itemsView.CurrentEditItem == header) && itemsView.CanCancelEdit)
                    {
                        itemsView.CancelEdit();
                    }
                    else if (editableObject != null)
                    {
                        editableObject.CancelEdit();
                    }
                }
                else
                {
                    if ((itemsView != null) && (itemsView.CurrentEditItem == header))
                    {
                        itemsView.CommitEdit();
                    }
                    else if (editableObject != null)
                    {
                        editableObject.EndEdit();
                    }
                }

                this._elementHeader.Visibility = Visibility.Visible;
                this._elementHeaderEditor.Visibility = Visibility.Collapsed;
                this._isEditing = false;
            }
        }

        /// <summary>
        /// Focuses the first Control found depth-first in the editor and, if a TextBox exists
        /// anywhere in it, selects all its text.
        /// </summary>
        private void ActivateEditor()
        {
            if (this._elementHeaderEditor != null)
            {
                Control editor = this.GetChildrenOfType<Control>(this._elementHeaderEditor).FirstOrDefault();
                if (editor != null)
                {
                    editor.Focus();
                    TextBox tb = this.GetChildrenOfType<TextBox>(
                            this._elementHeaderEditor).FirstOrDefault();
                    if (tb != null)
                    {
                        tb.SelectAll();
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields every visual descendant of type T in depth-first pre-order, each child
        /// before its own descendants and then the next sibling; a null root yields nothing.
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
                if ((child != null) && (child is T))
                {
                    yield return (T)child;
                }
                foreach (T childOfChild in this.GetChildrenOfType<T>(child))
                {
                    yield return childOfChild;
                }
            }
            yield break;
        }
        #endregion

        #region ** everything tree related

        /// <summary>
        /// Position of this container within the list returned by GetParentContainers; navigation
        /// uses it as an index into ParentCollection.
        /// </summary>
        public int Index 
        {
            get { return this.GetParentContainers<C1TreeViewItem>().IndexOf(this); }
        }

        /// <summary>
        /// Pre-order successor: the first child (only when expanded if visible is true), else the
        /// next sibling, else the next sibling of the nearest ancestor that has one; null after the
        /// last item in the tree.
        /// </summary>
        private C1TreeViewItem GetNextNode(bool visible)
        {
            C1TreeViewItem result = null;

            if (!visible || this.IsExpanded)
            {
                if (this.Items.Count > 0)
                {
                    result = (C1TreeViewItem)this.GetContainer(this.Items[0]);
                    // With visible false only disabled candidates are skipped; with visible true,
                    // candidates whose Visibility is not Visible are skipped too. Skipping
                    // recurses from the candidate.
                    if ((result != null) && (!result.IsEnabled || result.Visibility != Visibility.Visible) && (!result.IsEnabled || visible))
                        return result.GetNextNode(visible);
                    return result;
                }
            }

            // try siblings
            var siblings = this.ParentCollection;
            // Index + 1 is the next sibling's slot in ParentCollection; reaching Count means this
            // is the last child.
            int mylastindex = this.Index + 1;
            if (mylastindex < siblings.Count)
            {
                result = (C1TreeViewItem)this.ParentPresenter.GetContainer(siblings[mylastindex]);
                if ((result != null) && (!result.IsEnabled || result.Visibility != Visibility.Visible) && (!result.IsEnabled || visible))
                    return result.GetNextNode(visible);
                return result;
            }

            // try parent's siblings
            var parent = this.ParentItem;
            // Climbs one ancestor per pass; ParentItem becomes null at a root item, which ends the
            // walk.
            while (parent != null)
            {
                siblings = parent.ParentCollection;
                mylastindex = parent.Index + 1;
                if (mylastindex < siblings.Count)
                {
                    result = (C1TreeViewItem)parent.ParentPresenter.GetContainer(siblings[mylastindex]);
                    if ((result != null) && (!result.IsEnabled || result.Visibility != Visibility.Visible) && (!result.IsEnabled || visible))
                        return result.GetNextNode(visible);
                    return result;
                }
                parent = parent.ParentItem;
            }

            return null; // we're the last item in the tree
        }

        /// <summary>
        /// Pre-order predecessor: the parent when this is the first child, otherwise the previous
        /// sibling or, when that sibling has children (and is expanded if visible is true), the
        /// last node before this one, found by walking forward from the sibling's first child.
        /// Skipping follows the same rule as GetNextNode.
        /// </summary>
        private C1TreeViewItem GetPrevNode(bool visible)
        {
            // default see GetNextNode()
            C1TreeViewItem result = null;

            // try lower sibling
            var mylastindex = this.Index;
            // Index 0 (first child) or a negative index sends the search to the parent, which is
            // null for a root item.
            if (mylastindex <= 0) // not found try parent
            {
                result = this.ParentItem; // becomes null if we're at the root item
                if ((result != null) && (!result.IsEnabled || result.Visibility != Visibility.Visible) && (!result.IsEnabled || visible))
                    return result.GetPrevNode(visible);
                return result;
            } // else get sibling item
            result = (C1TreeViewItem)this.ParentPresenter.GetContainer(this.ParentCollection[mylastindex - 1]);

            if ((result != null) && (!visible || result.IsExpanded))
            {
                // is sibling expanded? get it's last child
                if (result.Items.Count > 0)
                {
                    // Example: sibling S with children S1 and S2, S2 having child X; the walk
                    // visits S1, S2, X, reaches this item and leaves result at X.
                    for (C1TreeViewItem myself = (C1TreeViewItem)result.GetContainer(result.Items[0]); myself != this; myself = myself.GetNextNode(visible))
                    {
                        result = myself;
                        if (result == null)
                            break;
                    }
                }
            }

            if ((result != null) && (!result.IsEnabled || result.Visibility != Visibility.Visible) && (!result.IsEnabled || visible))
                return result.GetPrevNode(visible);
            return result;
        }

        /// <summary>
        /// The plain variants walk the whole tree regardless of expansion; the Visible variants
        /// enter only expanded items and also skip items that are not Visible. Both skip disabled
        /// items.
        /// </summary>
        public C1TreeViewItem NextNode
        {
            get { return this.GetNextNode(false); }
        }

        public C1TreeViewItem NextVisibleNode
        {
            get { return this.GetNextNode(true); }
        }
        
        public C1TreeViewItem PrevNode
        {
            get { return this.GetPrevNode(false); }
        }

        public C1TreeViewItem PrevVisibleNode
        {
            get { return this.GetPrevNode(true); }
        }

        /// <summary>
        /// Container of the first child, or null when there are no children.
        /// </summary>
        public C1TreeViewItem FirstNode
        {
            get
            {
                if (this.Items.Count > 0)
                    return (C1TreeViewItem)this.GetContainer(this.Items[0]);
                return null; // no children
            }
        }

        public C1TreeViewItem LastNode
        {
            get
            {
                if (this.Items.Count > 0)
                {
                    var li = this.Items[this.Items.Count - 1];
                    return (C1TreeViewItem)this.GetContainer(li);
                }
                return null; // no children
            }
        }

        /// <summary>
        /// Items placed directly as containers are returned as they are; data items go through the
        /// generator, which returns null when no container exists for them.
        /// </summary>
        private C1TreeViewItem TreeViewItemFromItem(object item)
        {
            // return the item itself if it is a container, otherwise use the generator's container lookup
            C1TreeViewItem c = item as C1TreeViewItem;
            if (c != null)
                return c;
            return (C1TreeViewItem)base.ItemContainerGenerator.ContainerFromItem(item);
        }

        private C1TreeViewItem TreeViewItemFromIndex(int index)
        {
            // from original implementation which is lightweight but only works for containers
            if (index >= this.Items.Count || index < 0)
            {
                return null;
            }

            return TreeViewItemFromItem(this.Items[index]);
        }

        /// <summary>
        /// Searches Items for the container itself first, then asks the generator; null gives -1.
        /// </summary>
        private int IndexFromTreeViewItem(C1TreeViewItem item)
        {
            if (item == null)
            {
                return -1;
            }
            
            int result = this.Items.IndexOf(item);
            if (result != -1)
                return result;
            return base.ItemContainerGenerator.IndexFromContainer(item);
        }
    
        #endregion

        #region new properties

        internal bool ShowLines
        {
            get { return (bool)this.GetValue(ShowLinesProperty); }
            set { this.SetValue(ShowLinesProperty, value); }
        }

        /// <summary>
        /// Property changes animate the line state; template application calls the same method
        /// without transitions.
        /// </summary>
        private static void ShowLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            C1TreeViewItem tvi = d as C1TreeViewItem;
            tvi.ChangeVisualStateShowLines(true);
        }

        internal ItemPosition Position
        {
            get { return (ItemPosition)this.GetValue(PositionProperty); }
            set { this.SetValue(PositionProperty, value); }
        }

        private static void IsLastItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            C1TreeViewItem tvi = d as C1TreeViewItem;

            tvi.ChangeVisualStateItemLine(true);
        }

        #endregion

        #region new properties visual state methods

        protected void ChangeVisualStateShowLines(bool useTransitions)
        {
            if (this.ShowLines)
            {
                VisualStateHelper.GoToState(this, "ShowLines", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "HideLines", useTransitions);
            }
        }

        /// <summary>
        /// Each named position maps to one state; any other value, including Normal, maps to
        /// ShowNormalItemLine.
        /// </summary>
        protected void ChangeVisualStateItemLine(bool useTransitions)
        {
            switch (this.Position)
            {
                case ItemPosition.Exclusive:
                    VisualStateHelper.GoToState(this, "ShowExclusiveItemLine", useTransitions);
                    break;

                case ItemPosition.Root:
                    VisualStateHelper.GoToState(this, "ShowRootItemLine", useTransitions);
                    break;

                case ItemPosition.Last:
                    VisualStateHelper.GoToState(this, "ShowLastItemLine", useTransitions);
                    break;

                default:
                    VisualStateHelper.GoToState(this, "ShowNormalItemLine", useTransitions);
                    break;
            }
        }

        #endregion

        #region ** visual state management

        /// <summary>
        /// Exactly one state per group is chosen from the current value; called without transitions
        /// on load and template application, and with transitions from the property callbacks.
        /// </summary>
        protected void ChangeVisualStateExpandedStates(bool useTransitions)
        {
            if (this.IsExpanded)
            {
                VisualStateHelper.GoToState(this, "Expanded", useTransitions);
            }

            if (!this.IsExpanded)
            {
                VisualStateHelper.GoToState(this, "Collapsed", useTransitions);
            }
        }

        protected void ChangeVisualStateSelection(bool useTransitions)
        {
            if (this.IsSelected)
            {
                VisualStateHelper.GoToState(this, "Selected", useTransitions);
            }

            if (!this.IsSelected)
            {
                VisualStateHelper.GoToState(this, "Unselected", useTransitions);
            }
        }

        #endregion

        #region properties

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The tree is notified first, then the Selected or Unselected state is applied.
        /// </summary>
        private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeViewItem ti = d as C1TreeViewItem;
            bool oldValue = (bool)e.OldValue;

            ti.OnIsSelectedChanged(oldValue);
            ti.ChangeVisualStateSelection(true);
        }

        public bool IsExpanded
        {
            get { return (bool)this.GetValue(IsExpandedProperty); }
            set { this.SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Events and tree registration run first, then the Expanded or Collapsed state is applied.
        /// </summary>
        private static void OnIsExpandedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TreeViewItem ti = d as C1TreeViewItem;
            bool oldValue = (bool)e.OldValue;

            ti.OnIsExpandedChanged(oldValue);
            ti.ChangeVisualStateExpandedStates(true);
        }

        public DataTemplate EditTemplate
        {
            get { return (DataTemplate)GetValue(EditTemplateProperty); }
            set { SetValue(EditTemplateProperty, value); }
        }

        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }

        public Brush LineStroke
        {
            get { return (Brush)GetValue(LineStrokeProperty); }
            set { SetValue(LineStrokeProperty, value); }
        }

        public DoubleCollection LineDashArray
        {
            get { return (DoubleCollection)GetValue(LineDashArrayProperty); }
            set { SetValue(LineDashArrayProperty, value); }
        }

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
         
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }
 
        #endregion

        #region ** ctor

        /// <summary>
        /// Expand and select states are set again without transitions on Loaded, in addition to
        /// OnApplyTemplate.
        /// </summary>
        public C1TreeViewItem()
        {
            this.DefaultStyleKey = typeof(C1TreeViewItem);

            this.Loaded += (s, e) =>
            {
                this.ChangeVisualStateExpandedStates(false);
                this.ChangeVisualStateSelection(false);
            };

            this.SetCustomDefaultValues();
        }

        #endregion

        #region ** ApplyTemplate

        /// <summary>
        /// Clears the old header part, then resolves each part while ApplyTemplate collects
        /// problems in error. _isLoaded is set before the lookup and reset on failure. A failure
        /// with no Template, or in design mode, returns quietly; otherwise it throws with the
        /// collected details.
        /// </summary>
        public override void OnApplyTemplate()
        {
            this.OnBeforeApplyTemplate();
            string error = string.Empty;
            base.OnApplyTemplate();
            this._isLoaded = true;

            this._elementHeaderPanel = this.GetTemplateChild<Grid>(HeaderPanelElementName, true, ref error);
            this._elementHeader = this.GetTemplateChild<ContentControl>(HeaderElementName, true, ref error);

            if (this._elementHeader != null)
            {
                this.InitializeHeaderPart();
            }

            this._elementExpandButton = this.GetTemplateChild<ToggleButton>(ExpandButtonElementName, true, ref error);

            if (this._elementExpandButton != null)
            {
                this.InitializeExpandButtonPart();
            }

            this._elementChildrenPanel = this.GetTemplateChild<ItemsPresenter>(ChildrenPanelElementName, true, ref error);
            this._elementHeaderPanelContainer = this.GetTemplateChild<Grid>(HeaderPanelContainerElementName, false, ref error);
            this._elementHeaderEditor = this.GetTemplateChild<ContentControl>(HeaderEditorElementName, false, ref error);

            if (!string.IsNullOrEmpty(error))
            {
                this._templateLoadedProperly = false;
                this._isLoaded = false;
                if (this.Template == null)
                {
                    // Simple apply template is success even if not load any template part.
                    return;
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TreeViewItem.\nDetails: {0}", error));
                }
                else
                {
                    // Simple apply template is success even if not load any template part.
                    return;
                }
            }
            else
            {
                this._templateLoadedProperly = true;

                // Initial states are set without transitions so the new template appears directly
                // in the current state.
                this.ChangeVisualStateExpandedStates(false);
                this.ChangeVisualStateSelection(false);

                this.OnAfterApplyTemplate();
            }
        }
        #endregion

        #region ** helper methods

        /// <summary>
        /// Fetches a named part and lets ApplyTemplateHelper record a problem in errors when
        /// required is true; returns null when the part is absent or is not a T.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject dependencyObject = this.GetTemplateChild(childName);

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, dependencyObject, required, ref errors);

            return dependencyObject as T;
        }

        /// <summary>
        /// Same check as GetTemplateChild, but for an entry in the given element's Resources
        /// dictionary.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);

            return resource as T;
        }

        /// <summary>
        /// Storyboard shorthand for GetTemplateChildResource.
        /// </summary>
        private static Storyboard GetTemplateChildResource(
         FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion
    }
}
