/*
 * Extends BoxStyle with a font, two more border colors and per-state button styles for one tab
 * state. LoadTheme first lets the base read the tab's own fore color, border color and background,
 * then reads the added values and loads every button style.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Win.CalviNix.Docking.Drawing;

namespace C1.Win.CalviNix.Docking.Style
{
	internal sealed class TabStyle : BoxStyle, ITabStyle, IButtonStyles
	{
		private readonly IFontOwner _fontOwner;
		private Font _font;

		private readonly IDictionary<State, IBoxStyle> _button;

		public TabStyle(string rootPath, string name, IFontOwner fontOwner)
			: base(rootPath, name)
		{
			_fontOwner = fontOwner;

			// Name here is the one set by the base constructor, so button keys nest under it, e.g.
			// "Tabs\Hot\Buttons\Normal" for a Name of "Tabs\Hot".
			_button = new Dictionary<State, IBoxStyle>
			{
				{ State.Normal, new BoxStyle(Name, "Buttons\\Normal") },
				{ State.Hot, new BoxStyle(Name, "Buttons\\Hot") },
				{ State.Pressed, new BoxStyle(Name, "Buttons\\Pressed") },
				{ State.Disabled, new BoxStyle(Name, "Buttons\\Disabled") }
			};
		}
		
		public Font Font
		{
			get { return _font ?? _fontOwner.Font; }
			set { _font = value; }
		}

		public Color BorderColor2
		{
			get;
			set;
		}

		public Color BorderColor3
		{
			get;
			set;
		}
		

		public IButtonStyles Button
		{
			
			get { return this; }
		}

		public IBoxStyle this[State state]
		{
			
			get { return _button[state]; }
		}

		internal override void LoadTheme(ICommandThemeProxy themeProxy)
		{
			base.LoadTheme(themeProxy);
			
			// Unlike CaptionStyle, this lookup passes a null default; the Font getter falls back
			// to the owner's font whenever _font is null.
			_font = themeProxy.GetFont(string.Format("{0}\\Font", Name), (Font)null);
			
			BorderColor2 = themeProxy.GetColor(string.Format("{0}\\BorderColor2", Name), Color.Empty);

			BorderColor3 = themeProxy.GetColor(string.Format("{0}\\BorderColor3", Name), Color.Empty);
			
			foreach (var bufttonStyle in _button.Values)
				((BoxStyle)bufttonStyle).LoadTheme(themeProxy);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
