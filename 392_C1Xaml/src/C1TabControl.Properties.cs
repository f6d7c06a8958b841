/*
 * Declares the dependency properties that hold the tab control's selection, tab strip layout,
 * template choice, close options, hover state and brushes, each with a typed CLR wrapper over
 * GetValue/SetValue. Properties that need a reaction register a static change callback. The
 * callback casts the sender to C1TabControl and hands the old value to an instance handler in the
 * class's other part, such as OnSelectedItemChanged, OnSelectedIndexChanged, UpdateShowTabs or
 * UpdateMenuItems. The shape and mouse-over callbacks also push the control into the matching
 * visual state. The remaining properties have no callback and are read when containers are
 * prepared, bound or laid out.
 */
using System;
using System.ComponentModel;
using Brushes = Windows.UI.Xaml.Media.SolidColorBrush;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using TextBox = Windows.UI.Xaml.Controls.TextBox;
using TextBlock = Windows.UI.Xaml.Controls.TextBlock;
using ListBoxItem = Windows.UI.Xaml.Controls.ListBoxItem;
using HorizontalAlignment = Windows.UI.Xaml.HorizontalAlignment;
using VerticalAlignment = Windows.UI.Xaml.VerticalAlignment;

namespace C1.Xaml
{
    public partial class C1TabControl
    {      
        #region SelectedItem, SelectedIndex and SelectedContent       

        /// <summary>
        /// Identifies the <see cref="SelectedItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                "SelectedItem",
                typeof(object),
                typeof(C1TabControl),
                new PropertyMetadata(null, OnSelectedItemChanged));

