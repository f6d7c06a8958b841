using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using C1.Android.Core;

namespace C1.Android.Chart
{
    /// <summary>
    /// Chart element style kept in dependency properties. Every setter goes through them, so any
    /// change raises RefreshStyleProperty.
    /// </summary>
    public class ChartStyle : IDependencyObject
    {
        /// <summary>
        /// The DefaultValueFontSize.
        /// </summary>
        public const float DefaultValueFontSize = 14;

        /// <summary>
        /// The DefaultValueFontTypeFace
        /// </summary>
        public static readonly Typeface DefaultValueFontTypeFace = Typeface.Create(Typeface.SansSerif, TypefaceStyle.Normal);

        /// <summary>
        /// The DefaultFont.
        /// </summary>
        public static readonly C1Font DefaultFont = new C1Font(() => DefaultValueFontSize, () => DefaultValueFontTypeFace);

        /// <summary>
        /// The DefaultBrush.
        /// </summary>
        public static readonly Color? DefaultBrush = ColorEx.Default;

        /// <summary>
        /// The FontSizeProperty.
        /// The backing store for the <see cref="FontSize"/> property. This is a dependency property. 
        /// Identifies the FontSize dependency property.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyPropertyEx.Register<ChartStyle, double>(nameof(FontSize),
                DefaultValueFontSize, null, (s, o, n) => s.OnFontSizePropertyChanged(o, n));

