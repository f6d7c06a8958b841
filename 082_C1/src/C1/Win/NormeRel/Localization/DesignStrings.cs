using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using C1.Win.Localization;

namespace C1.Win.NormeRel.Localization
{
	/// <summary>
	/// Type-safe access to the localizable strings of the editor
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		// The ResourceManager instance used by this class.
		private static ResourceManager _ResourceManager;

		/// <summary>
		/// The ResourceManager instance used by this class
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get { return _ResourceManager; }
			set { _ResourceManager = value; }
		}


		// The UICulture we use for retrieving resources. Defaults to using CultureInfo.CurrentUICulture
		// as the value to retrive from the ResourceManager.
		private static CultureInfo _UICulture;

		/// <summary>
		/// The CultureInfo used to retrive resources from the ResourceManager
		/// </summary>
		public static CultureInfo UICulture
		{
			// The culture is read on each access, so a later change to CultureInfo.CurrentUICulture,
			// or a read from another thread with a different UI culture, selects the matching translations.
			get
			{
				// Unless this field is filled, the calling thread's current UI culture is used.
				if (_UICulture == null)
					return CultureInfo.CurrentUICulture;
				return _UICulture;
			}
		}


		/// <summary>
		/// DesignStrings.Colors: 
		/// </summary>
		public static class Colors
		{
			/// <summary>
			/// This resolves a color name without knowing its group, such as a name read from a
			/// document. Unlike the per-group helpers, it has no English table to fall back on, so
			/// the key itself serves as the default.
			/// </summary>
			internal static string GetString(string key)
            {
				// The lookup tries the SystemColors key first, so a name found in both groups
				// takes its SystemColors translation. The default is null here, and the code
				// treats a null result as "no translation found" before moving on to the WebColors
				// key.
				string text = C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Colors.SystemColors." + key, null, UICulture);
				if (text == null)
					text = C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Colors.WebColors." + key, null, UICulture);
				// If neither group has a translation, the raw key is shown instead. For example,
				// an unknown key "Foo" displays as "Foo", so this method never returns null, even
				// for names missing from both tables.
				if (text == null)
					text = key;
				return text;
			}

			/// <summary>
			/// DesignStrings.Colors.SystemColors: 
			/// </summary>
			public static class SystemColors
			{
				/// <summary>
				/// The English defaults equal the keys because system color names are shown as they
				/// are unless translated. Each property below must use a key that appears here, or
				/// it gets no default.
				/// </summary>
				private static readonly Hashtable SystemColorsLocalizedNames = new Hashtable
				{
					{ "ActiveBorder", "ActiveBorder" },
					{ "ActiveCaption", "ActiveCaption" },
					{ "ActiveCaptionText", "ActiveCaptionText" },
					{ "AppWorkspace", "AppWorkspace" },
					{ "ButtonFace", "ButtonFace" },
					{ "ButtonHighlight", "ButtonHighlight" },
					{ "ButtonShadow", "ButtonShadow" },
					{ "Control", "Control" },
					{ "ControlDark", "ControlDark" },
					{ "ControlDarkDark", "ControlDarkDark" },
					{ "ControlLight", "ControlLight" },
					{ "ControlLightLight", "ControlLightLight" },
					{ "ControlText", "ControlText" },
					{ "Desktop", "Desktop" },
					{ "GradientActiveCaption", "GradientActiveCaption" },
					{ "GradientInactiveCaption", "GradientInactiveCaption" },
					{ "GrayText", "GrayText" },
					{ "Highlight", "Highlight" },
					{ "HighlightText", "HighlightText" },
					{ "HotTrack", "HotTrack" },
					{ "InactiveBorder", "InactiveBorder" },
					{ "InactiveCaption", "InactiveCaption" },
					{ "InactiveCaptionText", "InactiveCaptionText" },
					{ "Info", "Info" },
					{ "InfoText", "InfoText" },
					{ "Menu", "Menu" },
					{ "MenuBar", "MenuBar" },
					{ "MenuHighlight", "MenuHighlight" },
					{ "MenuText", "MenuText" },
					{ "ScrollBar", "ScrollBar" },
					{ "Window", "Window" },
					{ "WindowFrame", "WindowFrame" },
					{ "WindowText", "WindowText" },
				};

				/// <summary>
				/// Look up a localized string similar to ActiveBorder. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ActiveBorder => GetString("ActiveBorder");

				/// <summary>
				/// Look up a localized string similar to ActiveCaption. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ActiveCaption => GetString("ActiveCaption");

				/// <summary>
				/// Look up a localized string similar to ActiveCaptionText. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ActiveCaptionText => GetString("ActiveCaptionText");

				/// <summary>
				/// Look up a localized string similar to AppWorkspace. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string AppWorkspace => GetString("AppWorkspace");

				/// <summary>
				/// Look up a localized string similar to ButtonFace. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ButtonFace => GetString("ButtonFace");

				/// <summary>
				/// Look up a localized string similar to ButtonHighlight. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ButtonHighlight => GetString("ButtonHighlight");

				/// <summary>
				/// Look up a localized string similar to ButtonShadow. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ButtonShadow => GetString("ButtonShadow");

				/// <summary>
				/// Look up a localized string similar to Control. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Control => GetString("Control");

				/// <summary>
				/// Look up a localized string similar to ControlDark. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ControlDark => GetString("ControlDark");

				/// <summary>
				/// Look up a localized string similar to ControlDarkDark. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ControlDarkDark => GetString("ControlDarkDark");

				/// <summary>
				/// Look up a localized string similar to ControlLight. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ControlLight => GetString("ControlLight");

				/// <summary>
				/// Look up a localized string similar to ControlLightLight. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ControlLightLight => GetString("ControlLightLight");

				/// <summary>
				/// Look up a localized string similar to ControlText. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ControlText => GetString("ControlText");

				/// <summary>
				/// Look up a localized string similar to Desktop. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Desktop => GetString("Desktop");

				/// <summary>
				/// Look up a localized string similar to GradientActiveCaption. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string GradientActiveCaption => GetString("GradientActiveCaption");

				/// <summary>
				/// Look up a localized string similar to GradientInactiveCaption. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string GradientInactiveCaption => GetString("GradientInactiveCaption");

				/// <summary>
				/// Look up a localized string similar to GrayText. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string GrayText => GetString("GrayText");

				/// <summary>
				/// Look up a localized string similar to Highlight. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Highlight => GetString("Highlight");

				/// <summary>
				/// Look up a localized string similar to HighlightText. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string HighlightText => GetString("HighlightText");

				/// <summary>
				/// Look up a localized string similar to HotTrack. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string HotTrack => GetString("HotTrack");

				/// <summary>
				/// Look up a localized string similar to InactiveBorder. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string InactiveBorder => GetString("InactiveBorder");

				/// <summary>
				/// Look up a localized string similar to Info. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Info => GetString("Info");

				/// <summary>
				/// Look up a localized string similar to InfoText. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string InfoText => GetString("InfoText");

				/// <summary>
				/// Look up a localized string similar to Menu. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Menu => GetString("Menu");

				/// <summary>
				/// Look up a localized string similar to MenuBar. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MenuBar => GetString("MenuBar");

				/// <summary>
				/// Look up a localized string similar to MenuHighlight. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MenuHighlight => GetString("MenuHighlight");

				/// <summary>
				/// Look up a localized string similar to MenuText. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MenuText => GetString("MenuText");

				/// <summary>
				/// Look up a localized string similar to ScrollBar. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ScrollBar => GetString("ScrollBar");

				/// <summary>
				/// Look up a localized string similar to Window. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Window => GetString("Window");

				/// <summary>
				/// Look up a localized string similar to WindowFrame. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string WindowFrame => GetString("WindowFrame");

				/// <summary>
				/// Look up a localized string similar to WindowText. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string WindowText => GetString("WindowText");

				/// <summary>
				/// The resource key is "Colors.SystemColors." plus the property name, for example
				/// "Colors.SystemColors.Highlight". The English default comes from the table above.
				/// A key missing from the table yields a null default, because the Hashtable
				/// indexer returns null for absent keys.
				/// </summary>
				private static string GetString(string key) => 
				    C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Colors.SystemColors." + key, (string)SystemColorsLocalizedNames[key], UICulture);
			}

			/// <summary>
			/// DesignStrings.Colors.WebColors: 
			/// </summary>
			public static class WebColors
			{
				/// <summary>
				/// The defaults equal the color names. Every property key below must match an entry
				/// here exactly, with the same case, because the lookup is by string.
				/// </summary>
				private static readonly Hashtable WebColorsLocalizedNames = new Hashtable
				{
					{ "Transparent", "Transparent" },
					{ "AliceBlue", "AliceBlue" },
					{ "AntiqueWhite", "AntiqueWhite" },
					{ "Aqua", "Aqua" },
					{ "Aquamarine", "Aquamarine" },
					{ "Azure", "Azure" },
					{ "Beige", "Beige" },
					{ "Bisque", "Bisque" },
					{ "Black", "Black" },
					{ "BlanchedAlmond", "BlanchedAlmond" },
					{ "Blue", "Blue" },
					{ "BlueViolet", "BlueViolet" },
					{ "Brown", "Brown" },
					{ "BurlyWood", "BurlyWood" },
					{ "CadetBlue", "CadetBlue" },
					{ "Chartreuse", "Chartreuse" },
					{ "Chocolate", "Chocolate" },
					{ "Coral", "Coral" },
					{ "CornflowerBlue", "CornflowerBlue" },
					{ "Cornsilk", "Cornsilk" },
					{ "Crimson", "Crimson" },
					{ "Cyan", "Cyan" },
					{ "DarkBlue", "DarkBlue" },
					{ "DarkCyan", "DarkCyan" },
					{ "DarkGoldenrod", "DarkGoldenrod" },
					{ "DarkGray", "DarkGray" },
					{ "DarkGreen", "DarkGreen" },
					{ "DarkKhaki", "DarkKhaki" },
					{ "DarkMagenta", "DarkMagenta" },
					{ "DarkOliveGreen", "DarkOliveGreen" },
					{ "DarkOrange", "DarkOrange" },
					{ "DarkOrchid", "DarkOrchid" },
					{ "DarkRed", "DarkRed" },
					{ "DarkSalmon", "DarkSalmon" },
					{ "DarkSeaGreen", "DarkSeaGreen" },
					{ "DarkSlateBlue", "DarkSlateBlue" },
					{ "DarkSlateGray", "DarkSlateGray" },
					{ "DarkTurquoise", "DarkTurquoise" },
					{ "DarkViolet", "DarkViolet" },
					{ "DeepPink", "DeepPink" },
					{ "DeepSkyBlue", "DeepSkyBlue" },
					{ "DimGray", "DimGray" },
					{ "DodgerBlue", "DodgerBlue" },
					{ "Firebrick", "Firebrick" },
					{ "FloralWhite", "FloralWhite" },
					{ "ForestGreen", "ForestGreen" },
					{ "Fuchsia", "Fuchsia" },
					{ "Gainsboro", "Gainsboro" },
					{ "GhostWhite", "GhostWhite" },
					{ "Gold", "Gold" },
					{ "Goldenrod", "Goldenrod" },
					{ "Gray", "Gray" },
					{ "Green", "Green" },
					{ "GreenYellow", "GreenYellow" },
					{ "Honeydew", "Honeydew" },
					{ "HotPink", "HotPink" },
					{ "IndianRed", "IndianRed" },
					{ "Indigo", "Indigo" },
					{ "Ivory", "Ivory" },
					{ "Khaki", "Khaki" },
					{ "Lavender", "Lavender" },
					{ "LavenderBlush", "LavenderBlush" },
					{ "LawnGreen", "LawnGreen" },
					{ "LemonChiffon", "LemonChiffon" },
					{ "LightBlue", "LightBlue" },
					{ "LightCoral", "LightCoral" },
					{ "LightCyan", "LightCyan" },
					{ "LightGoldenrodYellow", "LightGoldenrodYellow" },
					{ "LightGray", "LightGray" },
					{ "LightGreen", "LightGreen" },
					{ "LightPink", "LightPink" },
					{ "LightSalmon", "LightSalmon" },
					{ "LightSeaGreen", "LightSeaGreen" },
					{ "LightSkyBlue", "LightSkyBlue" },
					{ "LightSlateGray", "LightSlateGray" },
					{ "LightSteelBlue", "LightSteelBlue" },
					{ "LightYellow", "LightYellow" },
					{ "Lime", "Lime" },
					{ "LimeGreen", "LimeGreen" },
					{ "Linen", "Linen" },
					{ "Magenta", "Magenta" },
					{ "Maroon", "Maroon" },
					{ "MediumAquamarine", "MediumAquamarine" },
					{ "MediumBlue", "MediumBlue" },
					{ "MediumOrchid", "MediumOrchid" },
					{ "MediumPurple", "MediumPurple" },
					{ "MediumSeaGreen", "MediumSeaGreen" },
					{ "MediumSlateBlue", "MediumSlateBlue" },
					{ "MediumSpringGreen", "MediumSpringGreen" },
					{ "MediumTurquoise", "MediumTurquoise" },
					{ "MediumVioletRed", "MediumVioletRed" },
					{ "MidnightBlue", "MidnightBlue" },
					{ "MintCream", "MintCream" },
					{ "MistyRose", "MistyRose" },
					{ "Moccasin", "Moccasin" },
					{ "NavajoWhite", "NavajoWhite" },
					{ "Navy", "Navy" },
					{ "OldLace", "OldLace" },
					{ "Olive", "Olive" },
					{ "OliveDrab", "OliveDrab" },
					{ "Orange", "Orange" },
					{ "OrangeRed", "OrangeRed" },
					{ "Orchid", "Orchid" },
					{ "PaleGoldenrod", "PaleGoldenrod" },
					{ "PaleGreen", "PaleGreen" },
					{ "PaleTurquoise", "PaleTurquoise" },
					{ "PaleVioletRed", "PaleVioletRed" },
					{ "PapayaWhip", "PapayaWhip" },
					{ "PeachPuff", "PeachPuff" },
					{ "Peru", "Peru" },
					{ "Pink", "Pink" },
					{ "Plum", "Plum" },
					{ "PowderBlue", "PowderBlue" },
					{ "Purple", "Purple" },
					{ "Red", "Red" },
					{ "RosyBrown", "RosyBrown" },
					{ "RoyalBlue", "RoyalBlue" },
					{ "SaddleBrown", "SaddleBrown" },
					{ "Salmon", "Salmon" },
					{ "SandyBrown", "SandyBrown" },
					{ "SeaGreen", "SeaGreen" },
					{ "SeaShell", "SeaShell" },
					{ "Sienna", "Sienna" },
					{ "Silver", "Silver" },
					{ "SkyBlue", "SkyBlue" },
					{ "SlateBlue", "SlateBlue" },
					{ "SlateGray", "SlateGray" },
					{ "Snow", "Snow" },
					{ "SpringGreen", "SpringGreen" },
					{ "SteelBlue", "SteelBlue" },
					{ "Tan", "Tan" },
					{ "Teal", "Teal" },
					{ "Thistle", "Thistle" },
					{ "Tomato", "Tomato" },
					{ "Turquoise", "Turquoise" },
					{ "Violet", "Violet" },
					{ "Wheat", "Wheat" },
					{ "White", "White" },
					{ "WhiteSmoke", "WhiteSmoke" },
					{ "Yellow", "Yellow" },
					{ "YellowGreen", "YellowGreen" },
				};

				/// <summary>
				/// Look up a localized string similar to Transparent. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Transparent => GetString("Transparent");

				/// <summary>
				/// Look up a localized string similar to AliceBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string AliceBlue => GetString("AliceBlue");

				/// <summary>
				/// Look up a localized string similar to AntiqueWhite. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string AntiqueWhite => GetString("AntiqueWhite");

				/// <summary>
				/// Look up a localized string similar to Aqua. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Aqua => GetString("Aqua");

				/// <summary>
				/// Look up a localized string similar to Aquamarine. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Aquamarine => GetString("Aquamarine");

				/// <summary>
				/// Look up a localized string similar to Azure. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Azure => GetString("Azure");

				/// <summary>
				/// Look up a localized string similar to Beige. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Beige => GetString("Beige");

				/// <summary>
				/// Look up a localized string similar to Bisque. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Bisque => GetString("Bisque");

				/// <summary>
				/// Look up a localized string similar to Black. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Black => GetString("Black");

				/// <summary>
				/// Look up a localized string similar to BlanchedAlmond. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string BlanchedAlmond => GetString("BlanchedAlmond");

				/// <summary>
				/// Look up a localized string similar to Blue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Blue => GetString("Blue");

				/// <summary>
				/// Look up a localized string similar to BlueViolet. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string BlueViolet => GetString("BlueViolet");

				/// <summary>
				/// Look up a localized string similar to Brown. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Brown => GetString("Brown");

				/// <summary>
				/// Look up a localized string similar to BurlyWood. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string BurlyWood => GetString("BurlyWood");

				/// <summary>
				/// Look up a localized string similar to CadetBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string CadetBlue => GetString("CadetBlue");

				/// <summary>
				/// Look up a localized string similar to Chartreuse. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Chartreuse => GetString("Chartreuse");

				/// <summary>
				/// Look up a localized string similar to Chocolate. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Chocolate => GetString("Chocolate");

				/// <summary>
				/// Look up a localized string similar to Coral. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Coral => GetString("Coral");

				/// <summary>
				/// Look up a localized string similar to CornflowerBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string CornflowerBlue => GetString("CornflowerBlue");

				/// <summary>
				/// Look up a localized string similar to Cornsilk. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Cornsilk => GetString("Cornsilk");

				/// <summary>
				/// Look up a localized string similar to Crimson. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Crimson => GetString("Crimson");

				/// <summary>
				/// Look up a localized string similar to Cyan. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Cyan => GetString("Cyan");

				/// <summary>
				/// Look up a localized string similar to DarkBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkBlue => GetString("DarkBlue");

				/// <summary>
				/// Look up a localized string similar to DarkCyan. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkCyan => GetString("DarkCyan");

				/// <summary>
				/// Look up a localized string similar to DarkGoldenrod. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkGoldenrod => GetString("DarkGoldenrod");

				/// <summary>
				/// Look up a localized string similar to DarkGray. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkGray => GetString("DarkGray");

				/// <summary>
				/// Look up a localized string similar to DarkGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkGreen => GetString("DarkGreen");

				/// <summary>
				/// Look up a localized string similar to DarkKhaki. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkKhaki => GetString("DarkKhaki");

				/// <summary>
				/// Look up a localized string similar to DarkMagenta. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkMagenta => GetString("DarkMagenta");

				/// <summary>
				/// Look up a localized string similar to DarkOliveGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkOliveGreen => GetString("DarkOliveGreen");

				/// <summary>
				/// Look up a localized string similar to DarkOrange. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkOrange => GetString("DarkOrange");

				/// <summary>
				/// Look up a localized string similar to DarkOrchid. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkOrchid => GetString("DarkOrchid");

				/// <summary>
				/// Look up a localized string similar to DarkRed. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkRed => GetString("DarkRed");

				/// <summary>
				/// Look up a localized string similar to DarkSalmon. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkSalmon => GetString("DarkSalmon");

				/// <summary>
				/// Look up a localized string similar to DarkSeaGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkSeaGreen => GetString("DarkSeaGreen");

				/// <summary>
				/// Look up a localized string similar to DarkSlateBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkSlateBlue => GetString("DarkSlateBlue");

				/// <summary>
				/// Look up a localized string similar to DarkSlateGray. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkSlateGray => GetString("DarkSlateGray");

				/// <summary>
				/// Look up a localized string similar to DarkTurquoise. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkTurquoise => GetString("DarkTurquoise");

				/// <summary>
				/// Look up a localized string similar to DarkViolet. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DarkViolet => GetString("DarkViolet");

				/// <summary>
				/// Look up a localized string similar to DeepPink. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DeepPink => GetString("DeepPink");

				/// <summary>
				/// Look up a localized string similar to DeepSkyBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DeepSkyBlue => GetString("DeepSkyBlue");

				/// <summary>
				/// Look up a localized string similar to DimGray. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DimGray => GetString("DimGray");

				/// <summary>
				/// Look up a localized string similar to DodgerBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string DodgerBlue => GetString("DodgerBlue");

				/// <summary>
				/// Look up a localized string similar to Firebrick. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Firebrick => GetString("Firebrick");

				/// <summary>
				/// Look up a localized string similar to FloralWhite. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string FloralWhite => GetString("FloralWhite");

				/// <summary>
				/// Look up a localized string similar to ForestGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ForestGreen => GetString("ForestGreen");

				/// <summary>
				/// Look up a localized string similar to Fuchsia. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Fuchsia => GetString("Fuchsia");

				/// <summary>
				/// Look up a localized string similar to Gainsboro. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Gainsboro => GetString("Gainsboro");

				/// <summary>
				/// Look up a localized string similar to GhostWhite. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string GhostWhite => GetString("GhostWhite");

				/// <summary>
				/// Look up a localized string similar to Gold. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Gold => GetString("Gold");

				/// <summary>
				/// Look up a localized string similar to Goldenrod. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Goldenrod => GetString("Goldenrod");

				/// <summary>
				/// Look up a localized string similar to Gray. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Gray => GetString("Gray");

				/// <summary>
				/// Look up a localized string similar to Green. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Green => GetString("Green");

				/// <summary>
				/// Look up a localized string similar to GreenYellow. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string GreenYellow => GetString("GreenYellow");

				/// <summary>
				/// Look up a localized string similar to Honeydew. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Honeydew => GetString("Honeydew");

				/// <summary>
				/// Look up a localized string similar to HotPink. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string HotPink => GetString("HotPink");

				/// <summary>
				/// Look up a localized string similar to IndianRed. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string IndianRed => GetString("IndianRed");

				/// <summary>
				/// Look up a localized string similar to Indigo. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Indigo => GetString("Indigo");

				/// <summary>
				/// Look up a localized string similar to Ivory. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Ivory => GetString("Ivory");

				/// <summary>
				/// Look up a localized string similar to Khaki. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Khaki => GetString("Khaki");

				/// <summary>
				/// Look up a localized string similar to Lavender. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Lavender => GetString("Lavender");

				/// <summary>
				/// Look up a localized string similar to LavenderBlush. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LavenderBlush => GetString("LavenderBlush");

				/// <summary>
				/// Look up a localized string similar to LawnGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LawnGreen => GetString("LawnGreen");

				/// <summary>
				/// Look up a localized string similar to LemonChiffon. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LemonChiffon => GetString("LemonChiffon");

				/// <summary>
				/// Look up a localized string similar to LightBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightBlue => GetString("LightBlue");

				/// <summary>
				/// Look up a localized string similar to LightCoral. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightCoral => GetString("LightCoral");

				/// <summary>
				/// Look up a localized string similar to LightCyan. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightCyan => GetString("LightCyan");

				/// <summary>
				/// Look up a localized string similar to LightGoldenrodYellow. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightGoldenrodYellow => GetString("LightGoldenrodYellow");

				/// <summary>
				/// Look up a localized string similar to LightGray. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightGray => GetString("LightGray");

				/// <summary>
				/// Look up a localized string similar to LightGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightGreen => GetString("LightGreen");

				/// <summary>
				/// Look up a localized string similar to LightPink. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightPink => GetString("LightPink");

				/// <summary>
				/// Look up a localized string similar to LightSalmon. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightSalmon => GetString("LightSalmon");

				/// <summary>
				/// Look up a localized string similar to LightSeaGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightSeaGreen => GetString("LightSeaGreen");

				/// <summary>
				/// Look up a localized string similar to LightSkyBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightSkyBlue => GetString("LightSkyBlue");

				/// <summary>
				/// Look up a localized string similar to LightSlateGray. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightSlateGray => GetString("LightSlateGray");

				/// <summary>
				/// Look up a localized string similar to LightSteelBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightSteelBlue => GetString("LightSteelBlue");

				/// <summary>
				/// Look up a localized string similar to LightYellow. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LightYellow => GetString("LightYellow");

				/// <summary>
				/// Look up a localized string similar to Lime. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Lime => GetString("Lime");

				/// <summary>
				/// Look up a localized string similar to LimeGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string LimeGreen => GetString("LimeGreen");

				/// <summary>
				/// Look up a localized string similar to Linen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Linen => GetString("Linen");

				/// <summary>
				/// Look up a localized string similar to Magenta. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Magenta => GetString("Magenta");

				/// <summary>
				/// Look up a localized string similar to Maroon. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Maroon => GetString("Maroon");

				/// <summary>
				/// Look up a localized string similar to MediumAquamarine. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MediumAquamarine => GetString("MediumAquamarine");

				/// <summary>
				/// Look up a localized string similar to MediumBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MediumBlue => GetString("MediumBlue");

				/// <summary>
				/// Look up a localized string similar to MediumOrchid. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MediumOrchid => GetString("MediumOrchid");

				/// <summary>
				/// Look up a localized string similar to MediumPurple. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MediumPurple => GetString("MediumPurple");

				/// <summary>
				/// Look up a localized string similar to MediumSeaGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MediumSeaGreen => GetString("MediumSeaGreen");

				/// <summary>
				/// Look up a localized string similar to MediumSlateBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MediumSlateBlue => GetString("MediumSlateBlue");

				/// <summary>
				/// Look up a localized string similar to MediumSpringGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MediumSpringGreen => GetString("MediumSpringGreen");

				/// <summary>
				/// Look up a localized string similar to MediumTurquoise. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MediumTurquoise => GetString("MediumTurquoise");

				/// <summary>
				/// Look up a localized string similar to MediumVioletRed. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MediumVioletRed => GetString("MediumVioletRed");

				/// <summary>
				/// Look up a localized string similar to MidnightBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MidnightBlue => GetString("MidnightBlue");

				/// <summary>
				/// Look up a localized string similar to MintCream. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MintCream => GetString("MintCream");

				/// <summary>
				/// Look up a localized string similar to MistyRose. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string MistyRose => GetString("MistyRose");

				/// <summary>
				/// Look up a localized string similar to Moccasin. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Moccasin => GetString("Moccasin");

				/// <summary>
				/// Look up a localized string similar to NavajoWhite. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string NavajoWhite => GetString("NavajoWhite");

				/// <summary>
				/// Look up a localized string similar to Navy. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Navy => GetString("Navy");

				/// <summary>
				/// Look up a localized string similar to OldLace. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string OldLace => GetString("OldLace");

				/// <summary>
				/// Look up a localized string similar to Olive. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Olive => GetString("Olive");

				/// <summary>
				/// Look up a localized string similar to OliveDrab. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string OliveDrab => GetString("OliveDrab");

				/// <summary>
				/// Look up a localized string similar to Orange. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Orange => GetString("Orange");

				/// <summary>
				/// Look up a localized string similar to OrangeRed. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string OrangeRed => GetString("OrangeRed");

				/// <summary>
				/// Look up a localized string similar to Orchid. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Orchid => GetString("Orchid");

				/// <summary>
				/// Look up a localized string similar to PaleGoldenrod. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string PaleGoldenrod => GetString("PaleGoldenrod");

				/// <summary>
				/// Look up a localized string similar to PaleGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string PaleGreen => GetString("PaleGreen");

				/// <summary>
				/// Look up a localized string similar to PaleTurquoise. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string PaleTurquoise => GetString("PaleTurquoise");

				/// <summary>
				/// Look up a localized string similar to PaleVioletRed. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string PaleVioletRed => GetString("PaleVioletRed");

				/// <summary>
				/// Look up a localized string similar to PapayaWhip. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string PapayaWhip => GetString("PapayaWhip");

				/// <summary>
				/// Look up a localized string similar to PeachPuff. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string PeachPuff => GetString("PeachPuff");

				/// <summary>
				/// Look up a localized string similar to Peru. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Peru => GetString("Peru");

				/// <summary>
				/// Look up a localized string similar to Pink. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Pink => GetString("Pink");

				/// <summary>
				/// Look up a localized string similar to Plum. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Plum => GetString("Plum");

				/// <summary>
				/// Look up a localized string similar to PowderBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string PowderBlue => GetString("PowderBlue");

				/// <summary>
				/// Look up a localized string similar to Purple. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Purple => GetString("Purple");

				/// <summary>
				/// Look up a localized string similar to Red. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Red => GetString("Red");

				/// <summary>
				/// Look up a localized string similar to RosyBrown. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string RosyBrown => GetString("RosyBrown");

				/// <summary>
				/// Look up a localized string similar to RoyalBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string RoyalBlue => GetString("RoyalBlue");

				/// <summary>
				/// Look up a localized string similar to SaddleBrown. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SaddleBrown => GetString("SaddleBrown");

				/// <summary>
				/// Look up a localized string similar to Salmon. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Salmon => GetString("Salmon");

				/// <summary>
				/// Look up a localized string similar to SandyBrown. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SandyBrown => GetString("SandyBrown");

				/// <summary>
				/// Look up a localized string similar to SeaGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SeaGreen => GetString("SeaGreen");

				/// <summary>
				/// Look up a localized string similar to SeaShell. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SeaShell => GetString("SeaShell");

				/// <summary>
				/// Look up a localized string similar to Sienna. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Sienna => GetString("Sienna");

				/// <summary>
				/// Look up a localized string similar to Silver. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Silver => GetString("Silver");

				/// <summary>
				/// Look up a localized string similar to SkyBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SkyBlue => GetString("SkyBlue");

				/// <summary>
				/// Look up a localized string similar to SlateBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SlateBlue => GetString("SlateBlue");

				/// <summary>
				/// Look up a localized string similar to SlateGray. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SlateGray => GetString("SlateGray");

				/// <summary>
				/// Look up a localized string similar to Snow. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Snow => GetString("Snow");

				/// <summary>
				/// Look up a localized string similar to SpringGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SpringGreen => GetString("SpringGreen");

				/// <summary>
				/// Look up a localized string similar to SteelBlue. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SteelBlue => GetString("SteelBlue");

				/// <summary>
				/// Look up a localized string similar to Tan. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Tan => GetString("Tan");

				/// <summary>
				/// Look up a localized string similar to Teal. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Teal => GetString("Teal");

				/// <summary>
				/// Look up a localized string similar to Thistle. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Thistle => GetString("Thistle");

				/// <summary>
				/// Look up a localized string similar to Tomato. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Tomato => GetString("Tomato");

				/// <summary>
				/// Look up a localized string similar to Turquoise. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Turquoise => GetString("Turquoise");

				/// <summary>
				/// Look up a localized string similar to Violet. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Violet => GetString("Violet");

				/// <summary>
				/// Look up a localized string similar to Wheat. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Wheat => GetString("Wheat");

				/// <summary>
				/// Look up a localized string similar to White. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string White => GetString("White");

				/// <summary>
				/// Look up a localized string similar to WhiteSmoke. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string WhiteSmoke => GetString("WhiteSmoke");

				/// <summary>
				/// Look up a localized string similar to Yellow. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Yellow => GetString("Yellow");

				/// <summary>
				/// Look up a localized string similar to YellowGreen. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string YellowGreen => GetString("YellowGreen");

				/// <summary>
				/// The resource key is "Colors.WebColors." plus the property name, for example
				/// "Colors.WebColors.AliceBlue". The default comes from the table above, and an
				/// absent key gives a null default.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Colors.WebColors." + key, (string)WebColorsLocalizedNames[key], UICulture);
			}
		}


		/// <summary>
		/// DesignStrings.Comments: 
		/// </summary>
		public static class Comments
		{
			/// <summary>
			/// The CommentDate entries with {0} take a count, for example "{0} hours ago" with 3
			/// gives "3 hours ago". Keep the placeholder in translations.
			/// </summary>
			private static readonly Hashtable DefaultStrings = new Hashtable
			{
				{ "AddComment", "Add Comment" },
				{ "EditComment", "Edit Comment" },
				{ "ReplyComment", "Reply To Comment" },
				{ "RemoveComment", "Delete Comment" },
				{ "RemoveAllComments", "Delete All Comments" },
				{ "CommentDateFewSecondsAgo", "A few seconds ago" },
				{ "CommentDateFewMinutesAgo", "A few minutes ago" },
				{ "CommentDateMinutesAgo", "{0} minutes ago" },
				{ "CommentDateHoursAgo", "{0} hours ago" },
				{ "CommentDateYesterday", "Yesterday" },
				{ "CommentDateDaysAgo", "{0} days ago" },
				{ "ReplyCommentToopTip", "Reply" },
			};

			/// <summary>
			/// The resource key is "Comments." plus the property name. A key absent from the table
			/// gives a null default.
			/// </summary>
			private static string GetString(string key) =>
				C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Comments." + key, (string)DefaultStrings[key], UICulture);

			/// <summary>
			/// Look up a localized string similar to Add Comment. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string AddComment { get { return GetString("AddComment"); } }

			/// <summary>
			/// Look up a localized string similar to Edit Comment. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string EditComment { get { return GetString("EditComment"); } }

			/// <summary>
			/// Look up a localized string similar to Reply To Comment. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ReplyComment { get { return GetString("ReplyComment"); } }

			/// <summary>
			/// Look up a localized string similar to Delete Comment. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string RemoveComment { get { return GetString("RemoveComment"); } }

			/// <summary>
			/// Look up a localized string similar to Delete All Comments. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string RemoveAllComments { get { return GetString("RemoveAllComments"); } }

			/// <summary>
			/// Look up a localized string similar to A few seconds ago. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string CommentDateFewSecondsAgo { get { return GetString("CommentDateFewSecondsAgo"); } }

			/// <summary>
			/// Look up a localized string similar to A few minutes ago. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string CommentDateFewMinutesAgo { get { return GetString("CommentDateFewMinutesAgo"); } }

			/// <summary>
			/// Look up a localized string similar to {0} minutes ago. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string CommentDateMinutesAgo { get { return GetString("CommentDateMinutesAgo"); } }

			/// <summary>
			/// Look up a localized string similar to {0} hours ago. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string CommentDateHoursAgo { get { return GetString("CommentDateHoursAgo"); } }

			/// <summary>
			/// Look up a localized string similar to Yesterday. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string CommentDateYesterday { get { return GetString("CommentDateYesterday"); } }

			/// <summary>
			/// Look up a localized string similar to {0} days ago. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string CommentDateDaysAgo { get { return GetString("CommentDateDaysAgo"); } }

			/// <summary>
			/// Look up a localized string similar to Reply. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ReplyCommentToopTip { get { return GetString("ReplyCommentToopTip"); } }
		}


		/// <summary>
		/// DesignStrings.Dialogs: 
		/// </summary>
		public static class Dialogs
		{
			/// <summary>
			/// DesignStrings.Dialogs.Alignment: 
			/// </summary>
			public static class Alignment
			{
				/// <summary>
				/// These defaults are lowercase, unlike TextAlign, so the two groups are translated
				/// independently even where the words match.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Default", "default" },
					{ "Top", "top" },
					{ "Middle", "middle" },
					{ "Bottom", "bottom" },
					{ "Left", "left" },
					{ "Center", "center" },
					{ "Right", "right" },
				};

				/// <summary>
				/// The resource key is "Dialogs.Alignment." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.Alignment." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to default. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Default { get { return GetString("Default"); } }

				/// <summary>
				/// Look up a localized string similar to top. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Top { get { return GetString("Top"); } }

				/// <summary>
				/// Look up a localized string similar to middle. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Middle { get { return GetString("Middle"); } }

				/// <summary>
				/// Look up a localized string similar to bottom. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Bottom { get { return GetString("Bottom"); } }

				/// <summary>
				/// Look up a localized string similar to left. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Left { get { return GetString("Left"); } }

				/// <summary>
				/// Look up a localized string similar to center. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Center { get { return GetString("Center"); } }

				/// <summary>
				/// Look up a localized string similar to right. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Right { get { return GetString("Right"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.AnchorDialogs: 
			/// </summary>
			public static class AnchorDialogs
			{
				/// <summary>
				/// This table has a single entry. The property name, the table key and the resource
				/// suffix must all stay equal.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "SelectionInDocument", "(Selection in document)" },
				};

				/// <summary>
				/// The resource key is "Dialogs.AnchorDialogs." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.AnchorDialogs." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to (Selection in document). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SelectionInDocument { get { return GetString("SelectionInDocument"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.BackgroundRepeat: 
			/// </summary>
			public static class BackgroundRepeat
			{
				/// <summary>
				/// The key "Both" maps to a longer English phrase, so the key is not the displayed
				/// text.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Both", "Horizontally and vertically" },
					{ "Horizontally", "Horizontally" },
					{ "Vertically", "Vertically" },
					{ "NoRepeat", "No repeat" },
				};

				/// <summary>
				/// The resource key is "Dialogs.BackgroundRepeat." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.BackgroundRepeat." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Horizontally and vertically. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Both { get { return GetString("Both"); } }

				/// <summary>
				/// Look up a localized string similar to Horizontally. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Horizontally { get { return GetString("Horizontally"); } }

				/// <summary>
				/// Look up a localized string similar to Vertically. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Vertically { get { return GetString("Vertically"); } }

				/// <summary>
				/// Look up a localized string similar to No repeat. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string NoRepeat { get { return GetString("NoRepeat"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.BorderStyle: 
			/// </summary>
			public static class BorderStyle
			{
				/// <summary>
				/// These are the display names of border styles, and the keys match the property
				/// names below.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "None", "None" },
					{ "Dashed", "Dashed" },
					{ "Dotted", "Dotted" },
					{ "Double", "Double" },
					{ "Groove", "Groove" },
					{ "Hidden", "Hidden" },
					{ "Inset", "Inset" },
					{ "Outset", "Outset" },
					{ "Ridge", "Ridge" },
					{ "Solid", "Solid" },
				};

				/// <summary>
				/// The resource key is "Dialogs.BorderStyle." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.BorderStyle." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to None. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string None { get { return GetString("None"); } }

				/// <summary>
				/// Look up a localized string similar to Dashed. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Dashed { get { return GetString("Dashed"); } }

				/// <summary>
				/// Look up a localized string similar to Dotted. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Dotted { get { return GetString("Dotted"); } }

				/// <summary>
				/// Look up a localized string similar to Double. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Double { get { return GetString("Double"); } }

				/// <summary>
				/// Look up a localized string similar to Groove. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Groove { get { return GetString("Groove"); } }

				/// <summary>
				/// Look up a localized string similar to Hidden. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Hidden { get { return GetString("Hidden"); } }

				/// <summary>
				/// Look up a localized string similar to Inset. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Inset { get { return GetString("Inset"); } }

				/// <summary>
				/// Look up a localized string similar to Outset. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Outset { get { return GetString("Outset"); } }

				/// <summary>
				/// Look up a localized string similar to Ridge. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Ridge { get { return GetString("Ridge"); } }

				/// <summary>
				/// Look up a localized string similar to Solid. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Solid { get { return GetString("Solid"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.BorderWidth: 
			/// </summary>
			public static class BorderWidth
			{
				/// <summary>
				/// These are the display names for the three keyword border widths.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Thin", "Thin" },
					{ "Medium", "Medium" },
					{ "Thick", "Thick" },
				};

				/// <summary>
				/// The resource key is "Dialogs.BorderWidth." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.BorderWidth." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Thin. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Thin { get { return GetString("Thin"); } }

				/// <summary>
				/// Look up a localized string similar to Medium. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Medium { get { return GetString("Medium"); } }

				/// <summary>
				/// Look up a localized string similar to Thick. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Thick { get { return GetString("Thick"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.DownloadingFileForm: 
			/// </summary>
			public static class DownloadingFileForm
			{
				/// <summary>
				/// '&amp;' marks the Windows Forms mnemonic letter, so "&amp;Close" shows as Close
				/// with C as the access key. Translations should keep one '&amp;'.
				/// StatusFinishedWithError takes the error text as {0}.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Text", "Downloading File" },
					{ "StatusCaption", "Status:" },
					{ "StatusInProgress", "Downloading..." },
					{ "StatusSuccessfullyCompleted", "Download complete." },
					{ "StatusFinishedWithError", "Error: '{0}'." },
					{ "CloseButton", "&Close" },
					{ "CancelButton", "&Cancel" },
				};

				/// <summary>
				/// The resource key is "Dialogs.DownloadingFileForm." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.DownloadingFileForm." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Downloading File. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Text { get { return GetString("Text"); } }

				/// <summary>
				/// Look up a localized string similar to Status:. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string StatusCaption { get { return GetString("StatusCaption"); } }

				/// <summary>
				/// Look up a localized string similar to Downloading.... 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string StatusInProgress { get { return GetString("StatusInProgress"); } }

				/// <summary>
				/// Look up a localized string similar to Download complete.. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string StatusSuccessfullyCompleted { get { return GetString("StatusSuccessfullyCompleted"); } }

				/// <summary>
				/// Look up a localized string similar to Error: &apos;{0}&apos;.. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string StatusFinishedWithError { get { return GetString("StatusFinishedWithError"); } }

				/// <summary>
				/// Look up a localized string similar to &amp;Close. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string CloseButton { get { return GetString("CloseButton"); } }

				/// <summary>
				/// Look up a localized string similar to &amp;Cancel. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string CancelButton { get { return GetString("CancelButton"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.LineHeight: 
			/// </summary>
			public static class LineHeight
			{
				/// <summary>
				/// Normal here is separate from Spacing.Normal and ZIndex.Normal because the
				/// prefixes differ.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Normal", "Normal" },
				};

				/// <summary>
				/// The resource key is "Dialogs.LineHeight." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.LineHeight." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Normal. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Normal { get { return GetString("Normal"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.MeasurementUnits: 
			/// </summary>
			public static class MeasurementUnits
			{
				/// <summary>
				/// Each default pairs a unit name with its abbreviation in parentheses, for example
				/// "Pixels (px)".
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Centimeters", "Centimeters (cm)" },
					{ "Ems", "Ems (em)" },
					{ "Inches", "Inches (in)" },
					{ "Millimeters", "Millimeters (mm)" },
					{ "Percentage", "Percent (%)" },
					{ "Picas", "Picas (pc)" },
					{ "Pixels", "Pixels (px)" },
					{ "Points", "Points (pt)" },
					{ "XHeight", "X-Height (ex)" },
				};

				/// <summary>
				/// The resource key is "Dialogs.MeasurementUnits." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.MeasurementUnits." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Centimeters (cm). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Centimeters { get { return GetString("Centimeters"); } }

				/// <summary>
				/// Look up a localized string similar to Ems (em). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Ems { get { return GetString("Ems"); } }

				/// <summary>
				/// Look up a localized string similar to Inches (in). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Inches { get { return GetString("Inches"); } }

				/// <summary>
				/// Look up a localized string similar to Millimeters (mm). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Millimeters { get { return GetString("Millimeters"); } }

				/// <summary>
				/// Look up a localized string similar to Percent (%). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Percentage { get { return GetString("Percentage"); } }

				/// <summary>
				/// Look up a localized string similar to Picas (pc). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Picas { get { return GetString("Picas"); } }

				/// <summary>
				/// Look up a localized string similar to Pixels (px). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Pixels { get { return GetString("Pixels"); } }

				/// <summary>
				/// Look up a localized string similar to Points (pt). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Points { get { return GetString("Points"); } }

				/// <summary>
				/// Look up a localized string similar to X-Height (ex). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string XHeight { get { return GetString("XHeight"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.OpenFileDialog: 
			/// </summary>
			public static class OpenFileDialog
			{
				/// <summary>
				/// These are the titles and tooltip texts for file selection.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "SelectFileTitle", "Select File" },
					{ "SelectImageFileTitle", "Select Image File" },
					{ "BrowseTooltip", "Browse..." },
				};

				/// <summary>
				/// The resource key is "Dialogs.OpenFileDialog." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.OpenFileDialog." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Select File. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SelectFileTitle { get { return GetString("SelectFileTitle"); } }

				/// <summary>
				/// Look up a localized string similar to Select Image File. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SelectImageFileTitle { get { return GetString("SelectImageFileTitle"); } }

				/// <summary>
				/// Look up a localized string similar to Browse.... 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string BrowseTooltip { get { return GetString("BrowseTooltip"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.Position: 
			/// </summary>
			public static class Position
			{
				/// <summary>
				/// These are the display names of positioning modes.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Auto", "Auto" },
					{ "Absolute", "Absolute" },
					{ "Fixed", "Fixed" },
					{ "Relative", "Relative" },
					{ "Static", "Static" },
				};

				/// <summary>
				/// The resource key is "Dialogs.Position." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.Position." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Auto. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Auto { get { return GetString("Auto"); } }

				/// <summary>
				/// Look up a localized string similar to Absolute. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Absolute { get { return GetString("Absolute"); } }

				/// <summary>
				/// Look up a localized string similar to Fixed. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Fixed { get { return GetString("Fixed"); } }

				/// <summary>
				/// Look up a localized string similar to Relative. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Relative { get { return GetString("Relative"); } }

				/// <summary>
				/// Look up a localized string similar to Static. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Static { get { return GetString("Static"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.Preview: 
			/// </summary>
			public static class Preview
			{
				/// <summary>
				/// These are sample texts for previews. ParagraphText ends with a space, which lets
				/// repeated copies run together as sentences.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "ParagraphText", "The quick brown fox jumps over the lazy dog. " },
					{ "Text", "AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz" },
				};

				/// <summary>
				/// The resource key is "Dialogs.Preview." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.Preview." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to The quick brown fox jumps over the lazy dog. . 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ParagraphText { get { return GetString("ParagraphText"); } }

				/// <summary>
				/// Look up a localized string similar to AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Text { get { return GetString("Text"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.SizeFormat: 
			/// </summary>
			public static class SizeFormat
			{
				/// <summary>
				/// These are lowercase unit words for size entry.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Percent", "percent" },
					{ "Pixels", "pixels" },
				};

				/// <summary>
				/// The resource key is "Dialogs.SizeFormat." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.SizeFormat." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to percent. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Percent { get { return GetString("Percent"); } }

				/// <summary>
				/// Look up a localized string similar to pixels. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Pixels { get { return GetString("Pixels"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.Spacing: 
			/// </summary>
			public static class Spacing
			{
				/// <summary>
				/// This table holds a single Normal entry for spacing.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Normal", "Normal" },
				};

				/// <summary>
				/// The resource key is "Dialogs.Spacing." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.Spacing." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Normal. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Normal { get { return GetString("Normal"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.StyleInheritance: 
			/// </summary>
			public static class StyleInheritance
			{
				/// <summary>
				/// Each default carries its own hint in parentheses describing the click behaviour.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Inherited", "Inherited (You can override inherited value by changing the value here)" },
					{ "Overridden", "Overridden (Click to inherit from base class)" },
					{ "Specified", "Specified (Click to set default value)" },
				};

				/// <summary>
				/// The resource key is "Dialogs.StyleInheritance." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.StyleInheritance." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Inherited (You can override inherited value by changing the value here). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Inherited { get { return GetString("Inherited"); } }

				/// <summary>
				/// Look up a localized string similar to Overridden (Click to inherit from base class). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Overridden { get { return GetString("Overridden"); } }

				/// <summary>
				/// Look up a localized string similar to Specified (Click to set default value). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Specified { get { return GetString("Specified"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.TextAlign: 
			/// </summary>
			public static class TextAlign
			{
				/// <summary>
				/// These are capitalized, unlike Alignment.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Center", "Center" },
					{ "Justify", "Justify" },
					{ "Right", "Right" },
					{ "Left", "Left" },
				};

				/// <summary>
				/// The resource key is "Dialogs.TextAlign." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.TextAlign." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Center. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Center { get { return GetString("Center"); } }

				/// <summary>
				/// Look up a localized string similar to Justify. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Justify { get { return GetString("Justify"); } }

				/// <summary>
				/// Look up a localized string similar to Right. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Right { get { return GetString("Right"); } }

				/// <summary>
				/// Look up a localized string similar to Left. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Left { get { return GetString("Left"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.TextTransform: 
			/// </summary>
			public static class TextTransform
			{
				/// <summary>
				/// These are the display names for text case transforms.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "None", "None" },
					{ "Capitalize", "Capitalize" },
					{ "Lowercase", "Lowercase" },
					{ "Uppercase", "Uppercase" },
				};

				/// <summary>
				/// The resource key is "Dialogs.TextTransform." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.TextTransform." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to None. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string None { get { return GetString("None"); } }

				/// <summary>
				/// Look up a localized string similar to Capitalize. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Capitalize { get { return GetString("Capitalize"); } }

				/// <summary>
				/// Look up a localized string similar to Lowercase. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Lowercase { get { return GetString("Lowercase"); } }

				/// <summary>
				/// Look up a localized string similar to Uppercase. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Uppercase { get { return GetString("Uppercase"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.WindowTarget: 
			/// </summary>
			public static class WindowTarget
			{
				/// <summary>
				/// These are the display names of link target choices.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Default", "Default (none)" },
					{ "NewWindow", "New window" },
					{ "ParentFrame", "Parent frame" },
					{ "SameFrame", "Same frame" },
					{ "WholePage", "Whole page" },
				};

				/// <summary>
				/// The resource key is "Dialogs.WindowTarget." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.WindowTarget." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Default (none). 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Default { get { return GetString("Default"); } }

				/// <summary>
				/// Look up a localized string similar to New window. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string NewWindow { get { return GetString("NewWindow"); } }

				/// <summary>
				/// Look up a localized string similar to Parent frame. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string ParentFrame { get { return GetString("ParentFrame"); } }

				/// <summary>
				/// Look up a localized string similar to Same frame. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string SameFrame { get { return GetString("SameFrame"); } }

				/// <summary>
				/// Look up a localized string similar to Whole page. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string WholePage { get { return GetString("WholePage"); } }
			}


			/// <summary>
			/// DesignStrings.Dialogs.ZIndex: 
			/// </summary>
			public static class ZIndex
			{
				/// <summary>
				/// This table holds a single Normal entry for stacking order.
				/// </summary>
				private static readonly Hashtable DefaultStrings = new Hashtable
				{
					{ "Normal", "Normal" },
				};

				/// <summary>
				/// The resource key is "Dialogs.ZIndex." plus the property name.
				/// </summary>
				private static string GetString(string key) =>
					C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Dialogs.ZIndex." + key, (string)DefaultStrings[key], UICulture);

				/// <summary>
				/// Look up a localized string similar to Normal. 
				/// </summary>
				[EndUserLocalizeOptions]
				public static string Normal { get { return GetString("Normal"); } }
			}
		}


		/// <summary>
		/// DesignStrings.FileFilters: 
		/// </summary>
		public static class FileFilters
		{
			/// <summary>
			/// Each value is a file-dialog filter made of description|pattern pairs separated by
			/// '|'. A translation may change only the description parts, and it must keep an even
			/// number of segments, or a dialog using it as a Filter will reject it.
			/// </summary>
			private static readonly Hashtable DefaultStrings = new Hashtable
			{
				{ "AllFiles", "All files (*.*)|*.*" },
				{ "DocumentFiles", "XHtml files (*.htm;*.html)|*.htm;*.html|RTF files (*.rtf)|*.rtf|All files (*.*)|*.*" },
				{ "ImageFiles", "All Image Files (*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.wmf;*.emf)|*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.wmf;*.emf|CompuServ Graphics Interchange (*.gif)|*.gif|JPEG Compliant (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics (*.png)|*.png|Windows Bitmap (*.bmp)|*.bmp|Windows Meta File (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*" },
				{ "FlashMovieFiles", "Flash files (*.swf)|*.swf|All files (*.*)|*.*" },
			};

			/// <summary>
			/// The resource key is "FileFilters." plus the property name. The default is the
			/// English filter from the table above.
			/// </summary>
			private static string GetString(string key) =>
				C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "FileFilters." + key, (string)DefaultStrings[key], UICulture);

			/// <summary>
			/// Look up a localized string similar to All files (*.*)|*.*. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string AllFiles { get { return GetString("AllFiles"); } }

			/// <summary>
			/// Look up a localized string similar to Flash files (*.swf)|*.swf|All files (*.*)|*.*. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string FlashMovieFiles { get { return GetString("FlashMovieFiles"); } }

			/// <summary>
			/// Look up a localized string similar to XHtml files (*.htm;*.html)|*.htm;*.html|RTF files (*.rtf)|*.rtf|All files (*.*)|*.*. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string DocumentFiles { get { return GetString("DocumentFiles"); } }

			/// <summary>
			/// Look up a localized string similar to All Image Files (*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.wmf;*.emf)|*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.wmf;*.emf|CompuServ Graphics Interchange (*.gif)|*.gif|JPEG Compliant (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics (*.png)|*.png|Windows Bitmap (*.bmp)|*.bmp|Windows Meta File (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ImageFiles { get { return GetString("ImageFiles"); } }
		}


		/// <summary>
		/// DesignStrings.Messages: 
		/// </summary>
		public static class Messages
		{
			/// <summary>
			/// Several messages contain a {0} placeholder. A translation should keep it, so text
			/// that a caller formats still receives its argument. The ErrorPage entries are markup
			/// fragments, and a translation should keep their tags balanced.
			/// </summary>
			private static readonly Hashtable DefaultStrings = new Hashtable
			{
				{ "PromptsToSaveChanges", "Do you want to save the changes before closing this document?" },
				{ "PromptsToSaveChangesWithValidationErrors", "Document contains validation errors. Do you want to fix the errors automatically and save the document?\n* Press 'Yes' to fix the errors and save the document.\n* Press 'No' to save the document without fixing the errors.\n* Press 'Cancel' to cancel saving the document." },
				{ "ExternalMediaSource", "It is recommended to store media files in the dedicated folder inside your project folder. Do you want to copy '{0}' to that folder?" },
				{ "ReplaceAllComplete", "Finished searching the document. {0} occurence(s) replaced." },
				{ "SearchComplete", "Finished searching the document." },
				{ "MissingTable", "No table is selected." },
				{ "MissingTableCell", "No table cell is selected." },
				{ "MissingTableRow", "No table row is selected." },
				{ "ErrorValidatingDocument", "Cannot load or validate XML document because of the following errors: \n{0}\n Press OK to fix errors automatically." },
				{ "ErrorNestedTransaction", "Nested transactions are not allowed." },
				{ "ErrorNestingTransaction", "Nested transactions are not allowed." },
				{ "InvalidBookmarkName", "Invalid bookmark name. Only letters, digits, '.', '-', '_' and ':' are allowed." },
				{ "BookmarkExists", "There is already another bookmark with that name." },
				{ "BookmarkExistsValidationError", "Bookmark with name '{0}' already exists in the document." },
				{ "ErrorPageOnDesign", "<p><strong>Invalid XHTML found, with the following errors:</strong></p><p>{0}</p><p>You can revert to the previous state by pressing Ctrl-Z (Undo) in Design mode.</p>" },
				{ "ErrorPageOnOpen", "<p><strong>Invalid XHTML found on loading the document, with the following errors:</strong></p><p>{0}</p>" },
				{ "FileNotFound", "File not found" },
				{ "WrongXmlAttribute", "Attribute '{0}' in an element in the document tree cannot be added, changed or removed." },
				{ "WrongXmlElement", "Element '{0}' cannot be added, changed or removed" },
				{ "CustomElementAlreadyExists", "Custom element '{0}' already exists, cannot be added more than once." },
				{ "CustomElementBadName", "Custom element name '{0}' must begin with a letter or underscore, and can contain only letters, digits, and underscores." },
				{ "CustomElementExistsAsStansardElement", "Element '{0}' is a standard XHTML element and cannot be added as a custom element." },
			};

			/// <summary>
			/// The resource key is "Messages." plus the property name, for example
			/// "Messages.FileNotFound".
			/// </summary>
			private static string GetString(string key) =>
				C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Messages." + key, (string)DefaultStrings[key], UICulture);

			/// <summary>
			/// Look up a localized string similar to There is already another bookmark with that name.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string BookmarkExists { get { return GetString("BookmarkExists"); } }

			/// <summary>
			/// Look up a localized string similar to Bookmark with name &apos;{0}&apos; already exists in the document.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string BookmarkExistsValidationError { get { return GetString("BookmarkExistsValidationError"); } }

			/// <summary>
			/// Look up a localized string similar to Cannot load or validate XML document because of the following errors: 
			///{0}
			/// Press OK to fix errors automatically.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ErrorValidatingDocument { get { return GetString("ErrorValidatingDocument"); } }

			/// <summary>
			/// Look up a localized string similar to Nested transactions are not allowed.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ErrorNestingTransaction { get { return GetString("ErrorNestingTransaction"); } }

			/// <summary>
			/// Look up a localized string similar to It is recommended to store media files in the dedicated folder inside your project folder. Do you want to copy &apos;{0}&apos; to that folder?. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ExternalMediaSource { get { return GetString("ExternalMediaSource"); } }

			/// <summary>
			/// Look up a localized string similar to Invalid bookmark name. Only letters, digits, &apos;.&apos;, &apos;-&apos;, &apos;_&apos; and &apos;:&apos; are allowed.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string InvalidBookmarkName { get { return GetString("InvalidBookmarkName"); } }

			/// <summary>
			/// Look up a localized string similar to No table is selected.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string MissingTable { get { return GetString("MissingTable"); } }

			/// <summary>
			/// Look up a localized string similar to No table cell is selected.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string MissingTableCell { get { return GetString("MissingTableCell"); } }

			/// <summary>
			/// Look up a localized string similar to No table row is selected.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string MissingTableRow { get { return GetString("MissingTableRow"); } }

			/// <summary>
			/// Look up a localized string similar to Do you want to save the changes before closing this document?. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string PromptsToSaveChanges { get { return GetString("PromptsToSaveChanges"); } }

			/// <summary>
			/// Look up a localized string similar to Document contains validation errors. Do you want to fix the errors automatically and save the document?
			///* Press &apos;Yes&apos; to fix the errors and save the document.
			///* Press &apos;No&apos; to save the document without fixing the errors.
			///* Press &apos;Cancel&apos; to cancel saving the document.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string PromptsToSaveChangesWithValidationErrors { get { return GetString("PromptsToSaveChangesWithValidationErrors"); } }

			/// <summary>
			/// Look up a localized string similar to Finished searching the document. {0} occurence(s) replaced.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ReplaceAllComplete { get { return GetString("ReplaceAllComplete"); } }

			/// <summary>
			/// Look up a localized string similar to Finished searching the document.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string SearchComplete { get { return GetString("SearchComplete"); } }

			/// <summary>
			/// Look up a localized string similar to <p><strong>Invalid XHTML found, with the following errors:</strong></p><p>{0}</p><p>You can revert to the previous state by pressing Ctrl-Z (Undo) in Design mode.</p>. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ErrorPageOnDesign { get { return GetString("ErrorPageOnDesign"); } }

			/// <summary>
			/// Look up a localized string similar to <p><strong>Invalid XHTML found on loading the document, with the following errors:</strong></p><p>{0}</p>. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ErrorPageOnOpen { get { return GetString("ErrorPageOnOpen"); } }

			/// <summary>
			/// Look up a localized string similar to File not found. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string FileNotFound { get { return GetString("FileNotFound"); } }

			/// <summary>
			/// Look up a localized string similar to Attribute &apos;{0}&apos; in an element in the document tree cannot be added, changed or removed.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string WrongXmlAttribute { get { return GetString("WrongXmlAttribute"); } }

			/// <summary>
			/// Look up a localized string similar to Element &apos;{0}&apos; cannot be added, changed or removed. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string WrongXmlElement { get { return GetString("WrongXmlElement"); } }

			/// <summary>
			/// Look up a localized string similar to Custom element &apos;{0}&apos; already exists, cannot be added more than once.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string CustomElementAlreadyExists { get { return GetString("CustomElementAlreadyExists"); } }

			/// <summary>
			/// Look up a localized string similar to Custom element name &apos;{0}&apos; must begin with a letter or underscore, and can contain only letters, digits, and underscores.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string CustomElementBadName { get { return GetString("CustomElementBadName"); } }

			/// <summary>
			/// Look up a localized string similar to Element &apos;{0}&apos; is a standard XHTML element and cannot be added as a custom element.. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string CustomElementExistsAsStansardElement { get { return GetString("CustomElementExistsAsStansardElement"); } }
		}


		/// <summary>
		/// DesignStrings.Transactions: 
		/// </summary>
		public static class Transactions
		{
			/// <summary>
			/// CommonActionTemplate joins two parts, for example "{0} {1}" with "Insert" and "node"
			/// gives "Insert node". A translation may reorder the placeholders but should keep
			/// both. AddComment and its neighbours repeat texts from Comments, but they sit under
			/// the "Transactions." prefix, so they are translated separately.
			/// </summary>
			private static readonly Hashtable DefaultStrings = new Hashtable
			{
				{ "DefaultName", "Edit document" },
				{ "Typing", "Typing" },
				{ "Cut", "Cut" },
				{ "Paste", "Paste" },
				{ "Drop", "Drop" },
				{ "Attribute", "attribute" },
				{ "ApplyFormatting", "Apply formatting" },
				{ "ApplyStyle", "Apply style" },
				{ "Change", "Change" },
				{ "ChangeItem", "Change item" },
				{ "CommonActionTemplate", "{0} {1}" },
				{ "DecreaseIndent", "Decrease Indent" },
				{ "DeleteTableCellsRangeContent", "Delete table cell range content" },
				{ "EmptyAction", "Empty action" },
				{ "FixSource", "Fix source code" },
				{ "FlashMovieResize", "Flash Movie resize" },
				{ "IncreaseIndent", "Increase Indent" },
				{ "Insert", "Insert" },
				{ "NewItem", "Insert item" },
				{ "Node", "node" },
				{ "Remove", "Remove" },
				{ "RemoveDeletedBookmarks", "Remove deleted bookmarks" },
				{ "RemoveFormatting", "Remove formatting" },
				{ "RemoveStyle", "Remove style" },
				{ "SetAttribute", "Set attribute" },
				{ "SetRangeText", "Set text" },
				{ "SetDocumentText", "Set document text" },
				{ "SourceModeChanges", "Source mode changes" },
				{ "TableColumnResize", "Table column resize" },
				{ "TableResize", "Table resize" },
				{ "PictureResize", "Picture resize" },
				{ "WriteXML", "Write XML" },
				{ "AddComment", "Add Comment" },
				{ "ReplyComment", "Reply to Comment" },
				{ "RemoveComment", "Remove Comment" },
				{ "RemoveComments", "Remove Comments" },
			};

			/// <summary>
			/// The resource key is "Transactions." plus the property name. The default comes from
			/// the table above.
			/// </summary>
			private static string GetString(string key) =>
				C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Transactions." + key, (string)DefaultStrings[key], UICulture);

			/// <summary>
			/// Look up a localized string similar to Edit document. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string DefaultName { get { return GetString("DefaultName"); } }

			/// <summary>
			/// Look up a localized string similar to Typing. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string Typing { get { return GetString("Typing"); } }

			/// <summary>
			/// Look up a localized string similar to Cut. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string Cut { get { return GetString("Cut"); } }

			/// <summary>
			/// Look up a localized string similar to Paste. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string Paste { get { return GetString("Paste"); } }

			/// <summary>
			/// Look up a localized string similar to Drop. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string Drop { get { return GetString("Drop"); } }

			/// <summary>
			/// Look up a localized string similar to attribute. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string Attribute { get { return GetString("Attribute"); } }

			/// <summary>
			/// Look up a localized string similar to Apply formatting. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ApplyFormatting { get { return GetString("ApplyFormatting"); } }

			/// <summary>
			/// Look up a localized string similar to Apply style. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ApplyStyle { get { return GetString("ApplyStyle"); } }

			/// <summary>
			/// Look up a localized string similar to Change. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string Change { get { return GetString("Change"); } }

			/// <summary>
			/// Look up a localized string similar to Change item. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ChangeItem { get { return GetString("ChangeItem"); } }

			/// <summary>
			/// Look up a localized string similar to {0} {1}. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string CommonActionTemplate { get { return GetString("CommonActionTemplate"); } }

			/// <summary>
			/// Look up a localized string similar to Decrease Indent. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string DecreaseIndent { get { return GetString("DecreaseIndent"); } }

			/// <summary>
			/// Look up a localized string similar to Delete table cell range content. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string DeleteTableCellsRangeContent { get { return GetString("DeleteTableCellsRangeContent"); } }

			/// <summary>
			/// Look up a localized string similar to Empty action. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string EmptyAction { get { return GetString("EmptyAction"); } }

			/// <summary>
			/// Look up a localized string similar to Fix source code. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string FixSource { get { return GetString("FixSource"); } }

			/// <summary>
			/// Look up a localized string similar to Flash Movie resize. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string FlashMovieResize { get { return GetString("FlashMovieResize"); } }

			/// <summary>
			/// Look up a localized string similar to Increase Indent. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string IncreaseIndent { get { return GetString("IncreaseIndent"); } }

			/// <summary>
			/// Look up a localized string similar to Insert. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string Insert { get { return GetString("Insert"); } }

			/// <summary>
			/// Look up a localized string similar to Insert item. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string NewItem { get { return GetString("NewItem"); } }

			/// <summary>
			/// Look up a localized string similar to node. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string Node { get { return GetString("Node"); } }

			/// <summary>
			/// Look up a localized string similar to Remove. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string Remove { get { return GetString("Remove"); } }

			/// <summary>
			/// Look up a localized string similar to Remove deleted bookmarks. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string RemoveDeletedBookmarks { get { return GetString("RemoveDeletedBookmarks"); } }

			/// <summary>
			/// Look up a localized string similar to Remove formatting. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string RemoveFormatting { get { return GetString("RemoveFormatting"); } }

			/// <summary>
			/// Look up a localized string similar to Remove style. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string RemoveStyle { get { return GetString("RemoveStyle"); } }

			/// <summary>
			/// Look up a localized string similar to Set attribute. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string SetAttribute { get { return GetString("SetAttribute"); } }

			/// <summary>
			/// Look up a localized string similar to Set text. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string SetRangeText { get { return GetString("SetRangeText"); } }

			/// <summary>
			/// Look up a localized string similar to Set document text. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string SetDocumentText { get { return GetString("SetDocumentText"); } }

			/// <summary>
			/// Look up a localized string similar to Source mode changes. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string SourceModeChanges { get { return GetString("SourceModeChanges"); } }

			/// <summary>
			/// Look up a localized string similar to Table column resize. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string TableColumnResize { get { return GetString("TableColumnResize"); } }

			/// <summary>
			/// Look up a localized string similar to Table resize. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string TableResize { get { return GetString("TableResize"); } }

			/// <summary>
			/// Look up a localized string similar to Picture resize. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string PictureResize { get { return GetString("PictureResize"); } }

			/// <summary>
			/// Look up a localized string similar to Write XML. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string WriteXML { get { return GetString("WriteXML"); } }

			/// <summary>
			/// Look up a localized string similar to Add Comment. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string AddComment { get { return GetString("AddComment"); } }

			/// <summary>
			/// Look up a localized string similar to Reply to Comment. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ReplyComment { get { return GetString("ReplyComment"); } }

			/// <summary>
			/// Look up a localized string similar to Remove Comment. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string RemoveComment { get { return GetString("RemoveComment"); } }

			/// <summary>
			/// Look up a localized string similar to Remove Comments. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string RemoveComments { get { return GetString("RemoveComments"); } }
		}


		/// <summary>
		/// DesignStrings.Validation: 
		/// </summary>
		public static class Validation
		{
			/// <summary>
			/// These are the column captions of a validation error list.
			/// </summary>
			private static readonly Hashtable DefaultStrings = new Hashtable
			{
				{ "ValidateErrorColumn", "Column" },
				{ "ValidateErrorLine", "Line" },
				{ "ValidateErrorsDescription", "Error Description" },
			};

			/// <summary>
			/// The resource key is "Validation." plus the property name.
			/// </summary>
			private static string GetString(string key) =>
				C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), "Validation." + key, (string)DefaultStrings[key], UICulture);

			/// <summary>
			/// Look up a localized string similar to Column. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ValidateErrorColumn { get { return GetString("ValidateErrorColumn"); } }

			/// <summary>
			/// Look up a localized string similar to Line. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ValidateErrorLine { get { return GetString("ValidateErrorLine"); } }

			/// <summary>
			/// Look up a localized string similar to Error Description. 
			/// </summary>
			[EndUserLocalizeOptions]
			public static string ValidateErrorsDescription { get { return GetString("ValidateErrorsDescription"); } }
		}
	}
}
