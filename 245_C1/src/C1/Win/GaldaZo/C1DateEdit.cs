using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	[LicenseProvider(typeof(C1LicenseProvider))]
	[ToolboxBitmap(typeof(C1.Win.GaldaZo.C1DateEdit), "C1DateEdit.png")]
	[ToolboxItem(typeof(C1.Win.Util.Toolbox.LegacyItem))]
	[DefaultEvent("ValueChanged")]
	[C1Description("C1ControlLegacy", "This is a legacy control; use {0} instead.", "C1.Win.Calendar.C1DateEdit")]
	public class C1DateEdit : C1.Win.GaldaZo.C1DropDownControl
	{
		private DateEditMonthCalendar _calendar;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DateEdit"/> class.
		/// </summary>
		public C1DateEdit()
			: base()
		{
			createEvent();
		}

		private void createEvent()
		{
			base.DataType = typeof(DateTime);
			// The data type is fixed to DateTime here. The DataType setter and UpdateDataType are
			// both empty, so it cannot be changed later.
			this.RetainTimeOnDateChange = true;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the C1DateEdit and optionally releases 
		/// the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; 
		/// false to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// This calendar may belong to the default drop-down form, so disposing the control
				// disposes it too.
				if (_calendar != null)
				{
					((System.IDisposable)_calendar).Dispose();
					_calendar = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Determines the part which receives focus when control first appears.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DateEdit.InitialField", "Gets or sets the date-time field position when a control receives input focus.")]
		[Localizable(true)]
		[DefaultValue(DateTimeField.Manual)]
		public DateTimeField InitialField { get; set; }

		/// <summary>
		/// Determines whether the spinner moves to the minimum value when it reaches the maximum, 
		/// or to the maximum when it reaches the minimum.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1DateEdit.AllowSpinLoop", "Determines whether the spinner moves to the minimum value when it reaches the maximum, or to the maximum when it reaches the minimum.")]
		[DefaultValue(false)]
		public bool AllowSpinLoop { get; set; }


		internal override bool IsLegacyLayout()
		{
			// Legacy layout is tied directly to AllowSpinLoop.
			return AllowSpinLoop;
		}

		/// <summary>
		/// Indicates whether to retain the current time value when the date is changed via the drop down calendar.
		/// </summary>
		[C1Description("C1DateEdit.RetainTimeOnDateChange", "Indicates whether to retain the current time value when the date is changed via the drop down calendar.")]
		[C1Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localizable(false)]
		[DefaultValue(true)]
		public bool RetainTimeOnDateChange { get; set; }

		/// <summary>
		/// Name of default dropdown form for this control.
		/// </summary>
		protected override string DefaultDropDownFormClassName
		{
			get
			{
				return "C1.Win.GaldaZo.DropDownCalendar";
			}
		}

		/// <summary>
		/// Restrict input type.
		/// </summary>
		public override C1.Win.GaldaZo.TypeRestrictionEnum TypeRestriction
		{
			get
			{
				return TypeRestrictionEnum.DateTime;
			}
		}

		/// <summary>
		/// This property is used to access calendar.
		/// </summary>
		[C1Description("C1DateEdit.Calendar", "The dropdown calendar object.")]
		[C1Category("DropDown")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public DateEditMonthCalendar Calendar
		{
			get
			{
				// Created lazily on first access. When the drop-down form is a DropDownCalendar,
				// its calendar is shared, so settings made here are what the user sees. Otherwise
				// a standalone calendar with no panel is created.
				if (_calendar == null)
				{
					if (DefaultDropDownForm is DropDownCalendar)
					{
						_calendar = ((DropDownCalendar)DefaultDropDownForm).Calendar;
					}
					else
					{
						_calendar = new DateEditMonthCalendar(null);
					}
					if (CultureInfo != null)
					{
						_calendar.CurrentCulture = CultureInfo;
						_calendar.CalendarSystem = CultureInfo.DateTimeFormat.Calendar;
					}
					// A Custom style on either the control or the calendar is left alone, so
					// custom calendar styling is not overwritten.
					if (VisualStyle != VisualStyle.Custom)
					{
						if (_calendar.VisualStyle != VisualStyle.Custom)
						{
							_calendar.VisualStyle = VisualStyle;
						}
					}
				}
				// Right-to-left settings are reapplied on every get, so they follow the control
				// even after the calendar exists.
				_calendar.RightToLeft = RightToLeft;
				_calendar.RightToLeftLayout = RightToLeft == RightToLeft.Yes;

				return _calendar;
			}
		}


		protected bool ShouldSerializeCalendar()
		{
			return true;
		}
		/// <summary>
		/// Determines a formatting method used to show the value.
		/// </summary>
		[C1Description("C1DateEdit.FormatType", "Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting.")]
		[C1Category("Format")]
		[DefaultValue(FormatTypeEnum.DefaultFormat)]
		[TypeConverter(typeof(FormatTypeConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public new C1.Win.GaldaZo.FormatTypeEnum FormatType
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
		internal static bool HasFloatingPlaceholder
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Specifies the type of data represented in the value of the control.
		/// </summary>
		/// <value>
		/// Permitted values are DateTime, Int32, Double, Object, Single, Decimal, Currency, String.
		/// By default the control considers the DataType to be type DateTime, if TypeRestriction is
		/// set to Mask. If TypeRestriction set to None, the type is conventionally considered to be
		/// String.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type DataType
		{
			get
			{
				return base.DataType;
			}
			set
			{
			}
		}

		/// <summary>
		///  Indicates whether a control should include Text in its serialized format. .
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
		/// Gets or sets the string assigned to the control. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Gets or sets a value indicating whether or not the control
		/// causes validation to be performed on any controls that
		/// require validation when it receives focus.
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
		/// Sets the numeric input mode of the control. You can use this
		/// property, and the NumericInputKeys property, to create a masked box that
		/// accepts numeric data from the case pad of the keyboard.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool NumericInput
		{
			get
			{
				return base.NumericInput;
			}
			set
			{
				base.NumericInput = value;
			}
		}


		/// <summary>
		/// Determines which keyboard keys are accepted when the control
		/// is in numeric input mode (NumericInput == true).
		/// If the keyboard does not have a case pad,
		/// and the NumericInput is true, the control translates
		/// the top row keys for <a href="C1.Win.GaldaZo.C1DateEdit.html">C1DateEdit</a>,
		/// <a href="C1.Win.GaldaZo.C1NumericEdit.html">C1NumericEdit</a>, and
		/// <a href="C1.Win.GaldaZo.C1CurrencyEdit.html">C1CurrencyEdit</a>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new C1.Win.GaldaZo.NumericInputKeyFlags NumericInputKeys
		{
			get
			{
				return base.NumericInputKeys;
			}
			set
			{
				base.NumericInputKeys = value;
			}
		}




		protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
		{
			base.OnUpDownButtonClick(e);
			if (!e.Done)
			{
				if (DropDownStyle != DropDownStyle.DropDownList)
				{
					if (e.Delta > 0)
					{
						// Each unit of Delta is one separate step of the text input, so a delta of
						// 3 steps three times.
						for (int i = 0; i < e.Delta; i++)
						{
							IncDateTimeInput();
						}
					}
					else
					{
						for (int i = 0; i < -e.Delta; i++)
						{
							DecDateTimeInput();
						}
					}
					// EditMode is cleared while the text is committed to Value, then restored, so
					// the user's editing state is unchanged.
					bool edit = EditMode;
					EditMode = false;
					UpdateValueWithCurrentText();
					EditMode = edit;
					return;
				}
				// if drop down is list we shouldn't call UpdateValueWithCurrentText
				object o = Value;
				if (o is DateTime)
				{
					DateTime dt = (DateTime)o;
					Value = dt.AddDays(e.Delta);
				}
			}
		}

		/// <summary>
		/// Fires when the <see cref="DataType"/> property is changed.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event System.EventHandler DataTypeChanged
		{
			add
			{
				base.DataTypeChanged += value;
			}
			remove
			{
				base.DataTypeChanged -= value;
			}
		}

		protected override void UpdateDataType(Type propertyType)
		{
		}

		protected override void OnVisualStyleChanged(EventArgs e)
		{
			base.OnVisualStyleChanged(e);

			// Checking the field avoids creating the calendar just to style it. The getter applies
			// the style on creation.
			if (_calendar != null)
			{
				if (VisualStyle != VisualStyle.Custom)
				{
					Calendar.VisualStyle = VisualStyle;
				}
			}
		}


		protected override void OnCultureInfoSetup(CultureInfoSetupEventArgs e)
		{
			base.OnCultureInfoSetup(e);
			// As with the style, culture is pushed only to an existing calendar, and the getter
			// applies it on creation.
			if ((_calendar != null) && (e.CultureInfo != null))
			{
				_calendar.CurrentCulture = e.CultureInfo;
				_calendar.CalendarSystem = e.CultureInfo.DateTimeFormat.Calendar;
			}
		}

		private object GetNext(object d, bool plus, TimeSpan span)
		{
			if (d is DateTime)
			{
				DateTime dt = (DateTime)d;
				if (plus)
				{
					// Adding uses the full span. Subtracting below goes field by field and so
					// ignores ticks below one millisecond. For example, 1.02:30 subtracts 1 day, 2
					// hours and 30 minutes.
					dt = dt.Add(span);
				}
				else
				{
					dt = dt.AddDays(-1 * span.Days);
					dt = dt.AddHours(-1 * span.Hours);
					dt = dt.AddMinutes(-1 * span.Minutes);
					dt = dt.AddSeconds(-1 * span.Seconds);
					dt = dt.AddMilliseconds(-1 * span.Milliseconds);
				}

				// Wrapping lands exactly on the opposite limit, and the overshoot is not carried
				// over. For example, stepping +1 day from MaxDate gives MinDate. Without
				// AllowSpinLoop, the result is returned unclamped.
				if (AllowSpinLoop)
				{
					if (plus && dt > Calendar.MaxDate)
					{
						dt = Calendar.MinDate;
					}
					else if (!plus && dt < Calendar.MinDate)
					{
						dt = Calendar.MaxDate;
					}
				}
				return dt;
			}
			// A null or DBNull value yields null, and the callers then leave Value unchanged.
			return null;
		}

		/// <summary>
		/// Increases the date by one day.
		/// </summary>
		/// <remarks>
		/// <para>The one-day span can be defined in the
		/// <see cref="C1DateEdit.Calendar">C1DateEdit.Calendar</see>.<see cref="DateEditMonthCalendar.UpDownIncrement"/> property.</para>
		/// </remarks>
		public override void SpinUp()
		{
			TimeSpan span = new TimeSpan(1, 0, 0, 0);
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);
			// The override runs only while focused, and it completes the step itself. Otherwise the
			// base handlers run, and a handler setting Done stops the step.
			if (Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}
			base.OnUpDownButtonClick(e);
			if (e.Done)
			{
				return;
			}

			object o = GetNext(Value, true, span);
			if (o != null)
			{
				Value = o;
			}
		}

		/// <summary>
		/// Increases the date by the specified value.
		/// </summary>
		/// <param name="increment">The value, by which to increase the date.</param>
		public void SpinUp(TimeSpan increment)
        {
			// Same sequence as SpinUp(), but with a caller-supplied span. A zero span leaves the
			// date unchanged unless wrapping applies.
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(1, false);
			if (Focused)
			{
				OnUpDownButtonClick(e);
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

			object o = GetNext(Value, true, increment);
			if (o != null)
			{
				Value = o;
			}
        }

		/// <summary>
		/// Decreases the date by one day.
		/// </summary>
		public override void SpinDown()
		{
			TimeSpan span = new TimeSpan(1, 0, 0, 0);
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);
			if (Focused)
			{
				OnUpDownButtonClick(e);
				return;
			}
			base.OnUpDownButtonClick(e);
			if (e.Done)
			{
				return;
			}

			object o = GetNext(Value, false, span);
			if (o != null)
			{
				Value = o;
			}
		}

		/// <summary>
		/// Decreases the date by the specified value.
		/// </summary>
		/// <param name="decrement">The value, by which to decrease the date.</param>
		public void SpinDown(TimeSpan decrement)
		{
			// Mirror of SpinUp(TimeSpan), with delta -1 and subtraction.
			UpDownButtonClickEventArgs e = new UpDownButtonClickEventArgs(-1, false);
			if (Focused)
			{
				OnUpDownButtonClick(e);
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

			object o = GetNext(Value, false, decrement);
			if (o != null)
			{
				Value = o;
			}
        }

		protected override void UpdateSelection()
		{
			// With empty text there is nothing to select. When GoToField succeeds, it has already
			// placed the selection.
			if (Text != String.Empty && Text != null)
			{
				if (GoToField(InitialField, true)) return;
				base.UpdateSelection();
			}
		}
		protected internal override string DefaultThemeRootPath
		{
			get
			{
				return "GaldaZoLegacy\\C1DateEdit\\";
			}
		}

		internal override void OnThemeChanged(object sender, VisualStyle2 ts, VisualStyle vs)
		{
			base.OnThemeChanged(sender, ts, vs);
			// Reading Calendar creates it if needed, so a theme change always reaches a calendar.
			Calendar.ThemeChanged(sender, vs);
		}
	}
}
