using System;

namespace C1.FlexPivot.Internal
{
	/// <summary>
	/// Set of types useful for understanding types of Framework elements.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class Types
	{
		/// <summary>
		/// Formattable types can control how their string representation will be generated when needed,
		/// such as, the time of <see cref="Object.ToString()"/> called.
		/// </summary>
		/// <param name="type">Type to check for formattability.</param>
		public static bool IsFormattable(Type type) {
			return typeof(IFormattable).IsAssignableFrom(type);
		}

		/// <summary>
		/// Comparable types can be ordered.
		/// </summary>
		/// <param name="type">Type to check for comparability.</param>
		public static bool IsComparable(Type type) {
			return typeof(IComparable).IsAssignableFrom(type);
		}

		/// <summary>
		/// Determines whether a type is maps directly to a .NET Framework type for a numeric value.
		/// </summary>
		/// <param name="type">
		/// The type to be tested.
		/// </param>
		/// <returns>
		/// True if the type is a number; false if it is not.
		/// </returns>
		public static bool IsNumeric(Type type) {
			// NOTE: Could use 'IConvertible' instead.
			// However this implementation is thought to be good enough that there is not benefit to going across the double virtual call 'IConvertible' requires.

			if (type != null) {
				// Unwrap nullable types
				Type underlyingType = Nullable.GetUnderlyingType(type);
				// Nullable<int> counts as numeric because its underlying type is checked.
				if (underlyingType != null) {
					type = underlyingType;
				}
			}

			// Char, Boolean, DateTime and a null type (Empty) all fall to false.
			switch (Type.GetTypeCode(type)) {
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;

				default:
					return false;
			}
		}
	}
}
