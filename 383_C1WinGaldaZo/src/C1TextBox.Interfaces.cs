// The members of C1TextBox that its interfaces and callers name and that none of the copies of this class holds:
// written from their callers (IGaldaZoControl, which the format, parse, mask and date helpers read their settings
// through; ICustomTypeDescriptor; the theme interfaces; the embedded-editor members a grid calls and
// C1DropDownControl overrides; the window procedure that hands the non-client messages to WmNCCalcSize,
// WmNCPaint* and WmNCHitTest, passes a non-client click on client area on as the client click and counts the IME
// characters ImeCharComposition reads; the UI Automation element the navigator's provider lists), after the fields
// the other partial files declare for them and the same members of C1Label (096_C1WinGaldaZo) and of 098_GaldaZo's
// C1TextBox.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.C1Themes.Shared;
using C1.Win.GaldaZo.UIAutomation;

namespace C1.Win.GaldaZo
{
	public partial class C1TextBox
	{
		#region ISupportInitialize, IVisualStyleHolder, IFlagsUpdateValidatorHost

		void ISupportInitialize.BeginInit()
		{
			BeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			EndInit();
		}

		void IVisualStyleHolder.ResetVisualStyle()
		{
			ResetVisualStyle();
		}

		bool IVisualStyleHolder.ShouldSerializeVisualStyle()
		{
			return ShouldSerializeVisualStyle();
		}

		void IVisualStyleHolder.ResetVisualStyleBaseStyle()
		{
			ResetVisualStyleBaseStyle();
		}

		bool IVisualStyleHolder.ShouldSerializeVisualStyleBaseStyle()
		{
			return ShouldSerializeVisualStyleBaseStyle();
		}

		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string propertyName)
		{
			return GetFlagsUpdateValidator(propertyName);
		}

		/// <summary>
		/// Returns the update validator of a flags-type property (CharCategory, NumericInputKeys; derived
		/// controls add their own).
		/// </summary>
		internal virtual IFlagsUpdateValidator GetFlagsUpdateValidator(string propertyName)
		{
			switch (propertyName)
			{
				case "CharCategory":
					return _uvCharCategory;
				case "NumericInputKeys":
					return _uvNumericInputKeys;
				default:
					return null;
			}
		}

		/// <summary>
		/// Whether spinning the date past its last value wraps around; C1DateEdit answers from AllowSpinLoop.
		/// </summary>
		internal virtual bool GetAllowLoop()
		{
			return true;
		}

		#endregion

		#region IGaldaZoControl

		int IGaldaZoControl.GetMaxLength()
		{
			return MaxLength;
		}

		CalendarType IGaldaZoControl.GetCalendarType()
		{
			return _calendarType;
		}

		System.Globalization.Calendar IGaldaZoControl.GetEditCalendar()
		{
			return CultureInfo.DateTimeFormat.Calendar;
		}

		System.Globalization.Calendar IGaldaZoControl.GetDisplayCalendar()
		{
			return CultureInfo.DateTimeFormat.Calendar;
		}

		CultureInfo IGaldaZoControl.GetCultureInfo()
		{
			return CultureInfo;
		}

		bool IGaldaZoControl.GetCaseSensitive()
		{
			return CaseSensitive;
		}

		FormatTypeEnum IGaldaZoControl.GetFormatType()
		{
			return FormatType;
		}

		bool IGaldaZoControl.GetCopyWithLiterals()
		{
			return _maskInfo.CopyWithLiterals;
		}

		TypeRestrictionEnum IGaldaZoControl.GetTypeRestriction()
		{
			return TypeRestriction;
		}

		string IGaldaZoControl.GetNullText()
		{
			return NullText;
		}

		bool IGaldaZoControl.GetEmptyAsNull()
		{
			return EmptyAsNull;
		}

		string IGaldaZoControl.GetErrorMessage()
		{
			return _errorInfo.ErrorMessage;
		}

		bool IGaldaZoControl.GetTrimStart()
		{
			return TrimStart;
		}

		bool IGaldaZoControl.GetTrimEnd()
		{
			return TrimEnd;
		}

