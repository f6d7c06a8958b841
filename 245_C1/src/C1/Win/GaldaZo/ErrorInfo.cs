using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Resources;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;


namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Methods of the ErrorInfo object that can be edited at design time.
	/// </summary>
	/// <seealso cref="Overview"/>
	[TypeConverter(typeof(GenericExpandableConverter))]
	public class ErrorInfo
	{
		#region Private variables

		private bool _beep;
		private bool _showErrorMessage = true;
		private string _errMessage = "";
		private string _errMessageCaption = "";
		private ErrorActionEnum _errAction;
		private bool _canLoseFocus;
		/// <summary>
		/// DBNull, not null, marks "no value on error"; the setter and SetDataType turn null into
		/// DBNull, so readers only need to test for DBNull.
		/// </summary>
		private object _valOnError = System.DBNull.Value;
		/// <summary>
		/// Starts as string until SetDataType is called, so a ValueOnError assigned earlier is
		/// converted to string first and converted again when the real type arrives.
		/// </summary>
		private Type iType = typeof(string);
		private Exception iEx;
		private IInputBehavior iSupportValidate;
		private Control iControl;
		private ErrorDisplayHelper iErrorProviderHelper = new ErrorDisplayHelper();

		#endregion


		/// <summary>
		/// Creates an ErrorInfo object.
		/// </summary>
		/// <param name="control"></param>
		internal ErrorInfo(Control control)
		{
			// The constructor keeps the control both as a Control and as an IInputBehavior, so
			// anything else is rejected here rather than failing later when the culture is needed
			// for conversion.
			if(!(control is IInputBehavior))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");

			this.iControl = control;
			this.iSupportValidate = (IInputBehavior)control;
		}


		#region Properties

		/// <summary>
		/// Determines if the control emits a beep when an error occurs.
		/// </summary>
		[C1Description("ErrorInfo.BeepOnError", "If True, the control beeps signaling an error. Default: False.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.ComponentModel.Localizable(true)]
		public bool BeepOnError
		{
			get
			{
				return _beep;
			}
			set
			{
				_beep = value;
			}
		}

		/// <summary>
		/// Determines if the message box error message is shown when an error occurs.
		/// </summary>
		[C1Description("ErrorInfo.ShowErrorMessage", "If True (default), the standard error message is shown.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.ComponentModel.Localizable(true)]
		public bool ShowErrorMessage
		{
			get
			{
				return _showErrorMessage;
			}
			set
			{
				_showErrorMessage = value;
			}
		}

		/// <summary>
		/// Error message that appears in the standard windows message box and in the exception thrown when an error occurs.
		/// </summary>
		[C1Description("ErrorInfo.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.ComponentModel.Localizable(true)]
		public string ErrorMessage
		{
			get
			{
				return _errMessage;
			}
			set
			{
				_errMessage = value != null ? value : "";
			}
		}

		/// <summary>
		/// The caption displayed in the title bar of the standard windows message box.
		/// </summary>
		[C1Description("ErrorInfo.ErrorMessageCaption", "The text to display in the title bar of the error message box.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.ComponentModel.Localizable(true)]
		public string ErrorMessageCaption
		{
			get
			{
				return _errMessageCaption;
			}
			set
			{
				_errMessageCaption = value != null ? value : "";
			}
		}

		/// <summary>
		/// Determines what action is performed on the control value when an error occurs.
		/// </summary>
		[C1Description("ErrorInfo.ErrorAction", "Enumerated value that determines what action is performed on the control value when an error occurs.")]
		[DefaultValue(ErrorActionEnum.None)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ErrorActionEnum ErrorAction
		{
			get
			{
				return _errAction;
			}
			set
			{
				_errAction = value;
			}
		}

		/// <summary>
		/// Determines whether or not the control gets focus when the focus is lost after a validation error.
		/// </summary>
		[C1Description("ErrorInfo.CanLoseFocus", "Determines whether or not the control is allowed to lose focus after the error. Works only if the ErrorAction is set to SetValueOnError or ResetValue.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool CanLoseFocus
		{
			get
			{
				return _canLoseFocus;
			}
			set
			{
				_canLoseFocus = value;
			}
		}


		/// <summary>
		/// Value that's used to reset the control when an error occurs and ErrorAction = SetValueOnError.
		/// </summary>
		[C1Description("ErrorInfo.ValueOnError", "Value used to reset the control if ErrorAction = SetValueOnError.")]
		[TypeConverter(typeof(MultitypeValueConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.ComponentModel.Localizable(true)]
		[Editor(typeof(MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public object ValueOnError
		{
			get
			{
				return _valOnError;
			}
			set
			{
				// This is a reference comparison, so an equal boxed value such as a new boxed 5
				// still goes through conversion; assigning the same instance again skips it.
				if(value != _valOnError)
				{
					if(!TextHelper.IsNullOrDBNull(value))
					{
						// Values already of the data type are stored as they are, and an object
						// data type accepts anything; otherwise conversion uses the control's
						// culture, and a failure there propagates to the caller unchanged.
						if(value.GetType().Equals(iType) || iType.Equals(typeof(object)))
							_valOnError = value;
						else
							_valOnError = TextHelper.ConvertValue(value, iType, iSupportValidate.GetCulture());
					}
					else
						_valOnError = System.DBNull.Value;
				}
			}
		}


		/// <summary>
		/// <see langword="true"/> if the value shall be serialized at design time.
		/// </summary>
		protected bool ShouldSerializeValueOnError()
		{
			// Only a non-DBNull value is written by the designer, so DBNull stays the implicit
			// default.
			return ! TextHelper.IsNullOrDBNull(_valOnError);
		}


		/// <summary>
		/// Boolean property used to set ValueOnError to DbNull (only necessary at design time).
		/// </summary>
		[C1Description("ErrorInfo.ValueOnErrorIsDbNull", "Boolean property used to set ValueOnError to DbNull (only necessary at design time).")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ValueOnErrorIsDbNull
		{
			get
			{
				return TextHelper.IsNullOrDBNull(_valOnError);
			}
			// Setting false does nothing; clearing the DBNull state is done by assigning a real
			// ValueOnError instead.
			set
			{
				if(value)
					_valOnError = System.DBNull.Value;
			}
		}


		/// <summary>
		/// ErrorProvider control used to indicate error state of the control.
		/// </summary>
		/// <value>Control Name</value>
		/// <remarks>
		/// The ErrorProvider control is used to notify the user of invalid values.
		/// When invalid values are entered the control shows an error icon
		/// with the error message.
		/// </remarks>
		[C1Description("ErrorInfo.ErrorProvider", "Gets or sets an ErrorProvider object used to indicate error state of the control.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(ErrorProviderConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ErrorProvider ErrorProvider
		{
			get
			{
				return iErrorProviderHelper.GetErrorProvider(iControl);
			}
			set
			{
				iErrorProviderHelper.SetErrorProvider(value);
			}
		}

		/// <summary>
		/// Gets or sets an C1SuperErrorProvider object used to indicate error state of the control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ErrorInfo.SuperErrorProvider", "Gets or sets an C1SuperErrorProvider object used to indicate error state of the control.")]
		[DefaultValue(null)]
		public System.ComponentModel.Component C1SuperErrorProvider
		{
			get
			{
				return iErrorProviderHelper.GetComponent(iControl);
			}
			set
			{
				iErrorProviderHelper.SetComponent(value);
			}
		}



		/// <summary>
		/// The occured native exception that is thrown in the ValidationException.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Exception InnerException
		{
			get
			{
				return iEx;
			}
		}



		/// <summary>
		/// The DataType of the control that is needed so that the ValueOnError can be parsed at design time
		/// into an object with the correct type.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type DataType
		{
			get
			{
				return iType;
			}
		}

		#endregion


		#region Methods

		/// <summary>
 		/// Resets all properties to the default values.
		/// </summary>
		public void Reset()
		{
			_beep = false;
			_showErrorMessage = true;
			_errMessage = "";
			_errMessageCaption = "";
			_errAction = ErrorActionEnum.None;
			_canLoseFocus = false;
			_valOnError = System.DBNull.Value;
			// A fresh helper drops both the ErrorProvider and the C1SuperErrorProvider links; the
			// data type and inner exception are left as they are.
			iErrorProviderHelper = new ErrorDisplayHelper();
		}


		/// <summary>
		/// Returns a copy of the object.
		/// </summary>
		internal ErrorInfo Clone()
		{
			// The clone shares the same ErrorDisplayHelper instance, so provider changes made
			// through one copy are visible through the other until Reset replaces the helper. The
			// inner exception is not copied.
			return new ErrorInfo(iControl)
				{
					_beep = _beep,
					_showErrorMessage = _showErrorMessage,
					_errMessage = _errMessage,
					_errMessageCaption = _errMessageCaption,
					_errAction = _errAction,
					_canLoseFocus = _canLoseFocus,
					_valOnError = _valOnError,
					iErrorProviderHelper = iErrorProviderHelper,
					iType = iType,
				};

		}

		/// <summary>
		/// Sets the type the control works with, that is needed so that the ValueOnError can be parsed at design time
		/// into an object with the correct dataype.
		/// </summary>
		internal void SetDataType(Type vType)
		{
			if(vType != iType)
			{
				// Converts the existing fallback value to the new type; DBNull needs no
				// conversion, and an object type accepts any value as is.
				if(!TextHelper.IsNullOrDBNull(_valOnError) && !vType.Equals(typeof(object)))
				{
					try
					{
						_valOnError = TextHelper.ConvertValue(_valOnError, vType, iSupportValidate.GetCulture());
					}
					catch(Exception)
					{
						// If the value cannot be represented in the new type, it falls back to
						// DBNull and a warning box is shown, so changing the data type never
						// throws here.
						_valOnError = System.DBNull.Value;
						System.Windows.Forms.MessageBox.Show(GaldaZoStrings.errValueOnErrorSetToDbNull, GaldaZoStrings.errValueOnErrorCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					}
				}
				// The type is updated even when conversion failed, so later ValueOnError
				// assignments convert to the new type.
				iType = vType;
			}
		}

		/// <summary>
		/// Sets the internal exception.
		/// </summary>
		internal void SetInnerException(Exception ex)
		{
			iEx = ex;
		}

		/// <summary>
		/// Gets the control.
		/// </summary>
		internal Control GetControl()
		{
			return iControl;
		}

		#endregion

		internal ErrorDisplayHelper ProviderLink
		{
			get
			{
				return iErrorProviderHelper;
			}
		}
	}
}
