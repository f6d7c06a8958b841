using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Internal;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Contains information about an error that has occurred in the control.
	/// </summary>
	[TypeConverter(typeof(GenericExpandableConverter))]
	public class ErrorInfo
	{
		private bool				_beepOnError = false;
		private bool				_showErrorMessage = true;
		private string			_errorMessage = "";
		private string			_errorMessageCaption = "";
		private ErrorActionEnum	_errorAction = ErrorActionEnum.None;
		private bool				_canLoseFocus = false;
		private object			_valueOnError = DBNull.Value;
		private Type				_dataType = typeof(string);
		private SuperErrorProviderWrapper	_errorProvider = new SuperErrorProviderWrapper();
		private Exception			_innerException = null;
		private Control				_control = null;
		private IGaldaZoControl		_igaldaZoControl = null;

		internal ErrorInfo(Control control)
		{
			// The owner must also implement IGaldaZoControl, because ValueOnError conversions ask
			// it for the culture; a plain Control is rejected here rather than failing later.
			if ( !(control is IGaldaZoControl) )
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");

			_control = control;
			// Both fields hold the same object: one typed for the Control members, one for the
			// IGaldaZoControl members.
			_igaldaZoControl = (IGaldaZoControl)control;
		}

		/// <summary>This property defines whether the control beeps signaling an error.</summary>
		[C1Description("ErrorInfo.BeepOnError", "If True, the control beeps signaling an error. Default: False."), 
		DefaultValue(false), 
		RefreshProperties(RefreshProperties.Repaint), 
		Localizable(true)]
		public bool BeepOnError 
		{
			get { return _beepOnError; }
			set { _beepOnError = value; }
		}

		/// <summary>This property defines whether the control shows the standard error message.</summary>
		[C1Description("ErrorInfo.ShowErrorMessage", "If True (default), the standard error message is shown."), 
		DefaultValue(true), 
		RefreshProperties(RefreshProperties.Repaint), 
		Localizable(true)]
		public bool ShowErrorMessage 
		{
			get { return _showErrorMessage; }
			set { _showErrorMessage = value; }
		}

		/// <summary>Gets or sets the message shown in the standard Windows message box and/or in the exception.</summary>
		[C1Description("ErrorInfo.ErrorMessage", "Error message shown in the standard message box and/or in the exception."), 
		DefaultValue(""),
		RefreshProperties(RefreshProperties.Repaint), 
		Localizable(true)]
		public string ErrorMessage 
		{
			get { return _errorMessage; }
			// Null is stored as an empty string, so readers never see null and the empty default
			// still matches DefaultValue("").
			set { _errorMessage = value == null ? "" : value; }
		}

		/// <summary>Gets or sets the text to display in the title bar of the standard message box.</summary>
		[C1Description("ErrorInfo.ErrorMessageCaption", "The text to display in the title bar of the error message box."), 
		DefaultValue(""),
		RefreshProperties(RefreshProperties.Repaint), 
		Localizable(true)]
		public string ErrorMessageCaption 
		{
			get { return _errorMessageCaption; }
			// Same null-to-empty rule as ErrorMessage.
			set { _errorMessageCaption = value == null ? "" : value; }
		}

		/// <summary>Gets or sets the action performed on the control value when an error occurs.</summary>
		[C1Description("ErrorInfo.ErrorAction", "Enumerated value that determines what action is performed on the control value when an error occurs."), 
		DefaultValue(ErrorActionEnum.None),
		RefreshProperties(RefreshProperties.Repaint)]
		public ErrorActionEnum ErrorAction 
		{
			get { return _errorAction; }
			set { _errorAction = value; }
		}

		#region can lose focus

		/// <summary>Gets or sets a boolean value that determines if the control is allowed to lose focus after the error.</summary>
		[C1Description("ErrorInfo.CanLoseFocus", "Determines whether or not the control is allowed to lose focus after the error."), 
		DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint)]
		public bool CanLoseFocus
		{
			get { return _canLoseFocus; }
			set { _canLoseFocus = value; }
		}

		#endregion

		#region value on error

		/// <summary>This value is used to reset the control if ErrorAction = SetValueOnError.</summary>
		[C1Description("ErrorInfo.ValueOnError", "Value used to reset the control if ErrorAction = SetValueOnError."), 
		TypeConverter(typeof(MultitypeValueConverter)), 
		RefreshProperties(RefreshProperties.Repaint), 
		Editor(typeof(C1.Win.GaldaZo.Design.MultitypeArrayEditor), typeof(UITypeEditor)), 
		Localizable(true)]
		public object ValueOnError
		{
			get { return _valueOnError; }
			set
			{
				// This is a reference comparison, so a boxed value equal to the current one still
				// passes and is converted again.
				if ( value != _valueOnError ) 
				{
					// DBNull stays untyped and is never converted to the data type.
					if ( !Util.IsObjectDbNull(value) )
					{
						// A value already of the data type, or any value when the data type is
						// object, is stored as is; otherwise it is converted with the control's
						// culture, for example the string "5" becomes the int 5 when the data type
						// is int.
						if ( value.GetType().Equals(_dataType) || _dataType.Equals(typeof(object)) )
						{
							_valueOnError = value;
						}
						else
						{
							// If the conversion fails, whatever it raises reaches the caller and
							// the previous value is kept.
							_valueOnError = Util.ChangeType(value, _dataType, _igaldaZoControl.GetCultureInfo());
						}
					}
					else
					{
						_valueOnError = DBNull.Value;
					}
				}
			}
		}

		/// <summary>Returns whether or not to serialize ValueOnError.</summary>
		protected bool ShouldSerializeValueOnError()
		{
			// The designer writes ValueOnError only when it holds a real value; DBNull is the
			// default state.
			return !Util.IsObjectDbNull(_valueOnError);
		}

		/// <summary>Boolean property used to set the ValueOnError to DbNull (only necessary at design time).</summary>
		[C1Description("ErrorInfo.ValueOnErrorIsDbNull", "Boolean property used to set ValueOnError to DbNull (only necessary at design time)."), 
		DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ValueOnErrorIsDbNull
		{
			get { return Util.IsObjectDbNull(_valueOnError); }
			// Setting false does nothing, since there is no non-null value to restore; only true
			// has an effect.
			set { if (value) _valueOnError = DBNull.Value; }
		}

		#endregion

		/// <summary>Gets or sets an ErrorProvider object, used to indicate error state of a control</summary>
		[C1Description("ErrorInfo.ErrorProvider", "Gets or sets an ErrorProvider object used to indicate error state of the control."), 
		DefaultValue(null),
		RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(C1.Win.GaldaZo.Design.ErrorProviderConverter))]
		public ErrorProvider ErrorProvider
		{
			// The wrapper resolves the provider against this control, so the getter may depend on
			// the control's state.
			get { return _errorProvider.GetErrorProvider(_control); }
			set { _errorProvider.SetErrorProvider(value); }
		}

		/// <summary>Gets or sets an C1SuperErrorProvider object, used to indicate error state of a control</summary>
		[C1Description("ErrorInfo.SuperErrorProvider", "Gets or sets an C1SuperErrorProvider object used to indicate error state of the control."), 
		DefaultValue(null),
		C1Category("Behavior")]
		public System.ComponentModel.Component C1SuperErrorProvider
		{
			get { return _errorProvider.GetSuperErrorProvider(_control); }
			set { _errorProvider.SetSuperErrorProvider(value); }
		}

		/// <summary>
		/// Set only through SetInnerException; it is hidden from the designer and not serialized.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Exception InnerException
		{
			get { return _innerException; }
		}

		/// <summary>
		/// Changed only through SetDataType, which also converts ValueOnError to the new type.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type DataType
		{
			get { return _dataType; }
		}

		#region IInheritable

		/// <summary>
		/// Resets all the properties to their default values.
		/// </summary>
		public void Reset()
		{
			// Every field restored here must match the initializer and DefaultValue above, or the
			// designer shows reset properties as modified; _dataType, _innerException and the
			// owner control are left alone.
			_beepOnError = false;
			_showErrorMessage = true;
			_errorMessage = "";
			_errorMessageCaption = "";
			_errorAction  =ErrorActionEnum.None;
			_canLoseFocus = false;
			_valueOnError = DBNull.Value;
			// A new wrapper drops both the ErrorProvider and the C1SuperErrorProvider links.
			_errorProvider = new SuperErrorProviderWrapper();
		}

		/// <summary>
		/// Creates a copy of this instance of ErrorInfo
		/// </summary>
		/// <returns>A copy of this instance of ErrorInfo</returns>
		internal ErrorInfo Clone()
		{
			// The copy shares the same provider wrapper and, for reference types, the same
			// ValueOnError object, so a change made through the wrapper shows in both; the inner
			// exception is not copied.
			return new ErrorInfo(_control)
				{
					_beepOnError = _beepOnError, 
					_showErrorMessage = _showErrorMessage,
					_errorMessage = _errorMessage,
					_errorMessageCaption = _errorMessageCaption,
					_errorAction = _errorAction,
					_canLoseFocus = _canLoseFocus,
					_valueOnError = _valueOnError,
					_errorProvider = _errorProvider,
					_dataType	= _dataType
				};
		}

		internal void SetDataType(Type dataType) 
		{
			if ( dataType!=_dataType )
			{
				// When the new type is object any value fits, so no conversion is needed; DBNull
				// is never converted.
				if ( !Util.IsObjectDbNull(_valueOnError) && !dataType.Equals(typeof(object)) )
				{
					try
					{ 
						// The conversion uses the old value and runs before _dataType changes, so
						// a failure leaves the type change still applied.
						_valueOnError = Util.ChangeType(_valueOnError, dataType, _igaldaZoControl.GetCultureInfo());
					}
					catch (Exception)
					{
						// A value that cannot be converted is dropped to DBNull and the user is
						// told with a message box, so this can show UI, including at design time.
						_valueOnError = DBNull.Value;
						MessageBox.Show(GaldaZoStrings.errValueOnErrorSetToDbNull, GaldaZoStrings.errValueOnErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
				// Assigned after the conversion so the new type is recorded whether or not the old
				// value survived.
				_dataType = dataType;
			}
		}

		internal void SetInnerException(Exception innerException)
		{
			_innerException = innerException;
		}

		/// <summary>
		/// Gives internal callers the owner without exposing it as a public property.
		/// </summary>
		internal Control GetControl()
		{
			return _control;
		}

		/// <summary>
		/// Gives access to the wrapper itself, which holds both provider kinds, not just one
		/// resolved provider.
		/// </summary>
		internal SuperErrorProviderWrapper ErrorProviderWrapper
		{
			get { return _errorProvider; }
		}

		#endregion IInheritable
	}

	/// <summary>
	/// Provides data for FormatError events.
	/// </summary>
	public class FormatErrorEventArgs : EventArgs
	{
		private object	_value;
		private FormatTargetEnum _target;
		private string	_text;
		private string	_errorMessage;
		private FormatInfo _formatInfo;

		/// <summary>
		/// The constructor takes formatInfo before text, but stores each argument in its own field,
		/// so the order does not matter.
		/// </summary>
		internal FormatErrorEventArgs(object value, FormatTargetEnum target, string text, FormatInfo formatInfo, string errorMessage)
		{
			_value = value;
			_target = target;
			_formatInfo = formatInfo;
			_text = text;
			_errorMessage = errorMessage;
		}

		public object Value
		{
			get { return _value; }
		}

		public FormatTargetEnum Target
		{
			get { return _target; }
		}

		/// <summary>
		/// A handler can replace Text, for example with a corrected string, and the raiser can read
		/// it back.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public FormatInfo FormatInfo
		{
			get { return _formatInfo; }
		}

		/// <summary>
		/// A handler can replace ErrorMessage to change the reported message.
		/// </summary>
		public string ErrorMessage
		{
			get { return _errorMessage; }
			set { _errorMessage = value; }
		}
	}

	/// <summary>
	/// Provides data for ValidationError events.
	/// </summary>
	public class ValidationErrorEventArgs : EventArgs
	{
		private ErrorReasonEnum	_reason;
		private string	_text;
		private object _value;
		private ErrorInfo _errorInfo;

		internal ValidationErrorEventArgs(ErrorReasonEnum reason, string text, object value, ErrorInfo errorInfo)
		{
			_reason = reason;
			_text = text;
			_value = value;
			_errorInfo = errorInfo;
		}

		public ErrorReasonEnum Reason
		{
			get { return _reason; }
		}

		public string Text
		{
			get { return _text; }
		}

		public object Value
		{
			get { return _value; }
		}

		public ErrorInfo ErrorInfo
		{
			get { return _errorInfo; }
		}
	}

	/// <summary>
	/// The exception that is thrown when ErrorAction = <see cref="C1.Win.GaldaZo.ErrorActionEnum.ThrowException"/>.
	/// Use Reason to determine whether the exception was thrown because
	/// the control had text that did not match the input mask (GotMismatch),
	/// had an invalid date (GotInvalidDate), had a value smaller than the 
	/// minimum (GotUnderflow) or larger than the maximum (GotOverflow).
	/// </summary>
	[Serializable()]
	public class ValidationException : System.ApplicationException
	{
		private object _sender;
		private string _text;
		private object _value;
		private ErrorReasonEnum	_reason;

		/// <summary>
		/// Only library code can set Sender, Text and Value; the public constructors leave them
		/// null and Reason NoErrors.
		/// </summary>
		internal ValidationException(object sender, ErrorReasonEnum reason, string text, object value, string message, Exception innerException) :
			base(message, innerException)
		{
			_sender = sender;
			_reason = reason;
			_text = text;
			_value = value;
		}
		
		/// <summary>Initializes a new instance of the 
		/// <see cref='C1.Win.GaldaZo.ValidationException'/> class.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException() 
		{
			// The public constructors carry no validation data, so Reason is NoErrors.
			_reason = ErrorReasonEnum.NoErrors;
		}

		/// <summary>Initializes a new instance of the 
		/// <see cref='C1.Win.GaldaZo.ValidationException'/> class with a specified
		/// error message.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException(string message) : 
			base(message) 
		{
			_reason = ErrorReasonEnum.NoErrors;
		}
		
		/// <summary>Initializes a new instance of the 
		/// <see cref='C1.Win.GaldaZo.ValidationException'/> class with a specified 
		/// error message and a reference to the inner exception that is the cause of
		/// this exception.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ValidationException(string message, Exception innerException) : 
			base(message, innerException) 
		{
			_reason = ErrorReasonEnum.NoErrors;
		}

		/// <summary>Initializes a new instance of the 
		/// <see cref='C1.Win.GaldaZo.ValidationException'/> class with serialized data.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected ValidationException(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context) : 
			base(info, context) 
		{
			// Only the base message and inner exception come back from serialized data; Sender,
			// Text, Value and Reason are not stored, so Reason is NoErrors after deserialization.
			_reason = ErrorReasonEnum.NoErrors;
		}

		public object Sender
		{
			get { return _sender; }
		}

		public ErrorReasonEnum Reason
		{
			get { return _reason; }
		}

		public string Text
		{
			get { return _text; }
		}

		public object Value
		{
			get { return _value; }
		}
	}

	/// <summary>
	/// The exception that is thrown when there is a problem writing to databound control.
	/// </summary>
	[Serializable()]
	public class DataSourceException : System.ApplicationException
	{
		private object _sender;
		private object _value;

		/// <summary>
		/// Only library code fills Sender and Value; the public constructors leave both null.
		/// </summary>
		internal DataSourceException(object sender, object value, string message, Exception innerException) :
			base(message, innerException)
		{
			_sender = sender;
			_value = value;
		}
		
		/// <summary>
		/// Initializes a new instance of the C1.Win.GaldaZo.DataSourceException class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException() {}

		/// <summary>
		/// Initializes a new instance of the C1.Win.GaldaZo.DataSourceException class with a specified error message.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException(string message) : base(message) {}
		
		/// <summary>
		/// Initializes a new instance of the C1.Win.GaldaZo.DataSourceException class with a specified error message and a reference to the inner exception
		/// that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, 
		/// the current exception is raised in a catch block that handles the inner exception.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException(string message, Exception innerException) : base(message, innerException) {}

		/// <summary>
		/// Initializes a new instance of the C1.Win.GaldaZo.DataSourceException class with serialized data.
		/// </summary>
		/// <param name="info">The SerializationInfo  that holds the serialized object data about the exception being thrown.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DataSourceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

		public object Sender
		{
			get { return _sender; }
		}

		public object Value
		{
			get { return _value; }
		}
	}
}
