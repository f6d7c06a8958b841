/*
 * Describes a length unit by its full name, its abbreviation and how many meters one unit holds,
 * and offers eleven ready-made units as static fields. CartesianCoordinateSystem multiplies raw
 * planar distances by MetersPerUnit to report meters. It treats the shared Meter instance as its
 * default unit.
 */
using System.ComponentModel;
using C1.Win.Map.Localization;

namespace C1.FlexMap
{
    [TypeConverter(typeof(C1.Win.Map.Design.MapUnitConverter))]
    public class MapUnit : IMapUnit
    {
        /// <summary>
        /// These full names are exposed through Name, and the abbreviations below go to
        /// Abbreviation.
        /// </summary>
        private const string MillimeterName = "Millimeter";
        private const string CentimeterName = "Centimeter";
        private const string DecimeterName = "Decimeter";
        private const string MeterName = "Meter";
        private const string KilometerName = "Kilometer";
        private const string InchName = "Inch";
        private const string FootName = "Foot";
        private const string YardName = "Yard";
        private const string FathName = "Fath";
        private const string FurlongName = "Furlong";
        private const string MileName = "Mile";

        private const string MillimeterAbbr = "mm";
        private const string CentimeterAbbr = "cm";
        private const string DecimeterAbbr = "dm";
        private const string MeterAbbr = "m";
        private const string KilometerAbbr = "km";
        private const string InchAbbr = "in";
        private const string FootAbbr = "ft";
        private const string YardAbbr = "yd";
        private const string FathAbbr = "fa";
        private const string FurlongAbbr = "fu";
        private const string MileAbbr = "mi";

        /// <summary>
        /// Each factor is the number of meters in one unit, so 3 miles become 3 * 1609.344 =
        /// 4828.032 meters.
        /// </summary>
        public static IMapUnit Millimeter = new MapUnit(MillimeterName, MillimeterAbbr, 0.001f);
        public static IMapUnit Centimeter = new MapUnit(CentimeterName, CentimeterAbbr, 0.01f);
        public static IMapUnit Decimeter = new MapUnit(DecimeterName, DecimeterAbbr, 0.1f);
        /// <summary>
        /// CartesianCoordinateSystem compares its unit with this instance by reference when
        /// deciding whether to serialize it.
        /// </summary>
        public static IMapUnit Meter = new MapUnit(MeterName, MeterAbbr, 1);
        public static IMapUnit Kilometer = new MapUnit(KilometerName, KilometerAbbr, 1000);
        public static IMapUnit Inch = new MapUnit(InchName, InchAbbr, 0.0254f);
        public static IMapUnit Foot = new MapUnit(FootName, FootAbbr, 0.3048f);
        public static IMapUnit Yard = new MapUnit(YardName, YardAbbr, 0.9144f);
        public static IMapUnit Fath = new MapUnit(FathName, FathAbbr, 1.8288f);
        public static IMapUnit Furlong = new MapUnit(FurlongName, FurlongAbbr, 201.17f);
        public static IMapUnit Mile = new MapUnit(MileName, MileAbbr, 1609.344f);

        /// <summary>
        /// Stores the values as given, so any name and factor can build a custom unit for
        /// CartesianCoordinateSystem.Unit.
        /// </summary>
        public MapUnit(string name, string abbr, double metersPerUnit)
        {
            this.Name = name;
            this.Abbreviation = abbr;
            this.MetersPerUnit = metersPerUnit;
        }

        /// <summary>
        /// Gets the full name of the unit.
        /// </summary>
        [C1Description("MapUnit.Name", "Gets the full name of the unit.")]
        public string Name
        {
            get;
            // The setters are private, so the name, abbreviation and factor are fixed once
            // constructed.
            private set;
        }

        /// <summary>
        /// Gets the abbreviation name of the unit.
        /// </summary>
        [C1Description("MapUnit.Abbreviation", "Gets the abbreviation name of the unit.")]
        public string Abbreviation
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the number of meters per unit.
        /// </summary>
        [C1Description("MapUnit.MetersPerUnit", "Gets the number of meters per unit.")]
        public double MetersPerUnit
        {
            // This is the multiplier that turns a distance in this unit into meters.
            get;
            private set;
        }
    }
}
