using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Provides data for custom parsing of the user's input.
	/// </summary>
	public class ParseEventArgs : EventArgs
	{
		private String         _text;
		private Type           _destinationType;
		private Object         _value;
		private ErrorInfo      _errorInfo;
		private ParseInfo	   _parseInfo;
		private IGaldaZoControl _galdaZoControl;
		private bool           _succeeded = true; 

        /// <summary>
        /// Succeeded starts true, so a handler that does not change it reports success.
        /// </summary>
        internal ParseEventArgs(
			String text, Type destinationType, 
			object value, 
			ErrorInfo errorInfo,
			ParseInfo parseInfo, IGaldaZoControl galdaZoControl)
		{
			_text = text;
			_destinationType = destinationType;
			_value = value;
			_errorInfo = errorInfo;
			_parseInfo=parseInfo;
            _galdaZoControl = galdaZoControl;
		}

		/// <summary>
		/// The user's input.
		/// </summary>
		public String Text
		{
			get	{ return _text; }
		}

		/// <summary>
		/// Returns <b>System.Type</b> being requested for resulting convert.
		/// </summary>
		public Type DestinationType
		{
			get { return _destinationType; }
		}

		/// <summary>
		/// Sets or gets the ParseEvent result.
		/// Indicates whether the parsing has succeeded or not. If can parse/convert, set it to 'true'.
		/// If can't parse/convert, set it to 'false'. The default value is 'true'.
		/// </summary>
		public bool Succeeded
		{
			get	{ return _succeeded; }
			set	{ _succeeded = value; }
		}

		/// <summary>
		/// On entry sets the calculated value of the requested type. On exit you
		/// may conigure the parsed value according to your requrements.
		/// 
		/// This is an output parameter.
		/// </summary>
		public object Value
		{
			get	{ return _value; }
			set 
			{
				// The value is only converted when it differs by reference from the current one;
				// when the same object is set again nothing happens.
				if (value!=_value)
				{
					// Null and DBNull are both stored as DBNull.Value, so a handler reads DBNull,
					// never null.
					if (!Util.IsObjectDbNull(value))
					{
   						// A value that already has the destination type, or any value when the
   						// destination is object, is stored as it is; anything else is converted
   						// with the control's culture, and that conversion may throw.
   						if (value.GetType().Equals(_destinationType) || _destinationType.Equals(typeof(object)))
                            _value=value;
						else
                            _value=Util.ChangeType(value,_destinationType,_galdaZoControl.GetCultureInfo());
					}
					else
						_value=DBNull.Value;
				}
			}
		}
		/// <summary>
		/// Gets the error information used when parsing fails.
		/// </summary>
		public ErrorInfo ErrorInfo
		{
			get {return _errorInfo;}
		}
		/// <summary>
		/// Gets the parsing settings.
		/// </summary>
		public ParseInfo ParseInfo
		{
			get {return _parseInfo;}
		}
	}
}
