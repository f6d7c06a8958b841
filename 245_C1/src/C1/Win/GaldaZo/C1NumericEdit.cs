using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using System.Windows.Automation.Provider;
using System.Security.Permissions;
using System.ComponentModel.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a combined control that has a numeric editing field and a calculator.
	/// </summary>
	[C1Description("C1NumericEdit", "Represents a composite control that combines a NumericUpDown and a drop-down calculator for numeric input.")]
	[ToolboxBitmap(typeof(C1NumericEdit),"C1NumericEdit.png")]
	[ToolboxItem(true)]
	[DefaultEvent("ValueChanged")]
	[LicenseProvider(typeof(global::C1LicenseProvider))]
	public class C1NumericEdit : C1DropDownControl
	{
		private NumericEditCalculator _calculator = null;
		private object _increment = (object)decimal.One;
		private NumericEditProvider _uiaElement = null;

		#region Members
		public C1NumericEdit()
		{
			// The default type, decimal, matches the initial decimal.One increment.
			InitializeDataType();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				// The automation provider exists only if UiaElement was read.
				_uiaElement?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeDataType()
		{
			// The type is assigned on base directly, which skips the increment conversion in this
			// class's setter. Both start as decimal, so no conversion is needed.
			base.DataType = typeof(decimal);
		}
		#endregion Members

		#region DropDown
		/// <summary>
		/// Opens the drop-down portion of the control and clears the selection
		/// in the edit portion.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted=true)]
		public override void OpenDropDown()
		{
			base.OpenDropDown();
			// The selection is cleared only when the drop-down actually ended up open.
			if (DroppedDown)
			{
				this.Select(0, 0);
			}
		}

		/// <summary>
		/// Name of the class of the control used for the drop-down list.
		/// </summary>
		/// <value>'C1.Win.GaldaZo.DropDownCalculator'.</value>
		protected override string DefaultDropDownFormClassName { get { return "C1.Win.GaldaZo.DropDownCalculator"; } }
		#endregion

		#region DataType
		/// <summary>
		/// Describes the types of data this control can contain.
		/// </summary>
		/// <value><see cref="TypeRestrictionEnum.Numbers"/></value>
		public override TypeRestrictionEnum TypeRestriction { get { return TypeRestrictionEnum.Numbers; } }

		/// <summary>
		/// Type of the <see cref="Value"/> <see cref="Object"/> that will be contained in this control.
		/// </summary>
		[C1Description("C1NumericEdit.DataType", "Type of the Value property.")]
		[C1Category("Data")]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.NumericDataTypeConverter))]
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
				if (!base.DataType.Equals(value))
				{
					try
					{
						// The increment is converted before the base type changes. If both
						// conversions throw, the exception propagates and DataType keeps its old
						// type. ChangeType is tried first, and TextHelper.ConvertValue handles
						// what it rejects.
						_increment = Convert.ChangeType(_increment, value, CultureInfo);
					}
					catch (Exception)
					{
						_increment = TextHelper.ConvertValue(_increment, value, CultureInfo);
					}
					base.DataType = value;
				}
			}
		}

		#endregion

		#region FormatType
		/// <summary>
		/// Determines if formatting is done using the standard .NET format specifiers, custom
		/// formatting, or programmatic formatting.
		/// </summary>
		[C1Description("C1NumericEdit.FormatType", "Enumeration value determining the formatting method, including standard .NET format specifiers, custom and programmatic formatting.")]
		[C1Category("Format")]
		[DefaultValue(FormatTypeEnum.DefaultFormat)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.FormatTypeConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public new FormatTypeEnum FormatType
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
		#endregion

		#region Spin

		/// <summary>
		/// Determines the amount by which the value will be increment or decremented when 
		/// the buttons on the control are clicked.
		/// </summary>
		[C1Description("C1NumericEdit.Increment", "Indicates the amount to increment/decrement when the user clicks up/down buttons.")]
		[C1Category("Data")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.MultitypeValueConverter))]
		[Localizable(true)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public object Increment
		{
			get
			{
				return _increment;
			}
			set
			{
				// Boxed values compare by reference here, so an equal value in a new box still
				// goes through the checks and conversion below.
				if (_increment != value)
				{
					// Null and DBNull are rejected with InvalidCastException, so the step always
					// holds a value.
					if (TextHelper.IsNullOrDBNull(value))
					{
						throw new InvalidCastException(GaldaZoStrings.errNullArg);
					}
					Type type = value.GetType();
					Type dataType = DataType;
					// The value is stored as given only when its type already equals DataType or
					// DataType is object. Otherwise it is converted, so OnUpDownButtonClick can
					// unbox it as DataType.
					if (type.Equals(dataType) || dataType.Equals(typeof(object)))
					{
						_increment = value;
					}
					else
					{
						_increment = TextHelper.ConvertValue(value, dataType, CultureInfo);
					}
				}
			}
		}

		/// <summary>
		/// Specifies if code should serialize the Increment property.
		/// </summary>
		/// <returns>True if code should serialize the property.</returns>
		protected bool ShouldSerializeIncrement()
		{
			decimal incr = 0;
			try
			{
				// If the increment can't become a decimal, incr stays 0 and the property is
				// serialized. Example: an int 1 converts to 1m and is not written, while 0.5 is
				// written.
				incr = (decimal)Convert.ChangeType(_increment, typeof(decimal), CultureInfo);
			}
			catch (Exception) { }
			return incr != 1;
		}

		/// <summary>
		/// Resets the Increment property to the default value.
		/// </summary>
		protected void ResetIncrement()
		{
			// This goes through the setter, so decimal.One is converted to the current DataType.
			Increment = decimal.One;
		}

		/// <summary>
		/// Determines the color and style for the buttons on the drop-down.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FlatStyle CalculatorButtonStyle
		{
			get
			{
				// Reading or writing this creates the calculator through the Calculator getter if
				// it doesn't exist yet.
				return Calculator.ButtonFlatStyle;
			}
			set
			{
				Calculator.ButtonFlatStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the format string used to display the result when 
		/// a calculation is completed and the calculator stores its result.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Gets the dropdown calculator object.
		/// </summary>
		/// <remarks>
		/// Note that the Calculator always returns the same instance of the calculator in
		/// order to persist the state between successive opening of the dropdown.
		/// </remarks>
		[C1Description("C1NumericEdit.Calculator", "The dropdown calculator object.")]
		[C1Category("DropDown")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public NumericEditCalculator Calculator
		{
			get
			{
				// the returned DropDownForm is recreated every now and then, so the control must
				// return the same instance of the calculator every time in order to remember its internal state
				if (_calculator == null)
				{
					// Only a DropDownCalculator shares its calculator with this control. Any other
					// default form type gets a separate instance.
					if (DefaultDropDownForm is DropDownCalculator)
						_calculator = ((DropDownCalculator)DefaultDropDownForm).Calculator;
					else
						_calculator = new NumericEditCalculator();
				}
				return _calculator;
			}
		}

		/// <summary>
		/// Specifies if code should serialize the Spin property.
		/// </summary>
		/// <returns>True if code should serialize the property.</returns>
		protected bool ShouldSerializeCalculator() { return true; }
		#endregion

		#region Hidden attributes

		/// <summary>
		/// This property is overridden and has no affect on the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool DateTimeInput
		{
			get { return base.DateTimeInput; }
			set { base.DateTimeInput = value; }
		}

		/// <summary>
		/// This property is overridden and has no affect on the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new int MinShortYear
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

		/// <summary>
		/// This property is overridden and has no affect on the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool TextDetached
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

		/// <summary>
		/// This property is overridden and has no affect on the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false)]
		public new string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		/// <summary>
		/// This property is overridden and has no affect on the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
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

		/// <summary>
		/// This property is overridden and has no affect on the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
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

		/// <summary>
		/// This property is overridden and has no affect on the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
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

		/// <summary>
		/// This property is overridden and has no affect on the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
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

		/// <summary>
		/// This property is overridden and has no affect on the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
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

		/// <summary>
		/// This property is overridden and has no affect on the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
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
		#endregion

		#region Methods
		/// <summary>
		/// Raises the control's standard up button and performs the standard spin behavior.
		/// </summary>
		public override void SpinUp()
		{
			UpDownButtonClickEventArgs args = new UpDownButtonClickEventArgs(1, false);
			// The override runs only while the control has focus, and completes the step. A
			// handler that sets Done stops the method before Value is changed.
			if(this.Focused)
			{
				OnUpDownButtonClick(args);
				return;
			}
			if (args.Done) return;
			base.OnUpDownButtonClick(args);
			if (args.Done) return;
			// A null result, from a DBNull value or an unsupported type, leaves Value unchanged.
			object proposedValue = AddToValue(Value, true, Increment);
			if (proposedValue != null)
				Value = proposedValue;
		}

		/// <summary>
		/// Raises the control's standard up button and performs the standard spin behavior.
		/// </summary>
		public void SpinUp(object increment)
		{
			// This follows the same sequence as SpinUp(). A null increment falls back to the
			// stored increment inside AddToValue.
			UpDownButtonClickEventArgs args = new UpDownButtonClickEventArgs(1, false);
			if(this.Focused)
			{
				OnUpDownButtonClick(args);
				return;
			}
			if (args.Done) return;
			base.OnUpDownButtonClick(args);
			if (args.Done) return;
			object proposedValue = AddToValue(Value, true, increment);
			if (proposedValue != null)
				Value = proposedValue;
		}

		/// <summary>
		/// Raises the control's standard down button and performs the standard spin behavior.
		/// </summary>
		public override void SpinDown()
		{
			UpDownButtonClickEventArgs args = new UpDownButtonClickEventArgs(-1, false);
			if(this.Focused)
			{
				OnUpDownButtonClick(args);
				return;
			}
			if (args.Done) return;
			base.OnUpDownButtonClick(args);
			if (args.Done) return;
			object proposedValue = AddToValue(Value, false, Increment);
			if (proposedValue != null)
				Value = proposedValue;
		}

		/// <summary>
		/// Raises the control's standard down button and performs the standard spin behavior.
		/// </summary>
		public void SpinDown(object decrement)
		{
			// This follows the same sequence as SpinDown(). A null decrement falls back to the
			// stored increment inside AddToValue.
			UpDownButtonClickEventArgs args = new UpDownButtonClickEventArgs(-1, false);
			if(this.Focused)
			{
				OnUpDownButtonClick(args);
				return;
			}
			if (args.Done) return;
			base.OnUpDownButtonClick(args);
			if (args.Done) return;
			object proposedValue = AddToValue(Value, false, decrement);
			if (proposedValue != null)
				Value = proposedValue;
		}

		/// <summary>
		/// Increments or decrements c from a
		/// </summary>
		/// <param name="a">This number returns result</param>
		/// <param name="b">true if c is incremented from a, false otherwise</param>
		/// <param name="c">This number increment/decrement from a</param>
		/// <returns></returns>
		private object AddToValue(object a, bool b, object c)
		{
			// A null step falls back to the stored increment, so a null argument behaves like the
			// parameterless overloads.
			if (c == null)
				c = _increment;
			object m = null;
			Type type = DataType;
			// A DBNull value yields null, and the callers then leave Value as it is.
			if (a is DBNull)
				return null;
			// Convert.ToXxx throws OverflowException when the step doesn't fit the target type,
			// e.g. Convert.ToByte(300). Example: int value 5 with step 2 gives 7 going up and 3
			// going down.
			if (b)
			{
				if (type == typeof(byte))
					m = (byte)a + Convert.ToByte(c);
				else if (type == typeof(decimal))
					m = (decimal)a + Convert.ToDecimal(c);
				else if (type == typeof(double))
					m = (double)a + Convert.ToDouble(c);
				else if (type == typeof(short))
					m = (short)a + Convert.ToInt16(c);
				else if (type == typeof(int))
					m = (int)a + Convert.ToInt32(c);
				else if (type == typeof(long))
					m = (long)a + Convert.ToInt64(c);
				else if (type == typeof(ushort))
					m = (ushort)a + Convert.ToUInt16(c);
				else if (type == typeof(uint))
					m = (uint)a + Convert.ToUInt32(c);
				else if (type == typeof(ulong))
					m = (ulong)a + Convert.ToUInt64(c);
				else if (type == typeof(float))
					m = (float)a + Convert.ToSingle(c);
			}
			else
			{
				if (type == typeof(byte))
					m = (byte)a - Convert.ToByte(c);
				else if (type == typeof(decimal))
					m = (decimal)a - Convert.ToDecimal(c);
				else if (type == typeof(double))
					m = (double)a - Convert.ToDouble(c);
				else if (type == typeof(short))
					m = (short)a - Convert.ToInt16(c);
				else if (type == typeof(int))
					m = (int)a - Convert.ToInt32(c);
				else if (type == typeof(long))
					m = (long)a - Convert.ToInt64(c);
				else if (type == typeof(ushort))
					m = (ushort)a - Convert.ToUInt16(c);
				else if (type == typeof(uint))
					m = (uint)a - Convert.ToUInt32(c);
				else if (type == typeof(ulong))
					m = (ulong)a - Convert.ToUInt64(c);
				else if (type == typeof(float))
					m = (float)a - Convert.ToSingle(c);
			}
			// The result stays null for a DataType outside these ten types, so spinning does
			// nothing for them.
			return m;
		}
		#endregion

		#region protected
		/// <summary>
		/// Processes taps on the spin control and calculates the appropriate new value.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			object result;
			ErrorInfo info = ErrorInfo.Clone();
			// The step works on the parsed text rather than Value, so an uncommitted entry is
			// stepped as typed. If the text fails to parse, or parses to null or DBNull, the
			// control is left unchanged and base handlers are not raised.
			if (this.ParseContent(base.Text, out result, info, false) != JustifyResult.Succeeded || (result == DBNull.Value || result == null))
				return;
			base.OnUpDownButtonClick(e);
			if (e.Done) return;
			object val = null;
			Type type = base.DataType;
			if (e.Delta > 0)
			{
				// The unboxing casts need _increment to be boxed as exactly DataType. The DataType
				// and Increment setters convert it on every change, except when DataType is
				// object, which matches no branch here. Example: decimal text 2.5 with increment
				// 0.5 stepped up gives 3.0.
				if (type == typeof(byte))
					val = (byte)result + (byte)_increment;
				else if (type == typeof(decimal))
					val = (decimal)result + (decimal)_increment;
				else if (type == typeof(double))
					val = (double)result + (double)_increment;
				else if (type == typeof(short))
					val = (short)result + (short)_increment;
				else if (type == typeof(int))
					val = (int)result + (int)_increment;
				else if (type == typeof(long))
					val = (long)result + (long)_increment;
				else if (type == typeof(ushort))
					val = (ushort)result + (ushort)_increment;
				else if (type == typeof(uint))
					val = (uint)result + (uint)_increment;
				else if (type == typeof(ulong))
					val = (ulong)result + (ulong)_increment;
				else if (type == typeof(float))
					val = (float)result + (float)_increment;
			}
			else if (e.Delta < 0)
			{
				if (type == typeof(byte))
					val = (byte)result - (byte)_increment;
				else if (type == typeof(decimal))
					val = (decimal)result - (decimal)_increment;
				else if (type == typeof(double))
					val = (double)result - (double)_increment;
				else if (type == typeof(short))
					val = (short)result - (short)_increment;
				else if (type == typeof(int))
					val = (int)result - (int)_increment;
				else if (type == typeof(long))
					val = (long)result - (long)_increment;
				else if (type == typeof(ushort))
					val = (ushort)result - (ushort)_increment;
				else if (type == typeof(uint))
					val = (uint)result - (uint)_increment;
				else if (type == typeof(ulong))
					val = (ulong)result - (ulong)_increment;
				else if (type == typeof(float))
					val = (float)result - (float)_increment;
			}
			// A zero Delta, or a type outside this list, leaves val null, and nothing is applied.
			if (val != null)
			{
				info = ErrorInfo.Clone();
				// Each check gets its own ErrorInfo copy, so the control's ErrorInfo is not
				// changed. Pre-validation sees the text form and post-validation sees the typed
				// value. A failure in either discards the step.
				if (!PreValidation.Validate((string)Convert.ToString(val), info))
					return;
				if (!PostValidation.Validate(val, info))
					return;
				this.SetProposedValue(val);
				// With right-to-left layout, the caret is placed after the last character of the
				// new text.
				if (RightToLeft == RightToLeft.Yes) this.Select(base.Text.Length, 0);
			}
		}

		/// <summary>
		/// Updates the DataType property only when the control is the specified numeric type.
		/// </summary>
		/// <param name="propertyType">The type to set the DataType property to if the control is the correct type.</param>
		protected override void UpdateDataType(Type propertyType)
		{
			// Only these seven types are adopted. Unsigned types, sbyte and all others leave
			// DataType unchanged.
			if (propertyType.Equals(typeof(byte)) ||
				propertyType.Equals(typeof(decimal)) ||
				propertyType.Equals(typeof(double)) ||
				propertyType.Equals(typeof(short)) ||
				propertyType.Equals(typeof(int)) ||
				propertyType.Equals(typeof(long)) ||
				propertyType.Equals(typeof(float)))
			{
				try
				{
					DataType = propertyType;
				}
				catch (Exception)
				{
					// If the assignment throws, Value is cleared to DBNull and the type is set
					// again. An exception from the second attempt propagates to the caller.
					Value = DBNull.Value;
					DataType = propertyType;
				}
			}
		}

		internal NumericEditProvider HasFloatingPlaceholder
		{
			get
			{
				// The provider is created once and refreshed with Ensure on every access. Dispose
				// releases it.
				if (_uiaElement == null)
				{
					_uiaElement = new NumericEditProvider(this);
				}
				_uiaElement.Ensure();
				return _uiaElement;
			}
		}

		/// <summary>
		/// Gets UI Automation provider for the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override IRawElementProviderSimple UiaElement
		{
			get { return HasFloatingPlaceholder; }
		}

		/// <summary>
		/// Creates an object that provides accessibility information within an application.
		/// </summary>
		/// <returns>An <see cref="AccessibleObject"/> associated with the control.</returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return null;
		}

		#region Themes

		/// <summary>
		/// Gets the default path to the root directory containing custom themes.
		/// </summary>
		protected internal override string DefaultThemeRootPath
		{
			get { return @"GaldaZoLegacy\C1NumericEdit\"; }
		}

		internal override void OnThemeChanged(object sender, VisualStyle2 e, VisualStyle visualStyle)
		{
			base.OnThemeChanged(sender, e, visualStyle);

			// The calculator follows the theme after the base has applied it to the control.
			Calculator.ThemeChanged(sender, visualStyle);
		}

		protected override void OnVisualStyleChanged(EventArgs e)
		{
			base.OnVisualStyleChanged(e);

			// The System style is not passed on, so the calculator then keeps its last style.
			if (VisualStyle != VisualStyle.System)
			{
				Calculator.VisualStyle = VisualStyle;
			}
		}

		#endregion Themes

		#endregion protected

	}
}
