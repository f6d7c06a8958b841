// Written from its callers: C1OutlookPanel (494_C1) reads the bar that owns it for its overflow index, its expanded
// state, its drop button and overflow background (the template parts it sizes), and hands itself over as the bar's
// panel. The bar and its item stand in no part; only what the panel calls is here.
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.OutlookBar
{
    /// <summary>
    /// An items control that shows its items stacked in a <see cref="C1OutlookPanel"/>, those that do not fit (and those
    /// from <see cref="FirstOverflowIndex"/> on) as small buttons in the overflow strip at its bottom.
    /// </summary>
    [TemplatePart(Name = DropButtonName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = OverflowBackgroundName, Type = typeof(FrameworkElement))]
    public class C1OutlookBar : ItemsControl
    {
        internal const string DropButtonName = "DropButton";
        internal const string OverflowBackgroundName = "OverflowBackground";

        internal FrameworkElement _elementDropButton;
        internal FrameworkElement _elementOverflowBackground;

        static C1OutlookBar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OutlookBar), new FrameworkPropertyMetadata(typeof(C1OutlookBar)));
            ItemsPanelProperty.OverrideMetadata(typeof(C1OutlookBar),
                new FrameworkPropertyMetadata(new ItemsPanelTemplate(new FrameworkElementFactory(typeof(C1OutlookPanel)))));
        }

        /// <summary>The panel that lays the items out (set by the panel when it measures).</summary>
        internal C1OutlookPanel Panel { get; set; }

        /// <summary>Identifies the <see cref="IsExpanded"/> dependency property.</summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            "IsExpanded", typeof(bool), typeof(C1OutlookBar),
            new FrameworkPropertyMetadata(true, OnLayoutPropertyChanged));

        /// <summary>
        /// Gets or sets whether the bar shows its items expanded (with the overflow buttons) or collapsed.
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>Identifies the <see cref="FirstOverflowIndex"/> dependency property.</summary>
        public static readonly DependencyProperty FirstOverflowIndexProperty = DependencyProperty.Register(
            "FirstOverflowIndex", typeof(int), typeof(C1OutlookBar),
            new FrameworkPropertyMetadata(int.MaxValue, OnLayoutPropertyChanged));

        /// <summary>
        /// Gets or sets the index of the first item shown in the overflow strip; the panel clamps it to the item count,
        /// so the default shows every item that fits stacked.
        /// </summary>
        public int FirstOverflowIndex
        {
            get { return (int)GetValue(FirstOverflowIndexProperty); }
            set { SetValue(FirstOverflowIndexProperty, value); }
        }

        static void OnLayoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = ((C1OutlookBar)d).Panel;
            if (panel != null)
            {
                panel.InvalidateMeasure();
                panel.InvalidateArrange();
            }
        }

        /// <summary>Finds the drop button and the overflow background the panel sizes.</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _elementDropButton = GetTemplateChild(DropButtonName) as FrameworkElement;
            _elementOverflowBackground = GetTemplateChild(OverflowBackgroundName) as FrameworkElement;
            if (Panel != null)
                Panel.InvalidateMeasure();
        }

        /// <summary>Items that are not <see cref="C1OutlookItem"/>s are wrapped in one.</summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1OutlookItem();
        }

        /// <summary>Returns whether the item is its own container.</summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1OutlookItem;
        }
    }

    /// <summary>
    /// An item of the <see cref="C1OutlookBar"/>: shown expanded, collapsed or as a small button in the overflow strip,
    /// as the panel sets its <see cref="State"/>.
    /// </summary>
    public class C1OutlookItem : HeaderedContentControl
    {
        OutlookItemState _state;

        static C1OutlookItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OutlookItem), new FrameworkPropertyMetadata(typeof(C1OutlookItem)));
        }

        /// <summary>
        /// The form the item is shown in; a change moves the item's template to the visual state of that name.
        /// </summary>
        internal OutlookItemState State
        {
            get { return _state; }
            set
            {
                if (_state == value)
                    return;
                _state = value;
                VisualStateManager.GoToState(this, value.ToString(), false);
            }
        }

        /// <summary>Shows the new template in the item's current state.</summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            VisualStateManager.GoToState(this, _state.ToString(), false);
        }
    }
}
