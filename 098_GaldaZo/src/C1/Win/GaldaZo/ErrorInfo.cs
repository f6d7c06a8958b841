namespace C1.Win.GaldaZo
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Design = C1.Win.GaldaZo.Design;
	using C1.Win.GaldaZo.Localization;

	#region ErrorInfo

	/// <summary>
	/// Specifies the error handling.
	/// </summary>
	[TypeConverter(typeof(Design.GenericExpandableConverter))]
	public class ErrorInfo 
	{
		#region fields
		private bool _beepOnError=false;
		private bool _showErrorMessage=true;
		private string _errorMessage="";
		private string _errorMessageCaption="";
		private ErrorActionEnum _errorAction;
		private bool _canLoseFocus;
		private object _valueOnError=DBNull.Value;
		private Type _type=typeof(string);
		private ErrorProviderWrapper _errorProviderInfo=new ErrorProviderWrapper();

		// internals
		private Exception _ex;
		private Control _ctrl;
		private NumericEditHost _igaldazo;
		#endregion

		#region ctor
		/// <summary>
		/// Creates a new instance of the ErrorInfo object.
		/// </summary>
		internal ErrorInfo(Control control)
		{
			// The control must be a NumericEditHost, because the value conversion below asks it
			// for the culture.
			if(!(control is NumericEditHost))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");

			_ctrl=control;
			_igaldazo=(NumericEditHost)control;
		}
		#endregion

		#region properties
		/// <summary>
		/// Determines if the control must beep if an error occurs.
		/// </summary>
		[C1Description("ErrorInfo.BeepOnError", "If True, the control beeps signaling an error. Default: False.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool BeepOnError
		{
			get { return _beepOnError; }
			set	{ _beepOnError=value; }
		}

		/// <summary>
		/// Determines if the control must show the standard error message box if an error occurs.
		/// </summary>
		[C1Description("ErrorInfo.ShowErrorMessage", "If True (default), the standard error message is shown.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool ShowErrorMessage
		{
			get {return _showErrorMessage;}
			set {_showErrorMessage=value;}
		}
	
		/// <summary>
		/// Gets or sets the message to show in the message box if a save error occurs.
		/// </summary>
		[C1Description("ErrorInfo.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string ErrorMessage
		{
			get {return _errorMessage;}
			set	{_errorMessage = value == null ? "" : value;}
		}

		/// <summary>
		/// Gets or sets the caption of the message box if a save error occurs.
		/// </summary>
		[C1Description("ErrorInfo.ErrorMessageCaption", "The text to display in the title bar of the error message box.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string ErrorMessageCaption
		{
			get {return _errorMessageCaption;}
			set	{_errorMessageCaption =value==null?"":value;}
		}

		/// <summary>
		/// Specifies action performed on error.
		/// </summary>
		[C1Description("ErrorInfo.ErrorAction", "Enumerated value that determines what action is performed on the control value when an error occurs.")]
		[DefaultValue(ErrorActionEnum.None)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ErrorActionEnum ErrorAction
		{
			get{return _errorAction;}
			set{_errorAction=value;}
		}

		/// <summary>
		/// Indicates whether the control can lose focus when an error occurs.
		/// </summary>
		[C1Description("ErrorInfo.CanLoseFocus", "Determines whether or not the control is allowed to lose focus after the error. Works only if the ErrorAction is set to SetValueOnError or ResetValue.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool CanLoseFocus
		{
			get{return _canLoseFocus;}
			set{_canLoseFocus=value;}
		}

		/// <summary>
		/// Gets or sets the value of the control if an error occurs and the ErrorAction property is set to SetValueOnError or ResetValue.
		/// </summary>
		[C1Description("ErrorInfo.ValueOnError", "Value used to reset the control if ErrorAction = SetValueOnError.")]
		[TypeConverter(typeof(Design.MultitypeValueConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		[Editor(typeof(Design.MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public object ValueOnError
		{
			get{return _valueOnError;}
			set
			{
				// Compares references only, so an equal but separately boxed value still goes
				// through conversion.
				if(value==_valueOnError)
					return;

				// Anything that is not DbNull is stored as the current data type unless that type
				// is object; a failed conversion throws to the caller and leaves the old value in
				// place.
				if(!StringHelper.IsDbNull(value))
				{
					if(value.GetType().Equals(_type) || _type.Equals(typeof(object)))
						_valueOnError=value;
					else
						_valueOnError=StringHelper.ChangeType(value, _type, _igaldazo.GetCulture());
				}
				else
					_valueOnError=DBNull.Value;
			}
		}
		/// <summary>
		/// Determines whether the ValueOnError property will be serialized at design time.
		/// </summary>
		/// <returns>True, if the property is serialized; otherwise false.</returns>
		protected bool ShouldSerializeValueOnError()
		{
			// DbNull is the default, so only a real value is written to designer code.
			return !StringHelper.IsDbNull(_valueOnError);
		}

		/// <summary>
		/// Gets or sets a Boolean value (used in the PropertyGrid) indicating whether the ValueOnError property is set to DbNull value.
		/// </summary>
		[C1Description("ErrorInfo.ValueOnErrorIsDbNull", "Boolean property used to set ValueOnError to DbNull (only necessary at design time).")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ValueOnErrorIsDbNull
		{
			get {return StringHelper.IsDbNull(_valueOnError);}
			set 
			{
				// Setting this to false does nothing; a value has to be assigned through
				// ValueOnError to leave DbNull.
				if(value)
					_valueOnError=DBNull.Value;
			}
		}

		/// <summary>
		/// Gets or sets a Windows Forms ErrorProvider object.
		/// </summary>
		[C1Description("ErrorInfo.ErrorProvider", "Gets or sets an ErrorProvider object used to indicate error state of the control.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(Design.ErrorProviderConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ErrorProvider ErrorProvider
		{
			get {return _errorProviderInfo.GetErrorProvider(_ctrl);}
			set {_errorProviderInfo.SetErrorProvider(value);}
		}

		/// <summary>
		/// Gets or sets a C1SuperErrorProvider component.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ErrorInfo.SuperErrorProvider", "Gets or sets an C1SuperErrorProvider object used to indicate error state of the control.")]
		[DefaultValue(null)]
		public Component C1SuperErrorProvider
		{
			get {return _errorProviderInfo.GetComponent(_ctrl);}
			set {_errorProviderInfo.SetComponent(value);}
		}

		/// <summary>
		/// Returns an exception raised during data validation of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]		
		public Exception InnerException
		{
			get {return _ex;}
		}

		/// <summary>
		/// Returns a Type of the unified data.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]		
		public Type DataType
		{
			get {return _type;}
		}
		#endregion

		#region methods
		/// <summary>
		/// Resets all the properties to their default values.
		/// </summary>
		public void Reset()
		{
			_beepOnError=false;
			_showErrorMessage=true;
			_errorMessage="";
			_errorMessageCaption="";
			_errorAction=ErrorActionEnum.None;
			_canLoseFocus=false;
			_valueOnError=DBNull.Value;
			// A fresh wrapper is created instead of clearing the shared one, because Clone hands
			// the same wrapper instance to its copies.
			_errorProviderInfo=new ErrorProviderWrapper();
		}
		#endregion

		#region internals
		/// <summary>
		/// The copy shares the control and the provider wrapper with this instance, and it does not
		/// copy the inner exception.
		/// </summary>
		internal ErrorInfo Clone()
		{
			ErrorInfo ei=new ErrorInfo(_ctrl);
			ei._beepOnError=_beepOnError;
			ei._showErrorMessage=_showErrorMessage;
			ei._errorMessage=_errorMessage;
			ei._errorMessageCaption=_errorMessageCaption;
			ei._errorAction=_errorAction;
			ei._canLoseFocus=_canLoseFocus;
			ei._valueOnError=_valueOnError;
			// This is a shared reference, so assigning a provider on the copy also changes it on
			// the original.
			ei._errorProviderInfo=_errorProviderInfo;
			ei._type=_type; 
			return ei;
		}

		/// <summary>
		/// Changing the data type converts the stored ValueOnError to the new type so that the two
		/// stay consistent.
		/// </summary>
		internal void SetDataType(Type type)
		{
			if(type==_type)
				return;
			// A target type of object accepts any value, so no conversion is needed.
			if(!StringHelper.IsDbNull(_valueOnError) && !type.Equals(typeof(object)))
			{
				try
				{
					_valueOnError=StringHelper.ChangeType(_valueOnError, type, _igaldazo.GetCulture());
				}
				catch(Exception)
				{
					// If the conversion fails, the value falls back to DbNull and a warning box is
					// shown instead of throwing, and the type change still goes ahead.
					_valueOnError=DBNull.Value;
					MessageBox.Show(GaldaZoStrings.errValueOnErrorSetToDbNull, GaldaZoStrings.errValueOnErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			// The type is assigned last, after ValueOnError has been converted to it.
			_type=type;
		}

		internal void SetInnerException(Exception ex)
		{
			_ex = ex;
		}

		internal Control GetControl()
		{
			return _ctrl;
		}

		internal ErrorProviderWrapper Providers
		{
			get{return _errorProviderInfo;}
		}
		#endregion
	}
	#endregion
}
