// Written from the marks of 184's C1TabControl ([C1DependencyProperty] on its backing fields, whose initializers are
// the defaults; an OnXxxChanged method beside a property is its change callback): the dependency properties that the
// code generator wrote into a part of the class that stands in no part. Also the ranking of the tabs, which the tab
// panel reads.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.TabControl
{
    public partial class C1TabControl
    {
        // what the generator writes for [C1Control(NeedsInitializeStatic = true)], as C1TabItem's static constructor does
        static C1TabControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TabControl), new FrameworkPropertyMetadata(typeof(C1TabControl)));
            InitializeStatic();
        }

        public static readonly DependencyProperty ShowSingleTabProperty = DependencyProperty.Register(
            nameof(ShowSingleTab), typeof(bool), typeof(C1TabControl), new PropertyMetadata(false, (d, e) => ((C1TabControl)d).OnShowSingleTabChanged()));

        public static readonly DependencyProperty TabStripPlacementProperty = DependencyProperty.Register(
            nameof(TabStripPlacement), typeof(Dock), typeof(C1TabControl), new PropertyMetadata(Dock.Top, (d, e) => ((C1TabControl)d).OnTabStripPlacementChanged()));

        public static readonly DependencyProperty TabStripOverlapProperty = DependencyProperty.Register(
            nameof(TabStripOverlap), typeof(int), typeof(C1TabControl), new PropertyMetadata(0));

        public static readonly DependencyProperty TabStripOverlapDirectionProperty = DependencyProperty.Register(
            nameof(TabStripOverlapDirection), typeof(C1TabPanelOverlapDirection), typeof(C1TabControl), new PropertyMetadata(C1TabPanelOverlapDirection.Right));

        public static readonly DependencyProperty TabItemShapeProperty = DependencyProperty.Register(
            nameof(TabItemShape), typeof(C1TabItemShape), typeof(C1TabControl), new PropertyMetadata(C1TabItemShape.Rectangle, (d, e) => ((C1TabControl)d).OnTabItemShapeChanged()));

        public static readonly DependencyProperty TabItemCloseProperty = DependencyProperty.Register(
            nameof(TabItemClose), typeof(C1TabItemCloseOptions), typeof(C1TabControl), new PropertyMetadata(C1TabItemCloseOptions.TabItemClose, (d, e) => ((C1TabControl)d).OnTabItemCloseChanged()));

        public static readonly DependencyProperty TabStripMenuVisibilityProperty = DependencyProperty.Register(
            nameof(TabStripMenuVisibility), typeof(Visibility), typeof(C1TabControl), new PropertyMetadata(Visibility.Visible, (d, e) => ((C1TabControl)d).OnTabStripMenuVisibilityChanged()));

        public static readonly DependencyProperty CanUserReorderProperty = DependencyProperty.Register(
            nameof(CanUserReorder), typeof(bool), typeof(C1TabControl), new PropertyMetadata(false));

        public static readonly DependencyProperty UpdateSourceCollectionProperty = DependencyProperty.Register(
            nameof(UpdateSourceCollection), typeof(bool), typeof(C1TabControl), new PropertyMetadata(false));

        public static readonly DependencyProperty TabStripHorizontalAlignmentProperty = DependencyProperty.Register(
            nameof(TabStripHorizontalAlignment), typeof(HorizontalAlignment), typeof(C1TabControl), new PropertyMetadata(HorizontalAlignment.Left));

        public static readonly DependencyProperty TabStripVerticalAlignmentProperty = DependencyProperty.Register(
            nameof(TabStripVerticalAlignment), typeof(VerticalAlignment), typeof(C1TabControl), new PropertyMetadata(VerticalAlignment.Center));

        public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register(
            nameof(ContentTemplate), typeof(DataTemplate), typeof(C1TabControl), new PropertyMetadata(null));

        public static readonly DependencyProperty UnselectedContentModeProperty = DependencyProperty.Register(
            nameof(UnselectedContentMode), typeof(UnselectedContentMode), typeof(C1TabControl), new PropertyMetadata(UnselectedContentMode.Unloaded));

        public static readonly DependencyProperty IndicatorBrushProperty = DependencyProperty.Register(
            nameof(IndicatorBrush), typeof(Brush), typeof(C1TabControl), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(100, 0, 0, 140))));

        public static readonly DependencyProperty TabItemRotationProperty = DependencyProperty.Register(
            nameof(TabItemRotation), typeof(int), typeof(C1TabControl), new PropertyMetadata(0));

        public static readonly DependencyProperty IndicatorPlacementProperty = DependencyProperty.Register(
            nameof(IndicatorPlacement), typeof(Dock), typeof(C1TabControl), new PropertyMetadata(Dock.Bottom, (d, e) => ((C1TabControl)d).OnIndicatorPlacementChanged()));

        public static readonly DependencyProperty IndicatorVisibilityProperty = DependencyProperty.Register(
            nameof(IndicatorVisibility), typeof(Visibility), typeof(C1TabControl), new PropertyMetadata(Visibility.Visible, (d, e) => ((C1TabControl)d).OnIndicatorVisibilityChanged()));

        public static readonly DependencyProperty IndicatorSizeProperty = DependencyProperty.Register(
            nameof(IndicatorSize), typeof(double), typeof(C1TabControl), new PropertyMetadata(2, (d, e) => ((C1TabControl)d).OnIndicatorSizeChanged()));

        public static readonly DependencyProperty TabStripDropDownIconTemplateProperty = DependencyProperty.Register(
            nameof(TabStripDropDownIconTemplate), typeof(C1IconTemplate), typeof(C1TabControl), new PropertyMetadata(C1IconTemplate.UnorganizedList));

        public static readonly DependencyProperty TabStripDropDownIconStyleProperty = DependencyProperty.Register(
            nameof(TabStripDropDownIconStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style)));

        public static readonly DependencyProperty NextIconTemplateProperty = DependencyProperty.Register(
            nameof(NextIconTemplate), typeof(C1IconTemplate), typeof(C1TabControl), new PropertyMetadata(C1IconTemplate.ChevronRight));

        public static readonly DependencyProperty NextIconStyleProperty = DependencyProperty.Register(
            nameof(NextIconStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style)));

        public static readonly DependencyProperty PreviousIconTemplateProperty = DependencyProperty.Register(
            nameof(PreviousIconTemplate), typeof(C1IconTemplate), typeof(C1TabControl), new PropertyMetadata(C1IconTemplate.ChevronLeft));

        public static readonly DependencyProperty PreviousIconStyleProperty = DependencyProperty.Register(
            nameof(PreviousIconStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style)));

        public static readonly DependencyProperty NextButtonStyleProperty = DependencyProperty.Register(
            nameof(NextButtonStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style)));

        public static readonly DependencyProperty PreviousButtonStyleProperty = DependencyProperty.Register(
            nameof(PreviousButtonStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style)));

        public static readonly DependencyProperty TabStripDropDownStyleProperty = DependencyProperty.Register(
            nameof(TabStripDropDownStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style)));

        public static readonly DependencyProperty CloseIconStyleProperty = DependencyProperty.Register(
            nameof(CloseIconStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style)));

        public static readonly DependencyProperty CloseIconTemplateProperty = DependencyProperty.Register(
            nameof(CloseIconTemplate), typeof(C1IconTemplate), typeof(C1TabControl), new PropertyMetadata(C1IconTemplate.Close));

        public static readonly DependencyProperty CloseButtonStyleProperty = DependencyProperty.Register(
            nameof(CloseButtonStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style)));

        public static readonly DependencyProperty TabHeaderStyleProperty = DependencyProperty.Register(
            nameof(TabHeaderStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style), (d, e) => ((C1TabControl)d).OnTabHeaderStyleChanged()));

        public static readonly DependencyProperty SelectedTabHeaderStyleProperty = DependencyProperty.Register(
            nameof(SelectedTabHeaderStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style), (d, e) => ((C1TabControl)d).OnSelectedTabHeaderStyleChanged()));

        public static readonly DependencyProperty PopupStyleProperty = DependencyProperty.Register(
            nameof(PopupStyle), typeof(Style), typeof(C1TabControl), new PropertyMetadata(default(Style)));

        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register(
            nameof(MouseOverBrush), typeof(Brush), typeof(C1TabControl), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register(
            nameof(PressedBrush), typeof(Brush), typeof(C1TabControl), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        /// <summary>The order the tabs are shown in (the tab panel lays them out by it).</summary>
        internal Ranking Ranking => _ranking;
    }
}
