/*
 * Describes one caption state: its font, colors, background, trail image and the styles of its
 * buttons, each loaded from the theme under keys below Name. The button set depends on the state
 * name: a name ending in "Disabled" gets only a Disabled button style, and any other name gets
 * Normal, Hot and Pressed. Button returns the object itself, so callers reach the button styles
 * through the IButtonStyles indexer.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix.Docking.Style
{
	internal sealed class CaptionStyle : ICaptionStyle, IButtonStyles
	{
		
		private readonly IFontOwner _fontOwner;
		private ThemeBrushBase _background;
		private Font _font;

		private readonly IDictionary<State, IBoxStyle> _button;

		public CaptionStyle(string rootPath, string name, IFontOwner fontOwner)
		{
			Name = string.Format("{0}\\{1}", rootPath, name);

			_fontOwner = fontOwner;

			_button = new Dictionary<State, IBoxStyle>();

			// CaptionsStyle passes "Disabled" here, so that caption holds only State.Disabled, and
			// asking it for State.Hot throws KeyNotFoundException.
			if (!name.EndsWith("Disabled"))
			{
				_button.Add(State.Normal, new BoxStyle(Name, "Buttons\\Normal"));
				_button.Add(State.Hot, new BoxStyle(Name, "Buttons\\Hot"));
				_button.Add(State.Pressed, new BoxStyle(Name, "Buttons\\Pressed"));
			}
			else
			{
				_button.Add(State.Disabled, new BoxStyle(Name, "Buttons\\Disabled"));
			}

			ForeColor = SystemColors.ControlText;

			BorderColor = SystemColors.ControlText;
		}

		public string Name
		{
			get;
			private set;
		}

		public Font Font
		{
			// A font that has been set or loaded wins; otherwise the owner's font is read on each
			// access.
			get { return _font ?? _fontOwner.Font; }
			set { _font = value; }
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

		internal ThemeBrushBase Background
		{
			get { return _background; }
			set { _background = value; }
		}

		public Image TrailImage
		{
			get;
			set;
		}

		public Brush GetBackgroundBrush(Rectangle rect)
		{
			return _background != null ? _background.GetBrush(rect) : null;
		}

		public IButtonStyles Button
		{
			
			get { return this; }
		}

		public IBoxStyle this[State state]
		{
			
			get { return _button[state]; }
		}

		internal void LoadTheme(ICommandThemeProxy themeProxy)
		{
			// The owner's current font is passed as the default for this theme lookup.
			_font = themeProxy.GetFont(string.Format("{0}\\Font", Name), _fontOwner.Font);

			ForeColor = themeProxy.GetColor(string.Format("{0}\\ForeColor", Name), SystemColors.ControlText);

			BorderColor = themeProxy.GetColor(string.Format("{0}\\BorderColor", Name), SystemColors.ControlText);

			_background = themeProxy.CreateThemeBrush(string.Format("{0}\\Background", Name));

			// The cast holds because the constructor only adds BoxStyle instances.
			foreach (var boxStyle in _button.Values)
				((BoxStyle)boxStyle).LoadTheme(themeProxy);

			TrailImage = themeProxy.GetImage(string.Format("{0}\\TrailImage", Name));
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
