/*
 * Makes a waterfall chart series. The series takes the base series values and passes them with
 * their dimension through a per-series helper, and its legend and waterfall queries also go to
 * that helper. Settings that affect the computed data are dependency properties whose changes go
 * through the shared OnPropertyChanged callback. Six named sub-styles are stored as ChartStyle
 * properties and read or written by name through the GetStyle and SetStyle overrides.
 */
using System.Collections;
using Windows.UI.Xaml;
using System.Collections.Generic;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Series that implements both the ISeries members used for rendering and the IWaterfall
    /// queries, mostly by forwarding them to one WaterfallHelper instance.
    /// </summary>
    public class Waterfall : Series, DorviRo.IWaterfall
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so every forwarded call in this class
        /// uses the same helper, which was created with this series.
        /// </summary>
        private DorviRo.WaterfallHelper _helper;

        /// <summary>
        /// The helper is created here, before any value or legend query can reach it, because every
        /// forwarding member below dereferences it without a null check.
        /// </summary>
        public Waterfall()
        {
            _helper = new DorviRo.WaterfallHelper(this);
        }

        #region overrides
        /// <summary>
        /// Gets the raw values for the requested dimension from the base series first, then returns
        /// whatever the helper derives from them for that same dimension, so callers never see the
        /// unprocessed base array directly.
        /// </summary>
        public override double[] GetValues(int dim)
        {
            double[] values = base.GetValues(dim);
            return _helper.GetValues(values, dim);
        }
        #endregion

        #region ISeries members

        /// <summary>
        /// The getter always reports Column, whatever was assigned, and the setter body is empty,
        /// so assigning a chart type through ISeries has no effect on this series.
        /// </summary>
        DorviRo.ChartType? DorviRo.ISeries.ChartType
        {
            get
            {
                return DorviRo.ChartType.Column;
            }
            set
            {

            }
        }

        /// <summary>
        /// The legend entry count comes from the helper rather than the base series, so it and the
        /// two members below must agree on index ranges.
        /// </summary>
        int DorviRo.ISeries.GetLegendItemLength()
        {
            return _helper.GetLegendItemsCount();
        }

        /// <summary>
        /// Index is passed unchanged to the helper and should stay within the count returned by
        /// GetLegendItemLength.
        /// </summary>
        string DorviRo.ISeries.GetLegendItemName(int index)
        {
            return _helper.GetLegendItemName(index);
        }

        /// <summary>
        /// Returns the helper's style for the legend entry at this index, using the same indexing
        /// as the name lookup above.
        /// </summary>
        DorviRo._Style DorviRo.ISeries.GetLegendItemStyle(int index)
        {
            return _helper.GetLegendStyles(index);
        }
        #endregion

        #region IWaterfall members
        /// <summary>
        /// Hands the x-axis items to the helper, which keeps them for its later calculations.
        /// </summary>
        void DorviRo.IWaterfall.UpdateXItems(List<object> items)
        {
            _helper.UpdateXItems(items);
        }

        /// <summary>
        /// Y values are produced by the helper, not read from the base series.
        /// </summary>
        double[] DorviRo.IWaterfall.GetYValues()
        {
            return _helper.GetYValues();
        }
        /// <summary>
        /// Whether a data point counts as an intermediate total is decided by the helper from the
        /// index alone.
        /// </summary>
        bool DorviRo.IWaterfall.IsIntermediateTotal(int index)
        {
            return _helper.IsIntermediateTotal(index);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Defaults to false. Like the other data-related properties below, it is registered with
        /// OnPropertyChanged, so changing it goes through the series' shared change handling.
        /// </summary>
        public static readonly DependencyProperty ConnectorLinesProperty =
    DependencyProperty.Register("ConnectorLines", typeof(bool), typeof(C1.Xaml.Chart.Waterfall),
    new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged)));
        public bool ConnectorLines
        {
            get { return (bool)GetValue(ConnectorLinesProperty); }
            set { SetValue(ConnectorLinesProperty, value); }
        }

        /// <summary>
        /// Typed as object with a null default, so any value can be bound here and the property
        /// does not check it.
        /// </summary>
        public static readonly DependencyProperty IntermediateTotalLabelsProperty =
