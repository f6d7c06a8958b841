using System;
using System.Linq;
#if WINFORMS
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor;
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document;
using C1.Xaml.FlexReport.ScriptEngine;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Represents an object that provides values to some option in the report,
	/// processing an expression to compute results for the report options.
	/// </summary>
	/// <typeparam name="T">Type of object to provide.</typeparam>
	public abstract class ScriptValue<T> : IC1Serializable, IScriptValue, IReadonlyScriptValue
	{
		private IScriptContextProvider _owner;
		/// <summary>
		/// An expression value is computed lazily; _hasValue false means Value must call Calculate
		/// before returning.
		/// </summary>
		private bool _isExpression;
		private bool _hasValue;
		private string _expression;
		private ExpressionInfo _compiledExpression;
		/// <summary>
		/// Set after a parse returns null so the same bad expression is not reparsed on every read;
		/// it yields default(T) until the expression changes or Deinit runs.
		/// </summary>
		private bool _compilationFailed;
		internal T _value;

		/// <summary>
		/// A string starting with "=" is treated as an expression; "'" escapes a literal that
		/// itself starts with "=".
		/// </summary>
		internal static string s_ExpressionPrefix = "=";
		internal static string s_SpecialPrefix = "'";

		internal ScriptValue()
		{
			_isExpression = false;
			_hasValue = true;
			_value = default(T);
		}

		void OnChanged()
		{
			if (_owner != null)
			{
				_owner.OnChanged(this);
			}
		}

		internal abstract string ValueToString(T value);
		/// <summary>
		/// The default cast throws when the evaluated result is not exactly T; subclasses override
		/// it to convert.
		/// </summary>
		internal virtual T ObjectToValue(object value)
		{
			return (T)value;
		}

		internal bool IsParameterReferenced(ReportParameter rp)
		{
			return _isExpression && StringParser.ContainsIdent(_expression, rp.Name);
		}

		internal void Deinit()
		{
			ResetValue();
			_compiledExpression = null;
			_compilationFailed = false;
		}

		/// <summary>
		/// Constant values are untouched; only expression results are dropped. A compiled
		/// expression is kept unless it depends on two-pass identifiers.
		/// </summary>
		internal void ResetValue()
		{
			if (_isExpression)
			{
				_hasValue = false;
				_value = default(T);

				if (DependOnTwoPassIdentifiers)
					_compiledExpression = null;
			}
		}

		/// <summary>
		/// Gets or sets the object that provides the script context for this value.
		/// </summary>
		internal IScriptContextProvider Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the property depends on a two-pass identifiers.
		/// </summary>
		internal bool DependOnTwoPassIdentifiers
		{
			get { return _compiledExpression != null && _compiledExpression.DependOnTwoPassIdentifiers; }
		}

		/// <summary>
		/// Gets a compiled expression.
		/// </summary>
#if WINFORMS
		internal C1.Win.FlexReport.ScriptEngine.Expression CompiledExpression
#else
		internal C1.Xaml.FlexReport.ScriptEngine.Expression CompiledExpression
#endif
		{
			// Throws NullReferenceException if called before the expression has been compiled.
			get { return _compiledExpression.Expression; }
		}

		internal void Clear()
		{
			_expression = null;
			_compiledExpression = null;
			_compilationFailed = false;

			_isExpression = false;
			_hasValue = true;
			_value = default(T);
		}

		internal bool SetProp(ScriptValue<T> value)
		{
			if (value == null)
				throw new ArgumentException();
			// Equals is not overridden here, so this is reference equality unless a subclass
			// changes it.
			if (this.Equals(value))
				return false;
			AssignFrom(value);
			return true;
		}

		internal bool ShouldSerialize()
		{
			return ShouldSerialize(default(T));
		}

		internal bool ShouldSerialize(T defValue)
		{
			if (!_isExpression)
				return ShouldSerializeValue(defValue);

			return !string.IsNullOrEmpty(_expression);
		}

		internal const string c_propExpression = "Expression";
		internal const string c_propValue = "Value";

		internal abstract bool ShouldSerializeValue(T defValue);
		internal abstract void SerializeValue(C1WriterBase writer);

		internal abstract T DeserializeValue(C1ReaderBase reader);

		internal void Calculate()
		{
			// Without an owner there is no script context, so the value falls back to default(T)
			// instead of throwing.
			if (_owner == null || string.IsNullOrEmpty(_expression))
				_value = default(T);
			else if (_compilationFailed)
				_value = default(T);
			else
			{
				// Expressions with two-pass identifiers are reparsed each time, since their parse
				// depends on the current pass.
				if (_compiledExpression == null || _compiledExpression.DependOnTwoPassIdentifiers)
				{
					_compiledExpression = _owner.ScriptContext.Parse(_expression);
					if (_compiledExpression == null)
					{
						_compilationFailed = true;
						_value = default(T);
						_hasValue = true;
						return;
					}
				}

				object result;
				// default(T) is passed as the fallback result of the evaluation.
				_owner.ScriptContext.Evaluate(_compiledExpression.Expression, default(T), out result);
				_value = ObjectToValue(result);
			}
			_hasValue = true;
		}

		/// <summary>
		/// Copies values of P<see cref="ScriptValue{T}"/> object passed as a source to current one.
		/// </summary>
		/// <param name="source">P<see cref="ScriptValue{T}"/> object to get values from.</param>
		public void AssignFrom(ScriptValue<T> source)
		{
			_isExpression = source._isExpression;
			_hasValue = source._hasValue;
			_expression = source._expression;
			_compilationFailed = source._compilationFailed;
			_value = source._value;

			// The compiled form is not shared; the copy recompiles on first use.
			_compiledExpression = null;
		}

		/// <inheritdoc />
		public override string ToString()
		{
			if (!_isExpression)
				return ValueToString(_value);
			// Expressions round-trip with the "=" prefix, e.g. expression "1+1" gives "=1+1".
			return s_ExpressionPrefix + _expression;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance represents a string that contains an expression (true) or a value (false).
		/// </summary>
		public bool IsExpression
		{
			get { return _isExpression; }
			set
			{
				if (_isExpression == value)
					return;
				_isExpression = value;
				if (_isExpression)
				{
					// Switching to expression mode drops the constant, so the next read evaluates
					// the expression.
					_value = default(T);
					_hasValue = false;
				}
				OnChanged();
			}
		}

		/// <summary>
		/// Gets or sets the expression processed by this object.
		/// </summary>
		public string Expression
		{
			get { return _expression; }
			set
			{
				if (_expression == value)
					return;

				// Setting an expression always switches to expression mode and clears any cached
				// compile or failure.
				_expression = value;
				_compiledExpression = null;
				_compilationFailed = false;
				_hasValue = false;
				_isExpression = true;
				_value = default(T);
				OnChanged();
			}
		}

		/// <summary>
		/// Gets or sets the value of the P<see cref="IsExpression"/> property is set to <c>false</c>.
		/// </summary>
		/// <remarks>
		/// If the <see cref="IsExpression"/> property is <c>true</c> then calculation
		/// against the expression (<see cref="Expression"/>) take place and the value of the property is the result of the calculation.
		/// If <see cref="IsExpression"/> is <c>false</c>, the value is returned as it was set:
		/// <list type="bullet">
		/// <item>
		/// <description>
		/// 'ushort' value can be retrieved via P<see cref="UInt16ScriptValue"/> class instance.
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// 'float' value can be retrieved via P<see cref="SingleScriptValue"/> class instance.
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// 'bool' value can be retrieved via P<see cref="BooleanScriptValue"/> class instance.
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// P<see cref="ScriptStringValue"/> class instance is used for 'string' value retrieving.
		/// </description>
		/// </item>
		/// </list>
		/// </remarks>
		public T Value
		{
			get
			{
				if (!_hasValue)
					Calculate();
				return _value;
			}
			set
			{
				// Equal constants are ignored, but assigning any value while in expression mode
				// always switches back to constant mode.
				if (!_isExpression && Utils.AreObjectsEqual(_value, value))
					return;

				_hasValue = true;
				_isExpression = false;
				_value = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Gets a string representation of the value of the P<see cref="Value"/> property.
		/// </summary>
		public string ValueAsString
		{
			get { return ValueToString(Value); }
		}

		/// <summary>
		/// Returns string representation value of particular <see cref="ScriptValue{T}"/>.
		/// </summary>
		/// <param name="value">The <see cref="ScriptValue{T}"/> to convert to <see cref="String"/>.</param>
		public static implicit operator string(ScriptValue<T> value)
		{
			return value.ToString();
		}

		#region Serialization
		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			// Exactly one of the expression or the value is written, which is what Deserialize
			// relies on when reading a single first property.
			if (_isExpression)
				writer.WriteString(c_propExpression, _expression);
			else
				SerializeValue(writer);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			if (!reader.ReadProp())
				return;

			// Only the first property decides the mode; anything other than the expression
			// property is read as the value.
			if (reader.PropName == c_propExpression) //expression should be in the first prop if it presents
			{
				_expression = reader.ReadString();
				_isExpression = true;
				_hasValue = false;
				_value = default(T);
			}
			else
			{
				_value = DeserializeValue(reader);
				_isExpression = false;
				_hasValue = true;
				_expression = null;
			}

			_compiledExpression = null;
			_compilationFailed = false;
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}

		void IScriptValue.SetValue(object value, ScriptEngine.ScriptEngine scriptEngine)
		{
			string s = value as string;
			// Only a string whose first character is "=" becomes an expression; the "'" escape is
			// not handled here.
			if (!string.IsNullOrEmpty(s) && s.StartsWith(s_ExpressionPrefix))
				Expression = s.Substring(1);
			else
				Value = ObjectToValue(value);
		}

		object IReadonlyScriptValue.GetValue()
		{
			return Value;
		}
		#endregion
	}

	/// <summary>this class is use for bypass .NET XmlSerializer requirement for parameterless constructor.</summary>
	public class ScriptStringValue : ScriptValue<string>
	{
		internal override string ValueToString(string value)
		{
			if (string.IsNullOrEmpty(value))
				return value;
			// Prefixes "'" to constants starting with "=" so that ToString output is not reread as
			// an expression, e.g. "=5" becomes "'=5".
			if (value.StartsWith(ScriptValue<string>.s_ExpressionPrefix))
				return ScriptValue<string>.s_SpecialPrefix + value;
			return value;
		}

		internal override string ObjectToValue(object value)
		{
			return (value == null) ? null : value.ToString();
		}

		internal override bool ShouldSerializeValue(string defValue)
		{
			// With an empty default, null and "" count as the same, so neither is written.
			if (string.IsNullOrEmpty(defValue))
				return !string.IsNullOrEmpty(_value);
			return _value != defValue;
		}

		internal override void SerializeValue(C1WriterBase writer)
		{
			writer.WriteString(c_propValue, _value);
		}

		internal override string DeserializeValue(C1ReaderBase reader)
		{
			return reader.ReadString();
		}

		/// <summary>
		/// Returns a L<see cref="ScriptStringValue"/> instance with expression or value set.
		/// </summary>
		/// <param name="value">An expression or a constant string value.</param>
		/// <example>
		/// The explicitly defined type conversion operator returns <see cref="ScriptStringValue"/> instance
		/// to allow the following code:
		/// <code lang="C#">
		/// report.ReportInfo.Author = "Sample Author"; //assign string value to Author
		/// report.ReportInfo.Author = "=FormatName(FirstName, LastName)"; //assign expression to Author
		/// report.ReportInfo.Author = "'=1 + 1"; //assign string value '=1 + 1' to Author (because it starts with Expression prefix '=')
		/// </code>
		/// <code lang="Visual Basic">
		/// report.ReportInfo.Author = "Sample Author"; 'assign string value to Author
		/// report.ReportInfo.Author = "=FormatName(FirstName, LastName)"; 'assign expression to Author
		/// report.ReportInfo.Author = "'=1 + 1"; 'assign string value '=1 + 1' to Author (because it starts with Expression prefix '=')
		/// </code>
		/// </example>
		public static implicit operator ScriptStringValue(string value)
		{
			if (string.IsNullOrEmpty(value))
				return new ScriptStringValue();
			// "=" is checked before the "'=" escape; "'=1" becomes the constant "=1", while "'abc"
			// stays "'abc" unchanged.
			if (value.StartsWith(ScriptValue<string>.s_ExpressionPrefix))
				return new ScriptStringValue() { Expression = value.Substring(1) };
			if (value.StartsWith(ScriptValue<string>.s_SpecialPrefix + ScriptValue<string>.s_ExpressionPrefix))
				return new ScriptStringValue() { Value = value.Substring(1) };
			return new ScriptStringValue() { Value = value };
		}
	}
}
