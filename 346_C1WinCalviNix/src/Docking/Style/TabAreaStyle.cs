/*
 * Describes the strip that holds the tabs: its back color, the spacing between tabs, and one
 * button style for each of the Normal, Hot, Pressed and Disabled states. Button returns the object
 * itself, so button styles are read through its indexer. BackColor and TabsSpacing keep
 * Color.Empty and 0 until LoadTheme reads them, passing those same values as defaults.
 */
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.CalviNix.Docking.Style
{
	internal sealed class TabAreaStyle : ITabAreaStyle, IButtonStyles
	{
		private readonly IDictionary<State, IBoxStyle> _button;

		public TabAreaStyle(string rootPath, string name)
		{
			Name = string.Format("{0}\\{1}", rootPath, name);

			_button = new Dictionary<State, IBoxStyle>
			{
				{ State.Normal, new BoxStyle(Name, "Buttons\\Normal") },
				{ State.Hot, new BoxStyle(Name, "Buttons\\Hot") },
				{ State.Pressed, new BoxStyle(Name, "Buttons\\Pressed") },
				{ State.Disabled, new BoxStyle(Name, "Buttons\\Disabled") }
			};
		}
		
		public string Name
		{
			get;
			private set;
		}

		public Color BackColor
		{
			get;
			set;
		}

		public int TabsSpacing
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

		internal void LoadTheme(ICommandThemeProxy themeProxy)
		{
			BackColor = themeProxy.GetColor(string.Format("{0}\\BackColor", Name), Color.Empty);

			TabsSpacing = themeProxy.GetInt(string.Format("{0}\\TabsSpacing", Name), 0);

			// Each button style then loads its own keys, such as Name\Buttons\Hot\ForeColor.
			foreach (var bufttonStyle in _button.Values)
				((BoxStyle)bufttonStyle).LoadTheme(themeProxy);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
