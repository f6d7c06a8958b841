/*
 * A tree node control that presents a header, an expand toggle, optional connector lines and
 * checkbox, and a panel of child items, and hands most tree-wide behavior to the C1TreeView
 * reached through RootPresenter. OnApplyTemplate resolves the template parts, sets IsUIInitialized
 * and then runs InitializeUI; before that, the Handle* change methods do nothing, and
 * InvokeDeferredProperties replays them later. As its own container generator, the item creates
 * child C1TreeViewItem containers, binds brushes and line settings from parent to child, and
 * tracks which child is last so the lines end correctly. Navigation properties walk the tree in
 * depth-first order, and editing swaps the header template for an edit template while driving
 * IEditableCollectionView or IEditableObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF.Core;
using Point = System.Windows.Point;

namespace C1.WPF.TreeView
{
    [C1TemplatePart(Type = typeof(Grid), Name = "HeaderPanel")]
    [C1TemplatePart(Type = typeof(ContentControl), Name = "Header")]
    [C1TemplatePart(Type = typeof(ToggleButton), Name = "ExpandButton")]
    [C1TemplatePart(Type = typeof(ItemsPresenter), Name = "ChildrenPanel")]
    [C1TemplatePart(Type = typeof(Grid), Name = "HeaderPanelContainer")]
    [C1TemplatePart(Type = typeof(UIElement), Name = "MouseOverElement")]
    [C1TemplatePart(Type = typeof(C1CheckBox), Name = "CheckBox")]

    [C1Control(NeedsInitializeStatic = true)]
    [C1VisualState(GroupName = "ExpandedStates", Name = "Expanded", Condition = "IsExpanded")]
    [C1VisualState(GroupName = "ExpandedStates", Name = "Collapsed")]
    [TemplatePart(Name = "HeaderPanel", Type = typeof(Grid))]
    [TemplatePart(Name = "Header", Type = typeof(ContentControl))]
    [TemplatePart(Name = "ExpandButton", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "ChildrenPanel", Type = typeof(ItemsPresenter))]
    [TemplatePart(Name = "HeaderPanelContainer", Type = typeof(Grid))]
    [TemplatePart(Name = "MouseOverElement", Type = typeof(UIElement))]
    [TemplatePart(Name = "CheckBox", Type = typeof(C1CheckBox))]
    [TemplateVisualState(Name = "Expanded", GroupName = "ExpandedStatesStates")]
    [TemplateVisualState(Name = "Collapsed", GroupName = "ExpandedStatesStates")]
    public partial class C1TreeViewItem
		: C1HierarchicalPresenter, IComponent, IDisposable
    {
        #region ** fields

        /// <summary>
        /// Set by EnsureVisible when it is called before the template is applied; InitializeUI then
        /// scrolls, focuses and clears it.
        /// </summary>
        private bool _ensureVisible;
        /// <summary>
        /// Created on each Loaded from InitializeUI, and finalized and cleared on Unloaded; it
        /// raises Tapped and DoubleTapped for the header container.
        /// </summary>
        private C1TapHelper _tapHelper;
        /// <summary>
        /// Cached items host, filled lazily by the Panel getter; IsNullOfPanel reports whether it
        /// has been found yet.
        /// </summary>
        private C1TreeViewPanel _panel;

        [C1DependencyProperty]
        private bool _showCheckBox;

        [C1DependencyProperty]
        private TextAlignment _textAlignment = TextAlignment.Left;

        [C1DependencyProperty]
        private TextDecorationCollection _textDecorations;

        [C1DependencyProperty]
        private TextWrapping _textWrapping;

        [C1DependencyProperty]
        private bool _isSelected;

        /// <summary>
        /// OnChangedNeedsValues matches the IsExpanded registration, whose callback passes the old
        /// and new values to OnIsExpandedChanged.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private bool _isExpanded;

        [C1DependencyProperty]
        private DataTemplate _editTemplate;

        [C1DependencyProperty]
        private double _lineThickness;

        [C1DependencyProperty]
        private Brush _lineStroke = new SolidColorBrush(Colors.Black);

        [C1DependencyProperty]
        private DoubleCollection _lineDashArray;

        [C1DependencyProperty]
        private Brush _mouseOverBrush;

        [C1DependencyProperty]
        private Brush _selectedBackground;

        [C1DependencyProperty]
        private bool? _isChecked = false;

        /// <summary>
        /// Identifies the ShowLines dependency property.
        /// </summary>
        internal static readonly DependencyProperty ShowLinesProperty =
            DependencyProperty.Register("ShowLines", typeof(bool), typeof(C1TreeViewItem),
            new PropertyMetadata(false, ShowLinesChanged));

        /// <summary>
        /// Identifies the Position dependency property.
        /// </summary>
        internal static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(ItemPosition), typeof(C1TreeViewItem),
            new PropertyMetadata(ItemPosition.Normal, IsLastItemChanged));
        #endregion

        #region ** template parts

        /// <summary>
        /// Looked up on first need by LineAdjustment from the ItemLine template child, and cached
        /// after that.
        /// </summary>
        private C1TreeViewLine _elementLine;
        /// <summary>
        /// OnApplyTemplate fills these with as-casts, so a missing part, or one of another type,
        /// leaves the field null; only some users, such as CanSelect, ResetExpandButton and
        /// HandleIsCheckedPropertyChanged, test for that.
        /// </summary>
        private Grid _elementHeaderPanel;
        private ContentControl _elementHeader;
        private ToggleButton _elementExpandButton;
        private ItemsPresenter _elementChildrenPanel;
        private Grid _elementHeaderPanelContainer;
        /// <summary>
        /// Shown on mouse enter and collapsed on mouse or touch leave of the header container.
        /// </summary>
        private UIElement _elementMouseOverElement;
        private C1CheckBox _elementCheckBox;

        #endregion

        #region ** constructor



        /// <summary>
        /// Initializes a new instance of the C1TreeViewItem class.
        /// </summary>
        public C1TreeViewItem()
        {
            // The theme is taken for this element's context and disposed in Dispose.
            Theme = ThemeEx.ForContext(this);

            LicenseHelper.Validate(typeof(C1TreeViewItem), this);

            // Per-instance handlers are wired here; setup that depends on the template waits for
            // OnApplyTemplate.
            InitializeModel();
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // On a second template application the old header part first gives up the Header
            // content, so a Header that is an element can be placed in the new part.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();

            // Set before the parts are read, so that InitializeUI, and the Handle* methods it
            // reaches through InvokeDeferredProperties, run their template-dependent branches.
            IsUIInitialized = true;

            _elementHeaderPanel = GetTemplateChild("HeaderPanel") as Grid;
            _elementHeader = GetTemplateChild("Header") as ContentControl;
            _elementExpandButton = GetTemplateChild("ExpandButton") as ToggleButton;
            _elementChildrenPanel = GetTemplateChild("ChildrenPanel") as ItemsPresenter;
            _elementHeaderPanelContainer = GetTemplateChild("HeaderPanelContainer") as Grid;
            _elementMouseOverElement = GetTemplateChild("MouseOverElement") as UIElement;
            _elementCheckBox = GetTemplateChild("CheckBox") as C1CheckBox;

            // Applied without transitions, so a node that starts expanded shows Expanded at once.
            ChangeVisualStateExpandedStates(false);
            InitializeUI();
        }

        #endregion

        #region ** public interface

        #region ** new properties

        /// <summary>
        /// Gets a value that indicates if the item is in edit state.
        /// </summary>
        internal bool IsEditing { get; private set; }

        /// <summary>
        /// Gets the C1TreeView that contains this item.
        /// </summary>
        public C1TreeView TreeView
        {
            // Never returns null: it throws when the item has no RootPresenter yet, or when the
            // root is not a C1TreeView, so every member that uses TreeView throws before the item
            // is attached.
            get
            {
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
        /// Gets the parent item, if this item is a child.
        /// </summary>
        public C1TreeViewItem ParentItem
        {
            get
            {
                // Returns null when the parent presenter is not an item (a top-level item under
                // the tree view), and throws when no parent presenter is set.
                if (ParentPresenter != null)
                {
                    return ParentPresenter as C1TreeViewItem;
                }

                throw new InvalidOperationException("C1TreeViewItem must be initialized in order to perform this action");
            }
        }

        /// <summary>
        /// Gets the parent item, if this item is a child.
        /// </summary>
        [Obsolete("The Parent property overload is obsolete, use the ParentItem property instead.")]
        public C1TreeViewItem Parent
        {
            get
            {
                return ParentItem;
            }
        }

        internal bool IsNullOfPanel()
        {
            // Checks the cache only; unlike Panel, it never tries to locate the host.
            return this._panel == null;
        }

        /// <summary>
        /// Gets the actual panel of the <see cref="C1TreeViewItem"/>.
        /// </summary>
        protected internal C1TreeViewPanel Panel
        {
            get
            {
                // A failed or throwing lookup leaves _panel null, so the next access tries again.
                if (_panel == null)
                {
                    try
                    {
                        // The host is searched for through the template; a host of another panel
                        // type yields null.
                        this._panel = ItemsControlEx.GetItemsHost(this, true) as C1TreeViewPanel;
                        if (_panel != null)
                        {
                            // A newly found panel is invalidated for measure at once.
                            UpdateViewport();
                        }

						return this._panel;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }

				return this._panel;
			}
        }

        /// <summary>
        /// Cleared by the parent in ClearContainerForItemOverride.
        /// </summary>
        internal bool IsPrepared { get; set; }

        internal DataTemplate ActualEditTemplate
        {
            // An item-level EditTemplate wins over the tree view's; if both are null, StartEditing
            // does nothing.
            get { return EditTemplate ?? TreeView.EditTemplate; }
        }
        #endregion

        #region ** new events

        /// <summary>
        /// Occurs when the C1TreeViewItem IsExpanded property changes.
        /// </summary>
        [Obsolete("Use Expanding/Expanded and Collapsing/Collapsed events instead")]
        public event EventHandler<PropertyChangedEventArgs<bool>> IsExpandedChanged = null;

        /// <summary>
        /// Occurs before a new item will be expanded.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Expanding = null;
		/// <summary>
		/// Occurs after a new item has been expanded.
		/// </summary>
		public event EventHandler<SourcedEventArgs> Expanded = null;
		/// <summary>
		/// Occurs before a new item will be collapsed.
		/// </summary>
		public event EventHandler<SourcedEventArgs> Collapsing = null;
		/// <summary>
		/// Occurs after a new item has been collapsed.
		/// </summary>
		public event EventHandler<SourcedEventArgs> Collapsed = null;
		/// <summary>
		/// Occurs after a new item has been clicked.
		/// </summary>
		public event EventHandler<SourcedEventArgs> Click = null;
        #endregion

        #region ** new wrappers

        /// <summary>
        /// Raises the Expanding event.
        /// </summary>
        /// <param name="e">Provides data for the SourcedEventArgs event.</param>
        protected virtual void OnExpanding(SourcedEventArgs e)
        {
            // wrapped event
            if (this.Expanding != null)
            {
                // In this and the other wrappers, the item's own handlers run first, then the tree
                // view's item-level notification.
                Expanding(this, e);
            }

            TreeView.OnItemExpanding(e);
        }
		/// <summary>
		/// Raises the Expanded event.
		/// </summary>
		/// <param name="e">Provides data for the SourcedEventArgs event.</param>
		protected virtual void OnExpanded(SourcedEventArgs e)
		{
			if (this.Expanded != null)
			{
				Expanded(this, e);
			}

			TreeView.OnItemExpanded(e);
		}
		/// <summary>
		/// Raises the Collapsing event.
		/// </summary>
		/// <param name="e">Provides data for the SourcedEventArgs event.</param>
		protected virtual void OnCollapsing(SourcedEventArgs e)
        {
            // wrapped event
            if (this.Collapsing != null)
            {
                Collapsing(this, e);
            }

            TreeView.OnItemCollapsing(e);
        }
		/// <summary>
		/// Raises the Collapsed event.
		/// </summary>
		/// <param name="e">Provides data for the SourcedEventArgs event.</param>
		protected virtual void OnCollapsed(SourcedEventArgs e)
        {
            if (this.Collapsed != null)
            {
                Collapsed(this, e);
            }

            TreeView.OnItemCollapsed(e);
        }
		/// <summary>
		/// Raises the Click event.
		/// </summary>
		/// <param name="e">Provides data for the SourcedEventArgs event.</param>
		protected virtual void OnClick(SourcedEventArgs e)
        {
            if (this.Click != null)
            {
                this.Click(this, e);
            }

            this.TreeView.OnItemClick(e);
        }

        #endregion

        #endregion

        #region ** c1 item presenter methods

        /// <summary>
        /// Called when the item is cleared from the generator.
        /// </summary>
        /// <param name="e">The arguments of the event.</param>
        protected internal override void OnItemCleared(ItemPreparedEventArgs e)
        {
            base.OnItemCleared(e);            
            // Generator notifications for this item's children go to the tree view after the base
            // handling; the same order holds in OnItemPrepared.
            TreeView.OnItemCleared(e);
        }

        /// <summary>
        /// Called when the item is prepared by the generator.
        /// </summary>
        /// <param name="e">The arguments of the event.</param>
        protected internal override void OnItemPrepared(ItemPreparedEventArgs e)
        {
            base.OnItemPrepared(e);
            TreeView.OnItemPrepared(e);
        }
        #endregion

        #region ** deferred properties

		/// <summary>
		/// Initial application of deferred properties to ensure that VisualStates properly displayed
		/// </summary>
		private void InvokeDeferredProperties()
        {
            // Change callbacks that fired before the template existed did nothing, because the
            // Handle* methods check IsUIInitialized; only values that differ from the defaults are
            // replayed.
            if (IsExpanded)
            {
                HandleIsExpandedPropertyChanged();
            }

            if (IsSelected)
            {
                // Called with ctrl left at its default of true, unlike OnIsSelectedChanged, which
                // passes false.
                HandleIsSelectedPropertyChanged();
            }

            // A null IsChecked (the indeterminate state) is replayed too, so the checkbox receives
            // the three-state value.
            if (IsChecked == true || IsChecked == null)
            {
                HandleIsCheckedPropertyChanged();
            }
        }
        #endregion

		#region base overrides

		/// <summary>
		/// Items that are already C1TreeViewItem instances serve as their own containers; any other
		/// item gets a new container from GetContainerForItemOverride.
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1TreeViewItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TreeViewItem();
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            // Undoes the drag-source registration made in PrepareContainerForItemOverride; the
            // as-cast passes null for a container of another type.
            TreeView.UnregisterDragSource(element as C1TreeViewItem);

            if (element is C1TreeViewItem)
                (element as C1TreeViewItem).IsPrepared = false;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            C1TreeViewItem container = element as C1TreeViewItem;

            // Each prepared container is registered as a drag source with the tree view.
            TreeView.RegisterDragSource(container);

            // With virtualization on, a child that has no cached items host gets its items panel
            // template from the tree view, and is measured at this item's desired size so that its
            // template and host are built.
            if (TreeView.IsVirtualizing && container.IsNullOfPanel())
            {
                TreeView.CreateItemsPanelTemplate(container);
                container.Measure(DesiredSize);
            }

            if (element is FrameworkElement)
            {
                FrameworkElement containerElement = element as FrameworkElement;
                // Foreground, SelectedBackground and MouseOverBrush flow from this item into each
                // child container through these bindings, so a value set on an upper node cascades
                // down the subtree.
                BindingEx.SetBinding(containerElement, Control.ForegroundProperty, this, "Foreground", BindingMode.Default, null, true);
                BindingEx.SetBinding(containerElement, SelectedBackgroundProperty, this, "SelectedBackground", BindingMode.Default, null, true);
                BindingEx.SetBinding(containerElement, MouseOverBrushProperty, this, "MouseOverBrush", BindingMode.Default, null, true);

                if (containerElement is C1TreeViewItem)
                {
                    C1TreeViewItem childItem = containerElement as C1TreeViewItem;
                    // The line settings, including the internal ShowLines, cascade in the same
                    // way.
                    BindingEx.SetBinding(childItem, ShowLinesProperty, this, "ShowLines", BindingMode.Default, null, true);
                    BindingEx.SetBinding(childItem, LineStrokeProperty, this, "LineStroke", BindingMode.Default, null, true);
                    BindingEx.SetBinding(childItem, LineThicknessProperty, this, "LineThickness", BindingMode.Default, null, true);
                    BindingEx.SetBinding(childItem, LineDashArrayProperty, this, "LineDashArray", BindingMode.Default, null, true);

                    EnsurePadding(childItem);

                    // Only the child for the last item is marked Last; items are compared with
                    // object ==, which is reference equality.
                    childItem.Position = Items[Items.Count - 1] == item ? ItemPosition.Last : ItemPosition.Normal;
                    // When a new last child is prepared, the former last sibling at Count - 2 is
                    // set back to Normal. Example: appending a fourth item makes index 3 Last and
                    // index 2 Normal.
                    if (childItem.Position == ItemPosition.Last && Items.Count > 1 &&
                        TreeViewItemFromIndex(Items.Count - 2) != null)
                    {
                        TreeViewItemFromIndex(Items.Count - 2).Position = ItemPosition.Normal;
                    }
                }
            }
        }
        #endregion

        #region ** private interface

        internal void EnsurePadding(C1TreeViewItem childItem)
        {
            // The child's Background padding and LinePanel margin are bound to this item's
            // matching parts through the nested converters, which receive this item's part as
            // Parent, so each level's value is derived from the level above.
            C1Border background = GetTemplateChild("Background") as C1Border;
            if (background != null)
            {
                // ApplyTemplate makes the child's own parts available to GetTemplateChild before
                // binding.
                childItem.ApplyTemplate();
                C1Border item = childItem.GetTemplateChild("Background") as C1Border;
                BindingEx.SetBinding(item, Control.PaddingProperty, background, "Padding", BindingMode.Default, new NestedPaddingConverter { Parent = background }, true);
            }

            C1TreeViewLinePanel linePanel = GetTemplateChild("LinePanel") as C1TreeViewLinePanel;
            if (linePanel != null)
            {
                childItem.ApplyTemplate();
                C1TreeViewLinePanel item = childItem.GetTemplateChild("LinePanel") as C1TreeViewLinePanel;
                BindingEx.SetBinding(item, MarginProperty, linePanel, "Margin", BindingMode.Default, new NestedMarginConverter { Parent = linePanel }, true);
            }
        }

        internal void UpdatePadding()
        {
            // Rebuilds the nested bindings from the current parent; a top-level item has a null
            // ParentItem, so its bindings are cleared instead and the parts fall back to their
            // unbound values.
            C1TreeViewItem parent = this.ParentItem;
            if (parent != null)
            {
                parent.EnsurePadding(this);
            }
            else
            {
                C1Border background = GetTemplateChild("Background") as C1Border;
                if (background != null)
                {
                    BindingOperations.ClearBinding(background, Control.PaddingProperty);
                }
                C1TreeViewLinePanel linePanel = GetTemplateChild("LinePanel") as C1TreeViewLinePanel;
                if (linePanel != null)
                {
                    BindingOperations.ClearBinding(linePanel, MarginProperty);
                }
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Marks the press handled after base processing, so handlers further up the route that
            // do not ask for handled events skip it.
            e.Handled = true;
        }

        protected virtual void OnExpandButtonClick()
        {
            // The toggle's own checked state decides the direction;
            // HandleIsExpandedPropertyChanged later syncs the toggle back from IsExpanded.
            if (_elementExpandButton.IsChecked == true)
            {
                Expand();
            }
            else
            {
                Collapse();
            }
        }

        /// <summary>
        /// Recursively copies Header and IsExpanded through Items; null input gives null, every
        /// child must be a C1TreeViewItem for the cast, and the Header reference itself is shared,
        /// not copied.
        /// </summary>
        internal C1TreeViewItem Clone(C1TreeViewItem item)
        {
            if (item != null)
            {
                C1TreeViewItem item1 = new C1TreeViewItem();

                item1 = new C1TreeViewItem
                {
                    Header = item.Header,
                    IsExpanded = item.IsExpanded
                };

                for (int i = 0; i < item.Items.Count; i++)
                {
                    C1TreeViewItem item3 = Clone((C1TreeViewItem)item.Items[i]);
                    item1.Items.Add(item3);
                }

                return item1;
            }

            return null;
        }

        /// <summary>
        /// Processes a tap gesture input event.
        /// </summary>
        /// <param name="sender">Gesture sender.</param>
        /// <param name="e">Gesture arguments.</param>
        protected internal virtual void OnTapped(object sender, C1TappedEventArgs e)
        {
            // Mouse capture is attempted before any early return, so it also happens for taps on
            // the expand button.
            UIElementEx.TryCaptureMouse(this);

            // Looking for the orginalSource
            if (e.OriginalSource == this._elementExpandButton || e.OriginalEventArgs.OriginalSource == this._elementExpandButton)
            {
                // Taps coming from the expand button, directly or through the original event, are
                // left to the toggle's Checked and Unchecked handling.
                return;
            }

            // While editing, taps do not change selection or expansion.
            if (IsEditing)
            {
                return;
            }

            // Requests the opposite of the current selection and passes the Shift and Ctrl state
            // for the tree view's selection rules.
            TreeView.HandleSelectionChanging(this, !IsSelected, e.IsShiftPressed, e.IsCtrlPressed);

            // Rebuilds the helper lines along the ancestor chain for the tapped item.
            CreateSelectedLines();

            SourcedEventArgs args = new SourcedEventArgs
            {
                Source = this,
            };

            this.OnClick(args);

            // With ExpandOnClick, a single tap toggles expansion after Click is raised; otherwise
            // OnDoubleTapped toggles it, so in a given tree only one of the two gestures expands
            // nodes.
            if (this.TreeView.ExpandOnClick && HasItems)
            {
                IsExpanded = !IsExpanded;
            }
        }

        private void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            if (!this.TreeView.ExpandOnClick && HasItems)
            {
                IsExpanded = !IsExpanded;
            }
        }

		/// <summary>
		/// Set key event to bubble to parent treeview
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Keys go to the tree view first; any key it leaves unhandled moves focus to its
			// search box.
			TreeView.OnKeyDown(new C1KeyEventArgs(e));

			if (!e.Handled)
			{
				TreeView.SetSearchTextBoxFocus();
			}
		}

		private void C1TreeViewItem_LostFocus(object sender, RoutedEventArgs e)
        {
            // Takes the focused element of the active window.
            FrameworkElement focus = FocusManager.GetFocusedElement(Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive)) as FrameworkElement;

            // The edit is committed only when focus has moved to another element that is neither
            // inside this item nor in a popup under it; focus inside the editor keeps the edit
            // running.
            if (focus != null && focus != this && !focus.GetParents(true, false).Any(c => c == this) && !focus.GetParentsPopup().Contains(this))
              {
                  FinishEditing(false);
              }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // check numbers of child and last item
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // After a removal, each remaining child's Position is recomputed so that the new
                // last child becomes Last. Example: removing the last of three children makes
                // index 1 Last.
                for (int i = 0; i < Items.Count; i++)
                {
                    C1TreeViewItem node = TreeViewItemFromIndex(i);
                    if (node != null)
                    {
                        node.Position = i == Items.Count - 1 ? ItemPosition.Last : ItemPosition.Normal;
                    }
                }
            }

            base.OnItemsChanged(e);

            // clear selected TreeViewItem if collection changed
            if (!this.IsDesignTime() && IsUIInitialized)
            {
                // Once the template is applied, any change to the child collection clears the
                // whole tree view selection.
                TreeView.ClearSelection();
            }

            // Shows or hides the expand button depending on whether any children remain.
            ResetExpandButton();
                       
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    C1HierarchicalPresenter presenter = item as C1HierarchicalPresenter;                    
                    if (presenter != null)
                    {
                        // Presenters added directly as items are attached to this item through
                        // InitializePresenter.
                        presenter.InitializePresenter(null, this);
                    }
                }
            }

            // A Reset also clears the selection in design mode, where the earlier check skips it.
            if (e.Action == NotifyCollectionChangedAction.Reset && IsUIInitialized)
            {
                TreeView.ClearSelection();
            }
        }

        /// <summary>
        /// Returns the desired size.
        /// </summary>
        /// <param name="constraint">Size constraint.</param>
        /// <returns>Desired size.</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // In design mode InitializeUI skips the replay of deferred properties, so it is done
            // on each measure instead.
            if (this.IsDesignTime())
            {
                InvokeDeferredProperties();
            }

            // Reading Panel may find and cache the items host here; the host is invalidated so
            // that child layout follows this item's measure.
            if (Panel != null)
            {
                Panel.InvalidateMeasure();
            }

            // The connector lines are resized before the base measure runs.
            LineAdjustment();

            return base.MeasureOverride(constraint);
        }

        /// <summary>
        /// These hover handlers are attached on each load in InitializeUI and removed on Unloaded.
        /// </summary>
        private void HeaderContainer_TouchLeave(object sender, TouchEventArgs e)
        {
            _elementMouseOverElement.Visibility = Visibility.Collapsed;
        }

        private void HeaderContainer_MouseLeave(object sender, MouseEventArgs e)
        {
            _elementMouseOverElement.Visibility = Visibility.Collapsed;
        }

        private void HeaderContainer_MouseEnter(object sender, MouseEventArgs e)
        {
            _elementMouseOverElement.Visibility = Visibility.Visible;
        }

        internal bool CanSelect
        {
            // Selection needs the header part, so this is false before the template is applied.
            get { return _elementHeader != null; }
        }
                
        /// <summary>
        /// Exposes the header part to subclasses; it is null before the template is applied.
        /// </summary>
        protected ContentControl ElementHeader
        {
            get
            {
                return _elementHeader;
            }
        }

        #endregion

        #region ** methods

        /// <summary>
        /// Puts focus into the TreeViewItem.
        /// </summary>
        internal void SetFocus()
        {
            // Focuses the header, then moves focus to the first element inside it that can take
            // focus.
            _elementHeader.Focus();
            _elementHeader.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }

        /// <summary>
        /// Makes sure the item is visible in the treeview, expanding parents and scrolling the treeview as needed.
        /// </summary>
        public void EnsureVisible()
        {
            if (IsUIInitialized)
            {
                // Scrolling happens synchronously, while focusing is queued on the dispatcher and
                // runs later.
                ScrollIntoView(TreeView.ScrollViewer, Bounds);

                Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // If the header cannot take focus, the item itself is focused.
                        if (_elementHeader.Focus())
                        {
                            _elementHeader.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                        }
                        else
                        {
                            Focus();
                        }
                    }));
            }
            else
            {
                // Before the template exists there are no bounds, so the request is stored and
                // replayed by InitializeUI.
                _ensureVisible = true;
            }
        }

        private void ScrollIntoView(ScrollViewer sv, Rect r)
        {
            // Scrolls by the smallest amount that brings the rectangle into view, on the axes that
            // AutoScrollMode allows.
            if (this.TreeView.AutoScrollMode == AutoScrollMode.Both)
            {
                // Horizontal scrolling happens only in Both mode; the view moves right only when
                // the item is narrower than the viewport, so a wide item keeps its left edge in
                // view.
                if (sv.HorizontalOffset > r.Left)
                {
                    sv.ScrollToHorizontalOffset(r.Left);
                }
                else if (sv.HorizontalOffset < r.Right - sv.ViewportWidth && sv.ViewportWidth > r.Width)
                {
                    sv.ScrollToHorizontalOffset(r.Right - sv.ViewportWidth);
                }
            }

            if (this.TreeView.AutoScrollMode == AutoScrollMode.Both || this.TreeView.AutoScrollMode == AutoScrollMode.VetricalOnly)
            {
                // Example: with VerticalOffset 100 and ViewportHeight 200, a rectangle from 50 to
                // 80 scrolls to 50; one from 350 to 380 scrolls to 380 - 200 = 180; one from 150
                // to 250 leaves the offset as it is.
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
        /// Collapses the item.
        /// </summary>
        public void Collapse()
        {
            // Goes through IsExpanded, so the change handler raises Collapsing and Collapsed;
            // Expand works the same way.
            IsExpanded = false;
        }

        /// <summary>
        /// Expands the item.
        /// </summary>
        public void Expand()
        {
            IsExpanded = true;
        }

        private void HandleIsExpandedPropertyChanged()
        {
            // Events come in this order: Expanding or Collapsing, then the toggle sync, a possible
            // selection move, the expanded-item registration, and finally Expanded or Collapsed.
            // The arguments are not read back, so handlers cannot stop the change.
            if (IsUIInitialized)
            {
                SourcedEventArgs args = new SourcedEventArgs()
                {
                    Source = this,
                };

                if (IsExpanded)
                {
                    this.OnExpanding(args);
                }
                else
                {
                    this.OnCollapsing(args);
                }


                C1TreeView treeview = this.TreeView;

                // Setting the toggle can raise its Checked or Unchecked event, which sets the same
                // IsExpanded value again; a dependency property set to its current value raises no
                // further change.
                _elementExpandButton.IsChecked = IsExpanded;

                // Collapsing an ancestor of the selected item moves the selection to this item, so
                // the selection does not stay inside a hidden subtree.
                if (!IsExpanded && treeview.SelectedItem != null && this.IsAncestorOf((C1HierarchicalPresenter)treeview.SelectedItem))
                {
                    IsSelected = true;
                }

                if (IsExpanded)
                {
                    treeview.RegisterExpandedItem(this);

                    this.OnExpanded(args);
                }
                else
                {
                    treeview.UnRegisterExpandedItem(this);

                    this.OnCollapsed(args);
                }

                // Under virtualization, the panel's scroll table is refreshed for this item when
                // it has children.
                if (this.TreeView != null && this.TreeView.IsVirtualizing && Panel != null && !Items.IsEmpty)
                {
                    Panel.UpdateScrollTable(this);
                }
            }
        }

		/// <summary>
		///    set checked value for CheckBox
		/// </summary>
		private void HandleIsCheckedPropertyChanged()
        {
            // The checkbox follows IsChecked one way; before the template is applied, or without a
            // CheckBox part, nothing happens.
            if (IsUIInitialized && _elementCheckBox != null)
            {
                _elementCheckBox.IsChecked = this.IsChecked;
            }
        }

        private void HandleIsSelectedPropertyChanged(bool ctrl = true)
        {
            if (IsUIInitialized)
            {
                // The tree view is told the new state first; then the helper lines are cleared on
                // deselection or rebuilt on selection.
                TreeView.HandleSelectionChange(this, IsSelected, ctrl, false);

                if (!IsSelected)
                {
                    var selectedItemLines = GetTemplateChild("SelectedItemLines") as Canvas;
                    if (selectedItemLines != null)
                    {
                        selectedItemLines.Children.Clear();
                    }
                }
                else
                {
                    CreateSelectedLines();
                }

                ChangeVisualStateSelection(true);
            }
        }

        private void CreateSelectedLines()
        {
            // Adds one half-opacity line per ancestor above the direct parent, stopping at the
            // first ancestor whose Position is Root or when the chain ends.
            var selectedItemLines = GetTemplateChild("SelectedItemLines") as Canvas;
            C1TreeViewItem cntr = ParentItem;
            var i = 0;

            while (cntr != null)
            {
                // The direct parent is skipped; the counter becomes 1 after it.
                if (i == 0)
                {
                    i++;
                    cntr = cntr.ParentItem;
                    continue;
                }

                if (cntr.Position == ItemPosition.Root)
                {
                    break;
                }

                var item = new C1TreeViewLine();

                C1TreeViewLinePanel linePanel = GetTemplateChild("LinePanel") as C1TreeViewLinePanel;
                if (linePanel != null)
                {
                    // The lines take the LinePanel's LineStyle when the template has a LinePanel.
                    item.SetValue(StyleProperty, linePanel.LineStyle);
                }

                BindingEx.SetBinding(item, C1TreeViewLine.StrokeProperty, this, "LineStroke", BindingMode.Default, null, true);
                BindingEx.SetBinding(item, C1TreeViewLine.StrokeThicknessProperty, this, "LineThickness", BindingMode.Default, null, true);
                BindingEx.SetBinding(item, C1TreeViewLine.StrokeDashArrayProperty, this, "LineDashArray", BindingMode.Default, null, true);

                item.SetValue(Canvas.TopProperty, 0d);
                item.Opacity = 0.5;
                item.Height = _elementHeader.ActualHeight;
                // The pre-increment gives Left = 30 for the first added line, 45 for the next, and
                // so on, 15 apart.
                item.SetValue(Canvas.LeftProperty, Convert.ToDouble(++i * 15));
                selectedItemLines.Children.Add(item);

                cntr = cntr.ParentItem;
            }
        }

        /// <summary>
        /// Rectangle of the header panel used by EnsureVisible to scroll; it is an empty Rect
        /// before the template is applied.
        /// </summary>
        internal Rect Bounds
        {
            get
            {                              
                if (IsUIInitialized)
                {
                    // Without virtualization, the container of the tree's first item is the
                    // reference, and its visual offset is added to the transformed point.
                    FrameworkElement header = TreeView.GetContainer(TreeView.Items[0]);
                    Point start = new Point();
                    if (TreeView.IsVirtualizing)
                    {
                        // With virtualization, the tree's panel is the direct reference.
                        start = _elementHeaderPanel.C1TransformToVisual(TreeView.Panel).Transform(new Point(0, 0));
                    }
                    else
                    {
                        start = _elementHeaderPanel.C1TransformToVisual(header).Transform(new Point(0, 0));
                        if (header != null)
                        {
                            Vector offset = VisualTreeHelper.GetOffset(header);
                            start.X = start.X + offset.X;
                            start.Y = start.Y + offset.Y;
                        }
                    }
                    Rect r = new Rect(start.X, start.Y, _elementHeaderPanel.ActualWidth,
                                      _elementHeaderPanel.ActualHeight);
                    return r;
                }
                return new Rect();
            }
        }

        /// <summary>
        /// When there are children, the button is shown and Checked and Unchecked are both routed
        /// to OnExpandButtonClick; a leaf hides the button.
        /// </summary>
        private void ResetExpandButton()
        {
            if (_elementExpandButton != null)
            {
                _elementExpandButton.Checked -= (s, e) => OnExpandButtonClick();
                _elementExpandButton.Unchecked -= (s, e) => OnExpandButtonClick();

                if (Items != null && !Items.IsEmpty)
                {
                    _elementExpandButton.Checked += (s, e) => OnExpandButtonClick();
                    _elementExpandButton.Unchecked += (s, e) => OnExpandButtonClick();
                    _elementExpandButton.Visibility = Visibility.Visible;
                }
                else
                {
                    _elementExpandButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Swaps the header content template for the edit template, then begins the edit on the
        /// parent's ItemsSource when it is an IEditableCollectionView, or on the Header when it is
        /// an IEditableObject; without an edit template nothing happens.
        /// </summary>
        internal void StartEditing()
        {
            var editTemplate = ActualEditTemplate;
            if (editTemplate != null)
            {
                object header = Header;
                _elementHeader.ContentTemplate = editTemplate;

                IEditableCollectionView items = ParentPresenter.ItemsSource as IEditableCollectionView;
                IEditableObject editable = header as IEditableObject;

                // When the view is already editing this same header, the IEditableObject path is
                // tried instead.
                if (items != null && items.CurrentEditItem != header)
                {
                    items.EditItem(header);
                }
                else if (editable != null)
                {
                    editable.BeginEdit();
                }
                // From now on, LostFocus commits the edit when focus leaves the item; the editor
                // is focused later on the dispatcher, after the new template has had a chance to
                // build its content.
                LostFocus += C1TreeViewItem_LostFocus;
                Dispatcher.BeginInvoke(new Action(ActivateEditor));
                IsEditing = true;
            }
        }

        internal void FinishEditing(bool cancel)
        {
            // The LostFocus hook is removed first, whether or not an edit is active.
            LostFocus -= C1TreeViewItem_LostFocus;

            if (IsEditing)
            {
                // Focus is moved from the editor back to the item before the template is swapped
                // out.
                if (_elementHeader.IsKeyboardFocusWithin)
                {
                    Focus();
                }

                object header = Header;

                IEditableCollectionView items = ParentPresenter.ItemsSource as IEditableCollectionView;
                IEditableObject editable = header as IEditableObject;

                // Cancel and commit mirror StartEditing: the collection view is used when it is
                // editing this header, and IEditableObject otherwise; the view's CancelEdit also
                // requires CanCancelEdit.
                if (cancel)
                {
                    if (items != null && items.CurrentEditItem == header && items.CanCancelEdit)
                    {
                        items.CancelEdit();
                    }
                    else if (editable != null)
                    {
                        editable.CancelEdit();
                    }
                }
                else
                {
                    if (items != null && items.CurrentEditItem == header)
                    {
                        items.CommitEdit();
                    }
                    else if (editable != null)
                    {
                        editable.EndEdit();
                    }
                }

                // The normal HeaderTemplate is restored on both cancel and commit.
                _elementHeader.ContentTemplate = HeaderTemplate;

                IsEditing = false;
            }
        }

        private void ActivateEditor()
        {
            if (ActualEditTemplate != null)
            {
                // The first Control found depth-first in the header's visual subtree gets focus;
                // if a TextBox is found anywhere in that subtree, all of its text is selected.
                var editor = GetChildrenOfType<Control>(_elementHeader).FirstOrDefault();
                if (editor != null)
                {
                    editor.Focus();
                    var textbox = GetChildrenOfType<TextBox>(_elementHeader).FirstOrDefault();
                    if (textbox != null)
                    {
                        textbox.SelectAll();
                    }
                }
            }
        }

        /// <summary>
        /// Lazy depth-first pre-order walk of the visual tree: each node is yielded before its
        /// descendants, the root itself is not included, and null input yields nothing.
        /// </summary>
        private System.Collections.Generic.IEnumerable<T> GetChildrenOfType<T>(DependencyObject e) where T : DependencyObject
        {
            if (e != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
                {
                    var child = VisualTreeHelper.GetChild(e, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (var c in GetChildrenOfType<T>(child))
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the containers of all children, in order; a null from GetContainer is kept as a
        /// null entry.
        /// </summary>
        internal System.Collections.Generic.IEnumerable<C1TreeViewItem> GetTreeViewItems()
        {
            var items = new List<C1TreeViewItem>();
            if (!Items.IsEmpty)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    items.Add((C1TreeViewItem)GetContainer(Items[i]));
                }
            }
            return items;
        }

        #endregion

        #region ** uitree item properties

        /// <summary>
        /// Gets an Int that is the index of the C1TreeViewItem in its parent() collection.
        /// </summary>
        public int Index
        {
            get
            {
                // The position of this item among the C1TreeViewItem containers returned by
                // GetParentContainers.
                return GetParentContainers<C1TreeViewItem>().IndexOf(this);
            }
        }

        /// <summary>
        /// Depth-first successor: the first child when descending is allowed (always for NextNode,
        /// only when expanded for NextVisibleNode), else the next sibling, else the next sibling of
        /// the nearest ancestor that has one, else null. A container that is not generated is
        /// returned as null.
        /// </summary>
        private C1TreeViewItem GetNextNode(bool visible)
        {

            C1TreeViewItem nextItem = null;
            if (!visible || IsExpanded)
            {
                if (!Items.IsEmpty)
                {
                    nextItem = (C1TreeViewItem)GetContainer(Items[0]);
                    if (nextItem != null)
                    {
                        // Works out to: skip disabled nodes in both modes, and, when visible is
                        // true, also skip nodes whose Visibility is not Visible. A skipped node
                        // continues the search through its own GetNextNode.
                        if ((!nextItem.IsEnabled || nextItem.Visibility != Visibility.Visible) && (!nextItem.IsEnabled || visible))
                        {
                            return nextItem.GetNextNode(visible);
                        }
                    }

                    return nextItem;
                }
            }

            // No descent took place, so the next sibling in the parent's collection is tried.
            IList parentCollection = ParentCollection;
            int nextIndex = Index + 1;
            if (nextIndex < parentCollection.Count)
            {
                nextItem = (C1TreeViewItem)ParentPresenter.GetContainer(parentCollection[nextIndex]);
                if (nextItem != null)
                {
                    if ((!nextItem.IsEnabled || nextItem.Visibility != Visibility.Visible) && (!nextItem.IsEnabled || visible))
                    {
                        return nextItem.GetNextNode(visible);
                    }
                }

                return nextItem;
            }

            // Past the last sibling, the walk climbs the ancestors and takes the first one that
            // has a next sibling.
            for (C1TreeViewItem parentItem = ParentItem; parentItem != null; parentItem = parentItem.ParentItem)
            {
                parentCollection = parentItem.ParentCollection;
                nextIndex = parentItem.Index + 1;
                if (nextIndex < parentCollection.Count)
                {
                    nextItem = (C1TreeViewItem)parentItem.ParentPresenter.GetContainer(parentCollection[nextIndex]);
                    if (nextItem != null)
                    {
                        if ((!nextItem.IsEnabled || nextItem.Visibility != Visibility.Visible) && (!nextItem.IsEnabled || visible))
                        {
                            return nextItem.GetNextNode(visible);
                        }
                    }

                    return nextItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first predecessor, using the same skip rule as GetNextNode.
        /// </summary>
        private C1TreeViewItem GetPrevNode(bool visible)
        {
            C1TreeViewItem prevItem = null;
            int index = Index;
            // The first child steps up to its parent.
            if (index <= 0)
            {
                prevItem = ParentItem;
                if (prevItem != null)
                {
                    if ((!prevItem.IsEnabled || prevItem.Visibility != Visibility.Visible) && (!prevItem.IsEnabled || visible))
                    {
                        return prevItem.GetPrevNode(visible);
                    }

                    return prevItem;
                }
                return prevItem;
            }

            prevItem = (C1TreeViewItem)ParentPresenter.GetContainer(ParentCollection[index - 1]);
            // When the previous sibling may be descended into, the walk runs forward from its
            // first child with GetNextNode until it reaches this item, keeping the last node seen,
            // which is the sibling's deepest last descendant.
            if (prevItem != null && (!visible || prevItem.IsExpanded))
            {
                if (!prevItem.Items.IsEmpty)
                {
                    for (C1TreeViewItem trvItem = (C1TreeViewItem)prevItem.GetContainer(prevItem.Items[0]);
                         trvItem != this;
                         trvItem = trvItem.GetNextNode(visible))
                    {
                        prevItem = trvItem;
                        if (prevItem == null)
                        {
                            break;
                        }
                    }
                }
            }

            if (prevItem != null)
            {
                if ((!prevItem.IsEnabled || prevItem.Visibility != Visibility.Visible) && (!prevItem.IsEnabled || visible))
                {
                    return prevItem.GetPrevNode(visible);
                }
            }

            return prevItem;
        }

        /// <summary>
        /// Gets the next presenter in the itemscollection.
        /// </summary>
        public C1TreeViewItem NextNode
        {
            get { return GetNextNode(false); }
        }

        /// <summary>
        /// Gets the next visible presenter in the itemscollection.
        /// </summary>
        public C1TreeViewItem NextVisibleNode
        {
            get { return GetNextNode(true); }
        }

        /// <summary>
        /// Gets the previous presenter in the itemscollection.
        /// </summary>
        public C1TreeViewItem PrevNode
        {
            get { return GetPrevNode(false); }
        }

        /// <summary>
        /// Gets the previous visible presenter in the itemscollection.
        /// </summary>
        public C1TreeViewItem PrevVisibleNode
        {
            get { return GetPrevNode(true); }
        }

        /// <summary>
        /// Gets the first presenter in the itemscollection.
        /// </summary>
        public C1TreeViewItem FirstNode
        {
            // Null for a leaf; otherwise the container of the first child. LastNode works the same
            // way with the last child.
            get
            {
                if (Items.IsEmpty)
                {
                    return null;
                }

                return (C1TreeViewItem) GetContainer(Items[0]);
            }
        }

        /// <summary>
        /// Gets the last presenter in the itemscollection.
        /// </summary>
        public C1TreeViewItem LastNode
        {
            get
            {
                if (Items.IsEmpty)
                {
                    return null;
                }

                return (C1TreeViewItem) GetContainer(Items[Items.Count - 1]);
            }
        }

        private C1TreeViewItem TreeViewItemFromItem(object item)
        {
            // Items that are their own containers are returned as they are; other data items are
            // mapped through ItemContainerGenerator, which gives null for items that have no
            // generated container.
            C1TreeViewItem trvItem = item as C1TreeViewItem;

            if (trvItem != null)
            {
                return trvItem;
            }

            return (C1TreeViewItem)ItemContainerGenerator.ContainerFromItem(item);
        }

        private C1TreeViewItem TreeViewItemFromIndex(int index)
        {
            // Out-of-range indexes give null rather than throwing.
            if (index >= Items.Count || index < 0)
            {
                return null;
            }
            return TreeViewItemFromItem(this.Items[index]);
        }

        private int IndexFromTreeViewItem(C1TreeViewItem item)
        {
            if (item == null)
            {
                return -1;
            }

            // IndexOf finds items that are their own containers; otherwise the generator maps the
            // container back to its index, giving -1 if the container is unknown.
            int i = Items.IndexOf(item);

            if (i != -1)
            {
                return i;
            }

            return ItemContainerGenerator.IndexFromContainer(item);
        }

        /// <summary>
        /// Gets or sets the show lines property value.
        /// </summary>
        internal bool ShowLines
        {
            get { return (bool)GetValue(ShowLinesProperty); }
            set { SetValue(ShowLinesProperty, value); }
        }

        /// <summary>
        /// Registered on C1TreeViewItem, so d is of this type.
        /// </summary>
        private static void ShowLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var item = d as C1TreeViewItem;
            item.ChangeVisualStateShowLines(true); 
        }

        /// <summary>
        /// Gets or sets the position of the treeview item.
        /// </summary>
        internal ItemPosition Position
        {
            get { return (ItemPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// A Position change redraws the item-line state using the current ShowLines.
        /// </summary>
        private static void IsLastItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var item = d as C1TreeViewItem;
            item.ChangeVisualStateItemLine(true, item.ShowLines);
        }
        #endregion

        #region ** visual states

        protected void ChangeVisualStateShowLines(bool useTransitions)
        {
            // Showing lines also reapplies the item-line state for the current Position, without
            // transitions.
            if (ShowLines)
            {
                VisualStateManagerEx.GoToState(this, "ShowLines", useTransitions);
                ChangeVisualStateItemLine(false, true);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "HideLines", useTransitions);
            }
        }

        protected void ChangeVisualStateItemLine(bool useTransitions, bool showLines)
        {
            // Nothing changes before the template is applied or while lines are hidden.
            // ShowNormalItemLine is entered first, then the state for Exclusive, Root or Last; a
            // Normal item keeps the normal line only.
            if (showLines && IsUIInitialized)
            {
                VisualStateManagerEx.GoToState(this, "ShowNormalItemLine", useTransitions);
                switch (Position)
                {
                    case ItemPosition.Exclusive:
                        VisualStateManagerEx.GoToState(this, "ShowExclusiveItemLine", useTransitions);
                        break;
                    case ItemPosition.Root:
                        VisualStateManagerEx.GoToState(this, "ShowRootItemLine", useTransitions);
                        break;
                    case ItemPosition.Last:
                        VisualStateManagerEx.GoToState(this, "ShowLastItemLine", useTransitions);
                        break;
                    default:
                        break;
                }
            }
        }

        internal void UpdateCheckBoxState(bool useTransition = false)
        {
			// ShowCheckBox's change handler calls this with transitions, and InitializeUI calls it
			// without.
			if (ShowCheckBox)
            {
                VisualStateManagerEx.GoToState(this, "Show", useTransition);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Hide", useTransition);
            }
        }

        internal void ChangeVisualStateSelection(bool useTransitions = false)
        {
            if (IsSelected)
            {
                VisualStateManagerEx.GoToState(this, "Selected", useTransitions);
            }
            else if (!IsSelected)
            {
                VisualStateManagerEx.GoToState(this, "Unselected", useTransitions);
            }
        }

        #endregion

        #region ** other supporting methods

        internal void BringIndexIntoView(int index)
        {
            // Out-of-range indexes and a missing panel are ignored.
            if (index > -1 && index < Items.Count && Panel != null)
            {
                Panel.BringIntoView(index);
            }
        }

        /// <summary>
        /// Adds the heights of expanded descendants, starting from the last child, to
        /// defaultItemHeight, and stops once availableHeight drops below zero. Example: default 20,
        /// available 30, two leaf children: the first adds 20 (height 40, available 10), the second
        /// adds 20 (height 60, available -10), so isOutofView becomes true.
        /// </summary>
        internal double MeasureItem(double availableHeight, double defaultItemHeight, ref bool isOutofView)
        {
            double height = defaultItemHeight;

            if (IsExpanded)
            {
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    // A missing panel triggers an unconstrained measure so that the template and
                    // host are built before ContainerFromIndex is called.
                    if (Panel == null)
                    {
                        Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    }

                    var presenter = Panel.ContainerFromIndex(i);

                    double childHeight = presenter.MeasureItem(availableHeight, defaultItemHeight, ref isOutofView);
                    height += childHeight;
                    availableHeight -= childHeight;

                    if (availableHeight < 0)
                    {
                        isOutofView = true;
                        break;
                    }
                }
            }
            return height;
        }

        internal void UpdateViewport()
        {
            // Does nothing until the host has been cached; it does not start the lookup itself.
            if (this._panel != null)
            {
                Panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Sizes the connector line to the header row and draws the path shape for the item's
        /// Position; it does nothing when lines are hidden or the template has no ItemLine.
        /// </summary>
        internal void LineAdjustment()
        {
            if (!ShowLines)
                return;

            if (_elementLine == null)
            {
                _elementLine = GetTemplateChild("ItemLine") as C1TreeViewLine;
            }

            if (_elementLine == null)
                return;

            _elementLine.ApplyTemplate();

            Path linePath = _elementLine.Path as Path;
            if (linePath != null)
            {
                double handleHeight = 25;

                // choose maximum of heights to avoid disjointed lines on zooming of TreeView (when headerpanel does not scale itself on zoom out)
                List<double> heights = new List<double>();
                heights.Add(_elementHeader.DesiredSize.Height);
                heights.Add(handleHeight);
                heights.Add(_elementHeaderPanel.Height);
                heights.Add(_elementHeaderPanel.ActualHeight);
                // The height used is the largest of the header's desired height, 25, and the
                // header panel's set and actual heights, so it never falls below 25.
                double maxHeight = heights.Max();

                // Example with maxHeight 30: Exclusive draws a vertical stroke from 0 to 15 and a
                // stroke to y 15; Root draws one from 30 up to 15; Last draws from 0 to 15; Normal
                // draws the full height from 0 to 30, and each adds the same stroke at y 15.
                switch (Position)
                {
                    case ItemPosition.Exclusive:
                        linePath.Height = _elementLine.Height = maxHeight;
                        linePath.Data = LineData(0, 0, maxHeight * 0.5, maxHeight * 0.5);
                        break;
                    case ItemPosition.Root:
                        linePath.Height = _elementLine.Height = maxHeight;
                        linePath.Data = LineData(maxHeight, maxHeight * 0.5, maxHeight * 0.5, maxHeight * 0.5);
                        break;
                    case ItemPosition.Last:
                        linePath.Height = _elementLine.Height = maxHeight;
                        linePath.Data = LineData(0, maxHeight * 0.5, maxHeight * 0.5, maxHeight * 0.5);
                        break;
                    default:
                        linePath.Height = _elementLine.Height = maxHeight; ;
                        linePath.Data = LineData(0, maxHeight, maxHeight * 0.5, maxHeight * 0.5);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds two figures: a stroke at x = strelkaX from y = m1 to y = p1, and a stroke from
        /// (strelkaX, m2) to (strelkaWidth, p2). Example for a Last item with maxHeight 30: (6.5,
        /// 0) to (6.5, 15), and (6.5, 15) to (15, 15).
        /// </summary>
        private PathGeometry LineData(double m1, double p1, double m2, double p2)
        {
            double strelkaX = 6.5;
            double strelkaWidth = 15;

            PathGeometry result = new PathGeometry();
            result.Figures = new PathFigureCollection()
            {
                new PathFigure()
                 {
                     StartPoint = new Point(strelkaX, m1),
                     Segments = new PathSegmentCollection()
                     {
                         new PolyLineSegment()
                         {
                             Points = new PointCollection()
                             {
                                 new Point(strelkaX,p1)
                             }
                         }
                     }
                 },
                 new PathFigure()
                 {
                     StartPoint = new Point(strelkaX, m2),
                     Segments = new PathSegmentCollection()
                     {
                         new PolyLineSegment()
                         {
                             Points = new PointCollection()
                             {
                                 new Point(strelkaWidth, p2)
                             }
                         }
                     }
                 },
            };

            return result;
        }

        #endregion


        /// <summary>
        /// 	Called when the header of the item changes.
        /// </summary>
        protected override void OnHeaderChanged()
        {
            base.OnHeaderChanged();
            if (_elementHeader != null)
            {
                // Keeps the header part's content in step when Header changes after the template
                // is applied.
                _elementHeader.Content = Header;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the UI of the object has been applied and initialized.
        /// </summary>
        /// <value><c>true</c> if the UI is initialized; otherwise, <c>false</c>.</value>
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #region IDisposable Members

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// site of component
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// disposed event for component
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// dispose component and unhook event handling
        /// </summary>
        public new void Dispose()
        {
            // Template cleanup runs before base disposal, and the flag is cleared so that a later
            // OnApplyTemplate skips FinalizeUI.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }

            base.Dispose();

            // The theme is released and dropped, and Disposed is raised last.
            Theme?.Dispose();
            Theme = null;

            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion
    }
}
