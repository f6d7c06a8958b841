namespace C1.Win.GaldaZo
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using System.Security.Permissions;
	using C1.Win.GaldaZo.Localization;
	using static C1.Win.GaldaZo.Util;

	/// <summary>
	/// Represents a composite control that combines a <see cref="C1.Win.GaldaZo.C1NumericEdit"/> and a drop-down calculator 
	/// for numeric input.
	/// </summary>
	[ToolboxItem(true)]
	[DefaultEvent("ValueChanged")]
	[ToolboxBitmapAttribute(typeof(C1NumericEdit), "C1NumericEdit.png")]
	[LicenseProvider()]
	[C1Description("C1NumericEdit", "Represents a composite control that combines a NumericUpDown and a drop-down calculator for numeric input.")]
	public partial class C1NumericEdit : C1DropDownControl
	{
		#region Fields

		private NumericEditCalculator _calculator;
		/// <summary>
		/// Always held as a boxed value of exactly DataType. OnUpDownButtonClick unboxes it with a
		/// cast to that type, and a mismatch there throws InvalidCastException. Default is 1m, the
		/// value ShouldSerializeIncrement treats as default.
		/// </summary>
		private object _increment = (decimal)1;
		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of <see cref="C1.Win.GaldaZo.C1NumericEdit"/> class.
		/// </summary>
		public C1NumericEdit()
		{
			Init();
		}

		/// <summary>
		/// Both constructors call this, so every instance starts with decimal values, matching the
		/// DefaultValue on DataType.
		/// </summary>
		private void Init()
		{
			base.DataType = typeof(decimal);
		}

		/// <summary>
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public C1NumericEdit(string runtimeKey)
			: base(runtimeKey)
		{
			Init();
		}


		#endregion

		#region DefaultDropDownFormClassName Property ()

		/// <summary>
		/// Gets the type name of the default <see cref="C1.Win.GaldaZo.DropDownForm"/>.
		/// </summary>
		protected override string DefaultDropDownFormClassName
		{
			get
			{
				// Must stay the full name of DropDownCalculator. Calculator only reuses the
				// drop-down's calculator when DefaultDropDownForm is that type.
				return "C1.Win.GaldaZo.DropDownCalculator";
			}
		} // END DefaultDropDownFormClassName Property

		#endregion

		#region TypeRestriciton Property ()

		/// <summary>
		/// Gets the type of the value that the implementing C1DropDownControl expects.
		/// </summary>
		public override TypeRestrictionEnum TypeRestriction
		{
			get
			{
				return TypeRestrictionEnum.Numbers;
			}
		} // END TypeRestriction Property

		#endregion

		#region DataType property ()

		/// <summary>
		/// Type of the C1NumericEdit.Value property.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1NumericEdit.DataType", "Type of the Value property.")]
		[DefaultValue(typeof(decimal))]
		[Localizable(true)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.NumericDataTypeConverter))]
		[RefreshProperties(RefreshProperties.All)]
		public override Type DataType
		{
			get
			{
				return base.DataType;
			}
			set
			{
				// Setting the same type again is a no-op, so Increment is not reconverted.
				if (!base.DataType.Equals(value))
				{
					try
					{
						// The increment is converted before base.DataType changes. If both
						// conversions throw, the exception leaves the setter with DataType and
						// Increment unchanged, so the two stay in step.
						_increment = Convert.ChangeType(_increment, value, CultureInfo);
					}
					catch (Exception)
					{
						// Used when Convert.ChangeType throws, for example when _increment has no
						// IConvertible path to the new type.
						_increment = Util.ChangeType(_increment, value, CultureInfo);
					}

					// Runs only after Increment already has the new type, so the spin arithmetic
					// never sees a mismatched pair.
					base.DataType = value;
				}
			}
		} // END DataType Property

		#endregion

		#region FormatType Property ()

		/// <summary>
		/// Enumeration value determining the formatting method, including standard .NET 
		/// format specifiers, custom and programmatic formatting.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1NumericEdit.FormatType", "Enumeration value determining the formatting method, including standard .NET format specifiers, custom and programmatic formatting.")]
		[DefaultValue(FormatTypeEnum.DefaultFormat)]
		[Localizable(true)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.FormatTypeConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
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
		} // END FormatType Property

		#endregion

		#region Increment Property ()

		/// <summary>
		/// Indicates the amount to increment/decrement when the user clicks up/down buttons.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1NumericEdit.Increment", "Indicates the amount to increment/decrement when the user clicks up/down buttons.")]
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeValueEditor),
			typeof(System.Drawing.Design.UITypeEditor))]

		[TypeConverter(typeof(C1.Win.GaldaZo.Design.MultitypeValueConverter))]
		public object Increment
		{
			get
			{
				return _increment;
			}
			set
			{
				// This compares object references, so an equal value in a different box still goes
				// through the checks and conversion below.
				if (_increment != value)
				{
					// An increment that Util.IsObjectDbNull flags is refused, so the spin
					// arithmetic always has a number to add.
					if (Util.IsObjectDbNull(value))
					{
						throw new InvalidCastException(GaldaZoStrings.errNullArg);
					}

					Type vType = value.GetType();
					Type pType = base.DataType;

					// A value already of DataType is stored as given. With DataType object no
					// conversion target exists, so any type is kept.
					if (vType.Equals(pType) || pType.Equals(typeof(object)))
					{
						_increment = value;
						return;
					}

					// Converting here keeps the invariant on _increment. For example, an int 5
					// with decimal DataType is stored as 5m.
					_increment = Util.ChangeType(value, pType, CultureInfo);
				}
			}
		} // END Increment Property

		/// <summary>
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeIncrement()
		{
			// If the conversion below throws, tmp stays 0 and the increment is serialized. Any
			// value other than 1, such as 0.5, is serialized too; 1 of any numeric type is not.
			decimal tmp = 0;
			try
			{
				tmp = (decimal)Convert.ChangeType(_increment, typeof(decimal), CultureInfo);
			}
			catch (Exception) { }

			return tmp != 1;
		}

		/// <summary>
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		protected void ResetIncrement()
		{
			// Goes through the setter, so 1m is converted to the current DataType.
			Increment = 1m;
		}

		#endregion

		#region CalculatorButtonStyle Property ()

		/// <summary>
		/// Gets or sets the flat style value from the FlatStyle enumeration for the buttons on the calculator.
		/// Sets the FlatStyle property of all buttons on the calculator to the indicated value.
		/// You can make all buttons on the calculator have a flat look by setting the FlatStyle property 
		/// to the value Flat. The other setting you might want to consider is FlatAppearance.BorderSize, 
		/// which sets the border size.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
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
		} // END CalculatorButtonStyle Property

		#endregion

		#region CalculatorNumberFormat Property ()

		// Hides CalculatorNumberFormat from UI.
		/// <summary>
		/// Gets or sets the number format of the values stored in the calculator.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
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
		} // END CalculatorNumberFormat Property

		#endregion

		#region Calculator Property ()

		/// <summary>
		/// The dropdown calculator object.
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1NumericEdit.Calculator", "The dropdown calculator object.")]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NumericEditCalculator Calculator
		{
			get
			{
				if (_calculator == null)
				{
					// Created once and cached. When the default drop-down is a DropDownCalculator,
					// its calculator is shared; otherwise a standalone calculator holds the
					// settings.
					if (!(DefaultDropDownForm is DropDownCalculator))
					{
						_calculator = new NumericEditCalculator();
					}
					else
					{
						_calculator = ((DropDownCalculator)DefaultDropDownForm).Calculator;
					}
				}

				return _calculator;
			}
		} // END Calculator Property

		protected bool ShouldSerializeCalculator()
		{
			// Always serialized, so calculator settings made in the designer are written out even
			// when unchanged.
			return true;
		}

		#endregion

		#region subclassing

		/// <summary>
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new bool DateTimeInput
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
		/// <summary>
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(false)]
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
		/// <summary>
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		/// Supports forms designer infrastructure and is not intended to be used directly from your code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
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
		/// Increment value in the control: Increment property value will be added to the current control value.
		/// </summary>
		public override void SpinUp()
		{
			// Delta 1 marks an increase. The override below runs only while the control has focus,
			// since it parses the current Text.
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);

			if (Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}

			// A handler that sets Done stops the spin here, before Value is touched.
			if (e.Done)
			{
				return;
			}

			base.OnUpDownButtonClick(e);

			if (e.Done)
				return;

			// A null result (DBNull Value or a DataType not handled) leaves Value unchanged.
			object res = GetIncrementedValue(Value, true, Increment);
			if (res != null)
				Value = res;
		}

		/// <summary>
		/// Increment value in the control: specified value will be added to the current control value.
		/// </summary>
		/// <param name="increment">Value to increment the control value.</param>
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
				return;

			// The given increment is used only in the unfocused path. The focused path through
			// OnUpDownButtonClick uses _increment.
			object res = GetIncrementedValue(Value, true, increment);
			if (res != null)
				Value = res;
		}

		/// <summary>
		/// Decrement value in the control: Increment property value will be subtracted from the current control value.
		/// </summary>
		public override void SpinDown()
		{
			// Delta -1 marks a decrease, which the override handles as subtraction.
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
				return;

			object res = GetIncrementedValue(Value, false, Increment);
			if (res != null)
				Value = res;
		}

		/// <summary>
		/// Decrement value in the control: specified value will be subtracted from the current control value.
		/// </summary>
		/// <param name="decrement">Value to decrement the control value.</param>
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
				return;

			object res = GetIncrementedValue(Value, false, decrement);
			if (res != null)
				Value = res;
		}

		private object GetIncrementedValue(object value, bool increment, object incrementValue)
		{
			// A null increment falls back to the Increment property value.
			if (incrementValue == null) incrementValue = _increment;

			object res = null;
			Type t = DataType;

			// DBNull means no value to step from. The caller treats null as "leave Value
			// unchanged".
			if (value is DBNull)
				return null;

			// The casts of value unbox, so Value must be boxed as exactly DataType or an
			// InvalidCastException is thrown. Convert.ToXxx throws OverflowException for an
			// increment outside the target range, such as 300 for byte. For byte, short and
			// ushort, C# widens the sum to int, so (byte)255 + 1 yields the int 256. Decimal
			// overflow always throws OverflowException.
			if (increment)
			{
				if (t == typeof(byte))
					res = ((byte)value) + Convert.ToByte(incrementValue);
				else if (t == typeof(decimal))
					res = ((decimal)value) + Convert.ToDecimal(incrementValue);
				else if (t == typeof(double))
					res = ((double)value) + Convert.ToDouble(incrementValue);
				else if (t == typeof(short))
					res = ((short)value) + Convert.ToInt16(incrementValue);
				else if (t == typeof(int))
					res = ((int)value) + Convert.ToInt32(incrementValue);
				else if (t == typeof(long))
					res = ((long)value) + Convert.ToInt64(incrementValue);
				else if (t == typeof(ushort))
					res = ((ushort)value) + Convert.ToUInt16(incrementValue);
				else if (t == typeof(uint))
					res = uint.MaxValue - ((uint)value) < Convert.ToUInt32(incrementValue) ? null : (object)(((uint)value) + Convert.ToUInt32(incrementValue));
				else if (t == typeof(ulong))
					res = ulong.MaxValue - ((ulong)value) < Convert.ToUInt64(incrementValue) ? null : (object)(((ulong)value) + Convert.ToUInt64(incrementValue));
				else if (t == typeof(float))
					res = ((float)value) + Convert.ToSingle(incrementValue);
			}
			else
			{
				if (t == typeof(byte))
					res = ((byte)value) - Convert.ToByte(incrementValue);
				else if (t == typeof(decimal))
					res = ((decimal)value) - Convert.ToDecimal(incrementValue);
				else if (t == typeof(double))
					res = ((double)value) - Convert.ToDouble(incrementValue);
				else if (t == typeof(short))
					res = ((short)value) - Convert.ToInt16(incrementValue);
				else if (t == typeof(int))
					res = ((int)value) - Convert.ToInt32(incrementValue);
				else if (t == typeof(long))
					res = ((long)value) - Convert.ToInt64(incrementValue);
				else if (t == typeof(ushort))
					res = ((ushort)value) - Convert.ToUInt16(incrementValue);
				else if (t == typeof(uint))
					res = ((uint)value) < Convert.ToUInt32(incrementValue) ? null : (object)(((uint)value) - Convert.ToUInt32(incrementValue));
				else if (t == typeof(ulong))
					res = ((ulong)value) < Convert.ToUInt64(incrementValue) ? null : (object)(((ulong)value) - Convert.ToUInt64(incrementValue));
				else if (t == typeof(float))
					res = ((float)value) - Convert.ToSingle(incrementValue);
			}

			// Null for any DataType not listed, sbyte and object included, and for an unsigned step
			// below zero or past the type's maximum.
			return res;
		}

		/// <summary>
		/// Raises the UpDownButtonClick event.
		/// </summary>
		/// <param name="e">An <see cref="UpDownButtonClickEventArgs"/> that contains the event data.</param>
		protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			// The parse works on a clone of ErrorInfo, so a failed parse here leaves the control's
			// own error settings as they were.
			object val;
			ErrorInfo err = ErrorInfo.Clone();
			// Text that does not parse, or parses to no value, raises no event and changes
			// nothing.
			if (ParseContent(out val, err) != ErrorReasonEnum.NoErrors ||
				val == DBNull.Value || val == null) return;

			// Handlers see the event before the step is applied and can take it over by setting
			// Done.
			base.OnUpDownButtonClick(e);
			if (e.Done) return;

			object newVal = null;
			Type t = DataType;
			// A Delta of 0 leaves newVal null, so nothing is proposed.
			if (e.Delta > 0)
			{
				if (t == typeof(byte))
					newVal = ((byte)val) + ((byte)_increment);
				else if (t == typeof(decimal))
					newVal = ((decimal)val) + ((decimal)_increment);
				else if (t == typeof(double))
					newVal = ((double)val) + ((double)_increment);
				else if (t == typeof(short))
					newVal = ((short)val) + ((short)_increment);
				else if (t == typeof(int))
					newVal = ((int)val) + ((int)_increment);
				else if (t == typeof(long))
					newVal = ((long)val) + ((long)_increment);
				else if (t == typeof(ushort))
					newVal = ((ushort)val) + ((ushort)_increment);
				else if (t == typeof(uint))
					newVal = uint.MaxValue - ((uint)val) < ((uint)_increment) ? null : (object)(((uint)val) + ((uint)_increment));
				else if (t == typeof(ulong))
					newVal = ulong.MaxValue - ((ulong)val) < ((ulong)_increment) ? null : (object)(((ulong)val) + ((ulong)_increment));
				else if (t == typeof(float))
					newVal = ((float)val) + ((float)_increment);
			}
			else if (e.Delta < 0)
			{
				if (t == typeof(byte))
					newVal = ((byte)val) - ((byte)_increment);
				else if (t == typeof(decimal))
					newVal = ((decimal)val) - ((decimal)_increment);
				else if (t == typeof(double))
					newVal = ((double)val) - ((double)_increment);
				else if (t == typeof(short))
					newVal = ((short)val) - ((short)_increment);
				else if (t == typeof(int))
					newVal = ((int)val) - ((int)_increment);
				else if (t == typeof(long))
					newVal = ((long)val) - ((long)_increment);
				else if (t == typeof(ushort))
					newVal = ((ushort)val) - ((ushort)_increment);
				else if (t == typeof(uint))
					newVal = ((uint)val) < ((uint)_increment) ? null : (object)(((uint)val) - ((uint)_increment));
				else if (t == typeof(ulong))
					newVal = ((ulong)val) < ((ulong)_increment) ? null : (object)(((ulong)val) - ((ulong)_increment));
				else if (t == typeof(float))
					newVal = ((float)val) - ((float)_increment);
			}

			if (newVal != null)
			{
				err = ErrorInfo.Clone();
				// The new value must pass both pre-validation on its string form and
				// post-validation on the typed value. Otherwise it is dropped and the text stays
				// as typed.
				if (!PreValidation.Validate(Convert.ToString(newVal), err)) return;
				if (!PostValidation.Validate(newVal, err)) return;

				// Proposed rather than committed, so the edit goes through the control's normal
				// posting.
				SetProposedValue(newVal);

				// With right-to-left text, the caret is moved to the end of the text after the
				// update.
				if (RightToLeft == RightToLeft.Yes)
				{
					Select(Text.Length, 0);
				}
			}
		}

		/// <summary>
		/// Opens the drop-down.
		/// </summary>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		public override void OpenDropDown()
		{
			base.OpenDropDown();

			// Opening can fail to drop the form, so the selection is cleared only when it is
			// actually shown.
			if (DroppedDown)
			{
				Select(0, 0);
			}
		}

		protected override void UpdateDataType(Type propertyType)
		{
			// Only these seven types are taken from a bound property. Any other type, including
			// the unsigned ones, leaves DataType unchanged.
			if
				(
				propertyType.Equals(typeof(byte)) ||
				propertyType.Equals(typeof(decimal)) ||
				propertyType.Equals(typeof(double)) ||
				propertyType.Equals(typeof(short)) ||
				propertyType.Equals(typeof(int)) ||
				propertyType.Equals(typeof(long)) ||
				propertyType.Equals(typeof(float))
				)
			{
				try
				{
					this.DataType = propertyType;
				}
				catch (Exception)
				{
					// If switching type throws with the current value, the value is cleared to
					// DBNull and the switch is retried once. A second failure propagates.
					this.Value = DBNull.Value;
					this.DataType = propertyType;
				}
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Raises the VisualStyleChanged event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnVisualStyleChanged(EventArgs e)
		{
			base.OnVisualStyleChanged(e);

			// A Custom style is not copied, so the calculator keeps its own style in that case.
			if (VisualStyle != VisualStyle.Custom)
			{
				Calculator.VisualStyle = this.VisualStyle;
			}
		}

		#endregion
		#region Theme

		/// <summary>
		/// Default path to the style. E.g. GaldaZo/C1NumericEdit/
		/// </summary>
		protected internal override string DefaultThemeRootPath
		{
			get { return "GaldaZo\\C1NumericEdit\\"; }
		}

		/// <summary>
		/// Used for applying themes; also passes the theme on to the calculator.
		/// </summary>
		/// <param name="theme"></param>
		/// <param name="themeDescriptor"></param>
		/// <param name="visualStyle"></param>
		internal override void OnThemeChanged(object theme, ThemeDescriptor themeDescriptor, VisualStyle visualStyle)
		{
			base.OnThemeChanged(theme, themeDescriptor, visualStyle);

			// Runs after the base applies the theme, so the calculator follows the same theme.
			Calculator.ThemeChanged(theme, visualStyle);
			
		}
		#endregion
	}
}
