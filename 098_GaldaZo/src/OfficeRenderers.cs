/*
 * Themes and paints a family of WinForms editor controls (text boxes, drop-down editors,
 * navigators, toolbar buttons, labels, check boxes, push buttons, month calendars, calculators and
 * range sliders) from one shared color scheme. Every renderer class derives, directly or through
 * another renderer, from RendererBase, which holds a single ButtonStyleBase scheme that
 * SetVisualStyle or InitializeScheme replaces and from which all colors, fonts and metrics are
 * read. Theming follows one protocol: ApplyTheme writes scheme values into named control
 * properties, ThemedProperties lists those names, and IsThemeValue reports whether a property's
 * value still equals what the theme would write. Painting code turns control state into
 * StateFlags, maps them to a scheme button state through ThemeDrawing.GetPaintState, and draws
 * with the static helpers in ThemeDrawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZo;
using BorderStyle = System.Windows.Forms.BorderStyle;

/// <summary>
/// Groups the renderer classes and the ThemeDrawing helpers; it declares no members of its own.
/// </summary>
internal class OfficeRenderers
{
	/// <summary>
	/// Supplies the scheme and the default theming protocol to every renderer: ApplyTheme and
	/// ResetTheme do nothing, ThemedProperties is null and IsThemeValue answers false, so a
	/// subclass only overrides what it themes.
	/// </summary>
	internal class RendererBase : IThemeCore
	{
		/// <summary>
		/// Casts the scheme to StyleBase, so a scheme that is not a StyleBase makes this getter
		/// throw InvalidCastException; SetVisualStyle reads it first, so the same holds there.
		/// </summary>
		public VisualStyle CurrentVisualStyle
		{
			get
			{
				return ((StyleBase)this.Scheme).Style;
			}
		}
		/// <summary>
		/// Null means the renderer themes no properties; IsThemedProperty treats null as an empty
		/// list. Overrides build a new array on each read.
		/// </summary>
		public virtual string[] ThemedProperties
		{
			get
			{
				return null;
			}
		}
		public virtual void ApplyTheme(object target)
		{
		}
		public virtual void ResetTheme(object target)
		{
		}
		/// <summary>
		/// Does an exact, case-sensitive match with string ==, scanning a local copy so an override
		/// that allocates a new array is not rebuilt per element. With the text box list,
		/// "ForeColor" gives true while "forecolor" or "Padding" give false.
		/// </summary>
		public bool IsThemedProperty(string name)
		{
			if (this.ThemedProperties != null)
			{
				string[] array = this.ThemedProperties;
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] == name)
					{
						return true;
					}
				}
			}
			return false;
		}
		public virtual bool IsThemeValue(object target, string name, object value)
		{
			return false;
		}
		public void ThemeChanged()
		{
		}
		/// <summary>
		/// Derived renderers read every color, font and flag through this accessor; only
		/// SetVisualStyle and InitializeScheme change the object behind it.
		/// </summary>
		protected ButtonStyleBase Scheme
		{
			get
			{
				return this.scheme;
			}
		}
		/// <summary>
		/// Drops whatever scheme was set before and builds a new Office2010BlueTheme2 from the
		/// given theme, so later SetVisualStyle calls compare against that object's style.
		/// </summary>
		public void InitializeScheme(ControlTheme theme)
		{
			this.scheme = new Office2010BlueTheme2(theme);
		}
		/// <summary>
		/// True once the scheme's Owner is non-null; the shared schemes assigned by SetVisualStyle
		/// are read the same way.
		/// </summary>
		public bool IsCustomized
		{
			get
			{
				return this.scheme.Owner != null;
			}
		}
		/// <summary>
		/// Does nothing when the requested style already matches CurrentVisualStyle. The six listed
		/// styles each select the matching static scheme from ButtonStyleBase; Office2010Black is
		/// the one case that breaks out of the switch and is assigned after it. Any other style
		/// value hits the default branch and leaves the current scheme in place.
		/// </summary>
		public void SetVisualStyle(VisualStyle style)
		{
			if (style == this.CurrentVisualStyle)
			{
				return;
			}
			switch (style)
			{
			default:
				return;
			case VisualStyle.Office2007Blue:
				this.scheme = ButtonStyleBase.Office2007Blue;
				return;
			case VisualStyle.Office2007Silver:
				this.scheme = ButtonStyleBase.Office2007Silver;
				return;
			case VisualStyle.Office2007Black:
				this.scheme = ButtonStyleBase.Office2007Black;
				return;
			case VisualStyle.Office2010Blue:
				this.scheme = ButtonStyleBase.Office2010Blue;
				return;
			case VisualStyle.Office2010Silver:
				this.scheme = ButtonStyleBase.Office2010Silver;
				return;
			case VisualStyle.Office2010Black:
				break;
			}
			this.scheme = ButtonStyleBase.Office2010Black;
		}
		/// <summary>
		/// Every renderer starts on the Office2007Blue scheme until SetVisualStyle or
		/// InitializeScheme replaces it.
		/// </summary>
		private ButtonStyleBase scheme = ButtonStyleBase.Office2007Blue;
	}
	/// <summary>
	/// Themes C1TextBox controls. It remembers the text box last entered, turns enabled, read-only
	/// and active state into a color slot, writes that slot's colors into the control, and reruns
	/// ApplyTheme on enter, leave, enable and read-only changes so the colors follow the state.
	/// </summary>
	internal class OfficeTextBoxRenderer : OfficeRenderers.RendererBase, ITextBoxTheme2, IThemeCore
	{
		/// <summary>
		/// These three setters write into the renderer's own scheme, so every control this renderer
		/// later themes picks up the new color; SetBackColor targets the Secondary slot,
		/// SetForeColor the appearance color and Drawing the accent color.
		/// </summary>
		public void SetBackColor(Color color)
		{
			this.Scheme.SetSecondaryColor(color);
		}
		public void SetForeColor(Color color)
		{
			this.Scheme.SetAppearanceColor(color);
		}
		public void Drawing(Color color)
		{
			this.Scheme.SetAccentColor(color);
		}
		/// <summary>
		/// A text box counts as active when it has focus, or when it is the one recorded by OnEnter
		/// and its form is the active form; null gives false. While its form is not the active
		/// form, only real focus counts.
		/// </summary>
		protected virtual bool IsTextBoxActive(C1TextBox textBox)
		{
			return textBox != null && (textBox.Focused || (textBox.FindForm() == Form.ActiveForm && textBox == this.activeTextBox));
		}
		/// <summary>
		/// These interface colors read the Secondary slot with the same field crossing ApplyTheme
		/// uses (back color from BorderColor, fore color from BackColor, border from TextColor), so
		/// they equal what ApplyTheme writes for an enabled, editable, active box;
		/// DisabledForeColor2 likewise matches the Accent value ApplyTheme uses.
		/// </summary>
		Color ITextBoxTheme2.FocusedBackColor
		{
			get
			{
				return this.Scheme.GetSlotColors(ButtonStyleBase.ColorSlot.Secondary).BorderColor;
			}
		}
		Color ITextBoxTheme2.FocusedForeColor
		{
			get
			{
				return this.Scheme.GetSlotColors(ButtonStyleBase.ColorSlot.Secondary).BackColor;
			}
		}
		Color ITextBoxTheme2.DisabledForeColor2
		{
			get
			{
				return this.Scheme.GetSlotColors(ButtonStyleBase.ColorSlot.Accent).BackColor;
			}
		}
		Color ITextBoxTheme2.FocusedBorderColor
		{
			get
			{
				return this.Scheme.GetSlotColors(ButtonStyleBase.ColorSlot.Secondary).TextColor;
			}
		}
		/// <summary>
		/// Leaves the control untouched when its VisualStyle is 0 and UseTheme is false. Otherwise
		/// the slot comes from GetTextBoxState: disabled gives Accent, read-only gives Highlight,
		/// active gives Secondary, else Primary. The slot's BorderColor becomes BackColor, its
		/// BackColor becomes ForeColor and its TextColor becomes BorderColor, and BorderStyle is
		/// forced to FixedSingle.
		/// </summary>
		public override void ApplyTheme(object target)
		{
			C1TextBox textBox = (C1TextBox)target;
			if (textBox.VisualStyle == 0 && !((IThemeAware)textBox).UseTheme)
			{
				return;
			}
			ButtonStyleBase.ButtonColors colors = this.Scheme.GetSlotColors(OfficeRenderers.ThemeDrawing.GetTextBoxState(textBox, this.IsTextBoxActive(textBox)));
			// The disabled fore color always comes from the Accent slot, whatever slot the current
			// state selected above.
			ButtonStyleBase.ButtonColors disabledColors = this.Scheme.GetSlotColors(ButtonStyleBase.ColorSlot.Accent);
			// The five names written here are the same five that ThemedProperties lists and
			// IsThemeValue checks; changing one list means changing all three.
			ControlPropertySetter.SetProperties(target, new ControlPropertySetter.PropertyAssignment[]
			{
				new ControlPropertySetter.PropertyAssignment("BorderStyle", BorderStyle.FixedSingle),
				new ControlPropertySetter.PropertyAssignment("BackColor", colors.BorderColor),
				new ControlPropertySetter.PropertyAssignment("ForeColor", colors.BackColor),
				new ControlPropertySetter.PropertyAssignment("BorderColor", colors.TextColor),
				new ControlPropertySetter.PropertyAssignment("DisabledForeColor", disabledColors.BackColor)
			});
		}
		public override string[] ThemedProperties
		{
			get
			{
				return new string[]
				{
					"BorderStyle",
					"ForeColor",
					"BackColor",
					"DisabledForeColor",
					"BorderColor"
				};
			}
		}
		/// <summary>
		/// Recomputes the slot from the box's current state, so the answer describes what
		/// ApplyTheme would write now. For a focused, enabled box, BackColor is a theme value only
		/// if it equals the Secondary slot's BorderColor. A null or unlisted name gives false; the
		/// value is cast directly, so a value of the wrong type throws.
		/// </summary>
		public override bool IsThemeValue(object target, string name, object value)
		{
			C1TextBox textBox = (C1TextBox)target;
			string propertyName = name;
			if (propertyName != null)
			{
				if (!(propertyName == "BorderStyle"))
				{
					if (propertyName == "ForeColor" || propertyName == "BackColor" || propertyName == "BorderColor")
					{
						ButtonStyleBase.ButtonColors colors = this.Scheme.GetSlotColors(OfficeRenderers.ThemeDrawing.GetTextBoxState(textBox, this.IsTextBoxActive(textBox)));
						if (name == "ForeColor")
						{
							return (Color)value == colors.BackColor;
						}
						if (name == "BackColor")
						{
							return (Color)value == colors.BorderColor;
						}
						return (Color)value == colors.TextColor;
					}
					else
					{
						if (propertyName == "DisabledForeColor")
						{
							ButtonStyleBase.ButtonColors disabledColors = this.Scheme.GetSlotColors(ButtonStyleBase.ColorSlot.Accent);
							return (Color)value == disabledColors.BackColor;
						}
					}
				}
				else
				{
					// FixedSingle is the one border style ApplyTheme writes, so only it counts as
					// themed.
					return (BorderStyle)value == BorderStyle.FixedSingle;
				}
			}
			return false;
		}
		public bool CanPaint(C1TextBox textBox)
		{
			return true;
		}
		/// <summary>
		/// When the scheme's IsPressed is false, the border follows BorderStyle: FixedSingle draws
		/// a solid line in BorderColor, Fixed3D draws a 3D border, and None draws nothing. When it
		/// is true, the whole box is painted by ThemeDrawing.PaintTextBox, with
		/// StringHelper.a(textBox) passed as its focused argument and IsTextBoxActive as its active
		/// argument.
		/// </summary>
		public void PaintBorder(C1TextBox textBox, Graphics graphics, Rectangle bounds)
		{
			Color borderColor = textBox.BorderColor;
			if (!this.Scheme.IsPressed)
			{
				if (textBox.BorderStyle == BorderStyle.FixedSingle)
				{
					ControlPaint.DrawBorder(graphics, bounds, borderColor, ButtonBorderStyle.Solid);
				}
				if (textBox.BorderStyle == BorderStyle.Fixed3D)
				{
					ControlPaint.DrawBorder3D(graphics, bounds);
				}
				return;
			}
			OfficeRenderers.ThemeDrawing.PaintTextBox(graphics, bounds, textBox, StringHelper.a(textBox), this.IsTextBoxActive(textBox), this.Scheme);
		}
		/// <summary>
		/// The text box is recorded before ApplyTheme runs so IsTextBoxActive already sees it and
		/// the Secondary slot is chosen; swapping the two lines would apply the inactive colors.
		/// </summary>
		public void OnEnter(C1TextBox textBox)
		{
			this.activeTextBox = textBox;
			this.ApplyTheme(textBox);
		}
		/// <summary>
		/// Clearing first makes ApplyTheme fall back to the inactive slot unless the box still
		/// reports focus.
		/// </summary>
		public void OnLeave(C1TextBox textBox)
		{
			this.activeTextBox = null;
			this.ApplyTheme(textBox);
		}
		/// <summary>
		/// Enabled and ReadOnly both take part in choosing the slot, so either change reapplies the
		/// theme.
		/// </summary>
		public void OnEnabledChanged(C1TextBox textBox)
		{
			this.ApplyTheme(textBox);
		}
		public void OnReadOnlyChanged(C1TextBox textBox)
		{
			this.ApplyTheme(textBox);
		}
		public bool HandlesBorderMessages
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Every message passed in is reported as handled, with Result set to zero.
		/// </summary>
		public bool HandleMessage(C1TextBox textBox, ref Message message)
		{
			message.Result = IntPtr.Zero;
			return true;
		}
		/// <summary>
		/// One renderer tracks at most one text box: entering another replaces it, and leaving any
		/// box clears the field.
		/// </summary>
		private C1TextBox activeTextBox;
	}
	/// <summary>
	/// Extends the text box renderer to paint the up, down, drop-down, modal and custom buttons of
	/// a C1DropDownControl; the editor part is themed by the inherited code, with being dropped
	/// down also counting as active.
	/// </summary>
	internal sealed class OfficeDropDownRenderer : OfficeRenderers.OfficeTextBoxRenderer, IDropDownTheme, ITextBoxTheme2, IThemeCore
	{
		/// <summary>
		/// Casts to C1DropDownControl, so this renderer must only be given drop-down controls; an
		/// open drop-down keeps the active colors even without focus.
		/// </summary>
		protected override bool IsTextBoxActive(C1TextBox textBox)
		{
			return base.IsTextBoxActive(textBox) || ((C1DropDownControl)textBox).DroppedDown;
		}
		public bool HasButtons
		{
			get
			{
				return true;
			}
		}
		public bool IsDropDownStyle
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Collects the visible buttons in a fixed order (up, down, drop-down, modal, custom) and
		/// picks one active kind; because each later match overwrites activeKind, the last button
		/// in that order with a matching state flag wins. Buttons are then drawn in two passes so
		/// the active one comes last. Example: with up/down and drop-down shown and the drop-down
		/// open, Up and Down are drawn first and DropDown last, so where bounds overlap its pixels
		/// win.
		/// </summary>
		public void PaintButtons(C1DropDownControl control, Graphics graphics, Rectangle upBounds, Rectangle downBounds, Rectangle dropBounds, Rectangle modalBounds, Rectangle customBounds)
		{
			List<OfficeRenderers.OfficeDropDownRenderer.ButtonPlacement> list = new List<OfficeRenderers.OfficeDropDownRenderer.ButtonPlacement>();
			OfficeRenderers.OfficeDropDownRenderer.ButtonKind activeKind = OfficeRenderers.OfficeDropDownRenderer.ButtonKind.None;
			if (control.ShowUpDownButtons)
			{
				list.Add(new OfficeRenderers.OfficeDropDownRenderer.ButtonPlacement(OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Up, upBounds));
				// Each kind tests the same pair of DropDownButtonState flags that GetButtonState
				// reads for it.
				if (control.HasAnyButtonState(DropDownButtonState.e | DropDownButtonState.f))
				{
					activeKind = OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Up;
				}
				list.Add(new OfficeRenderers.OfficeDropDownRenderer.ButtonPlacement(OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Down, downBounds));
				if (control.HasAnyButtonState(DropDownButtonState.h | DropDownButtonState.i))
				{
					activeKind = OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Down;
				}
			}
			if (control.ShowDropDownButton)
			{
				list.Add(new OfficeRenderers.OfficeDropDownRenderer.ButtonPlacement(OfficeRenderers.OfficeDropDownRenderer.ButtonKind.DropDown, dropBounds));
				// An open drop-down makes the drop-down button active even without any of its
				// state flags set.
				if (control.HasAnyButtonState(DropDownButtonState.b | DropDownButtonState.c) || control.DroppedDown)
				{
					activeKind = OfficeRenderers.OfficeDropDownRenderer.ButtonKind.DropDown;
				}
			}
			if (control.ShowModalButton)
			{
				list.Add(new OfficeRenderers.OfficeDropDownRenderer.ButtonPlacement(OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Modal, modalBounds));
				if (control.HasAnyButtonState(DropDownButtonState.k | DropDownButtonState.l))
				{
					activeKind = OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Modal;
				}
			}
			if (control.ShowCustomButton)
			{
				list.Add(new OfficeRenderers.OfficeDropDownRenderer.ButtonPlacement(OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Custom, customBounds));
				if (control.HasAnyButtonState(DropDownButtonState.n | DropDownButtonState.o))
				{
					activeKind = OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Custom;
				}
			}
			// First pass: every button except the active one.
			foreach (OfficeRenderers.OfficeDropDownRenderer.ButtonPlacement placement in list)
			{
				if (placement.Kind != OfficeRenderers.OfficeDropDownRenderer.ButtonKind.None && placement.Kind != activeKind)
				{
					this.DrawButton(control, placement.Kind, graphics, placement.Bounds);
				}
			}
			// Second pass: each kind is added at most once, so the loop stops at the first match.
			foreach (OfficeRenderers.OfficeDropDownRenderer.ButtonPlacement activePlacement in list)
			{
				if (activePlacement.Kind != OfficeRenderers.OfficeDropDownRenderer.ButtonKind.None && activePlacement.Kind == activeKind)
				{
					this.DrawButton(control, activePlacement.Kind, graphics, activePlacement.Bounds);
					break;
				}
			}
		}
		public int BorderWidth
		{
			get
			{
				return 1;
			}
		}
		/// <summary>
		/// Returns the user image for the kind, or null for None or any unlisted kind; DrawButton
		/// draws a built-in glyph whenever this returns null.
		/// </summary>
		internal static Image GetButtonImage(C1DropDownControl control, OfficeRenderers.OfficeDropDownRenderer.ButtonKind kind)
		{
			switch (kind)
			{
			case OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Up:
				return control.ButtonImages.UpImage;
			case OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Down:
				return control.ButtonImages.DownImage;
			case OfficeRenderers.OfficeDropDownRenderer.ButtonKind.DropDown:
				return control.ButtonImages.DropImage;
			case OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Modal:
				return control.ButtonImages.ModalImage;
			case OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Custom:
				return control.ButtonImages.CustomImage;
			default:
				return null;
			}
		}
		/// <summary>
		/// Computes the button's StateFlags, asks the scheme for the matching Normal-group
		/// appearance, optionally pre-fills the area behind the button, paints the background, then
		/// an image or glyph, and finally a border when the editor is active or the appearance has
		/// an outline.
		/// </summary>
		private void DrawButton(C1DropDownControl control, OfficeRenderers.OfficeDropDownRenderer.ButtonKind kind, Graphics graphics, Rectangle bounds)
		{
			bool active = this.IsTextBoxActive(control);
			OfficeRenderers.ThemeDrawing.StateFlags state = this.GetButtonState(kind, control.ButtonStateValue, control.Enabled, active, control.DroppedDown);
			ButtonStyleBase.ButtonAppearance appearance = this.Scheme.GetButton(OfficeRenderers.ThemeDrawing.GetPaintState(state), ButtonStyleBase.ButtonGroup.Normal, ButtonType.Default);
			// For a control whose VisualStyle is 0 and that is not active, the button rectangle
			// grown by one pixel is clipped to the control's inside and filled with the Primary
			// slot's BorderColor. Example: a 120×22 control whose BorderMetrics.e size is 2×2
			// clips to (2, 2, 116, 18).
			if (control.VisualStyle == 0 && !active)
			{
				Rectangle rect = bounds;
				rect.Inflate(1, 1);
				Size size = BorderMetrics.e(control.BorderStyle);
				Rectangle rect2 = new Rectangle(size.Width, size.Height, control.Width - size.Width * 2, control.Height - size.Height * 2);
				rect.Intersect(rect2);
				using (SolidBrush solidBrush = new SolidBrush(this.Scheme.GetSlotColors(ButtonStyleBase.ColorSlot.Primary).BorderColor))
				{
					// With IsPressed the fill shrinks back by one pixel and uses a path built by
					// DrawUtil.CreatePath; otherwise the clipped rectangle is filled as is.
					if (this.Scheme.IsPressed)
					{
						rect.Inflate(-1, -1);
						using (GraphicsPath graphicsPath = DrawUtil.CreatePath((Corners)1, false, rect))
						{
							graphics.FillPath(solidBrush, graphicsPath);
						}
					}
					else
					{
						graphics.FillRectangle(solidBrush, rect);
					}
				}
			}
			// The pressed argument is taken from the computed state, not from the raw mouse flags,
			// so an open drop-down also paints pressed.
			OfficeRenderers.ThemeDrawing.PaintBackground(graphics, bounds, appearance, (state & OfficeRenderers.ThemeDrawing.StateFlags.Pressed) != OfficeRenderers.ThemeDrawing.StateFlags.None, this.Scheme.IsPressed, 90);
			Image image = OfficeRenderers.OfficeDropDownRenderer.GetButtonImage(control, kind);
			// A user image takes precedence over every built-in glyph.
			if (image != null)
			{
				OfficeRenderers.ThemeDrawing.DrawTintedImage(graphics, image, bounds, control.ImageTransparentColor, control.Enabled, false);
			}
			else if (kind == OfficeRenderers.OfficeDropDownRenderer.ButtonKind.DropDown || (kind == OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Down && control.UpDownButtonAlignment == 0))
			{
				OfficeRenderers.ThemeDrawing.DrawDownArrow(graphics, bounds, appearance, active);
			}
			else if (kind == OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Up && control.UpDownButtonAlignment == 0)
			{
				OfficeRenderers.ThemeDrawing.DrawUpArrow(graphics, bounds, appearance, active);
			}
			else if (kind == OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Modal)
			{
				OfficeRenderers.ThemeDrawing.DrawEllipsis(graphics, bounds, appearance, active);
			}
			else if (kind == OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Up && control.UpDownButtonAlignment != 0)
			{
				OfficeRenderers.ThemeDrawing.DrawDropDownGlyph(graphics, bounds, appearance, active);
			}
			else if (kind == OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Down && control.UpDownButtonAlignment != 0)
			{
				OfficeRenderers.ThemeDrawing.DrawSimpleGlyph(graphics, bounds, appearance, active);
			}
			// Inactive buttons without an outline skip the border entirely.
			if (active || appearance.HasOutline)
			{
				this.DrawButtonBorder(graphics, bounds, appearance, state);
			}
		}
		/// <summary>
		/// Returns early when the state is exactly Enabled (enabled, not active, neither hot nor
		/// pressed) and the appearance has no outline. With IsPressed a one-pixel path border in
		/// the appearance's BackColor is drawn inside the bounds; otherwise a plain border is drawn
		/// on the bounds grown by one pixel, overlapping the neighbouring pixels.
		/// </summary>
		private void DrawButtonBorder(Graphics graphics, Rectangle bounds, ButtonStyleBase.ButtonAppearance appearance, OfficeRenderers.ThemeDrawing.StateFlags state)
		{
			if (state == OfficeRenderers.ThemeDrawing.StateFlags.Enabled && !appearance.HasOutline)
			{
				return;
			}
			if (this.Scheme.IsPressed)
			{
				OfficeRenderers.ThemeDrawing.DrawFlatBorder(graphics, bounds, appearance.BackColor);
				return;
			}
			bounds.Inflate(1, 1);
			OfficeRenderers.ThemeDrawing.DrawBorder(graphics, bounds, appearance);
		}
		/// <summary>
		/// Builds the flags from active (Base), enabled (Enabled) and the kind's own pair of state
		/// bits, where the pressed bit wins over the hot bit. Example: an Up button with flag f set
		/// on an enabled, active control gives Base|Enabled|Pressed, which GetPaintState turns into
		/// ButtonState.Checked; the same button inactive gives Enabled|Pressed, which maps to
		/// Hover.
		/// </summary>
		internal OfficeRenderers.ThemeDrawing.StateFlags GetButtonState(OfficeRenderers.OfficeDropDownRenderer.ButtonKind kind, DropDownButtonState buttonState, bool enabled, bool active, bool droppedDown)
		{
			OfficeRenderers.ThemeDrawing.StateFlags state = active ? OfficeRenderers.ThemeDrawing.StateFlags.Base : OfficeRenderers.ThemeDrawing.StateFlags.None;
			if (enabled)
			{
				state |= OfficeRenderers.ThemeDrawing.StateFlags.Enabled;
			}
			switch (kind)
			{
			case OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Up:
				if ((buttonState & DropDownButtonState.f) != 0)
				{
					state |= OfficeRenderers.ThemeDrawing.StateFlags.Pressed;
				}
				else if ((buttonState & DropDownButtonState.e) != 0)
				{
					state |= OfficeRenderers.ThemeDrawing.StateFlags.Hot;
				}
				break;
			case OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Down:
				if ((buttonState & DropDownButtonState.i) != 0)
				{
					state |= OfficeRenderers.ThemeDrawing.StateFlags.Pressed;
				}
				else if ((buttonState & DropDownButtonState.h) != 0)
				{
					state |= OfficeRenderers.ThemeDrawing.StateFlags.Hot;
				}
				break;
			case OfficeRenderers.OfficeDropDownRenderer.ButtonKind.DropDown:
				// For the drop-down button, being dropped down counts as pressed even without flag
				// c.
				if ((buttonState & DropDownButtonState.c) != 0 || droppedDown)
				{
					state |= OfficeRenderers.ThemeDrawing.StateFlags.Pressed;
				}
				else if ((buttonState & DropDownButtonState.b) != 0)
				{
					state |= OfficeRenderers.ThemeDrawing.StateFlags.Hot;
				}
				break;
			case OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Modal:
				if ((buttonState & DropDownButtonState.l) != 0)
				{
					state |= OfficeRenderers.ThemeDrawing.StateFlags.Pressed;
				}
				else if ((buttonState & DropDownButtonState.k) != 0)
				{
					state |= OfficeRenderers.ThemeDrawing.StateFlags.Hot;
				}
				break;
			case OfficeRenderers.OfficeDropDownRenderer.ButtonKind.Custom:
				if ((buttonState & DropDownButtonState.o) != 0)
				{
					state |= OfficeRenderers.ThemeDrawing.StateFlags.Pressed;
				}
				else if ((buttonState & DropDownButtonState.n) != 0)
				{
					state |= OfficeRenderers.ThemeDrawing.StateFlags.Hot;
				}
				break;
			}
			return state;
		}
		/// <summary>
		/// Pairs a button kind with its bounds; list order in PaintButtons is the painting order.
		/// </summary>
		private struct ButtonPlacement
		{
			public OfficeRenderers.OfficeDropDownRenderer.ButtonKind Kind;
			public Rectangle Bounds;
			public ButtonPlacement(OfficeRenderers.OfficeDropDownRenderer.ButtonKind kind, Rectangle bounds)
			{
				this.Kind = kind;
				this.Bounds = bounds;
			}
		}
		/// <summary>
		/// None is never added to the list; it only marks that no button is active.
		/// </summary>
		public enum ButtonKind
		{
			None,
			Up,
			Down,
			DropDown,
			Modal,
			Custom
		}
	}
	/// <summary>
	/// Themes C1DbNavigator by clearing its border, hover coloring and explicit colors; it paints
	/// nothing itself.
	/// </summary>
	internal sealed class OfficeDbNavigatorRenderer : OfficeRenderers.RendererBase, IDbNavigatorTheme, IThemeCore
	{
		/// <summary>
		/// Setting BackColor and ForeColor to Color.Empty clears the explicit values, so the
		/// control falls back to its defaults.
		/// </summary>
		public override void ApplyTheme(object target)
		{
			ControlPropertySetter.SetProperties(target, new ControlPropertySetter.PropertyAssignment[]
			{
				new ControlPropertySetter.PropertyAssignment("BorderStyle", BorderStyle.None),
				new ControlPropertySetter.PropertyAssignment("ColorWhenHover", false),
				new ControlPropertySetter.PropertyAssignment("BackColor", Color.Empty),
				new ControlPropertySetter.PropertyAssignment("ForeColor", Color.Empty)
			});
		}
		public override string[] ThemedProperties
		{
			get
			{
				return new string[]
				{
					"BorderStyle",
					"ColorWhenHover",
					"BackColor",
					"ForeColor"
				};
			}
		}
		/// <summary>
		/// BorderStyle and ColorWhenHover compare the passed value with what ApplyTheme writes.
		/// BackColor and ForeColor ignore the passed value and instead test the navigator's current
		/// color against SystemColors.Control and SystemColors.ControlText, which requires target
		/// to be a C1DbNavigator.
		/// </summary>
		public override bool IsThemeValue(object target, string name, object value)
		{
			string propertyName = name;
			if (propertyName != null)
			{
				if (!(propertyName == "BorderStyle"))
				{
					if (!(propertyName == "ColorWhenHover"))
					{
						if (!(propertyName == "BackColor"))
						{
							if (propertyName == "ForeColor")
							{
								return ((C1DbNavigator)target).ForeColor == SystemColors.ControlText;
							}
						}
						else
						{
							return ((C1DbNavigator)target).BackColor == SystemColors.Control;
						}
					}
					else
					{
						return !(bool)value;
					}
				}
				else
				{
					return (BorderStyle)value == BorderStyle.None;
				}
			}
			return false;
		}
		public void PaintNavigator(C1DbNavigator navigator)
		{
		}
		public Padding NavigatorPadding
		{
			get
			{
				return new Padding(4, 2147483647, 4, 2147483647);
			}
		}
	}
	/// <summary>
	/// Themes toolbar hosts by removing their border, and paints each ToolStripButton with the
	/// scheme's Typed button appearance, its text, its ImageList image and a one-pixel frame.
	/// </summary>
	internal sealed class OfficeToolBarRenderer : OfficeRenderers.RendererBase, IToolStripButtonTheme, IThemeCore
	{
		public override void ApplyTheme(object target)
		{
			ControlPropertySetter.SetProperties(target, new ControlPropertySetter.PropertyAssignment[]
			{
				new ControlPropertySetter.PropertyAssignment("BorderStyle", BorderStyle.None),
				new ControlPropertySetter.PropertyAssignment("UseImageListHi", false)
			});
		}
		public override string[] ThemedProperties
		{
			get
			{
				return new string[]
				{
					"BorderStyle",
					"UseImageListHi"
				};
			}
		}
		/// <summary>
		/// BorderStyle counts as themed only when None, and UseImageListHi only when false,
		/// matching ApplyTheme; other names give false.
		/// </summary>
		public override bool IsThemeValue(object target, string name, object value)
		{
			string propertyName = name;
			if (propertyName != null)
			{
				if (!(propertyName == "BorderStyle"))
				{
					if (propertyName == "UseImageListHi")
					{
						return !(bool)value;
					}
				}
				else
				{
					return (BorderStyle)value == BorderStyle.None;
				}
			}
			return false;
		}
		public bool ShowsBorder
		{
			get
			{
				return true;
			}
		}
		public int BorderWidth
		{
			get
			{
				return 1;
			}
		}
		/// <summary>
		/// The Base flag is always set here, so GetPaintState maps pressed to Checked (pressed is
		/// tested first), hot to Focused and idle to Disabled, while a disabled button without the
		/// Enabled flag maps to Normal whatever else is set.
		/// </summary>
		public void PaintButton(Graphics graphics, ToolStripButton button, bool hot, bool pressed)
		{
			OfficeRenderers.ThemeDrawing.StateFlags state = OfficeRenderers.ThemeDrawing.StateFlags.Base;
			if (button.Enabled)
			{
				state |= OfficeRenderers.ThemeDrawing.StateFlags.Enabled;
			}
			if (hot)
			{
				state |= OfficeRenderers.ThemeDrawing.StateFlags.Hot;
			}
			if (pressed)
			{
				state |= OfficeRenderers.ThemeDrawing.StateFlags.Pressed;
			}
			ButtonStyleBase.ButtonAppearance appearance = this.Scheme.GetButton(OfficeRenderers.ThemeDrawing.GetPaintState(state), ButtonStyleBase.ButtonGroup.Typed, ButtonType.Default);
			// The background rectangle moves one pixel right and down and loses one pixel of width
			// and two of height. Example: a 24×24 button at (0, 0) fills (1, 1, 23, 22).
			Rectangle bounds = button.Bounds;
			bounds.Offset(1, 1);
			bounds.Width--;
			bounds.Height -= 2;
			OfficeRenderers.ThemeDrawing.PaintBackground(graphics, bounds, appearance, pressed, this.Scheme.IsPressed, 90);
			// Without an owner there is no font or image list, so only the background and the
			// frame are drawn.
			if (button.Owner != null)
			{
				bounds = button.Bounds;
				// Text is trimmed, so a label of spaces is treated as no text.
				string text = (button.Text == null) ? string.Empty : button.Text.Trim();
				if (text.Length > 0)
				{
					using (SolidBrush solidBrush = new SolidBrush(appearance.FocusColor))
					{
						using (StringFormat stringFormat = new StringFormat())
						{
							stringFormat.FormatFlags = (StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
							stringFormat.Alignment = StringAlignment.Center;
							stringFormat.LineAlignment = StringAlignment.Center;
							// The measured size gets one pixel of slack in each direction before
							// the layout strip is built.
							SizeF sizeF = graphics.MeasureString(text, button.Owner.Font, PointF.Empty, stringFormat);
							sizeF.Width += 1f;
							sizeF.Height += 1f;
							RectangleF layoutRectangle;
							// With the image before the text, the text sits in a strip at the
							// right edge, the measured width plus 2 wide, and the remaining bounds
							// shrink so the image centers in the left part. Example: an 80-wide
							// button with text measuring 40 gets a 43-wide strip starting 43 from
							// the right, leaving 37 for the image.
							if (button.TextImageRelation == TextImageRelation.ImageBeforeText)
							{
								layoutRectangle = new RectangleF((float)bounds.Right - sizeF.Width - 2f, (float)bounds.Y, sizeF.Width + 2f, (float)bounds.Height);
								bounds.Width -= (int)layoutRectangle.Width;
							}
							else
							{
								// Otherwise the text sits in a bottom strip of measured height
								// plus 4. Example: a 40-high button with text measuring 13 gets an
								// 18-high strip, leaving the top 22 pixels for the image.
								layoutRectangle = new RectangleF((float)bounds.X, (float)bounds.Bottom - sizeF.Height - 4f, (float)bounds.Width, sizeF.Height + 4f);
								bounds.Height -= (int)layoutRectangle.Height;
							}
							graphics.DrawString(text, button.Owner.Font, solidBrush, layoutRectangle, stringFormat);
						}
					}
				}
				else if (button.TextAlign == ContentAlignment.MiddleRight)
				{
					foreach (ToolStripButton toolStripButton in button.Owner.Items)
					{
						if (toolStripButton.Visible && !string.IsNullOrEmpty(toolStripButton.Text))
						{
							using (new SolidBrush(appearance.FocusColor))
							{
								using (StringFormat stringFormat2 = new StringFormat())
								{
									stringFormat2.FormatFlags = (StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
									stringFormat2.Alignment = StringAlignment.Center;
									stringFormat2.LineAlignment = StringAlignment.Center;
									SizeF sizeF2 = graphics.MeasureString("x", button.Owner.Font, PointF.Empty, stringFormat2);
									sizeF2.Width += 1f;
									sizeF2.Height += 1f;
									RectangleF layoutRectangle2 = new RectangleF((float)bounds.X, (float)bounds.Bottom - sizeF2.Height - 4f, (float)bounds.Width, sizeF2.Height + 4f);
									bounds.Height -= (int)layoutRectangle2.Height;
								}
							}
							break;
						}
					}
				}
				// A negative ImageIndex or a missing ImageList skips the image; otherwise it is
				// drawn through DrawTintedImage inside whatever bounds the text layout left.
				if (button.Owner.ImageList != null && button.ImageIndex >= 0)
				{
					Image image = button.Owner.ImageList.Images[button.ImageIndex];
					OfficeRenderers.ThemeDrawing.DrawTintedImage(graphics, image, bounds, Color.Empty, button.Enabled, false);
				}
			}
			// The frame is drawn on the full button bounds widened by one pixel, in the
			// appearance's BackColor.
			bounds = button.Bounds;
			bounds.Width++;
			ControlPaint.DrawBorder(graphics, bounds, appearance.BackColor, ButtonBorderStyle.Solid);
		}
	}
	/// <summary>
	/// Themes labels with fixed values (no border, transparent back and border colors, black text)
	/// rather than scheme colors, and serves as the base of the check box renderer.
	/// </summary>
	internal class OfficeLabelRenderer : OfficeRenderers.RendererBase, IBorderColorProvider, IThemeCore
	{
		Color IBorderColorProvider.BackgroundColor
		{
			get
			{
				return Color.Empty;
			}
		}
		public void PaintLabel(C1Label label, Graphics graphics)
		{
		}
		/// <summary>
		/// Writes the same four names that ThemedProperties lists; the values are constants, so
		/// they do not change with SetVisualStyle.
		/// </summary>
		public override void ApplyTheme(object target)
		{
			Control control = (Control)target;
			ControlPropertySetter.SetProperties(target, new ControlPropertySetter.PropertyAssignment[]
			{
				new ControlPropertySetter.PropertyAssignment("BorderStyle", BorderStyle.None),
				new ControlPropertySetter.PropertyAssignment("BackColor", Color.Transparent),
				new ControlPropertySetter.PropertyAssignment("ForeColor", Color.Black),
				new ControlPropertySetter.PropertyAssignment("BorderColor", Color.Transparent)
			});
		}
		public override string[] ThemedProperties
		{
			get
			{
				return new string[]
				{
					"BorderStyle",
					"ForeColor",
					"BackColor",
					"BorderColor"
				};
			}
		}
		/// <summary>
		/// Compares against the constants ApplyTheme writes; BackColor and BorderColor both count
		/// as themed only when Transparent. Null or unlisted names give false.
		/// </summary>
		public override bool IsThemeValue(object target, string name, object value)
		{
			string propertyName = name;
			if (propertyName != null)
			{
				if (!(propertyName == "BorderStyle"))
				{
					if (propertyName == "ForeColor" || propertyName == "BackColor" || propertyName == "BorderColor")
					{
						if (name == "ForeColor")
						{
							return (Color)value == Color.Black;
						}
						if (name == "BackColor")
						{
							return (Color)value == Color.Transparent;
						}
						return (Color)value == Color.Transparent;
					}
				}
				else
				{
					return (BorderStyle)value == BorderStyle.None;
				}
			}
			return false;
		}
		public virtual bool ShouldPaintBorder(Control control)
		{
			return true;
		}
		/// <summary>
		/// Draws a solid border in the label's BorderColor only when BorderStyle is not None (0);
		/// the cast requires a C1Label.
		/// </summary>
		public virtual void PaintBorder(Control control, Graphics graphics, Rectangle bounds)
		{
			if (((C1Label)control).BorderStyle != 0)
			{
				ControlPaint.DrawBorder(graphics, bounds, ((C1Label)control).BorderColor, ButtonBorderStyle.Solid);
			}
		}
		public bool HandlesMessages
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// As in the text box renderer, every message passed in is reported as handled with a zero
		/// Result.
		/// </summary>
		public bool HandleMessage(Control control, ref Message message)
		{
			message.Result = IntPtr.Zero;
			return true;
		}
	}
	/// <summary>
	/// Themes DateEditMonthCalendar controls by copying the scheme's StyleBase.Appearance settings
	/// into calendar colors, fonts and sizes, and exposes the same settings through ITrackBarTheme
	/// for code that reads them directly.
	/// </summary>
	internal sealed class OfficeCalendarRenderer : OfficeRenderers.RendererBase, ITrackBarTheme, IThemeCore
	{
		/// <summary>
		/// Each calendar property takes one Appearance field, for example SelectionBackColor from
		/// PressedBorderColor and ArrowColor from SelectionBackColor. All assignments sit between
		/// SuspendAllLayout and ResumeAllLayout(false); Font is reassigned only when it differs
		/// from PressedFont.
		/// </summary>
		public override void ApplyTheme(object target)
		{
			DateEditMonthCalendar dateEditMonthCalendar = (DateEditMonthCalendar)target;
			StyleBase.AppearanceSettings settings = ((StyleBase)this.Scheme).Appearance;
			dateEditMonthCalendar.SuspendAllLayout();
			dateEditMonthCalendar.BackColor = settings.BackColor;
			dateEditMonthCalendar.ForeColor = settings.ForeColor;
			dateEditMonthCalendar.TitleFont = settings.NormalFont;
			dateEditMonthCalendar.DayNamesFont = settings.HoverFont;
			if (dateEditMonthCalendar.Font != settings.PressedFont)
			{
				dateEditMonthCalendar.Font = settings.PressedFont;
			}
			dateEditMonthCalendar.LineColor = settings.BorderColor;
			dateEditMonthCalendar.SelectionBackColor = settings.PressedBorderColor;
			dateEditMonthCalendar.SelectionForeColor = settings.PressedForeColor;
			dateEditMonthCalendar.TitleBackColor = settings.DisabledBackColor;
			dateEditMonthCalendar.TitleForeColor = settings.DisabledForeColor;
			dateEditMonthCalendar.TodayBorderColor = settings.FocusColor;
			dateEditMonthCalendar.ArrowColor = settings.SelectionBackColor;
			dateEditMonthCalendar.TrailingForeColor = settings.HoverBorderColor;
			dateEditMonthCalendar.DayNamesColor = settings.SelectionForeColor;
			dateEditMonthCalendar.TitleHeight = settings.Spacing;
			dateEditMonthCalendar.DayNameLength = settings.BorderWidth;
			dateEditMonthCalendar.DayNamesFont = settings.HoverFont;
			dateEditMonthCalendar.ResumeAllLayout(false);
		}
		/// <summary>
		/// Resets only the properties that still hold the theme's value, so anything the user
		/// changed since stays. Example: if LineColor was changed to red after theming, it is kept,
		/// while an untouched LineColor goes back to Color.Empty. Colors return to Empty, TitleFont
		/// and DayNamesFont to a new 8-point Tahoma font, and TitleHeight to 0; Font and
		/// DayNameLength are not reset.
		/// </summary>
		public override void ResetTheme(object target)
		{
			DateEditMonthCalendar dateEditMonthCalendar = (DateEditMonthCalendar)target;
			StyleBase.AppearanceSettings settings = ((StyleBase)this.Scheme).Appearance;
			dateEditMonthCalendar.SuspendAllLayout();
			if (dateEditMonthCalendar.BackColor == settings.BackColor)
			{
				dateEditMonthCalendar.BackColor = Color.Empty;
			}
			if (dateEditMonthCalendar.ForeColor == settings.ForeColor)
			{
				dateEditMonthCalendar.ForeColor = Color.Empty;
			}
			if (dateEditMonthCalendar.TitleFont == settings.NormalFont)
			{
				dateEditMonthCalendar.TitleFont = new Font("Tahoma", 8f);
			}
			if (dateEditMonthCalendar.DayNamesFont == settings.HoverFont)
			{
				dateEditMonthCalendar.DayNamesFont = new Font("Tahoma", 8f);
			}
			if (dateEditMonthCalendar.LineColor == settings.BorderColor)
			{
				dateEditMonthCalendar.LineColor = Color.Empty;
			}
			if (dateEditMonthCalendar.SelectionBackColor == settings.PressedBorderColor)
			{
				dateEditMonthCalendar.SelectionBackColor = Color.Empty;
			}
			if (dateEditMonthCalendar.SelectionForeColor == settings.PressedForeColor)
			{
				dateEditMonthCalendar.SelectionForeColor = Color.Empty;
			}
			if (dateEditMonthCalendar.TitleBackColor == settings.DisabledBackColor)
			{
				dateEditMonthCalendar.TitleBackColor = Color.Empty;
			}
			if (dateEditMonthCalendar.TitleForeColor == settings.DisabledForeColor)
			{
				dateEditMonthCalendar.TitleForeColor = Color.Empty;
			}
			if (dateEditMonthCalendar.TodayBorderColor == settings.FocusColor)
			{
				dateEditMonthCalendar.TodayBorderColor = Color.Empty;
			}
			if (dateEditMonthCalendar.ArrowColor == settings.SelectionBackColor)
			{
				dateEditMonthCalendar.ArrowColor = Color.Empty;
			}
			if (dateEditMonthCalendar.TrailingForeColor == settings.HoverBorderColor)
			{
				dateEditMonthCalendar.TrailingForeColor = Color.Empty;
			}
			if (dateEditMonthCalendar.DayNamesColor == settings.SelectionForeColor)
			{
				dateEditMonthCalendar.DayNamesColor = Color.Empty;
			}
			if (dateEditMonthCalendar.TitleHeight == settings.Spacing)
			{
				dateEditMonthCalendar.TitleHeight = 0;
			}
			dateEditMonthCalendar.ResumeAllLayout(false);
		}
		/// <summary>
		/// Each interface property reads the current scheme on every call, so it follows
		/// SetVisualStyle without caching.
		/// </summary>
		Color ITrackBarTheme.CalendarBackColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.BackColor;
			}
		}
		Color ITrackBarTheme.CalendarForeColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.ForeColor;
			}
		}
		Color ITrackBarTheme.TitleBackColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.DisabledBackColor;
			}
		}
		Color ITrackBarTheme.TitleForeColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.DisabledForeColor;
			}
		}
		Font ITrackBarTheme.TitleFont
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.NormalFont;
			}
		}
		Font ITrackBarTheme.DayNamesFont
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.HoverFont;
			}
		}
		Font ITrackBarTheme.DefaultFont
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.PressedFont;
			}
		}
		Color ITrackBarTheme.LineColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.BorderColor;
			}
		}
		Color ITrackBarTheme.TrailingForeColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.HoverBorderColor;
			}
		}
		Color ITrackBarTheme.SelectionBackColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.PressedBorderColor;
			}
		}
		Color ITrackBarTheme.SelectionForeColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.PressedForeColor;
			}
		}
		Color ITrackBarTheme.TodayBorderColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.FocusColor;
			}
		}
		Color ITrackBarTheme.ArrowColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.SelectionBackColor;
			}
		}
		Color ITrackBarTheme.DayNamesColor
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.SelectionForeColor;
			}
		}
		int ITrackBarTheme.TitleHeight
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.BorderWidth;
			}
		}
		int ITrackBarTheme.DayNameLength
		{
			get
			{
				return ((StyleBase)this.Scheme).Appearance.Spacing;
			}
		}
		bool ITrackBarTheme.ShowWeekNumbers
		{
			get
			{
				return false;
			}
		}
		bool ITrackBarTheme.ShowTrailingDays
		{
			get
			{
				return true;
			}
		}
		public void PaintHeaderImage(Image image, Rectangle bounds, bool hot, bool pressed)
		{
		}
		public void PaintFooterImage(Image image, Rectangle bounds, bool hot, bool pressed)
		{
		}
		/// <summary>
		/// Lists the sixteen calendar properties that IsThemeValue recognises.
		/// </summary>
		public override string[] ThemedProperties
		{
			get
			{
				return new string[]
				{
					"BackColor",
					"ForeColor",
					"TitleBackColor",
					"TitleForeColor",
					"TitleFont",
					"TitleHeight",
					"DayNamesFont",
					"Font",
					"LineColor",
					"SelectionBackColor",
					"SelectionForeColor",
					"TodayBorderColor",
					"ArrowColor",
					"TrailingForeColor",
					"DayNamesColor",
					"DayNameLength"
				};
			}
		}
		/// <summary>
		/// Compares the passed value with the Appearance field for that property name; unlisted
		/// names give false, and a value of the wrong type throws on the cast.
		/// </summary>
		public override bool IsThemeValue(object target, string name, object value)
		{
			switch (name)
			{
			case "BackColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.BackColor;
			case "ForeColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.ForeColor;
			case "TitleBackColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.DisabledBackColor;
			case "TitleForeColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.DisabledForeColor;
			case "TitleFont":
				return (Font)value == ((StyleBase)this.Scheme).Appearance.NormalFont;
			case "TitleHeight":
				return (int)value == ((StyleBase)this.Scheme).Appearance.Spacing;
			case "DayNamesFont":
				return (Font)value == ((StyleBase)this.Scheme).Appearance.HoverFont;
			case "DayNameLength":
				return (int)value == ((StyleBase)this.Scheme).Appearance.BorderWidth;
			case "Font":
				return (Font)value == ((StyleBase)this.Scheme).Appearance.PressedFont;
			case "LineColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.BorderColor;
			case "SelectionBackColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.PressedBorderColor;
			case "SelectionForeColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.PressedForeColor;
			case "TodayBorderColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.FocusColor;
			case "ArrowColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.SelectionBackColor;
			case "TrailingForeColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.HoverBorderColor;
			case "DayNamesColor":
				return (Color)value == ((StyleBase)this.Scheme).Appearance.SelectionForeColor;
			default:
				return false;
			}
		}
	}
	/// <summary>
	/// Themes a NumericEditCalculator by setting only its BackColor from the scheme's Border.a.
	/// </summary>
	internal sealed class OfficeCalculatorRenderer : OfficeRenderers.RendererBase, IDefaultTheme, IThemeCore
	{
		public override void ApplyTheme(object target)
		{
			((NumericEditCalculator)target).BackColor = this.Scheme.Border.a;
		}
		public override string[] ThemedProperties
		{
			get
			{
				return new string[]
				{
					"BackColor"
				};
			}
		}
		/// <summary>
		/// Ignores the passed value and tests the calculator's current BackColor against Border.a,
		/// so it requires a NumericEditCalculator target.
		/// </summary>
		public override bool IsThemeValue(object target, string name, object value)
		{
			return name == "BackColor" && ((NumericEditCalculator)target).BackColor == this.Scheme.Border.a;
		}
	}
	/// <summary>
	/// Reuses the label renderer's theming for C1CheckBox, adds Padding to the themed set, and
	/// paints the check glyph through the supplied ButtonRenderer plus an optional focus frame.
	/// </summary>
	internal sealed class OfficeCheckBoxRenderer : OfficeRenderers.OfficeLabelRenderer, ICheckBoxTheme, IBorderColorProvider, IThemeCore
	{
		public bool SupportsFocusCues
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Only Checked is passed on as pressed, so Indeterminate paints the same as Unchecked.
		/// </summary>
		public void PaintCheckBox(Graphics graphics, ButtonAppearance button, bool hot, CheckState checkState, ButtonRenderer renderer)
		{
			renderer.PaintButton(graphics, button, hot, checkState == CheckState.Checked);
		}
		/// <summary>
		/// Non-C1CheckBox controls and check boxes with BorderStyle None (0) get no border.
		/// </summary>
		public override bool ShouldPaintBorder(Control control)
		{
			C1CheckBox c1CheckBox = control as C1CheckBox;
			return c1CheckBox != null && c1CheckBox.BorderStyle != 0;
		}
		/// <summary>
		/// First draws the plain border when ShouldPaintBorder allows it. The focus frame is added
		/// only for a ButtonAppearance control that shows focus cues, has focus and whose scheme is
		/// IsHovered. The corner radius is the scheme Thickness capped at 5; 0 draws a square frame
		/// in FrameColor, anything else a rounded frame.
		/// </summary>
		public override void PaintBorder(Control control, Graphics graphics, Rectangle bounds)
		{
			C1CheckBox c1CheckBox = control as C1CheckBox;
			if (c1CheckBox != null && this.ShouldPaintBorder(control))
			{
				ControlPaint.DrawBorder(graphics, bounds, c1CheckBox.BorderColor, ButtonBorderStyle.Solid);
			}
			ButtonAppearance button = control as ButtonAppearance;
			if (button != null && button.ShowFocusCues && this.Scheme.IsHovered && control.Focused)
			{
				int radius = Math.Min(this.Scheme.Thickness, 5);
				if (radius == 0)
				{
					ControlPaint.DrawBorder(graphics, bounds, this.Scheme.FrameColor, ButtonBorderStyle.Solid);
					return;
				}
				// The rounded frame uses twice the system border width, e.g. 2 pixels when
				// SystemInformation.BorderSize.Width is 1.
				int penWidth = SystemInformation.BorderSize.Width * 2;
				OfficeRenderers.OfficeButtonRenderer.FillRoundedRectangle(graphics, bounds, null, this.Scheme.FrameColor, radius, penWidth);
			}
		}
		/// <summary>
		/// Applies the label values first, then forces a uniform one-pixel padding. Padding.All is
		/// -1 when the sides differ, so Padding(1, 2, 1, 2) is replaced while Padding(1) is left
		/// alone.
		/// </summary>
		public override void ApplyTheme(object target)
		{
			base.ApplyTheme(target);
			C1CheckBox c1CheckBox = target as C1CheckBox;
			if (c1CheckBox != null && c1CheckBox.Padding.All != 1)
			{
				c1CheckBox.Padding = new Padding(1);
			}
		}
		public override string[] ThemedProperties
		{
			get
			{
				return new string[]
				{
					"BorderStyle",
					"ForeColor",
					"BackColor",
					"BorderColor",
					"Padding"
				};
			}
		}
		/// <summary>
		/// Colors are compared with the slot GetControlState picks (Accent when disabled, else
		/// Primary), with the same field crossing as the text box renderer. Padding counts as
		/// themed only when uniformly 1, and BorderStyle only when FixedSingle.
		/// </summary>
		public override bool IsThemeValue(object target, string name, object value)
		{
			string propertyName = name;
			if (propertyName != null)
			{
				if (!(propertyName == "BorderStyle"))
				{
					if (propertyName == "ForeColor" || propertyName == "BackColor" || propertyName == "BorderColor")
					{
						ButtonStyleBase.ButtonColors colors = this.Scheme.GetSlotColors(OfficeRenderers.ThemeDrawing.GetControlState((Control)target));
						if (name == "ForeColor")
						{
							return (Color)value == colors.BackColor;
						}
						if (name == "BackColor")
						{
							return (Color)value == colors.BorderColor;
						}
						return (Color)value == colors.TextColor;
					}
					else
					{
						if (propertyName == "Padding")
						{
							return ((Padding)value).All == 1;
						}
					}
				}
				else
				{
					return (BorderStyle)value == BorderStyle.FixedSingle;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Paints buttons that implement ButtonAppearance: background (rounded, gradient or solid),
	/// image and text laid out by TextImageRelation, then an outline. Theming only clears BackColor
	/// and ForeColor.
	/// </summary>
	internal sealed class OfficeButtonRenderer : OfficeRenderers.RendererBase, ButtonRenderer, IThemeCore
	{
		/// <summary>
		/// Text insets used by PaintButton, applied only when the button is wider than 20 or taller
		/// than 15 pixels respectively.
		/// </summary>
		private const int HorizontalTextPadding = 4;
		private const int VerticalTextPadding = 3;
		public override void ApplyTheme(object target)
		{
			ControlPropertySetter.SetProperties(target, new ControlPropertySetter.PropertyAssignment[]
			{
				new ControlPropertySetter.PropertyAssignment("BackColor", Color.Empty),
				new ControlPropertySetter.PropertyAssignment("ForeColor", Color.Empty)
			});
		}
		public override string[] ThemedProperties
		{
			get
			{
				return new string[]
				{
					"BackColor",
					"ForeColor"
				};
			}
		}
		/// <summary>
		/// Ignores the passed value and tests the button's current colors against
		/// SystemColors.Control and ControlText; target must be a Button.
		/// </summary>
		public override bool IsThemeValue(object target, string name, object value)
		{
			string propertyName = name;
			if (propertyName != null)
			{
				if (!(propertyName == "BackColor"))
				{
					if (propertyName == "ForeColor")
					{
						return ((Button)target).ForeColor == SystemColors.ControlText;
					}
				}
				else
				{
					return ((Button)target).BackColor == SystemColors.Control;
				}
			}
			return false;
		}
		public bool SupportsHotState
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Builds a closed outline of four quarter arcs joined by straight edges inside bounds
		/// shrunk by penWidth on the right and bottom, so a pen of that width stays inside.
		/// Example: bounds (0, 0, 100, 30), radius 5, pen 1 gives a 99×29 outline with 10×10 arc
		/// boxes in each corner.
		/// </summary>
		private static GraphicsPath CreateRoundedPath(Rectangle bounds, int radius, int penWidth)
		{
			Rectangle rectangle = bounds;
			rectangle.Width -= penWidth;
			rectangle.Height -= penWidth;
			GraphicsPath graphicsPath = new GraphicsPath();
			int diameter = radius * 2;
			graphicsPath.AddArc(rectangle.Left, rectangle.Top, diameter, diameter, 180f, 90f);
			graphicsPath.AddLine(rectangle.Left + radius, rectangle.Top, rectangle.Right - radius, rectangle.Top);
			graphicsPath.AddArc(rectangle.Right - diameter, rectangle.Top, diameter, diameter, 270f, 90f);
			graphicsPath.AddLine(rectangle.Right, rectangle.Top + radius, rectangle.Right, rectangle.Bottom - radius);
			graphicsPath.AddArc(rectangle.Right - diameter, rectangle.Bottom - diameter, diameter, diameter, 0f, 90f);
			graphicsPath.AddLine(rectangle.Right - radius, rectangle.Bottom, rectangle.Left + radius, rectangle.Bottom);
			graphicsPath.AddArc(rectangle.Left, rectangle.Bottom - diameter, diameter, diameter, 90f, 90f);
			graphicsPath.AddLine(rectangle.Left, rectangle.Bottom - radius, rectangle.Left, rectangle.Top + radius);
			return graphicsPath;
		}
		/// <summary>
		/// Saves and restores the caller's SmoothingMode around anti-aliased drawing. With radius 0
		/// it fills the plain rectangle (skipped for a null brush or empty bounds) and, unless
		/// borderColor is Empty, draws a rectangle shrunk by penWidth; e.g. a 100×30 rect with pen
		/// 2 is stroked as 98×28. Otherwise it fills (when brush is non-null) and strokes the
		/// rounded path with round caps.
		/// </summary>
		internal static void FillRoundedRectangle(Graphics graphics, Rectangle bounds, Brush brush, Color borderColor, int radius, int penWidth)
		{
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rect = bounds;
			if (radius == 0)
			{
				if (brush != null && !bounds.IsEmpty)
				{
					graphics.FillRectangle(brush, bounds);
				}
				if (!borderColor.IsEmpty)
				{
					rect.Width -= penWidth;
					rect.Height -= penWidth;
					using (Pen pen = new Pen(borderColor, (float)penWidth))
					{
						graphics.DrawRectangle(pen, rect);
					}
				}
			}
			else
			{
				using (GraphicsPath graphicsPath = OfficeRenderers.OfficeButtonRenderer.CreateRoundedPath(bounds, radius, penWidth))
				{
					if (brush != null)
					{
						graphics.FillPath(brush, graphicsPath);
					}
					using (Pen pen2 = new Pen(borderColor, (float)penWidth))
					{
						pen2.StartCap = pen2.EndCap = LineCap.Round;
						graphics.DrawPath(pen2, graphicsPath);
					}
				}
			}
			graphics.SmoothingMode = smoothingMode;
		}
		/// <summary>
		/// Picks the Typed-group appearance for the button's state and type, overrides it with user
		/// colors or a focus frame when needed, paints the background, lays out and draws image and
		/// text, and finally draws a cut-corner outline unless the background already drew a
		/// rounded border.
		/// </summary>
		public void PaintButton(Graphics graphics, ButtonAppearance button, bool hot, bool pressed)
		{
			OfficeRenderers.ThemeDrawing.StateFlags state = OfficeRenderers.ThemeDrawing.StateFlags.Base;
			if (button.Enabled)
			{
				state |= OfficeRenderers.ThemeDrawing.StateFlags.Enabled;
			}
			if (pressed)
			{
				state |= OfficeRenderers.ThemeDrawing.StateFlags.Pressed;
			}
			else if (hot || (button.Focused && !this.Scheme.IsHovered))
			{
				state |= OfficeRenderers.ThemeDrawing.StateFlags.Hot;
			}
			ButtonType buttonType = button.ButtonType;
			ButtonStyleBase.ButtonAppearance appearance = this.Scheme.GetButton(OfficeRenderers.ThemeDrawing.GetPaintState(state), ButtonStyleBase.ButtonGroup.Typed, buttonType);
			// The background rectangle starts from button.b shrunk by one pixel on every side.
			Rectangle bounds = button.b;
			bounds.Offset(1, 1);
			bounds.Width -= 2;
			bounds.Height -= 2;
			bool customized = false;
			Color backColor = appearance.SolidColor;
			Color foreColor = appearance.FocusColor;
			Color borderColor = appearance.BackColor;
			// A user BackColor is honoured only when the scheme's solid color is not Transparent;
			// a user ForeColor is always honoured.
			if (!button.UseVisualStyleBackColor && !(appearance.SolidColor == Color.Transparent))
			{
				customized = true;
				backColor = button.BackColor;
			}
			if (!button.UseVisualStyleForeColor)
			{
				customized = true;
				foreColor = button.ForeColor;
			}
			int penWidth = SystemInformation.BorderSize.Width;
			// With focus cues and a hovered scheme, the border switches to FrameColor and the pen
			// doubles in width.
			if (button.Focused && this.Scheme.IsHovered && button.ShowFocusCues)
			{
				customized = true;
				borderColor = this.Scheme.FrameColor;
				penWidth *= 2;
			}
			if (customized)
			{
				// Builds a replacement appearance from the adjusted border, fore and back colors;
				// the scheme's gradient colors, offsets and outline are carried over only while
				// the button still uses the visual style back color, so a user BackColor paints
				// flat.
				ButtonStyleBase.ButtonAppearance customAppearance = new ButtonStyleBase.ButtonAppearance(borderColor, appearance.BorderColor, appearance.ForeColor, appearance.HighlightColor, foreColor, backColor);
				if (button.UseVisualStyleBackColor)
				{
					customAppearance.GradientColors = appearance.GradientColors;
					customAppearance.GradientOffsets = appearance.GradientOffsets;
					customAppearance.Outline = appearance.Outline;
				}
				appearance = customAppearance;
			}
			// Radius is the scheme Thickness capped at 5. Example: Thickness 3 on a solid
			// appearance with UseVisualStyleBackColor set gives both roundedBorder and
			// roundedFill, so the whole button is drawn through FillRoundedRectangle; Thickness 1
			// without an outline falls back to PaintBackground plus the cut-corner outline below.
			int radius = Math.Min(this.Scheme.Thickness, 5);
			bool roundedBorder = appearance.HasOutline || (radius > 1 && appearance.IsSolid);
			bool roundedFill = button.UseVisualStyleBackColor || (radius > 1 && appearance.IsSolid);
			if (button.UseVisualStyleBackColor || appearance.SolidColor != Color.Transparent)
			{
				if (roundedBorder && roundedFill)
				{
					bounds = button.b;
					// The rounded fill uses the full button.b rectangle, not the inset one, and
					// strokes the border in the appearance's BackColor with the pen width chosen
					// above.
					if (!appearance.HasOutline)
					{
						using (SolidBrush solidBrush = new SolidBrush(appearance.SolidColor))
						{
							OfficeRenderers.OfficeButtonRenderer.FillRoundedRectangle(graphics, bounds, solidBrush, appearance.BackColor, radius, penWidth);
						}
					}
					else
					{
						OfficeRenderers.OfficeButtonRenderer.FillRoundedRectangle(graphics, bounds, appearance.Outline.b(bounds), appearance.BackColor, radius, penWidth);
					}
				}
				else
				{
					OfficeRenderers.ThemeDrawing.PaintBackground(graphics, bounds, appearance, pressed, this.Scheme.IsPressed, 90);
				}
			}
			// The format carries direction, trimming and hotkey settings for both measuring and
			// drawing.
			using (StringFormat stringFormat = this.CreateStringFormat(button))
			{
				string text = (button.Text == null) ? string.Empty : button.Text;
				bounds = button.b;
				// Example: a 75×23 button with zero button.h values gets a text area of 67×17 at
				// (4, 3); a 20×15 button gets no inset at all.
				int horizontalPadding = (bounds.Width > 20) ? HorizontalTextPadding : 0;
				int verticalPadding = (bounds.Height > 15) ? VerticalTextPadding : 0;
				bounds.X += horizontalPadding + button.h.Left;
				bounds.Y += verticalPadding + button.h.Top;
				bounds.Width -= horizontalPadding * 2 + button.h.Horizontal;
				bounds.Height -= verticalPadding * 2 + button.h.Vertical;
				Rectangle textBounds;
				Rectangle imageBounds;
				this.LayoutTextAndImage(graphics, button, text, stringFormat, bounds, out textBounds, out imageBounds);
				if (button.Image != null)
				{
					// The image is positioned inside the area LayoutTextAndImage left for it,
					// using button.y as the alignment; disabled buttons draw a grayed copy.
					Point point = OfficeRenderers.OfficeButtonRenderer.GetImageLocation(button.Image.Size, button.y, imageBounds);
					if (button.Enabled)
					{
						graphics.DrawImage(button.Image, point.X, point.Y, button.Image.Size.Width, button.Image.Size.Height);
					}
					else
					{
						ControlPaint.DrawImageDisabled(graphics, button.Image, point.X, point.Y, Color.Transparent);
					}
				}
				if (text.Length > 0)
				{
					StringAlignment horizontalAlignment;
					StringAlignment verticalAlignment;
					// PaintButton passes false for rightToLeft, so alignment here ignores the
					// button's RightToLeft setting; the text direction itself comes from the
					// format's flags.
					OfficeRenderers.OfficeButtonRenderer.GetStringAlignment(button.TextAlign, false, out horizontalAlignment, out verticalAlignment);
					using (SolidBrush textBrush = new SolidBrush(appearance.FocusColor))
					{
						stringFormat.Alignment = horizontalAlignment;
						stringFormat.LineAlignment = verticalAlignment;
						graphics.DrawString(text, button.Font, textBrush, textBounds, stringFormat);
					}
				}
			}
			// When no rounded border was drawn, an outline with corners cut by radius pixels is
			// stroked in the appearance's BackColor on button.b shrunk by one pixel on the right
			// and bottom.
			if (!roundedBorder)
			{
				bounds = button.b;
				bounds.Width--;
				bounds.Height--;
				// For radius 1 the four outer corner pixels take button.i's BackColor when
				// button.i is non-null, and the four pixels one step inside get the border color
				// at half alpha, softening the cut.
				if (radius == 1)
				{
					using (Bitmap bitmap = new Bitmap(1, 1))
					{
						if (button.i != null)
						{
							bitmap.SetPixel(0, 0, button.i.BackColor);
							graphics.DrawImageUnscaled(bitmap, bounds.Left, bounds.Top, 1, 1);
							graphics.DrawImageUnscaled(bitmap, bounds.Right, bounds.Top, 1, 1);
							graphics.DrawImageUnscaled(bitmap, bounds.Right, bounds.Bottom, 1, 1);
							graphics.DrawImageUnscaled(bitmap, bounds.Left, bounds.Bottom, 1, 1);
						}
						bitmap.SetPixel(0, 0, Color.FromArgb(128, appearance.BackColor));
						graphics.DrawImageUnscaled(bitmap, bounds.Left + 1, bounds.Top + 1, 1, 1);
						graphics.DrawImageUnscaled(bitmap, bounds.Right - 1, bounds.Top + 1, 1, 1);
						graphics.DrawImageUnscaled(bitmap, bounds.Right - 1, bounds.Bottom - 1, 1, 1);
						graphics.DrawImageUnscaled(bitmap, bounds.Left + 1, bounds.Bottom - 1, 1, 1);
					}
				}
				using (Pen pen = new Pen(appearance.BackColor))
				{
					pen.LineJoin = LineJoin.Round;
					// Example: radius 2 on bounds (0, 0, 74, 22) gives points (2,0), (72,0),
					// (74,2), (74,20), (72,22), (2,22), (0,20), (0,2) and back to (2,0).
					Point[] points = new Point[]
					{
						new Point(bounds.Left + radius, bounds.Top),
						new Point(bounds.Right - radius, bounds.Top),
						new Point(bounds.Right, bounds.Top + radius),
						new Point(bounds.Right, bounds.Bottom - radius),
						new Point(bounds.Right - radius, bounds.Bottom),
						new Point(bounds.Left + radius, bounds.Bottom),
						new Point(bounds.Left, bounds.Bottom - radius),
						new Point(bounds.Left, bounds.Top + radius),
						new Point(bounds.Left + radius, bounds.Top)
					};
					graphics.DrawPolygon(pen, points);
				}
			}
		}
		/// <summary>
		/// A disabled arrow clears every flag, which GetPaintState maps to Normal; otherwise Base
		/// and Enabled are always set, so pressed maps to Checked and hot to Focused.
		/// </summary>
		public void PaintDropDownArrow(Graphics graphics, Image image, Rectangle bounds, bool selected, bool hot, bool pressed, bool enabled, bool rightToLeft)
		{
			OfficeRenderers.ThemeDrawing.StateFlags state = OfficeRenderers.ThemeDrawing.StateFlags.Enabled | OfficeRenderers.ThemeDrawing.StateFlags.Base;
			if (pressed)
			{
				state |= OfficeRenderers.ThemeDrawing.StateFlags.Pressed;
			}
			if (hot)
			{
				state |= OfficeRenderers.ThemeDrawing.StateFlags.Hot;
			}
			if (!enabled)
			{
				state = OfficeRenderers.ThemeDrawing.StateFlags.None;
			}
			ButtonStyleBase.ButtonAppearance appearance = this.Scheme.GetButton(OfficeRenderers.ThemeDrawing.GetPaintState(state), ButtonStyleBase.ButtonGroup.Normal, ButtonType.Default);
			// The background is skipped when the item is selected or pressed but not hot; the
			// bounds are inset by 2 on every side beforehand.
			bool skipBackground = (selected && !hot) || (pressed && !hot);
			bounds.Inflate(-2, -2);
			if (!skipBackground)
			{
				OfficeRenderers.ThemeDrawing.PaintBackground(graphics, bounds, appearance, pressed, this.Scheme.IsPressed, 120);
			}
			// A one-pixel separator is drawn at the right edge in right-to-left mode and two
			// pixels left of the bounds otherwise, in BackColor when enabled and ForeColor when
			// not.
			int x = rightToLeft ? bounds.Right : (bounds.Left - 2);
			using (Pen pen = new Pen(enabled ? appearance.BackColor : appearance.ForeColor))
			{
				graphics.DrawLine(pen, new Point(x, bounds.Top + 2), new Point(x, bounds.Bottom - 3));
			}
			// A missing image or an outlined appearance gets the drawn down arrow; otherwise the
			// image is drawn unscaled with its corner two pixels up-left of the center.
			if (image == null || appearance.HasOutline)
			{
				OfficeRenderers.ThemeDrawing.DrawDownArrow(graphics, bounds, appearance, false);
				return;
			}
			graphics.DrawImageUnscaled(image, bounds.Left + bounds.Width / 2 - 2, bounds.Top + bounds.Height / 2 - 2);
		}
		public int ArrowSize
		{
			get
			{
				return 16;
			}
		}
		/// <summary>
		/// Places an image of the given size inside bounds per the alignment; sizes larger than the
		/// bounds give negative offsets. Example: a 16×16 image, MiddleCenter, in (0, 0, 60, 20)
		/// lands at (22, 2); BottomRight lands at (44, 4). Any value not listed is centered.
		/// </summary>
		private static Point GetImageLocation(Size size, ContentAlignment alignment, Rectangle bounds)
		{
			Point result = Point.Empty;
			switch (alignment)
			{
			case ContentAlignment.TopLeft:
				result.X = bounds.Left;
				result.Y = bounds.Top;
				break;
			case ContentAlignment.TopRight:
				result.X = bounds.Right - size.Width;
				result.Y = bounds.Top;
				break;
			default:
				if (alignment != ContentAlignment.BottomCenter)
				{
					if (alignment != ContentAlignment.BottomLeft)
					{
						if (alignment != ContentAlignment.BottomRight)
						{
							if (alignment != ContentAlignment.MiddleCenter)
							{
								if (alignment != ContentAlignment.MiddleLeft)
								{
									if (alignment != ContentAlignment.MiddleRight)
									{
										if (alignment != ContentAlignment.TopCenter)
										{
											result.X = bounds.Left + (bounds.Width - size.Width) / 2;
											result.Y = bounds.Top + (bounds.Height - size.Height) / 2;
										}
										else
										{
											result.X = bounds.Left + (bounds.Width - size.Width) / 2;
											result.Y = bounds.Top;
										}
									}
									else
									{
										result.X = bounds.Right - size.Width;
										result.Y = bounds.Top + (bounds.Height - size.Height) / 2;
									}
								}
								else
								{
									result.X = bounds.Left;
									result.Y = bounds.Top + (bounds.Height - size.Height) / 2;
								}
							}
							else
							{
								result.X = bounds.Left + (bounds.Width - size.Width) / 2;
								result.Y = bounds.Top + (bounds.Height - size.Height) / 2;
							}
						}
						else
						{
							result.X = bounds.Right - size.Width;
							result.Y = bounds.Bottom - size.Height;
						}
					}
					else
					{
						result.X = bounds.Left;
						result.Y = bounds.Bottom - size.Height;
					}
				}
				else
				{
					result.X = bounds.Left + (bounds.Width - size.Width) / 2;
					result.Y = bounds.Bottom - size.Height;
				}
				break;
			}
			return result;
		}
		/// <summary>
		/// Right-to-left buttons also get DirectionRightToLeft; NoClip is always set, while
		/// trimming and the hotkey prefix depend on button.j and button.k.
		/// </summary>
		private StringFormat CreateStringFormat(ButtonAppearance button)
		{
			return new StringFormat
			{
				FormatFlags = ((button.RightToLeft == RightToLeft.Yes) ? (StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoClip) : StringFormatFlags.NoClip),
				Trimming = (button.j ? StringTrimming.EllipsisCharacter : StringTrimming.Word),
				HotkeyPrefix = (button.k ? System.Drawing.Text.HotkeyPrefix.Show : System.Drawing.Text.HotkeyPrefix.None)
			};
		}
		/// <summary>
		/// Maps button.l to a layout; under right-to-left the before/after cases swap sides, so
		/// ImageBeforeText puts the text first. Overlay and unlisted values give None, which lets
		/// text and image share the whole area.
		/// </summary>
		private static OfficeRenderers.OfficeButtonRenderer.ImageTextLayout GetImageTextLayout(ButtonAppearance button)
		{
			switch (button.l)
			{
			case TextImageRelation.Overlay:
				return OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.None;
			case TextImageRelation.ImageBeforeText:
				if (button.RightToLeft != RightToLeft.Yes)
				{
					return OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.ImageBefore;
				}
				return OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.TextBefore;
			case TextImageRelation.TextBeforeImage:
				if (button.RightToLeft != RightToLeft.Yes)
				{
					return OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.TextBefore;
				}
				return OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.ImageBefore;
			case TextImageRelation.TextAboveImage:
				return OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.TextAbove;
			case TextImageRelation.ImageAboveText:
				return OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.ImageAbove;
			default:
				break;
			}
			return OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.None;
		}
		/// <summary>
		/// Splits a ContentAlignment into horizontal and vertical StringAlignment; rightToLeft
		/// swaps Near and Far horizontally for the left and right cases. Example: BottomLeft gives
		/// Near/Far, or Far/Far with rightToLeft. Unlisted values center both ways.
		/// </summary>
		private static void GetStringAlignment(ContentAlignment alignment, bool rightToLeft, out StringAlignment horizontal, out StringAlignment vertical)
		{
			switch (alignment)
			{
			case ContentAlignment.TopLeft:
				horizontal = (rightToLeft ? StringAlignment.Far : StringAlignment.Near);
				vertical = StringAlignment.Near;
				return;
			case ContentAlignment.TopRight:
				horizontal = (rightToLeft ? StringAlignment.Near : StringAlignment.Far);
				vertical = StringAlignment.Near;
				return;
			default:
				if (alignment != ContentAlignment.BottomCenter)
				{
					if (alignment != ContentAlignment.BottomLeft)
					{
						if (alignment != ContentAlignment.BottomRight)
						{
							if (alignment != ContentAlignment.MiddleCenter)
							{
								if (alignment != ContentAlignment.MiddleLeft)
								{
									if (alignment != ContentAlignment.MiddleRight)
									{
										if (alignment != ContentAlignment.TopCenter)
										{
											horizontal = StringAlignment.Center;
											vertical = StringAlignment.Center;
											return;
										}
										horizontal = StringAlignment.Center;
										vertical = StringAlignment.Near;
										return;
									}
									else
									{
										horizontal = (rightToLeft ? StringAlignment.Near : StringAlignment.Far);
										vertical = StringAlignment.Center;
									}
								}
								else
								{
									horizontal = (rightToLeft ? StringAlignment.Far : StringAlignment.Near);
									vertical = StringAlignment.Center;
								}
							}
							else
							{
								horizontal = StringAlignment.Center;
								vertical = StringAlignment.Center;
							}
						}
						else
						{
							horizontal = (rightToLeft ? StringAlignment.Near : StringAlignment.Far);
							vertical = StringAlignment.Far;
						}
					}
					else
					{
						horizontal = (rightToLeft ? StringAlignment.Far : StringAlignment.Near);
						vertical = StringAlignment.Far;
					}
				}
				else
				{
					horizontal = StringAlignment.Center;
					vertical = StringAlignment.Far;
				}
				return;
			}
		}
		/// <summary>
		/// Splits the content area between text and image. Stacked layouts measure the text height
		/// and give the image its own height at the other edge, then split any leftover gap.
		/// Example: bounds 50 high, text measuring 15 and a 16-high image for TextAbove give text
		/// 0–15 and image 34–50; the gap (34 − 15) / 2 = 9 grows the text to 24 high and moves the
		/// image to 25 with height 25.
		/// </summary>
		private void LayoutTextAndImage(Graphics graphics, ButtonAppearance button, string text, StringFormat format, Rectangle bounds, out Rectangle textBounds, out Rectangle imageBounds)
		{
			Size textSize = Size.Empty;
			Size imageSize = (button.Image == null) ? Size.Empty : button.Image.Size;
			OfficeRenderers.OfficeButtonRenderer.ImageTextLayout layout = OfficeRenderers.OfficeButtonRenderer.GetImageTextLayout(button);
			switch (layout)
			{
			case OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.None:
				textBounds = bounds;
				imageBounds = bounds;
				return;
			case OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.TextAbove:
			{
				SizeF sizeF = graphics.MeasureString(text, button.Font, bounds.Size, format);
				textSize = sizeF.ToSize();
				textBounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, textSize.Height);
				imageBounds = new Rectangle(bounds.Left, bounds.Bottom - imageSize.Height, bounds.Width, imageSize.Height);
				int gap = (imageBounds.Top - textBounds.Bottom) / 2;
				if (gap <= 0)
				{
					return;
				}
				textBounds.Height += gap;
				imageBounds.Y -= gap;
				imageBounds.Height += gap;
				return;
			}
			case OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.ImageAbove:
			{
				SizeF sizeF = graphics.MeasureString(text, button.Font, bounds.Size, format);
				textSize = sizeF.ToSize();
				textBounds = new Rectangle(bounds.Left, bounds.Bottom - textSize.Height, bounds.Width, textSize.Height);
				imageBounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, imageSize.Height);
				int gap = (textBounds.Top - imageBounds.Bottom) / 2;
				if (gap <= 0)
				{
					return;
				}
				imageBounds.Height += gap;
				textBounds.Y -= gap;
				textBounds.Height += gap;
				return;
			}
			// Side-by-side layouts give the image its own width at one edge and the rest to the
			// text.
			case OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.TextBefore:
			{
				textBounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width - imageSize.Width, bounds.Height);
				imageBounds = new Rectangle(bounds.Right - imageSize.Width, bounds.Top, imageSize.Width, bounds.Height);
				int gap = (imageBounds.Left - textBounds.Right) / 2;
				if (gap > 0)
				{
					textBounds.Width += gap;
					imageBounds.X -= gap;
					imageBounds.Width += gap;
				}
				return;
			}
			case OfficeRenderers.OfficeButtonRenderer.ImageTextLayout.ImageBefore:
			{
				textBounds = new Rectangle(bounds.Left + imageSize.Width, bounds.Top, bounds.Width - imageSize.Width, bounds.Height);
				imageBounds = new Rectangle(bounds.Left, bounds.Top, imageSize.Width, bounds.Height);
				int gap = (textBounds.Left - imageBounds.Right) / 2;
				if (gap > 0)
				{
					imageBounds.Width += gap;
					textBounds.X -= gap;
					textBounds.Width += gap;
				}
				return;
			}
			}
			// Any layout value not handled above gets empty rectangles for both parts.
			textBounds = (imageBounds = Rectangle.Empty);
		}
		private enum ImageTextLayout
		{
			None,
			TextAbove,
			ImageAbove,
			TextBefore,
			ImageBefore
		}
	}
	/// <summary>
	/// Themes C1RangeSlider by copying scheme colors and metrics into the slider's bar and thumb
	/// styles, either directly through ApplyStyles or by property path through ApplyTheme and
	/// ResetTheme, and supplies fill brushes from the scheme.
	/// </summary>
	internal sealed class OfficeRangeSliderRenderer : OfficeRenderers.RendererBase, IRangeSliderTheme, IThemeCore
	{
		/// <summary>
		/// Each style property below reads the current scheme on every call; ApplyStyles,
		/// ApplyTheme, ResetTheme and IsThemeValue all go through them, so the four stay consistent
		/// after SetVisualStyle.
		/// </summary>
		public bool ShowFocusBorder
		{
			get
			{
				return this.Scheme.HasGradient;
			}
		}
		public Color FocusBorderColor
		{
			get
			{
				return this.Scheme.HoverBackColor;
			}
		}
		public Color BarBackColor
		{
			get
			{
				return this.Scheme.PressedBackColor;
			}
		}
		public Color BarBorderColor
		{
			get
			{
				return this.Scheme.DisabledBackColor;
			}
		}
		public Color SelectedBarBackColor
		{
			get
			{
				return this.Scheme.HoverBorderColor;
			}
		}
		public Color SelectedBarBorderColor
		{
			get
			{
				return this.Scheme.PressedBorderColor;
			}
		}
		public Color DisabledBarBackColor
		{
			get
			{
				return this.Scheme.DisabledBorderColor;
			}
		}
		public Color DisabledBarBorderColor
		{
			get
			{
				return this.Scheme.FocusBorderColor;
			}
		}
		public Color SelectedAreaColor
		{
			get
			{
				return this.Scheme.TextColor;
			}
		}
		public Color ThumbBackColor
		{
			get
			{
				return this.Scheme.HoverTextColor;
			}
		}
		public Color ThumbBorderColor
		{
			get
			{
				return this.Scheme.PressedTextColor;
			}
		}
		public Color ThumbForeColor
		{
			get
			{
				return this.Scheme.DisabledTextColor;
			}
		}
		public Color ThumbHotBackColor
		{
			get
			{
				return this.Scheme.TrackColor;
			}
		}
		public Color ThumbHotBorderColor
		{
			get
			{
				return this.Scheme.ThumbColor;
			}
		}
		public Color ThumbHotForeColor
		{
			get
			{
				return this.Scheme.ThumbHoverColor;
			}
		}
		public Color ThumbPressedBackColor
		{
			get
			{
				return this.Scheme.ThumbPressedColor;
			}
		}
		public Color ThumbPressedBorderColor
		{
			get
			{
				return this.Scheme.TickColor;
			}
		}
		public Color ThumbPressedForeColor
		{
			get
			{
				return this.Scheme.ShadowColor;
			}
		}
		public Color ThumbDisabledBackColor
		{
			get
			{
				return this.Scheme.HighlightColor;
			}
		}
		public Color ThumbDisabledBorderColor
		{
			get
			{
				return this.Scheme.GlyphColor;
			}
		}
		public Color ThumbDisabledForeColor
		{
			get
			{
				return this.Scheme.SeparatorColor;
			}
		}
		public int ThumbCornerRadius
		{
			get
			{
				return this.Scheme.ItemHeight;
			}
		}
		public ThumbType ThumbType
		{
			get
			{
				return this.Scheme.ThumbStyle;
			}
		}
		public Padding ThumbPadding
		{
			get
			{
				return this.Scheme.ContentPadding;
			}
		}
		/// <summary>
		/// Writes every style value directly and also sets the seven _useVisualStyle flags on the
		/// bar and thumb styles to false, which the property-path versions below do not touch.
		/// </summary>
		public void ApplyStyles(C1RangeSlider slider)
		{
			slider.Styles.ShowFocusBorder = this.ShowFocusBorder;
			slider.Styles.FocusBorderColor = this.FocusBorderColor;
			slider.Styles.BarStyle.BackColor = this.BarBackColor;
			slider.Styles.BarStyle.BorderColor = this.BarBorderColor;
			slider.Styles.BarStyle._useVisualStyleBackColor = false;
			slider.Styles.BarStyle.SelectedBackColor = this.SelectedBarBackColor;
			slider.Styles.BarStyle.SelectedBorderColor = this.SelectedBarBorderColor;
			slider.Styles.BarStyle._useVisualStyleSelectedBackColor = false;
			slider.Styles.BarStyle.DisabledBackColor = this.DisabledBarBackColor;
			slider.Styles.BarStyle.DisabledBorderColor = this.DisabledBarBorderColor;
			slider.Styles.BarStyle._useVisualStyleDisabledBackColor = false;
			slider.Styles.BarStyle.SelectedAreaColor = this.SelectedAreaColor;
			slider.Styles.ThumbStyle.BackColor = this.ThumbBackColor;
			slider.Styles.ThumbStyle.ForeColor = this.ThumbForeColor;
			slider.Styles.ThumbStyle.BorderColor = this.ThumbBorderColor;
			slider.Styles.ThumbStyle._useVisualStyleBackColor = false;
			slider.Styles.ThumbStyle.HotBackColor = this.ThumbHotBackColor;
			slider.Styles.ThumbStyle.HotForeColor = this.ThumbHotForeColor;
			slider.Styles.ThumbStyle.HotBorderColor = this.ThumbHotBorderColor;
			slider.Styles.ThumbStyle._useVisualStyleHotBackColor = false;
			slider.Styles.ThumbStyle.PressedBackColor = this.ThumbPressedBackColor;
			slider.Styles.ThumbStyle.PressedForeColor = this.ThumbPressedForeColor;
			slider.Styles.ThumbStyle.PressedBorderColor = this.ThumbPressedBorderColor;
			slider.Styles.ThumbStyle._useVisualStylePressedBackColor = false;
			slider.Styles.ThumbStyle.DisabledBackColor = this.ThumbDisabledBackColor;
			slider.Styles.ThumbStyle.DisabledForeColor = this.ThumbDisabledForeColor;
			slider.Styles.ThumbStyle.DisabledBorderColor = this.ThumbDisabledBorderColor;
			slider.Styles.ThumbStyle._useVisualStyleDisabledBackColor = false;
			slider.Styles.ThumbStyle.CornerRadius = this.ThumbCornerRadius;
			slider.Styles.ThumbStyle.Padding = this.ThumbPadding;
			slider.Styles.ThumbStyle.ThumbType = this.ThumbType;
		}
		/// <summary>
		/// Both brush factories hand the arguments straight to the scheme, which decides the fill
		/// for enabled, hot and pressed states.
		/// </summary>
		public Brush CreateBarBrush(Rectangle bounds, bool enabled, int angle)
		{
			return this.Scheme.CreateFillBrush(bounds, enabled, angle);
		}
		public Brush CreateThumbBrush(Rectangle bounds, bool enabled, bool hot, bool pressed, int angle)
		{
			return this.Scheme.CreateButtonBrush(bounds, enabled, hot, pressed, angle);
		}
		/// <summary>
		/// Writes the same 24 property paths and values as ApplyTheme, so resetting re-applies the
		/// current scheme values rather than clearing them.
		/// </summary>
		public override void ResetTheme(object target)
		{
			ControlPropertySetter.SetProperties(target, new ControlPropertySetter.PropertyAssignment[]
			{
				new ControlPropertySetter.PropertyAssignment("Styles.ShowFocusBorder", this.ShowFocusBorder),
				new ControlPropertySetter.PropertyAssignment("Styles.FocusBorderColor", this.FocusBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.BackColor", this.BarBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.BorderColor", this.BarBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.SelectedBackColor", this.SelectedBarBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.SelectedBorderColor", this.SelectedBarBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.DisabledBackColor", this.DisabledBarBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.DisabledBorderColor", this.DisabledBarBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.SelectedAreaColor", this.SelectedAreaColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.BackColor", this.ThumbBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.ForeColor", this.ThumbForeColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.BorderColor", this.ThumbBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.HotBackColor", this.ThumbHotBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.HotForeColor", this.ThumbHotForeColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.HotBorderColor", this.ThumbHotBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.PressedBackColor", this.ThumbPressedBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.PressedForeColor", this.ThumbPressedForeColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.PressedBorderColor", this.ThumbPressedBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.DisabledBackColor", this.ThumbDisabledBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.DisabledForeColor", this.ThumbDisabledForeColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.DisabledBorderColor", this.ThumbDisabledBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.CornerRadius", this.ThumbCornerRadius),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.Padding", this.ThumbPadding),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.ThumbType", this.ThumbType)
			});
		}
		/// <summary>
		/// Returns without changes when the slider's VisualStyle is 0 and UseTheme is true;
		/// otherwise it writes all 24 listed paths through ControlPropertySetter.
		/// </summary>
		public override void ApplyTheme(object target)
		{
			C1RangeSlider c1RangeSlider = (C1RangeSlider)target;
			if (c1RangeSlider.VisualStyle == 0 && ((IThemeAware)c1RangeSlider).UseTheme)
			{
				return;
			}
			ControlPropertySetter.SetProperties(target, new ControlPropertySetter.PropertyAssignment[]
			{
				new ControlPropertySetter.PropertyAssignment("Styles.ShowFocusBorder", this.ShowFocusBorder),
				new ControlPropertySetter.PropertyAssignment("Styles.FocusBorderColor", this.FocusBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.BackColor", this.BarBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.BorderColor", this.BarBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.SelectedBackColor", this.SelectedBarBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.SelectedBorderColor", this.SelectedBarBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.DisabledBackColor", this.DisabledBarBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.DisabledBorderColor", this.DisabledBarBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.BarStyle.SelectedAreaColor", this.SelectedAreaColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.BackColor", this.ThumbBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.ForeColor", this.ThumbForeColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.BorderColor", this.ThumbBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.HotBackColor", this.ThumbHotBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.HotForeColor", this.ThumbHotForeColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.HotBorderColor", this.ThumbHotBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.PressedBackColor", this.ThumbPressedBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.PressedForeColor", this.ThumbPressedForeColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.PressedBorderColor", this.ThumbPressedBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.DisabledBackColor", this.ThumbDisabledBackColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.DisabledForeColor", this.ThumbDisabledForeColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.DisabledBorderColor", this.ThumbDisabledBorderColor),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.CornerRadius", this.ThumbCornerRadius),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.Padding", this.ThumbPadding),
				new ControlPropertySetter.PropertyAssignment("Styles.ThumbStyle.ThumbType", this.ThumbType)
			});
		}
		/// <summary>
		/// The 24 paths here match those written by ApplyTheme and ResetTheme and checked by
		/// IsThemeValue.
		/// </summary>
		public override string[] ThemedProperties
		{
			get
			{
				return new string[]
				{
					"Styles.ShowFocusBorder",
					"Styles.FocusBorderColor",
					"Styles.BarStyle.BackColor",
					"Styles.BarStyle.BorderColor",
					"Styles.BarStyle.SelectedBackColor",
					"Styles.BarStyle.SelectedBorderColor",
					"Styles.BarStyle.DisabledBackColor",
					"Styles.BarStyle.DisabledBorderColor",
					"Styles.BarStyle.SelectedAreaColor",
					"Styles.ThumbStyle.BackColor",
					"Styles.ThumbStyle.ForeColor",
					"Styles.ThumbStyle.BorderColor",
					"Styles.ThumbStyle.HotBackColor",
					"Styles.ThumbStyle.HotForeColor",
					"Styles.ThumbStyle.HotBorderColor",
					"Styles.ThumbStyle.PressedBackColor",
					"Styles.ThumbStyle.PressedForeColor",
					"Styles.ThumbStyle.PressedBorderColor",
					"Styles.ThumbStyle.DisabledBackColor",
					"Styles.ThumbStyle.DisabledForeColor",
					"Styles.ThumbStyle.DisabledBorderColor",
					"Styles.ThumbStyle.CornerRadius",
					"Styles.ThumbStyle.ThumbType",
					"Styles.ThumbStyle.Padding"
				};
			}
		}
		/// <summary>
		/// Compares the passed value with the current scheme-derived value for that path; unlisted
		/// paths give false, and a value of the wrong type throws on the cast.
		/// </summary>
		public override bool IsThemeValue(object target, string name, object value)
		{
			string propertyName = name;
			switch (propertyName)
			{
			case "Styles.ShowFocusBorder":
				return (bool)value == this.ShowFocusBorder;
			case "Styles.FocusBorderColor":
				return (Color)value == this.FocusBorderColor;
			case "Styles.BarStyle.BackColor":
				return (Color)value == this.BarBackColor;
			case "Styles.BarStyle.BorderColor":
				return (Color)value == this.BarBorderColor;
			case "Styles.BarStyle.SelectedBackColor":
				return (Color)value == this.SelectedBarBackColor;
			case "Styles.BarStyle.SelectedBorderColor":
				return (Color)value == this.SelectedBarBorderColor;
			case "Styles.BarStyle.DisabledBackColor":
				return (Color)value == this.DisabledBarBackColor;
			case "Styles.BarStyle.DisabledBorderColor":
				return (Color)value == this.DisabledBarBorderColor;
			case "Styles.BarStyle.SelectedAreaColor":
				return (Color)value == this.SelectedAreaColor;
			case "Styles.ThumbStyle.BackColor":
				return (Color)value == this.ThumbBackColor;
			case "Styles.ThumbStyle.ForeColor":
				return (Color)value == this.ThumbForeColor;
			case "Styles.ThumbStyle.BorderColor":
				return (Color)value == this.ThumbBorderColor;
			case "Styles.ThumbStyle.HotBackColor":
				return (Color)value == this.ThumbHotBackColor;
			case "Styles.ThumbStyle.HotForeColor":
				return (Color)value == this.ThumbHotForeColor;
			case "Styles.ThumbStyle.HotBorderColor":
				return (Color)value == this.ThumbHotBorderColor;
			case "Styles.ThumbStyle.PressedBackColor":
				return (Color)value == this.ThumbPressedBackColor;
			case "Styles.ThumbStyle.PressedForeColor":
				return (Color)value == this.ThumbPressedForeColor;
			case "Styles.ThumbStyle.PressedBorderColor":
				return (Color)value == this.ThumbPressedBorderColor;
			case "Styles.ThumbStyle.DisabledBackColor":
				return (Color)value == this.ThumbDisabledBackColor;
			case "Styles.ThumbStyle.DisabledForeColor":
				return (Color)value == this.ThumbDisabledForeColor;
			case "Styles.ThumbStyle.DisabledBorderColor":
				return (Color)value == this.ThumbDisabledBorderColor;
			case "Styles.ThumbStyle.CornerRadius":
				return (int)value == this.ThumbCornerRadius;
			case "Styles.ThumbStyle.Padding":
				return (Padding)value == this.ThumbPadding;
			case "Styles.ThumbStyle.ThumbType":
				return (ThumbType)value == this.ThumbType;
			default:
				return false;
			}
		}
	}
	/// <summary>
	/// Stateless drawing helpers shared by the renderers, apart from the cached ellipsis font,
	/// which is static and so shared by every caller.
	/// </summary>
	internal static class ThemeDrawing
	{
		/// <summary>
		/// Cache for GetEllipsisFont, reused only while the requested size equals ellipsisFontSize.
		/// </summary>
		private static Font ellipsisFont;
		private static Size ellipsisFontSize;
		/// <summary>
		/// Checks in priority order: disabled gives Accent, then read-only gives Highlight, then
		/// active gives Secondary, else Primary. A disabled read-only box therefore uses Accent.
		/// </summary>
		public static ButtonStyleBase.ColorSlot GetTextBoxState(C1TextBox textBox, bool active)
		{
			if (!textBox.Enabled)
			{
				return ButtonStyleBase.ColorSlot.Accent;
			}
			if (textBox.ReadOnly)
			{
				return ButtonStyleBase.ColorSlot.Highlight;
			}
			if (active)
			{
				return ButtonStyleBase.ColorSlot.Secondary;
			}
			return ButtonStyleBase.ColorSlot.Primary;
		}
		public static ButtonStyleBase.ColorSlot GetControlState(Control control)
		{
			if (!control.Enabled)
			{
				return ButtonStyleBase.ColorSlot.Accent;
			}
			return ButtonStyleBase.ColorSlot.Primary;
		}
		/// <summary>
		/// Without Enabled the result is Normal whatever else is set. Without Base, Checked gives
		/// Pressed and anything else Hover. With Base, Pressed gives Checked, then Hot gives
		/// Focused, else Disabled. Example: Base|Enabled|Hot maps to Focused.
		/// </summary>
		public static ButtonStyleBase.ButtonState GetPaintState(OfficeRenderers.ThemeDrawing.StateFlags state)
		{
			if ((state & OfficeRenderers.ThemeDrawing.StateFlags.Enabled) == OfficeRenderers.ThemeDrawing.StateFlags.None)
			{
				return ButtonStyleBase.ButtonState.Normal;
			}
			if ((state & OfficeRenderers.ThemeDrawing.StateFlags.Base) == OfficeRenderers.ThemeDrawing.StateFlags.None)
			{
				if ((state & OfficeRenderers.ThemeDrawing.StateFlags.Checked) != OfficeRenderers.ThemeDrawing.StateFlags.None)
				{
					return ButtonStyleBase.ButtonState.Pressed;
				}
				return ButtonStyleBase.ButtonState.Hover;
			}
			else
			{
				if ((state & OfficeRenderers.ThemeDrawing.StateFlags.Pressed) != OfficeRenderers.ThemeDrawing.StateFlags.None)
				{
					return ButtonStyleBase.ButtonState.Checked;
				}
				if ((state & OfficeRenderers.ThemeDrawing.StateFlags.Hot) != OfficeRenderers.ThemeDrawing.StateFlags.None)
				{
					return ButtonStyleBase.ButtonState.Focused;
				}
				return ButtonStyleBase.ButtonState.Disabled;
			}
		}
		/// <summary>
		/// Shrinks the bounds by one pixel so the right and bottom strokes stay inside the area.
		/// </summary>
		internal static void DrawFlatBorder(Graphics graphics, Rectangle bounds, Color color)
		{
			bounds.Width--;
			bounds.Height--;
			using (GraphicsPath graphicsPath = DrawUtil.CreatePath((Corners)1, false, bounds))
			{
				using (Pen pen = new Pen(color))
				{
					graphics.DrawPath(pen, graphicsPath);
				}
			}
		}
		/// <summary>
		/// Fills the box with its own BackColor, traces a one-pixel rectangle in the parent's
		/// BackColor (or the box's when it has no parent), then fills a border path in BorderColor.
		/// Only when the scheme is IsFocused is a bottom line added, its color picked by disabled,
		/// read-only, focused or active state.
		/// </summary>
		internal static void PaintTextBox(Graphics graphics, Rectangle bounds, C1TextBox textBox, bool focused, bool active, ButtonStyleBase scheme)
		{
			Control parent = textBox.Parent;
			Color backColor = textBox.BackColor;
			using (SolidBrush solidBrush = new SolidBrush(backColor))
			{
				graphics.FillRectangle(solidBrush, bounds);
			}
			if (parent != null)
			{
				backColor = parent.BackColor;
			}
			using (Pen pen = new Pen(backColor))
			{
				Rectangle rect = bounds;
				rect.Width--;
				rect.Height--;
				graphics.DrawRectangle(pen, rect);
			}
			using (GraphicsPath graphicsPath = DrawUtil.CreateBorderPath((Corners)2, false, bounds, (Thickness)1))
			{
				using (SolidBrush solidBrush2 = new SolidBrush(textBox.BorderColor))
				{
					graphics.FillPath(solidBrush2, graphicsPath);
				}
			}
			if (!scheme.IsFocused)
			{
				return;
			}
			int width = 1;
			int inset = 1;
			Color color = scheme.Palette.a;
			if (!textBox.Enabled)
			{
				color = scheme.Palette.e;
			}
			else if (textBox.ReadOnly)
			{
				color = scheme.Palette.d;
			}
			else if (focused)
			{
				width = 2;
				inset = 0;
				color = scheme.Palette.c;
			}
			else if (active)
			{
				color = scheme.Palette.b;
			}
			using (Pen pen2 = new Pen(color, (float)width))
			{
				graphics.DrawLine(pen2, bounds.X + inset, bounds.Bottom - 1, bounds.Width - inset * 2, bounds.Bottom - 1);
			}
		}
		/// <summary>
		/// Returns at once for empty or negative bounds. An outlined appearance fills with its
		/// brush (nothing when the brush is null), rounded when asked; a solid one fills with
		/// SolidColor; otherwise a linear gradient at the given angle uses the appearance's colors
		/// and offsets, followed by a border unless BorderColor is Empty or Transparent.
		/// </summary>
		public static void PaintBackground(Graphics graphics, Rectangle bounds, ButtonStyleBase.ButtonAppearance appearance, bool pressed, bool rounded = false, int angle = 90)
		{
			if (bounds.Height <= 0 || bounds.Width <= 0)
			{
				return;
			}
			if (appearance.HasOutline)
			{
				Brush brush = appearance.Outline.b(bounds);
				if (brush == null)
				{
					return;
				}
				if (rounded)
				{
					using (GraphicsPath graphicsPath = DrawUtil.CreatePath((Corners)1, false, bounds))
					{
						graphics.FillPath(brush, graphicsPath);
					}
					return;
				}
				graphics.FillRectangle(brush, bounds);
				return;
			}
			else
			{
				if (appearance.IsSolid)
				{
					using (SolidBrush solidBrush = new SolidBrush(appearance.SolidColor))
					{
						graphics.FillRectangle(solidBrush, bounds);
					}
					return;
				}
				ColorBlend colorBlend = new ColorBlend(appearance.GradientColors.Length);
				colorBlend.Colors = appearance.GradientColors;
				colorBlend.Positions = appearance.GradientOffsets;
				// The two Empty end colors are placeholders, since InterpolationColors replaces
				// them with the blend.
				using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(bounds, Color.Empty, Color.Empty, (float)angle))
				{
					linearGradientBrush.InterpolationColors = colorBlend;
					graphics.FillRectangle(linearGradientBrush, bounds);
				}
				if (appearance.BorderColor != Color.Empty && appearance.BorderColor != Color.Transparent)
				{
					bounds.Width--;
					bounds.Height--;
					using (Pen pen = new Pen(appearance.BorderColor))
					{
						// The unpressed border is a full rectangle; the pressed one leaves the top
						// edge open, drawing left, bottom and right sides from one pixel below the
						// top.
						if (!pressed)
						{
							graphics.DrawRectangle(pen, bounds);
						}
						else
						{
							Point[] points = new Point[]
							{
								new Point(bounds.Left, bounds.Top + 1),
								new Point(bounds.Left, bounds.Bottom),
								new Point(bounds.Right, bounds.Bottom),
								new Point(bounds.Right, bounds.Top + 1)
							};
							graphics.DrawLines(pen, points);
						}
					}
				}
				return;
			}
		}
		public static void DrawBorder(Graphics graphics, Rectangle bounds, ButtonStyleBase.ButtonAppearance appearance)
		{
			ControlPaint.DrawBorder(graphics, bounds, appearance.BackColor, ButtonBorderStyle.Solid);
		}
		/// <summary>
		/// Draws a filled triangle whose half-width and height scale with DPI. Example: at 96 DPI
		/// the size is 2, so for bounds (0, 0, 16, 20) y is (20 − 2) / 2 − 1 = 8 and the points are
		/// (6, 8), (10, 8), (8, 10); at 144 DPI the size is 3. When highlighted, (int)scale lines
		/// in HighlightColor trace the two lower edges one pixel lower each.
		/// </summary>
		public static void DrawDownArrow(Graphics graphics, Rectangle bounds, ButtonStyleBase.ButtonAppearance appearance, bool highlighted)
		{
			float scale = graphics.DpiY / 96f;
			int arrowSize = (int)(2f * scale);
			int y = bounds.Top + (bounds.Height - arrowSize) / 2 - 1;
			int centerX = bounds.Left + bounds.Width / 2;
			Point point = new Point(centerX - arrowSize, y);
			Point point2 = new Point(centerX + arrowSize, y);
			Point point3 = new Point(centerX, y + arrowSize);
			Point[] points = new Point[]
			{
				point,
				point2,
				point3
			};
			using (SolidBrush solidBrush = new SolidBrush(appearance.ForeColor))
			{
				graphics.FillPolygon(solidBrush, points);
			}
			using (Pen pen = new Pen(appearance.ForeColor))
			{
				graphics.DrawPolygon(pen, points);
			}
			if (highlighted)
			{
				int lineCount = (int)scale;
				for (int i = 1; i <= lineCount; i++)
				{
					using (Pen pen2 = new Pen(appearance.HighlightColor))
					{
						graphics.DrawLine(pen2, new Point(point.X, point.Y + i), new Point(point3.X, point3.Y + i));
						graphics.DrawLine(pen2, new Point(point2.X, point2.Y + i), new Point(point3.X, point3.Y + i));
					}
				}
			}
		}
		/// <summary>
		/// Same sizing as DrawDownArrow with the tip at the top; the highlight draws (int)scale
		/// lines under the base.
		/// </summary>
		public static void DrawUpArrow(Graphics graphics, Rectangle bounds, ButtonStyleBase.ButtonAppearance appearance, bool highlighted)
		{
			float scale = graphics.DpiY / 96f;
			int arrowSize = (int)(2f * scale);
			int top = bounds.Top + (bounds.Height - arrowSize) / 2 - 1;
			int centerX = bounds.Left + bounds.Width / 2;
			Point point = new Point(centerX - arrowSize, top + arrowSize);
			Point point2 = new Point(centerX + arrowSize, top + arrowSize);
			Point point3 = new Point(centerX, top);
			Point[] points = new Point[]
			{
				point,
				point2,
				point3
			};
			using (SolidBrush solidBrush = new SolidBrush(appearance.ForeColor))
			{
				graphics.FillPolygon(solidBrush, points);
			}
			using (Pen pen = new Pen(appearance.ForeColor))
			{
				graphics.DrawPolygon(pen, points);
			}
			if (highlighted)
			{
				int lineCount = (int)scale;
				for (int i = 1; i <= lineCount; i++)
				{
					using (Pen pen2 = new Pen(appearance.HighlightColor))
					{
						graphics.DrawLine(pen2, new Point(point.X, point.Y + i), new Point(point2.X, point2.Y + i));
					}
				}
			}
		}
		/// <summary>
		/// Rasterises the regions pixel by pixel into a size×size bitmap: shadow pixels first, then
		/// glyph pixels over them, so the glyph wins where they overlap. The bitmap is drawn
		/// unscaled with its corner three pixels up-left of the bounds' center.
		/// </summary>
		private static void DrawGlyphBitmap(Graphics graphics, Rectangle bounds, int size, Color color, Color shadowColor, Region glyph, Region shadow)
		{
			using (Bitmap bitmap = new Bitmap(size, size, graphics))
			{
				for (int x = 0; x < size; x++)
				{
					for (int y = 0; y < size; y++)
					{
						if (shadow.IsVisible((float)x, (float)y))
						{
							bitmap.SetPixel(x, y, shadowColor);
						}
						if (glyph.IsVisible((float)x, (float)y))
						{
							bitmap.SetPixel(x, y, color);
						}
					}
				}
				graphics.DrawImageUnscaled(bitmap, bounds.Left + bounds.Width / 2 - 3, bounds.Top + bounds.Height / 2 - 3);
			}
		}
		/// <summary>
		/// Builds a 6×6 plus sign from two 2-pixel bars; when highlighted, the same shape shifted
		/// one pixel right and down is drawn beneath as a shadow.
		/// </summary>
		public static void DrawDropDownGlyph(Graphics graphics, Rectangle bounds, ButtonStyleBase.ButtonAppearance appearance, bool highlighted)
		{
			int size = 8;
			Region glyph = new Region();
			Region shadow = new Region();
			glyph.MakeEmpty();
			shadow.MakeEmpty();
			glyph.Union(new Rectangle(0, 2, 6, 2));
			glyph.Union(new Rectangle(2, 0, 2, 6));
			if (highlighted)
			{
				shadow.Union(new Rectangle(1, 3, 6, 2));
				shadow.Union(new Rectangle(3, 1, 2, 6));
			}
			OfficeRenderers.ThemeDrawing.DrawGlyphBitmap(graphics, bounds, size, appearance.ForeColor, appearance.HighlightColor, glyph, shadow);
		}
		/// <summary>
		/// Builds only the horizontal 6×2 bar, with the same one-pixel shadow when highlighted.
		/// </summary>
		public static void DrawSimpleGlyph(Graphics graphics, Rectangle bounds, ButtonStyleBase.ButtonAppearance appearance, bool highlighted)
		{
			int size = 8;
			Region glyph = new Region();
			Region shadow = new Region();
			glyph.MakeEmpty();
			shadow.MakeEmpty();
			glyph.Union(new Rectangle(0, 2, 6, 2));
			if (highlighted)
			{
				shadow.Union(new Rectangle(1, 3, 6, 2));
			}
			OfficeRenderers.ThemeDrawing.DrawGlyphBitmap(graphics, bounds, size, appearance.ForeColor, appearance.HighlightColor, glyph, shadow);
		}
		/// <summary>
		/// With no Graphics it returns the cached font or SystemFonts.MenuFont. Otherwise it reuses
		/// the cache when the size matches, else clears it and steps down from the caption font
		/// size in 0.5-point steps until "..." fits in both directions, disposing each font that
		/// does not fit. Example: a caption size of 9 tries 9, 8.5, 8 and so on; if nothing fits
		/// above 2 points, MenuFont is returned and nothing is cached.
		/// </summary>
		private static Font GetEllipsisFont(Graphics graphics, Size size)
		{
			if (graphics == null)
			{
				if (OfficeRenderers.ThemeDrawing.ellipsisFont != null)
				{
					return OfficeRenderers.ThemeDrawing.ellipsisFont;
				}
				return SystemFonts.MenuFont;
			}
			else
			{
				if (size.Equals(OfficeRenderers.ThemeDrawing.ellipsisFontSize) && OfficeRenderers.ThemeDrawing.ellipsisFont != null)
				{
					return OfficeRenderers.ThemeDrawing.ellipsisFont;
				}
				OfficeRenderers.ThemeDrawing.ellipsisFont = null;
				for (float fontSize = SystemFonts.CaptionFont.Size; fontSize > 2f; fontSize -= 0.5f)
				{
					Font font = new Font(SystemFonts.MenuFont.FontFamily, fontSize);
					SizeF sizeF = graphics.MeasureString(OfficeRenderers.ThemeDrawing.Ellipsis, font);
					if (sizeF.Height <= (float)size.Height && sizeF.Width <= (float)size.Width)
					{
						OfficeRenderers.ThemeDrawing.ellipsisFont = font;
						OfficeRenderers.ThemeDrawing.ellipsisFontSize = size;
						break;
					}
					font.Dispose();
				}
				Font result;
				if (OfficeRenderers.ThemeDrawing.ellipsisFont != null)
				{
					result = OfficeRenderers.ThemeDrawing.ellipsisFont;
				}
				else
				{
					result = SystemFonts.MenuFont;
				}
				return result;
			}
		}
		/// <summary>
		/// The ellipsis is centered horizontally and aligned to the bottom of the bounds, without
		/// wrapping or clipping.
		/// </summary>
		public static void DrawEllipsis(Graphics graphics, Rectangle bounds, ButtonStyleBase.ButtonAppearance appearance, bool highlighted)
		{
			using (SolidBrush solidBrush = new SolidBrush(appearance.ForeColor))
			{
				using (StringFormat stringFormat = new StringFormat())
				{
					stringFormat.LineAlignment = StringAlignment.Far;
					stringFormat.Alignment = StringAlignment.Center;
					stringFormat.FormatFlags = (StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
					Font font = OfficeRenderers.ThemeDrawing.GetEllipsisFont(graphics, bounds.Size);
					graphics.DrawString(OfficeRenderers.ThemeDrawing.Ellipsis, font, solidBrush, bounds, stringFormat);
				}
			}
		}
		public static void DrawTintedImage(Graphics graphics, Image image, Rectangle bounds, Color transparentColor, bool enabled, bool highlighted)
		{
			BorderMetrics.d(graphics, image, bounds, transparentColor, enabled, highlighted);
		}

		private static string Ellipsis = "...";

		/// <summary>
		/// Bit flags combined by the renderers and decoded by GetPaintState; Base marks the active
		/// or themed path and changes how the other flags map.
		/// </summary>
		[Flags]
		public enum StateFlags
		{
			None = 0,
			Pressed = 1,
			Checked = 2,
			Hot = 4,
			Enabled = 8,
			Base = 0x10
		}
	}
}
