namespace C1.Win.NormeRel
{
	using System;
	using System.Resources;
	using System.ComponentModel;

	/// <summary>
	/// Use this class to access strings in all languages.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public static class Strings
	{
		private static ResourceManager s_ResourceManager;

		/// <summary>
		/// Lookups in this class go through Localization.StringsManager with typeof(Strings), not
		/// through this property. It stays null until a caller assigns it.
		/// </summary>
		public static ResourceManager ResourceManager 
		{ 
			get { return s_ResourceManager; }
			set { s_ResourceManager = value; }
		}

		/// <summary>
		/// Read again on every lookup, so a change to the current thread's CurrentUICulture shows
		/// up on the next property access without any reset. The value is per thread, so two
		/// threads can get different texts.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture 
		{
			get { return System.Globalization.CultureInfo.CurrentUICulture; }
		}
		
		public static class Colors
		{
			/// <summary>
			/// Resolves a color name without knowing which group it belongs to. The system-color
			/// key is tried first, so a name present in both groups takes its system-color text.
			/// </summary>
			internal static string GetLocalizedColorName(string colorName)
			{
				// A null default makes a missing resource come back as null, which lets the next
				// line tell "not found" apart from a real translation.
				string s = C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Colors.SystemColors." + colorName, null, UICulture);
				if (s == null) s = C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Colors.WebColors." + colorName, null, UICulture);
				// Neither group matched, so the raw name is returned as is. An unknown name
				// therefore never yields null, and a null colorName comes back as null.
				return s ?? colorName;
			}
			public static class SystemColors
			{
				private static System.Collections.Hashtable _strings;
				
				/// <summary>
				/// The static constructor runs once, before the first member access, and the
				/// runtime serializes it across threads. Hashtable.Add throws on a duplicate key,
				/// which would surface as a TypeInitializationException and make every property of
				/// this class fail. Each key must therefore be added only once.
				/// </summary>
				static SystemColors()
				{
					_strings = new System.Collections.Hashtable();
					// Here the default text equals the key, so without a resource the English
					// identifier itself is shown.
					_strings.Add("ActiveBorder", "ActiveBorder");
					_strings.Add("ActiveCaption", "ActiveCaption");
					_strings.Add("ActiveCaptionText", "ActiveCaptionText");
					_strings.Add("AppWorkspace", "AppWorkspace");
					_strings.Add("ButtonFace", "ButtonFace");
					_strings.Add("ButtonHighlight", "ButtonHighlight");
					_strings.Add("ButtonShadow", "ButtonShadow");
					_strings.Add("Control", "Control");
					_strings.Add("ControlDark", "ControlDark");
					_strings.Add("ControlDarkDark", "ControlDarkDark");
					_strings.Add("ControlLight", "ControlLight");
					_strings.Add("ControlLightLight", "ControlLightLight");
					_strings.Add("ControlText", "ControlText");
					_strings.Add("Desktop", "Desktop");
					_strings.Add("GradientActiveCaption", "GradientActiveCaption");
					_strings.Add("GradientInactiveCaption", "GradientInactiveCaption");
					_strings.Add("GrayText", "GrayText");
					_strings.Add("Highlight", "Highlight");
					_strings.Add("HighlightText", "HighlightText");
					_strings.Add("HotTrack", "HotTrack");
					_strings.Add("InactiveBorder", "InactiveBorder");
					_strings.Add("InactiveCaption", "InactiveCaption");
					_strings.Add("InactiveCaptionText", "InactiveCaptionText");
					_strings.Add("Info", "Info");
					_strings.Add("InfoText", "InfoText");
					_strings.Add("Menu", "Menu");
					_strings.Add("MenuBar", "MenuBar");
					_strings.Add("MenuHighlight", "MenuHighlight");
					_strings.Add("MenuText", "MenuText");
					_strings.Add("ScrollBar", "ScrollBar");
					_strings.Add("Window", "Window");
					_strings.Add("WindowFrame", "WindowFrame");
					_strings.Add("WindowText", "WindowText");
				}

				/// <summary>
				/// The resource key is the dotted path of this nested class plus the member key,
				/// such as "Colors.SystemColors.Control". Renaming the class or changing the prefix
				/// silently breaks existing translations, because lookups would then fall back to
				/// the defaults.
				/// </summary>
				private static string Item(string key)
				{
					// Hashtable lookup is case-sensitive and returns null for an absent key, so a
					// property whose key is not in the table has no English fallback.
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Colors.SystemColors." + key, (string)_strings[key], UICulture);
				}

				/// <summary>
				/// Localizable string resource for ActiveBorder.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ActiveBorder
				{
					get { return Item("ActiveBorder"); }
				}

				/// <summary>
				/// Localizable string resource for ActiveCaption.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ActiveCaption
				{
					get { return Item("ActiveCaption"); }
				}

				/// <summary>
				/// Localizable string resource for ActiveCaptionText.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ActiveCaptionText
				{
					get { return Item("ActiveCaptionText"); }
				}

				/// <summary>
				/// Localizable string resource for AppWorkspace.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AppWorkspace
				{
					get { return Item("AppWorkspace"); }
				}

				/// <summary>
				/// Localizable string resource for ButtonFace.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ButtonFace
				{
					get { return Item("ButtonFace"); }
				}

				/// <summary>
				/// Localizable string resource for ButtonHighlight.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ButtonHighlight
				{
					get { return Item("ButtonHighlight"); }
				}

				/// <summary>
				/// Localizable string resource for ButtonShadow.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ButtonShadow
				{
					get { return Item("ButtonShadow"); }
				}

				/// <summary>
				/// Localizable string resource for Control.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Control
				{
					get { return Item("Control"); }
				}

				/// <summary>
				/// Localizable string resource for ControlDark.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ControlDark
				{
					get { return Item("ControlDark"); }
				}

				/// <summary>
				/// Localizable string resource for ControlDarkDark.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ControlDarkDark
				{
					get { return Item("ControlDarkDark"); }
				}

				/// <summary>
				/// Localizable string resource for ControlLight.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ControlLight
				{
					get { return Item("ControlLight"); }
				}

				/// <summary>
				/// Localizable string resource for ControlLightLight.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ControlLightLight
				{
					get { return Item("ControlLightLight"); }
				}

				/// <summary>
				/// Localizable string resource for ControlText.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ControlText
				{
					get { return Item("ControlText"); }
				}

				/// <summary>
				/// Localizable string resource for Desktop.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Desktop
				{
					get { return Item("Desktop"); }
				}

				/// <summary>
				/// Localizable string resource for GradientActiveCaption.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string GradientActiveCaption
				{
					get { return Item("GradientActiveCaption"); }
				}

				/// <summary>
				/// Localizable string resource for GradientInactiveCaption.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string GradientInactiveCaption
				{
					get { return Item("GradientInactiveCaption"); }
				}

				/// <summary>
				/// Localizable string resource for GrayText.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string GrayText
				{
					get { return Item("GrayText"); }
				}

				/// <summary>
				/// Localizable string resource for Highlight.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Highlight
				{
					get { return Item("Highlight"); }
				}

				/// <summary>
				/// Localizable string resource for HighlightText.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string HighlightText
				{
					get { return Item("HighlightText"); }
				}

				/// <summary>
				/// Localizable string resource for HotTrack.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string HotTrack
				{
					get { return Item("HotTrack"); }
				}

				/// <summary>
				/// Localizable string resource for InactiveBorder.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string InactiveBorder
				{
					get { return Item("InactiveBorder"); }
				}

				/// <summary>
				/// Localizable string resource for Info.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Info
				{
					get { return Item("Info"); }
				}

				/// <summary>
				/// Localizable string resource for InfoText.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string InfoText
				{
					get { return Item("InfoText"); }
				}

				/// <summary>
				/// Localizable string resource for Menu.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Menu
				{
					get { return Item("Menu"); }
				}

				/// <summary>
				/// Localizable string resource for MenuBar.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MenuBar
				{
					get { return Item("MenuBar"); }
				}

				/// <summary>
				/// Localizable string resource for MenuHighlight.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MenuHighlight
				{
					get { return Item("MenuHighlight"); }
				}

				/// <summary>
				/// Localizable string resource for MenuText.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MenuText
				{
					get { return Item("MenuText"); }
				}

				/// <summary>
				/// Localizable string resource for ScrollBar.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ScrollBar
				{
					get { return Item("ScrollBar"); }
				}

				/// <summary>
				/// Localizable string resource for Window.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Window
				{
					get { return Item("Window"); }
				}

				/// <summary>
				/// Localizable string resource for WindowFrame.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string WindowFrame
				{
					get { return Item("WindowFrame"); }
				}

				/// <summary>
				/// Localizable string resource for WindowText.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string WindowText
				{
					get { return Item("WindowText"); }
				}

			}  // end class SystemColors

			public static class WebColors
			{
				private static System.Collections.Hashtable _strings;
				
				/// <summary>
				/// Same one-time, duplicate-intolerant initialization as SystemColors. The entries
				/// also follow the same rule that the default text is the key itself.
				/// </summary>
				static WebColors()
				{
					_strings = new System.Collections.Hashtable();
					// Transparent is listed with the web colors, so GetLocalizedColorName resolves
					// it from the "Colors.WebColors." prefix.
					_strings.Add("Transparent", "Transparent");
					_strings.Add("AliceBlue", "AliceBlue");
					_strings.Add("AntiqueWhite", "AntiqueWhite");
					_strings.Add("Aqua", "Aqua");
					_strings.Add("Aquamarine", "Aquamarine");
					_strings.Add("Azure", "Azure");
					_strings.Add("Beige", "Beige");
					_strings.Add("Bisque", "Bisque");
					_strings.Add("Black", "Black");
					_strings.Add("BlanchedAlmond", "BlanchedAlmond");
					_strings.Add("Blue", "Blue");
					_strings.Add("BlueViolet", "BlueViolet");
					_strings.Add("Brown", "Brown");
					_strings.Add("BurlyWood", "BurlyWood");
					_strings.Add("CadetBlue", "CadetBlue");
					_strings.Add("Chartreuse", "Chartreuse");
					_strings.Add("Chocolate", "Chocolate");
					_strings.Add("Coral", "Coral");
					_strings.Add("CornflowerBlue", "CornflowerBlue");
					_strings.Add("Cornsilk", "Cornsilk");
					_strings.Add("Crimson", "Crimson");
					_strings.Add("Cyan", "Cyan");
					_strings.Add("DarkBlue", "DarkBlue");
					_strings.Add("DarkCyan", "DarkCyan");
					_strings.Add("DarkGoldenrod", "DarkGoldenrod");
					_strings.Add("DarkGray", "DarkGray");
					_strings.Add("DarkGreen", "DarkGreen");
					_strings.Add("DarkKhaki", "DarkKhaki");
					_strings.Add("DarkMagenta", "DarkMagenta");
					_strings.Add("DarkOliveGreen", "DarkOliveGreen");
					_strings.Add("DarkOrange", "DarkOrange");
					_strings.Add("DarkOrchid", "DarkOrchid");
					_strings.Add("DarkRed", "DarkRed");
					_strings.Add("DarkSalmon", "DarkSalmon");
					_strings.Add("DarkSeaGreen", "DarkSeaGreen");
					_strings.Add("DarkSlateBlue", "DarkSlateBlue");
					_strings.Add("DarkSlateGray", "DarkSlateGray");
					_strings.Add("DarkTurquoise", "DarkTurquoise");
					_strings.Add("DarkViolet", "DarkViolet");
					_strings.Add("DeepPink", "DeepPink");
					_strings.Add("DeepSkyBlue", "DeepSkyBlue");
					_strings.Add("DimGray", "DimGray");
					_strings.Add("DodgerBlue", "DodgerBlue");
					_strings.Add("Firebrick", "Firebrick");
					_strings.Add("FloralWhite", "FloralWhite");
					_strings.Add("ForestGreen", "ForestGreen");
					_strings.Add("Fuchsia", "Fuchsia");
					_strings.Add("Gainsboro", "Gainsboro");
					_strings.Add("GhostWhite", "GhostWhite");
					_strings.Add("Gold", "Gold");
					_strings.Add("Goldenrod", "Goldenrod");
					_strings.Add("Gray", "Gray");
					_strings.Add("Green", "Green");
					_strings.Add("GreenYellow", "GreenYellow");
					_strings.Add("Honeydew", "Honeydew");
					_strings.Add("HotPink", "HotPink");
					_strings.Add("IndianRed", "IndianRed");
					_strings.Add("Indigo", "Indigo");
					_strings.Add("Ivory", "Ivory");
					_strings.Add("Khaki", "Khaki");
					_strings.Add("Lavender", "Lavender");
					_strings.Add("LavenderBlush", "LavenderBlush");
					_strings.Add("LawnGreen", "LawnGreen");
					_strings.Add("LemonChiffon", "LemonChiffon");
					_strings.Add("LightBlue", "LightBlue");
					_strings.Add("LightCoral", "LightCoral");
					_strings.Add("LightCyan", "LightCyan");
					_strings.Add("LightGoldenrodYellow", "LightGoldenrodYellow");
					_strings.Add("LightGray", "LightGray");
					_strings.Add("LightGreen", "LightGreen");
					_strings.Add("LightPink", "LightPink");
					_strings.Add("LightSalmon", "LightSalmon");
					_strings.Add("LightSeaGreen", "LightSeaGreen");
					_strings.Add("LightSkyBlue", "LightSkyBlue");
					_strings.Add("LightSlateGray", "LightSlateGray");
					_strings.Add("LightSteelBlue", "LightSteelBlue");
					_strings.Add("LightYellow", "LightYellow");
					_strings.Add("Lime", "Lime");
					_strings.Add("LimeGreen", "LimeGreen");
					_strings.Add("Linen", "Linen");
					_strings.Add("Magenta", "Magenta");
					_strings.Add("Maroon", "Maroon");
					_strings.Add("MediumAquamarine", "MediumAquamarine");
					_strings.Add("MediumBlue", "MediumBlue");
					_strings.Add("MediumOrchid", "MediumOrchid");
					_strings.Add("MediumPurple", "MediumPurple");
					_strings.Add("MediumSeaGreen", "MediumSeaGreen");
					_strings.Add("MediumSlateBlue", "MediumSlateBlue");
					_strings.Add("MediumSpringGreen", "MediumSpringGreen");
					_strings.Add("MediumTurquoise", "MediumTurquoise");
					_strings.Add("MediumVioletRed", "MediumVioletRed");
					_strings.Add("MidnightBlue", "MidnightBlue");
					_strings.Add("MintCream", "MintCream");
					_strings.Add("MistyRose", "MistyRose");
					_strings.Add("Moccasin", "Moccasin");
					_strings.Add("NavajoWhite", "NavajoWhite");
					_strings.Add("Navy", "Navy");
					_strings.Add("OldLace", "OldLace");
					_strings.Add("Olive", "Olive");
					_strings.Add("OliveDrab", "OliveDrab");
					_strings.Add("Orange", "Orange");
					_strings.Add("OrangeRed", "OrangeRed");
					_strings.Add("Orchid", "Orchid");
					_strings.Add("PaleGoldenrod", "PaleGoldenrod");
					_strings.Add("PaleGreen", "PaleGreen");
					_strings.Add("PaleTurquoise", "PaleTurquoise");
					_strings.Add("PaleVioletRed", "PaleVioletRed");
					_strings.Add("PapayaWhip", "PapayaWhip");
					_strings.Add("PeachPuff", "PeachPuff");
					_strings.Add("Peru", "Peru");
					_strings.Add("Pink", "Pink");
					_strings.Add("Plum", "Plum");
					_strings.Add("PowderBlue", "PowderBlue");
					_strings.Add("Purple", "Purple");
					_strings.Add("Red", "Red");
					_strings.Add("RosyBrown", "RosyBrown");
					_strings.Add("RoyalBlue", "RoyalBlue");
					_strings.Add("SaddleBrown", "SaddleBrown");
					_strings.Add("Salmon", "Salmon");
					_strings.Add("SandyBrown", "SandyBrown");
					_strings.Add("SeaGreen", "SeaGreen");
					_strings.Add("SeaShell", "SeaShell");
					_strings.Add("Sienna", "Sienna");
					_strings.Add("Silver", "Silver");
					_strings.Add("SkyBlue", "SkyBlue");
					_strings.Add("SlateBlue", "SlateBlue");
					_strings.Add("SlateGray", "SlateGray");
					_strings.Add("Snow", "Snow");
					_strings.Add("SpringGreen", "SpringGreen");
					_strings.Add("SteelBlue", "SteelBlue");
					_strings.Add("Tan", "Tan");
					_strings.Add("Teal", "Teal");
					_strings.Add("Thistle", "Thistle");
					_strings.Add("Tomato", "Tomato");
					_strings.Add("Turquoise", "Turquoise");
					_strings.Add("Violet", "Violet");
					_strings.Add("Wheat", "Wheat");
					_strings.Add("White", "White");
					_strings.Add("WhiteSmoke", "WhiteSmoke");
					_strings.Add("Yellow", "Yellow");
					_strings.Add("YellowGreen", "YellowGreen");
				}

				private static string Item(string key)
				{
					// Keys take the "Colors.WebColors." prefix, which is the second prefix
					// GetLocalizedColorName tries.
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Colors.WebColors." + key, (string)_strings[key], UICulture);
				}

				/// <summary>
				/// Localizable string resource for Transparent.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Transparent
				{
					get { return Item("Transparent"); }
				}

				/// <summary>
				/// Localizable string resource for AliceBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AliceBlue
				{
					get { return Item("AliceBlue"); }
				}

				/// <summary>
				/// Localizable string resource for AntiqueWhite.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AntiqueWhite
				{
					get { return Item("AntiqueWhite"); }
				}

				/// <summary>
				/// Localizable string resource for Aqua.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Aqua
				{
					get { return Item("Aqua"); }
				}

				/// <summary>
				/// Localizable string resource for Aquamarine.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Aquamarine
				{
					get { return Item("Aquamarine"); }
				}

				/// <summary>
				/// Localizable string resource for Azure.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Azure
				{
					get { return Item("Azure"); }
				}

				/// <summary>
				/// Localizable string resource for Beige.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Beige
				{
					get { return Item("Beige"); }
				}

				/// <summary>
				/// Localizable string resource for Bisque.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Bisque
				{
					get { return Item("Bisque"); }
				}

				/// <summary>
				/// Localizable string resource for Black.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Black
				{
					get { return Item("Black"); }
				}

				/// <summary>
				/// Localizable string resource for BlanchedAlmond.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BlanchedAlmond
				{
					get { return Item("BlanchedAlmond"); }
				}

				/// <summary>
				/// Localizable string resource for Blue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Blue
				{
					get { return Item("Blue"); }
				}

				/// <summary>
				/// Localizable string resource for BlueViolet.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BlueViolet
				{
					get { return Item("BlueViolet"); }
				}

				/// <summary>
				/// Localizable string resource for Brown.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Brown
				{
					get { return Item("Brown"); }
				}

				/// <summary>
				/// Localizable string resource for BurlyWood.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BurlyWood
				{
					get { return Item("BurlyWood"); }
				}

				/// <summary>
				/// Localizable string resource for CadetBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string CadetBlue
				{
					get { return Item("CadetBlue"); }
				}

				/// <summary>
				/// Localizable string resource for Chartreuse.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Chartreuse
				{
					get { return Item("Chartreuse"); }
				}

				/// <summary>
				/// Localizable string resource for Chocolate.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Chocolate
				{
					get { return Item("Chocolate"); }
				}

				/// <summary>
				/// Localizable string resource for Coral.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Coral
				{
					get { return Item("Coral"); }
				}

				/// <summary>
				/// Localizable string resource for CornflowerBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string CornflowerBlue
				{
					get { return Item("CornflowerBlue"); }
				}

				/// <summary>
				/// Localizable string resource for Cornsilk.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Cornsilk
				{
					get { return Item("Cornsilk"); }
				}

				/// <summary>
				/// Localizable string resource for Crimson.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Crimson
				{
					get { return Item("Crimson"); }
				}

				/// <summary>
				/// Localizable string resource for Cyan.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Cyan
				{
					get { return Item("Cyan"); }
				}

				/// <summary>
				/// Localizable string resource for DarkBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkBlue
				{
					get { return Item("DarkBlue"); }
				}

				/// <summary>
				/// Localizable string resource for DarkCyan.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkCyan
				{
					get { return Item("DarkCyan"); }
				}

				/// <summary>
				/// Localizable string resource for DarkGoldenrod.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkGoldenrod
				{
					get { return Item("DarkGoldenrod"); }
				}

				/// <summary>
				/// Localizable string resource for DarkGray.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkGray
				{
					get { return Item("DarkGray"); }
				}

				/// <summary>
				/// Localizable string resource for DarkGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkGreen
				{
					get { return Item("DarkGreen"); }
				}

				/// <summary>
				/// Localizable string resource for DarkKhaki.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkKhaki
				{
					get { return Item("DarkKhaki"); }
				}

				/// <summary>
				/// Localizable string resource for DarkMagenta.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkMagenta
				{
					get { return Item("DarkMagenta"); }
				}

				/// <summary>
				/// Localizable string resource for DarkOliveGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkOliveGreen
				{
					get { return Item("DarkOliveGreen"); }
				}

				/// <summary>
				/// Localizable string resource for DarkOrange.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkOrange
				{
					get { return Item("DarkOrange"); }
				}

				/// <summary>
				/// Localizable string resource for DarkOrchid.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkOrchid
				{
					get { return Item("DarkOrchid"); }
				}

				/// <summary>
				/// Localizable string resource for DarkRed.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkRed
				{
					get { return Item("DarkRed"); }
				}

				/// <summary>
				/// Localizable string resource for DarkSalmon.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkSalmon
				{
					get { return Item("DarkSalmon"); }
				}

				/// <summary>
				/// Localizable string resource for DarkSeaGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkSeaGreen
				{
					get { return Item("DarkSeaGreen"); }
				}

				/// <summary>
				/// Localizable string resource for DarkSlateBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkSlateBlue
				{
					get { return Item("DarkSlateBlue"); }
				}

				/// <summary>
				/// Localizable string resource for DarkSlateGray.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkSlateGray
				{
					get { return Item("DarkSlateGray"); }
				}

				/// <summary>
				/// Localizable string resource for DarkTurquoise.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkTurquoise
				{
					get { return Item("DarkTurquoise"); }
				}

				/// <summary>
				/// Localizable string resource for DarkViolet.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DarkViolet
				{
					get { return Item("DarkViolet"); }
				}

				/// <summary>
				/// Localizable string resource for DeepPink.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeepPink
				{
					get { return Item("DeepPink"); }
				}

				/// <summary>
				/// Localizable string resource for DeepSkyBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeepSkyBlue
				{
					get { return Item("DeepSkyBlue"); }
				}

				/// <summary>
				/// Localizable string resource for DimGray.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DimGray
				{
					get { return Item("DimGray"); }
				}

				/// <summary>
				/// Localizable string resource for DodgerBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DodgerBlue
				{
					get { return Item("DodgerBlue"); }
				}

				/// <summary>
				/// Localizable string resource for Firebrick.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Firebrick
				{
					get { return Item("Firebrick"); }
				}

				/// <summary>
				/// Localizable string resource for FloralWhite.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FloralWhite
				{
					get { return Item("FloralWhite"); }
				}

				/// <summary>
				/// Localizable string resource for ForestGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ForestGreen
				{
					get { return Item("ForestGreen"); }
				}

				/// <summary>
				/// Localizable string resource for Fuchsia.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Fuchsia
				{
					get { return Item("Fuchsia"); }
				}

				/// <summary>
				/// Localizable string resource for Gainsboro.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Gainsboro
				{
					get { return Item("Gainsboro"); }
				}

				/// <summary>
				/// Localizable string resource for GhostWhite.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string GhostWhite
				{
					get { return Item("GhostWhite"); }
				}

				/// <summary>
				/// Localizable string resource for Gold.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Gold
				{
					get { return Item("Gold"); }
				}

				/// <summary>
				/// Localizable string resource for Goldenrod.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Goldenrod
				{
					get { return Item("Goldenrod"); }
				}

				/// <summary>
				/// Localizable string resource for Gray.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Gray
				{
					get { return Item("Gray"); }
				}

				/// <summary>
				/// Localizable string resource for Green.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Green
				{
					get { return Item("Green"); }
				}

				/// <summary>
				/// Localizable string resource for GreenYellow.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string GreenYellow
				{
					get { return Item("GreenYellow"); }
				}

				/// <summary>
				/// Localizable string resource for Honeydew.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Honeydew
				{
					get { return Item("Honeydew"); }
				}

				/// <summary>
				/// Localizable string resource for HotPink.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string HotPink
				{
					get { return Item("HotPink"); }
				}

				/// <summary>
				/// Localizable string resource for IndianRed.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string IndianRed
				{
					get { return Item("IndianRed"); }
				}

				/// <summary>
				/// Localizable string resource for Indigo.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Indigo
				{
					get { return Item("Indigo"); }
				}

				/// <summary>
				/// Localizable string resource for Ivory.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Ivory
				{
					get { return Item("Ivory"); }
				}

				/// <summary>
				/// Localizable string resource for Khaki.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Khaki
				{
					get { return Item("Khaki"); }
				}

				/// <summary>
				/// Localizable string resource for Lavender.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Lavender
				{
					get { return Item("Lavender"); }
				}

				/// <summary>
				/// Localizable string resource for LavenderBlush.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LavenderBlush
				{
					get { return Item("LavenderBlush"); }
				}

				/// <summary>
				/// Localizable string resource for LawnGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LawnGreen
				{
					get { return Item("LawnGreen"); }
				}

				/// <summary>
				/// Localizable string resource for LemonChiffon.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LemonChiffon
				{
					get { return Item("LemonChiffon"); }
				}

				/// <summary>
				/// Localizable string resource for LightBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightBlue
				{
					get { return Item("LightBlue"); }
				}

				/// <summary>
				/// Localizable string resource for LightCoral.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightCoral
				{
					get { return Item("LightCoral"); }
				}

				/// <summary>
				/// Localizable string resource for LightCyan.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightCyan
				{
					get { return Item("LightCyan"); }
				}

				/// <summary>
				/// Localizable string resource for LightGoldenrodYellow.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightGoldenrodYellow
				{
					get { return Item("LightGoldenrodYellow"); }
				}

				/// <summary>
				/// Localizable string resource for LightGray.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightGray
				{
					get { return Item("LightGray"); }
				}

				/// <summary>
				/// Localizable string resource for LightGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightGreen
				{
					get { return Item("LightGreen"); }
				}

				/// <summary>
				/// Localizable string resource for LightPink.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightPink
				{
					get { return Item("LightPink"); }
				}

				/// <summary>
				/// Localizable string resource for LightSalmon.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightSalmon
				{
					get { return Item("LightSalmon"); }
				}

				/// <summary>
				/// Localizable string resource for LightSeaGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightSeaGreen
				{
					get { return Item("LightSeaGreen"); }
				}

				/// <summary>
				/// Localizable string resource for LightSkyBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightSkyBlue
				{
					get { return Item("LightSkyBlue"); }
				}

				/// <summary>
				/// Localizable string resource for LightSlateGray.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightSlateGray
				{
					get { return Item("LightSlateGray"); }
				}

				/// <summary>
				/// Localizable string resource for LightSteelBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightSteelBlue
				{
					get { return Item("LightSteelBlue"); }
				}

				/// <summary>
				/// Localizable string resource for LightYellow.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LightYellow
				{
					get { return Item("LightYellow"); }
				}

				/// <summary>
				/// Localizable string resource for Lime.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Lime
				{
					get { return Item("Lime"); }
				}

				/// <summary>
				/// Localizable string resource for LimeGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string LimeGreen
				{
					get { return Item("LimeGreen"); }
				}

				/// <summary>
				/// Localizable string resource for Linen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Linen
				{
					get { return Item("Linen"); }
				}

				/// <summary>
				/// Localizable string resource for Magenta.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Magenta
				{
					get { return Item("Magenta"); }
				}

				/// <summary>
				/// Localizable string resource for Maroon.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Maroon
				{
					get { return Item("Maroon"); }
				}

				/// <summary>
				/// Localizable string resource for MediumAquamarine.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MediumAquamarine
				{
					get { return Item("MediumAquamarine"); }
				}

				/// <summary>
				/// Localizable string resource for MediumBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MediumBlue
				{
					get { return Item("MediumBlue"); }
				}

				/// <summary>
				/// Localizable string resource for MediumOrchid.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MediumOrchid
				{
					get { return Item("MediumOrchid"); }
				}

				/// <summary>
				/// Localizable string resource for MediumPurple.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MediumPurple
				{
					get { return Item("MediumPurple"); }
				}

				/// <summary>
				/// Localizable string resource for MediumSeaGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MediumSeaGreen
				{
					get { return Item("MediumSeaGreen"); }
				}

				/// <summary>
				/// Localizable string resource for MediumSlateBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MediumSlateBlue
				{
					get { return Item("MediumSlateBlue"); }
				}

				/// <summary>
				/// Localizable string resource for MediumSpringGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MediumSpringGreen
				{
					get { return Item("MediumSpringGreen"); }
				}

				/// <summary>
				/// Localizable string resource for MediumTurquoise.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MediumTurquoise
				{
					get { return Item("MediumTurquoise"); }
				}

				/// <summary>
				/// Localizable string resource for MediumVioletRed.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MediumVioletRed
				{
					get { return Item("MediumVioletRed"); }
				}

				/// <summary>
				/// Localizable string resource for MidnightBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MidnightBlue
				{
					get { return Item("MidnightBlue"); }
				}

				/// <summary>
				/// Localizable string resource for MintCream.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MintCream
				{
					get { return Item("MintCream"); }
				}

				/// <summary>
				/// Localizable string resource for MistyRose.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MistyRose
				{
					get { return Item("MistyRose"); }
				}

				/// <summary>
				/// Localizable string resource for Moccasin.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Moccasin
				{
					get { return Item("Moccasin"); }
				}

				/// <summary>
				/// Localizable string resource for NavajoWhite.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string NavajoWhite
				{
					get { return Item("NavajoWhite"); }
				}

				/// <summary>
				/// Localizable string resource for Navy.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Navy
				{
					get { return Item("Navy"); }
				}

				/// <summary>
				/// Localizable string resource for OldLace.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string OldLace
				{
					get { return Item("OldLace"); }
				}

				/// <summary>
				/// Localizable string resource for Olive.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Olive
				{
					get { return Item("Olive"); }
				}

				/// <summary>
				/// Localizable string resource for OliveDrab.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string OliveDrab
				{
					get { return Item("OliveDrab"); }
				}

				/// <summary>
				/// Localizable string resource for Orange.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Orange
				{
					get { return Item("Orange"); }
				}

				/// <summary>
				/// Localizable string resource for OrangeRed.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string OrangeRed
				{
					get { return Item("OrangeRed"); }
				}

				/// <summary>
				/// Localizable string resource for Orchid.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Orchid
				{
					get { return Item("Orchid"); }
				}

				/// <summary>
				/// Localizable string resource for PaleGoldenrod.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PaleGoldenrod
				{
					get { return Item("PaleGoldenrod"); }
				}

				/// <summary>
				/// Localizable string resource for PaleGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PaleGreen
				{
					get { return Item("PaleGreen"); }
				}

				/// <summary>
				/// Localizable string resource for PaleTurquoise.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PaleTurquoise
				{
					get { return Item("PaleTurquoise"); }
				}

				/// <summary>
				/// Localizable string resource for PaleVioletRed.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PaleVioletRed
				{
					get { return Item("PaleVioletRed"); }
				}

				/// <summary>
				/// Localizable string resource for PapayaWhip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PapayaWhip
				{
					get { return Item("PapayaWhip"); }
				}

				/// <summary>
				/// Localizable string resource for PeachPuff.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PeachPuff
				{
					get { return Item("PeachPuff"); }
				}

				/// <summary>
				/// Localizable string resource for Peru.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Peru
				{
					get { return Item("Peru"); }
				}

				/// <summary>
				/// Localizable string resource for Pink.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Pink
				{
					get { return Item("Pink"); }
				}

				/// <summary>
				/// Localizable string resource for Plum.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Plum
				{
					get { return Item("Plum"); }
				}

				/// <summary>
				/// Localizable string resource for PowderBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PowderBlue
				{
					get { return Item("PowderBlue"); }
				}

				/// <summary>
				/// Localizable string resource for Purple.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Purple
				{
					get { return Item("Purple"); }
				}

				/// <summary>
				/// Localizable string resource for Red.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Red
				{
					get { return Item("Red"); }
				}

				/// <summary>
				/// Localizable string resource for RosyBrown.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string RosyBrown
				{
					get { return Item("RosyBrown"); }
				}

				/// <summary>
				/// Localizable string resource for RoyalBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string RoyalBlue
				{
					get { return Item("RoyalBlue"); }
				}

				/// <summary>
				/// Localizable string resource for SaddleBrown.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SaddleBrown
				{
					get { return Item("SaddleBrown"); }
				}

				/// <summary>
				/// Localizable string resource for Salmon.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Salmon
				{
					get { return Item("Salmon"); }
				}

				/// <summary>
				/// Localizable string resource for SandyBrown.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SandyBrown
				{
					get { return Item("SandyBrown"); }
				}

				/// <summary>
				/// Localizable string resource for SeaGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SeaGreen
				{
					get { return Item("SeaGreen"); }
				}

				/// <summary>
				/// Localizable string resource for SeaShell.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SeaShell
				{
					get { return Item("SeaShell"); }
				}

				/// <summary>
				/// Localizable string resource for Sienna.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Sienna
				{
					get { return Item("Sienna"); }
				}

				/// <summary>
				/// Localizable string resource for Silver.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Silver
				{
					get { return Item("Silver"); }
				}

				/// <summary>
				/// Localizable string resource for SkyBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SkyBlue
				{
					get { return Item("SkyBlue"); }
				}

				/// <summary>
				/// Localizable string resource for SlateBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SlateBlue
				{
					get { return Item("SlateBlue"); }
				}

				/// <summary>
				/// Localizable string resource for SlateGray.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SlateGray
				{
					get { return Item("SlateGray"); }
				}

				/// <summary>
				/// Localizable string resource for Snow.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Snow
				{
					get { return Item("Snow"); }
				}

				/// <summary>
				/// Localizable string resource for SpringGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SpringGreen
				{
					get { return Item("SpringGreen"); }
				}

				/// <summary>
				/// Localizable string resource for SteelBlue.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SteelBlue
				{
					get { return Item("SteelBlue"); }
				}

				/// <summary>
				/// Localizable string resource for Tan.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Tan
				{
					get { return Item("Tan"); }
				}

				/// <summary>
				/// Localizable string resource for Teal.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Teal
				{
					get { return Item("Teal"); }
				}

				/// <summary>
				/// Localizable string resource for Thistle.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Thistle
				{
					get { return Item("Thistle"); }
				}

				/// <summary>
				/// Localizable string resource for Tomato.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Tomato
				{
					get { return Item("Tomato"); }
				}

				/// <summary>
				/// Localizable string resource for Turquoise.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Turquoise
				{
					get { return Item("Turquoise"); }
				}

				/// <summary>
				/// Localizable string resource for Violet.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Violet
				{
					get { return Item("Violet"); }
				}

				/// <summary>
				/// Localizable string resource for Wheat.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Wheat
				{
					get { return Item("Wheat"); }
				}

				/// <summary>
				/// Localizable string resource for White.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string White
				{
					get { return Item("White"); }
				}

				/// <summary>
				/// Localizable string resource for WhiteSmoke.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string WhiteSmoke
				{
					get { return Item("WhiteSmoke"); }
				}

				/// <summary>
				/// Localizable string resource for Yellow.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Yellow
				{
					get { return Item("Yellow"); }
				}

				/// <summary>
				/// Localizable string resource for YellowGreen.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string YellowGreen
				{
					get { return Item("YellowGreen"); }
				}

			}  // end class WebColors

			} // end class Colors
		public static class Comments 
		{
			private static System.Collections.Hashtable _strings;

			/// <summary>
			/// Default English texts for comment UI. Keys must stay unique, because Hashtable.Add
			/// throws on a duplicate and would break the whole class at first use.
			/// </summary>
			static Comments()
			{
				_strings = new System.Collections.Hashtable();
				_strings.Add("AddComment", "Add Comment");
				_strings.Add("EditComment", "Edit Comment");
				_strings.Add("ReplyComment", "Reply To Comment");
				_strings.Add("RemoveComment", "Delete Comment");
				_strings.Add("RemoveAllComments", "Delete All Comments");
				_strings.Add("CommentDateFewSecondsAgo", "A few seconds ago");
				_strings.Add("CommentDateFewMinutesAgo", "A few minutes ago");
				// A translation must keep the {0} placeholder. The caller fills it with a count
				// through string.Format, so "{0} minutes ago" with 5 becomes "5 minutes ago". A
				// stray brace in a translation would make the format call throw.
				_strings.Add("CommentDateMinutesAgo", "{0} minutes ago");
				// Keep {0}, which takes the hour count, in any translation.
				_strings.Add("CommentDateHoursAgo", "{0} hours ago");
				_strings.Add("CommentDateYesterday", "Yesterday");
				// Keep {0}, which takes the day count, in any translation.
				_strings.Add("CommentDateDaysAgo", "{0} days ago");
				// The key spelling is part of the resource name "Comments.ReplyCommentToopTip" and
				// must match the property below exactly.
				_strings.Add("ReplyCommentToopTip", "Reply");
			}

			private static string Item(string key)
			{
				// Resource keys look like "Comments.AddComment". The prefix must stay in step with
				// the class name, or existing translations stop matching.
				return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Comments." + key, (string)_strings[key], UICulture);
			}
			/// <summary>
			/// Localizable string resource for AddComment.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string AddComment
			{
				get { return Item("AddComment"); }
			}

			/// <summary>
			/// Localizable string resource for EditComment.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string EditComment
			{
				get { return Item("EditComment"); }
			}

			/// <summary>
			/// Localizable string resource for ReplyComment.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ReplyComment
			{
				get { return Item("ReplyComment"); }
			}

			/// <summary>
			/// Localizable string resource for RemoveComment.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string RemoveComment
			{
				get { return Item("RemoveComment"); }
			}

			/// <summary>
			/// Localizable string resource for RemoveAllComments.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string RemoveAllComments 
			{
				get { return Item("RemoveAllComments"); }
			}

			/// <summary>
			/// Localizable string resource for CommentDateFewSecondsAgo.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CommentDateFewSecondsAgo 
			{
				get { return Item("CommentDateFewSecondsAgo"); }
			}

			/// <summary>
			/// Localizable string resource for CommentDateFewMinutesAgo.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CommentDateFewMinutesAgo 
			{
				get { return Item("CommentDateFewMinutesAgo"); }
			}

			/// <summary>
			/// Localizable string resource for CommentDateMinutesAgo.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CommentDateMinutesAgo 
			{
				get { return Item("CommentDateMinutesAgo"); }
			}

			/// <summary>
			/// Localizable string resource for CommentDateHoursAgo.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CommentDateHoursAgo 
			{
				get { return Item("CommentDateHoursAgo"); }
			}

			/// <summary>
			/// Localizable string resource for CommentDateYesterday.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CommentDateYesterday 
			{
				get { return Item("CommentDateYesterday"); }
			}

			/// <summary>
			/// Localizable string resource for CommentDateDaysAgo.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CommentDateDaysAgo 
			{
				get { return Item("CommentDateDaysAgo"); }
			}

			/// <summary>
			/// Localizable string resource for ReplyCommentToopTip.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ReplyCommentToopTip
			{
				get { return Item("ReplyCommentToopTip"); }
			}

		} // end class Comments
		public static class ContextMenu 
		{
			private static System.Collections.Hashtable _strings;

			/// <summary>
			/// In Windows Forms menu text, '&amp;' marks the following letter as the access key and
			/// is not drawn. A translation should keep one '&amp;' per item and avoid reusing a
			/// letter within the same menu.
			/// </summary>
			static ContextMenu()
			{
				_strings = new System.Collections.Hashtable();
				_strings.Add("Copy", "&Copy");
				_strings.Add("Cut", "Cu&t");
				_strings.Add("Paste", "&Paste");
				_strings.Add("ClearFormatting", "C&lear Formatting");
				// The trailing "..." follows the convention for an item that opens a dialog.
				// Translations should keep it.
				_strings.Add("BookmarkProperties", "&Bookmark Properties...");
				_strings.Add("FlashMovieProperties", "Flash &Movie Properties...");
				_strings.Add("Formatting", "&Formatting...");
				_strings.Add("Hyperlink", "&Hyperlink...");
				_strings.Add("PictureProperties", "Pict&ure Properties...");
				_strings.Add("RestartNumbering", "Restart Numbering");
				_strings.Add("ContinueNumbering", "Continue Numbering");
			}

			private static string Item(string key)
			{
				return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "ContextMenu." + key, (string)_strings[key], UICulture);
			}
			/// <summary>
			/// Localizable string resource for Copy.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Copy 
			{
				get { return Item("Copy"); }
			}

			/// <summary>
			/// Localizable string resource for Cut.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Cut 
			{
				get { return Item("Cut"); }
			}

			/// <summary>
			/// Localizable string resource for Paste.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Paste 
			{
				get { return Item("Paste"); }
			}

			/// <summary>
			/// Localizable string resource for ClearFormatting.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ClearFormatting 
			{
				get { return Item("ClearFormatting"); }
			}

			/// <summary>
			/// Localizable string resource for BookmarkProperties.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string BookmarkProperties 
			{
				get { return Item("BookmarkProperties"); }
			}

			/// <summary>
			/// Localizable string resource for FlashMovieProperties.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string FlashMovieProperties 
			{
				get { return Item("FlashMovieProperties"); }
			}

			/// <summary>
			/// Localizable string resource for Formatting.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Formatting 
			{
				get { return Item("Formatting"); }
			}

			/// <summary>
			/// Localizable string resource for Hyperlink.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Hyperlink 
			{
				get { return Item("Hyperlink"); }
			}

			/// <summary>
			/// Localizable string resource for PictureProperties.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string PictureProperties 
			{
				get { return Item("PictureProperties"); }
			}

			/// <summary>
			/// Localizable string resource for ContinueNumbering.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ContinueNumbering 
			{
				get { return Item("ContinueNumbering"); }
			}

			/// <summary>
			/// Localizable string resource for RestartNumbering.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string RestartNumbering 
			{
				get { return Item("RestartNumbering"); }
			}

		} // end class ContextMenu
		public static class FileFilters 
		{
			private static System.Collections.Hashtable _strings;

