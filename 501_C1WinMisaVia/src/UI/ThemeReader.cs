// Written from its callers (MisaVia.ThemeChanged, C1Calendar's theme, the views' styles): the scheduler's theme
// reader. C1ThemeProxy reads a C1Theme's values by path, ThemeBrushHelper reads a themed background, and
// C1FrameworkHelper fills a framework Style (and its hot state) from the values under a path. 225_C1Win's
// C1FrameworkHelper is written for another framework version (GradientMode.Path, interpolation colours); this one
// fills the 266_C1 framework's Style.
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace C1.Win.C1Themes.Shared
{
	internal class C1ThemeProxy
	{
		private readonly C1Theme _theme;

		public C1ThemeProxy(object theme)
		{
			_theme = (C1Theme)theme;
		}

		public C1Theme Theme
		{
			get { return _theme; }
		}

		public bool HasValue(string path)
		{
			return _theme.HasValue(path);
		}

		public bool IsTreeEmpty(string path)
		{
			return _theme.IsTreeEmpty(path);
		}

		public Color GetColor(string path)
		{
			return _theme.GetColor(path);
		}

		public bool GetBool(string path)
		{
			return _theme.GetBool(path);
		}

		public string GetString(string path)
		{
			return _theme.GetString(path);
		}

		public Font GetFont(string path)
		{
			return _theme.GetFont(path);
		}

		public Image GetImage(string path)
		{
			return _theme.GetImage(path);
		}

		public Color GetColor(string path, Color defaultValue)
		{
			return _theme.GetColor(path, defaultValue);
		}

		public int GetInt(string path)
		{
			return _theme.GetInt(path);
		}

		public int GetInt(string path, int defaultValue)
		{
			return _theme.GetInt(path, defaultValue);
		}

		public bool GetBool(string path, bool defaultValue)
		{
			return _theme.HasValue(path) ? _theme.GetBool(path) : defaultValue;
		}

		public string GetString(string path, string defaultValue)
		{
			return _theme.HasValue(path) ? _theme.GetString(path) : defaultValue;
		}

		public Font GetFont(string path, Font defaultValue)
		{
			return _theme.GetFont(path, defaultValue);
		}

		public Image GetImage(string path, Image defaultValue)
		{
			return _theme.GetImage(path, defaultValue);
		}

		public Padding GetThickness(string path, Padding defaultValue)
		{
			return _theme.HasValue(path) ? _theme.GetThickness(path) : defaultValue;
		}

		public T GetEnum<T>(string path, T defaultValue)
		{
			return _theme.GetEnum<T>(path, defaultValue);
		}

		public string GetBackgroundBrushStr(string path)
		{
			return _theme.GetBackgroundBrushStr(path);
		}
	}

	internal static class ThemeBrushHelper
	{
		/// <summary>Reads the themed background at the path, or gives the default when the theme has none.</summary>
		public static ThemeBrushBase CreateThemeBrush(C1ThemeProxy proxy, string path, ThemeBrushBase defaultValue)
		{
			ThemeBrushBase brush;
			string s = proxy == null ? null : proxy.GetBackgroundBrushStr(path);
			return s != null && ThemeBrushBase.TryDecodeFromString(s, out brush) ? brush : defaultValue;
		}
	}

	internal static class C1FrameworkHelper
	{
		/// <summary>Fills the style from the theme's values under the path ("path\Name").</summary>
		internal static void ApplyStyle(C1ThemeProxy tp, C1.Framework.Style style, string path)
		{
			if (!path.EndsWith(@"\"))
				path += @"\";
			if (tp.HasValue(path + "Font"))
				style.Font = tp.GetFont(path + "Font", style.Font);
			style.WordWrap = tp.GetBool(path + "WordWrap", true);
			style.Trimming = tp.GetEnum<StringTrimming>(path + "Trimming", StringTrimming.None);
			style.ForeColor = tp.GetColor(path + "ForeColor", Color.Transparent);

			// the background: every gradient field is reset first, so a gradient of a former theme does not stay
			style.BackColor = Color.Transparent;
			style.BackColor2 = Color.Transparent;
			style.GradientMode = C1.Framework.GradientMode.None;
			style.GradientBlend = null;
			style.GradientCenter = new Point(50, 50);
			style.GammaCorrection = true;
			ThemeBrushBase b = ThemeBrushHelper.CreateThemeBrush(tp, path + "Background", null);
			if (b is ThemeSolidBrush)
			{
				style.BackColor = ((ThemeSolidBrush)b).Color;
			}
			else if (b is ThemeTwoColorLinearBrush)
			{
				var lb = (ThemeTwoColorLinearBrush)b;
				style.GradientMode = (C1.Framework.GradientMode)(byte)C1.Win.C1Themes.Utils.Utils.AngleToGradientMode(lb.Angle);
				style.GammaCorrection = lb.GammaCorrection;
				style.BackColor = lb.StartColor;
				style.BackColor2 = lb.EndColor;
				style.GradientBlend = lb.Blend;
			}
			else if (b is ThemeMultiColorLinearBrush)
			{
				var lb = (ThemeMultiColorLinearBrush)b;
				style.GradientMode = (C1.Framework.GradientMode)(byte)C1.Win.C1Themes.Utils.Utils.AngleToGradientMode(lb.Angle);
				style.GammaCorrection = lb.GammaCorrection;
				SetEndColors(style, lb.InterpolationColors);
			}
			else if (b is ThemeTwoColorRadialBrush)
			{
				var rb = (ThemeTwoColorRadialBrush)b;
				style.GradientMode = C1.Framework.GradientMode.Radial;
				style.GradientCenter = rb.Center;
				style.BackColor = rb.CenterColor;
				style.BackColor2 = rb.SurroundColor;
				style.GradientBlend = rb.Blend;
			}
			else if (b is ThemeMultiColorRadialBrush)
			{
				var rb = (ThemeMultiColorRadialBrush)b;
				style.GradientMode = C1.Framework.GradientMode.Radial;
				style.GradientCenter = rb.Center;
				SetEndColors(style, rb.InterpolationColors);
			}

			style.BackImage = tp.GetImage(path + "BackImage", null);
			style.BackImageAlignment = tp.GetEnum(path + "BackImageAlignment", default(C1.Framework.ImageAlignment));
			style.BackImageScaling = tp.GetEnum(path + "BackImageScaling", C1.Framework.ImageScaling.Stretch);
			style.Padding = GetThickness(tp, path + @"Padding\");
			style.Margins = GetThickness(tp, path + @"Margins\");
			style.Corners = GetCorners(tp, path + @"Corners\");
			style.Border = GetThickness(tp, path + @"Border\Thickness\");
			style.BorderColor = tp.GetColor(path + @"Border\Color", Color.Black);
			GetBorderEdges(tp, path + @"Border\BorderEdges\", style.BorderEdges);
			style.HorizontalAlignment = tp.GetEnum(path + "HorizontalAlignment", default(C1.Framework.Alignment));
			style.VerticalAlignment = tp.GetEnum(path + "VerticalAlignment", default(C1.Framework.Alignment));
			style.ImageAlignment = tp.GetEnum(path + "ImageAlignment", default(C1.Framework.ImageAlignment));
			style.ImageScaling = tp.GetEnum(path + "ImageScaling", default(C1.Framework.ImageScaling));
			style.Shadow = tp.GetBool(path + "Shadow", false);
			string format = tp.GetString(path + "Format", null);
			if (!string.IsNullOrEmpty(format))
				style.Format = format;
		}

		/// <summary>Fills the hot style (a clone of the style) from the path; an empty subtree removes it.</summary>
		internal static void ApplyHotStyle(C1ThemeProxy tp, C1.Framework.Style style, string path)
		{
			if (!tp.IsTreeEmpty(path))
			{
				if (style.Hot == null)
					style.Hot = style.Clone();
				ApplyStyle(tp, style.Hot, path);
			}
			else
			{
				style.Hot = null;
			}
		}

		private static void SetEndColors(C1.Framework.Style style, System.Drawing.Drawing2D.ColorBlend blend)
		{
			if (blend == null || blend.Colors.Length == 0)
				return;
			style.BackColor = blend.Colors[0];
			style.BackColor2 = blend.Colors[blend.Colors.Length - 1];
		}

		private static C1.Framework.Thickness GetThickness(C1ThemeProxy tp, string path)
		{
			int left = tp.GetInt(path + "Left", 0);
			int top = tp.GetInt(path + "Top", 0);
			int right = tp.GetInt(path + "Right", 0);
			int bottom = tp.GetInt(path + "Bottom", 0);
			return (left != 0 || right != 0 || top != 0 || bottom != 0)
				? new C1.Framework.Thickness(left, top, right, bottom)
				: C1.Framework.Thickness.Empty;
		}

		private static void GetBorderEdges(C1ThemeProxy tp, string path, C1.Framework.BorderEdges edges)
		{
			if (edges == null)
				return;
			if (tp.HasValue(path + "Left"))
				edges.Left = tp.GetColor(path + "Left", Color.Empty);
			if (tp.HasValue(path + "Top"))
				edges.Top = tp.GetColor(path + "Top", Color.Empty);
			if (tp.HasValue(path + "Right"))
				edges.Right = tp.GetColor(path + "Right", Color.Empty);
			if (tp.HasValue(path + "Bottom"))
				edges.Bottom = tp.GetColor(path + "Bottom", Color.Empty);
		}

		private static C1.Framework.Corners GetCorners(C1ThemeProxy tp, string path)
		{
			int leftTop = tp.GetInt(path + "LeftTop", 0);
			int rightTop = tp.GetInt(path + "RightTop", 0);
			int rightBottom = tp.GetInt(path + "RightBottom", 0);
			int leftBottom = tp.GetInt(path + "LeftBottom", 0);
			return (leftTop != 0 || rightTop != 0 || rightBottom != 0 || leftBottom != 0)
				? new C1.Framework.Corners(leftTop, rightTop, leftBottom, rightBottom)
				: C1.Framework.Corners.Empty;
		}
	}
}
