using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using C1.Win.C1Themes;
using C1.Win.GaldaZo;


namespace C1.Win.GaldaZo 
{
	/// <summary>
	/// Provides a base class for <see cref="C1.Win.GaldaZo.C1ColorPicker"/> and <see cref="C1.Win.GaldaZo.C1FontPicker"/> controls.
	/// </summary>
	[LicenseProvider(), ToolboxItem(false)]
	[C1Description("C1BasePicker", "Provides a base class for C1ColorPicker and C1FontPicker controls.")]
	public class C1BasePicker : C1DropDownControl
	{
        /// <summary>
        /// Chosen once per instance; ShouldSerializeBorderStyle and ResetBorderStyle compare
        /// against this same value, so the designer only writes BorderStyle when it differs from
        /// the platform default.
        /// </summary>
        private readonly BorderStyle _defaultBorderStyle = Util.IsWin11() ? BorderStyle.FixedSingle : BorderStyle.Fixed3D;
        /// <summary>
        /// Creates a new instance of the <see cref="C1.Win.GaldaZo.C1BasePicker"/> class.
        /// </summary>
        public C1BasePicker()
        {
            Init();
        }

        /// <summary>
        /// Switches all three format objects to event-driven conversion so that OnParsing and
        /// OnFormatting, and through them TextToValue and ValueToText, do all text/value
        /// conversion.
        /// </summary>
        private void Init()
        {
            this.DisplayFormat.FormatType = FormatTypeEnum.UseEvent;
            this.EditFormat.FormatType = FormatTypeEnum.UseEvent;
            this.ParseInfo.FormatType = FormatTypeEnum.UseEvent;
            // These two are also hidden from the designer and never serialized, so the values set
            // here are the ones a picker keeps unless code sets them.
            this.InterceptArrowKeys = false;
            this.AcceptsTab = true; 
            this.BorderStyle = _defaultBorderStyle;
        }


        /// <summary>
        /// Creates a new instance of the <see cref="C1.Win.GaldaZo.C1BasePicker"/> class with the specified 
        /// runtime key.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1BasePicker(string runtimeKey) : base(runtimeKey)
        {
            Init();
        }

        #region hiding base members

        /// <summary>
        /// Gets the <see cref="C1.Win.GaldaZo.FormatInfo"/> object that controls how data
        /// is displayed in the text boxed.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new FormatInfo DisplayFormat
        {
			get
			{
				return base.DisplayFormat;
			}
		}

