/*
 * Reads colors from the current Windows visual style for drawing text-edit controls and their spin
 * buttons, and returns system colors instead when the application is not rendering with visual
 * styles. Every color property shares one per-thread VisualStyleRenderer. It is created on the
 * first call on a thread, and later calls point it at the element they need with SetParameters
 * before reading a color. The hover and pressed button colors are derived from the spin button's
 * fill hint by shifting each channel by 20. The file also declares uxtheme interop entry points
 * and helpers that pack and unpack colors as 0x00BBGGRR integers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Runtime.InteropServices;
using System.Text;

namespace C1.Web.GaldaZo.Design
{
	/// <summary>
	/// This class is used to retrieve information about current visual style.
	/// </summary>
	public static class C1VisualStyleInformation
	{
		#region Native methods
		// GetCurrentThemeName returns the canonical color scheme name.
		[DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
		internal static extern int GetCurrentThemeName(StringBuilder themeFileName, int maxFileNameChars, StringBuilder colorBuff, int maxColorChars, StringBuilder sizeBuff, int maxSizeChars);
		// GetThemeDocumentationProperty retrieves the specified documentation property
		// from the [documentation] section of the Visual Style (.msstyles) file.
		[DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
		internal static extern int GetThemeDocumentationProperty([In,  MarshalAs(UnmanagedType.LPWStr)] string themeName, [In,  MarshalAs(UnmanagedType.LPWStr)] string propertyName, StringBuilder value, int maxValueChars);
		// IsAppThemed determines whether visual styles are both available and active for the current process.
		[DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
		internal static extern bool IsAppThemed();
		// GetThemeSysInt retrieves an integer Theme System Metric value based on the specified metric ID.
		[DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
		internal static extern int GetThemeSysInt(HandleRef theme, int propertyId, ref int value);
		// GetThemeSysBool retrieves the boolean value of the specified Theme System Metric.
		[DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
		internal static extern bool GetThemeSysBool(HandleRef theme, int boolId);
		// GetThemeString retrieves a string value for the specified property.
		[DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
		internal static extern int GetThemeString(HandleRef theme, int partId, int stateId, int propertyId, StringBuilder buffer, int maxBufferChars);
		// GetThemePosition retrieves an offset point value for the specified property.
		[DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
		internal static extern int GetThemePosition(HandleRef theme, int partId, int stateId, int propertyId, [Out] ThemePosition point);
		// CloseThemeData should be called when an application has finished drawing a widget with visual styles.
		[DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
		internal static extern int CloseThemeData(HandleRef theme);
		#endregion
		#region Internal classes
		// Position class.
		[StructLayout(LayoutKind.Sequential)]
		internal class ThemePosition
		{
			#region Public constructors
			/// <summary>
			/// Sequential layout keeps X before Y in memory, so a native call that writes to this
			/// object fills them as two consecutive ints.
			/// </summary>
			public ThemePosition()
			{
			}
			public ThemePosition(int x, int y)
			{
				this.X = x;
				this.Y = y;
			}
			#endregion
			#region Public fields
			public int X;
			public int Y;
			#endregion
		}

		internal struct ThemeCodes
		{
			static ThemeCodes()
			{
				FirstCode = 1001;
				SecondCode = 1301;
			}
			#region Public fields
			internal static int FirstCode;
			internal static int SecondCode;
			#endregion
		}

		internal struct MetadataKeys
		{
			static MetadataKeys()
			{
				DisplayNameKey = "DisplayName";
				CompanyKey = "Company";
				AuthorKey = "Author";
				CopyrightKey = "Copyright";
				UrlKey = "Url";
				VersionKey = "Version";
				DescriptionKey = "Description";
			}
			#region Public fields
			internal static string DisplayNameKey;
			internal static string CompanyKey;
			internal static string AuthorKey;
			internal static string CopyrightKey;
			internal static string UrlKey;
			internal static string VersionKey;
			internal static string DescriptionKey;
			#endregion
		}
		#endregion
		#region Internal methods
		/// <summary>
		/// Packs red into bits 0-7, green into 8-15 and blue into 16-23, and drops alpha; for
		/// example R=0x12, G=0x34, B=0x56 gives 0x563412.
		/// </summary>
		internal static int ToRgb(Color color)
		{
			return (color.R | (color.G << 8) | (color.B << 16));
		}
		internal static Color FromRgb(int rgb)
		{
			// Reverses ToRgb, so 0x563412 yields R=0x12, G=0x34, B=0x56. Bits above 23 are
			// ignored, and Color.FromArgb with three arguments makes the result fully opaque.
			int red = rgb & 0xFF;
			int green = (rgb >> 8) & 0xFF;
			int blue = (rgb >> 16) & 0xFF;
			return Color.FromArgb(red, green, blue);
		}
		#endregion
		#region Internal members
		/// <summary>
		/// Allows to check whether visual styles are enabled by user for the selected application.
		/// </summary>
		internal static bool IsEnabledByUser
		{
			get
			{
				// OS support is checked first, so IsAppThemed in uxtheme is only called when the
				// Themes feature is present.
				if (!IsSupportedByOS)
				{
					return false;
				}
				return IsAppThemed();
			}
		}

		internal static bool IsSupportedByOS
		{
			get
			{
				// This only reports that the OS can do visual styles, not that they are switched
				// on.
				return OSFeature.Feature.IsPresent(OSFeature.Themes);
			}
		}
		
		/// <summary>
		/// Each thread gets its own renderer, starting as null, which is why every getter checks
		/// for null. The getters leave it pointing at whatever element they last set, so each
		/// getter sets its own element before reading a color.
		/// </summary>
		[ThreadStatic]
		internal static VisualStyleRenderer CachedRenderer;
		internal static Color TextControlBackColor
		{
			get
			{
				// When visual styles are off for the application, the getter returns a system
				// color and does not touch the renderer.
				if (!Application.RenderWithVisualStyles)
				{
					return SystemColors.Window;
				}
				// The first call on a thread allocates the renderer. Later calls reuse it and
				// retarget it with SetParameters.
				if (CachedRenderer == null)
				{
					CachedRenderer = new VisualStyleRenderer(VisualStyleElement.TextBox.TextEdit.Normal);
				}
				else
				{
					CachedRenderer.SetParameters(VisualStyleElement.TextBox.TextEdit.Normal);
				}
				return CachedRenderer.GetColor(ColorProperty.FillColor);
			}
		}

		internal static Color TextControlBorderColor
		{
			get
			{
				if (!Application.RenderWithVisualStyles)
				{
					return SystemColors.ActiveBorder;
				}
				if (CachedRenderer == null)
				{
					CachedRenderer = new VisualStyleRenderer(VisualStyleElement.TextBox.TextEdit.Normal);
				}
				else
				{
					CachedRenderer.SetParameters(VisualStyleElement.TextBox.TextEdit.Normal);
				}
				// The border color is read from the same TextEdit Normal element that the back
				// color uses.
				return CachedRenderer.GetColor(ColorProperty.BorderColor);
			}
		}

		internal static Color TextControlButtonsBackColor
		{
			get
			{
				if (!Application.RenderWithVisualStyles)
				{
					return SystemColors.ButtonFace;
				}
				if (CachedRenderer == null)
				{
					CachedRenderer = new VisualStyleRenderer(VisualStyleElement.Spin.Up.Normal);
				}
				else
				{
					CachedRenderer.SetParameters(VisualStyleElement.Spin.Up.Normal);
				}
				// Button colors come from the FillColorHint of the spin control's Up button in its
				// Normal state.
				return CachedRenderer.GetColor(ColorProperty.FillColorHint);
			}
		}

		internal static Color TextControlButtonsHoverColor
		{
			get
			{
				if (!Application.RenderWithVisualStyles)
				{
					return SystemColors.ButtonHighlight;
				}
				if (CachedRenderer == null)
				{
					CachedRenderer = new VisualStyleRenderer(VisualStyleElement.Spin.Up.Normal);
				}
				else
				{
					CachedRenderer.SetParameters(VisualStyleElement.Spin.Up.Normal);
				}
				// Each channel is raised by 20 only if the result stays at or below 255. A channel
				// that would overflow keeps its original value rather than being clamped. For
				// example, (240, 200, 100) becomes (240, 220, 120).
				Color textControlButtonsHoverColor0 = CachedRenderer.GetColor(ColorProperty.FillColorHint);
				int red = textControlButtonsHoverColor0.R;
				if ((textControlButtonsHoverColor0.R + 20) <= 0xFF)
				{
					red = textControlButtonsHoverColor0.R + 20;
				}
				int green = textControlButtonsHoverColor0.G;
				if ((textControlButtonsHoverColor0.G + 20) <= 0xFF)
				{
					green = textControlButtonsHoverColor0.G + 20;
				}
				int blue = textControlButtonsHoverColor0.B;
				if ((textControlButtonsHoverColor0.B + 20) <= 0xFF)
				{
					blue = textControlButtonsHoverColor0.B + 20;
				}
				textControlButtonsHoverColor0 = Color.FromArgb(red, green, blue);
				return(textControlButtonsHoverColor0);
			}
		}

		internal static Color TextControlButtonsPressedColor
		{
			get
			{
				if (!Application.RenderWithVisualStyles)
				{
					// Without visual styles, the pressed color falls back to the same
					// ButtonHighlight as the hover color.
					return SystemColors.ButtonHighlight;
				}
				if (CachedRenderer == null)
				{
					CachedRenderer = new VisualStyleRenderer(VisualStyleElement.Spin.Up.Normal);
				}
				else
				{
					CachedRenderer.SetParameters(VisualStyleElement.Spin.Up.Normal);
				}
				// Each channel is lowered by 20 only if the result stays at or above 0. Otherwise
				// the channel is left unchanged. For example, (10, 100, 200) becomes (10, 80,
				// 180).
				Color textControlButtonsPressedColor0 = CachedRenderer.GetColor(ColorProperty.FillColorHint);
				int red = textControlButtonsPressedColor0.R;
				if ((textControlButtonsPressedColor0.R - 20) >= 0)
				{
					red = textControlButtonsPressedColor0.R - 20;
				}
				int green = textControlButtonsPressedColor0.G;
				if ((textControlButtonsPressedColor0.G - 20) >= 0)
				{
					green = textControlButtonsPressedColor0.G - 20;
				}
				int blue = textControlButtonsPressedColor0.B;
				if ((textControlButtonsPressedColor0.B - 20) >= 0)
				{
					blue = textControlButtonsPressedColor0.B - 20;
				}
				textControlButtonsPressedColor0 = Color.FromArgb(red, green, blue);
				return(textControlButtonsPressedColor0);
			}
		}

		internal static Color TextControlButtonsBorderColor
		{
			get
			{
				if (!Application.RenderWithVisualStyles)
				{
					return SystemColors.ActiveBorder;
				}
				if (CachedRenderer == null)
				{
					CachedRenderer = new VisualStyleRenderer(VisualStyleElement.TextBox.TextEdit.Normal);
				}
				else
				{
					CachedRenderer.SetParameters(VisualStyleElement.TextBox.TextEdit.Normal);
				}
				// This uses the same TextEdit Normal border lookup as TextControlBorderColor, so
				// both properties return the same value.
				return CachedRenderer.GetColor(ColorProperty.BorderColor);
			}
		}
		#endregion
	}
}
