/*
 * Calendar exception types: one prefixes a localized caption-format validation message, and the
 * other carries a rejected value of any type along with its message.
 */
using System;

namespace C1.Win.Calendar.Exceptions
{
	using C1.Win.Calendar.Localization;

	public class CaptionValidationException : Exception
	{
		public CaptionValidationException(string msg)
			: base(Strings.Errors.CaptionValidationError + msg)
		{
		}
	}

	public class UnsupportedValueException<T> : Exception
	{
		private T _value;

		public UnsupportedValueException(T value, string msg)
			: base(msg)
		{
			_value = value;
		}

		public T Value
		{
			get
			{
				return _value;
			}
		}
	}
}
