using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Globalization;
using System.Security.Permissions;
using System.Resources;
using System.ComponentModel.Design;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;
using Marshal = System.Runtime.InteropServices.Marshal;
using CompareInfo = System.Globalization.CompareInfo;
using TypeCode = System.TypeCode;
using System.Runtime.InteropServices;
using C1.Win.GaldaZo;
using System.Drawing.Imaging;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// The C1NumericEdit class represents a composite control that combines a
	/// NumericUpDown and a drop-down calculator for numeric input.
	/// </summary>
	///	<remarks>
	///The <see cref='C1NumericEdit'/> object offers a numeric editor control with some
	///features and traits in common with <see cref='C1DateEdit'/>.  In addition to a
	///spinner or slider, it also offers a pop-up calculator so that the user can perform
	///standard mathematical operations using the mouse.
	///
	///The spinner is an interesting aspect of this control.  When a user clicks on the up-
	///arrow or down-arrow beside the spinner, it will spin its value up or down by the
	///amount indicated in the <see cref='C1NumericEdit.Increment'/> property.
	///	</remarks>
	[LicenseProvider()]
	[ToolboxBitmap(typeof(C1NumericEdit), "C1NumericEdit.png")]
	[ToolboxItem(true)]
	[DefaultEvent("ValueChanged")]
	[C1Description("C1NumericEdit", "Represents a composite control that combines a NumericUpDown and a drop-down calculator for numeric input.")]
	public class C1NumericEdit : C1DropDownControl
	{
		private NumericEditCalculator _calculator = null;
		private NumericEditAccessibilityProvider uiaProvider = null;
		private object _increment = 1M;

		/// <summary>
		/// Initializes a new instance of the <see cref='C1NumericEdit'/> class.
		/// </summary>
		///	<remarks>
		///Use this constructor to create and initialize a default new instance of
		///the <see cref='C1NumericEdit'/> class.
		///	</remarks>
		public C1NumericEdit() : base()
		{
			this.Init();
		}

		///<exclude/>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The provider is created lazily by AccessibilityProvider, so it may still be null
				// here.
				uiaProvider?.Release();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both constructors call this, so every instance starts with decimal values and the
		/// default increment of 1M.
		/// </summary>
		private void Init()
		{
			base.DataType = typeof(decimal);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref='C1NumericEdit'/>
		/// class with the runtime license key.
		/// </summary>
		/// <param name="runtimeKey"></param>
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1NumericEdit(string runtimeKey) : base(runtimeKey)
		{
			this.Init();
		}

		/// <summary>
		/// Gets the <see cref='C1DropDownForm'/> form class name.  This
		/// can be overridden by subclasses to provide a new type.
		/// </summary>
		/// <value>A string naming the form class.</value>
		/// <remarks>The form class must derive from DropDownForm.</remarks>
		///	<example>
		/// This example subclasses <see cref='C1NumericEdit'/> and modifies this property so that
		/// a custom <see cref='C1DropDownForm'/> is created and used.
		///<code>
		/// public class MyNumericEdit : C1NumericEdit 
		/// {
		///   protected override string DefaultDropDownFormClassName 
		///	  {
		///     get
		///     {
		///       return "MyCalc";
		///     }
		///   }
		/// }
		///</code>
		///	</example>
		protected override string DefaultDropDownFormClassName
		{
			get
			{
				// The drop-down form is created from this name, so an override must return a full
				// namespace-qualified class name.
				return "C1.Win.GaldaZo.DropDownCalculator";
			}
		}

		/// <summary>
		/// Gets the TypeRestrictionEnum for this object's PostValidation callback.
		/// Subclasses can override this property to associate a TypeRestrictionEnum
		/// with a new string-deriving control class.
		/// </summary>
		/// <value>TypeRestrictionEnum.Numbers</value>
		public override TypeRestrictionEnum TypeRestriction
		{
			get
			{
				return TypeRestrictionEnum.Numbers;
			}
		}

		/// <summary>
		/// Gets or sets the type of the <see cref='C1NumericEdit'/>'s value.
		/// </summary>
		/// <value>A <see cref='System.Type'/> value determining the type of the <see cref='C1NumericEdit.Value'/> property.</value>
		/// <remarks>This value is used to determine the type of the <see cref='C1NumericEdit'/> value.
		///The <see cref='C1NumericEdit.Value'/> property is cast to this type at run time, and the <see cref='C1NumericEdit.Increment'/>
		///value, which is this object's default amount of increment/decrement, is also cast to
		///this type at run time.
		///</remarks>
		///<example>
		///The following example changes the DataType of the <see cref='C1NumericEdit'/>
		///control:
		///<code>
		///	C1NumericEdit1.DataType = typeof(double);
		///</code>
		///</example>
		[C1Description("C1NumericEdit.DataType", "Type of the Value property.")]
		[C1Category("Data")]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(NumericDataTypeConverter))]
		[DefaultValue(typeof(decimal))]
		[Localizable(true)]
		public override Type DataType
		{
			get
			{
				return base.DataType;
			}
			set
			{
				// Setting the same type does nothing, so Increment keeps its current boxed
				// instance.
				if (!DataType.Equals(value))
				{
					try
					{
						// Increment is converted before base.DataType changes, so Increment always
						// holds the new type. The unboxing casts in OnUpDownButtonClick rely on
						// this. Convert.ChangeType rounds when narrowing, so 1.5M becomes 2 for
						// int, and it throws on overflow.
						_increment = Convert.ChangeType(_increment, value, CultureInfo);
					}
					catch (Exception)
					{
						// If this fallback also throws, the exception propagates before
						// base.DataType is set, so the type stays unchanged.
						_increment = _increment.ChangeTypeSmart(value, CultureInfo);
					}
					base.DataType = value;
				}
			}
		}


		/// <summary>
		/// Gets or sets the <see cref='FormatTypeEnum'/> value for the control's text
		/// formatting.
		/// </summary>
		/// <value>A <see cref='FormatTypeEnum'/> value.</value>
		/// <remarks>This <see cref='FormatTypeEnum'/> value determines how the text for the
		///<see cref='C1NumericEdit'/> control is formatted.
		///</remarks>
		///<example>
		///The following example changes the FormatType of the <see cref='C1NumericEdit'/>
		///control:
		///<code>
		///	C1NumericEdit1.FormatType = FormatTypeEnum.NumericFormat;
		///</code>
		///</example>
		[C1Description("C1NumericEdit.FormatType", "Enumeration value determining the formatting method, including standard .NET format specifiers, custom and programmatic formatting.")]
		[C1Category("Format")]
		[DefaultValue(FormatTypeEnum.DefaultFormat)]
		[TypeConverter(typeof(FormatTypeConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public new FormatTypeEnum FormatType
		{
			get { return base.FormatType;}
			set { base.FormatType = value;}
		}

		/// <summary>
		/// Gets or sets the amount to increment/decrement when the user clicks up/down
		/// buttons or when the host application calls <see cref='C1DropDownControl.SpinDown'/>
		/// or <see cref='C1DropDownControl.SpinUp'/> 
		/// methods without passed parameters.
		/// </summary>
		/// <value>A value indicating the amount by which to increment the control when the up
		///or down buttons are clicked.</value>
		///<remarks>The Increment is used by <see cref='C1NumericEdit'/> only when a
		///user clicks on the spinner control or during mouse wheel spinning. It is also used in the built-in
		///<see cref="SpinDown()"/> and <see cref="SpinUp()"/> 
		///methods. The default value for the <see cref='C1NumericEdit.Increment'/>
		///property is 1 (one).  When a value is assigned to this property, it is converted internally
		///to the type indicated in the <see cref='C1NumericEdit.DataType'/> property. </remarks>
		///<example>
		///The following example changes the Increment of the <see cref='C1NumericEdit'/>
		///control:
		///<code>
		///	C1NumericEdit1.Increment = 5;
		///</code>
		///</example>
		[C1Description("C1NumericEdit.Increment", "Indicates the amount to increment/decrement when the user clicks up/down buttons.")]
		[C1Category("Data")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(MultitypeValueConverter))]
		[Localizable(true)]
		[Editor(typeof(MultitypeValueEditor), typeof(UITypeEditor))]
		public object Increment
		{
			get { return _increment;}
			set { 
				// This compares references on boxed values, so an equal number in a new box still
				// goes through the conversion below.
				if (_increment != value)
				{
					// Null-like values are rejected so the arithmetic in the spin paths always has
					// an increment to unbox.
					if (StringHelper.IsNull(value))
					{
						throw new InvalidCastException(GaldaZoStrings.errNullArg);
					}

					Type src = value.GetType();
					Type des = DataType;

					// The value is stored as given only when it already has DataType, or when
					// DataType is object. Anything else is converted, so Increment = 5 on a double
					// control stores 5.0.
					if (src.Equals(des) || des.Equals(typeof(object)))
					{
						_increment = value;
					}
					else
					{
						_increment = value.ChangeTypeSmart(des, CultureInfo);
					}
				}
			}
		}

		///<exclude/>
		protected bool ShouldSerializeIncrement()
		{
			decimal increment = 0M;
			try
			{
				// If the conversion fails, increment stays 0 and the property is serialized. Any
				// numeric 1, such as 1, 1.0 or 1M, is not serialized.
				increment = (decimal)Convert.ChangeType(_increment, typeof(decimal), CultureInfo);
			}
			catch (Exception)
			{
			}
			return increment != 1M;
		}

		///<exclude/>
		protected void ResetIncrement()
		{
			Increment = 1M;
		}

		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public FlatStyle CalculatorButtonStyle
		{
			get 
			{
				return Calculator.ButtonFlatStyle;
			}
			set
			{
				Calculator.ButtonFlatStyle = value;
			}
		}

		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string CalculatorNumberFormat
		{
			get 
			{
				return Calculator.StoredFormat;
			}
			set
			{
				Calculator.StoredFormat = value;
			}
		}

		/// <summary>
		/// Gets the <see cref='C1DropDownForm'/> object that is used as the
		/// pop-out calculator.
		/// </summary>
		/// <value>A <see cref='C1DropDownForm'/>, used as the control's pop-out
		///term reference window.</value>
		/// <remarks>This is an internal class.  Generally only the <see cref='C1NumericEdit'/>
		///uses this object.  However, it is possible to do some customization of the
		///calculator in a numeric editor application.
		///</remarks>
		[C1Description("C1NumericEdit.Calculator", "The dropdown calculator object.")]
		[C1Category("DropDown")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public NumericEditCalculator Calculator
		{
			get
			{
				if (_calculator == null)
				{
					// The calculator belongs to the drop-down form when that form is a
					// DropDownCalculator, so settings made here reach the calculator the user
					// sees. The first result is cached for the life of the control.
					if (DefaultDropDownForm is DropDownCalculator)
					{
						_calculator = ((DropDownCalculator)DefaultDropDownForm).Calculator;
					}
					else
					{
						_calculator = new NumericEditCalculator();
					}
				}
				return _calculator;
			}
		}

		///<exclude/>
		protected bool ShouldSerializeCalculator()
		{
			// This always returns true because Calculator is serialized as Content, so the
			// designer writes its inner properties.
			return true;
		}

		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new bool DateTimeInput
		{
			get { return base.DateTimeInput; }
			set { base.DateTimeInput = value; }
		}
		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new int MinShortYear
		{
			get { return base.MinShortYear; }
			set { base.MinShortYear = value; }
		}
		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new bool TextDetached
		{
			get { return base.TextDetached; }
			set { base.TextDetached = value; }
		}
		///<exclude/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(false)]
		public new string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}
		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new bool CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}
		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new bool CurrentTimeZone
		{
			get { return base.CurrentTimeZone; }
			set { base.CurrentTimeZone = value; }
		}
		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new TimeSpan GMTOffset
		{
			get { return base.GMTOffset; }
			set { base.GMTOffset = value; }
		}
		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new DaylightTimeAdjustmentEnum DaylightTimeAdjustment
		{
			get { return base.DaylightTimeAdjustment; }
			set { base.DaylightTimeAdjustment = value; }
		}
		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new bool WrapDateTimeFields
		{
			get { return base.WrapDateTimeFields; }
			set { base.WrapDateTimeFields = value; }
		}
		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new bool AutoChangePosition
		{
			get {return base.AutoChangePosition;}
			set 
			{
				base.AutoChangePosition = value;
			}
		}

		#region SpinUp SpinDown

		/// <summary>
		/// Calling this method will raise the same events and perform the same actions as if the spin up button was clicked.
		/// </summary>
		public override void SpinUp()
		{
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);

			// Only with focus does the override parse the typed text and propose the stepped value
			// through validation; that completes the step. Otherwise, once e.Done is set, this
			// method stops before changing Value.
			if (Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}

			if (e.Done)
			{
				return;
			}

			base.OnUpDownButtonClick(e);

			if (e.Done)
			{
				return;
			}

			// Without focus, or when the event is not completed, the step is applied to Value
			// directly. A null result leaves Value as it is.
			object newValue = DoUpDownAction(Value, true, Increment);

			if (newValue != null)
			{
				Value = newValue;
			}
		}

		/// <summary>
		/// Calling this method will raise the same events and perform the same actions as if the spin up button was clicked.
		/// </summary>
		/// <param name="increment">The specified value for the increment.</param>
		public void SpinUp(object increment)
		{
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);

			if (Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}

			if (e.Done)
			{
				return;
			}

			base.OnUpDownButtonClick(e);

			if (e.Done)
			{
				return;
			}

			object newValue = DoUpDownAction(Value, true, increment);

			if (newValue != null)
			{
				Value = newValue;
			}
		}

		/// <summary>
		/// Calling this method will raise the same events and perform the same actions as if the spin down button was clicked.
		/// </summary>
		public override void SpinDown()
		{
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);

			if (Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}

			if (e.Done)
			{
				return;
			}

			base.OnUpDownButtonClick(e);

			if (e.Done)
			{
				return;
			}

			object newValue = DoUpDownAction(Value, false, Increment);

			if (newValue != null)
			{
				Value = newValue;
			}
		}

		/// <summary>
		/// Calling this method will raise the same events and perform the same actions as if the spin down button was clicked.
		/// </summary>
		/// <param name="decrement">The specified value for the decrement.</param>
		public void SpinDown(object decrement)
		{
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);

			if (Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}

			if (e.Done)
			{
				return;
			}

			base.OnUpDownButtonClick(e);

			if (e.Done)
			{
				return;
			}

			object newValue = DoUpDownAction(Value, false, decrement);

			if (newValue != null)
			{
				Value = newValue;
			}
		}

		/// <summary>
		/// A null increment falls back to Increment. The result is null for DBNull, and for any
		/// DataType not listed below, such as sbyte. Value must be boxed as exactly DataType,
		/// because the casts unbox and throw InvalidCastException otherwise.
		/// </summary>
		private object DoUpDownAction(object value, bool isIncrement, object increment)
		{
			if (increment == null)
			{
				increment = _increment;
			}

			object newValue = null;
			Type dest = DataType;

			if (value is System.DBNull)
				return null;

			if (isIncrement)
			{
				if (dest == typeof(byte))
				{
					// Convert.ToByte and similar methods throw OverflowException when the
					// increment does not fit, so a byte control given 300 throws instead of
					// stepping.
					newValue = (byte)value + System.Convert.ToByte(increment);
				}
				else if (dest == typeof(decimal))
				{
					// Decimal arithmetic throws OverflowException past decimal.MaxValue.
					newValue = (decimal)value + System.Convert.ToDecimal(increment);
				}
				else if (dest == typeof(double))
				{
					newValue = (double)value + System.Convert.ToDouble(increment);
				}
				else if (dest == typeof(short))
				{
					newValue = (short)value + System.Convert.ToInt16(increment);
				}
				else if (dest == typeof(int))
				{
					newValue = (int)value + System.Convert.ToInt32(increment);
				}
				else if (dest == typeof(long))
				{
					newValue = (long)value + System.Convert.ToInt64(increment);
				}
				else if (dest == typeof(ushort))
				{
					newValue = (ushort)value + System.Convert.ToUInt16(increment);
				}
				else if (dest == typeof(uint))
				{
					newValue = (uint)value + System.Convert.ToUInt32(increment);
				}
				else if (dest == typeof(ulong))
				{
					newValue = (ulong)value + System.Convert.ToUInt64(increment);
				}
				else if (dest == typeof(float))
				{
					newValue = (float)value + System.Convert.ToSingle(increment);
				}
			}
			else
			{
				if (dest == typeof(byte))
				{
					newValue = (byte)value - System.Convert.ToByte(increment);
				}
				else if (dest == typeof(decimal))
				{
					newValue = (decimal)value - System.Convert.ToDecimal(increment);
				}
				else if (dest == typeof(double))
				{
					newValue = (double)value - System.Convert.ToDouble(increment);
				}
				else if (dest == typeof(short))
				{
					newValue = (short)value - System.Convert.ToInt16(increment);
				}
				else if (dest == typeof(int))
				{
					newValue = (int)value - System.Convert.ToInt32(increment);
				}
				else if (dest == typeof(long))
				{
					newValue = (long)value - System.Convert.ToInt64(increment);
				}
				else if (dest == typeof(ushort))
				{
					newValue = (ushort)value - System.Convert.ToUInt16(increment);
				}
				else if (dest == typeof(uint))
				{
					newValue = (uint)value - System.Convert.ToUInt32(increment);
				}
				else if (dest == typeof(ulong))
				{
					newValue = (ulong)value - System.Convert.ToUInt64(increment);
				}
				else if (dest == typeof(float))
				{
					newValue = (float)value - System.Convert.ToSingle(increment);
				}
			}
			return newValue;
		}

		#endregion

		/// <summary>
		/// Increments or decrements the <see cref='C1NumericEdit'/> value when the user
		/// clicks the spin buttons or presses an arrow key.
		/// </summary>
		///	<remarks>
		/// This method performs the spin behavior when a user clicks on the
		/// increment/decrement stop on the control.  This method calls both the
		/// <see cref='C1NumericEdit.ParseContent'/> and <see cref='C1DropDownControl.OnUpDownButtonClick'/>
		/// methods internally.
		///	</remarks>
		protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			object o;

			// The parse works on a copy of ErrorInfo, so a failed parse does not change the
			// control's own settings.
			ErrorInfo str = ErrorInfo.Clone();
			// Check if Text is valid before adding
			if (ParseContent(Text, out o, str, false) != ErrorFlags.NoError)
			{
				// With invalid or empty text, nothing steps and the UpDownButtonClick event is not
				// raised.
				return;//invalid content
			}

			if (o == System.DBNull.Value || o==null)
				return;

			// Handlers run before the step. If one sets e.Done, the text is left untouched.
			base.OnUpDownButtonClick(e);

			if (e.Done)
			{
				return;
			}

			object newValue = null;
			Type dest = DataType;

			// we know the event args and everything was valid otherwise, so set the content now;
			if (e.Delta > 0)
			{
				if (dest == typeof(byte))
				{
					// Increment is unboxed without conversion. This works because the DataType
					// setter keeps it in the same type as the parsed value.
					newValue = (byte)o + (byte)_increment;
				}
				else if (dest == typeof(decimal))
				{
					newValue = (decimal)o + (decimal)_increment;
				}
				else if (dest == typeof(double))
				{
					newValue = (double)o + (double)_increment;
				}
				else if (dest == typeof(short))
				{
					newValue = (short)o + (short)_increment;
				}
				else if (dest == typeof(int))
				{
					newValue = (int)o + (int)_increment;
				}
				else if (dest == typeof(long))
				{
					newValue = (long)o + (long)_increment;
				}
				else if (dest == typeof(ushort))
				{
					newValue = (ushort)o + (ushort)_increment;
				}
				else if (dest == typeof(uint))
				{
					newValue = (uint)o + (uint)_increment;
				}
				else if (dest == typeof(ulong))
				{
					newValue = (ulong)o + (ulong)_increment;
				}
				else if (dest == typeof(float))
				{
					newValue = (float)o + (float)_increment;
				}
			}
			else if (e.Delta < 0)
			{
				if (dest == typeof(byte))
				{
					newValue = (byte)o - (byte)_increment;
				}
				else if (dest == typeof(decimal))
				{
					newValue = (decimal)o - (decimal)_increment;
				}
				else if (dest == typeof(double))
				{
					newValue = (double)o - (double)_increment;
				}
				else if (dest == typeof(short))
				{
					newValue = (short)o - (short)_increment;
				}
				else if (dest == typeof(int))
				{
					newValue = (int)o - (int)_increment;
				}
				else if (dest == typeof(long))
				{
					newValue = (long)o - (long)_increment;
				}
				else if (dest == typeof(ushort))
				{
					newValue = (ushort)o - (ushort)_increment;
				}
				else if (dest == typeof(uint))
				{
					newValue = (uint)o - (uint)_increment;
				}
				else if (dest == typeof(ulong))
				{
					newValue = (ulong)o - (ulong)_increment;
				}
				else if (dest == typeof(float))
				{
					newValue = (float)o - (float)_increment;
				}
			}

			if (newValue != null)
			{
				str = ErrorInfo.Clone();
				// The stepped value goes through the same pre- and post-validation as typed input.
				// On failure the old text stays.
				if (!PreValidation.Validate(System.Convert.ToString(newValue), str))
					return; // error
				if (!PostValidation.Validate(newValue, str))
					return; // error
				// reflect the change
				SetProposedValue(newValue);

				// arrow moved the caret to the end of the Text if it's RTL
				if (RightToLeft == RightToLeft.Yes)
					Select(Text.Length, 0);
			}
		}

		/// <summary>
		/// When overridden in a derived class, causes the drop-down form to be
		/// displayed below the control and raises the <see cref='C1DropDownControl.DropDown'/>
		/// event.
		/// </summary>
		/// <permission cref="System.Security.Permissions.SecurityPermission">Active UnmanagedCode permission.</permission>
		[SecurityPermissionAttribute(SecurityAction.InheritanceDemand, Unrestricted=true)]
		public override void OpenDropDown()
		{
			base.OpenDropDown();
			// The selection is cleared only when the form actually opened, so keystrokes go to the
			// calculator without replacing selected text.
			if (DroppedDown)
			{
				Select(0, 0);
			}
		}

		/// <summary>
		/// Updates the DataType when the associated object changes type.
		/// </summary>
		/// <param name="propertyType"></param>
		protected override void UpdateDataType(Type propertyType)
		{
			// Only these types are taken from a bound property. Others, including the unsigned
			// types, leave DataType unchanged.
			if (propertyType.Equals(typeof(byte))
				|| propertyType.Equals(typeof(decimal))
				|| propertyType.Equals(typeof(double))
				|| propertyType.Equals(typeof(short))
				|| propertyType.Equals(typeof(int))
				|| propertyType.Equals(typeof(long))
				|| propertyType.Equals(typeof(float)))
			{
				try
				{
					DataType = propertyType;
				}
				catch (Exception)
				{
					// Convert old value to NULL value to prevent error
					Value = System.DBNull.Value;
					DataType = propertyType;
				}
			}
		}

		///<exclude/>
		internal NumericEditAccessibilityProvider AccessibilityProvider
		{
			get
			{
				if (uiaProvider == null)
				{
					uiaProvider = new NumericEditAccessibilityProvider(this);
				}

				// The provider is refreshed on every access, so UIA clients read the current state
				// rather than that of the first request.
				uiaProvider.Refresh();

				return uiaProvider;
			}
		}

		/// <summary>
		/// The IRawElementProviderSimple interface for UIA
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override IRawElementProviderSimple UiaElement
		{
			get
			{
				return AccessibilityProvider;
			}
		}

		/// <summary>
		/// Override CreateAccessibilityInstance to implement UIA as well
		/// </summary>
		/// <returns></returns>
		protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			// No WinForms AccessibleObject is created. Accessibility is exposed through
			// UiaElement.
			return null;
		}

		/// <summary>
		/// Handles theming.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnVisualStyleChanged(System.EventArgs e)
		{
			base.OnVisualStyleChanged (e);
			// A Custom style is not pushed down, so the calculator keeps its own appearance in
			// that case.
			if (this.VisualStyle != VisualStyle.Custom)
			{
				Calculator.VisualStyle = VisualStyle;
			}
		}

		/// <summary>
		/// Content relative path to the theme resources
		/// </summary>
		protected internal override string DefaultThemeRootPath
		{
			get { return "GaldaZo\\C1NumericEdit\\"; }
		}

		///<exclude/>
		internal override void OnThemeChanged(object sender, ThemeHelper e, VisualStyle theme)
		{
			base.OnThemeChanged(sender, e, theme);
			// The calculator follows the control's theme even though it lives in a separate form.
			Calculator.ThemeChanged(sender, theme);
		}

	}
}
