/*
 * Holds the theme-driven look of docking tabs. DockingTabStyle groups sub-styles for captions,
 * tabs, unpinned tabs, the tab area, corner sizes and border colors, and gives each one a key
 * prefix under RootPath. The constructor sets starting values. LoadTheme then asks the theme proxy
 * for each setting by key, first in each sub-style and then in this class, passing the same
 * starting values as the second argument. CornersStyle stores four integer corner values and reads
 * them in the same way, under its own Name.
 */
using System;
using C1.Win.CalviNix.Docking.Drawing;
using System.Drawing;

namespace C1.Win.CalviNix.Docking.Style
{
	internal sealed class DockingTabStyle : IDockingTabStyle
	{
		/// <summary>
		/// Every theme key this style reads begins with this prefix, and ToString returns it.
		/// </summary>
		private const string RootPath = "CalviNix\\C1DockingTab";

		private readonly TabAreaStyle _tabArea;
		private readonly CaptionsStyle _caption;
		private readonly TabsStyle _tab;
		private readonly TabsStyle _unpinned;
		private readonly CornersStyle _corners;
		private readonly BorderColors _borderColors;

		#region public constructors
		/// <summary>
		/// Sub-styles get key prefixes under RootPath, for example the tab area is read from
		/// CalviNix\C1DockingTab\Tabs\TabArea.
		/// </summary>
		public DockingTabStyle(IFontOwner fontOwner)
		{
			_caption = new CaptionsStyle(DockingTabStyle.RootPath, "Caption", fontOwner);
			_tab = new TabsStyle(DockingTabStyle.RootPath, "Tabs", fontOwner);
			_unpinned = new TabsStyle(DockingTabStyle.RootPath, "Unpinned", fontOwner);

			_tabArea = new TabAreaStyle(DockingTabStyle.RootPath, "Tabs\\TabArea");
			_corners = new CornersStyle(DockingTabStyle.RootPath, "Corner");
			_borderColors = new BorderColors(DockingTabStyle.RootPath, "BorderColor");

			// These match the values LoadTheme passes to the proxy for SizeMode and BackColor.
			// Size is not set here, so it starts as an empty size.
			this.SizeMode = TabSizeModeEnum.Fit;
			this.BackColor = SystemColors.Control;
		}
		#endregion

		#region IDockingTabStyle Members

		public TabSizeModeEnum SizeMode { get; set; }
		public Size Size { get; set; }
		public ITabsStyle Tab
		{
			get { return _tab; }
		}

		public ITabsStyle Unpinned
		{
			get { return _unpinned; }
		}

		public ICaptionsStyle Caption
		{
			get { return _caption; }
		}

		public ITabAreaStyle TabArea
		{
			get { return _tabArea; }
		}

		public Color BackColor { get; set; }

		public ICorners Corners
		{
			get { return _corners; }
		}

		public IBorderColors BorderColor
		{
			get { return _borderColors; }
		}
		#endregion

		#region internal methods
		/// <summary>
		/// Each call overwrites every setting, including any values assigned through the property
		/// setters. Each sub-style builds its keys from its own prefix, for example
		/// CalviNix\C1DockingTab\Caption for captions.
		/// </summary>
		internal void LoadTheme(ICommandThemeProxy themeProxy)
		{
			_caption.LoadTheme(themeProxy);
			_tab.LoadTheme(themeProxy);
			_unpinned.LoadTheme(themeProxy);
			_tabArea.LoadTheme(themeProxy);
			this.BackColor = themeProxy.GetColor(RootPath + "\\BackColor", SystemColors.Control);
			this.SizeMode = themeProxy.GetEnum<TabSizeModeEnum>(String.Format("{0}\\SizeMode", RootPath),
				TabSizeModeEnum.Fit);
			// Width and height come from two separate keys, CalviNix\C1DockingTab\Size\Width and
			// \Height, and each is given 0 as its default. With neither key present the result is
			// 0 x 0.
			this.Size = new Size(
				themeProxy.GetInt(String.Format("{0}\\Size\\Width", RootPath), 0),
				themeProxy.GetInt(String.Format("{0}\\Size\\Height", RootPath), 0));
			_borderColors.LoadTheme(themeProxy);
			_corners.LoadTheme(themeProxy);
		}
		#endregion
		#region object overrides
		public override string ToString()
		{
			return RootPath;
		}
		#endregion

	}

	/// <summary>
	/// Stores four corner values, for tabs, buttons, captions and unpinned tabs. Name joins the
	/// root path and the given name, for example CalviNix\C1DockingTab\Corner, and LoadTheme
	/// appends \Tab, \Caption, \Button or \Unpinned to it.
	/// </summary>
	internal sealed class CornersStyle : ICorners
	{
		#region private fields
		private int _tabCorner;
		private int _buttonCorner;
		private int _captionCorner;
		private int _unpinnedCorner;
		private const int DefaultTabCorner = 3;
		private const int DefaultCaptionCorner = 2;
		private const int DefaultButtonCorner = 1;
		private const int DefaultUnpinnedCorner = 1;
		#endregion

		#region public constructors
		public CornersStyle(string rootPath, string name)
		{
			this.Name = String.Format("{0}\\{1}", rootPath, name);

			_tabCorner = CornersStyle.DefaultTabCorner;
			_buttonCorner = CornersStyle.DefaultButtonCorner;
			_captionCorner = CornersStyle.DefaultCaptionCorner;
			_unpinnedCorner = CornersStyle.DefaultUnpinnedCorner;
		}
		#endregion

		#region ICorners Members

		public string Name { get; private set; }

		public int Tab
		{
			get { return _tabCorner; }
			set { _tabCorner = value; }
		}

		public int Button
		{
			get { return _buttonCorner; }
			set { _buttonCorner = value; }
		}

		public int Caption
		{
			get { return _captionCorner; }
			set { _captionCorner = value; }
		}

		public int Unpinned
		{
			get { return _unpinnedCorner; }
			set { _unpinnedCorner = value; }
		}
		#endregion

		#region internal methods
		/// <summary>
		/// Replaces all four values on every call, passing the class constants as the defaults, so
		/// values set earlier through the properties do not survive a theme load.
		/// </summary>
		internal void LoadTheme(ICommandThemeProxy themeProxy)
		{
			_tabCorner = themeProxy.GetInt(String.Format("{0}\\Tab", this.Name),
				CornersStyle.DefaultTabCorner);
			_captionCorner = themeProxy.GetInt(String.Format("{0}\\Caption", Name),
				CornersStyle.DefaultCaptionCorner);
			_buttonCorner = themeProxy.GetInt(String.Format("{0}\\Button", this.Name),
				CornersStyle.DefaultButtonCorner);
			_unpinnedCorner = themeProxy.GetInt(String.Format("{0}\\Unpinned", this.Name),
				CornersStyle.DefaultUnpinnedCorner);
		}
		#endregion

		#region object overrides
		public override string ToString()
		{
			return this.Name;
		}
		#endregion
	}
}
