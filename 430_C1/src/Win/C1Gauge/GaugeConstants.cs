/*
 * Shared defaults and conversion factors for the gauge code. Because these are compile-time
 * constants, they are baked into the code that uses them, including DefaultValue attribute
 * arguments. In C1RadialGauge the same constants serve as field initializers, designer default
 * values and XML read/write fallbacks, so changing one shifts all three together.
 */
using System.Drawing;

namespace C1.Win.C1Gauge
{
    internal static class GaugeConstants
    {
        internal const double MinimumStep = 0.1;
        internal const double DefaultTickStep = 10.0;
        internal const double UnitScale = 1.0;
        internal const double ZeroBase = 0.0;
        internal const double ZeroOffset = 0.0;
        internal const double ZeroMargin = 0.0;
        internal const double DefaultBorderWidth = 5.0;
        internal const double DefaultOpacityScale = 1.0;
        internal const double DefaultHighlightWidth = 30.0;
        internal const double DefaultInnerRadius = 10.0;
        internal const double MinimumOpacity = 0.0;
        internal const double FullPercent = 100.0;
        internal const double DefaultGlowOffset = 0.0;
        /// <summary>
        /// Pointer origin defaults are fractions; 0.5 on both axes puts the pointer origin halfway
        /// across and halfway down.
        /// </summary>
        internal const double DefaultPointerOriginX = 0.5;
        internal const double DefaultPointerOriginY = 0.5;
        internal const double DefaultCapOffset = 0.0;
        internal const double FullFraction = 1.0;
        internal const double DefaultTextOffset = 0.0;
        internal const double ZeroShadowOffset = 0.0;
        internal const double UnitFraction = 1.0;
        internal const double DefaultLabelAngle = 65.0;
        internal const double DefaultLabelOffset = 0.0;
        internal const double DefaultRangeStart = 0.0;
        internal const double DefaultRangeEnd = 1.0;
        internal const double DefaultRangeMin = 0.0;
        internal const double DefaultFillRatio = 0.9;
        internal const double DefaultInsetRatio = 0.05;
        internal const double DefaultCapRatio = 0.82;
        internal const double DefaultRimRatio = 0.09;
        internal const double DefaultTickOffset = 0.0;
        internal const double DefaultMinorOffset = 0.0;
        internal const double DefaultMajorOffset = 0.0;
        internal const double DefaultLabelMargin = 0.0;
        internal const double DefaultScaleOffset = 0.0;
        internal const double DefaultScaleFactor = 1.0;
        internal const double DefaultStepOffset = 0.0;
        internal const double DefaultTickCount = 9.0;
        internal const double DefaultCenterRatio = 0.5;
        /// <summary>
        /// Starting value of a radial gauge's fraction-based radius and its omit-if-default value
        /// for the designer and XML.
        /// </summary>
        internal const double DefaultRadius = 0.46;
        /// <summary>
        /// With a start of -140 and a sweep of 280, the scale ends at 140, symmetric about 0, which
        /// the StartAngle description names as the topmost point.
        /// </summary>
        internal const double DefaultStartAngle = -140.0;
        internal const double DefaultSweepAngle = 280.0;
        internal const double DefaultTiltAngle = 45.0;
        internal const double DefaultFontSize = 12.0;
        internal const double DefaultLineScale = 1.0;
        internal const double DefaultLineOffset = 0.0;
        internal const double DefaultBarWidth = 10.0;
        internal const double DefaultBarOffset = 0.0;
        internal const double DefaultMinAngle = -20.0;
        internal const double DefaultMaxPercent = 100.0;
        internal const double DefaultMinPercent = 0.0;
        internal const double DefaultShadowAngle = 45.0;
        internal const double DefaultShadowOffset = 0.0;
        internal const double DefaultFullRange = 100.0;
        internal const double DefaultLeftAngle = -120.0;
        internal const double DefaultArcAngle = 240.0;
        internal const double DefaultHalfRatio = 0.5;
        internal const double DefaultZeroRatio = 0.0;
        internal const double DefaultNegativeOne = -1.0;
        internal const double DefaultNullOffset = 0.0;
        internal const double DefaultNullPadding = 0.0;
        internal const double DefaultUnitStep = 1.0;
        internal const double DefaultBaseOffset = 0.0;
        internal const double DefaultRightAngle = 90.0;
        internal const double DefaultNegativeTilt = -20.0;
        internal const double DefaultTilt = 20.0;
        internal const double DefaultPenWidth = 10.0;
        internal const double DefaultTextSize = 14.0;
        internal const double DefaultMaxShade = 85.0;
        internal const double DefaultMinorTickCount = 5.0;
        internal const int DefaultPointerCount = 5;
        internal const int MaxIterations = 10000;
        internal const double DefaultRangeAngle = 270.0;
        internal const double NegativeSentinel = -1e+33;
        /// <summary>
        /// Used in both GetAlphaAt overloads to treat a pixel within this distance of the center as
        /// having no direction.
        /// </summary>
        internal const double Epsilon = 1e-11;
        /// <summary>
        /// The factor 180/pi for converting the radians from Math.Atan2 into degrees.
        /// </summary>
        internal const double RadiansToDegrees = 57.29577951308232;
        /// <summary>
        /// The factor pi/180, used before the Math.Cos and Math.Sin calls that place the pointer.
        /// </summary>
        internal const double DegreesToRadians = 0.017453292519943295;
        internal const double HalfPi = 1.5707963267948966;
        internal const double TwoPi = 6.283185307179586;
        internal const float DefaultLineWidth = 0.1f;
        internal const C1GaugeHatchStyle DefaultHatchStyle = C1GaugeHatchStyle.Percent50;
        internal const double DefaultGlossRatio = 0.6;

        internal static readonly string GaugeTag = "G";
        /// <summary>
        /// Color values cannot be compile-time constants, so these defaults are static readonly
        /// fields instead.
        /// </summary>
        internal static readonly Color DefaultPointerColor = Color.Yellow;
        internal static readonly Color DefaultHighlightColor = Color.Fuchsia;
    }
}
