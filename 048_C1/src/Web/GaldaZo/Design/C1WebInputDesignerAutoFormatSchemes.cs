/*
 * Builds named auto-format presets, each a C1WebInputDesignerAutoFormat whose outer Style and nine
 * button styles are filled in by static helpers. The nine button styles are the normal, hover and
 * pressed states of the custom button, the up spin button and the down spin button. Each preset
 * factory other than Default first calls SetDefaultStyle to reset and seed everything. It then
 * overrides the outer border and calls SetButtonsStyle for button colors and borders. The Office
 * presets also call SetOfficeImagesUrls last to swap button images. No state is kept between
 * calls, so every factory call returns a fresh object.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using C1.Web.GaldaZo;
using C1.Web.GaldaZo.Common;
using System.Drawing;
using System.Resources;

namespace C1.Web.GaldaZo.Design
{
	internal class C1WebInputDesignerAutoFormatSchemes 
        {
		/// <summary>
		/// Seeds one button style with a fixed back color and a one-pixel solid border. When called
		/// through SetDefaultStyle, the later SetButtonsStyle call there overwrites all four of
		/// these values.
		/// </summary>
		internal static void SetButtonDefaultBackColorAndBorder(C1ButtonStyle bs) 
		{
			bs.BackColor = Color.FromArgb(154,191,225);
            bs.BorderStyle = BorderStyle.Solid;
			bs.BorderColor = Color.FromArgb(127,157,185);
			bs.BorderWidth = Unit.Pixel(1);
		}

		/// <summary>
		/// Copies the three border values onto a single button style, leaving its back color and
		/// image untouched.
		/// </summary>
		internal static void SetButtonBorderStyle(C1ButtonStyle bs, BorderStyle aBorderStyle, Color aBorderColor, Unit aBorderWidth)
		{
			bs.BorderStyle = aBorderStyle;
			bs.BorderColor = aBorderColor;
			bs.BorderWidth = aBorderWidth;
		}
		
		/// <summary>
		/// Applies one back color per state to all three button groups, so the custom, up and down
		/// buttons share a state color: for example the hover colour lands on ButtonStyleHover,
		/// ButtonStyleUpHover and ButtonStyleDownHover. All nine styles then receive an identical
		/// border.
		/// </summary>
		internal static void SetButtonsStyle(C1WebInputDesignerAutoFormat af, 
			Color aBackColor, Color aHoverBackColor, Color aPressedBackColor,
			BorderStyle aBorderStyle, Color aBorderColor, Unit aBorderWidth)
		{
			af.CustomButtonStyle.ButtonStyle.BackColor = aBackColor;
			af.CustomButtonStyle.ButtonStyleHover.BackColor = aHoverBackColor;
			af.CustomButtonStyle.ButtonStylePressed.BackColor = aPressedBackColor;

			af.UpDownStyle.ButtonStyleUp.BackColor = aBackColor;
			af.UpDownStyle.ButtonStyleUpHover.BackColor = aHoverBackColor;
			af.UpDownStyle.ButtonStyleUpPressed.BackColor = aPressedBackColor;

			af.UpDownStyle.ButtonStyleDown.BackColor = aBackColor;
			af.UpDownStyle.ButtonStyleDownHover.BackColor = aHoverBackColor;
			af.UpDownStyle.ButtonStyleDownPressed.BackColor = aPressedBackColor;
			
			SetButtonBorderStyle(af.CustomButtonStyle.ButtonStyle, aBorderStyle, aBorderColor, aBorderWidth);
			SetButtonBorderStyle(af.CustomButtonStyle.ButtonStyleHover, aBorderStyle, aBorderColor, aBorderWidth);
			SetButtonBorderStyle(af.CustomButtonStyle.ButtonStylePressed, aBorderStyle, aBorderColor, aBorderWidth);

			SetButtonBorderStyle(af.UpDownStyle.ButtonStyleUp, aBorderStyle, aBorderColor, aBorderWidth);
			SetButtonBorderStyle(af.UpDownStyle.ButtonStyleUpHover, aBorderStyle, aBorderColor, aBorderWidth);
			SetButtonBorderStyle(af.UpDownStyle.ButtonStyleUpPressed, aBorderStyle, aBorderColor, aBorderWidth);

			SetButtonBorderStyle(af.UpDownStyle.ButtonStyleDown, aBorderStyle, aBorderColor, aBorderWidth);
			SetButtonBorderStyle(af.UpDownStyle.ButtonStyleDownHover, aBorderStyle, aBorderColor, aBorderWidth);
			SetButtonBorderStyle(af.UpDownStyle.ButtonStyleDownPressed, aBorderStyle, aBorderColor, aBorderWidth);
		}

		/// <summary>
		/// Each of these three seeders gives one button style its image and the fixed colors; they
		/// differ only in the image resource string.
		/// </summary>
		internal static void SetCustomButtonDefaultStyle(C1ButtonStyle bs)
		{
			bs.ImageUrl = "res:winxpblue_cust.gif";
			SetButtonDefaultBackColorAndBorder(bs);
		}

		internal static void SetSpinButtonUpDefaultStyle(C1ButtonStyle bs)
		{
			bs.ImageUrl = "res:winxpblue_spin_up.gif";
			SetButtonDefaultBackColorAndBorder(bs);
		}

		internal static void SetSpinButtonDownDefaultStyle(C1ButtonStyle bs)
		{
			bs.ImageUrl = "res:winxpblue_spin_down.gif";
			SetButtonDefaultBackColorAndBorder(bs);
		}
		
		/// <summary>
		/// Brings an auto-format to the baseline every preset builds on, so it must run before any
		/// preset-specific overrides, which it would otherwise wipe out.
		/// </summary>
		internal static void SetDefaultStyle(C1WebInputDesignerAutoFormat af)
		{
			// Reset and ClearDefaults run first so that nothing from earlier assignments on this
			// object survives into the baseline.
			af.Style.Reset();
			af.Style.Font.ClearDefaults();
			af.Style.BorderStyle = BorderStyle.Solid;
			af.Style.BorderColor = Common.Constants.BorderColor_Default;
			af.Style.BorderWidth = Unit.Pixel(1);
			af.Style.BackColor = Color.FromArgb(255,255,255);

			// Every state of a group gets the same image, so hover and pressed differ from normal
			// only through the back colors set below.
			SetCustomButtonDefaultStyle(af.CustomButtonStyle.ButtonStyle);
			SetCustomButtonDefaultStyle(af.CustomButtonStyle.ButtonStyleHover);
			SetCustomButtonDefaultStyle(af.CustomButtonStyle.ButtonStylePressed);

			SetSpinButtonUpDefaultStyle(af.UpDownStyle.ButtonStyleUp);
			SetSpinButtonUpDefaultStyle(af.UpDownStyle.ButtonStyleUpHover);
			SetSpinButtonUpDefaultStyle(af.UpDownStyle.ButtonStyleUpPressed);

			SetSpinButtonDownDefaultStyle(af.UpDownStyle.ButtonStyleDown);
			SetSpinButtonDownDefaultStyle(af.UpDownStyle.ButtonStyleDownHover);
			SetSpinButtonDownDefaultStyle(af.UpDownStyle.ButtonStyleDownPressed);
			// Runs after the per-button seeders, so the colors and borders from the Constants
			// defaults replace theirs; only the images survive from the seeders.
			SetButtonsStyle(af, Common.Constants.Buttons_BackColor_Default, Common.Constants.Buttons_BackColor_Hover_Default, Common.Constants.Buttons_BackColor_Pressed_Default,
				Common.Constants.Buttons_BorderStyle_Default, Common.Constants.Buttons_BorderColor_Default, Common.Constants.Buttons_BorderWidth_Default);
			
			// Font name and size are assigned after the reset and ClearDefaults above, which would
			// otherwise clear them.
			af.Style.Font.Name = Common.Constants.FontName_Default;
			af.Style.Font.Size = Common.Constants.FontSize_Default;
		}

		/// <summary>
		/// Creates the format with only its name, without calling SetDefaultStyle, so its styles
		/// keep whatever the constructor gives them.
		/// </summary>
		internal static C1WebInputDesignerAutoFormat Default()
		{
			C1WebInputDesignerAutoFormat retAF = new C1WebInputDesignerAutoFormat("Default");
			return retAF;
		}
		
		internal static C1WebInputDesignerAutoFormat WindowsXPSilver()
		{
			C1WebInputDesignerAutoFormat retAF = new C1WebInputDesignerAutoFormat("Windows XP Silver");
			// Must precede the overrides below because it resets Style, including the border that
			// is assigned next.
			SetDefaultStyle(retAF);
			retAF.Style.BorderStyle = BorderStyle.Solid;
			retAF.Style.BorderColor = Color.FromArgb(166,171,174);
			retAF.Style.BorderWidth = Unit.Pixel(1);
			// Passes the same color to the buttons' border as to the outer border, so the control
			// and its buttons share one edge color.
			SetButtonsStyle(retAF, Color.FromArgb(197,202,206), Color.FromArgb(218, 224, 228), Color.FromArgb(170, 175, 178),
				BorderStyle.Solid, Color.FromArgb(166,171,174), Unit.Pixel(1));
			return retAF;
		}

		internal static C1WebInputDesignerAutoFormat WindowsXPOlive()
		{
			C1WebInputDesignerAutoFormat retAF = new C1WebInputDesignerAutoFormat("Windows XP Olive");
			SetDefaultStyle(retAF);
			retAF.Style.BorderStyle = BorderStyle.Solid;
			retAF.Style.BorderColor = Color.FromArgb(159,182,114);
			retAF.Style.BorderWidth = Unit.Pixel(1);
			SetButtonsStyle(retAF, Color.FromArgb(183,209,131), Color.FromArgb(204, 234, 147), Color.FromArgb(155, 177, 111),
				BorderStyle.Solid, Color.FromArgb(159,182,114), Unit.Pixel(1));
			return retAF;
		}

		internal static C1WebInputDesignerAutoFormat WindowsXPBlue()
		{
			C1WebInputDesignerAutoFormat retAF = new C1WebInputDesignerAutoFormat("Windows XP Blue");
			SetDefaultStyle(retAF);
			retAF.Style.BorderStyle = BorderStyle.Solid;
			retAF.Style.BorderColor = Color.FromArgb(127,157,185);
			retAF.Style.BorderWidth = Unit.Pixel(1);
			SetButtonsStyle(retAF, Color.FromArgb(154,191,225), Color.FromArgb(175, 216, 255), Color.FromArgb(128, 159, 187),
				BorderStyle.Solid, Color.FromArgb(127,157,185), Unit.Pixel(1));
			return retAF;
		}

		/// <summary>
		/// Unlike the other presets, uses a two-pixel inset outer border with white color and
		/// two-pixel outset button borders.
		/// </summary>
		internal static C1WebInputDesignerAutoFormat Windows2000()
		{
			C1WebInputDesignerAutoFormat retAF = new C1WebInputDesignerAutoFormat("Windows 2000");
			SetDefaultStyle(retAF);
			retAF.Style.BorderStyle = BorderStyle.Inset;
			retAF.Style.BorderColor = Color.FromArgb(255,255,255);
			retAF.Style.BorderWidth = Unit.Pixel(2);
			// Normal buttons are white here; the hover and pressed colors are the same values as
			// the Silver presets.
			SetButtonsStyle(retAF, Color.FromArgb(255,255,255), Color.FromArgb(218, 224, 228), Color.FromArgb(170, 175, 178),
				BorderStyle.Outset, Color.FromArgb(255,255,255), Unit.Pixel(2));
			return retAF;
		}

		/// <summary>
		/// Replaces the images in all nine button styles, keeping the three states of each group on
		/// one image. It must run after SetDefaultStyle, which would otherwise restore the default
		/// images.
		/// </summary>
		private static void SetOfficeImagesUrls(C1WebInputDesignerAutoFormat af)
		{
			af.UpDownStyle.ButtonStyleDown.ImageUrl = "res:office2003_spin_down.gif";
			af.UpDownStyle.ButtonStyleDownHover.ImageUrl = "res:office2003_spin_down.gif";
			af.UpDownStyle.ButtonStyleDownPressed.ImageUrl = "res:office2003_spin_down.gif";
			af.UpDownStyle.ButtonStyleUp.ImageUrl = "res:office2003_spin_up.gif";
			af.UpDownStyle.ButtonStyleUpHover.ImageUrl = "res:office2003_spin_up.gif";
			af.UpDownStyle.ButtonStyleUpPressed.ImageUrl = "res:office2003_spin_up.gif";
			af.CustomButtonStyle.ButtonStyle.ImageUrl = "res:office2003_cust.gif";
			af.CustomButtonStyle.ButtonStyleHover.ImageUrl = "res:office2003_cust.gif";
			af.CustomButtonStyle.ButtonStylePressed.ImageUrl = "res:office2003_cust.gif";
		}

		/// <summary>
		/// Uses the same outer border and button colors as WindowsXPSilver and differs only by the
		/// images set at the end.
		/// </summary>
		internal static C1WebInputDesignerAutoFormat Office2003Silver()
		{
			C1WebInputDesignerAutoFormat retAF = new C1WebInputDesignerAutoFormat("Office 2003 Silver");
			SetDefaultStyle(retAF);
			retAF.Style.BorderStyle = BorderStyle.Solid;
			retAF.Style.BorderColor = Color.FromArgb(166,171,174);
			retAF.Style.BorderWidth = Unit.Pixel(1);
			SetButtonsStyle(retAF, Color.FromArgb(197,202,206), Color.FromArgb(218, 224, 228), Color.FromArgb(170, 175, 178),
				BorderStyle.Solid, Color.FromArgb(166,171,174), Unit.Pixel(1));
			// Called last so these images overwrite the ones SetDefaultStyle assigned.
			SetOfficeImagesUrls(retAF);
			return retAF;
		}

		/// <summary>
		/// Matches WindowsXPOlive in every color and border and differs only by the images applied
		/// last.
		/// </summary>
		internal static C1WebInputDesignerAutoFormat Office2003Olive()
		{
			C1WebInputDesignerAutoFormat retAF = new C1WebInputDesignerAutoFormat("Office 2003 Olive");
			SetDefaultStyle(retAF);
			retAF.Style.BorderStyle = BorderStyle.Solid;
			retAF.Style.BorderColor = Color.FromArgb(159,182,114);
			retAF.Style.BorderWidth = Unit.Pixel(1);
			SetButtonsStyle(retAF, Color.FromArgb(183,209,131), Color.FromArgb(204, 234, 147), Color.FromArgb(155, 177, 111),
				BorderStyle.Solid, Color.FromArgb(159,182,114), Unit.Pixel(1));
			SetOfficeImagesUrls(retAF);
			return retAF;
		}

		/// <summary>
		/// Matches WindowsXPBlue in every color and border and differs only by the images applied
		/// last.
		/// </summary>
		internal static C1WebInputDesignerAutoFormat Office2003Blue()
		{
			C1WebInputDesignerAutoFormat retAF = new C1WebInputDesignerAutoFormat("Office 2003 Blue");
			SetDefaultStyle(retAF);
			retAF.Style.BorderStyle = BorderStyle.Solid;
			retAF.Style.BorderColor = Color.FromArgb(127,157,185);
			retAF.Style.BorderWidth = Unit.Pixel(1);
			SetButtonsStyle(retAF, Color.FromArgb(154,191,225), Color.FromArgb(175, 216, 255), Color.FromArgb(128, 159, 187),
				BorderStyle.Solid, Color.FromArgb(127,157,185), Unit.Pixel(1));
			// As in the other Office presets, the image swap comes last so that the earlier setup
			// does not undo it.
			SetOfficeImagesUrls(retAF);
			return retAF;
		}
        
    }
}