        /// <summary>
        /// The FontFamilyProperty.
        /// The backing store for the <see cref="FontFamily"/> property. This is a dependency property. 
        /// Identifies the FontFamily dependency property.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty =
            DependencyPropertyEx.Register<ChartStyle, string>(nameof(FontFamily),
                null, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        /// <summary>
        /// The FontAttributesProperty.
        /// The backing store for the <see cref="FontAttributes"/> property. This is a dependency property. 
        /// Identifies the FontAttributes dependency property.
        /// </summary>
        public static readonly DependencyProperty FontAttributesProperty =
            DependencyPropertyEx.Register<ChartStyle, TypefaceStyle>(nameof(FontAttributes),
                TypefaceStyle.Normal, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        /// <summary>
        /// The StrokeDashArrayProperty.
        /// The backing store for the <see cref="StrokeDashArray"/> property. This is a dependency property. 
        /// Identifies the StrokeDashArray dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeDashArrayProperty =
            DependencyPropertyEx.Register<ChartStyle, double[]>(nameof(StrokeDashArray),
                null, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        /// <summary>
        /// The StrokeProperty.
        /// The backing store for the <see cref="Stroke"/> property. This is a dependency property. 
        /// Identifies the Stroke dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeProperty =
            DependencyPropertyEx.Register<ChartStyle, Color?>(nameof(Stroke), DefaultBrush, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        /// <summary>
        /// The FillProperty.
        /// The backing store for the <see cref="Fill"/> property. This is a dependency property. 
        /// Identifies the Fill dependency property.
        /// </summary>
        public static readonly DependencyProperty FillProperty =
            DependencyPropertyEx.Register<ChartStyle, Color?>(nameof(Fill), DefaultBrush, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        /// <summary>
        /// The StrokeThicknessProperty.
        /// The backing store for the <see cref="StrokeThickness"/> property. This is a dependency property. 
        /// Identifies the StrokeThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyPropertyEx.Register<ChartStyle, double>(nameof(StrokeThickness),
                1d, null, (s, o, n) => s.OnStylePropertyChanged(o, n));

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Gets or sets fontsize.
        /// </summary>
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Unlike the other properties, a font size change raises the event without comparing old
        /// and new values.
        /// </summary>
        private void OnFontSizePropertyChanged(double oldValue, double newValue)
        {
            RefreshStyleProperty?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Gets or sets fontFamily.
        /// </summary>
        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets fontAttributes.
        /// </summary>
        public TypefaceStyle FontAttributes
        {
            get { return (TypefaceStyle)GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }

        /// <summary>
        /// Gets or sets StrokeDashArrayProperty.
        /// </summary>
        public double[] StrokeDashArray
        {
            get { return (double[])GetValue(StrokeDashArrayProperty); }
            set { SetValue(StrokeDashArrayProperty, value); }
        }

        /// <summary>
        /// Gets or sets Stroke.
        /// </summary>
        public Color? Stroke
        {
            get { return (Color?)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets Fill.
        /// </summary>
        public Color? Fill
        {
            get { return (Color?)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary>
        /// Gets or sets StrokeThickness.
        /// </summary>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// The property has changed ToStyle <see cref="EventHandler"/>.
        /// </summary>
        internal event EventHandler<EventArgs> RefreshStyleProperty;

        /// <summary>
        /// All properties start at their registered defaults: size 14, no family, normal weight, no
        /// dash pattern, default colours, thickness 1.
        /// </summary>
        public ChartStyle()
        { }

        internal ChartStyle(_Style style)
        {
            C1Font font = style.Font as C1Font;
            if (style.Font != null)
            {
                // The font is read only when the record carries one. Otherwise size, family and
                // attributes keep their defaults.
                FontSize = font.FontSize;
                FontFamily = font.FontFamily;
                FontAttributes = font.Typeface.Style;
            }

            if (style.StrokePattern != null)
            {
                // The pattern is copied element by element, so this style never shares the
                // record's collection.
                List<double> dasharray = new List<double>();
                foreach (double da in style.StrokePattern)
                {
                    dasharray.Add(da);
                }
                StrokeDashArray = dasharray.ToArray();
            }

            // This is copied without a check, so the record's thickness always replaces the
            // default of 1.
            StrokeThickness = style.StrokeThickness;

            // Only an int is turned into a Color. Any other type leaves Fill at its registered
            // default.
            if (style.Fill is int)
            {
                Fill = new Color((int)style.Fill);
            }

            // Same rule as Fill: a value that is not an int leaves Stroke at its default.
            if (style.Stroke is int)
            {
                Stroke = new Color((int)style.Stroke);
            }
        }

        internal _Style ToStyle()
        {
            // StrokeDashArray is copied with ToArray, so the record and this style never share one
            // array. A null array stays null.
            var result = new _Style
            {
                Font = ToC1Font(),
                StrokePattern = this.StrokeDashArray != null ? this.StrokeDashArray.ToArray() : null,
                Fill = this.Fill,
                Stroke = this.Stroke,
                StrokeThickness = this.StrokeThickness
            };
            return result;
        }

        private C1Font ToC1Font()
        {
            // The typeface is built once, here, from the family and attributes as they are now.
            // The size lambda below reads FontSize on every call, so later size changes show up in
            // the returned font, but family and weight changes do not.
            var typeFace = Typeface.Create(FontFamily, FontAttributes);
            C1Font result = new C1Font(() => { return (float)FontSize; }, () => { return typeFace; });

            return result;
        }

        /// <summary>
        /// This changes the passed style in place and returns that same instance. Transparent
        /// counts as unset for Stroke and Fill, just like null. Font is filled only when null.
        /// StrokeThickness and StrokePattern are never taken from the parent.
        /// </summary>
        internal static _Style Combine(_Style style, _Style parentStyle)
        {
            if (style.Stroke == null || style.Stroke.Equals(Color.Transparent))
            {
                style.Stroke = parentStyle.Stroke;
            }

            if (style.Fill == null || style.Fill.Equals(Color.Transparent))
            {
                style.Fill = parentStyle.Fill;
            }

            if (style.Font == null)
            {
                style.Font= parentStyle.Font;
            }
            return style;
        }

        private void OnStylePropertyChanged(object oldValue, object newValue)
        {
            // This compares object references, not values. A value type set again is boxed anew,
            // so it raises the event even when the value is equal.
            if (oldValue != newValue)
            {
                RefreshStyleProperty?.Invoke(this, new EventArgs());
            }
        }
    }
}
