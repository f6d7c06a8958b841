// Written from the callers (443's UnitThickness, LineDef, Attributes, the export filters, C1DXGraphics, C1DXTextLayout,
// Rendering.BarcodeEx): the document library's length, a value with its unit type, and the conversions between unit
// types and device pixels at a resolution. No Windows Forms part holds it; the XAML version of the library has its own.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.Win.BeldaTor
{
    /// <summary>Units of measurement of the document library.</summary>
    public enum UnitTypeEnum
    {
        /// <summary>1/300 of an inch.</summary>
        Document = 0,
        Inch = 1,
        Mm = 2,
        Pica = 3,
        Point = 4,
        Twip = 5,
        /// <summary>Hundredths of an inch.</summary>
        InHs = 6,
        /// <summary>1/75 of an inch.</summary>
        Display = 7,
        Cm = 8,
        /// <summary>Device independent pixels, 1/96 of an inch.</summary>
        Dip = 9,
        /// <summary>The report's name of <see cref="Dip"/> (a pixel at 96 dpi).</summary>
        Pixel = Dip,
        /// <summary>The report's name of <see cref="Mm"/>.</summary>
        Millimeter = Mm,
    }

    /// <summary>A length: a value in a unit type.</summary>
    public struct Unit : IEquatable<Unit>
    {
        // units per inch, indexed by UnitTypeEnum
        static readonly double[] s_perInch = { 300, 1, 25.4, 6, 72, 1440, 100, 75, 2.54, 96 };
        static readonly string[] s_names = { "doc", "in", "mm", "pc", "pt", "tw", "inhs", "disp", "cm", "dip" };

        /// <summary>Zero length.</summary>
        public static readonly Unit Zero = new Unit(0, UnitTypeEnum.Document);
        /// <summary>The default width of a line, one point.</summary>
        public static readonly Unit LineWidth = new Unit(1, UnitTypeEnum.Point);
        /// <summary>The width of a bold line, two points.</summary>
        public static readonly Unit BoldLineWidth = new Unit(2, UnitTypeEnum.Point);

        readonly double _value;
        readonly UnitTypeEnum _type;

        public Unit(double value, UnitTypeEnum unitType)
        {
            if ((int)unitType < 0 || (int)unitType >= s_perInch.Length)
                throw new ArgumentOutOfRangeException("unitType");
            _value = value;
            _type = unitType;
        }

        /// <summary>Parses a string such as "1in", "2.5 mm" or "12pt"; a plain number is in document units.</summary>
        public Unit(string str)
        {
            Unit u;
            if (!TryParse(str, out u))
                throw new FormatException(string.Format(Strings.InvalidString, str, typeof(Unit)));
            this = u;
        }

        public double Value { get { return _value; } }
        public UnitTypeEnum Units { get { return _type; } }

        /// <summary>True when the length is a finite measure (an infinite or undefined value is not).</summary>
        public bool IsAbs { get { return !double.IsNaN(_value) && !double.IsInfinity(_value); } }

        public bool IsZero { get { return _value == 0; } }

        /// <summary>The value converted to another unit type.</summary>
        public double Convert(UnitTypeEnum to)
        {
            return Convert(_value, _type, to);
        }

        public static double Convert(double value, UnitTypeEnum from, UnitTypeEnum to)
        {
            if (from == to)
                return value;
            return value / PerInch(from) * PerInch(to);
        }

        /// <summary>Converts a length to device pixels at <paramref name="toDpi"/>.</summary>
        public static double Convert(double value, UnitTypeEnum from, double toDpi)
        {
            return value / PerInch(from) * toDpi;
        }

        /// <summary>Converts device pixels at <paramref name="fromDpi"/> to a length.</summary>
        public static double Convert(double value, double fromDpi, UnitTypeEnum to)
        {
            return value / fromDpi * PerInch(to);
        }

        static double PerInch(UnitTypeEnum type)
        {
            int i = (int)type;
            if (i < 0 || i >= s_perInch.Length)
                throw new ArgumentOutOfRangeException("type");
            return s_perInch[i];
        }

        public static string UnitTypeToString(UnitTypeEnum value)
        {
            return s_names[(int)value];
        }

        public static bool TryParse(string s, out Unit unit)
        {
            unit = Zero;
            if (string.IsNullOrEmpty(s))
                return false;
            s = s.Trim();
            int i = s.Length;
            while (i > 0 && char.IsLetter(s[i - 1]))
                i--;
            UnitTypeEnum type = UnitTypeEnum.Document;
            if (i < s.Length)
            {
                int k = Array.IndexOf(s_names, s.Substring(i).ToLowerInvariant());
                if (k < 0)
                    return false;
                type = (UnitTypeEnum)k;
            }
            double v;
            if (!double.TryParse(s.Substring(0, i).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                return false;
            unit = new Unit(v, type);
            return true;
        }

        public static Unit Parse(string s)
        {
            return new Unit(s);
        }

        public static implicit operator Unit(string value)
        {
            return new Unit(value);
        }

        public bool Equals(Unit other)
        {
            return _type == other._type ? _value == other._value : Convert(other._type) == other._value;
        }

        public override bool Equals(object obj)
        {
            return obj is Unit && Equals((Unit)obj);
        }

        public override int GetHashCode()
        {
            return Convert(UnitTypeEnum.Inch).GetHashCode();
        }

        public static bool operator ==(Unit a, Unit b) { return a.Equals(b); }
        public static bool operator !=(Unit a, Unit b) { return !a.Equals(b); }

        public override string ToString()
        {
            return _value.ToString(CultureInfo.InvariantCulture) + s_names[(int)_type];
        }
    }
}