DependencyProperty.Register("IntermediateTotalLabels", typeof(object), typeof(C1.Xaml.Chart.Waterfall),
new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged)));
        public object IntermediateTotalLabels
        {
            get { return GetValue(IntermediateTotalLabelsProperty); }
            set { SetValue(IntermediateTotalLabelsProperty, value); }
        }

        /// <summary>
        /// Null by default, and the property does not check it for ordering, duplicates or range.
        /// </summary>
        public static readonly DependencyProperty IntermediateTotalPositionsProperty =
DependencyProperty.Register("IntermediateTotalPositions", typeof(IList<int>), typeof(C1.Xaml.Chart.Waterfall),
new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged)));

        public IList<int> IntermediateTotalPositions
        {
            get { return (IList<int>)GetValue(IntermediateTotalPositionsProperty); }
            set { SetValue(IntermediateTotalPositionsProperty, value); }
        }

        /// <summary>
        /// This is the only data flag registered with a default of true.
        /// </summary>
        public static readonly DependencyProperty RelativeDataProperty =
         DependencyProperty.Register("RelativeData", typeof(bool), typeof(C1.Xaml.Chart.Waterfall),
         new PropertyMetadata(true, new PropertyChangedCallback(OnPropertyChanged)));

        public bool RelativeData
        {
            get { return (bool)GetValue(RelativeDataProperty); }
            set { SetValue(RelativeDataProperty, value); }
        }

        /// <summary>
        /// Off by default, and changes go through OnPropertyChanged like the other data flags.
        /// </summary>
        public static readonly DependencyProperty ShowIntermediateTotalProperty = DependencyProperty.Register("ShowIntermediateTotal", typeof(bool),
            typeof(C1.Xaml.Chart.Waterfall), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged)));
        public bool ShowIntermediateTotal
        {
            get { return (bool)GetValue(ShowIntermediateTotalProperty); }
            set { SetValue(ShowIntermediateTotalProperty, value); }
        }

        /// <summary>
        /// Off by default, and changes go through OnPropertyChanged like the other data flags.
        /// </summary>
        public static readonly DependencyProperty ShowTotalProperty = DependencyProperty.Register("ShowTotal", typeof(bool), typeof(C1.Xaml.Chart.Waterfall),
            new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged)));
        public bool ShowTotal
        {
            get { return (bool)GetValue(ShowTotalProperty); }
            set { SetValue(ShowTotalProperty, value); }
        }

        /// <summary>
        /// Nullable with a null default, so a start value exists only when one is assigned
        /// explicitly.
        /// </summary>
        public static readonly DependencyProperty StartProperty = DependencyProperty.Register("Start", typeof(double?), typeof(C1.Xaml.Chart.Waterfall),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged)));
        public double? Start
        {
            get { return (double?)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }

        /// <summary>
        /// Default text is "Start", and the default for TotalLabel below is "Total".
        /// </summary>
        public static readonly DependencyProperty StartLabelProperty = DependencyProperty.Register("StartLabel", typeof(string), typeof(C1.Xaml.Chart.Waterfall),
            new PropertyMetadata("Start", new PropertyChangedCallback(OnPropertyChanged)));
        public string StartLabel
        {
            get { return (string)GetValue(StartLabelProperty); }
            set { SetValue(StartLabelProperty, value); }
        }

        public static readonly DependencyProperty TotalLabelProperty = DependencyProperty.Register("TotalLabel", typeof(string), typeof(C1.Xaml.Chart.Waterfall),
            new PropertyMetadata("Total", new PropertyChangedCallback(OnPropertyChanged)));
        public string TotalLabel
        {
            get { return (string)GetValue(TotalLabelProperty); }
            set { SetValue(TotalLabelProperty, value); }
        }

        /// <summary>
        /// The six style properties from here down are registered without a change callback, so
        /// setting them does not go through OnPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty StartStyleProperty = DependencyProperty.Register("StartStyle", typeof(ChartStyle), typeof(C1.Xaml.Chart.Waterfall),
            new PropertyMetadata(null));
        public ChartStyle StartStyle
        {
            get { return (ChartStyle)GetValue(StartStyleProperty); }
            set { SetValue(StartStyleProperty, value); }
        }

        public static readonly DependencyProperty TotalStyleProperty = DependencyProperty.Register("TotalStyle", typeof(ChartStyle), typeof(C1.Xaml.Chart.Waterfall),
            new PropertyMetadata(null));
        public ChartStyle TotalStyle
        {
            get { return (ChartStyle)GetValue(TotalStyleProperty); }
            set { SetValue(TotalStyleProperty, value); }
        }

        public static readonly DependencyProperty FallingStyleProperty = DependencyProperty.Register("FallingStyle", typeof(ChartStyle), typeof(C1.Xaml.Chart.Waterfall),
            new PropertyMetadata(null));
        public ChartStyle FallingStyle
        {
            get { return (ChartStyle)GetValue(FallingStyleProperty); }
            set { SetValue(FallingStyleProperty, value); }
        }

        public static readonly DependencyProperty RisingStyleProperty = DependencyProperty.Register("RisingStyle", typeof(ChartStyle), typeof(C1.Xaml.Chart.Waterfall),
            new PropertyMetadata(null));
        public ChartStyle RisingStyle
        {
            get { return (ChartStyle)GetValue(RisingStyleProperty); }
            set { SetValue(RisingStyleProperty, value); }
        }

        public static readonly DependencyProperty IntermediateTotalStyleProperty = DependencyProperty.Register("IntermediateTotalStyle",
            typeof(ChartStyle), typeof(C1.Xaml.Chart.Waterfall),
            new PropertyMetadata(null));
        public ChartStyle IntermediateTotalStyle
        {
            get { return (ChartStyle)GetValue(IntermediateTotalStyleProperty); }
            set { SetValue(IntermediateTotalStyleProperty, value); }
        }

        public static readonly DependencyProperty ConnectorLineStyleProperty =
            DependencyProperty.Register("ConnectorLineStyle", typeof(ChartStyle),
            typeof(C1.Xaml.Chart.Waterfall), new PropertyMetadata(null));
        public ChartStyle ConnectorLineStyle
        {
            get { return (ChartStyle)GetValue(ConnectorLineStyleProperty); }
            set { SetValue(ConnectorLineStyleProperty, value); }
        }

        /// <summary>
        /// Maps the six sub-style names to their properties with exact, case-sensitive string
        /// comparisons. A matched name whose property is unset returns null instead of falling back
        /// to the base style. For example, GetStyle("Rising") with RisingStyle unset returns null,
        /// while GetStyle("rising") matches none of the names and goes to base.GetStyle.
        /// </summary>
        protected override DorviRo._Style GetStyle(string name = null)
        {
            if (name == "Start")
            {
                return StartStyle == null ? null : StartStyle.ToStyle();
            }

            if (name == "Total")
            {
                return TotalStyle == null ? null : TotalStyle.ToStyle();
            }

            if (name == "IntermediateTotal")
            {
                return IntermediateTotalStyle == null ? null : IntermediateTotalStyle.ToStyle();
            }

            if (name == "Rising")
            {
                return RisingStyle == null ? null : RisingStyle.ToStyle();
            }

            if (name == "Falling")
            {
                return FallingStyle == null ? null : FallingStyle.ToStyle();
            }

            if (name == "ConnectorLine")
            {
                return ConnectorLineStyle == null ? null : ConnectorLineStyle.ToStyle();
            }

            // Reached for the default null name and for any name outside the six handled here.
            return base.GetStyle(name);
        }

        /// <summary>
        /// Mirror of GetStyle, using the same six names and the same comparisons, so a style stored
        /// under one of these names is read back from the same property.
        /// </summary>
        protected override void SetStyle(DorviRo._Style style, string name)
        {
            // A new ChartStyle wrapper is built for every non-null style, and a null style clears
            // the named property by assigning null.
            ChartStyle cs = style != null ? new ChartStyle(style) : null;

            if (name == "Start")
            {
                StartStyle = cs;
                return;
            }

            if (name == "Total")
            {
                TotalStyle = cs;
                return;
            }

            if (name == "IntermediateTotal")
            {
                IntermediateTotalStyle = cs;
                return;
            }

            if (name == "Rising")
            {
                RisingStyle = cs;
                return;
            }

            if (name == "Falling")
            {
                FallingStyle = cs;
                return;
            }

            if (name == "ConnectorLine")
            {
                ConnectorLineStyle = cs;
                return;
            }

            // Names not handled above are passed to the base series along with the original style,
            // not the wrapped ChartStyle.
            base.SetStyle(style, name);
        }
        #endregion
    }
}
