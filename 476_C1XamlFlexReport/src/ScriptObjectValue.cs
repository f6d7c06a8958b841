using System;
using System.Globalization;
#if WINFORMS
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.ScriptEngine;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Holds either a literal object or a script expression.
	/// </summary>
	public class ScriptObjectValue : ScriptValue<object>
	{
		#region Overrides

		internal override string ValueToString(object value)
		{
			if (value == null)
				return null;
			// Invariant culture makes the text independent of the current culture.
			return ScriptEngineContext.ValueToString(value, CultureInfo.InvariantCulture);
		}

		internal override object ObjectToValue(object value)
		{
			return value;
		}

		internal override bool ShouldSerializeValue(object defValue)
		{
#if WINFORMS
			return !C1.Win.BeldaTor.Utils.AreObjectsEqual(_value, defValue);
#else
			return !Document.Utils.AreObjectsEqual(_value, defValue);
#endif
		}

		internal override void SerializeValue(C1WriterBase writer)
		{
			writer.WriteObject(c_propValue, _value, false, true, false);
		}

		internal override object DeserializeValue(C1ReaderBase reader)
		{
			return reader.ReadObject();
		}

		#endregion


		public static implicit operator ScriptObjectValue(string value)
		{
			if (string.IsNullOrEmpty(value))
				return new ScriptObjectValue();
			// A leading expression prefix marks an expression; only the first character is dropped
			// before storing it.
			if (value.StartsWith(s_ExpressionPrefix))
			{
				return new ScriptObjectValue { Expression = value.Substring(1) };
			}
			// A special prefix followed by the expression prefix escapes it: only the first
			// character is dropped and the rest is kept as a literal.
			if (value.StartsWith(s_SpecialPrefix + s_ExpressionPrefix))
			{
				return new ScriptObjectValue {Value = value.Substring(1)};
			}
			return new ScriptObjectValue {Value = value};
		}
	}
}
