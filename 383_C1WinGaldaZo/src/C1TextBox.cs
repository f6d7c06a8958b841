using System.Security.Permissions;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Win.GaldaZo.Design;
using System.Globalization;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a data bound control used for editing information in text form while supporting data formatting, 
	/// mask editing, data validation etc.
	/// </summary>
	public partial class C1TextBox : System.Windows.Forms.TextBox, ISupportInitialize, ICustomTypeDescriptor, IGaldaZoControl, IFlagsUpdateValidatorHost, IVisualStyleHolder, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IC1ThemeControlEx2, C1.Win.C1Themes.Shared.IC1ThemeControlEx
	{
		#region Format Properties

		/// <summary>
		/// Format used to display the value when the control is not in edit mode. 
		/// </summary>
		[C1Description("C1TextBox.DisplayFormat", "Format used to display the value when the control is not in edit mode.")]
		[C1Category("Format")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public FormatInfo DisplayFormat
		{
			get
			{
				return _displayFormat;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeDisplayFormat()
		{
			return Util.IsObjectSerialized(_displayFormat);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetDisplayFormat()
		{
			_displayFormat.Reset();
		}

		/// <summary>
		/// Format used to display the value when the control is in edit mode 
		/// (has input focus and is not read-only).
		/// </summary>
		[C1Description("C1TextBox.EditFormat", "Format used to display the value when the control is in edit mode  (has input focus and is not read-only).")]
		[C1Category("Format")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public FormatInfo EditFormat
		{
			get
			{
				return _editFormat;
			}
		}

		/// <summary>
		/// Defines rules to filter keyboard input.
		/// </summary>
		[C1Description("C1TextBox.CharCategory", "Defines rules to filter keyboard input.")]
		[C1Category("Format")]
		[DefaultValue(CharCategory.None)]
		public CharCategory CharCategory
		{
			get
			{
				return _charCategory;
			}
			set
			{
				// The value is stored only when the update validator accepts the change.
				if (_uvCharCategory.NeedsUpdate(_charCategory, value))
				{
					_charCategory = value;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeEditFormat()
		{
			return Util.IsObjectSerialized(_editFormat);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetEditFormat()
		{
			_editFormat.Reset();
		}

		/// <summary>
		/// Settings affecting parsing, that is, converting the string entered by the user to the data type.
		/// </summary>
		[C1Description("C1TextBox.ParseInfo", "Settings affecting parsing, that is, converting the string entered by the user to the data type.")]
		[C1Category("Format")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public ParseInfo ParseInfo
		{
			get
			{
				return _parseInfo;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeParseInfo()
		{
			return Util.IsObjectSerialized(_parseInfo);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetParseInfo()
		{
			_parseInfo.Reset();
		}

		/// <summary>
		/// Edit mask settings.
		/// </summary>
		[C1Description("C1TextBox.MaskInfo", "Edit mask settings.")]
		[C1Category("Format")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public MaskInfo MaskInfo
		{
			get
			{
				return _maskInfo;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeMaskInfo()
		{
			return Util.IsObjectSerialized(_maskInfo);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetMaskInfo()
		{
			_maskInfo.Reset();
		}
		#endregion

		/// <summary>
		/// The maximum number of characters the user can type or paste into the text box control.
		/// </summary>
		[C1Description("C1TextBox.MaxLength", "The maximum number of characters the user can type or paste into the text box control.")]
		[C1Category("Behavior")]
		[DefaultValue(32767)]
		public new int MaxLength
		{
			get
			{
				return _maxLength;
			}
			set
			{
				// Zero is allowed; a negative length is rejected before any state changes.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("MaxLength");
				}

				_maxLength = value;

				UpdateMaxChars();
			}
		}

		void UpdateMaxChars()
		{
			int max = this.MaxLength;

			if (this.MaxLengthUnit == LengthUnit.Byte)
			{
				String str = this.Text;

				for (int i = 0; i < str.Length && max > 1; i++)
				{
					if (CharHelper.IsFullWidth(str[i]))
						max--;
				}
			}

			// Only the native limit is changed here; MaxLength keeps the user-facing value so it
			// can be recomputed whenever the text or the unit changes.
			this.MaxLengthChars = max;
		}

		internal int MaxLengthChars
		{
			set
			{
				base.MaxLength = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of lines.
		/// </summary>
		[C1Description("C1TextBox.MaxLineCount", "Gets or sets the maximum number of lines.")]
		[C1Category("Behavior")]
		[DefaultValue(0)]
		public int MaxLineCount
		{
			get
			{
				return _maxLineCount;
			}
			set
			{
				_maxLineCount = value;
			}
		}

		/// <summary>
		/// Determines the unit for counting for the <see cref="MaxLength"/> property.
		/// </summary>
		[C1Description("C1TextBox.MaxLengthUnit", "Determines the unit for counting for the MaxLength property.")]
		[C1Category("Behavior")]
		[DefaultValue(typeof(LengthUnit), "Char")]
		public LengthUnit MaxLengthUnit
		{
			get
			{
				return _lengthUnit;
			}
			set
			{
				_lengthUnit = value;
				UpdateMaxChars();
			}
		}

		/// <summary>
		/// True if string comparisons are case-sensitive; otherwise, False. 
		/// </summary>
		[C1Description("C1TextBox.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")]
		[C1Category("Behavior")]
		[Localizable(true)]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool CaseSensitive
		{
			get
			{
				return _caseSensitive;
			}
			set
			{
				_caseSensitive = value;
			}
		}

		/// <summary>
		/// Enumeration value determining the formatting method, 
		/// including standard .NET format specifiers, custom and programmatic formatting.
		/// </summary>
		[C1Description("C1TextBox.FormatType", "Enumeration value determining the formatting method, including standard .NET format specifiers, custom and programmatic formatting.")]
		[C1Category("Format")]
		[Localizable(true)]
		[DefaultValue(FormatTypeEnum.DefaultFormat)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(FormatTypeConverter))]
		public FormatTypeEnum FormatType
		{
			get
			{
				return _formatType;
			}
			set
			{
				_formatType = value;
				UpdateText();
			}
		}

		/// <summary>
		/// Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat. 
		/// </summary>
		[C1Description("C1TextBox.CustomFormat", "Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat.")]
		[C1Category("Format")]
		[Localizable(true)]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string CustomFormat
		{
			get
			{
				return _customFormat;
			}
			set
			{
				// A null assignment is stored as an empty string, so readers never see null.
				_customFormat = value != null ? value : "";
				UpdateText();
			}
		}

		/// <summary>
		/// String representing a DbNull value. 
		/// </summary>
		[C1Description("C1TextBox.NullText", "String representing a DbNull value.")]
		[C1Category("Format")]
		[Localizable(true)]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string NullText
		{
			get
			{
				return _nullText;
			}
			set
			{
				// A null assignment is stored as an empty string, and the text is redrawn so a
				// null value shows the new marker.
				_nullText = value != null ? value : "";
				UpdateText();
			}
		}

		/// <summary>
		/// If True, empty strings are interpreted as null values (DbNull). 
		/// </summary>
		[C1Description("C1TextBox.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull).")]
		[C1Category("Format")]
		[Localizable(true)]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool EmptyAsNull
		{
			get
			{
				return _emptyAsNull;
			}
			set
			{
				_emptyAsNull = value;
			}
		}


		/// <summary>
		/// If True, leading spaces are removed. 
		/// </summary>
		[C1Description("C1TextBox.TrimStart", "If True, leading spaces are removed.")]
		[C1Category("Format")]
		[Localizable(true)]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool TrimStart
		{
			get
			{
				return _trimStart;
			}
			set
			{
				_trimStart = value;
				UpdateText();
			}
		}

		/// <summary>
		/// If True, trailing spaces are removed. 
		/// </summary>
		[C1Description("C1TextBox.TrimEnd", "If True, trailing spaces are removed.")]
		[C1Category("Format")]
		[Localizable(true)]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool TrimEnd
		{
			get
			{
				return _trimEnd;
			}
			set
			{
				_trimEnd = value;
				UpdateText();
			}
		}

		/// <summary>
		/// The edit mask string restricting user input. 
		/// </summary>
		[C1Description("C1TextBox.EditMask", "The edit mask string restricting user input.")]
		[C1Category("Format")]
		[Localizable(true)]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string EditMask
		{
			get
			{
				return _maskInfo.EditMask;
			}
			set
			{
				_maskInfo.EditMask = value;
				UpdateText();
			}
		}

		/// <summary>
		/// Sets or gets a value indicating whether a special edit mode is used for numeric values. 
		/// </summary>
		[C1Description("C1TextBox.NumericInput", "Sets or gets a value indicating whether a special edit mode is used for numeric values.")]
		[C1Category("Format")]
		[DefaultValue(true)]
		public virtual bool NumericInput
		{
			get
			{
				return _numericInput;
			}
			set
			{
				_numericInput = value;
			}
		}

		/// <summary>
		/// Enables/disables the special keys used when NumericInput = True. 
		/// </summary>
		[C1Description("C1TextBox.NumericInputKeys", "Enables/disables the special keys used when NumericInput = True.")]
		[C1Category("Behavior")]
		[DefaultValue(NumericInputKeyFlags.Standard)]
		public NumericInputKeyFlags NumericInputKeys
		{
			get
			{
				if (_numericInputHelper != null)
				{
					return _numericInputHelper.NumericInputKeys;
				}
				else
				{
					return NumericInputKeyFlags.Standard;
				}
			}
			set
			{
				// Without a numeric input helper the assignment is silently dropped, and the
				// getter reports Standard.
				if (_numericInputHelper != null && _uvNumericInputKeys.NeedsUpdate(_numericInputHelper.NumericInputKeys, value))
				{
					_numericInputHelper.NumericInputKeys = value;
				}
			}
		}

		/// <summary>
		/// Sets or gets  a value indicating whether a special edit mode is used for DateTime values.
		/// </summary>
		[C1Description("C1TextBox.DateTimeInput", "Sets or gets  a value indicating whether a special edit mode is used for DateTime values.")]
		[C1Category("Format")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		public virtual bool DateTimeInput
		{
			get
			{
				return _dateTimeInput;
			}
			set
			{
				_dateTimeInput = value;
			}
		}


		/// <summary>
		/// If True, the control`s stored Value is in current time zone; otherwise, 
		/// the Value is adjusted to the time zone defined by the GMTOffset property.
		/// </summary>
		[C1Description("C1TextBox.CurrentTimeZone", "If True, the control`s stored Value is in current time zone; otherwise, the Value is adjusted to the time zone defined by the GMTOffset property.")]
		[C1Category("Date-Time")]
		[Localizable(true)]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool CurrentTimeZone
		{
			get
			{
				return _currentTimeZone;
			}
			set
			{
				_currentTimeZone = value;
				UpdateText();
			}
		}

		/// <summary>
		/// The time zone of the Value property used if CurrentTimeZone = False. 
		/// </summary>
		[C1Description("C1TextBox.GMTOffset", "The time zone of the Value property used if CurrentTimeZone = False.")]
		[C1Category("Date-Time")]
		[Localizable(true)]
		[MergableProperty(false)]
		[TypeConverter(typeof(GMTOffsetPropertyConverter))]
		public TimeSpan GMTOffset
		{
			get
			{
				return _gmtOffset;
			}
			set
			{
				// Seconds and finer parts are dropped and days are ignored, keeping only hours and
				// minutes. Example: 1 day 5:30:45 is stored as 5:30:00.
				_gmtOffset = new TimeSpan(value.Hours, value.Minutes, 0);
				UpdateText();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeGMTOffset()
		{
			// The offset matters only when a specific time zone is used, so it is serialized only
			// then.
			return !_currentTimeZone;
		}

		/// <summary>
		/// If this property is False the month will be automatically incremented 
		/// when the user spins the date past the end of the month. The same about other parts of the date/time value.
		/// </summary>
		[C1Description("C1TextBox.WrapDateTimeFields", "If this property is False the month will be automatically incremented when the user spins the date past the end of the month. The same about other parts of the date/time value.")]
		[C1Category("Date-Time")]
		[DefaultValue(true)]
		public bool WrapDateTimeFields
		{
			get
			{
				// Without a date-time helper this reads False, even though the declared default is
				// True.
				return _dtInputHelper != null && _dtInputHelper.WrapDateTimeFields;
			}
			set
			{
				if (_dtInputHelper != null)
				{
					_dtInputHelper.WrapDateTimeFields = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the position of the caret 
		/// is automatically moved to the first field when the last field is filled.
		/// </summary>
		[C1Description("C1TextBox.LoopPosition", "Gets or sets a value indicating whether the position of the caret is automatically moved to the first field when the last field is filled.")]
		[C1Category("Date-Time")]
		[DefaultValue(true)]
		public bool LoopPosition
		{
			get
			{
				return _loopPosition;
			}
			set
			{
				// The value is kept locally as well, so it survives when no date-time helper
				// exists and is passed on to the helper when one does.
				if (_loopPosition != value)
				{
					_loopPosition = value;
					if (_dtInputHelper != null)
					{
						_dtInputHelper.LoopPosition = value;
					}
				}
			}
		}

		/// <summary>
		/// If this property is False the user has to press the right arrow key or the next literal character to
		/// move to the next date part.
		/// </summary>
		[C1Description("C1TextBox.AutoChangePosition", "If this property is False the user has to press the right arrow key or the next literal character to move to the next date part.")]
		[C1Category("Date-Time")]
		[DefaultValue(true)]
		public bool AutoChangePosition
		{
			get
			{
				return _dtInputHelper != null && _dtInputHelper.AutoChangePosition;
			}
			set
			{
				if (_dtInputHelper != null)
				{
					_dtInputHelper.AutoChangePosition = value;
				}
			}
		}

		/// <summary>
		/// The value specified in the GMTOffset property can be advanced or set back due to daylight-saving time changes
		/// (used only if CurrentTimeZone = False).
		/// </summary>
		[C1Description("C1TextBox.DaylightTimeAdjustment", "The value specified in the GMTOffset property can be advanced or set back due to daylight-saving time changes (used only if CurrentTimeZone = False).")]
		[C1Category("Date-Time")]
		[Localizable(true)]
		[MergableProperty(false)]
		[TypeConverter(typeof(DaylightTimeAdjustmentPropertyConverter))]
		public DaylightTimeAdjustmentEnum DaylightTimeAdjustment
		{
			get
			{
				return _daylightTimeAdjustment;
			}
			set
			{
				_daylightTimeAdjustment = value;
				UpdateText();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeDaylightTimeAdjustment()
		{
			// The adjustment is serialized only when it affects the value: a specific time zone
			// with an adjustment other than None.
			return !_currentTimeZone && _daylightTimeAdjustment != DaylightTimeAdjustmentEnum.NoAdjustments;
		}

		/// <summary>
		/// The minimum year that can be entered without leading zeros.
		/// </summary>
		[C1Description("C1TextBox.MinShortYear", "The minimum year that can be entered without leading zeros.")]
		[C1Category("Date-Time")]
		[DefaultValue(300)]
		public int MinShortYear
		{
			get
			{
				// 300 is reported when there is no date-time helper, matching the declared
				// default; assignments are then lost.
				return _dtInputHelper != null ? _dtInputHelper.MinShortYear : 300;
			}
			set
			{
				if (_dtInputHelper != null)
				{
					_dtInputHelper.MinShortYear = value;
				}
			}
		}
		#region Validation properties
		/// <summary>
		/// Validation rules applied before parsing, that is, before converting 
		/// the string entered by the user to the DataType (raw string validation).
		/// </summary>
		[C1Description("C1TextBox.PreValidation", "Validation rules applied before parsing, that is, before converting the string entered by the user to the DataType (raw string validation).")]
		[C1Category("Data")]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PreValidation PreValidation
		{
			get
			{
				return _preValidation;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializePreValidation()
		{
			return Util.IsObjectSerialized(_preValidation);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetPreValidation()
		{
			_preValidation.Reset();
		}

		/// <summary>
		/// Validation rules applied after parsing, that is, after converting 
		/// the string entered by the user to the DataType (typed validation).
		/// </summary>

		[C1Description("C1TextBox.PostValidation", "Validation rules applied after parsing, that is, after converting the string entered by the user to the DataType (typed validation).")]
		[C1Category("Data")]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PostValidation PostValidation
		{
			get
			{
				return _postValidation;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializePostValidation()
		{
			return Util.IsObjectSerialized(_postValidation);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetPostValidation()
		{
			_postValidation.Reset();
		}
		#endregion
		/// <summary>
		/// Gets or sets a value indicating whether the control causes validation 
		/// (i.e. calls Validating and Validated events).
		/// </summary>
		[C1Description("C1TextBox.CausesValidation", "Gets or sets a value indicating whether the control causes validation (i.e. calls Validating and Validated events).")]
		[C1Category("Focus")]
		[DefaultValue(true)]
		[TypeConverter(typeof(CausesValidationPropertyConverter))]
		[MergableProperty(false)]
		public new bool CausesValidation
		{
			get
			{
				// While bound (not detached) the control always reports that it causes validation,
				// because parsing the value relies on the Validating cycle.
				return base.CausesValidation || !TextDetached;
			}
			set
			{
				// The stored flag can only be changed during initialization or in detached mode;
				// otherwise the assignment is ignored.
				if (Initialization || TextDetached)
				{
					base.CausesValidation = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the object that contains data about the control.
		/// </summary>
		[C1Description("C1TextBox.Tag", "Gets or sets the object that contains data about the control.")]
		[C1Category("Data")]
		[TypeConverter(typeof(StringConverter))]
		[DefaultValue("")]
		[Localizable(true)]
		[Bindable(false)]
		public new object Tag
		{
			get
			{
				return base.Tag;
			}
			set
			{
				base.Tag = value;
			}
		}

		[TypeConverter(typeof(TextPropertyConverter))]
		[MergableProperty(false)]
		[Bindable(false)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// Setting text during internal updates, initialization, detached mode or design
				// time goes straight to the base control with no validation.
				if (InternalTextChange || Initialization || TextDetached || DesignMode)
				{
					base.Text = value;
					return;
				}
				// Otherwise text can only be set on a visible, editable control, and the new text
				// is validated immediately. Assigning unchanged text does nothing, and a read-only
				// or hidden control throws.
				if (!ReadOnly && Visible)
				{
					if (base.Text != value)
					{
						base.Text = value;
						ValidateText();
					}
				}
				else throw new Exception(GaldaZoStrings.errTextPropertyIsReadonly);
			}
		}

		internal void SetBaseText(string value)
		{
			base.Text = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeText()
		{
			// Text is serialized only in detached mode; a bound control takes its text from Value.
			return TextDetached && !Util.IsStringEmpty(base.Text);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override string SelectedText
		{
			get
			{
				return base.SelectedText;
			}
			set
			{
				// In masked mode the replacement goes through SetText so the mask rules are
				// applied; either way the result is validated.
				if (_maskInfo.IsMaskedMode())
				{
					((IGaldaZoControl)this).SetText(value);
				}
				else
				{
					base.SelectedText = value;
				}
				ValidateText();
			}
		}

		/// <summary>
		/// Gets or sets the text for the control without localization.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(false)]
		public string BaseText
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

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int TextLength
		{
			get
			{
				return base.TextLength;
			}
		}

		[C1Description("C1TextBox.Lines", "The lines of text in a multiline control.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(LinesPropertyConverter))]
		[Editor(typeof(LinesPropertyArrayEditor), typeof(UITypeEditor))]
		[MergableProperty(false)]
		public new string[] Lines
		{
			get
			{
				return base.Lines;
			}
			set
			{
				base.Lines = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeLines()
		{
			return ShouldSerializeText();
		}


		/// <summary>
		/// Specifies whether the Value and Text properties can be set independently.
		/// </summary>
		[C1Description("C1TextBox.TextDetached", "Specifies whether the Value and Text properties can be set independently.")]
		[C1Category("Data")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.All)]
		public bool TextDetached
		{
			get
			{
				return _textDetached;
			}
			set
			{
				// The previous state is captured first because the actions below depend on which
				// way the flag flips.
				bool detached = _textDetached;
				_textDetached = value;

				if (!_textDetached && detached)
				{
					// On reattaching, a binding to the Text property is removed, since Value
					// becomes the single source and a Text binding would compete with it. Only the
					// first match is removed.
					if (DataBindings["Text"] != null)
					{
						for (int i = 0; i < DataBindings.Count; i++)
						{
							if (string.Compare(DataBindings[i].PropertyName,
								"Text", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
							{
								DataBindings.RemoveAt(i);
								break;
							}
						}
					}
					// The base flag is forced back on outside the designer, because a bound
					// control needs validation to commit parsed values.
					if (!DesignMode)
						base.CausesValidation = true;
					_maskInfo.Suppress(true);
					// A focused control goes straight back into edit mode; one without focus only
					// refreshes its display text.
					if (Focused)
					{
						StartEditing(true, true);
					}
					else
					{
						UpdateText();
					}
				}
				else if (_textDetached && !detached)
				{
					// On detaching, edit mode ends and the numeric and date-time input helpers are
					// turned off, so Text is no longer interpreted as the value. Masking stays
					// active only when the control is editable.
					_editMode = false;
					_maskInfo.Suppress(ReadOnly);
					_numericInputHelper.Active = false;
					_dtInputHelper.Active = false;
					_maskInfo.UpdateContent();
				}
				OnTextDetachedChanged();
			}
		}

		#region DataBinding properties

		/// <summary>
		/// The data source object to which the control is bound.
		/// </summary>
		[C1Description("C1TextBox.DataSource", "The data source object to which the control is bound.")]
		[C1Category("Data")]
		[DefaultValue(null)]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[MergableProperty(false)]
		public object DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				// Assigning the current source again does nothing. If binding fails, the source is
				// still stored but with no field, so the control ends up unbound, not half-bound.
				if (!object.Equals(value, _dataSource))
				{
					try
					{
						SetDataBinding(value, _dataField);
						// Clearing the source also clears the field, so a stale field name is not
						// reapplied to the next source.
						if (value == null) _dataField = "";
					}
					catch (Exception)
					{
						_dataSource = value;
						_dataField = "";
					}
				}
			}
		}

		/// <summary>
		/// The field of the data source object to which the control is bound.
		/// </summary>
		[C1Description("C1TextBox.DataField", "The field of the data source object to which the control is bound.")]
		[C1Category("Data")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design",
		typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[MergableProperty(false)]
		public string DataField
		{
			get
			{
				return _dataField;
			}
			set
			{
				// Without a source the field name is only stored. With a source, an invalid field
				// makes the code fall back to binding the previous field.
				if (_dataSource != null)
				{
					string oldValue = _dataField;
					try
					{
						SetDataBinding(_dataSource, value);
					}
					catch (Exception)
					{
						SetDataBinding(_dataSource, oldValue);
					}
				}
				else
				{
					_dataField = value;
				}
			}
		}

		#endregion

		/// <summary>
		/// Type of the Value property. 
		/// </summary>
		[C1Description("C1TextBox.DataType", "Type of the Value property.")]
		[C1Category("Data")]
		[DefaultValue(typeof(String))]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(DataTypeConverter))]
		public virtual Type DataType
		{
			get
			{
				return _dataType;
			}
			set
			{
				// Converting to object keeps the current value untouched; any other type converts
				// the value and the pre-edit value in place, which may throw if the value cannot
				// be converted.
				if (value != _dataType)
				{
					if (!value.Equals(typeof(object)))
					{
						if (!Util.IsObjectDbNull(_value))
						{
							// Clears the parse cache because the same text may now parse to a
							// value of a different type.
							_lastParsedText = null;
							_value = Util.ChangeType(_value, value, CultureInfo);
							// The converted value becomes the last value set, so the conversion
							// itself is not treated as a user change.
							_lastSetValue = _value;
						}

						if (_editMode)
						{
							if (!Util.IsObjectDbNull(_valueBeforeEdit))
							{
								_valueBeforeEdit = Util.ChangeType(_valueBeforeEdit, value, CultureInfo);
							}
						}

						// A remembered pre-null value of the old type could not be compared with
						// or restored as the new type, so it is dropped.
						_lastValueBeforeNull = null;
					}

					// ErrorInfo is told about the type before _dataType changes, and
					// OnDataTypeChanged runs only after both are set.
					ErrorInfo.SetDataType(value);
					_dataType = value;

					// int gets its own item type for PostValidation; the other integer types are
					// widened to long, float to double, and string-like types to string.
					if (value.Equals(typeof(int)))
					{
						_postValidation.SetItemType(typeof(int), Initialization);
					}
					else if (value.Equals(typeof(int)) || value.Equals(typeof(long)) || value.Equals(typeof(byte)) ||
						value.Equals(typeof(short)) || value.Equals(typeof(sbyte))
						|| value.Equals(typeof(ushort)) || value.Equals(typeof(uint)))
					{
						_postValidation.SetItemType(typeof(long), Initialization);
					}
					else if (value.Equals(typeof(double)) || value.Equals(typeof(float)))
					{
						_postValidation.SetItemType(typeof(double), Initialization);
					}
					else if (value.Equals(typeof(string)) || value.Equals(typeof(object)) || value.Equals(typeof(Uri)))
					{
						_postValidation.SetItemType(typeof(string), Initialization);
					}
					else
					{
						_postValidation.SetItemType(value, Initialization);
					}
					OnDataTypeChanged(EventArgs.Empty);
					// The mask content and display text are rebuilt last, after the type is set,
					// because both depend on it.
					if (_maskInfo != null)
						_maskInfo.UpdateContent();
					UpdateText();
				}
			}
		}



		/// <summary>
		/// Gets or sets a value indicating whether the Value is DbNull. 
		/// </summary>
		[C1Description("C1TextBox.ValueIsDbNull", "Gets or sets a value indicating whether the Value is DbNull.")]
		[C1Category("Data")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ValueIsDbNull
		{
			get
			{
				return Util.IsObjectDbNull(Value);
			}
			set
			{
				// Assigning False does nothing; a non-null value has to be set through Value.
				if (value) Value = DBNull.Value;
			}
		}

		/// <summary>
		/// Validates the content and tries to get the value.
		/// </summary>
		/// <param name="value">
		/// On successful validation, contains the parsed value. Otherwise, contains null.
		/// </param>
		/// <returns>True if validation is successful, otherwise False.
		/// If the mask is complete, the value is updated (without firing the ValueChanged event).
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool TryGetValue(out Object value)
		{
			// Reentrancy guard: parsing can raise events or read Text, which may call back into
			// TryGetValue; a nested call reports failure instead of recursing.
			if (_validation)
			{
				value = null;
				return false;
			}

			// Outside edit mode, or with no changes since editing started, the stored value is
			// already current and no parsing is needed.
			if (!_editMode || !_modified)
			{
				value = _value;
				return true;
			}

			_validation = true;
			try
			{
				String text = Text;
				// Under FireOnAnyChange the stored value holds the last successful parse, so the same
				// text returns it without parsing and validating again.
				if (_valueChangedBehavior == ValueChangedBehaviorEnum.FireOnAnyChange
					&& _lastParsedText != null && text != null && _lastParsedText == text)
				{
					value = _value;
					return true;
				}
				// Parsing works on a clone so that a failed attempt does not change the control's
				// ErrorInfo settings.
				ErrorInfo workingErrorInfo = ErrorInfo.Clone();
				if (ParseContent(out value, workingErrorInfo) == ErrorReasonEnum.NoErrors)
				{
					_lastParsedText = text;

					// Remembers the value the field held before the user cleared it, so a later
					// step can restore or compare it; a null-to-null edit leaves the earlier
					// remembered value alone.
					if (Util.IsObjectDbNull(value) && !Util.IsObjectDbNull(_valueBeforeEdit))
					{
						_lastValueBeforeNull = _valueBeforeEdit;
					}
					// The stored value is updated only when ValueChanged fires on any change;
					// ValueChanged itself is not raised here, as the doc comment states.
					if (_valueChangedBehavior == ValueChangedBehaviorEnum.FireOnAnyChange)
					{
						_value = value;
					}

					return true;
				}
				else
				{
					value = null;
					return false;
				}
			}
			finally
			{
				// Always cleared, even when parsing throws, so the guard cannot stay stuck and
				// block every later call.
				_validation = false;
			}
		}

		#region Utility methods

		protected internal Object ChangeType(Object value)
		{
			Object newValue = value;

			// Conversion happens only when the runtime type differs and DataType is not object;
			// null values are returned unchanged.
			if (value != null && value.GetType() != _dataType
				&& _dataType != typeof(Object))
			{
				// A string DataType with a non-default FormatType takes its text from the format
				// for the current mode, not from a plain type conversion.
				if (DataType == typeof(string) && FormatType != FormatTypeEnum.DefaultFormat)
				{
					if (_editMode)
					{
						newValue = _editFormat.Format(value);
					}
					else
					{
						newValue = _displayFormat.Format(value);
					}
				}
				else
				{
					newValue = Util.ChangeType(value, _dataType,CultureInfo);
				}
			}

			return newValue;
		}

		#endregion
	}
}
