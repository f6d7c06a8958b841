/*
 * Styles and paints a family of WinForms controls from one color descriptor held by each renderer.
 * Base owns that descriptor and swaps it in SetVisualStyle or SetThemeDescriptor. Each nested
 * renderer overrides three members: UpdateProperties pushes descriptor values onto a control,
 * PropertyHasStyleValue tells whether a value equals the styled one, and StyledProperties lists
 * the names it covers. Painting methods build a DrawUtil.ButtonState flag set from the control's
 * state, DrawUtil.GetBtnState turns it into a descriptor button state, and DrawUtil paints with
 * the colors the descriptor returns for it. Swapping the descriptor does not touch any control;
 * property values change only when UpdateProperties runs again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.Collections.Generic;
using C1.Win.GaldaZo; 

namespace C1.Win.GaldaZo {
	/// <summary>
	/// Groups the renderers and holds no state of its own; each nested renderer carries its own
	/// descriptor through Base.
	/// </summary>
	internal class VsrOffice2007 {
		/// <summary>
		/// Shared root of the renderers: it owns the descriptor field and the property-name
		/// helpers. By default it styles no property and its update and reset do nothing.
		/// </summary>
		internal class Base : IVisualStyleRenderer {
			/// <summary>
			/// Starts each renderer on the Blue2007 descriptor, so VisualStyle reports that
			/// descriptor's style until SetVisualStyle or SetThemeDescriptor replaces it.
			/// </summary>
			VsdOffice2007 _vsd = VsdOffice2007.Blue2007;
			/// <summary>
			/// Read from the descriptor, not stored, so after SetThemeDescriptor it reports
			/// whatever style the theme descriptor carries.
			/// </summary>
			public VisualStyle VisualStyle { get { return Vsd.VisualStyle; } }

			/// <summary>
			/// Null means no property is styled; IsStyledProperty treats null as an empty list.
			/// </summary>
			public virtual string[] StyledProperties { get { return null; } }

			public virtual void UpdateProperties(object target) {}

			public virtual void ResetProperties(object target) {}

			/// <summary>
			/// Linear, case-sensitive ordinal search of the list. Overrides build a new array on
			/// every get, so each call allocates. Example: for TextBox, "BorderColor" returns true
			/// and "bordercolor" returns false.
			/// </summary>
			public bool IsStyledProperty(string propName) {
				if (StyledProperties != null)
					foreach (string s in StyledProperties) if (s == propName) return true;
				return false;
			}

			/// <summary>
			/// The base answer is false for every name, so a renderer that does not override it
			/// never reports a value as matching its style.
			/// </summary>
			public virtual bool PropertyHasStyleValue(object target, string name, object value) { return false; }

			#region VisualStyleRenderer

			/// <summary>
			/// Does nothing. A theme change reaches the renderer only through SetThemeDescriptor or
			/// SetVisualStyle.
			/// </summary>
			public void ThemeChanged() {}

			/// <summary>
			/// Subclasses read every color, font and size through this property, so they always see
			/// the descriptor that is current at the time of the call.
			/// </summary>
			protected VsdOffice2007 Vsd { get { return _vsd; } }

			/// <summary>
			/// Replaces the descriptor with a VsdTheme built from the argument; Themed then depends
			/// on the _themeDescriptor held by that new object.
			/// </summary>
			public void SetThemeDescriptor(ThemeDescriptor themeDescriptor) {
				_vsd = new VsdTheme(themeDescriptor);
			}

			/// <summary>
			/// True when the current descriptor holds a theme descriptor. It reads the descriptor's
			/// field directly.
			/// </summary>
			public bool Themed { get { return _vsd._themeDescriptor != null; } }

			#endregion

			/// <summary>
			/// Does nothing when the requested style equals the one the current descriptor reports,
			/// so a matching request keeps the current descriptor, themed or not. Values outside
			/// the six cases below, such as Custom, also leave the descriptor unchanged.
			/// </summary>
			public void SetVisualStyle(VisualStyle visualStyle) {
				if (visualStyle != VisualStyle) {
					// Each case picks a static descriptor from VsdOffice2007. Custom colors set
					// earlier through the TextBox setters went to the previous descriptor object.
					switch (visualStyle) {
					case VisualStyle.Office2007Blue:
							_vsd = VsdOffice2007.Blue2007;
							break;
					case VisualStyle.Office2007Silver:
							_vsd = VsdOffice2007.Silver2007;
							break;
					case VisualStyle.Office2007Black:
							_vsd = VsdOffice2007.Black2007;
							break;
					case VisualStyle.Office2010Blue:
							_vsd = VsdOffice2007.Blue2010;
							break;
					case VisualStyle.Office2010Silver:
							_vsd = VsdOffice2007.Silver2010;
							break;
					case VisualStyle.Office2010Black:
							_vsd = VsdOffice2007.Black2010;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Styles text boxes. Colors come from the descriptor's TxtColors for the state that
		/// DrawUtil.GetTxtState derives. Hot tracks focus and the last box the mouse entered, and
		/// every mouse and focus event re-runs UpdateProperties so the colors follow the state.
		/// </summary>
		internal class TextBox : Base,  IVsrTextBox {
			/// <summary>
			/// Holds a single box, so when this renderer serves several boxes only the most
			/// recently entered one counts as hovered. MouseLeave clears it.
			/// </summary>
			C1TextBox s_mouseEnteredTextBox;

			#region IVSRTextbox

			/// <summary>
			/// These three setters forward to the descriptor that is current at call time; the
			/// renderer stores none of the colors itself.
			/// </summary>
			public void SetCustomBackColor(Color color) { Vsd.SetCustomBackColor(color); }
			public void SetCustomForeColor(Color color) { Vsd.SetCustomForeColor(color); }
			public void SetCustomDisabledForeColor(Color color) { Vsd.SetCustomDisabledForeColor(color); }

			/// <summary>
			/// Hot rules in order: null is never hot and focus always is. A box whose form is not
			/// the active form is not hot even under the mouse; otherwise it is hot only if it was
			/// the last box entered. Example: an unfocused box under the mouse on an inactive form
			/// returns false.
			/// </summary>
			protected virtual bool IsHot(C1TextBox tbox) {
				if (tbox == null)
					return false;
				else if (tbox.Focused)
					return true;
				else if (tbox.FindForm() != Form.ActiveForm)
					return false;
				else
					return (tbox == s_mouseEnteredTextBox);
			}

			/// <summary>
			/// The defaults come from the Active text state, so they match the hot look. The
			/// disabled foreground comes from the Disabled state.
			/// </summary>
			Color IVsrTextBox.DefaultBackground { get { return Vsd.GetTxtColors(VsdOffice2007.TxtState.Active).Background; } }
			Color IVsrTextBox.DefaultForeground { get { return Vsd.GetTxtColors(VsdOffice2007.TxtState.Active).Foreground; } }
			Color IVsrTextBox.DefaultDisabledForeground { get { return Vsd.GetTxtColors(VsdOffice2007.TxtState.Disabled).Foreground; } }
			Color IVsrTextBox.DefaultBorderColor { get { return Vsd.GetTxtColors(VsdOffice2007.TxtState.Active).Border; } }

			#region VisualStyleRenderer

			/// <summary>
			/// Skips styling for a Custom box that does not use a theme, leaving the user's colors
			/// untouched. Otherwise it derives the state from enabled, read-only and hot, in that
			/// priority, and pushes the border style and four colors through VsrHelper. The
			/// disabled foreground always comes from the Disabled state, whatever the current state
			/// is.
			/// </summary>
			public override void UpdateProperties(object target) {
				C1TextBox tbox = (C1TextBox)target;
				// The interface cast throws InvalidCastException if the box does not implement the
				// theme interface; the cast above throws the same way for a target that is not a
				// C1TextBox.
				if (tbox.VisualStyle == VisualStyle.Custom && !((C1.Win.C1Themes.Shared.IC1ThemeControlEx)tbox).UseTheme)
					return;
				bool hot = IsHot(tbox);
				// Example: an enabled, editable, focused box gives Active. The same box made
				// read-only gives Readonly even while hot.
				VsdOffice2007.TxtState txtState = DrawUtil.GetTxtState(tbox, hot);
				VsdOffice2007.TxtColors tc = Vsd.GetTxtColors(txtState);
				VsdOffice2007.TxtColors tcDisabled = Vsd.GetTxtColors(VsdOffice2007.TxtState.Disabled);
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BorderStyle", BorderStyle.FixedSingle),
					new VsrHelper.NameValue("BackColor", tc.Background),
					new VsrHelper.NameValue("ForeColor", tc.Foreground),
					new VsrHelper.NameValue("BorderColor", tc.Border),
					new VsrHelper.NameValue("DisabledForeColor", tcDisabled.Foreground)
					);
			}

			/// <summary>
			/// Must list the same names that UpdateProperties writes and PropertyHasStyleValue
			/// recognises; IsStyledProperty reports any name missing here as not styled.
			/// </summary>
			public override string[] StyledProperties { get {
				return new string[] { "BorderStyle", "ForeColor", "BackColor", "DisabledForeColor", "BorderColor"};
			}}


			/// <summary>
			/// Compares with the colors for the box's current state, so one color can count as
			/// styled while the box is hot and not after it cools. The value must already have the
			/// property's type, or the unboxing cast throws. Unknown names fall through to false.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value) {
				C1TextBox tbox = (C1TextBox)target;
				switch (name) {
					case "BorderStyle":			return (BorderStyle)value == BorderStyle.FixedSingle;
					case "ForeColor":
					case "BackColor":
					case "BorderColor":
						// Hot is recomputed on each call because focus and mouse state may have
						// changed since the last UpdateProperties.
						bool hot = IsHot(tbox);
						VsdOffice2007.TxtColors tc = Vsd.GetTxtColors(DrawUtil.GetTxtState(tbox, hot));
						if (name == "ForeColor") 	return (Color)value == tc.Foreground;
						if (name == "BackColor") 	return (Color)value == tc.Background;
						if (name == "BorderColor") 	return (Color)value == tc.Border;
						// Ends the switch section as C# requires; each of the three names returns
						// before reaching it.
						break;
					case "DisabledForeColor":
						VsdOffice2007.TxtColors tcDisabled = Vsd.GetTxtColors(VsdOffice2007.TxtState.Disabled);
						return (Color)value == tcDisabled.Foreground;
				}
				return false;
			}
			#endregion

			#region IVsrTextbox
			public bool CanDrawBorder(C1TextBox tbox) { return true; }

			/// <summary>
			/// Uses the box's own BorderColor property, which UpdateProperties set from the
			/// descriptor, not the descriptor itself. Fixed3D draws the system 3D border and None
			/// draws nothing.
			/// </summary>
			public void DrawBorder(C1TextBox tbox, Graphics g, Rectangle rect) {
				Color color = tbox.BorderColor;
				if (tbox.BorderStyle == BorderStyle.FixedSingle)
					ControlPaint.DrawBorder(g, rect, color, ButtonBorderStyle.Solid);
				else if (tbox.BorderStyle == BorderStyle.Fixed3D)
					ControlPaint.DrawBorder3D(g, rect);
			}

			/// <summary>
			/// The hovered box is recorded or cleared before restyling, because UpdateProperties
			/// reads s_mouseEnteredTextBox through IsHot.
			/// </summary>
			public void MouseEnter(C1TextBox tbox) { s_mouseEnteredTextBox = tbox; UpdateProperties(tbox); }
			public void MouseLeave(C1TextBox tbox) { s_mouseEnteredTextBox = null; UpdateProperties(tbox); }
			/// <summary>
			/// Focus changes only restyle; IsHot reads Focused directly.
			/// </summary>
			public void FocusEnter(C1TextBox tbox) { UpdateProperties(tbox); }
			public void FocusLeave(C1TextBox tbox) { UpdateProperties(tbox); }
			public bool IsStyledDisabledColor { get { return true; } }

			/// <summary>
			/// Sets a zero result on every message passed in and returns true.
			/// </summary>
			public bool OnWmEnable(C1TextBox tbox, ref System.Windows.Forms.Message m) {
				m.Result = IntPtr.Zero;
				return true;
			}
			#endregion
			#endregion
		}

		/// <summary>
		/// Adds painting for up to five buttons to text-box styling: spin up, spin down, drop-down,
		/// modal and custom. An open drop-down counts as hot.
		/// </summary>
		internal class DropDownControl : TextBox , IVsrDropDownControl {
			#region Internal types ------------------------------------------------
			/// <summary>
			/// Names the button a rectangle belongs to. None stands for no button, and DrawButtons
			/// skips it.
			/// </summary>
			public enum DropDownButton {
				None,		// not in button
				SpinUp,
				SpinDown,
				DropDown,
				Modal,
				Custom,
			}

			/// <summary>
			/// Pairs each button with its rectangle so DrawButtons can paint in two passes without
			/// asking the control again.
			/// </summary>
			private struct BtnDesc {
				public DropDownButton Btn;
				public Rectangle Rc;
				public BtnDesc(DropDownButton btn, Rectangle rc) {Btn = btn; Rc = rc;}
			}

			#endregion

			/// <summary>
			/// An open drop-down keeps the whole control hot after focus and mouse have left. The
			/// cast throws if a plain C1TextBox reaches this renderer.
			/// </summary>
			protected override bool IsHot(C1TextBox tbox) {
				return base.IsHot(tbox) || ((C1DropDownControl)tbox).DroppedDown;
			}

			#region VSR ToggleableButtons

			public bool CanDrawButtons {get{return true;} }

			public bool RedrawButtonsOnDropDownClosed {get{return true;} }

			/// <summary>
			/// Collects the visible buttons in a fixed order and remembers one highlighted button.
			/// It paints all the others first and the highlighted one last, so that button's outer
			/// border, drawn one pixel outside its rectangle, is not painted over by a neighbour.
			/// When several buttons report hover or push, the later one in the order wins, and an
			/// open drop-down highlights the drop-down button.
			/// </summary>
			public void DrawButtons(C1DropDownControl c1dd, Graphics g , Rectangle upBtnRc, Rectangle downBtnRc, Rectangle comboBtnRc, Rectangle modalBtnRc, Rectangle customBtnRc) {
				List<BtnDesc> btnDescs = new List<BtnDesc>();
				DropDownButton hiBtn = DropDownButton.None;

				if (c1dd.ShowUpDownButtons) {
					btnDescs.Add(new BtnDesc(DropDownButton.SpinUp, upBtnRc));
					if (c1dd.TestButtonStateAny(ButtonStateFlags.UpHovered | ButtonStateFlags.UpPushed))
						hiBtn = DropDownButton.SpinUp;
					btnDescs.Add(new BtnDesc(DropDownButton.SpinDown, downBtnRc));
					if (c1dd.TestButtonStateAny(ButtonStateFlags.DownHovered | ButtonStateFlags.DownPushed))
						hiBtn = DropDownButton.SpinDown;
				}
				if (c1dd.ShowDropDownButton) {
					btnDescs.Add(new BtnDesc(DropDownButton.DropDown, comboBtnRc));
					if (c1dd.TestButtonStateAny(ButtonStateFlags.ComboHovered | ButtonStateFlags.ComboPushed) || c1dd.DroppedDown)
						hiBtn = DropDownButton.DropDown;
				}
				if (c1dd.ShowModalButton) {
					btnDescs.Add(new BtnDesc(DropDownButton.Modal, modalBtnRc));
					if (c1dd.TestButtonStateAny(ButtonStateFlags.ModalHovered | ButtonStateFlags.ModalPushed))
						hiBtn = DropDownButton.Modal;
				}
				if (c1dd.ShowCustomButton) {
					btnDescs.Add(new BtnDesc(DropDownButton.Custom, customBtnRc));
					if (c1dd.TestButtonStateAny(ButtonStateFlags.CustomHovered | ButtonStateFlags.CustomPushed))
						hiBtn = DropDownButton.Custom;
				}

				// First pass: every visible button except the highlighted one. When hiBtn is None
				// this pass paints them all.
				foreach (BtnDesc bd in btnDescs) {
					if (bd.Btn == DropDownButton.None || bd.Btn == hiBtn)
						continue;
					DrawButton(c1dd, bd.Btn, g, bd.Rc);
				}
				// Second pass: paints only the highlighted button, at most once. Nothing is drawn
				// when hiBtn is None.
				foreach (BtnDesc bd in btnDescs) {
					if (bd.Btn == DropDownButton.None || bd.Btn != hiBtn)
						continue;
					DrawButton(c1dd, bd.Btn, g, bd.Rc);
					break;
				}
			}

			/// <summary>
			/// Spacing in pixels between buttons, reported to the control.
			/// </summary>
			public int InterButtonGap {get{return 1;} }

			/// <summary>
			/// Returns the image the user set for a button, or null when none is set or for None. A
			/// null result makes DrawButton draw a glyph instead.
			/// </summary>
			internal static Image GetButtonImage(C1DropDownControl c1dd, DropDownButton btn) {
				switch (btn) {
					case DropDownButton.SpinUp:			return c1dd.ButtonImages.UpImage;
					case DropDownButton.SpinDown:		return c1dd.ButtonImages.DownImage;
					case DropDownButton.DropDown:		return c1dd.ButtonImages.DropImage;
					case DropDownButton.Modal:			return c1dd.ButtonImages.ModalImage;
					case DropDownButton.Custom:			return c1dd.ButtonImages.CustomImage;
				}
				return null;
			}

			/// <summary>
			/// Paints one button: derives its state and gets Subdued-flavor colors, optionally
			/// clears its area, and paints the background. It then draws an image or glyph, and
			/// finally an outer border when the control is hot or the colors come from a theme
			/// brush. Hot belongs to the whole control, not the button, so when the control is hot
			/// every button gets glyph shadows and the border check.
			/// </summary>
			void DrawButton(C1DropDownControl c1dd, DropDownButton btn, Graphics g, Rectangle rc) {
				bool hot = IsHot(c1dd);
				DrawUtil.ButtonState buttonState = GetButtonState(btn, c1dd.ButtonStateFlags, c1dd.Enabled, hot, c1dd.DroppedDown);
				// Subdued flavor; the toolbar and StyledButton painters ask for Bright instead.
				VsdOffice2007.BtnColors btnColors = Vsd.GetBtnColors(DrawUtil.GetBtnState(buttonState), VsdOffice2007.BtnFlavor.Subdued);
				// For Custom style while the control is not hot, fills the button area grown by
				// one pixel each way and clipped to the client area inside the border, using the
				// Inactive text background. Example: a 100x20 control whose border size is 1x1 and
				// a button at (80,2,16,16) give a grown rectangle of (79,1,18,18) and a drawable
				// area of (1,1,98,18), so (79,1,18,18) is filled.
				if (c1dd.VisualStyle == VisualStyle.Custom && !hot) {
					Rectangle rcInFill = rc;
					rcInFill.Inflate(1, 1);	// for upbtn and dnbtn, we must also draw in the center; desirable for comboBox buttons as well.
					Size s = C1.Win.GaldaZo.DrawUtil.GetBorderSize(c1dd.BorderStyle);
					Rectangle rcDraw = new Rectangle(s.Width, s.Height, c1dd.Width - s.Width*2, c1dd.Height - s.Height*2);
					rcInFill.Intersect(rcDraw);
					Color c = Vsd.GetTxtColors(VsdOffice2007.TxtState.Inactive).Background;
					using (SolidBrush br = new SolidBrush(c)) {
						g.FillRectangle(br, rcInFill);
					}
				}
				// The pressed flag, set by ComboPushed or by an open drop-down, selects the
				// pressed shape of the inner border.
				DrawUtil.DrawButtonBackground(g, rc, btnColors, (buttonState & DrawUtil.ButtonState.Pressed) != 0);
				// Fallback order: the image first. Next comes a down arrow for the drop-down
				// button, or for spin-down when alignment is not Default, and an up arrow likewise
				// for spin-up. Then dots for modal, and plus or minus for spin buttons with
				// Default alignment. A custom button without an image gets no glyph.
				Image img = GetButtonImage(c1dd, btn);
				if (img != null) {
					DrawUtil.DrawImage(g, img, rc, c1dd.ImageTransparentColor, c1dd.Enabled, false);
				} else if (btn == DropDownButton.DropDown || (btn == DropDownButton.SpinDown && c1dd.UpDownButtonAlignment != UpDownButtonAlignment.Default)) {
					DrawUtil.DrawDownArrow(g, rc, btnColors, hot);
				} else if (btn == DropDownButton.SpinUp && c1dd.UpDownButtonAlignment != UpDownButtonAlignment.Default) {
					DrawUtil.DrawUpArrow(g, rc, btnColors, hot);
				} else if (btn == DropDownButton.Modal) {
					DrawUtil.DrawModalDots(g, rc, btnColors, hot);
				} else if (btn == DropDownButton.SpinUp && c1dd.UpDownButtonAlignment == UpDownButtonAlignment.Default) {
					DrawUtil.DrawPlus(g, rc, btnColors, hot);
				} else if (btn == DropDownButton.SpinDown && c1dd.UpDownButtonAlignment == UpDownButtonAlignment.Default) {
					DrawUtil.DrawMinus(g, rc, btnColors, hot);
				}
				// Even when hot, DrawButtonOuterBorder still skips a button whose state is exactly
				// Enabled.
				if (hot || btnColors.ThemeBackground)
					DrawButtonOuterBorder(g, rc, btnColors, buttonState);
			}
			/// <summary>
			/// Draws only when the state is anything other than exactly Enabled, or when the colors
			/// are theme-driven. Example: an enabled, hot control with this button not hovered
			/// gives Active|Enabled, which is not Enabled alone, so the border is drawn.
			/// </summary>
			void DrawButtonOuterBorder(Graphics g, Rectangle rc, VsdOffice2007.BtnColors btnColors, DrawUtil.ButtonState buttonState) {
				if (buttonState != DrawUtil.ButtonState.Enabled || btnColors.ThemeBackground) {
					// Grown by one pixel each way so the border sits just outside the background
					// painted on rc.
					rc.Inflate(1, 1);
					DrawUtil.DrawButtonBorder(g, rc, btnColors);
				}
			}

			#endregion

			/// <summary>
			/// Adds Active when the control is hot and Enabled when it is enabled, then Pressed, or
			/// else Hover, from this button's own flags, so the two are never both set. The
			/// drop-down button also counts as pressed while dropped down. Example: enabled, hot,
			/// ComboHovered only gives Active|Enabled|Hover, which GetBtnState maps to ActiveHover.
			/// Without hot the Active bit is missing, so GetBtnState maps hover and press to
			/// Inactive.
			/// </summary>
			internal DrawUtil.ButtonState GetButtonState(DropDownButton btn, ButtonStateFlags flags, bool enabled, bool hot,
				bool droppedDown) {
				DrawUtil.ButtonState btnState =  hot ? DrawUtil.ButtonState.Active : DrawUtil.ButtonState.Default;
				if (enabled) btnState |= DrawUtil.ButtonState.Enabled;
				switch (btn) {
					case DropDownButton.SpinUp:
						if ((flags & ButtonStateFlags.UpPushed) != 0)
							btnState |= DrawUtil.ButtonState.Pressed;
						else if ((flags & ButtonStateFlags.UpHovered) != 0)
							btnState |= DrawUtil.ButtonState.Hover;
						break;
					case DropDownButton.SpinDown:
						if ((flags & ButtonStateFlags.DownPushed) != 0)
							btnState |= DrawUtil.ButtonState.Pressed;
						else if ((flags & ButtonStateFlags.DownHovered) != 0)
							btnState |= DrawUtil.ButtonState.Hover;
						break;
					case DropDownButton.DropDown:
						if ((flags & ButtonStateFlags.ComboPushed) != 0 || droppedDown)
							btnState |= DrawUtil.ButtonState.Pressed;
						else if ((flags & ButtonStateFlags.ComboHovered) != 0)
							btnState |= DrawUtil.ButtonState.Hover;
						break;
					case DropDownButton.Modal:
						if ((flags & ButtonStateFlags.ModalPushed) != 0)
							btnState |= DrawUtil.ButtonState.Pressed;
						else if ((flags & ButtonStateFlags.ModalHovered) != 0)
							btnState |= DrawUtil.ButtonState.Hover;
						break;
					case DropDownButton.Custom:
						if ((flags & ButtonStateFlags.CustomPushed) != 0)
							btnState |= DrawUtil.ButtonState.Pressed;
						else if ((flags & ButtonStateFlags.CustomHovered) != 0)
							btnState |= DrawUtil.ButtonState.Hover;
						break;
				}
				return btnState;
			}
		}

		/// <summary>
		/// Clears navigator styling: no border, no hover coloring, and empty back and fore colors.
		/// It draws no border of its own.
		/// </summary>
		internal class DbNavigator : Base, IVsrDbNavigator {

			#region VisualStyleRenderer
			public override void UpdateProperties(object target) {
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BorderStyle", BorderStyle.None),
					new VsrHelper.NameValue("ColorWhenHover", false),
					new VsrHelper.NameValue("BackColor", Color.Empty),
					new VsrHelper.NameValue("ForeColor", Color.Empty)
					);
			}

			public override string[] StyledProperties { get {
				return new string[] { "BorderStyle", "ColorWhenHover", "BackColor", "ForeColor"};
			}}

			/// <summary>
			/// For BackColor and ForeColor the value argument is ignored; the control's current
			/// colors are compared with SystemColors.Control and SystemColors.ControlText.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value) {
				switch (name) {
				case "BorderStyle" :return (BorderStyle)value == BorderStyle.None;
				case "ColorWhenHover" :return (bool)value == false;
				case "BackColor" :	return ((C1DbNavigator)target).BackColor == System.Drawing.SystemColors.Control;
				case "ForeColor" :	return ((C1DbNavigator)target).ForeColor == System.Drawing.SystemColors.ControlText;
				}
				return false;
			}
			#endregion

			#region IVsrDbNavigator
			public void DrawBorder(C1DbNavigator dbnav) {}

			/// <summary>
			/// Four pixels left and right; the top and bottom entries are int.MaxValue rather than
			/// a pixel count.
			/// </summary>
			public Padding TextboxPadding { get { return new Padding(4, int.MaxValue, 4, int.MaxValue); } }
			#endregion
		}

		
		/// <summary>
		/// Owner-draws toolbar buttons with Bright-flavor colors. When styling it turns off the
		/// border and UseImageListHi.
		/// </summary>
		internal class Toolbar : Base, IVsrToolBar {

			#region VisualStyleRenderer
			public override void UpdateProperties(object target) {
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BorderStyle", BorderStyle.None),
					new VsrHelper.NameValue("UseImageListHi", false)
					);
			}

			public override string[] StyledProperties { get {
				return new string[] { "BorderStyle", "UseImageListHi"};
			}}

			public override bool PropertyHasStyleValue(object target, string name, object value) {
				switch (name) {
				case "BorderStyle" :return (BorderStyle)value == BorderStyle.None;
				case "UseImageListHi" :return (bool)value == false;
				}
				return false;
			}
			#endregion

			#region IVsrToolBar
			public bool IsOwnerDraw { get { return true; } }

			/// <summary>
			/// One extra pixel reported to the toolbar; DrawButton widens the border rectangle by
			/// the same pixel.
			/// </summary>
			public int AdditionalWidth { get { return 1; } }

			/// <summary>
			/// Active is always set, so GetBtnState yields Disabled, ActivePressed, ActiveHover or
			/// Active, with pressed winning over hover. Paints the inset background, then the text,
			/// then the image from the owner's ImageList, then the outer border around the full
			/// bounds.
			/// </summary>
			public void DrawButton(Graphics g, ToolStripButton btn, bool hot, bool pressed) {
				DrawUtil.ButtonState state = DrawUtil.ButtonState.Active;
				if (btn.Enabled) state |= DrawUtil.ButtonState.Enabled;
				if (hot) state |= DrawUtil.ButtonState.Hover;
				if (pressed) state |= DrawUtil.ButtonState.Pressed;
				VsdOffice2007.BtnColors btnColors= Vsd.GetBtnColors(DrawUtil.GetBtnState(state), VsdOffice2007.BtnFlavor.Bright);
				// The background rectangle is the bounds moved one pixel right and down, one pixel
				// narrower and two shorter. Example: bounds (10,0,24,22) give (11,1,23,20).
				Rectangle rc = btn.Bounds;
				rc.Offset(1, 1);
				rc.Width -= 1;
				rc.Height -= 2;
				DrawUtil.DrawButtonBackground(g, rc, btnColors, pressed);
				// Text and image need the owner's font and ImageList, so a button without an owner
				// gets only background and border.
				if (btn.Owner != null) {
					rc = btn.Bounds;
					// Text made only of whitespace counts as no text.
					string text = btn.Text == null ? string.Empty : btn.Text.Trim();
					if (text.Length > 0) {
						using (SolidBrush sbr = new SolidBrush(btnColors.Text)) {
							using (StringFormat sf = new StringFormat()) {
								sf.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
								sf.Alignment = StringAlignment.Center;
								sf.LineAlignment = StringAlignment.Center;
								SizeF szf = g.MeasureString(text, btn.Owner.Font, PointF.Empty, sf);
								szf.Width += 1;
								szf.Height += 1;
								RectangleF rcf;
								// ImageBeforeText puts the text in a strip at the right edge, the
								// measured width plus 2 wide, and takes that strip out of rc so
								// the image is placed in what is left. Any other relation puts the
								// text in a bottom strip, the measured height plus 4 tall.
								// Example: bounds 60 wide and a measured width of 29 (30 after +1)
								// give a 32-pixel strip at Right-32, leaving 28 pixels for the
								// image.
								if (btn.TextImageRelation == TextImageRelation.ImageBeforeText) {
									rcf = new RectangleF(rc.Right - szf.Width - 2, rc.Y, szf.Width + 2, rc.Height);
									rc.Width -= (int)rcf.Width;
								} else {
									rcf = new RectangleF(rc.X, rc.Bottom - szf.Height - 4, rc.Width, szf.Height + 4);
									rc.Height -= (int)rcf.Height;
								}
								g.DrawString(text, btn.Owner.Font, sbr, rcf, sf);
							}
						}
					} else if (btn.TextAlign == ContentAlignment.MiddleRight) { // if one of the buttons has text, then we need padding on all buttons.
						// Measures one character to get a line height and takes that height plus 4
						// off the bottom of rc, the same strip the texted branch reserves. The
						// loop stops at the first visible item with text; if no visible item has
						// text, rc stays whole.
						foreach (ToolStripButton b in btn.Owner.Items) {
							if (b.Visible && !string.IsNullOrEmpty(b.Text)) {
								using (SolidBrush sbr = new SolidBrush(btnColors.Text)) {
									using (StringFormat sf = new StringFormat()) {
										sf.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
										sf.Alignment = StringAlignment.Center;
										sf.LineAlignment = StringAlignment.Center;
										SizeF szf = g.MeasureString("x", btn.Owner.Font, PointF.Empty, sf);
										szf.Width += 1;
										szf.Height += 1;
										RectangleF rcf = new RectangleF(rc.X, rc.Bottom - szf.Height - 4, rc.Width, szf.Height + 4);
										rc.Height -= (int)rcf.Height;
										break;
									}
								}
							}
						}
					}
					// An ImageIndex below zero means no image. The image is drawn into rc after
					// any text strip was removed, so it stays clear of the text.
					if (btn.Owner.ImageList != null && btn.ImageIndex >= 0) {
						Image img = btn.Owner.ImageList.Images[btn.ImageIndex];
						DrawUtil.DrawImage(g, img, rc, Color.Empty, btn.Enabled, false);
					}
				}
				// The border covers the full bounds widened by one pixel, the same pixel
				// AdditionalWidth reports.
				rc = btn.Bounds;
				rc.Width += 1;
				ControlPaint.DrawBorder(g, rc, btnColors.OuterBorder, ButtonBorderStyle.Solid);

			}
			#endregion
		}

		/// <summary>
		/// Styles labels with fixed values rather than descriptor colors: no border, transparent
		/// back and border, black text.
		/// </summary>
		internal class Label : Base, IVsrLabel {

			#region IVsrLabel

			Color IVsrLabel.DefaultBorderColor { get { return Color.Empty; } }

			public void DrawThemedText(C1Label lbl, Graphics g) { }	// we do not have it.

			#region VisualStyleRenderer

			public override void UpdateProperties(object target) {
				Control ctrl = (Control)target;
				// The values do not depend on the descriptor, so switching visual style leaves
				// label colors unchanged.
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BorderStyle", BorderStyle.None),
					new VsrHelper.NameValue("BackColor", Color.Transparent),
					new VsrHelper.NameValue("ForeColor", Color.Black),
					new VsrHelper.NameValue("BorderColor", Color.Transparent)
					);
			}

			public override string[] StyledProperties { get {
				return new string[] { "BorderStyle", "ForeColor", "BackColor", "BorderColor"};
			}}


			/// <summary>
			/// ForeColor matches only Color.Black, and BackColor and BorderColor only
			/// Color.Transparent. Color equality also compares name and known-color state, so
			/// Color.FromArgb(255,0,0,0) does not equal Color.Black here.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value) {
				switch (name) {
				case "BorderStyle":
					return (BorderStyle)value == BorderStyle.None;
				case "ForeColor":
				case "BackColor":
				case "BorderColor":
					if (name == "ForeColor") 	return (Color)value == Color.Black;
					return (Color)value == Color.Transparent;
				}
				return false;
			}
			#endregion

			#region IVsrLabel

			/// <summary>
			/// Virtual so that CheckBox can make the answer depend on its border style.
			/// </summary>
			public virtual bool CanDrawBorder(Control lbl) { return true; }

			/// <summary>
			/// Draws a solid one-pixel border in BorderColor unless BorderStyle is None; the cast
			/// throws for a control that is not a C1Label.
			/// </summary>
			public virtual void DrawBorder(Control lbl, Graphics g, Rectangle rect) {
				if (((C1Label)lbl).BorderStyle != BorderStyle.None)
					ControlPaint.DrawBorder(g, rect, ((C1Label)lbl).BorderColor, ButtonBorderStyle.Solid);
			}

			public bool IsStyledDisabledColor { get { return true; } }

			public bool OnWmEnable(Control lbl, ref System.Windows.Forms.Message m) {
				m.Result = IntPtr.Zero;
				return true;
			}
			#endregion
			#endregion
		}

		/// <summary>
		/// Copies the descriptor's month-calendar values onto a DateEditMonthCalendar. On reset it
		/// clears only the values that still equal the descriptor's, so user changes survive.
		/// </summary>
		internal class MonthCalendar : Base, IVsrMonthCalendar {
			#region MonthCalendar
			#region VisualStyleRenderer

			/// <summary>
			/// The assignments are wrapped in SuspendAllLayout and ResumeAllLayout so they apply as
			/// one batch. The cast throws for any other target type.
			/// </summary>
			public override void UpdateProperties(object target) {
				DateEditMonthCalendar mc = (DateEditMonthCalendar)target;
				VisualStyleDescriptor.MonthCalendarProps mcProps = Vsd.MonthCalendarProperties;
				mc.SuspendAllLayout();
				mc.BackColor = mcProps.Background;
				mc.ForeColor = mcProps.Foreground;
				mc.TitleFont = mcProps.TitleFont;
				mc.DayNamesFont = mcProps.DayNamesFont;
				// Font has no equality operator, so != compares references: Font is assigned
				// unless it already is the descriptor's very Font object.
				if (mc.Font != mcProps.DaysFont) mc.Font = mcProps.DaysFont;
				mc.LineColor = mcProps.LineColor;
				mc.SelectionBackColor = mcProps.SelectedBackground;
				mc.SelectionForeColor = mcProps.SelectedForeground;
				mc.TitleBackColor = mcProps.TitleBackColor;
				mc.TitleForeColor = mcProps.TitleForeColor;
				mc.TodayBorderColor = mcProps.TodayBorder;
				mc.ArrowColor = mcProps.ArrowColor;
				mc.TrailingForeColor = mcProps.OtherMonthForeground;
				mc.DayNamesColor = mcProps.DayNamesColor;
				mc.TitleHeight = mcProps.TitleHeight;
				mc.DayNameLength = mcProps.DayNameLength;
				mc.DayNamesFont = mcProps.DayNamesFont;
				mc.ResumeAllLayout(false);
			}

			/// <summary>
			/// Each property reverts only while it still equals the descriptor value: colors go to
			/// Color.Empty, title height to 0, and the title and day-name fonts to a new 8-point
			/// Tahoma. The days Font and DayNameLength are left as they are.
			/// </summary>
			public override void ResetProperties(object target) {
				DateEditMonthCalendar mc = (DateEditMonthCalendar)target;
				VisualStyleDescriptor.MonthCalendarProps mcProps = Vsd.MonthCalendarProperties;
				mc.SuspendAllLayout();
				if (mc.BackColor == mcProps.Background) mc.BackColor = Color.Empty;
				if (mc.ForeColor == mcProps.Foreground) mc.ForeColor = Color.Empty;
				// Fonts compare by reference, so a font the user replaced with an equal copy is
				// kept.
				if (mc.TitleFont == mcProps.TitleFont) mc.TitleFont = new Font("Tahoma", 8f);
				if (mc.DayNamesFont == mcProps.DayNamesFont) mc.DayNamesFont = new Font("Tahoma", 8f);
				if (mc.LineColor == mcProps.LineColor) mc.LineColor = Color.Empty;
				if (mc.SelectionBackColor == mcProps.SelectedBackground) mc.SelectionBackColor = Color.Empty;
				if (mc.SelectionForeColor == mcProps.SelectedForeground) mc.SelectionForeColor = Color.Empty;
				if (mc.TitleBackColor == mcProps.TitleBackColor) mc.TitleBackColor = Color.Empty;
				if (mc.TitleForeColor == mcProps.TitleForeColor) mc.TitleForeColor = Color.Empty;
				if (mc.TodayBorderColor == mcProps.TodayBorder) mc.TodayBorderColor = Color.Empty;
				if (mc.ArrowColor == mcProps.ArrowColor) mc.ArrowColor = Color.Empty;
				if (mc.TrailingForeColor == mcProps.OtherMonthForeground) mc.TrailingForeColor = Color.Empty;
				if (mc.DayNamesColor == mcProps.DayNamesColor) mc.DayNamesColor = Color.Empty;
				if (mc.TitleHeight == mcProps.TitleHeight) mc.TitleHeight = 0;
				mc.ResumeAllLayout(false);
			}


			/// <summary>
			/// These Default getters pass on the current descriptor's values. DefaultArrowOnCaption
			/// is always false and DefaultPageByOneMonth always true.
			/// </summary>
			Color IVsrMonthCalendar.DefaultBackground { get { return Vsd.MonthCalendarProperties.Background; } }

			Color IVsrMonthCalendar.DefaultForeground { get { return Vsd.MonthCalendarProperties.Foreground; } }

			Color IVsrMonthCalendar.DefaultTitleBackColor { get { return Vsd.MonthCalendarProperties.TitleBackColor; } }

			Color IVsrMonthCalendar.DefaultTitleForeColor { get { return Vsd.MonthCalendarProperties.TitleForeColor; } }

			Font IVsrMonthCalendar.DefaultTitleFont { get { return Vsd.MonthCalendarProperties.TitleFont; } }

			Font IVsrMonthCalendar.DefaultDayNamesFont { get { return Vsd.MonthCalendarProperties.DayNamesFont; } }

			Font IVsrMonthCalendar.DefaultDaysFont { get { return Vsd.MonthCalendarProperties.DaysFont; } }

			Color IVsrMonthCalendar.DefaultLineColor { get { return Vsd.MonthCalendarProperties.LineColor; } }

			Color IVsrMonthCalendar.DefaultOtherMonthForeground { get { return Vsd.MonthCalendarProperties.OtherMonthForeground; } }

			Color IVsrMonthCalendar.DefaultSelectedBackground { get { return Vsd.MonthCalendarProperties.SelectedBackground; } }

			Color IVsrMonthCalendar.DefaultSelectedForeground { get { return Vsd.MonthCalendarProperties.SelectedForeground; } }

			Color IVsrMonthCalendar.DefaultTodayBorder { get { return Vsd.MonthCalendarProperties.TodayBorder; } }

			Color IVsrMonthCalendar.DefaultArrowColor { get { return Vsd.MonthCalendarProperties.ArrowColor; } }
			Color IVsrMonthCalendar.DefaultDayNamesColor { get { return Vsd.MonthCalendarProperties.DayNamesColor; } }
			int IVsrMonthCalendar.DefaultDayNameLength { get { return Vsd.MonthCalendarProperties.DayNameLength; } }

			int IVsrMonthCalendar.DefaultTitleHeight { get { return Vsd.MonthCalendarProperties.TitleHeight; } }

			bool IVsrMonthCalendar.DefaultArrowOnCaption { get { return false; } }

			bool IVsrMonthCalendar.DefaultPageByOneMonth { get { return true; } }

			/// <summary>
			/// Both arrow methods draw nothing.
			/// </summary>
			public void DrawLeftArrow(Image image, Rectangle rect, bool pressed, bool enabled) {}

			public void DrawRightArrow(Image image, Rectangle rect, bool pressed, bool enabled) {}

			public override string[] StyledProperties { get {
				return new string[] { "BackColor", "ForeColor", "TitleBackColor", "TitleForeColor", "TitleFont",
					"TitleHeight", "DayNamesFont", "Font", "LineColor", "SelectionBackColor", "SelectionForeColor", "TodayBorderColor",
					"ArrowColor", "TrailingForeColor", "DayNamesColor", "DayNameLength"};
			}}

			/// <summary>
			/// The value is cast to the property's type. Fonts compare by reference, so only the
			/// descriptor's own Font instance counts as styled.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value) {
				switch (name) {
				case "BackColor": 				return (Color) value == Vsd.MonthCalendarProperties.Background;
				case "ForeColor": 				return (Color) value == Vsd.MonthCalendarProperties.Foreground;
				case "TitleBackColor": 			return (Color) value == Vsd.MonthCalendarProperties.TitleBackColor;
				case "TitleForeColor": 			return (Color) value == Vsd.MonthCalendarProperties.TitleForeColor;
				case "TitleFont": 				return ((Font) value) == Vsd.MonthCalendarProperties.TitleFont;
				case "TitleHeight": 			return ((int) value) == Vsd.MonthCalendarProperties.TitleHeight;
				case "DayNamesFont": 			return ((Font) value) == Vsd.MonthCalendarProperties.DayNamesFont;
				case "DayNameLength":			return ((int) value) == Vsd.MonthCalendarProperties.DayNameLength;
				case "Font": 					return ((Font) value) == Vsd.MonthCalendarProperties.DaysFont;
				case "LineColor": 				return (Color) value == Vsd.MonthCalendarProperties.LineColor;
				case "SelectionBackColor": 		return (Color) value == Vsd.MonthCalendarProperties.SelectedBackground;
				case "SelectionForeColor": 		return (Color) value == Vsd.MonthCalendarProperties.SelectedForeground;
				case "TodayBorderColor": 		return (Color) value == Vsd.MonthCalendarProperties.TodayBorder;
				case "ArrowColor": 				return (Color) value == Vsd.MonthCalendarProperties.ArrowColor;
				case "TrailingForeColor": 		return (Color) value == Vsd.MonthCalendarProperties.OtherMonthForeground;
				case "DayNamesColor": 			return (Color) value == Vsd.MonthCalendarProperties.DayNamesColor;
				}
				return false;
			}
			#endregion

			#endregion
		}
		/// <summary>
		/// Styles only the calculator's background, taken from the descriptor.
		/// </summary>
		internal class Calculator : Base, IVsrCalculator {
			#region Calculator
			#region VisualStyleRenderer

			public override void UpdateProperties(object target) {
				NumericEditCalculator c = (NumericEditCalculator)target;
				c.BackColor = Vsd.CalculatorProperties.Background;
			}

			public override string[] StyledProperties { get {
				return new string[] { "BackColor"};
			}}

			/// <summary>
			/// Ignores value and compares the control's current BackColor with the descriptor
			/// background.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value) {
				if (name == "BackColor")
					return ((NumericEditCalculator) target).BackColor == Vsd.CalculatorProperties.Background;
				return false;
			}
			#endregion
			#endregion
		}

		/// <summary>
		/// Reuses Label's fixed-color UpdateProperties, adds one-pixel padding, and paints its box
		/// through a button renderer.
		/// </summary>
		internal class CheckBox : Label, IVsrCheckBox {
			#region CheckBox

			#region IVSrCheckBox
			public bool StyledButtons { get { return true; } }

			/// <summary>
			/// Only Checked is drawn pressed; Indeterminate and Unchecked both draw unpressed.
			/// </summary>
			public void DrawButton(Graphics g, ButtonBase btn, bool hot, CheckState state, IVsrButton btnRenderer) {
				btnRenderer.DrawButton(g, btn, hot, state == CheckState.Checked);
			}
			#endregion

			#region IVSrLabel
			/// <summary>
			/// Unlike Label, reports no border to draw when BorderStyle is None.
			/// </summary>
			public override bool CanDrawBorder(Control lbl) { return ((C1CheckBox)lbl).BorderStyle != BorderStyle.None; }

			public override void DrawBorder(Control lbl, Graphics g, Rectangle rect) {
				if (((C1CheckBox)lbl).BorderStyle != BorderStyle.None)
					ControlPaint.DrawBorder(g, rect, ((C1CheckBox)lbl).BorderColor, ButtonBorderStyle.Solid);
			}
			#endregion

			#region VisualStyleRenderer

			/// <summary>
			/// The base call applies Label's values. Padding.All is -1 for uneven padding, so any
			/// uneven padding, or even padding other than 1, is replaced by 1 on every side.
			/// </summary>
			public override void UpdateProperties(object target) {
				base.UpdateProperties(target);
				C1CheckBox c = (C1CheckBox)target;
				if (c.Padding.All != 1)
					c.Padding = new Padding(1);
			}

			public override string[] StyledProperties { get {
				return new string[] { "BorderStyle", "ForeColor", "BackColor", "BorderColor", "Padding"};
			}}

			/// <summary>
			/// Colors compare with the descriptor's text colors for Disabled or Inactive, chosen by
			/// the control's Enabled. Padding matches only when all four sides are 1.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value) {
				switch (name) {
				case "BorderStyle":				return (BorderStyle) value == BorderStyle.FixedSingle;
				case "ForeColor":
				case "BackColor":
				case "BorderColor":
					VsdOffice2007.TxtColors vc = Vsd.GetTxtColors(DrawUtil.GetLblState((Control)target));
					if (name == "ForeColor") 	return (Color)value == vc.Foreground;
					if (name == "BackColor") 	return (Color)value == vc.Background;
					if (name == "BorderColor") 	return (Color)value == vc.Border;
					break;
				case "Padding":					return ((Padding) value).All == 1;
				}
				return false;
			}
			#endregion
			#endregion
		}

		/// <summary>
		/// Owner-draws buttons. It picks Bright colors for the state and lets the button's own back
		/// and fore colors override them. It paints a square, gradient or rounded background, lays
		/// out image and text inside padding, and draws a cut-corner border unless a rounded themed
		/// box was painted.
		/// </summary>
		internal class StyledButton : Base, IVsrButton {
			#region StyledButton

			/// <summary>
			/// Inner padding in pixels, applied horizontally only when the client area is wider
			/// than 20 and vertically only when it is taller than 15.
			/// </summary>
			private const int c_padx = 4;
			private const int c_pady = 3;

			#region VisualStyleRenderer

			public override void UpdateProperties(object target) {
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BackColor", Color.Empty),
					new VsrHelper.NameValue("ForeColor", Color.Empty)
					);
			}

			public override string[] StyledProperties { get {
				return new string[] { "BackColor", "ForeColor"};
			}}

			public override bool PropertyHasStyleValue(object target, string name, object value) {
				switch (name) {
				case "BackColor" :	return ((Button)target).BackColor == System.Drawing.SystemColors.Control;
				case "ForeColor" :	return ((Button)target).ForeColor == System.Drawing.SystemColors.ControlText;
				}
				return false;
			}
			#endregion

			#region IVsrButton
			public bool IsOwnerDraw { get { return true; } }

			/// <summary>
			/// Builds a rounded-rectangle outline one pixel smaller than rectgl so the right and
			/// bottom strokes stay inside it; r is the corner radius. Example: (0,0,50,20) with r 3
			/// puts arcs in 6x6 boxes at the corners of (0,0,49,19).
			/// </summary>
			private static GraphicsPath GetGraphicPath(Rectangle rectgl, int r) {
				Rectangle rect = rectgl;
				rect.Width -= 1;
				rect.Height -= 1;
				GraphicsPath gp = new GraphicsPath();
				int diam = r * 2;
				gp.AddArc(rect.Left, rect.Top, diam, diam, 180, 90); // top left
				gp.AddLine(rect.Left + r, rect.Top, rect.Right - r, rect.Top); // top
				gp.AddArc(rect.Right - diam, rect.Top, diam, diam, 270, 90); // top right
				gp.AddLine(rect.Right, rect.Top + r, rect.Right, rect.Bottom - r); // right
				gp.AddArc(rect.Right - diam, rect.Bottom - diam, diam, diam, 0, 90); // bottom right
				gp.AddLine(rect.Right - r, rect.Bottom, rect.Left + r, rect.Bottom); // bottom
				gp.AddArc(rect.Left, rect.Bottom - diam, diam, diam, 90, 90); // bottom left
				gp.AddLine(rect.Left, rect.Bottom - r, rect.Left, rect.Top + r); // left
				return gp;
			}

			/// <summary>
			/// A corners value of 0 fills and strokes a plain rectangle, skipping the stroke for an
			/// empty border color. Any other value fills and strokes the rounded path with round
			/// caps. The saved smoothing mode is restored, so antialiasing does not carry over to
			/// later drawing.
			/// </summary>
			private static void DrawThemedBox(Graphics g, Rectangle r, Brush b, Color borderColor, int corners) {
				SmoothingMode save = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				Rectangle rLine = r;
				if (corners == 0) {
					if (b != null && !r.IsEmpty) g.FillRectangle(b, r);
					if (!borderColor.IsEmpty) {
						rLine.Width -= 1;
						rLine.Height -= 1;
						using (Pen p = new Pen(borderColor)) {
							g.DrawRectangle(p, rLine);
						}
					}
				} else {
					using (GraphicsPath path = GetGraphicPath(r, corners)) {
						if (b != null) g.FillPath(b, path);
						using (Pen p = new Pen(borderColor)) {
							p.StartCap = p.EndCap = LineCap.Round;
							g.DrawPath(p, path);
						}
					}
				}
				g.SmoothingMode = save;
			}
			/// <summary>
			/// Pressed wins over hover, and focus alone also counts as hover.
			/// </summary>
			public void DrawButton(Graphics g, ButtonBase btn, bool hot, bool pressed)
			{
				DrawUtil.ButtonState state = DrawUtil.ButtonState.Active;
				if (btn.Enabled) state |= DrawUtil.ButtonState.Enabled;
				if (pressed) state |= DrawUtil.ButtonState.Pressed;
				else if (hot || btn.Focused) state |= DrawUtil.ButtonState.Hover;
				VsdOffice2007.BtnColors btnColors = Vsd.GetBtnColors(DrawUtil.GetBtnState(state), VsdOffice2007.BtnFlavor.Bright);
				// Inset rectangle for the square background: moved one pixel in, two narrower and
				// two shorter. Example: a 75x23 button gives (1,1,73,21).
				Rectangle rcBorder = btn.ClientRectangle;
				rcBorder.Offset(1, 1);
				rcBorder.Width -= 2;
				rcBorder.Height -= 2;
				bool overrideColors = false;
				Color bkColor = btnColors.Background;
				Color fgColor = btnColors.Text;
				// BackColor replaces the style background only when UseVisualStyleBackColor is off
				// and the style background is not Transparent. ForeColor replaces the text color
				// when a C1Button has UseVisualStyleForeColor off.
				if (!btn.UseVisualStyleBackColor && btnColors.Background != Color.Transparent) {
					overrideColors = true;
					bkColor = btn.BackColor;
				}
				C1Button c1btn = btn as C1Button;
				if (c1btn != null && !c1btn.UseVisualStyleForeColor) {
					overrideColors = true;
					fgColor = btn.ForeColor;
				}
				// Builds a new color set from the overrides. When the style back color is still in
				// use, the gradient stops and theme brush are copied back, so only the text color
				// changes.
				if (overrideColors) {
					VsdOffice2007.BtnColors newColors = new VsdOffice2007.BtnColors(btnColors.OuterBorder, btnColors.InnerBorder, btnColors.Arrow,
						btnColors.ArrowShadow, fgColor, bkColor);
					if (btn.UseVisualStyleBackColor) {
						newColors.TopDownColors = btnColors.TopDownColors;
						newColors.TopDownPositions = btnColors.TopDownPositions;
						newColors.BackgroundBrushHelper = btnColors.BackgroundBrushHelper;
					}
					btnColors = newColors;
				}
				// The descriptor radius is capped at 5. With a radius above 1 and a solid
				// background, both flags turn true even without a theme brush. Example: radius 3,
				// SolidBackground true and UseVisualStyleBackColor off take the rounded-box path,
				// filled with the button color.
				int corners = Math.Min(Vsd.Corners, 5);
				bool themeBackground = btnColors.ThemeBackground || (corners > 1 && btnColors.SolidBackground);
				bool useTheme = btn.UseVisualStyleBackColor || (corners > 1 && btnColors.SolidBackground);
				// Skipped when the button does not use the style back color and the style
				// background is Transparent, so nothing is painted behind the content.
				if (btn.UseVisualStyleBackColor || btnColors.Background != Color.Transparent) {
					if (!themeBackground || !useTheme) {
						DrawUtil.DrawButtonBackground(g, rcBorder, btnColors, pressed);
					} else {
						// The rounded box uses the full client area, not the inset rectangle.
						rcBorder = btn.ClientRectangle;
						if (!btnColors.ThemeBackground) {
							using (SolidBrush sbr = new SolidBrush(btnColors.Background)) {
								DrawThemedBox(g, rcBorder, sbr, btnColors.OuterBorder, corners);
							}
						} else {
							DrawThemedBox(g, rcBorder, btnColors.BackgroundBrushHelper.GetBrush(rcBorder), btnColors.OuterBorder, corners);
						}
					}
				}
				// The content area is the client rectangle minus the fixed padding and the
				// button's Padding. Example: 75x23 with Padding 0 gives padx 4 and pady 3, so the
				// area is (4,3,67,17).
				using (StringFormat sf = _makeStringFormat(btn)) {
					string text = btn.Text == null ? string.Empty : btn.Text;
					rcBorder = btn.ClientRectangle;
					int padx = rcBorder.Width > 20 ? c_padx : 0;
					int pady = rcBorder.Height > 15 ? c_pady : 0;
					rcBorder.X += padx + btn.Padding.Left;
					rcBorder.Y += pady + btn.Padding.Top;
					rcBorder.Width -= (padx * 2 + btn.Padding.Horizontal);
					rcBorder.Height -= (pady * 2 + btn.Padding.Vertical);

					Rectangle rcText, rcImage;
					// Splits the content area into text and image rectangles according to
					// TextImageRelation and right-to-left.
					_arrangeContent(g, btn, text, sf, rcBorder, out rcText, out rcImage);

					// An enabled image is drawn at its natural size; a disabled one goes through
					// ControlPaint.DrawImageDisabled.
					if (btn.Image != null) {
						Point ptImage = _alignImage(btn.Image.Size, btn.ImageAlign, rcImage);
						if (btn.Enabled) {
							g.DrawImage(btn.Image, ptImage.X, ptImage.Y, btn.Image.Size.Width, btn.Image.Size.Height);
						} else {
							System.Windows.Forms.ControlPaint.DrawImageDisabled(g, btn.Image, ptImage.X, ptImage.Y, Color.Transparent);
						}
					}
					if (text.Length > 0) {
						StringAlignment alignHorz, alignVert;
						// rtl is passed as false, so left and right alignments are not swapped
						// here; direction comes from the StringFormat flags.
						_contentToStringAlign(btn.TextAlign, false, out alignHorz, out alignVert);
						using (SolidBrush br = new SolidBrush(btnColors.Text)) {
							sf.Alignment = alignHorz;
							sf.LineAlignment = alignVert;
							g.DrawString(text, btn.Font, br, rcText, sf);
						}

					}
				}

				// Reached whenever no themed background was chosen. The rectangle shrinks by one
				// so Right and Bottom are real pixels inside the client area.
				if (!themeBackground) {
					rcBorder = btn.ClientRectangle;
					rcBorder.Width -= 1;
					rcBorder.Height -= 1;
					// With radius 1 the four corner pixels are painted in the parent's back color,
					// and the pixels diagonally inside them in the border color at half alpha.
					// Without a parent only the inner pixels are drawn.
					if (corners == 1) {
						using (Bitmap bmp = new Bitmap(1, 1)) {
							if (btn.Parent != null) {
								bmp.SetPixel(0, 0, btn.Parent.BackColor);
								g.DrawImageUnscaled(bmp, rcBorder.Left, rcBorder.Top, 1, 1);
								g.DrawImageUnscaled(bmp, rcBorder.Right, rcBorder.Top, 1, 1);
								g.DrawImageUnscaled(bmp, rcBorder.Right, rcBorder.Bottom, 1, 1);
								g.DrawImageUnscaled(bmp, rcBorder.Left, rcBorder.Bottom, 1, 1);
							}
							bmp.SetPixel(0, 0, Color.FromArgb(128, btnColors.OuterBorder));
							g.DrawImageUnscaled(bmp, rcBorder.Left + 1, rcBorder.Top + 1, 1, 1);
							g.DrawImageUnscaled(bmp, rcBorder.Right - 1, rcBorder.Top + 1, 1, 1);
							g.DrawImageUnscaled(bmp, rcBorder.Right - 1, rcBorder.Bottom - 1, 1, 1);
							g.DrawImageUnscaled(bmp, rcBorder.Left + 1, rcBorder.Bottom - 1, 1, 1);
						}
					}
					// Octagon with each corner cut by the radius; radius 0 gives a plain
					// rectangle. Example: rcBorder (0,0,74,22) with radius 2 runs (2,0), (72,0),
					// (74,2), (74,20), (72,22) and back round to (2,0).
					using (Pen p = new Pen(btnColors.OuterBorder)) {
						p.LineJoin = LineJoin.Round;
						Point[] points = new Point[] {
							new Point(rcBorder.Left + corners, rcBorder.Top),
							new Point(rcBorder.Right - corners, rcBorder.Top),
							new Point(rcBorder.Right, rcBorder.Top + corners),
							new Point(rcBorder.Right, rcBorder.Bottom - corners),
							new Point(rcBorder.Right - corners, rcBorder.Bottom),
							new Point(rcBorder.Left + corners, rcBorder.Bottom),
							new Point(rcBorder.Left, rcBorder.Bottom - corners),
							new Point(rcBorder.Left, rcBorder.Top + corners),
							new Point(rcBorder.Left + corners, rcBorder.Top)
						};
						g.DrawPolygon(p, points);
					}
				}
			}
			/// <summary>
			/// Not enabled replaces every other bit with Default, which maps to Disabled. The
			/// gradient is drawn when the drop-down part is hot, or when the main part is neither
			/// hot nor pressed. A hot or pressed main part without drop-down hover leaves the
			/// background as it is.
			/// </summary>
			public void DrawDropDownPortion(Graphics g, Image img, Rectangle dropDownBounds, bool buttonHot, bool dropDownHot, bool pressed,
				bool enabled, bool rightToLeft) {
				DrawUtil.ButtonState state = DrawUtil.ButtonState.Enabled | DrawUtil.ButtonState.Active;
				if (pressed) state |= DrawUtil.ButtonState.Pressed;
				if (dropDownHot) state |= DrawUtil.ButtonState.Hover;
				if (!enabled) state = DrawUtil.ButtonState.Default;
				VsdOffice2007.BtnColors btnColors = Vsd.GetBtnColors(DrawUtil.GetBtnState(state), VsdOffice2007.BtnFlavor.Subdued);
				bool bground = buttonHot && !dropDownHot;
				bground = bground || pressed && !dropDownHot;

				// Shrinks by 2 on every side. Example: (60,0,16,23) becomes (62,2,12,19).
				dropDownBounds.Inflate(-2, -2);

				// Drawn at angle 120 instead of the default vertical 90.
				if (!bground) DrawUtil.DrawButtonBackground(g, dropDownBounds, btnColors, pressed, 120);
				// The separator sits on the right edge in right-to-left layout, otherwise two
				// pixels left of the shrunk rectangle. It runs from Top+2 to Bottom-3 and turns
				// the arrow color when disabled.
				int dxSbLine = rightToLeft ? dropDownBounds.Right : dropDownBounds.Left - 2;
				using (Pen p = new Pen(enabled ? btnColors.OuterBorder : btnColors.Arrow)) {
					g.DrawLine(p, new Point(dxSbLine, dropDownBounds.Top + 2), new Point(dxSbLine, dropDownBounds.Bottom - 3));
				}
				// Theme-driven colors always get the drawn arrow and ignore img. Otherwise img is
				// drawn unscaled with its top-left corner two pixels up and left of the centre.
				if (img == null || btnColors.ThemeBackground) {
					DrawUtil.DrawDownArrow(g, dropDownBounds, btnColors, false);
				} else {
					g.DrawImageUnscaled(img, dropDownBounds.Left + dropDownBounds.Width/2 - 2, dropDownBounds.Top + dropDownBounds.Height/2 - 2);
				}
			}
			public int DropDownButtonWidth { get { return 16; } }

			/// <summary>
			/// The relation after right-to-left resolution: ImageBeforeText and TextBeforeImage
			/// become left or right depending on direction.
			/// </summary>
			private enum TextImageRel {
				Overlay,
				TextAboveImage,
				TextBelowImage,
				TextLeftOfImage,
				TextRightOfImage
			}

			/// <summary>
			/// Returns the top-left point for an image of size sImage inside rcImage; centering
			/// uses integer division. Example: 16x16, MiddleCenter in (4,3,67,17) gives (29,3). An
			/// image larger than the rectangle gets a position outside it.
			/// </summary>
			static Point _alignImage(Size sImage, ContentAlignment ca, Rectangle rcImage) {
				System.Drawing.Point pos = Point.Empty;
				switch (ca) {
					case ContentAlignment.BottomCenter:
						pos.X = rcImage.Left + (rcImage.Width - sImage.Width) / 2;
						pos.Y = rcImage.Bottom - sImage.Height;
						break;
					case ContentAlignment.BottomLeft:
						pos.X = rcImage.Left;
						pos.Y = rcImage.Bottom - sImage.Height;
						break;
					case ContentAlignment.BottomRight:
						pos.X = rcImage.Right - sImage.Width;
						pos.Y = rcImage.Bottom - sImage.Height;
						break;
					case ContentAlignment.MiddleCenter:
						pos.X = rcImage.Left + (rcImage.Width - sImage.Width) / 2;
						pos.Y = rcImage.Top + (rcImage.Height - sImage.Height) / 2;
						break;
					case ContentAlignment.MiddleLeft:
						pos.X = rcImage.Left;
						pos.Y = rcImage.Top + (rcImage.Height - sImage.Height) / 2;
						break;
					case ContentAlignment.MiddleRight:
						pos.X = rcImage.Right - sImage.Width;
						pos.Y = rcImage.Top + (rcImage.Height - sImage.Height) / 2;
						break;
					case ContentAlignment.TopCenter:
						pos.X = rcImage.Left + (rcImage.Width - sImage.Width) / 2;
						pos.Y = rcImage.Top;
						break;
					case ContentAlignment.TopLeft:
						pos.X = rcImage.Left;
						pos.Y = rcImage.Top;
						break;
					case ContentAlignment.TopRight:
						pos.X = rcImage.Right - sImage.Width;
						pos.Y = rcImage.Top;
						break;
					default:
						pos.X = rcImage.Left + (rcImage.Width - sImage.Width) / 2;
						pos.Y = rcImage.Top + (rcImage.Height - sImage.Height) / 2;
						break;
				}
				return pos;
			}

			/// <summary>
			/// RightToLeft.Yes adds DirectionRightToLeft. AutoEllipsis selects ellipsis trimming,
			/// otherwise word trimming. UseMnemonic underlines the hotkey, otherwise ampersands
			/// show as literal text. The caller disposes the format.
			/// </summary>
			StringFormat _makeStringFormat(ButtonBase btn) {
				return new StringFormat() {
					FormatFlags = btn.RightToLeft == RightToLeft.Yes ? StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoClip : StringFormatFlags.NoClip,
					Trimming = btn.AutoEllipsis ? StringTrimming.EllipsisCharacter : StringTrimming.Word,
					HotkeyPrefix = btn.UseMnemonic ? System.Drawing.Text.HotkeyPrefix.Show : System.Drawing.Text.HotkeyPrefix.None
				};
			}

			/// <summary>
			/// Example: ImageBeforeText with RightToLeft.Yes gives TextLeftOfImage, because the
			/// image then sits on the right.
			/// </summary>
			static TextImageRel _textImageRel(ButtonBase btn) {
				switch (btn.TextImageRelation) {
					case TextImageRelation.TextAboveImage:	return TextImageRel.TextAboveImage;
					case TextImageRelation.ImageAboveText:	return TextImageRel.TextBelowImage;
					case TextImageRelation.ImageBeforeText:	return btn.RightToLeft == RightToLeft.Yes ? TextImageRel.TextLeftOfImage : TextImageRel.TextRightOfImage;
					case TextImageRelation.TextBeforeImage:	return btn.RightToLeft == RightToLeft.Yes ? TextImageRel.TextRightOfImage : TextImageRel.TextLeftOfImage;
					case TextImageRelation.Overlay:			return TextImageRel.Overlay;
				}
				return TextImageRel.Overlay;
			}

			/// <summary>
			/// rtl swaps Near and Far for left and right alignments; centred alignments are
			/// unchanged. Values outside the nine cases center both ways.
			/// </summary>
			static void _contentToStringAlign(ContentAlignment ca, bool rtl, out StringAlignment alignHorz, out StringAlignment alignVert) {
				switch (ca) {
					case ContentAlignment.BottomCenter:
						alignHorz = StringAlignment.Center;
						alignVert = StringAlignment.Far;
						break;
					case ContentAlignment.BottomLeft:
						alignHorz = rtl ? StringAlignment.Far : StringAlignment.Near;
						alignVert = StringAlignment.Far;
						break;
					case ContentAlignment.BottomRight:
						alignHorz = rtl ? StringAlignment.Near : StringAlignment.Far;
						alignVert = StringAlignment.Far;
						break;
					case ContentAlignment.MiddleCenter:
						alignHorz = StringAlignment.Center;
						alignVert = StringAlignment.Center;
						break;
					case ContentAlignment.MiddleLeft:
						alignHorz = rtl ? StringAlignment.Far : StringAlignment.Near;
						alignVert = StringAlignment.Center;
						break;
					case ContentAlignment.MiddleRight:
						alignHorz = rtl ? StringAlignment.Near : StringAlignment.Far;
						alignVert = StringAlignment.Center;
						break;
					case ContentAlignment.TopCenter:
						alignHorz = StringAlignment.Center;
						alignVert = StringAlignment.Near;
						break;
					case ContentAlignment.TopLeft:
						alignHorz = rtl ? StringAlignment.Far : StringAlignment.Near;
						alignVert = StringAlignment.Near;
						break;
					case ContentAlignment.TopRight:
						alignHorz = rtl ? StringAlignment.Near : StringAlignment.Far;
						alignVert = StringAlignment.Near;
						break;
					default:
						alignHorz = StringAlignment.Center;
						alignVert = StringAlignment.Center;
						break;
				}
			}

			/// <summary>
			/// Overlay gives both rectangles the whole area. Stacked relations measure the text and
			/// split the height, and side relations split the width by the image width. Half of any
			/// gap left between the two parts is added to each. Example, TextAboveImage in
			/// (4,3,67,40) with text 13 and image 16 tall: the text starts at height 13 and the
			/// image at Y 27. The gap of 11 halves to 5, so the text grows to 18 and the image
			/// moves to Y 22 and grows to 21.
			/// </summary>
			void _arrangeContent(Graphics g, ButtonBase btn, string text, StringFormat sf, Rectangle rcLayout, out Rectangle rcText, out Rectangle rcImage) {
				Size sText = Size.Empty;
				Size sImage = btn.Image == null ? Size.Empty : btn.Image.Size;
				TextImageRel tir = _textImageRel(btn);
				int dxDiff;
				switch (tir) {
					case TextImageRel.Overlay:
						rcText = rcLayout;
						rcImage = rcLayout;
						return;
					case TextImageRel.TextAboveImage : {
						SizeF f = g.MeasureString(text, btn.Font, rcLayout.Size, sf);
						sText = f.ToSize();
						rcText = new Rectangle(rcLayout.Left, rcLayout.Top, rcLayout.Width, sText.Height);
						rcImage = new Rectangle(rcLayout.Left, rcLayout.Bottom - sImage.Height, rcLayout.Width, sImage.Height);
						dxDiff = (rcImage.Top - rcText.Bottom)/2;
						if (dxDiff > 0) {
							rcText.Height += dxDiff;
							rcImage.Y -= dxDiff;
							rcImage.Height += dxDiff;
						}
						return;
					}

					case TextImageRel.TextBelowImage : {
						SizeF f = g.MeasureString(text, btn.Font, rcLayout.Size, sf);
						sText = f.ToSize();
						rcText = new Rectangle(rcLayout.Left, rcLayout.Bottom - sText.Height, rcLayout.Width, sText.Height);
						rcImage = new Rectangle(rcLayout.Left, rcLayout.Top, rcLayout.Width, sImage.Height);
						dxDiff = (rcText.Top - rcImage.Bottom)/2;
						if (dxDiff > 0) {
							rcImage.Height += dxDiff;
							rcText.Y -= dxDiff;
							rcText.Height += dxDiff;
						}
						return;
					}

					case TextImageRel.TextLeftOfImage: {
						rcText = new Rectangle(rcLayout.Left, rcLayout.Top, rcLayout.Width - sImage.Width, rcLayout.Height);
						rcImage = new Rectangle(rcLayout.Right - sImage.Width, rcLayout.Top, sImage.Width, rcLayout.Height);
						// Side-by-side rectangles touch, so this gap is 0 and nothing moves.
						// Example: layout (4,3,67,17) with a 16-wide image gives a text right edge
						// of 55 and an image left edge of 55.
						dxDiff = (rcImage.Left - rcText.Right)/2;
						if (dxDiff > 0) {
							rcText.Width += dxDiff;
							rcImage.X -= dxDiff;
							rcImage.Width += dxDiff;
						}
						return;
					}

					case TextImageRel.TextRightOfImage: {
						rcText = new Rectangle(rcLayout.Left + sImage.Width, rcLayout.Top, rcLayout.Width - sImage.Width, rcLayout.Height);
						rcImage = new Rectangle(rcLayout.Left, rcLayout.Top, sImage.Width, rcLayout.Height);
						dxDiff = (rcText.Left - rcImage.Right)/2;
						if (dxDiff > 0) {
							rcImage.Width += dxDiff;
							rcText.X -= dxDiff;
							rcText.Width += dxDiff;
						}
						return;
					}
				}
				// Assigns both out parameters for a relation outside the five cases; both come
				// back empty.
				rcText = rcImage = Rectangle.Empty;
			}

			#endregion

			#endregion
		}

		/// <summary>
		/// Exposes the descriptor's range-slider colors, radius and padding. It writes them onto a
		/// C1RangeSlider either directly in SetRangeSliderStyle or by dotted property path through
		/// VsrHelper.
		/// </summary>
		internal class RangeSlider : Base, IVsrRangeSlider {
			#region RangeSlider

			public Color BarBackColor { get { return Vsd.RangeSliderBarBackColor; } }
			public Color BarBorderColor { get { return Vsd.RangeSliderBarBorderColor; } }
			public Color BarDisabledBackColor { get { return Vsd.RangeSliderBarDisabledBackColor; } }
			public Color BarDisabledBorderColor { get { return Vsd.RangeSliderBarDisabledBorderColor; } }
			public Color BarSelectedAreaColor { get { return Vsd.RangeSliderBarSelectedAreaColor; } }

			public Color ThumbBackColor { get { return Vsd.RangeSliderThumbBackColor; } }
			public Color ThumbBorderColor { get { return Vsd.RangeSliderThumbBorderColor; } }
			public Color ThumbHotBackColor { get { return Vsd.RangeSliderThumbHotBackColor; } }
			public Color ThumbHotBorderColor { get { return Vsd.RangeSliderThumbHotBorderColor; } }
			public Color ThumbPressedBackColor { get { return Vsd.RangeSliderThumbPressedBackColor; } }
			public Color ThumbPressedBorderColor { get { return Vsd.RangeSliderThumbPressedBorderColor; } }
			public Color ThumbDisabledBackColor { get { return Vsd.RangeSliderThumbDisabledBackColor; } }
			public Color ThumbDisabledBorderColor { get { return Vsd.RangeSliderThumbDisabledBorderColor; } }

			public int ThumbCornerRadius { get { return Vsd.RangeSliderThumbCornerRadius; } }

			public Padding ThumbPadding { get { return Vsd.RangeSliderThumbPadding; } }

			/// <summary>
			/// Writes the values directly and sets each _useVisualStyle flag to false after its
			/// matching back color. The border, selected-area, radius and padding values have no
			/// flag.
			/// </summary>
			public void SetRangeSliderStyle(C1RangeSlider rangeSlider) {
				rangeSlider.Styles.BarStyle.BackColor = BarBackColor;
				rangeSlider.Styles.BarStyle.BorderColor = BarBorderColor;
				rangeSlider.Styles.BarStyle._useVisualStyleBackColor = false;
				rangeSlider.Styles.BarStyle.DisabledBackColor = BarDisabledBackColor;
				rangeSlider.Styles.BarStyle.DisabledBorderColor = BarDisabledBorderColor;
				rangeSlider.Styles.BarStyle._useVisualStyleDisabledBackColor = false;
				rangeSlider.Styles.BarStyle.SelectedAreaColor = BarSelectedAreaColor;

				rangeSlider.Styles.ThumbStyle.BackColor = ThumbBackColor;
				rangeSlider.Styles.ThumbStyle.BorderColor = ThumbBorderColor;
				rangeSlider.Styles.ThumbStyle._useVisualStyleBackColor = false;
				rangeSlider.Styles.ThumbStyle.HotBackColor = ThumbHotBackColor;
				rangeSlider.Styles.ThumbStyle.HotBorderColor = ThumbHotBorderColor;
				rangeSlider.Styles.ThumbStyle._useVisualStyleHotBackColor = false;
				rangeSlider.Styles.ThumbStyle.PressedBackColor = ThumbPressedBackColor;
				rangeSlider.Styles.ThumbStyle.PressedBorderColor = ThumbPressedBorderColor;
				rangeSlider.Styles.ThumbStyle._useVisualStylePressedBackColor = false;
				rangeSlider.Styles.ThumbStyle.DisabledBackColor = ThumbDisabledBackColor;
				rangeSlider.Styles.ThumbStyle.DisabledBorderColor = ThumbDisabledBorderColor;
				rangeSlider.Styles.ThumbStyle._useVisualStyleDisabledBackColor = false;
				rangeSlider.Styles.ThumbStyle.CornerRadius = ThumbCornerRadius;
				rangeSlider.Styles.ThumbStyle.Padding = ThumbPadding;
			}

			/// <summary>
			/// Both brush getters pass their arguments straight to the descriptor.
			/// </summary>
			public Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle) {
				return Vsd.GetRangeSliderBarBrush(rect, enabled, angle);
			}

			public Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle) {
				return Vsd.GetRangeSliderThumbBrush(rect, hot, pressed, enabled, angle);
			}

			#region VisualStyleRenderer
			/// <summary>
			/// Writes the same values as UpdateProperties, but without the Custom and theme check,
			/// so a reset always re-applies the current style.
			/// </summary>
			public override void ResetProperties(object target) {
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("Styles.BarStyle.BackColor", BarBackColor),
					new VsrHelper.NameValue("Styles.BarStyle.BorderColor", BarBorderColor),
					new VsrHelper.NameValue("Styles.BarStyle.DisabledBackColor", BarDisabledBackColor),
					new VsrHelper.NameValue("Styles.BarStyle.DisabledBorderColor", BarDisabledBorderColor),
					new VsrHelper.NameValue("Styles.BarStyle.SelectedAreaColor", BarSelectedAreaColor),

					new VsrHelper.NameValue("Styles.ThumbStyle.BackColor", ThumbBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.BorderColor", ThumbBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.HotBackColor", ThumbHotBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.HotBorderColor", ThumbHotBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.PressedBackColor", ThumbPressedBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.PressedBorderColor", ThumbPressedBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBackColor", ThumbDisabledBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBorderColor", ThumbDisabledBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.CornerRadius", ThumbCornerRadius),
					new VsrHelper.NameValue("Styles.ThumbStyle.Padding", ThumbPadding)
					);
			}

			public override void UpdateProperties(object target) {
				C1RangeSlider rangeSlider = (C1RangeSlider)target;
				// Leaves the slider untouched when it is Custom and its theme interface reports
				// UseTheme. The cast throws if the interface is missing.
				if (rangeSlider.VisualStyle == VisualStyle.Custom && ((C1.Win.C1Themes.Shared.IC1ThemeControlEx)rangeSlider).UseTheme)
					return;
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("Styles.BarStyle.BackColor", BarBackColor),
					new VsrHelper.NameValue("Styles.BarStyle.BorderColor", BarBorderColor),
					new VsrHelper.NameValue("Styles.BarStyle.DisabledBackColor", BarDisabledBackColor),
					new VsrHelper.NameValue("Styles.BarStyle.DisabledBorderColor", BarDisabledBorderColor),
					new VsrHelper.NameValue("Styles.BarStyle.SelectedAreaColor", BarSelectedAreaColor),

					new VsrHelper.NameValue("Styles.ThumbStyle.BackColor", ThumbBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.BorderColor", ThumbBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.HotBackColor", ThumbHotBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.HotBorderColor", ThumbHotBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.PressedBackColor", ThumbPressedBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.PressedBorderColor", ThumbPressedBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBackColor", ThumbDisabledBackColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.DisabledBorderColor", ThumbDisabledBorderColor),
					new VsrHelper.NameValue("Styles.ThumbStyle.CornerRadius", ThumbCornerRadius),
					new VsrHelper.NameValue("Styles.ThumbStyle.Padding", ThumbPadding)
					);
			}

			/// <summary>
			/// Dotted names address nested style objects. They must match the strings in both
			/// VsrHelper calls and in PropertyHasStyleValue.
			/// </summary>
			public override string[] StyledProperties { get {
				return new string[] { "Styles.BarStyle.BackColor", "Styles.BarStyle.BorderColor", "Styles.BarStyle.DisabledBackColor",
					"Styles.BarStyle.DisabledBorderColor", "Styles.BarStyle.SelectedAreaColor", "Styles.ThumbStyle.BackColor",
					"Styles.ThumbStyle.BorderColor", "Styles.ThumbStyle.HotBackColor", "Styles.ThumbStyle.HotBorderColor",
					"Styles.ThumbStyle.PressedBackColor", "Styles.ThumbStyle.PressedBorderColor", "Styles.ThumbStyle.DisabledBackColor",
					"Styles.ThumbStyle.DisabledBorderColor", "Styles.ThumbStyle.CornerRadius", "Styles.ThumbStyle.Padding"};
			}}

			public override bool PropertyHasStyleValue(object target, string name, object value) {
				switch (name) {
				case "Styles.BarStyle.BackColor": return (Color) value == BarBackColor;
				case "Styles.BarStyle.BorderColor": return (Color) value == BarBorderColor;
				case "Styles.BarStyle.DisabledBackColor": return (Color) value == BarDisabledBackColor;
				case "Styles.BarStyle.DisabledBorderColor": return (Color) value == BarDisabledBorderColor;
				case "Styles.BarStyle.SelectedAreaColor": return (Color) value == BarSelectedAreaColor;

				case "Styles.ThumbStyle.BackColor":	return (Color) value == ThumbBackColor;
				case "Styles.ThumbStyle.BorderColor":	return (Color) value == ThumbBorderColor;
				case "Styles.ThumbStyle.HotBackColor":	return (Color) value == ThumbHotBackColor;
				case "Styles.ThumbStyle.HotBorderColor":	return (Color) value == ThumbHotBorderColor;
				case "Styles.ThumbStyle.PressedBackColor":	return (Color) value == ThumbPressedBackColor;
				case "Styles.ThumbStyle.PressedBorderColor":	return (Color) value == ThumbPressedBorderColor;
				case "Styles.ThumbStyle.DisabledBackColor":	return (Color) value == ThumbDisabledBackColor;
				case "Styles.ThumbStyle.DisabledBorderColor":	return (Color) value == ThumbDisabledBorderColor;
				case "Styles.ThumbStyle.CornerRadius":	return (int)value == ThumbCornerRadius;
				case "Styles.ThumbStyle.Padding":	return (Padding)value == ThumbPadding;
				}
				return false;
			}
			#endregion
			#endregion
		}

		/// <summary>
		/// Helpers for state mapping, button backgrounds and glyphs, with glyph sizes scaled by the
		/// Graphics DPI. Its only state is the cached dots font.
		/// </summary>
		internal static class DrawUtil {
			/// <summary>
			/// Text drawn on the modal button and measured when a dots font is fitted.
			/// </summary>
			static string s_dots = "...";
			/// <summary>
			/// The cached font and the size it was fitted to are shared by every caller and
			/// replaced when a different size is requested.
			/// </summary>
			static Font _dotsFont;
			static Size _dotsSize;

			/// <summary>
			/// The renderers combine these flags; none of them here sets Checked.
			/// </summary>
			[Flags]
			public enum ButtonState {
				Default  = 0,
				Pressed  = 1,
				Checked	 = 2,
				Hover    = 4,
				Enabled  = 8,
				Active   = 16
			}

			/// <summary>
			/// Priority: disabled, then read-only, then hot, then inactive. A disabled read-only
			/// box reports Disabled.
			/// </summary>
			public static VsdOffice2007.TxtState GetTxtState(C1TextBox tbox, bool hot) {
				if (!tbox.Enabled)
					return VsdOffice2007.TxtState.Disabled;
				if (tbox.ReadOnly)
					return VsdOffice2007.TxtState.Readonly;
				if (hot)
					return VsdOffice2007.TxtState.Active;
				return VsdOffice2007.TxtState.Inactive;
			}

			public static VsdOffice2007.TxtState GetLblState(Control lbl) {
				if (!lbl.Enabled)
					return VsdOffice2007.TxtState.Disabled;
				return VsdOffice2007.TxtState.Inactive;
			}

			/// <summary>
			/// Priority: without Enabled the result is Disabled. Without Active it is
			/// InactiveChecked or Inactive, whatever Pressed or Hover say. Otherwise pressed wins
			/// over hover. Example: Enabled|Active|Pressed|Hover gives ActivePressed, and
			/// Enabled|Hover gives Inactive.
			/// </summary>
			public static VsdOffice2007.BtnState GetBtnState(ButtonState state) {
				if ((state & ButtonState.Enabled) == 0)
					return VsdOffice2007.BtnState.Disabled;
				if ((state & ButtonState.Active) == 0) {
					if ((state & ButtonState.Checked) != 0)
						return VsdOffice2007.BtnState.InactiveChecked;
					return VsdOffice2007.BtnState.Inactive;
				}
				if ((state & ButtonState.Pressed) != 0)
					return VsdOffice2007.BtnState.ActivePressed;
				if ((state & ButtonState.Hover) != 0)
					return VsdOffice2007.BtnState.ActiveHover;
				return VsdOffice2007.BtnState.Active;
			}

			/// <summary>
			/// Three modes, and the first that applies wins: theme brush, solid fill, or a linear
			/// gradient through TopDownColors at TopDownPositions. At the default angle of 90 the
			/// gradient runs top to bottom. A zero or negative size draws nothing, and the inner
			/// border is drawn only in gradient mode.
			/// </summary>
			public static void DrawButtonBackground(Graphics g, Rectangle rc, VsdOffice2007.BtnColors btnColors, bool pressed, int angle = 90) {
				if (rc.Height <= 0 || rc.Width <= 0) return;
				if (btnColors.ThemeBackground) {
					// A null brush from the helper paints nothing.
					Brush br = btnColors.BackgroundBrushHelper.GetBrush(rc);
					if (br != null) g.FillRectangle(br, rc);
					return;
				}
				if (btnColors.SolidBackground) {
					using (SolidBrush sbr = new SolidBrush(btnColors.Background)) {
						g.FillRectangle(sbr, rc);
					}
					return;
				}
				// TopDownColors and TopDownPositions must have equal length, with positions
				// starting at 0 and ending at 1, or assigning InterpolationColors throws.
				ColorBlend cb = new ColorBlend(btnColors.TopDownColors.Length);
				cb.Colors = btnColors.TopDownColors;
				cb.Positions = btnColors.TopDownPositions;
				// The Empty end colors are replaced once InterpolationColors is set.
				using (LinearGradientBrush br = new LinearGradientBrush(rc, Color.Empty, Color.Empty, angle))  {
					br.InterpolationColors = cb;
					g.FillRectangle(br, rc);
				}
				if (btnColors.InnerBorder != Color.Empty && btnColors.InnerBorder != Color.Transparent) {  // Vista Trans
					// Shrinks by one so the stroke stays inside the filled area. When pressed, the
					// top edge is left out and the sides start one pixel down.
					rc.Width -= 1;
					rc.Height -= 1;
					using (Pen p = new Pen(btnColors.InnerBorder)) {
						if (!pressed)
							g.DrawRectangle(p, rc);
						else {
							Point[] points = new Point[] {
															 new Point(rc.Left, rc.Top + 1),
															 new Point(rc.Left, rc.Bottom),
															 new Point(rc.Right, rc.Bottom),
															 new Point(rc.Right, rc.Top + 1)
														 };
							g.DrawLines(p, points);
						}
					}
				}
			}

			public static void DrawButtonBorder(Graphics g, Rectangle rc, VsdOffice2007.BtnColors btnColors) {
				ControlPaint.DrawBorder(g, rc, btnColors.OuterBorder, ButtonBorderStyle.Solid);
			}

			/// <summary>
			/// Scales with DPI: arrowSize is 2 at 96 dpi and 3 at 144. The triangle is 2*arrowSize
			/// wide, centred, and nudged one pixel up. Example: rc (80,2,16,16) at 96 dpi gives x
			/// 88 and y 2+(16-2)/2-1 = 8, so the points are (86,8), (90,8) and (88,10).
			/// </summary>
			public static void DrawDownArrow(Graphics g, Rectangle rc, VsdOffice2007.BtnColors btnColors, bool shadow) {
				float dy = g.DpiY/96;
				int arrowSize = (int)(2 * dy);
				int y = rc.Top + (rc.Height - arrowSize) / 2 - 1;
				int x = rc.Left + rc.Width/2;
				Point p0 = new Point(x - arrowSize, y);
				Point p1 = new Point(x + arrowSize, y);
				Point p2 = new Point(x, y + arrowSize);
				Point[] points = new Point[] { p0, p1, p2 };
				using (SolidBrush sbr = new SolidBrush(btnColors.Arrow)) {
					g.FillPolygon(sbr, points);
				}
				using (Pen p = new Pen(btnColors.Arrow)) {
					g.DrawPolygon(p, points);
				}
				// The shadow redraws the two slanted edges shifted down by each whole pixel from
				// (int)dy down to 1; at 96 dpi that is one copy one pixel lower.
				if (shadow) {
					for (int i = (int)(dy); i >= 1; --i) {
						using (Pen p = new Pen(btnColors.ArrowShadow)) {
							g.DrawLine(p, new Point(p0.X, p0.Y+i), new Point(p2.X, p2.Y+i));
							g.DrawLine(p, new Point(p1.X, p1.Y+i), new Point(p2.X, p2.Y+i));
						}
					}
				}
			}

			/// <summary>
			/// Mirror of DrawDownArrow: the tip is at y and the base arrowSize lower. The shadow
			/// repeats only the base line.
			/// </summary>
			public static void DrawUpArrow(Graphics g, Rectangle rc, VsdOffice2007.BtnColors btnColors, bool shadow) {
				float dy = g.DpiY/96;
				int arrowSize = (int)(2 * dy);
				int y = rc.Top + (rc.Height - arrowSize) / 2 - 1;
				int x = rc.Left + rc.Width/2;
				Point p0 = new Point(x - arrowSize, y+arrowSize);
				Point p1 = new Point(x + arrowSize, y+arrowSize);
				Point p2 = new Point(x, y);
				Point[] points = new Point[] { p0, p1, p2 };
				using (SolidBrush sbr = new SolidBrush(btnColors.Arrow)) {
					g.FillPolygon(sbr, points);
				}
				using (Pen p = new Pen(btnColors.Arrow)) {
					g.DrawPolygon(p, points);
				}
				if (shadow) {
					for (int i = (int)(dy); i >= 1; --i) {
						using (Pen p = new Pen(btnColors.ArrowShadow)) {
							g.DrawLine(p, new Point(p0.X, p0.Y+i), new Point(p1.X, p1.Y+i));
						}
					}
				}
			}

			/// <summary>
			/// Rasterizes the regions pixel by pixel into a size-by-size bitmap, shadow first and
			/// arrow over it. The bitmap is drawn unscaled three pixels up and left of rc's centre;
			/// the regions are not scaled for DPI.
			/// </summary>
			static void MakeBmpAndDrawArrow(Graphics g, Rectangle rc, int size, Color colorArrow, Color colorShadow,
				Region regArrow, Region regShadow) {
				using (Bitmap bmp = new Bitmap(size, size, g)) {
					for (int y = 0; y < size; y++) {
						for (int x = 0; x < size; x++) {
							if (regShadow.IsVisible(x, y))
								bmp.SetPixel(x, y, colorShadow);
							if (regArrow.IsVisible(x, y))
								bmp.SetPixel(x, y, colorArrow);
						}
					}
					g.DrawImageUnscaled(bmp, rc.Left + rc.Width/2 - 3, rc.Top + rc.Height/2 - 3);
				}
			}

			/// <summary>
			/// The arrow region is a 6-wide bar on rows 2-3 and a 2-wide bar on columns 2-3,
			/// crossing in a 2x2 centre. The shadow is the same shape one pixel right and down and
			/// reaches column and row 6, so it fits the 8x8 bitmap.
			/// </summary>
			public static void DrawPlus(Graphics g, Rectangle rc, VsdOffice2007.BtnColors btnColors, bool shadow) {
				int size = 8;
				Region regArrow = new Region();
				Region regShadow = new Region();
				regArrow.MakeEmpty();
				regShadow.MakeEmpty();
				regArrow.Union(new Rectangle(0, 2, 6, 2));
				regArrow.Union(new Rectangle(2, 0, 2, 6));
				if (shadow) {
					regShadow.Union(new Rectangle(1, 3, 6, 2));
					regShadow.Union(new Rectangle(3, 1, 2, 6));
				}
				MakeBmpAndDrawArrow(g, rc, size, btnColors.Arrow, btnColors.ArrowShadow, regArrow, regShadow);
			}
			/// <summary>
			/// Just the horizontal bar of DrawPlus, with the same shifted shadow.
			/// </summary>
			public static void DrawMinus(Graphics g, Rectangle rc, VsdOffice2007.BtnColors btnColors, bool shadow) {
				int size = 8;
				Region regArrow = new Region();
				Region regShadow = new Region();
				regArrow.MakeEmpty();
				regShadow.MakeEmpty();
				regArrow.Union(new Rectangle(0, 2, 6, 2));
				if (shadow) {
					regShadow.Union(new Rectangle(1, 3, 6, 2));
				}
				MakeBmpAndDrawArrow(g, rc, size, btnColors.Arrow, btnColors.ArrowShadow, regArrow, regShadow);
			}

			/// <summary>
			/// Without a Graphics, returns the cached font or else the menu font. Otherwise the
			/// cache is reused when the size matches; if not, it steps down from the caption font
			/// size by 0.5 point until "..." in the menu font family fits both width and height,
			/// disposing each font that does not fit. If nothing above 2 points fits, the menu font
			/// is returned and the cache stays empty.
			/// </summary>
			static Font GetDotsFont(Graphics g, Size dotsSize) {
				if (g == null) {
					if (_dotsFont != null) return _dotsFont;
					return SystemFonts.MenuFont;
				}
				if (dotsSize.Equals(_dotsSize) && _dotsFont != null) return _dotsFont;
				_dotsFont = null;
				for (float f = SystemFonts.CaptionFont.Size; _dotsFont == null && f > 2f; f-=0.5f) {
					Font f2 = new Font(SystemFonts.MenuFont.FontFamily, f);
					SizeF size = g.MeasureString(DrawUtil.s_dots, f2);
					if (size.Height <= dotsSize.Height && size.Width <= dotsSize.Width) {
						_dotsFont = f2;
						_dotsSize = dotsSize;
					} else {
						f2.Dispose();
					}
				}
				if (_dotsFont != null) return _dotsFont;
				return SystemFonts.MenuFont;
			}

			/// <summary>
			/// The dots are bottom-aligned and centred in the button rectangle. The font is the
			/// shared cached one fitted to rc.Size, so it is not disposed here.
			/// </summary>
			public static void DrawModalDots(Graphics g, Rectangle rc, VsdOffice2007.BtnColors btnColors, bool shadow) {
				using (SolidBrush br = new SolidBrush(btnColors.Arrow)) {
					using (StringFormat sf = new StringFormat()) {
						sf.LineAlignment = StringAlignment.Far;
						sf.Alignment = StringAlignment.Center;
						sf.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
						Font f = GetDotsFont(g, rc.Size);
						g.DrawString(DrawUtil.s_dots, f, br, rc, sf);
					}
				}
			}
			#region VSRHelpers
			/// <summary>
			/// Forwards unchanged to the DrawUtil of the enclosing namespace.
			/// </summary>
			public static void DrawImage(Graphics g, Image img, Rectangle r, Color transparent, bool enabled, bool pushed) {
				C1.Win.GaldaZo.DrawUtil.DrawImage(g, img, r, transparent, enabled, pushed);
			}
			#endregion
		}

	}
}
