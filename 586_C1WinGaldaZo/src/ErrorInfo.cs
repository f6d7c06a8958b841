/*
 * Holds the settings an editable control uses when validation fails: whether to beep, whether to
 * show a message box and with what text and caption, the ErrorActionEnum to apply, whether focus
 * may leave, the replacement value and an ErrorProvider. The host passes itself to the internal
 * constructor, which accepts only controls that implement EditableControl. The host calls
 * SetDataType when its data type changes, so that ValueOnError is converted to the new type, and
 * SetInnerException to record the exception behind the latest error. Clone copies every setting
 * except the inner exception onto a new instance bound to the same control.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	[TypeConverter(typeof(Design.GenericExpandableConverter))]
	public class ErrorInfo
	{
		#region private variables
		/// <summary>
		/// container and icontrol hold the same object: one typed as Control for the ErrorProvider
		/// calls, one as EditableControl for its Culture.
		/// </summary>
		private Control container;
		private EditableControl icontrol;
		private bool		beepOnError			= false;
		private bool		showErrorMessage	= true;
		private string		errorMessage		= "";
		private string		errorMessageCaption	= "";
		private ErrorActionEnum errorAction			= ErrorActionEnum.None;
		private bool		canLoseFocus		= false;
		/// <summary>
		/// DBNull.Value, never null, is the stored form of "no replacement value"; the ValueOnError
		/// setter and ValueOnErrorIsDbNull both store it.
		/// </summary>
		private object		valueOnError		= DBNull.Value;
		/// <summary>
		/// Starts as string and changes only through SetDataType (or Clone); ValueOnError
		/// conversions always target it.
		/// </summary>
		private Type		dataType			= typeof(string);
		private Exception	innerException		= null;
		private ErrorProvider errorProvider		= null;
		#endregion

		#region constructors
		internal ErrorInfo(Control control)
		{
			// The as-test rejects any control that does not implement EditableControl, so icontrol
			// is never null after construction.
			if (control as EditableControl == null) 
			{
				throw new ArgumentException(InputResources.ControlInterfaceMessage, "control");
			}
			this.container = control;
			this.icontrol = (EditableControl) control;
		}
		#endregion

		#region public properties
		[	DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint), 
		Localizable(true),
		LocalizationAttribute("ErrorInfo.BeepOnError", "If True, the control beeps signaling an error. Default: False."),
		]
		public bool BeepOnError		
		{
			get
			{
				return beepOnError;
			}
			set
			{
				this.beepOnError = value;
			}
		}

		[	DefaultValue(true),
		RefreshProperties(RefreshProperties.Repaint), 
		Localizable(true),
		LocalizationAttribute("ErrorInfo.ShowErrorMessage", "If True (default), the standard error message is shown."),
		]
		public bool ShowErrorMessage		
		{
			get
			{
				return showErrorMessage;
			}
			set
			{
				this.showErrorMessage = value;
			}
		}

		[	DefaultValue(""),
		RefreshProperties(RefreshProperties.Repaint), 
		Localizable(true),
		LocalizationAttribute("ErrorInfo.ErrorMessage", "Error message shown in the standard message box and/or in the exception."),
		]
		public string ErrorMessage		
		{
			get
			{
				return errorMessage;
			}
			set
			{
				// Null is stored as an empty string, so the getter never returns null;
				// ErrorMessageCaption below does the same.
				this.errorMessage = (value == null) ? "" : value;
			}
		}

		[	DefaultValue(""),
		RefreshProperties(RefreshProperties.Repaint), 
		Localizable(true),
		LocalizationAttribute("ErrorInfo.ErrorMessageCaption", "The text to display in the title bar of the error message box."),
		]
		public string ErrorMessageCaption		
		{
			get
			{
				return errorMessageCaption;
			}
			set
			{
				this.errorMessageCaption = (value == null) ? "" : value;
			}
		}

		[	DefaultValue(ErrorActionEnum.None),
		RefreshProperties(RefreshProperties.Repaint), 
		LocalizationAttribute("ErrorInfo.ErrorAction", "Enumerated value that determines what action is performed on the control value when an error occurs."),
		]
		public ErrorActionEnum ErrorAction		
		{
			get
			{
				return this.errorAction;
			}
			set
			{
				this.errorAction = value;
			}
		}
		[	DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint), 
		LocalizationAttribute("ErrorInfo.CanLoseFocus", "Determines whether or not the control is allowed to lose focus after the error."),
		]
		public bool CanLoseFocus	
		{
			get
			{
				return this.canLoseFocus;
			}
			set
			{
				this.canLoseFocus = value;
			}
		}

		[RefreshProperties(RefreshProperties.Repaint), 
		Localizable(true),
		LocalizationAttribute("ErrorInfo.ValueOnError", "Value used to reset the control if ErrorAction = SetValueOnError."),
		Editor(typeof(MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor)),
		TypeConverter(typeof(MultitypeValueConverter)),
		]
		public object ValueOnError
		{
			get
			{
				return this.valueOnError;
			}
			set
			{
				// The != on object compares references: assigning the very same instance does
				// nothing, while a new boxed copy of an equal value goes through the checks again.
				if (valueOnError != value)
				{
					if (!InternalUtils.IsNullOrDBNull(value))
					{
						Type type = value.GetType();
						// A value already of DataType, or any value when DataType is object, is
						// stored as given; with DataType int, assigning 5 stores 5, while
						// assigning "5" is passed to ConvertValue with the control's culture.
						if (type.Equals(this.dataType) || this.dataType.Equals(typeof(object)))
						{
							valueOnError = value;
							return;
						}						
						valueOnError = InternalUtils.ConvertValue(value, this.dataType, icontrol.Culture);
					}
					else
					{
						// Null and DBNull both end up as DBNull.Value.
						valueOnError = DBNull.Value;
					}
				}
			}
		}
		/// <summary>
		/// The designer writes ValueOnError only when it holds a real value, because DBNull is the
		/// starting state.
		/// </summary>
		protected bool ShouldSerializeValueOnError() { return !InternalUtils.IsNullOrDBNull(valueOnError); }

		[	DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint), 
		LocalizationAttribute("ErrorInfo.ValueOnErrorIsDbNull", "Boolean property used to set ValueOnError to DbNull (only necessary at design time)."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool ValueOnErrorIsDbNull
		{
			get
			{
				return InternalUtils.IsNullOrDBNull(valueOnError);
			}
			// Assigning false does nothing; only true clears ValueOnError to DBNull.
			set
			{
				if (value)
					valueOnError = DBNull.Value;
			}
		}

		[	DefaultValue(null),
		RefreshProperties(RefreshProperties.Repaint), 
		LocalizationAttribute("ErrorInfo.ErrorProvider", "Gets or sets an ErrorProvider object used to indicate error state of the control."),
		TypeConverter(typeof(ErrorProviderConverter)),
		]
		public ErrorProvider ErrorProvider
		{
			get
			{
				// When the provider has no ContainerControl yet, the getter fills it on each read
				// with the host control's parent container.
				if (errorProvider != null && errorProvider.ContainerControl == null)
				{
					errorProvider.ContainerControl = InternalUtils.GetParentContainer(this.container);
				}
				return errorProvider;
			}
			set
			{
				errorProvider = value;
			}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public Exception InnerException
		{
			get
			{
				return innerException;
			}

		}
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public Type DataType
		{
			get
			{
				return dataType;
			}

		}


		#endregion

		#region internal methods

		/// <summary>
		/// The copy goes through the constructor, so it is bound to the same control;
		/// innerException stays null in it, and it shares the same ErrorProvider instance rather
		/// than a copy.
		/// </summary>
		internal ErrorInfo Clone()
		{
			ErrorInfo result = new ErrorInfo(this.container);
			result.beepOnError = this.beepOnError;
			result.showErrorMessage = this.showErrorMessage;
			result.errorMessage = this.errorMessage;
			result.errorMessageCaption = this.errorMessageCaption;
			result.errorAction = this.errorAction;
			result.canLoseFocus = this.canLoseFocus;
			result.valueOnError = this.valueOnError;
			result.errorProvider = this.errorProvider;
			result.dataType = this.dataType;
			return result;
		}

		internal void SetDataType(Type type)
		{
			// Nothing happens when the type is unchanged. Otherwise a non-DBNull ValueOnError is
			// converted first, unless the new type is object, in which case the value is kept. If
			// the conversion throws, the value becomes DBNull and a warning box is shown. dataType
			// takes the new type in every one of these cases.
			if (type != this.dataType)
			{
				// convert valueOnError if not DBNull
				if (!InternalUtils.IsNullOrDBNull(this.valueOnError) && 
					!(type.Equals(typeof(object))))
				{
					try
					{
						this.valueOnError = InternalUtils.ConvertValue(this.valueOnError, type, this.icontrol.Culture);
					}
					catch(Exception)
					{
						this.valueOnError = DBNull.Value;
						MessageBox.Show(InputResources.ValueOnErrorMessage,
							InputResources.DataTypeErrorCaption,
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}				
				this.dataType = type;
			}
		}

		internal void SetInnerException(Exception ex)
		{
			this.innerException = ex;
		}

		internal Control GetControl()
		{
			return this.container;
		}
		#endregion
	}
}
