/*
 * Holds default values and fixed strings for the input controls: toolbox markup templates, image
 * names, font, border and button sizes, colors, messages, registry key paths and a help file path.
 * The color defaults are properties that query C1VisualStyleInformation on every read. Each
 * returns the visual-style color when IsSupportedByOS is true and a fixed RGB grey or white
 * otherwise. The other members are constants or static fields set once when the type initializes.
 */
using System.Drawing;
using System.Web.UI.WebControls;
using Microsoft.Win32; 

namespace C1.Web.GaldaZo.Common
{
	internal class Constants
	{
		internal const int	DefaultInputWidthPx = 150;
		internal const int	DefaultInputHeightPx = 16;

		/// <summary>
		/// {0} is a composite-format placeholder for the tag prefix and appears twice, so
		/// formatting with "cc1" gives "&lt;cc1:C1WebMaskEdit
		/// runat=server&gt;&lt;/cc1:C1WebMaskEdit&gt;"; the four templates below work the same way.
		/// </summary>
		internal const string C1WebMaskEditToolboxData = "<{0}:C1WebMaskEdit runat=server></{0}:C1WebMaskEdit>";
		internal const string C1WebDateEditToolboxData = "<{0}:C1WebDateEdit runat=server></{0}:C1WebDateEdit>";
		internal const string C1WebNumericEditToolboxData = "<{0}:C1WebNumericEdit runat=server></{0}:C1WebNumericEdit>";
		internal const string C1WebPercentEditToolboxData = "<{0}:C1WebPercentEdit runat=server></{0}:C1WebPercentEdit>";
		internal const string C1WebCurrencyEditToolboxData = "<{0}:C1WebCurrencyEdit runat=server></{0}:C1WebCurrencyEdit>";

		#region Default property values
		#region Images
		internal static string SpinButtonUp_ImageUrl_Default = "res:winxpblue_spin_up.gif";
		internal static string SpinButtonDown_ImageUrl_Default = "res:winxpblue_spin_down.gif";
		internal static string CustomButton_ImageUrl_Default = "res:winxpblue_cust.gif";
		#endregion

		#region Borders
		internal static BorderStyle	BorderStyle_Default = BorderStyle.Solid;
		#endregion

		#region Font
		internal static string FontName_Default = "Verdana";
		/// <summary>
		/// Parsed from text once, when the type is first used, not on each read.
		/// </summary>
		internal static FontUnit FontSize_Default = FontUnit.Parse("8 pt");
		#endregion

		#region Button Properties
		internal static Unit Buttons_ButtonWidth_Default = Unit.Pixel(16);
		#endregion

		#region ButtonsStyle Properties

		internal static BorderStyle	Buttons_BorderStyle_Default = BorderStyle.Solid;

		#endregion

		#endregion

		#region Colors
		/// <summary>
		/// Because this is a property, OS visual-style support is checked on every read, so two
		/// reads can differ. The fallback is light grey (240,240,240); the color properties below
		/// follow the same pattern with their own fallbacks.
		/// </summary>
		internal static Color	Buttons_BackColor_Default
		{
			get
			{
				if (C1.Web.GaldaZo.Design.C1VisualStyleInformation.IsSupportedByOS)
				{
					return C1.Web.GaldaZo.Design.C1VisualStyleInformation.TextControlButtonsBackColor;
				}

				return Color.FromArgb(240, 240, 240);
			}
		}

		internal static Color Buttons_BackColor_Hover_Default
		{
			get
			{
				if (C1.Web.GaldaZo.Design.C1VisualStyleInformation.IsSupportedByOS)
				{
					return C1.Web.GaldaZo.Design.C1VisualStyleInformation.TextControlButtonsHoverColor;
				}

				return Color.FromArgb(225, 225, 225);
			}
		}

		internal static Color Buttons_BackColor_Pressed_Default
		{
			get
			{
				if (C1.Web.GaldaZo.Design.C1VisualStyleInformation.IsSupportedByOS)
				{
					return C1.Web.GaldaZo.Design.C1VisualStyleInformation.TextControlButtonsPressedColor;
				}

				return Color.FromArgb(210, 210, 210);
			}
		}

		internal static Color BackColor_Default
		{
			get
			{
				if (C1.Web.GaldaZo.Design.C1VisualStyleInformation.IsSupportedByOS)
				{
					return C1.Web.GaldaZo.Design.C1VisualStyleInformation.TextControlBackColor;
				}

				return Color.FromArgb(255, 255, 255);
			}
		}

		internal static Color BorderColor_Default
		{
			get
			{
				if (C1.Web.GaldaZo.Design.C1VisualStyleInformation.IsSupportedByOS)
				{
					return C1.Web.GaldaZo.Design.C1VisualStyleInformation.TextControlBorderColor;
				}

				return Color.FromArgb(192, 192, 192);
			}
		}
		/// <summary>
		/// Unlike the color defaults, this is a fixed 1-pixel value with no visual-style check.
		/// </summary>
		internal static Unit Buttons_BorderWidth_Default
		{
			get
			{
				return Unit.Pixel(1);
			}
		}

		internal static Color Buttons_BorderColor_Default
		{
			get
			{
				if (C1.Web.GaldaZo.Design.C1VisualStyleInformation.IsSupportedByOS)
				{
					return C1.Web.GaldaZo.Design.C1VisualStyleInformation.TextControlButtonsBorderColor;
				}

				return Color.FromArgb(192, 192, 192);
			}
		}

		#endregion

		internal static string UnspecifiedScript = "<unspecified>";
		
		/// <summary>
		/// {0} is a placeholder for the name of the item the XML file lacks.
		/// </summary>
		internal static string c_xmlNotContainInformation = "Xml file does not contain information for {0}.";

		// Assembly not installed error
		internal static readonly string AssemblyNotInstalled = "Error! Possible " + "assembly C1.Web.CalviNix.dll is not installed into Gac.";

		/// <summary>
		/// Registry subkey paths with no hive; the four differ only in the version segment under
		/// which the assembly folder is registered.
		/// </summary>
		internal static readonly string StrVSAssemblyFoldersRegKeyStudio = @"SOFTWARE\Microsoft\.NETFramework\AssemblyFolders\ZenleRen ASP.NET";
		internal static readonly string StrVSAssemblyFoldersRegKeyStudio70 = @"SOFTWARE\Microsoft\VisualStudio\7.0\AssemblyFolders\ZenleRen ASP.NET";
		internal static readonly string StrVSAssemblyFoldersRegKeyStudio71 = @"SOFTWARE\Microsoft\VisualStudio\7.1\AssemblyFolders\ZenleRen ASP.NET";
		internal static readonly string StrVSAssemblyFoldersRegKeyStudio80 = @"SOFTWARE\Microsoft\VisualStudio\8.0\AssemblyFolders\ZenleRen ASP.NET";

		/// <summary>
		/// Starts with a backslash so it can be appended directly to a directory path; HelpFileName
		/// below follows the same pattern.
		/// </summary>
		internal static readonly string StrZenleRenPath = @"\VelteNor Studio.NET";

		internal static string HelpFileName = @"\Help\c1webinput.2.chm";
	}
}
