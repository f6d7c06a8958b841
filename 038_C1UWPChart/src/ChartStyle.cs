/*
 * Holds the visual style of a chart element as bindable dependency properties and converts it to
 * and from the internal _Style used for rendering. Changes to FontSize, Stroke, Fill,
 * StrokeThickness and StrokeDashArray raise the internal RefreshStyleProperty event so the owner
 * can react. FontFamily, FontStyle, FontStretch and FontWeight are registered without change
 * callbacks and raise nothing. The internal constructor copies a _Style into the properties,
 * ToStyle builds a _Style back from them, and Combine fills a style's missing stroke, fill and
 * font from a parent style.
 */
using Windows.UI.Xaml;
using Windows.UI;
using C1.UWP.Core;
using Windows.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Windows.UI.Text;
using C1.UWP.Core.Theming;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Identifies the style of chart elements.
    /// </summary>

    public class ChartStyle : DependencyObject
    {

        /// <summary>
        /// Default FontSize, used until a value is set.
        /// </summary>
        public const float DefaultValueFontSize = 14f;

        #region FontSize
        /// <summary>
        /// Gets or sets font size.
        /// </summary>
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
        
        /// <summary>
        /// Identifies the <see cref="FontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyPropertyEx.Register<ChartStyle, double>(p => p.FontSize, DefaultValueFontSize, null, 
                (s, o, n) => 
                {
                    // Raises RefreshStyleProperty on each font size change, with no comparison of
                    // old and new values.
                    s.OnFontSizePropertyChanged(o, n);
                });

        private void OnFontSizePropertyChanged(double oldValue, double newValue)
        {
            if (RefreshStyleProperty != null)
                RefreshStyleProperty(this, new EventArgs());
        }
        #endregion FontSize

        #region FontFamily

        /// <summary>
        /// Gets or sets font family.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return (FontFamily)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty =
            DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(ChartStyle), new PropertyMetadata(null));
        #endregion FontFamily

        #region FontStyle 

        /// <summary>
        /// Gets or sets font style.
        /// </summary>
        public FontStyle FontStyle
        {
            get { return (FontStyle)GetValue(FontStyleProperty); }
            set { SetValue(FontStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontStyleProperty =
            DependencyProperty.Register("FontStyle", typeof(FontStyle), typeof(ChartStyle), new PropertyMetadata(FontStyle.Normal));

        #endregion FontStyle 

        #region FontStretch

        /// <summary>
        /// Gets or sets font stretch.
        /// </summary>
        public FontStretch FontStretch
        {
            get { return (FontStretch)GetValue(FontStretchProperty); }
            set { SetValue(FontStretchProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FontStretch"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontStretchProperty =
            DependencyProperty.Register("FontStretch", typeof(FontStretch), typeof(ChartStyle), new PropertyMetadata(FontStretch.Normal));

        #endregion FontStretch

        #region FontWeight
        /// <summary>
        /// Gets or sets font weight.
        /// </summary>
        public FontWeight FontWeight
        {
            get { return (FontWeight)GetValue(FontWeightProperty); }
            set { SetValue(FontWeightProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="FontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontWeightProperty =
            DependencyProperty.Register("FontWeight", typeof(FontWeight), typeof(ChartStyle), new PropertyMetadata(FontWeights.Normal));

        #endregion FontWeight

        #region StrokeDashArray
        /// <summary>
        /// Gets or sets stroke dash array value.
        /// </summary>
        public double[] StrokeDashArray
        {
            get { return (double[])GetValue(StrokeDashArrayProperty); }
            set { SetValue(StrokeDashArrayProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="StrokeDashArray"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeDashArrayProperty =
            DependencyPropertyEx.Register<ChartStyle, double[]>(p => p.StrokeDashArray, null, null,
                (s, o, n) => 
                {
                    s.OnStylePropertyChanged(o, n);
                });
        #endregion StrokeDashArray

        #region Stroke

        /// <summary>
        /// Gets or sets stroke brush.
        /// </summary>
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeProperty =
             DependencyPropertyEx.Register<ChartStyle, Brush>(p => p.Stroke, DefaultBrush, null,
                (s, o, n) =>
                {
                    s.OnStylePropertyChanged(o, n);
                });

        /// <summary>
        /// Default brush
        /// </summary>
        public static readonly Brush DefaultBrush = null;

        #endregion Stroke

        #region Fill

        /// <summary>
        /// Gets or sets filling brush.
        /// </summary>
        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Fill"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FillProperty =
            DependencyPropertyEx.Register<ChartStyle, Brush>(p => p.Fill, DefaultBrush, null,
                (s, o, n) =>
                {
                    s.OnStylePropertyChanged(o, n);
                });

        #endregion Fill

        #region StrokeThickness

        /// <summary>
        /// Gets or sets stroke thickness value.
        /// </summary>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
              DependencyPropertyEx.Register<ChartStyle, double>(p => p.StrokeThickness, 1, null,
                 (s, o, n) =>
                 {
                     s.OnStylePropertyChanged(o, n);
                 });

        #endregion StrokeThickness

        #region events
        /// <summary>
        /// Raised by the property change callbacks. It is internal, so only code in this assembly
        /// can subscribe.
        /// </summary>
        internal event EventHandler<EventArgs> RefreshStyleProperty;

        /// <summary>
        /// Shared callback for the stroke, fill, thickness and dash properties. Values arrive as
        /// object, so != compares references. The event is skipped when the same instance is set
        /// again, or when nobody has subscribed.
        /// </summary>
        private void OnStylePropertyChanged(object oldValue, object newValue)
        {
            if (oldValue != newValue && RefreshStyleProperty != null)
                RefreshStyleProperty(this, new EventArgs());
        }

        #endregion

        public ChartStyle()
        {

            
        }
        /// <summary>
        /// Copies a _Style into the dependency properties. Font settings are taken only when
        /// style.Font is set, and are read through it as a C1Font; FontStretch is not copied. Fill
        /// and Stroke are converted only when they hold a packed ARGB int, becoming SolidColorBrush
        /// values. Other kinds leave the brush properties at their null default.
        /// </summary>
        internal ChartStyle(C1.UWP.Chart._Style style)
        {
            var c1font = style.Font as C1Font;

            if (style.Font != null)
            {
                FontSize = c1font.FontSize;
                FontFamily = new FontFamily(c1font.FontFamily);
                FontStyle = c1font.FontStyle;
                FontWeight = c1font.FontWeight;
            }
            if (style.StrokePattern != null)
            {
                // The pattern is copied element by element into a new array, so StrokeDashArray
                // does not share storage with the source pattern.
                List<double> doubles = new List<double>();
                foreach (double db in style.StrokePattern)
                {
                    doubles.Add(db);
                }
                StrokeDashArray = doubles.ToArray();
            }
            // Assigned unconditionally, so a zero thickness in the source overrides the default of
            // 1.
            StrokeThickness = style.StrokeThickness;
            if (style.Fill is int)
            {
                Fill = new SolidColorBrush(ColorEx.FromArgb((int)style.Fill));
            }
            if (style.Stroke is int)
            {
                Stroke = new SolidColorBrush(ColorEx.FromArgb((int)style.Stroke));
            }
        }

        /// <summary>
        /// Builds a new _Style from the current property values. The font receives lambdas that
        /// read FontSize, FontFamily, FontWeight and FontStyle each time they are called, rather
        /// than fixed values. The dash array is copied with ToArray. Fill and Stroke are passed as
        /// Brush objects, not as ARGB ints.
        /// </summary>
        internal C1.UWP.Chart._Style ToStyle()
        {
            var style = new C1.UWP.Chart._Style
            {
                Font = new C1Font(
                    () => { return (float)FontSize; },
                    () => { return FontFamily; },
                    () => { return FontWeight; },
                    () => { return FontStyle; }),
                StrokePattern = StrokeDashArray == null ? null : StrokeDashArray.ToArray(),
                Fill = Fill,
                Stroke = Stroke,
                StrokeThickness = StrokeThickness,
            };
            return style;
        }

        /// <summary>
        /// Fills Stroke, Fill and Font from parentStyle only where they are null, changing style in
        /// place and returning that same instance. StrokeThickness and StrokePattern are never
        /// inherited.
        /// </summary>
        internal static _Style Combine(_Style style, _Style parentStyle)
        {
            
            if (style.Stroke == null)
                style.Stroke = parentStyle.Stroke;
            if (style.Fill == null)
                style.Fill = parentStyle.Fill;
            if (style.Font == null)
                style.Font = parentStyle.Font;
            return style;
        }
    }
}
