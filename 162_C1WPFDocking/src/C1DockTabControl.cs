/*
 * Implements a docking-aware tab control: it stores where and how it is docked (Dock side,
 * DockMode, dock sizes, fill flags) and, on each change, asks the root C1DockControl found by
 * C1DockControl.GetRoot to re-lay out panels or lengths. Template buttons and menu items only set
 * DockMode, while the internal ActualDockMode drives which menu item is checked and which visual
 * state is shown. Anchor and DropTabControl restructure the layout by wrapping this control in a
 * new C1DockGroup or by moving another control's items into this one, and Clone copies writable
 * dependency properties from another instance, keeping bindings. The constructor creates the
 * Splitter and the Adapter, which the Dock and DockMode callbacks use later. OnApplyTemplate must
 * find every required part before OnAfterApplyTemplate wires the picker centering and refreshes
 * the sliding headers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Automation.Peers;
using System.Globalization;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.Util.Licensing;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Linq.Expressions;
using System.Linq;
using C1.WPF;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents a control that can host a set of <see cref="C1DockTabItem"/> objects.
    /// </summary>
    [LicenseProvider]
    [TemplatePart(Name = TabPanelPresenterElementName, Type = typeof(ContentPresenter))]
    [TemplatePart(Name = DockedMenuItemElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = SlidingMenuItemElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = FloatingMenuItemElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = HiddenMenuItemElementName, Type = typeof(C1MenuItem))]
    [TemplatePart(Name = DockedButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = SlidingButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = FloatingButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = HiddenButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = PickerElementName, Type = typeof(C1DockPicker))]
    [TemplatePart(Name = PreviewElementName, Type = typeof(C1DockPreview))]
    [TemplatePart(Name = StackPanelButtonsElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = InnerPopupElementName, Type = typeof(Popup))]
    [TemplateVisualState(Name = "DockModeDocked", GroupName = "DockModeStates")]
    [TemplateVisualState(Name = "DockModeSliding", GroupName = "DockModeStates")]
    [TemplateVisualState(Name = "DockModeFloating", GroupName = "DockModeStates")]
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(C1DockTabItem))]
    public class C1DockTabControl : C1TabControl
    {
        /// <summary>
        /// Private property bound to this control's own Style in SetCustomDefaultValues, so its
        /// callback runs on every Style change. Each such change clears IsStyleSetFromDockControl,
        /// so that flag stays true only until the Style is next replaced.
        /// </summary>
        private static readonly DependencyProperty StyleShadowProperty = DependencyProperty.Register(
            "StyleShadow", typeof(Style), typeof(C1DockTabControl), new PropertyMetadata((s, e) =>
            {
                C1DockTabControl control = (C1DockTabControl)s;
                control.IsStyleSetFromDockControl = false;
            }));

        #region Parts and states

        /// <summary>
        /// Part names that OnApplyTemplate looks up in the template; they must match the x:Name
        /// values there and the TemplatePart attributes on the class.
        /// </summary>
        internal const string TabPanelPresenterElementName = "TabPanelPresenter";
        internal const string DockedMenuItemElementName = "DockedMenuItem";
        internal const string SlidingMenuItemElementName = "SlidingMenuItem";
        internal const string FloatingMenuItemElementName = "FloatingMenuItem";
        internal const string HiddenMenuItemElementName = "HiddenMenuItem";
        internal const string DockedButtonElementName = "DockedButton";
        internal const string SlidingButtonElementName = "SlidingButton";
        internal const string FloatingButtonElementName = "FloatingButton";
        internal const string HiddenButtonElementName = "HiddenButton";
        internal const string PickerElementName = "Picker";
        internal const string PreviewElementName = "Preview";
        internal const string StackPanelButtonsElementName = "StackPanelButtons";
        internal const string InnerPopupElementName = "InnerPopup";

        /// <summary>
        /// Cached peer, so the factory is asked for a new peer only while no peer has been obtained
        /// yet.
        /// </summary>
        private AutomationPeer _peer;

        // Defines the element that represents the content of each C1DockTabItem.
        internal ContentPresenter _elementTabPanelPresenter;

        // Defines the docked MenuItem
        internal C1MenuItem _elementDockedMenuItem;

        // Defines the sliding MenuItem
        internal C1MenuItem _elementSlidingMenuItem;

        // Defines the floating MenuItem
        internal C1MenuItem _elementFloatingMenuItem;

        // Defines the hidden MenuItem
        internal C1MenuItem _elementHiddenMenuItem;

        // Defines the docked button
        internal Button _elementDockedButton;

        // Defines the sliding button.
        internal Button _elementSlidingButton;

        // Defines the floating button
        internal Button _elementFloatingButton;

        // Defines the hidden button
        internal Button _elementHiddenButton;

        // Defines the picker.
        internal C1DockPicker _elementPicker;

        // Defines the preview.
        internal C1DockPreview _elementPreview;

        /// <summary>
        /// Container of the mode buttons; its visibility follows the four CanUser flags, and the
        /// hidden button handler looks for a dropdown as its first child.
        /// </summary>
        internal FrameworkElement _elementStackPanelButtons;

        // Defines the popup.
        internal Popup _elementInnerPopup;

        internal LeafNode HorizontalNode;
        internal LeafNode VerticalNode;
        /// <summary>
        /// Pairs this control with a ContentPresenter created in the constructor; OnDockModeChanged
        /// makes that presenter visible whenever the mode changes inside a dock control.
        /// </summary>
        internal DockAdapter<ContentPresenter> Adapter;
        /// <summary>
        /// Cleared by the StyleShadow callback on any Style change; nothing in this class sets it
        /// to true.
        /// </summary>
        internal bool IsStyleSetFromDockControl;
        /// <summary>
        /// Created in the constructor with TabControl set to this control; the Dock callback keeps
        /// its Orientation matching the dock side.
        /// </summary>
        internal C1DockSplitter Splitter;

        /// <summary>
        /// Offset of the floated window (used in the case of dragging the whole floated window)
        /// </summary>
        internal Point FloatingWindowLocation;

        #endregion

        /// <summary>
        /// Returns <see cref="AutomationPeer"/> for this C1TabControl instance.
        /// </summary>
        /// <returns>
        /// Automation peer for this C1TabControl instance.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Creates the peer only once. If the factory returns null, the base peer is returned
            // and the factory is tried again on the next call.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1DockTabControl));
            }

            return _peer != null ? _peer : base.OnCreateAutomationPeer();
        }

        /// <summary>
        /// In sliding mode the tab strip is placed from the Dock side through
        /// DockExtensions.GetOpposite; in every other mode the base TabStripPlacement is used
        /// unchanged.
        /// </summary>
        internal override Dock ActualTabStripPlacement
        {
            get
            {
                if (DockMode == DockMode.Sliding)
                {
                    return DockExtensions.GetOpposite(Dock);
                }

                return base.TabStripPlacement;
            }
        }

        /// <summary>
        /// Puts this control and another one into a new C1DockGroup that takes this control's place
        /// in its parent. Anchoring a control onto itself does nothing. The parent must be an
        /// ItemsControl: a null parent throws InvalidOperationException, and a parent of another
        /// type makes the cast throw.
        /// </summary>
        internal void Anchor(C1DockTabControl moving, Dock position)
        {
            if (moving == this)
            {
                return;
            }

            // (This TabControl) --> (GroupControl(This TabControl))
            ItemsControl parents = ((ItemsControl)Parent);
            if (parents == null)
            {
                throw new InvalidOperationException();
            }

            // The group takes over this control's side and mode, and this control then becomes
            // plain docked inside the group.
            C1DockGroup group = new C1DockGroup();
            group.Dock = Dock;
            group.DockMode = DockMode;
            DockMode = DockMode.Docked;

            // The group goes into the same slot so sibling order is kept. This control must be
            // removed before the group is inserted; if it is not in Items, IndexOf gives -1 and
            // RemoveAt throws.
            int index = parents.Items.IndexOf(this);
            parents.Items.RemoveAt(index);
            parents.Items.Insert(index, group);

            // GroupControl(This TabControl, Moving TabControl)
            moving.Orphan();
            moving.Dock = position;
            moving.DockMode = DockMode.Docked;
            // Order matters: the moving control is added first, so it comes before this control
            // inside the group.
            group.Items.Add(moving);
            group.Items.Add(this);
        }

        /// <summary>
        /// Only refreshes the checked menu item; the visual state change is done by the static
        /// callback after this returns.
        /// </summary>
        void OnActualDockModeChanged(DockMode oldValue)
        {
            UpdateVisualState();
        }

        /// <summary>
        /// When the control has no root C1DockControl, the new mode is stored but nothing else
        /// happens. Otherwise the presenter is made visible, the root re-lays out its panels, and
        /// the root is told the old and new modes for this control.
        /// </summary>
        void OnDockModeChanged(DockMode oldValue)
        {
            C1DockControl control = C1DockControl.GetRoot(this);

            if (control != null)
            {
                Adapter.Presenter.Visibility = Visibility.Visible;

                control.InvalidatePanels();
                control.OnDockModeChanged(new ItemDockModeChangedEventArgs
                {
                    TabControl = this,
                    OldValue = oldValue,
                    NewValue = DockMode
                });
            }
        }

        /// <summary>
        /// After the base class closes a tab, a floating control left with no items is switched to
        /// Hidden, which runs the usual DockMode change path.
        /// </summary>
        internal override void OnTabItemClosing(int index)
        {
            base.OnTabItemClosing(index);

            if (DockMode == DockMode.Floating && Items.Count == 0)
            {
                DockMode = DockMode.Hidden;
            }
        }

        /// <summary>
        /// Copies one property from the given control onto this one. A local binding is reapplied
        /// here through its ParentBindingBase, so both controls follow the same source; otherwise
        /// the source's effective value, even one that comes from a default or a style, is set here
        /// as a local value.
        /// </summary>
        void CopyBindingExpression(C1DockTabControl tabControl, DependencyProperty property)
        {
            BindingBase binding = null;

            if (tabControl.ReadLocalValue(property) is BindingExpressionBase)
            {
                binding = ((BindingExpressionBase)tabControl.ReadLocalValue(property)).ParentBindingBase;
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

        /// <summary>
        /// Walks up type1's base chain and returns the first type that type2 is or derives from.
        /// For example, a subclass of C1DockTabControl paired with C1DockTabControl returns
        /// C1DockTabControl. If no type below object qualifies, the loop ends and object is
        /// returned.
        /// </summary>
        static Type GetCommonAncestorType(Type type1, Type type2)
        {
            Type baseType = type1;
            while (baseType != typeof(object))
            {
                if (baseType.IsAssignableFrom(type2))
                {
                    return baseType;
                }
                baseType = baseType.BaseType;
            }

            return baseType;
        }

        /// <summary>
        /// Lists the dependency properties that TypeDescriptor reports for the type, keeping only
        /// browsable, writable, non-attached ones. This leaves out read-only properties that
        /// SetValue would reject, as well as attached ones such as Drag.
        /// </summary>
        IList<DependencyProperty> GetProperties(Type type)
        {
            List<DependencyProperty> properties = new List<DependencyProperty>();
            foreach (PropertyDescriptor propertyDesc in TypeDescriptor.GetProperties(type))
            {
                DependencyPropertyDescriptor dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(propertyDesc);

                if (dependencyPropertyDescriptor != null
                    && dependencyPropertyDescriptor.IsBrowsable
                    && !dependencyPropertyDescriptor.IsReadOnly
                    && !dependencyPropertyDescriptor.IsAttached)
                {
                    properties.Add(dependencyPropertyDescriptor.DependencyProperty);
                }
            }

            return properties;
        }

        /// <summary>
        /// Copies property values and bindings from the given control onto this one. Using the
        /// common ancestor's property list ensures that every copied property is registered on both
        /// types. Copying Dock, DockMode and similar properties fires their change callbacks on
        /// this control.
        /// </summary>
        internal void Clone(C1DockTabControl tabControl)
        {
            IList<DependencyProperty> properties = null;
            properties = GetProperties(GetCommonAncestorType(GetType(), tabControl.GetType()));

            foreach (DependencyProperty property in properties)
            {
                CopyBindingExpression(tabControl, property);
            }
        }

        #region Dependency properties

        /// <summary>
        /// Side of the layout this control is docked to. A change updates the splitter orientation
        /// and the menu state, and invalidates the root's panels.
        /// </summary>
        public Dock Dock
        {
            get { return (Dock)GetValue(DockProperty); }
            set { SetValue(DockProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Dock.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DockProperty =
            DependencyProperty.Register("Dock", typeof(Dock), typeof(C1DockTabControl),
                new PropertyMetadata((s, e) =>
                {
                    C1DockTabControl control = (C1DockTabControl)s;

                    // Splitter exists from the constructor on, so this callback can use it for any
                    // value set after construction.
                    control.Splitter.Orientation = control.Dock.GetOrientation();
                    control.UpdateVisualState();
                    C1DockControl.InvalidatePanels(control);
                }));


        /// <summary>
        /// Minimum docked width, 0 by default. Like the other size and fill properties below, a
        /// change only asks the root to recompute lengths.
        /// </summary>
        public double DockMinWidth
        {
            get { return (double)GetValue(DockMinWidthProperty); }
            set { SetValue(DockMinWidthProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DockMinWidth.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DockMinWidthProperty =
            DependencyProperty.Register("DockMinWidth", typeof(double), typeof(C1DockTabControl),
                new PropertyMetadata(0d, (s, e) =>
                {
                    C1DockTabControl control = (C1DockTabControl)s;
                    C1DockControl.InvalidateLength(control);
                }));


        public double DockMinHeight
        {
            get { return (double)GetValue(DockMinHeightProperty); }
            set { SetValue(DockMinHeightProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DockMinHeight.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DockMinHeightProperty =
            DependencyProperty.Register("DockMinHeight", typeof(double), typeof(C1DockTabControl),
                new PropertyMetadata(0d, (s, e) =>
                {
                    C1DockTabControl control = (C1DockTabControl)s;
                    C1DockControl.InvalidateLength(control);
                }));



        /// <summary>
        /// Preferred docked width. Its default of 200 is also the default for DockHeight.
        /// </summary>
        public double DockWidth
        {
            get { return (double)GetValue(DockWidthProperty); }
            set { SetValue(DockWidthProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DockWidth.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DockWidthProperty =
            DependencyProperty.Register("DockWidth", typeof(double), typeof(C1DockTabControl),
                new PropertyMetadata(200d, (s, e) =>
                {
                    C1DockTabControl control = (C1DockTabControl)s;
                    C1DockControl.InvalidateLength(control);
                }));


        public double DockHeight
        {
            get { return (double)GetValue(DockHeightProperty); }
            set { SetValue(DockHeightProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DockHeight.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DockHeightProperty =
            DependencyProperty.Register("DockHeight", typeof(double), typeof(C1DockTabControl),
                new PropertyMetadata(200d, (s, e) =>
                {
                    C1DockTabControl control = (C1DockTabControl)s;
                    C1DockControl.InvalidateLength(control);
                }));



        /// <summary>
        /// Fill flags have no explicit default, so they start as false. A change triggers the same
        /// length recalculation as the size properties.
        /// </summary>
        public bool HorizontalFill
        {
            get { return (bool)GetValue(HorizontalFillProperty); }
            set { SetValue(HorizontalFillProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HorizontalFill.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HorizontalFillProperty =
            DependencyProperty.Register("HorizontalFill", typeof(bool), typeof(C1DockTabControl),
                new PropertyMetadata((s, e) =>
                {
                    C1DockTabControl control = (C1DockTabControl)s;
                    C1DockControl.InvalidateLength(control);
                }));


        public bool VerticalFill
        {
            get { return (bool)GetValue(VerticalFillProperty); }
            set { SetValue(VerticalFillProperty, value); }
        }

        // Using a DependencyProperty as the backing store for VerticalFill.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty VerticalFillProperty =
            DependencyProperty.Register("VerticalFill", typeof(bool), typeof(C1DockTabControl),
                new PropertyMetadata((s, e) =>
                {
                    C1DockTabControl control = (C1DockTabControl)s;
                    C1DockControl.InvalidateLength(control);
                }));


        /// <summary>
        /// Attached property that turns any UIElement into a drag handle for the given tab control.
        /// </summary>
        public static C1DockTabControl GetDrag(UIElement element)
        {
            return (C1DockTabControl)element.GetValue(DragProperty);
        }

        public static void SetDrag(UIElement element, C1DockTabControl value)
        {
            element.SetValue(DragProperty, value);
        }

        // Using a DependencyProperty as the backing store for Drag.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DragProperty =
            DependencyProperty.RegisterAttached("Drag", typeof(C1DockTabControl), typeof(C1DockTabControl),
              new PropertyMetadata((s, e) =>
              {
                  UIElement source = (UIElement)s;
                  // The mouse handler is added only on a change from null to a value and removed
                  // only on a change from a value to null. When the value switches from one
                  // control to another, the single handler stays attached, and because it reads
                  // the current value at click time, it drags the new control.
                  if (e.OldValue != null && e.NewValue == null)
                  {
                      source.MouseLeftButtonDown -= DragSource_MouseLeftButtonDown;
                  }
                  else if (e.OldValue == null && e.NewValue != null)
                  {
                      source.MouseLeftButtonDown += DragSource_MouseLeftButtonDown;
                  }
              }));

        /// <summary>
        /// On left button press, wraps the handle's tab control in DockDragDropData and starts the
        /// drag from this mouse event.
        /// </summary>
        static void DragSource_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UIElement source = (UIElement)sender;

            C1DockTabControl tabControl = GetDrag(source);

            DockDragDropData data = new DockDragDropData();
            data.SourceTabControl = tabControl;
            data.DoDragDrop(e);
        }

        /// <summary>
        /// Before the base handling, every C1DockTabItem that reports IsSelected pushes its index
        /// into SelectedIndex. If several items are selected, the last one in item order wins.
        /// Items of other types are skipped.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            foreach (object itemSource in Items)
            {
                if (itemSource is C1DockTabItem)
                {
                    C1DockTabItem tabItem = itemSource as C1DockTabItem;

                    if (tabItem.IsSelected)
                    {
                        int index = IndexFromTabItem(tabItem);
                        this.SelectedIndex = index;
                    }
                }
            }
            base.OnItemsChanged(e);
        }

        /// <summary>
        /// Items that are already C1DockTabItem are used as their own containers; any other item is
        /// wrapped in a new C1DockTabItem.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1DockTabItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1DockTabItem();
        }

        /// <summary>
        /// Maps ActualDockMode to one of the three DockModeStates. Hidden has no state of its own,
        /// so the previous state stays in effect. Load and template application pass false, and
        /// mode changes pass true.
        /// </summary>
        protected void ChangeVisualStateDockMode(bool useTransitions)
        {
            if (ActualDockMode == DockMode.Docked)
            {
                VisualStateHelper.GoToState(this, "DockModeDocked", useTransitions);
            }

            if (ActualDockMode == DockMode.Sliding)
            {
                VisualStateHelper.GoToState(this, "DockModeSliding", useTransitions);
            }

            if (ActualDockMode == DockMode.Floating)
            {
                VisualStateHelper.GoToState(this, "DockModeFloating", useTransitions);
            }
        }

        /// <summary>
        /// Mode requested by buttons, menu items or code. The visual state and menu checks follow
        /// ActualDockMode, not this property.
        /// </summary>
        public DockMode DockMode
        {
            get { return (DockMode)GetValue(DockModeProperty); }
            set { SetValue(DockModeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DockMode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DockModeProperty =
            DependencyProperty.Register("DockMode", typeof(DockMode), typeof(C1DockTabControl),
                new PropertyMetadata(OnDockModePropertyChanged));

        /// <summary>
        /// Forwards the old value to the instance handler, which notifies the root dock control.
        /// </summary>
        static void OnDockModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DockTabControl control = d as C1DockTabControl;

            DockMode oldValue = (DockMode)e.OldValue;

            control.OnDockModeChanged(oldValue);
        }



        /// <summary>
        /// Mode the control actually shows. A change refreshes the checked menu item and then moves
        /// to the matching visual state with transitions.
        /// </summary>
        internal DockMode ActualDockMode
        {
            get { return (DockMode)GetValue(ActualDockModeProperty); }
            set { SetValue(ActualDockModeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ActualDockMode.  This enables animation, styling, binding, etc...
        internal static readonly DependencyProperty ActualDockModeProperty =
            DependencyProperty.Register("ActualDockMode", typeof(DockMode), typeof(C1DockTabControl),
                new PropertyMetadata(OnActualDockModePropertyChanged));

        static void OnActualDockModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DockTabControl control = d as C1DockTabControl;

            DockMode oldValue = (DockMode)e.OldValue;

            control.OnActualDockModeChanged(oldValue);

            control.ChangeVisualStateDockMode(true);
        }



        /// <summary>
        /// ShowHeader and ShowMenu default to true and have no change callbacks, so only bindings
        /// to them react to changes.
        /// </summary>
        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { SetValue(ShowHeaderProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ShowHeader.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ShowHeaderProperty =
            DependencyProperty.Register("ShowHeader", typeof(bool), typeof(C1DockTabControl),
            new PropertyMetadata(true));



        public bool ShowMenu
        {
            get { return (bool)GetValue(ShowMenuProperty); }
            set { SetValue(ShowMenuProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ShowMenu.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ShowMenuProperty =
            DependencyProperty.Register("ShowMenu", typeof(bool), typeof(C1DockTabControl),
                new PropertyMetadata(true));


        /// <summary>
        /// Each of the four CanUser flags defaults to true. A change to any of them recomputes
        /// whether the mode buttons panel is shown.
        /// </summary>
        public bool CanUserDock
        {
            get { return (bool)GetValue(CanUserDockProperty); }
            set { SetValue(CanUserDockProperty, value); }
        }

        void OnCanUserDockChanged(bool oldValue)
        {
            UpdateStackPanelButtonsVisibility();
        }

        // Using a DependencyProperty as the backing store for CanUserDock.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CanUserDockProperty =
            DependencyProperty.Register("CanUserDock", typeof(bool), typeof(C1DockTabControl),
                new PropertyMetadata(true, OnCanUserDockPropertyChanged));

        static void OnCanUserDockPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DockTabControl control = d as C1DockTabControl;

            bool oldValue = (bool)e.OldValue;

            control.OnCanUserDockChanged(oldValue);
        }



        public bool CanUserSlide
        {
            get { return (bool)GetValue(CanUserSlideProperty); }
            set { SetValue(CanUserSlideProperty, value); }
        }

        void OnCanUserSlideChanged(bool oldValue)
        {
            UpdateStackPanelButtonsVisibility();
        }

        // Using a DependencyProperty as the backing store for CanUserSlide.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CanUserSlideProperty =
            DependencyProperty.Register("CanUserSlide", typeof(bool), typeof(C1DockTabControl),
                new PropertyMetadata(true, OnCanUserSlidePropertyChanged));

        static void OnCanUserSlidePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DockTabControl control = d as C1DockTabControl;

            bool oldValue = (bool)e.OldValue;

            control.OnCanUserSlideChanged(oldValue);
        }



        public bool CanUserFloat
        {
            get { return (bool)GetValue(CanUserFloatProperty); }
            set { SetValue(CanUserFloatProperty, value); }
        }

        void OnCanUserFloatChanged(bool oldValue)
        {
            UpdateStackPanelButtonsVisibility();
        }

        // Using a DependencyProperty as the backing store for CanUserFloat.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CanUserFloatProperty =
            DependencyProperty.Register("CanUserFloat", typeof(bool), typeof(C1DockTabControl),
                new PropertyMetadata(true, OnCanUserFloatPropertyChanged));

        static void OnCanUserFloatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DockTabControl control = d as C1DockTabControl;

            bool oldValue = (bool)e.OldValue;

            control.OnCanUserFloatChanged(oldValue);
        }



        public bool CanUserHide
        {
            get { return (bool)GetValue(CanUserHideProperty); }
            set { SetValue(CanUserHideProperty, value); }
        }

        void OnCanUserHideChanged(bool oldValue)
        {
            UpdateStackPanelButtonsVisibility();
        }

        // Using a DependencyProperty as the backing store for CanUserHide.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CanUserHideProperty =
            DependencyProperty.Register("CanUserHide", typeof(bool), typeof(C1DockTabControl),
                new PropertyMetadata(true, OnCanUserHidePropertyChanged));

        static void OnCanUserHidePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DockTabControl control = d as C1DockTabControl;

            bool oldValue = (bool)e.OldValue;

            control.OnCanUserHideChanged(oldValue);
        }

        /// <summary>
        /// Applies the current CanUser flags as soon as the panel is found in the template.
        /// </summary>
        void InitializeStackPanelButtonsPart()
        {
            UpdateStackPanelButtonsVisibility();
        }

        void UpdateStackPanelButtonsVisibility()
        {
            if (_elementStackPanelButtons != null)
            {
                // The four flags are OR'ed together and converted with ToVisibility; for example,
                // with all four false the result comes from false, and a single true flag gives
                // the same result as all four true.
                _elementStackPanelButtons.Visibility = ((CanUserDock | CanUserSlide | CanUserFloat | CanUserHide)).ToVisibility();
            }
        }

        /// <summary>
        /// Checks only the menu item that matches ActualDockMode; the other items are not changed
        /// here. Items absent from the template are skipped, and the base class then updates its
        /// own state.
        /// </summary>
        internal override void UpdateVisualState()
        {
            switch (ActualDockMode)
            {
                case DockMode.Docked:
                    if (_elementDockedMenuItem != null)
                    {
                        _elementDockedMenuItem.IsChecked = true;
                    }
                    break;
                case DockMode.Sliding:
                    if (_elementSlidingMenuItem != null)
                    {
                        _elementSlidingMenuItem.IsChecked = true;
                    }
                    break;
                case DockMode.Floating:
                    if (_elementFloatingMenuItem != null)
                    {
                        _elementFloatingMenuItem.IsChecked = true;
                    }
                    break;
                case DockMode.Hidden:
                    if (_elementHiddenMenuItem != null)
                    {
                        _elementHiddenMenuItem.IsChecked = true;
                    }
                    break;
            }

            base.UpdateVisualState();
        }

        /// <summary>
        /// The brush properties have no default value and no callback; they stay null unless a
        /// style or the user sets them.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        // Using a DependencyProperty as the backing store for MouseOverBrush.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1DockTabControl),
                null);


        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        // Using a DependencyProperty as the backing store for PressedBrush.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1DockTabControl),
                null);
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HeaderBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(C1DockTabControl),
                null);

        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HeaderForeground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(C1DockTabControl),
                null);

        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1DockTabControl),
                null);

        public Brush TabStripBackground
        {
            get { return (Brush)GetValue(TabStripBackgroundProperty); }
            set { SetValue(TabStripBackgroundProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TabStripBackground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TabStripBackgroundProperty =
            DependencyProperty.Register("TabStripBackground", typeof(Brush), typeof(C1DockTabControl),
                null);

        public Brush TabStripForeground
        {
            get { return (Brush)GetValue(TabStripForegroundProperty); }
            set { SetValue(TabStripForegroundProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TabStripForeground.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TabStripForegroundProperty =
            DependencyProperty.Register("TabStripForeground", typeof(Brush), typeof(C1DockTabControl),
                null);

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockTabControl"/> class.
        /// </summary>
        public C1DockTabControl()
        {
            // Selects this type's default style, so the theme template with the required parts is
            // used instead of the base C1TabControl one.
            base.DefaultStyleKey = typeof(C1DockTabControl);

            // Reapplies the dock mode state without transitions once the control is loaded, in
            // case the template was applied earlier.
            Loaded += (s, e) =>
            {
                ChangeVisualStateDockMode(false);
            };
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Constructor setup: the license check, the StyleShadow binding to this control's Style,
        /// the splitter, a SelectionChanged handler that tells the root dock control its view
        /// changed, and the adapter with its own ContentPresenter. Splitter and Adapter must exist
        /// before the Dock and DockMode callbacks run.
        /// </summary>
        void SetCustomDefaultValues()
		{
			LicenseHelper.License(typeof(C1DockTabControl), this);

            SetBinding(StyleShadowProperty, new Binding().From(this, x => x.Style));

            Splitter = new C1DockSplitter()
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
                TabControl = this
            };
            SelectionChanged += (param0, param1) =>
            {
                C1DockControl dock = C1DockControl.GetRoot(this);
                if (dock != null)
                {
                    dock.OnViewChanged();
                }
            };

            Adapter = new DockAdapter<ContentPresenter>()
            {
                Control = this,
                Presenter = new ContentPresenter()
            };
        }

        /// <summary>
        /// Merges another control's tabs into this one and leaves that control empty. Dropping a
        /// control onto itself does nothing.
        /// </summary>
        internal void DropTabControl(C1DockTabControl moving)
        {
            if (moving == this)
            {
                return;
            }

            moving.Orphan();

            // Items are taken from the end and each is inserted at index 0, so they keep their
            // order and end up in front. For example, moving [A,B,C] onto [X]: C gives [C,X], then
            // B gives [B,C,X], then A gives [A,B,C,X]. Each item is removed before it is inserted,
            // so it never belongs to both collections at once.
            while (moving.Items.Count > 0)
            {
                object p = moving.Items[moving.Items.Count - 1];
                moving.Items.Remove(p);
                Items.Insert(0, p);
            }
        }

        void InitializeDockedButtonPart()
        {
            // The docked button docks this control, or the floating group that contains it.
            _elementDockedButton.Click += (param0, param1) =>
            {
                DockFloatingGroup();
            };
        }

        void InitializeDockedMenuItemPart()
        {
            // After docking, the item is checked again so that the click does not leave it toggled
            // off.
            _elementDockedMenuItem.Click += (param0, param1) =>
            {
                DockFloatingGroup();

                _elementDockedMenuItem.IsChecked = true;
            };
        }

        /// <summary>
        /// Requests Docked for this control, and then, if ActualDockMode is still Floating, walks
        /// up the chain of C1DockGroup parents. Anchor gives the floating mode to the enclosing
        /// group, so the first floating group found is the one switched to Docked, and the walk
        /// stops there. If the chain reaches a parent that is not a group, only this control's
        /// DockMode has been changed.
        /// </summary>
        void DockFloatingGroup()
        {
            DockMode = DockMode.Docked;
            if (ActualDockMode != DockMode.Floating)
            {
                return;
            }

            FrameworkElement element = this;

            while (true)
            {
                C1DockGroup parent = element.Parent as C1DockGroup;
                if (parent == null)
                {
                    // to the last tab control in the floating window
                    return;
                }

                if (parent.DockMode == DockMode.Floating)
                {
                    parent.DockMode = DockMode.Docked;
                    return;
                }

                element = parent;
            }
        }

        void InitializeSlidingButtonPart()
        {
            // Each mode button only sets DockMode; the root dock control and ActualDockMode take
            // it from there.
            _elementSlidingButton.Click += (param0, param1) =>
            {
                DockMode = DockMode.Sliding;
            };
        }

        void InitializeSlidingMenuItemPart()
        {
            _elementSlidingMenuItem.Click += (param0, param1) =>
            {
                DockMode = DockMode.Sliding;

                _elementSlidingMenuItem.IsChecked = true;
            };
        }

        void InitializeFloatingButtonPart()
        {
            _elementFloatingButton.Click += (param0, param1) =>
            {
                DockMode = DockMode.Floating;
            };
        }

        void InitializeFloatingMenuItemPart()
        {
            _elementFloatingMenuItem.Click += (param0, param1) =>
            {
                DockMode = DockMode.Floating;

                _elementFloatingMenuItem.IsChecked = true;
            };
        }

        void InitializeHiddenButtonPart()
        {
            // Besides hiding the control, closes the dropdown when the button panel is a
            // StackPanel whose first child is a C1DropDownButton, so the menu does not stay open
            // over a hidden control.
            _elementHiddenButton.Click += (param0, param1) =>
            {
                DockMode = DockMode.Hidden;

                StackPanel buttons = (_elementStackPanelButtons as StackPanel);
                if (buttons != null && buttons.Children.Count > 0)
                {
                    C1DropDownButton context = buttons.Children[0] as C1DropDownButton;
                    if (context != null)
                    {
                        context.IsDropDownOpen = false;
                    }
                }
            };
        }

        void InitializeHiddenMenuItemPart()
        {
            // As with the other menu items, the item is checked again after the mode is set, so
            // the click leaves it checked.
            _elementHiddenMenuItem.Click += (param0, param1) =>
            {
                DockMode = DockMode.Hidden;

                _elementHiddenMenuItem.IsChecked = true;
            };
        }

        /// <summary>
        /// Records the picker's new size and centers it again.
        /// </summary>
        void _elementPicker_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _pickerHeight = _elementPicker.ActualHeight;
            _pickerWidth = _elementPicker.ActualWidth;
            LocatePickerPosition();
        }

        /// <summary>
        /// Popup fields hold this control's size, taken from its own SizeChanged, while the picker
        /// fields hold the picker's size.
        /// </summary>
        double _popupHeight, _popupWidth, _pickerHeight, _pickerWidth;

        /// <summary>
        /// Centers the picker on this control by offsetting the popup by half the size difference.
        /// For example, a 400x300 control and a 100x100 picker give a horizontal offset of 150 and
        /// a vertical offset of 100. A picker larger than the control gives negative offsets.
        /// </summary>
        void LocatePickerPosition()
        {
            _elementInnerPopup.PlacementTarget = this;
            _elementInnerPopup.Placement = PlacementMode.Relative;
            _elementInnerPopup.VerticalOffset = (_popupHeight - _pickerHeight) / 2;
            _elementInnerPopup.HorizontalOffset = (_popupWidth - _pickerWidth) / 2;
        }

        void C1DockTabControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _popupHeight = e.NewSize.Height;
            _popupWidth = e.NewSize.Width;
            LocatePickerPosition();
        }

        /// <summary>
        /// Runs only after every required part was found, so the picker and popup used here are
        /// non-null. It subscribes the two size handlers that keep the picker centered and asks the
        /// root to refresh the sliding headers.
        /// </summary>
        void OnAfterApplyTemplate()
        {
            _elementPicker.SizeChanged += _elementPicker_SizeChanged;
            this.SizeChanged += C1DockTabControl_SizeChanged;

            UpdateVisualState();

            C1DockControl dockControl = C1DockControl.GetRoot(this);
            if (dockControl != null)
            {
                dockControl.InvalidateSlidingHeaders();
            }

            // In a browser-hosted application, the picker is taken out of the popup and added to
            // the popup's parent Grid, so it is shown inline instead of in a popup.
            if (BrowserInteropHelper.IsBrowserHosted)
            {
                _elementInnerPopup.Child = null;
                (_elementInnerPopup.Parent as Grid).Children.Add(_elementPicker);
            }
        }

        /// <summary>
        /// Opens this control in the sliding host when it is in sliding mode.
        /// </summary>
        public void SlideOpen()
        {
            // Does nothing unless the control is in sliding mode and sits under a root dock
            // control that has a sliding host; otherwise it hands itself to that host to be shown.
            if (DockMode != DockMode.Sliding)
            {
                return;
            }

            C1DockControl panels = C1DockControl.GetRoot(this);
            if (panels == null || panels._elementSlidingHost == null)
            {
                return;
            }
            panels._elementSlidingHost.SetTabControl(this);
        }

        #region  Template parts

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Get a reference to the tab panel in the template.
            string errors = string.Empty;
            // Base template parts are resolved first. Then each part is looked up, and missing
            // ones are recorded in errors. The menu items and buttons are optional and are wired
            // only when present; TabPanelPresenter, Picker, Preview, StackPanelButtons and
            // InnerPopup are required.
            base.OnApplyTemplate();
            _elementTabPanelPresenter = GetTemplateChild<ContentPresenter>(TabPanelPresenterElementName, true, ref errors);

            // Click handlers
            _elementDockedMenuItem = GetTemplateChild<C1MenuItem>(DockedMenuItemElementName, false, ref errors);
            if (_elementDockedMenuItem != null)
            {
                InitializeDockedMenuItemPart();
            }

            _elementSlidingMenuItem = GetTemplateChild<C1MenuItem>(SlidingMenuItemElementName, false, ref errors);
            if (_elementSlidingMenuItem != null)
            {
                InitializeSlidingMenuItemPart();
            }

            _elementFloatingMenuItem = GetTemplateChild<C1MenuItem>(FloatingMenuItemElementName, false, ref errors);
            if (_elementFloatingMenuItem != null)
            {
                InitializeFloatingMenuItemPart();
            }

            _elementHiddenMenuItem = GetTemplateChild<C1MenuItem>(HiddenMenuItemElementName, false, ref errors);
            if (_elementHiddenMenuItem != null)
            {
                InitializeHiddenMenuItemPart();
            }

            _elementDockedButton = GetTemplateChild<Button>(DockedButtonElementName, false, ref errors);
            if (_elementDockedButton != null)
            {
                InitializeDockedButtonPart();
            }

            _elementSlidingButton = GetTemplateChild<Button>(SlidingButtonElementName, false, ref errors);
            if (_elementSlidingButton != null)
            {
                InitializeSlidingButtonPart();
            }

            _elementFloatingButton = GetTemplateChild<Button>(FloatingButtonElementName, false, ref errors);
            if (_elementFloatingButton != null)
            {
                InitializeFloatingButtonPart();
            }

            _elementHiddenButton = GetTemplateChild<Button>(HiddenButtonElementName, false, ref errors);
            if (_elementHiddenButton != null)
            {
                InitializeHiddenButtonPart();
            }

            _elementPicker = GetTemplateChild<C1DockPicker>(PickerElementName, true, ref errors);
            _elementPreview = GetTemplateChild<C1DockPreview>(PreviewElementName, true, ref errors);

            _elementStackPanelButtons = GetTemplateChild<FrameworkElement>(StackPanelButtonsElementName, true, ref errors);
            if (_elementStackPanelButtons != null)
            {
                InitializeStackPanelButtonsPart();
            }

            _elementInnerPopup = GetTemplateChild<Popup>(InnerPopupElementName, true, ref errors);


            // With errors, nothing else is wired: the method returns quietly when no Template is
            // set, ignores the errors in design mode, and otherwise throws with the combined error
            // text.
            if (!string.IsNullOrEmpty(errors))
            {
                if (Template == null)
                {
                    return;
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1DockTabControl.\nDetails: {0}", errors));
                }
            }
            else
            {
               
                // Only a complete template gets the initial visual state and the picker and popup
                // wiring.
                ChangeVisualStateDockMode(false);
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Retrieve a part of a template.
        /// </summary>
        /// <typeparam name="T">Type of the part to retrieve.</typeparam>
        /// <param name="childName">Name of the part.</param>
        /// <param name="required">true if the part is mandatory (throws an exception if not found), false otherwise.</param>
        /// <param name="errors">String to append error messages if required part is not found.</param>
        /// <returns>The specified part, or null if not found.</returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Looks up the named element and lets VerifyTemplateChild add an error message when it
            // is absent or of the wrong type. The result is null whenever the element is not a T.
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Retrieve a resource from the control template.
        /// </summary>
        /// <typeparam name="T">Type of the resource to retrieve.</typeparam>
        /// <param name="root">Framework element that contains the control's template.</param>
        /// <param name="resourceName">Name of the resource.</param>
        /// <param name="required">True if the part is mandatory (throws exception if not found), false otherwise.</param>
        /// <param name="errors">String to append error messages if required resource is not found.</param>
        /// <returns>The specified resource, or null if not found.</returns>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Same check as for template parts, but the item is looked up by key in the given
            // element's Resources.
            object child = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Retrieve a resource from the control template.
        /// </summary>
        /// <param name="root">Framework element that contains the control's template.</param>
        /// <param name="resourceName">Name of the resource.</param>
        /// <param name="required">True if the part is mandatory (throws exception if not found), false otherwise.</param>
        /// <param name="errors">String to append error messages if required resource is not found.</param>
        /// <returns>The specified resource, or null if not found.</returns>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            // Storyboard-typed shorthand for the generic resource lookup.
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion
    }
}