        /// <summary>
        /// Gets the <see cref="C1.Win.GaldaZo.FormatInfo"/> object that controls how data
        /// is displayed when the user is editing the control.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new FormatInfo EditFormat
        {
            get
            {
                return base.EditFormat;
            }
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.GaldaZo.ParseInfo"/> object that defines how string values typed by the
        /// user will be converted to data of a different <see cref="System.Type"/>.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ParseInfo ParseInfo
        {
            get
            {
                return base.ParseInfo;
            }
        }

        /// <summary>
        /// Determines whether to intercept the arrow keyboard input keys.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool InterceptArrowKeys
        {
            get
            {
                return base.InterceptArrowKeys;
            }
            set
            {
                base.InterceptArrowKeys = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the user can use the TAB key to enter tabs within the control.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool AcceptsTab
        {
            get
            {
                return base.AcceptsTab;
            }
            set
            {
                base.AcceptsTab = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dropdown button should be positioned automatically based on the current cursor's position.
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

        /// <summary>
        /// Gets the <see cref="ButtonImages"/> property.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ButtonImages ButtonImages
        {
            get
            {
				return base.ButtonImages;
            }
            set
            {
				base.ButtonImages = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the Gregorian calendar.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new CalendarType CalendarType
        {
            get
            {
				return base.CalendarType;
            }
            set
            {
				base.CalendarType = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether causes validation on this control and the related controls.
        /// that causes validation.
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
        /// Gets or sets a value indicating whether the control's current time zone is the current time zone.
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
        /// Determines whether the value is a date/time.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool DateTimeInput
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
        /// Determines whether to adjust the return value from <see cref="DateTime"/> object for daylight saving time. 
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
        /// Sets or gets the dropdown form class name.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new string DropDownFormClassName
        {
            get
            {
				return base.DropDownFormClassName;
            }
            set
            {
				base.DropDownFormClassName = value;
            }
        }

        /// <summary>
        /// Specifies the style of the drop down.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new DropDownStyle DropDownStyle
        {
            get
            {
				return base.DropDownStyle;
            }
            set
            {
				base.DropDownStyle = value;
            }
        }

        /// <summary>
        /// Sets the offset of the time zone.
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
        /// Gets or sets the minimum year value, which if reached by upward spinning, sizing the drop-down window, etc., will cause the next lower order field to be incremented.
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
        /// Determines the character for masking characters of a password. 
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new char PasswordChar
        {
            get
            {
				return base.PasswordChar;
            }
            set
            {
				base.PasswordChar = value;
            }
        }

        /// <summary>
        /// Indicates the position of the spinning buttons.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new UpDownButtonAlignment UpDownButtonAlignment
        {
            get
            {
				return base.UpDownButtonAlignment;
            }
            set
            {
				base.UpDownButtonAlignment = value;
            }
        }

        /// <summary>
        /// Determines whether the input information should be interpreted according to the user's regional setting or the current culture. 
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool UserCultureOverride
        {
            get
            {
				return base.UserCultureOverride;
            }
            set
            {
				base.UserCultureOverride = value;
            }
        }

        /// <summary>
        /// Determines whether the entered characters are masked with the PasswordChar or the SystemPasswordChar. 
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool UseSystemPasswordChar
        {
            get
            {
				return base.UseSystemPasswordChar;
            }
            set
            {
				base.UseSystemPasswordChar = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Date/Time fields are wrapped from beginning to end and end to beginning while spinning.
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

        #endregion


        #region hiden properties


        #region BorderStyle
        [
            C1Category("Appearance"),
            C1Description("C1TextBox.BorderStyle", "Determines the style of the control's border."),
            Localizable(true)
        ]
        public new BorderStyle BorderStyle
        {
            get {
				return base.BorderStyle;
            }
            set {
				base.BorderStyle = value;
            }
        }

        /// <summary>
        /// Found by name through reflection by the designer, so the name must stay as it is.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude=true)]
		internal bool ShouldSerializeBorderStyle()
        { 
            return (BorderStyle != _defaultBorderStyle);
        }
        
		[SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude=true)]
		internal void ResetBorderStyle()
        {
            BorderStyle = _defaultBorderStyle;
        }
        #endregion

        #endregion

        #region protected
        /// <summary>
        /// Represents the method that will handle the <see cref="Parsing"/> event of a
        /// <see cref="C1TextBoxBase"/>.
        /// </summary>
        /// <param name="e">
        /// A <see cref="ParseEventArgs"/> that contains the event data. 
        /// </param>
        protected override void OnParsing(ParseEventArgs e)
        {
            TextToValueArgs args = new TextToValueArgs(e.Text);

            if (this.TextToValue(ref args))
            {
                e.Value = args.Value;
                e.Succeeded = true;
            }
            else
            {
                e.Succeeded = false;
                // Null unless TextToValue set one.
                e.ParseInfo.ErrorMessage = args.ErrorMessage;
            }
            base.OnParsing(e);
        }

        /// <summary>
        /// Represents the method that will handle the <see cref="Formatting"/> event of a
        /// <see cref="C1TextBoxBase"/>.
        /// </summary>
        /// <param name="e">
        /// A <see cref="FormatEventArgs"/> that contains the event data. 
        /// </param>
        protected override void OnFormatting(FormatEventArgs e)
        {
            e.Succeeded = true;
            ValueToTextArgs args = new ValueToTextArgs(e.Value, e.Target);
            ValueToText(ref args);
            e.Text = args.Text;
            base.OnFormatting(e);
        }

        /// <summary>
        /// Fires the OnKeyDown event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="KeyEventArgs"/> that contains the event data. 
        /// </param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Enter commits the typed text right away instead of waiting for validation; read-only
            // pickers skip this.
            if (!this.ReadOnly && e.KeyData == Keys.Return)
			{
				UpdateValueWithCurrentText();
			}
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Protected method that performs the work of converting the text entered by the user into a value.
        /// <seealso cref="OnParsing"/>
        /// </summary>
        /// <param name="e">The text that will be parsed in TextToValueArgs.</param>
        /// <returns>True if the text was converted successfully, false if not.</returns>
        protected virtual bool TextToValue(ref TextToValueArgs e) 
        {
            throw new Exception("TextToValue() should be overridden in derived class.");
        }

        protected virtual void ValueToText(ref ValueToTextArgs e)
        {
            throw new Exception("ValueToText() should be overridden in derived class.");
        }
        
        /// <summary>
        /// Represents the arguments passed to ValueToText().
        /// </summary>
        protected struct ValueToTextArgs
        {
            private object _value;
            private string _text;
            private FormatTargetEnum _target;

            internal ValueToTextArgs(object value, FormatTargetEnum target)
            {
                _value = value;
                _text = null;
                _target = target;
            }

            /// <summary>
            /// The text that will be converted to the value.
            /// </summary>
            internal string Text
            {
                get { return _text; } 
                set { _text = value; }
            }

            /// <summary>
            /// The value that will be converted to the text.
            /// </summary>
            internal object Value
            {
                get { return _value; }
            }

            /// <summary>
            /// Target in which the value to text transition takes place.
            /// </summary>
            internal FormatTargetEnum Target 
            {
                get { return this._target; }
            }
        }

        /// <summary>
        /// Represents the arguments passed to TextToValue(). 
        /// </summary>
        protected struct TextToValueArgs
        {
            private string _text;
            private object _value;
            private bool _emptyValue;
            private string _errorMessage;

            internal TextToValueArgs(string text)
            {
                _text = text;
                _value = null;
                _emptyValue = false;
                _errorMessage = null;
            }

            /// <summary>
            /// The text that will be converted to the value.
            /// </summary>
            internal string Text { get { return _text; } }

            /// <summary>
            /// The value that will be converted to the text.
            /// </summary>
            internal object Value
            {
                get { return _value; } 
                set { _value = value; } 
            }

            /// <summary>
            /// Specifies whether the value should be empty after the text to value conversion. 
            /// </summary>
            internal bool EmptyValue
            {
                get { return _emptyValue; }
                set { _emptyValue = value; }
            }

            internal string ErrorMessage
            {
                get {return _errorMessage;}
                set {_errorMessage = value;}
            }
        }

        #endregion

    }
}
