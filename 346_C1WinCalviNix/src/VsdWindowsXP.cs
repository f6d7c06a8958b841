/*
 * Supplies the WindowsXP look: it reports its look-and-feel and visual style, gives main menu bars
 * the system menu colour, and reads topic link and page caption text colours from the theme data
 * of the explorer bar class. Each colour getter opens a theme handle with no window, reads one
 * colour by part, state and property arguments, closes the handle and converts the result from a
 * Win32 colour value. Nothing is cached, so every get repeats these calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using XPTheme = ThemeHelper; // the uxtheme calls under the name 322 gives them

namespace C1.Win.CalviNix
{
	internal class VsdWindowsXP : VisualStyleDescriptor
	{
		public VsdWindowsXP(IC1StyledControl bar)
			: base(bar)
		{}

		//Public class properties:

		//LookAndFeel
		public override LookAndFeelEnum LookAndFeel { get { return LookAndFeelEnum.WindowsXP; } }

		//Paint style
		public override VisualStyle VisualStyle { get { return VisualStyle.WindowsXP; } }

		/// <summary>
		/// Main menu bars get the system menu colour, and every other bar keeps the base default.
		/// </summary>
		public override Color DefaultBackColor { get { return this.Bar is C1MainMenu ? SystemColors.Menu : base.DefaultBackColor; } }
		/// <summary>
		/// Fetched through the theme helper with index 30 on each get, not cached.
		/// </summary>
		public Color MainMenuColor { get { return XPTheme.GetSystemColor(30); } }

		// TopicLink hot Color...
		public override Color DefaultTopicLinkTextColorHot
		{
			get
			{
				// colorRef starts at 0 and the GetThemeColor result is not checked, so if the call
				// leaves colorRef unwritten the getter returns black.
				int colorRef = 0;
				// ToString yields the enum member's name, which is passed as the theme class list.
				CLASSES cLASS = CLASSES.EXPLORERBAR;
				// A theme handle is opened on every get and closed once the colour is read.
				IntPtr theme = XPTheme.OpenThemeData(IntPtr.Zero, cLASS.ToString());
				XPTheme.GetThemeColor(theme, 5, 2, 3803, ref colorRef);
				XPTheme.CloseThemeData(theme);
				// FromWin32 reads the value as a Win32 COLORREF, with red in the low byte.
				return ColorTranslator.FromWin32(colorRef);
			}
		}

		// TopicLink normal Color...
		public override Color DefaultTopicLinkTextColor
		{
			// Follows the same pattern as the hot getter and differs only in the state argument, 1
			// instead of 2.
			get
			{
				int colorRef = 0;
				CLASSES cLASS = CLASSES.EXPLORERBAR;
				IntPtr theme = XPTheme.OpenThemeData(IntPtr.Zero, cLASS.ToString());
				XPTheme.GetThemeColor(theme, 5, 1, 3803, ref colorRef);
				XPTheme.CloseThemeData(theme);
				return ColorTranslator.FromWin32(colorRef);
			}
		}

		/// <summary>
		/// Page captions pass part argument 8 and special page captions pass 12, where topic links
		/// pass 5.
		/// </summary>
		public override Color DefaultPageCaptionForeColor
		{
			get
			{
				int colorRef = 0;
				CLASSES cLASS = CLASSES.EXPLORERBAR;
				IntPtr theme = XPTheme.OpenThemeData(IntPtr.Zero, cLASS.ToString());
				XPTheme.GetThemeColor(theme, 8, 1, 3803, ref colorRef);
				XPTheme.CloseThemeData(theme);
				return ColorTranslator.FromWin32(colorRef);
			}
		}

		public override Color DefaultPageCaptionForeColorHot
		{
			get
			{
				int colorRef = 0;
				CLASSES cLASS = CLASSES.EXPLORERBAR;
				IntPtr theme = XPTheme.OpenThemeData(IntPtr.Zero, cLASS.ToString());
				XPTheme.GetThemeColor(theme, 8, 1, 3803, ref colorRef);
				XPTheme.CloseThemeData(theme);
				return ColorTranslator.FromWin32(colorRef);
			}
		}

		/// <summary>
		/// Both pressed variants pass state argument 3.
		/// </summary>
		public override Color DefaultPageCaptionForeColorPressed
		{
			get
			{
				int colorRef = 0;
				CLASSES cLASS = CLASSES.EXPLORERBAR;
				IntPtr theme = XPTheme.OpenThemeData(IntPtr.Zero, cLASS.ToString());
				XPTheme.GetThemeColor(theme, 8, 3, 3803, ref colorRef);
				XPTheme.CloseThemeData(theme);
				return ColorTranslator.FromWin32(colorRef);
			}
		}

		public override Color SpecialPageCaptionForeColor
		{
			get
			{
				int colorRef = 0;
				CLASSES cLASS = CLASSES.EXPLORERBAR;
				IntPtr theme = XPTheme.OpenThemeData(IntPtr.Zero, cLASS.ToString());
				XPTheme.GetThemeColor(theme, 12, 1, 3803, ref colorRef);
				XPTheme.CloseThemeData(theme);
				return ColorTranslator.FromWin32(colorRef);
			}
		}

		public override Color SpecialPageCaptionForeColorHot
		{
			get
			{
				int colorRef = 0;
				CLASSES cLASS = CLASSES.EXPLORERBAR;
				IntPtr theme = XPTheme.OpenThemeData(IntPtr.Zero, cLASS.ToString());
				XPTheme.GetThemeColor(theme, 12, 1, 3803, ref colorRef);
				XPTheme.CloseThemeData(theme);
				return ColorTranslator.FromWin32(colorRef);
			}
		}

		public override Color SpecialPageCaptionForeColorPressed
		{
			get
			{
				int colorRef = 0;
				CLASSES cLASS = CLASSES.EXPLORERBAR;
				IntPtr theme = XPTheme.OpenThemeData(IntPtr.Zero, cLASS.ToString());
				XPTheme.GetThemeColor(theme, 12, 3, 3803, ref colorRef);
				XPTheme.CloseThemeData(theme);
				return ColorTranslator.FromWin32(colorRef);
			}
		}
	}
}
