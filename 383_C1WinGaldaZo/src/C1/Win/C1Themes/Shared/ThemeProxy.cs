// The theme interfaces and helpers each control assembly compiles in (C1.Win.C1Themes.Shared): no part holds
// them, so they are written here from their callers in the input controls. The proxy reads the values of a
// C1Theme (437_C1WinC1Themes) by path; the brush helper turns a themed background into a GDI+ brush.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace C1.Win.C1Themes.Shared
{
	/// <summary>A control that a theme is applied to.</summary>
	internal interface IC1ThemeControl : C1.Win.C1Themes.IC1ThemeControl
	{
		new void ThemeChanged(object theme);
	}

	/// <summary>A themed control: whether a theme is in use, its proxy, and which properties the theme leaves to the user.</summary>
	internal interface IC1ThemeControlEx
	{
		bool UseTheme { get; }
		bool CanChangeProperty(string property);
		C1ThemeProxy ThemeProxy { get; }
	}

	/// <summary>A themed control whose values are read under a root path of the theme.</summary>
	internal interface IC1ThemeControlEx2
	{
		string RootPath { get; set; }
	}

	/// <summary>Reads the values of a theme by their paths.</summary>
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

		public Color GetColor(string path, Color defaultValue)
		{
			return _theme.GetColor(path, defaultValue);
		}

		public int GetInt(string path)
		{
			return _theme.GetInt(path);
		}

		public bool GetBool(string path)
		{
			return _theme.GetBool(path);
		}

		public int GetInt(string path, int defaultValue)
		{
			return _theme.GetInt(path, defaultValue);
		}

		public Font GetFont(string path)
		{
			return _theme.GetFont(path);
		}

		public Font GetFont(string path, Font defaultValue)
		{
			return _theme.GetFont(path, defaultValue);
		}

		public Image GetImage(string path)
		{
			return _theme.GetImage(path);
		}

		public Image GetImage(string path, Image defaultValue)
		{
			return _theme.GetImage(path, defaultValue);
		}

		public Padding GetThickness(string path)
		{
			return _theme.GetThickness(path);
		}

		public Padding GetThickness(string path, Padding defaultValue)
		{
			return _theme.HasValue(path) ? _theme.GetThickness(path) : defaultValue;
		}

		public object GetEnum(string path)
		{
			return _theme.GetEnum(path);
		}

		public T GetEnum<T>(string path, T defaultValue)
		{
			return _theme.GetEnum<T>(path, defaultValue);
		}

		public string GetBackgroundBrushStr(string path)
		{
			return _theme.GetBackgroundBrushStr(path);
		}

		public void ApplyThemeToControlTree(Control root)
		{
			_theme.ApplyThemeToControlTree(root);
		}
	}

	/// <summary>Holds a themed background and the GDI+ brush made from it for the last rectangle.</summary>
	internal class ThemeBrushHelper : IDisposable
	{
		private ThemeBrushBase _themeBrush;
		private Brush _brush;
		private Rectangle _brushRect;

		/// <summary>Reads the themed background at the path; null when the theme has none.</summary>
		public static ThemeBrushBase CreateThemeBrush(C1ThemeProxy proxy, string path)
		{
			return CreateThemeBrush(proxy, path, null);
		}

		/// <summary>Reads the themed background at the path, or gives the default when the theme has none.</summary>
		public static ThemeBrushBase CreateThemeBrush(C1ThemeProxy proxy, string path, ThemeBrushBase defaultValue)
		{
			ThemeBrushBase brush;
			string s = proxy == null ? null : proxy.GetBackgroundBrushStr(path);
			return s != null && ThemeBrushBase.TryDecodeFromString(s, out brush) ? brush : defaultValue;
		}

		public ThemeBrushBase ThemeBrush
		{
			get { return _themeBrush; }
			set
			{
				_themeBrush = value;
				ClearBrush();
			}
		}

		public Brush GetBrush(Rectangle rect)
		{
			if (_themeBrush == null)
				return null;
			if (_brush == null || (_brushRect != rect && _themeBrush.DependOnRect()))
			{
				ClearBrush();
				_brush = _themeBrush.GetBrush(rect);
				_brushRect = rect;
			}
			return _brush;
		}

		public Brush GetBrush(int x, int y, int width, int height)
		{
			return GetBrush(new Rectangle(x, y, width, height));
		}

		private void ClearBrush()
		{
			if (_brush != null)
			{
				_brush.Dispose();
				_brush = null;
			}
		}

		public void Dispose()
		{
			ClearBrush();
		}
	}
}
