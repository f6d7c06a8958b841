// Written from its callers (MisaVia.ThemeChanged, the day, slots and time line views): keeps the scroll-bar styles
// a theme gives under "BaseThemeProperties\ScrollBars" and puts them on the views' scroll-bar elements. Cleared,
// it leaves the elements' own styles.
using C1.Framework;
using C1.Win.C1Themes.Shared;

namespace C1.Win.Shared.Themes
{
	internal class ScrollBarElementStyles
	{
		private Style _thumb;
		private Style _buttons;
		private Style _track;
		private int _buttonSize = -1;

		/// <summary>Reads the thumb, buttons and track styles under the path of the theme.</summary>
		internal void StoreScrollBarElementStyles(object theme, string path)
		{
			ClearScrollBarElementStyles();
			if (theme == null)
				return;
			var tp = new C1ThemeProxy(theme);
			_thumb = ReadStyle(tp, path + @"\Thumb");
			_buttons = ReadStyle(tp, path + @"\Buttons");
			_track = ReadStyle(tp, path + @"\Track");
			_buttonSize = tp.GetInt(path + @"\Buttons\VerticalButtonHeight", -1);
		}

		private static Style ReadStyle(C1ThemeProxy tp, string path)
		{
			if (tp.IsTreeEmpty(path))
				return null;
			var style = new Style();
			C1FrameworkHelper.ApplyStyle(tp, style, path);
			return style;
		}

		/// <summary>Forgets the stored styles.</summary>
		internal void ClearScrollBarElementStyles()
		{
			_thumb = _buttons = _track = null;
			_buttonSize = -1;
		}

		/// <summary>Puts the stored styles on the scroll bar's parts; with none stored, the bar keeps its own.</summary>
		internal void ApplyScrollBarElementStyles(ScrollBarElement scrollBar, bool resizeButtons)
		{
			if (scrollBar == null)
				return;
			if (_thumb != null)
				scrollBar.Thumb.Style = _thumb.Clone();
			if (_buttons != null)
			{
				scrollBar.LineUpButton.Style = _buttons.Clone();
				scrollBar.LineDownButton.Style = _buttons.Clone();
			}
			if (_track != null)
			{
				scrollBar.PageUpButton.Style = _track.Clone();
				scrollBar.PageDownButton.Style = _track.Clone();
			}
			if (resizeButtons && _buttonSize > 0)
				scrollBar.ButtonSize = _buttonSize;
		}
	}
}
