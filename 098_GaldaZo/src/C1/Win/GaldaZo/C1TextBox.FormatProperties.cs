using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using C1.Win.GaldaZo.Localization;
using System.Diagnostics;

namespace C1.Win.GaldaZo
{
    /// <summary>
	/// Represents a data bound control used for editing information 
	/// in text form while supporting data formatting, mask editing,  
	/// data validation etc.
	/// </summary>
	public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, 
		NumericEditHost, IInputBinding, IDataBindingHost,
		C1.Win.C1Themes.Shared.IC1ThemeControl, IValueEditor, IThemeAware
	{
		#region Public properties

		#region Format options

		/// <summary>
		/// Enumeration value determining the formatting method,
		/// including standard .NET format specifiers, custom and 
		/// programmatic formatting.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.FormatType", 
			 "Enumeration value determining the formatting method, " +
			 "including standard .NET format specifiers, custom and " +
			 "programmatic formatting.")]
		[DefaultValue(FormatTypeEnum.DefaultFormat)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.FormatTypeConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public FormatTypeEnum FormatType 
		{
			// The getter is marked DebuggerStepThrough, so the debugger does not step into it.
			[System.Diagnostics.DebuggerStepThrough()]
			get { return formatType;}
			set
			{
				// Every format-related setter ends with RefreshFormattedText, so the displayed
				// text follows the new setting at once.
				formatType = value;
				RefreshFormattedText();
			}
		}


		/// <summary>
		/// Custom	format specifier used if FormatType = FormatTypeEnum.CustomFormat.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.CustomFormat",
			 "Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string CustomFormat 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return customFormat;}
			set 
			{
				// A null is stored as "", so the getter never returns null.
				customFormat = value != null ? value : "";
				RefreshFormattedText();
			}
		}
		
		/// <summary>
		/// String representing a DbNull value.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.NullText",
			 "String representing a DbNull value.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string NullText 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return formattedText;}
			set 
			{
				// A null is stored as "", so the getter never returns null.
				formattedText = value != null ? value : "";
				RefreshFormattedText();
			}
		}
		
		/// <summary>
		/// If True, empty strings are interpreted as null values (DbNull).
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.EmptyAsNull",
			 "If True, empty strings are interpreted as null values (DbNull).")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool EmptyAsNull 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return emptyAsNull;}
			set 
			{ 
				// This setting does not refresh the display. It applies only when a Value is
				// assigned, where an empty string then becomes DBNull.
				emptyAsNull = value;
			}
		}
		
		/// <summary>
		/// If True, leading spaces are removed.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.TrimStart",
			 "If True, leading spaces are removed.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool TrimStart 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return isLoading;}
			set 
			{ 
				isLoading = value;
				RefreshFormattedText();
			}
		}
		
		/// <summary>
		/// If True, trailing spaces are removed.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.TrimEnd",
			 "If True, trailing spaces are removed.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool TrimEnd 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return isNotifying;}
			set 
			{
				isNotifying = value;
				RefreshFormattedText();
			}
		}		
		
		/// <summary>
		/// The edit mask string restricting user input.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.EditMask",
			 "The edit mask string restricting user input.")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public string EditMask 
		{
			get { return maskInfo.EditMask;}
			set 
			{
				maskInfo.EditMask = value;
				RefreshFormattedText();
			}
		}
		
		/// <summary>
		/// Sets or gets a value indicating whether a special
		/// edit mode is used for numeric values.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.NumericInput",
			 "Sets or gets a value indicating whether a special " +
			 "edit mode is used for numeric values.")]
		[DefaultValue(true)]
		public virtual bool NumericInput
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return isSetting; }
			set
			{
				isSetting = value;
			}
		}

		/// <summary>
		/// Enables/disables the special keys used when NumericInput = True.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.NumericInputKeys",
			 "Enables/disables the special keys used when NumericInput = True.")]
		[DefaultValue(NumericInputKeyFlags.Standard)]
		public NumericInputKeyFlags NumericInputKeys
		{
			get 
			{ 
				// With no bindingHelper the getter reports Standard, and the setter ignores
				// assignments.
				if (bindingHelper != null)
					return bindingHelper.i; 
				else 
					return NumericInputKeyFlags.Standard;
			}
			set
			{
				// The new flags are stored only when numericKeysValidator.bu accepts the change
				// from the current flags.
				if (bindingHelper != null && numericKeysValidator.bu(bindingHelper.i, value))
						bindingHelper.i = value;
			}
		}

		/// <summary>
		/// Sets or gets  a value indicating whether a special 
		/// edit mode is used for DateTime values.
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1TextBox.DateTimeInput",
			 "Sets or gets  a value indicating whether a special " + 
			 "edit mode is used for DateTime values.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		public virtual bool DateTimeInput
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return dateTimeInputEnabled; }
			set
			{
				dateTimeInputEnabled = value;
			}
		}

		/// <summary>
		/// If True, the control`s stored Value is in current time zone; otherwise, 
		/// the Value is adjusted to the time zone defined by the GMTOffset property.
		/// </summary>
		[C1Category("Date-Time")]
		[C1Description("C1TextBox.CurrentTimeZone",
			 "If True, the control`s stored Value is in current time zone; otherwise, " +
			 "the Value is adjusted to the time zone defined by the GMTOffset property.")]
		[Localizable(true)]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool CurrentTimeZone
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return allowNull; }
			set
			{
				allowNull = value;
				RefreshFormattedText();
			}
		}

		/// <summary>
		/// The time zone of the Value property used if CurrentTimeZone = False.
		/// </summary>
		[C1Category("Date-Time")]
		[C1Description("C1TextBox.GMTOffset",
			 "The time zone of the Value property used if CurrentTimeZone = False.")]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.GMTOffsetPropertyConverter))]
		[MergableProperty(false)]
		[Localizable(true)]
		public TimeSpan GMTOffset
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return utcOffset; }
			set
			{
				// Only the hour and minute parts are kept. Days, seconds and smaller units are
				// dropped. For example, 1.05:30:45 is stored as 05:30:00, and -05:30 keeps both
				// negative parts.
				utcOffset = new TimeSpan(value.Hours, value.Minutes, 0);
				RefreshFormattedText();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeGMTOffset()
		{
			// GMTOffset is written to designer code only when CurrentTimeZone is False, because
			// the offset is used only then.
			return !allowNull;
		}

		/// <summary>
		/// If this property is False the month will be automaticaly incremented 
		/// when the user spins the date past the end of the month. The same about 
		/// other parts of the date/time value.
		/// </summary>
		[C1Category("Date-Time")]
		[C1Description("C1TextBox.WrapDateTimeFields",
			 "If this property is False the month will be automatically incremented when " +
			 "the user spins the date past the end of the month. The same about " +
			 "other parts of the date/time value.")]
		[DefaultValue(true)]
        public bool WrapDateTimeFields
		{
			// With no dateTimeEditor this reports False, even though the declared default is True.
			[System.Diagnostics.DebuggerStepThrough()]
			get { return dateTimeEditor != null && dateTimeEditor.CycleSegments; }
			set
			{
				// Without a dateTimeEditor the assignment is dropped and not remembered.
				if (dateTimeEditor != null)
				    dateTimeEditor.CycleSegments = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the position of the caret 
		/// is automatically moved to the first field when the last field is filled.
		/// </summary>
		[C1Category("Date-Time")]
		[C1Description("C1TextBox.LoopPosition",
			 "Gets or sets a value indicating whether the position of the caret " +
			 "is automatically moved to the first field when the last field is filled.")]
		[DefaultValue(true)]
		public bool LoopPosition
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return isMultiline; }
			set 
			{
				// The flag is stored even without a dateTimeEditor. It reaches the editor only
				// when the value actually changes.
				if (isMultiline != value)
				{
					isMultiline = value;
					if (dateTimeEditor != null)
						dateTimeEditor.WrapAround = value;
				}
			}
		}

		/// <summary>
		/// If this property is False the user has to press the right arrow key or 
		/// the next literal character to move to the next date part.
		/// </summary>
		[C1Category("Date-Time")]
		[C1Description("C1TextBox.AutoChangePosition",
			 "If this property is False the user has to press the right arrow key or " + 
			 "the next literal character to move to the next date part.")]
		[DefaultValue(true)]
		public bool AutoChangePosition
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return dateTimeEditor != null && dateTimeEditor.AutoAdvance; }
			set
			{
				if (dateTimeEditor != null)
					dateTimeEditor.AutoAdvance = value;
			}
		}

		/// <summary>
		/// The value specified in the GMTOffset property can be advanced or
		/// set back due to daylight-saving time changes (used only if CurrentTimeZone = False).
		/// </summary>
		[C1Category("Date-Time")]
		[C1Description("C1TextBox.DaylightTimeAdjustment",
			 "The value specified in the GMTOffset property can be advanced or " +
			 "set back due to daylight-saving time changes (used only if CurrentTimeZone = False).")]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.DaylightTimeAdjustmentPropertyConverter))]
		[MergableProperty(false)]
		[Localizable(true)]
		public DaylightTimeAdjustmentEnum DaylightTimeAdjustment
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return daylightAdjustment; }
			set
			{
				daylightAdjustment = value;
				RefreshFormattedText();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeDaylightTimeAdjustment()
		{
			// Written to designer code only when CurrentTimeZone is False and an adjustment other
			// than None is chosen.
			return !allowNull && daylightAdjustment != DaylightTimeAdjustmentEnum.None;
		}

		/// <summary>
		/// The minimum year that can be entered without leading zeros.
		/// </summary>
		[C1Category("Date-Time")]
		[C1Description("C1TextBox.MinShortYear",
			 "The minimum year that can be entered without leading zeros.")]
		[DefaultValue(300)]
		public int MinShortYear
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return dateTimeEditor != null ? dateTimeEditor.YearCutoff : 300; }
			set
			{
				if (dateTimeEditor != null)
					dateTimeEditor.YearCutoff = value;
			}
		}
		
		/// <summary>
		/// Validation rules applied before parsing, that is, before converting the
		/// string entered by the user to the DataType (raw string validation).
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.PreValidation",
			 "Validation rules applied before parsing, that is, before converting the " +
			 "string entered by the user to the DataType (raw string validation).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public PreValidation PreValidation
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{ return preValidation;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializePreValidation()
		{
			return StringHelper.q(preValidation);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetPreValidation()
		{
			preValidation.Reset();
		}

		/// <summary>
		/// Validation rules applied after parsing, that is, after converting the
		/// string entered by the user to the DataType (typed validation).
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.PostValidation",
			 "Validation rules applied after parsing, that is, after converting the " +
			 "string entered by the user to the DataType (typed validation).")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public PostValidation PostValidation
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get{ return postValidation;}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializePostValidation()
		{
			return StringHelper.q(postValidation);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetPostValidation()
		{
			postValidation.Reset();
		}

		#endregion

		#region Behavior options

		/// <summary>
		/// Gets or sets a value indicating whether the control causes validation 
		/// (i.e. calls Validating and Validated events).
		/// </summary>
		[C1Category("Focus")]
		[C1Description("C1TextBox.CausesValidation",
			 "Gets or sets a value indicating whether the control causes validation " +
			 "(i.e. calls Validating and Validated events).")]
		[DefaultValue(true)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.CausesValidationPropertyConverter))]
		[MergableProperty(false)]
		public bool CausesValidation
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get 
			{ 
				// Reports True whenever TextDetached is False, whatever the base setting holds.
				return base.CausesValidation || !TextDetached; 
			}
			set 
			{
				// Outside initialization, the assignment takes effect only in TextDetached mode.
				// Otherwise it is ignored.
				if (Initialization || TextDetached)
					base.CausesValidation = value;
			}
		}

		/// <summary>
		/// Indicates if the Escape key that cancels modified value is handled by the control
		/// without passing it to the owner form (AcceptsEscape=True), or it is then passed
		/// to the form and can close it if the form has CancelButton (AcceptsEscape=False).
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.AcceptsEscape",
			 "Indicates if the Escape key that cancels modified value is handled by the control " +
			 "without passing it to the owner form (AcceptsEscape=True), or it is then passed " +
			 "to the form and can close it if the form has CancelButton (AcceptsEscape=False).")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool AcceptsEscape 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return acceptsEscape; }
			set
			{
				acceptsEscape = value;
			}
		}

		/// <summary>
		/// Indicates if Tab and Shift+Tab keys are accepted by control and move the 
		/// focus to the next (previous) group of input characters in edit mask 
		/// and in DateTimeInput mode.
		/// </summary>
		[C1Description("C1TextBox.AcceptsTab",
			 "Indicates if Tab and Shift+Tab keys are accepted by control and " +
			 "move the focus to the next (previous) group of input characters in " +
			 "edit mask and in DateTimeInput mode.")]
		public bool AcceptsTab 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return base.AcceptsTab; }
			set
			{
				base.AcceptsTab = value;
			}
		}

		/// <summary>
		/// Gets or sets the object that contains data about the control. 
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.Tag", 
			"Gets or sets the object that contains data about the control.")]
		[TypeConverter(typeof(StringConverter))]
		[DefaultValue("")]
		[Bindable(BindableSupport.No)]
		[Localizable(true)]
		public new object Tag
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return base.Tag;}
			set
			{
				base.Tag = value;
			}
		}

		/// <summary>
		/// Gets or sets the current text in the control.
		/// </summary>
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.TextPropertyConverter))]
		[MergableProperty(false)]
		[Bindable(BindableSupport.No)]		
		public override string Text
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get 
			{ 
				return base.Text;
			}
			set 
			{
				// While the control updates its own value, initializes, is in TextDetached mode or
				// is in design mode, text is written directly and is not validated.
				if (IsUpdatingValue || Initialization || TextDetached || DesignMode)
				{
					base.Text = value;
				}
				else
				{
					// At run time a Text assignment is accepted only on an editable, visible
					// control. Any other case throws, even when the text is unchanged.
					if (!ReadOnly && Visible)
					{
						// Assigning the same text is a no-op, so ValidateText does not run again.
						if (base.Text != value)
						{
							base.Text = value;
                            ValidateText();
						}
					}
					else
					{
						throw new Exception(GaldaZoStrings.errTextPropertyIsReadonly);
					}
				}
			}
		}

		internal void SetBaseText(string value)
		{
			base.Text = value;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeText()
		{
			// Text is serialized only in TextDetached mode and only when it is not empty. In the
			// other modes the text is derived from Value.
			return TextDetached && !StringHelper.n(base.Text);
		}

		/// <summary>
		/// Gets or sets a value indicating the selected text in the control. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override string SelectedText
		{
		    [System.Diagnostics.DebuggerStepThrough()]
			get 
			{ 
				return base.SelectedText;
			}
			set
			{
				// In masked mode the inserted text goes through InsertText, so the mask still
				// applies. In both modes the result is then validated.
				if (maskInfo.IsMaskedMode())
					InsertText(value);
				else
					base.SelectedText = value;
				ValidateText();
			}
		}
		/// <summary>
		/// Gets or sets the text in the control that is displayed in current culture
		/// and format settings. 
		/// </summary>
		[Browsable(false)]
		[Bindable(BindableSupport.No)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string BaseText 
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return base.Text;}
			set
			{
				base.Text = value;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int TextLength
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return base.TextLength; }
		}

		#pragma warning disable 1591
		/// <summary>
		/// The lines of text in a multiline control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TextBox.Lines", "The lines of text in a multiline control.")]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.LinesPropertyConverter))]
		[Editor(typeof(C1.Win.GaldaZo.Design.LinesPropertyArrayEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[MergableProperty(false)]
		public new string[] Lines
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return base.Lines; }
			set
			{
				base.Lines = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeLines()
		{
			// Lines mirrors Text, so it follows the same serialization rule.
			return ShouldSerializeText();
		}
		#pragma warning restore 1591

		/// <summary>
		/// Specifies whether the Value and Text properties can be set independently.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.TextDetached", "Specifies whether the Value and Text properties can be set independently.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.All)]
		public bool TextDetached
		{
			get { return allowReadOnlyEdit; }
			set
			{
				bool oldValue = allowReadOnlyEdit;
				allowReadOnlyEdit = value;
				// Leaving TextDetached mode makes Text follow Value again. The first binding on
				// "Text" is removed so that only Value drives the displayed text.
				if (!allowReadOnlyEdit && oldValue)
				{
					if (DataBindings["Text"] != null)
						for (int i = 0; i < DataBindings.Count; i++)
							if (String.Compare(DataBindings[i].PropertyName, "Text", false, CultureInfo.InvariantCulture) == 0)
							{
								DataBindings.RemoveAt(i);
								break;
							}
					
					if (!DesignMode)
						base.CausesValidation = true;
					// The text is then rebuilt from Value: the edit value is reapplied when the
					// control has focus, and the formatted text otherwise.
					maskInfo.SetSuspended(true);
					if (Focused)
						ApplyEditValue(true, true);
					else
						RefreshFormattedText();
				}
				else if (allowReadOnlyEdit && !oldValue)
				{
					enforceMaxLength = false;
					// Entering TextDetached mode keeps the mask suspended only on a read-only
					// control and turns off the date/time editor.
					maskInfo.SetSuspended(ReadOnly);
					bindingHelper.al_ = false;
					dateTimeEditor.Active = false;
					maskInfo.RefreshEditMask();
				}
				OnTextDetachedChanged();
			}
		}

#pragma warning disable 1591
		/// <summary>
		/// The data source object to which the control is bound.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.DataSource", "The data source object to which the control is bound.")]
		[DefaultValue(null)]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[MergableProperty(false)]		
		public object DataSource
		{
			get { return boundValue; }
			set
			{
				if (!Equals(value, DataSource))
				{
					try
					{
						// DataField is cleared after unbinding to null. If binding fails, the new
						// source is still kept but without a field, and the exception is
						// swallowed.
						SetDataBinding(value, DataField);
						if (value == null)
							dataField = "";
					}
					catch 
					{
						boundValue = value;
						dataField = "";
					}
				}
			}
		}

		/// <summary>
		/// The field of the data source object to which the control is bound.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.DataField", "The field of the data source object to which the control is bound.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[MergableProperty(false)]		
		public string DataField
		{
			get { return dataField; }
			set
			{
				// With no data source yet, the field name is only stored. It is used once a source
				// is set.
				if (boundValue == null)
				{
					dataField = value;
					return;
				}
				string oldValue = dataField;
				try
				{
					SetDataBinding(boundValue, value);
				}
				catch 
				{
					// A field that fails to bind is rolled back to the previous field name.
					SetDataBinding(boundValue, oldValue);
				}
			}
		}
#pragma warning restore 1591

		/// <summary>
		/// Type of the Value property.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.DataType", "Type of the Value property.")]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.DataTypeConverter))]
		[DefaultValue(typeof(string))]
		public virtual Type DataType
		{
			get { return valueType; }
			set
			{
				if (value != valueType)
				{
					if (!value.Equals(typeof(object)))
					{
						// The current value is converted to the new type, and BorderMetrics is
						// cleared so the cached text no longer counts as a match. previousValue is
						// kept in step, so the Value setter compares values of the same type.
						if (!StringHelper.p(currentValue))
						{
							BorderMetrics = null;
							currentValue = StringHelper.m(currentValue, value, CultureInfo);
							previousValue = currentValue;
						}
						if (enforceMaxLength && !StringHelper.p(defaultValue))
							defaultValue = StringHelper.m(defaultValue, value, CultureInfo);
						// lastValueBeforeNull is cleared because it may hold a value of the old
						// type. Values are not converted when the new type is object.
						lastValueBeforeNull = null;
					}
					ErrorInfo.SetDataType(value);
					valueType = value;
					// Validation items use a wider type: integral types other than int map to
					// long, float maps to double, and string, object and Uri map to string.
					if (value.Equals(typeof(int)))
						postValidation.ChangeItemType(typeof(int), Initialization);
					else if (value.Equals(typeof(int)) || value.Equals(typeof(long)) ||
						value.Equals(typeof(byte)) || value.Equals(typeof(short)) ||
						value.Equals(typeof(sbyte)) || value.Equals(typeof(ushort)) ||
						value.Equals(typeof(uint)))
						postValidation.ChangeItemType(typeof(long), Initialization);
					else if (value.Equals(typeof(double)) || value.Equals(typeof(float)))
						postValidation.ChangeItemType(typeof(double), Initialization);
					else if (value.Equals(typeof(string)) || value.Equals(typeof(object)) || value.Equals(typeof(Uri)))
						postValidation.ChangeItemType(typeof(string), Initialization);
					else
						postValidation.ChangeItemType(value, Initialization);

					// The event is raised only after valueType and the validation item type are
					// updated, so handlers see the new type. The mask and the text are refreshed
					// after that.
					OnDataTypeChanged(EventArgs.Empty);
					if (maskInfo != null)
						maskInfo.RefreshEditMask();
					RefreshFormattedText();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Value is DbNull.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.ValueIsDbNull", "Gets or sets a value indicating whether the Value is DbNull.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ValueIsDbNull
		{
			get { return StringHelper.p(Value); }
			set
			{
				if (value) 
                    Value = DBNull.Value;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool TryGetValue(out object value)
		{
			// isParsing guards against re-entry while ParseContent runs. A nested call reports
			// failure instead of parsing again.
			if (isParsing)
			{
				value = null;
				return false;
			}
            // With nothing pending, the stored value is returned and no parsing takes place.
            if (!enforceMaxLength || !hasPendingChange)
            {
                value = currentValue;
                return true;
            }
			isParsing = true;
			try
			{
				string t = base.Text;
				// BorderMetrics holds the text that currentValue was last parsed from or shown as.
				// Unchanged text skips the parse when currentValue holds that parse.
				if (valueChangedBehavior == ValueChangedBehaviorEnum.FireOnAnyChange
					&& BorderMetrics != null && t != null && BorderMetrics == t)
				{
					value = currentValue;
					return true;
				}
				// Unlike the Value getter, this method never throws on a parse error. It returns
				// false and leaves value null.
				ErrorInfo errInfo = ErrorInfo.Clone();
				if (ParseContent(out value, errInfo) == ErrorReasonEnum.None)
				{
					BorderMetrics = t;
					if (StringHelper.p(value) && !StringHelper.p(defaultValue))
						lastValueBeforeNull = defaultValue;
					// currentValue is overwritten only under FireOnAnyChange. Otherwise the parsed
					// result is only handed back to the caller.
					if (valueChangedBehavior == ValueChangedBehaviorEnum.FireOnAnyChange)
						currentValue = value;
					return true;
				}
				value = null;
				return false;
			}
			finally
			{
				isParsing = false;
			}
		}

		/// <summary>
		/// Converts a value to the DataType of the control.
		/// </summary>
		protected internal object ChangeType(object value)
		{
			object converted = value;
			if (value != null && value.GetType() != valueType && valueType != typeof(object))
			{
				// For a string DataType with a non-default format, the value is formatted rather
				// than converted. The edit format is used when enforceMaxLength is set, and the
				// display format otherwise.
				if (DataType == typeof(string) && FormatType != FormatTypeEnum.DefaultFormat)
				{
					if (enforceMaxLength)
						converted = editFormatInfo.Format(value);
					else
						converted = displayFormatInfo.Format(value);
				}
				else
					converted = StringHelper.m(value, valueType, CultureInfo);
			}
			return converted;
		}

		/// <summary>
		/// Converts a value to the specified type.
		/// </summary>
		protected internal object ChangeType(object value, Type targetType)
		{
			object converted = value;
			if (value != null && value.GetType() != targetType && targetType != typeof(object))
				converted = StringHelper.m(value, targetType, CultureInfo);
			return converted;
		}

		/// <summary>
		/// Gets or sets the current DataType representation of the visual information
		/// contained in the control.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1TextBox.Value", "Gets or sets the current DataType representation of the visual information contained in the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Bindable(BindableSupport.Yes)]
		[Editor(typeof(C1.Win.GaldaZo.Design.MultitypeValueEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(C1.Win.GaldaZo.Design.MultitypeValueConverter))]
		[Localizable(true)]
		public object Value 
		{
			get 
			{
				// Pending text is parsed only on read. A concurrent parse, marked by isParsing,
				// just returns the stored value.
				if (enforceMaxLength && hasPendingChange && !isParsing)
				{
					if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
					isParsing = true;
					try
					{
						string t = base.Text;
						// The parse runs only when the text differs from the text recorded in
						// BorderMetrics.
						if ((BorderMetrics == null || t == null) || BorderMetrics != t)
						{
							object val;
							ErrorInfo errInfo = ErrorInfo.Clone();
							ErrorReasonEnum err = ParseContent(out val, errInfo);
							if (err == ErrorReasonEnum.None)
							{
								BorderMetrics = t;
								if (StringHelper.p(val) && !StringHelper.p(defaultValue))
									lastValueBeforeNull = defaultValue;
								if (valueChangedBehavior == ValueChangedBehaviorEnum.FireOnAnyChange)
									currentValue = val;
							}
							else if (errInfo.ErrorAction == ErrorActionEnum.ThrowException)
								throw new ValidationException(this,	err, t, val, errInfo.ErrorMessage, null);
						}
					}
					finally
					{
						isParsing = false;
					}
				}
				return currentValue;
			}
			set
			{
				// Assignments are ignored while isTextChanged is set.
				if (isTextChanged)
					return;
				// A null, DBNull, or (with EmptyAsNull) an empty string all become DBNull.
				bool useNull = StringHelper.p(value) || (EmptyAsNull && value.ToString().Length == 0);
				// While a design-time binding is pending, only null assignments are accepted.
				if (designBindingPending && !useNull) return;
				object nValue = value;
				if (!useNull)
					nValue = ChangeType(value);
				// ValueChanged fires only when this comparison finds a real difference, not merely
				// a different type or instance.
				bool useTextProperty = ValuesDiffer(currentValue, nValue);
				bool nullValueIsSet = StringHelper.p(previousValue);
				// The value is stored again when its null state changes, or when a non-null value
				// differs from previousValue by reference or by string form.
				if ((useNull ^ nullValueIsSet) || (!useNull && 
					(nValue != previousValue || !nValue.ToString().Equals(previousValue.ToString()))))
				{
					if (!useNull)
						currentValue = nValue;
					else
					{
						// Before switching to DBNull, the value that DEL will restore is
						// remembered: defaultValue in the enforceMaxLength state, and the current
						// value otherwise.
						if (enforceMaxLength)
						{
							if (!StringHelper.p(defaultValue))
								lastValueBeforeNull = defaultValue;
						}
						else if (!StringHelper.p(currentValue))
							lastValueBeforeNull = currentValue;
						currentValue = DBNull.Value;
					}
					previousValue = currentValue;
					if (enforceMaxLength)
					{
						ResetEditState();
						ApplyEditValue(true, true);
						if (useTextProperty)
							OnValueChanged(EventArgs.Empty);
					}
					else
					{
						if (!useTextProperty)
							Modified = false;
						RefreshFormattedText();
						if (useTextProperty)
							OnValueChanged(EventArgs.Empty);
					}
					// The displayed text is recorded, so the next Value read does not parse it
					// again.
					BorderMetrics = base.Text;
				}
				else if (hasPendingChange)
				{
					// Here the raw value is stored without ChangeType.
					if (!useNull)
						currentValue = value;
					else
						currentValue = DBNull.Value;
		
					if (enforceMaxLength)
					{
						ResetEditState();
						ApplyEditValue(true, true);
					}
					else
						RefreshFormattedText();
					if (useTextProperty)
						OnValueChanged(EventArgs.Empty);
					BorderMetrics = base.Text;
					if (!useTextProperty)
					{
						Modified = false;
						return;
					}
				}
				else if (enforceMaxLength)
				{
					ResetEditState();
					ApplyEditValue(true, true);
				}

			}
		}

		private bool ValuesDiffer(object v1, object v2)
		{
			// Despite their names, these flags are True when the value is not null.
			bool isNull1 = v1 != null;
			bool isNull2 = v2 != null;
			if (isNull1 && isNull2)
			{
				// When both values pass IsTextTypeCode, they are compared by number, not by type.
				// For example, int 5 and long 5 give no difference, while 5 and 5.1 do.
				if ((IsTextTypeCode(v2.GetType()) && IsTextTypeCode(v1.GetType())))
				{
					double dblValue1 = Convert.ToDouble(v1);
					double dblValue2 = Convert.ToDouble(v2);
					bool nan1 = double.IsNaN(dblValue1);
					bool nan2 = double.IsNaN(dblValue2);
					// Two NaN values count as equal. A NaN against a number counts as different.
					if (nan1 && nan2)
						return false;
					if (nan1 || nan2)
						return true;
					double minDbl = Convert.ToDouble(decimal.MinValue);
					double maxDbl = Convert.ToDouble(decimal.MaxValue);
					// Values outside the decimal range are compared as doubles, because
					// Convert.ToDecimal would throw for them. Other values are compared as
					// decimals to avoid double rounding.
					if (dblValue1 < minDbl || dblValue1 > maxDbl || 
						dblValue2 < minDbl || dblValue2 > maxDbl)
						return Math.Abs(dblValue1 - dblValue2) > 0.0;
					return Convert.ToDecimal(v2) != Convert.ToDecimal(v1);
				}
				return !Equals(v2, v1);
			}
			// Differ only when exactly one of the two values is null.
			return (isNull1 != isNull2);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeValue()
		{
			// Value is not serialized while a design-time binding is pending or when it is null.
			return !designBindingPending && !StringHelper.p(Value);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetValue()
		{
			Value = DBNull.Value;
		}

		/// <summary>
		/// Sets or gets the value that will be set by pressing DEL. By default this property is set to
		/// the last not-null value assigned to the Value property.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object LastValueBeforeNull
		{
			get { return lastValueBeforeNull; }
			set
			{
				lastValueBeforeNull = value;
			}
		}

		/// <summary>
		/// Settings affecting error handling in the control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1TextBox.ErrorInfo", "Settings affecting error handling in the control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public ErrorInfo ErrorInfo
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return errorInfo; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeErrorInfo()
		{
			return StringHelper.q(errorInfo);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetErrorInfo()
		{
			errorInfo.Reset();
		}

		#endregion

		#endregion
	}
}
