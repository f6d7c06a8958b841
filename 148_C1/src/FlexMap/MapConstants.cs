/*
 * Holds fixed numeric factors for map code: a ratio, the twips-per-point factor and distance-unit
 * conversion factors. The distance factors are floats, so results carry single precision.
 */
namespace C1.FlexMap
{
    internal class MapConstants
    {
        public const double SimplizeRatio = 1.5;

        public const int TwipsPerPoint = 20;

        // distance constants.
        public const float KilometersToMiles = 0.621f;
        /// <summary>
        /// Expressed in meters.
        /// </summary>
        public const float EarthRadius = 6.378137E+6f;

        /// <summary>
        /// Each XPerKilometer value is how many X make up one kilometer. For example, 1e+3 meters.
        /// </summary>
        public const float MillimetersPerKilometer = 1e+6f;
        public const float CentimetersPerKilometer = 1e+5f;
        public const float DecimetersPerKilometer = 1e+4f;
        public const float MetersPerKilometer = 1e+3f;
        public const float KilometersPerKilometer = 1f;

        public const float MetersPerMillimeter = 1e-3f;
        public const float MetersPerCentimeter = 1e-2f;
        public const float MetersPerDecimeter = 1e-1f;
        public const float MetersPerMeter = 1f;

        /// <summary>
        /// In the same pattern, FeetPerMile 5280 is the number of feet in one mile, and
        /// MilesPerFoot below is its reciprocal. For example, 3 km times KilometersToMiles gives
        /// about 1.863 miles.
        /// </summary>
        public const float InchesPerMile = 63360f;
        public const float FeetPerMile = 5280f;
        public const float FathsPerMile = 880f;
        public const float YardsPerMile = 1760f;
        public const float FurlongsPerMile = 8f;
        public const float MilesPerMile = 1f;

        public const float MetersPerInch = 0.0254f;
        public const float MetersPerFoot = 0.3048f;
        public const float MetersPerYard = 0.9144f;
        public const float MetersPerFath = 1.8288f;
        public const float MetersPerFurlong = 201.17f;
        public const float MetersPerMile = 1609.344f;

        public const float KilometersPerMeter = 1e-3f;

        public const float MilesPerFoot = 0.00018939393f;

    }
}
