using System;
using DorviRo.Finance;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media.Animation;

using DorviRo;
namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents  Ichimoku Cloud (Kinkō Hyō) indicator.
    /// </summary>
    [ComVisible(true)]
    public class IchimokuCloud : IndicatorBase, IIchimokuCloud
    {
        /// <summary>
        /// Identifies the <see cref="ConversionPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConversionPeriodProperty =
        DependencyProperty.Register("ConversionPeriod", typeof(int), typeof(IchimokuCloud),
            new PropertyMetadata(9, OnConversionPeriodChanged));

        /// <summary>
        /// Gets or sets the period to calculate conversion line.
        /// </summary>
        [C1Category("Style.Behavior")]
        [DefaultValue(9)]
        public int ConversionPeriod
        {
            get { return (int)GetValue(ConversionPeriodProperty); }
            set
            {
                // Zero or negative periods are dropped silently, leaving the previous value in
                // place.
                if (value > 0)
                {
                    SetValue(ConversionPeriodProperty, value);
                }
            }
        }


        private static void OnConversionPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var v = (int)e.NewValue;
            // A non-positive value can still arrive through binding or styling, which skips the
            // setter, so the callback checks again before it reaches the calculator.
            if (v > 0)
            {
                ((d as IndicatorBase)._calc as IchimoluCloudCalculator).ConversionPeriod = v;
            }
        }
        /// <summary>
        /// Identifies the <see cref="BasePeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BasePeriodProperty =
            DependencyProperty.Register("BasePeriod", typeof(int), typeof(IchimokuCloud),
                new PropertyMetadata(26, OnBasePeriodChanged));

        /// <summary>
        /// Gets or sets the period to calculate base line.
        /// </summary>
        [C1Category("Style.Behavior")]
        [DefaultValue(26)]

        public int BasePeriod
        {
            get { return (int)GetValue(BasePeriodProperty); }
            set
            {
                if (value > 0)
                {
                    SetValue(BasePeriodProperty, value);
                }
            }
        }

        private static void OnBasePeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var v = (int)e.NewValue;
            // Repeats the positive check for values that arrive without going through the setter.
            if (v > 0)
            {
                ((d as IndicatorBase)._calc as IchimoluCloudCalculator).BasePeriod = v;
            }
        }

        /// <summary>
        /// Identifies the <see cref="LeadingPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeadingPeriodProperty =
            DependencyProperty.Register("LeadingPeriod", typeof(int), typeof(IchimokuCloud),
                new PropertyMetadata(52, OnLeadingPeriodChanged));

        /// <summary>
        /// Gets or sets the period to calculate leadingspan a and leadingspan b.
        /// </summary>
        [C1Category("Style.Behavior")]
        [DefaultValue(52)]
        public int LeadingPeriod
        {
            get { return (int)GetValue(LeadingPeriodProperty); }
            set
            {
                if (value > 0)
                {
                    SetValue(LeadingPeriodProperty, value);
                }
            }
        }

        private static void OnLeadingPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var v = (int)e.NewValue;
            // Repeats the positive check for values that arrive without going through the setter.
            if (v > 0)
            {
                ((d as IndicatorBase)._calc as IchimoluCloudCalculator).LeadingPeriod = v;
            }
        }

        /// <summary>
        /// Identifies the <see cref="LaggingPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LaggingPeriodProperty =
            DependencyProperty.Register("LaggingPeriod", typeof(int), typeof(IchimokuCloud),
                new PropertyMetadata(26, LaggingPeriodChanged));

        /// <summary>
        /// Gets or sets the period to calculate lagging span.
        /// </summary>
        [C1Category("Style.Behavior")]
        [DefaultValue(26)]
        public int LaggingPeriod
        {
            get { return (int)GetValue(LaggingPeriodProperty); }
            set
            {
                // Unlike the other periods, the lagging period is not checked for being positive
                // here or in its callback, so any int goes through to the calculator.
                SetValue(LaggingPeriodProperty, value);
            }
        }

        private static void LaggingPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as IndicatorBase)._calc as IchimoluCloudCalculator).LaggingPeriod = (int)e.NewValue;
        }
        #region styles


        /// <summary>
        /// Identifies the <see cref="ConversionLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConversionLineStyleProperty =
            DependencyProperty.Register("ConversionLineStyle", typeof(ChartStyle), typeof(IchimokuCloud),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the style of the conversion line to display on the indicator.
        /// </summary>
		[C1Category("Style")]
		[TypeConverter(typeof(ChartStyleConverter))]
        public ChartStyle ConversionLineStyle
        {
            get { return (ChartStyle)GetValue(ConversionLineStyleProperty); }
            set { SetValue(ConversionLineStyleProperty, value); }
        }



        /// <summary>
        /// Identifies the <see cref="BaseLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BaseLineStyleProperty =
            DependencyProperty.Register("BaseLineStyle", typeof(ChartStyle), typeof(IchimokuCloud),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the style of the base line to display on the indicator.
        /// </summary>
		[C1Category("Style")]
		[TypeConverter(typeof(ChartStyleConverter))]
        public ChartStyle BaseLineStyle
        {
            get { return (ChartStyle)GetValue(BaseLineStyleProperty); }
            set { SetValue(BaseLineStyleProperty, value); }
        }



        /// <summary>
        /// Identifies the <see cref="LeadingSpanALineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeadingSpanALineStyleProperty =
            DependencyProperty.Register("LeadingSpanALineStyle", typeof(ChartStyle), typeof(IchimokuCloud),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the style of the leading span a line to display on the indicator.
        /// </summary>
		[C1Category("Style")]
		[TypeConverter(typeof(ChartStyleConverter))]
        public ChartStyle LeadingSpanALineStyle
        {
            get { return (ChartStyle)GetValue(LeadingSpanALineStyleProperty); }
            set { SetValue(LeadingSpanALineStyleProperty, value); }
        }




        /// <summary>
        /// Identifies the <see cref="LeadingSpanBLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeadingSpanBLineStyleProperty =
            DependencyProperty.Register("LeadingSpanBLineStyle", typeof(ChartStyle), typeof(IchimokuCloud),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the style of the bottom line to display on the indicator.
        /// </summary>
		[C1Category("Style")]
		[TypeConverter(typeof(ChartStyleConverter))]
        public ChartStyle LeadingSpanBLineStyle
        {
            get { return (ChartStyle)GetValue(LeadingSpanBLineStyleProperty); }
            set { SetValue(LeadingSpanBLineStyleProperty, value); }
        }




        /// <summary>
        /// Identifies the <see cref="LaggingLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LaggingLineStyleProperty =
            DependencyProperty.Register("LaggingLineStyle", typeof(ChartStyle), typeof(IchimokuCloud),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the style of the lagging span series to display on the indicator.
        /// </summary>
		[C1Category("Style")]
		[TypeConverter(typeof(ChartStyleConverter))]
        public ChartStyle LaggingLineStyle
        {
            get { return (ChartStyle)GetValue(LaggingLineStyleProperty); }
            set { SetValue(LaggingLineStyleProperty, value); }
        }
        #endregion

        /// <summary>
        /// Identifies the <see cref="BearishCloudColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BearishCloudColorProperty =
            DependencyProperty.Register("BearishCloudColor", typeof(Brush), typeof(IchimokuCloud),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the cloud color when leading span A less than leading span B.
        /// </summary>
        [C1Category("Style")]
        [TypeConverter(typeof(RtPropertyConverter))]
        public Brush BearishCloudColor
        {
            get { return (Brush)GetValue(BearishCloudColorProperty); }
            set { SetValue(BearishCloudColorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="BullishCloudColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BullishCloudColorProperty =
            DependencyProperty.Register("BullishCloudColor", typeof(Brush), typeof(IchimokuCloud),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the cloud color when leading span A greater than leading span B.
        /// </summary>
        [C1Category("Style")]
        [TypeConverter(typeof(RtPropertyConverter))]
        public Brush BullishCloudColor
        {
            get { return (Brush)GetValue(BullishCloudColorProperty); }
            set { SetValue(BullishCloudColorProperty, value); }
        }

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            var calc = new IchimoluCloudCalculator();
            return calc;
        }

        /// <summary>
        /// Gets the calculated base line values for the Ichimoku Cloud indicator.
        /// </summary>
        public double[] BaseLine
        {
            get
            {
                // Null when no Ichimoku calculator exists yet; OriginalLength below does not guard
                // this way and would throw instead.
                return (_calc as IchimoluCloudCalculator)?.BaseLine;
            }
        }
        /// <summary>
        /// Gets the calculated conversion line values for the Ichimoku Cloud indicator.
        /// </summary>
        public double[] ConversionLine
        {
            get
            {
                return (_calc as IchimoluCloudCalculator)?.ConversionLine;
            }
        }
        /// <summary>
        /// Gets the calculated lagging span values for the Ichimoku Cloud indicator.
        /// </summary>
        public double[] LaggingSpan
        {
            get
            {
                return (_calc as IchimoluCloudCalculator)?.LaggingSpan;
            }
        }
        /// <summary>
        /// Gets the calculated leading span A  values for the Ichimoku Cloud indicator.
        /// </summary>
        public double[] LeadingSpanA
        {
            get
            {
                return (_calc as IchimoluCloudCalculator)?.LeadingSpanA;
            }
        }
        /// <summary>
        /// Gets the calculated leading span B  values for the Ichimoku Cloud indicator.
        /// </summary>
        public double[] LeadingSpanB
        {
            get
            {
                return (_calc as IchimoluCloudCalculator)?.LeadingSpanB;
            }
        }

        /// <summary>
        /// Gets the calculated XValues values for the Ichimoku Cloud indicator.
        /// </summary>
        public double[] XValues
        {
            get
            {
                return (_calc as IchimoluCloudCalculator)?.XValues;
            }
        }
        /// <summary>
        /// Gets the length of the collection before the period adjustment.
        /// </summary>
        public int OriginalLength
        {
            get
            {
                return (_calc as IchimoluCloudCalculator).OriginalLength;
            }
        }

        /// <summary>
        /// Gets the item of specified data point and index.
        /// </summary>
        /// <param name="index">The index of the item to get.</param>
        /// <returns>The item of specified data point and index.</returns>
        protected override object GetItem(int index)
        {
            // Item lookups use the data point index directly.
            return GetOriginalItem(index);
        }

        /// <summary>
        /// Returns a style based on the specified name.
        /// </summary>
        /// <param name="name">The name that identifies the style to return.</param>
        /// <returns>The new style</returns>
        protected override _Style GetStyle(string name = null)
        {
            // Line styles return null when unset so the base style can apply; cloud colors always
            // return a style, with a null Fill when no brush is set.
            switch (name)
            {
                case "ConversionLineStyle": return ConversionLineStyle == null ? null : ConversionLineStyle.ToStyle();
                case "BaseLineStyle": return BaseLineStyle == null ? null : BaseLineStyle.ToStyle();
                case "LeadingSpanALineStyle": return LeadingSpanALineStyle == null ? null : LeadingSpanALineStyle.ToStyle();
                case "LeadingSpanBLineStyle": return LeadingSpanBLineStyle == null ? null : LeadingSpanBLineStyle.ToStyle();
                case "LaggingLineStyle": return LaggingLineStyle == null ? null : LaggingLineStyle.ToStyle();
                case "BearishCloudColor": return new _Style() { Fill = BearishCloudColor };
                case "BullishCloudColor": return new _Style() { Fill = BullishCloudColor };
            }
            return base.GetStyle(name);
        }

        /// <summary>
        /// Gets the number of lines in the legend item
        /// </summary>
        /// <returns>The number of lines</returns>
        public int GetLegendItemLength()
        {
            // Must match the number of cases in GetLegendItemName and GetLegendItemStyle.
            return 7;
        }

        /// <summary>
        /// Gets the text contains in the legend item for specified line. 
        /// </summary>
        /// <param name="index">The index of line.</param>
        /// <returns>The text contains in the legend item</returns>
        public string GetLegendItemName(int index)
        {
            // The separator is only added when a series name exists, so an unnamed series shows
            // just "Conversion Line" and no leading space.
            string space = SeriesName == null || SeriesName == string.Empty ? string.Empty : " ";
            switch (index)
            {
                case 0:
                    {
                        return SeriesName + space + "Conversion Line";
                    }
                case 1:
                    {
                        return SeriesName + space + "Base Line";
                    }
                case 2:
                    {
                        return SeriesName + space + "Leading Span A Line";
                    }
                case 3:
                    {
                        return SeriesName + space + "Leading Span B Line";
                    }
                case 4:
                    {
                        return SeriesName + space + "Lagging Line";
                    }
                case 5:
                    {
                        return SeriesName + space + "Bearish Cloud";
                    }
                case 6:
                    {
                        return SeriesName + space + "Bullish Cloud";
                    }
            }

            // Indexes outside 0 to 6 produce an empty name.
            return string.Empty;
        }

        /// <summary>
        /// Gets the <see cref="DorviRo._Style"/> of the specified line.
        /// </summary> 
        /// <param name="index">The index of line.</param>
        /// <returns>The <see cref="DorviRo._Style"/> of the specified line.</returns>
        public DorviRo._Style GetLegendItemStyle(int index)
        {
            switch (index)
            {
                case 0:
                    {
                        if (ConversionLineStyle != null)
                        {
                            // Legend swatches are filled areas, so the line's stroke brush is used
                            // as the fill.
                            return new _Style() { Fill = ConversionLineStyle.Stroke };
                        }
                        return GetStyle();
                    }
                case 1:
                    {
                        if (BaseLineStyle != null)
                        {
                            return new _Style() { Fill = BaseLineStyle.Stroke };
                        }
                        return GetStyle();
                    }
                case 2:
                    {
                        if (LeadingSpanALineStyle != null)
                        {
                            return new _Style() { Fill = LeadingSpanALineStyle.Stroke };
                        }
                        return GetStyle();
                    }
                case 3:
                    {
                        if (LeadingSpanBLineStyle != null)
                        {
                            return new _Style() { Fill = LeadingSpanBLineStyle.Stroke };
                        }
                        return GetStyle();
                    }
                case 4:
                    {
                        if (LaggingLineStyle != null)
                        {
                            return new _Style() { Fill = LaggingLineStyle.Stroke };
                        }
                        return GetStyle();
                    }
                case 5:
                    {
                        // The cloud swatch uses the named style only when a brush is set;
                        // otherwise it falls back to the default series style.
                        if (BearishCloudColor != null)
                        {
                            return GetStyle("BearishCloudColor");
                        }
                        return GetStyle();
                    }
                case 6:
                    {
                        if (BullishCloudColor != null)
                        {
                            return GetStyle("BullishCloudColor");
                        }
                        return GetStyle();
                    }
                // An index outside 0 to 6 gives no style.
                default: return null;
            }
        }

        /// <summary>
        /// Drawn as an area so the region between the leading spans can be filled as the cloud.
        /// </summary>
        FinancialChartType? IFinancialSeries.ChartType
        {
            get
            {
                return FinancialChartType.Area;
            }
        }
    }

}
