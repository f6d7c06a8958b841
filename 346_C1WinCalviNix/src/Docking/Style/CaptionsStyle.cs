/*
 * Groups the caption styles for the Active, Inactive and Disabled states under one theme path,
 * along with the padding, margin and alignment of captions. LoadTheme reads Padding and Margin,
 * passing the constructor values of 1 and 2 as defaults, then has each caption load its own
 * settings.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix.Docking.Drawing;

namespace C1.Win.CalviNix.Docking.Style
{
	internal sealed class CaptionsStyle : ICaptionsStyle
	{
		private readonly IDictionary<CaptionState, ICaptionStyle> _caption;

		public CaptionsStyle(string rootPath, string name, IFontOwner fontOwner)
		{
			Name = string.Format("{0}\\{1}", rootPath, name);

			// Each caption's Name nests under this one, e.g. "X\Captions\Disabled" for a Name of
			// "X\Captions". The name "Disabled" makes that caption hold only a Disabled button
			// style.
			_caption = new Dictionary<CaptionState, ICaptionStyle>
			{
				{ CaptionState.Active, new CaptionStyle(Name, "Active", fontOwner) },
				{ CaptionState.Inactive, new CaptionStyle(Name, "Inactive", fontOwner) },
				{ CaptionState.Disabled, new CaptionStyle(Name, "Disabled", fontOwner) },
			};

			Padding = new Padding(1);

			Margin = new Padding(2);
		}

		public string Name
		{
			get;
			private set;
		}

		public ICaptionStyle this[CaptionState state]
		{
			
			get { return _caption[state]; }
		}

		public Padding Padding
		{
			get;
			set;
		}

		public Padding Margin
		{
			get;
			set;
		}

		public StringAlignment Alignment
		{
			get;
			set;
		}

		internal void LoadTheme(ICommandThemeProxy themeProxy)
		{
			Padding = themeProxy.GetThickness(Name + "\\Padding", Padding);

			Margin = themeProxy.GetThickness(Name + "\\Margin", Margin);

			foreach (var caption in _caption.Values)
				((CaptionStyle)caption).LoadTheme(themeProxy);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
