/*
 * System-style renderer for the buttons of C1DropDownControl. DrawButtons turns the control's
 * visibility flags and hover and push bits into descriptors in a fixed order (spin up, spin down,
 * drop-down, modal, custom) and draws them in that order. DrawButton paints a pressed or hot
 * push-button background, then draws either the user's image or a glyph chosen by button kind and
 * up/down alignment. The class derives from the nested VsrSystem.TextBox, so it inherits that
 * renderer's border and color behaviour.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Security;
using C1.Win.GaldaZo.Design;
using C1.Util;
using C1.Util.Win;
using C1.Util.Licensing;

namespace C1.Win.GaldaZo
{
#region ** VsrSystem

	using DDB = VsrSystem.DropDownControl.DropDownButton;

	internal partial class VsrSystem
	{
		#region ** DropDownControl

		internal class DropDownControl : TextBox, IVsrDropDownControl
		{
			#region ** construction, overrides

			#endregion

			#region ** IVsrDropDownControl
			public bool CanDrawButtons
			{
				get { return true; }
			}

			public bool RedrawButtonsOnDropDownClosed
			{
				get { return false; }
			}

			/// <summary>
			/// Rectangles passed in for hidden buttons are ignored. The drop-down button counts as
			/// pressed while the list is dropped down, even without the ComboPushed bit.
			/// </summary>
			public void DrawButtons(C1DropDownControl c1dd, Graphics g, Rectangle upBtnRc, Rectangle downBtnRc, Rectangle comboBtnRc, Rectangle modalBtnRc, Rectangle customBtnRc)
			{
				List<BtnDesc> descs = new List<BtnDesc>();
				bool hot;

				#region ** collect button descriptors

				if (c1dd.ShowUpDownButtons)
				{
					hot = c1dd.TestButtonStateAny(ButtonStateFlags.UpHovered);
					descs.Add(new BtnDesc(DDB.SpinUp, upBtnRc, hot, c1dd.TestButtonStateAny(ButtonStateFlags.UpPushed)));

					hot = c1dd.TestButtonStateAny(ButtonStateFlags.DownHovered);
					descs.Add(new BtnDesc(DDB.SpinDown, downBtnRc, hot, c1dd.TestButtonStateAny(ButtonStateFlags.DownPushed)));
				}
				if (c1dd.ShowDropDownButton)
				{
					hot = c1dd.TestButtonStateAny(ButtonStateFlags.ComboHovered);
					descs.Add(new BtnDesc(DDB.DropDown, comboBtnRc, hot, c1dd.TestButtonStateAny(ButtonStateFlags.ComboPushed) || c1dd.DroppedDown));
				}
				if (c1dd.ShowModalButton)
				{
					hot = c1dd.TestButtonStateAny(ButtonStateFlags.ModalHovered);
					descs.Add(new BtnDesc(DDB.Modal, modalBtnRc, hot, c1dd.TestButtonStateAny(ButtonStateFlags.ModalPushed)));
				}
				if (c1dd.ShowCustomButton)
				{
					hot = c1dd.TestButtonStateAny(ButtonStateFlags.CustomHovered);
					descs.Add(new BtnDesc(DDB.Custom, customBtnRc, hot, c1dd.TestButtonStateAny(ButtonStateFlags.CustomPushed)));
				}
				#endregion

				#region ** draw buttons
				foreach (BtnDesc bd in descs)
				{
					if (bd.Btn != DDB.None)
						DrawButton(c1dd, bd.Btn, g, bd.Rc, bd.Hot, bd.Pressed);
				}
				#endregion
			}

			public int InterButtonGap
			{
				get { return 0; }
			}
			#endregion

			#region ** types

			public enum DropDownButton
			{
				None,
				SpinUp,
				SpinDown,
				DropDown,
				Modal,
				Custom
			}

			/// <summary>
			/// One button to draw: its kind, its rectangle and its hot and pressed states.
			/// </summary>
			private struct BtnDesc
			{
				public DropDownButton Btn;
				public Rectangle Rc;
				public bool Hot;
				public bool Pressed;

				public BtnDesc(DropDownButton btn, Rectangle rc, bool hot, bool pressed)
				{
					Btn = btn;
					Rc = rc;
					Hot = hot;
					Pressed = pressed;
				}
			}



			#endregion

			#region ** private

			/// <summary>
			/// Returns null when no ButtonImages are set or the kind is None; the caller then draws
			/// a glyph.
			/// </summary>
			internal static Image GetButtonImage(C1DropDownControl c1dd, DropDownButton btn)
			{
				if (c1dd.ButtonImages != null)
				{
					switch (btn)
					{
						case DropDownButton.SpinUp:
							return c1dd.ButtonImages.UpImage;
						case DropDownButton.SpinDown:
							return c1dd.ButtonImages.DownImage;
						case DropDownButton.DropDown:
							return c1dd.ButtonImages.DropImage;
						case DropDownButton.Modal:
							return c1dd.ButtonImages.ModalImage;
						case DropDownButton.Custom:
							return c1dd.ButtonImages.CustomImage;
						default:
							return null;
					}
				}
				return null;
			}

			/// <summary>
			/// A disabled control gets no background and ControlDark glyphs. A pressed background
			/// takes precedence over a hot one. Both are inflated 2 px on each side, so rc
			/// (100,2,16,16) becomes (98,0,20,20).
			/// </summary>
			private void DrawButton(C1DropDownControl c1dd, DropDownButton btn, Graphics g, Rectangle rc, bool hot, bool pressed)
			{
				Color c = SystemColors.ControlDarkDark;
				Image img;
				Rectangle rect;
				#region ** disabled, normal, dropped down (combo button)
				if (!c1dd.Enabled)
				{
					c = SystemColors.ControlDark;
				}
				else if (pressed || (c1dd.DroppedDown && btn == DropDownButton.DropDown))
				{
					rect = rc;
					rect.Inflate(2, 2);
					ButtonRenderer.DrawButton(g, rect, false, PushButtonState.Pressed);
				}
				else if (hot)
				{
					rect = rc;
					rect.Inflate(2, 2);
					ButtonRenderer.DrawButton(g, rect, false, PushButtonState.Hot);
				}
				#endregion

				#region ** draw button image or arrow
				// An image always wins. Otherwise the drop-down button gets a down arrow, and spin
				// buttons get up or down arrows when alignment is not Default. With Default
				// alignment they get plus and minus. Modal gets dots, and a custom button without
				// an image draws no glyph.
				img = GetButtonImage(c1dd, btn);
				if (img != null)
				{
					VsrOffice2007.DrawUtil.DrawImage(g, img, rc, c1dd.ImageTransparentColor, c1dd.Enabled, false);
				}
				else if (btn == DropDownButton.DropDown ||
					(btn == DropDownButton.SpinDown && c1dd.UpDownButtonAlignment != UpDownButtonAlignment.Default))
				{
					DrawUtil.DrawDownArrow(g, rc, c);
				}
				else if (btn == DropDownButton.SpinUp && c1dd.UpDownButtonAlignment != UpDownButtonAlignment.Default)
				{
					DrawUtil.DrawUpArrow(g, rc, c);
				}
				else
				{
					// These glyphs always use ControlText with a transparent shadow, not the
					// disabled color c.
					VsdOffice2007.BtnColors btnColors = new VsdOffice2007.BtnColors();
					btnColors.ArrowShadow = Color.Transparent;
					btnColors.Arrow = SystemColors.ControlText;
					if (btn == DropDownButton.Modal)
					{
						VsrOffice2007.DrawUtil.DrawModalDots(g, rc, btnColors, false);
					}
					else if (btn == DropDownButton.SpinUp && c1dd.UpDownButtonAlignment == UpDownButtonAlignment.Default)
					{
						VsrOffice2007.DrawUtil.DrawPlus(g, rc, btnColors, false);
					}
					else if (btn == DropDownButton.SpinDown && c1dd.UpDownButtonAlignment == UpDownButtonAlignment.Default)
					{
						VsrOffice2007.DrawUtil.DrawMinus(g, rc, btnColors, false);
					}
				}
				#endregion
			}

			#endregion
		}
		#endregion
	}

#endregion
}
