/*
 * Turns the linear gauge it extends into a bullet graph by adding three numeric values (Good, Bad,
 * Target) and three colors for them, each backed by a bindable property. A change to any of these
 * six properties runs its registration callback, which passes the property's name, old value, new
 * value and a refresh flag of true to OnPropertyChanged, and from there to the base gauge. The
 * constructor changes several inherited settings to bullet-graph defaults. The CLR properties only
 * wrap GetValue and SetValue, so bindings and code assignments take the same path.
 */
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Gauge
{
    [C1LicensedControl]
    public class C1BulletGraph : C1LinearGauge
    {
        // bullet values property names
        public const string GoodPropertyName = "Good";
        public const string BadPropertyName = "Bad";
        public const string TargetPropertyName = "Target";
        // bullet values colors property names
        public const string GoodRangeColorPropertyName = "GoodRangeColor";
        public const string BadRangeColorPropertyName = "BadRangeColor";
        public const string TargetRangeColorPropertyName = "TargetColor";

        // default colors
        public static readonly Color DefaultBadColor = ColorEx.FromARGB(0x4D, 0x00, 0x00, 0x00);
        public static readonly Color DefaultGoodColor = ColorEx.FromARGB(0x27, 0x00, 0x00, 0x00);
        public static readonly Color DefaultTargetColor = ColorEx.FromARGB(255, 0x00, 0x00, 0x00);
        public static readonly Color DefaultPointerColor = ColorEx.FromARGB(255, 0x00, 0x00, 0x00);
        public static readonly Color DefaultValueTextColor = ColorEx.FromARGB(0xff, 255, 255, 255);

        //default sizes
        public const double DefaultTargetThickness = 0.8;
        public const double DefaultPointerThickness = 0.35;

        // bullet graph bindable properties
        public static readonly BindableProperty GoodProperty = BindablePropertyEx.Register<C1BulletGraph, double>("Good", 0.0,
            (g, o, n) =>
                {
                    g.OnPropertyChanged(GoodPropertyName, o, n, true);
                });
        public static readonly BindableProperty BadProperty = BindablePropertyEx.Register<C1BulletGraph, double>("Bad", 0.0,
            (g, o, n) =>
                {
                    g.OnPropertyChanged(BadPropertyName, o, n, true);
                });
        public static readonly BindableProperty TargetProperty = BindablePropertyEx.Register<C1BulletGraph, double>("Target", 0.0,
            (g, o, n) =>
                {
                    g.OnPropertyChanged(TargetPropertyName, o, n, true);
                });
        // bind properties for bullet graph colors redefinition
        public static readonly BindableProperty GoodRangeColorProperty = BindablePropertyEx.Register<C1BulletGraph, Color>("GoodRangeColor", DefaultGoodColor,
            (g, o, n) =>
                {
                    g.OnPropertyChanged(GoodRangeColorPropertyName, o, n, true);
                });
        public static readonly BindableProperty BadRangeColorProperty = BindablePropertyEx.Register<C1BulletGraph, Color>("BadRangeColor", DefaultBadColor,
            (g, o, n) =>
                {
                    g.OnPropertyChanged(BadRangeColorPropertyName, o, n, true);
                });
        /// <summary>
        /// Registered as "TargetColor" and reported under TargetRangeColorPropertyName, whose value
        /// is the same string.
        /// </summary>
        public static readonly BindableProperty TargetColorProperty = BindablePropertyEx.Register<C1BulletGraph, Color>("TargetColor", DefaultTargetColor,
            (g, o, n) =>
                {
                    g.OnPropertyChanged(TargetRangeColorPropertyName, o, n, true);
                });

        /// <summary>
        /// Passes every argument to the base gauge unchanged, including needRefresh.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName, object oldValue, object newValue, bool needRefresh)
        {
            base.OnPropertyChanged(propertyName, oldValue, newValue, needRefresh);
        }

        /// <summary>
        /// The base constructor has already run when Initialize is called, so the inherited pointer
        /// exists before its thickness is set.
        /// </summary>
        public C1BulletGraph()
        {
            Initialize();
        }

        /// <summary>
        /// Sets inherited state, not the bullet properties, so a caller's later assignments replace
        /// these defaults; ShowRanges is turned on here.
        /// </summary>
        private void Initialize()
        {
            PointerColor = DefaultPointerColor;
            ValueTextColor = DefaultValueTextColor;
            Pointer.Thickness = DefaultPointerThickness;
            ShowRanges = true;
        }

        #region Bullet Graph properties
        /// <summary>
        /// A double can be any value; these getters and setters do not check how Good, Bad and
        /// Target relate to each other.
        /// </summary>
        public double Good
        {
            get
            {
                return (double)GetValue(GoodProperty);
            }
            set
            {
                SetValue(GoodProperty, value);
            }
        }

        public double Bad
        {
            get
            {
                return (double)GetValue(BadProperty);
            }
            set
            {
                SetValue(BadProperty, value);
            }
        }

        public double Target
        {
            get
            {
                return (double)GetValue(TargetProperty);
            }
            set
            {
                SetValue(TargetProperty, value);
            }
        }
        #endregion Bullet Graph properties

        #region Bar colors properties
        /// <summary>
        /// The getter casts the stored object to Color, so the value stored under this property
        /// must be a Color.
        /// </summary>
        public Color BadRangeColor
        {
            get
            {
                return (Color)GetValue(BadRangeColorProperty);
            }
            set
            {
                SetValue(BadRangeColorProperty, value);
            }
        }
        public Color GoodRangeColor
        {
            get
            {
                return (Color)GetValue(GoodRangeColorProperty);
            }
            set
            {
                SetValue(GoodRangeColorProperty, value);
            }
        }

        /// <summary>
        /// Same pattern as the range colors; any change runs the callback that passes the change on
        /// with a refresh.
        /// </summary>
        public Color TargetColor
        {
            get
            {
                return (Color)GetValue(TargetColorProperty);
            }
            set
            {
                SetValue(TargetColorProperty, value);
            }
        }
        #endregion Bar colors properties
    }
}
