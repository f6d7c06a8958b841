using System;

using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Security.Permissions;
using System.Security;
using System.Drawing.Design;
using System.Reflection;
using System.Reflection.Emit;
using C1.Util.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Provides the functionality of the edit box for numeric input.
	/// </summary>
	[ToolboxItem(true), LicenseProvider(typeof(System.ComponentModel.LicenseProvider)), ToolboxBitmap(typeof(C1NumericEdit))]
	public class C1NumericEdit : C1DropDownControl
	{
		private NumericEditCalculator m_calc = null;
		private object m_increment = (decimal)1;
		private Assembly CallingAssembly_ = Assembly.GetCallingAssembly();

		/// <summary>
		/// Initializes a new instance of the C1NumericEdit.
		/// </summary>
		public C1NumericEdit ()
		{
			if (DefaultDropDownForm is C1.Win.GaldaZo.DropDownCalculator)
				m_calc = ((DropDownCalculator)DefaultDropDownForm).Calculator;
			else m_calc = new NumericEditCalculator ();

			base.DataType = typeof (decimal);
		}

		protected override string DefaultDropDownFormClassName
		{
			get
			{
				return "C1.Win.GaldaZo.DropDownCalculator";
			}
		}

		/// <summary>
		/// Stores the type of the data to be input into the control.
		/// </summary>
		public override TypeRestrictionEnum TypeRestriction
		{
			get
			{
				return TypeRestrictionEnum.Numbers;
			}
		}

		/// <summary>
		/// Type of the Value property.
		/// </summary>
		[LocalizationAttribute("C1NumericEdit.DataType", "Type of the Value property."), C1Category("Data")]
		[DefaultValue (typeof (decimal))]
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[TypeConverter (typeof (C1.Win.GaldaZo.Design.NumericDataTypeConverter))]
		#endif
		#endregion
		[RefreshProperties (RefreshProperties.All), Localizable (true)]
		public override Type DataType
		{
			get
			{
				return base.DataType;
			}
			set
			{
				if (!DataType.Equals (value))
				{
					try
					{
						m_increment = Convert.ChangeType (m_increment, value, CultureInfo);
					}
					catch (Exception)
					{
						m_increment = InternalUtils.ConvertValue (m_increment, value, CultureInfo);
					}

					base.DataType = value;
				}
			}
		}
	
		/// <summary>
		///  Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[TypeConverter (typeof (C1.Win.GaldaZo.Design.FormatTypeConverter))]
		#endif
		#endregion
		[Localizable (true), LocalizationAttribute("C1NumericEdit.FormatType", "Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting."), C1Category("Format")]
		[DefaultValue (FormatTypeEnum.DefaultFormat), RefreshProperties(RefreshProperties.Repaint)]
		public FormatTypeEnum FormatType
		{
			get
			{
				return base.FormatType;
			}
			set
			{
				base.FormatType = value;
			}
		}

		/// <summary>
		/// Indicates the amount to increment/decrement when the user clicks up/down buttons.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[TypeConverter (typeof (C1.Win.GaldaZo.Design.MultitypeValueConverter))]
		[Editor (typeof (C1.Win.GaldaZo.Design.MultitypeValueEditor), typeof (UITypeEditor))]
		#endif
		#endregion
		[Localizable (true), LocalizationAttribute("C1NumericEdit.Increment", "Indicates the amount to increment/decrement when the user clicks up/down buttons."), C1Category("Data")]
		[RefreshProperties (RefreshProperties.Repaint)]
		public object Increment
		{
			get
			{
				return m_increment;
			}
			set
			{
                if (m_increment != value)
                {
                    if (InternalUtils.IsNullOrDBNull(value))
                        throw new InvalidCastException(InputResources.IncrementNullMessage);
                    if (value.GetType().Equals(this.DataType) ||
                        this.DataType.Equals(typeof(object)))
                        m_increment = value;

                    else m_increment = InternalUtils.ConvertValue(value, this.DataType, this.CultureInfo);
                }
			}
		}

		/// <summary>
		/// Indicates whether the value for the Increment property should be serialized 
		/// and stored in the InitializeComponent methiod.
		/// </summary>
		protected bool
			ShouldSerializeIncrement ()
		{
			decimal incr = 0;
			try
			{
				incr = (decimal)Convert.ChangeType (m_increment, typeof (decimal), CultureInfo);
			}
			catch (Exception)
			{}
			return (incr != 1);
		}
		
		/// <summary>
		/// Resets the value of the Increment property with the default value.
		/// </summary>
		protected void
			ResetIncrement ()
		{
			Increment = (decimal)1;
		}

		/// <summary>
		/// Indicates the style of the buttons of the dropdown calculator.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
		#endregion
		public FlatStyle CalculatorButtonStyle
		{
			get
			{
				return m_calc.ButtonFlatStyle;
			}
			set
			{
				m_calc.ButtonFlatStyle = value;
			}
		}

		/// <summary>
		/// Contains the format string used to display the value of the calculator or
		/// sets the format string to use when displaying the value.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
        #endregion
		public string CalculatorNumberFormat
		{
			get
			{
				return m_calc.StoredFormat;
			}
			set
			{
				m_calc.StoredFormat = value;
			}
		}

		/// <summary>
		/// The dropdown calculator object.
		/// </summary>
		[LocalizationAttribute("C1NumericEdit.Calculator", "The dropdown calculator object."), C1Category("DropDown")]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content), Localizable (true)]
		public NumericEditCalculator Calculator
		{
			get
			{
				return m_calc;
			}
		}

		/// <summary>
		/// Indicates whether the value for the Calculator property should be serialized 
		/// and stored in the InitializeComponent methiod.
		/// </summary>
		protected bool
			ShouldSerializeCalculator ()
		{
			return InternalUtils.HasSerializableValues (m_calc);
		}

		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
		#endregion
		public bool DateTimeInput
		{
			get
			{
				return base.DateTimeInput;
			}
			set
			{
				base.DateTimeInput = value;
			}
		}

		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
		#endregion
		public int MinShortYear
		{
			get
			{
				return base.MinShortYear;
			}
			set
			{
				base.MinShortYear = value;
			}
		}

		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
		#endregion
		public bool TextDetached
		{
			get
			{
				return base.TextDetached;
			}
			set
			{
				base.TextDetached = value;
			}
		}

		#region Conditional Compilation NONTRIAL
		#if !TRIAL
	    [Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Bindable( false )]
		#endif
		#endregion
		public new string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
		#endregion
		public new bool CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}
			set
			{
				base.CausesValidation = value;
			}
		}

		#region Conditional Compilation NONTRIAL
		#if !TRIAL

		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
		#endregion
		public new bool CurrentTimeZone
		{
			get
			{
				return base.CurrentTimeZone;
			}
			set
			{
				base.CurrentTimeZone = value;
			}
		}

		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
		#endregion
		public new TimeSpan GMTOffset
		{
			get
			{
				return base.GMTOffset;
			}
			set
			{
				base.GMTOffset = value;
			}
		}
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
		#endregion
		public new DaylightTimeAdjustmentEnum DaylightTimeAdjustment
		{
			get
			{
				return base.DaylightTimeAdjustment;
			}
			set
			{
				base.DaylightTimeAdjustment = value;
			}
		}

		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
		#endregion
		public new bool WrapDateTimeFields
		{
			get
			{
				return base.WrapDateTimeFields;
			}
			set
			{
				base.WrapDateTimeFields = value;
			}
		}

		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[EditorBrowsable (EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), Browsable (false)]
		#endif
		#endregion
		public new bool AutoChangePosition
		{
			get
			{
				return base.AutoChangePosition;
			}
			set
			{
				base.AutoChangePosition = value;
			}
		}

		/// <summary>
		/// Called when this control's UpDownButton is clicked.
		/// </summary>
		/// <param name="e">A UpDownButtonClickEventArgs that contains the event data.</param>
		protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			object oldVal;
			ErrorInfo er = this.ErrorInfo.Clone ();

			if (ParseContent (out oldVal, out er) != ConversionResult.Success)
				return;

			base.OnUpDownButtonClick (e);

			if (e.Done)
				return;

			try
			{
				object newVal = null;
				Type type = DataType;

				if (e.Delta > 0)
				{
					if (type == typeof (byte)) newVal = (byte)oldVal + (byte)m_increment;
					else if (type == typeof (decimal))
						newVal = (decimal)oldVal + (decimal)m_increment;
					else if (type == typeof (double))
						newVal = (double)oldVal + (double)m_increment;
					else if (type == typeof (short))
						newVal = (short)oldVal + (short)m_increment;
					else if (type == typeof (int))
						newVal = (int)oldVal + (int)m_increment;
					else if (type == typeof (long))
						newVal = (long)oldVal + (long)m_increment;
					else if (type == typeof (ushort))
						newVal = (ushort)oldVal + (ushort)m_increment;
					else if (type == typeof (uint))
						newVal = checked ((uint)oldVal + (uint)m_increment);
					else if (type == typeof (ulong))
						newVal = checked ((ulong)oldVal + (ulong)m_increment);
					else if (type == typeof (float))
						newVal = (float)oldVal + (float)m_increment;
				}
				else if (e.Delta < 0)
				{
					if (type == typeof (byte)) newVal = (byte)oldVal - (byte)m_increment;
					else if (type == typeof (decimal))
						newVal = (decimal)oldVal - (decimal)m_increment;
					else if (type == typeof (double))
						newVal = (double)oldVal - (double)m_increment;
					else if (type == typeof (short))
						newVal = (short)oldVal - (short)m_increment;
					else if (type == typeof (int))
						newVal = (int)oldVal - (int)m_increment;
					else if (type == typeof (long))
						newVal = (long)oldVal - (long)m_increment;
					else if (type == typeof (ushort))
						newVal = (ushort)oldVal - (ushort)m_increment;
					else if (type == typeof (uint))
						newVal = checked ((uint)oldVal - (uint)m_increment);
					else if (type == typeof (ulong))
						newVal = checked ((ulong)oldVal - (ulong)m_increment);
					else if (type == typeof (float))
						newVal = (float)oldVal - (float)m_increment;

				}

				if (newVal != null)
				{
					bool invalid = false;

					try
					{
						SetProposedValue (newVal);
					}
					catch (Exception)
					{
						invalid = true;
					}

					if (invalid || ParseContent (out newVal, out er) != ConversionResult.Success)
					{
						SetProposedValue (oldVal);
					}
                    else if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                        this.Select(this.Text.Length, 0);
				}
			}
			catch (Exception)
			{}
		}

		/// <summary>
		/// Opens the dropdown calculator control.
		/// </summary>
		public override void OpenDropDown ()
		{
			base.OpenDropDown ();

			if (DroppedDown)
				Select (0,0);
		}

		/// <summary>
		/// Updates the dataType property according to the type of the stored data.
		/// </summary>
		/// <param name="propertyType">Type of the stored data.</param>
		protected override void UpdateDataType(Type propertyType)
		{
			if (propertyType.Equals (typeof (byte)) ||
				propertyType.Equals (typeof (decimal)) ||
				propertyType.Equals (typeof (double)) ||
				propertyType.Equals (typeof (short)) ||
				propertyType.Equals (typeof (int)) ||
				propertyType.Equals (typeof (long)) ||
				propertyType.Equals (typeof (float)))
			{
				try
				{
					
					DataType = propertyType;
				}
				catch (Exception)
				{
					Value = DBNull.Value;
					DataType = propertyType;
				}
			}
		}

		protected override System.Reflection.Assembly CallingAssembly
		{
			get
			{
				return CallingAssembly_;
			}
		}

	}
}
