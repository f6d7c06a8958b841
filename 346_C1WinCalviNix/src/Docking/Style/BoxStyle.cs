/*
 * Describes a box's fore color, border color and background, each looked up under a key built from
 * Name, such as "Tabs\Hot\ForeColor" when Name is "Tabs\Hot". Until LoadTheme runs, ForeColor is
 * ControlText, BorderColor is Color.Empty and no background brush exists.
 */
using System.Drawing;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix.Docking.Style
{
	internal class BoxStyle : IBoxStyle
	{
		
		private ThemeBrushBase _background;

		public BoxStyle(string rootPath, string name)
		{
			Name = string.Format("{0}\\{1}", rootPath, name);

			ForeColor = SystemColors.ControlText;
		}

		public Color ForeColor
		{
			get;
			set;
		}

		public Color BorderColor
		{
			get;
			set;
		}

		public Brush GetBackgroundBrush(Rectangle rect)
		{
			// Returns null when no theme brush has been created, so callers must cope with a
			// missing background.
			return _background != null ? _background.GetBrush(rect) : null;
		}

		public string Name
		{
			get;
			private set;
		}

		internal virtual void LoadTheme(ICommandThemeProxy themeProxy)
		{
			ForeColor = themeProxy.GetColor(string.Format("{0}\\ForeColor", Name), SystemColors.ControlText);

			BorderColor = themeProxy.GetColor(string.Format("{0}\\BorderColor", Name), Color.Empty);

			_background = themeProxy.CreateThemeBrush(string.Format("{0}\\Background", Name));
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
