// Helpers the input controls call and no part declares, written from their callers: the classification and
// conversion of (Japanese) characters of the character filters and edit masks (CharHelper), the window-message,
// hit-test and style numbers of the drop-down forms (Constants, WindowMessages, WindowMessageParameters,
// WindowStyles, WindowFormExStyles), the image, tooltip and region helpers of the drop-down elements (InputUtil),
// the theme reader of their styles (C1FrameworkHelper), the empty-string test (EmptyOrNull), and the form and
// container look-ups and the localization start of the data navigator (StringHelper, ControlLocalizer).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
	/// <summary>Classifies and converts characters: width, kana, case, digits and symbols.</summary>
	internal static class CharHelper
	{
		// the small kana and the big kana they stand for (hiragana; katakana are 0x60 above)
		private const string SmallKana = "ぁぃぅぇぉっゃゅょゎゕゖ";
		private const string BigKana = "あいうえおつやゆよわかけ";
		private const string SmallHalfKatakana = "ｧｨｩｪｫｯｬｭｮ";
		private const string BigHalfKatakana = "ｱｲｳｴｵﾂﾔﾕﾖ";
		// the half-width katakana U+FF66..U+FF9D and their full-width forms
		private const string HalfKatakana = "ｦｧｨｩｪｫｬｭｮｯｰｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝ";
		private const string FullKatakana = "ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン";

		public static bool IsFullWidth(char c)
		{
			if (c < 0x0100)
				return false;
			if (c >= 0xFF61 && c <= 0xFF9F)	// half-width katakana
				return false;
			if (c >= 0xFFE8 && c <= 0xFFEE)	// half-width forms
				return false;
			return true;
		}

		public static bool IsHiragana(char c)
		{
			return c >= 0x3041 && c <= 0x309F;
		}

		public static bool IsKatakana(char c)
		{
			return (c >= 0x30A1 && c <= 0x30FF) || (c >= 0xFF66 && c <= 0xFF9F);
		}

		public static bool IsAlphabet(char c)
		{
			return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= 'ａ' && c <= 'ｚ') || (c >= 'Ａ' && c <= 'Ｚ');
		}

		public static bool IsUpper(char c)
		{
			return (c >= 'A' && c <= 'Z') || (c >= 'Ａ' && c <= 'Ｚ');
		}

		public static bool IsLower(char c)
		{
			return (c >= 'a' && c <= 'z') || (c >= 'ａ' && c <= 'ｚ');
		}

		public static bool IsDigit(char c)
		{
			return (c >= '0' && c <= '9') || (c >= '０' && c <= '９');
		}

		public static bool IsSymbol(char c)
		{
			char h = ToHalfWidth(c);
			return h < 0x80 ? (h > ' ' && !char.IsLetterOrDigit(h)) : (char.IsPunctuation(c) || char.IsSymbol(c));
		}

		/// <summary>Whether the character is written right to left (Hebrew, Arabic and their forms).</summary>
		public static bool IsRTL(char c)
		{
			return (c >= 0x0590 && c <= 0x08FF) || (c >= 0xFB1D && c <= 0xFDFF) || (c >= 0xFE70 && c <= 0xFEFF);
		}

		/// <summary>Whether a kana is big (not one of the small kana such as ぁ or ッ); other characters are big.</summary>
		public static bool IsBigKana(char c)
		{
			return !IsSmallKana(c);
		}

		public static bool IsUpperKana(char c)
		{
			return IsBigKana(c);
		}

		private static bool IsSmallKana(char c)
		{
			return SmallKana.IndexOf(c) >= 0 || SmallKana.IndexOf((char)(c - 0x60)) >= 0 && c >= 0x30A1 && c <= 0x30F6
				|| SmallHalfKatakana.IndexOf(c) >= 0;
		}

		/// <summary>The big kana of a small kana (ぁ gives あ, ッ gives ツ); other characters are kept.</summary>
		public static char ToUpperKana(char c)
		{
			int i = SmallKana.IndexOf(c);
			if (i >= 0)
				return BigKana[i];
			if (c >= 0x30A1 && c <= 0x30F6)
			{
				i = SmallKana.IndexOf((char)(c - 0x60));
				if (i >= 0)
					return (char)(BigKana[i] + 0x60);
			}
			i = SmallHalfKatakana.IndexOf(c);
			return i >= 0 ? BigHalfKatakana[i] : c;
		}

		/// <summary>Whether a kana is small (ぁ, ッ, ｧ ...).</summary>
		public static bool IsLowerKana(char c)
		{
			return IsSmallKana(c);
		}

		/// <summary>Whether a big kana has a small form (あ, ツ, ｱ ...).</summary>
		public static bool HasLowerKana(char c)
		{
			return ToLowerKana(c) != c;
		}

		/// <summary>The small kana of a big kana (あ gives ぁ, ツ gives ッ); other characters are kept.</summary>
		public static char ToLowerKana(char c)
		{
			int i = BigKana.IndexOf(c);
			if (i >= 0)
				return SmallKana[i];
			if (c >= 0x30A1 && c <= 0x30F6)
			{
				i = BigKana.IndexOf((char)(c - 0x60));
				if (i >= 0)
					return (char)(SmallKana[i] + 0x60);
			}
			i = BigHalfKatakana.IndexOf(c);
			return i >= 0 ? SmallHalfKatakana[i] : c;
		}

		// the full-width katakana that take a voiced (+1) or semi-voiced (+2) mark
		private const string VoicedBase = "カキクケコサシスセソタチツテトハヒフヘホ";
		private const string SemiVoicedBase = "ハヒフヘホ";

		/// <summary>
		/// The half-width form of a character as one or two characters: a voiced or semi-voiced katakana (ガ, パ, ヴ)
		/// becomes its half-width base and the half-width mark (ｶﾞ, ﾊﾟ, ｳﾞ).
		/// </summary>
		public static char[] ToHalfWidthEx(char c)
		{
			if (c == 'ヴ')
				return new char[] { ToHalfWidth('ウ'), '\uFF9E' };
			if (VoicedBase.IndexOf((char)(c - 1)) >= 0)
				return new char[] { ToHalfWidth((char)(c - 1)), '\uFF9E' };
			if (SemiVoicedBase.IndexOf((char)(c - 2)) >= 0)
				return new char[] { ToHalfWidth((char)(c - 2)), '\uFF9F' };
			return new char[] { ToHalfWidth(c) };
		}

		/// <summary>
		/// The full-width character of a half-width one followed by an optional voiced or semi-voiced mark (ｶﾞ gives
		/// ガ); <paramref name="valid"/> is false when the mark does not go with the character, which is then given
		/// without it.
		/// </summary>
		public static char ToFullWidth(out bool valid, char[] chars)
		{
			char full = ToFullWidth(chars[0]);
			valid = true;
			if (chars.Length < 2)
				return full;
			if (chars[1] == '\uFF9E')
			{
				if (full == 'ウ')
					return 'ヴ';
				if (VoicedBase.IndexOf(full) >= 0)
					return (char)(full + 1);
			}
			else if (chars[1] == '\uFF9F' && SemiVoicedBase.IndexOf(full) >= 0)
				return (char)(full + 2);
			valid = false;
			return full;
		}

		/// <summary>The katakana of a hiragana (full-width); other characters are kept.</summary>
		public static char ToKatakana(char c)
		{
			return c >= 0x3041 && c <= 0x3096 ? (char)(c + 0x60) : c;
		}

		/// <summary>The hiragana of a katakana (a half-width one made full-width first); other characters are kept.</summary>
		public static char ToHiragana(char c)
		{
			c = ToFullWidth(c);
			return c >= 0x30A1 && c <= 0x30F6 ? (char)(c - 0x60) : c;
		}

		/// <summary>The full-width form of an ASCII character, a space or a half-width katakana.</summary>
		public static char ToFullWidth(char c)
		{
			if (c == ' ')
				return '\u3000';
			if (c > ' ' && c < 0x7F)
				return (char)(c - 0x21 + 0xFF01);
			int i = HalfKatakana.IndexOf(c);
			return i >= 0 ? FullKatakana[i] : c;
		}

		/// <summary>The half-width form of a full-width ASCII character, space or katakana.</summary>
		public static char ToHalfWidth(char c)
		{
			if (c == '\u3000')
				return ' ';
			if (c >= 0xFF01 && c <= 0xFF5E)
				return (char)(c - 0xFF01 + 0x21);
			int i = FullKatakana.IndexOf(c);
			return i >= 0 ? HalfKatakana[i] : c;
		}
	}

	/// <summary>The window messages the drop-down forms handle.</summary>
	internal static class Constants
	{
		public const int WM_NCPAINT = 0x0085;
		public const int WM_KEYDOWN = 0x0100;
		public const int WM_SYSKEYDOWN = 0x0104;
		public const int WM_CANCELMODE = 0x001F;
		public const int WM_CONTEXTMENU = 0x007B;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_LBUTTONUP = 0x0202;
		public const int WM_LBUTTONDBLCLK = 0x0203;
		public const int WM_MOUSEWHEEL = 0x020A;
	}

	internal enum WindowMessages
	{
		WM_CANCELMODE = 0x001F,
		WM_MOUSEACTIVATE = 0x0021,
		WM_NCCALCSIZE = 0x0083,
		WM_NCHITTEST = 0x0084,
		WM_NCPAINT = 0x0085,
		WM_NCACTIVATE = 0x0086,
		WM_SYSCOMMAND = 0x0112,
	}

	/// <summary>Hit-test results of WM_NCHITTEST and the system command of WM_SYSCOMMAND.</summary>
	internal enum WindowMessageParameters
	{
		HTLEFT = 10,
		HTRIGHT = 11,
		HTTOP = 12,
		HTTOPLEFT = 13,
		HTTOPRIGHT = 14,
		HTBOTTOM = 15,
		HTBOTTOMLEFT = 16,
		HTBOTTOMRIGHT = 17,
		SC_MINIMIZE = 0xF020,
	}

	internal enum WindowStyles : uint
	{
		WS_CLIPCHILDREN = 0x02000000,
		WS_THICKFRAME = 0x00040000,
	}

	internal enum WindowFormExStyles
	{
		WS_EX_TOPMOST = 0x00000008,
		WS_EX_TOOLWINDOW = 0x00000080,
	}

	/// <summary>Image, tooltip and region helpers of the drop-down elements.</summary>
	internal static class InputUtil
	{
		/// <summary>The image size of an element whose size is not set: its image keeps its own size.</summary>
		public static readonly Size NotSetSize = new Size(-1, -1);

		/// <summary>An image of the library's resources (C1.Win.GaldaZo.Resources.*); null when there is none.</summary>
		public static Image GetImageFromResource(string name)
		{
			return DrawUtil.GetImageFromResources(name);
		}

		/// <summary>The image scaled to 16x16 pixels (a 16x16 image or none is returned as it is).</summary>
		public static Image ScaleImageTo16x16(Image image)
		{
			if (image == null || (image.Width == 16 && image.Height == 16))
				return image;
			Bitmap bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.DrawImage(image, new Rectangle(0, 0, 16, 16));
			}
			return bmp;
		}

		/// <summary>The text of a tooltip: line breaks kept, tabs as spaces.</summary>
		public static string StringToToolTip(string text)
		{
			return text == null ? null : text.Replace('\t', ' ');
		}

		/// <summary>Whether the mouse is over the element.</summary>
		public static bool IsElementHot(Element element)
		{
			return element.IsHot;
		}

		/// <summary>The image at the index of a strip of count images side by side.</summary>
		public static Image ExtractImageH(Image batchImage, int index, int count)
		{
			if (batchImage == null || index >= count)
				return null;
			int w = batchImage.Width / count, h = batchImage.Height;
			Bitmap image = new Bitmap(w, h);
			using (Graphics g = Graphics.FromImage(image))
				g.DrawImage(batchImage, new Rectangle(0, 0, w, h), index * w, 0, w, h, GraphicsUnit.Pixel);
			return image;
		}

		/// <summary>The image at the index of a strip of count images one above the other.</summary>
		public static Image ExtractImageV(Image batchImage, int index, int count)
		{
			if (batchImage == null || index >= count)
				return null;
			int w = batchImage.Width, h = batchImage.Height / count;
			Bitmap image = new Bitmap(w, h);
			using (Graphics g = Graphics.FromImage(image))
				g.DrawImage(batchImage, new Rectangle(0, 0, w, h), 0, index * h, w, h, GraphicsUnit.Pixel);
			return image;
		}

		/// <summary>The region of a popup of the size with its corners cut off by one pixel.</summary>
		public static Region CreatePopupRegion(int width, int height)
		{
			Region region = new Region(new Rectangle(0, 0, width, height));
			region.Exclude(new Rectangle(0, 0, 1, 1));
			region.Exclude(new Rectangle(width - 1, 0, 1, 1));
			region.Exclude(new Rectangle(0, height - 1, 1, 1));
			region.Exclude(new Rectangle(width - 1, height - 1, 1, 1));
			return region;
		}
	}

	/// <summary>Reads the colours of a style from a theme.</summary>
	internal static class C1FrameworkHelper
	{
		/// <summary>Sets the colours, font and border the theme holds under the path on the style.</summary>
		public static void ApplyStyle(C1ThemeProxy proxy, Style style, string path)
		{
			if (proxy == null || style == null)
				return;
			if (!path.EndsWith("\\"))
				path += "\\";
			if (proxy.HasValue(path + "BackColor"))
				style.BackColor = proxy.GetColor(path + "BackColor");
			if (proxy.HasValue(path + "ForeColor"))
				style.ForeColor = proxy.GetColor(path + "ForeColor");
			if (proxy.HasValue(path + "Font"))
				style.Font = proxy.GetFont(path + "Font");
			if (proxy.HasValue(path + "Border\\Color"))
				style.BorderColor = proxy.GetColor(path + "Border\\Color");
		}
	}

	internal static class StringExtensions
	{
		/// <summary>Whether the string is null or empty.</summary>
		public static bool EmptyOrNull(this string s)
		{
			return string.IsNullOrEmpty(s);
		}
	}

	/// <summary>Look-ups of the data navigator.</summary>
	internal static class StringHelper
	{
		/// <summary>Whether the navigator restarts its auto-repeat timer after each tick (off).</summary>
		internal static bool ResetTimerOnTick;

		public static bool IsEmptyString(string s)
		{
			return string.IsNullOrEmpty(s);
		}

		/// <summary>The nearest container control the control stands in (the one an error provider draws on).</summary>
		public static ContainerControl FindContainerControl(Control control)
		{
			for (Control c = control.Parent; c != null; c = c.Parent)
			{
				ContainerControl container = c as ContainerControl;
				if (container != null)
					return container;
			}
			return null;
		}

		/// <summary>The form the control stands on (the designer's form at design time).</summary>
		public static Control FindDesignForm(Control control)
		{
			return control.FindForm();
		}
	}

	/// <summary>Prepares a control's localized strings.</summary>
	internal static class ControlLocalizer
	{
		/// <summary>
		/// The strings of this library are read through StringsManager in the current UI culture at each use, so a
		/// control needs nothing prepared before it reads them.
		/// </summary>
		public static void Initialize(Type controlType, object control)
		{
		}
	}
}
