/*
 * Carries one parse attempt's text, target type, result value and error and parse details to event
 * handlers, which can mark the parse failed or replace the value. Succeeded starts true, and
 * assigned values are normalized to DestinationType.
 */
using System;
namespace C1.Win.GaldaZo
{
	public class ParseEventArgs : EventArgs
	{
		private string _text;
		private Type _destinationType;
		private bool _succeeded = true;
		private object _value;
		private ErrorInfo _errorInfo;
		private ParseInfo _parseInfo;
		private NumericEditHost _owner;
		internal ParseEventArgs(string text, Type destinationType, object value, ErrorInfo errorInfo, ParseInfo parseInfo, NumericEditHost owner)
		{
			this._text = text;
			this._destinationType = destinationType;
			this._value = value;
			this._errorInfo = errorInfo;
			this._parseInfo = parseInfo;
			this._owner = owner;
		}
		public string Text
		{
			get
			{
				return this._text;
			}
		}
		public Type DestinationType
		{
			get
			{
				return this._destinationType;
			}
		}
		public bool Succeeded
		{
			get
			{
				return this._succeeded;
			}
			set
			{
				this._succeeded = value;
			}
		}
		public object Value
		{
			get
			{
				return this._value;
			}
			set
			{
				// Reference comparison on object: reassigning the same instance does nothing,
				// while an equal but separately boxed value is still normalized.
				if (value != this._value)
				{
					// Values this check accepts are stored as DBNull.Value.
					if (StringHelper.IsNullOrDBNull(value))
					{
						this._value = DBNull.Value;
					}
					else
					{
						// Only an exact type match, or an object destination, is stored unchanged;
						// an int assigned for a decimal destination goes to ConvertStrict.
						if (value.GetType().Equals(this._destinationType) || this._destinationType.Equals(typeof(object)))
						{
							this._value = value;
						}
						else
						{
							// Needs a non-null owner, since the conversion uses the owner's
							// calendar type.
							this._value = StringHelper.ConvertStrict(value, this._destinationType, this._owner.GetCalendarType());
						}
					}
				}
			}
		}
		public ErrorInfo ErrorInfo
		{
			get
			{
				return this._errorInfo;
			}
		}
		public ParseInfo ParseInfo
		{
			get
			{
				return this._parseInfo;
			}
		}
	}
}
