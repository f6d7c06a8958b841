using C1.Xamarin.Forms.Core;
using System;
using System.Linq;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Represents the properties defining how a chart element is styled.
    /// </summary>
    [ContentProperty("FontSize")]
    public class ChartStyle : BindableObject
    {
        /// <summary>
        /// Specifies the default brush.
        /// </summary>
        public static readonly Color DefaultBrush = Color.Default;
        /// <summary>
        /// Specifies the default FontSize.
        /// </summary>
        public const float DefaultValueFontSize = 14;
        /// <summary>
        /// Identifies the <see cref="FontSize"/> dependency property.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindablePropertyEx.Register<ChartStyle, double>(nameof(FontSize), DefaultValueFontSize,
            (s, o, n) => s.OnFontSizePropertyChanged(o, n));
        /// <summary>
        /// Identifies the <see cref="FontFamily"/> dependency property.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty = BindablePropertyEx.Register<ChartStyle, string>(nameof(FontFamily), null,
            (s, o, n) => s.OnStylePropertyChanged(o, n));
        /// <summary>
        /// Identifies the <see cref="FontAttributes"/> dependency property.
        /// </summary>
        public static readonly BindableProperty FontAttributesProperty = BindablePropertyEx.Register<ChartStyle, FontAttributes>(nameof(FontAttributes), global::Xamarin.Forms.FontAttributes.None,
            (s, o, n) => s.OnStylePropertyChanged(o, n));
        /// <summary>
        /// Identifies the <see cref="StrokeDashArray"/> dependency property.
        /// </summary>
        public static readonly BindableProperty StrokeDashArrayProperty = BindablePropertyEx.Register<ChartStyle, double[]>(nameof(StrokeDashArray), null,
            (s, o, n) => s.OnStylePropertyChanged(o, n));
        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property.
        /// </summary>
        public static readonly BindableProperty StrokeProperty = BindablePropertyEx.Register<ChartStyle, Color>(nameof(Stroke), DefaultBrush,
            (s, o, n) => s.OnStylePropertyChanged(o, n));
        /// <summary>
        /// Identifies the <see cref="Fill"/> dependency property.
        /// </summary>
        public static readonly BindableProperty FillProperty = BindablePropertyEx.Register<ChartStyle, Color>(nameof(Fill), DefaultBrush,
            (s, o, n) => s.OnStylePropertyChanged(o, n));
        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> dependency property.
        /// </summary>
        public static readonly BindableProperty StrokeThicknessProperty = BindablePropertyEx.Register<ChartStyle, double>(nameof(StrokeThickness), 1.0,
            (s, o, n) => s.OnStylePropertyChanged(o, n));

        /// <summary>
        /// Gets or sets the font size.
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
        /// Font size changes are routed here instead of OnStylePropertyChanged, so they never raise
        /// RefreshStyleProperty.
        /// </summary>
        void OnFontSizePropertyChanged(double oldValue, double newValue)
        {
        }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        public string FontFamily
        {
            get
            {
                return (string)GetValue(FontFamilyProperty);
            }
            set
            {
                SetValue(FontFamilyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the font attributes.
        /// </summary>
        public FontAttributes FontAttributes
        {
            get
            {
                return (FontAttributes)GetValue(FontAttributesProperty);
            }
            set
            {
                SetValue(FontAttributesProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a collection of DoubleCollection values that indicates where dashes occur along a shape's outline.
        /// </summary>
        public double[] StrokeDashArray
        {
            get
            {
                return (double[])GetValue(StrokeDashArrayProperty);
            }
            set
            {
                SetValue(StrokeDashArrayProperty, value);
            }
        }

        /// <summary>
        ///  Gets or sets the brush that specifies how the shape's outline is painted.
        /// </summary>
        public Color Stroke
        {
            get
            {
                return (Color)GetValue(StrokeProperty);
            }
            set
            {
                SetValue(StrokeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the brush that specifies how the shape's interior is painted.
        /// </summary>
        public Color Fill
        {
            get
            {
                return (Color)GetValue(FillProperty);
            }
            set
            {
                SetValue(FillProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the width of the shape's outline.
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

        /// <summary>
        /// Raised when any style property other than FontSize changes, so listeners can rebuild the
        /// style.
        /// </summary>
        internal event EventHandler<EventArgs> RefreshStyleProperty;
        void OnStylePropertyChanged(object oldValue, object newValue)
        {
            // The event is raised only when someone is subscribed.
            if (oldValue != newValue && RefreshStyleProperty != null)
            {
                RefreshStyleProperty(this, new EventArgs());
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartStyle"/> class.
        /// </summary>
        public ChartStyle()
        {
        }

        /// <summary>
        /// A style with the values of a drawing style (as the Android chart's ChartStyle makes it): its font, dash
        /// pattern (copied), thickness, and its fill and stroke where they are colours.
        /// </summary>
        internal ChartStyle(_Style style)
        {
            if (style.Font is C1Font font)
            {
                FontSize = font.FontSize;
                FontFamily = font.FontFamily;
                FontAttributes = font.FontAttributes ?? global::Xamarin.Forms.FontAttributes.None;
            }
            if (style.StrokePattern != null)
                StrokeDashArray = style.StrokePattern.ToArray();
            StrokeThickness = style.StrokeThickness;
            if (style.Fill is Color fill)
                Fill = fill;
            if (style.Stroke is Color stroke)
                Stroke = stroke;
        }

        /// <summary>
        /// Font settings are not copied into the result. The dash array is copied with ToArray, so
        /// later edits to the bound array do not change a style already produced; a null array
        /// stays null.
        /// </summary>
        internal _Style ToStyle()
        {
            _Style style = new _Style()
            {
                StrokePattern = StrokeDashArray != null ? StrokeDashArray.ToArray() : null,
                Fill = Fill,
                Stroke = Stroke,
                StrokeThickness = StrokeThickness,
            };
            return style;
        }

        // Use parentStyle to fill 'null' property in style
        internal static _Style Combine(_Style style, _Style parentStyle)
        {
            // The given style is modified in place and returned. Only Stroke, Fill and Font are
            // inherited; StrokeThickness and StrokePattern always keep the child's values.
            // parentStyle is read only when one of these three is null.
            if (style.Stroke == null)
            {
                style.Stroke = parentStyle.Stroke;
            }
            if (style.Fill == null)
            {
                style.Fill = parentStyle.Fill;
            }
            if (style.Font == null)
            {
                style.Font = parentStyle.Font;
            }
            return style;
        }
    }
}
