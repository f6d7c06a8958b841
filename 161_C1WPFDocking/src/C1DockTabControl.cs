/*
 * Implements a tab control that takes part in a docking layout under a root C1DockControl and can
 * be docked, sliding, floating or hidden. The template's buttons and menu items switch DockMode.
 * The root is told when the selection, the mode or the size inputs change, so it can rebuild
 * panels or lengths. Anchor and DropTabControl reshape the layout, either by wrapping two controls
 * in a new C1DockGroup or by merging one control's items into another. The attached Drag property
 * turns any element into a handle that starts a DockDragDropData operation. The picker popup is
 * placed from the control's size and the picker's size whenever either changes.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.WPF.Core;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Collections.Generic;
using C1.WPF.Input;
using Button = System.Windows.Controls.Button;
using C1.WPF.Menu;
using LeafNode = C1.WPF.Docking.LeafNode;
using Panel = System.Windows.Controls.Panel;
using C1.WPF.TabControl;
using CommandManager = System.Windows.Input.CommandManager;
using Control = System.Windows.Controls.Control;
using CornerRadius = System.Windows.CornerRadius;
using Thickness = System.Windows.Thickness;
using UIElement = System.Windows.UIElement;
using Popup = System.Windows.Controls.Primitives.Popup;
using PlacementMode = System.Windows.Controls.Primitives.PlacementMode;


using C1.CodeGeneration;
using Tuple = System.Tuple;
using Border = System.Windows.Controls.Border;


namespace C1.WPF.Docking
{
    // Declares the named parts and DockModeStates visual states that the template is expected to
    // supply; OnApplyTemplate looks up the same names. Items that are not C1DockTabItem are
    // wrapped in one.
    [TemplatePart(Name = "TabPanelPresenter", Type = typeof(Grid))]
    [TemplatePart(Name = "DockedMenuItem", Type = typeof(C1MenuItem))]
    [TemplatePart(Name = "SlidingMenuItem", Type = typeof(C1MenuItem))]
    [TemplatePart(Name = "FloatingMenuItem", Type = typeof(C1MenuItem))]
    [TemplatePart(Name = "HiddenMenuItem", Type = typeof(C1MenuItem))]
    [TemplatePart(Name = "DockedButton", Type = typeof(Button))]
    [TemplatePart(Name = "SlidingButton", Type = typeof(Button))]
    [TemplatePart(Name = "FloatingButton", Type = typeof(Button))]
    [TemplatePart(Name = "HiddenButton", Type = typeof(Button))]
    [TemplatePart(Name = "Picker", Type = typeof(C1DockPicker))]
    [TemplatePart(Name = "Preview", Type = typeof(C1DockPreview))]
    [TemplatePart(Name = "StackPanelButtons", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "InnerPopup", Type = typeof(Popup))]
    [TemplateVisualState(Name = "DockModeDocked", GroupName = "DockModeStates")]
    [TemplateVisualState(Name = "DockModeSliding", GroupName = "DockModeStates")]
    [TemplateVisualState(Name = "DockModeFloating", GroupName = "DockModeStates")]
    [StyleTypedPropertyAttribute(Property = "ItemContainerStyle", StyleTargetType = typeof(C1DockTabItem))]
    [StyleTypedPropertyAttribute(Property = "DockTabHeaderStyle", StyleTargetType = typeof(C1.WPF.TabControl.C1TabItemPresenter))]
    [StyleTypedPropertyAttribute(Property = "SelectedDockTabHeaderStyle", StyleTargetType = typeof(C1.WPF.TabControl.C1TabItemPresenter))]
    [C1Control]
    public partial class C1DockTabControl : C1TabControl, IComponent, IDisposable
    {
        internal LeafNode HorizontalNode;
        internal LeafNode VerticalNode;
        // Pairs a new ContentPresenter with this control. It is created once in InitializeModel,
        // and its presenter is made visible on each DockMode change.
        internal DockAdapter<ContentPresenter> Adapter;
        internal Point FloatingWindowLocation;
        // Its orientation is kept in line with Dock by the Dock property's change callback.
        internal C1DockSplitter Splitter;

        #region Constructor

        // The model needs no template, so Splitter and Adapter exist before OnApplyTemplate runs.
        public C1DockTabControl()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1DockTabControl), this);
            InitializeModel();
        }

        private void InitializeModel()
        {
            Splitter = new C1DockSplitter() { Orientation = Orientation.Horizontal, TabControl = this };
            // Every selection change tells the root, when there is one, that the view changed. It
            // also reruns the float check, because with a single C1DockTabItem the button strip
            // depends on that item's CanUserFloat.
            SelectionChanged += (s, e) =>
            {
                var root = C1DockControl.GetRoot(this);
                if (root != null)
                {
                    root.OnViewChanged();
                }
                OnCanUserFloatChanged();
            };
            Adapter = new DockAdapter<ContentPresenter>(new ContentPresenter(), this);
        }

        // Runs from OnApplyTemplate after all parts are cached. Apart from the floating button,
        // the handlers below use their parts directly, so the template must supply them.
        private void InitializeUI()
        {
            InvalidateHeaderForeground();
            UpdateStackPanelButtonsVisibility();

            // Docking goes through DockFloatingGroup rather than only setting DockMode, so a
            // floating parent group is docked as well.
            _elementDockedButton.Click += (s, e) =>
            {
                DockFloatingGroup();
            };
            _elementDockedMenuItem.Click += (s, e) =>
            {
                DockFloatingGroup();
                // The check mark is set here directly. UpdateVisualState sets it only when
                // ActualDockMode changes or another refresh runs.
                _elementDockedMenuItem.IsChecked = true;
            };

            _elementSlidingButton.Click += (s, e) =>
            {
                DockMode = DockMode.Sliding;
            };
            _elementSlidingMenuItem.Click += (s, e) =>
            {
                DockMode = DockMode.Sliding;
                _elementSlidingMenuItem.IsChecked = true;
            };

            if (_elementFloatingButton != null)
                _elementFloatingButton.Click += (s, e) =>
                {
                    DockMode = DockMode.Floating;
                };
            _elementFloatingMenuItem.Click += (s, e) =>
            {
                DockMode = DockMode.Floating;
                _elementFloatingMenuItem.IsChecked = true;
            };

            _elementHiddenButton.Click += (s, e) =>
            {
                // Besides hiding the control, the button closes the drop-down when the first child
                // of the StackPanelButtons part is a C1DropDownButton.
                DockMode = DockMode.Hidden;
                var stackPanel = _elementStackPanelButtons as StackPanel;
                if (stackPanel != null && stackPanel.Children.Count > 0)
                {
                    var dropDownButton = stackPanel.Children[0] as C1DropDownButton;
                    if (dropDownButton != null)
                    {
                        dropDownButton.IsDropDownOpen = false;
                    }
                }
            };
            _elementHiddenMenuItem.Click += (s, e) =>
            {
                DockMode = DockMode.Hidden;
                _elementHiddenMenuItem.IsChecked = true;
            };

            // Both size handlers feed LocatePickerPosition, which needs the control's size and the
            // picker's size.
            _elementPicker.SizeChanged += _elementPicker_SizeChanged;
            SizeChanged += C1DockTabControl_SizeChanged;

            UpdateVisualState();

            // Once the template is in place, the root rebuilds its sliding headers.
            var root = C1DockControl.GetRoot(this);
            if (root != null)
            {
                root.InvalidateSlidingHeaders();
            }

            // When hosted in a browser the popup is not used. The picker is taken out of the popup
            // and added to the popup's parent, which must be a Grid.
            if (System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted)
            {
                _elementInnerPopup.Child = null;
                (_elementInnerPopup.Parent as Grid).Children.Add(_elementPicker);
            }
        }

        #endregion

        #region IsUIInitialized

        public bool IsDisposed
        {
            get;
            private set;
        }

        public event EventHandler Disposed;

        public ISite Site
        {
            get;
            set;
        }


        // Clears IsUIInitialized, disposes the base control and then the theme. Theme is nulled so
        // a second call skips it. Disposed is raised on every call.
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;

            }
            base.Dispose();

            if (Theme != null)
            {
                Theme.Dispose();
                Theme = null;
            }


            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }




        #endregion

        // Called when the template is applied, on HeaderForeground changes and on Foreground
        // changes.
        private void InvalidateHeaderForeground()
        {
            ActualHeaderForeground = HeaderForeground != null ? HeaderForeground : Foreground;
        }

        // Foreground belongs to the base class, so its changes are caught here to keep
        // ActualHeaderForeground in step; this happens before the base handling.
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == Control.ForegroundProperty)
            {
                InvalidateHeaderForeground();
            }
            base.OnPropertyChanged(e);
        }

        // A sliding control takes its strip placement from Dock.GetOpposite() instead of
        // TabStripPlacement; every other mode uses TabStripPlacement unchanged. UpdateVisualState
        // derives the tab rotation from this value.
        internal override System.Windows.Controls.Dock ActualTabStripPlacement
        {
            get
            {
                if (DockMode == DockMode.Sliding)
                {
                    return Dock.GetOpposite();
                }
                else
                {
                    return TabStripPlacement;
                }
            }
        }

        // Wraps this control and moving in a new C1DockGroup at this control's index in its parent
        // ItemsControl. The group takes over this control's Dock and DockMode. Both controls
        // become Docked inside it, moving first and with Dock set to position. Anchoring to itself
        // does nothing. A null Parent throws InvalidOperationException, and a Parent that is not
        // an ItemsControl fails the cast.
        internal void Anchor(C1DockTabControl moving, Dock position)
        {
            if (moving == this)
                return;
            var itemsControl = (ItemsControl)Parent;
            if (itemsControl == null)
                throw new InvalidOperationException();

            // Create the new group to hold everything
            var group = new C1DockGroup();
            group.Dock = this.Dock;
            group.DockMode = DockMode;

            // This control is docked inside the group because the group now carries the old mode.
            DockMode = DockMode.Docked;

            // Replace "this" TabControl with the new group
            int index = itemsControl.Items.IndexOf(this);
            // Removing and inserting at the same index keeps sibling order, so [A, this, B]
            // becomes [A, group, B].
            itemsControl.Items.RemoveAt(index);
            itemsControl.Items.Insert(index, group);

            // Break references to the moving tab control
            moving.Orphan();
            moving.Dock = position;
            moving.DockMode = DockMode.Docked;

            // Add the moving tab control and this tab control to the new group
            group.Items.Add(moving);
            group.Items.Add(this);
        }

        #region OnTabItemClosing

        // When a floating control has no items left after the base handling, it switches to Hidden
        // rather than staying an empty floating control.
        internal override void OnTabItemClosing(int index)
        {
            base.OnTabItemClosing(index);

            if (DockMode == DockMode.Floating && Items.IsEmpty)
                DockMode = DockMode.Hidden;
        }

        #endregion

        #region Clone

        // If the source holds a local binding, the same binding object is applied here, giving
        // this control its own expression on the same source. Otherwise the source's effective
        // value, which may come from a style or a default, is copied in as a local value.
        private void CopyBindingExpression(C1DockTabControl tabControl, DependencyProperty property)
        {
            var binding = default(BindingBase);

            var expression = tabControl.ReadLocalValue(property) as BindingExpressionBase;
            if (expression != null)
            {
                binding = expression.ParentBindingBase;
            }

            if (binding != null)
            {
                SetBinding(property, binding);
            }
            else
            {
                SetValue(property, tabControl.GetValue(property));
            }
        }

        // Walks type1's base chain to the first type that type2 is assignable to. A subclass of
        // C1DockTabControl paired with C1DockTabControl yields C1DockTabControl in either argument
        // order. If no shared class is found below object, object is returned.
        private static Type GetCommonAncestorType(Type type1, Type type2)
        {
            var temp = type1;
            while (temp != typeof(object))
            {
                if (temp.IsAssignableFrom(type2))
                    return temp;
                else
                {
                    temp = temp.BaseType;
                }
            }
            return temp;
        }

        // Keeps only dependency properties that are browsable, writable and not attached, which
        // are the ones the clone can set through SetValue or SetBinding.
        private IList<DependencyProperty> GetProperties(Type type)
        {
            var collection = new List<DependencyProperty>();

            var descriptors = TypeDescriptor.GetProperties(type);
            foreach (PropertyDescriptor descriptor in descriptors)
            {
                var dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(descriptor);
                if (dependencyPropertyDescriptor != null)
                {
                    if (dependencyPropertyDescriptor.IsBrowsable
                        && !dependencyPropertyDescriptor.IsReadOnly
                        && !dependencyPropertyDescriptor.IsAttached)
                        collection.Add(dependencyPropertyDescriptor.DependencyProperty);
                }
            }

            return collection;
        }

        // Copies tabControl's state into this control. It first copies every property
        // GetProperties finds on the two controls' common ancestor type, then the input bindings.
        // InputBindings is cleared first, so this control ends with exactly the source's
        // InputBinding instances, shared by both controls.
        internal void Clone(C1DockTabControl tabControl)
        {
            var collection = default(IList<DependencyProperty>);
            collection = GetProperties(GetCommonAncestorType(this.GetType(), tabControl.GetType()));

            // Copy the DependencyProperties of the Tab Control 
            foreach (var property in collection)
            {
                CopyBindingExpression(tabControl, property);
            }

            // Copy the Routed Commands of the Tab Control
            InputBindings.Clear();
            foreach (InputBinding input in tabControl.InputBindings)
            {
                InputBindings.Add(input);
            }
        }

        #endregion

        #region CanUserActivate

        // Only refreshes binding targets. A part with no binding on Visibility or IsEnabled is
        // left unchanged, and a null part is skipped.
        private void CanUserActivate(Button button, C1MenuItem menuItem)
        {
            UpdateButton(button);
            UpdateMenuItem(menuItem);
        }

        private static void UpdateMenuItem(C1MenuItem menuItem)
        {
            if (menuItem != null)
            {
                var binding = default(BindingExpression);

                binding = menuItem.GetBindingExpression(VisibilityProperty);
                if (binding == null) { }
                else binding.UpdateTarget();

                binding = menuItem.GetBindingExpression(IsEnabledProperty);
                if (binding == null) { }
                else binding.UpdateTarget();
            }
        }

        // A button is refreshed through its Border parent, which carries the bindings. A button
        // whose parent is not a Border is skipped.
        private static void UpdateButton(Button button)
        {
            if (button != null)
            {
                if (button.Parent is Border parent)
                {
                    var binding = default(BindingExpression);
                    binding = parent.GetBindingExpression(VisibilityProperty);
                    if (binding == null) { }
                    else binding.UpdateTarget();

                    binding = parent.GetBindingExpression(IsEnabledProperty);
                    if (binding == null) { }
                    else binding.UpdateTarget();
                }
            }
        }

        #endregion

        // Shows the button strip when any action is allowed. With exactly one item that is a
        // C1DockTabItem, floating counts only when both the item and this control allow it. For
        // example, CanUserFloat true on the control but false on the item, with the other three
        // flags false, collapses the strip. Otherwise the control-level flags alone decide.
        void UpdateStackPanelButtonsVisibility()
        {
            var item = default(C1DockTabItem);
            if (_elementStackPanelButtons != null)
            {
                if (Items.Count == 1 && (item = Items[0] as C1DockTabItem) != null)
                {
                    _elementStackPanelButtons.Visibility = (CanUserDock
                        || CanUserSlide
                        || (item.CanUserFloat && CanUserFloat)
                        || CanUserHide).ToVisibility();
                }
                else
                {
                    _elementStackPanelButtons.Visibility = (CanUserDock
                        || CanUserSlide
                        || CanUserFloat
                        || CanUserHide).ToVisibility();
                }
            }
        }

        // Rotates tab headers 90 degrees when the strip sits left or right and 0 otherwise. It
        // then checks the menu item for ActualDockMode, if that part exists, before the base
        // update runs.
        internal override void UpdateVisualState()
        {
            // Try to update the menu radio buttons
            TabItemRotation = (ActualTabStripPlacement == Dock.Left || ActualTabStripPlacement == Dock.Right) ? 90 : 0;
            switch (ActualDockMode)
            {
                case DockMode.Docked:
                    if (_elementDockedMenuItem != null) _elementDockedMenuItem.IsChecked = true;
                    break;
                case DockMode.Sliding:
                    if (_elementSlidingMenuItem != null) _elementSlidingMenuItem.IsChecked = true;
                    break;
                case DockMode.Floating:
                    if (_elementFloatingMenuItem != null) _elementFloatingMenuItem.IsChecked = true;
                    break;
                case DockMode.Hidden:
                    if (_elementHiddenMenuItem != null) _elementHiddenMenuItem.IsChecked = true;
                    break;
            }

            // An InvalidOperationException from the base update is caught, so the rotation and
            // menu checks set above still stand.
            try
            {
                base.UpdateVisualState();
            }
            catch (InvalidOperationException)
            {
                bool test = TabPanel.IsItemsHost;
            }
        }


        protected override void OnStyleChanged(Style oldStyle, Style newStyle)
        {
            base.OnStyleChanged(oldStyle, newStyle);
        }

        #region DropTabControl

        // Moves every item of moving to the front of this control. Items are taken from the end,
        // so their order is kept: dropping [A, B] on [C] gives [B, C] and then [A, B, C]. Dropping
        // a control on itself does nothing, and moving ends up empty.
        internal void DropTabControl(C1DockTabControl moving)
        {
            if (moving == this)
                return;

            moving.Orphan();

            while (moving.Items.IsEmpty == false)
            {
                var item = moving.Items[moving.Items.Count - 1];
                moving.Items.Remove(item);
                Items.Insert(0, item);
            }
        }

        #endregion

        #region DockFloatingGroupOrTabControl

        // Requests Docked. If the shown mode is still Floating, it climbs the chain of C1DockGroup
        // parents and docks the first floating group it finds. The climb stops without change at
        // the first parent that is not a C1DockGroup.
        private void DockFloatingGroup()
        {
            DockMode = DockMode.Docked;
            if (ActualDockMode == DockMode.Floating)
            {
                FrameworkElement parent = this;
                while (true)
                {
                    var group = parent.Parent as C1DockGroup;
                    if (group == null)
                        return;
                    if (group.DockMode == DockMode.Floating)
                    {
                        group.DockMode = DockMode.Docked;
                        return;
                    }
                    parent = group;
                }
            }
        }

        #endregion

        #region SlideOpen

        // Only a sliding control opens. The request goes to the root dock control and is dropped
        // when there is no root.
        public void SlideOpen()
        {
            if (DockMode != DockMode.Sliding)
                return;

            C1DockControl root = C1DockControl.GetRoot(this);
            root?.SetSlidingTabControl(this);
        }

        #endregion

        #region Dock

        public Dock Dock
        {
            get { return (Dock)GetValue(DockProperty); }
            set { SetValue(DockProperty, value); }
        }
        // A Dock change keeps Splitter's orientation in line, recomputes rotation and menu state,
        // and makes the root rebuild its panels.
        public static readonly DependencyProperty DockProperty =
            DependencyProperty.Register("Dock", typeof(Dock), typeof(C1DockTabControl),
                new PropertyMetadata((s, e) =>
                {
                    var tabControl = (C1DockTabControl)s;
                    tabControl.Splitter.Orientation = tabControl.Dock.GetOrientation();
                    tabControl.UpdateVisualState();
                    C1DockControl.InvalidatePanels(tabControl);
                }
            ));

        #endregion
        #region DockMinWidth

        public double DockMinWidth
        {
            get { return (double)GetValue(DockMinWidthProperty); }
            set { SetValue(DockMinWidthProperty, value); }
        }
        // The four size properties and the two fill flags share one callback that makes the root
        // recompute lengths. DockWidth and DockHeight default to 200, the minimums to 0 and the
        // fill flags to false.
        public static readonly DependencyProperty DockMinWidthProperty =
            DependencyProperty.Register("DockMinWidth", typeof(double), typeof(C1DockTabControl), 
                new PropertyMetadata(0.0, 
                    (s, e) =>
                    {
                        var tabControl = (C1DockTabControl)s;
                        C1DockControl.InvalidateLength(tabControl);
                    }));

        #endregion
        #region DockMinHeight

        public double DockMinHeight
        {
            get { return (double)GetValue(DockMinHeightProperty); }
            set { SetValue(DockMinHeightProperty, value); }
        }
        public static readonly DependencyProperty DockMinHeightProperty =
            DependencyProperty.Register("DockMinHeight", typeof(double), typeof(C1DockTabControl), 
                new PropertyMetadata(0.0,
                    (s, e) =>
                    {
                        var tabControl = (C1DockTabControl)s;
                        C1DockControl.InvalidateLength(tabControl);
                    }));

        #endregion
        #region DockWidth

        public double DockWidth
        {
            get { return (double)GetValue(DockWidthProperty); }
            set { SetValue(DockWidthProperty, value); }
        }
        public static readonly DependencyProperty DockWidthProperty =
            DependencyProperty.Register("DockWidth", typeof(double), typeof(C1DockTabControl), 
                new PropertyMetadata(200.0,
                    (s, e) =>
                    {
                        var tabControl = (C1DockTabControl)s;
                        C1DockControl.InvalidateLength(tabControl);
                    }));

        #endregion
        #region DockHeight

        public double DockHeight
        {
            get { return (double)GetValue(DockHeightProperty); }
            set { SetValue(DockHeightProperty, value); }
        }
        public static readonly DependencyProperty DockHeightProperty =
            DependencyProperty.Register("DockHeight", typeof(double), typeof(C1DockTabControl), 
                new PropertyMetadata(200.0,
                    (s, e) =>
                    {
                        var tabControl = (C1DockTabControl)s;
                        C1DockControl.InvalidateLength(tabControl);
                    }));

        #endregion
        #region HorizontalFill

        public bool HorizontalFill
        {
            get { return (bool)GetValue(HorizontalFillProperty); }
            set { SetValue(HorizontalFillProperty, value); }
        }
        public static readonly DependencyProperty HorizontalFillProperty =
            DependencyProperty.Register("HorizontalFill", typeof(bool), typeof(C1DockTabControl), 
                new PropertyMetadata(
                    (s, e) =>
                    {
                        var tabControl = (C1DockTabControl)s;
                        C1DockControl.InvalidateLength(tabControl);
                    }));

        #endregion
        #region VerticalFill

        public bool VerticalFill
        {
            get { return (bool)GetValue(VerticalFillProperty); }
            set { SetValue(VerticalFillProperty, value); }
        }
        public static readonly DependencyProperty VerticalFillProperty =
            DependencyProperty.Register("VerticalFill", typeof(bool), typeof(C1DockTabControl), 
                new PropertyMetadata(
                    (s, e) =>
                    {
                        var tabControl = (C1DockTabControl)s;
                        C1DockControl.InvalidateLength(tabControl);
                    }));

        #endregion

        #region Drag

        public static C1DockTabControl GetDrag(UIElement element)
        {
            return (C1DockTabControl)element.GetValue(DragProperty);
        }

        public static void SetDrag(UIElement element, C1DockTabControl value)
        {
            element.SetValue(DragProperty, value);
        }
        // The handler is attached only on a null-to-control change and detached only on a
        // control-to-null change. Switching from one control to another therefore keeps a single
        // subscription, and the handler reads the current control through GetDrag.
        public static readonly DependencyProperty DragProperty =
            DependencyProperty.RegisterAttached(
                "Drag",
                typeof(C1DockTabControl),
                typeof(C1DockTabControl),
                new PropertyMetadata(
                    (s, e) =>
                    {
                        var element = (UIElement)s;
                        if (e.OldValue != null && e.NewValue == null)
                        {
                            element.MouseLeftButtonDown -= DragSource_MouseLeftButtonDown;
                        }
                        else if (e.OldValue == null && e.NewValue != null)
                        {
                            element.MouseLeftButtonDown += DragSource_MouseLeftButtonDown;
                        }
                    }
                ));

        // A drag starts only when the control has more than one item, or exactly one C1DockTabItem
        // that allows floating. An empty control never starts one.
        private static void DragSource_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = (UIElement)sender;
            var tabControl = GetDrag(element);
            bool cTabControl = (tabControl.Items.Count == 1 && tabControl.Items[0] is C1DockTabItem tab && tab.CanUserFloat) || tabControl.Items.Count > 1;
            if (cTabControl)
            {
                var data = new DockDragDropData(tabControl);
                data.DoDragDrop(e);
            }
        }

        #endregion

        #region NewTabContainer

        // Before the base handling, SelectedIndex follows each C1DockTabItem whose IsSelected is
        // set. If several are selected, the last one in Items wins.
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in Items)
            {
                if (item is C1DockTabItem)
                {
                    var tabData = item as C1DockTabItem;
                    if (tabData.IsSelected)
                    {
                        int desiredIndex = IndexFromTabItem((C1TabItem)item);
                        SelectedIndex = desiredIndex;
                    }
                }
            }
            base.OnItemsChanged(e);
        }

        // C1DockTabItem instances serve as their own containers; any other item gets a new
        // C1DockTabItem from GetContainerForItemOverride.
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1DockTabItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1DockTabItem();
        }

        #endregion

        #region DockPreview

        // These forward to the Preview part, so they need the template to have been applied.
        internal DropPosition? PreviewDropPosition
        {
            get { return _elementPreview.PreviewDropPosition; }
            set { _elementPreview.PreviewDropPosition = value; }
        }

        internal Style ElementPreviewStyle
        {
            get { return _elementPreview.Style; }
            set { _elementPreview.Style = value; }
        }

        #endregion

        #region DockPickerPart

        // True once OnApplyTemplate has found the TabPanelPresenter grid.
        internal bool IsTemplateApplied
        {
            get { return _elementTabPanelPresenter != null; }
        }

        #endregion

        #region Misc

        // Puts TabPanel back as the first child of the presenter grid, after RemoveFromParent
        // detaches it from wherever it is, such as the sliding panel MoveTabPanelToSliding used.
        // Both are then remeasured. Nothing happens if TabPanel is already the first child.
        internal void InvalidateTabContent()
        {
            if (_elementTabPanelPresenter.Children[0] == TabPanel)
                return;
            TabPanel.RemoveFromParent();
            _elementTabPanelPresenter.Children.Insert(0, TabPanel);
            _elementTabPanelPresenter.InvalidateMeasure();
            TabPanel.InvalidateMeasure();
        }

        // Removes the first child only when the grid has more than one, so its last remaining
        // child is kept.
        internal void ClearTabContent()
        {
            if (_elementTabPanelPresenter.Children.Count > 1)
            {
                _elementTabPanelPresenter.Children.RemoveAt(0);
            }
        }

        internal void MoveTabPanelToSliding(StackPanel slidingPanel)
        {
            C1DockControl.AddIfNew(slidingPanel, TabPanel);
        }

        #endregion

        #region InnerPopup

        // Offsets are relative to this control. With a 400x300 control and a 100x100 picker, the
        // vertical offset is (300 - 100) / 2 = 100. The horizontal offset is (400 - 100) / 2 =
        // 150, or (400 + 100) / 2 = 250 when SystemParameters.MenuDropAlignment reports
        // right-aligned menus. Until both size events have fired, the missing sizes count as 0.
        private void LocatePickerPosition()
        {
            _elementInnerPopup.PlacementTarget = this;
            _elementInnerPopup.Placement = PlacementMode.Relative;
            _elementInnerPopup.VerticalOffset = (_popupHeight - _pickerHeight) / 2;
            if (SystemParameters.MenuDropAlignment)
                _elementInnerPopup.HorizontalOffset = (_popupWidth + _pickerWidth) / 2;
            else
                _elementInnerPopup.HorizontalOffset = (_popupWidth - _pickerWidth) / 2;
        }

        // Last size of this control, kept for LocatePickerPosition.
        private double _popupHeight = 0d;
        private double _popupWidth = 0d;
        private void C1DockTabControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _popupHeight = e.NewSize.Height;
            _popupWidth = e.NewSize.Width;
            LocatePickerPosition();
        }

        internal bool IsInnerPopupOpen
        {
            get { return _elementInnerPopup.IsOpen; }
            set { _elementInnerPopup.IsOpen = value; }
        }

        // Last actual size of the picker part, kept for LocatePickerPosition.
        private double _pickerHeight = 0d;
        private double _pickerWidth = 0d;
        private void _elementPicker_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _pickerHeight = _elementPicker.ActualHeight;
            _pickerWidth = _elementPicker.ActualWidth;
            LocatePickerPosition();
        }
        #endregion

        #region DockPicker

        // Reports Collapsed when the template has no picker.
        internal Visibility PickerVisibility
        {
            get { return _elementPicker?.Visibility ?? Visibility.Collapsed; }
        }

        // Clears the picker state and collapses the picker, then calls UpdatePart. ShowPicker does
        // the reverse with the given state.
        internal void HidePicker()
        {
            _elementPicker.PickerState = null;
            _elementPicker.Visibility = Visibility.Collapsed;
            _elementPicker.UpdatePart();
        }

        internal void ShowPicker(PickerLoadingEventArgs state)
        {
            _elementPicker.PickerState = state;
            _elementPicker.Visibility = Visibility.Visible;
            _elementPicker.UpdatePart();
        }

        internal void SetPickerStyle(Style style)
        {
            _elementPicker.Style = style;
        }

        // Returns null when there is no picker part.
        internal List<C1DockPickerPart> GetPickerParts()
        {
            return _elementPicker?.GetParts();
        }

        #endregion

        // Set by OnApplyTemplate and cleared by Dispose.
        private bool IsUIInitialized
        {
            get;
            set;
        }




        // Created in the constructor from ThemeEx.ForContext, then disposed and set to null by
        // Dispose.
        internal ThemeEx Theme
        {
            get;
            set;
        }
    }
}
