using DorviRo.Finance;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents possible additional parameters for a financial chart.
    /// </summary>
    public class FinancialChartOptions : ChartOptions
    {
        /// <summary>
        /// Identifies the <see cref="NewLineBreaks"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewLineBreaksProperty =
            DependencyProperty.Register("NewLineBreaks", typeof(int), typeof(FinancialChartOptions), new PropertyMetadata(3, ChartOptions.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="BoxSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BoxSizeProperty =
            DependencyProperty.Register("BoxSize", typeof(double), typeof(FinancialChartOptions), new PropertyMetadata(2d, ChartOptions.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="RangeMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RangeModeProperty =
            DependencyProperty.Register("RangeMode", typeof(RangeMode), typeof(FinancialChartOptions), new PropertyMetadata(DorviRo.Finance.RangeMode.Fixed, ChartOptions.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="DataFields"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataFieldsProperty =
            DependencyProperty.Register("DataFields", typeof(DorviRo.Finance.DataFields), typeof(FinancialChartOptions), new PropertyMetadata(DorviRo.Finance.DataFields.Close, ChartOptions.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ReversalAmount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ReversalAmountProperty =
            DependencyProperty.Register("ReversalAmount", typeof(double), typeof(FinancialChartOptions), new PropertyMetadata(14d, ChartOptions.OnPropertyChanged));

        /// <summary>
        /// Gets or sets the number of the latest lines to show.
        /// </summary>
        public int NewLineBreaks
        {
            // Defaults to 3.
            get { return (int)GetValue(NewLineBreaksProperty); }
            set { SetValue(NewLineBreaksProperty, value); }
        }

        /// <summary>
        /// Gets or sets the box size.
        /// </summary>
        public double BoxSize
        {
            // Defaults to 2. It is a plain double with no lower bound enforced here.
            get { return (double)GetValue(BoxSizeProperty); }
            set { SetValue(BoxSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the range mode. 
        /// </summary>
        public RangeMode RangeMode
        {
            get { return (RangeMode)GetValue(RangeModeProperty); }
            set { SetValue(RangeModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets values fields. 
        /// </summary>
        public DataFields DataFields
        {
            get { return (DataFields)GetValue(DataFieldsProperty); }
            set { SetValue(DataFieldsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the reversal amount.
        /// </summary>
        public double ReversalAmount
        {
            // Defaults to 14. It is not validated against BoxSize here.
            get { return (double)GetValue(ReversalAmountProperty); }
            set { SetValue(ReversalAmountProperty, value); }
        }

        /// <summary>
        /// Maps option names to property values. Keys are matched exactly and are case-sensitive.
        /// An unknown name returns null, so a misspelled key fails silently.
        /// </summary>
        internal virtual object GetOption(string name)
        {
            switch (name)
            {
                case "ReversalAmount":
                    return this.ReversalAmount;
                case "DataFields":
                    return this.DataFields;
                case "RangeMode":
                    return this.RangeMode;
                case "BoxSize":
                    return this.BoxSize;
                case "NewLineBreaks":
                    return this.NewLineBreaks;
                // The keys below read properties inherited from ChartOptions, so they resolve
                // through this lookup as well.
                case "ClusterSize":
                    return ClusterSize;
                case "InterpolateNulls":
                    return InterpolateNulls;
                case "BubbleMinSize":
                    return BubbleMinSize;
                case "BubbleMaxSize":
                    return BubbleMaxSize;
            }
            return null;
        }
    }

    /// <summary>
    /// Represents possible addition Point-and-Figure options.
    /// </summary>
    public class PointAndFigureOptions : FinancialChartOptions
    {
        /// <summary>
        /// Identifies the <see cref="Scaling"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointAndFigureScalingProperty =
                    DependencyProperty.Register("Scaling", typeof(DorviRo.Finance.PointAndFigureScaling), typeof(PointAndFigureOptions), new PropertyMetadata(PointAndFigureScaling.Traditional, ChartOptions.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Period"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PeriodProperty =
                    DependencyProperty.Register("Period", typeof(int), typeof(PointAndFigureOptions), new PropertyMetadata(14, ChartOptions.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="SquareGrid"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SquareGridProperty =
                    DependencyProperty.Register("SquareGrid", typeof(bool), typeof(PointAndFigureOptions), new PropertyMetadata(false, ChartOptions.OnPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating the calculation mode and how the box size is determined in Point &amp; Figure charts.
        /// </summary>
        public PointAndFigureScaling Scaling
        {
            get { return (PointAndFigureScaling)GetValue(PointAndFigureScalingProperty); }
            set { SetValue(PointAndFigureScalingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the period used to calculate the box size in Point &amp; Figure charts.
        /// </summary>
        public int Period
        {
            get { return (int)GetValue(PeriodProperty); }
            set { SetValue(PeriodProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the chart should use a square grid.
        /// </summary>
        public bool SquareGrid
        {
            get { return (bool)GetValue(SquareGridProperty); }
            set { SetValue(SquareGridProperty, value); }
        }

        /// <summary>
        /// Checks the point-and-figure keys first and hands every other name to the base lookup. A
        /// FinancialChartOptions key therefore still works on this type.
        /// </summary>
        internal override object GetOption(string name)
        {
            switch (name)
            {
                // Lookup keys carry a PointAndFigure prefix that the property names lack.
                // "SquareGrid" or "Scaling" alone would fall through to the base and return null.
                case "PointAndFigureSquareGrid":
                    return SquareGrid;
                case "PointAndFigureScaling":
                    return Scaling;
                // Default period is 14.
                case "PointAndFigurePeriod":
                    return Period;
                default:
                    return base.GetOption(name);
            }
        }
    }
}
