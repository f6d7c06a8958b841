/*
 * Holds the default values for gauge element properties, along with shared numeric and color
 * constants. Everything is internal and static, and there is no logic here. The values are plain
 * literals, except that the angle conversion factors are worked out from Math.PI.
 */
using System;
using System.Drawing;

namespace C1.Shared.Design.C1Gauge
{
    internal static class GaugeConst
    {
        /// <summary>
        /// Defaults are grouped by element prefix, with the groups ordered alphabetically. Being
        /// const, they are compiled into the code that uses them, so changing one requires
        /// rebuilding every user within the assembly.
        /// </summary>
        internal const double Border_DefaultThickness = 0.1;
        internal const double Cap_DefaultRadius = 10.0;
        internal const double Clipping_DefaultScaleFactor = 1;
        internal const double CustomShape_DefaultAngle = 0.0;
        internal const double CustomShape_DefaultRadius = 0.0;
        internal const double CustomShape_DefaultSwellSize = 0.0;
        internal const double CustomShape_DefaultWidth = 5.0;
        internal const double Filling_DefaultOpacity = 1;
        internal const double Gauge_DefaultFramesPerSecond = 30.0;
        internal const double Gauge_DefaultLogBase = 10.0;
        internal const double Gauge_DefaultMinimum = 0;
        internal const double Gauge_DefaultMaximum = 100;
        internal const double Gauge_DefaultValue = 0;
        internal const double Gradient_DefaultCenterPoint = 0.5;
        internal const double Gradient_DefaultFocus = 0.5;
        internal const double Gradient_DefaultFocusScale = 0.0;
        internal const double Gradient_DefaultScale = 1.0;
        internal const double Gradient_DefaultTranslate = 0.0;
        internal const double Image_DefaultHSL = 0;
        internal const double Image_DefaultOpacity = 1;
        internal const double Label_DefaultLocation = 65.0;
        internal const double Label_DefaultOrthogonalOffset = 0.0;
        internal const double Label_DefaultTextAngle = 0.0;
        internal const double Label_DefaultValueFactor = 1.0;
        internal const double Label_DefaultValueOffset = 0.0;
        internal const double Linear_DefaultAxisLength = 0.9;
        internal const double Linear_DefaultAxisStart = 0.05;
        internal const double Linear_DefaultBaseFactor = 0.82;
        internal const double Linear_DefaultBaseOrigin = 0.09;
        internal const double Mark_DefaultShapeAngle = 0.0;
        internal const double Mark_DefaultOrthogonalOffset = 0.0;
        internal const double Pointer_DefaultShapeAngle = 0.0;
        internal const double Pointer_DefaultSweepTime = 0.0;
        internal const double Pointer_DefaultOrthogonalOffset = 0.0;
        internal const double Pointer_DefaultValueFactor = 1.0;
        internal const double Pointer_DefaultValueOffset = 0.0;
        internal const double Pointer_DefaultWidth = 9.0;
        internal const double Radial_DefaultPointerOrigin = 0.5;
        internal const double Radial_DefaultRadius = 0.46;
        /// <summary>
        /// The default radial scale starts at -140 and sweeps 280, so it ends at 140, symmetric
        /// about the zero angle.
        /// </summary>
        internal const double Radial_DefaultStartAngle = -140;
        internal const double Radial_DefaultSweepAngle = 280;
        internal const double Range_DefaultLocation = 45.0;
        internal const double Range_DefaultWidth = 12.0;
        internal const double Scale_DefaultIntervalCoeff = 1.0;
        internal const double Scale_DefaultResolution = 0.0;
        internal const double Sector_DefaultCenterRadius = 10.0;
        internal const double Sector_DefaultInnerOffset = 0.0;
        internal const double Sector_DefaultInnerRadius = -20.0;
        internal const double Sector_DefaultOuterRadius = 100.0;
        internal const double Sector_DefaultStartAngle = 0.0;
        internal const double Sector_DefaultSweepAngle = 45.0;
        internal const double Segment_DefaultInnerRadius = 0.0;
        internal const double Segment_DefaultOuterRadius = 100.0;
        /// <summary>
        /// Like the radial default, the segment is symmetric: it starts at -120 and sweeps 240,
        /// ending at 120.
        /// </summary>
        internal const double Segment_DefaultStartAngle = -120.0;
        internal const double Segment_DefaultSweepAngle = 240.0;
        internal const double Shape_DefaultCenterPoint = 0.5;
        internal const double Shape_DefaultCornerRadius = 0.0;
        internal const double Shape_DefaultHeightWidth = -1.0;
        internal const double Shape_DefaultRotateAngle = 0.0;
        internal const double Shape_DefaultSlantAngle = 0.0;
        internal const double Viewport_DefaultScale = 1.0;
        internal const double Viewport_DefaultTranslate = 0.0;

        /// <summary>
        /// These pointer and mark size and position defaults sit apart from the alphabetical block
        /// above.
        /// </summary>
        internal const double RadialPointer_DefaultLength = 90;
        internal const double RadialPointer_DefaultOffset = -20;
        internal const double LinearPointer_DefaultLength = 20;
        internal const double LinearPointer_DefaultOffset = 10;
        internal const double Mark_DefaultLength = 14;
        internal const double Mark_DefaultLocation = 85;
        internal const double Mark_DefaultWidth = 5;

        internal const int AngleInterval = 5;
        internal const int MarkCountLimit = 10000;
        internal const double AngleOffset = 270.0;
        internal const double DoubleNearToNegativeInfinity = -1E+33;
        internal const double DoublePrecision = 1E-11;
        /// <summary>
        /// Multiplying radians by this gives degrees, for example PiD2 * ToDegreesCoeff = 90.
        /// </summary>
        internal const double ToDegreesCoeff = 180 / Math.PI;
        internal const double ToRadiansCoeff = Math.PI / 180;
        /// <summary>
        /// PiD2 is π/2 and PiM2 is 2π, so angles can be compared or wrapped without recomputing
        /// them.
        /// </summary>
        internal const double PiD2 = Math.PI / 2;
        internal const double PiM2 = Math.PI * 2;

        internal const C1GaugeHatchStyle DefaultHotHatchStyle = C1GaugeHatchStyle.Percent50;
        internal const double DefaultHotOpacity = 0.6;

        /// <summary>
        /// "G" is the .NET general numeric format string. Color is a struct and cannot be declared
        /// const, so the colors are static readonly fields; readonly values are read at run time
        /// rather than copied into the calling code.
        /// </summary>
        internal static readonly string Label_DefaultFormat = "G";
        internal static readonly Color DefaultHotColor1 = Color.Yellow;
        internal static readonly Color DefaultHotColor2 = Color.Fuchsia;
    }
}