			/// <summary>
			/// Each filter is the Windows Forms FileDialog.Filter format: alternating
			/// "description|patterns" pairs separated by '|'. An odd number of segments makes
			/// assigning the filter throw ArgumentException, so translations may change only the
			/// description parts.
			/// </summary>
			static FileFilters()
			{
				_strings = new System.Collections.Hashtable();
				_strings.Add("AllFiles", "All files (*.*)|*.*");
				// The three pairs here give the first filter index 1 to the HTML entry. Reordering
				// the pairs changes which filter a dialog preselects by index.
				_strings.Add("DocumentFiles", "XHtml files (*.htm;*.html)|*.htm;*.html|RTF files (*.rtf)|*.rtf|All files (*.*)|*.*");
				// Several patterns within one pair are separated by ';', not '|'. A '|' inside a
				// description would split the pair and corrupt the filter.
				_strings.Add("ImageFiles", "All Image Files (*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.wmf;*.emf)|*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.wmf;*.emf|CompuServ Graphics Interchange (*.gif)|*.gif|JPEG Compliant (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics (*.png)|*.png|Windows Bitmap (*.bmp)|*.bmp|Windows Meta File (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*");
				_strings.Add("FlashMovieFiles", "Flash files (*.swf)|*.swf|All files (*.*)|*.*");
			}

