/*
 * Implements one node of a tree view control: it shows a header, creates child nodes of its own
 * type for its items, and keeps IsExpanded and IsSelected as dependency properties. Expand,
 * collapse, click, key and drag activity is raised on the node first and then handed to the owning
 * C1TreeView, which is found through RootPresenter. OnApplyTemplate resolves the named template
 * parts and sets _isLoaded. Until it has run, expand and select changes raise no events and do not
 * notify the tree. Connecting lines are drawn from each child's Position, which is set as
 * containers are prepared, and the navigation properties walk children, siblings and ancestors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    [TemplatePart(Name = HeaderPanelElementName, Type = typeof(Grid))]
    [TemplatePart(Name = HeaderElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = ExpandButtonElementName, Type = typeof(ToggleButton))]
    [TemplatePart(Name = ChildrenPanelElementName, Type = typeof(ItemsPresenter))]
    [TemplatePart(Name = HeaderPanelContainerElementName, Type = typeof(Grid))]
    [TemplateVisualState(GroupName = "ExpandedStatesStates", Name = "Expanded")]
    [TemplateVisualState(GroupName = "ExpandedStatesStates", Name = "Collapsed")]
    [TemplateVisualState(GroupName = "SelectionStates", Name = "Selected")]
    [TemplateVisualState(GroupName = "SelectionStates", Name = "Unselected")]
    public partial class C1TreeViewItem : C1HierarchicalPresenter
    {
        /// <summary>
        /// Automation peer built on first request and reused afterwards, so the factory runs at
        /// most once per item while it returns a non-null peer.
        /// </summary>
        private Windows.UI.Xaml.Automation.Peers.AutomationPeer _peer;

        /// <summary>
        /// _ensureVisible records an EnsureVisible call made before the template was loaded;
        /// _isEditing gates FinishEditing when focus leaves the header.
        /// </summary>
        private bool _ensureVisible, _isEditing;
        private C1TapHelper _tapHelper;
        /// <summary>
        /// Exists only from a pointer press (when drag-drop is allowed) until release or drag
        /// completion; DetachEvents finalizes it and sets it back to null.
        /// </summary>
        private C1DragHelper _dragHelper;

        /// <summary>
        /// Set by OnApplyTemplate once the required parts resolve and cleared again if any is
        /// missing; most state handlers and Bounds do nothing or return empty while it is false.
        /// </summary>
        internal bool _isLoaded;
        internal bool _templateLoadedProperly;
        internal Grid _elementHeaderPanel;
        /// <summary>
        /// The part-name constants must match the TemplatePart attributes and the x:Name values in
        /// the control template, or OnApplyTemplate reports the part as missing.
        /// </summary>
        internal const string HeaderPanelElementName = "HeaderPanel";
        internal ContentControl _elementHeader;
        internal const string HeaderElementName = "Header";
        internal ToggleButton _elementExpandButton;
        internal const string ExpandButtonElementName = "ExpandButton";
        internal ItemsPresenter _elementChildrenPanel;
        internal const string ChildrenPanelElementName = "ChildrenPanel";
        internal Grid _elementHeaderPanelContainer;
        internal const string HeaderPanelContainerElementName = "HeaderPanelContainer";

        /// <summary>
        /// Identifies the ShowLines dependency property.
        /// </summary>
        internal static readonly DependencyProperty ShowLinesProperty =
            DependencyProperty.Register("ShowLines", typeof(bool), typeof(C1TreeViewItem), new PropertyMetadata(false, ShowLinesChanged));

        /// <summary>
        /// Identifies the Position dependency property.
        /// </summary>
        internal static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(ItemPosition), typeof(C1TreeViewItem), new PropertyMetadata(ItemPosition.Normal, IsLastItemChanged));

        #region AutomationPeer
        /// <summary>
        /// The peer comes from AutomationPeerFactory with the owning tree; if the factory returns
        /// null, the base peer is used and the factory is asked again next time.
        /// </summary>
        protected override Windows.UI.Xaml.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            if (null == _peer)
            {
                // Reading this.TreeView throws InvalidOperationException if the item is not yet
                // attached under a C1TreeView.
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TreeViewItem), this.TreeView);
            }
            return null == _peer ? base.OnCreateAutomationPeer() : _peer;
        }
        #endregion

        #region visual states
        /// <summary>
        /// Moves the template to the Expanded or Collapsed state to match IsExpanded;
        /// OnApplyTemplate calls it without transitions and the property callback with them.
        /// </summary>
        protected void ChangeVisualStateExpandedStates(bool useTransitions)
        {
            if (this.IsExpanded)
            {
                VisualStateHelper.GoToState(this, "Expanded", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Collapsed", useTransitions);
            }
        }
        /// <summary>
        /// Same pattern for the Selected and Unselected states, driven by IsSelected.
        /// </summary>
        protected void ChangeVisualStateSelection(bool useTransitions)
        {
            if (this.IsSelected)
            {
                VisualStateHelper.GoToState(this, "Selected", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unselected", useTransitions);
            }
        }
        #endregion

        #region change event handlers
        /// <summary>
        /// The old value is not used; the work happens in HandleIsSelectedPropertyChanged, which
        /// does nothing before the template has loaded.
        /// </summary>
        private void OnIsSelectedChanged(bool oldValue)
        {
            this.HandleIsSelectedPropertyChanged();
        }
        private void OnIsExpandedChanged(bool oldValue)
        {
            // The obsolete IsExpandedChanged event is raised for every change, even before load;
            // the Expanding/Expanded pair is raised only through HandleIsExpandedPropertyChanged.
            if (IsExpandedChanged != null)
            {
                IsExpandedChanged(this, new PropertyChangedEventArgs<bool>
                {
                    OldValue = oldValue,
                    NewValue = this.IsExpanded
                });
            }

            this.HandleIsExpandedPropertyChanged();
        }

        /// <summary>
        /// Gets the control's parent <see cref="C1TreeView"/> control.
        /// </summary>
        public C1TreeView TreeView
        {
            // Throws instead of returning null, so every member that reaches the tree through this
            // property needs the item to be attached and initialized.
            get
            {
                if (this.RootPresenter != null)
                {
                    var parent = this.RootPresenter;
                    if (parent is C1TreeView)
                    {
                        return (C1TreeView)parent;
                    }
                    // RootPresenter exists but is some other presenter type, so the item is not
                    // inside a C1TreeView.
                    throw new InvalidOperationException("C1TreeViewItem must be descendant of a C1TreeView control");
                }

                // No RootPresenter yet, which is the case for an item that has not been attached
                // to a hierarchy.
                throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
            }
        }

        public C1TreeViewItem ParentItem
        {
            get
            {
                // Returns null when the parent presenter is not a C1TreeViewItem, which ends the
                // ancestor loops in GetNextNode; it throws only when there is no parent presenter
                // at all.
                if (ParentPresenter != null)
                {
                    return ParentPresenter as C1TreeViewItem;
                }

                throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
            }
        }

        [Obsolete("The Parent property overload is obsolete, use the ParentItem property instead.")]
        public C1TreeViewItem Parent
        {
            get { return ParentItem; }
        }

        internal DataTemplate ActualEditTemplate
        {
            // An EditTemplate set on the item wins; otherwise the tree-wide template is used,
            // which needs the item to be attached.
            get { return EditTemplate ?? TreeView.EditTemplate; }
        }
        #endregion

        #region events
        [Obsolete("Use Expanding/Expanded and Collapsing/Collapsed events instead")]
        public event EventHandler<PropertyChangedEventArgs<bool>> IsExpandedChanged;
        public event EventHandler<SourcedEventArgs> Expanding;
        public event EventHandler<SourcedEventArgs> Expanded;
        public event EventHandler<SourcedEventArgs> Collapsing;
        public event EventHandler<SourcedEventArgs> Collapsed;
        public event EventHandler<SourcedEventArgs> Click;
        /// <summary>
        /// Each of these raisers calls the item's own subscribers first and then forwards the same
        /// args object to the matching handler on the tree, so item handlers see the event before
        /// tree-level ones.
        /// </summary>
        protected virtual void OnExpanding(SourcedEventArgs e)
        {
            if (Expanding != null)
            {
                Expanding(this, e);
            }

            TreeView.OnItemExpanding(e);
        }
        protected virtual void OnExpanded(SourcedEventArgs e)
        {
            if (Expanded != null)
            {
                Expanded(this, e);
            }

            TreeView.OnItemExpanded(e);
        }
        protected virtual void OnCollapsing(SourcedEventArgs e)
        {
            if (Collapsing != null)
            {
                Collapsing(this, e);
            }

            TreeView.OnItemCollapsing(e);
        }
        protected virtual void OnCollapsed(SourcedEventArgs e)
        {
            if (Collapsed != null)
            {
                Collapsed(this, e);
            }

            TreeView.OnItemCollapsed(e);
        }
        protected virtual void OnClick(SourcedEventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }

            TreeView.OnItemClick(e);
        }
        #endregion

        #region container virtualization overrides
        /// <summary>
        /// Container virtualization notifications are handled by the base presenter first and then
        /// forwarded to the tree, so the tree hears about clears and preparations at every depth.
        /// </summary>
        protected internal override void OnItemCleared(ItemPreparedEventArgs e)
        {
            base.OnItemCleared(e);
            TreeView.OnItemCleared(e);
        }
        protected internal override void OnItemPrepared(ItemPreparedEventArgs e)
        {
            base.OnItemPrepared(e);
            TreeView.OnItemPrepared(e);
        }
        #endregion

        #region misc
        #region lines logic
        /// <summary>
        /// Sizes the template's ItemLine path before each measure; it returns early when lines are
        /// hidden or the template has no C1TreeViewLine named ItemLine.
        /// </summary>
        internal void LineAdjustment()
        {
            if (!ShowLines)
            {
                return;
            }

            var line = GetTemplateChild("ItemLine") as C1TreeViewLine;
            if (line == null)
            {
                return;
            }
            // Applying the line's template makes sure _elementLine has been resolved before it is
            // read below.
            line.ApplyTemplate();

            var item = line._elementLine as Windows.UI.Xaml.Shapes.Path;
            if (item != null)
            {
                double height;
                // Minimum row height in pixels; a header shorter than this still gets a 32-pixel
                // line segment.
                var lineHeight = 32d;
                switch (Position)
                {
                    // Exclusive: the height comes from the header content alone, without padding,
                    // and the vertical segment runs from 0 to 0, so only the horizontal branch at
                    // mid-height is drawn.
                    case ItemPosition.Exclusive:
                        height = Math.Max(_elementHeader.DesiredSize.Height, lineHeight);
                        item.Height = line.Height = height;
                        item.Data = LineData(0, 0, height * 0.5, height * 0.5);
                        break;

                    // Root: with a 20-pixel header panel and Padding.Top 10, line height is
                    // max(20,32)=32 and path height 42; the vertical segment runs from y=42 up to
                    // 21, so nothing is drawn above the branch.
                    case ItemPosition.Root:
                        line.Height = Math.Max(_elementHeaderPanel.DesiredSize.Height, lineHeight);
                        item.Height = height = line.Height + this.Padding.Top;
                        item.Data = LineData(height, height * 0.5, height * 0.5, height * 0.5);
                        break;

                    // Last: same heights, but the vertical segment runs from the top down to
                    // mid-height (0 to 21 in the example), ending at the branch so no line
                    // continues to a next sibling.
                    case ItemPosition.Last:
                        line.Height = Math.Max(_elementHeaderPanel.DesiredSize.Height, lineHeight);
                        item.Height = height = line.Height + this.Padding.Top;
                        item.Data = LineData(0, height * 0.5, height * 0.5, height * 0.5);
                        break;

                    // Normal: the vertical segment spans the full height (0 to 42) to reach the
                    // next sibling, with the branch at mid-height 21.
                    default:
                        line.Height = Math.Max(_elementHeaderPanel.DesiredSize.Height, lineHeight);
                        item.Height = height = line.Height + this.Padding.Top;
                        item.Data = LineData(0, height, height * 0.5, height * 0.5);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds two straight figures: a vertical one at x=16 from y=m1 to y=p1, and a branch from
        /// (16,m2) to (32,p2). Callers pass equal m2 and p2, so the branch is horizontal.
        /// </summary>
        private PathGeometry LineData(double m1, double p1, double m2, double p2)
        {
            double triggetPoint = 16;
            double leftThumbMargin = 32;

            return new PathGeometry
            {
                Figures = new PathFigureCollection
                {
                    new PathFigure
                    {
                        StartPoint = new Point(triggetPoint, m1),
                        Segments = new PathSegmentCollection
                        {
                            new PolyLineSegment
                            {
                                Points = new PointCollection
                                {
                                    new Point(triggetPoint, p1)
                                }
                            }
                        }
                    },

                    new PathFigure
                    {
                        StartPoint = new Point(triggetPoint, m2),
                        Segments = new PathSegmentCollection
                        {
                            new PolyLineSegment
                            {
                                Points = new PointCollection
                                {
                                    new Point(leftThumbMargin, p2)
                                }
                            }
                        }
                    }
                }
            };
        }
        #endregion

        #region Header & children logic
        #region Header
        /// <summary>
        /// Only when the header is shown through _elementHeader instead of a header presenter is
        /// the new Header pushed into it by hand; before the template loads _elementHeader is null
        /// and InitializeHeaderPart assigns it later.
        /// </summary>
        protected override void OnHeaderChanged(object oldValue)
        {
            base.OnHeaderChanged(oldValue);
            if (this._elementHeaderPresenter == null && this._elementHeader != null)
            {
                this._elementHeader.Content = this.Header;
            }
        }
        #endregion

        #region items
        private void InitializeHeaderPart()
        {
            // The header ContentControl is kept out of tab order, so keyboard focus stops on the
            // item rather than on its inner header control.
            this._elementHeader.IsTabStop = false;

            if (this._elementHeaderPresenter == null)
            {
                try
                {
                    // Assignment can throw when Header is a UI element that already sits in
                    // another visual parent, as XAML allows only one parent per element.
                    this._elementHeader.Content = this.Header;
                }
                catch (Exception)
                {
                    var tryFrom = this.Header as FrameworkElement;
                    if (tryFrom != null)
                    {
                        try
                        {
                            // On failure a FrameworkElement header is detached from its current
                            // parent and assigned again; a header that is not a FrameworkElement
                            // stays unassigned.
                            tryFrom.RemoveFromParent();
                            this._elementHeader.Content = this.Header;
                        }
                        catch
                        {
                            // As a last resort the header is wrapped in a new ContentPresenter and
                            // that wrapper becomes the content.
                            this._elementHeader.Content = new ContentPresenter()
                            {
                                Content = tryFrom
                            };
                        }
                    }
                }
            }
        }
        #endregion

        #endregion

        #region MeasureOverride
        protected override Size MeasureOverride(Size constraint)
        {
            //02-03-2011: workers-around design-time exceptions
            if (PlatformIndependent.IsInDesignMode(this))
            {
                // In the designer, expand and select handlers are replayed on every measure so the
                // design surface shows those states.
                this.InvokeDeferredProperties();
            }

            // Line geometry is recalculated before the base measure so the path heights match the
            // header size of this layout pass.
            this.LineAdjustment();
            return base.MeasureOverride(constraint);
        }
        #endregion

        #region misc
        /// <summary>
        /// Replays only true values; a false IsExpanded or IsSelected is not pushed, so nothing is
        /// collapsed or deselected here.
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
        #endregion

        #region virtualization
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // A C1TreeViewItem placed directly in Items is used as its own container; any other
            // item is wrapped in a new C1TreeViewItem.
            return item is C1TreeViewItem;
        }
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TreeViewItem();
        }

        /// <summary>
        /// When a container is recycled or removed, its drag helper is finalized and the tree drops
        /// it from its selection.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            var tItem = element as C1TreeViewItem;
            if (tItem != null)
            {
                tItem.DetachEvents();
            }

            TreeView.ClearSelection(element);
        }

        /// <summary>
        /// Hepler method for GetItemDataTemplateOverride
        /// </summary>
        /// <param name="tItem">C1TreeViewItem which has DataTemplate property assigned to it </param>
        /// <param name="dataItem">Data item</param>
        /// <returns>Template as specified by the control's owner</returns>
        internal DataTemplate GetItemDataTemplate(C1TreeViewItem tItem, object dataItem)
        {
            // The selector is asked first, but a non-null ItemTemplate then replaces its answer,
            // so ItemTemplate takes precedence; the result is null when neither is set.
            DataTemplate template = null;
            if (ItemTemplateSelector != null)
            {
                template = ItemTemplateSelector.SelectTemplate(dataItem, tItem);
            }
            if (ItemTemplate != null)
            {
                template = ItemTemplate;
            }

            return template;
        }


        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            FrameworkElement tfe = element as FrameworkElement;
            if (tfe != null)
            {
                // Foreground and the selection and hover brushes of any FrameworkElement container
                // are bound to this item's values, so brushes set on the tree reach every level.
                tfe.SetBinding(C1TreeViewItem.ForegroundProperty, this, v => v.Foreground);
                tfe.SetBinding(C1TreeViewItem.SelectedBackgroundProperty, this, v => v.SelectedBackground);
                tfe.SetBinding(C1TreeViewItem.MouseOverBrushProperty, this, v => v.MouseOverBrush);

                C1TreeViewItem itfe = tfe as C1TreeViewItem;
                if (itfe != null)
                {
                    // Line settings are bound only on C1TreeViewItem children, so each nested item
                    // follows its parent's ShowLines and line styling.
                    itfe.SetBinding(C1TreeViewItem.ShowLinesProperty, this, x => x.ShowLines);
                    itfe.SetBinding(C1TreeViewItem.LineStrokeProperty, this, x => x.LineStroke);
                    itfe.SetBinding(C1TreeViewItem.LineThicknessProperty, this, x => x.LineThickness);
                    itfe.SetBinding(C1TreeViewItem.LineDashArrayProperty, this, x => x.LineDashArray);

                    // Only the final item of Items becomes Last; every other prepared item starts
                    // as Normal.
                    itfe.Position = Items[Items.Count - 1] == item ? ItemPosition.Last : ItemPosition.Normal;
                    if (itfe.Position == ItemPosition.Last
                        && Items.Count > 1
                        && TreeViewItemFromIndex(Items.Count - 2) != null)
                    {
                        // When items are added at the end, the former last child is demoted. With
                        // items A,B, preparing B marks B Last and, if A has a container, resets A
                        // to Normal.
                        TreeViewItemFromIndex(Items.Count - 2).Position = ItemPosition.Normal;
                    }
                }
            }
        }
        #endregion

        #region mouse logic
        #region header container mouse enter/leave
        protected virtual void OnExpandButtonClick()
        {
            // IsChecked is nullable; only true expands, so both false and the indeterminate null
            // collapse.
            if (_elementExpandButton.IsChecked == true)
            {
                this.Expand();
            }
            else
            {
                this.Collapse();
            }
        }
        protected void HeaderContainer_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            if (e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
            {
                // ForceMouseOver and IsMouseOver are set together so the hover state follows the
                // mouse pointer only.
                this.ForceMouseOver = this.IsMouseOver = false;
            }
        }

        protected void HeaderContainer_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            //only track mouse pointers. forget about stylus and touch events .
            if (e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
            {
                // Touch and pen pointers do not change hover state.
                this.ForceMouseOver = this.IsMouseOver = true;
            }
        }
        #endregion

        #region touches~mouse press/release

        void HeaderContainer_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // Touch presses make the drag helper use manipulation events; other pointer types use
            // pointer events.
            var isUseManipulationEvent = e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Touch ? true : false;
            AttachEvents(isUseManipulationEvent);
        }

        private void AttachEvents(bool isUseManipulationEvent)
        {
            // Creates the helper only once per press and only when the tree allows drag-drop, so
            // repeated presses do not stack subscriptions.
            if (_dragHelper == null && TreeView.AllowDragDrop)
            {
                // The helper is built with the TranslateXY mode and the remaining arguments
                // exactly as shown, with the manipulation flag from the press.
                _dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, 20, true, false, isUseManipulationEvent, false);
                _dragHelper.DragStarted += HandleDragStarted;
                _dragHelper.DragDelta += HandleDragDelta;
                _dragHelper.DragCompleted += HandleDragCompleted;
            }
        }

        private void DetachEvents()
        {
            if (_dragHelper != null)
            {
                // FinalizeHelper is called before the reference is cleared; AttachEvents can then
                // build a fresh helper on the next press.
                _dragHelper.FinalizeHelper();
                _dragHelper = null;
            }
        }

        void HeaderContainer_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            // Releasing the pointer without a completed drag drops the helper as well.
            DetachEvents();
        }

        private void HandleDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // Drag start, move and drop are handed to the tree with the original sender and args,
            // so drop handling happens at tree level.
            TreeView.onDragStart(sender, e);
        }

        private void HandleDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            TreeView.OnDragDrop(sender, e);
            // After a drop the window cursor is reset to the arrow, and the helper is disposed so
            // a later press starts over.
            Windows.UI.Xaml.Window.Current.CoreWindow.PointerCursor = new Windows.UI.Core.CoreCursor(Windows.UI.Core.CoreCursorType.Arrow, 2);
            DetachEvents();
        }

        private void HandleDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            TreeView.OnDragOver(sender, e);
        }
        #endregion
        #endregion

        #region logic for keeping header container the same size in all conditions
        /// <summary>
        /// Keeps the header row the same size when the item's padding changes: it measures the
        /// header panel height before and after applying newPadding and moves the selection border
        /// and expand button to match.
        /// </summary>
        internal void UpdatePaddingForChangedItem(Thickness newPadding)
        {
            double oldVal = 0;

            if (this != null)
            {
                // For a top padding of 50 or less, the padding is reset to zero and the item
                // re-measured, so the baseline height is taken without padding; a larger existing
                // padding stays in the baseline.
                if (Padding.Top <= 50)
                {
                    this.Padding = new Thickness(0, 0, 0, 0);
                    this.Measure(new Windows.Foundation.Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    oldVal = _elementHeaderPanel.DesiredSize.Height;
                }

                oldVal = _elementHeaderPanel.DesiredSize.Height;


                Padding = newPadding;
                // Measuring with infinite space gives the header panel's natural height under the
                // new padding.
                this.Measure(new Windows.Foundation.Size(Double.PositiveInfinity, Double.PositiveInfinity));

                // The inner header grid is at least 32 pixels tall and otherwise as tall as the
                // header content, the same minimum used for lines.
                var grid0Height = _elementHeader.DesiredSize.Height > 32 ? _elementHeader.DesiredSize.Height : 32;

                var hostGrid = (this._elementHeaderPanel.Children[0] as Grid);
                if (hostGrid != null)
                {
                    hostGrid.Height = grid0Height;
                }

                if (this.Items.Count > 0)
                {
                    // Only items with children move the expand button, shifting it down by half
                    // the top padding; a 20-pixel top padding moves it 10 pixels.
                    _elementExpandButton.RenderTransform = new TranslateTransform { Y = newPadding.Top / 2 };
                }

                // For the selected item the selection border's top margin becomes the growth in
                // header panel height, clamped to 0: a baseline of 32 and a new height of 52 give
                // a margin of 20.
                if (this == this.TreeView.SelectedItem)
                {
                    var selectedItem = (FrameworkElement)this.GetTemplateChild("SelectedElement") as Border;
                    selectedItem.Margin = new Thickness()
                    {
                        Left = selectedItem.Margin.Left,
                        Top = this._elementHeaderPanel.DesiredSize.Height - oldVal < 0 ? 0 : this._elementHeaderPanel.DesiredSize.Height - oldVal,
                        Right = selectedItem.Margin.Right,
                        Bottom = selectedItem.Margin.Bottom
                    };
                }
                else
                {
                    // Unselected items have the top margin of the selection border reset to 0,
                    // while the other sides are kept.
                    var selectedItem = (FrameworkElement)this.GetTemplateChild("SelectedElement") as Border;
                    selectedItem.Margin = new Thickness()
                    {
                        Left = selectedItem.Margin.Left,
                        Top = 0,
                        Right = selectedItem.Margin.Right,
                        Bottom = selectedItem.Margin.Bottom
                    };
                }
            }
        }
        #endregion

        #region node cloning
        /// <summary>
        /// Deep copy that takes only Header and IsExpanded, recursing through the children; the
        /// same Header object is assigned to the copy, and every child in Items must be a
        /// C1TreeViewItem or the cast throws.
        /// </summary>
        internal C1TreeViewItem Clone(C1TreeViewItem item)
        {
            if (item != null)
            {
                C1TreeViewItem _item = new C1TreeViewItem();
                _item =
                    new C1TreeViewItem
                    {
                        Header = item.Header,
                        IsExpanded = item.IsExpanded,
                    };

                for (int i = 0; i < item.Items.Count; i++)
                {
                    var cloned = Clone((C1TreeViewItem)item.Items[i]);
                    _item.Items.Add(cloned);
                }

                return _item;
            }
            // A null source gives a null copy, which also applies to each recursive call.
            return null;
        }
        #endregion
        #endregion

        #region event handling
        protected internal virtual void OnTapped(object sender, C1TappedEventArgs e)
        {
            // Selection is handled before Click is raised, so Click handlers already see the
            // tapped item selected.
            TreeView.HandleSelectionChanging(this);

            SourcedEventArgs _e = new SourcedEventArgs();
            _e.Source = this;
            OnClick(_e);

            // With ExpandOnClick a single tap toggles items that have children; without it,
            // OnDoubleTapped does the toggling, so one gesture never toggles twice.
            if (TreeView.ExpandOnClick && HasItems)
            {
                IsExpanded = !IsExpanded;
                (_elementExpandButton as C1TreeViewExpandButton)?.ChangeCheckState(false);
            }
        }

        private void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            if (!TreeView.ExpandOnClick && this.HasItems)
            {
                IsExpanded = !IsExpanded;
                (_elementExpandButton as C1TreeViewExpandButton)?.ChangeCheckState(false);
            }
        }

        protected virtual void OnKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // The platform key args are copied into C1KeyEventArgs so the tree can handle the key
            // and report back through Handled.
            var args = new C1KeyEventArgs { Key = e.Key, Handled = e.Handled };
            // With nothing selected, the item receiving the key becomes selected and focused,
            // giving the tree a starting point for keyboard navigation.
            if (TreeView.SelectedItem == null)
            {
                IsSelected = true;
                Focus(FocusState.Programmatic);
            }

            TreeView.OnKeyDown(args);
            e.Handled = args.Handled;

            // Arrow keys are marked handled whatever the tree decided, so they do not travel on to
            // parent elements.
            if (e.Key == Windows.System.VirtualKey.Up || e.Key == Windows.System.VirtualKey.Down
                || e.Key == Windows.System.VirtualKey.Left || e.Key == Windows.System.VirtualKey.Right)
            {
                e.Handled = true;
            }
            // Any key still unhandled moves focus to the tree's search text box.
            if (!e.Handled)
            {
                TreeView.SetSearchTextBoxFocus();
            }
        }
        protected internal virtual void OnExpandButtonTapped(object sender, C1TappedEventArgs e)
        {
            // Marks taps on the expand button as handled; the button's own checked events drive
            // expand and collapse.
            e.Handled = true;
        }
        #endregion

        #region editing logic
        private void C1TreeViewItem_LostFocus(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            // Editing ends without committing only when focus lands on a known element outside the
            // header; a null focus target or focus inside the header keeps the editor open.
            var target = Windows.UI.Xaml.Input.FocusManager.GetFocusedElement() as FrameworkElement;

            if (_isEditing && target != null && !target.GetAllParents().Contains(_elementHeader))
            {
                FinishEditing(false);
            }
        }
        #endregion

        #region overrides

        protected override void OnItemsChanged(object e)
        {
            base.OnItemsChanged(e);

            // After any change to Items, the container of the last item, if it exists, is marked
            // Last for line drawing, and the expand button is reset.
            var lastTreeViewItem = this.TreeViewItemFromIndex(this.Items.Count - 1);
            if (lastTreeViewItem != null)
            {
                lastTreeViewItem.Position = ItemPosition.Last;
            }

            this.ResetExpandButton();
        }
        #endregion


        #region public methods
        /// <summary>
        /// When loaded, scrolls the header into the tree's ScrollViewer and focuses the header,
        /// falling back to the item itself if the header takes no focus; otherwise the request is
        /// only recorded in _ensureVisible.
        /// </summary>
        public void EnsureVisible()
        {
            if (_isLoaded)
            {
                ScrollIntoView(TreeView.ScrollViewer, Bounds);

                if (!_elementHeader.Focus())
                {
                    this.Focus();
                }
            }
            else
            {
                _ensureVisible = true;
            }
        }
        /// <summary>
        /// Scrolls only as far as needed. Horizontally (Both mode only): with offset 0, viewport
        /// 300 and bounds 250 to 400, the right edge is hidden, so it scrolls to 400-300=100.
        /// </summary>
        private void ScrollIntoView(ScrollViewer sv, Windows.Foundation.Rect r)
        {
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

            // Vertically, in Both or Vertical mode: with bounds 500 to 540, viewport height 400
            // and offset 0, it scrolls to 540-400=140; a header above the view scrolls to its top.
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
        public void Collapse()
        {
            this.IsExpanded = false;
        }
        public void Expand()
        {
            this.IsExpanded = true;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Runs only after template load. Order: raise Expanding or Collapsing, sync the expand
        /// button, move selection if needed, register or unregister with the tree, then raise
        /// Expanded or Collapsed.
        /// </summary>
        private void HandleIsExpandedPropertyChanged()
        {
            if (_isLoaded)
            {
                SourcedEventArgs _e = new SourcedEventArgs();
                _e.Source = this;

                if (IsExpanded)
                {
                    OnExpanding(_e);
                }
                else
                {
                    OnCollapsing(_e);
                }

                var tree = TreeView;

                _elementExpandButton.IsChecked = IsExpanded;
                // The button's visual state is set directly, without transitions, as well as its
                // IsChecked value.
                VisualStateManager.GoToState(_elementExpandButton, IsExpanded ? "Checked" : "CheckedPointOver", false);
                // Collapsing an item that contains the tree's selected item moves selection to the
                // collapsing item, so the selection never sits in a hidden branch.
                if (!IsExpanded && tree.SelectedItem != null && IsAncestorOf(tree.SelectedItem))
                {
                    IsSelected = true;
                }

                if (IsExpanded)
                {
                    tree.RegisterExpandedItem(this);
                    OnExpanded(_e);
                }
                else
                {
                    tree.UnRegisterExpandedItem(this);
                    OnCollapsed(_e);
                }
            }
        }
        private void HandleIsSelectedPropertyChanged()
        {
            if (_isLoaded)
            {
                // The tree receives every loaded selection change, true or false, and coordinates
                // selection across items.
                TreeView.HandleSelectionChange(this, IsSelected);
            }
        }

        /// <summary>
        /// Header panel rectangle in the coordinates of the container of the tree's first item, as
        /// used by ScrollIntoView; an empty Rect is returned before load, and the tree must have at
        /// least one item.
        /// </summary>
        internal Rect Bounds
        {
            get
            {
                if (_isLoaded)
                {
                    var root = TreeView.GetContainer(TreeView.Items[0]);
                    GeneralTransform gt1 = _elementHeaderPanel.C1TransformToVisual(root);
                    Point p = gt1.Transform(new Point(0, 0));
                    var rect = new Windows.Foundation.Rect(p.X,
                                                p.Y,
                                                _elementHeaderPanel.ActualWidth,
                                                _elementHeaderPanel.ActualHeight);
                    return rect;
                }
                return new Windows.Foundation.Rect();
            }
        }

        private void ActivateEditor()
        {
            // With an edit template in effect, focuses the first Control found under the header
            // and selects all text in the first TextBox, so typing replaces the value.
            if (ActualEditTemplate != null)
            {
                var cnt = this.GetChildrenOfType<Control>(_elementHeader).FirstOrDefault();
                if (cnt != null)
                {
                    cnt.Focus();
                    var tb = this.GetChildrenOfType<TextBox>(_elementHeader).FirstOrDefault();
                    if (tb != null)
                    {
                        tb.SelectAll();
                    }
                }
            }
        }

        /// <summary>
        /// Walks the visual tree depth-first, returning each match before that match's own
        /// descendants; with header &gt; Grid &gt; (TextBox, Button) and T=Control it returns the
        /// TextBox and then the Button.
        /// </summary>
        private IEnumerable<T> GetChildrenOfType<T>(DependencyObject e) where T : DependencyObject
        {
            var cnt = VisualTreeHelper.GetChildrenCount(e);
            for (int i = 0; i < cnt; i++)
            {
                var child = VisualTreeHelper.GetChild(e, i);
                if (child != null && child is T)
                {
                    yield return (T)child;
                }
                foreach (var childOf in this.GetChildrenOfType<T>(child))
                {
                    yield return childOf;
                }
            }
        }

        #region container access

        /// <summary>
        /// Position among the sibling containers returned by GetParentContainers.
        /// </summary>
        public int Index
        {
            get { return this.GetParentContainers<C1TreeViewItem>().IndexOf(this); }
        }

        /// <summary>
        /// Pre-order step to the next node: the first child, then the next sibling, then the next
        /// sibling of the nearest ancestor that has one. With visible false, children are entered
        /// even when the item is collapsed.
        /// </summary>
        private C1TreeViewItem GetNextNode(bool visible)
        {
            if (visible == false || this.IsExpanded == true)
            {
                if (this.Items.Count > 0)
                {
                    var item1 = (C1TreeViewItem)GetContainer(this.Items[0]);
                    // The skip test reduces to: disabled, or hidden in visible mode. Disabled
                    // nodes are always skipped, hidden ones only for NextVisibleNode, and the
                    // search continues from the skipped node.
                    if (item1 != null && (!item1.IsEnabled || item1.Visibility != Windows.UI.Xaml.Visibility.Visible) && (!item1.IsEnabled || visible))
                    {
                        return item1.GetNextNode(visible);
                    }
                    else
                    {
                        // A child without a generated container yields null here rather than
                        // continuing the walk.
                        return item1;
                    }
                }
            }

            var parentItems = this.ParentCollection;
            var index = this.Index + 1;
            if (index < parentItems.Count)
            {
                var item2 = (C1TreeViewItem)ParentPresenter.GetContainer(parentItems[index]);
                if (item2 != null && (!item2.IsEnabled || item2.Visibility != Windows.UI.Xaml.Visibility.Visible) && (!item2.IsEnabled || visible))
                {
                    return item2.GetNextNode(visible);
                }
                else
                {
                    return item2;
                }
            }

            // Climbs through ParentItem until an ancestor with a later sibling is found; the loop
            // ends when ParentItem returns null, and a null result means this was the last node.
            for (var parent = this.ParentItem; parent != null; parent = parent.ParentItem)
            {
                parentItems = parent.ParentCollection;
                index = parent.Index + 1;
                if (index < parentItems.Count)
                {
                    var item3 = (C1TreeViewItem)parent.ParentPresenter.GetContainer(parentItems[index]);
                    if (item3 != null && (!item3.IsEnabled || item3.Visibility != Windows.UI.Xaml.Visibility.Visible) && (!item3.IsEnabled || visible))
                    {
                        return item3.GetNextNode(visible);
                    }
                    else
                    {
                        return item3;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reverse step: the parent if this is the first child, otherwise the previous sibling or,
        /// when that sibling is open (or visible is false), its last enabled and visible child.
        /// </summary>
        private C1TreeViewItem GetPrevNode(bool visible)
        {
            var index = this.Index;
            if (index <= 0)
            {
                var item1 = this.ParentItem;
                if (item1 != null && (!item1.IsEnabled || item1.Visibility != Windows.UI.Xaml.Visibility.Visible) && (!item1.IsEnabled || visible))
                {
                    return item1.GetPrevNode(visible);
                }
                else
                {
                    return item1;
                }
            }

            var item = (C1TreeViewItem)ParentPresenter.GetContainer(ParentCollection[index - 1]);
            if (item != null && (visible == false || item.IsExpanded == true))
            {
                if (item.Items.Count > 0)
                {
                    // Looks only one level into the previous sibling; the result is that sibling's
                    // last enabled and visible direct child, not the deepest last descendant.
                    for (int i = item.Items.Count - 1; i >= 0; i--)
                    {
                        var child = (C1TreeViewItem)item.GetContainer(item.Items[i]);
                        if (child.IsEnabled && child.Visibility == Windows.UI.Xaml.Visibility.Visible)
                        {
                            item = child;
                            break;
                        }
                    }
                }
            }

            if (item != null)
            {
                // Same skip rule as GetNextNode: a disabled result, or a hidden one in visible
                // mode, restarts the search from that node.
                if ((!item.IsEnabled || item.Visibility != Windows.UI.Xaml.Visibility.Visible) && (!item.IsEnabled || visible))
                {
                    return item.GetPrevNode(visible);
                }
            }

            return item;
        }

        /// <summary>
        /// Next node in document order, entering collapsed branches as well.
        /// </summary>
        public C1TreeViewItem NextNode
        {
            get
            {
                return this.GetNextNode(false);
            }
        }

        /// <summary>
        /// Next node as seen on screen: collapsed branches are not entered and hidden nodes are
        /// skipped.
        /// </summary>
        public C1TreeViewItem NextVisibleNode
        {
            get
            {
                return this.GetNextNode(true);
            }
        }

        /// <summary>
        /// Previous node in document order, entering collapsed branches as well.
        /// </summary>
        public C1TreeViewItem PrevNode
        {
            get
            {
                return this.GetPrevNode(false);
            }
        }

        /// <summary>
        /// Previous node as seen on screen, skipping collapsed branches and hidden nodes.
        /// </summary>
        public C1TreeViewItem PrevVisibleNode
        {
            get
            {
                return this.GetPrevNode(true);
            }
        }

        /// <summary>
        /// Null when there are no child items; otherwise the container for the first child item.
        /// </summary>
        public C1TreeViewItem FirstNode
        {
            get
            {
                if (this.Items.Count <= 0)
                {
                    return null;
                }
                else
                {
                    return (C1TreeViewItem)this.GetContainer(this.Items[0]);
                }
            }
        }

        /// <summary>
        /// Null when there are no child items; otherwise the container for the last child item.
        /// </summary>
        public C1TreeViewItem LastNode
        {
            get
            {
                if (this.Items.Count <= 0)
                {
                    return null;
                }
                else
                {
                    return (C1TreeViewItem)this.GetContainer(this.Items[this.Items.Count - 1]);
                }
            }
        }

        private C1TreeViewItem TreeViewItemFromItem(object item)
        {
            // An item that is itself a C1TreeViewItem is returned directly; data items are looked
            // up in the container generator, which yields null if no container has been generated.
            var treeViewItem = item as C1TreeViewItem;
            if (treeViewItem != null)
            {
                return treeViewItem;
            }
            return (C1TreeViewItem)this.ItemContainerGenerator.ContainerFromItem(item);
        }
        private C1TreeViewItem TreeViewItemFromIndex(int index)
        {
            // Indexes outside 0..Count-1 give null, so callers such as OnItemsChanged can pass
            // Count-1 on an empty list.
            if (index >= this.Items.Count || index < 0)
            {
                return null;
            }
            return this.TreeViewItemFromItem(this.Items[index]);
        }

        private int IndexFromTreeViewItem(C1TreeViewItem item)
        {
            // Null maps to -1; otherwise the item's own position in Items is used when it is there
            // directly, and the generator's container index when it is not.
            if (item == null)
            {
                return -1;
            }
            var index = Items.IndexOf(item);
            if (index != -1)
            {
                return index;
            }
            return ItemContainerGenerator.IndexFromContainer(item);
        }

        #endregion


        #endregion

        #region properties
        #region internal

        #region ShowLines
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
        /// Re-applies the ShowLines or HideLines state with transitions whenever the inherited
        /// binding or a direct set changes ShowLines.
        /// </summary>
        private static void ShowLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var tfe = d as C1TreeViewItem;
            tfe.ChangeVisualStateShowLines(true);
        }
        #endregion

        #region Position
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
        /// Re-picks the line state when Position changes, passing the current ShowLines so nothing
        /// changes while lines are hidden.
        /// </summary>
        private static void IsLastItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var tfe = d as C1TreeViewItem;
            tfe.ChangeVisualStateItemLine(true, tfe.ShowLines);
        }
        #endregion

        #region visual states
        /// <summary>
        /// When lines are shown, the position-specific line state is applied right away without
        /// transitions, so a Last or Root item does not briefly show the normal line.
        /// </summary>
        protected void ChangeVisualStateShowLines(bool useTransitions)
        {
            if (ShowLines)
            {
                VisualStateHelper.GoToState(this, "ShowLines", useTransitions);
                ChangeVisualStateItemLine(false, true);
            }
            else
            {
                VisualStateHelper.GoToState(this, "HideLines", useTransitions);
            }
        }
        protected void ChangeVisualStateItemLine(bool useTransitions, bool showLines)
        {
            // Does nothing before template load. It always enters ShowNormalItemLine first, then
            // layers the Exclusive, Root or Last state on top; Normal needs nothing more.
            if (showLines && _isLoaded)
            {
                VisualStateHelper.GoToState(this, "ShowNormalItemLine", useTransitions);
                switch (Position)
                {
                    case ItemPosition.Normal:
                        break;

                    case ItemPosition.Exclusive:
                        VisualStateHelper.GoToState(this, "ShowExclusiveItemLine", useTransitions);
                        break;

                    case ItemPosition.Root:
                        VisualStateHelper.GoToState(this, "ShowRootItemLine", useTransitions);
                        break;

                    case ItemPosition.Last:
                        VisualStateHelper.GoToState(this, "ShowLastItemLine", useTransitions);
                        break;
                }
            }
        }
        #endregion

        #endregion

        #region public

        #region TextAlignment
        public TextAlignment TextAlignment
        {
            get
            {
                return (TextAlignment)GetValue(TextAlignmentProperty);
            }
            set
            {
                SetValue(TextAlignmentProperty, value);
            }
        }
        /// <summary>
        /// Identifies the C1TreeViewItem.TextAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register(
                "TextAlignment",
                typeof(TextAlignment),
                typeof(C1TreeViewItem),
                null);

        #endregion

        #region TextWrapping
        public TextWrapping TextWrapping
        {
            get
            {
                return (TextWrapping)GetValue(TextWrappingProperty);
            }
            set
            {
                SetValue(TextWrappingProperty, value);
            }
        }
        /// <summary>
        /// Identifies the C1TreeViewItem.TextWrapping dependency property.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register(
                "TextWrapping",
                typeof(TextWrapping),
                typeof(C1TreeViewItem),
                null);

        #endregion

        #region IsSelected
        public bool IsSelected
        {
            get
            {
                return (bool)GetValue(IsSelectedProperty);
            }
            set
            {
                SetValue(IsSelectedProperty, value);
            }
        }
        /// <summary>
        /// Identifies the C1TreeViewItem.IsSelected dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1TreeViewItem), new PropertyMetadata(false, OnIsSelectedPropertyChanged));

        /// <summary>
        /// Runs the selection logic (tree notification when loaded) before updating the Selected or
        /// Unselected visual state.
        /// </summary>
        private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1TreeViewItem;
            bool oldValue = (bool)e.OldValue;
            obj.OnIsSelectedChanged(oldValue);
            obj.ChangeVisualStateSelection(true);
        }
        #endregion

        #region IsExpanded
        public bool IsExpanded
        {
            get
            {
                return ((bool)GetValue(IsExpandedProperty));
            }
            set
            {
                SetValue(IsExpandedProperty, value);
            }
        }
        /// <summary>
        /// Identifies the C1TreeViewItem.IsExpanded dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(C1TreeViewItem),
                                        new PropertyMetadata(false, OnIsExpandedPropertyChanged));

        /// <summary>
        /// Raises the obsolete event and runs the expand logic before updating the Expanded or
        /// Collapsed visual state.
        /// </summary>
        private static void OnIsExpandedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1TreeViewItem;
            bool oldValue = (bool)e.OldValue;
            obj.OnIsExpandedChanged(oldValue);
            obj.ChangeVisualStateExpandedStates(true);
        }
        #endregion

        #region EditTemplate
        public DataTemplate EditTemplate
        {
            get
            {
                return (DataTemplate)GetValue(EditTemplateProperty);
            }
            set
            {
                SetValue(EditTemplateProperty, value);
            }
        }
        /// <summary>
        /// Identifies the C1TreeViewItem.EditTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty EditTemplateProperty =
            DependencyProperty.Register(
                "EditTemplate",
                typeof(DataTemplate),
                typeof(C1TreeViewItem),
                null);
        #endregion

        #region LineThickness
        public double LineThickness
        {
            get
            {
                return (double)GetValue(LineThicknessProperty);
            }
            set
            {
                SetValue(LineThicknessProperty, value);
            }
        }
        /// <summary>
        /// Identifies the C1TreeViewItem.LineThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty LineThicknessProperty =
            DependencyProperty.Register(
                "LineThickness",
                typeof(double),
                typeof(C1TreeViewItem),
                null);
        #endregion

        #region LineStroke
        public Windows.UI.Xaml.Media.Brush LineStroke
        {
            get
            {
                return (Windows.UI.Xaml.Media.Brush)GetValue(LineStrokeProperty);
            }
            set
            {
                SetValue(LineStrokeProperty, value);
            }
        }
        /// <summary>
        /// Identifies the C1TreeViewItem.LineStroke dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStrokeProperty =
            DependencyProperty.Register(
                "LineStroke",
                typeof(Windows.UI.Xaml.Media.Brush),
                typeof(C1TreeViewItem),
                new PropertyMetadata(new Windows.UI.Xaml.Media.SolidColorBrush(Windows.UI.Colors.Black)));
        #endregion

        #region LineDashArray
        public Windows.UI.Xaml.Media.DoubleCollection LineDashArray
        {
            get
            {
                return (Windows.UI.Xaml.Media.DoubleCollection)GetValue(LineDashArrayProperty);
            }
            set
            {
                SetValue(LineDashArrayProperty, value);
            }
        }
        /// <summary>
        /// Identifies the C1TreeViewItem.LineDashArray dependency property.
        /// </summary>
        public static readonly DependencyProperty LineDashArrayProperty =
            DependencyProperty.Register(
                "LineDashArray",
                typeof(Windows.UI.Xaml.Media.DoubleCollection),
                typeof(C1TreeViewItem),
                new PropertyMetadata(null)
                );
        #endregion

        #region MouseOverBrush
        public Windows.UI.Xaml.Media.Brush MouseOverBrush
        {
            get
            {
                return (Windows.UI.Xaml.Media.Brush)(GetValue(MouseOverBrushProperty));
            }
            set
            {
                SetValue(MouseOverBrushProperty, value);
            }
        }
        /// <summary>
        /// Identifies the C1TreeViewItem.MouseOverBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register(
                "MouseOverBrush",
                typeof(Windows.UI.Xaml.Media.Brush),
                typeof(C1TreeViewItem),
                null);
        #endregion

        #region SelectedBackground
        public Windows.UI.Xaml.Media.Brush SelectedBackground
        {
            get
            {
                return (Windows.UI.Xaml.Media.Brush)(GetValue(SelectedBackgroundProperty));
            }
            set
            {
                SetValue(SelectedBackgroundProperty, value);
            }
        }
        /// <summary>
        /// Identifies the C1TreeViewItem.SelectedBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyProperty.Register(
                "SelectedBackground",
                typeof(Windows.UI.Xaml.Media.Brush),
                typeof(C1TreeViewItem),
                null);
        #endregion
        #endregion
        #endregion
    }
}

namespace C1.Xaml // overrides
{
    public partial class C1TreeViewItem
    {
        #region ctors
        public C1TreeViewItem()
        {
            // The default style key is set before SetCustomDefaultValues is called.
            base.DefaultStyleKey = typeof(C1TreeViewItem);
            SetCustomDefaultValues();
        }
        #endregion

        #region template
        /// <summary>
        /// Before applying a new template
        /// </summary>
        private void OnBeforeApplyTemplate()
        {
            // Empties the old header ContentControl first, so the Header element is free to be
            // placed into the new template's header.
            if (this._elementHeaderPresenter == null
                && this._elementHeader != null)
            {
                this._elementHeader.Content = null;
            }
        }
        protected override void OnApplyTemplate()
        {
            OnBeforeApplyTemplate();

            // Each template-part lookup adds its problem to msg; the required flag is true for all
            // parts except the header panel container.
            string msg = string.Empty;
            base.OnApplyTemplate();
            // _isLoaded is set before the parts are looked up and cleared again below if any
            // required part is missing.
            _isLoaded = true;
            _elementHeaderPanel = GetTemplateChild<Grid>(HeaderPanelElementName, true, ref msg);
            _elementHeader = GetTemplateChild<ContentControl>(HeaderElementName, true, ref msg);
            // The header content is set up as soon as the Header part resolves, before the
            // remaining parts are looked up.
            if (this._elementHeader != null)
            {
                InitializeHeaderPart();
            }
            _elementExpandButton = GetTemplateChild<ToggleButton>(ExpandButtonElementName, true, ref msg);
            _elementChildrenPanel = GetTemplateChild<ItemsPresenter>(ChildrenPanelElementName, true, ref msg);
            _elementHeaderPanelContainer = GetTemplateChild<Grid>(HeaderPanelContainerElementName, false, ref msg);

            if (!string.IsNullOrEmpty(msg))
            {
                _templateLoadedProperly = false;
                _isLoaded = false;
                // With no template at all, the failure is silent and the item stays unloaded.
                if (Template == null)
                    return;

                // A template that lacks required parts throws at runtime, but only leaves the item
                // unloaded in the designer.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TreeViewItem.\nDetails: {0}", msg));
                }
            }
            else
            {
                _templateLoadedProperly = true;
                // On success the expanded and selected visual states are set without transitions,
                // so initial values appear without animation, before OnAfterApplyTemplate runs.
                ChangeVisualStateExpandedStates(false);
                ChangeVisualStateSelection(false);
                OnAfterApplyTemplate();
            }
        }
        #region helpers
        /// <summary>
        /// Looks up a named part, records an error through ApplyTemplateHelper when it is missing
        /// (if required) or of the wrong type, and returns the part cast to T, or null.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var templateChild = GetTemplateChild(childName);

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);

            return templateChild as T;
        }

        /// <summary>
        /// Same check for a named entry in the resources of a template root, such as a Storyboard
        /// looked up by the overload below.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var res = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, res, required, ref errors);

            return res as T;
        }

        private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion
        #endregion

        #region Event handlers
        private void HandleIsEnabledChanged(object s, DependencyPropertyChangedEventArgs e)
        {
            // Disabling the item clears any hover state, because the pointer handlers may not run
            // again while it is disabled.
            if (!this.IsEnabled)
            {
                this.ForceMouseOver = this.IsMouseOver = false;
            }
        }

        private void UpdateShowLinesState()
        {
            // Reapplies the line visibility state without transitions.
            this.ChangeVisualStateShowLines(false);
        }

        /// <summary>
        /// Checked, Unchecked, Click and Indeterminate all go to OnExpandButtonClick, which reads
        /// the button's current IsChecked value. Repeated calls are harmless because IsExpanded is
        /// only set to a value.
        /// </summary>
        private void ExpandButton_Checked(object s, RoutedEventArgs e)
        {
            this.OnExpandButtonClick();
        }

        private void ExpandButton_Unchecked(object s, RoutedEventArgs e)
        {
            this.OnExpandButtonClick();
        }

        private void ExpandButton_Click(object s, RoutedEventArgs e)
        {
            this.OnExpandButtonClick();
        }

        private void ExpandButton_Indeterminate(object s, RoutedEventArgs e)
        {
            this.OnExpandButtonClick();
        }
        #endregion
    }
}
