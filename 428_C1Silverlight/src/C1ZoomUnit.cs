using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Silverlight
{
    /// <summary>
    /// Represents the <see cref="C1ListBox"/> zoom units.
    /// </summary>
    [TypeConverter(typeof(C1ZoomUnitTypeConverter))]
    public struct C1ZoomUnit
    {
        #region [fields]
        private double _value;
        private C1ZoomUnitType _type;
        #endregion

        #region [constructor]
        /// <summary>
        /// Creates <see cref="C1ZoomUnit"/> with specfied value.
        /// </summary>
        /// <param name="zoom">Zoom scale.</param>
        public C1ZoomUnit(double zoom)
        {
            // A single-argument zoom is always Fixed, with the value used as the scale.
            _type = C1.Silverlight.C1ZoomUnitType.Fixed;
            _value = zoom;
        }

        /// <summary>
        /// Creates <see cref="C1ZoomUnit"/> with specfied value and unit type.
        /// </summary>
        /// <param name="value">Value of the <see cref="C1ZoomUnit.Value"/> for Fixed zoom unit type.</param>
        /// <param name="type">The zoom unit type.</param>
        public C1ZoomUnit(double value, C1ZoomUnitType type)
        {
            _type = type;
            _value = value;
        }

        #endregion

        #region [properties]
        /// <summary>
        /// Gets the type of the unit.
        /// </summary>
        public C1ZoomUnitType Type
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// Gets the zoom scale of the unit.
        /// </summary>
        public double Value
        {
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Whether the actual zoom scale is fixed.
        /// </summary>
        public bool IsFixed
        {
            get
            {
                return _type == C1ZoomUnitType.Fixed;
            }
        }

        /// <summary>
        /// Whether the actual zoom scale will be adapted to fill the available width.
        /// </summary>
        public bool IsFill
        {
            get
            {
                return _type == C1ZoomUnitType.Fill;
            }
        }

        /// <summary>
        /// Whether the actual zoom scale will be adapted so that only single item will be displayed in the <see cref="C1ListBox.Viewport"/>.
        /// </summary>
        public bool IsOneItem
        {
            get
            {
                return _type == C1ZoomUnitType.OneItem;
            }
        }
        #endregion

        #region [static public]
        /// <summary>
        /// Gets the <see cref="C1ZoomUnit"/> to set <see cref="C1ZoomUnit.IsFill"/> to true. 
        /// </summary>
        public static C1ZoomUnit Fill
        {
            get
            {
                // Fill and OneItem carry a value of 1.0 so that equal kinds compare equal through
                // ==.
                return new C1ZoomUnit(1.0, C1ZoomUnitType.Fill);
            }
        }

        /// <summary>
        /// Gets the <see cref="C1ZoomUnit"/> to set <see cref="C1ZoomUnit.IsOneItem"/> to true. 
        /// </summary>
        public static C1ZoomUnit OneItem
        {
            get
            {
                return new C1ZoomUnit(1.0, C1ZoomUnitType.OneItem);
            }
        }
        #endregion

        #region [overrides]
        /// <summary>
        /// Whether the specified <see cref="C1ZoomUnit"/> is equal to the current one.
        /// </summary>
        /// <param name="gl1">The source <see cref="C1ZoomUnit"/>.</param>
        /// <param name="gl2">The other <see cref="C1ZoomUnit"/>.</param>
        /// <returns></returns>
        public static bool operator == (C1ZoomUnit gl1, C1ZoomUnit gl2)
        {
            // Both the type and the value must match, so a Fill with a value of 2 differs from
            // C1ZoomUnit.Fill.
            return gl1._type == gl2._type && gl1._value == gl2._value;
        }

        /// <summary>
        /// Whether the specified <see cref="C1ZoomUnit"/> is not equal to the current one.
        /// </summary>
        /// <param name="gl1">The source <see cref="C1ZoomUnit"/>.</param>
        /// <param name="gl2">The other <see cref="C1ZoomUnit"/>.</param>
        /// <returns></returns>
        public static bool operator != (C1ZoomUnit gl1, C1ZoomUnit gl2)
        {
            return !(gl1 == gl2);
        }

        /// <summary>
        /// Whether the specified object is equal to the current one.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return obj is C1ZoomUnit && (this == ((C1ZoomUnit)obj));
        }

        /// <summary>
        /// Gets the hash code of current instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Consistent with ==, because it hashes the same two fields.
            return this.Type.GetHashCode() ^ this.Value.GetHashCode();
        }

        public override string ToString()
        {
            switch (_type)
            {
                case C1ZoomUnitType.Fixed:
                    return string.Format("{0}",_value);
                case C1ZoomUnitType.Fill:
                    return "Fill";
                case C1ZoomUnitType.OneItem:
                    return "OneItem";
            }
            // Reached only for an undefined enum value.
            return "Fill";
        }
        #endregion
    }

    /// <summary>
    /// Represents the <see cref="C1ZoomUnit"/> type converter to convert string value to the <see cref="C1ZoomUnit"/> value.
    /// </summary>
    public class C1ZoomUnitTypeConverter : TypeConverter
    {
        #region [overrides]

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="sourceType">A <see cref="Type"/> that represents the type you want to convert from.</param>
        /// <returns><c>true</c> if this converter can perform the conversion; otherwise, <c>false</c>.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings can be converted; the comparison is by full type name.
            if (sourceType.FullName == "System.String")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts the specified value to an object of <see cref="C1ZoomUnit"/> type.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="culture">The culture to use as the current tread culture.</param>
        /// <param name="value">The object to convert.</param>
        /// <returns>An object that represents the converted <paramref name="value"/>.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
            {
                s = s.Trim();
                // Matching is exact and case-sensitive after trimming, so "fill" is parsed as a
                // number, fails, and becomes Fixed 1.0.
                if (s == "Fill")
                {
                    return C1ZoomUnit.Fill;
                }

                if (s == "OneItem")
                {
                    return C1ZoomUnit.OneItem;
                }

                C1ZoomUnitType type = C1ZoomUnitType.Fixed;

                double percentValue;
                // Parses with the invariant culture, so "1.5" means 1.5 whatever the UI culture.
                // Unparsable text falls back to a scale of 1.0 instead of throwing.
                if (!double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out percentValue))
                {
                    percentValue = 1.0;
                }

                return new C1ZoomUnit(percentValue, type);
            }

            // A non-string input returns null rather than a C1ZoomUnit.
            return null;
        }
        #endregion
    }
}