        /// <summary>
        /// Identifies the <see cref="SelectedIndex"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(
                "SelectedIndex",
                typeof(int),
                typeof(C1TabControl),
                new PropertyMetadata(-1, OnSelectedIndexChanged));

        /// <summary>
        /// Identifies the <see cref="SelectedContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedContentProperty =
            DependencyProperty.Register("SelectedContent", typeof(object), typeof(C1TabControl),
                null);

        #endregion

        #region ShowTabs

        /// <summary>
        /// Written only through the internal ShowTabs wrapper, which UpdateShowTabs recomputes from
        /// ShowSingleTab and the item count; starts as Visible.
        /// </summary>
        internal static readonly DependencyProperty ShowTabsProperty =
            DependencyProperty.Register("ShowTabs", typeof(Visibility), typeof(C1TabControl),
                                        new PropertyMetadata(Visibility.Visible));

        #endregion

        #region TemplateSelectors

        /// <summary>
        /// Identifies the <see cref="ContentTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentTemplateSelectorProperty =
            DependencyProperty.Register("ContentTemplateSelector", typeof(C1DataTemplateSelector), typeof(C1TabControl), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="ItemTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateSelectorProperty =
            DependencyProperty.Register("ItemTemplateSelector", typeof(C1DataTemplateSelector), typeof(C1TabControl), new PropertyMetadata(null));

        #endregion //TemplateSelectors

        #region Public properties

        /// <summary>
        /// Gets or sets the selected item's content template selector.
        /// </summary>
        public C1DataTemplateSelector ContentTemplateSelector
        {
            get
            {
                return (C1DataTemplateSelector)GetValue(ContentTemplateSelectorProperty);
            }

            set
            {
                SetValue(ContentTemplateSelectorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the items header's template selector.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateSelector
        {
            get
            {
                return (C1DataTemplateSelector)GetValue(ItemTemplateSelectorProperty);
            }

            set
            {
                SetValue(ItemTemplateSelectorProperty, value);
            }
        }

        #endregion

        #region ShowSingleTab

        /// <summary>
        /// Defaults to true, so headers stay visible even with a single item; when set to false,
        /// UpdateShowTabs collapses them until there are at least two items.
        /// </summary>
        public static readonly DependencyProperty ShowSingleTabProperty =
            DependencyProperty.Register("ShowSingleTab", typeof(bool), typeof(C1TabControl),
                new PropertyMetadata(true, OnShowSingleTabPropertyChanged));

        public bool ShowSingleTab
        {
            get { return (bool)GetValue(ShowSingleTabProperty); }
            set { SetValue(ShowSingleTabProperty, value); }
        }

        /// <summary>
        /// The old value is passed on, but OnShowSingleTabChanged ignores it and recomputes
        /// ShowTabs from the current ShowSingleTab and Items.Count.
        /// </summary>
        private static void OnShowSingleTabPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1TabControl;
            var v = (bool)e.OldValue;
            o.OnShowSingleTabChanged(v);
        }

        #endregion

        #region TabStripPlacement

        /// <summary>
        /// Defaults to Bottom. A change calls UpdateVisualState, which builds the state name from
        /// the value, so Dock.Left leads to the "LeftTabStripPlacement" state, and then refreshes
        /// every tab item in the panel.
        /// </summary>
        public static readonly DependencyProperty TabStripPlacementProperty =
           DependencyProperty.Register("TabStripPlacement", typeof(Dock), typeof(C1TabControl),
               new PropertyMetadata(Dock.Bottom, OnTabStripPlacementPropertyChanged));

        public Dock TabStripPlacement
        {
            get { return (Dock)GetValue(TabStripPlacementProperty); }
            set { SetValue(TabStripPlacementProperty, value); }
        }

        private static void OnTabStripPlacementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1TabControl;
            var v = (Dock)e.OldValue;
            o.OnTabStripPlacementChanged(v);
        }

        #endregion

        #region TabStripOverlap

        /// <summary>
        /// Defaults to 2 and has no callback; InitializeTabPanelPart binds the tab panel's
        /// OverlapProperty to it, so changes reach the panel through that binding.
        /// </summary>
        public static readonly DependencyProperty TabStripOverlapProperty =
            DependencyProperty.Register("TabStripOverlap", typeof(int), typeof(C1TabControl),
                new PropertyMetadata(2));

        public int TabStripOverlap
        {
            get { return (int)GetValue(TabStripOverlapProperty); }
            set { SetValue(TabStripOverlapProperty, value); }
        }
        #endregion

        #region TabStripOverlapDirection

        /// <summary>
        /// Defaults to Right and has no callback; InitializeTabPanelPart binds the tab panel's
        /// OverlapDirectionProperty to it.
        /// </summary>
        public static readonly DependencyProperty TabStripOverlapDirectionProperty =
            DependencyProperty.Register("TabStripOverlapDirection", typeof(C1TabPanelOverlapDirection), typeof(C1TabControl),
                new PropertyMetadata(C1TabPanelOverlapDirection.Right));

        public C1TabPanelOverlapDirection TabStripOverlapDirection
        {
            get { return (C1TabPanelOverlapDirection)GetValue(TabStripOverlapDirectionProperty); }
            set { SetValue(TabStripOverlapDirectionProperty, value); }
        }

        #endregion

        #region TabItemShape

        /// <summary>
        /// Defaults to Rectangle. BindInheritedProperties binds each prepared tab item's
        /// TabShapeProperty to this value, so the items follow the control's shape.
        /// </summary>
        public static readonly DependencyProperty TabItemShapeProperty =
            DependencyProperty.Register("TabItemShape", typeof(C1TabItemShape), typeof(C1TabControl),
                new PropertyMetadata(C1TabItemShape.Rectangle, OnTabItemShapePropertyChanged));

        public C1TabItemShape TabItemShape
        {
            get { return (C1TabItemShape)GetValue(TabItemShapeProperty); }
            set { SetValue(TabItemShapeProperty, value); }
        }

        /// <summary>
        /// OnTabItemShapeChanged has an empty body, so the visible effect comes from
        /// ChangeVisualStateShape, which moves the control into the ShapeStates state named after
        /// the new value, with transitions.
        /// </summary>
        private static void OnTabItemShapePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1TabControl;
            var v = (C1TabItemShape)e.OldValue;
            o.OnTabItemShapeChanged(v);

            o.ChangeVisualStateShape(true);
        }
        #endregion

        #region TabItemClose

        /// <summary>
        /// Defaults to None. With GlobalClose, UpdateCloseButtons shows the single template close
        /// button while Ranking holds any items; every realized tab item also refreshes its own
        /// close button on each change.
        /// </summary>
        public static readonly DependencyProperty TabItemCloseProperty =
            DependencyProperty.Register("TabItemClose", typeof(C1TabItemCloseOptions), typeof(C1TabControl),
                new PropertyMetadata(C1TabItemCloseOptions.None, OnTabItemClosePropertyChanged));

        public C1TabItemCloseOptions TabItemClose
        {
            get { return (C1TabItemCloseOptions)GetValue(TabItemCloseProperty); }
            set { SetValue(TabItemCloseProperty, value); }
        }

        private static void OnTabItemClosePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1TabControl;
            var v = (C1TabItemCloseOptions)e.OldValue;
            o.OnTabItemCloseChanged(v);
        }
        #endregion

        #region ItemContainerStyle

        /// <summary>
        /// Defaults to null. SetItemStyle clears the Style of the containers it manages when this
        /// is null and assigns this style otherwise.
        /// </summary>
        public static readonly DependencyProperty ItemContainerStyleProperty =
            DependencyProperty.Register("ItemContainerStyle", typeof(Style), typeof(C1TabControl),
                new PropertyMetadata(null, OnItemContainerStylePropertyChanged));


        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        /// <summary>
        /// On change, OnItemContainerStyleChanged reapplies the style to the tab panel's current
        /// C1TabItem children; before the template is applied nothing happens, and containers pick
        /// it up later in PrepareContainerForItemOverride.
        /// </summary>
        private static void OnItemContainerStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1TabControl;
            var v = (Style)e.OldValue;
            o.OnItemContainerStyleChanged(v);
        }
        #endregion 

        #region TabStripMenuVisibility

        /// <summary>
        /// Defaults to Collapsed. While collapsed, UpdateMenuItems empties the template menu; any
        /// change rebuilds the menu in rank order.
        /// </summary>
        public static readonly DependencyProperty TabStripMenuVisibilityProperty =
           DependencyProperty.Register("TabStripMenuVisibility", typeof(Visibility), typeof(C1TabControl),
               new PropertyMetadata(Visibility.Collapsed, OnTabStripMenuVisibilityPropertyChanged));

        public Visibility TabStripMenuVisibility
        {
            get { return (Visibility)GetValue(TabStripMenuVisibilityProperty); }
            set { SetValue(TabStripMenuVisibilityProperty, value); }
        }

        private static void OnTabStripMenuVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1TabControl;
            var v = (Visibility)e.OldValue;
            o.OnTabStripMenuVisibilityChanged(v);
        }

        #endregion

        #region CanUserReorder 

        public static readonly DependencyProperty CanUserReorderProperty =
            DependencyProperty.Register("CanUserReorder", typeof(bool), typeof(C1TabControl),
            new PropertyMetadata(true));


        public bool CanUserReorder
        {
            get { return (bool)GetValue(CanUserReorderProperty); }
            set { SetValue(CanUserReorderProperty, value); }
        }
        #endregion 

        #region UpdateSourceCollection

        /// <summary>
        /// Defaults to true. When false, SourceList returns null, so closing a tab leaves the item
        /// collection untouched and only removes the tab from Ranking through VirtualRemove.
        /// </summary>
        public static readonly DependencyProperty UpdateSourceCollectionProperty =
            DependencyProperty.Register("UpdateSourceCollection", typeof(bool), typeof(C1TabControl),
            new PropertyMetadata(true));

        public bool UpdateSourceCollection
        {
            get { return (bool)GetValue(UpdateSourceCollectionProperty); }
            set { SetValue(UpdateSourceCollectionProperty, value); }
        }
        #endregion 

        #region TabStripHorizontalAlignment

        /// <summary>
        /// Defaults to Left; there is no callback, so only bindings or reads of this property react
        /// to changes.
        /// </summary>
        public static readonly DependencyProperty TabStripHorizontalAlignmentProperty =
           DependencyProperty.Register("TabStripHorizontalAlignment", typeof(HorizontalAlignment), typeof(C1TabControl),
               new PropertyMetadata(HorizontalAlignment.Left));

        public HorizontalAlignment TabStripHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(TabStripHorizontalAlignmentProperty); }
            set { SetValue(TabStripHorizontalAlignmentProperty, value); }
        }
        #endregion

        #region TabStripVerticalAlignment

        /// <summary>
        /// Defaults to Top; like the horizontal alignment, it has no change callback.
        /// </summary>
        public static readonly DependencyProperty TabStripVerticalAlignmentProperty =
          DependencyProperty.Register("TabStripVerticalAlignment", typeof(VerticalAlignment), typeof(C1TabControl),
              new PropertyMetadata(VerticalAlignment.Top));

        public VerticalAlignment TabStripVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(TabStripVerticalAlignmentProperty); }
            set { SetValue(TabStripVerticalAlignmentProperty, value); }
        }

        #endregion

        #region ContentTemplate

        /// <summary>
        /// Used by GetItemContentDataTemplate for every tab: it overrides a ContentTemplateSelector
        /// result, but a tab item that is its own container still wins with its own
        /// ContentTemplateSelector or ContentTemplate.
        /// </summary>
        public static readonly DependencyProperty ContentTemplateProperty =
            DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(C1TabControl), null);

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        #endregion

        #region UnselectedContentMode

        /// <summary>
        /// Defaults to Default. HandleUnselectedContentMode reads it: any value but Collapsed
        /// allows the fast path that puts the content straight into the presenter. Default and
        /// OutsideVisualTree also let the presenter of a tab item in Default mode that has lost
        /// selection be removed from the content grid.
        /// </summary>
        public static readonly DependencyProperty UnselectedContentModeProperty =
             DependencyProperty.Register("UnselectedContentMode", typeof(UnselectedContentMode), typeof(C1TabControl),
            new PropertyMetadata(UnselectedContentMode.Default));

        public UnselectedContentMode UnselectedContentMode
        {
            get { return (UnselectedContentMode)GetValue(UnselectedContentModeProperty); }
            set { SetValue(UnselectedContentModeProperty, value); }
        }
        #endregion

        #region IsMouseOver
        /// <summary>
        /// Publicly readable but set only from this class; the IsEnabledChanged handler in the
        /// constructor resets it to false whenever the control becomes disabled.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1TabControl),
            new PropertyMetadata(false, OnIsMouseOverPropertyChanged));

        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            internal set { SetValue(IsMouseOverProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;
        /// <summary>
        /// When false, OnIsMouseOverPropertyChanged skips raising IsMouseOverChanged but still
        /// updates the visual state.
        /// </summary>
        private bool _throwIsMouseOverChanged = true;

        /// <summary>
        /// Raises IsMouseOverChanged with the old and new values first, then re-evaluates the
        /// CommonStates group.
        /// </summary>
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1TabControl;
            if (obj.IsMouseOverChanged != null && obj._throwIsMouseOverChanged)
                obj.IsMouseOverChanged(obj, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
            obj.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Lets the control show the MouseOver state without the pointer over it:
        /// ChangeVisualStateCommon treats a true value exactly like IsMouseOver, as long as the
        /// control is enabled.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1TabControl),
            new PropertyMetadata(false, OnForceMouseOverPropertyChanged));

        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1TabControl;
            obj.ChangeVisualStateCommon(true);
        }

        #endregion //IsMouseOver

        #region Brushes

        /// <summary>
        /// None of these brushes has a default or a callback. BindInheritedProperties binds
        /// MouseOverBrush, PressedBrush and SelectedBackground to the same-named tab item
        /// properties, and TabStripBackground and TabStripForeground to each item's Background and
        /// Foreground.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TabControl), null);

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1TabControl), null);

        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(C1TabControl), null);

        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        public static readonly DependencyProperty TabStripBackgroundProperty =
            DependencyProperty.Register("TabStripBackground", typeof(Brush), typeof(C1TabControl), null);

        public Brush TabStripBackground
        {
            get { return (Brush)GetValue(TabStripBackgroundProperty); }
            set { SetValue(TabStripBackgroundProperty, value); }
        }

        public static readonly DependencyProperty TabStripForegroundProperty =
            DependencyProperty.Register("TabStripForeground", typeof(Brush), typeof(C1TabControl), null);

        public Brush TabStripForeground
        {
            get { return (Brush)GetValue(TabStripForegroundProperty); }
            set { SetValue(TabStripForegroundProperty, value); }
        }
        #endregion
    }
}