		string IGaldaZoControl.GetCustomFormat()
		{
			return CustomFormat;
		}

		MaskInfo IGaldaZoControl.GetMaskInfo()
		{
			return _maskInfo;
		}

		bool IGaldaZoControl.IsEditMaskSerialized()
		{
			return !string.IsNullOrEmpty(EditMask);
		}

		Type IGaldaZoControl.GetDataType()
		{
			return DataType;
		}

		string IGaldaZoControl.GetText()
		{
			return base.Text;
		}

		void IGaldaZoControl.SetText(string text, bool raiseTextChanged)
		{
			bool settingText = _settingText;
			_settingText = !raiseTextChanged;
			try
			{
				base.Text = text;
			}
			finally
			{
				_settingText = settingText;
			}
		}

		void IGaldaZoControl.InternalSetText(string text)
		{
			bool itc = InternalTextChange;
			InternalTextChange = true;
			try
			{
				base.Text = text;
			}
			finally
			{
				InternalTextChange = itc;
			}
		}

		int IGaldaZoControl.GetSelStart()
		{
			return SelectionStart;
		}

		int IGaldaZoControl.GetSelLength()
		{
			return SelectionLength;
		}

		void IGaldaZoControl.StoredValueChanged()
		{
			OnValueChanged(EventArgs.Empty);
		}

		ErrorProvider IGaldaZoControl.GetErrorProvider()
		{
			return _errorInfo.ErrorProvider;
		}

		bool IGaldaZoControl.IsErrorState()
		{
			return _errorState;
		}

		void IGaldaZoControl.TabToNextControl(bool forward, bool postpone)
		{
			TabToNextControl(forward, postpone);
		}

		void IGaldaZoControl.Update()
		{
			UpdateText();
		}

		#endregion

