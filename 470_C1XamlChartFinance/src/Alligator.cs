using DorviRo.Animation;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using System.ComponentModel;
using Windows.UI.Xaml.Controls;
using System.Runtime.InteropServices;

using DorviRo;
using DorviRo.Finance;
namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents the Alligator indicator.
    /// </summary>
    [ComVisible(true)]
    public class Alligator : IndicatorBase, IAlligator
    {
        /// <summary>
        /// Identifies the <see cref="JawPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty JawPeriodProperty =
        DependencyProperty.Register("JawPeriod", typeof(int), typeof(Alligator),
            new PropertyMetadata(13, OnJawPeriodChanged));

        /// <summary>
        /// Gets or sets the lookback period for the jaw line.
        /// </summary>
        [C1Category("Style.Behavior")]
        [DefaultValue(13)]
        public int JawPeriod
        {
            get { return (int)GetValue(JawPeriodProperty); }
            set
            {
                // Any value is stored in the property, but the callback passes only positive
                // values to the calculator, so a zero or negative value shows in the property
                // without affecting the lines.
                SetValue(JawPeriodProperty, value);
            }
        }


        private static void OnJawPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var v = (int)e.NewValue;
            // Non-positive values are kept out of the calculator, which keeps its last positive
            // period.
            if (v > 0)
            {
                ((d as IndicatorBase)._calc as AlligatorCalculator).JawPeriod = v;
            }
        }

        /// <summary>
        /// Identifies the <see cref="TeethPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TeethPeriodProperty =
            DependencyProperty.Register("TeethPeriod", typeof(int), typeof(Alligator),
                new PropertyMetadata(8, OnTeethPeriodChanged));

        /// <summary>
        /// Gets or sets the lookback period for the teeth line.
        /// </summary>
        [C1Category("Style.Behavior")]
        [DefaultValue(8)]
        public int TeethPeriod
        {
            get { return (int)GetValue(TeethPeriodProperty); }
            set
            {
                SetValue(TeethPeriodProperty, value);
            }
        }


        private static void OnTeethPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var v = (int)e.NewValue;
            // Non-positive values are kept out of the calculator, which keeps its last positive
            // period.
            if (v > 0)
            {
                ((d as IndicatorBase)._calc as AlligatorCalculator).TeethPeriod = v;
            }
        }
        /// <summary>
        /// Identifies the <see cref="LipsPeriod"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LipsPeriodProperty =
            DependencyProperty.Register("LipsPeriod", typeof(int), typeof(Alligator),
                new PropertyMetadata(5, OnLipsPeriodChanged));

        /// <summary>
        /// Gets or sets the lookback period for the lips line.
        /// </summary>
        [C1Category("Style.Behavior")]
        [DefaultValue(5)]
        public int LipsPeriod
        {
            get { return (int)GetValue(LipsPeriodProperty); }
            set
            {
                SetValue(LipsPeriodProperty, value);
            }
        }


        private static void OnLipsPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var v = (int)e.NewValue;
            // Non-positive values are kept out of the calculator, which keeps its last positive
            // period.
            if (v > 0)
            {
                ((d as IndicatorBase)._calc as AlligatorCalculator).LipsPeriod = v;
            }
        }

        #region styles

        /// <summary>
        /// Identifies the <see cref="JawLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty JawLineStyleProperty =
            DependencyProperty.Register("JawLineStyle", typeof(ChartStyle), typeof(Alligator),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the style of the jaw line to display on the indicator.
        /// </summary>
		[C1Category("Style")]
		[TypeConverter(typeof(ChartStyleConverter))]
        public ChartStyle JawLineStyle
        {
            get { return (ChartStyle)GetValue(JawLineStyleProperty); }
            set { SetValue(JawLineStyleProperty, value); }
        }


        /// <summary>
        /// Identifies the <see cref="TeethLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TeethLineStyleProperty =
            DependencyProperty.Register("TeethLineStyle", typeof(ChartStyle), typeof(Alligator),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the style of the teeth line to display on the indicator.
        /// </summary>
		[C1Category("Style")]
		[TypeConverter(typeof(ChartStyleConverter))]
        public ChartStyle TeethLineStyle
        {
            get { return (ChartStyle)GetValue(TeethLineStyleProperty); }
            set { SetValue(TeethLineStyleProperty, value); }
        }


        /// <summary>
        /// Identifies the <see cref="LipsLineStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LipsLineStyleProperty =
            DependencyProperty.Register("LipsLineStyle", typeof(ChartStyle), typeof(Alligator),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the style of the lips line to display on the indicator.
        /// </summary>
		[C1Category("Style")]
		[TypeConverter(typeof(ChartStyleConverter))]
        public ChartStyle LipsLineStyle
        {
            get { return (ChartStyle)GetValue(LipsLineStyleProperty); }
            set { SetValue(LipsLineStyleProperty, value); }
        }
        #endregion

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            var calc = new AlligatorCalculator();
            return calc;
        }

        /// <summary>
        /// Gets the calculated alligator jaw values for the Alligator indicator.
        /// </summary>
        public double[] AlligatorJaw
        {
            get
            {
                return (_calc as AlligatorCalculator)?.AlligatorJaw;
            }
        }
        /// <summary>
        /// Gets the calculated alligator teeth values for the Alligator indicator.
        /// </summary>
        public double[] AlligatorTeeth
        {
            get
            {
                return (_calc as AlligatorCalculator)?.AlligatorTeeth;
            }
        }
        /// <summary>
        /// Gets the calculated alligator lips values for the Alligator indicator.
        /// </summary>
        public double[] AlligatorLips
        {
            get
            {
                return (_calc as AlligatorCalculator)?.AlligatorLips;
            }
        }
        /// <summary>
        /// Gets the length of the collection before the period adjustment.
        /// </summary>
        public int OriginalLength
        {
            get
            {
                // No null check here, unlike the other getters, so a missing calculator throws
                // instead of returning a default.
                return (_calc as AlligatorCalculator).OriginalLength;
            }
        }
        /// <summary>
        /// Gets the calculated XValues values for the Alligator indicator.
        /// </summary>
        public double[] XValues
        {
            get
            {
                return (_calc as AlligatorCalculator)?.XValues;
            }
        }
        /// <summary>
        /// Gets the offset of jaw line on the xAxis.
        /// </summary>
        public int JawShift
        {
            get
            {
                // Falls back to zero, meaning no offset, when no Alligator calculator is present.
                return (_calc as AlligatorCalculator)?.JawShift ?? 0;
            }
        }
        /// <summary>
        /// Gets the offset of teeth line on the xAxis.
        /// </summary>
        public int TeethShift
        {
            get
            {
                return (_calc as AlligatorCalculator)?.TeethShift ?? 0;
            }
        }
        /// <summary>
        /// Gets the offset of lips line on the xAxis.
        /// </summary>
        public int LipsShift
        {
            get
            {
                return (_calc as AlligatorCalculator)?.LipsShift ?? 0;
            }
        }

        /// <summary>
        /// Returns a style based on the specified name.
        /// </summary>
        /// <param name="name">The name that identifies the style to return.</param>
        /// <returns>The new style.</returns>
        protected override _Style GetStyle(string name = null)
        {
            switch (name)
            {
                case "JawLineStyle": return JawLineStyle == null ? null : JawLineStyle.ToStyle();
                case "TeethLineStyle": return TeethLineStyle == null ? null : TeethLineStyle.ToStyle();
                case "LipsLineStyle": return LipsLineStyle == null ? null : LipsLineStyle.ToStyle();
            }

            return base.GetStyle(name);
        }

        /// <summary>
        /// Gets the number of lines in the legend item
        /// </summary>
        /// <returns>The number of lines</returns>
        public int GetLegendItemLength()
        {
            // Must match the three cases in GetLegendItemName and GetLegendItemStyle.
            return 3;
        }

        /// <summary>
        /// Gets the text contains in the legend item for specified line. 
        /// </summary>
        /// <param name="index">The index of line.</param>
        /// <returns>The text contains in the legend item</returns>
        public string GetLegendItemName(int index)
        {
            string space = SeriesName == null || SeriesName == string.Empty ? string.Empty : " ";
            switch (index)
            {
                case 0:
                    {
                        return SeriesName + space + "Jaw";
                    }
                case 1:
                    {
                        return SeriesName + space + "Teeth";
                    }
                case 2:
                    {
                        return SeriesName + space + "Lips";
                    }
            }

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
                        if (JawLineStyle != null)
                        {
                            // Legend entries copy only stroke and thickness so the swatch looks
                            // like the line.
                            return new _Style() { Stroke = JawLineStyle.Stroke, StrokeThickness = JawLineStyle.StrokeThickness };
                        }
                        return GetStyle();
                    }
                case 1:
                    {
                        if (TeethLineStyle != null)
                        {
                            return new _Style() { Stroke = TeethLineStyle.Stroke, StrokeThickness = TeethLineStyle.StrokeThickness };
                        }
                        return GetStyle();
                    }
                case 2:
                    {
                        if (LipsLineStyle != null)
                        {
                            return new _Style() { Stroke = LipsLineStyle.Stroke, StrokeThickness = LipsLineStyle.StrokeThickness };
                        }
                        return GetStyle();
                    }

                // Indexes outside 0 to 2 give no style.
                default: return null;
            }
        }
    }
}
