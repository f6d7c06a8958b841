using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Win.GaldaZo.Localization;
using PaintEventArgs = System.Windows.Forms.PaintEventArgs;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Implements the functionality of list-based input fields.
	/// </summary>
	[C1Description("C1BasePicker", "Base class for C1ColorPicker and C1FontPicker controls.")]
	[ToolboxItem(false)]
	[LicenseProvider()]
	public class C1BasePicker : C1DropDownControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1BasePicker"/> class.
		/// </summary>
		public C1BasePicker()
		{
			// Both constructors run the same defaults, so a control built with a runtime key
			// behaves the same.
			this.Initialize();
		}

		private void Initialize()
		{
			// Setting all three to UseEvent sends display, edit and parse conversions through
			// OnFormatting and OnParsing below, which hand the work to ValueToText and
			// TextToValue.
			this.DisplayFormat.FormatType = FormatTypeEnum.UseEvent;
			this.EditFormat.FormatType = FormatTypeEnum.UseEvent;
			this.ParseInfo.FormatType = FormatTypeEnum.UseEvent;

			// Arrow keys are left to the drop-down list instead of stepping the value. The
			// property is hidden below so designers cannot turn this back on.
			this.InterceptArrowKeys = false;
			this.AcceptsTab = true;
			// This must stay equal to the DefaultValue on BorderStyle below, or the designer will
			// write or skip the value wrongly.
			this.BorderStyle = BorderStyle.FixedSingle;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1BasePicker(string runtimeKey) : base(runtimeKey)
		{
			this.Initialize();
		}

		#region Hide Properties
		/// <summary>
		/// Gets a value that determines how the field formats information when displaying
		/// the field's value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public FormatInfo DisplayFormat
		{
			// The property is get-only. Callers can still change the FormatInfo it returns, as
			// Initialize does.
			get { return base.DisplayFormat; }
		}

		/// <summary>
		/// Gets a value that determines how the field formats information when editing
		/// the field's value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public FormatInfo EditFormat
		{
			get { return base.EditFormat; }
		}

		/// <summary>
		/// Gets information used to determine how the field formats its text when it
		/// loses focus.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public ParseInfo ParseInfo
		{
			get { return base.ParseInfo; }
		}

		/// <summary>
		/// Determines whether pressing the up and down arrow keys will increment or
		/// decrement the field.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool InterceptArrowKeys
		{
			get { return base.InterceptArrowKeys; }
			set { base.InterceptArrowKeys = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user can use the TAB key to shift
		/// focus to the next control in the tab order.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool AcceptsTab
		{
			get { return base.AcceptsTab; }
			set { base.AcceptsTab = value; }
		}

		/// <summary>
		/// Like the members around it, this passes straight through to the base but is hidden from
		/// the property grid, IntelliSense and designer serialization, because it has no meaning
		/// for a list picker.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool AutoChangePosition
		{
			get { return base.AutoChangePosition; }
			set { base.AutoChangePosition = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public ButtonImages ButtonImages
		{
			get { return base.ButtonImages; }
			set { base.ButtonImages = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public CalendarType CalendarType
		{
			get { return base.CalendarType; }
			set { base.CalendarType = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool CausesValidation
		{
			get { return base.CausesValidation; }
			set { base.CausesValidation = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool CurrentTimeZone
		{
			get { return base.CurrentTimeZone; }
			set { base.CurrentTimeZone = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override bool DateTimeInput
		{
			get { return base.DateTimeInput; }
			set { base.DateTimeInput = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public DaylightTimeAdjustmentEnum DaylightTimeAdjustment
		{
			get { return base.DaylightTimeAdjustment; }
			set { base.DaylightTimeAdjustment = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public string DropDownFormClassName
		{
			get { return base.DropDownFormClassName; }
			set { base.DropDownFormClassName = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public DropDownStyle DropDownStyle
		{
			get { return base.DropDownStyle; }
			set { base.DropDownStyle = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public TimeSpan GMTOffset
		{
			get { return base.GMTOffset; }
			set { base.GMTOffset = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public int MinShortYear
		{
			get { return base.MinShortYear; }
			set { base.MinShortYear = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public char PasswordChar
		{
			get { return base.PasswordChar; }
			set { base.PasswordChar = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public UpDownButtonAlignment UpDownButtonAlignment
		{
			get { return base.UpDownButtonAlignment; }
			set { base.UpDownButtonAlignment = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool UserCultureOverride
		{
			get { return base.UserCultureOverride; }
			set { base.UserCultureOverride = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool UseSystemPasswordChar
		{
			get { return base.UseSystemPasswordChar; }
			set { base.UseSystemPasswordChar = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool WrapDateTimeFields
		{
			get { return base.WrapDateTimeFields; }
			set { base.WrapDateTimeFields = value; }
		}
		#endregion

		#region BorderStyle
		/// <summary>
		/// Determines the style of the control's border.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(System.Windows.Forms.BorderStyle.FixedSingle)]
		[Localizable(true)]
		[C1Description("C1TextBox.BorderStyle", "Determines the style of the control's border.")]
		public System.Windows.Forms.BorderStyle BorderStyle
		{
			// BorderStyle is redeclared only to carry a DefaultValue of FixedSingle that matches
			// what Initialize sets.
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}

		#endregion

		/// <summary>
		/// Raises the Parsing event.
		/// </summary>
		/// <param name="e">A ParseEventArgs containing the event data.</param>
		protected override void OnParsing(ParseEventArgs e)
		{
			// The args are a struct passed by ref, so the Value and ErrorMessage that the override
			// writes come back here; a copy would lose them.
			TextToValueArgs args = new TextToValueArgs(e.Text);

			if (TextToValue(ref args))
			{
				e.Value = args.Value;
				e.Succeeded = true;
			}
			else
			{
				// On failure e.Value is left as it was. The error message is null unless the
				// override set one.
				e.Succeeded = false;
				e.ParseInfo.ErrorMessage = args.ErrorMessage;
			}

			// The base is called after e is filled, so whatever it does sees the converted result.
			base.OnParsing(e);
		}

		/// <summary>
		/// Raises the Formating event.
		/// </summary>
		/// <param name="e">A FormatEventArgs containing the event data.</param>
        protected override void OnFormatting(FormatEventArgs e)
		{
			// Formatting is always marked as succeeded; an exception from ValueToText escapes
			// rather than clearing this flag.
			e.Succeeded = true;

			ValueToTextArgs args = new ValueToTextArgs(e.Value, e.Target);
			ValueToText(ref args);

			// Text stays null if the override never sets it.
			e.Text = args.Text;

			base.OnFormatting (e);
		}

		/// <summary>
		/// Raises the KeyDown event.
		/// </summary>
		/// <param name="e">A KeyEventArgs containing the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// KeyData matches only a bare Enter; Ctrl, Shift or Alt with Enter do not commit. The
			// text is committed before the base handler runs, so later KeyDown handling sees the
			// updated value.
			if (e.KeyData == Keys.Return)
				this.UpdateValueWithCurrentText();
			
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Represents structure containing properties used for text-to-value conversion.
		/// </summary>
		protected struct TextToValueArgs
		{
			/// <summary>
			/// The EmptyValue flag can be set by an override. OnParsing copies only Value and
			/// ErrorMessage back into the event.
			/// </summary>
			private string text;
			private object val;
			private bool empty;
			private string errorMessage;

			/// <summary>
			/// Initializes a new instance of the <see cref="TextToValueArgs"/> structure.
			/// </summary>
			/// <param name="text">The string value to get a value for.</param>
			internal TextToValueArgs(string text)
			{
				this.text = text;
				this.val = null;
				this.empty = false;
				this.errorMessage = null;
			}

			internal string Text
			{
				get { return text; }
			}

			internal object Value
			{
				get { return val; }
				set { val = value; }
			}

			internal bool EmptyValue
			{
				get { return empty; }
				set { empty = value; }
			}

			internal string ErrorMessage
			{
				get { return errorMessage; }
				set { errorMessage = value; }
			}
		}

		/// <summary>
		/// Represents structure containing properties used for value-to-text conversion.
		/// </summary>
		protected struct ValueToTextArgs
		{
			private object val;
			private string text;
			private FormatTargetEnum formatTarget;

			/// <summary>
			/// Initializes a new instance of the <see cref="ValueToTextArgs"/> structure.
			/// </summary>
			/// <param name="value">Value to get a string for.</param>
			/// <param name="target">Specifies a target type of formatting.</param>
			internal ValueToTextArgs(object value, FormatTargetEnum target)
			{
				// Text starts as null, and ValueToText is expected to fill it in.
				val = value;
				text = null;
				formatTarget = target;
			}

			internal string  Text 
			{
				get { return text; }
				set { text = value; }
			}

			internal object Value
			{
				get { return val; }
			}

			internal FormatTargetEnum Target
			{
				get { return formatTarget; }
			}
		}

		/// <summary>
		/// Converts text to a value; must be overridden in a derived class.
		/// </summary>
		/// <param name="e">A <see cref="GaldaZo.C1BasePicker.TextToValueArgs"/> of text to value conversion.</param>
		/// <returns><b>true</b> if the conversion is successfull.</returns>
		protected virtual bool TextToValue(ref C1BasePicker.TextToValueArgs e)
		{
			// There is no default conversion; a picker that does not override this throws on its
			// first parse.
			throw new Exception("TextToValue() should be overridden in derived class.");
		}

		/// <summary>
		/// Converts a value to text; must be overridden in a derived class.
		/// </summary>
		/// <param name="e">A <see cref="GaldaZo.C1BasePicker.ValueToTextArgs"/> of value to text conversion.</param>
		protected virtual void ValueToText(ref C1BasePicker.ValueToTextArgs e)
		{
			// There is no default conversion; a picker that does not override this throws on its
			// first format.
			throw new Exception("ValueToText() should be overridden in derived class.");
		}
	}
}
