/*
 * Builds, without throwing, the exceptions the toolkit raises for bad arguments, failed
 * conversions and unsupported operations. Most messages come from the resource table through
 * SR<Resource>.GetString under the current UI culture, using a key plus format arguments such as
 * the argument name, the offending value and the bounds. Callers throw the returned object
 * themselves.
 */
namespace C1.Win.TouchToolKit
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using C1.Win.TouchToolKit.Resources;

	/// <summary>
	/// Helper class used to create common exceptions.
	/// </summary>
	internal static class ExceptionHelper
	{
		/// <summary>
		/// Picks the message for a one-sided bound; e.g. GreaterThan with value 0 and bound 1
		/// formats the greater-than message with the name, 0 and 1. Any other condition value
		/// throws an InvalidEnumArgumentException here instead of returning one.
		/// </summary>
		public static Exception CreateExceptionForArgumentOutOfRange<T>(string argumentName, T value, NumberCondition condition, T rangeBounds)
		{
			switch (condition)
			{
				case NumberCondition.GreaterThan:
					return new ArgumentOutOfRangeException(argumentName, SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeGreaterThan", argumentName, value, rangeBounds));

				case NumberCondition.GreaterThanOrEqual:
					return new ArgumentOutOfRangeException(argumentName, SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeGreaterThanOrEqual", argumentName, value, rangeBounds));

				case NumberCondition.LessThan:
					return new ArgumentOutOfRangeException(argumentName, SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeLessThan", argumentName, value, rangeBounds));

				case NumberCondition.LessThanOrEqual:
					return new ArgumentOutOfRangeException(argumentName, SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeLessThanOrEqual", argumentName, value, rangeBounds));

				default:
					throw CreateExceptionForInvalidEnumArgument("condition", typeof(NumberCondition), condition);
			}
		}

		/// <summary>
		/// Chooses among three messages: equal minimum and maximum give the single-value message,
		/// otherwise allowEquals true gives the closed-range message and false the open-range one.
		/// Equality is tested with minimum.Equals, so minimum must not be null.
		/// </summary>
		public static Exception CreateExceptionForArgumentOutOfRange<T>(string argumentName, T value, T minimum, T maximum, bool allowEquals = true)
		{
			if (minimum.Equals(maximum))
			{
				return new ArgumentOutOfRangeException(argumentName, SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBe", argumentName, value, minimum));
			}

			if (allowEquals)
			{
				return new ArgumentOutOfRangeException(argumentName, SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeRange", argumentName, value, minimum, maximum));
			}

			return new ArgumentOutOfRangeException(argumentName, SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeOpenRange", argumentName, value, minimum, maximum));
		}

		public static Exception CreateExceptionForInvalidEnumArgument(string argumentName, Type type, Enum value)
		{
			// The enum is converted to Int32 because InvalidEnumArgumentException takes an integer
			// value; an enum value outside the Int32 range makes Convert throw OverflowException.
			var enumArgument = Convert.ToInt32(value);
			return new InvalidEnumArgumentException(argumentName, enumArgument, type);
		}

		public static Exception CreateExceptionForArgumentNull(string argumentName)
		{
			// Unlike most helpers here, this relies on the framework's default message.
			return new ArgumentNullException(argumentName);
		}

		public static Exception CreateExceptionForStringIsNullOrEmpty(string argumentName)
		{
			// The argument name only goes into the message text, not into the exception's
			// ParamName.
			return new ArgumentException(SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:StringIsNullOrEmpty", argumentName));
		}

		public static Exception CreateExceptionForCantConvertValueToTargetType(object value, Type targetType)
		{
			// Only the target type's short Name appears in the message, next to the formatted
			// value.
			return new FormatException(SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:CantConvertValueToTargetType", value, targetType.Name));
		}

		public static Exception CreateExceptionForInvalidEnumCast()
		{
			return new InvalidCastException();
		}

		public static Exception CreateExceptionForMethodAccessException()
		{
			return new MethodAccessException();
		}

		public static Exception CreateExceptionForInvocation(string errorMessage, Exception innerException)
		{
			// Invocation failures and cast failures are both reported as FormatException wrapping
			// the original error.
			return new FormatException(errorMessage, innerException);
		}

		public static Exception CreateExceptionForInvalidCast(string errorMessage, Exception innerException)
		{
			return new FormatException(errorMessage, innerException);
		}

		public static Exception CreateExceptionForArgumentIsInvalid(string argumentName)
		{
			return new ArgumentException(SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentIsInvalid", argumentName));
		}

		public static Exception CreateExceptionForCollectionIsEmpty(string collectionName)
		{
			return new ArgumentException(SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:CollectionIsEmpty", collectionName));
		}

		public static Exception CreateExceptionForCollectionArgumentHasNullItem(string collectionName)
		{
			return new ArgumentException(SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:CollectionArgumentHasNullItem", collectionName));
		}

		public static Exception CreateExceptionForSettingObjectIntoCollection()
		{
			// Reported as NotSupportedException with a resource message.
			return new NotSupportedException(SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:SettingObjectIntoCollection"));
		}
	}
}
