using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

using C1.Win.GaldaZo.Internal;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	#region ErrorInfo	
	/// <summary>
	/// Use this class to specify error behavior of the C1MaskedEdit control.
	/// You can set the behavior by displaying standard message boxes,
	/// beeping the system bell and/or setting minimum/maximum value. 
	/// </summary>    
	[TypeConverter(typeof(GenericExpandableConverter))]
	public class ErrorInfo
	{
		private bool			_beepOnError;		
		private bool			_showErrorMessage = true;
		private string			_errorMessage = "";
		private string			_errorMessageCaption = "";
		
		private ErrorActionEnum _errorAction;
		private bool			_canLoseFocus;
		private object			_valueOnError = DBNull.Value;
        
		private System.Exception _innerException;

		private Type			_dataType = typeof(string);
		private Control			_control;
		private IGaldaZoControl	_galdaZoControl;		
		private SuperErrorProviderWrapper	_errorProvider = new SuperErrorProviderWrapper();
        
		internal ErrorInfo(Control control)
		{
			// The owning control must implement IGaldaZoControl, because ValueOnError conversions
			// read its culture through that interface; any other control is rejected here, before
			// any field is set.
			if (!(control is IGaldaZoControl)) 
			{
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			}

			_control = control;
			_galdaZoControl = (IGaldaZoControl)control;
		}

		#region Public Properties

		/// <summary>        
		/// If true, the masked edit control beeps when the value is in error or an invalid character is
		/// input. Default: false.
		/// </summary>
		[C1Description("ErrorInfo.BeepOnError", "If True, the control beeps signaling an error. Default: False.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool BeepOnError
		{
			get { return _beepOnError; }
			set	{ _beepOnError = value; }
		}

		/// <summary>
		/// If True (default), the standard error message is shown.
		/// </summary>
		[C1Description("ErrorInfo.ShowErrorMessage", "If True (default), the standard error message is shown.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool ShowErrorMessage
		{
			get { return _showErrorMessage; }
			set	{ _showErrorMessage = value; }
		}
		
		/// <summary>
		/// Error message shown in the standard message box and/or in the exception.
		/// </summary>
		[C1Description("ErrorInfo.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string ErrorMessage
		{
			get { return _errorMessage; }
			set { _errorMessage = (value != null ? value : ""); }
		}

		/// <summary>
		/// The text to display in the title bar of the error message box.
		/// </summary>
		[C1Description("ErrorInfo.ErrorMessageCaption", "The text to display in the title bar of the error message box.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string ErrorMessageCaption
		{
			get { return _errorMessageCaption; }
			set { _errorMessageCaption = (value != null ? value : ""); }
		}
		
		/// <summary>
		/// Enumerated value that determines what action is performed on
		/// the control value when an error occurs.
		/// </summary>
		[C1Description("ErrorInfo.ErrorAction", "Enumerated value that determines what action is performed on the control value when an error occurs.")]
		[DefaultValue(ErrorActionEnum.None)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ErrorActionEnum ErrorAction 
		{ 
			get { return _errorAction; }
			set { _errorAction = value; }
		}

		/// <summary>
		/// Determines whether or not the control is allowed to lose focus
		/// after the error. Works only if the ErrorAction is set to SetValueOnError
		/// or ResetValue.
		/// </summary>
		[C1Description("ErrorInfo.CanLoseFocus", "Determines whether or not the control is allowed to lose focus after the error. Works only if the ErrorAction is set to SetValueOnError or ResetValue.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool CanLoseFocus
		{
			get { return _canLoseFocus; }
			set { _canLoseFocus = value; }
		}

		/// <summary>
		/// Value used to reset the control if ErrorAction = SetValueOnError.
		/// </summary>
		[C1Description("ErrorInfo.ValueOnError", "Value used to reset the control if ErrorAction = SetValueOnError.")]
		[Editor(typeof(MultitypeValueEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(MultitypeValueConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public object ValueOnError
		{
			get { return _valueOnError; }
			set
			{ 
				// This is a reference comparison, so a boxed value equal to the current one still
				// passes and is converted or stored again.
				if (value != _valueOnError)
				{
					// DBNull is kept as is and never converted, so a null-like value survives any
					// DataType.
					if (!Util.IsObjectDbNull(value)) 
					{
						// A value already of DataType, or any value when DataType is object, is
						// stored unchanged; otherwise it is converted with the control's culture,
						// and a failed conversion throws out of this setter with the old value
						// kept.
						if ((value.GetType().Equals(_dataType)) || (_dataType.Equals(typeof(object)))) 
						{
							_valueOnError = value;
						}
						else 
						{
							_valueOnError = Util.ChangeType(value, _dataType, _galdaZoControl.GetCultureInfo());
						}
					}
					else 
					{
						_valueOnError = DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the ValueOnError property should be persisted.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeValueOnError()
		{			
			// DBNull is the default, so only a real fallback value is written by the designer.
			return !Util.IsObjectDbNull(_valueOnError);
		}

		/// <summary>
		/// Boolean property used to set ValueOnError to DbNull (only
		/// necessary at design time).
		/// </summary>
		[C1Description("ErrorInfo.ValueOnErrorIsDbNull", "Boolean property used to set ValueOnError to DbNull (only necessary at design time).")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ValueOnErrorIsDbNull
		{
			get { return Util.IsObjectDbNull(_valueOnError); }
			set
			{
				// Setting false does nothing: there is no value to return to, so only true has an
				// effect.
				if (value)
				{
					_valueOnError = DBNull.Value;
				}
			}
		}
    
		/// <summary>
		/// Gets or sets an ErrorProvider object used to indicate error state of the control.
		/// </summary>
		[C1Description("ErrorInfo.ErrorProvider", "Gets or sets an ErrorProvider object used to indicate error state of the control.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(ErrorProviderConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Windows.Forms.ErrorProvider ErrorProvider
		{
			// The wrapper resolves the provider against the owning control, which is why the
			// getter passes it in.
			get { return _errorProvider.GetErrorProvider(_control); }
			set { _errorProvider.SetErrorProvider(value); }
		}
	
		/// <summary>
		/// Gets or sets an C1SuperErrorProvider object used to indicate error state of the control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ErrorInfo.SuperErrorProvider", "Gets or sets an C1SuperErrorProvider object used to indicate error state of the control.")]
		[DefaultValue(null)]
		public System.ComponentModel.Component C1SuperErrorProvider
		{
			get { return _errorProvider.GetSuperErrorProvider(_control); }
			set { _errorProvider.SetSuperErrorProvider(value); }
		}

		#endregion

		#region Hidden Properties

		/// <summary>
		/// Returns the source exception.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Exception InnerException 
		{ 
			get { return _innerException; }
		}

		/// <summary>
		/// Returns Type used to store the value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type DataType
		{ 
			get { return _dataType; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Resets properties to their default values.
		/// </summary>
		public void Reset()
		{			
			_beepOnError = false;
			_showErrorMessage = true;
			_errorMessage = "";
			_errorMessageCaption = "";
			_errorAction = ErrorActionEnum.None;
			_canLoseFocus = false;
			_valueOnError = DBNull.Value;
			// A fresh wrapper drops any assigned ErrorProvider or C1SuperErrorProvider; DataType,
			// the control and InnerException are left as they are.
			_errorProvider = new SuperErrorProviderWrapper();
		}

		#endregion

		#region Internal Methods

		// create a copy of this object
		internal ErrorInfo Clone()
		{
			// The copy shares the error provider wrapper with this instance rather than getting
			// its own, so provider changes made through one are seen by the other. InnerException
			// is not copied.
			ErrorInfo c = new ErrorInfo(_control);
			c._beepOnError = _beepOnError;
			c._showErrorMessage = _showErrorMessage;
			c._errorMessage = _errorMessage;
			c._errorMessageCaption = _errorMessageCaption;
			c._errorAction = _errorAction;
			c._canLoseFocus = _canLoseFocus;
			c._valueOnError = _valueOnError;
			c._errorProvider = _errorProvider;
			c._dataType = _dataType;

			return c;
		}
				
		internal void SetDataType(Type dataType)
		{
			// The current fallback value is converted to the new type before DataType changes, so
			// ValueOnError always matches DataType or is DBNull.
			if (dataType != _dataType)
			{
				// With a target type of object no conversion is needed, since any value is
				// accepted.
				if ((!Util.IsObjectDbNull(_valueOnError)) && (!dataType.Equals(typeof(object))))
				{
					try 
					{
						_valueOnError = Util.ChangeType(_valueOnError, dataType, _galdaZoControl.GetCultureInfo());
					} 
					catch (Exception)
					{
						_valueOnError = DBNull.Value;
						MessageBox.Show(GaldaZoStrings.errValueOnErrorSetToDbNull, GaldaZoStrings.errValueOnErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				// Assigned after the conversion so the setter's type check compares against the
				// new type from here on.
				_dataType = dataType;
			}
		}

		internal void SetInnerException(System.Exception innerException)
		{
			_innerException = innerException;
		}

		internal Control GetControl()
		{
			return _control; 
		}

		internal SuperErrorProviderWrapper ErrorProviderWrapper
		{
			get { return _errorProvider; }
		}
		
		#endregion
	}
	#endregion
}
