using System;
using System.Collections.Generic;
using C1.Xamarin.Forms.Core;
using Device = Xamarin.Forms.Device;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Defines the base class for a variety of charts such as the <see cref="C1BarChart"/>.
    /// </summary>
    public abstract partial class ChartBase : global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>,
            IChartBase, IStyleProvider, IPalette, IBrushConverter, IDependencyObject, System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Set by every ToolTip assignment. Initial resets it so the default tooltip does not count
        /// as custom.
        /// </summary>
        internal bool IsCustomTooltip;

        internal bool IsCustomDatalabel;
        /// <summary>
        /// Suspend/resume update count
        /// </summary>
        protected int _updating = 0;

        /// <summary>
        /// Controls property change to decide if data has changed (have to recalculate range, ...)
        /// </summary>
        protected bool _dataChanged;

        /// <summary>
        /// Holds the built-in palette colors that GetColor falls back to.
        /// </summary>
        private PaletteHelper _paletteHelper = new PaletteHelper();
        /// <summary>
        /// Created in Initial. The LegendPosition, LegendTitle and LegendOrientation callbacks
        /// write straight to it, so none of those properties may be set before it exists.
        /// </summary>
        internal ChartLegend _legend;

        /// <summary>
        /// Used to decide if the distance between last touch & current touch is larger than selecttion distance or not
        /// </summary>
        protected float selectionDistance = 2.0f;
       
        /// <summary>
        /// Last touch point, compared against selectionDistance to tell a tap from a move.
        /// </summary>
        internal global::Xamarin.Forms.Point _previousPoint;

        /// <summary>
        /// Represents the <see cref="ChartBase"/> class.
        /// </summary>
        public ChartBase() : base()
        {
            Initial();
        }

        /// <summary>
        /// Requests the chart to be redrawn.
        /// </summary>
        public abstract void Invalidate();

        /// <summary>
        /// Gets the chart element at the specified point.
        /// </summary>
        /// <param name="pt">The point to test.</param>
        /// <returns>Information about the chart element at the point.</returns>
        public abstract ChartHitTestInfo HitTest(global::Xamarin.Forms.Point pt);

        /// <summary>
        /// Each style assignment below fires PropertyChanged, which calls the abstract Invalidate
        /// before the derived constructor has run. Overrides of Invalidate must therefore cope with
        /// fields that are not yet initialized.
        /// </summary>
        private void Initial()
        {
            // These defaults give GetStyle non-null styles, so its null results appear only after
            // a caller sets a style to null.
            this.SelectionStyle = new ChartStyle() { StrokeThickness = 1 };
            this.HeaderStyle = new ChartStyle();
            this.PlotStyle = new ChartStyle();
            this.FooterStyle = new ChartStyle();
            this.LegendStyle = new ChartStyle();
            this.LegendItemStyle = new ChartStyle();
            this.LegendTitleStyle = new ChartStyle();
            // Must come before any legend property is assigned, because the legend callbacks write
            // to _legend.
            _legend = new ChartLegend(this);
            // The default value of PaletteProperty does not fire its change callback, so the
            // helper is primed here with the same Standard palette.
            _paletteHelper.Update(Palette.Standard);
            // This assignment fires TooltipChanged, which sets IsCustomTooltip. The next line must
            // stay after this one to clear the flag again.
            this.ToolTip = new ChartTooltip();
            this.IsCustomTooltip = false;
            License();
        }

        [global::Xamarin.Forms.Internals.Preserve]
        static bool _skipLicenseCheck = false;
        internal global::Xamarin.Forms.Frame XFAndroidDefaultToolTip;
        protected internal virtual void License()
        {

        }

        #region ** properties
        /// <summary>
        /// Gets or sets the chart's palette.
        /// </summary>
        public Palette Palette
        {
            get { return (Palette)this.GetValue(PaletteProperty); }
            set { this.SetValue(PaletteProperty, value); }
        }
        /// <summary>
        /// Gets or sets the flag to show or hide tooltips.
        /// </summary>
        public bool ShowTooltip
        {
            get { return (bool)this.GetValue(ShowTooltipProperty); }
            set { this.SetValue(ShowTooltipProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether the selecting function is enabled, and, if so, whether one or multiple data point/legend items can be selected at the same time.
        /// </summary>
        public ChartSelectionModeType SelectionMode
        {
            get { return (ChartSelectionModeType)this.GetValue(SelectionModeProperty); }
            set { this.SetValue(SelectionModeProperty, value); }
        }
        /// <summary>
        /// Gets or sets index of selected items (mutual for both data items and legend items).
        /// </summary>
        public int SelectedIndex
        {
            // Defaults to -1, which lies outside any valid index. Every change raises
            // SelectionChanged.
            get { return (int)this.GetValue(SelectedIndexProperty); }
            set { this.SetValue(SelectedIndexProperty, value); }
        }
        /// <summary>
        /// Gets or sets style of selected items (includes style of data items and legend items).
        /// </summary>
        public ChartStyle SelectionStyle
        {
            get { return (ChartStyle)this.GetValue(SelectionStyleProperty); }
            set { this.SetValue(SelectionStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets string to get specific data from binding items of collection.
        /// </summary>
        public string Binding
        {
            get { return (string)this.GetValue(BindingProperty); }
            set { this.SetValue(BindingProperty, value); }
        }
        /// <summary>
        /// Gets or sets object to get data source
        /// </summary>
        public object ItemsSource
        {
            // Setting this or Binding marks the data as changed and calls OnItemsSourceChanged
            // with the old value.
            get { return (object)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// Gets or sets whether selecting the legend item or the data item will toggle the visibility.
        /// </summary>
        public bool LegendToggle
        {
            // Has no change callback, so changing it does not trigger a redraw by itself.
            get { return (bool)this.GetValue(LegendToggleProperty); }
            set { this.SetValue(LegendToggleProperty, value); }
        }
        /// <summary>
        /// Gets or sets header of the chart
        /// </summary>
        public string Header
        {
            get { return (string)this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }
        /// <summary>
        /// Gets or sets footer of the chart
        /// </summary>
        public string Footer
        {
            get { return (string)this.GetValue(FooterProperty); }
            set { this.SetValue(FooterProperty, value); }
        }
        /// <summary>
        /// Gets or sets header style of the chart
        /// </summary>
        public ChartStyle HeaderStyle
        {
            get { return (ChartStyle)this.GetValue(HeaderStyleProperty); }
            set { this.SetValue(HeaderStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets plot style of the chart
        /// </summary>
        public ChartStyle PlotStyle
        {
            get { return (ChartStyle)this.GetValue(PlotStyleProperty); }
            set { this.SetValue(PlotStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the alignment of the header.
        /// </summary>
        public global::Xamarin.Forms.LayoutAlignment HeaderAlignment
        {
            get { return (global::Xamarin.Forms.LayoutAlignment)this.GetValue(HeaderAlignmentProperty); }
            set { this.SetValue(HeaderAlignmentProperty, value); }
        }
        /// <summary>
        /// Gets or sets footer style of the chart
        /// </summary>
        public ChartStyle FooterStyle
        {
            get { return (ChartStyle)this.GetValue(FooterStyleProperty); }
            set { this.SetValue(FooterStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the alignment of the footer.
        /// </summary>
        public global::Xamarin.Forms.LayoutAlignment FooterAlignment
        {
            get { return (global::Xamarin.Forms.LayoutAlignment)this.GetValue(FooterAlignmentProperty); }
            set { this.SetValue(FooterAlignmentProperty, value); }
        }
        /// <summary>
        /// Gets or sets the legend position.
        /// </summary>
        public ChartPositionType LegendPosition
        {
            get { return (ChartPositionType)this.GetValue(LegendPositionProperty); }
            set { this.SetValue(LegendPositionProperty, value); }
        }
        /// <summary>
        /// Gets or sets style of legend
        /// </summary>
        public ChartStyle LegendStyle
        {
            get { return (ChartStyle)this.GetValue(LegendStyleProperty); }
            set { this.SetValue(LegendStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets style of legend items in Legend collection
        /// </summary>
        public ChartStyle LegendItemStyle
        {
            get { return (ChartStyle)this.GetValue(LegendItemStyleProperty); }
            set { this.SetValue(LegendItemStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets title of legend
        /// </summary>
        public string LegendTitle
        {
            get { return (string)this.GetValue(LegendTitleProperty); }
            set { this.SetValue(LegendTitleProperty, value); }
        }
        /// <summary>
        /// Gets or sets style of legend's title
        /// </summary>
        public ChartStyle LegendTitleStyle
        {
            get { return (ChartStyle)this.GetValue(LegendTitleStyleProperty); }
            set { this.SetValue(LegendTitleStyleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the legend orientation.
        /// </summary>
        public Orientation LegendOrientation
        {
            get { return (Orientation)this.GetValue(LegendOrientationProperty); }
            set { this.SetValue(LegendOrientationProperty, value); }
        }
        /// <summary>
        /// Gets or sets the the property binding of series name, X value and Y value for each data point  when displaying the tooltip
        /// </summary>
        public string ToolTipContent
        {
            get { return (string)GetValue(ToolTipContentProperty); }
            set { SetValue(ToolTipContentProperty, value); }
        }
        /// <summary>
        /// Gets or sets the DorviRoTooltip content of chart area.
        /// </summary>
        public ChartTooltip ToolTip
        {
            get { return (ChartTooltip)GetValue(ToolTipProperty); }
            set { SetValue(ToolTipProperty, value); }
        }
        /// <summary>
        /// Gets or sets Color array of the CustomPalette
        /// </summary>
        public IList<global::Xamarin.Forms.Color> CustomPalette
        {
            // Read only when Palette is Custom. A null or empty list falls back to the built-in
            // colors.
            get { return (IList<global::Xamarin.Forms.Color>)GetValue(CustomPaletteProperty); }
            set { SetValue(CustomPaletteProperty, value); }
        }
        /// <summary>
        /// Gets or sets Load animation.
        /// </summary>
        public C1Animation LoadAnimation
        {
            get { return (C1Animation)GetValue(LoadAnimationProperty); }
            set { SetValue(LoadAnimationProperty, value); }
        }
        /// <summary>
        /// Gets or sets Update animation.
        /// </summary>
        public C1Animation UpdateAnimation
        {
            get { return (C1Animation)GetValue(UpdateAnimationProperty); }
            set { SetValue(UpdateAnimationProperty, value); }
        }
        /// <summary>
        /// Gets or sets Animation mode.
        /// </summary>
        public AnimationMode AnimationMode
        {
            get { return (AnimationMode)GetValue(AnimationModeProperty); }
            set { SetValue(AnimationModeProperty, value); }
        }

        /// <summary>
        /// Created once and exposed without a setter, so callers add and remove behaviors rather
        /// than replacing the collection.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<C1.Xamarin.Forms.Chart.Interaction.IBehavior> _behaviors = new System.Collections.ObjectModel.ObservableCollection<C1.Xamarin.Forms.Chart.Interaction.IBehavior>();
        /// <summary>
        /// Gets the list of custom behaviors to use with the <see cref="ChartBase"/> control.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<C1.Xamarin.Forms.Chart.Interaction.IBehavior> Behaviors
        {
            get
            {
                return _behaviors;
            }
        }
        #endregion ** properties
    }
}
