using System;
using System.ComponentModel;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.iOS.Core;


namespace C1.iOS.Gauge
{
    /// <summary>
    /// Represents a C1BulletGraph control, which displays the progress of value as a thin thermometer with good, target and bad colored regions.
    /// </summary>
    [Register("C1BulletGraph"), DesignTimeVisible(true)]
    [C1.iOS.Core.C1LicensedControlAttribute]
    public class C1BulletGraph : C1LinearGauge
    {
        #region ** constPropertyName

        /// <summary>
        /// Identifies the Good dependency property.
        /// </summary>
        public const string GoodPropertyName = "Good";

        /// <summary>
        /// Identifies the Bad dependency property.
        /// </summary>
        public const string BadPropertyName = "Bad";

        /// <summary>
        /// Identifies the Target dependency property.
        /// </summary>
        public const string TargetPropertyName = "Target";

        /// <summary>
        /// Identifies the GoodRangeColor dependency property.
        /// </summary>
        public const string GoodRangeColorPropertyName = "GoodRangeColor";

        /// <summary>
        /// Identifies the BadRangeColor dependency property.
        /// </summary>
        public const string BadRangeColorPropertyName = "BadRangeColor";

        /// <summary>
        /// Identifies the TargetColor dependency property.
        /// </summary>
        public const string TargetRangeColorPropertyName = "TargetColor";
        #endregion

        #region Property

        /// <summary>
        /// The default thickness of the region of the target.
        /// </summary>
        public const double DefaultTargetThickness = 0.8;

        /// <summary>
        /// The default thickness of the pointer.
        /// </summary>
        public const double DefaultPointerThickness = 0.35;

        #endregion

        #region ** internal property change handler

        /// <summary>
        /// Keeps the three internal ranges in step with the public properties before the base class
        /// runs its own handling. Good, Bad and Target each set only the Max of their range, and
        /// the colour properties set the range Color. Any other name goes straight to the base.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName, object oldValue, object newValue, bool needRefresh)
        {
            switch (propertyName)
            {
                case GoodPropertyName:
                    _rangeGood.Max = (double)newValue;
                    break;
                case BadPropertyName:
                    _rangeBad.Max = (double)newValue;
                    break;
                case TargetPropertyName:
                    _rangeTarget.Max = (double)newValue;
                    break;
                case GoodRangeColorPropertyName:
                    _rangeGood.Color = (UIColor)newValue;
                    break;
                case BadRangeColorPropertyName:
                    _rangeBad.Color = (UIColor)newValue;
                    break;
                case TargetRangeColorPropertyName:
                    _rangeTarget.Color = (UIColor)newValue;
                    break;
            }
            base.OnPropertyChanged(propertyName, oldValue, newValue, needRefresh);
        }
        #endregion

        #region ** Fields

        /// <summary>
        /// The three ranges live for the lifetime of the control and are compared by reference in
        /// GetRangeRect, so they must never be replaced.
        /// </summary>
        private GaugeRange _rangeTarget = new GaugeRange { Color = DefaultTargetColor, Thickness = DefaultTargetThickness };
        private GaugeRange _rangeGood = new GaugeRange { Color = DefaultGoodColor };
        private GaugeRange _rangeBad = new GaugeRange { Color = DefaultBadColor };

        #endregion
        #region ** Constructors and initialize method

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BulletGraph" /> class.
        /// </summary>
        public C1BulletGraph()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BulletGraph" /> class with the specified native handle.
        /// </summary>
        /// <param name="handle">A handle that points to an Objective-C object instance.</param>
        public C1BulletGraph(nint handle) : base(handle)
        {
        }

        /// <summary>
        /// A control loaded from a nib goes through the handle constructor, which does no setup, so
        /// Initialize runs here instead.
        /// </summary>
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            Initialize();
        }

        /// <summary>
        /// The add order is the order in the Ranges collection, and the target range is added last.
        /// A second call would add the same three ranges again.
        /// </summary>
        private void Initialize()
        {
            Ranges.Add(_rangeGood);
            Ranges.Add(_rangeBad);
            Ranges.Add(_rangeTarget);
            // This repeats the thickness already set in the field initializer for the target
            // range.
            _rangeTarget.Thickness = DefaultTargetThickness;

            PointerColor = DefaultPointerColor;
            ValueTextColor = DefaultValueTextColor;
            Pointer.Thickness = DefaultPointerThickness;
            // Without ShowRanges the good, bad and target regions would not appear at all.
            ShowRanges = true;
        }
        #endregion
        #region Dependency Properties

        /// <summary>
        /// Identifies the Good dependency property.
        /// </summary>
        public static readonly DependencyProperty GoodProperty = DependencyPropertyEx.Register<C1BulletGraph, double>(p => p.Good, 0d,
            null,
            (g, o, n) =>
            {
                // The needRefresh flag is true, so changing Good redraws the graph as well as
                // updating the good range's Max.
                g.OnPropertyChanged(GoodPropertyName, o, n, true);
            });

        /// <summary>
        /// The Export attributes expose each property to Objective-C under the same name that the
        /// matching property-name constant holds.
        /// </summary>
        [Export("Good")]

