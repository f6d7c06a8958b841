/*
 * A length value that is a pixel count, a percentage or Auto, with points turned into pixels when
 * it is built. Equality and hashing ignore the stored value of Auto lengths, Min and Max prefer
 * pixel lengths over the other kinds, and ToString writes numbers with invariant formatting.
 */
using System;
using System.ComponentModel;

namespace C1.WPF.RichTextBox.Documents
{
    [TypeConverter(typeof(C1LengthConverter))]
    public struct C1Length
    {
#pragma warning disable 1591
        /// <summary>
        /// Set only by the constructor, so a length never changes after it is built.
        /// </summary>
        C1LengthUnitType _unitType;
        double _unitValue;
#pragma warning restore 1591

        public C1Length(double pixels)
            : this(pixels, C1LengthUnitType.Pixel)
        {
        }


        /// <summary>
        /// NaN and infinity are rejected; other values, including negatives, are kept. Points
        /// become pixels: 12 pt gives 12 * 96 / 72 = 16 pixels. Auto always stores 1.0 whatever
        /// value is passed.
        /// </summary>
        public C1Length(double value, C1LengthUnitType type)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                throw new ArgumentException("Invalid argument. Value must be positive and finite.", "value");
            }
            // A length in points is kept in pixels (96 to the inch, 72 points to the inch).
            if (type == C1LengthUnitType.Pt)
            {
                value = value * 96d / 72d;
                type = C1LengthUnitType.Pixel;
            }
            _unitValue = type == C1LengthUnitType.Auto ? 1.0 : value;
            _unitType = type;
        }

        /// <summary>
        /// Units must match. Two Auto lengths are always equal, while 50 percent and 50 pixels are
        /// not, since their units differ.
        /// </summary>
        public static bool operator ==(C1Length len1, C1Length len2)
        {
            return len1.UnitType == len2.UnitType &&
                (len1.UnitType == C1LengthUnitType.Auto || len1.Value == len2.Value);
        }

        public static bool operator !=(C1Length len1, C1Length len2)
        {
            return !(len1 == len2);
        }

        public override bool Equals(object obj)
        {
            return obj is C1Length && (C1Length)obj == this;
        }

        /// <summary>
        /// Leaves out the value for Auto, so it agrees with the equality above.
        /// </summary>
        public override int GetHashCode()
        {
            return _unitType.GetHashCode() + (_unitType == C1LengthUnitType.Auto ? 0 : _unitValue.GetHashCode());
        }

        /// <summary>
        /// Two pixel lengths give the smaller, e.g. 10 and 20 give 10. If only one is in pixels it
        /// wins whatever its size, so 50 percent and 100 pixels give 100 pixels. With no pixel
        /// length, even two percents, the result is Auto.
        /// </summary>
        public static C1Length Min(C1Length len1, C1Length len2)
        {
            if (len1.UnitType == C1LengthUnitType.Pixel && len2.UnitType == C1LengthUnitType.Pixel)
            {
                return new C1Length(Math.Min(len1.Value, len2.Value));
            }
            if (len1.UnitType == C1LengthUnitType.Pixel)
            {
                return len1;
            }
            if (len2.UnitType == C1LengthUnitType.Pixel)
            {
                return len2;
            }
            return C1Length.Auto;
        }

        /// <summary>
        /// Same rules as Min, taking the larger of two pixel lengths: 10 and 20 give 20.
        /// </summary>
        public static C1Length Max(C1Length len1, C1Length len2)
        {
            if (len1.UnitType == C1LengthUnitType.Pixel && len2.UnitType == C1LengthUnitType.Pixel)
            {
                return new C1Length(Math.Max(len1.Value, len2.Value));
            }
            if (len1.UnitType == C1LengthUnitType.Pixel)
            {
                return len1;
            }
            if (len2.UnitType == C1LengthUnitType.Pixel)
            {
                return len2;
            }
            return C1Length.Auto;
        }

        /// <summary>
        /// True only for pixels; points never reach storage because the constructor converts them.
        /// </summary>
        public bool IsAbsolute
        {
            get
            {
                return _unitType == C1LengthUnitType.Pixel;
            }
        }

        public bool IsAuto
        {
            get
            {
                return _unitType == C1LengthUnitType.Auto;
            }
        }

        public bool IsPercent
        {
            get
            {
                return _unitType == C1LengthUnitType.Percent;
            }
        }

        public double Value
        {
            get
            {
                return _unitValue;
            }
        }

        public C1LengthUnitType UnitType
        {
            get
            {
                return _unitType;
            }
        }

        /// <summary>
        /// Auto gives "Auto", 16 pixels gives "16" and 50 percent gives "50%", always with a period
        /// as the decimal point. Any other unit gives an empty string.
        /// </summary>
        public override string ToString()
        {
            switch (_unitType)
            {
                case C1LengthUnitType.Auto:
                    return "Auto";
                case C1LengthUnitType.Pixel:
                    return Convert.ToString(_unitValue, System.Globalization.CultureInfo.InvariantCulture);
                case C1LengthUnitType.Percent:
                    return Convert.ToString(_unitValue, System.Globalization.CultureInfo.InvariantCulture) + "%";
            }
            return "";
        }


        /// <summary>
        /// Built with value 1.0, the same value the constructor stores for every Auto length.
        /// </summary>
        public static readonly C1Length Auto = new C1Length(1.0, C1LengthUnitType.Auto);
    }
}
