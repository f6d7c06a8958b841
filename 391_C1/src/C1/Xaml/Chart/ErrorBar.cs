using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Flex Chart error bar
    /// </summary>
    public class ErrorBar : Series, DorviRo.IErrorBar
    {
        private DorviRo.ErrorBarHelper _helper;

        /// <summary>
        /// Flex Chart error bar constructor.
        /// </summary>
        public ErrorBar() : base()
        {
            // The helper is given this series as its DorviRo.IErrorBar, and every cache, range
            // and drawing call below is forwarded to it.
            _helper = new DorviRo.ErrorBarHelper(this);
        }
        /// <summary>
        /// Identifies the <see cref="P:ErrorBar.Direction" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register("Direction", typeof(DorviRo.ErrorBarDirection), typeof(ErrorBar), new PropertyMetadata(DorviRo.ErrorBarDirection.Both, OnPropertyChanged));
        /// <summary>
        /// Gets or sets the value indicating whether to display  on the high end, low end, or both ends of the data point.
        /// </summary>

        public DorviRo.ErrorBarDirection Direction
        {
            get { return (DorviRo.ErrorBarDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="P:ErrorBar.EndStyle" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndStyleProperty = DependencyProperty.Register("EndStyle", typeof(DorviRo.ErrorBarEndStyle), typeof(ErrorBar), new PropertyMetadata(DorviRo.ErrorBarEndStyle.Cap, OnPropertyChanged));
        /// <summary>
        /// Gets or sets the value that determines whether the error bars end with a cap or in a straight point.
        /// </summary>
        public DorviRo.ErrorBarEndStyle EndStyle
        {
            get { return (DorviRo.ErrorBarEndStyle)GetValue(EndStyleProperty); }
            set { SetValue(EndStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="P:ErrorBar.ErrorAmount" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ErrorAmountProperty = DependencyProperty.Register("ErrorAmount", typeof(DorviRo.ErrorAmount), typeof(ErrorBar), new PropertyMetadata(DorviRo.ErrorAmount.FixedValue, OnErrorBarPropertyChanged));
        /// <summary>
        /// Gets or sets the value that determines a method of calculating the
        /// magnitude of the error bars.
        /// </summary>

        public DorviRo.ErrorAmount ErrorAmount
        {
            get { return (DorviRo.ErrorAmount)GetValue(ErrorAmountProperty); }
            set { SetValue(ErrorAmountProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="P:ErrorBar.CustomPlusErrorValue" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CustomPlusErrorValueProperty = DependencyProperty.Register("CustomPlusErrorValue", typeof(double), typeof(ErrorBar), new PropertyMetadata(0.0, OnErrorBarPropertyChanged));
        /// <summary>
        /// Gets or sets the value that determines the custom  magnitude of the error bars.
        /// This property works with <see cref="ErrorBar.ErrorAmount"/> that set as Custom.
        /// </summary>
        public double CustomPlusErrorValue
        {
            // Used only when ErrorAmount is Custom, per the property's own summary; the minus side
            // has its own value, so the two sides can differ.
            get { return (double)GetValue(CustomPlusErrorValueProperty); }
            set { SetValue(CustomPlusErrorValueProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="P:ErrorBar.CustomMinusErrorValue" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CustomMinusErrorValueProperty = DependencyProperty.Register("CustomMinusErrorValue", typeof(double), typeof(ErrorBar), new PropertyMetadata(0.0, OnErrorBarPropertyChanged));
        /// <summary>
        /// Gets or sets the value that determines the custom - magnitude of the error bars.
        /// This property works with <see cref="ErrorBar.ErrorAmount"/> that set as Custom.
        /// </summary>
        public double CustomMinusErrorValue
        {
            get { return (double)GetValue(CustomMinusErrorValueProperty); }
            set { SetValue(CustomMinusErrorValueProperty, value); }
        }


        /// <summary>
        /// Identifies the <see cref="P:ErrorBar.ErrorValue" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ErrorValueProperty = DependencyProperty.Register("ErrorValue", typeof(double), typeof(ErrorBar), new PropertyMetadata(0.0, OnErrorBarPropertyChanged));
        /// <summary>
        /// Gets or sets the value that determines the magnitude of the error.
        /// </summary>
        public double ErrorValue
        {
            get { return (double)GetValue(ErrorValueProperty); }
            set { SetValue(ErrorValueProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="P:ErrorBar.ErrorBarStyle" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ErrorBarStyleProperty = DependencyProperty.Register("ErrorBarStyle", typeof(ChartStyle), typeof(ErrorBar), new PropertyMetadata(null, OnPropertyChanged));
        /// <summary>
        /// Gets or sets the style that determines the appearance of the <see cref="T:ErrorBar" />.
        /// </summary>

        public ChartStyle ErrorBarStyle
        {
            get { return (ChartStyle)GetValue(ErrorBarStyleProperty); }
            set { SetValue(ErrorBarStyleProperty, value); }
        }

        /// <summary>
        /// Always true, which makes the base series route each point through OnSymbolRendered; the
        /// error bars are drawn only from that override.
        /// </summary>
        protected override bool HasCustomSymbol
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Callback for the properties that change the error size (ErrorAmount, ErrorValue,
        /// CustomPlusErrorValue, CustomMinusErrorValue). The helper's cache is cleared before the
        /// shared change handling runs, so any redraw or range update that follows recomputes error
        /// values instead of reusing ones built from the old settings.
        /// </summary>
        private static void OnErrorBarPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ErrorBar errorBar = (ErrorBar)obj;
            if (errorBar != null)
            {
                // Look-only properties (Direction, EndStyle, ErrorBarStyle) use OnPropertyChanged
                // directly and keep the cache, so only the magnitude inputs go through this path.
                errorBar.ClearData();
            }
            OnPropertyChanged(obj, args);
        }

        internal void ClearData()
        {
            _helper.ClearCache();
        }

        /// <summary>
        /// The data range comes from the helper rather than from the raw points, so the axes can
        /// widen to hold the bar ends as well as the values.
        /// </summary>
        protected override DorviRo._Rect? GetDataRect(DorviRo._Rect currentRect)
        {
            return _helper.GetDataRect(currentRect);
        }

        /// <summary>
        /// The base symbol is drawn first and the bar second, so for each point i the bar is
        /// painted over its symbol at the same screen position (x, y).
        /// </summary>
        protected override void OnSymbolRendered(DorviRo.IRenderEngine engine, int i, double x, double y)
        {
            base.OnSymbolRendered(engine, i, x, y);
            _helper.DrawErrorBar(engine, i, x, y);
        }

        /// <summary>
        /// Maps the style name "ErrorBar" to ErrorBarStyle and passes any other name to the base
        /// series. A null style clears ErrorBarStyle rather than being wrapped.
        /// </summary>
        protected override void SetStyle(DorviRo._Style style, string name)
        {
            ChartStyle cStyle = (style != null) ? new ChartStyle(style) : null;
            switch (name)
            {
                case "ErrorBar":
                    ErrorBarStyle = cStyle;
                    break;
                default:
                    base.SetStyle(style, name);
                    break;
            }
        }

        /// <summary>
        /// Counterpart of SetStyle: "ErrorBar" returns the converted ErrorBarStyle, or null when
        /// none is set; a null or other name is handled by the base series.
        /// </summary>
        protected override DorviRo._Style GetStyle(string name = null)
        {
            switch (name)
            {
                case "ErrorBar":
                    return ErrorBarStyle?.ToStyle();
                default:
                    return base.GetStyle(name);
            }
        }
    }
}
