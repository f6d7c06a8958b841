using System.ComponentModel;
using System.Linq;
using DorviRo;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Defines the appearance of a <see cref="FlexChart"/>.
    /// </summary>
    public class ChartStyle : DependencyObject
    {
        /// <summary>
        /// Identifies the <see cref="FontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register(
            "FontSize", typeof(double), typeof(ChartStyle), new PropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="FontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register(
            "FontFamily", typeof(FontFamily), typeof(ChartStyle), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="FontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontStyleProperty = DependencyProperty.Register(
            "FontStyle", typeof(FontStyle), typeof(ChartStyle), new PropertyMetadata(FontStyle.Normal));

        /// <summary>
        /// Identifies the <see cref="FontStretch"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontStretchProperty = DependencyProperty.Register(
            "FontStretch", typeof(FontStretch), typeof(ChartStyle), new PropertyMetadata(FontStretch.Normal));

        /// <summary>
        /// Identifies the <see cref="FontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontWeightProperty = DependencyProperty.Register(
            "FontWeight", typeof(FontWeight), typeof(ChartStyle), new PropertyMetadata(FontWeights.Normal));

        /// <summary>
        /// Identifies the <see cref="StrokeDashArray"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeDashArrayProperty = DependencyProperty.Register(
            "StrokeDashArray", typeof(DoubleCollection), typeof(ChartStyle), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="LinePattern"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LinePatternProperty = DependencyProperty.Register(
            "LinePattern", typeof(LinePatternEnum), typeof(ChartStyle), new PropertyMetadata(LinePatternEnum.None));

        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            "Stroke", typeof(Brush), typeof(ChartStyle), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="Fill"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            "Fill", typeof(Brush), typeof(ChartStyle), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            "StrokeThickness", typeof(double), typeof(ChartStyle), new PropertyMetadata(1.0));

        /// <summary>
        /// Gets or sets the base font size of the element. 
        /// When specified, the size should be greater than zero.
        /// If it is undefined or zero, the default size (12 pixels) is applied.
        /// </summary>
        public double FontSize
        {
            get
            {
                return (double)GetValue(FontSizeProperty);
            }
            set
            {
                SetValue(FontSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the preferred font family of the element's text.
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                return (FontFamily)GetValue(FontFamilyProperty);
            }
            set
            {
                SetValue(FontFamilyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the font style of the element's text.
        /// </summary>
        public FontStyle FontStyle
        {
            get
            {
                return (FontStyle)GetValue(FontStyleProperty);
            }
            set
            {
                SetValue(FontStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the font stretching characteristics of the element.
        /// </summary>
        public FontStretch FontStretch
        {
            get
            {
                return (FontStretch)GetValue(FontStretchProperty);
            }
            set
            {
                SetValue(FontStretchProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the weight of the element's font.
        /// </summary>
        public FontWeight FontWeight
        {
            get
            {
                return (FontWeight)GetValue(FontWeightProperty);
            }
            set
            {
                SetValue(FontWeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the line pattern of stroke of the series.
        /// </summary>
        public DoubleCollection StrokeDashArray
        {
            get
            {
                return (DoubleCollection)GetValue(StrokeDashArrayProperty);
            }
            set
            {
                SetValue(StrokeDashArrayProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the line pattern of the series.
        /// </summary>
        public LinePatternEnum LinePattern
        {
            get
            {
                return (LinePatternEnum)GetValue(LinePatternProperty);
            }
            set
            {
                SetValue(LinePatternProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the stroke of the drawn Chart.
        /// </summary>
        public Brush Stroke
        {
            get
            {
                return (Brush)GetValue(StrokeProperty);
            }
            set
            {
                SetValue(StrokeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the fill of the drawn Chart.
        /// </summary>
        public Brush Fill
        {
            get
            {
                return (Brush)GetValue(FillProperty);
            }
            set
            {
                SetValue(FillProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the line in the drawn Chart.
        /// </summary>
        public double StrokeThickness
        {
            get
            {
                return (double)GetValue(StrokeThicknessProperty);
            }
            set
            {
                SetValue(StrokeThicknessProperty, value);
            }
        }

        public ChartStyle() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartStyle"/> class.
        /// </summary>
        /// <param name="style">The <see cref="_Style"/> object used to initialize the new instance.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ChartStyle(_Style style)
        {
            // A null style leaves every property at its registered default, for example
            // StrokeThickness 1.0 and FontSize 0.
            if (style == null)
            {
                return;
            }

            // Font values are copied only when the font is a XamlFont. Any other font kind leaves
            // the five font properties at their defaults.
            var s = style.Font as XamlFont;
            if (s != null)
            {
                FontFamily = s.FontFamily;
                FontSize = s.FontSize;
                FontStretch = s.FontStretch;
                FontStyle = s.FontStyle;
                FontWeight = s.FontWeight;
            }

            if (style.StrokePattern != null)
            {
                // A new collection is built and filled element by element, so later edits to this
                // DoubleCollection do not reach style.StrokePattern.
                StrokeDashArray = new DoubleCollection();
                foreach (var dash in style.StrokePattern)
                {
                    StrokeDashArray.Add(dash);
                }
            }

            // This is copied unconditionally, so a source thickness of 0 replaces the 1.0 default.
            StrokeThickness = style.StrokeThickness;

            // Only packed ARGB ints become brushes. A Fill or Stroke of any other type is left
            // null here.
            if (style.Fill is int)
            {
                Fill = new SolidColorBrush(Extensions.FromArgb((int)style.Fill));
            }

            if (style.Stroke is int)
            {
                Stroke = new SolidColorBrush(Extensions.FromArgb((int)style.Stroke));
            }
        }

        /// <summary>
        /// Converts this <see cref="ChartStyle"/> into a <see cref="_Style"/> object.
        /// </summary>
        /// <returns>The <see cref="_Style"/> object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public _Style ToStyle()
        {
            // An explicit StrokeDashArray takes precedence over LinePattern. LinePattern only
            // matters when no dash array is set.
            return new _Style()
            {
                Font = new XamlFont()
                {
                    FontSize = FontSize,
                    FontFamily = FontFamily,
                    FontStretch = FontStretch,
                    FontStyle = FontStyle,
                    FontWeight = FontWeight
                },
                StrokePattern = StrokeDashArray != null ? StrokeDashArray.ToArray() : LinePatternToDashArray(),
                Fill = Fill,
                Stroke = Stroke,
                StrokeThickness = StrokeThickness
            };
        }

        /// <summary>
        /// Dash lengths are in units of stroke thickness. For example, Dash { 2, 2 } at thickness 3
        /// draws 6-pixel dashes with 6-pixel gaps. None and unknown values return null, which gives
        /// a solid line.
        /// </summary>
        private double[] LinePatternToDashArray()
        {
            switch (LinePattern)
            {
                case LinePatternEnum.Dash:
                    return new double[] { 2, 2 };
                case LinePatternEnum.DashDot:
                    return new double[] { 2, 2, 1, 2 };
                case LinePatternEnum.DashDotDot:
                    return new double[] { 2, 2, 1, 2, 1, 2 };
                case LinePatternEnum.Dot:
                    return new double[] { 1, 2 };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Fills gaps in style from parentStyle and returns the same instance, so the argument
        /// itself is mutated. For example, a label font with FontSize 0 takes the chart font's
        /// size. Both arguments must be non-null.
        /// </summary>
        internal static _Style Combine(_Style style, _Style parentStyle)
        {
            if (style.Stroke == null)
            {
                style.Stroke = parentStyle.Stroke;
            }

            if (style.Fill == null)
            {
                style.Fill = parentStyle.Fill;
            }

            // A missing font shares the parent's font object. An existing font inherits only its
            // size and family; style, stretch and weight keep their own values.
            if (style.Font == null)
            {
                style.Font = parentStyle.Font;
            }
            else if (parentStyle.Font != null)
            {
                // This assumes both fonts are XamlFont. Any other font type makes the casts throw.
                var xamlFont = (XamlFont)style.Font;
                var xamlBaseFont = (XamlFont)parentStyle.Font;

                if (xamlFont.FontSize == 0)
                {
                    xamlFont.FontSize = xamlBaseFont.FontSize;
                }
                if (xamlFont.FontFamily == null)
                {
                    xamlFont.FontFamily = xamlBaseFont.FontFamily;
                }
            }

            return style;
        }
    }
}
