/*
 * Translates theme value paths from an older layout to the current one, reads the values from a
 * store built per owner, and also supplies a simple list-backed stack. Every getter on
 * ThemeKeyAdapter passes its path through GetPath before it asks IStyleStore or the gradient cache
 * for a value. GetPath first looks the whole path up in a static table, and otherwise rewrites a
 * mapped prefix that ends in \Border. The table is built on the first lookup and shared by all
 * adapters, while each adapter holds its own store. C1Stack keeps its top at the highest ArrayList
 * index, so Push and Pop both work at the end of the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Color=System.Drawing.Color;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Provides access to theme values, translating legacy paths to current ones.
	/// </summary>
	internal class ThemeKeyAdapter : IThemeValues
	{
		/// <summary>
		/// Dictionary of old-to-new path mappings, created on first use.
		/// </summary>
		private static Dictionary<string, string> dct;
		/// <summary>
		/// Path suffixes filled in the same call that builds the mapping table, so the list gets
		/// its entries only when the table is first created.
		/// </summary>
		private static readonly List<string> s_ColorSubstrings = new List<string>();
		/// <summary>
		/// Store created from the owner in the constructor. Every getter reads from it after
		/// translating the path, except GetThemeObject, which hands the whole store to the gradient
		/// cache.
		/// </summary>
		private readonly IStyleStore themes;

		/// <param name="cmpOwner">The owner that will use values from this image.</param>
		internal ThemeKeyAdapter(object cmpOwner)
		{
			// Each adapter gets its own store built from the owner, whereas the path table is
			// static and shared by every adapter.
			themes = new IStyleStore(cmpOwner);
		}

		/// <summary>
		/// Builds the table on first access, so the first GetPath call pays for adding the entries.
		/// Keys are legacy paths containing an Internal segment and values are current paths.
		/// Several keys can share one value: both C1DockingTab\Internal\Menu\Border and
		/// CalviNixMenu\Internal\Menu\Border lead to CalviNixMenu\Bar\BorderColor.
		/// </summary>
		private static Dictionary<string, string> Mappings
		{
			get
			{
				if (dct == null)
				{
					dct = new Dictionary<string, string>();
					// Once dct is non-null, later reads skip this branch and return the same
					// dictionary.
					AddPath2PathMaps(dct);
				}
				return dct;
			}
		}

		/// <summary>
		/// Translates the path, then reads a bool from the store. IThemeValues.GetBool forwards
		/// here, so both names give the same result for the same path.
		/// </summary>
		public bool GetFlag(string path)
		{
			path = GetPath(path);
			return themes.GetBool(path);
		}
		/// <summary>
		/// Explicit interface member that lets callers holding IThemeValues reach GetFlag, since
		/// the public method has a different name.
		/// </summary>
		bool IThemeValues.GetBool(string path)
		{
			return GetFlag(path);
		}

		/// <summary>
		/// Same translation as GetFlag, but reads through the store's GetBoolFine instead of
		/// GetBool.
		/// </summary>
		public bool GetBoolFine(string path)
		{
			path = GetPath(path);
			return themes.GetBoolFine(path);
		}
		/// <summary>
		/// Explicit forwarder, so the interface call and the public call go through one translation
		/// path.
		/// </summary>
		bool IThemeValues.GetBoolFine(string path)
		{
			return GetBoolFine(path);
		}

		public Font GetFont(string path)
		{
			path = GetPath(path);
			return themes.GetFont(path);
		}
		/// <summary>
		/// Explicit forwarder for IThemeValues callers, which still get the legacy-to-current path
		/// translation done by GetFont.
		/// </summary>
		Font IThemeValues.GetFont(string path)
		{
			return GetFont(path);
		}

		/// <summary>
		/// Passes defVal to the store's two-argument GetFont overload. What comes back for a
		/// missing path is decided by the store.
		/// </summary>
		public Font GetFontOrDefault(string path, Font defVal)
		{
			path = GetPath(path);
			return themes.GetFont(path, defVal);
		}

		/// <summary>
		/// A legacy path such as CalviNix\C1ToolBar\Internal\Buttons\Hot\Text reaches the store as
		/// CalviNix\C1ToolBar\Button\Hot\ForeColor.
		/// </summary>
		public Color GetColor(string path)
		{
			path = GetPath(path);
			return themes.GetColor(path);
		}

		/// <summary>
		/// Same translation as GetColor, with defVal handed to the store's overload that takes a
		/// default.
		/// </summary>
		public Color GetColorOrDefault(string path, Color defVal)
		{
			path = GetPath(path);
			return themes.GetColor(path, defVal);
		}

		/// <summary>
		/// Translated path, then the store's single-argument GetInt.
		/// </summary>
		public int GetInt(string path)
		{
			path = GetPath(path);
			return themes.GetInt(path);
		}

		/// <summary>
		/// Translated path, then the store's GetInt overload that takes defVal.
		/// </summary>
		public int GetIntOrDefault(string path, int defVal)
		{
			path = GetPath(path);
			return themes.GetInt(path, defVal);
		}

		/// <summary>
		/// Generic variant for any type the store's GetValue accepts, with the same path
		/// translation as the typed getters.
		/// </summary>
		public T GetValue<T>(string path, T defVal)
		{
			path = GetPath(path);
			return themes.GetValue<T>(path, defVal);
		}

		/// <summary>
		/// The result comes from GradientBrushCache rather than directly from the store. A legacy
		/// key such as ...\Internal\Buttons\Hot\TopDownColors\Background is first turned into its
		/// current ...\Hot\Background path, and that path is what the cache receives.
		/// </summary>
		public IBrushSource GetThemeObject(string path)
		{
			path = GetPath(path);
			return GradientBrushCache.LoadGradient(themes, path);
		}

		/// <summary>
		/// Translated path, then the store's GetBool overload that takes defVal.
		/// </summary>
		public bool GetBoolOrDefault(string path, bool defVal)
		{
			path = GetPath(path);
			return themes.GetBool(path, defVal);
		}

		/// <summary>
		/// Translated path, then the store's GetPadding overload that takes defVal.
		/// </summary>
		public Padding GetPaddingOrDefault(string path, Padding defVal)
		{
			path = GetPath(path);
			return themes.GetPadding(path, defVal);
		}

		public Image GetImage(string path)
		{
			path = GetPath(path);
			// The cast selects the store overload that takes an Image default, and passes null as
			// that default.
			return themes.GetImage(path, (Image)null);
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException on a duplicate key, so each legacy path may
		/// appear only once here. A repeated key would make the first Mappings access throw.
		/// </summary>
		private static void AddPath2PathMaps(Dictionary<string, string> dct)
		{
			// Toolbar group. Legacy Internal\Bar and Internal\Buttons\<state> paths map onto Bar
			// and Button\<state>. Arrow colors and the normal outer and inner borders for the
			// button states move to Bar entries.
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Bar\\Corners", "CalviNix\\C1ToolBar\\Bar\\Corners");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Bar\\Border", "CalviNix\\C1ToolBar\\Bar\\Border");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Bar\\TopDownColors\\Background", "CalviNix\\C1ToolBar\\Bar\\Background");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Menu\\MainArea", "CalviNix\\C1ToolBar\\Container\\BackColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Normal\\Arrow", "CalviNix\\C1ToolBar\\Bar\\Arrow\\Default\\Color");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Normal\\OuterBorder", "CalviNix\\C1ToolBar\\Bar\\SeparatorColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Normal\\InnerBorder", "CalviNix\\C1ToolBar\\Bar\\SeparatorShadowColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Normal\\ArrowShadow", "CalviNix\\C1ToolBar\\Bar\\Arrow\\Default\\ShadowColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Normal\\Text", "CalviNix\\C1ToolBar\\Button\\Default\\ForeColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Normal\\TopDownColors\\Background", "CalviNix\\C1ToolBar\\Button\\Default\\Background");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Normal\\Corners", "CalviNix\\C1ToolBar\\Button\\Default\\Corners");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Normal\\Border", "CalviNix\\C1ToolBar\\Button\\Default\\Border");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Hot\\Text", "CalviNix\\C1ToolBar\\Button\\Hot\\ForeColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Hot\\TopDownColors\\Background", "CalviNix\\C1ToolBar\\Button\\Hot\\Background");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Hot\\Corners", "CalviNix\\C1ToolBar\\Button\\Hot\\Corners");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Hot\\Border", "CalviNix\\C1ToolBar\\Button\\Hot\\Border");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Hot\\Arrow", "CalviNix\\C1ToolBar\\Bar\\Arrow\\Hot\\Color");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Hot\\ArrowShadow", "CalviNix\\C1ToolBar\\Bar\\Arrow\\Hot\\ShadowColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Pressed\\Arrow", "CalviNix\\C1ToolBar\\Bar\\Arrow\\Pressed\\Color");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Pressed\\ArrowShadow", "CalviNix\\C1ToolBar\\Bar\\Arrow\\Pressed\\ShadowColor");
			// Maps a current path to itself, so GetPath returns it unchanged from the exact-match
			// branch.
			dct.Add("CalviNix\\C1ToolBar\\Bar\\SeparatorColor", "CalviNix\\C1ToolBar\\Bar\\SeparatorColor");
			// Hot and Pressed outer borders share the Normal target, Bar\SeparatorColor.
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Hot\\OuterBorder", "CalviNix\\C1ToolBar\\Bar\\SeparatorColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Pressed\\OuterBorder", "CalviNix\\C1ToolBar\\Bar\\SeparatorColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Pressed\\Text", "CalviNix\\C1ToolBar\\Button\\Pressed\\ForeColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Pressed\\TopDownColors\\Background", "CalviNix\\C1ToolBar\\Button\\Pressed\\Background");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Pressed\\Corners", "CalviNix\\C1ToolBar\\Button\\Pressed\\Corners");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Pressed\\Border", "CalviNix\\C1ToolBar\\Button\\Pressed\\Border");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Checked\\Text", "CalviNix\\C1ToolBar\\Button\\Checked\\ForeColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Checked\\TopDownColors\\Background", "CalviNix\\C1ToolBar\\Button\\Checked\\Background");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Checked\\Corners", "CalviNix\\C1ToolBar\\Button\\Checked\\Corners");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Checked\\Border", "CalviNix\\C1ToolBar\\Button\\Checked\\Border");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\HotChecked\\Text", "CalviNix\\C1ToolBar\\Button\\HotChecked\\ForeColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\HotChecked\\TopDownColors\\Background", "CalviNix\\C1ToolBar\\Button\\HotChecked\\Background");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\HotChecked\\Corners", "CalviNix\\C1ToolBar\\Button\\HotChecked\\Corners");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\HotChecked\\Border", "CalviNix\\C1ToolBar\\Button\\HotChecked\\Border");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Disabled\\Text", "CalviNix\\C1ToolBar\\Button\\Disabled\\ForeColor");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Disabled\\TopDownColors\\Background", "CalviNix\\C1ToolBar\\Button\\Disabled\\Background");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Disabled\\Corners", "CalviNix\\C1ToolBar\\Button\\Disabled\\Corners");
			dct.Add("CalviNix\\C1ToolBar\\Internal\\Buttons\\Disabled\\Border", "CalviNix\\C1ToolBar\\Button\\Disabled\\Border");

			// Main menu group, where Buttons\<state> becomes Item\<state>. It has no Normal button
			// entries and no Disabled background entry, so those legacy paths fall through GetPath
			// unchanged.
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Menu\\MainArea", "CalviNix\\C1MainMenu\\Bar\\BackColor");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Menu\\MainText", "CalviNix\\C1MainMenu\\Item\\Default\\ForeColor");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Hot\\Text", "CalviNix\\C1MainMenu\\Item\\Hot\\ForeColor");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Hot\\TopDownColors\\Background", "CalviNix\\C1MainMenu\\Item\\Hot\\Background");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Hot\\Corners", "CalviNix\\C1MainMenu\\Item\\Hot\\Corners");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Hot\\Border", "CalviNix\\C1MainMenu\\Item\\Hot\\Border");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Pressed\\Text", "CalviNix\\C1MainMenu\\Item\\Pressed\\ForeColor");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Pressed\\TopDownColors\\Background", "CalviNix\\C1MainMenu\\Item\\Pressed\\Background");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Pressed\\Corners", "CalviNix\\C1MainMenu\\Item\\Pressed\\Corners");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Pressed\\Border", "CalviNix\\C1MainMenu\\Item\\Pressed\\Border");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Checked\\Text", "CalviNix\\C1MainMenu\\Item\\Checked\\ForeColor");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Checked\\TopDownColors\\Background", "CalviNix\\C1MainMenu\\Item\\Checked\\Background");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Checked\\Corners", "CalviNix\\C1MainMenu\\Item\\Checked\\Corners");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Checked\\Border", "CalviNix\\C1MainMenu\\Item\\Checked\\Border");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\HotChecked\\Text", "CalviNix\\C1MainMenu\\Item\\HotChecked\\ForeColor");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\HotChecked\\TopDownColors\\Background", "CalviNix\\C1MainMenu\\Item\\HotChecked\\Background");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\HotChecked\\Corners", "CalviNix\\C1MainMenu\\Item\\HotChecked\\Corners");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\HotChecked\\Border", "CalviNix\\C1MainMenu\\Item\\HotChecked\\Border");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Disabled\\Text", "CalviNix\\C1MainMenu\\Item\\Disabled\\ForeColor");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Disabled\\Corners", "CalviNix\\C1MainMenu\\Item\\Disabled\\Corners");
			dct.Add("CalviNix\\C1MainMenu\\Internal\\Buttons\\Disabled\\Border", "CalviNix\\C1MainMenu\\Item\\Disabled\\Border");

			// Popup menu group. Internal\Menu keys map to Bar and Item\Check paths, and MainArea
			// and ItemArea both land on Bar\BackColor.
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Menu\\Border", "CalviNix\\CalviNixMenu\\Bar\\BorderColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Menu\\ImageBarArea", "CalviNix\\CalviNixMenu\\Bar\\ImageBarColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Menu\\Separator", "CalviNix\\CalviNixMenu\\Bar\\SeparatorColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Menu\\CheckBorder", "CalviNix\\CalviNixMenu\\Item\\Check\\BorderColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Menu\\CheckArea", "CalviNix\\CalviNixMenu\\Item\\Check\\BackColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Menu\\CheckMark", "CalviNix\\CalviNixMenu\\Item\\Check\\ForeColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Menu\\ItemArea", "CalviNix\\CalviNixMenu\\Bar\\BackColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Menu\\SubmenuArrow", "CalviNix\\CalviNixMenu\\Item\\SubMenuArrowColor");
				
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Menu\\MainArea", "CalviNix\\CalviNixMenu\\Bar\\BackColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Menu\\MainText", "CalviNix\\CalviNixMenu\\Item\\Default\\ForeColor");

			// Normal button text and MainText both resolve to Item\Default\ForeColor, and the
			// normal outer border shares Bar\BorderColor with Menu\Border.
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Normal\\Text", "CalviNix\\CalviNixMenu\\Item\\Default\\ForeColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Normal\\OuterBorder", "CalviNix\\CalviNixMenu\\Bar\\BorderColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Normal\\Corners", "CalviNix\\CalviNixMenu\\Item\\Default\\Corners");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Normal\\Border", "CalviNix\\CalviNixMenu\\Item\\Default\\Border");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Hot\\Text", "CalviNix\\CalviNixMenu\\Item\\Hot\\ForeColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Hot\\TopDownColors\\Background", "CalviNix\\CalviNixMenu\\Item\\Hot\\Background");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Hot\\Corners", "CalviNix\\CalviNixMenu\\Item\\Hot\\Corners");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Hot\\Border", "CalviNix\\CalviNixMenu\\Item\\Hot\\Border");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Pressed\\Text", "CalviNix\\CalviNixMenu\\Item\\Pressed\\ForeColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Pressed\\TopDownColors\\Background", "CalviNix\\CalviNixMenu\\Item\\Pressed\\Background");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Pressed\\Corners", "CalviNix\\CalviNixMenu\\Item\\Pressed\\Corners");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Pressed\\Border", "CalviNix\\CalviNixMenu\\Item\\Pressed\\Border");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Checked\\Text", "CalviNix\\CalviNixMenu\\Item\\Checked\\ForeColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Checked\\TopDownColors\\Background", "CalviNix\\CalviNixMenu\\Item\\Checked\\Background");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Checked\\Corners", "CalviNix\\CalviNixMenu\\Item\\Checked\\Corners");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Checked\\Border", "CalviNix\\CalviNixMenu\\Item\\Checked\\Border");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\HotChecked\\Text", "CalviNix\\CalviNixMenu\\Item\\HotChecked\\ForeColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\HotChecked\\TopDownColors\\Background", "CalviNix\\CalviNixMenu\\Item\\HotChecked\\Background");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\HotChecked\\Corners", "CalviNix\\CalviNixMenu\\Item\\HotChecked\\Corners");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\HotChecked\\Border", "CalviNix\\CalviNixMenu\\Item\\HotChecked\\Border");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Disabled\\Text", "CalviNix\\CalviNixMenu\\Item\\Disabled\\ForeColor");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Disabled\\TopDownColors\\Background", "CalviNix\\CalviNixMenu\\Item\\Disabled\\Background");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Disabled\\Corners", "CalviNix\\CalviNixMenu\\Item\\Disabled\\Corners");
			dct.Add("CalviNix\\CalviNixMenu\\Internal\\Buttons\\Disabled\\Border", "CalviNix\\CalviNixMenu\\Item\\Disabled\\Border");

			// Docking tab menu paths reuse the CalviNixMenu targets rather than having their own,
			// so a theme value stored there serves both.
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Menu\\Border", "CalviNix\\CalviNixMenu\\Bar\\BorderColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Menu\\ImageBarArea", "CalviNix\\CalviNixMenu\\Bar\\ImageBarColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Menu\\Separator", "CalviNix\\CalviNixMenu\\Bar\\SeparatorColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Menu\\CheckBorder", "CalviNix\\CalviNixMenu\\Item\\Check\\BorderColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Menu\\CheckArea", "CalviNix\\CalviNixMenu\\Item\\Check\\BackColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Menu\\CheckMark", "CalviNix\\CalviNixMenu\\Item\\Check\\ForeColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Menu\\ItemArea", "CalviNix\\CalviNixMenu\\Bar\\BackColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Menu\\SubmenuArrow", "CalviNix\\CalviNixMenu\\Item\\SubMenuArrowColor");

			dct.Add("CalviNix\\C1DockingTab\\Internal\\Menu\\MainArea", "CalviNix\\CalviNixMenu\\Bar\\BackColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Menu\\MainText", "CalviNix\\CalviNixMenu\\Item\\Default\\ForeColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\Normal\\OuterBorder", "CalviNix\\CalviNixMenu\\Bar\\BorderColor");
			// Tab button states map to Tabs entries: Normal to Unpinned, HotChecked to
			// UnpinnedSelected and Checked to Selected. Hot and Pressed take the menu item values
			// instead.
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\Normal\\TopDownColors\\Background", "CalviNix\\C1DockingTab\\Tabs\\Unpinned\\Background");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\Normal\\SelBorderColors\\BackColor", "CalviNix\\C1DockingTab\\Tabs\\Unpinned\\BorderColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\Normal\\SelBorderColors\\BackColor2", "CalviNix\\C1DockingTab\\Tabs\\Unpinned\\BorderColor2");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\Hot\\TopDownColors\\Background", "CalviNix\\CalviNixMenu\\Item\\Hot\\Background");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\HotChecked\\TopDownColors\\Background", "CalviNix\\C1DockingTab\\Tabs\\UnpinnedSelected\\Background");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\HotChecked\\SelBorderColors\\BackColor", "CalviNix\\C1DockingTab\\Tabs\\UnpinnedSelected\\BorderColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\HotChecked\\SelBorderColors\\BackColor2", "CalviNix\\C1DockingTab\\Tabs\\UnpinnedSelected\\BorderColor2");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\Pressed\\Text", "CalviNix\\CalviNixMenu\\Item\\Pressed\\ForeColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\Pressed\\TopDownColors\\Background", "CalviNix\\CalviNixMenu\\Item\\Pressed\\Background");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\Checked\\Text", "CalviNix\\C1DockingTab\\Tabs\\Selected\\ForeColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\Buttons\\Checked\\TopDownColors\\Background", "CalviNix\\C1DockingTab\\Tabs\\Selected\\Background");


			// Keys with a doubled C1DockingTab segment, mapped to the TabArea, Selected and
			// Default tab entries.
			dct.Add("CalviNix\\C1DockingTab\\Internal\\C1DockingTab\\Tabs\\TabAreaBackColor", "CalviNix\\C1DockingTab\\Tabs\\TabArea\\BackColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\C1DockingTab\\Tabs\\TabForeSelColor", "CalviNix\\C1DockingTab\\Tabs\\Selected\\ForeColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\C1DockingTab\\Tabs\\TabForeColor", "CalviNix\\C1DockingTab\\Tabs\\Default\\ForeColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\C1DockingTab\\Tabs\\TabBorderSelColor", "CalviNix\\C1DockingTab\\Tabs\\Selected\\BorderColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\C1DockingTab\\Tabs\\TabBorderHiColor", "CalviNix\\C1DockingTab\\Tabs\\TabArea\\BorderColor");
			dct.Add("CalviNix\\C1DockingTab\\Internal\\C1DockingTab\\Tabs\\TabSelColors\\Background", "CalviNix\\C1DockingTab\\Tabs\\Selected\\Background");

			// Outlook-style bar group. Button states map to Page\Title\<state>, except Checked,
			// which reads the toolbar's checked button values.
			dct.Add("CalviNix\\C1OutBar\\Internal\\C1NavBar\\BorderColor", "CalviNix\\C1OutBar\\BorderColor");

			dct.Add("CalviNix\\C1OutBar\\Internal\\Buttons\\Normal\\Text", "CalviNix\\C1OutBar\\Page\\Title\\Default\\ForeColor");
			dct.Add("CalviNix\\C1OutBar\\Internal\\Buttons\\Normal\\TopDownColors\\Background", "CalviNix\\C1OutBar\\Page\\Title\\Default\\Background");

			dct.Add("CalviNix\\C1OutBar\\Internal\\Buttons\\Hot\\Text", "CalviNix\\C1OutBar\\Page\\Title\\Hot\\ForeColor");
			dct.Add("CalviNix\\C1OutBar\\Internal\\Buttons\\Hot\\TopDownColors\\Background", "CalviNix\\C1OutBar\\Page\\Title\\Hot\\Background");

			dct.Add("CalviNix\\C1OutBar\\Internal\\Buttons\\Pressed\\Text", "CalviNix\\C1OutBar\\Page\\Title\\Pressed\\ForeColor");
			dct.Add("CalviNix\\C1OutBar\\Internal\\Buttons\\Pressed\\TopDownColors\\Background", "CalviNix\\C1OutBar\\Page\\Title\\Pressed\\Background");

			dct.Add("CalviNix\\C1OutBar\\Internal\\Buttons\\Checked\\Text", "CalviNix\\C1ToolBar\\Button\\Checked\\ForeColor");
			dct.Add("CalviNix\\C1OutBar\\Internal\\Buttons\\Checked\\TopDownColors\\Background", "CalviNix\\C1ToolBar\\Button\\Checked\\Background");

			dct.Add("CalviNix\\C1OutBar\\Internal\\Buttons\\Disabled\\Text", "CalviNix\\C1OutBar\\Page\\Title\\Disabled\\ForeColor");
			dct.Add("CalviNix\\C1OutBar\\Internal\\Buttons\\Disabled\\TopDownColors\\Background", "CalviNix\\C1OutBar\\Page\\Title\\Disabled\\Background");

			s_ColorSubstrings.Add(@"\Color");
			s_ColorSubstrings.Add(@"\BorderEdges");
			s_ColorSubstrings.Add(@"\Thickness");
			s_ColorSubstrings.Add(@"\Left");
			s_ColorSubstrings.Add(@"\Top");
			s_ColorSubstrings.Add(@"\Right");
			s_ColorSubstrings.Add(@"\Bottom");
		}

		/// <summary>
		/// Rebuilds a path whose last occurrence of substring marks a mapped prefix. For substring
		/// "\Border\" (length 8) and s = "CalviNix\C1ToolBar\Internal\Bar\Border\Color", idx lands
		/// on "\Border\", then moves 7 characters to its trailing backslash. That splits s into
		/// "...\Internal\Bar\Border" and "\Color", and s becomes
		/// "CalviNix\C1ToolBar\Bar\Border\Color". Returns false, leaving s untouched, when the
		/// substring is absent or the prefix has no mapping.
		/// </summary>
		private static bool ReplacePath(string substring, ref string s)
		{
			// find path delimiter
			int idx = s.LastIndexOf(substring, StringComparison.Ordinal);
			// if found, parse further
			if (idx > -1)
			{
				idx += substring.Length - 1;

				// cut off new path
				string newPath = s.Remove(idx);
				// and calculate replacer
				string replacer = s.Substring(idx);
				// A path already in the current layout passes through untouched. For
				// CalviNix\C1ToolBar\Button\Hot\Border\Color the prefix
				// CalviNix\C1ToolBar\Button\Hot\Border appears only as a value, not as a key.
				if (Mappings.ContainsKey(newPath))
				{
					// construct new path
					s = Mappings[newPath] + replacer;
					// Only the last \Border\ occurrence is tried. A prefix that does not match at
					// that point is not retried at an earlier occurrence.
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Resolution order: an exact key wins; otherwise the last \Border\ segment is tried as a
		/// split point; paths matching neither come back as given. For example,
		/// CalviNix\C1MainMenu\Internal\Buttons\Hot\Border\Left is not a key, but its prefix
		/// ...\Hot\Border maps to CalviNix\C1MainMenu\Item\Hot\Border, giving
		/// CalviNix\C1MainMenu\Item\Hot\Border\Left.
		/// </summary>
		private static string GetPath(string path)
		{
			// first check altered pathes
			if (Mappings.ContainsKey(path))
			{
				// An exact key returns here without the \Border\ rewrite, so
				// CalviNix\C1ToolBar\Internal\Bar\Border itself becomes
				// CalviNix\C1ToolBar\Bar\Border.
				return Mappings[path];
			}

			// then check removed pathes
			ReplacePath(@"\Border\", ref path);
			// ReplacePath's bool result is not needed here. When nothing matches it leaves path as
			// passed in, and that value is returned.
			return path;
		}
	}

	/// <summary>
	/// The entity represents stack.
	/// </summary>
	public class C1Stack : System.Collections.ArrayList 
	{
		/// <summary>
		/// Push the value.
		/// </summary>
		/// <param name="o">Value to push.</param>
		public void Push(object o)
		{
			// Appends, so the newest item sits at index Count - 1 and index 0 holds the oldest.
			Add(o);
		}
		/// <summary>
		/// Pops the value.
		/// </summary>
		/// <returns>Stored value</returns>
		public object Pop()
		{
			// There is no emptiness check here. On an empty stack idx is -1 and the ArrayList
			// indexer throws ArgumentOutOfRangeException, so test IsEmpty before popping.
			int idx = this.Count - 1;
			object res = this[idx];
			// The value is read before removal, and removing the last index leaves the order of
			// the remaining items unchanged.
			this.RemoveAt(idx);
			return res;
		}
		/// <summary>
		/// Peeks the value.
		/// </summary>
		/// <returns>Stored value</returns>
		public object Peek()
		{
			int idx = this.Count - 1;
			// Unlike Pop, an empty stack yields null instead of throwing. A stored null gives the
			// same result, so use IsEmpty to tell the two cases apart.
			if (idx >= 0)
			{
				return this[idx];
			}
			return null;
		}
		/// <summary>
		/// The top value.
		/// </summary>
		public object Top
		{
			get
			{
				// Same result as Peek, including null on an empty stack.
				return Peek();
			}
		}
		/// <summary>
		/// The length value.
		/// </summary>
		public int Length
		{
			get
			{
				// Same value as the inherited Count.
				return Count;
			}
		}
		/// <summary>
		/// Identifies whether the stack is empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// True only when Count is 0, which is the precondition Pop needs to be false.
				return Count == 0;
			}
		}
		/// <summary>
		/// Idntifies whether the specified idx is in bounds.
		/// </summary>
		/// <param name="idx">Position index.</param>
		/// <returns></returns>
		public bool IsIndexInBounds(int idx)
		{
			// True for 0 through Count - 1. With Count 3, indexes 0, 1 and 2 pass while 3 and -1
			// fail. Index 0 is the bottom of the stack.
			return idx >= 0 && idx < Count;
		}
	}
}
