/*
 * Holds one border color per caption state, named by a backslash-joined theme path, and refreshes
 * the colors from a theme proxy. Every state starts as SystemColors.ControlDark, and LoadTheme
 * asks the proxy for each state's color with the current value as the default.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix.Docking.Style
{
	internal sealed class BorderColors : IBorderColors
	{
		private readonly IDictionary<CaptionState, Color> _borderColors;

		public BorderColors(string rootPath, string name)
		{
			Name = string.Format("{0}\\{1}", rootPath, name);

			_borderColors = new Dictionary<CaptionState, Color>
			{
				{ CaptionState.Active, SystemColors.ControlDark },
				{ CaptionState.Inactive, SystemColors.ControlDark },
				{ CaptionState.Disabled, SystemColors.ControlDark }
			};
		}

		public string Name
		{
			get;
			private set;
		}

		public Color this[CaptionState state]
		{
			get { return _borderColors[state]; }
			set { _borderColors[state] = value; }
		}

		internal void LoadTheme(ICommandThemeProxy themeProxy)
		{
			// Enum.GetValues yields every CaptionState, so any value without a dictionary entry
			// would make the read of _borderColors[state] throw KeyNotFoundException.
			foreach( CaptionState state in Enum.GetValues(typeof(CaptionState)))
				_borderColors[state] = themeProxy.GetColor(string.Format("{0}\\{1}", Name, state),_borderColors[state]);
		}
	}
}
