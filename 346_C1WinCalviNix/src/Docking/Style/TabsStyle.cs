/*
 * Holds one tab style for each of the Normal, Hot, Selected, SelectedHot, Pressed and Disabled
 * states, plus a spacing and a text alignment set for the whole group. LoadTheme reads Spacing
 * with a default of 0 and TextAlignment with a default of Near, then has each tab style load its
 * own settings.
 */
using System.Collections.Generic;
using C1.Win.CalviNix.Docking.Drawing;

namespace C1.Win.CalviNix.Docking.Style
{
	internal sealed class TabsStyle : ITabsStyle
	{
		
		private readonly IDictionary<State, ITabStyle> _tab;

		private int _spacing;

		public TabsStyle(string rootPath, string name, IFontOwner fontOwner)
		{
			Name = string.Format("{0}\\{1}", rootPath, name);

			// State.Normal maps to the theme name "Default", so its keys look like
			// "Tabs\Default\Font" for a Name of "Tabs". A state without an entry makes the indexer
			// throw KeyNotFoundException.
			_tab = new Dictionary<State, ITabStyle>
			{
				{ State.Normal, new TabStyle(Name, "Default", fontOwner) },
				{ State.Hot, new TabStyle(Name, "Hot", fontOwner) },
				{ State.Selected, new TabStyle(Name, "Selected", fontOwner) },
				{ State.SelectedHot, new TabStyle(Name, "SelectedHot", fontOwner) },
				{ State.Pressed, new TabStyle(Name, "Pressed", fontOwner) },
				{ State.Disabled, new TabStyle(Name, "Disabled", fontOwner) },
			};
		}

		public string Name
		{
			get;
			private set;
		}

		public ITabStyle this[State state]
		{
			
			get { return _tab[state];}
		}

		public int Spacing
		{
			get { return _spacing; }
			set { _spacing = value; }
		}

		public System.Drawing.StringAlignment TextAlignment
		{
			get;
			set;
		}

		internal void LoadTheme(ICommandThemeProxy themeProxy)
		{
			_spacing = themeProxy.GetInt(Name + "\\Spacing", 0);

			TextAlignment = themeProxy.GetEnum(string.Format("{0}\\TextAlignment", Name), System.Drawing.StringAlignment.Near);

			foreach(var tab in _tab.Values)
				((TabStyle)tab).LoadTheme(themeProxy);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
