/*
 * A numeric input built on the masked input. Value, bounds and formatting options are kept in
 * ViewState. base.Text is only a rendered copy of Value: every setter that affects display calls
 * UpdateNumericText, which formats the clamped Value through C1NumericToStringFormat. Assigned
 * text travels the other way, through SetValueFromText into Value, which raises ValueChanged.
 * Subclasses override NumericType to choose number, currency or percent rules, and the same choice
 * drives parsing, formatting and the client script. Values posted from the client arrive through
 * LoadTextOrValue under the "InternalValue" key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.GaldaZo
{
	/// <summary>
	/// Every setting lives in ViewState so it survives postbacks, and base.Text is rebuilt from
	/// Value whenever something that shapes the display changes.
	/// </summary>
	[LicenseProvider()]
	[ToolboxData("<{0}:C1NumericInput runat=server " + 
		" Height=\"22px\" Width=\"155px\"></{0}:C1NumericInput>")]
	[ToolboxBitmap(typeof(C1NumericInput), "C1NumericInput.C1NumericInput.png")]
	[DefaultEvent("ValueChanged")]
	[DefaultProperty("Value")]
    public class C1NumericInput : C1MaskedInput
    {
		#region constructors
		/// <summary>
		/// Formats the default Value up front, so base.Text already holds the formatted zero (for
		/// example 0.00 under a culture with a dot separator) before any property is set.
		/// </summary>
		public C1NumericInput()		: base()		
		{
            UpdateNumericText();
		}

        internal C1NumericInput(string key):base(key)
		{
            UpdateNumericText();
		}
		#endregion

		#region properties
        #region Value

        #region MinValue

		[C1Description("C1NumericInput.MinValue")]
        [C1Category("Category.Value")]
		[System.ComponentModel.Bindable(true)]
		[DefaultValue(0)]
		[Json(true, true, 0)]
		public virtual double MinValue
		{
            get { 
				object o = ViewState["MinValue"];
                return (o == null) ? 0 : (double)o; 
			}

			// In design mode a minimum above the current maximum is silently dropped. At run time
			// any value is stored, and the Value getter settles a crossed range.
			set
			{
                if (IsDesignMode && value > this.MaxValue)
                    return;
                
                ViewState["MinValue"] = value;
                this.UpdateNumericText();
			}
		}

		#endregion

        #region MaxValue

		[C1Description("C1NumericInput.MaxValue")]
        [C1Category("Category.Value")]
		[System.ComponentModel.Bindable(true)]
		[DefaultValue(1000000000)]
		[Json(true, true, 1000000000)]
        public virtual double MaxValue
		{
            get
            {
                object 
                    o = ViewState["MaxValue"];
                // This 1.0e9 fallback equals the DefaultValue and Json defaults, so an unset
                // maximum and the designer default mean the same bound.
                return (o == null) ? 1.0e9 : (double)o;
            }

			set
			{
                // Mirror of the MinValue guard: at design time a maximum below the current minimum
                // is ignored without error.
                if (IsDesignMode && value < this.MinValue)
                    return;

                ViewState["MaxValue"] = value;
                this.UpdateNumericText();
			}
		}

		#endregion

        #region Text

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override String Text
		{
			get
			{
                // Reformats before reading, so the returned text always reflects the current
                // Value, bounds, culture and formatting options.
                this.UpdateNumericText();
				return base.Text;
			}

			set
			{
                // Text that cannot be parsed even after stray characters are stripped is ignored,
                // leaving Value and its text as they were. Valid text goes through Value, so it is
                // clamped on read and raises ValueChanged.
                if (this.SetValueFromText(value))	// user changed raw text
                {
                    this.UpdateNumericText();
                }
			}
		}

		#endregion

		#region Value

		[C1Description("C1NumericInput.Value")]
        [C1Category("Category.Value")]
		[System.ComponentModel.Bindable(true)]
		[DefaultValue(0)]
		public virtual double Value
		{
            get
            {
                object o = ViewState["Value"];
                // The stored number is never altered; clamping happens on every read. With a
                // stored 1500 and MaxValue 1000 this reads 1000, and raising MaxValue to 2000
                // makes it read 1500 again. If MinValue exceeds MaxValue the lower clamp runs
                // first, so MaxValue wins: Min 10, Max 5, stored 7 gives 5.
                double result = (o == null) ? 0 : (double)o;

                if (this.MinValue!=Double.NaN)
                {
                    if (result < this.MinValue)
                    {
                        result = this.MinValue;
                    }
                }

                if (this.MaxValue != Double.NaN)
                {
                    if (result > this.MaxValue)
                    {
                        result = this.MaxValue;
                    }
                }

                return result;
            }

			set
			{
                // Stores the raw, unclamped number. It re-renders and raises ValueChanged on every
                // assignment, even when the number is the same as before.
                ViewState["Value"] = value;
                this.UpdateNumericText();
				OnValueChanged(EventArgs.Empty);
			}
		}
        #endregion
        #region InternalValue

        /// <summary>
        /// JSON-serialized alias of Value used for the client round trip. LoadTextOrValue writes
        /// through it, so client updates get the same clamping, formatting and ValueChanged
        /// handling as server code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Json(true, true, 0)]
        public double InternalValue
        {
            get
            {
                return this.Value;
            }
            set
            {
                this.Value = value;
            }
        }
        #endregion

        #endregion

        #region Mask

        #region NullText

        [C1Description("C1NumericInput.NullText")]
        [C1Category("Category.Behavior")]
        [DefaultValue("Enter value here")]
		[System.ComponentModel.Bindable(false)]
        [Json(true, true, "Enter value here")]
        public string NullText
        {
            get
            {
                object o = ViewState["NullText"];
                // The fallback prompt matches the DefaultValue and Json defaults, so an unset
                // NullText and the designer default agree.
                return (o == null) ? "Enter value here" : (string)o;
            }

            set
            {
                ViewState["NullText"] = value;
                this.UpdateNumericText();
            }
        }

		#endregion

        #region DecimalPlaces

		[C1Description("C1NumericInput.DecimalPlaces")]
        [C1Category("Category.Value")]
		[System.ComponentModel.Bindable(false)]
		[DefaultValue(2)]
		[Json(true, true, 2)]
        public virtual int DecimalPlaces
		{
            get
            {
                object
                    o = ViewState["DecimalPlaces"];
                return (o == null) ? 2 : (int)o;
            }

			set
			{
                // Out-of-range counts are clamped rather than rejected: -3 becomes 0 and 12
                // becomes 8. This also keeps formatDegits inside its 0 to 15 rounding range.
                if (value < 0)
                    value = 0;
                if (value > 8)
                    value = 8;

                ViewState["DecimalPlaces"] = value;
                this.UpdateNumericText();
			}
		}

		#endregion

        #region ThousandsSeparator

		[C1Description("C1NumericInput.ThousandsSeparator")]
        [C1Category("Category.Value")]
		[System.ComponentModel.Bindable(false)]
		[DefaultValue(false)]
		[Json(true, true, false)]
        public bool ThousandsSeparator
		{
            get { 
				object 
					o = ViewState["ThousandsSeparator"];
                return (o == null) ? false : (bool)o; 
			}

			set
			{
                // When false, formatValue replaces the culture's group sizes with a single zero
                // size, so 1234567 renders without group separators instead of as 1,234,567.
                ViewState["ThousandsSeparator"] = value;
                this.UpdateNumericText();
			}
		}

		#endregion

        #region Increment

        /// <summary>
        /// Interval between values form up/down buttons click.
        /// </summary>
        [C1Description("C1NumericInput.Increment")]
        [C1Category("Category.Behavior")]
        [System.ComponentModel.Bindable(false)]
        [DefaultValue(1)]
		[Json(true, true, 1)]
        public int Increment
        {
            get
            {
                object
                    o = ViewState["Increment"];
                return (o == null) ? 1 : (int)o;
            }

            set
            {
                // Only stored; it does not shape the rendered text, so no reformat is triggered.
                ViewState["Increment"] = value;
            }
        }

        #endregion

        #region ShowNullText

        /// <summary>
        /// A value that prompts rendering NullText.
        /// </summary>
        [C1Description("C1NumericInput.ShowNullText")]
        [C1Category("Category.Behavior")]
        [DefaultValue(false)]
        [Json(true, true, false)]
        [System.ComponentModel.Bindable(false)]
        public bool ShowNullText
        {
            get
            {
                object
                    o = ViewState["ShowNullText"];
                return (o == null) ? false : (bool)o;
            }

            set
            {
                ViewState["ShowNullText"] = value;
                this.UpdateNumericText();
            }
        }

        #endregion

		#endregion

		#region Appearance

        #region TextAlign

		[C1Description("GaldaZoBase.TextAlign")]
		[DefaultValue(HorizontalAlign.Right)]
		public override HorizontalAlign TextAlign
		{
			get
			{
                object
                    o = ViewState["TextAlign"];
                // Right is reported until ViewState holds a "TextAlign" entry; after that the base
                // getter supplies the value.
                return (o == null) ? HorizontalAlign.Right : base.TextAlign;
			}

			set
			{
				base.TextAlign = value;
			}
		}

		#endregion

        #region UpDownAlign

        [C1Description("GaldaZoBase.UpDownAlign")]
		[DefaultValue(ButtonsDisplayPosition.Right)]
		public override ButtonsDisplayPosition UpDownAlign
		{
			get
			{
                object
                    o = ViewState["UpDownAlign"];
                // Same pattern as TextAlign: up/down buttons default to the right until a value is
                // stored.
                return (o == null) ? ButtonsDisplayPosition.Right : base.UpDownAlign;
			}

			set
			{
				base.UpDownAlign = value;
			}
		}
        #endregion
		#endregion

		#region hidden unused properties
		#region Mask

        /// <summary>
        /// Hidden from designers; a mask assigned here is cleared by UpdateNumericText on the next
        /// value or formatting change.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Mask
		{
			get
			{
				return base.Mask;
			}

			set
			{
				base.Mask = value;
			}
		}
		#endregion

        #region AllowPromptAsInput

        /// <summary>
        /// This and the following overrides only forward to the base; their attributes keep
        /// masked-input options out of the property grid and IntelliSense.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AllowPromptAsInput
		{
			get
			{
				return base.AllowPromptAsInput;
			}

			set
			{
				base.AllowPromptAsInput = value;
			}
		}
		#endregion

        #region HidePromptOnLeave

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool HidePromptOnLeave
		{
			get
			{
				return base.HidePromptOnLeave;
			}

			set
			{
				base.HidePromptOnLeave = value;
			}
		}
		#endregion

        #region PasswordChar

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string PasswordChar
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
		#endregion

        #region PromptChar

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override char PromptChar
		{
			get
			{
				return base.PromptChar;
			}

			set
			{
				base.PromptChar = value;
			}
		}
		#endregion

        #region ResetOnPrompt

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool ResetOnPrompt
		{
			get
			{
				return base.ResetOnPrompt;
			}

			set
			{
				base.ResetOnPrompt = value;
			}
		}
		#endregion

        #region ResetOnSpace

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool ResetOnSpace
		{
			get
			{
				return base.ResetOnSpace;
			}

			set
			{
				base.ResetOnSpace = value;
			}
		}
		#endregion

        #region ShowHintForEnumParts

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool ShowHintForEnumParts
		{
			get
			{
				return base.ShowHintForEnumParts;
			}

			set
			{
				base.ShowHintForEnumParts = value;
			}
		}
		#endregion

        #region SkipLiterals

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool SkipLiterals
		{
			get
			{
				return base.SkipLiterals;
			}

			set
			{
				base.SkipLiterals = value;
			}
		}
		#endregion
		#endregion
		#endregion

		#region events
		/// <summary>
		/// A single static key object identifies this event's handlers in the control's shared
		/// Events list.
		/// </summary>
		private static readonly object 
			ValueChangedEventKey = new object();
		#region ValueChanged

		/// <summary>
		/// Fires after the Value property has been changed.
		/// </summary>
		[C1Description("C1NumericInput.ValueChanged")]
		public event C1ValueChangedEventHandler ValueChanged
		{
			add { base.Events.AddHandler(ValueChangedEventKey, value); }
			remove { base.Events.RemoveHandler(ValueChangedEventKey, value); }
		}
        /// <summary>
        /// Fetches the combined delegate at call time, so it honours every add and remove made up
        /// to that point; with no subscribers nothing runs.
        /// </summary>
        internal void OnValueChanged(EventArgs args)
        {
            C1ValueChangedEventHandler 
                handler = (C1ValueChangedEventHandler)base.Events[ValueChangedEventKey];
            if (handler!=null)
            {
                handler(this, args);
            }
        }
		#endregion
		#endregion

		#region client-side events
        #region OnClientValueBoundsExceeded

        /// <summary>
        /// A value that indicates the name of the client handler to fire when input out of bounds.
        /// </summary>
        [C1Description("C1NumericInput.OnClientValueBoundsExceeded")]
        [C1Category("Category.ClientSideEvents")]
        [DefaultValue("")]
        [Json(true, true, "")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        [Bindable(false)]
        public string OnClientValueBoundsExceeded
        {
            get
            {
                // Only the name of a client function is kept and serialized through the Json
                // attribute; it is not checked here, and an unset value reads as an empty string.
                object o = this.ViewState["OnClientValueBoundsExceeded"];
                return (o == null) ? string.Empty : (string)o;
            }

            set
            {
                this.ViewState["OnClientValueBoundsExceeded"] = value;
            }
        }

        #endregion
		#endregion

		#region private properties

        /// <summary>
        /// Numeric here; the currency and percent inputs override it. Parsing, formatting and the
        /// client text provider all read this, so server and client agree on separators and
        /// symbols.
        /// </summary>
        internal virtual C1NumericControlType NumericType {
            get
            {
                return C1NumericControlType.Numeric;
            }
        }

        #endregion

		#region methods
        protected override string GetTextAlign()
        {
            // NotSet maps to "right"; any other value is returned as its enum name, e.g. "Left".
            if (this.TextAlign == HorizontalAlign.NotSet)
                return "right";
            else
                return this.TextAlign.ToString();
        }

        #region private methods

        /// <summary>
        /// Converts text to value. If text is in valid numeric format, sets the value to the one
        /// determined by the text and returns true. Otherwise returns false.
        /// </summary>
        /// <returns>Indicates whether conversion was successfull.</returns>
        internal bool SetValueFromText(String value)
        {
            bool result = false;
            // First pass parses the cleaned text as it is, which fails on any leftover character
            // that is not part of a number.
            double dValue = C1NumericToStringFormat.deFormatValue(value, this.UsedCulture, NumericType, DecimalPlaces, false);
            if (Double.IsNaN(dValue))
                dValue = C1NumericToStringFormat.deFormatValue(value, this.UsedCulture, NumericType, DecimalPlaces, true);
            // Only a successful parse touches Value; on NaN nothing changes and false is returned.
            if (!Double.IsNaN(dValue))
            {
                Value = dValue;
                result = true;
            }
            else
            {
                result = false;
            }
            
            return result;
        }

        /// <summary>
        /// Converts value to text.
        /// </summary>
        private void UpdateNumericText()
        {
            this.Mask = "";//in order to call mask provider each time such formatting changed
            // Writes base.Text, not Text: the overridden setter would parse the string back into
            // Value and raise ValueChanged again. It reads this.Value, so the clamped number is
            // what gets displayed.
            base.Text = C1NumericToStringFormat.formatValue(
                this.Value, this.UsedCulture, NumericType,
                this.DecimalPlaces, this.ThousandsSeparator);
        }

        #endregion

        #region get_TextProviderScripts realisation

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string GetTextProviderScript()
		{
			string result = "";
			result += "<script language=\"javascript\" type=\"text/javascript\">\n";
			// Declares the client text provider in the variable named by TextProviderID. It passes
			// the client culture object named from UsedCulture's LCID (Culture_1033 for en-US) and
			// NumericType as its integer value.
			result += "var " + TextProviderID + " = new C1.Web.UI.Controls.GaldaZo._C1NumericTextProvider(Culture_" + this.UsedCulture.LCID + ", " + ((int) NumericType).ToString() + ");\r\n";
			result += "</script>";
			return result;
		}

		#endregion

        #region OnPropertyChanged realisation
        internal override bool OnPropertyChanging(string propName, object oldValue)
        {
            return base.OnPropertyChanging(propName, oldValue);
        }

        internal override void OnPropertyChanged(string propName, object newValue)
        {
            base.OnPropertyChanged(propName, newValue);
            // Separators, symbols and patterns all come from UsedCulture, so a culture change must
            // reformat the existing value.
            switch (propName)
            {
                case "Culture":
                    UpdateNumericText();
                    break;
            }
        }

        #endregion

        #region LoadTextOrValue realisation

        protected override bool LoadTextOrValue(string key, object value)
        {
            // Only the "InternalValue" key is handled; every other key returns false.
            switch (key)
            {
                case "InternalValue":
                    // Parsed with double.Parse under the current thread culture, so a non-numeric
                    // posted value throws FormatException.
                    double d = double.Parse(value.ToString());
                    // Assigns only when the number differs, so an unchanged post raises no
                    // ValueChanged. Returning true reports that the value changed.
                    if (this.InternalValue != d)
                    {
                        this.InternalValue = d;
                        return true;
                    }
                    break;
            }
            return false;
        }

        #endregion

        #endregion
    }
}
