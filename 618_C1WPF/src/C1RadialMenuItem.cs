/*
 * Implements one item of a radial menu as an ItemsControl that can hold its own sub-items.
 * OnApplyTemplate finds the named template parts, after which property-change callbacks push
 * Header, Icon and check state into those parts. When ShowSelectedItem is on, the child at
 * SelectedIndex can stand in for this item's header, icon, check mark and click. Pointer and key
 * input set IsPointerOver, update the owning C1RadialMenu's highlighted item and, on release,
 * toggle checking, apply auto-selection and raise Click, which also runs Command. The owner menu
 * and parent item are found in the visual tree once and then cached, and the CommonStates and
 * HighlightedStates visual states are recomputed whenever enabled, pointer, command or selection
 * state changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.WPF;

namespace C1.WPF
{
    /// <summary>
    /// Template contract for the control. HeaderPanel is the only part requested as required in
    /// OnApplyTemplate; the other parts may be missing, and every use of them is null-checked. The
    /// state names declared here are the exact strings passed to VisualStateHelper.GoToState below,
    /// so a renamed state in the template must be renamed in both places.
    /// </summary>
    [TemplateVisualState(Name = "PointerOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplatePart(Name = IconPresenterElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = HeaderPresenterElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = HeaderPanelElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ExpandButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = CheckElementElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = EnterStoryboardElementName, Type = typeof(Storyboard))]
    [TemplateVisualState(Name = "Highlighted", GroupName = "HighlightedStates")]
    [TemplateVisualState(Name = "NonHighlighted", GroupName = "HighlightedStates")] 
    public class C1RadialMenuItem : ItemsControl
    {
        #region Fields
        /// <summary>
        /// Cache behind ParentItem. It is filled lazily from the visual tree, or assigned directly
        /// by a parent's OnItemsChanged and by MenuItems when it builds color items on the fly.
        /// </summary>
        ItemsControl _parent = null;
        /// <summary>
        /// Cache behind Menu. Once it is non-null it is never looked up again. It is assigned
        /// directly for generated color items and for selected children that have no menu yet.
        /// </summary>
        C1RadialMenu _menu = null;
        /// <summary>
        /// Cache behind SelectedItem. Only OnSelectedIndexChanged clears it, so the resolved child
        /// stays in use until SelectedIndex changes.
        /// </summary>
        C1RadialMenuItem _selectedItem = null;
        /// <summary>
        /// True only when the last OnApplyTemplate found no template errors. OnAfterApplyTemplate
        /// does nothing while this is false.
        /// </summary>
        internal bool _templateLoadedProperly = false;
        /// <summary>
        /// Set at the start of OnApplyTemplate and reset when the template has errors. Group-name
        /// and highlight changes reach the menu only while it is true, so changes made before the
        /// template loads are not forwarded.
        /// </summary>
        internal bool _isLoaded;
        internal ContentControl _elementIconPresenter;
        /// <summary>
        /// These part-name constants feed both the class attributes and the GetTemplateChild
        /// lookups, which keeps the declared contract and the actual lookups matching.
        /// </summary>
        internal const string IconPresenterElementName = "IconPresenter";
        internal ContentControl _elementHeaderPresenter;
        internal const string HeaderPresenterElementName = "HeaderPresenter";
        internal Grid _elementHeaderPanel;
        internal const string HeaderPanelElementName = "HeaderPanel";
        internal Button _elementExpandButton;
        internal const string ExpandButtonElementName = "ExpandButton";
        internal FrameworkElement _elementCheckElement;
        internal const string CheckElementElementName = "CheckElement";
        /// <summary>
        /// Filled first by a template-child lookup. OnAfterApplyTemplate replaces it with the
        /// HeaderPanel resource of the same name if that resource exists.
        /// </summary>
        internal Storyboard _elementEnterStoryboard;
        internal const string EnterStoryboardElementName = "EnterStoryboard";
        #endregion

        #region Constructor
        /// <summary>
        /// The Loaded handler added here puts HighlightedStates in place without transitions. It is
        /// subscribed before the handlers in SetCustomDefaultValues, so it runs first on Loaded.
        /// </summary>
        public C1RadialMenuItem()
        {
            Loaded += delegate { ChangeVisualStateHighlighted(false); };
            SetCustomDefaultValues();
        }
        #endregion

        #region Properties
        #region dependency properties
        /// <summary>
        /// Overriding the default style key makes the theme style keyed by this type supply the
        /// template that OnApplyTemplate expects.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "DependencyProperties registration order dependency")]
        static C1RadialMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RadialMenuItem), new FrameworkPropertyMetadata(typeof(C1RadialMenuItem)));
        }

        #region Angle

        /// <summary>
        /// Gets or sets the angle of the menu item
        /// </summary>
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="Angle"/> property.
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register(
            "Angle",
            typeof(double),
            typeof(C1RadialMenuItem),
            new PropertyMetadata((double)0.0));

        #endregion

        #region ExpandAreaThickness
        /// <summary>
        /// Gets or sets the ExpandAreaThickness property value.
        /// </summary>
        public double ExpandAreaThickness
        {
            get { return (double)GetValue(ExpandAreaThicknessProperty); }
            set { SetValue(ExpandAreaThicknessProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="ExpandAreaThickness"/> property.
        /// </summary>
        public static readonly DependencyProperty ExpandAreaThicknessProperty = DependencyProperty.Register(
            "ExpandAreaThickness",
            typeof(double),
            typeof(C1RadialMenuItem),
            new PropertyMetadata(25.0));
        #endregion

        #region CenterPoint
        /// <summary>
        /// Gets or sets the CenterPoint property value.
        /// </summary>
        public Point CenterPoint
        {
            get { return (Point)GetValue(CenterPointProperty); }
            set { SetValue(CenterPointProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="CenterPoint"/> property.
        /// </summary>
        public static readonly DependencyProperty CenterPointProperty = DependencyProperty.Register(
            "CenterPoint",
            typeof(Point), 
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region OuterArc
        /// <summary>
        /// Gets or sets the OuterArc property value.
        /// </summary>
        public ArcSegmentDef OuterArc
        {
            get { return (ArcSegmentDef)GetValue(OuterArcProperty); }
            set { SetValue(OuterArcProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="OuterArc"/> property.
        /// </summary>
        public static readonly DependencyProperty OuterArcProperty = DependencyProperty.Register(
            "OuterArc",
            typeof(ArcSegmentDef), 
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region ExpandArc
        /// <summary>
        /// Gets or sets the ExpandArc property value.
        /// </summary>
        public ArcSegmentDef ExpandArc
        {
            get { return (ArcSegmentDef)GetValue(ExpandArcProperty); }
            set { SetValue(ExpandArcProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="ExpandArc"/> property.
        /// </summary>
        public static readonly DependencyProperty ExpandArcProperty = DependencyProperty.Register(
            "ExpandArc", 
            typeof(ArcSegmentDef), 
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region CheckArc
        /// <summary>
        /// Gets or sets the CheckArc property value.
        /// </summary>
        public ArcSegmentDef CheckArc
        {
            get { return (ArcSegmentDef)GetValue(CheckArcProperty); }
            set { SetValue(CheckArcProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="CheckArc"/> property.
        /// </summary>
        public static readonly DependencyProperty CheckArcProperty = DependencyProperty.Register(
            "CheckArc",
            typeof(ArcSegmentDef), 
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region Command
        /// <summary>
        /// Gets or sets the Command property value.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="Command"/> property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command",
            typeof(ICommand), 
            typeof(C1RadialMenuItem), 
            new PropertyMetadata(OnCommandPropertyChanged));

        /// <summary>
        /// Each static callback casts the sender and forwards the old value to a private instance
        /// handler. The instance handler reads the new value from the property itself.
        /// </summary>
        private static void OnCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (ICommand)e.OldValue;
            owner.OnCommandChanged(oldValue);
        }

        #endregion

        #region CommandParameter
        /// <summary>
        /// Gets or sets the CommandParameter property value.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="CommandParameter"/> property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter",
            typeof(object), 
            typeof(C1RadialMenuItem), 
            new PropertyMetadata(OnCommandParameterPropertyChanged));

        /// <summary>
        /// Changing the parameter can change the result of CanExecute, so the command's enabled
        /// state is re-evaluated.
        /// </summary>
        private static void OnCommandParameterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (object)e.OldValue;
            owner.OnCommandParameterChanged(oldValue);
        }
        #endregion

        #region ForcePointerOver
        /// <summary>
        /// Gets or sets whether PointerOver visual state is forced 
        /// regardless whether pointer is truly over this control.
        /// </summary>
        internal bool ForcePointerOver
        {
            // Read only by ChangeVisualStateCommon. It lets a caller show PointerOver when
            // IsPointerOver is false.
            get { return (bool)GetValue(ForcePointerOverProperty); }
            set { SetValue(ForcePointerOverProperty, value); }
        }

        internal static readonly DependencyProperty ForcePointerOverProperty = DependencyProperty.Register(
            "ForcePointerOver", 
            typeof(bool), 
            typeof(C1RadialMenuItem), 
            new PropertyMetadata(OnForcePointerOverPropertyChanged));

        /// <summary>
        /// Changing the forced flag goes through the same path as a real pointer change, so the
        /// CommonStates group is recomputed with transitions.
        /// </summary>
        private static void OnForcePointerOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (bool)e.OldValue;
            owner.OnForcePointerOverChanged(oldValue);
        }
        #endregion

        #region GroupName
        /// <summary>
        /// Gets or sets the GroupName property value.
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="GroupName"/> property.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register(
            "GroupName",
            typeof(string),
            typeof(C1RadialMenuItem),
            new PropertyMetadata(OnGroupNamePropertyChanged));

        /// <summary>
        /// Group changes reach the menu only after the template has loaded, through
        /// OnGroupNameChanged.
        /// </summary>
        private static void OnGroupNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (string)e.OldValue;
            owner.OnGroupNameChanged(oldValue);
        }
        #endregion

        #region Header
        /// <summary>
        /// Gets or sets the Header property value.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="Header"/> property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header",
            typeof(object), 
            typeof(C1RadialMenuItem), 
            new PropertyMetadata(OnHeaderPropertyChanged));

        /// <summary>
        /// Header, HeaderTemplate, Icon and IconStyle callbacks all end in OnHeaderChanged or
        /// OnIconChanged. Those methods are no-ops until the matching presenter part exists.
        /// </summary>
        private static void OnHeaderPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (object)e.OldValue;
            owner.OnHeaderChanged(oldValue);
        }
        #endregion

        #region HeaderTemplate
        /// <summary>
        /// Gets or sets the HeaderTemplate property value.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="HeaderTemplate"/> property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register(
            "HeaderTemplate", 
            typeof(DataTemplate), 
            typeof(C1RadialMenuItem),
            new PropertyMetadata(OnHeaderTemplatePropertyChanged));

        private static void OnHeaderTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (DataTemplate)e.OldValue;
            owner.OnHeaderTemplateChanged(oldValue);
        }
    
        #endregion

        #region AccentBrush

        /// <summary>
        /// Gets or sets the Accent color property value.
        /// </summary>
        public Brush AccentBrush
        {
            get { return (Brush)GetValue(AccentBrushProperty); }
            set { SetValue(AccentBrushProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="AccentBrush"/> property.
        /// </summary>
        public static readonly DependencyProperty AccentBrushProperty = 
            DependencyProperty.Register(
            "AccentBrush",
            typeof(Brush),
            typeof(C1RadialMenuItem),
            null);
        #endregion

        #region Icon

        /// <summary>
        /// Gets or sets the Icon property value.
        /// </summary>
        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="Icon"/> property.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register
        (
            "Icon", 
            typeof(object), 
            typeof(C1RadialMenuItem), 
            new PropertyMetadata(OnIconPropertyChanged));

        private static void OnIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (object)e.OldValue;
            owner.OnIconChanged(oldValue);
        }

        #endregion

        #region IconStyle

        /// <summary>
        /// Gets or sets the IconStyle property value.
        /// </summary>
        public Style IconStyle
        {
            get { return (Style)GetValue(IconStyleProperty); }
            set { SetValue(IconStyleProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="IconStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty IconStyleProperty = DependencyProperty.Register(
            "IconStyle",
            typeof(Style),
            typeof(C1RadialMenuItem),
            new PropertyMetadata(OnIconStylePropertyChanged));

        private static void OnIconStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (Style)e.OldValue;
            owner.OnIconStyleChanged(oldValue);
        }
        #endregion

        #region IsCheckable

        /// <summary>
        /// Gets or sets the IsCheckable property value.
        /// </summary>
        public bool IsCheckable
        {
            get { return (bool)GetValue(IsCheckableProperty); }
            set { SetValue(IsCheckableProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="IsCheckable"/> property.
        /// </summary>
        public static readonly DependencyProperty IsCheckableProperty = DependencyProperty.Register(
            "IsCheckable",
            typeof(bool),
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region IsChecked

        /// <summary>
        /// Gets or sets the IsChecked property value.
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="IsChecked"/> property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", 
            typeof(bool),
            typeof(C1RadialMenuItem), 
            new PropertyMetadata(OnIsCheckedPropertyChanged));

        private static void OnIsCheckedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (bool)e.OldValue;
            owner.OnIsCheckedChanged(oldValue);
        }

        #endregion

        #region IsHighlighted

        /// <summary>
        /// Gets or sets the IsHighlighted property value.
        /// </summary>
        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="IsHighlighted"/> property.
        /// </summary>
        public static readonly DependencyProperty IsHighlightedProperty = DependencyProperty.Register(
            "IsHighlighted", 
            typeof(bool), 
            typeof(C1RadialMenuItem),
            new PropertyMetadata(OnIsHighlightedPropertyChanged));

        /// <summary>
        /// After the instance handler has told the menu about the new highlight, the
        /// HighlightedStates visual state is updated with transitions. This keeps the template in
        /// step on every change, including programmatic ones.
        /// </summary>
        private static void OnIsHighlightedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (bool)e.OldValue;
            owner.OnIsHighlightedChanged(oldValue);
            owner.ChangeVisualStateHighlighted(true);
        }
        #endregion

        #region IsPointerOver

        /// <summary>
        /// Gets or sets the IsPointerOver property value.
        /// </summary>
        public bool IsPointerOver
        {
            get { return (bool)GetValue(IsPointerOverProperty); }
            // The setter is internal. Inside this class it is set only by the pointer enter and
            // leave handlers and by UpdateIsHighlighted.
            internal set { SetValue(IsPointerOverProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="IsPointerOver"/> property.
        /// </summary>
        public static readonly DependencyProperty IsPointerOverProperty = DependencyProperty.Register(
            "IsPointerOver", 
            typeof(bool), 
            typeof(C1RadialMenuItem),
            new PropertyMetadata(OnIsPointerOverPropertyChanged));

        /// <summary>
        /// While this flag is false, IsPointerOverChanged is not raised, but the visual state is
        /// still updated.
        /// </summary>
        private bool _throwIsPointerOverChanged = true;
        /// <summary>
        /// Occurs when <see cref="IsPointerOver"/> property changed
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsPointerOverChanged;

        private static void OnIsPointerOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (bool)e.OldValue;
            owner.OnIsPointerOverChanged(oldValue);

            // The event fires after the visual state has been updated and carries the old and new
            // values taken from the change arguments.
            if (owner.IsPointerOverChanged != null && owner._throwIsPointerOverChanged)
            {
                owner.IsPointerOverChanged(
                    owner,
                    new PropertyChangedEventArgs<bool> 
                    { 
                        OldValue = (bool)e.OldValue, 
                        NewValue = (bool)e.NewValue 
                    });
            }
        }
        #endregion

        #region TextAlignment
        /// <summary>
        /// Gets or sets the TextAlignment property value.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="TextAlignment"/> property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(
            "TextAlignment",
            typeof(TextAlignment),
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region TextDecorationsProperty
        /// <summary>
        /// Gets or sets the TextDecorationsProperty property value.
        /// </summary>
        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="TextDecorations"/> property.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty = DependencyProperty.Register(
            "TextDecorations", 
            typeof(TextDecorationCollection), 
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region TextWrapping

        /// <summary>
        /// Gets or sets the TextWrapping property value.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="TextWrapping"/> property.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(
            "TextWrapping", 
            typeof(TextWrapping), 
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region ToolTip
        /// <summary>
        /// Gets or sets the ToolTip property value.
        /// </summary>
        public object ToolTip
        {
            get { return (object)GetValue(ToolTipProperty); }
            set { SetValue(ToolTipProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="ToolTip"/> property.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register(
            "ToolTip",
            typeof(object),
            typeof(C1RadialMenuItem),
            null);

        /// <summary>
        /// Internal ToolTipInternal. The tooltip which could be gotten from ToolTip, Header, HeaderTemplate and DataContext
        /// </summary>
        internal virtual object ToolTipInternal
        {
            // Resolution order: the selected child's own ToolTipInternal (recursively), then
            // ToolTip, then a text form of Header, then DataContext. For example, a Header that is
            // a Button is skipped, so an item without a ToolTip falls back to its DataContext.
            get 
            {
                object result = null;

                if (SelectedItem != null)
                {
                    result = SelectedItem.ToolTipInternal;
                }

                result = result ?? ToolTip;

                // Only the first non-null source is kept; a TextBlock header contributes its Text.
                if (result == null && Header != null)
                {
                    if (Header is TextBlock)
                    {
                        result = (Header as TextBlock).Text;
                    }
                    else if (!(Header is FrameworkElement))
                    {
                        result = Header;
                    }
                }
                return result ?? DataContext;
            }
        }
        #endregion 
        
        #region ShowSelectedItem
        /// <summary>
        /// Gets or sets the ShowSelectedItem property value.
        /// </summary>
        public bool ShowSelectedItem
        {
            // SelectedItem resolves a child only while this is true. With the default of false,
            // headers, icons, check marks and clicks come from this item itself.
            get { return (bool)GetValue(ShowSelectedItemProperty); }
            set { SetValue(ShowSelectedItemProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="ShowSelectedItem"/> property.
        /// </summary>
        public static readonly DependencyProperty ShowSelectedItemProperty = DependencyProperty.Register(
            "ShowSelectedItem",
            typeof(bool),
            typeof(C1RadialMenuItem), 
            new PropertyMetadata(false));
        #endregion

        #region SelectedItemOptions

        /// <summary>
        /// Gets or sets the SelectedItemOptions property value.
        /// </summary>
        public SelectedItemOptions SelectedItemOptions
        {
            // Flags value, default All. OnHeaderChanged tests the Header bit and OnIconChanged
            // tests the Icon bit to decide whether the selected child replaces this item's
            // content.
            get { return (SelectedItemOptions)GetValue(SelectedItemOptionsProperty); }
            set { SetValue(SelectedItemOptionsProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="SelectedItemOptions"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemOptionsProperty = DependencyProperty.Register(
            "SelectedItemOptions", 
            typeof(SelectedItemOptions), 
            typeof(C1RadialMenuItem), 
            new PropertyMetadata(SelectedItemOptions.All, OnSelectedItemOptionsPropertyChanged));

        private static void OnSelectedItemOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (SelectedItemOptions)e.OldValue;
            owner.OnSelectedItemOptionsChanged(oldValue);
        }

        #endregion

        #region SelectedIndex
        /// <summary>
        /// Gets or sets the SelectedIndex property value.
        /// </summary>
        public int SelectedIndex
        {
            // Default 0, so with ShowSelectedItem on and at least one child, the first child
            // stands in for this item. A value outside 0..MenuItems.Count-1 resolves no child.
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="SelectedIndex"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
            "SelectedIndex",
            typeof(int),
            typeof(C1RadialMenuItem),
            new PropertyMetadata(0, OnSelectedIndexPropertyChanged));

        /// <summary>
        /// The change runs OnSelectedIndexChanged, which clears the cached child before any refresh
        /// reads it.
        /// </summary>
        private static void OnSelectedIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenuItem owner = d as C1RadialMenuItem;
            Debug.Assert(owner != null);

            var oldValue = (int)e.OldValue;
            owner.OnSelectedIndexChanged(oldValue);
        }
        #endregion

        #region AutoSelect

        /// <summary>
        /// Gets or sets the AutoSelect for sub items property value.
        /// </summary>
        public bool AutoSelect
        {
            // When true, releasing a selectable child writes that child's Index into this item's
            // SelectedIndex (see HandleSelection).
            get { return (bool)GetValue(AutoSelectProperty); }
            set { SetValue(AutoSelectProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="AutoSelect"/> property.
        /// </summary>
        public static readonly DependencyProperty AutoSelectProperty = DependencyProperty.Register(
            "AutoSelect",
            typeof(bool),
            typeof(C1RadialMenuItem),
            new PropertyMetadata(false));
        #endregion

        #region IsSelectable

        /// <summary>
        /// Gets or sets the IsSelectable property value.
        /// </summary>
        public bool IsSelectable
        {
            // A child with this set to false never changes its parent's SelectedIndex on click,
            // even under AutoSelect.
            get { return (bool)GetValue(IsSelectableProperty); }
            set { SetValue(IsSelectableProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="IsSelectable"/> property.
        /// </summary>
        public static readonly DependencyProperty IsSelectableProperty = DependencyProperty.Register(
            "IsSelectable",
            typeof(bool),
            typeof(C1RadialMenuItem),
            new PropertyMetadata(true));
        #endregion

        #region SectorCount

        /// <summary>
        /// Gets or sets the SectorCount property value.
        /// </summary>
        public int SectorCount
        {
            get { return (int)GetValue(SectorCountProperty); }
            set { SetValue(SectorCountProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="SectorCount"/> property.
        /// </summary>
        public static readonly DependencyProperty SectorCountProperty = DependencyProperty.Register(
            "SectorCount",
            typeof(int),
            typeof(C1RadialMenuItem),
            new PropertyMetadata(-1));
        #endregion

        #region DisplayIndex
        /// <summary>
        /// Gets or sets the DisplayIndex property value.
        /// </summary>
        public int DisplayIndex
        {
            get { return (int)GetValue(DisplayIndexProperty); }
            set { SetValue(DisplayIndexProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="DisplayIndex"/> property.
        /// </summary>
        public static readonly DependencyProperty DisplayIndexProperty = DependencyProperty.Register(
            "DisplayIndex",
            typeof(int),
            typeof(C1RadialMenuItem),
            new PropertyMetadata(-1));
        #endregion

        #region ItemContainerStyle

        /// <summary>
        /// Gets or sets the ItemContainerStyle property value.
        /// </summary>
        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="ItemContainerStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty ItemContainerStyleProperty = DependencyProperty.Register(
            "ItemContainerStyle", 
            typeof(Style), 
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region CollapseOnClick
        /// <summary>
        /// Gets or sets the CollapseOnClick property value.
        /// </summary>
        public bool CollapseOnClick
        {
            // Checked in OnClick. It collapses the menu only when the clicked item has no
            // sub-items, so items that open submenus never collapse it.
            get { return (bool)GetValue(CollapseOnClickProperty); }
            set { SetValue(CollapseOnClickProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="CollapseOnClick"/> property.
        /// </summary>
        public static readonly DependencyProperty CollapseOnClickProperty = DependencyProperty.Register(
            "CollapseOnClick",
            typeof(bool),
            typeof(C1RadialMenuItem),
            new PropertyMetadata(false));
        #endregion

        #region FocusCuesVisibility

        /// <summary>
        /// Gets or sets the FocusCuesVisibility property value.
        /// </summary>
        public Visibility FocusCuesVisibility
        {
            // Default Visible, set through metadata.
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="FocusCuesVisibility"/> property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty = DependencyProperty.Register(
            "FocusCuesVisibility", 
            typeof(Visibility), 
            typeof(C1RadialMenuItem), 
            new PropertyMetadata(Visibility.Visible));
        #endregion

        #region DisabledCuesVisibility

        /// <summary>
        /// Gets or sets the DisabledCuesVisibility property value.
        /// </summary>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="DisabledCuesVisibility"/> property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty = DependencyProperty.Register(
            "DisabledCuesVisibility",
            typeof(Visibility),
            typeof(C1RadialMenuItem),
            new PropertyMetadata(Visibility.Visible));
        #endregion

        #region HeaderBackground
        /// <summary>
        /// Gets or sets the HeaderBackground property value.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="HeaderBackground"/> property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty = DependencyProperty.Register(
            "HeaderBackground", 
            typeof(Brush), 
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region HeaderForeground
        /// <summary>
        /// Gets or sets the HeaderForeground property value.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        /// <summary>
        /// The DependencyProperty for the <see cref="HeaderForeground"/> property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty = DependencyProperty.Register(
            "HeaderForeground", 
            typeof(Brush), 
            typeof(C1RadialMenuItem), 
            null);
        #endregion

        #region [VisualState] Common States (ChangeVisualStateCommon)

        /// <summary>
        /// Computes the CommonStates state. A leaf item uses IsEnabled alone. An item with children
        /// that is otherwise enabled also asks its Command, or, if it has no Command, the displayed
        /// selected child. Example: IsEnabled true, no Command, ShowSelectedItem true, selected
        /// child disabled: realEnabled becomes false, HeaderPanel stops hit testing and the state
        /// is Disabled.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            bool realEnabled = IsEnabled;
            if (HasItems)
            {
                // SimpleMenu client could still use menuitem.Command instead of Click even though he has sub items.
                // In this case, OnClick will be called and command executed.
                if (realEnabled)
                {
                    if (Command != null)
                    {
                        // A parent may carry its own Command. In that case the command's
                        // CanExecute overrides the selected child's enabled state.
                        realEnabled = Command.CanExecute(CommandParameter);
                    }
                    else if (ShowSelectedItem && SelectedItem != null)
                    {
                        realEnabled = SelectedItem.IsEnabled;
                    }
                }

                // Only items with children toggle hit testing here. Leaf items get the same
                // treatment from RefreshCommandIsEnableProperty.
                if (_elementHeaderPanel != null)
                {
                    _elementHeaderPanel.IsHitTestVisible = realEnabled;
                }
            }

            if (realEnabled == true)
            {
                // ForcePointerOver shows the hover look without an actual pointer.
                if (IsPointerOver || ForcePointerOver)
                {
                    VisualStateHelper.GoToState(this, "PointerOver", useTransitions);
                }
                else
                {
                    VisualStateHelper.GoToState(this, "Normal", useTransitions);
                }
            }
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
        }

        /// <summary>
        /// Pointer changes always use transitions. Template application and command refreshes pass
        /// false instead.
        /// </summary>
        private void OnIsPointerOverChanged(bool oldValue)
        {
            ChangeVisualStateCommon(true);
        }

        private void OnForcePointerOverChanged(bool oldValue)
        {
            ChangeVisualStateCommon(true);
        }

        #endregion

        #region [VisualState] Highlighted States (ChangeVisualStateHighlighted)

        /// <summary>
        /// Picks Highlighted or NonHighlighted from IsHighlighted. It runs on Loaded, after a
        /// template is applied and on every IsHighlighted change.
        /// </summary>
        protected void ChangeVisualStateHighlighted(bool useTransitions)
        {
            if (IsHighlighted)
            {
                VisualStateHelper.GoToState(this, "Highlighted", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "NonHighlighted", useTransitions);
            }
        }
        #endregion
        #endregion
        #endregion

        #region Events

        /// <summary>
        /// Occurs when menu item is clicked by user.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Click;

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        /// <param name="e">Event argument, the <see cref="SourcedEventArgs.Source"/> is this control.</param>
        protected virtual void OnClick(SourcedEventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }

            Menu.OnItemClick(e);

            // Command Execute
            if (Command != null && IsEnabled)
            {
                if (Command.CanExecute(CommandParameter))
                {
                    Command.Execute(CommandParameter);
                }
            }

            // Only items without sub-items collapse the menu. A null Items collection is treated
            // as empty.
            if (CollapseOnClick && (Items == null || Items.Count == 0))
            {
                Menu.Collapse();
            }
        }

        /// <summary>
        /// Lets derived items see whether anyone listens to Click.
        /// </summary>
        protected bool IsClickSubscribed
        {
            get { return Click != null; }
        }

        /// <summary>
        /// Occurs when menu item is selected (checked) by user. 
        /// This event occurs when menu item is checked by clicking in the menu and when it becomes checked programmatically.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Checked;

        /// <summary>
        /// Raises the <see cref="Checked"/> event.
        /// </summary>
        /// <param name="e">Event argument, the <see cref="SourcedEventArgs.Source"/> is this control.</param>
        protected virtual void OnChecked(SourcedEventArgs e)
        {
            if (Checked != null) Checked(this, e);
            if (Menu != null) Menu.OnItemChecked(e);
        }

        /// <summary>
        /// Occurs when menu item is unselected (unchecked) by user. This event occurs when menu item is unchecked by clicking in the menu and when it's unchecked programmatically.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Unchecked;

        /// <summary>
        /// Raises the <see cref="Unchecked"/> event.
        /// </summary>
        /// <param name="e">Event argument, the <see cref="SourcedEventArgs.Source"/> is this control.</param>
        protected virtual void OnUnchecked(SourcedEventArgs e)
        {
            if (Unchecked != null) Unchecked(this, e);
            if (Menu != null) Menu.OnItemUnchecked(e);
        }
        #endregion

        #region APIs

        /// <summary>
        /// The position comes from the item container generator of the menu's current item
        /// presenter, and is 0 when that presenter is null.
        /// ItemContainerGenerator.IndexFromContainer gives -1 for an item that is not one of its
        /// containers, and HandleSelection then stores -1, which resolves no selected child.
        /// </summary>
        public virtual int Index
        {
            get
            {
                var rootPresenter = Menu._elementCurrentItemPresenter;
                if (rootPresenter != null)
                {
                    return rootPresenter.ItemContainerGenerator.IndexFromContainer(this);
                }
                return 0;
            }
        }

        /// <summary>
        /// Counts Items, so both data items and container items count.
        /// </summary>
        public bool HasItems
        {
            get { return Items.Count > 0; }
        }

        /// <summary>
        /// An item with no children, Header, Icon or DataContext counts as empty. Empty items
        /// ignore pointer release and never take the highlight.
        /// </summary>
        public virtual bool HasContent
        {
            get { return HasItems || Header != null || Icon != null || DataContext != null; }
        }

        /// <summary>
        /// Supplied from outside this class. Pointer enter, exit, release and non-Return keys are
        /// delegated to it, and the enter and leave handlers stop early while it is null.
        /// </summary>
        internal C1RadialMenuItemBehavior MenuBehavior { get; set; }

        /// <summary>
        /// The lazy lookup walks up for the nearest ItemsControl. Because the result is cached, a
        /// value assigned by a parent's OnItemsChanged takes precedence once set.
        /// </summary>
        public ItemsControl ParentItem
        {
            get 
            { 
                if (_parent == null)
                {
                    _parent = VTreeHelper.GetParentOfType(this, typeof(ItemsControl)) as ItemsControl;
                }

                return _parent;
            }
            internal set
            {
                _parent = value;
            }
        }


        /// <summary>
        /// Gets the <see cref="C1RadialMenu"/> which contains the item.
        /// </summary>
        public C1RadialMenu Menu
        {
            // Found once in the visual tree and then cached. Many members use the result without a
            // null check, so an item used before it has a menu ancestor or an assigned Menu fails
            // there.
            get
            {
                if (_menu == null)
                {
                    _menu = VTreeHelper.GetParentOfType(this, typeof(C1RadialMenu)) as C1RadialMenu;

                }

                return _menu;
            }
            internal set
            {
                _menu = value;
            }
        }

        /// <summary>
        /// Gets the list of <see cref="C1RadialMenuItem"/> controls, containing the item collection.
        /// </summary>
        internal IList<C1RadialMenuItem> MenuItems
        {
            // Builds a new list on every call. An item that has a C1RadialMenuItem container is
            // added as that container. Inside a C1RadialColorItem, a Brush or Color entry without
            // a container is wrapped in a new C1RadialColorItem each time. Entries matching
            // neither case are skipped, so list positions match Items positions only when nothing
            // is skipped.
            get
            {
                IList<C1RadialMenuItem> allMenuItems = new List<C1RadialMenuItem>();

                foreach (var item in Items)
                {
                    C1RadialMenuItem menuItem = C1RadialMenuExtensions.GetContainer(this, item) as C1RadialMenuItem;
                    if (menuItem != null)
                    {
                        allMenuItems.Add(menuItem);
                    }
                    else if (this is C1RadialColorItem)
                    {
                        // Constructing inner color item on the flight.
                        var colorItem = new C1RadialColorItem();
                        // The generated color item is not in the visual tree, so its Menu and
                        // ParentItem are given directly instead of being looked up.
                        colorItem.Menu = Menu;
                        colorItem.ParentItem = this;

                        // Brush entries set Brush and Color entries set Color. Any other value
                        // leaves the generated color item with its defaults.
                        if (item is Brush)
                        {
                            colorItem.Brush = item as Brush;
                        }
                        else if (item is Color)
                        {
                            colorItem.Color = (Color)item;
                        }

                        allMenuItems.Add(colorItem);
                    }
                }

                return allMenuItems;
            }
        }

        /// <summary>
        /// Resolved once from MenuItems and cached. Example: SelectedIndex 2 with three children
        /// gives the third child; SelectedIndex 3 gives null and the lookup runs again on the next
        /// read. A resolved child without a menu inherits this item's Menu, so its click and check
        /// notifications reach the same menu.
        /// </summary>
        protected C1RadialMenuItem SelectedItem
        {
            get
            {
                if (_selectedItem == null)
                {
                    // MenuItems is rebuilt on every read here. Caching keeps one stable child
                    // instance, which matters for generated color items that are created anew on
                    // each call.
                    if (ShowSelectedItem && SelectedIndex >= 0 && SelectedIndex < MenuItems.Count)
                    {
                        _selectedItem = MenuItems[SelectedIndex];
                        if (_selectedItem.Menu == null)
                        {
                            _selectedItem.Menu = Menu;
                        }
                    }
                }
                return _selectedItem;
            }
        }

        #endregion

        #region Event Handlers

        private void InitializeHeaderPanelPart()
        {
        }

        private void InitializeHeaderPresenterPart()
        {
        }

        private void InitializeIconPresenterPart()
        {
        }

        /// <summary>
        /// The expand button opens this item's submenu on click, and also on mouse enter while the
        /// left button is held, so dragging onto the expand area opens the submenu. Both paths mark
        /// the event handled so the item body does not treat it as its own click.
        /// </summary>
        private void InitializeExpandButtonPart()
        {
            _elementExpandButton.Click += (s, e) =>
            {
                Menu.OpenSubmenu(this);
                e.Handled = true;
            };
            _elementExpandButton.MouseEnter += (s, e) =>
            {
                // Highlight is recomputed on enter and leave because being over the expand button
                // counts as pointer-over but not as highlighted.
                UpdateIsHighlighted();
                if (!e.Handled && e.LeftButton == MouseButtonState.Pressed)
                {
                    Menu.OpenSubmenu(this);
                    e.Handled = true;
                }
            };
            _elementExpandButton.MouseLeave += (s, e) =>
            {
                UpdateIsHighlighted();
            };
        }

        /// <summary>
        /// Sets some custom default properties' values.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            IsEnabledChanged += delegate { ChangeVisualStateCommon(true); };
            Loaded += delegate { ChangeVisualStateCommon(false); };

            IsTabStop = false;
            OuterArc = new ArcSegmentDef();
            ExpandArc = new ArcSegmentDef();
            CheckArc = new ArcSegmentDef();
        }

        /// <summary>
        /// Fills the header presenter from either this item or, when it shows a selected child with
        /// a Header, from that child. The child's presenters are cleared first, because a visual
        /// element used as a Header can be shown by only one presenter at a time. A template on the
        /// parent's ItemTemplate wins; otherwise the origin's HeaderTemplate is used, falling back
        /// to this item's own.
        /// </summary>
        protected virtual void OnHeaderChanged(object oldValue)
        {

            // it will update UI binding data. it's likely that we 'selected' one.
            if (_elementHeaderPresenter != null)
            {
                var origin = this;
                if (SelectedItem != null && SelectedItem.Header != null && (SelectedItemOptions & SelectedItemOptions.Header) != 0)
                {
                    origin = SelectedItem;
                    SelectedItem.Cleanup();
                }

                // Example: inside a parent with an ItemTemplate, a data-bound child with Header
                // null shows its DataContext through that template. Without a parent ItemTemplate,
                // the same child would show null content.
                if (origin.ParentItem != null && origin.ParentItem.ItemTemplate != null)
                {
                    _elementHeaderPresenter.ContentTemplate = origin.ParentItem.ItemTemplate;
                    _elementHeaderPresenter.Content = origin.Header ?? origin.DataContext;
                }
                else
                {
                    _elementHeaderPresenter.ContentTemplate = origin.HeaderTemplate ?? HeaderTemplate;
                    _elementHeaderPresenter.Content = origin.Header;
                }
            }
        }

        /// <summary>
        /// Refreshes this item and, if the parent currently displays this item as its selected
        /// child, the parent as well, so the parent's header picks up the new template.
        /// </summary>
        private void OnHeaderTemplateChanged(DataTemplate oldValue)
        {
            OnHeaderChanged(null);
            C1RadialMenuItem parent = ParentItem as C1RadialMenuItem;
            if (parent != null && parent.SelectedItem == this)
            {
                parent.OnHeaderChanged(null);
            }
        }

        /// <summary>
        /// Same substitution rule as OnHeaderChanged, gated by the Icon flag. The style falls back
        /// to this item's IconStyle when the origin has none.
        /// </summary>
        private void OnIconChanged(object oldValue)
        {
            if (_elementIconPresenter != null)
            {
                var origin = this;
                if (SelectedItem != null && SelectedItem.Icon != null && (SelectedItemOptions & SelectedItemOptions.Icon) != 0)
                {
                    origin = SelectedItem;
                    SelectedItem.Cleanup();
                }

                _elementIconPresenter.Style = origin.IconStyle ?? IconStyle;
                _elementIconPresenter.Content = origin.Icon;
            }
        }

        /// <summary>
        /// Keeps a parent that displays this item as its selected child in step with the icon style
        /// change.
        /// </summary>
        private void OnIconStyleChanged(Style oldValue)
        {
            OnIconChanged(null);
            C1RadialMenuItem parent = ParentItem as C1RadialMenuItem;
            if (parent != null && parent.SelectedItem == this)
            {
                parent.OnIconChanged(null);
            }
        }

        /// <summary>
        /// Runs only after a clean template load. It picks up the enter storyboard from HeaderPanel
        /// resources, then refreshes highlight, icon, header, CommonStates without transitions and
        /// the check mark, in that order. Everything that changed before the parts existed is
        /// applied here.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            if (_templateLoadedProperly)
            {
                if (_elementHeaderPanel.Resources.Contains(EnterStoryboardElementName))
                {
                    _elementEnterStoryboard = _elementHeaderPanel.Resources[EnterStoryboardElementName] as Storyboard;
                }

                OnIsHighlightedChanged(false);
                OnIconChanged(null);
                OnHeaderChanged(null);
                ChangeVisualStateCommon(false);
                UpdateCheckSign();
            }
        }

        /// <summary>
        /// Clears presenter content so it can be shown elsewhere. The Icon and Header property
        /// values themselves stay intact.
        /// </summary>
        internal void Cleanup()
        {
            if (_elementIconPresenter != null) _elementIconPresenter.Content = null;
            if (_elementHeaderPresenter != null) _elementHeaderPresenter.Content = null;
        }

        /// <summary>
        /// Plays the entry animation only when one was found and the item is in the visual tree.
        /// </summary>
        internal void AnimateEnter()
        {
            if (_elementEnterStoryboard != null && PlatformIndependent.IsInVisualTree(this))
            {
                _elementEnterStoryboard.Begin();
            }
        }

        /// <summary>
        /// The cache must be cleared before the refreshes, because the icon, header, state and
        /// check-mark updates all read SelectedItem and would otherwise reuse the old child.
        /// </summary>
        protected virtual void OnSelectedIndexChanged(int oldValue)
        {
            _selectedItem = null;
            OnIconChanged(null);
            OnHeaderChanged(null);
            ChangeVisualStateCommon(true);
            UpdateCheckSign();
        }

        /// <summary>
        /// Re-runs both refreshes so the new flags decide again whether the selected child or this
        /// item supplies the icon and the header.
        /// </summary>
        private void OnSelectedItemOptionsChanged(SelectedItemOptions oldValue)
        {
            // update by new SelectedItemOptions
            OnIconChanged(Icon);
            OnHeaderChanged(Header);
        }

        /// <summary>
        /// Order: the check mark is updated, then the menu re-evaluates group checks, then Checked
        /// or Unchecked is raised. Group handling in the menu therefore happens before listeners
        /// are notified.
        /// </summary>
        private void OnIsCheckedChanged(bool oldValue)
        {
            UpdateCheckSign();

            if (Menu != null) // unit test, bug fix.
            {
                Menu.UpdateGroupChecks(this);
            }

            if (IsChecked)
            {
                OnChecked(new SourcedEventArgs { Source = this });
            }
            else
            {
                OnUnchecked(new SourcedEventArgs { Source = this });
            }
        }

        /// <summary>
        /// The element is hidden first and shown only when the effective item is both checkable and
        /// checked. The effective item is the selected child when this item has children and
        /// resolves one.
        /// </summary>
        private void UpdateCheckSign()
        {
            if (_elementCheckElement != null)
            {
                // if IsChecked true, assign the visibility
                // else should hide
                _elementCheckElement.Visibility = Visibility.Collapsed;

                var realCheckable = this;
                if (HasItems && SelectedItem != null)
                {
                    realCheckable = SelectedItem;
                }

                if (realCheckable.IsCheckable && realCheckable.IsChecked)
                {
                    _elementCheckElement.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Before the template loads, the new group name is only stored; nothing is moved in the
        /// menu.
        /// </summary>
        private void OnGroupNameChanged(string oldGroup)
        {
            if (_isLoaded)
            {
                UpdateGroupChecks(oldGroup, GroupName);
            }
        }

        /// <summary>
        /// Moves this item from the old group to the new one in the menu, then lets the menu
        /// re-evaluate checks within the group.
        /// </summary>
        internal void UpdateGroupChecks(string oldGroup, string newGroup)
        {
            Menu.MoveToGroupName(oldGroup, newGroup, this);
            Menu.UpdateGroupChecks(this);
        }

        /// <summary>
        /// Only a change to true is pushed to the menu as its highlighted item. Becoming false does
        /// not clear the menu's value.
        /// </summary>
        private void OnIsHighlightedChanged(bool oldValue)
        {
            if (_isLoaded)
            {
                if (IsHighlighted)
                {
                    // if highlighted, other items should be unhighlighted.
                    Menu.HighlightedItem = this;
                }
            }
        }

        /// <summary>
        /// Over the expand button the item counts as pointer-over but is not highlighted; over the
        /// body it is both. Example: pointer on the expand button gives IsPointerOver true and
        /// IsHighlighted false. Empty items leave both values unchanged.
        /// </summary>
        private void UpdateIsHighlighted()
        {
            if (_elementExpandButton != null && _elementExpandButton.IsMouseOver)
            {
                IsPointerOver = true;
            }

            // not HasContent -> don't set anything
            if (HasContent)
            {
                if (IsPointerOver)
                {
                    Menu.HighlightedItem = this;
                }

                IsHighlighted = IsPointerOver && (_elementExpandButton == null || !_elementExpandButton.IsMouseOver);
            }
        }

        /// <summary>
        /// Only direct C1RadialMenuItem entries get their ParentItem here. Containers generated for
        /// data items are not touched, and their ParentItem comes from the visual-tree lookup.
        /// </summary>
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // update all the subitems's parent item correctly.
            foreach (var item in Items)
            {
                if (item is C1RadialMenuItem)
                {
                    (item as C1RadialMenuItem).ParentItem = this;
                }
            }

            base.OnItemsChanged(e);
        }

        /// <summary>
        /// Returns without any change when the menu's highlighted item is one of this item's own
        /// Items. Otherwise it records a held left mouse button on the menu, marks pointer-over,
        /// lets MenuBehavior react and recomputes highlight. Reading Menu in the first line also
        /// fills the _menu field used right after it.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (Items.Contains(Menu.HighlightedItem)) return;

            if (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Mouse && e.LeftButton == MouseButtonState.Pressed)
            {
                _menu.isLeftMouseButtonDown = true;
            }
            IsPointerOver = true;

            base.OnMouseEnter(e);

            if (MenuBehavior == null) return;
            MenuBehavior.OnPointerEntered(this, e);

            UpdateIsHighlighted();
        }

        /// <summary>
        /// Pointer-over is cleared before the behavior runs, so UpdateIsHighlighted then sets
        /// IsHighlighted false for a non-empty item.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            IsPointerOver = false;
            base.OnMouseLeave(e);

            if (MenuBehavior == null) return;
            MenuBehavior.OnPointerExited(this, e);

            UpdateIsHighlighted();
        }

        /// <summary>
        /// Marking the right-button press handled keeps it from bubbling past the item.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            HandlePointerReleased(e);
            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Remembers on the menu that a mouse press started, which HandlePointerReleased requires
        /// before it accepts a mouse release. The press is marked handled so it does not bubble
        /// further.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Mouse && e.LeftButton == MouseButtonState.Pressed)
            {
                _menu.isLeftMouseButtonDown = true;
            }
            base.OnMouseLeftButtonDown(e);
            e.Handled = true;
        }

        /// <summary>
        /// A null e means the keyboard path from HandleKey. For mouse input, a release without a
        /// recorded press is ignored, as is any release on an empty item. The effective item is the
        /// selected child when one is shown, and it is the item that gets toggled, passed to the
        /// behavior and reported as the click source. Example: a parent showing a checkable child
        /// toggles the child, then refreshes its own check mark.
        /// </summary>
        private void HandlePointerReleased(MouseButtonEventArgs e)
        {
            if (!HasContent || 
                (e != null && GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Mouse && !_menu.isLeftMouseButtonDown))
            {
                // ignore PointerReleased without PointerPressed on an empty item
                return;
            }

            // The press flag is consumed here so a later release needs a fresh press.
            _menu.isLeftMouseButtonDown = false;

            var realItem = this;
            if (HasItems && SelectedItem != null)
            {
                if (SelectedItem.Menu == null)
                {
                    SelectedItem.Menu = realItem.Menu; // unit test, bug fix.
                }
                realItem = SelectedItem;
            }

            if (realItem.IsCheckable)
            {
                realItem.IsChecked = !realItem.IsChecked;
                Menu.UpdateGroupChecks(realItem);

                // When menuitem is checked and the selecteditem becomes the menuitem itself.
                UpdateCheckSign();
            }
            MenuBehavior.OnPointerReleased(realItem, e);

            // Focus moves to the menu so later key input reaches it.
            Menu.Focus();
            if (e != null)
            {
                e.Handled = true;
            }
            var args = new SourcedEventArgs();

            args.Source = realItem;

            // Selection runs before Click, so Click handlers already see the parent's new
            // SelectedIndex.
            HandleSelection();

            realItem.OnClick(args);
        }

        /// <summary>
        /// Writes this item's Index into the parent's SelectedIndex only when the parent is a
        /// C1RadialMenuItem with AutoSelect on and this item is selectable. Keys and clicks on a
        /// displayed child go through the parent's release handler, which calls this on the parent.
        /// </summary>
        private void HandleSelection()
        {
            var selectableItem = ParentItem as C1RadialMenuItem;
            if (selectableItem != null && IsSelectable 
                && selectableItem.AutoSelect)
            {
                selectableItem.SelectedIndex = Index;
            }
        }

        /// <summary>
        /// Return opens the submenu when the pointer is over the expand button. Otherwise it queues
        /// a release with no mouse event through C1BeginInvoke, so the mouse-press check is
        /// skipped. Return yields null, and every other key is handed to MenuBehavior.
        /// </summary>
        internal C1RadialMenuItem HandleKey(Key e)
        {
            // get key msg from key-handler
            if (e == Key.Return)
            {
                if (_elementExpandButton != null && _elementExpandButton.IsMouseOver)
                {
                    Menu.OpenSubmenu(this);
                }
                else
                {
                    PlatformIndependent.C1BeginInvoke(this, new Action(delegate() { HandlePointerReleased(null); }));
                }
                return null;
            }

            return MenuBehavior.HandleKey(e);
        }

        /// <summary>
        /// Moves the CanExecuteChanged subscription from the old command to the new one, then
        /// refreshes the enabled state at once. If Header is null and the command is a
        /// RoutedUICommand, its Text becomes the Header.
        /// </summary>
        private void OnCommandChanged(ICommand oldValue)
        {
            if (oldValue != null)
            {
                oldValue.CanExecuteChanged -= RefreshCommandCanExecute;
            }

            if (Command != null)
            {
                Command.CanExecuteChanged += RefreshCommandCanExecute;
            }

            RefreshCommandCanExecute(this, EventArgs.Empty);
            
            if (Header == null && Command is RoutedUICommand)
            {
                Header = ((RoutedUICommand)Command).Text;
            }
        }

        private void OnCommandParameterChanged(object oldValue)
        {
            RefreshCommandCanExecute(this, EventArgs.Empty);
        }

        /// <summary>
        /// Leaf items refresh hit testing and state directly. Items with children recompute
        /// CommonStates, which consults the command there. A parent displaying this item as its
        /// selected child recomputes its state too, since it takes its enabled look from this item.
        /// </summary>
        private void RefreshCommandCanExecute(object sender, EventArgs e)
        {
            if (!HasItems)
            {
                RefreshCommandIsEnableProperty();
            }
            else
            {
                ChangeVisualStateCommon(false);
            }

            var realItem = ParentItem as C1RadialMenuItem;
            if (realItem != null && realItem.ShowSelectedItem && realItem.SelectedItem == this)
            {
                realItem.ChangeVisualStateCommon(false);
            }
        }

        /// <summary>
        /// Does nothing while IsEnabled is false, leaving the Disabled state set elsewhere.
        /// Otherwise a null command counts as executable, and HeaderPanel hit testing follows the
        /// result.
        /// </summary>
        private void RefreshCommandIsEnableProperty()
        {    
            if (IsEnabled)
            {
                bool newValue = Command == null || Command.CanExecute(CommandParameter);

                if (newValue == true)
                {
                    if (_elementHeaderPanel != null)
                    {
                        _elementHeaderPanel.IsHitTestVisible = true;
                    }
                    VisualStateHelper.GoToState(this, "Normal", false);
                }
                else
                {
                    if (_elementHeaderPanel != null)
                    {
                        _elementHeaderPanel.IsHitTestVisible = false;
                    }
                    VisualStateHelper.GoToState(this, "Disabled", false);
                }
            }
        }
        #endregion

        #region Control Factory
        /// <summary>
        /// Called before the TemplateApplied method has been called.
        /// Clears the content of the template parts.
        /// </summary>
        private void OnBeforeApplyTemplate()
        {
            Cleanup();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Old presenter content is cleared before the new template's parts are looked up.
            OnBeforeApplyTemplate();

            // Each failed part check appends to this string; a non-empty result means the template
            // is unusable.
            string errors = string.Empty;

            base.OnApplyTemplate();

            // Set before the parts are checked and reset below if errors are found.
            _isLoaded = true;

            _elementIconPresenter = GetTemplateChild<ContentControl>(IconPresenterElementName, false, ref errors);
            if (_elementIconPresenter != null) InitializeIconPresenterPart();
            _elementHeaderPresenter = GetTemplateChild<ContentControl>(HeaderPresenterElementName, false, ref errors);
            if (_elementHeaderPresenter != null) InitializeHeaderPresenterPart();
            // HeaderPanel is looked up as required, so a template without it produces an error
            // here.
            _elementHeaderPanel = GetTemplateChild<Grid>(HeaderPanelElementName, true, ref errors);
            if (_elementHeaderPanel != null) InitializeHeaderPanelPart();
            _elementExpandButton = GetTemplateChild<Button>(ExpandButtonElementName, false, ref errors);
            if (_elementExpandButton != null) InitializeExpandButtonPart();
            _elementCheckElement = GetTemplateChild<FrameworkElement>(CheckElementElementName, false, ref errors);
            _elementEnterStoryboard = GetTemplateChild<Storyboard>(EnterStoryboardElementName, false, ref errors);

            // Determine whether the template have been loaded properly
            if (!string.IsNullOrEmpty(errors))
            {
                _templateLoadedProperly = false;
                _isLoaded = false;

                if (this.Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1RadialMenuItem.\nDetails: {0}", errors));
            }
            else
            {
                // On success the highlight state is placed without transitions, then
                // OnAfterApplyTemplate applies the current property values to the new parts.
                _templateLoadedProperly = true;

                ChangeVisualStateHighlighted(false);

                OnAfterApplyTemplate();
            }
        }
        #endregion

        #region Helper
        /// <summary>
        /// Looks up the named part and checks it with ApplyTemplateHelper.VerifyTemplateChild,
        /// which reports problems through errors. The return is null when the part is absent or of
        /// another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var templateChild = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
            return templateChild as T;
        }

        /// <summary>
        /// Same check as GetTemplateChild, but the object is looked up in root.Resources instead of
        /// among the template parts.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var resourceChildObject = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resourceChildObject, required, ref errors);
            return resourceChildObject as T;
        }

        /// <summary>
        /// Storyboard shortcut for the generic resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
    }
}
