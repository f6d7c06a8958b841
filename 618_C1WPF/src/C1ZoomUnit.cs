using System;
using System.Windows;
using System.Globalization;
using System.ComponentModel;

namespace C1.WPF
{
	/// <summary>
	/// A unit structure describing a zoom value.
	/// </summary>
	[TypeConverter(typeof(C1ZoomUnitTypeConverter))]
	public struct C1ZoomUnit 
	{
		double _value;
		C1ZoomUnitType _type;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ZoomUnit"/> struct,
		/// using specified pixel size value.
		/// </summary>
		/// <param name="zoom">Pixel amount of zoom</param>
		public C1ZoomUnit(double zoom)
		{	
			// Fixed unless stated otherwise; Value then holds a pixel amount.
			_type = C1ZoomUnitType.Fixed;
			_value = zoom;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ZoomUnit"/> struct,
		/// using specified pixel size value and type.
		/// </summary>
		/// <param name="value">Pixel amount of zoom</param>
        /// <param name="type">Indicates the property type of zoom</param>
        public C1ZoomUnit(double value, C1ZoomUnitType type)
		{			
			_type = type;
			_value = value;
		}		

		/// <summary>
		/// Gets the <c>C1ZoomUnitType</c> type that represents
		/// the kind of <c>C1ZoomUnit</c> this instance holds.
		/// </summary>
		public C1ZoomUnitType Type
		{
			get { return _type; }
		}

		/// <summary>
		/// Gets the pixel size size of zoom. 
		/// </summary>
		public double Value
		{
			get { return _value; }
		}

		/// <summary>
		/// Returns true if <c>Type</c> is <c>C1ZoomUnitType.Fixed</c>, 
		/// otherwise returns false.
		/// </summary>
		public bool IsFixed
		{
			get { return _type == C1ZoomUnitType.Fixed; }
		}

		/// <summary>
		/// Returns true if <c>Type</c> is <c>C1ZoomUnitType.Fill</c>, 
		/// otherwise returns false.
		/// </summary>
		public bool IsFill
		{
			get { return _type == C1ZoomUnitType.Fill; }
		}

		public bool IsOneItem
		{
            get { return _type == C1ZoomUnitType.OneItem; }
        }

        public static C1ZoomUnit Fill
        {
            // Fill and OneItem carry 1.0, so equality with them also depends on the value matching
            // 1.0.
            get { return new C1ZoomUnit(1.0, C1ZoomUnitType.Fill); }
        }

        public static C1ZoomUnit OneItem
        {
            get { return new C1ZoomUnit(1.0, C1ZoomUnitType.OneItem); }
        }

        /// <summary>
        /// Indicates whether two <c>C1ZoomUnit</c> structures are identical.
        /// </summary>
        /// <param name="gl1">The first <c>C1ZoomUnit</c> structure to compare for equality.</param>
        /// <param name="gl2">The second <c>C1ZoomUnit</c> structure to compare for equality.</param>
        /// <returns>Returns true if the structures are the same; otherwise, returns false.</returns>
        public static bool operator ==(C1ZoomUnit gl1, C1ZoomUnit gl2)
		{
			// Compares exact doubles: NaN never equals itself, so a NaN unit is not equal to a
			// copy of itself.
			return gl1._type == gl2._type && gl1._value == gl2._value;
		}

		/// <summary>
		/// Indicates whether two <c>C1ZoomUnit</c> structures are different.
		/// </summary>
		/// <param name="gl1">The first <c>C1ZoomUnit</c> structure to compare for inequality.</param>
		/// <param name="gl2">The second <c>C1ZoomUnit</c> structure to compare for inequality.</param>
		/// <returns>Returns true if the structures are different; otherwise, returns false.</returns>
		public static bool operator !=(C1ZoomUnit gl1, C1ZoomUnit gl2)
		{
			return !(gl1 == gl2);
		}

		/// <summary>
		/// Indicates whether the current structure is the same as a specified object.
		/// </summary>
		/// <param name="obj">Structure to compare with the current structure.</param>
		/// <returns>Returns true if the specified object and the current structure are the same; otherwise, returns false.</returns>
		public override bool Equals(object obj)
		{
			// Can't use casting here, because comparison to null doesn't work for structs
			if (obj is C1ZoomUnit)
			{
				return this == (C1ZoomUnit)obj;
			}

			return false;
		}

		/// <summary>
		/// Gets a hash code of the <c>C1ZoomUnit</c> structure.
		/// </summary>
		/// <returns>Hash code of the structure.</returns>
		public override int GetHashCode()
		{
			// Combined the same way as the equality fields, so equal units always hash alike.
			return _type.GetHashCode() ^ _value.GetHashCode();
		}

		/// <summary>
		/// Performs a conversion of the <c>C1ZoomUnit</c> structure to a <c>String</c> representation.
		/// </summary>
		/// <returns>Returns the <c>String</c> representation of the structure.</returns>
		public override string ToString()
		{
			switch (_type)
			{
				case C1ZoomUnitType.Fixed:
					// Uses the current culture, while ConvertFrom parses invariant, so under a
					// comma-decimal culture this string may not read back to the same number.
					return string.Format("{0}", _value);
				case C1ZoomUnitType.Fill:
					return "Fill";
				case C1ZoomUnitType.OneItem:
					return "OneItem";
			}

			// Types not listed above are shown as Fill.
			return "Fill";
		}
	}

    public class C1ZoomUnitTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Compares by name, so only string sources are accepted; ConvertTo stays with the base
            // behavior.
            if (sourceType.FullName == "System.String")
            {
                return true;
            }
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string str = value as string;
            if (str != null)
            {
                str = str.Trim();
                // Names match only in exact case after trimming; "fill" is parsed as a number
                // instead.
                if (str == "Fill")
                {
                    return C1ZoomUnit.Fill;
                }
                else if (str == "OneItem")
                {
                    return C1ZoomUnit.OneItem;
                }
                else
                {
                    C1ZoomUnitType type = C1ZoomUnitType.Fixed;
                    var num = 0.0;
                    // NumberStyles.Any with invariant format accepts e.g. "1,000.5" as 1000.5.
                    if (!double.TryParse(str, System.Globalization.NumberStyles.Any, (IFormatProvider)System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out num))
                    {
                        // Text that does not parse becomes a fixed zoom of 1.0 rather than an
                        // error.
                        num = 1.0;
                    }
                    return new C1ZoomUnit(num, type);
                }
            }
            // Non-string input returns null instead of calling the base converter.
            return null;
        }
    }

}
