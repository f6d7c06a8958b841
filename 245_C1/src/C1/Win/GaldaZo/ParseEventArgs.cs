/*
 * Holds event data for one parse of input text: the text, the type it must become, the parsed
 * value and a success flag that starts true. A handler may replace the value, and the setter
 * coerces it to the destination type.
 */
using System;

namespace C1.Win.GaldaZo
{
	public class ParseEventArgs : System.EventArgs
	{
		private string text;
		private System.Type destinationType;
		private object parsedValue;
		private ErrorInfo errorInfo;
		private ParseInfo parseInfo;
		private IInputBehavior behavior;
		private bool succeeded = true;

		internal ParseEventArgs(string text, System.Type destinationType, object parsedValue, ErrorInfo errorInfo, ParseInfo parseInfo, IInputBehavior behavior)
		{
			this.text = text;
			this.destinationType = destinationType;
			this.parsedValue = parsedValue;
			this.errorInfo = errorInfo;
			this.parseInfo = parseInfo;
			this.behavior = behavior;
		}

		public string Text
		{
			get { return this.text; }
		}

		public System.Type DestinationType
		{
			get { return this.destinationType; }
		}

		public bool Succeeded
		{
			get { return this.succeeded;}
			set { this.succeeded = value; }
		}

		public object Value
		{
			get {	return this.parsedValue; }
			set
			{ 
				// Object != compares references, so a freshly boxed value equal to the current one
				// still passes and is stored or converted again.
				if (value != this.parsedValue)
				{
					if (TextHelper.IsNullOrDBNull(value))
					{
						this.parsedValue = System.DBNull.Value;
						return;
					}
					// An exact type match, or an object destination, keeps the value as given;
					// anything else, such as an int for a decimal destination, is converted using
					// the behavior's culture.
					if (value.GetType().Equals(this.destinationType) || this.destinationType.Equals(typeof(object)))
					{
						this.parsedValue = value;
						return;
					}
					this.parsedValue = TextHelper.ConvertValue(value, this.destinationType, this.behavior.GetCulture());
				}
			}
		}

		public ErrorInfo ErrorInfo
		{
			get { return this.errorInfo; }
		}

		public ParseInfo ParseInfo
		{
			get { return this.parseInfo; }
		}
	}
}
