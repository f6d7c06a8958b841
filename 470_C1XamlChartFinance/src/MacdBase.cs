#if WINFORMS
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Windows.Foundation;
using Windows.ApplicationModel;
using Windows.Globalization.DateTimeFormatting;
#else
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.ApplicationModel;
using Windows.Globalization.DateTimeFormatting;
#endif
using DorviRo.Finance;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// The base class of MACD.
    /// </summary>
    public class MacdBase : IndicatorBase
    {
        /// <summary>
        /// Create MacdBase instance.
        /// </summary>
        public MacdBase() { }


        /// <summary>
        /// Identifies the FastPeriod dependency property.
        /// </summary>
        public static readonly DependencyProperty FastPeriodProperty = DependencyProperty.Register(
            "FastPeriod", typeof(int), typeof(MacdBase), new PropertyMetadata(12, new PropertyChangedCallback(OnFastPeriodChanged)));

        /// <summary>
        /// Gets or sets a value indicating period using for calculating fast moving average.
        /// </summary>
        public int FastPeriod
        {
            get { return (int)GetValue(FastPeriodProperty); }
            set { SetValue(FastPeriodProperty, value); }
        }
        private static void OnFastPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MacdBase owner = d as MacdBase;
            if (owner._calc as BaseMacdCalculator is { } macd)
            {
                macd.FastPeriod = owner.FastPeriod;
            }
        }

        /// <summary>
        /// Identifies the SlowPeriod dependency property.
        /// </summary>
        public static readonly DependencyProperty SlowPeriodProperty = DependencyProperty.Register(
            "SlowPeriod", typeof(int), typeof(MacdBase), new PropertyMetadata(26, new PropertyChangedCallback(OnSlowPeriodChanged)));

        /// <summary>
        /// Gets or sets a value indicating period using for calculating slow moving average.
        /// </summary>
        public int SlowPeriod
        {
            get { return (int)GetValue(SlowPeriodProperty); }
            set { SetValue(SlowPeriodProperty, value); }
        }
        private static void OnSlowPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MacdBase owner = d as MacdBase;
            if (owner._calc as BaseMacdCalculator is { } macd)
            {
                macd.SlowPeriod = owner.SlowPeriod;
            }
        }

        /// <summary>
        /// Identifies the SmoothingPeriod dependency property.
        /// </summary>
        public static readonly DependencyProperty SmoothingPeriodProperty = DependencyProperty.Register(
            "SmoothingPeriod", typeof(int), typeof(MacdBase), new PropertyMetadata(9, new PropertyChangedCallback(OnSmoothingPeriodChanged)));

        /// <summary>
        /// Gets or sets a value indicating period using for calculating smoothing moving average.
        /// </summary>
        public int SmoothingPeriod
        {
            get { return (int)GetValue(SmoothingPeriodProperty); }
            set { SetValue(SmoothingPeriodProperty, value); }
        }
        private static void OnSmoothingPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MacdBase owner = d as MacdBase;
            if (owner._calc as BaseMacdCalculator is { } macd)
            {
                macd.SmoothingPeriod = owner.SmoothingPeriod;
            }
        }

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new DorviRo.Finance.BaseMacdCalculator();
        }
    }
}
