/*
 * Maps a theme tree onto the Office 2007 Blue color tables used to paint the CalviNix bar
 * controls. The constructor derives a key prefix from the control's type and keeps the theme proxy
 * when the control exposes one. Each Fill override first lets the base class build its table, then
 * overwrites entries with values stored under that prefix. Most lookups pass the current value as
 * the fallback, so a key missing from the theme leaves the base color in place. The proxy has to
 * be stored before any Fill override or color property runs, since they dereference it without a
 * null check.
 */
using System.Collections.Generic;
using C1.Win.CalviNix;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Schema;
using Vsd = C1.Win.CalviNix.VsdOffice2007;
using C1.Win.C1Themes.Shared;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Theme-driven renderer built on the Office 2007 Blue defaults: the base class supplies every
	/// starting value, and the prefixes _root and _rootInternal decide which branch of the theme
	/// tree each lookup here reads.
	/// </summary>
	class VsdThemes : VsdOffice2007Blue
	{
		/// <summary>
		/// Written only by ApplyTheme, which the constructor calls only for controls implementing
		/// IC1ThemeControlEx; for any other control it stays null.
		/// </summary>
		private CalviNixThemeProxy _themeProxy = null;
		/// <summary>
		/// Helpers keyed by a theme path relative to _rootInternal; AddBrushHelper is the only code
		/// here that writes to this dictionary.
		/// </summary>
		private Dictionary<string, ThemeBrushHelper> BrushHelpers = new Dictionary<string, ThemeBrushHelper>();
		/// <summary>
		/// Created lazily by the BarColors getter and then modified in place by FillBtnColorTable,
		/// so the themed bar colors live in this one cached object.
		/// </summary>
		private Vsd.BtnColors _barColors;

		/// <summary>
		/// The body runs after base(bar) returns, so _root, _rootInternal and _themeProxy are still
		/// unset while the base constructor executes. The body builds the two key prefixes first
		/// and only then stores the proxy.
		/// </summary>
		public VsdThemes(IC1StyledControl bar) : base(bar) 
		{
			// Starts as the runtime type name, so a control type not listed below reads its keys
			// under its own class name.
			string controlType = bar.GetType().Name;
            // Each matching test replaces the runtime name with a fixed name, so a class derived
            // from C1ToolBar still reads the C1ToolBar keys. Only the first test that matches
            // takes effect, so the order of the tests decides the name for a control that would
            // pass more than one.
            if ( bar is CalviNixMenu )
                controlType = "CalviNixMenu";
           else if ( bar is C1MainMenu )
                controlType = "C1MainMenu";
           else if ( bar is C1ToolBar )
				controlType = "C1ToolBar";
		   else if ( bar is C1NavBar ) 
				controlType = "C1NavBar"; 
		   else if ( bar is C1DockingTab )
				controlType = "C1DockingTab";
           else if ( bar is C1TopicBar )
                controlType = "C1TopicBar";
           else if ( bar is C1OutBar )
                controlType = "C1OutBar";
            // Theme keys are backslash-separated paths. For a toolbar, _root is
            // "CalviNix\C1ToolBar\" and _rootInternal is "CalviNix\C1ToolBar\Internal\".
            _root = "CalviNix\\" + controlType + "\\";
		   // Most lookups in this class go through _rootInternal; FillTabColorTable also reads a
		   // group of keys directly under _root.
		   _rootInternal = _root + "Internal\\";
			// Without this call _themeProxy stays null, and the Fill overrides and color
			// properties, which dereference it without checking, throw NullReferenceException on
			// first use.
			if (bar is IC1ThemeControlEx)
				ApplyTheme(((IC1ThemeControlEx)bar).ThemeProxy);
		}

		/// <summary>
		/// Asks the helper for a brush sized to r. A LinearGradientBrush gets TileFlipXY so that
		/// pixels just outside its rectangle continue as a mirror of the gradient instead of
		/// restarting at the first color, which avoids a hard line of the opposite color at the far
		/// edge.
		/// </summary>
		static internal Brush GetBrush(ThemeBrushHelper bh, Rectangle r)
		{
			// The helper builds the brush for this rectangle; this method only adjusts its wrap
			// mode before returning it.
			Brush brush = bh.GetBrush(r);
			if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
				((System.Drawing.Drawing2D.LinearGradientBrush)brush).WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipXY;
			return brush;
		}
		/// <summary>
		/// Builds a helper for the theme brush at _rootInternal + path and stores it under path,
		/// replacing any earlier helper with the same key.
		/// </summary>
		private void AddBrushHelper(string path)
		{
			// Does nothing when no proxy is stored, and creates a helper only when IsTreeEmpty
			// returns true for the full path.
			if (_themeProxy != null && _themeProxy.IsTreeEmpty(_rootInternal + path))
			{
				ThemeBrushHelper bh = new ThemeBrushHelper();
				bh.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + path);
				// The indexer assigns rather than adds, so calling this twice for one path keeps
				// the second helper and never throws on a duplicate key.
				BrushHelpers[path] = bh;
			}
		}

		/// <summary>
		/// Only stores the proxy and reads no colors; the tables pick up theme values later, when
		/// the Fill overrides run.
		/// </summary>
		private void ApplyTheme(CalviNixThemeProxy themeProxy)
		{
			_themeProxy = themeProxy;
		}

		/// <summary>
		/// Always true for this class, whatever the proxy holds.
		/// </summary>
		internal override bool Themed
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Prefix of the control's public theme branch, for example CalviNix\C1DockingTab\;
		/// FillTabColorTable reads its caption, unpinned and hot-arrow keys under it.
		/// </summary>
		string _root;
		/// <summary>
		/// Prefix of the Internal sub-branch, for example CalviNix\C1DockingTab\Internal\; most
		/// color, border and corner keys in this class are read under it.
		/// </summary>
		string _rootInternal;

		/// <summary>
		/// Lets the base class fill the table first, then overlays theme values onto the bar colors
		/// and onto six button states: Normal, Hot, HotChecked, Pressed, Disabled and Checked.
		/// BtnColors is a reference type (BarColors compares it with null), so each change made
		/// through bc lands in the object held by the table and nothing is written back.
		/// </summary>
		protected override void FillBtnColorTable(Dictionary<TOOLBAR, Vsd.BtnColors> btnColorTable)
		{
			base.FillBtnColorTable(btnColorTable);
			// Returns the cached _barColors object, creating it on the first call, so the bar
			// values set below persist between calls.
			Vsd.BtnColors bc = BarColors;

			// Each call passes the value already in bc as the second argument, the value kept when
			// the theme has no such key.
			bc.Background = _themeProxy.GetColor(_rootInternal + "Bar\\Background", bc.Background); 
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + "Bar\\OuterBorder", bc.OuterBorder); 
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + "Bar\\InnerBorder", bc.InnerBorder); 
			bc.Arrow = _themeProxy.GetColor(_rootInternal + "Bar\\Arrow", bc.Arrow); 
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + "Bar\\ArrowShadow", bc.ArrowShadow); 
			bc.Text = _themeProxy.GetColor(_rootInternal + "Bar\\Text", bc.Text); 

			// The array is replaced before it is read, so both fallbacks below are default(Color),
			// that is Color.Empty, not the base gradient colors; the four default bar colors also
			// shrink to two.
			bc.TopDownColors = new Color[2]; 
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Bar\TopDownColors\BackColor1", bc.TopDownColors[0]); 
			// Length-1 is always 1 here, so this sets the second and last color of the two-color
			// array.
			bc.TopDownColors[bc.TopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Bar\TopDownColors\BackColor2", bc.TopDownColors[bc.TopDownColors.Length-1]); 

			bc.SelBorderColors = new Color[2]; 
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + @"Bar\SelBorderColors\BackColor1", bc.SelBorderColors[0]); 
			bc.SelBorderColors[bc.SelBorderColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Bar\SelBorderColors\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length-1]); 

			bc.LightTopDownColors = new Color[2]; 
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Bar\LightTopDownColors\BackColor1", bc.LightTopDownColors[0]); 
			bc.LightTopDownColors[bc.LightTopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Bar\LightTopDownColors\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length-1]); 

			// Two stops, 0 and 1, to match the two colors just set; a GDI+ color blend needs one
			// position per color, and the default bar object starts with four of each.
			bc.TopDownPositions = new float[2] { 0f, 1f};

			// The TopDownBrush keeps its earlier theme brush unless the theme has a non-empty
			// Background subtree at this path.
			if (!_themeProxy.IsTreeEmpty(_rootInternal + @"Bar\TopDownColors\Background"))
				bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + @"Bar\TopDownColors\Background"); 

			// Border settings are read only when the Border subtree has content; otherwise the
			// earlier border is kept.
			if (!_themeProxy.IsTreeEmpty(_rootInternal + @"Bar\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + @"Bar\Border");

			// HasValue checks the single Corners key rather than a subtree, and ThemedCorners
			// changes only when that key is present.
			if (_themeProxy.HasValue(_rootInternal + @"Bar\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + @"Bar\Corners");

			// Normal 
			bc = btnColorTable[TOOLBAR.TS_NORMAL]; 
			// From here each block repeats the bar pattern for one button state, with keys under
			// Buttons\<state>\; for a toolbar the Normal keys start with
			// CalviNix\C1ToolBar\Internal\Buttons\Normal\. btnColorTable must already hold an
			// entry for every state read, since the Dictionary indexer throws KeyNotFoundException
			// for a missing key.
			bc.Background = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\Background", bc.Background); 
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\OuterBorder", bc.OuterBorder); 
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\InnerBorder", bc.InnerBorder); 
			bc.Arrow = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\Arrow", bc.Arrow); 
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\ArrowShadow", bc.ArrowShadow); 
			bc.Text = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\Text", bc.Text); 

			// As for the bar, the new array means both TopDownColors fallbacks are Color.Empty.
			bc.TopDownColors = new Color[2]; 
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\TopDownColors\BackColor1", bc.TopDownColors[0]); 
			bc.TopDownColors[bc.TopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\TopDownColors\BackColor2", bc.TopDownColors[bc.TopDownColors.Length-1]); 

			bc.SelBorderColors = new Color[2]; 
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\SelBorderColors\BackColor1", bc.SelBorderColors[0]); 
			bc.SelBorderColors[bc.SelBorderColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\SelBorderColors\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length-1]); 

			bc.LightTopDownColors = new Color[2]; 
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\LightTopDownColors\BackColor1", bc.LightTopDownColors[0]); 
			bc.LightTopDownColors[bc.LightTopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Normal\LightTopDownColors\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length-1]); 

			// Two stops to match the two TopDownColors set above.
			bc.TopDownPositions = new float[2] { 0f, 1f};
			// Unlike the bar, every button state assigns its TopDownColors Background brush
			// without first checking whether that subtree is empty.
			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + @"Buttons\Normal\TopDownColors\Background"); 

			if (!_themeProxy.IsTreeEmpty(_rootInternal + @"Buttons\Normal\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + @"Buttons\Normal\Border");

			if (_themeProxy.HasValue(_rootInternal + @"Buttons\Normal\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + @"Buttons\Normal\Corners");

			// Hot 
			bc = btnColorTable[TOOLBAR.TS_HOT]; 
			// Hot state: the same key layout under Buttons\Hot\, written into the TS_HOT entry.
			bc.Background = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\Background", bc.Background); 
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\OuterBorder", bc.OuterBorder); 
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\InnerBorder", bc.InnerBorder); 
			bc.Arrow = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\Arrow", bc.Arrow); 
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\ArrowShadow", bc.ArrowShadow); 
			bc.Text = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\Text", bc.Text); 

			bc.TopDownColors = new Color[2]; 
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\TopDownColors\BackColor1", bc.TopDownColors[0]); 
			bc.TopDownColors[bc.TopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\TopDownColors\BackColor2", bc.TopDownColors[bc.TopDownColors.Length-1]); 

			bc.SelBorderColors = new Color[2]; 
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\SelBorderColors\BackColor1", bc.SelBorderColors[0]); 
			bc.SelBorderColors[bc.SelBorderColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\SelBorderColors\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length-1]); 

			bc.LightTopDownColors = new Color[2]; 
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\LightTopDownColors\BackColor1", bc.LightTopDownColors[0]); 
			bc.LightTopDownColors[bc.LightTopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Hot\LightTopDownColors\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length-1]); 

			bc.TopDownPositions = new float[2] { 0f, 1f};
			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + @"Buttons\Hot\TopDownColors\Background"); 

			// This state calls ReadBorder without the IsTreeEmpty test that the other states use,
			// so the Hot border is read even when its subtree is empty.
			bc.Border.ReadBorder(_themeProxy, _rootInternal + @"Buttons\Hot\Border");

			if (_themeProxy.HasValue(_rootInternal + @"Buttons\Hot\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + @"Buttons\Hot\Corners");

			// Checked - Hot
			bc = btnColorTable[TOOLBAR.TS_HOTCHECKED]; 
			// Keys under Buttons\HotChecked\ fill the TS_HOTCHECKED entry, with the same fallbacks
			// and two-stop arrays as the states above.
			bc.Background = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\Background", bc.Background); 
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\OuterBorder", bc.OuterBorder); 
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\InnerBorder", bc.InnerBorder); 
			bc.Arrow = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\Arrow", bc.Arrow); 
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\ArrowShadow", bc.ArrowShadow); 
			bc.Text = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\Text", bc.Text); 

			bc.TopDownColors = new Color[2]; 
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\TopDownColors\BackColor1", bc.TopDownColors[0]); 
			bc.TopDownColors[bc.TopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\TopDownColors\BackColor2", bc.TopDownColors[bc.TopDownColors.Length-1]); 

			bc.SelBorderColors = new Color[2]; 
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\SelBorderColors\BackColor1", bc.SelBorderColors[0]); 
			bc.SelBorderColors[bc.SelBorderColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\SelBorderColors\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length-1]); 

			bc.LightTopDownColors = new Color[2]; 
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\LightTopDownColors\BackColor1", bc.LightTopDownColors[0]); 
			bc.LightTopDownColors[bc.LightTopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\HotChecked\LightTopDownColors\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length-1]); 

			bc.TopDownPositions = new float[2] { 0f, 1f};
			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + @"Buttons\HotChecked\TopDownColors\Background"); 

			if (!_themeProxy.IsTreeEmpty(_rootInternal + @"Buttons\HotChecked\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + @"Buttons\HotChecked\Border");

			if (_themeProxy.HasValue(_rootInternal + @"Buttons\HotChecked\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + @"Buttons\HotChecked\Corners");

			// Pressed 
			bc = btnColorTable[TOOLBAR.TS_PRESSED]; 
			// Keys under Buttons\Pressed\ fill the TS_PRESSED entry.
			bc.Background = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\Background", bc.Background); 
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\OuterBorder", bc.OuterBorder); 
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\InnerBorder", bc.InnerBorder); 
			bc.Arrow = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\Arrow", bc.Arrow); 
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\ArrowShadow", bc.ArrowShadow); 
			bc.Text = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\Text", bc.Text); 

			bc.TopDownColors = new Color[2]; 
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\TopDownColors\BackColor1", bc.TopDownColors[0]); 
			bc.TopDownColors[bc.TopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\TopDownColors\BackColor2", bc.TopDownColors[bc.TopDownColors.Length-1]); 

			bc.SelBorderColors = new Color[2]; 
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\SelBorderColors\BackColor1", bc.SelBorderColors[0]); 
			bc.SelBorderColors[bc.SelBorderColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\SelBorderColors\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length-1]); 

			bc.LightTopDownColors = new Color[2]; 
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\LightTopDownColors\BackColor1", bc.LightTopDownColors[0]); 
			bc.LightTopDownColors[bc.LightTopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Pressed\LightTopDownColors\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length-1]); 

			bc.TopDownPositions = new float[2] { 0f, 1f};
			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + @"Buttons\Pressed\TopDownColors\Background"); 

			if (!_themeProxy.IsTreeEmpty(_rootInternal + @"Buttons\Pressed\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + @"Buttons\Pressed\Border");

			if (_themeProxy.HasValue(_rootInternal + @"Buttons\Pressed\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + @"Buttons\Pressed\Corners");

			// Disabled 
			bc = btnColorTable[TOOLBAR.TS_DISABLED]; 
			// Keys under Buttons\Disabled\ fill the TS_DISABLED entry.
			bc.Background = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\Background", bc.Background); 
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\OuterBorder", bc.OuterBorder); 
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\InnerBorder", bc.InnerBorder); 
			bc.Arrow = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\Arrow", bc.Arrow); 
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\ArrowShadow", bc.ArrowShadow); 
			bc.Text = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\Text", bc.Text); 

			bc.TopDownColors = new Color[2]; 
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\TopDownColors\BackColor1", bc.TopDownColors[0]); 
			bc.TopDownColors[bc.TopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\TopDownColors\BackColor2", bc.TopDownColors[bc.TopDownColors.Length-1]); 

			bc.SelBorderColors = new Color[2]; 
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\SelBorderColors\BackColor1", bc.SelBorderColors[0]); 
			bc.SelBorderColors[bc.SelBorderColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\SelBorderColors\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length-1]); 

			bc.LightTopDownColors = new Color[2]; 
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\LightTopDownColors\BackColor1", bc.LightTopDownColors[0]); 
			bc.LightTopDownColors[bc.LightTopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Disabled\LightTopDownColors\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length-1]); 

			bc.TopDownPositions = new float[2] { 0f, 1f};
			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + @"Buttons\Disabled\TopDownColors\Background"); 

			if (!_themeProxy.IsTreeEmpty(_rootInternal + @"Buttons\Disabled\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + @"Buttons\Disabled\Border");

			if (_themeProxy.HasValue(_rootInternal + @"Buttons\Disabled\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + @"Buttons\Disabled\Corners");

			// Checked 
			bc = btnColorTable[TOOLBAR.TS_CHECKED]; 
			// Keys under Buttons\Checked\ fill the TS_CHECKED entry, the last of the six states.
			bc.Background = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\Background", bc.Background); 
			bc.OuterBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\OuterBorder", bc.OuterBorder); 
			bc.InnerBorder = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\InnerBorder", bc.InnerBorder); 
			bc.Arrow = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\Arrow", bc.Arrow); 
			bc.ArrowShadow = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\ArrowShadow", bc.ArrowShadow); 
			bc.Text = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\Text", bc.Text); 

			bc.TopDownColors = new Color[2]; 
			bc.TopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\TopDownColors\BackColor1", bc.TopDownColors[0]); 
			bc.TopDownColors[bc.TopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\TopDownColors\BackColor2", bc.TopDownColors[bc.TopDownColors.Length-1]); 

			bc.SelBorderColors = new Color[2]; 
			bc.SelBorderColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\SelBorderColors\BackColor1", bc.SelBorderColors[0]); 
			bc.SelBorderColors[bc.SelBorderColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\SelBorderColors\BackColor2", bc.SelBorderColors[bc.SelBorderColors.Length-1]); 

			bc.LightTopDownColors = new Color[2]; 
			bc.LightTopDownColors[0] = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\LightTopDownColors\BackColor1", bc.LightTopDownColors[0]); 
			bc.LightTopDownColors[bc.LightTopDownColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Buttons\Checked\LightTopDownColors\BackColor2", bc.LightTopDownColors[bc.LightTopDownColors.Length-1]); 

			bc.TopDownPositions = new float[2] { 0f, 1f};
			bc.TopDownBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_rootInternal + @"Buttons\Checked\TopDownColors\Background"); 

			if (!_themeProxy.IsTreeEmpty(_rootInternal + @"Buttons\Checked\Border"))
				bc.Border.ReadBorder(_themeProxy, _rootInternal + @"Buttons\Checked\Border");

			if (_themeProxy.HasValue(_rootInternal + @"Buttons\Checked\Corners"))
				bc.ThemedCorners = _themeProxy.GetInt(_rootInternal + @"Buttons\Checked\Corners");
		}

		/// <summary>
		/// Takes the menu colors built by the base class, overlays keys under Internal\Menu\, and
		/// returns the same object; the single colors fall back to the base values.
		/// </summary>
		protected override Vsd.MenuColors FillMenuColorTable()
		{
			Vsd.MenuColors mc = base.FillMenuColorTable();

			mc.Border = _themeProxy.GetColor(_rootInternal + @"Menu\Border", mc.Border); 

			mc.ImageBarArea = _themeProxy.GetColor(_rootInternal + @"Menu\ImageBarArea", mc.ImageBarArea); 
			mc.Separator = _themeProxy.GetColor(_rootInternal + @"Menu\Separator", mc.Separator); 

			mc.CheckBorder = _themeProxy.GetColor(_rootInternal + @"Menu\CheckBorder", mc.CheckBorder); 
			mc.CheckArea = _themeProxy.GetColor(_rootInternal + @"Menu\CheckArea", mc.CheckArea); 
			mc.CheckMark = _themeProxy.GetColor(_rootInternal + @"Menu\CheckMark", mc.CheckMark); 

			mc.ItemArea = _themeProxy.GetColor(_rootInternal + @"Menu\ItemArea", mc.ItemArea); 
			mc.ItemText = _themeProxy.GetColor(_rootInternal + @"Menu\ItemText", mc.ItemText); 
			mc.SubmenuArrow = _themeProxy.GetColor(_rootInternal + @"Menu\SubmenuArrow", mc.SubmenuArrow); 

			mc.CaptionArea = _themeProxy.GetColor(_rootInternal + @"Menu\CaptionArea", mc.CaptionArea); 

			mc.MainArea = _themeProxy.GetColor(_rootInternal + @"Menu\MainArea", mc.MainArea); 
			mc.MainText = _themeProxy.GetColor(_rootInternal + @"Menu\MainText", mc.MainText); 												

			// A new array, so both selected-item border fallbacks are Color.Empty; unlike
			// SelItemColors below, no positions array is set for this pair.
			mc.SelItemBorder = new Color[2]; 
			mc.SelItemBorder[0] = _themeProxy.GetColor(_rootInternal + @"Menu\SelItemBorder\BackColor1", mc.SelItemBorder[0]); 
			mc.SelItemBorder[mc.SelItemBorder.Length-1] = _themeProxy.GetColor(_rootInternal + @"Menu\SelItemBorder\BackColor2", mc.SelItemBorder[mc.SelItemBorder.Length-1]); 

			mc.SelItemColors = new Color[2]; 
			mc.SelItemColors[0] = _themeProxy.GetColor(_rootInternal + @"Menu\SelItemColors\BackColor1", mc.SelItemColors[0]); 
			mc.SelItemColors[mc.SelItemColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"Menu\SelItemColors\BackColor2", mc.SelItemColors[mc.SelItemColors.Length-1]); 
			// Two stops to match the two SelItemColors just set.
			mc.SelItemPositions = new float[2] { 0f, 1f};
			return mc; 
		}
		
		/// <summary>
		/// Builds the default bar colors on the first read and returns the same object afterwards;
		/// FillBtnColorTable then writes theme values into it. Both four-color arrays pair with the
		/// four positions 0, 0.38, 0.42 and 1, so the middle two stops of that blend sit close
		/// together.
		/// </summary>
		public override Vsd.BtnColors BarColors
		{
			get
			{
				// Reached only on the first read; later reads return the object already built,
				// including any theme values written into it.
				if (_barColors == null)
				{
					_barColors = new Vsd.BtnColors(SolidColor(0x6593cf), 
						SolidColor(0xd8e6f6), 
						SolidColor(0x567db1), 
						SolidColor(0xeaf2f9), 
						SolidColor(0x15428b), 
						new Color[] {SolidColor(0x8e8165), 
							SolidColor(0x8e8165),
							SolidColor(0x8e8165),
							SolidColor(0xd4c5ad)}, 
						new Color[] {SolidColor(0xf5b06d), 
							SolidColor(0xe89352), 
							SolidColor(0xe17b2f), 
							SolidColor(0xfccf64)}, 
						new float[] {0.0f, 0.38f, 0.42f, 1.0f});
				}
				return _barColors;
			}
		}

		/// <summary>
		/// Same overlay pattern for the navigation bar. The key segment C1NavBar is fixed, so a
		/// C1NavBar control reads, for example,
		/// CalviNix\C1NavBar\Internal\C1NavBar\DraggerFirstLine.
		/// </summary>
		protected override Vsd.NavBarColors FillNavBarColorTable()
		{
			Vsd.NavBarColors nbc = base.FillNavBarColorTable();

			nbc.DraggerFirstLine = _themeProxy.GetColor(_rootInternal + @"C1NavBar\DraggerFirstLine", nbc.DraggerFirstLine); 
			nbc.DraggerGradientBegin = _themeProxy.GetColor(_rootInternal + @"C1NavBar\DraggerGradientBegin", nbc.DraggerGradientBegin); 
			nbc.DraggerGradientEnd = _themeProxy.GetColor(_rootInternal + @"C1NavBar\DraggerGradientEnd", nbc.DraggerGradientEnd); 

			nbc.HeaderGradientBegin = _themeProxy.GetColor(_rootInternal + @"C1NavBar\HeaderGradientBegin", nbc.HeaderGradientBegin); 
			nbc.HeaderGradientEnd = _themeProxy.GetColor(_rootInternal + @"C1NavBar\HeaderGradientEnd", nbc.HeaderGradientEnd); 
			nbc.BorderColor = _themeProxy.GetColor(_rootInternal + @"C1NavBar\BorderColor", nbc.BorderColor); 
			nbc.LightBorderColor = _themeProxy.GetColor(_rootInternal + @"C1NavBar\LightBorderColor", nbc.LightBorderColor); 
			nbc.TextColor = _themeProxy.GetColor(_rootInternal + @"C1NavBar\TextColor", nbc.TextColor); 

			nbc.CollapsedHeaderTextColor = _themeProxy.GetColor(_rootInternal + @"C1NavBar\CollapsedHeaderTextColor", nbc.CollapsedHeaderTextColor); 
			nbc.CollapsedHeaderHotBackColor = _themeProxy.GetColor(_rootInternal + @"C1NavBar\CollapsedHeaderHotBackColor", nbc.CollapsedHeaderHotBackColor); 
			nbc.CollapsedHeaderPressedBackColor = _themeProxy.GetColor(_rootInternal + @"C1NavBar\CollapsedHeaderPressedBackColor", nbc.CollapsedHeaderPressedBackColor); 

			// A new two-color array, so both section fallbacks are Color.Empty; SectionPositions
			// is set to the matching two stops just below.
			nbc.SectionColors = new Color[2]; 
			nbc.SectionColors[0] = _themeProxy.GetColor(_rootInternal + @"C1NavBar\SectionColors\BackColor1", nbc.SectionColors[0]); 
			nbc.SectionColors[nbc.SectionColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"C1NavBar\SectionColors\BackColor2", nbc.SectionColors[nbc.SectionColors.Length-1]); 
			nbc.SectionPositions = new float[2] { 0f, 1f};

			return nbc;
		}

		/// <summary>
		/// Overlays docking tab colors in two passes: first keys under Internal\C1DockingTab\Tabs\,
		/// then keys directly under _root. For a C1DockingTab control the first pass reads
		/// CalviNix\C1DockingTab\Internal\C1DockingTab\Tabs\BackColor and the second reads
		/// CalviNix\C1DockingTab\Tabs\Selected\Background.
		/// </summary>
		protected override Vsd.TabColors FillTabColorTable()
		{
			Vsd.TabColors tc = base.FillTabColorTable();

			tc.BackColor = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\BackColor", tc.BackColor); 
			tc.TabAreaBackColor = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\TabAreaBackColor", tc.TabAreaBackColor); 
			tc.TabForeSelColor = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\TabForeSelColor", tc.TabForeSelColor); 
			tc.TabForeColor = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\TabForeColor", tc.TabForeColor); 
			tc.TabBorderSelColor = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\TabBorderSelColor", tc.TabBorderSelColor); 
			tc.TabBorderSelHiColor = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\TabBorderSelHiColor", tc.TabBorderSelHiColor); 
			tc.TabBorderHiColor = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\TabBorderHiColor", tc.TabBorderHiColor); 

			// Selected and highlighted tab gradients are rebuilt as two-color arrays with
			// Color.Empty fallbacks and share the single TabPositions array set below.
			tc.TabSelColors = new Color[2]; 
			tc.TabSelColors[0] = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\TabSelColors\BackColor1", tc.TabSelColors[0]); 
			tc.TabSelColors[tc.TabSelColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\TabSelColors\BackColor2", tc.TabSelColors[tc.TabSelColors.Length-1]); 

			tc.TabHiColors = new Color[2]; 
			tc.TabHiColors[0] = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\TabHiColors\BackColor1", tc.TabHiColors[0]); 
			tc.TabHiColors[tc.TabHiColors.Length-1] = _themeProxy.GetColor(_rootInternal + @"C1DockingTab\Tabs\TabHiColors\BackColor2", tc.TabHiColors[tc.TabHiColors.Length-1]); 

			tc.TabPositions = new float[2] { 0f, 1f};

			// From here the brushes are assigned without an empty-tree check, and every key is
			// read under _root instead of _rootInternal.
			tc.BackgroundBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_root + @"Tabs\Selected\Background"); 
			tc.ArrowColor = _themeProxy.GetColor(_root + @"Tabs\Default\ArrowColor", tc.ArrowColor); 
			tc.ArrowColorSelected = _themeProxy.GetColor(_root + @"Tabs\Selected\ArrowColor", tc.ArrowColorSelected); 
			tc.TabAreaArrowColor = _themeProxy.GetColor(_root + @"Tabs\TabArea\ArrowColor", tc.TabAreaArrowColor); 

			// The caption colors fall back to TabForeColor and TabBorderSelColor rather than to
			// their own current values. Those were themed in the first pass, so these lines must
			// stay after it to inherit the themed values.
			tc.CaptionInactiveArrowColor = _themeProxy.GetColor(_root + @"Caption\Inactive\ArrowColor", tc.TabForeColor); 
			tc.CaptionInactiveForeColor = _themeProxy.GetColor(_root + @"Caption\Inactive\ForeColor", tc.TabForeColor); 
			tc.CaptionInactiveBorderColor = _themeProxy.GetColor(_root + @"Caption\Inactive\BorderColor", tc.TabBorderSelColor); 
			tc.CaptionInactiveBackgroundBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_root + @"Caption\Inactive\Background"); 

			tc.CaptionActiveArrowColor = _themeProxy.GetColor(_root + @"Caption\Active\ArrowColor", tc.TabForeColor); 
			tc.CaptionActiveForeColor = _themeProxy.GetColor(_root + @"Caption\Active\ForeColor", tc.TabForeColor); 
			tc.CaptionActiveBorderColor = _themeProxy.GetColor(_root + @"Caption\Active\BorderColor", tc.TabBorderSelColor); 
			tc.CaptionActiveBackgroundBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_root + @"Caption\Active\Background"); 

			// Unpinned keys feed the ButtonNormal fields and UnpinnedSelected keys feed the
			// ButtonSelected fields.
			tc.ButtonNormalForeColor = _themeProxy.GetColor(_root + @"Tabs\Unpinned\ForeColor", tc.ButtonNormalForeColor); 
			tc.ButtonSelectedForeColor = _themeProxy.GetColor(_root + @"Tabs\UnpinnedSelected\ForeColor", tc.ButtonSelectedForeColor); 
			tc.ButtonNormalBorderColor = _themeProxy.GetColor(_root + @"Tabs\Unpinned\BorderColor", tc.ButtonNormalBorderColor); 
			tc.ButtonSelectedBorderColor = _themeProxy.GetColor(_root + @"Tabs\UnpinnedSelected\BorderColor", tc.ButtonSelectedBorderColor); 
			tc.ButtonNormalBorderColor2 = _themeProxy.GetColor(_root + @"Tabs\Unpinned\BorderColor2", tc.ButtonNormalBorderColor2); 
			tc.ButtonSelectedBorderColor2 = _themeProxy.GetColor(_root + @"Tabs\UnpinnedSelected\BorderColor2", tc.ButtonSelectedBorderColor2); 
			tc.ButtonNormalBackgroundBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_root + @"Tabs\Unpinned\Background"); 
			tc.ButtonSelectedBackgroundBrush.ThemeBrush = _themeProxy.CreateThemeBrush(_root + @"Tabs\UnpinnedSelected\Background"); 

			// Hot-arrow border colors and backgrounds cover five regions: default tab, selected
			// tab, tab area, inactive caption and active caption; the inactive caption keys feed
			// the fields named CaptionNormal.
			tc.HotArrowBorderColor = _themeProxy.GetColor(_root + @"Tabs\Default\HotArrowBorderColor", tc.HotArrowBorderColor); 
			tc.HotArrowSelectedBorderColor = _themeProxy.GetColor(_root + @"Tabs\Selected\HotArrowBorderColor", tc.HotArrowSelectedBorderColor); 
			tc.HotArrowTabAreaBorderColor = _themeProxy.GetColor(_root + @"Tabs\TabArea\HotArrowBorderColor", tc.HotArrowTabAreaBorderColor);  
			tc.HotArrowCaptionNormalBorderColor = _themeProxy.GetColor(_root + @"Caption\Inactive\HotArrowBorderColor", tc.HotArrowCaptionNormalBorderColor); 
			tc.HotArrowCaptionActiveBorderColor = _themeProxy.GetColor(_root + @"Caption\Active\HotArrowBorderColor", tc.HotArrowCaptionActiveBorderColor); 
			tc.HotArrowBackground.ThemeBrush = _themeProxy.CreateThemeBrush(_root + @"Tabs\Default\HotArrowBackground"); 
			tc.HotArrowSelectedBackground.ThemeBrush = _themeProxy.CreateThemeBrush(_root + @"Tabs\Selected\HotArrowBackground"); 
			tc.HotArrowTabAreaBackground.ThemeBrush = _themeProxy.CreateThemeBrush(_root + @"Tabs\TabArea\HotArrowBackground"); 
			tc.HotArrowCaptionActiveBackground.ThemeBrush = _themeProxy.CreateThemeBrush(_root + @"Caption\Active\HotArrowBackground"); 
			tc.HotArrowCaptionNormalBackground.ThemeBrush = _themeProxy.CreateThemeBrush(_root + @"Caption\Inactive\HotArrowBackground"); 

			return tc;
		}

		//Colors
		public override Color DefaultBackColor { get { return _themeProxy.GetColor(_rootInternal + @"Common\DefaultBackColor", base.DefaultBackColor ); } }
		/// <summary>
		/// Each of these getters queries the proxy on every read rather than caching, falling back
		/// to the base property; for a toolbar this one reads
		/// CalviNix\C1ToolBar\Internal\Common\DefaultBackHiColor.
		/// </summary>
		public override Color DefaultBackHiColor { get { return _themeProxy.GetColor(_rootInternal + @"Common\DefaultBackHiColor", base.DefaultBackHiColor ); } }
		public override Color DefaultForeColor { get { return _themeProxy.GetColor(_rootInternal + @"Common\DefaultForeColor", base.DefaultForeColor ); } }
		public override Color DefaultForeHiColor { get { return _themeProxy.GetColor(_rootInternal + @"Common\DefaultForeHiColor", base.DefaultForeHiColor ); } }
		/// <summary>
		/// Same lookup pattern as the getters above, under the Common\ForeDisColor key.
		/// </summary>
		public override Color ForeDisColor { get { return _themeProxy.GetColor(_rootInternal + @"Common\ForeDisColor", base.ForeDisColor ); } }
		/// <summary>
		/// Same lookup pattern as the getters above, under the Common\NavBackColor key.
		/// </summary>
		public override Color NavBackColor { get { return _themeProxy.GetColor(_rootInternal + @"Common\NavBackColor", base.NavBackColor ); } }

	}
}
