using System.Drawing;
using DorviRo;

namespace C1.Win.Chart
{
    /// <summary>
    /// The ErrorBar series in addition to other chart series.
    /// </summary>
    /// <remarks>
    /// Error bars can be added to a chart to show the estimated error in a data point relative to 
    /// the true value.
    /// </remarks>
    public class ErrorBar : Series, IErrorBar
    {
        ErrorBarDirection _direction;
        ErrorBarEndStyle _endStyle;
        ErrorAmount _errorAmount;
        double _errorValue;
        ErrorBarHelper _helper;
        double _customPlusErrorValue;
        double _customMinusErrorValue;
        ChartStyle _errorBarStyle;

        /// <summary>
        /// Creates an instance of <see cref="ErrorBar"/>.
        /// </summary>
        public ErrorBar()
        {
            // Bars default to a black stroke two pixels wide, separate from the series' own symbol
            // and line style.
            _errorBarStyle = new ChartStyle()
            {
                StrokeColor = Color.Black,
                StrokeWidth = 2f
            };
            // Any edit to the bar style, including through the read-only ErrorBarStyle getter,
            // redraws the series.
            _errorBarStyle.PropertyChanged += (s, e) => this.Invalidate();

            _helper = new ErrorBarHelper(this);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the error bar is drawn in the x, y, or both directions.
        /// </summary>
        public ErrorBarDirection Direction
        {
            get
            {
                return _direction;
            }

            set
            {
                if (_direction != value)
                {
                    _direction = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets and sets how to draw line ends.
        /// </summary>
        public ErrorBarEndStyle EndStyle
        {
            get
            {
                return _endStyle;
            }

            set
            {
                if (_endStyle != value)
                {
                    _endStyle = value;
                    this.Invalidate();
                }
            }
        }


        /// <summary>
        /// Gets and sets the amount of error to be drawn.
        /// </summary>
        public ErrorAmount ErrorAmount
        {
            get
            {
                return _errorAmount;
            }
            set
            {
                if (_errorAmount != value)
                {
                    _errorAmount = value;
                    // Changing the error amount changes every computed bar, so the cached values
                    // are dropped before the redraw.
                    _helper.ClearCache();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets and sets the custom positive error value you need when the <see cref="ErrorAmount"/> property is <see cref="ErrorAmount.Custom"/> 
        /// </summary>
        /// <remarks>
        /// Sets this property to 0 when you only want to draw negative error bar,
        /// and sets the <see cref="CustomMinusErrorValue"/> to 0 when you only want to draw  positive error bar.
        /// </remarks>
        public double CustomPlusErrorValue
        {
            get
            {
                return _customPlusErrorValue;
            }
            set
            {
                if (_customPlusErrorValue != value)
                {
                    _customPlusErrorValue = value;
                    // Custom values only affect drawing when ErrorAmount is Custom; otherwise they
                    // are stored silently and used once Custom is chosen, which then clears the
                    // cache itself.
                    if (_errorAmount == ErrorAmount.Custom)
                    {
                        _helper.ClearCache();
                        this.Invalidate();
                    }

                }
            }
        }

        /// <summary>
        /// Gets and sets the custom negative error value you need when the <see cref="ErrorAmount"/> property is <see cref="ErrorAmount.Custom"/> 
        /// </summary>
        /// <remarks>
        /// Sets this property to 0 when you only want to draw positive error bar,
        /// and sets the <see cref="CustomPlusErrorValue"/> to 0 when you only want to draw  negative error bar.
        /// </remarks>
        public double CustomMinusErrorValue
        {
            get
            {
                return _customMinusErrorValue;
            }
            set
            {
                if (_customMinusErrorValue != value)
                {
                    _customMinusErrorValue = value;
                    if(_errorAmount == ErrorAmount.Custom)
                    {
                        _helper.ClearCache();
                        this.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets the value of error. it must be positive value.
        /// </summary>
        public double ErrorValue
        {
            get
            {
                return _errorValue;
            }
            set
            {
                // Unlike the custom values, every change here clears the cache and redraws,
                // whatever ErrorAmount is set to.
                if (_errorValue != value)
                {
                    _errorValue = value;
                    _helper.ClearCache();
                    this.Invalidate();
                }
            }
        }

        public ChartStyle ErrorBarStyle
        {
            get
            {
                return _errorBarStyle;
            }
        }

        /// <summary>
        /// Always true, so each point goes through OnSymbolRendered, where the bars are drawn.
        /// </summary>
        protected override bool HasCustomSymbol
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The helper may widen the data rectangle so bars reaching past the points are not clipped
        /// by the axis range.
        /// </summary>
        protected override _Rect? GetDataRect(_Rect currentRect)
        {
            return _helper.GetDataRect(currentRect);
        }

        protected override void OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
        {
            // The symbol is drawn first, so the bar is painted over it at the same x and y.
            base.OnSymbolRendered(engine, i, x, y);
            _helper.DrawErrorBar(engine, i, x, y);
        }

        protected override void SetStyle(_Style style, string name)
        {
            // The "ErrorBar" name goes to the bar style and never reaches the base, which only
            // handles the series' own named styles.
            if(name == "ErrorBar")
            {
                _errorBarStyle.FromStyle(style);
                return;
            }
            base.SetStyle(style, name);
        }

        protected override _Style GetStyle(string name = null)
        {
            if(name == "ErrorBar")
            {
                return _errorBarStyle.ToStyle();
            }
            return base.GetStyle(name);
        }
    }

}
