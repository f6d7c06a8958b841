// A script variable (a named value, optionally constant). Taken from the older report engine's script engine (155_C1,
// C1.TalleRen.Util.ScriptEngine.ScriptValueWrapper); UserExpression reads and sets such variables.
#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
	internal class ScriptValueWrapper
	{
		// ** fields
		string _name;
		object _value;
		bool _const;
		bool _hasValue;

		// ** object model
		internal ScriptValueWrapper(string name)
		{
			_name = name;
			_value = null;
			_const = false;
			_hasValue = false;
		}
		internal ScriptValueWrapper(string name, object value)
		{
			_name = name;
			_value = value;
			_const = false;
			_hasValue = true;
		}
		public object Value
		{
			get 
			{
				// Reading a variable that was never assigned throws instead of returning null;
				// assigning null counts as a value.
				if (!_hasValue)
				{
					throw new ScriptException(Strings.ScriptEngineVariableNotInitialized, _name);
				}
				return _value;
			}
			set 
			{
				// A constant can be given its first value; only a later assignment throws. So a
				// constant created without a value is set once, then locked.
				if (_const && _hasValue)
				{
					throw new ScriptException(Strings.ScriptEngineCannotAssignNewValueToConstant, _name);
				}
				_value = value;
				_hasValue = true;
			}
		}
		public bool IsConstant
		{
			get { return _const; }
			set	{ _const = value; }
		}
		public override string ToString()
		{
			return _name;
		}
	}



}
