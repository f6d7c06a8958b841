using System;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Provides for definition of property values based on script expressions.
	/// </summary>
	public class ScriptEnumValue<T> : ScriptValue<T> where T : struct
	{
		#region ** overrides

		internal override string ValueToString(T value)
		{
			return value.ToString();
		}

		internal override T ObjectToValue(object value)
		{
			if (value is T)
			{
				return (T)value;
			}

			var str = value as string;
			if (str != null)
			{
				T val;
				// This match ignores case, while the string conversion operator below matches
				// case-sensitively.
				if (Enum.TryParse(str, true, out val))
				{
					return val;
				}
#if WINFORMS
				throw new Exception(string.Format(C1.Win.BeldaTor.Strings.InvalidString, str, typeof(T)));
#else
				throw new Exception(string.Format(C1.Xaml.Document.Strings.InvalidString, str, typeof(T)));
#endif
			}

			double num;
#if WINFORMS
			if (C1.Win.BeldaTor.Utils.TryAsNumber(value, out num))
#else
			if (C1.Xaml.Document.Utils.TryAsNumber(value, out num))
#endif
			{
				// Casting truncates toward zero, so 2.9 becomes 2. The result must be a declared
				// member, so combined flag values that are not declared individually are rejected.
				var intValue = (int)num;
				if (Enum.IsDefined(typeof(T), intValue))
				{
					return (T)Enum.ToObject(typeof(T), intValue);
				}
			}

#if WINFORMS
			throw new Exception(string.Format(C1.Win.FlexReport.Strings.InvalidValue, C1.Win.BeldaTor.Utils.ValueToString(value), typeof(T)));
#else
			throw new Exception(string.Format(C1.Xaml.FlexReport.Strings.InvalidValue, C1.Xaml.Document.Utils.ValueToString(value), typeof(T)));
#endif
		}

		internal override bool ShouldSerializeValue(T defValue)
		{
			// A value equal to the default is left out of the saved definition.
			return !_value.Equals(defValue);
		}

		internal override void SerializeValue(C1WriterBase writer)
		{
			writer.WriteObject(c_propValue, _value, false, true, false);
		}

		internal override T DeserializeValue(C1ReaderBase reader)
		{
			return (T)reader.ReadObject(null, null);
		}

		#endregion

		#region ** static

		/// <summary>
		/// Improves the usability of the <see cref="ScriptEnumValue{T}"/> class.
		/// </summary>
		public static implicit operator ScriptEnumValue<T>(string value)
		{
			// Null and empty text are rejected first, because StartsWith would throw on null.
			if (string.IsNullOrEmpty(value))
			{
#if WINFORMS
				throw new Exception(string.Format(C1.Win.BeldaTor.Strings.InvalidString, value, typeof(T)));
#else
				throw new Exception(string.Format(C1.Xaml.Document.Strings.InvalidString, value, typeof(T)));
#endif
			}

			if (value.StartsWith(s_ExpressionPrefix))
			{
				return new ScriptEnumValue<T> {Expression = value.Substring(1)};
			}
			else
			{
				T val;
				if (Enum.TryParse(value, out val))
				{
					return new ScriptEnumValue<T> { Value = val };
				}
#if WINFORMS
				throw new Exception(string.Format(C1.Win.BeldaTor.Strings.InvalidString, value, typeof(T)));
#else
				throw new Exception(string.Format(C1.Xaml.Document.Strings.InvalidString, value, typeof(T)));
#endif
			}
		}

		/// <summary>
		/// Improves the usability of the <see cref="ScriptEnumValue{T}"/> class.
		/// </summary>
		public static implicit operator ScriptEnumValue<T>(T value)
		{
			return new ScriptEnumValue<T> {Value = value};
		}

		#endregion
	}
}
