/*
 * Implements a tool strip: an ItemsControl whose items are laid out by a ToolStripPanel and shown
 * as C1Tool containers, with the items the panel cannot show offered in an overflow drop-down
 * menu. Each container is bound back to the strip for fonts, foreground, orientation, icon size
 * and popup style, and a style selector picks ToolStyle or EditableToolStyle for it. Measure
 * decides whether overflow is needed and rounds the corners of each run of tools between
 * separators. Arrange then shows or hides the overflow button and re-slices the overflow span.
 * Items flow from Items through a span collection and a filter into the menu, which gets them when
 * the drop-down opens.
 */
using C1.CodeGeneration;
using C1.DataCollection;
using C1.WPF.Core;
using C1.WPF.Input;
using C1.WPF.Menu;
using C1.WPF.DataCollection;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Linq;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// The C1TemplatePart attributes and the standard TemplatePart attributes both name the
    /// OverflowDropDown and OverflowMenu parts that OnApplyTemplate looks up.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "OverflowDropDown", Type = typeof(C1DropDownButton))]
    [C1TemplatePart(Name = "OverflowMenu", Type = typeof(ToolMenuList))]
    [StyleTypedProperty(Property = "ToolStyle", StyleTargetType = typeof(C1Tool))]
    [StyleTypedProperty(Property = "EditableToolStyle", StyleTargetType = typeof(C1Tool))]
    [StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1PopupBorder))]
    [TemplatePart(Name = "OverflowDropDown", Type = typeof(C1DropDownButton))]
    [TemplatePart(Name = "OverflowMenu", Type = typeof(ToolMenuList))]
    public class C1ToolStrip : ItemsControl, IDisposable
    {
        #region ** fields

        // 'Overflow' dependency property.
        public static readonly DependencyProperty OverflowProperty = DependencyPropertyEx.Register<C1ToolStrip, ToolStripOverflow>(nameof(Overflow), ToolStripOverflow.Menu, null, (c, o, n) => c.OnOverflowChanged());

        // 'Orientation' dependency property.
        public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1ToolStrip, System.Windows.Controls.Orientation>(nameof(Orientation), System.Windows.Controls.Orientation.Horizontal, null, (c, o, n) => c.OnOrientationChanged());
        
        // 'ToolIconSize' dependency property.
        public static readonly DependencyProperty ToolIconSizeProperty = DependencyPropertyEx.Register<C1ToolStrip, double>(nameof(ToolIconSize), 24.0, null, (c, o, n) => c.OnToolIconSizeChanged());

        // 'OverflowDropDownStyle' dependency property.
        public static readonly DependencyProperty OverflowDropDownStyleProperty = DependencyPropertyEx.Register<C1ToolStrip, Style>(nameof(OverflowDropDownStyle), null);

        // 'ToolStyle' dependency property.
        public static readonly DependencyProperty ToolStyleProperty = DependencyPropertyEx.Register<C1ToolStrip, Style>(nameof(ToolStyle), null);
        
        // 'GroupCornerRadius' dependency property.
        public static readonly DependencyProperty GroupCornerRadiusProperty = DependencyPropertyEx.Register<C1ToolStrip, CornerRadius>(nameof(GroupCornerRadius), new CornerRadius(), null, (c, o, n) => c.OnGroupCornerRadiusChanged());

        // 'EditableToolStyle' dependency property.
        public static readonly DependencyProperty EditableToolStyleProperty = DependencyPropertyEx.Register<C1ToolStrip, Style>(nameof(EditableToolStyle), null);

        // 'ToolOrientation' dependency property.
        public static readonly DependencyProperty ToolOrientationProperty = DependencyPropertyEx.Register<C1ToolStrip, Orientation>(nameof(ToolOrientation), System.Windows.Controls.Orientation.Horizontal);

        // 'ToolLabelVisibility' dependency property.
        public static readonly DependencyProperty ToolLabelVisibilityProperty = DependencyPropertyEx.Register<C1ToolStrip, Visibility>(nameof(ToolLabelVisibility), Visibility.Collapsed);
        
        // 'PopupStyle' dependency property.
        public static readonly DependencyProperty PopupStyleProperty = DependencyPropertyEx.Register<C1ToolStrip, Style>(nameof(PopupStyle), null);

        static C1ToolStrip()
        {
            // Makes the control look up its default template by the C1ToolStrip type, so the
            // template supplies the OverflowDropDown and OverflowMenu parts that measure and
            // arrange depend on.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ToolStrip), new FrameworkPropertyMetadata(typeof(C1ToolStrip)));
        }
        #endregion

        #region ** template parts
        /// <summary>
        /// A span over the Items view. ArrangeOverride re-slices it by the panel's shown item
        /// count, and OverflowItems and the filtered menu collection both read from it.
        /// </summary>
        private C1SpanDataCollection<object> _overflowItems;
        /// <summary>
        /// A synchronous filter over _overflowItems that keeps only separators and button, toggle,
        /// drop-down and select tools. It becomes the overflow menu's ItemsSource.
        /// </summary>
        private IDataCollection<object> _overflowMenuItems;
        /// <summary>
        /// Cached items host. It is null until resolved by ToolsPanel.
        /// </summary>
        private ToolStripPanel _toolsPanel;
        #endregion

        #region ** properties
        /// <summary>
        /// Determines how the overflow (overlapped) items will be presented in the ToolStrip.
        /// </summary>
        public ToolStripOverflow Overflow
        {
            // Changing this value runs OnOverflowChanged, which invalidates measure so the
            // drop-down visibility and NeedsOverflow are recomputed.
            get => (ToolStripOverflow)GetValue(OverflowProperty);
            set => SetValue(OverflowProperty, value);
        }

        /// <summary>
        /// Orientation of the strip. It decides which axis MeasureOverride trims and which corners
        /// SetToolsBorders rounds, and its inverse is bound to each separator.
        /// </summary>
        public System.Windows.Controls.Orientation Orientation
        {
            get => (System.Windows.Controls.Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        /// <summary>
        /// Bound to each container's IconSize in PrepareContainerForItemOverride. A change also
        /// invalidates measure.
        /// </summary>
        public double ToolIconSize
        {
            get => (double)GetValue(ToolIconSizeProperty);
            set => SetValue(ToolIconSizeProperty, value);
        }

        public Style OverflowDropDownStyle
        {
            get => (Style)GetValue(OverflowDropDownStyleProperty);
            set => SetValue(OverflowDropDownStyleProperty, value);
        }

        public Style ToolStyle
        {
            get => (Style)GetValue(ToolStyleProperty);
            set => SetValue(ToolStyleProperty, value);
        }

        /// <summary>
        /// Radius applied to the outer corners of each group of adjacent tools. A change
        /// invalidates measure, which reruns SetToolsBorders.
        /// </summary>
        public CornerRadius GroupCornerRadius
        {
            get => (CornerRadius)GetValue(GroupCornerRadiusProperty);
            set => SetValue(GroupCornerRadiusProperty, value);
        }

        public Style EditableToolStyle
        {
            get => (Style)GetValue(EditableToolStyleProperty);
            set => SetValue(EditableToolStyleProperty, value);
        }

        public System.Windows.Controls.Orientation ToolOrientation
        {
            get => (System.Windows.Controls.Orientation)GetValue(ToolOrientationProperty);
            set => SetValue(ToolOrientationProperty, value);
        }

        public Visibility ToolLabelVisibility
        {
            get => (Visibility)GetValue(ToolLabelVisibilityProperty);
            set => SetValue(ToolLabelVisibilityProperty, value);
        }

        public Style PopupStyle
        {
            get => (Style)GetValue(PopupStyleProperty);
            set => SetValue(PopupStyleProperty, value);
        }

        /// <summary>
        /// The collection of items that do not fit in the ToolStrip.
        /// The collection is non-readonly to allow user to add and remove this collection.
        /// </summary>
        public ToolStripOverflowItemsCollection OverflowItems { get; private set; }

        private ToolStripPanel ToolsPanel
        {
            get
            {
                // The host is looked up on the first access that finds it. If the host is not a
                // ToolStripPanel the cast yields null, and SetToolsBorders checks for that.
                if (_toolsPanel == null)
                    _toolsPanel = this.GetItemsHost(true) as ToolStripPanel;
                return _toolsPanel;
            }
        }

        /// <summary>
        /// Set during measure and read during arrange. It is true only when Overflow is not None
        /// and the panel reports that not all items fit.
        /// </summary>
        private bool NeedsOverflow { get; set; }
        #endregion

        #region ** overrides

        /// <summary>
        /// This method is invoked whenever the template contained within the System.Windows.Controls.Control.Template 
        /// property is applied to an instance of a class deriving from this class.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Marks the template as applied. Dispose clears this flag.
            IsUIInitialized = true;
            // Both parts are used without null checks in MeasureOverride, ArrangeOverride and
            // InitializeUI, so the template must provide them.
            _elementOverflowDropDown = GetTemplateChild("OverflowDropDown") as C1DropDownButton;
            _elementOverflowMenu = GetTemplateChild("OverflowMenu") as ToolMenuList;
            InitializeUI();
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // The drop-down stays visible through measure whenever overflow is enabled, so its
            // size is part of the measured result. Arrange later hides it if it is not needed.
            _elementOverflowDropDown.Visibility = Overflow == ToolStripOverflow.None ? Visibility.Collapsed : Visibility.Visible;
            var measure = base.MeasureOverride(constraint);
            // The panel's NeedsOverflow is read only after base.MeasureOverride has measured the
            // panel against this constraint.
            NeedsOverflow = Overflow != ToolStripOverflow.None && ToolsPanel.NeedsOverflow;
            SetToolsBorders();
            // When no overflow is needed, the room taken by the visible drop-down is removed along
            // the strip's axis. For example, a horizontal measure of 300 wide with a drop-down 24
            // wide returns a width of 276, and the height is left unchanged.
            if(NeedsOverflow)
                return measure;
            else
                return new Size(measure.Width - (Orientation == Orientation.Horizontal ? _elementOverflowDropDown.DesiredSize.Width : 0),
                    measure.Height - (Orientation == Orientation.Vertical ? _elementOverflowDropDown.DesiredSize.Height : 0));
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Applies the NeedsOverflow result from the last measure, so the button is hidden when
            // every item fits.
            _elementOverflowDropDown.Visibility = NeedsOverflow.ToVisibility();
            var count = ToolsPanel.ShownItemsCount;
            // limit the overflow items
            _overflowItems.Slice(count);
            // The slice is taken before base arrange runs, using the count the panel reported.
            return base.ArrangeOverride(arrangeBounds);
        }

        /// <summary>
        /// Implements the items groupping logic
        /// </summary>
        private void SetToolsBorders()
        {
            // Without a ToolStripPanel host there are no children to shape.
            if (ToolsPanel == null)
                return;
            // Children and Items are read with the same index i, so this relies on the panel's
            // children matching Items one to one.
            for (var i = 0; i < ToolsPanel.Children.Count; i++)
            {
                var tool = ToolsPanel.Children[i] as C1Tool;
                if (tool == null) continue;
                // A tool starts a group when it is at index 0 or follows a separator. It ends a
                // group when it is the last child or is followed by a separator. For example, with
                // items [A, B, separator, C] in a horizontal strip, A gets only its left corners,
                // B gets only its right corners, and C, being both first and last, gets the full
                // GroupCornerRadius.
                var iIsFirst = i == 0 || (i > 0 && !IsToolStripControl(Items[i-1]));
                var iIsLast = i == ToolsPanel.Children.Count - 1 || (i < ToolsPanel.Children.Count - 1 && !IsToolStripControl(Items[i + 1]));
                // first and last
                if (iIsFirst && iIsLast) tool.CornerRadius = GroupCornerRadius;
                else if (iIsFirst) tool.CornerRadius = Orientation == Orientation.Horizontal ? 
                        new CornerRadius(GroupCornerRadius.TopLeft, 0, 0, GroupCornerRadius.BottomLeft) :
                        new CornerRadius(GroupCornerRadius.TopLeft, GroupCornerRadius.TopRight, 0, 0);
                else if (iIsLast) tool.CornerRadius = Orientation == Orientation.Horizontal ?
                        new CornerRadius(0, GroupCornerRadius.TopRight, GroupCornerRadius.BottomRight, 0) :
                        new CornerRadius(0, 0, GroupCornerRadius.BottomRight,GroupCornerRadius.BottomLeft);
                else tool.CornerRadius = new CornerRadius(0);
            }
        }

        /// <summary>
        /// Creates the element that is used to display the ToolStrip items.
        /// </summary>
        /// <returns>The C1Tool that is used to display the ToolStrip items.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Items that are not tools or separators are wrapped in this tool. Its padding is
            // zeroed so the wrapper adds no space around the content.
            return new C1ContentControlTool { Padding = new Thickness(0) };
        }

        /// <summary>
        /// Determines if the specified element is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">Element to check.</param>
        /// <returns>True if the element is its own container, or if it is eligible to be its own container; otherwise, false.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Tools and separators placed directly in Items are used as their own containers and
            // are not wrapped.
            return item is C1Tool || item is C1ToolSeparator;
        }

        /// <summary>
        /// Prepares the element to display the specified item.
        /// </summary>
        /// <param name="element">Element that is used to display the specified item.</param>
        /// <param name="item">Specified item to display.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var elt = element as C1Tool;
            // Only a wrapper created by GetContainerForItemOverride gets the item as content. An
            // item that is its own container is not assigned to itself.
            if (elt is C1ContentControlTool contentControlTool && contentControlTool != item)
                contentControlTool.Content = item;
            if (elt != null)
            {
                // ItemContainerStyleSelector is the ToolStripToolStyleSelector set in
                // InitializeModel, so editable tools get EditableToolStyle and the rest get
                // ToolStyle.
                elt.Style = ItemContainerStyleSelector.SelectStyle(elt, elt);
                // visibility
                elt.SetBinding(VisibilityProperty, item, "Visibility", BindingMode.Default);
                elt.SetBinding(C1Tool.OrientationProperty, this, nameof(ToolOrientation), BindingMode.Default, null, true);
                elt.SetInheritedLabelVisibility(ToolLabelVisibility);
                elt.SetBinding(C1Tool.IconSizeProperty, this, nameof(ToolIconSize), BindingMode.Default);
                // adjust defaults to a tool strip
                elt.SetBinding(ForegroundProperty, this, nameof(Foreground), BindingMode.Default);
                elt.SetBinding(FontSizeProperty, this, nameof(FontSize), BindingMode.Default);
                elt.SetBinding(FontFamilyProperty, this, nameof(FontFamily), BindingMode.Default);
                elt.SetBinding(FontStretchProperty, this, nameof(FontStretch), BindingMode.Default);
                elt.SetBinding(FontStyleProperty, this, nameof(FontStyle), BindingMode.Default);
                elt.SetBinding(FontWeightProperty, this, nameof(FontWeight), BindingMode.Default);
                // Removed again in ClearContainerForItemOverride, so recycled or cleared
                // containers do not keep calling OnToolFocusChanged.
                elt.GotFocus += OnToolFocusChanged;
                // Drop-down and select tools both share the strip's PopupStyle through a binding
                // to their own PopupStyle property.
                if (elt is C1DropDownTool ddTool)
                {
                    ddTool.SetBinding(C1DropDownTool.PopupStyleProperty, this, nameof(PopupStyle), BindingMode.Default);
                }
                else if (elt is C1SelectTool seTool)
                {
                    seTool.SetBinding(C1SelectTool.PopupStyleProperty, this, nameof(PopupStyle), BindingMode.Default);
                }
            }
            if (element is C1ToolSeparator)
            {
                var tool = element as C1ToolSeparator;
                // The converter inverts the strip's orientation. A horizontal strip draws vertical
                // separator lines, and a vertical strip draws horizontal ones.
                tool.SetBinding(C1ToolSeparator.OrientationProperty, BindingEx.From<C1ToolStrip>(new Binding
                {
                    Converter = DelegateConverter.Create((value, type, parameter, culture) =>
                        (Orientation)value == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical)
                }, this, x => x.Orientation, null));
                tool.SetBinding(BackgroundProperty, this, nameof(Background), BindingMode.Default, null, true);
                tool.SetBinding(ForegroundProperty, this, nameof(Foreground), BindingMode.Default);
            }
        }

        /// <summary>
        /// Undoes the effects of the PrepareContainerForItemOverride method.
        /// </summary>
        /// <param name="element">The container element.</param>
        /// <param name="item">The item.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            var tool = element as C1Tool;
            // Separators never subscribe to GotFocus, so only C1Tool containers are unhooked here.
            if (tool != null)
                tool.GotFocus -= OnToolFocusChanged;
            base.ClearContainerForItemOverride(element, item);
        }
        #endregion

        #region ** event handlers
        private void OnToolFocusChanged(object sender, RoutedEventArgs e)
        {
            // Gives z-index 1 to the tool that holds keyboard focus and 0 to all others. The
            // focused tool then draws above neighbours whose borders meet it.
            foreach (var tool in ToolsPanel.Children)
            {
                if (tool is C1Tool cTool)
                    Panel.SetZIndex(cTool, cTool.IsKeyboardFocusWithin ? 1 : 0);
            }
        }

        private void OnMenuItemClick(object sender, SourcedEventArgs e)
        {
            var item = e.Source as C1MenuItem;
            // Closes the overflow drop-down unless the click came from a C1MenuItem whose
            // HasContent is true.
            if (item == null || !item.HasContent)
                _elementOverflowDropDown.IsDropDownOpen = false;
        }

        private void OnOverflowChanged()
        {
            // This handler and the three below only invalidate measure. Measure then recomputes
            // overflow, the drop-down visibility and the group corners.
            InvalidateMeasure();
        }

        private void OnOrientationChanged()
        {
            InvalidateMeasure();
        }

        private void OnToolIconSizeChanged()
        {
            InvalidateMeasure();
        }

        private void OnGroupCornerRadiusChanged()
        {
            InvalidateMeasure();
        }
        #endregion

        #region ** private methods
        private bool IsToolStripControl(object obj)
        {
            // Everything except a separator counts as a group member when SetToolsBorders looks
            // for the edges of a group.
            return !(obj is C1ToolSeparator);
        }
        #endregion

        #region ** tool appearance

        /// <summary>
        /// True from OnApplyTemplate until Dispose(true).
        /// </summary>
        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Each tool-appearance handler here only invalidates measure.
        /// </summary>
        private void OnToolBorderThicknessChanged()
        {
            InvalidateMeasure();
        }

        private void OnToolBorderBrushChanged(Brush oldValue)
        {
            InvalidateMeasure();
        }

        private void OnToolCornerRadiusChanged(CornerRadius oldValue)
        {
            InvalidateMeasure();
        }

        private void OnToolBackgroundChanged(Brush oldValue)
        {
            InvalidateMeasure();
        }

        private void OnToolForegroundChanged(Brush oldValue)
        {
            InvalidateMeasure();
        }

        private void OnToolPaddingChanged(Thickness oldValue)
        {
            InvalidateMeasure();
        }
        #endregion

        #region ** style selector
        private class ToolStripToolStyleSelector : StyleSelector
        {
            /// <summary>
            /// Holds the owning strip so that SelectStyle reads its style properties when it is
            /// called rather than when it is built.
            /// </summary>
            private C1ToolStrip ToolStrip;
            public ToolStripToolStyleSelector(C1ToolStrip c1ToolStrip)
            {
                ToolStrip = c1ToolStrip;
            }

            /// <summary>
            /// When overridden in a derived class, returns a style that has been customized based on the object provided 
            /// and the control that the style will be applied to.
            /// </summary>
            /// <param name="item">The content.</param>
            /// <param name="container">The element to which the style will be applied.</param>
            /// <returns>Returns an application-specific style to apply; otherwise, false.</returns>
            public override Style SelectStyle(object item, DependencyObject container)
            {
                var tool = container as C1Tool;
                if (tool == null)
                    return base.SelectStyle(item, container);
                else
                {
                    // Editable tools take EditableToolStyle. All other tools take ToolStyle, and
                    // either may be null.
                    if (tool.IsEditable)
                        return ToolStrip.EditableToolStyle;
                    else
                        return ToolStrip.ToolStyle;
                }
            }
        }
        #endregion

        #region ** initialization

        private C1DropDownButton _elementOverflowDropDown;
        private ToolMenuList _elementOverflowMenu;

        /// <summary>
        /// C1ToolStrip.
        /// </summary>
        public C1ToolStrip()
        {
            // get the license
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1ToolStrip), this);
            // The collection chain is built in the constructor, before any template or container
            // exists, so ItemContainerStyleSelector is already set when containers are prepared.
            InitializeModel();
        }

        /// <summary>
        /// Finalizer.
        /// </summary>
        ~C1ToolStrip()
        {
            // Called with false, so only IsDisposed is set and the template parts are not touched
            // from the finalizer.
            Dispose(false);
        }

        /// <summary>
        /// Gets a value indicating whether the object is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Disposes of the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Once disposal has run there is nothing left for the finalizer to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of the object.
        /// </summary>
        /// <param name="disposing">Whether the object is disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                    // The template parts are disposed only on an explicit Dispose. Clearing the
                    // fields afterward means any later use of them finds null.
                    _elementOverflowDropDown?.Dispose();
                    _elementOverflowMenu?.Dispose();
                    _elementOverflowDropDown = null;
                    _elementOverflowMenu = null;
                }
                IsDisposed = true;
            }
        }

        private void InitializeModel()
        {
            // initialize the range
            _overflowItems = new C1SpanDataCollection<object>(new C1CollectionViewDataCollection(Items));
            // limit the collection to all items
            _overflowItems.Slice(int.MaxValue);

            // filter the items valid for the menu
            _overflowMenuItems = new C1FilterDataCollection<object>(_overflowItems) { RunSynchronously = true };
            // RunSynchronously makes the filter apply within this call. Only separators and
            // button, toggle, drop-down and select tools can appear in the overflow menu; other
            // overflowed items stay in OverflowItems.
            _overflowMenuItems.FilterAsync(new FilterPredicateExpression(o=>o is C1ToolSeparator || o is C1ButtonTool || o is C1ToggleButtonTool ||
                o is C1DropDownTool || o is C1SelectTool));
            // The public collection wraps the same span that arrange slices.
            OverflowItems = new ToolStripOverflowItemsCollection(_overflowItems);
            // Set here rather than in XAML so the selector is always present for
            // PrepareContainerForItemOverride.
            ItemContainerStyleSelector = new ToolStripToolStyleSelector(this);
        }

        private void InitializeUI()
        {
            // AutoClose is set on the drop-down before the open-changed handler is attached.
            _elementOverflowDropDown.AutoClose = true;
            _elementOverflowDropDown.IsDropDownOpenChanged += (s, e) =>
            {
                // The menu gets its source only when the drop-down opens in Menu mode. Other
                // overflow modes leave the menu without items.
                if (e.NewValue && Overflow == ToolStripOverflow.Menu)
                {
                    _elementOverflowMenu.ItemsSource = _overflowMenuItems;
                    // ItemClick is routed to OnMenuItemClick, which decides whether the drop-down
                    // closes.
                    _elementOverflowMenu.ItemClick += OnMenuItemClick;
                }
            };
        }
        #endregion
    }
}