		#region ICustomTypeDescriptor

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return TypeDescriptor.GetProperties(this, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(this, attributes, true);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		#endregion

		#region Theme

		/// <summary>The visual-style renderer of the text box (the data navigator asks it whether a colour is the style's).</summary>
		internal IVisualStyleRenderer RendererHost
		{
			get { return _visualStyleRenderer; }
		}

		/// <summary>
		/// Gets the root path of this control's values in a C1Theme.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual string DefaultThemeRootPath
		{
			get { return "GaldaZo\\C1TextBox\\"; }
		}

		internal string RootPath
		{
			get { return _rootPath ?? DefaultThemeRootPath; }
			set { _rootPath = value; }
		}

		string IC1ThemeControlEx2.RootPath
		{
			get { return RootPath; }
			set { RootPath = value; }
		}

		bool IC1ThemeControlEx.UseTheme
		{
			get { return _useThemes; }
		}

		C1ThemeProxy IC1ThemeControlEx.ThemeProxy
		{
			get { return _themeProxy; }
		}

		bool IC1ThemeControlEx.CanChangeProperty(string property)
		{
			// While a theme is applied, the properties it sets are its own.
			if (!_useThemes || _changingTheme)
				return true;
			if (property == "Font" && _themeProxy.HasValue(RootPath + "Font"))
				return false;
			if (property == "VisualStyle")
				throw CheckoutException.Canceled;
			return Array.IndexOf(new string[] { "Padding", "BorderColor", "BackColor", "ForeColor", "DisabledForeColor" }, property) == -1;
		}

		#endregion

		#region Window procedure, IME, UI Automation

		// IME characters (WM_IME_CHAR) not yet delivered as WM_CHAR
		private int _imeCharCount;
		private TextBoxProvider _uiaProvider;

		/// <summary>Whether an IME composition is being delivered (auto-suggest and focus moves wait for it).</summary>
		protected internal bool ImeCharComposition
		{
			get { return _imeCharCount != 0; }
		}

		/// <summary>The UI Automation element of the text box.</summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRawElementProviderSimple UiaElement
		{
			get
			{
				if (_uiaProvider == null)
				{
					_uiaProvider = CreateUiaProvider();
					_uiaProvider.Attach();
				}
				return _uiaProvider;
			}
		}

		// the provider of this control's UI Automation element: the text box's own, or a subclass's (the numeric
		// editor answers with 245's NumericEditProvider, which adds the range-value pattern)
		internal virtual TextBoxProvider CreateUiaProvider()
		{
			return new TextBoxProvider(this);
		}

		protected override void WndProc(ref Message m)
		{
			if (!Disposing)
			{
				switch (m.Msg)
				{
					case 0x010D: // WM_IME_STARTCOMPOSITION
						_imeCharCount = 0;
						break;
					case 0x0286: // WM_IME_CHAR
						_imeCharCount++;
						break;
					case 0x0102: // WM_CHAR
						if (_imeCharCount > 0)
							_imeCharCount--;
						break;
					case Win32.WM_NCCALCSIZE:
						// the single-line border is laid out here instead of natively
						WmNCCalcSize(ref m);
						if (!Multiline)
							return;
						break;
					case Win32.WM_NCPAINT:
						if (!Multiline)
						{
							WmNCPaintSingleline(ref m);
							return;
						}
						break;
					case 0x0084: // WM_NCHITTEST: inside the border (the drop-down and spin buttons too) is client area
						if (WmNCHitTest(ref m))
							return;
						break;
					case 0x00A1: // WM_NCLBUTTONDOWN, WM_NCLBUTTONUP, WM_NCLBUTTONDBLCLK: where the hit test answers
					case 0x00A2: // HTCLIENT, Windows sends the client message instead; Mono's X11 driver sends the
					case 0x00A3: // non-client one for any point outside the client window, so it is turned here
						if (m.WParam == (IntPtr)Win32.HTCLIENT)
						{
							Point p = PointToClient(new Point(Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam)));
							m = Message.Create(m.HWnd, m.Msg + 0x160, (IntPtr)(m.Msg == 0x00A2 ? 0 : 1), (IntPtr)((p.Y << 16) | (p.X & 0xFFFF)));
							WndProc(ref m);
							return;
						}
						break;
					case 0x003D: // WM_GETOBJECT
						if (m.LParam == (IntPtr)(-25) /* UiaRootObjectId */ && !DesignMode)
						{
							m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaElement);
							return;
						}
						break;
				}
			}
			base.WndProc(ref m);
			// multiline borders are painted after the native painting
			if (!Disposing && m.Msg == Win32.WM_NCPAINT && Multiline)
				WmNCPaintMultiline(ref m);
		}

		#endregion

		#region Embedded editor

		/// <summary>
		/// Sets the control up as the editor a grid embeds; attrs holds the grid column's settings.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NormeRelInitialize(object value, IDictionary attrs)
		{
			BorderStyle = BorderStyle.None;
			AutoSize = false;
			TabStop = false;

			m_c1embedEndOnSideArrows = attrs.Contains("EndOnArrowsWhenAllSelected") && (bool)attrs["EndOnArrowsWhenAllSelected"];
			if (attrs.Contains("AcceptEscape"))
				AcceptsEscape = (bool)attrs["AcceptEscape"];
			if (attrs.Contains("AcceptReturn"))
				AcceptsReturn = (bool)attrs["AcceptReturn"];
			if (attrs.Contains("AcceptTab"))
				AcceptsTab = (bool)attrs["AcceptTab"];
			if (attrs.Contains("BackColor"))
				BackColor = (Color)attrs["BackColor"];
			if (attrs.Contains("DataType"))
				DataType = (Type)attrs["DataType"];
			if (attrs.Contains("EditMask"))
				EditMask = (string)attrs["EditMask"];
			if (attrs.Contains("Font"))
				Font = (Font)attrs["Font"];
			if (attrs.Contains("ForeColor"))
				ForeColor = (Color)attrs["ForeColor"];
			if (attrs.Contains("DisabledForeColor"))
				DisabledForeColor = (Color)attrs["DisabledForeColor"];
			if (attrs.Contains("Format"))
			{
				CustomFormat = (string)attrs["Format"];
				if (!string.IsNullOrEmpty(CustomFormat))
					FormatType = FormatTypeEnum.CustomFormat;
				else if (FormatType != FormatTypeEnum.UseEvent)
					FormatType = FormatTypeEnum.DefaultFormat;
			}
			if (attrs.Contains("MaxLength"))
				MaxLength = (int)attrs["MaxLength"];
			if (attrs.Contains("ReadOnly"))
				ReadOnly = (bool)attrs["ReadOnly"];
			if (attrs.Contains("WordWrap"))
				WordWrap = (bool)attrs["WordWrap"];
			// the value comes last, so that type, mask and format apply to it
			Value = value;
			m_c1embedded = true;
			ValueChangedBehavior = ValueChangedBehaviorEnum.FireOnAnyChange;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object NormeRelGetValue()
		{
			return Value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NormeRelSetValue(object value)
		{
			Value = value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool NormeRelValueIsValid()
		{
			return _postValidation.Validate(Value, ErrorInfo);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual UITypeEditorEditStyle NormeRelGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NormeRelUpdateBounds(Rectangle rc)
		{
			Bounds = rc;
		}

		private bool CanMoveLeft(bool topLayer, bool allSelectedEnds)
		{
			if (SelectionLength > 0 && SelectionLength == TextLength)
				return !allSelectedEnds;
			return !topLayer && (SelectionStart > 0 || SelectionLength > 0);
		}

		private bool CanMoveRight(bool topLayer, bool allSelectedEnds)
		{
			if (SelectionLength > 0 && SelectionLength == TextLength)
				return !allSelectedEnds;
			return !topLayer && (SelectionStart < TextLength || SelectionLength > 0);
		}

		/// <summary>
		/// Whether the key ends the editing in the grid that embeds the control (true) or stays with the control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool NormeRelKeyDownFinishEdit(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Tab:
					if (!AcceptsTab)
						return true;
					if (e.Modifiers == 0)
						return !CanMoveRight(true, true);
					if (e.Modifiers == Keys.Shift)
						return !CanMoveLeft(true, true);
					return true;
				case Keys.PageDown:
				case Keys.PageUp:
				case Keys.Escape:
					return true;
				case Keys.Enter:
					return !Multiline || (e.Modifiers != Keys.Control && e.Modifiers != Keys.Shift);
				case Keys.Left:
					return !e.Shift && !CanMoveLeft(false, m_c1embedEndOnSideArrows);
				case Keys.Right:
					return !e.Shift && !CanMoveRight(false, m_c1embedEndOnSideArrows);
				case Keys.Up:
					return !Multiline || GetLineFromCharIndex(SelectionStart) == 0;
				case Keys.Down:
					return !Multiline || GetLineFromCharIndex(SelectionStart) >= _lineCount - 1;
				default:
					return false;
			}
		}

		/// <summary>
		/// Formats a value with an edit mask, as a grid shows the cells of a masked column.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string NormeRelFormat(object value, string mask)
		{
			using (C1TextBox formatter = new C1TextBox())
			{
				formatter.EditMask = mask;
				formatter.Value = value;
				return formatter.Text;
			}
		}

		#endregion
	}
}

namespace C1.Win.GaldaZo.UIAutomation
{
	/// <summary>Exposes a C1TextBox as an Edit element with the value pattern.</summary>
	internal class TextBoxProvider : UiaControl, IValueProvider
	{
		private readonly C1TextBox _textBox;

		internal TextBoxProvider(C1TextBox textBox)
			: base(textBox)
		{
			_textBox = textBox;
		}

		public override object GetPatternProvider(int patternId)
		{
			return patternId == ValuePatternIdentifiers.Pattern.Id ? this : null;
		}

		public override object GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
				return ControlType.Edit.Id;
			return base.GetPropertyValue(propertyId);
		}

		public bool IsReadOnly
		{
			get { return _textBox.ReadOnly; }
		}

		public string Value
		{
			get { return _textBox.Text; }
		}

		public virtual void SetValue(string value)
		{
			_textBox.Text = value;
		}
	}
}