        /// <summary>
        /// Gets or sets the value of Good.
        /// </summary>
        [Browsable(true)]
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

        /// <summary>
        /// Identifies the Bad dependency property.
        /// </summary>
        public static readonly DependencyProperty BadProperty = DependencyPropertyEx.Register<C1BulletGraph, double>(p => p.Bad, 0d,
            null,
            (g, o, n) =>
            {
                g.OnPropertyChanged(BadPropertyName, o, n, true);
            });

        [Export("Bad")]
        /// <summary>
        /// Gets or sets the value of Bad.
        /// </summary>
        [Browsable(true)]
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
        /// <summary>
        /// Identifies the Target dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetProperty = DependencyPropertyEx.Register<C1BulletGraph, double>(p => p.Target, 0d,
            null,
            (g, o, n) =>
            {
                g.OnPropertyChanged(TargetPropertyName, o, n, true);
            });

        [Export("Target")]
        /// <summary>
        /// Gets or sets the value of Target.
        /// </summary>
        [Browsable(true)]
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
        /// <summary>
        /// The default bad color.
        /// </summary>
        public static readonly UIColor DefaultBadColor = ColorEx.FromARGB(77, 0, 0, 0);

        /// <summary>
        /// Identifies the BadRangeColor dependency property.
        /// </summary>
        public static readonly DependencyProperty BadRangeColorProperty = DependencyPropertyEx.Register<C1BulletGraph, UIColor>(p => p.BadRangeColor, DefaultBadColor,
            null,
            (g, o, n) =>
            {
                g.OnPropertyChanged(BadRangeColorPropertyName, o, n, true);
            });

        [Export("BadRangeColor")]
        /// <summary>
        /// Gets or sets the BadRangeColor.
        /// </summary>
        [Browsable(true)]
        public UIColor BadRangeColor
        {
            get
            {
                return (UIColor)GetValue(BadRangeColorProperty);
            }
            set
            {
                SetValue(BadRangeColorProperty, value);
            }
        }

        /// <summary>
        /// The default good color.
        /// </summary>
        public static readonly UIColor DefaultGoodColor = ColorEx.FromARGB(39, 0, 0, 0);

        /// <summary>
        /// Identifies the GoodRangeColor dependency property.
        /// </summary>
        public static readonly DependencyProperty GoodRangeColorProperty = DependencyPropertyEx.Register<C1BulletGraph, UIColor>(p => p.GoodRangeColor, DefaultGoodColor,
            null,
            (g, o, n) =>
            {
                g.OnPropertyChanged(GoodRangeColorPropertyName, o, n, true);
            });

        [Export("GoodRangeColor")]
        /// <summary>
        /// Gets or sets the good color of the graph.
        /// </summary>
        [Browsable(true)]
        public UIColor GoodRangeColor
        {
            get
            {
                return (UIColor)GetValue(GoodRangeColorProperty);
            }
            set
            {
                SetValue(GoodRangeColorProperty, value);
            }
        }
        /// <summary>
        /// The default target color.
        /// </summary>
        public static readonly UIColor DefaultTargetColor = ColorEx.FromARGB(255, 0, 0, 0);
        /// <summary>
        /// The default pointer color.
        /// </summary>
        public static readonly UIColor DefaultPointerColor = ColorEx.FromARGB(255, 0, 0, 0);
        /// <summary>
        /// The default value text color.
        /// </summary>
        public static readonly UIColor DefaultValueTextColor = ColorEx.FromARGB(255, 255, 255, 255);
        /// <summary>
        /// Identifies the TargetColor dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetColorProperty = DependencyPropertyEx.Register<C1BulletGraph, UIColor>(p => p.TargetColor, DefaultTargetColor,
            null,
            (g, o, n) =>
            {
                g.OnPropertyChanged(TargetRangeColorPropertyName, o, n, true);
            });

        [Export("TargetColor")]
        /// <summary>
        /// Gets or sets the value of TargetColor.
        /// </summary>
        [Browsable(true)]
        public UIColor TargetColor
        {
            get
            {
                return (UIColor)GetValue(TargetColorProperty);
            }
            set
            {
                SetValue(TargetColorProperty, value);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The target range is drawn as a 3-point marker at its Max end instead of a filled bar.
        /// For Right, X = Right - 1 puts the marker around the end point; if the base rect spans 0
        /// to 120, it covers 119 to 122. Left and Up keep the base origin, and Down moves to Bottom
        /// - 1 in the same way as Right. Every other range keeps the base rect unchanged.
        /// </summary>
        protected override CGRect GetRangeRect(GaugeRange range, double value)
        {
            var rect = base.GetRangeRect(range, value);

            if (range == _rangeTarget)
            {
                switch (Direction)
                {
                    case LinearGaugeDirection.Right:
                        rect.X = rect.Right - 1;
                        rect.Width = 3;
                        break;

                    case LinearGaugeDirection.Left:
                        rect.Width = 3;
                        break;

                    case LinearGaugeDirection.Up:
                        rect.Height = 3;
                        break;

                    case LinearGaugeDirection.Down:
                        rect.Y = rect.Bottom - 1;
                        rect.Height = 3;
                        break;
                }
            }

            return rect;
        }
        #endregion
    }
}
