/*
 * Builds, but does not throw, the exceptions used for argument, enum and conversion errors, so a
 * caller writes throw with the result and the throw stays at the call site. Most messages are
 * resource strings fetched by key for the current UI culture, with the argument name, the
 * offending value and any bounds passed in as format arguments. The rest are bare framework
 * exceptions or carry the caller's own message.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.TouchToolKit
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal static class ExceptionHelper
	{
		/// <summary>
		/// Picks one of four message keys by the comparison the value failed. For example,
		/// GreaterThan with value 0 and bound 0 formats the greater-than message with the argument
		/// name, 0 and 0. The returned ArgumentOutOfRangeException also carries the argument name
		/// as ParamName.
		/// </summary>
		public static Exception CreateExceptionForArgumentOutOfRange<T>(string argumentName, T value, NumberCondition condition, T rangeBounds)
		{
			switch (condition)
			{
				case NumberCondition.GreaterThan:
					return new ArgumentOutOfRangeException(argumentName, SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeGreaterThan", new object[] { argumentName, value, rangeBounds }));
				case NumberCondition.GreaterThanOrEqual:
					return new ArgumentOutOfRangeException(argumentName, SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeGreaterThanOrEqual", new object[] { argumentName, value, rangeBounds }));
				case NumberCondition.LessThan:
					return new ArgumentOutOfRangeException(argumentName, SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeLessThan", new object[] { argumentName, value, rangeBounds }));
				case NumberCondition.LessThanOrEqual:
					return new ArgumentOutOfRangeException(argumentName, SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeLessThanOrEqual", new object[] { argumentName, value, rangeBounds }));
				default:
					// An unlisted condition throws here at once instead of returning, so the
					// caller gets an InvalidEnumArgumentException about the condition parameter
					// rather than an exception to throw.
					throw ExceptionHelper.CreateExceptionForInvalidEnumArgument("condition", typeof(NumberCondition), condition);
			}
		}

		/// <summary>
		/// When the bounds are equal, the range holds one allowed value and the message names only
		/// that value: minimum 1 and maximum 1 use the must-be key with 1. Otherwise allowEquals
		/// chooses the closed-range key, which includes both bounds, or the open-range key, which
		/// excludes them.
		/// </summary>
		public static Exception CreateExceptionForArgumentOutOfRange<T>(string argumentName, T value, T minimum, T maximum, bool allowEquals = true)
		{
			if (minimum.Equals(maximum))
				return new ArgumentOutOfRangeException(argumentName, SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBe", new object[] { argumentName, value, minimum }));
			else if (allowEquals)
				return new ArgumentOutOfRangeException(argumentName, SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeRange", new object[] { argumentName, value, minimum, maximum }));
			else
				return new ArgumentOutOfRangeException(argumentName, SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentMustBeOpenRange", new object[] { argumentName, value, minimum, maximum }));
		}

		public static Exception CreateExceptionForInvalidEnumArgument(string argumentName, Type type, Enum value)
		{
			// Convert.ToInt32 turns the enum into its numeric value for the exception. An enum
			// value outside the Int32 range makes this call throw OverflowException instead.
			return new InvalidEnumArgumentException(argumentName, Convert.ToInt32(value), type);
		}

		public static Exception CreateExceptionForArgumentNull(string argumentName)
		{
			return new ArgumentNullException(argumentName);
		}

		/// <summary>
		/// The argument name appears only inside the message, so ParamName of the returned
		/// ArgumentException stays unset, as in the other message-only ArgumentException builders
		/// below.
		/// </summary>
		public static Exception CreateExceptionForStringIsNullOrEmpty(string argumentName)
		{
			return new ArgumentException(SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:StringIsNullOrEmpty", new object[] { argumentName }));
		}

		public static Exception CreateExceptionForCantConvertValueToTargetType(object value, Type targetType)
		{
			// targetType.Name is read while building the message, so targetType must not be null.
			return new FormatException(SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:CantConvertValueToTargetType", new object[] { value, targetType.Name }));
		}

		public static Exception CreateExceptionForInvalidEnumCast()
		{
			return new InvalidCastException();
		}

		public static Exception CreateExceptionForMethodAccessException()
		{
			return new MethodAccessException();
		}

		/// <summary>
		/// Both this method and CreateExceptionForInvalidCast return a FormatException wrapping the
		/// inner exception, so handlers must catch FormatException for these cases.
		/// </summary>
		public static Exception CreateExceptionForInvocation(string errorMessage, Exception innerException)
		{
			return new FormatException(errorMessage, innerException);
		}

		public static Exception CreateExceptionForInvalidCast(string errorMessage, Exception innerException)
		{
			return new FormatException(errorMessage, innerException);
		}

		public static Exception CreateExceptionForArgumentIsInvalid(string argumentName)
		{
			return new ArgumentException(SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:ArgumentIsInvalid", new object[] { argumentName }));
		}

		public static Exception CreateExceptionForCollectionIsEmpty(string collectionName)
		{
			return new ArgumentException(SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:CollectionIsEmpty", new object[] { collectionName }));
		}

		public static Exception CreateExceptionForCollectionArgumentHasNullItem(string collectionName)
		{
			return new ArgumentException(SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:CollectionArgumentHasNullItem", new object[] { collectionName }));
		}

		public static Exception CreateExceptionForSettingObjectIntoCollection()
		{
			// This message key takes no format arguments, so no argument array is passed.
			return new NotSupportedException(SR<Resources.Resource>.GetString(CultureInfo.CurrentUICulture, "ae:SettingObjectIntoCollection"));
		}
	}
}
