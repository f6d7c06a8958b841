using System;

namespace C1.Xaml
{
    /// <summary>
    /// Zoom mode for Timeline.
    /// </summary>
    public struct C1ZoomUnit
    {
        /// <summary>
        /// The default struct value is Fixed with a value of 0, only if Fixed is the enum's zero
        /// value, which is not shown here.
        /// </summary>
        double _value;
        C1ZoomUnitType _type;

        /// <summary>
        /// Constructs zoom for TimeLineView.
        /// </summary>
        /// <param name="zoom">value of the zoom.</param>
        public C1ZoomUnit(double zoom)
        {
            _type = C1ZoomUnitType.Fixed;
            _value = zoom;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="value">value for which zoom must be created.</param>
        /// <param name="type">type of the value: Fixed, Fill, or OneItem.</param>
        public C1ZoomUnit(double value, C1ZoomUnitType type)
        {
            _type = type;
            _value = value;
        }

        /// <summary>
        /// Gets the type of the unit: fixed, fill, or one item.
        /// </summary>
        public C1ZoomUnitType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public double Value
        {
            get { return _value; }
        }
        /// <summary>
        /// Indicates whether this zoom is fixed.
        /// </summary>
        public bool IsFixed
        {
            get { return _type == C1ZoomUnitType.Fixed; }
        }

        /// <summary>
        /// Indicates whether this zoom is fill.
        /// </summary>
        public bool IsFill
        {
            get { return _type == C1ZoomUnitType.Fill; }
        }
        /// <summary>
        /// Indicates whether this zoom is one item per line.
        /// </summary>
        public bool IsOneItem
        {
            get { return _type == C1ZoomUnitType.OneItem; }
        }

        /// <summary>
        /// Gets the Zoom object for the Fill mode.
        /// </summary>
        public static C1ZoomUnit Fill
        {
            // Fill and OneItem always carry the value 1, so equality against these properties
            // holds only when the value is also 1.
            get { return new C1ZoomUnit(1, C1ZoomUnitType.Fill); }
        }

        /// <summary>
        /// Gets the Zoom object for the OneItem mode.
        /// </summary>
        public static C1ZoomUnit OneItem
        {
            get { return new C1ZoomUnit(1, C1ZoomUnitType.OneItem); }
        }
        /// <summary>
        /// Compares two  C1ZoomUnit objects for equality
        /// </summary>
        /// <returns>True if both values are the same, false otherwise.</returns>
        public static bool operator ==(C1ZoomUnit gl1, C1ZoomUnit gl2)
        {
            // Doubles are compared exactly, so NaN values are never equal and Equals on NaN
            // returns false as well. Equal units give equal hash codes because the hash uses the
            // same two fields.
            return gl1._type == gl2._type &&
                   gl1._value == gl2._value;
        }

        /// <summary>
        /// Compares two C1ZoomUnit objects for inequality
        /// </summary>
        /// <returns>True if both values are different, false otherwise.</returns>
        public static bool operator !=(C1ZoomUnit gl1, C1ZoomUnit gl2)
        {
            return !(gl1 == gl2);
        }

        /// <summary>
        /// Commparess this instance with another object.
        /// </summary>
        /// <returns>True if the object represents the same value, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            return (obj is C1ZoomUnit) && (this == (C1ZoomUnit)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            return _type.GetHashCode() ^
                   _value.GetHashCode();
        }

        /// <summary>
        /// Outputs a string representing the value of a C1ZoomUnit.
        /// </summary>
        /// <returns>String representation of the object.</returns>
        public override string ToString()
        {
            switch (_type)
            {
                case C1ZoomUnitType.Fixed:
                    // Formats with the current culture, so for example 1.5 may print as "1,5".
                    return string.Format("{0}", _value);
                case C1ZoomUnitType.Fill:
                    return "Fill";
                case C1ZoomUnitType.OneItem:
                    return "OneItem";
            }
            // Any type not handled above is printed as "Fill".
            return "Fill";
        }
    }
}
