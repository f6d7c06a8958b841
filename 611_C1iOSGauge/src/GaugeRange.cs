using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Gauge
{
    /// <summary>
    /// Represents a Range visual element that stipulates the range where the pointers highlights the values.
    /// </summary>
    public class GaugeRange: IDependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes. 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Dependency Properties

        /// <summary>
        /// The default range color.
        /// </summary>
        public static readonly UIColor DefaultColor = ColorEx.FromARGB(255,240, 240, 240);

        /// <summary>
        /// Identifies the <see cref="Color"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyPropertyEx.Register<GaugeRange, UIColor>(
            p => p.Color, DefaultColor, null, (r, o, n) =>
        {
            // Each change callback raises PropertyChanged with the public constant rather than
            // relying on CallerMemberName, which here would give the lambda's enclosing member,
            // not the property name.
            r.OnPropertyChanged(ColorPropertyName);
        });

        /// <summary>
        /// Identifies the <see cref="Min"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty MinProperty = DependencyPropertyEx.Register<GaugeRange, double>(
            p => p.Min, DefaultMin, null, (r, o, n) =>
        {
            // Min is stored as given; nothing here checks it against Max, so a range with Min
            // greater than Max can exist and reach listeners.
            r.OnPropertyChanged(MinPropertyName);
        });

        /// <summary>
        /// Identifies the <see cref="Max"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty MaxProperty = DependencyPropertyEx.Register<GaugeRange, double>(
            p => p.Max, DefaultMax, null, (r, o, n) =>
        {
            // Like Min, Max is not clamped or ordered; with the defaults the range spans 0 to 100.
            r.OnPropertyChanged(MaxPropertyName);
        });

        /// <summary>
        /// Identifies the <see cref="P:Name"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyPropertyEx.Register<GaugeRange, string>(
            p => p.Name, null, null, (r, o, n) =>
        {
            // Name defaults to null, and no uniqueness is enforced, so several ranges may share
            // one name.
            r.OnPropertyChanged(NamePropertyName);
        });

        /// <summary>
        /// Identifies the <see cref="P:Thickness"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty = DependencyPropertyEx.Register<GaugeRange, double>(
            p => p.Thickness, 1.0, null, (r, o, n) =>
        {
            // Thickness defaults to 1.0 and accepts any double, including zero or negative values.
            r.OnPropertyChanged(ThicknessPropertyName);
        });

        /// <summary>
        /// Identifies the <see cref="P:BorderColor"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty BorderColorProperty = DependencyPropertyEx.Register<GaugeRange, UIColor>(
            p => p.BorderColor, ColorEx.Transparent, null, (r, o, n) =>
        {
            r.OnPropertyChanged(BorderColorPropertyName);
        });

        /// <summary>
        /// Identifies the <see cref="P:BorderWidth"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty BorderWidthProperty = DependencyPropertyEx.Register<GaugeRange, double>(
            p => p.BorderWidth, 0.0, null, (r, o, n) =>
        {
            // The default width of 0 together with the transparent default border colour means no
            // outline shows until both are set.
            r.OnPropertyChanged(BorderWidthPropertyName);
        });

        /// <summary>
        /// Identifies the <see cref="P:BorderDashes"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty BorderDashesProperty = DependencyPropertyEx.Register<GaugeRange, double[]>(
            p => p.BorderDashes, null, null, (r, o, n) =>
            {
                // The array is held by reference, so changing its elements in place raises no
                // notification; only assigning a new array to BorderDashes reaches listeners.
                r.OnPropertyChanged(BorderDashesPropertyName);
            });

        #endregion Dependency Properties

        protected void SetValue(DependencyProperty dp, object value)
        {
            // The third argument is passed as true on every write from this class; the registered
            // change callbacks depend on the property machinery running them so listeners hear
            // about each change.
            dp.SetValue(this, value, true);
        }

        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the color of the range.
        /// </summary>
        public UIColor Color
        {
            get
            {
                // The cast assumes the stored value is a UIColor; the registration's default
                // guarantees this when nothing else has been set.
                return ((UIColor)GetValue(ColorProperty));
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the minimum boundary of the range.
        /// </summary>
        public double Min
        {
            get
            {
                // Unboxing requires the stored value to be exactly a double; the default comes
                // from the DefaultMin constant, so this holds until something else is stored.
                return ((double)GetValue(MinProperty));
            }
            set
            {
                SetValue(MinProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum boundary of the range.
        /// </summary>
        public double Max
        {
            get
            {
                return ((double)GetValue(MaxProperty));
            }
            set
            {
                SetValue(MaxProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the range.
        /// </summary>
        public string Name
        {
            get
            {
                return (string)GetValue(NameProperty);
            }
            set
            {
                SetValue(NameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the range.
        /// </summary>
        public double Thickness
        {
            get
            {
                return (double)GetValue(ThicknessProperty);
            }
            set
            {
                SetValue(ThicknessProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the color of border.
        /// </summary>
        public UIColor BorderColor
        {
            get
            {
                return (UIColor)GetValue(BorderColorProperty);
            }
            set
            {
                SetValue(BorderColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the width of border.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                return (double)GetValue(BorderWidthProperty);
            }
            set
            {
                SetValue(BorderWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets dashes of border. Dash cycles the array values.
        /// </summary>
        public double[] BorderDashes
        {
            get
            {
                // Null is the default and is returned as is, so readers must handle a missing dash
                // pattern.
                return (double[])GetValue(BorderDashesProperty);
            }
            set
            {
                SetValue(BorderDashesProperty, value);
            }
        }

        /// <summary>
        /// The default min value.
        /// </summary>
        public const double DefaultMin = 0;

        /// <summary>
        /// The default max value.
        /// </summary>
        public const double DefaultMax = 100;

        /// <summary>
        /// The name of the Color property.
        /// </summary>
        public const string ColorPropertyName = "Color";

        /// <summary>
        /// The name of the Min property.
        /// </summary>
        public const string MinPropertyName = "Min";

        /// <summary>
        /// The name of the Max property.
        /// </summary>
        public const string MaxPropertyName = "Max";

        /// <summary>
        /// The name of the Name property.
        /// </summary>
        public const string NamePropertyName = "Name";

        /// <summary>
        /// The name of the Thickness property.
        /// </summary>
        public const string ThicknessPropertyName = "Thickness";

        /// <summary>
        /// The name of the BorderColor property.
        /// </summary>
        public const string BorderColorPropertyName = "BorderColor";

        /// <summary>
        /// The name of the BorderWidth property.
        /// </summary>
        public const string BorderWidthPropertyName = "BorderWidth";

        /// <summary>
        /// The name of the BorderDashes property.
        /// </summary>
        public const string BorderDashesPropertyName = "BorderDashes";

        #endregion Public Properties

        /// <summary>
        /// Raises the PropertyChanged event, if needed.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            // Copying the event to a local first means a listener unsubscribing on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                // The sender is always this range, so a listener shared by several ranges can tell
                // them apart by sender and by the property name.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
