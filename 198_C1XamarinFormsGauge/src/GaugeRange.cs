/*
 * Holds one band of a gauge: its fill color, lower and upper bounds, name, thickness, and border
 * color, width and dash pattern, each as a bindable property. Every property is registered through
 * BindablePropertyEx with a default value and a change callback. That callback raises
 * PropertyChanged under the matching name constant, so a listener can react to any edit by name.
 * Values live in the BindableObject store, so each setter goes through SetValue, and the
 * properties can be bound or styled.
 */
using C1.Xamarin.Forms.Core;
using System.ComponentModel;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Gauge
{
    public class GaugeRange : BindableObject, INotifyPropertyChanged
    {
        /// <summary>
        /// The default fill is an opaque light gray: alpha 255 and 240 on each red, green and blue
        /// channel.
        /// </summary>
        public static readonly Color DefaultColor = ColorEx.FromARGB(255, 240, 240, 240);
        public const string ColorPropertyName = "Color";
        public static readonly BindableProperty ColorProperty = BindablePropertyEx.Register<GaugeRange, Color>(
            ColorPropertyName,
            DefaultColor,
            (r, o, n) =>
            {
                // The event is raised with the ColorPropertyName constant, not a literal string,
                // so a listener that compares against GaugeRange.ColorPropertyName matches this
                // event.
                r.OnPropertyChanged(ColorPropertyName);
            });

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Min defaults to 0 and Max to 100. Neither setter checks them against each other, so a
        /// Min greater than Max is stored as given.
        /// </summary>
        public const double DefaultMin = 0.0d;
        public const string MinPropertyName = "Min";
        public static readonly BindableProperty MinProperty = BindablePropertyEx.Register<GaugeRange, double>(
           MinPropertyName,
           DefaultMin,
           (r, o, n) =>
           {
               r.OnPropertyChanged(MinPropertyName);
           });

        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public const double DefaultMax = 100.0d;
        public const string MaxPropertyName = "Max";
        public static readonly BindableProperty MaxProperty = BindablePropertyEx.Register<GaugeRange, double>(
           MaxPropertyName,
           DefaultMax,
           (r, o, n) =>
           {
               r.OnPropertyChanged(MaxPropertyName);
           });

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public const string NamePropertyName = "Name";
        /// <summary>
        /// Name defaults to null, so a range has no name until one is assigned.
        /// </summary>
        public static readonly BindableProperty NameProperty = BindablePropertyEx.Register<GaugeRange, string>(
           NamePropertyName,
           null,
           (r, o, n) =>
           {
               r.OnPropertyChanged(NamePropertyName);
           });

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public const string ThicknessPropertyName = "Thickness";
        /// <summary>
        /// Thickness defaults to 1.0 and, like the other doubles here, is stored without a range
        /// check.
        /// </summary>
        public static readonly BindableProperty ThicknessProperty = BindablePropertyEx.Register<GaugeRange, double>(
            ThicknessPropertyName,
            1.0d,
            (r, o, n) =>
            {
                r.OnPropertyChanged(ThicknessPropertyName);
            });

        public double Thickness
        {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        // Border
        public const string BorderColorPropertyName = "BorderColor";
        /// <summary>
        /// BorderColor defaults to transparent and BorderWidth defaults to 0.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindablePropertyEx.Register<GaugeRange, Color>(
            BorderColorPropertyName,
            ColorEx.Transparent,
            (r, o, n) =>
            {
                r.OnPropertyChanged(BorderColorPropertyName);
            });

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public const string BorderWidthPropertyName = "BorderWidth";
        public static readonly BindableProperty BorderWidthProperty = BindablePropertyEx.Register<GaugeRange, double>(
            BorderWidthPropertyName,
            0,
            (r, o, n) =>
            {
                r.OnPropertyChanged(BorderWidthPropertyName);
            });

        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public const string BorderDashesPropertyName = "BorderDashes";
        /// <summary>
        /// BorderDashes defaults to null, meaning no dash array is set.
        /// </summary>
        public static readonly BindableProperty BorderDashesProperty = BindablePropertyEx.Register<GaugeRange, double[]>(
            BorderDashesPropertyName,
            null,
            (r, o, n) =>
            {
                r.OnPropertyChanged(BorderDashesPropertyName);
            });
        /// <summary>
        /// The converter turns a XAML attribute string into the double array. The accepted format
        /// is whatever C1DoubleCollectionTypeConverter parses.
        /// </summary>
        [global::Xamarin.Forms.TypeConverter(typeof(C1DoubleCollectionTypeConverter))]
        public double[] BorderDashes
        {
            get { return (double[])GetValue(BorderDashesProperty); }
            set { SetValue(BorderDashesProperty, value); }
        }
    }
}
