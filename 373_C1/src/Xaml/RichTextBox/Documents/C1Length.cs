using System;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents a measurement value (length).
    /// </summary>
    public struct C1Length
    {
        /// <summary>
        /// Every Auto length stores the value 1, and comparisons ignore the value for Auto.
        /// </summary>
        public static readonly C1Length Auto = new C1Length(1, C1LengthUnitType.Auto);

        private double _unitValue;
        private C1LengthUnitType _unitType;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Length"/> structure with the specified number of pixels.
        /// </summary>
        /// <param name="pixels">The number of pixels.</param>
        public C1Length(double pixels)
            : this(pixels, C1LengthUnitType.Pixel)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Length"/> structure with the specified UnitValue and LengthUnitType.
        /// </summary>
        /// <param name="value">The number of pixels.</param>
        /// <param name="type">The unit of measure used to describe the value.</param>
        public C1Length(double value, C1LengthUnitType type)
        {
            // Only NaN and infinities are rejected; negative values are accepted.
            if (Double.IsNaN(value) || Double.IsInfinity(value))
                throw new ArgumentException("Invalid argument. Value must be positive and finite.", "value");

            // Auto always stores 1, whatever value is passed.
            _unitValue = (type == C1LengthUnitType.Auto) ? 1d : value;
            _unitType = type;
        }

        /// <summary>
        /// Indicates whether two lengths instances are equal.
        /// </summary>
        /// <param name="len1">The first instance to compare.</param>
        /// <param name="len2">The second instance to compare.</param>
        /// <returns></returns>
        public static bool operator ==(C1Length len1, C1Length len2)
        {
            // Unit types must match: 10 pixels is not equal to 10 percent. Two Auto lengths are
            // always equal.
            return len1.UnitType == len2.UnitType &&
                (len1.UnitType == C1LengthUnitType.Auto || len1.Value == len2.Value);
        }

        /// <summary>
        /// Indicates whether two lengths instances are not equal.
        /// </summary>
        /// <param name="len1">The first instance to compare.</param>
        /// <param name="len2">The second instance to compare.</param>
        /// <returns></returns>
        public static bool operator !=(C1Length len1, C1Length len2)
        {
            return !(len1 == len2);
        }

        /// <summary>
        /// Checks whether the specified object is equal to the current C1Length.
        /// </summary>
        /// <param name="obj">The object to compare to the current instance of <see cref="C1Length"/>.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return obj is C1Length && ((C1Length)obj) == this;
        }

        /// <summary>
        /// Gets the hash code for the object.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Auto's value is left out of the hash so it stays consistent with ==.
            return _unitType.GetHashCode() + ((_unitType == C1LengthUnitType.Auto) ? 0 : _unitValue.GetHashCode());
        }

        /// <summary>
        /// Compares two lengths and returns the smaller value.
        /// </summary>
        /// <param name="len1">The first length.</param>
        /// <param name="len2">The second length.</param>
        /// <returns></returns>
        public static C1Length Min(C1Length len1, C1Length len2)
        {
            // Two pixel lengths give the smaller pixel value. Otherwise a pixel operand wins, and
            // with no pixel operand the result is Auto. Min(Auto, 20) is 20; Min(50%, 30%) is
            // Auto.
            if (len1.UnitType == C1LengthUnitType.Pixel && len2.UnitType == C1LengthUnitType.Pixel)
            {
                return new C1Length(Math.Min(len1.Value, len2.Value));
            }
            
            return len1.UnitType == C1LengthUnitType.Pixel 
                ? len1 
                : (len2.UnitType == C1LengthUnitType.Pixel ? len2 : Auto);
        }

        /// <summary>
        /// Compares two lengths and returns the larger value.
        /// </summary>
        /// <param name="len1">The first length.</param>
        /// <param name="len2">The second length.</param>
        /// <returns></returns>
        public static C1Length Max(C1Length len1, C1Length len2)
        {
            // Same rule as Min: Max(20 pixels, 50%) is 20 pixels, and two percents give Auto.
            if (len1.UnitType == C1LengthUnitType.Pixel && len2.UnitType == C1LengthUnitType.Pixel)
            {
                return new C1Length(Math.Max(len1.Value, len2.Value));
            }
            
            return len1.UnitType == C1LengthUnitType.Pixel
                ? len1
                : (len2.UnitType == C1LengthUnitType.Pixel ? len2 : Auto);
        }

        /// <summary>
        /// Gets value stating whether the C1Length instance&apos;s <see cref="UnitType"/> is Pixel.
        /// </summary>
        public bool IsAbsolute
        {
            get { return _unitType == C1LengthUnitType.Pixel; }
        }

        /// <summary>
        /// Gets value stating whether the C1Length instance&apos;s <see cref="UnitType"/> is Auto.
        /// </summary>
        public bool IsAuto
        {
            get { return this._unitType == C1LengthUnitType.Auto; }
        }

        /// <summary>
        /// Gets value stating whether the C1Length instance&apos;s <see cref="UnitType"/> is Percent.
        /// </summary>
        public bool IsPercent
        {
            get { return _unitType == C1LengthUnitType.Percent; }
        }

        /// <summary>
        /// Gets the value of the C1Length instance.
        /// </summary>
        public double Value
        {
            get { return _unitValue; }
        }

        /// <summary>
        /// Gets the type of the C1Length instance.
        /// </summary>
        public C1LengthUnitType UnitType
        {
            get { return _unitType; }
        }

        public override string ToString()
        {
            switch (this._unitType)
            {
                case C1LengthUnitType.Auto:
                    return "Auto";
                case C1LengthUnitType.Pixel:
                    // Invariant culture keeps the decimal point, e.g. "1.5", on every locale;
                    // Percent adds a sign, e.g. "25%".
                    return Convert.ToString(this._unitValue, CultureInfo.InvariantCulture);
                case C1LengthUnitType.Percent:
                    return Convert.ToString(this._unitValue, CultureInfo.InvariantCulture) + "%";
            }

            // Unit types not listed above format as an empty string.
            return "";
        }
    }
}