			private static string Item(string key)
			{
				return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "FileFilters." + key, (string)_strings[key], UICulture);
			}
			/// <summary>
			/// Localizable string resource for AllFiles.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string AllFiles 
			{
				get { return Item("AllFiles"); }
			}

			/// <summary>
			/// Localizable string resource for FlashMovieFiles.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string FlashMovieFiles 
			{
				get { return Item("FlashMovieFiles"); }
			}

			/// <summary>
			/// Localizable string resource for DocumentFiles.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string DocumentFiles 
			{
				get { return Item("DocumentFiles"); }
			}

			/// <summary>
			/// Localizable string resource for ImageFiles.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ImageFiles 
			{
				get { return Item("ImageFiles"); }
			}

		} // end class FileFilters
		public static class Messages 
		{
			private static System.Collections.Hashtable _strings;

			/// <summary>
			/// Several messages are format strings or contain markup. A translation must keep every
			/// {n} placeholder and must not add unbalanced braces, or string.Format throws at
			/// display time.
			/// </summary>
			static Messages()
			{
				_strings = new System.Collections.Hashtable();
				_strings.Add("PromptsToSaveChanges", "Do you want to save the changes before closing this document?");
				// The embedded \n characters become line breaks in the message box. The button
				// names quoted here should match the button captions the user actually sees.
				_strings.Add("PromptsToSaveChangesWithValidationErrors", "Document contains validation errors. Do you want to fix the errors automatically and save the document?\n* Press 'Yes' to fix the errors and save the document.\n* Press 'No' to save the document without fixing the errors.\n* Press 'Cancel' to cancel saving the document.");
				// {0} receives the media file path or name being copied.
				_strings.Add("ExternalMediaSource", "It is recommended to store media files in the dedicated folder inside your project folder. Do you want to copy '{0}' to that folder?");
				// {0} receives the number of replacements made, such as "3 occurence(s) replaced".
				_strings.Add("ReplaceAllComplete", "Finished searching the document. {0} occurence(s) replaced.");
				_strings.Add("SearchComplete", "Finished searching the document.");
				_strings.Add("MissingTable", "No table is selected.");
				_strings.Add("MissingTableCell", "No table cell is selected.");
				_strings.Add("MissingTableRow", "No table row is selected.");
				// {0} receives the list of validation errors, and \n places that list on its own
				// lines.
				_strings.Add("ErrorValidatingDocument", "Cannot load or validate XML document because of the following errors: \n{0}\n Press OK to fix errors automatically.");
				_strings.Add("ErrorNestingTransaction", "Nested transactions are not allowed.");
				// This text states the allowed characters. If the bookmark-name check elsewhere
				// changes, this wording no longer matches it.
				_strings.Add("InvalidBookmarkName", "Invalid bookmark name. Only letters, digits, '.', '-', '_' and ':' are allowed.");
				_strings.Add("BookmarkExists", "There is already another bookmark with that name.");
				_strings.Add("BookmarkExistsValidationError", "Bookmark with name '{0}' already exists in the document.");
				// This default is XHTML, not plain text, so a translation must keep the tags well
				// formed. {0} is inserted into a <p> element as it is.
				_strings.Add("ErrorPageOnDesign", "<p><strong>Invalid XHTML found, with the following errors:</strong></p><p>{0}</p><p>You can revert to the previous state by pressing Ctrl-Z (Undo) in Design mode.</p>");
				// Same XHTML rules as ErrorPageOnDesign. {0} receives the errors found while
				// loading.
				_strings.Add("ErrorPageOnOpen", "<p><strong>Invalid XHTML found on loading the document, with the following errors:</strong></p><p>{0}</p>");
				_strings.Add("FileNotFound", "File not found");
				// {0} receives the attribute name.
				_strings.Add("WrongXmlAttribute", "Attribute '{0}' in an element in the document tree cannot be added, changed or removed.");
				_strings.Add("WrongXmlElement", "Element '{0}' cannot be added, changed or removed");
				// {0} receives the custom element name in this and the next two messages.
				_strings.Add("CustomElementAlreadyExists", "Custom element '{0}' already exists, cannot be added more than once.");
				_strings.Add("CustomElementBadName", "Custom element name '{0}' must begin with a letter or underscore, and can contain only letters, digits, and underscores.");
				_strings.Add("CustomElementExistsAsStansardElement", "Element '{0}' is a standard XHTML element and cannot be added as a custom element.");
			}

			private static string Item(string key)
			{
				// Resource keys look like "Messages.FileNotFound".
				return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Messages." + key, (string)_strings[key], UICulture);
			}
			/// <summary>
			/// Localizable string resource for BookmarkExists.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string BookmarkExists 
			{
				get { return Item("BookmarkExists"); }
			}

            /// <summary>
            /// Localizable string resource for BookmarkExistsValidationError.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BookmarkExistsValidationError
            {
                get { return Item("BookmarkExistsValidationError"); }
            }

			/// <summary>
			/// Localizable string resource for ErrorValidatingDocument.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ErrorValidatingDocument 
			{
				get { return Item("ErrorValidatingDocument"); }
			}

			/// <summary>
			/// Localizable string resource for ErrorNestingTransaction.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ErrorNestingTransaction
			{
				get { return Item("ErrorNestingTransaction"); }
			}

			/// <summary>
			/// Localizable string resource for ExternalMediaSource.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ExternalMediaSource 
			{
				get { return Item("ExternalMediaSource"); }
			}

			/// <summary>
			/// Localizable string resource for InvalidBookmarkName.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string InvalidBookmarkName 
			{
				get { return Item("InvalidBookmarkName"); }
			}

			/// <summary>
			/// Localizable string resource for MissingTable.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string MissingTable 
			{
				get { return Item("MissingTable"); }
			}

			/// <summary>
			/// Localizable string resource for MissingTableCell.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string MissingTableCell 
			{
				get { return Item("MissingTableCell"); }
			}

			/// <summary>
			/// Localizable string resource for MissingTableRow.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string MissingTableRow 
			{
				get { return Item("MissingTableRow"); }
			}

			/// <summary>
			/// Localizable string resource for PromptsToSaveChanges.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string PromptsToSaveChanges 
			{
				get { return Item("PromptsToSaveChanges"); }
			}

			/// <summary>
			/// Localizable string resource for PromptsToSaveChangesWithValidationErrors.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string PromptsToSaveChangesWithValidationErrors
			{
				get { return Item("PromptsToSaveChangesWithValidationErrors"); }
			}

			/// <summary>
			/// Localizable string resource for ReplaceAllComplete.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ReplaceAllComplete 
			{
				get { return Item("ReplaceAllComplete"); }
			}

			/// <summary>
			/// Localizable string resource for SearchComplete.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string SearchComplete 
			{
				get { return Item("SearchComplete"); }
			}

			/// <summary>
			/// Localizable string resource for ErrorPageOnDesign.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ErrorPageOnDesign 
			{
				get { return Item("ErrorPageOnDesign"); }
			}

			/// <summary>
			/// Localizable string resource for ErrorPageOnOpen.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ErrorPageOnOpen 
			{
				get { return Item("ErrorPageOnOpen"); }
			}

			/// <summary>
			/// Localizable string resource for FileNotFound.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string FileNotFound 
			{
				get { return Item("FileNotFound"); }
			}

			/// <summary>
			/// Localizable string resource for WrongXmlAttribute.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string WrongXmlAttribute 
			{
				get { return Item("WrongXmlAttribute"); }
			}

			/// <summary>
			/// Localizable string resource for WrongXmlElement.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string WrongXmlElement 
			{
				get { return Item("WrongXmlElement"); }
			}

			/// <summary>
			/// Localizable string resource for CustomElementAlreadyExists.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CustomElementAlreadyExists 
			{
				get { return Item("CustomElementAlreadyExists"); }
			}

			/// <summary>
			/// Localizable string resource for CustomElementBadName.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CustomElementBadName 
			{
				get { return Item("CustomElementBadName"); }
			}

			/// <summary>
			/// Localizable string resource for CustomElementExistsAsStansardElement.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CustomElementExistsAsStansardElement 
			{
				get { return Item("CustomElementExistsAsStansardElement"); }
			}

		} // end class Messages
		public static class TableContextMenu 
		{
			private static System.Collections.Hashtable _strings;

			/// <summary>
			/// Entries carry '&amp;' access keys. Items shown together in one menu should not share
			/// a letter, as with "Delete C&amp;olumns" and "C&amp;olumn Properties" if they appear
			/// in the same menu.
			/// </summary>
			static TableContextMenu()
			{
				_strings = new System.Collections.Hashtable();
				_strings.Add("Insert", "&Insert");
				_strings.Add("InsertColumnAfter", "Insert Column &After");
				_strings.Add("InsertColumnBefore", "Insert Column &Before");
				_strings.Add("InsertRowBelow", "Insert Row B&elow");
				_strings.Add("InsertRowAbove", "Insert Row Ab&ove");
				_strings.Add("Delete", "&Delete");
				_strings.Add("DeleteColumns", "Delete C&olumns");
				_strings.Add("DeleteRows", "Delete Ro&ws");
				_strings.Add("DeleteTable", "Delete T&able");
				_strings.Add("MergeCells", "&Merge Cells");
				_strings.Add("SplitCells", "&Split Cells");
				_strings.Add("TableProperties", "T&able Properties...");
				_strings.Add("RowProperties", "Ro&w Properties...");
				_strings.Add("CellProperties", "C&ell Properties...");
				_strings.Add("ColumnProperties", "C&olumn Properties...");
			}

			private static string Item(string key)
			{
				return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "TableContextMenu." + key, (string)_strings[key], UICulture);
			}
			/// <summary>
			/// Localizable string resource for Insert.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Insert 
			{
				get { return Item("Insert"); }
			}

			/// <summary>
			/// Localizable string resource for InsertColumnAfter.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string InsertColumnAfter 
			{
				get { return Item("InsertColumnAfter"); }
			}

			/// <summary>
			/// Localizable string resource for InsertColumnBefore.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string InsertColumnBefore 
			{
				get { return Item("InsertColumnBefore"); }
			}

			/// <summary>
			/// Localizable string resource for InsertRowBelow.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string InsertRowBelow 
			{
				get { return Item("InsertRowBelow"); }
			}

			/// <summary>
			/// Localizable string resource for InsertRowAbove.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string InsertRowAbove 
			{
				get { return Item("InsertRowAbove"); }
			}

			/// <summary>
			/// Localizable string resource for Delete.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Delete 
			{
				get { return Item("Delete"); }
			}

			/// <summary>
			/// Localizable string resource for DeleteColumns.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string DeleteColumns 
			{
				get { return Item("DeleteColumns"); }
			}

			/// <summary>
			/// Localizable string resource for DeleteRows.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string DeleteRows 
			{
				get { return Item("DeleteRows"); }
			}

			/// <summary>
			/// Localizable string resource for DeleteTable.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string DeleteTable 
			{
				get { return Item("DeleteTable"); }
			}

			/// <summary>
			/// Localizable string resource for MergeCells.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string MergeCells 
			{
				get { return Item("MergeCells"); }
			}

			/// <summary>
			/// Localizable string resource for SplitCells.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string SplitCells 
			{
				get { return Item("SplitCells"); }
			}

			/// <summary>
			/// Localizable string resource for TableProperties.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string TableProperties 
			{
				get { return Item("TableProperties"); }
			}

			/// <summary>
			/// Localizable string resource for RowProperties.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string RowProperties 
			{
				get { return Item("RowProperties"); }
			}

			/// <summary>
			/// Localizable string resource for CellProperties.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CellProperties 
			{
				get { return Item("CellProperties"); }
			}

			/// <summary>
			/// Localizable string resource for ColumnProperties.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ColumnProperties 
			{
				get { return Item("ColumnProperties"); }
			}

		} // end class TableContextMenu
		public static class Transactions 
		{
			private static System.Collections.Hashtable _strings;

			/// <summary>
			/// Names of undo and redo steps.
			/// </summary>
			static Transactions()
			{
				_strings = new System.Collections.Hashtable();
				_strings.Add("DefaultName", "Edit document");
				_strings.Add("Typing", "Typing");
				_strings.Add("Cut", "Cut");
				_strings.Add("Paste", "Paste");
				_strings.Add("Drop", "Drop");
				// Lower-case on purpose within this table, unlike the capitalized entries. The
				// casing of a translation should match how the text reads when placed inside a
				// larger phrase.
				_strings.Add("Attribute", "attribute");
				_strings.Add("ApplyFormatting", "Apply formatting");
				_strings.Add("ApplyStyle", "Apply style");
				_strings.Add("Change", "Change");
				_strings.Add("ChangeItem", "Change item");
				// Two-slot template. A translation may reorder {0} and {1} but must keep both, or
				// the composed step name loses a part.
				_strings.Add("CommonActionTemplate", "{0} {1}");
				_strings.Add("DecreaseIndent", "Decrease Indent");
				_strings.Add("DeleteTableCellsRangeContent", "Delete table cell range content");
				_strings.Add("EmptyAction", "Empty action");
				_strings.Add("FixSource", "Fix source code");
				_strings.Add("FlashMovieResize", "Flash Movie resize");
				_strings.Add("IncreaseIndent", "Increase Indent");
				_strings.Add("Insert", "Insert");
				_strings.Add("NewItem", "Insert item");
				_strings.Add("Node", "node");
				_strings.Add("Remove", "Remove");
				_strings.Add("RemoveDeletedBookmarks", "Remove deleted bookmarks");
				_strings.Add("RemoveFormatting", "Remove formatting");
				_strings.Add("RemoveStyle", "Remove style");
				_strings.Add("SetAttribute", "Set attribute");
				_strings.Add("SetRangeText", "Set text");
				_strings.Add("SetDocumentText", "Set document text");
				_strings.Add("SourceModeChanges", "Source mode changes");
				_strings.Add("TableColumnResize", "Table column resize");
				_strings.Add("TableResize", "Table resize");
				_strings.Add("PictureResize", "Picture resize");
				_strings.Add("WriteXML", "Write XML");
				_strings.Add("AddComment", "Add Comment");
				_strings.Add("ReplyComment", "Reply to Comment");
				_strings.Add("RemoveComment", "Remove Comment");
				_strings.Add("RemoveComments", "Remove Comments");
			}

			private static string Item(string key)
			{
				// Resource keys look like "Transactions.Typing". These keys are separate from the
				// same-named keys under ContextMenu and ToolStrips, so each needs its own
				// translation.
				return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Transactions." + key, (string)_strings[key], UICulture);
			}
			/// <summary>
			/// Localizable string resource for DefaultName.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string DefaultName 
			{
				get { return Item("DefaultName"); }
			}

			/// <summary>
			/// Localizable string resource for Typing.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Typing 
			{
				get { return Item("Typing"); }
			}

			/// <summary>
			/// Localizable string resource for Cut.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Cut 
			{
				get { return Item("Cut"); }
			}

			/// <summary>
			/// Localizable string resource for Paste.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Paste 
			{
				get { return Item("Paste"); }
			}

			/// <summary>
			/// Localizable string resource for Drop.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Drop 
			{
				get { return Item("Drop"); }
			}

			/// <summary>
			/// Localizable string resource for Attribute.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Attribute 
			{
				get { return Item("Attribute"); }
			}

			/// <summary>
			/// Localizable string resource for ApplyFormatting.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ApplyFormatting 
			{
				get { return Item("ApplyFormatting"); }
			}

			/// <summary>
			/// Localizable string resource for ApplyStyle.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ApplyStyle 
			{
				get { return Item("ApplyStyle"); }
			}

			/// <summary>
			/// Localizable string resource for Change.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Change 
			{
				get { return Item("Change"); }
			}

			/// <summary>
			/// Localizable string resource for ChangeItem.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ChangeItem 
			{
				get { return Item("ChangeItem"); }
			}

			/// <summary>
			/// Localizable string resource for CommonActionTemplate.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string CommonActionTemplate 
			{
				get { return Item("CommonActionTemplate"); }
			}

			/// <summary>
			/// Localizable string resource for DecreaseIndent.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string DecreaseIndent 
			{
				get { return Item("DecreaseIndent"); }
			}

			/// <summary>
			/// Localizable string resource for DeleteTableCellsRangeContent.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string DeleteTableCellsRangeContent 
			{
				get { return Item("DeleteTableCellsRangeContent"); }
			}

			/// <summary>
			/// Localizable string resource for EmptyAction.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string EmptyAction 
			{
				get { return Item("EmptyAction"); }
			}

			/// <summary>
			/// Localizable string resource for FixSource.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string FixSource 
			{
				get { return Item("FixSource"); }
			}

			/// <summary>
			/// Localizable string resource for IncreaseIndent.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string IncreaseIndent 
			{
				get { return Item("IncreaseIndent"); }
			}

			/// <summary>
			/// Localizable string resource for Insert.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Insert 
			{
				get { return Item("Insert"); }
			}

			/// <summary>
			/// Localizable string resource for NewItem.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string NewItem 
			{
				get { return Item("NewItem"); }
			}

			/// <summary>
			/// Localizable string resource for Node.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Node 
			{
				get { return Item("Node"); }
			}

			/// <summary>
			/// Localizable string resource for Remove.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string Remove 
			{
				get { return Item("Remove"); }
			}

			/// <summary>
			/// Localizable string resource for RemoveDeletedBookmarks.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string RemoveDeletedBookmarks 
			{
				get { return Item("RemoveDeletedBookmarks"); }
			}

			/// <summary>
			/// Localizable string resource for RemoveFormatting.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string RemoveFormatting 
			{
				get { return Item("RemoveFormatting"); }
			}

			/// <summary>
			/// Localizable string resource for RemoveStyle.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string RemoveStyle 
			{
				get { return Item("RemoveStyle"); }
			}

			/// <summary>
			/// Localizable string resource for SetAttribute.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string SetAttribute 
			{
				get { return Item("SetAttribute"); }
			}

			/// <summary>
			/// Localizable string resource for SetRangeText.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string SetRangeText 
			{
				get { return Item("SetRangeText"); }
			}

			/// <summary>
			/// Localizable string resource for SetDocumentText.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string SetDocumentText 
			{
				get { return Item("SetDocumentText"); }
			}

			/// <summary>
			/// Localizable string resource for SourceModeChanges.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string SourceModeChanges 
			{
				get { return Item("SourceModeChanges"); }
			}

			/// <summary>
			/// Localizable string resource for TableColumnResize.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string TableColumnResize 
			{
				get { return Item("TableColumnResize"); }
			}

			/// <summary>
			/// Localizable string resource for TableResize.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string TableResize 
			{
				get { return Item("TableResize"); }
			}

			/// <summary>
			/// Localizable string resource for PictureResize.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string PictureResize 
			{
				get { return Item("PictureResize"); }
			}

			/// <summary>
			/// Localizable string resource for FlashMovieResize.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string FlashMovieResize 
			{
				get { return Item("FlashMovieResize"); }
			}

			/// <summary>
			/// Localizable string resource for WriteXML.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string WriteXML 
			{
				get { return Item("WriteXML"); }
			}

			/// <summary>
			/// Localizable string resource for AddComment.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string AddComment
			{
				get { return Item("AddComment"); }
			}

			/// <summary>
			/// Localizable string resource for ReplyComment.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ReplyComment
			{
				get { return Item("ReplyComment"); }
			}

			/// <summary>
			/// Localizable string resource for RemoveComment.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string RemoveComment
			{
				get { return Item("RemoveComment"); }
			}

			/// <summary>
			/// Localizable string resource for RemoveComments.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string RemoveComments
			{
				get { return Item("RemoveComments"); }
			}

		} // end class Transactions
		public static class Validation 
		{
			private static System.Collections.Hashtable _strings;

			static Validation()
			{
				_strings = new System.Collections.Hashtable();
				_strings.Add("ValidateErrorColumn", "Column");
				_strings.Add("ValidateErrorLine", "Line");
				_strings.Add("ValidateErrorsDescription", "Error Description");
			}

			private static string Item(string key)
			{
				return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Validation." + key, (string)_strings[key], UICulture);
			}
			/// <summary>
			/// Localizable string resource for ValidateErrorColumn.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ValidateErrorColumn 
			{
				get { return Item("ValidateErrorColumn"); }
			}

			/// <summary>
			/// Localizable string resource for ValidateErrorLine.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ValidateErrorLine 
			{
				get { return Item("ValidateErrorLine"); }
			}

			/// <summary>
			/// Localizable string resource for ValidateErrorsDescription.
			/// </summary>
			[C1.Win.Localization.EndUserLocalizeOptions()]
			public static string ValidateErrorsDescription 
			{
				get { return Item("ValidateErrorsDescription"); }
			}

		} // end class Validation

		/// <summary>
		/// Container only. Each nested class below has its own table, and its resource prefix
		/// starts with "Dialogs.".
		/// </summary>
		public static class Dialogs
		{
			public static class Alignment 
			{
				private static System.Collections.Hashtable _strings;

				static Alignment()
				{
					_strings = new System.Collections.Hashtable();
					// These defaults are lower-case display texts. A translation changes only what
					// is shown, so the value must not be fed back as a CSS keyword.
					_strings.Add("Default", "default");
					_strings.Add("Top", "top");
					_strings.Add("Middle", "middle");
					_strings.Add("Bottom", "bottom");
					_strings.Add("Left", "left");
					_strings.Add("Center", "center");
					_strings.Add("Right", "right");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.Alignment." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Default.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Default 
				{
					get { return Item("Default"); }
				}

				/// <summary>
				/// Localizable string resource for Top.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Top 
				{
					get { return Item("Top"); }
				}

				/// <summary>
				/// Localizable string resource for Middle.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Middle 
				{
					get { return Item("Middle"); }
				}

				/// <summary>
				/// Localizable string resource for Bottom.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Bottom 
				{
					get { return Item("Bottom"); }
				}

				/// <summary>
				/// Localizable string resource for Left.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Left 
				{
					get { return Item("Left"); }
				}

				/// <summary>
				/// Localizable string resource for Center.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Center 
				{
					get { return Item("Center"); }
				}

				/// <summary>
				/// Localizable string resource for Right.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Right 
				{
					get { return Item("Right"); }
				}

			} // end class Alignment
			public static class AnchorDialogs 
			{
				private static System.Collections.Hashtable _strings;

				static AnchorDialogs()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("SelectionInDocument", "(Selection in document)");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.AnchorDialogs." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for SelectionInDocument.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SelectionInDocument 
				{
					get { return Item("SelectionInDocument"); }
				}

			} // end class AnchorDialogs
			public static class BackgroundRepeat 
			{
				private static System.Collections.Hashtable _strings;

				static BackgroundRepeat()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Both", "Horizontally and vertically");
					_strings.Add("Horizontally", "Horizontally");
					_strings.Add("Vertically", "Vertically");
					_strings.Add("NoRepeat", "No repeat");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.BackgroundRepeat." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Both.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Both 
				{
					get { return Item("Both"); }
				}

				/// <summary>
				/// Localizable string resource for Horizontally.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Horizontally 
				{
					get { return Item("Horizontally"); }
				}

				/// <summary>
				/// Localizable string resource for Vertically.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Vertically 
				{
					get { return Item("Vertically"); }
				}

				/// <summary>
				/// Localizable string resource for NoRepeat.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string NoRepeat 
				{
					get { return Item("NoRepeat"); }
				}

			} // end class BackgroundRepeat
			public static class BorderStyle 
			{
				private static System.Collections.Hashtable _strings;

				static BorderStyle()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("None", "None");
					_strings.Add("Dashed", "Dashed");
					_strings.Add("Dotted", "Dotted");
					_strings.Add("Double", "Double");
					_strings.Add("Groove", "Groove");
					_strings.Add("Hidden", "Hidden");
					_strings.Add("Inset", "Inset");
					_strings.Add("Outset", "Outset");
					_strings.Add("Ridge", "Ridge");
					_strings.Add("Solid", "Solid");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.BorderStyle." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for None.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string None 
				{
					get { return Item("None"); }
				}

				/// <summary>
				/// Localizable string resource for Dashed.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Dashed 
				{
					get { return Item("Dashed"); }
				}

				/// <summary>
				/// Localizable string resource for Dotted.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Dotted 
				{
					get { return Item("Dotted"); }
				}

				/// <summary>
				/// Localizable string resource for Double.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Double 
				{
					get { return Item("Double"); }
				}

				/// <summary>
				/// Localizable string resource for Groove.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Groove 
				{
					get { return Item("Groove"); }
				}

				/// <summary>
				/// Localizable string resource for Hidden.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Hidden 
				{
					get { return Item("Hidden"); }
				}

				/// <summary>
				/// Localizable string resource for Inset.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Inset 
				{
					get { return Item("Inset"); }
				}

				/// <summary>
				/// Localizable string resource for Outset.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Outset 
				{
					get { return Item("Outset"); }
				}

				/// <summary>
				/// Localizable string resource for Ridge.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Ridge 
				{
					get { return Item("Ridge"); }
				}

				/// <summary>
				/// Localizable string resource for Solid.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Solid 
				{
					get { return Item("Solid"); }
				}

			} // end class BorderStyle
			public static class BorderWidth 
			{
				private static System.Collections.Hashtable _strings;

				static BorderWidth()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Thin", "Thin");
					_strings.Add("Medium", "Medium");
					_strings.Add("Thick", "Thick");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.BorderWidth." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Thin.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Thin 
				{
					get { return Item("Thin"); }
				}

				/// <summary>
				/// Localizable string resource for Medium.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Medium 
				{
					get { return Item("Medium"); }
				}

				/// <summary>
				/// Localizable string resource for Thick.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Thick 
				{
					get { return Item("Thick"); }
				}

			} // end class BorderWidth
			public static class DownloadingFileForm 
			{
				private static System.Collections.Hashtable _strings;

				static DownloadingFileForm()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Text", "Downloading File");
					_strings.Add("StatusCaption", "Status:");
					_strings.Add("StatusInProgress", "Downloading...");
					_strings.Add("StatusSuccessfullyCompleted", "Download complete.");
					// {0} receives the error text, shown inside quotes.
					_strings.Add("StatusFinishedWithError", "Error: '{0}'.");
					// '&' marks the access key. Close and Cancel use different letters so both can
					// share one form.
					_strings.Add("CloseButton", "&Close");
					_strings.Add("CancelButton", "&Cancel");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.DownloadingFileForm." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Text.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Text 
				{
					get { return Item("Text"); }
				}

				/// <summary>
				/// Localizable string resource for StatusCaption.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StatusCaption 
				{
					get { return Item("StatusCaption"); }
				}

				/// <summary>
				/// Localizable string resource for StatusInProgress.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StatusInProgress 
				{
					get { return Item("StatusInProgress"); }
				}

				/// <summary>
				/// Localizable string resource for StatusSuccessfullyCompleted.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StatusSuccessfullyCompleted 
				{
					get { return Item("StatusSuccessfullyCompleted"); }
				}

				/// <summary>
				/// Localizable string resource for StatusFinishedWithError.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StatusFinishedWithError 
				{
					get { return Item("StatusFinishedWithError"); }
				}

				/// <summary>
				/// Localizable string resource for CloseButton.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string CloseButton 
				{
					get { return Item("CloseButton"); }
				}

				/// <summary>
				/// Localizable string resource for CancelButton.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string CancelButton 
				{
					get { return Item("CancelButton"); }
				}

			} // end class DownloadingFileForm
			public static class LineHeight 
			{
				private static System.Collections.Hashtable _strings;

				static LineHeight()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Normal", "Normal");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.LineHeight." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Normal.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Normal 
				{
					get { return Item("Normal"); }
				}

			} // end class LineHeight
			public static class MeasurementUnits 
			{
				private static System.Collections.Hashtable _strings;

				static MeasurementUnits()
				{
					_strings = new System.Collections.Hashtable();
					// The unit abbreviation in parentheses is part of the display text only.
					_strings.Add("Centimeters", "Centimeters (cm)");
					_strings.Add("Ems", "Ems (em)");
					_strings.Add("Inches", "Inches (in)");
					_strings.Add("Millimeters", "Millimeters (mm)");
					_strings.Add("Percentage", "Percent (%)");
					_strings.Add("Picas", "Picas (pc)");
					_strings.Add("Pixels", "Pixels (px)");
					_strings.Add("Points", "Points (pt)");
					_strings.Add("XHeight", "X-Height (ex)");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.MeasurementUnits." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Centimeters.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Centimeters 
				{
					get { return Item("Centimeters"); }
				}

				/// <summary>
				/// Localizable string resource for Ems.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Ems 
				{
					get { return Item("Ems"); }
				}

				/// <summary>
				/// Localizable string resource for Inches.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Inches 
				{
					get { return Item("Inches"); }
				}

				/// <summary>
				/// Localizable string resource for Millimeters.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Millimeters 
				{
					get { return Item("Millimeters"); }
				}

				/// <summary>
				/// Localizable string resource for Percentage.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Percentage 
				{
					get { return Item("Percentage"); }
				}

				/// <summary>
				/// Localizable string resource for Picas.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Picas 
				{
					get { return Item("Picas"); }
				}

				/// <summary>
				/// Localizable string resource for Pixels.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Pixels 
				{
					get { return Item("Pixels"); }
				}

				/// <summary>
				/// Localizable string resource for Points.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Points 
				{
					get { return Item("Points"); }
				}

				/// <summary>
				/// Localizable string resource for XHeight.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string XHeight 
				{
					get { return Item("XHeight"); }
				}

			} // end class MeasurementUnits
			public static class OpenFileDialog 
			{
				private static System.Collections.Hashtable _strings;

				static OpenFileDialog()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("SelectFileTitle", "Select File");
					_strings.Add("SelectImageFileTitle", "Select Image File");
					_strings.Add("BrowseTooltip", "Browse...");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.OpenFileDialog." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for SelectFileTitle.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SelectFileTitle 
				{
					get { return Item("SelectFileTitle"); }
				}

				/// <summary>
				/// Localizable string resource for SelectImageFileTitle.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SelectImageFileTitle 
				{
					get { return Item("SelectImageFileTitle"); }
				}

				/// <summary>
				/// Localizable string resource for BrowseTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BrowseTooltip 
				{
					get { return Item("BrowseTooltip"); }
				}

			} // end class OpenFileDialog
			public static class Position 
			{
				private static System.Collections.Hashtable _strings;

				static Position()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Auto", "Auto");
					_strings.Add("Absolute", "Absolute");
					_strings.Add("Fixed", "Fixed");
					_strings.Add("Relative", "Relative");
					_strings.Add("Static", "Static");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.Position." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Auto.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Auto 
				{
					get { return Item("Auto"); }
				}

				/// <summary>
				/// Localizable string resource for Absolute.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Absolute 
				{
					get { return Item("Absolute"); }
				}

				/// <summary>
				/// Localizable string resource for Fixed.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Fixed 
				{
					get { return Item("Fixed"); }
				}

				/// <summary>
				/// Localizable string resource for Relative.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Relative 
				{
					get { return Item("Relative"); }
				}

				/// <summary>
				/// Localizable string resource for Static.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Static 
				{
					get { return Item("Static"); }
				}

			} // end class Position
			public static class Preview 
			{
				private static System.Collections.Hashtable _strings;

				static Preview()
				{
					_strings = new System.Collections.Hashtable();
					// The trailing space is part of the text, so repeated copies stay separated
					// when concatenated. A translation should keep it.
					_strings.Add("ParagraphText", "The quick brown fox jumps over the lazy dog. ");
					// A full upper- and lower-case alphabet sample. A translation may substitute
					// the alphabet of its own script.
					_strings.Add("Text", "AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.Preview." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for ParagraphText.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ParagraphText 
				{
					get { return Item("ParagraphText"); }
				}

				/// <summary>
				/// Localizable string resource for Text.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Text 
				{
					get { return Item("Text"); }
				}

			} // end class Preview
			public static class SizeFormat 
			{
				private static System.Collections.Hashtable _strings;

				static SizeFormat()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Percent", "percent");
					_strings.Add("Pixels", "pixels");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.SizeFormat." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Percent.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Percent 
				{
					get { return Item("Percent"); }
				}

				/// <summary>
				/// Localizable string resource for Pixels.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Pixels 
				{
					get { return Item("Pixels"); }
				}

			} // end class SizeFormat
			public static class Spacing 
			{
				private static System.Collections.Hashtable _strings;

				static Spacing()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Normal", "Normal");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.Spacing." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Normal.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Normal 
				{
					get { return Item("Normal"); }
				}

			} // end class Spacing
			public static class StyleInheritance 
			{
				private static System.Collections.Hashtable _strings;

				static StyleInheritance()
				{
					_strings = new System.Collections.Hashtable();
					// The parenthesized hints describe what a click does. They must stay accurate
					// if that behavior changes.
					_strings.Add("Inherited", "Inherited (You can override inherited value by changing the value here)");
					_strings.Add("Overridden", "Overridden (Click to inherit from base class)");
					_strings.Add("Specified", "Specified (Click to set default value)");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.StyleInheritance." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Inherited.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Inherited 
				{
					get { return Item("Inherited"); }
				}

				/// <summary>
				/// Localizable string resource for Overridden.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Overridden 
				{
					get { return Item("Overridden"); }
				}

				/// <summary>
				/// Localizable string resource for Specified.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Specified 
				{
					get { return Item("Specified"); }
				}

			} // end class StyleInheritance
			public static class TextAlign 
			{
				private static System.Collections.Hashtable _strings;

				static TextAlign()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Center", "Center");
					_strings.Add("Justify", "Justify");
					_strings.Add("Right", "Right");
					_strings.Add("Left", "Left");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.TextAlign." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Center.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Center 
				{
					get { return Item("Center"); }
				}

				/// <summary>
				/// Localizable string resource for Justify.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Justify 
				{
					get { return Item("Justify"); }
				}

				/// <summary>
				/// Localizable string resource for Right.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Right 
				{
					get { return Item("Right"); }
				}

				/// <summary>
				/// Localizable string resource for Left.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Left 
				{
					get { return Item("Left"); }
				}

			} // end class TextAlign
			public static class TextTransform 
			{
				private static System.Collections.Hashtable _strings;

				static TextTransform()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("None", "None");
					_strings.Add("Capitalize", "Capitalize");
					_strings.Add("Lowercase", "Lowercase");
					_strings.Add("Uppercase", "Uppercase");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.TextTransform." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for None.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string None 
				{
					get { return Item("None"); }
				}

				/// <summary>
				/// Localizable string resource for Capitalize.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Capitalize 
				{
					get { return Item("Capitalize"); }
				}

				/// <summary>
				/// Localizable string resource for Lowercase.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Lowercase 
				{
					get { return Item("Lowercase"); }
				}

				/// <summary>
				/// Localizable string resource for Uppercase.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Uppercase 
				{
					get { return Item("Uppercase"); }
				}

			} // end class TextTransform
			public static class WindowTarget 
			{
				private static System.Collections.Hashtable _strings;

				static WindowTarget()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Default", "Default (none)");
					_strings.Add("NewWindow", "New window");
					_strings.Add("ParentFrame", "Parent frame");
					_strings.Add("SameFrame", "Same frame");
					_strings.Add("WholePage", "Whole page");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.WindowTarget." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Default.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Default 
				{
					get { return Item("Default"); }
				}

				/// <summary>
				/// Localizable string resource for NewWindow.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string NewWindow 
				{
					get { return Item("NewWindow"); }
				}

				/// <summary>
				/// Localizable string resource for ParentFrame.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ParentFrame 
				{
					get { return Item("ParentFrame"); }
				}

				/// <summary>
				/// Localizable string resource for SameFrame.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SameFrame 
				{
					get { return Item("SameFrame"); }
				}

				/// <summary>
				/// Localizable string resource for WholePage.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string WholePage 
				{
					get { return Item("WholePage"); }
				}

			} // end class WindowTarget
			public static class ZIndex 
			{
				private static System.Collections.Hashtable _strings;

				static ZIndex()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Normal", "Normal");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Dialogs.ZIndex." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Normal.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Normal 
				{
					get { return Item("Normal"); }
				}

			} // end class ZIndex
		}  // end class Dialogs
		/// <summary>
		/// Container only. Each nested class below uses a "ToolStrips." resource prefix.
		/// </summary>
		public static class ToolStrips
		{
			public static class Review 
			{
				private static System.Collections.Hashtable _strings;

				/// <summary>
				/// Caption and tooltip are separate keys even where their English text matches, so
				/// either can be translated on its own.
				/// </summary>
				static Review()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("AddComment", "New Comment");
					_strings.Add("AddCommentToolTip", "New Comment");
					_strings.Add("ReplyComment", "Reply to Comment");
					_strings.Add("ReplyCommentToolTip", "Reply to Comment");
					_strings.Add("DeleteComment", "Delete Comment");
					_strings.Add("DeleteCommentToolTip", "Delete Comment");
					_strings.Add("DeleteAllComments", "Delete All Comments in the Document");
					_strings.Add("DeleteAllCommentsToolTip", "Delete All Comments in the Document");
					_strings.Add("MovePreviousComment", "Previous Comment");
					_strings.Add("MovePreviousCommentToolTip", "Previous Comment");
					_strings.Add("MoveNextComment", "Next Comment");
					_strings.Add("MoveNextCommentToolTip", "Next Comment");
					_strings.Add("ShowComments", "Show Comments");
					_strings.Add("ShowCommentsToolTip", "Show Comments");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "ToolStrips.Review." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for AddComment.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AddComment
				{
					get { return Item("AddComment"); }
				}

				/// <summary>
				/// Localizable string resource for AddCommentToolTip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AddCommentToolTip
				{
					get { return Item("AddCommentToolTip"); }
				}

				/// <summary>
				/// Localizable string resource for ReplyComment.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ReplyComment
				{
					get { return Item("ReplyComment"); }
				}

				/// <summary>
				/// Localizable string resource for ReplyCommentToolTip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ReplyCommentToolTip
				{
					get { return Item("ReplyCommentToolTip"); }
				}

				/// <summary>
				/// Localizable string resource for DeleteComment.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeleteComment
				{
					get { return Item("DeleteComment"); }
				}

				/// <summary>
				/// Localizable string resource for DeleteCommentToolTip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeleteCommentToolTip
				{
					get { return Item("DeleteCommentToolTip"); }
				}

				/// <summary>
				/// Localizable string resource for DeleteAllComments.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeleteAllComments 
				{
					get { return Item("DeleteAllComments"); }
				}

				/// <summary>
				/// Localizable string resource for DeleteAllCommentsToolTip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeleteAllCommentsToolTip 
				{
					get { return Item("DeleteAllCommentsToolTip"); }
				}

				/// <summary>
				/// Localizable string resource for MovePreviousComment.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MovePreviousComment 
				{
					get { return Item("MovePreviousComment"); }
				}

				/// <summary>
				/// Localizable string resource for MovePreviousCommentToolTip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MovePreviousCommentToolTip 
				{
					get { return Item("MovePreviousCommentToolTip"); }
				}

				/// <summary>
				/// Localizable string resource for MoveNextComment.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MoveNextComment 
				{
					get { return Item("MoveNextComment"); }
				}

				/// <summary>
				/// Localizable string resource for MoveNextCommentToolTip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string MoveNextCommentToolTip 
				{
					get { return Item("MoveNextCommentToolTip"); }
				}

				/// <summary>
				/// Localizable string resource for ShowComments.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ShowComments
				{
					get { return Item("ShowComments"); }
				}

				/// <summary>
				/// Localizable string resource for ShowCommentsToolTip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ShowCommentsToolTip
				{
					get { return Item("ShowCommentsToolTip"); }
				}
			} // end class Review
			public static class Main 
			{
				private static System.Collections.Hashtable _strings;

				/// <summary>
				/// Each command has a caption key and a separate "...Tooltip" key. Note that this
				/// class spells it "Tooltip", while Review uses "ToolTip".
				/// </summary>
				static Main()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("NewFile", "New");
					_strings.Add("NewFileTooltip", "New File");
					_strings.Add("OpenFile", "Open");
					_strings.Add("OpenFileTooltip", "Open File");
					_strings.Add("SaveFile", "Save");
					_strings.Add("SaveFileTooltip", "Save File");
					_strings.Add("Print", "Print");
					_strings.Add("PrintTooltip", "Print");
					_strings.Add("Cut", "Cut");
					_strings.Add("CutTooltip", "Cut");
					_strings.Add("Copy", "Copy");
					_strings.Add("CopyTooltip", "Copy");
					_strings.Add("Paste", "Paste");
					_strings.Add("PasteTooltip", "Paste");
					_strings.Add("Undo", "Undo");
					_strings.Add("UndoTooltip", "Undo");
					_strings.Add("Redo", "Redo");
					_strings.Add("RedoTooltip", "Redo");
					_strings.Add("SelectAll", "Select all");
					_strings.Add("SelectAllTooltip", "Select All");
					_strings.Add("Find", "Find");
					_strings.Add("FindTooltip", "Find");
					_strings.Add("Replace", "Replace");
					_strings.Add("ReplaceTooltip", "Replace");
					_strings.Add("DesignMode", "Design");
					_strings.Add("DesignModeTooltip", "Design View");
					_strings.Add("SourceMode", "Source");
					_strings.Add("SourceModeTooltip", "Source View");
					_strings.Add("PreviewMode", "Preview");
					_strings.Add("PreviewModeTooltip", "Preview View");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "ToolStrips.Main." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for NewFile.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string NewFile 
				{
					get { return Item("NewFile"); }
				}

				/// <summary>
				/// Localizable string resource for NewFileTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string NewFileTooltip 
				{
					get { return Item("NewFileTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for OpenFile.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string OpenFile 
				{
					get { return Item("OpenFile"); }
				}

				/// <summary>
				/// Localizable string resource for OpenFileTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string OpenFileTooltip 
				{
					get { return Item("OpenFileTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for SaveFile.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SaveFile 
				{
					get { return Item("SaveFile"); }
				}

				/// <summary>
				/// Localizable string resource for SaveFileTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SaveFileTooltip 
				{
					get { return Item("SaveFileTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Print.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Print 
				{
					get { return Item("Print"); }
				}

				/// <summary>
				/// Localizable string resource for PrintTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PrintTooltip 
				{
					get { return Item("PrintTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Cut.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Cut 
				{
					get { return Item("Cut"); }
				}

				/// <summary>
				/// Localizable string resource for CutTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string CutTooltip 
				{
					get { return Item("CutTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Copy.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Copy 
				{
					get { return Item("Copy"); }
				}

				/// <summary>
				/// Localizable string resource for CopyTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string CopyTooltip 
				{
					get { return Item("CopyTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Paste.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Paste 
				{
					get { return Item("Paste"); }
				}

				/// <summary>
				/// Localizable string resource for PasteTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PasteTooltip 
				{
					get { return Item("PasteTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Undo.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Undo 
				{
					get { return Item("Undo"); }
				}

				/// <summary>
				/// Localizable string resource for UndoTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string UndoTooltip 
				{
					get { return Item("UndoTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Redo.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Redo 
				{
					get { return Item("Redo"); }
				}

				/// <summary>
				/// Localizable string resource for RedoTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string RedoTooltip 
				{
					get { return Item("RedoTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for SelectAll.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SelectAll 
				{
					get { return Item("SelectAll"); }
				}

				/// <summary>
				/// Localizable string resource for SelectAllTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SelectAllTooltip 
				{
					get { return Item("SelectAllTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Find.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Find 
				{
					get { return Item("Find"); }
				}

				/// <summary>
				/// Localizable string resource for FindTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FindTooltip 
				{
					get { return Item("FindTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Replace.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Replace 
				{
					get { return Item("Replace"); }
				}

				/// <summary>
				/// Localizable string resource for ReplaceTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ReplaceTooltip 
				{
					get { return Item("ReplaceTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for DesignMode.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DesignMode 
				{
					get { return Item("DesignMode"); }
				}

				/// <summary>
				/// Localizable string resource for DesignModeTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DesignModeTooltip 
				{
					get { return Item("DesignModeTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for SourceMode.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SourceMode 
				{
					get { return Item("SourceMode"); }
				}

				/// <summary>
				/// Localizable string resource for SourceModeTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SourceModeTooltip 
				{
					get { return Item("SourceModeTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for PreviewMode.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PreviewMode 
				{
					get { return Item("PreviewMode"); }
				}

				/// <summary>
				/// Localizable string resource for PreviewModeTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PreviewModeTooltip 
				{
					get { return Item("PreviewModeTooltip"); }
				}

			} // end class Main
			public static class Objects 
			{
				private static System.Collections.Hashtable _strings;

				static Objects()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Bookmark", "Bookmark");
					_strings.Add("BookmarkTooltip", "Bookmark");
					_strings.Add("FlashMovie", "FlashMovie");
					_strings.Add("FlashMovieTooltip", "Flash Movie");
					_strings.Add("Hyperlink", "Hyperlink");
					_strings.Add("HyperlinkTooltip", "Hyperlink");
					_strings.Add("Picture", "Picture");
					_strings.Add("PictureTooltip", "Picture");
					_strings.Add("Table", "Table");
					_strings.Add("TableTooltip", "Table");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "ToolStrips.Objects." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Bookmark.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Bookmark 
				{
					get { return Item("Bookmark"); }
				}

				/// <summary>
				/// Localizable string resource for BookmarkTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BookmarkTooltip 
				{
					get { return Item("BookmarkTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for FlashMovie.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FlashMovie 
				{
					get { return Item("FlashMovie"); }
				}

				/// <summary>
				/// Localizable string resource for FlashMovieTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FlashMovieTooltip 
				{
					get { return Item("FlashMovieTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Hyperlink.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Hyperlink 
				{
					get { return Item("Hyperlink"); }
				}

				/// <summary>
				/// Localizable string resource for HyperlinkTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string HyperlinkTooltip 
				{
					get { return Item("HyperlinkTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Picture.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Picture 
				{
					get { return Item("Picture"); }
				}

				/// <summary>
				/// Localizable string resource for PictureTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string PictureTooltip 
				{
					get { return Item("PictureTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Table.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Table 
				{
					get { return Item("Table"); }
				}

				/// <summary>
				/// Localizable string resource for TableTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string TableTooltip 
				{
					get { return Item("TableTooltip"); }
				}

			} // end class Objects
			public static class Table 
			{
				private static System.Collections.Hashtable _strings;

				static Table()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("InsertRowAbove", "Row Above");
					_strings.Add("InsertRowAboveTooltip", "Insert Row Above");
					_strings.Add("InsertRowBelow", "Row Below");
					_strings.Add("InsertRowBelowTooltip", "Insert Row Below");
					_strings.Add("InsertColumnBefore", "Column Before");
					_strings.Add("InsertColumnBeforeTooltip", "Insert Column Before");
					_strings.Add("InsertColumnAfter", "Column After");
					_strings.Add("InsertColumnAfterTooltip", "Insert Column After");
					_strings.Add("TableProperties", "Table Properties");
					_strings.Add("TablePropertiesTooltip", "Table Properties");
					_strings.Add("RowProperties", "Row Properties");
					_strings.Add("RowPropertiesTooltip", "Row Properties");
					_strings.Add("ColumnProperties", "Column Properties");
					_strings.Add("ColumnPropertiesTooltip", "Column Properties");
					_strings.Add("CellProperties", "Cell Properties");
					_strings.Add("CellPropertiesTooltip", "Cell Properties");
					_strings.Add("DeleteTable", "Delete Table");
					_strings.Add("DeleteTableTooltip", "Delete Table");
					_strings.Add("DeleteRow", "Delete Row");
					_strings.Add("DeleteRowTooltip", "Delete Row");
					_strings.Add("DeleteColumn", "Delete Column");
					_strings.Add("DeleteColumnTooltip", "Delete Column");
				}

				private static string Item(string key)
				{
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "ToolStrips.Table." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for InsertRowAbove.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string InsertRowAbove 
				{
					get { return Item("InsertRowAbove"); }
				}

				/// <summary>
				/// Localizable string resource for InsertRowAboveTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string InsertRowAboveTooltip 
				{
					get { return Item("InsertRowAboveTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for InsertRowBelow.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string InsertRowBelow 
				{
					get { return Item("InsertRowBelow"); }
				}

				/// <summary>
				/// Localizable string resource for InsertRowBelowTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string InsertRowBelowTooltip 
				{
					get { return Item("InsertRowBelowTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for InsertColumnBefore.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string InsertColumnBefore 
				{
					get { return Item("InsertColumnBefore"); }
				}

				/// <summary>
				/// Localizable string resource for InsertColumnBeforeTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string InsertColumnBeforeTooltip 
				{
					get { return Item("InsertColumnBeforeTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for InsertColumnAfter.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string InsertColumnAfter 
				{
					get { return Item("InsertColumnAfter"); }
				}

				/// <summary>
				/// Localizable string resource for InsertColumnAfterTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string InsertColumnAfterTooltip 
				{
					get { return Item("InsertColumnAfterTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for TableProperties.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string TableProperties 
				{
					get { return Item("TableProperties"); }
				}

				/// <summary>
				/// Localizable string resource for TablePropertiesTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string TablePropertiesTooltip 
				{
					get { return Item("TablePropertiesTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for RowProperties.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string RowProperties 
				{
					get { return Item("RowProperties"); }
				}

				/// <summary>
				/// Localizable string resource for RowPropertiesTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string RowPropertiesTooltip 
				{
					get { return Item("RowPropertiesTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for ColumnProperties.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ColumnProperties 
				{
					get { return Item("ColumnProperties"); }
				}

				/// <summary>
				/// Localizable string resource for ColumnPropertiesTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ColumnPropertiesTooltip 
				{
					get { return Item("ColumnPropertiesTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for CellProperties.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string CellProperties 
				{
					get { return Item("CellProperties"); }
				}

				/// <summary>
				/// Localizable string resource for CellPropertiesTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string CellPropertiesTooltip 
				{
					get { return Item("CellPropertiesTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for DeleteTable.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeleteTable 
				{
					get { return Item("DeleteTable"); }
				}

				/// <summary>
				/// Localizable string resource for DeleteTableTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeleteTableTooltip 
				{
					get { return Item("DeleteTableTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for DeleteRow.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeleteRow 
				{
					get { return Item("DeleteRow"); }
				}

				/// <summary>
				/// Localizable string resource for DeleteRowTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeleteRowTooltip 
				{
					get { return Item("DeleteRowTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for DeleteColumn.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeleteColumn 
				{
					get { return Item("DeleteColumn"); }
				}

				/// <summary>
				/// Localizable string resource for DeleteColumnTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DeleteColumnTooltip 
				{
					get { return Item("DeleteColumnTooltip"); }
				}

			} // end class Table
			public static class Style 
			{
				private static System.Collections.Hashtable _strings;

				/// <summary>
				/// Default texts for the style toolbar. Keys are exact, case-sensitive resource
				/// names, and the property names must use the same spelling.
				/// </summary>
				static Style()
				{
					_strings = new System.Collections.Hashtable();
					_strings.Add("Bold", "Bold");
					_strings.Add("BoldTooltip", "Bold");
					_strings.Add("Underline", "Underline");
					_strings.Add("UnderlineTooltip", "Underline");
					_strings.Add("Italic", "Italic");
					_strings.Add("ItalicTooltip", "Italic");
					_strings.Add("Strikethrough", "Strikethrough");
					_strings.Add("StrikethroughTooltip", "Strikethrough");
					_strings.Add("ClearFormatting", "Clear Formatting");
					_strings.Add("ClearFormattingTooltip", "Clear Formatting");
					_strings.Add("Subscript", "Subscript");
					_strings.Add("SubscriptTooltip", "Subscript");
					_strings.Add("Superscript", "Superscript");
					_strings.Add("SuperscriptTooltip", "Superscript");
					_strings.Add("SmallFont", "Small");
					_strings.Add("SmallFontTooltip", "Small Font");
					_strings.Add("BigFont", "Big");
					_strings.Add("BigFontTooltip", "Big Font");
					_strings.Add("AlignLeft", "Left");
					_strings.Add("AlignLeftTooltip", "Align Text Left");
					_strings.Add("AlignCenter", "Center");
					_strings.Add("AlignCenterTooltip", "Align Text Center");
					_strings.Add("AlignRight", "Right");
					_strings.Add("AlignRightTooltip", "Align Text Right");
					_strings.Add("AlignJustify", "Justify");
					_strings.Add("AlignJustifyTooltip", "Align Text Justify");
					_strings.Add("BulletedList", "Bulleted List");
					_strings.Add("BulletedListTooltip", "Bulleted List");
					_strings.Add("NumberedList", "Numbered List");
					_strings.Add("NumberedListTooltip", "Numbered List");
					_strings.Add("IncreaseIndent", "Increase Indent");
					_strings.Add("IncreaseIndentTooltip", "Increase Indent");
					_strings.Add("DecreaseIndent", "Decrease Indent");
					_strings.Add("DecreaseIndentTooltip", "Decrease Indent");
					_strings.Add("ForeColorTooltip", "Font Color");
					_strings.Add("BackColorTooltip", "Text Highlight Color");
					_strings.Add("ParagraphBackColorTooltip", "Shading");
					// Border items carry '&' access keys because they appear in a drop-down menu.
					// Their tooltip entries carry none.
					_strings.Add("BorderAll", "&All Borders");
					_strings.Add("BorderAllTooltip", "All Borders");
					_strings.Add("BorderTop", "To&p Border");
					_strings.Add("BorderTopTooltip", "Top Border");
					_strings.Add("BorderLeft", "&Left Border");
					_strings.Add("BorderLeftTooltip", "Left Border");
					_strings.Add("BorderBottom", "&Bottom Border");
					_strings.Add("BorderBottomTooltip", "Bottom Border");
					_strings.Add("BorderRight", "&Right Border");
					// The key reads "BordersRight...", unlike its siblings. Any resource must use
					// this exact spelling to be found.
					_strings.Add("BordersRightTooltip", "Right Border");
					_strings.Add("BorderNone", "&No Border");
					_strings.Add("BorderNoneTooltip", "No Border");
					_strings.Add("StyleNone", "(None)");
					_strings.Add("StyleParagraph", "Paragraph <p>");
					// {0} appears twice and receives the heading level, so 2 yields "Heading 2
					// <h2>". A translation must keep both occurrences, and the angle-bracket tag
					// is literal text.
					_strings.Add("StyleHeading", "Heading {0} <h{0}>");
					_strings.Add("StyleUnorderedList", "Unordered List <ul>");
					_strings.Add("StyleOrderedList", "Ordered List <ol>");
					_strings.Add("StylePreformattedText", "Preformatted <pre>");
					_strings.Add("DefaultFontFamily", "(Default Font)");
					_strings.Add("DefaultFontSize", "(Default Size)");
					// The leading number is the size step, 1 through 7, and the parenthesized
					// value is its point size. These run 8, 10, 12, 14, 18, 24 and 36 for steps 1
					// to 7.
					_strings.Add("FontSize8pt", "1 (8 pt)");
					_strings.Add("FontSize10pt", "2 (10 pt)");
					_strings.Add("FontSize12pt", "3 (12 pt)");
					_strings.Add("FontSize14pt", "4 (14 pt)");
					_strings.Add("FontSize18pt", "5 (18 pt)");
					_strings.Add("FontSize24pt", "6 (24 pt)");
					_strings.Add("FontSize36pt", "7 (36 pt)");
				}

				private static string Item(string key)
				{
					// Resource keys look like "ToolStrips.Style.Bold".
					return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "ToolStrips.Style." + key, (string)_strings[key], UICulture);
				}
				/// <summary>
				/// Localizable string resource for Bold.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Bold 
				{
					get { return Item("Bold"); }
				}

				/// <summary>
				/// Localizable string resource for BoldTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BoldTooltip 
				{
					get { return Item("BoldTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Underline.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Underline 
				{
					get { return Item("Underline"); }
				}

				/// <summary>
				/// Localizable string resource for UnderlineTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string UnderlineTooltip 
				{
					get { return Item("UnderlineTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Italic.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Italic 
				{
					get { return Item("Italic"); }
				}

				/// <summary>
				/// Localizable string resource for ItalicTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ItalicTooltip 
				{
					get { return Item("ItalicTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Strikethrough.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Strikethrough 
				{
					get { return Item("Strikethrough"); }
				}

				/// <summary>
				/// Localizable string resource for StrikethroughTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StrikethroughTooltip 
				{
					get { return Item("StrikethroughTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for ClearFormatting.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ClearFormatting 
				{
					get { return Item("ClearFormatting"); }
				}

				/// <summary>
				/// Localizable string resource for ClearFormattingTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ClearFormattingTooltip 
				{
					get { return Item("ClearFormattingTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Subscript.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Subscript 
				{
					get { return Item("Subscript"); }
				}

				/// <summary>
				/// Localizable string resource for SubscriptTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SubscriptTooltip 
				{
					get { return Item("SubscriptTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for Superscript.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string Superscript 
				{
					get { return Item("Superscript"); }
				}

				/// <summary>
				/// Localizable string resource for SuperscriptTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SuperscriptTooltip 
				{
					get { return Item("SuperscriptTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for SmallFont.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SmallFont 
				{
					get { return Item("SmallFont"); }
				}

				/// <summary>
				/// Localizable string resource for SmallFontTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string SmallFontTooltip 
				{
					get { return Item("SmallFontTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for BigFont.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BigFont 
				{
					get { return Item("BigFont"); }
				}

				/// <summary>
				/// Localizable string resource for BigFontTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BigFontTooltip 
				{
					get { return Item("BigFontTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for AlignLeft.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AlignLeft 
				{
					get { return Item("AlignLeft"); }
				}

				/// <summary>
				/// Localizable string resource for AlignLeftTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AlignLeftTooltip 
				{
					get { return Item("AlignLeftTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for AlignCenter.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AlignCenter 
				{
					get { return Item("AlignCenter"); }
				}

				/// <summary>
				/// Localizable string resource for AlignCenterTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AlignCenterTooltip 
				{
					get { return Item("AlignCenterTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for AlignRight.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AlignRight 
				{
					get { return Item("AlignRight"); }
				}

				/// <summary>
				/// Localizable string resource for AlignRightTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AlignRightTooltip 
				{
					get { return Item("AlignRightTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for AlignJustify.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AlignJustify 
				{
					get { return Item("AlignJustify"); }
				}

				/// <summary>
				/// Localizable string resource for AlignJustifyTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string AlignJustifyTooltip 
				{
					get { return Item("AlignJustifyTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for BulletedList.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BulletedList 
				{
					get { return Item("BulletedList"); }
				}

				/// <summary>
				/// Localizable string resource for BulletedListTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BulletedListTooltip 
				{
					get { return Item("BulletedListTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for NumberedList.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string NumberedList 
				{
					get { return Item("NumberedList"); }
				}

				/// <summary>
				/// Localizable string resource for NumberedListTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string NumberedListTooltip 
				{
					get { return Item("NumberedListTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for IncreaseIndent.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string IncreaseIndent 
				{
					get { return Item("IncreaseIndent"); }
				}

				/// <summary>
				/// Localizable string resource for IncreaseIndentTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string IncreaseIndentTooltip 
				{
					get { return Item("IncreaseIndentTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for DecreaseIndent.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DecreaseIndent 
				{
					get { return Item("DecreaseIndent"); }
				}

				/// <summary>
				/// Localizable string resource for DecreaseIndentTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DecreaseIndentTooltip 
				{
					get { return Item("DecreaseIndentTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for ForeColorTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ForeColorTooltip 
				{
					get { return Item("ForeColorTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for BackColorTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BackColorTooltip 
				{
					get { return Item("BackColorTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for ParagraphBackColorTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string ParagraphBackColorTooltip 
				{
					get { return Item("ParagraphBackColorTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for BorderAll.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderAll 
				{
					get { return Item("BorderAll"); }
				}

				/// <summary>
				/// Localizable string resource for BorderAllTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderAllTooltip 
				{
					get { return Item("BorderAllTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for BorderTop.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderTop 
				{
					get { return Item("BorderTop"); }
				}

				/// <summary>
				/// Localizable string resource for BorderTopTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderTopTooltip 
				{
					get { return Item("BorderTopTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for BorderLeft.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderLeft 
				{
					get { return Item("BorderLeft"); }
				}

				/// <summary>
				/// Localizable string resource for BorderLeftTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderLeftTooltip 
				{
					get { return Item("BorderLeftTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for BorderBottom.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderBottom 
				{
					get { return Item("BorderBottom"); }
				}

				/// <summary>
				/// Localizable string resource for BorderBottomTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderBottomTooltip 
				{
					get { return Item("BorderBottomTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for BorderRight.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderRight 
				{
					get { return Item("BorderRight"); }
				}

				/// <summary>
				/// Localizable string resource for BordersRightTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BordersRightTooltip 
				{
					get { return Item("BordersRightTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for BorderNone.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderNone 
				{
					get { return Item("BorderNone"); }
				}

				/// <summary>
				/// Localizable string resource for BorderNoneTooltip.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string BorderNoneTooltip 
				{
					get { return Item("BorderNoneTooltip"); }
				}

				/// <summary>
				/// Localizable string resource for StyleNone.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StyleNone 
				{
					get { return Item("StyleNone"); }
				}

				/// <summary>
				/// Localizable string resource for StyleParagraph.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StyleParagraph 
				{
					get { return Item("StyleParagraph"); }
				}

				/// <summary>
				/// Localizable string resource for StyleHeading.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StyleHeading 
				{
					get { return Item("StyleHeading"); }
				}

				/// <summary>
				/// Localizable string resource for StyleUnorderedList.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StyleUnorderedList 
				{
					get { return Item("StyleUnorderedList"); }
				}

				/// <summary>
				/// Localizable string resource for StyleOrderedList.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StyleOrderedList 
				{
					get { return Item("StyleOrderedList"); }
				}

				/// <summary>
				/// Localizable string resource for StylePreformattedText.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string StylePreformattedText 
				{
					get { return Item("StylePreformattedText"); }
				}

				/// <summary>
				/// Localizable string resource for DefaultFontFamily.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DefaultFontFamily 
				{
					get { return Item("DefaultFontFamily"); }
				}

				/// <summary>
				/// Localizable string resource for DefaultFontSize.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string DefaultFontSize 
				{
					get { return Item("DefaultFontSize"); }
				}

				/// <summary>
				/// Localizable string resource for FontSize8pt.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FontSize8pt 
				{
					get { return Item("FontSize8pt"); }
				}

				/// <summary>
				/// Localizable string resource for FontSize10pt.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FontSize10pt 
				{
					get { return Item("FontSize10pt"); }
				}

				/// <summary>
				/// Localizable string resource for FontSize12pt.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FontSize12pt 
				{
					get { return Item("FontSize12pt"); }
				}

				/// <summary>
				/// Localizable string resource for FontSize14pt.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FontSize14pt 
				{
					get { return Item("FontSize14pt"); }
				}

				/// <summary>
				/// Localizable string resource for FontSize18pt.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FontSize18pt 
				{
					get { return Item("FontSize18pt"); }
				}

				/// <summary>
				/// Localizable string resource for FontSize24pt.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FontSize24pt 
				{
					get { return Item("FontSize24pt"); }
				}

				/// <summary>
				/// Localizable string resource for FontSize36pt.
				/// </summary>
				[C1.Win.Localization.EndUserLocalizeOptions()]
				public static string FontSize36pt 
				{
					get { return Item("FontSize36pt"); }
				}

			} // end class Style
		}  // end class ToolStrips
	}
}
