using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Storage.Streams;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Stores measuring unit values.
	/// </summary>
	public struct Unit
	{
        #region conversion constant members
        /// <summary>
        /// Millimeters per inch.
        /// </summary>
        public const double MmPerInch = 25.4;

        /// <summary>
        /// Document units per inch.
        /// </summary>
        public const double DocumentUnitsPerInch = 300;

        /// <summary>
        /// Points per inch.
        /// </summary>
        public const double PointsPerInch = 72;

        /// <summary>
        /// Twips per inch.
        /// </summary>
        public const double TwipsPerInch = 1440;

        /// <summary>
        /// Pica per inch.
        /// </summary>
        public const double PicaPerInch = 6;

        /// <summary>
        /// Centimeters per inch.
        /// </summary>
        public const double CmPerInch = 2.54;

        /// <summary>
        /// Device-specific units (1/75th inch per unit).
        /// </summary>
        public const double DisplayPerInch = 75;

        /// <summary>
        /// WPF device-independent pixel units (1/96th inch per unit).
        /// </summary>
        public const double DipPerInch = 96;

        /// <summary>
        /// Millimeters per inch.
        /// </summary>
        public const float MmPerInchF = (float)MmPerInch;

        /// <summary>
        /// Document units per inch.
        /// </summary>
        public const float DocumentUnitsPerInchF = (float)DocumentUnitsPerInch;

        /// <summary>
        /// Points per inch.
        /// </summary>
        public const float PointsPerInchF = (float)PointsPerInch;

        /// <summary>
        /// Twips per inch.
        /// </summary>
        public const float TwipsPerInchF = (float)TwipsPerInch;

        /// <summary>
        /// Pica per inch.
        /// </summary>
        public const float PicaPerInchF = (float)PicaPerInch;

        /// <summary>
        /// Centimeters per inch.
        /// </summary>
        public const float CmPerInchF = (float)CmPerInch;

        /// <summary>
        /// Device-specific units (1/75th inch per unit).
        /// </summary>
        public const float DisplayPerInchF = (float)DisplayPerInch;

        #endregion

        #region static members

		/// <summary>
		/// Gets zero unit in document format.
		/// </summary>
		public static readonly Unit Zero = new Unit(0, UnitTypeEnum.Document);

		/// <summary>
		/// The pen width which is used for drawing positioning computed lines, such as column separator, 
        /// row separators of Table and lines of Shape etc.
		/// </summary>
		public static readonly Unit LineWidth = new Unit(1, UnitTypeEnum.Point);

		/// <summary>
		/// The pen width which is used for drawing positioning computed lines, such as column separator, 
		/// row separators of Table and lines of Shape etc.
		/// </summary>
		public static readonly Unit BoldLineWidth = new Unit(2, UnitTypeEnum.Point);

		/// <summary>
		/// Gets infinity value.
		/// </summary>
		public static readonly Unit PositiveInfinity = new Unit(double.PositiveInfinity, UnitTypeEnum.Mm);

		// data used for unit types to string and string to unit types conversions.
		private static readonly string[] s_UnitsNames = new string[] 
		{ "doc", "in", "mm", "pc", "pt", "tw", "inhs", "dsp", "cm", "dip"};

		/// <summary>
		/// Keys are lowercase because StringToUnitType lowercases its input before the lookup.
		/// </summary>
		private static readonly Dictionary<string, UnitTypeEnum> s_StringToUnit = new Dictionary<string, UnitTypeEnum>
		{
			{ "doc", UnitTypeEnum.Document },
			{ "in", UnitTypeEnum.Inch },
			{ "mm", UnitTypeEnum.Mm },
			{ "pc", UnitTypeEnum.Pica },
			{ "pt", UnitTypeEnum.Point },
			{ "tw", UnitTypeEnum.Twip },
			{ "inhs", UnitTypeEnum.InHs },
			{ "dsp", UnitTypeEnum.Display },
			{ "cm", UnitTypeEnum.Cm },
			{ "dip", UnitTypeEnum.Dip },
		};
		
		#endregion

		#region fields
		private double _value;
		private UnitTypeEnum _type;
		#endregion

		#region ctor
		/// <summary>
		/// Instanciate object based on the provided string.
		/// </summary>
		/// <param name="str">String in the following format: 2.54mm or 3.55pt.</param>
		public Unit(string str)
		{
			// This shares TryParse with Parse, so the constructor and the implicit string
			// conversion accept the same formats and throw on bad input.
			if (!Unit.TryParse(str, out _value, out _type))
				throw new Exception(string.Format(Strings.InvalidString, str, typeof(Unit)));
		}

		/// <summary>
		/// Initializes new instance of the object
		/// </summary>
		/// <param name="value">Unit value.</param>
		/// <param name="unitType">Unit measure type.</param>
		public Unit(double value, UnitTypeEnum unitType)
		{
			_value = value;
			_type = unitType;
		}
		#endregion

		#region overrided members

		#region ToString
		/// <summary>
		/// Converts <see cref="Unit"/> object to it's string representation.
		/// </summary>
		/// <returns>String representation of the object.</returns>
		public override string ToString()
		{
			// FloatFormatInfo is used so that ToString output parses back through TryParse.
			// Example: 3.5 in points gives "3.5pt".
			return _value.ToString(Utils.FloatFormatInfo) + UnitTypeToString(_type);
		}
		#endregion

		#region Convert
		/// <summary>
		/// Converts value to the specified units.
		/// </summary>
		/// <param name="to">New units.</param>
		/// <returns>Converted value.</returns>
		public double Convert(UnitTypeEnum to)
		{
			return Unit.Convert(_value, _type, to);
		}
		#endregion

		#endregion

		#region public properties

		/// <summary>
		/// Returns a <see cref="double"/> indicating the value.
		/// </summary>
		public double Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Returns <see cref="UnitTypeEnum"/> contained in the unit structure.
		/// </summary>
		public UnitTypeEnum Units
		{
			get { return _type; }
		}
		#endregion

		#region public methods

		#region StringToUnitTypes
		/// <summary>
		/// Converts string to <see cref="UnitTypeEnum"/> value.
		/// </summary>
		/// <param name="s">String to be converted.</param>
        /// <param name="value">Variable to receive value of <see cref="UnitTypeEnum"/>.</param>
		/// <returns>The function returns false if uncable to convert string.</returns>
		public static bool StringToUnitType(string s, ref UnitTypeEnum value)
		{
			if (string.IsNullOrEmpty(s))
				return false;
			// Lookup is case-insensitive, so "PT" and "pt" both map to Point.
			s = s.ToLower();
			return s_StringToUnit.TryGetValue(s, out value);
		}
		#endregion

		#region UnitTypeToString
        /// <summary>
        /// Gets string representation of the <see cref="UnitTypeEnum"/> value. 
        /// Function doesn't check the value for valid range.
        /// </summary>
        /// <param name="value">Unit type to convert.</param>
        /// <returns>String representation of the unit type.</returns>
		public static string UnitTypeToString(UnitTypeEnum value)
		{
			// Indexes by the enum value, so s_UnitsNames must list the names in UnitTypeEnum
			// order. A value outside the range throws IndexOutOfRange.
			return s_UnitsNames[(int)value];
		}
		#endregion

		#region implicit operator string(Unit value)
		/// <summary>
		/// Converts Unit to string.
		/// </summary>
		/// <param name="value">Unit to convert.</param>
		/// <returns>String representation of the unit.</returns>
		public static implicit operator string(Unit value)
		{
			return value.ToString();
		}

		/// <summary>
		/// Converts string to Unit.
		/// </summary>
		/// <param name="value">String to convert.</param>
		/// <returns>Unit value based on the string.</returns>
		public static implicit operator Unit(string value)
		{
			return new Unit(value);
		}

		/// <summary>
		/// Tries to convert string value into <see cref="System.Double"/> value
		/// and suffixed string into <see cref="UnitTypeEnum"/>. 
		/// </summary>
        /// <param name="s">String to convert value and units from.
        /// Example "3.5pt".</param>
		/// <param name="value">Variable to receive value.</param>
		/// <param name="units">Variable to receive unit type.</param>
		/// <returns>True if conversion was successful, False otherwise.</returns>
		public static bool TryParse(string s, out double value, out UnitTypeEnum units)
		{
			// The outputs are set first so that every failure path returns 0 and Document.
			value = 0;
			units = UnitTypeEnum.Document;
			if (string.IsNullOrEmpty(s))
				return false;
			int i = 0;
			// Scans back over the trailing letters to split off the unit suffix. Example: in
			// "3.5pt", i stops at '5' (index 2).
			for (i = s.Length - 1; i >= 0; --i)
			{
				if (!char.IsLetter(s, i))
					break;
			}
			// A string made only of letters, such as "pt", has no numeric part and is rejected.
			if (i < 0) // No digits?
				return false;
			// The number styles allow signs, thousands separators, parentheses, currency symbols
			// and exponents, so "(1,000)pt" parses as -1000 points.
			if (!double.TryParse(s.Substring(0, i + 1),
				System.Globalization.NumberStyles.AllowTrailingWhite |
				System.Globalization.NumberStyles.AllowThousands |
				System.Globalization.NumberStyles.AllowDecimalPoint |
				System.Globalization.NumberStyles.AllowLeadingSign |
				System.Globalization.NumberStyles.AllowLeadingWhite |
				System.Globalization.NumberStyles.AllowTrailingSign |
				System.Globalization.NumberStyles.AllowParentheses |
				System.Globalization.NumberStyles.AllowCurrencySymbol |
				System.Globalization.NumberStyles.AllowExponent, Utils.FloatFormatInfo, out value))
				return false;
			// An empty suffix, as in "12", fails. A unit name is always required.
			if (!StringToUnitType(s.Substring(i + 1), ref units))
				return false;
			return true;
		}

		/// <summary>
		/// Converts string value to <see cref="Unit"/>.
		/// </summary>
		/// <param name="s">String to convert value and units from.
		/// Example "3.5pt".</param>
		/// <param name="unit">Variable to receive the unit.</param>
		/// <returns>True if conversion was successful, False otherwise.</returns>
		public static bool TryParse(string s, out Unit unit)
		{
			double value;
			UnitTypeEnum units;
			if (TryParse(s, out value, out units))
			{
				unit = new Unit(value, units);
				return true;
			}
			else
			{
				// Zero is assigned because an out parameter must be set even on failure.
				unit = Zero;
				return false;
			}
		}
		#endregion

		#region Parse
		/// <summary>
		/// Converts string to <see cref="Unit"/>.
		/// </summary>
        /// <param name="s">Text to convert.</param>
		/// <returns>Converted <see cref="Unit"/> value.</returns>
		public static Unit Parse(string s)
		{
			Unit value;
			if (TryParse(s, out value))
				return value;
			throw new Exception(string.Format(Strings.InvalidString, s, typeof(Unit)));
		}
		#endregion

		#region Convert
		/// <summary>
		/// Converts unit value from one type to another.
		/// </summary>
		/// <param name="value">Provided value to convert.</param>
		/// <param name="fromDpi">Source Dpi value.</param>
		/// <param name="to">New unit type.</param>
		/// <returns>Converted value.</returns>
		public static double Convert(double value, double fromDpi, UnitTypeEnum to)
		{
			// Infinity passes through unchanged, so PositiveInfinity in one unit stays infinite in
			// any other.
			if (double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value))
				return value;
			switch (to)
			{
				case UnitTypeEnum.Document:
					// fromDpi is the number of source units per inch. Example: 150 at 150 dpi
					// gives 300 document units, which is one inch.
					return value * DocumentUnitsPerInch / fromDpi;
				case UnitTypeEnum.Inch:
					return value / fromDpi;
				case UnitTypeEnum.Mm:
					return value * MmPerInch / fromDpi;
				case UnitTypeEnum.Pica:
					return value * PicaPerInch / fromDpi;
				case UnitTypeEnum.Point:
					return value * PointsPerInch / fromDpi;
				case UnitTypeEnum.Twip:
					return value * TwipsPerInch / fromDpi;
                case UnitTypeEnum.InHs:
                    // InHs is 100 per inch. There is no named constant for it.
                    return value * 100.0 / fromDpi;
                case UnitTypeEnum.Display:
                    return value * DisplayPerInch / fromDpi;
                case UnitTypeEnum.Cm:
					return value * CmPerInch / fromDpi;
                case UnitTypeEnum.Dip:
                    return value * DipPerInch / fromDpi;
                default:
					throw new Exception(string.Format(Strings.Unit.Errors.UnsupportedUnits, to.ToString()));
			}
		}

		/// <summary>
		/// Converts unit value from one type to another.
		/// </summary>
		/// <param name="value">Provided value to convert.</param>
		/// <param name="from">Old unit type.</param>
		/// <param name="toDpi">Destination Dpi value.</param>
		/// <returns>Converted value.</returns>
		public static double Convert(double value, UnitTypeEnum from, double toDpi)
		{
			if (double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value))
				return value;
			switch (from)
			{
				case UnitTypeEnum.Document:
					// Divides to inches, then scales by toDpi. Example: 300 document units at 96
					// dpi gives 96.
					return value / DocumentUnitsPerInch * toDpi;
				case UnitTypeEnum.Inch:
					return value * toDpi;
				case UnitTypeEnum.Mm:
					return value / MmPerInch * toDpi;
				case UnitTypeEnum.Pica:
					return value / PicaPerInch * toDpi;
				case UnitTypeEnum.Point:
					return value / PointsPerInch * toDpi;
				case UnitTypeEnum.Twip:
					return value / TwipsPerInch * toDpi;
                case UnitTypeEnum.InHs:
                    return value / 100.0 * toDpi;
                case UnitTypeEnum.Display:
                    return value / DisplayPerInch * toDpi;
                case UnitTypeEnum.Cm:
					return value / CmPerInch * toDpi;
                case UnitTypeEnum.Dip:
                    return value / DipPerInch * toDpi;
                default:
					throw new Exception(string.Format(Strings.Unit.Errors.UnsupportedUnits, from.ToString()));
			}
		}

		/// <summary>
		/// Converts unit value from one type to another.
		/// </summary>
		/// <param name="value">Provided value to convert.</param>
		/// <param name="from">Old unit type.</param>
		/// <param name="to">New unit type.</param>
		/// <returns>Converted value.</returns>
		public static double Convert(double value, UnitTypeEnum from, UnitTypeEnum to)
		{
			// The same-unit shortcut returns the value exactly, avoiding rounding in the
			// conversion through inches.
			if (from == to || double.IsPositiveInfinity(value) || double.IsNegativeInfinity(value))
				return value;
			// Converts through inches as a common base. Example: 72pt gives 1 inch, and 1 inch
			// gives 25.4mm.
			double tmp = 0;
			switch (from)
			{
				case UnitTypeEnum.Document:
					tmp = value / DocumentUnitsPerInch;
					break;
				case UnitTypeEnum.Inch:
					tmp = value;
					break;
				case UnitTypeEnum.Mm:
					tmp = value / MmPerInch;
					break;
				case UnitTypeEnum.Pica:
					tmp = value / PicaPerInch;
					break;
				case UnitTypeEnum.Point:
					tmp = value / PointsPerInch;
					break;
				case UnitTypeEnum.Twip:
					tmp = value / TwipsPerInch;
					break;
                case UnitTypeEnum.InHs:
                    tmp = value / 100.0;
                    break;
                case UnitTypeEnum.Display:
                    tmp = value / DisplayPerInch;
                    break;
                case UnitTypeEnum.Cm:
					tmp = value / CmPerInch;
					break;
                case UnitTypeEnum.Dip:
                    tmp = value / DipPerInch;
                    break;
                default:
					throw new Exception(string.Format(Strings.Unit.Errors.UnsupportedUnits, from.ToString()));
			}
			switch (to)
			{
				case UnitTypeEnum.Document:
					return tmp * DocumentUnitsPerInch;
				case UnitTypeEnum.Inch:
					return tmp;
				case UnitTypeEnum.Mm:
					return tmp * MmPerInch;
				case UnitTypeEnum.Pica:
					return tmp * PicaPerInch;
				case UnitTypeEnum.Point:
					return tmp * PointsPerInch;
				case UnitTypeEnum.Twip:
					return tmp * TwipsPerInch;
                case UnitTypeEnum.InHs:
                    return tmp * 100.0;
                case UnitTypeEnum.Display:
                    return tmp * DisplayPerInch;
                case UnitTypeEnum.Cm:
					return tmp * CmPerInch;
                case UnitTypeEnum.Dip:
                    return tmp * DipPerInch;
                default:
					// This reports the source unit type, not the invalid target.
					throw new Exception(string.Format(Strings.Unit.Errors.UnsupportedUnits, from.ToString()));
			}
		}
		#endregion

		#endregion
	}
}
