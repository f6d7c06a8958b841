using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a Windows control which allows user to input or view numerical information.	
	/// </summary>
	[ToolboxBitmap(typeof(C1NumericEdit), "C1NumericEdit.png")]
	[ToolboxItem(true)]
	[DefaultEvent("ValueChanged")]
	[LicenseProvider]
	public class C1NumericEdit : C1DropDownControl
	{
		private NumericEditCalculator calculator = null;

		private object increment = (object)1m;

		/// <summary>
		/// Constructor.
		/// </summary>
		public C1NumericEdit()
		{
			init();
		}

		private void init()
		{
			// Both constructors set decimal so DataType matches its DefaultValue attribute and the
			// default increment, which is 1m.
			base.DataType = typeof(decimal);
		}

		/// <summary>
		/// Constructor for internal usage only.
		/// </summary>
		/// <param name="runtimeKey">License key.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1NumericEdit(string runtimeKey): base(runtimeKey)
		{
			init();
		}

		/// <summary>
		/// Indicates the name of the active DropDownForm class. 
		/// The value of this property is "C1.Win.GaldaZo.DropDownCalculator" and can
		/// be overridden in derived classes.
		/// </summary>
		protected override string DefaultDropDownFormClassName
		{
			get
			{
				return typeof(DropDownCalculator).FullName;
			}
		}

		/// <summary>
		/// Returns the type restriction category that the control associates with.
		/// </summary>
		public override TypeRestrictionEnum TypeRestriction
		{
			get
			{
				return TypeRestrictionEnum.Numbers;
			}
		}

		/// <summary>
		/// Gets or sets the type of the <see cref="Value"/> property. The default value is <c>System.Decimal</c>.
		/// </summary>
		[C1Category("Data")]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(NumericDataTypeConverter))]
		[DefaultValue(typeof(decimal))]
		[Localizable(true)]
		[C1Description("C1NumericEdit.DataType", "Type of the Value property.")]
		public override Type DataType
		{
			get
			{
				return base.DataType;
			}
			set
			{
					if(!DataType.Equals(value))
					{
						try
						{
							// Increment is kept in the same type as DataType so the unboxing casts
							// in OnUpDownButtonClick succeed. Convert.ChangeType is tried first,
							// with Util.ChangeType as the fallback when it throws.
							increment = Convert.ChangeType(increment, value, CultureInfo);
						}
						catch(Exception)
						{
							increment = Util.ChangeType(increment, value, CultureInfo);
						}

						// Set after the conversion so that if Util.ChangeType also throws,
						// DataType is left unchanged.
						base.DataType = value;
					}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how the <see cref="Value"/> property of the control will be formatted. The default value is <see cref="FormatTypeEnum.DefaultFormat"/>.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1NumericEdit.FormatType", "Enumeration value determining the formatting method, including standard .NET format specifiers, custom and programmatic formatting.")]
        [DefaultValue(FormatTypeEnum.DefaultFormat)]
		[TypeConverter(typeof(FormatTypeConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public new FormatTypeEnum FormatType
		{
			get { return base.FormatType; }
			set { base.FormatType = value; }
		}

		/// <summary>
		/// Indicates the amount to increment/decrement when the user clicks up/down buttons.
		/// The default value is 1.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1NumericEdit.Increment", "Indicates the amount to increment/decrement when the user clicks up/down buttons.")]
		[Localizable(true)]
		[Editor(typeof(MultitypeValueEditor), typeof(UITypeEditor)), TypeConverter(typeof(MultitypeValueConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		public object Increment
		{
			get
			{
				return this.increment;
			}
			set
			{
				// This compares object references, so a new boxed value equal to the current one
				// still goes through the conversion.
				if(this.increment != value)
				{
					// Null and DBNull are rejected because the spin arithmetic cannot use them.
					if(Util.IsObjectDbNull(value))
						throw new InvalidCastException(GaldaZoStrings.errNullArg);

					Type valueType = value.GetType();
					Type type = this.DataType;
					// When DataType is object, the value is stored with its own type and is not
					// converted.
					if(valueType.Equals(type) || type.Equals(typeof(object)))
					{
						this.increment = value;
						return;
					}
					else
					{
						this.increment = Util.ChangeType(value, type, CultureInfo);
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the contents of the Increment property should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeIncrement()
		{
			// Stays 0 if the conversion fails, so an unconvertible increment is reported as
			// non-default and gets serialized.
			decimal d = 0;
			try
			{
				d = (decimal)Convert.ChangeType(this.increment, typeof(decimal), CultureInfo);
			}
			catch(Exception)
			{
				// silently discard any exceptions in order to avoid unintentional application break
			}
			// Compared as decimal, so an increment of 1 in any numeric type counts as the default.
			return d != 1;
		}

		/// <summary>
		/// Resets the Increment property value to its default value.
		/// </summary>
		protected void ResetIncrement()
		{
			this.Increment = (object)1m;
		}

		/// <summary>
		/// Gets or sets the <see cref="FlatStyle"/> property of the calculator's buttons.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FlatStyle CalculatorButtonStyle
		{
			get { return Calculator.ButtonFlatStyle; }
			set { Calculator.ButtonFlatStyle = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="StoredFormat" /> property of the <see cref="Calculator" />.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CalculatorNumberFormat
		{
			get { return Calculator.StoredFormat; }
			set { Calculator.StoredFormat = value; }
		}

		/// <summary>
		/// Returns the <see cref="NumericEditCalculator"/> object associated with the active control.
		/// </summary>
		[C1Category("DropDown")]
		[C1Description("C1NumericEdit.Calculator", "The dropdown calculator object.")]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NumericEditCalculator Calculator
		{
			get
			{
				// Created lazily. When the default dropdown form is a DropDownCalculator, this
				// shares its calculator, so settings made here apply to the dropdown; otherwise a
				// standalone instance holds the settings.
				if(calculator == null)
				{
					if(DefaultDropDownForm is DropDownCalculator)
					{
						calculator = ((DropDownCalculator)DefaultDropDownForm).Calculator;
					}
					else
					{
						calculator = new NumericEditCalculator();
					}
				}
				return calculator;
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Calculator"/> property should be serialized at design time.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeCalculator()
		{
			// Always serialized because the designer persists the calculator's contents rather
			// than replacing the object.
			return true;
		}

		/// <summary>
		/// Determines whether the control should include date time keywords.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Specifies minimum number of digits needed to displayed short year (without century part, e.g. 01 - 2001, 99 - 1999).
		/// </summary>
		/// <value>An integer value representing minimum number of digits.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int MinShortYear
		{
			get { return base.MinShortYear; }
			set { base.MinShortYear = value; }
		}

		/// <summary>
		/// Determines whether to use the current unique value as the control's contents.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool TextDetached
		{
			get { return base.TextDetached; }
			set { base.TextDetached = value; }
		}

		/// <summary>
		/// Gets or sets the text of the control.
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
		/// Gets or sets a value indicating whether entering invalid content should cause the control's <see cref="Control.Validating" /> event when it loses focus.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}

		/// <summary>
		/// Determines which timezone the control should use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Places the GMT offset to use in Value calculations.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Determines if daylight time adjustment should take place.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Gets or sets a value indicating whether the control allows the user to wrap date-time fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Controls whether the control should change date time field position automatically.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Increments the Value property by 1 (or by a value specified in Increment property).
		/// </summary>
		public override void SpinUp()
		{
			// While focused, the override below does the whole step, since it edits the text being
			// typed. Otherwise the spin runs through two stages: the base handler, which can set
			// e.Done to stop it, and a direct change of Value. The same pattern repeats in the
			// other three spin methods.
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);
			if(Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}
			if(e.Done)
				return;
			base.OnUpDownButtonClick(e);
			if(e.Done)
				return;
			// A null result from calcChange means Value is DBNull or DataType is not a numeric
			// type handled there; Value is then left alone.
			object o = calcChange(Value, true, Increment);
			if(o != null)
				Value = o;
		}

		/// <summary>
		/// Increments the Value property by a specified value.
		/// </summary>
		public void SpinUp(object increment)
		{
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);
			if(Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}
			if(e.Done)
				return;
			base.OnUpDownButtonClick(e);
			if(e.Done)
				return;
			object o = calcChange(Value, true, increment);
			if(o != null)
				Value = o;
		}

		/// <summary>
		/// Decrements the Value property by 1 (or by a value specified in Increment property).
		/// </summary>
		public override void SpinDown()
		{
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);
			if(Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}
			if(e.Done)
				return;
			base.OnUpDownButtonClick(e);
			if(e.Done)
				return;
			object o = calcChange(Value, false, Increment);
			if(o != null)
				Value = o;
		}

		/// <summary>
		/// Decrements the Value property by a specified value.
		/// </summary>
		public void SpinDown(object decrement)
		{
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);
			if(Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}
			if(e.Done)
				return;
			base.OnUpDownButtonClick(e);
			if(e.Done)
				return;
			object o = calcChange(Value, false, decrement);
			if(o != null)
				Value = o;
		}

		private object calcChange(object val, bool sum, object change)
		{
			// A null argument to SpinUp(object) or SpinDown(object) falls back to the Increment
			// property.
			if(change == null)
				change = this.increment;

			// Stays null when DataType is none of the listed numeric types, so SpinUp and SpinDown
			// leave Value unchanged in that case.
			object o = null;

			Type type = DataType;

			// if value is db null then we don't update anything
			if(val is DBNull)
				return null;

			// if "sum" flag is true then increase the value, otherwise decrease it.
			#region calculation
			if(sum)
			{
				if(type == typeof(byte))
					o = (byte)val + Convert.ToByte(change);
				else if(type == typeof(decimal))
					o = (decimal)val + Convert.ToDecimal(change);
				else if(type == typeof(double))
					o = (double)val + Convert.ToDouble(change);
				else if(type == typeof(short))
					o = (short)val + Convert.ToInt16(change);
				else if(type == typeof(int))
					o = (int)val + Convert.ToInt32(change);
				else if(type == typeof(long))
					o = (long)val + Convert.ToInt64(change);
				else if(type == typeof(ushort))
					o = (ushort)val + Convert.ToUInt16(change);
				else if(type == typeof(uint))
					o = (uint)val + Convert.ToUInt32(change);
				else if(type == typeof(ulong))
					o = (ulong)val + Convert.ToUInt64(change);
				else if(type == typeof(float))
					o = (float)val + Convert.ToSingle(change);
			}
			else
			{
				if(type == typeof(byte))
					o = (byte)val - Convert.ToByte(change);
				else if(type == typeof(decimal))
					o = (decimal)val - Convert.ToDecimal(change);
				else if(type == typeof(double))
					o = (double)val - Convert.ToDouble(change);
				else if(type == typeof(short))
					o = (short)val - Convert.ToInt16(change);
				else if(type == typeof(int))
					o = (int)val - Convert.ToInt32(change);
				else if(type == typeof(long))
					o = (long)val - Convert.ToInt64(change);
				else if(type == typeof(ushort))
					o = (ushort)val - Convert.ToUInt16(change);
				else if(type == typeof(uint))
					o = (uint)val - Convert.ToUInt32(change);
				else if(type == typeof(ulong))
					o = (ulong)val - Convert.ToUInt64(change);
				else if(type == typeof(float))
					o = (float)val - Convert.ToSingle(change);
			}
			#endregion

			return o;
		}

		/// <summary>
		/// Occurs when any of the control's buttons are clicked (includes up/down buttons spinning).
		/// </summary>
		/// <param name="e">An UpDownButtonClickEventArgs object containing the event data.</param>
		protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			object val;
			// A clone is passed so parsing here does not alter the control's own ErrorInfo.
			ErrorInfo ei = ErrorInfo.Clone();
			// The spin is ignored while the typed text does not parse, so an invalid entry is
			// never used as the base of the step.
			if(ParseContent(out val, ei) != ParseResult.Success)
				return;
			base.OnUpDownButtonClick(e);
			if(e.Done)
				return;

			try
			{
				object o = null;
	
				// if incrementing N then do sum, otherwise do subtraction
				Type type = DataType;

				if(e.Delta > 0)
				{
					if(type == typeof(byte))
						o = (byte)val + (byte)increment;
					else if(type == typeof(decimal))
						o = (decimal)val + (decimal)increment;
					else if(type == typeof(double))
						o = (double)val + (double)increment;
					else if(type == typeof(short))
						o = (short)val + (short)increment;
					else if(type == typeof(int))
						o = (int)val + (int)increment;
					else if(type == typeof(long))
						o = (long)val + (long)increment;
					else if(type == typeof(ushort))
						o = (ushort)val + (ushort)increment;
					else if(type == typeof(uint))
						o = (uint)val + (uint)increment;
					else if(type == typeof(ulong))
						o = (ulong)val + (ulong)increment;
					else if(type == typeof(float))
						o = (float)val + (float)increment;
				}
				else if(e.Delta < 0)
				{
					if(type == typeof(byte))
						o = (byte)val - (byte)increment;
					else if(type == typeof(decimal))
						o = (decimal)val - (decimal)increment;
					else if(type == typeof(double))
						o = (double)val - (double)increment;
					else if(type == typeof(short))
						o = (short)val - (short)increment;
					else if(type == typeof(int))
						o = (int)val - (int)increment;
					else if(type == typeof(long))
						o = (long)val - (long)increment;
					else if(type == typeof(ushort))
						o = (ushort)val - (ushort)increment;
					else if(type == typeof(uint))
						o = (uint)val - (uint)increment;
					else if(type == typeof(ulong))
						o = (ulong)val - (ulong)increment;
					else if(type == typeof(float))
						o = (float)val - (float)increment;
				}

				if(o != null)
				{
					bool exception = false;
					try
					{
						SetProposedValue(o);
					}
					catch(Exception)
					{
						exception = true;
					}
					// A value that threw in SetProposedValue or that fails to parse back, such as
					// one out of range for the type, is rolled back to the value parsed before the
					// spin.
					if(exception || ParseContent(out o, ei) != ParseResult.Success)
					{
						SetProposedValue(val);
					}
					else
					{
						// With right-to-left text the caret is moved to the end of the text after
						// a successful spin.
						if(RightToLeft == RightToLeft.Yes)
							Select(Text.Length, 0);
					}
				}
			}
			catch(Exception)
			{
				return;
			}
		}

		/// <summary>
		/// Opens the dropdown form.
		/// </summary>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted=true)]
		public override void OpenDropDown()
		{
			base.OpenDropDown ();
			// The caret is moved to the start once the dropdown is actually open.
			if(DroppedDown)
				Select(0, 0);
		}

		/// <summary>
		/// Updates the value of the DataType property.
		/// </summary>
		/// <param name="propertyType">A Type object containing information about the new value of the property.</param>
		protected override void UpdateDataType(Type propertyType)
		{
			// Only these types are taken from a bound property; unsigned types and others leave
			// DataType unchanged.
			if(
				propertyType.Equals(typeof(byte))
				|| propertyType.Equals(typeof(decimal))
				|| propertyType.Equals(typeof(double))
				|| propertyType.Equals(typeof(short))
				|| propertyType.Equals(typeof(int))
				|| propertyType.Equals(typeof(long))
				|| propertyType.Equals(typeof(float))
				)
			{
				try
				{
					DataType = propertyType;
				}
				catch(Exception)
				{
					// If the current value cannot be carried over to the new type, it is cleared
					// to DBNull and the type change is tried again.
					Value = DBNull.Value;
					DataType = propertyType;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.VisualStyleChanged" /> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnVisualStyleChanged(EventArgs e)
		{
			base.OnVisualStyleChanged(e);
			// A Custom style on the control does not overwrite the calculator's own style.
			if (VisualStyle != VisualStyle.Custom)
				Calculator.VisualStyle = VisualStyle;
		}

		/// <summary>
		/// Gets the default relative root path of the control.
		/// </summary>
		protected internal override string DefaultThemeRootPath
		{
			get { return @"GaldaZo\C1NumericEdit\"; }
		}

		/// <summary>
		/// Customizes the control's visual appearance.
		/// </summary>
		/// <param name="theme">A string which contains theme's XML content.</param>
		/// <param name="themeDescriptor">A ThemeDescriptor describing the theme.</param>
		/// <param name="visualStyle">A VisualStyle enumeration value describing the theme.</param>
		internal override void OnThemeChanged(object theme, ThemeDescriptor themeDescriptor, VisualStyle visualStyle)
		{
			base.OnThemeChanged(theme, themeDescriptor, visualStyle);
			Calculator.ThemeChanged(theme, visualStyle);
		}
	}
}
