/*
 * Gives a family of custom WinForms controls their system-colour look: text boxes, drop-down
 * editors, a data navigator, labels, check boxes, buttons, a month calendar and a range slider.
 * Each nested renderer derives from StyleBase and works over one list of property names with three
 * theme operations. ApplyTheme writes the theme onto a control, RemoveTheme writes a reset set
 * back where it is overridden, and TryGetThemeValue says whether a given property value equals
 * what the theme supplies. Painting members either draw borders and glyphs themselves or hand back
 * colours and brushes for the control to use. The static BorderPainter holds the GDI+ and Win32
 * drawing routines that the renderers share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using C1.Util.Win;
using C1.Win.GaldaZo;

using PropertyAssignment = ControlPropertyHelper.PropertyAssignment;

//-----------------------------------------------------------------------------
internal class StyleHelper
{
	// generic theme
	internal class StyleBase : IThemeAware
	{
		/// <summary>
		/// Every renderer here reports the System visual style.
		/// </summary>
		public VisualStyle ThemeVisualStyle
		{
			get { return VisualStyle.System; }
		}
		/// <summary>
		/// Runs a linear, case-sensitive search of ThemeNames, and a null list, as StyleBase
		/// returns, yields false. The overrides build a new array on each read of ThemeNames, so
		/// each call allocates one.
		/// </summary>
		public bool IsThemeProperty(string key)
		{
			string[] names = this.ThemeNames;
			if (names != null)
				foreach (string s in names)
					if (s == key) 
						return true;
			return false;
		}
		public virtual void ApplyTheme(object c) {}
		public virtual void RemoveTheme(object c) {}
		public virtual bool TryGetThemeValue(object co, string pn, object pv) {  return false; }
		public virtual string[] ThemeNames { get { return null; } }
		public void ThemeChanged() { }

		protected SystemStyle Palette
		{
			get { return _tm; }
		}

		/// <summary>
		/// Read once at construction from SystemStyle.Instance, so all renderers hold the same
		/// palette object.
		/// </summary>
		private readonly SystemStyle _tm = SystemStyle.Instance;
	}

	// general theme
	internal class SystemTextBoxRenderer : StyleBase, ITextBoxRenderer, IThemeAware
	{
		/// <summary>
		/// Holds the last box passed to DrawTextBorder and is cleared by DrawTextFocus.
		/// IsActiveTextBox compares against it by reference, so one renderer instance tracks one
		/// box at a time.
		/// </summary>
		Control _focused = null;

		Color ITextBoxRenderer.BackgroundColor
		{
			get { return SystemColors.Window; }
		}
		Color ITextBoxRenderer.BorderColor
		{
			get { return SystemColors.WindowText; }
		}
		Color ITextBoxRenderer.TextColor
		{
			get { return SystemColors.GrayText; }
		}
		Color ITextBoxRenderer.DisabledColor
		{
			get { return SystemColors.WindowFrame; }
		}
		/// <summary>
		/// True only when tb is non-null, its form is the application's active form, and tb is the
		/// box stored in _focused. A box on an inactive form is never active, even when it was
		/// stored last.
		/// </summary>
		public bool IsActiveTextBox(C1TextBox tb)
		{
			if (tb == null || tb.FindForm() != Form.ActiveForm) 
				return false;
			return tb == _focused;
		}

		public void SetBorderColor(Color color) {}
		public void SetFocusColor(Color color) {}
		public void SetHoverColor(Color color) {}
		public bool IsHotTextBox(C1TextBox tb) { return true; }
		/// <summary>
		/// Chooses one border by a fixed order of tests and returns after the first match. None
		/// draws nothing and FixedSingle draws BorderColor. When UsesFixed3DBorder is false,
		/// disabled beats focused, focused beats active, and active beats the colour choice.
		/// Otherwise high contrast gets a two-line frame and the normal case gets BorderPainter's
		/// flat frame. Reordering the tests changes which state wins: a box that is disabled and
		/// also reported focused is drawn ControlDark, not Highlight.
		/// </summary>
		public void PaintTextBox(C1TextBox tb, Graphics dc, Rectangle rc)
		{
			if (tb.BorderStyle == BorderStyle.None)
				return;
			if (tb.BorderStyle == BorderStyle.FixedSingle)
			{
				ControlPaint.DrawBorder(dc, rc, tb.BorderColor, ButtonBorderStyle.Solid);
				return;
			}
			if (!tb.UsesFixed3DBorder())
			{
				if (!tb.Enabled)
				{
					ControlPaint.DrawBorder(dc, rc, SystemColors.ControlDark, ButtonBorderStyle.Solid);
					return;
				}
				// Focus comes from TextHelper, while the active test below comes from _focused, so
				// the two can disagree.
				if (TextHelper.IsTextBoxFocused(tb))
				{
					ControlPaint.DrawBorder(dc, rc, SystemColors.Highlight, ButtonBorderStyle.Solid);
					return;
				}
				if (IsActiveTextBox(tb))
				{
					ControlPaint.DrawBorder(dc, rc, SystemColors.WindowText, ButtonBorderStyle.Solid);
					return;
				}
				// The default BorderColor, which is the value ApplyTheme sets, is drawn darker as
				// ControlDarkDark, and any other colour is drawn as it is.
				if (tb.BorderColor == SystemColors.WindowFrame)
				{
					ControlPaint.DrawBorder(dc, rc, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
					return;
				}
				ControlPaint.DrawBorder(dc, rc, tb.BorderColor, ButtonBorderStyle.Solid);
				return;
			}
			// High contrast draws a ControlDark outline and, one pixel inside it, a ControlLight
			// outline.
			if (SystemInformation.HighContrast)
			{
				ControlPaint.DrawBorder(dc, rc, SystemColors.ControlDark, ButtonBorderStyle.Solid);
				rc.Inflate(-1, -1);
				ControlPaint.DrawBorder(dc, rc, SystemColors.ControlLight, ButtonBorderStyle.Solid);
				return;
			}
			BorderPainter.PaintTextBoxFrame(dc, rc, tb, TextHelper.IsTextBoxFocused(tb));
		}
		/// <summary>
		/// These two only set and clear _focused, and neither paints anything.
		/// </summary>
		public void DrawTextBorder(C1TextBox tb) { _focused = tb; }
		public void DrawTextFocus(C1TextBox tb) { _focused = null; }
		public void DrawTextBackground(C1TextBox tb) { }
		public void DrawTextSelection(C1TextBox tb) { }
		public bool IsRightToLeft { get { return true; } }
		/// <summary>
		/// Names the five properties that ApplyTheme, RemoveTheme and TryGetThemeValue cover, so
		/// adding one means adding it to all three.
		/// </summary>
		public override string[] ThemeNames
		{
			get {
				return new string[] {
					"BorderColor", "BorderStyle", "BackColor", "ForeColor", "DisabledForeColor"
				};
			}
		}
		/// <summary>
		/// Resets the five properties by name through ControlPropertyHelper, so c need not be a
		/// C1TextBox. When c is not a TextBoxBase, GetBk receives null and BackColor resets to
		/// Window.
		/// </summary>
		public override void RemoveTheme(object c)
		{
			ControlPropertyHelper.ApplyProperties(c, new PropertyAssignment[] {
				new PropertyAssignment("BorderColor", SystemColors.WindowFrame),
				new PropertyAssignment("BorderStyle", BorderStyle.Fixed3D),
				new PropertyAssignment("BackColor", GetBk(c as TextBoxBase)),
				new PropertyAssignment("ForeColor", SystemColors.WindowText),
				new PropertyAssignment("DisabledForeColor", SystemColors.GrayText) });
		}
		/// <summary>
		/// Casts c directly, so anything other than a C1TextBox throws InvalidCastException. A box
		/// whose VisualStyle is Custom keeps its own values. Each property is written only when it
		/// differs from the theme value, so a box already in theme gets no setter calls.
		/// </summary>
		public override void ApplyTheme(object c)
		{
			C1TextBox tb = (C1TextBox)c;
			if (tb.VisualStyle == VisualStyle.Custom)
				return;

			if (tb.BorderStyle != BorderStyle.Fixed3D)
				tb.BorderStyle = BorderStyle.Fixed3D;

			// The back colour follows ReadOnly: Control for a read-only box, Window otherwise.
			Color cc = GetBk(tb);
			if (tb.BackColor != cc)
				tb.BackColor = cc;
			if (tb.ForeColor != SystemColors.WindowText)
				tb.ForeColor = SystemColors.WindowText;
			if (tb.DisabledForeColor != SystemColors.GrayText)
				tb.DisabledForeColor = SystemColors.GrayText;
			if (tb.BorderColor != SystemColors.WindowFrame)
				tb.BorderColor = SystemColors.WindowFrame;
		}
		/// <summary>
		/// Reports whether pv equals what ApplyTheme would set for pn. pv is unboxed with a direct
		/// cast, so it must have that property's type, and names outside ThemeNames return false.
		/// </summary>
		public override bool TryGetThemeValue(object co, string pn, object pv)
		{
			switch (pn) {
				case "BorderStyle": return (BorderStyle)pv == BorderStyle.Fixed3D;
				case "BackColor": return (Color)pv == GetBk(co as TextBoxBase);
				case "ForeColor": return (Color)pv == SystemColors.WindowText;
				case "DisabledForeColor": return (Color)pv == SystemColors.GrayText;
				case "BorderColor": return (Color)pv == SystemColors.WindowFrame;
				default: return false;
			}
		}

		/// <summary>
		/// Gives every message it receives a zero result and returns true.
		/// </summary>
		public bool ProcessTextMessage(C1TextBox tb, ref Message m)
		{
			m.Result = IntPtr.Zero;
			return true;
		}

		/// <summary>
		/// A null box, as from a failed 'as' cast, is treated as editable and gets Window.
		/// </summary>
		Color GetBk(TextBoxBase tb)
		{
			if (tb != null && tb.ReadOnly)
				return SystemColors.Control;
			else
				return SystemColors.Window;
		}
	}

	// system theme button
	internal class SystemDropDownRenderer : SystemTextBoxRenderer, IDropDownRenderer, ITextBoxRenderer, IThemeAware
	{
		/// <summary>
		/// Maps a button kind to the matching image in dd.ButtonImages. It returns null when there
		/// is no image set or for kind None, and DrawButton then paints a glyph instead.
		/// </summary>
		internal static Image GetButtonImage(C1DropDownControl dd, ButtonKind v)
		{
			if (dd.ButtonImages != null) {
				switch (v) {
					case ButtonKind.Up: return dd.ButtonImages.UpImage;
					case ButtonKind.Down: return dd.ButtonImages.DownImage;
					case ButtonKind.Drop: return dd.ButtonImages.DropImage;
					case ButtonKind.Modal: return dd.ButtonImages.ModalImage;
					case ButtonKind.Custom: return dd.ButtonImages.CustomImage;
					default: return null;
				}
			}
			return null;
		}

		/// <summary>
		/// One button to draw: its kind, its bounds, and the hot and pressed flags captured when
		/// PaintDropDown builds its list.
		/// </summary>
		private struct ButtonSlot
		{
			public ButtonKind Kind;
			public Rectangle Bounds;
			public bool IsHot, IsPressed;

			public ButtonSlot(ButtonKind v, Rectangle rc, bool hot, bool press)
			{
				this.Kind = v; this.Bounds = rc; this.IsHot = hot; this.IsPressed = press;
			}
		}

		public enum ButtonKind
		{
			None,
			Up,
			Down,
			Drop,
			Modal,
			Custom,
		}

		/// <summary>
		/// Draws the background first. A disabled control gets no hot or pressed background and a
		/// lighter ControlDark glyph colour. Otherwise a pressed button, or the Drop button while
		/// the list is open, gets the pressed background, and a hot one gets the hot background.
		/// </summary>
		private void DrawButton(C1DropDownControl dd, ButtonKind button, Graphics dc, Rectangle rc, bool hot, bool press)
		{
			Color clrStar = SystemColors.ControlDarkDark;
			if (!dd.Enabled) {
				clrStar = SystemColors.ControlDark;
			}
			else if (press || (dd.DroppedDown && button == ButtonKind.Drop)) {
				DrawPressDown(dd, dc, rc, PushButtonState.Pressed);
			}
			else if (hot) {
				DrawPressDown(dd, dc, rc, PushButtonState.Hot);
			}

			// define image
			Image img = GetButtonImage(dd, button);

			// The user image wins when set. Otherwise Drop and Default-aligned Down get a painted
			// down arrow, Default-aligned Up an up arrow, Modal an ellipsis, and non-Default Up
			// and Down the two triangle shapes. A Custom button with no image gets no glyph.
			if (img != null) {
				RendererBase.ArrowPainter.Draw(dc, img, rc, dd.ImageTransparentColor, dd.Enabled, false);
			}
			else if (button == ButtonKind.Drop || (button == ButtonKind.Down && dd.UpDownButtonAlignment == UpDownButtonAlignment.Default)) {
				BorderPainter.PaintDownArrow(dc, rc, clrStar);
			}
			else if (button == ButtonKind.Up && dd.UpDownButtonAlignment == UpDownButtonAlignment.Default) {
				BorderPainter.PaintUpArrow(dc, rc, clrStar);
			}
			else {
				// The fallback glyphs draw in ControlText on a transparent back.
				ColorTheme.StateColors imgColors = new ColorTheme.StateColors();
				imgColors.BackColor = Color.Transparent;
				imgColors.ForeColor = SystemColors.ControlText;
				if (button == ButtonKind.Modal) {
					RendererBase.ArrowPainter.DrawEllipsisButton(dc, rc, imgColors, false);
				}
				else if (button == ButtonKind.Up && dd.UpDownButtonAlignment != UpDownButtonAlignment.Default) {
					RendererBase.ArrowPainter.Triangle_Outside_2(dc, rc, imgColors, false);
				}
				else if (button == ButtonKind.Down && dd.UpDownButtonAlignment != UpDownButtonAlignment.Default) {
					RendererBase.ArrowPainter.Triangle_Outside_1(dc, rc, imgColors, false);
				}
			}
		}

		/// <summary>
		/// Only Pressed and Hot draw anything. Without the 3D border, or in high contrast, the rect
		/// grows by two pixels on each side and the stock ButtonRenderer paints it: 17x20 at
		/// (100,2) becomes 21x24 at (98,0). Otherwise BorderPainter draws its flat frame on the
		/// unchanged rect.
		/// </summary>
		private void DrawPressDown(C1DropDownControl c, Graphics dc, Rectangle rc, PushButtonState state)
		{
			if (state != PushButtonState.Pressed && state != PushButtonState.Hot)
				return;

			Rectangle rct1 = rc;
			if (!c.UsesFixed3DBorder() || SystemInformation.HighContrast) {
				rct1.Inflate(2, 2);	// add border
				ButtonRenderer.DrawButton(dc, rct1, false, state);
			}
			else {
				BorderPainter.PaintButtonFrame(dc, rct1, state);
			}
		}

		public bool IsDropDownOpen { get { return true; } }
		public bool IsDropDownHot { get { return false; } }
		/// <summary>
		/// Collects a slot for each visible button in the fixed order Up, Down, Drop, Modal, Custom
		/// and draws them in that order. A later button therefore paints over an earlier one where
		/// their bounds overlap. Each slot's hot and pressed flags come from HasButtonState with
		/// the pair of flags shown, and the Drop button also counts as pressed whenever DroppedDown
		/// is true.
		/// </summary>
		public void PaintDropDown(C1DropDownControl c, Graphics dc, Rectangle rectSpinUp, Rectangle rectSpinDown, Rectangle rectDD, Rectangle rectModalEdit, Rectangle rectCustomBtn)
		{
			// draw button specified 
			List<ButtonSlot> values = new List<ButtonSlot>();
			if (c.ShowUpDownButtons)
			{
				values.Add(new ButtonSlot(ButtonKind.Up, rectSpinUp, c.HasButtonState(ValidationFlags.Date), c.HasButtonState(ValidationFlags.Time)));
				values.Add(new ButtonSlot(ButtonKind.Down, rectSpinDown, c.HasButtonState(ValidationFlags.Percent), c.HasButtonState(ValidationFlags.Phone)));
			}
			if (c.ShowDropDownButton)
				values.Add(new ButtonSlot(ButtonKind.Drop, rectDD, c.HasButtonState(ValidationFlags.Required), c.HasButtonState(ValidationFlags.Numeric) | c.DroppedDown));
			if (c.ShowModalButton)
				values.Add(new ButtonSlot(ButtonKind.Modal, rectModalEdit, c.HasButtonState(ValidationFlags.Url), c.HasButtonState(ValidationFlags.Zip)));
			if (c.ShowCustomButton)
				values.Add(new ButtonSlot(ButtonKind.Custom, rectCustomBtn, c.HasButtonState(ValidationFlags.Custom1), c.HasButtonState(ValidationFlags.Custom2)));

			foreach (ButtonSlot v in values)
			{
				if (v.Kind != ButtonKind.None) 
					DrawButton(c, v.Kind, dc, v.Bounds, v.IsHot, v.IsPressed);
			}
		}

		public int ButtonWidth { get { return 0; } }
	}

	/// <summary>
	/// The class to control the appearance of C1DbNavigator
	/// </summary>
	internal class SystemDbNavigatorRenderer : StyleBase, INavigatorRenderer, IThemeAware
	{
		/// <summary>
		/// Hides the border, turns ColorWhenHover on and clears BackColor and ForeColor to
		/// Color.Empty, all by property name.
		/// </summary>
		public override void ApplyTheme(object c)
		{
			ControlPropertyHelper.ApplyProperties(c, new PropertyAssignment[] {
				new PropertyAssignment("BorderStyle", BorderStyle.None),
				new PropertyAssignment("ColorWhenHover", true),
				new PropertyAssignment("BackColor", Color.Empty),
				new PropertyAssignment("ForeColor", Color.Empty) });
		}
		public override string[] ThemeNames
		{
			get { return new string[] { "BorderStyle", "ColorWhenHover", "BackColor", "ForeColor" }; }
		}
		/// <summary>
		/// BorderStyle and ColorWhenHover test pv. BackColor and ForeColor instead compare the
		/// navigator's current colours with Control and ControlText, so for those two names co must
		/// be a C1DbNavigator.
		/// </summary>
		public override bool TryGetThemeValue(object co, string pn, object pv)
		{
			switch (pn)
			{
				case "BorderStyle": return (BorderStyle)pv == BorderStyle.None;
				case "ColorWhenHover": return (bool)pv == true;
				case "BackColor": return ((C1DbNavigator)co).BackColor == SystemColors.Control;
				case "ForeColor": return ((C1DbNavigator)co).ForeColor == SystemColors.ControlText;
				default: return false;
			}
		}

		/// <summary>
		/// Paints only the non-client border, passing along the theme settings the navigator
		/// carries.
		/// </summary>
		public void PaintNavigator(C1DbNavigator dbn)
		{
			BorderPainter.PaintNonClientBorder(dbn, dbn.BorderStyle, dbn.ThemeSettings);
		}
		public Padding NavigatorPadding
		{
			get { return Padding.Empty; }
		}
	}

	// system theme
	internal class SystemToolBarRenderer : StyleBase, IToolStripRenderer, IThemeAware
	{
		public bool IsButtonHot
		{
			get { return false; }
		}
		public int ButtonSpacing
		{
			get { return 0; }
		}
		/// <summary>
		/// Draws nothing, and the renderer adds no theme names, so toolbar buttons keep their own
		/// painting.
		/// </summary>
		public void PaintToolStripButton(Graphics dc, ToolStripButton button, bool hot, bool selected)
		{
		}
	}

	/// <summary>
	/// The class to control the appearance of C1Label
	/// </summary>
	internal class SystemLabelRenderer : StyleBase, IControlRenderer, IThemeAware
	{
		Color IControlRenderer.BorderColorValue
		{
			get { return Color.Empty; }
		}

		public void PaintLabel(C1Label c1l, Graphics dc)
		{
		}
		/// <summary>
		/// Counts as hot only with a FixedSingle border.
		/// </summary>
		public virtual bool IsHotControl(Control control)
		{
			return ((C1Label)control).BorderStyle == BorderStyle.FixedSingle;
		}
		/// <summary>
		/// Draws a solid one-pixel border in BorderColor for every style except None, so Fixed3D is
		/// drawn flat as well.
		/// </summary>
		public virtual void PaintControl(Control control, Graphics dc, Rectangle rc)
		{
			if (((C1Label)control).BorderStyle != BorderStyle.None)
				ControlPaint.DrawBorder(dc, rc, ((C1Label)control).BorderColor, ButtonBorderStyle.Solid);
		}
		public bool IsControlRightToLeft { get { return false; } }

		public bool ProcessControlMessage(Control control, ref Message m)
		{
			return false;
		}

		public override string[] ThemeNames
		{
			get { return new string[] { "BorderStyle", "BackColor", "ForeColor", "BorderColor" }; }
		}

		/// <summary>
		/// Resets all four listed properties by name, with BorderColor cleared to Color.Empty.
		/// </summary>
		public override void ApplyTheme(object c)
		{
			ControlPropertyHelper.ApplyProperties(c, new PropertyAssignment[] {
				new PropertyAssignment("BackColor", Color.Empty),
				new PropertyAssignment("ForeColor", Color.Empty),
				new PropertyAssignment("BorderStyle", BorderStyle.None),
				new PropertyAssignment("BorderColor", Color.Empty) });
		}
		/// <summary>
		/// BorderColor has no case, so it never counts as a theme value.
		/// </summary>
		public override bool TryGetThemeValue(object co, string pn, object pv)
		{
			switch (pn)
			{
				case "BorderStyle": return (BorderStyle)pv == BorderStyle.None;
				case "BackColor": return (Color)pv == SystemColors.Control;
				case "ForeColor": return (Color)pv == SystemColors.ControlText;
				default: return false;
			}
		}
	}
	/// <summary>
	/// The class to control the appearance of C1CheckBox
	/// </summary>
	internal class SystemCheckBoxRenderer : SystemLabelRenderer, ICheckBoxRenderer, IControlRenderer, IThemeAware
	{
		public bool IsChecked
		{
			get { return false; }
		}

		public void PaintCheckBox(Graphics dc, ButtonPaintInfo info, bool on, CheckState state, IButtonRenderer renderer)
		{
		}
		/// <summary>
		/// Any border style other than None counts as hot.
		/// </summary>
		public override bool IsHotControl(Control control)
		{
			return ((C1CheckBox)control).BorderStyle != BorderStyle.None;
		}
		/// <summary>
		/// FixedSingle draws a solid border and the other non-None styles draw an inset one. A
		/// transparent or empty BorderColor falls back to BackColor, so the border still gets a
		/// real colour.
		/// </summary>
		public override void PaintControl(Control control, Graphics dc, Rectangle rc)
		{
			C1CheckBox cb = (C1CheckBox)control;
			ButtonBorderStyle bs = cb.BorderStyle == BorderStyle.FixedSingle ?
				ButtonBorderStyle.Solid : ButtonBorderStyle.Inset;
			if (cb.BorderStyle != BorderStyle.None)
			{
				Color cr = cb.BorderColor;
				if (cb.BorderColor == Color.Transparent || cb.BorderColor == Color.Empty)
					cr = cb.BackColor;
				ControlPaint.DrawBorder(dc, rc, cr, bs);
			}
		}

		public override string[] ThemeNames
		{
			get { return new string[] { "BorderStyle", "BackColor", "ForeColor", "BorderColor", "Padding" }; }
		}

		/// <summary>
		/// Writes each theme value only when it differs. Padding.All is -1 when the sides differ,
		/// so any padding that is not zero on all four sides is reset to Padding.Empty.
		/// </summary>
		public override void ApplyTheme(object c)
		{
			C1CheckBox cb = (C1CheckBox)c;
			if (cb.BorderStyle != BorderStyle.None)
				cb.BorderStyle = BorderStyle.None;
			if (cb.BackColor != SystemColors.Control)
				cb.BackColor = SystemColors.Control;
			if (cb.ForeColor != SystemColors.ControlText)
				cb.ForeColor = SystemColors.ControlText;
			if (cb.BorderColor != Color.Empty)
				cb.BorderColor = Color.Empty;
			if (cb.Padding.All != 0)
				cb.Padding = Padding.Empty;
		}
		/// <summary>
		/// Padding matches only when all four sides are zero, and BorderColor has no case and
		/// returns false.
		/// </summary>
		public override bool TryGetThemeValue(object co, string pn, object pv)
		{
			switch (pn)
			{
				case "BorderStyle": return (BorderStyle)pv == BorderStyle.None;
				case "BackColor": return (Color)pv == SystemColors.Control;
				case "ForeColor": return (Color)pv == SystemColors.ControlText;
				case "Padding": return ((Padding)pv).All == 0;
				default: return false;
			}
		}
	}

	/// <summary>
	/// Theme for standard Button controls that hands their colours back to the system look rather
	/// than painting the button itself.
	/// </summary>
	internal class SystemButtonRenderer : StyleBase, IButtonRenderer, IThemeAware
	{
		/// <summary>
		/// Writes the same three values as ApplyTheme, so applying and removing the theme leave the
		/// button in the same state.
		/// </summary>
		public override void RemoveTheme(object c)
		{
			ControlPropertyHelper.ApplyProperties(c, new PropertyAssignment[] {
				new PropertyAssignment("BackColor", Color.Empty),
				new PropertyAssignment("ForeColor", Color.Empty),
				new PropertyAssignment("UseVisualStyleBackColor", true) });
		}
		public override void ApplyTheme(object c)
		{
			ControlPropertyHelper.ApplyProperties(c, new PropertyAssignment[] {
				new PropertyAssignment("BackColor", Color.Empty),
				new PropertyAssignment("ForeColor", Color.Empty),
				new PropertyAssignment("UseVisualStyleBackColor", true) });
		}
		public override string[] ThemeNames
		{
			get { return new string[] { "BackColor", "ForeColor", "UseVisualStyleBackColor" }; }
		}
		/// <summary>
		/// Reads the button's current state instead of pv and casts co to Button, so co must derive
		/// from Button. UseVisualStyleBackColor counts as a theme value only when it is true.
		/// </summary>
		public override bool TryGetThemeValue(object co, string pn, object pv)
		{
			switch(pn)
			{
				case "BackColor": return ((Button)co).BackColor == SystemColors.Control;
				case "ForeColor": return ((Button)co).ForeColor == SystemColors.ControlText;
				case "UseVisualStyleBackColor": return ((Button)co).UseVisualStyleBackColor;
				default: return false;
			}
		}

		public bool IsButtonPressed
		{
			get { return false; }
		}

		public void PaintButton(Graphics dc, ButtonPaintInfo info, bool on, bool pressed)
		{
		}

		/// <summary>
		/// Paints a down arrow into imageRc whatever image is passed, darker ControlDarkDark when
		/// on and lighter ControlDark when off.
		/// </summary>
		public void PaintButtonImage(Graphics dc, Image image, Rectangle imageRc, bool pressed, bool disabled, bool focused, bool on, bool hot)
		{
			Color color = SystemColors.ControlDarkDark;
			if (!on)
				color = SystemColors.ControlDark;
			BorderPainter.PaintDownArrow(dc, imageRc, color);
		}
		public int ButtonImageOffset
		{
			get { return 20; }
		}
	}

	/// <summary>
	/// Styles a date editor's month calendar and serves spin colours, fonts and sizes, all read
	/// from the shared palette's Appearance settings.
	/// </summary>
	internal class SystemCalendarRenderer : StyleBase, ISpinRenderer, IThemeAware
	{
		/// <summary>
		/// Every write sits between SuspendAllLayout and ResumeAllLayout, and new writes belong
		/// inside that pair. Font is the only property compared before it is written.
		/// </summary>
		public override void ApplyTheme(object c)
		{
			DateEditMonthCalendar cal = (DateEditMonthCalendar)c;
			ControlAppearance.AppearanceSettings tm = Palette.Appearance;

			cal.SuspendAllLayout();
			cal.BackColor = tm.BackColor;
			cal.ForeColor = tm.ForeColor;
			cal.TitleFont = tm.ButtonFont;
			cal.DayNamesFont = tm.InputFont;
			if (cal.Font != tm.LabelFont)
				cal.Font = tm.LabelFont;
			cal.LineColor = tm.CaptionForeColor;
			cal.SelectionBackColor = tm.HoverColor;
			cal.SelectionForeColor = tm.HighlightTextColor;
			cal.TitleBackColor = tm.InputBackColor;
			cal.TitleForeColor = tm.InputForeColor;
			cal.TodayBorderColor = tm.HotTrackColor;
			cal.ArrowColor = tm.BaseColor;
			cal.TrailingForeColor = tm.DisabledColor;
			cal.DayNamesColor = tm.BorderColor;
			cal.TitleHeight = tm.Margin;
			cal.DayNameLength = tm.BorderWidth;
			cal.ResumeAllLayout(false);
		}
		/// <summary>
		/// Resets by property name through ControlPropertyHelper, inside the same suspend and
		/// resume pair as ApplyTheme.
		/// </summary>
		public override void RemoveTheme(object c)
		{
			DateEditMonthCalendar cal = (DateEditMonthCalendar)c;
			ControlAppearance.AppearanceSettings tm = Palette.Appearance;

			cal.SuspendAllLayout();
			ControlPropertyHelper.ApplyProperties(c, new PropertyAssignment[] {
				new PropertyAssignment("BackColor", tm.BackColor),
				new PropertyAssignment("ForeColor", tm.ForeColor),
				new PropertyAssignment("TitleFont", tm.ButtonFont),
				new PropertyAssignment("DayNamesFont", tm.InputFont),
				new PropertyAssignment("SelectionBackColor", tm.HoverColor),
				new PropertyAssignment("SelectionForeColor", tm.HighlightTextColor),
				new PropertyAssignment("TitleBackColor", tm.InputBackColor),
				new PropertyAssignment("TitleForeColor", tm.InputForeColor),
				new PropertyAssignment("TodayBorderColor", tm.HotTrackColor),
				new PropertyAssignment("TrailingForeColor", tm.DisabledColor),
				new PropertyAssignment("DayNamesColor", tm.BorderColor),
				new PropertyAssignment("TitleHeight", tm.Margin) });
			cal.ResumeAllLayout(false);
		}

		/// <summary>
		/// Each spin member reads Palette.Appearance on every access, so a change to the shared
		/// palette shows on the next read without reapplying anything.
		/// </summary>
		Color ISpinRenderer.SpinBackColor
		{
			get { return Palette.Appearance.BackColor; }
		}
		Color ISpinRenderer.SpinBorderColor
		{
			get { return Palette.Appearance.ForeColor; }
		}
		Color ISpinRenderer.SpinHoverColor
		{
			get { return Palette.Appearance.InputBackColor; }
		}
		Color ISpinRenderer.SpinPressedColor
		{
			get { return Palette.Appearance.InputForeColor; }
		}
		Font ISpinRenderer.SpinFont
		{
			get { return Palette.Appearance.ButtonFont; }
		}
		Font ISpinRenderer.SpinDisabledFont
		{
			get { return Palette.Appearance.InputFont; }
		}
		Font ISpinRenderer.SpinHoverFont
		{
			get { return Palette.Appearance.LabelFont; }
		}
		Color ISpinRenderer.DownArrowColor
		{
			get { return Palette.Appearance.CaptionForeColor; }
		}
		Color ISpinRenderer.UpArrowHoverColor
		{
			get { return Palette.Appearance.DisabledColor; }
		}
		Color ISpinRenderer.DownArrowHoverColor
		{
			get { return Palette.Appearance.HoverColor; }
		}
		Color ISpinRenderer.UpArrowPressedColor
		{
			get { return Palette.Appearance.HighlightTextColor; }
		}
		Color ISpinRenderer.DownArrowPressedColor
		{
			get { return Palette.Appearance.HotTrackColor; }
		}
		Color ISpinRenderer.ArrowDisabledColor
		{
			get { return Palette.Appearance.BaseColor; }
		}
		Color ISpinRenderer.UpArrowColor
		{
			get { return Palette.Appearance.BorderColor; }
		}
		int ISpinRenderer.SpinWidth
		{
			get { return Palette.Appearance.BorderWidth; }
		}
		int ISpinRenderer.SpinHeight
		{
			get { return Palette.Appearance.Margin; }
		}
		bool ISpinRenderer.IsSpinEnabled
		{
			get { return Palette.Appearance.Transparent; }
		}
		bool ISpinRenderer.IsSpinHot
		{
			get { return Palette.Appearance.ShowBorder; }
		}
		public void PaintSpinUpImage(Image image, Rectangle rc, bool hot, bool pressed)
		{
		}
		public void PaintSpinDownImage(Image image, Rectangle rc, bool hot, bool pressed)
		{
		}
		public override string[] ThemeNames
		{
			get
			{
				return new string[] {
					"BackColor", "ForeColor", "TitleBackColor", "TitleForeColor", "TitleFont", 
					"TitleHeight", "DayNamesFont", "Font", "LineColor", "SelectionBackColor", 
					"SelectionForeColor", "TodayBorderColor", "TrailingForeColor", "DayNamesColor",
					"DayNameLength"
				};
			}
		}

		/// <summary>
		/// Compares pv with the palette value currently mapped to pn. Fonts are compared with ==,
		/// which Font does not overload, so only the very Font instance the palette holds matches.
		/// </summary>
		public override bool TryGetThemeValue(object co, string pn, object pv)
		{
			switch(pn) {
				case "BackColor": return (Color)pv == Palette.Appearance.BackColor;
				case "ForeColor": return (Color)pv == Palette.Appearance.ForeColor;
				case "TitleBackColor": return (Color)pv == Palette.Appearance.InputBackColor;
				case "TitleForeColor": return (Color)pv == Palette.Appearance.InputForeColor;
				case "TitleFont": return (Font)pv == Palette.Appearance.ButtonFont;
				case "TitleHeight": return (int)pv == Palette.Appearance.Margin;
				case "DayNamesFont": return (Font)pv == Palette.Appearance.InputFont;
				case "DayNameLength": return (int)pv == Palette.Appearance.BorderWidth;
				case "Font": return (Font)pv == Palette.Appearance.LabelFont;
				case "LineColor": return (Color)pv == Palette.Appearance.CaptionForeColor;
				case "SelectionBackColor": return (Color)pv == Palette.Appearance.HoverColor;
				case "SelectionForeColor": return (Color)pv == Palette.Appearance.HighlightTextColor;
				case "TodayBorderColor": return (Color)pv == Palette.Appearance.HotTrackColor;
				case "ArrowColor": return (Color)pv == Palette.Appearance.BaseColor;
				case "TrailingForeColor": return (Color)pv == Palette.Appearance.DisabledColor;
				case "DayNamesColor": return (Color)pv == Palette.Appearance.BorderColor;
				default: return false;
			}
		}
	}

	/// <summary>
	/// Adds nothing to StyleBase: it has no theme names and no drawing, and every theme call does
	/// nothing.
	/// </summary>
	internal class SystemCalculatorRenderer : StyleBase, IEmptyRenderer, IThemeAware
	{
	}

	/// <summary>
	/// The class to control the appearance of C1RangeSlider
	/// </summary>
	internal class SystemRangeSliderRenderer : StyleBase, IRangeSliderRenderer, IThemeAware
	{
		/// <summary>
		/// The colours and sizes below are fixed values. PaintSlider, ApplyTheme, RemoveTheme and
		/// TryGetThemeValue all map them onto the same style paths, so a change to one getter
		/// reaches all four.
		/// </summary>
		public bool IsSliderVertical
		{
			get { return false; }
		}
		public Color TrackColor
		{
			get { return SystemColors.WindowFrame; }
		}
		public Color TrackBorderColor
		{
			get { return SystemColors.Control; }
		}
		public Color TrackFillColor
		{
			get { return SystemColors.WindowFrame; }
		}
		public Color TrackHoverColor
		{
			get { return SystemColors.Control; }
		}
		public Color TrackPressedColor
		{
			get { return SystemColors.WindowFrame; }
		}
		public Color TrackDisabledColor
		{
			get { return SystemColors.Control; }
		}
		public Color ThumbColor
		{
			get { return SystemColors.ControlDark; }
		}
		public Color ThumbBorderColor
		{
			get { return Color.Empty; }
		}
		public Color ThumbHoverColor
		{
			get { return SystemColors.Control; }
		}
		public Color ThumbPressedColor
		{
			get { return SystemColors.WindowFrame; }
		}
		public Color ThumbDisabledColor
		{
			get { return SystemColors.WindowFrame; }
		}
		public Color TickColor
		{
			get { return SystemColors.GradientInactiveCaption; }
		}
		public Color TickHoverColor
		{
			get { return SystemColors.Highlight; }
		}
		public Color TickPressedColor
		{
			get { return SystemColors.Highlight; }
		}
		public Color TickDisabledColor
		{
			get { return SystemColors.GradientActiveCaption; }
		}
		public Color LabelColor
		{
			get { return SystemColors.Highlight; }
		}
		public Color LabelHoverColor
		{
			get { return SystemColors.Highlight; }
		}
		public Color LabelPressedColor
		{
			get { return SystemColors.Control; }
		}
		public Color LabelDisabledColor
		{
			get { return SystemColors.ControlDark; }
		}
		public Color FocusColor
		{
			get { return SystemColors.ControlDark; }
		}
		public int ThumbSize
		{
			get { return 0; }
		}
		public ThumbType ThumbStyle
		{
			get { return ThumbType.Rectangle; }
		}
		public Padding TrackPadding
		{
			get { return Padding.Empty; }
		}
		/// <summary>
		/// Writes straight onto the slider's Styles objects rather than by property name, and
		/// clears each _useVisualStyle flag next to the back colour it covers. Its mapping matches
		/// ApplyTheme assignment for assignment, so the two must change together.
		/// </summary>
		public void PaintSlider(C1RangeSlider c)
		{
			c.Styles.ShowFocusBorder = IsSliderVertical;
			c.Styles.FocusBorderColor = TrackColor;
			c.Styles.BarStyle.BackColor = TrackBorderColor;
			c.Styles.BarStyle.BorderColor = TrackFillColor;
			c.Styles.BarStyle._useVisualStyleBackColor = false;
			c.Styles.BarStyle.SelectedBackColor = TrackHoverColor;
			c.Styles.BarStyle.SelectedBorderColor = TrackPressedColor;
			c.Styles.BarStyle._useVisualStyleSelectedBackColor = false;
			c.Styles.BarStyle.DisabledBackColor = TrackDisabledColor;
			c.Styles.BarStyle.DisabledBorderColor = ThumbColor;
			c.Styles.BarStyle._useVisualStyleDisabledBackColor = false;
			c.Styles.BarStyle.SelectedAreaColor = ThumbBorderColor;
			c.Styles.ThumbStyle.BackColor = ThumbHoverColor;
			c.Styles.ThumbStyle.BorderColor = ThumbPressedColor;
			c.Styles.ThumbStyle.ForeColor = ThumbDisabledColor;
			c.Styles.ThumbStyle._useVisualStyleBackColor = false;
			c.Styles.ThumbStyle.HotBackColor = TickColor;
			c.Styles.ThumbStyle.HotBorderColor = TickHoverColor;
			c.Styles.ThumbStyle.HotForeColor = TickPressedColor;
			c.Styles.ThumbStyle._useVisualStyleHotBackColor = false;
			c.Styles.ThumbStyle.PressedBackColor = TickDisabledColor;
			c.Styles.ThumbStyle.PressedBorderColor = LabelColor;
			c.Styles.ThumbStyle.PressedForeColor = LabelHoverColor;
			c.Styles.ThumbStyle._useVisualStylePressedBackColor = false;
			c.Styles.ThumbStyle.DisabledBackColor = LabelPressedColor;
			c.Styles.ThumbStyle.DisabledBorderColor = LabelDisabledColor;
			c.Styles.ThumbStyle.DisabledForeColor = FocusColor;
			c.Styles.ThumbStyle._useVisualStyleDisabledBackColor = false;
			c.Styles.ThumbStyle.CornerRadius = ThumbSize;
			c.Styles.ThumbStyle.ThumbType = ThumbStyle;
			c.Styles.ThumbStyle.Padding = TrackPadding;
		}
		/// <summary>
		/// Returns a shared SystemBrushes instance, which callers must not dispose.
		/// </summary>
		public Brush GetTrackBrush(Rectangle bounds, bool focused, int visualState)
		{
			return SystemBrushes.Control;
		}
		/// <summary>
		/// Selecting wins over hovering: a thumb that is both hovered and being dragged gets
		/// GradientActiveCaption.
		/// </summary>
		public Brush GetThumbBrush(Rectangle bounds, bool hovering, bool selecting, bool focused, int visualState)
		{
			if (selecting)
				return SystemBrushes.GradientActiveCaption;
			else if (hovering)
				return SystemBrushes.GradientInactiveCaption;
			else
				return SystemBrushes.Control;
		}

		/// <summary>
		/// Makes the same assignments as ApplyTheme by dotted property path, so removing the theme
		/// writes the same system values back.
		/// </summary>
		public override void RemoveTheme(object c)
		{
			ControlPropertyHelper.ApplyProperties(c, new PropertyAssignment[] {
				new PropertyAssignment("Styles.ShowFocusBorder", IsSliderVertical),
				new PropertyAssignment("Styles.FocusBorderColor", TrackColor),
				new PropertyAssignment("Styles.BarStyle.BackColor", TrackBorderColor),
				new PropertyAssignment("Styles.BarStyle.BorderColor", TrackFillColor),
				new PropertyAssignment("Styles.BarStyle.SelectedBackColor", TrackHoverColor),
				new PropertyAssignment("Styles.BarStyle.SelectedBorderColor", TrackPressedColor),
				new PropertyAssignment("Styles.BarStyle.DisabledBackColor", TrackDisabledColor),
				new PropertyAssignment("Styles.BarStyle.DisabledBorderColor", ThumbColor),
				new PropertyAssignment("Styles.BarStyle.SelectedAreaColor", ThumbBorderColor),
				new PropertyAssignment("Styles.ThumbStyle.BackColor", ThumbHoverColor),
				new PropertyAssignment("Styles.ThumbStyle.ForeColor", ThumbDisabledColor),
				new PropertyAssignment("Styles.ThumbStyle.BorderColor", ThumbPressedColor),
				new PropertyAssignment("Styles.ThumbStyle.HotBackColor", TickColor),
				new PropertyAssignment("Styles.ThumbStyle.HotForeColor", TickPressedColor),
				new PropertyAssignment("Styles.ThumbStyle.HotBorderColor", TickHoverColor),
				new PropertyAssignment("Styles.ThumbStyle.PressedBackColor", TickDisabledColor),
				new PropertyAssignment("Styles.ThumbStyle.PressedForeColor", LabelHoverColor),
				new PropertyAssignment("Styles.ThumbStyle.PressedBorderColor", LabelColor),
				new PropertyAssignment("Styles.ThumbStyle.DisabledBackColor", LabelPressedColor),
				new PropertyAssignment("Styles.ThumbStyle.DisabledForeColor", FocusColor),
				new PropertyAssignment("Styles.ThumbStyle.DisabledBorderColor", LabelDisabledColor),
				new PropertyAssignment("Styles.ThumbStyle.CornerRadius", ThumbSize),
				new PropertyAssignment("Styles.ThumbStyle.Padding", TrackPadding),
				new PropertyAssignment("Styles.ThumbStyle.ThumbType", ThumbStyle) });
		}
		public override void ApplyTheme(object c)
		{
			ControlPropertyHelper.ApplyProperties(c, new PropertyAssignment[] {
				new PropertyAssignment("Styles.ShowFocusBorder", IsSliderVertical),
				new PropertyAssignment("Styles.FocusBorderColor", TrackColor),
				new PropertyAssignment("Styles.BarStyle.BackColor", TrackBorderColor),
				new PropertyAssignment("Styles.BarStyle.BorderColor", TrackFillColor),
				new PropertyAssignment("Styles.BarStyle.SelectedBackColor", TrackHoverColor),
				new PropertyAssignment("Styles.BarStyle.SelectedBorderColor", TrackPressedColor),
				new PropertyAssignment("Styles.BarStyle.DisabledBackColor", TrackDisabledColor),
				new PropertyAssignment("Styles.BarStyle.DisabledBorderColor", ThumbColor),
				new PropertyAssignment("Styles.BarStyle.SelectedAreaColor", ThumbBorderColor),
				new PropertyAssignment("Styles.ThumbStyle.BackColor", ThumbHoverColor),
				new PropertyAssignment("Styles.ThumbStyle.ForeColor", ThumbDisabledColor),
				new PropertyAssignment("Styles.ThumbStyle.BorderColor", ThumbPressedColor),
				new PropertyAssignment("Styles.ThumbStyle.HotBackColor", TickColor),
				new PropertyAssignment("Styles.ThumbStyle.HotForeColor", TickPressedColor),
				new PropertyAssignment("Styles.ThumbStyle.HotBorderColor", TickHoverColor),
				new PropertyAssignment("Styles.ThumbStyle.PressedBackColor", TickDisabledColor),
				new PropertyAssignment("Styles.ThumbStyle.PressedForeColor", LabelHoverColor),
				new PropertyAssignment("Styles.ThumbStyle.PressedBorderColor", LabelColor),
				new PropertyAssignment("Styles.ThumbStyle.DisabledBackColor", LabelPressedColor),
				new PropertyAssignment("Styles.ThumbStyle.DisabledForeColor", FocusColor),
				new PropertyAssignment("Styles.ThumbStyle.DisabledBorderColor", LabelDisabledColor),
				new PropertyAssignment("Styles.ThumbStyle.CornerRadius", ThumbSize),
				new PropertyAssignment("Styles.ThumbStyle.Padding", TrackPadding),
				new PropertyAssignment("Styles.ThumbStyle.ThumbType", ThumbStyle) });
		}
		public override string[] ThemeNames
		{
			get {
				return new string[] {
					"Styles.ShowFocusBorder", "Styles.FocusBorderColor", "Styles.BarStyle.BackColor",
					"Styles.BarStyle.BorderColor", "Styles.BarStyle.SelectedBackColor",
					"Styles.BarStyle.SelectedBorderColor", "Styles.BarStyle.DisabledBackColor",
					"Styles.BarStyle.DisabledBorderColor", "Styles.BarStyle.SelectedAreaColor",
					"Styles.ThumbStyle.BackColor", "Styles.ThumbStyle.ForeColor",
					"Styles.ThumbStyle.BorderColor", "Styles.ThumbStyle.HotBackColor",
					"Styles.ThumbStyle.HotForeColor", "Styles.ThumbStyle.HotBorderColor",
					"Styles.ThumbStyle.PressedBackColor", "Styles.ThumbStyle.PressedForeColor",
					"Styles.ThumbStyle.PressedBorderColor", "Styles.ThumbStyle.DisabledBackColor",
					"Styles.ThumbStyle.DisabledForeColor", "Styles.ThumbStyle.DisabledBorderColor",
					"Styles.ThumbStyle.CornerRadius", "Styles.ThumbStyle.ThumbType", "Styles.ThumbStyle.Padding"
				};
			}
		}
		/// <summary>
		/// Every path in ThemeNames has a case comparing pv with its matching getter, and the cast
		/// on pv follows each property's type.
		/// </summary>
		public override bool TryGetThemeValue(object co, string pn, object pv)
		{
			switch (pn)
			{
				case "Styles.ShowFocusBorder": return (bool)pv == IsSliderVertical;
				case "Styles.FocusBorderColor": return (Color)pv == TrackColor;
				case "Styles.BarStyle.BackColor": return (Color)pv == TrackBorderColor;
				case "Styles.BarStyle.BorderColor": return (Color)pv == TrackFillColor;
				case "Styles.BarStyle.SelectedBackColor": return (Color)pv == TrackHoverColor;
				case "Styles.BarStyle.SelectedBorderColor": return (Color)pv == TrackPressedColor;
				case "Styles.BarStyle.DisabledBackColor": return (Color)pv == TrackDisabledColor;
				case "Styles.BarStyle.DisabledBorderColor": return (Color)pv == ThumbColor;
				case "Styles.BarStyle.SelectedAreaColor": return (Color)pv == ThumbBorderColor;
				case "Styles.ThumbStyle.BackColor": return (Color)pv == ThumbHoverColor;
				case "Styles.ThumbStyle.ForeColor": return (Color)pv == ThumbDisabledColor;
				case "Styles.ThumbStyle.BorderColor": return (Color)pv == ThumbPressedColor;
				case "Styles.ThumbStyle.HotBackColor": return (Color)pv == TickColor;
				case "Styles.ThumbStyle.HotForeColor": return (Color)pv == TickPressedColor;
				case "Styles.ThumbStyle.HotBorderColor": return (Color)pv == TickHoverColor;
				case "Styles.ThumbStyle.PressedBackColor": return (Color)pv == TickDisabledColor;
				case "Styles.ThumbStyle.PressedForeColor": return (Color)pv == LabelHoverColor;
				case "Styles.ThumbStyle.PressedBorderColor": return (Color)pv == LabelColor;
				case "Styles.ThumbStyle.DisabledBackColor": return (Color)pv == LabelPressedColor;
				case "Styles.ThumbStyle.DisabledForeColor": return (Color)pv == FocusColor;
				case "Styles.ThumbStyle.DisabledBorderColor": return (Color)pv == LabelDisabledColor;
				case "Styles.ThumbStyle.CornerRadius": return (int)pv == ThumbSize;
				case "Styles.ThumbStyle.Padding": return (Padding)pv == TrackPadding;
				case "Styles.ThumbStyle.ThumbType": return (ThumbType)pv == ThumbStyle;
				default: return false;
			}
		}
	}

	/// <summary>
	/// Utility drawing class
	/// </summary>
	internal static class BorderPainter
	{
		/// <summary>
		/// Draws the flat text-box frame in layers. It fills with the box's BackColor, outlines in
		/// the parent's BackColor (or the box's own when there is no parent), fills the bottom
		/// border path in light grey, then draws the bottom line.
		/// </summary>
		internal static void PaintTextBoxFrame(Graphics dc, Rectangle rc, C1TextBox tb, bool focused)
		{
			System.Drawing.Color c = tb.BackColor;
			using (SolidBrush sb = new SolidBrush(c))
				dc.FillRectangle(sb, rc);
			if (tb.Parent != null)
				c = tb.Parent.BackColor;
			using (Pen cp = new Pen(c))
			{
				Rectangle rc1 = rc;
				// DrawRectangle covers Width+1 by Height+1 pixels, so the rect shrinks by one to
				// keep the outline inside rc.
				rc1.Width -= 1; rc1.Height -= 1;
				dc.DrawRectangle(cp, rc1);
			}
			using (GraphicsPath po = C1.Framework.DrawUtil.CreateBorderPath(C1.Framework.Corners.Bottom, false, rc, C1.Framework.Thickness.One))
			{
				using (SolidBrush cb = new SolidBrush(Color.FromArgb(236, 236, 236)))
					dc.FillPath(cb, po);
			}

			// Unfocused, the bottom line is one grey pixel thick and starts one pixel in from the
			// left. Focused, it is a two-pixel HotTrack line starting at the left edge.
			int width = 1, x = 1;
			Color pc = Color.FromArgb(131, 131, 131);
			if (focused)
			{
				width = 2; x = 0;
				pc = SystemColors.HotTrack;
			}
			using (Pen p1 = new Pen(pc, width))
				dc.DrawLine(p1, rc.X + x, rc.Bottom - 1, rc.Width - x * 2, rc.Bottom - 1);
		}

		/// <summary>
		/// Grows rc by one pixel on each side. Wherever the grown rect then sits exactly one pixel
		/// inside an edge of the visible clip, it is stretched one more pixel to reach that edge.
		/// With the clip top at 0 and an inflated Top of 1, rc moves up to 0 and gains a pixel of
		/// height.
		/// </summary>
		internal static void PaintButtonFrame(Graphics dc, Rectangle rc, PushButtonState state)
		{
			rc.Inflate(1, 1);
			if (rc.Top - 1 == dc.VisibleClipBounds.Top)
			{
				rc.Y -= 1; rc.Height += 1;
			}
			if (rc.Bottom + 1 == dc.VisibleClipBounds.Bottom)
			{
				rc.Height += 1;
			}
			if (rc.Left - 1 == dc.VisibleClipBounds.Left)
			{
				rc.X -= 1; rc.Width += 1;
			}
			if (rc.Right + 1 == dc.VisibleClipBounds.Right)
			{
				rc.Width += 1;
			}

			// Width and height drop by one so the outline DrawPath draws on the path bounds stays
			// within the area.
			rc.Width -= 1; rc.Height -= 1;
			using (GraphicsPath path = C1.Framework.DrawUtil.CreatePath(C1.Framework.Corners.Left, false, rc))
			{
				Color p = SystemColors.WindowFrame;
				Color b = SystemColors.Window;
				// Hot uses a lightened inactive-caption fill with a Highlight outline, and pressed
				// a lightened active-caption fill with a HotTrack outline. Any other state keeps
				// Window and WindowFrame.
				if (state == PushButtonState.Hot)
				{
					b = System.Windows.Forms.ControlPaint.Light(SystemColors.GradientInactiveCaption);
					p = SystemColors.Highlight;
				}
				else if (state == PushButtonState.Pressed)
				{
					b = System.Windows.Forms.ControlPaint.Light(SystemColors.GradientActiveCaption);
					p = SystemColors.HotTrack;
				}
				using (SolidBrush sb = new SolidBrush(b))
					dc.FillPath(sb, path);
				using (Pen pen = new Pen(p))
					dc.DrawPath(pen, path);
			}
		}

		/// <summary>
		/// Paints through the window DC, which includes the non-client area, so coordinates start
		/// at the window's top-left corner. The finally block disposes the Graphics and releases
		/// the DC on every path, including the FixedSingle early return and any exception.
		/// </summary>
		public static void PaintNonClientBorder(Control control, BorderStyle borderStyle, ThemeRenderer theme)
		{
			if (borderStyle == BorderStyle.None)
				return;
			IntPtr hdc = Win32.GetWindowDC(control.Handle);
			Graphics dc = null;
			try {
				dc = System.Drawing.Graphics.FromHdc(hdc);
				// Only the control's width and height are used, at origin 0,0, because window DC
				// coordinates are relative to the window itself.
				Rectangle rcFrame = new Rectangle(0, 0, control.Bounds.Width, control.Bounds.Height);
				if (borderStyle == BorderStyle.FixedSingle)
				{
					ControlPaint.DrawBorder(dc, rcFrame, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
					return;
				}
				if (borderStyle == BorderStyle.Fixed3D)
				{
					// For Fixed3D the clip becomes the ring between the outer rect and the rect
					// deflated by the border size, so drawing cannot reach the client area.
					Win32.RECT rect = new Win32.RECT(rcFrame);				// clipping region
					IntPtr cr = Win32.CreateRectRgnIndirect(ref rect);
					Win32.RECT rc = rect;
					Size size = ImageRenderer.GetBorderSize(borderStyle);
					rc.Deflate(size.Width, size.Height);
					IntPtr cr1 = Win32.CreateRectRgnIndirect(ref rc);
					Win32.CombineRgn(cr, cr, cr1, 3);	// RGN_XOR
					Win32.SelectClipRgn(hdc, cr);

					// When the theme does not draw the background, a sunken edge is drawn:
					// ControlDark on the left and top, ControlLightLight on the right and bottom.
					if (!theme.DrawButtonBackground(hdc, rcFrame))
					{
						Point p1 = new Point(0, control.Height - 1);
						Point p2 = new Point(0, 0);
						Point p3 = new Point(control.Width - 1, 0);
						Point p4 = new Point(control.Width - 1, control.Height - 1);
						dc.DrawLines(SystemPens.ControlDark, new Point[] { p1, p2, p3 });
						dc.DrawLines(SystemPens.ControlLightLight, new Point[] { p3, p4, p1 });
					}
					// Both GDI region handles are deleted here. SelectClipRgn keeps its own copy
					// of cr, so the clip already set on hdc is unaffected.
					Win32.DeleteObject(cr);
					Win32.DeleteObject(cr1);
				}
			}
			finally {
				if (dc != null)
					dc.Dispose();
				Win32.ReleaseDC(control.Handle, hdc);
			}
		}

		/// <summary>
		/// Draws "..." centred in the middle third of rc: the rect is shifted down by a third of
		/// its height and cut to a third. A height of 18 gives a 6-pixel band starting 6 pixels
		/// down. SystemFonts.MenuFont returns a new Font on each call, and the using block disposes
		/// it.
		/// </summary>
		public static void PaintEllipsisButton(Graphics g, Rectangle rc, ColorTheme.StateColors imgColors, bool focused)
		{
			using (SolidBrush b = new SolidBrush(imgColors.ForeColor)) 
			using (StringFormat sf = new StringFormat())
			{
				sf.LineAlignment = StringAlignment.Center;
				sf.Alignment = StringAlignment.Center;
				sf.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
				rc.Offset(0, rc.Height / 3);
				rc.Height = rc.Height / 3;
				using (Font font = System.Drawing.SystemFonts.MenuFont)
					g.DrawString("...", font, b, rc, sf);
			}
		}

		/// <summary>
		/// Draws a chevron with half-width size, scaled from 3 pixels at 96 DPI, in three passes:
		/// the full-colour stroke, a 120-alpha copy one pixel higher, and a faint 20-alpha copy one
		/// pixel wider and lower at the tip. At 96 DPI in a 16-pixel-high rect, size stays 3 and
		/// uplimit is Top+6. The main stroke then runs from (middle-3, Top+6) down to (middle,
		/// Top+9) and back up to (middle+3, Top+6).
		/// </summary>
		public static void PaintDownArrow(Graphics g, Rectangle ccrc, Color color)
		{
			float dpiY = g.DpiY / 96.0f;
			int size = (int)(3 * dpiY);
			// Short rects drop to size 2 at 96 DPI: at height 7, 7-3-1 = 3 is below 3+2. At 144
			// DPI the normal size is (int)4.5 = 4.
			if (ccrc.Height - size - 1 < size + 2)
				size = (int)(2 * dpiY);		// near boundary of box
			// uplimit centres the arrow's size+1 pixel height vertically, and middle is the
			// horizontal centre of the rect.
			int uplimit = ccrc.Top + (ccrc.Height - size - 1) / 2;
			int middle = ccrc.Left + ccrc.Width / 2;
			Point p1 = new Point((middle - size), uplimit);
			Point p2 = new Point(middle, (uplimit + size));
			Point p3 = new Point((middle + size), uplimit);
			using (Pen p = new Pen(color))
			{
				g.DrawLine(p, p1, p2);
				g.DrawLine(p, p2, p3);
			}
			p1 = new Point(middle - size, uplimit - 1);
			p2 = new Point(middle, uplimit + size - 1);
			p3 = new Point(middle + size, uplimit - 1);
			using (Pen p = new Pen(Color.FromArgb(120, color)))
			{
				g.DrawLine(p, p1, p2);
				g.DrawLine(p, p2, p3);
			}
			p1 = new Point(middle - size - 1, uplimit);
			p2 = new Point(middle, uplimit + size + 1);
			p3 = new Point(middle + size + 1, uplimit);
			using (Pen p = new Pen(Color.FromArgb(20, color)))
			{
				g.DrawLine(p, p1, p2);
				g.DrawLine(p, p2, p3);
			}
		}
		/// <summary>
		/// Mirrors PaintDownArrow with the same size rule and centring, placing the tip at uplimit
		/// and the base at uplimit+size. The faint 20-alpha pass reaches one pixel further out and
		/// one pixel above the tip, and the 120-alpha pass sits one pixel lower.
		/// </summary>
		public static void PaintUpArrow(Graphics g, Rectangle ccrc, Color color)
		{
			float dpiY = g.DpiY / 96.0f;
			int size = (int)(3 * dpiY);
			if (ccrc.Height - size - 1 < size + 2)
				size = (int)(2 * dpiY);		// near boundary of box
			int uplimit = ccrc.Top + (ccrc.Height - size - 1) / 2;
			int middle = ccrc.Left + ccrc.Width / 2;
			// At 96 DPI in a 16-pixel-high rect, the main stroke runs from (middle-3, Top+9) up to
			// (middle, Top+6) and down to (middle+3, Top+9).
			Point p1 = new Point((middle - size), uplimit + size);
			Point p2 = new Point(middle, uplimit);
			Point p3 = new Point((middle + size), uplimit + size);
			using (Pen p = new Pen(color))
			{
				g.DrawLine(p, p1, p2);
				g.DrawLine(p, p2, p3);
			}
			p1 = new Point(middle - size - 1, uplimit + size);
			p2 = new Point(middle, uplimit - 1);
			p3 = new Point(middle + size + 1, uplimit + size);
			using (Pen p = new Pen(Color.FromArgb(20, color)))
			{
				g.DrawLine(p, p1, p2);
				g.DrawLine(p, p2, p3);
			}
			p1 = new Point(middle - size, uplimit + size + 1);
			p2 = new Point(middle, uplimit + 1);
			p3 = new Point(middle + size, uplimit + size + 1);
			using (Pen p = new Pen(Color.FromArgb(120, color)))
			{
				g.DrawLine(p, p1, p2);
				g.DrawLine(p, p2, p3);
			}
		}
	}
}
