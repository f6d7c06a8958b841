/*
 * Supplies the editor's user-visible texts, such as menu and toolbar captions, tooltips, dialog
 * choices, messages, undo names and color names, through nested static classes grouped by area.
 * Each class that holds texts keeps a Hashtable of built-in English defaults, filled once by its
 * static constructor. A public property hands a literal key to the class's private GetString,
 * which prefixes it with the class path, such as "ToolStrips.Style.", and asks
 * StringsManager.GetCustomString for that full key in the current UI culture, passing the table
 * entry as the default. Colors.GetLocalizedColorName tries the system-color key, then the
 * web-color key, and otherwise returns the name it was given.
 */
namespace C1.Win.NormeRel
{
    using C1.Win.Localization;
    
    
    /// <summary>
    ///Contains all resource strings.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class Strings
    {
        /// <summary>
        /// Static backing store for ResourceManager, shared by the whole process. It starts as null
        /// and changes only when the ResourceManager setter runs; no other code here reads or
        /// writes it.
        /// </summary>
        private static System.Resources.ResourceManager _resourceManager;
        
        /// <summary>
        /// Read/write access to _resourceManager with no validation: null can be assigned. Because
        /// the field is static, a new assignment replaces the manager for every later reader. The
        /// GetString helpers below do not take this manager as an argument; they identify their
        /// resources to StringsManager by typeof(Strings).
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                return _resourceManager;
            }
            // Stores the reference exactly as given. The manager object is shared with the caller,
            // not copied, so later changes the caller makes to it are visible through the getter.
            set
            {
                _resourceManager = value;
            }
        }
       
        /// <summary>
        /// Gets current UI culture.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture
        {
            // Read on every call and never cached, so each lookup uses the UI culture of the
            // calling thread at that moment. If a thread changes CurrentUICulture between two
            // reads of the same text property, the two reads can return different texts. Texts
            // read on a worker thread follow that thread's culture, not the culture of the UI
            // thread.
            get {
                return System.Globalization.CultureInfo.CurrentUICulture;
            }
        }
        
        /// <summary>
        /// Container for the two color-name groups and their shared helper. It has no table or
        /// GetString of its own. Its only public members are the nested SystemColors and WebColors
        /// classes, which keep separate tables and separate key prefixes.
        /// </summary>
        public static class Colors
        {
            /// <summary>
            /// Translates a color name that is known only at run time. It builds
            /// "Colors.SystemColors." + name and looks it up with a null default; if the answer is
            /// null, it tries "Colors.WebColors." + name the same way; if that is also null, it
            /// returns the input. Example: for "Red" the first lookup is Colors.SystemColors.Red;
            /// with no entry there, Colors.WebColors.Red decides the result. A name with no entry
            /// in either group, such as "Red2", comes back unchanged. The per-class _stringTable
            /// defaults are never consulted here.
            /// </summary>
            internal static string GetLocalizedColorName(string colorName)
            {
                // The system-color key is tried first, so a name with a custom string under both
                // prefixes gets the system-color text. Passing null as the default makes a missing
                // entry come back as null, which is the value the checks below test for.
                string res = StringsManager.GetCustomString(typeof(Strings), "Colors.SystemColors." + colorName, null, UICulture);
                // Runs only when the first lookup returned null. Only null counts as missing, so
                // an empty string found under the system-color key is kept and returned.
                if (res == null) res = StringsManager.GetCustomString(typeof(Strings), "Colors.WebColors." + colorName, null, UICulture);
                // Last fallback: the caller's own string. A null colorName concatenates to the
                // bare prefixes "Colors.SystemColors." and "Colors.WebColors."; if neither lookup
                // yields text, null is returned.
                if (res == null) return colorName;
                // Reached with whatever the lookups produced, including an empty string, since
                // only null triggers the fallbacks above.
                return res;
            }
            
            /// <summary>
            /// The 33 system color names, one public property each. Each key maps to itself as its
            /// default, so without a custom string a property such as ControlDark returns
            /// "ControlDark". Lookups use the prefix "Colors.SystemColors.", which is also the
            /// prefix GetLocalizedColorName tries first. A custom string for one of these keys
            /// therefore serves both the property and that helper. Inside Strings.Colors, the
            /// simple type name SystemColors resolves to this nested class, so
            /// System.Drawing.SystemColors has to be written in full there.
            /// </summary>
            public static class SystemColors
            {
                /// <summary>
                /// Maps each key to its built-in default. It is written only by the static
                /// constructor and afterwards only read by GetString, so once type initialization
                /// finishes it never changes.
                /// </summary>
                static System.Collections.Hashtable _stringTable;
                
                /// <summary>
                /// The runtime runs this once per process, before the first access to any
                /// SystemColors member, and other threads wait until it finishes. Hashtable.Add
                /// throws ArgumentException for a key that is already present. Thrown here, that
                /// becomes a TypeInitializationException, and every later use of the class fails. A
                /// line added to this list must therefore use a new key.
                /// </summary>
                static SystemColors()
                {
                    // The table is created before any Add. GetString cannot run until this
                    // constructor returns, so it never sees a partly filled table.
                    _stringTable = new System.Collections.Hashtable();
                    // The default text equals the key. ActiveBorder therefore returns
                    // "ActiveBorder" unless StringsManager holds a custom string for
                    // Colors.SystemColors.ActiveBorder.
                    _stringTable.Add("ActiveBorder", "ActiveBorder");
                    _stringTable.Add("ActiveCaption", "ActiveCaption");
                    _stringTable.Add("ActiveCaptionText", "ActiveCaptionText");
                    _stringTable.Add("AppWorkspace", "AppWorkspace");
                    _stringTable.Add("ButtonFace", "ButtonFace");
                    _stringTable.Add("ButtonHighlight", "ButtonHighlight");
                    _stringTable.Add("ButtonShadow", "ButtonShadow");
                    _stringTable.Add("Control", "Control");
                    _stringTable.Add("ControlDark", "ControlDark");
                    _stringTable.Add("ControlDarkDark", "ControlDarkDark");
                    _stringTable.Add("ControlLight", "ControlLight");
                    _stringTable.Add("ControlLightLight", "ControlLightLight");
                    _stringTable.Add("ControlText", "ControlText");
                    _stringTable.Add("Desktop", "Desktop");
                    _stringTable.Add("GradientActiveCaption", "GradientActiveCaption");
                    _stringTable.Add("GradientInactiveCaption", "GradientInactiveCaption");
                    _stringTable.Add("GrayText", "GrayText");
                    _stringTable.Add("Highlight", "Highlight");
                    _stringTable.Add("HighlightText", "HighlightText");
                    _stringTable.Add("HotTrack", "HotTrack");
                    _stringTable.Add("InactiveBorder", "InactiveBorder");
                    _stringTable.Add("InactiveCaption", "InactiveCaption");
                    _stringTable.Add("InactiveCaptionText", "InactiveCaptionText");
                    _stringTable.Add("Info", "Info");
                    _stringTable.Add("InfoText", "InfoText");
                    _stringTable.Add("Menu", "Menu");
                    _stringTable.Add("MenuBar", "MenuBar");
                    _stringTable.Add("MenuHighlight", "MenuHighlight");
                    _stringTable.Add("MenuText", "MenuText");
                    _stringTable.Add("ScrollBar", "ScrollBar");
                    _stringTable.Add("Window", "Window");
                    _stringTable.Add("WindowFrame", "WindowFrame");
                    _stringTable.Add("WindowText", "WindowText");
                }
                
                /// <summary>
                /// Builds the full key and takes the fallback text from the table. For example,
                /// "Highlight" becomes "Colors.SystemColors.Highlight" with the default
                /// "Highlight". Hashtable's indexer yields null for an absent key, and casting null
                /// to string succeeds, so an unknown key does not throw here; it is looked up with
                /// a null default. Key matching is case-sensitive, so "highlight" finds no default.
                /// The culture passed is read from UICulture on each call.
                /// </summary>
                static string GetString(string s)
                {
                    return StringsManager.GetCustomString(typeof(Strings), "Colors.SystemColors." + s, ((string)(_stringTable[s])), UICulture);
                }
                
                /// <summary>
                ///Color SystemColors.ActiveBorder
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ActiveBorder
                {
                    // Each getter in this class passes a literal equal to its own property name.
                    // The lookup follows the literal, not the property name, so renaming a
                    // property leaves its key unchanged unless the literal is edited as well.
                    get
                    {
                        return GetString("ActiveBorder");
                    }
                }
                /// <summary>
                ///Color SystemColors.ActiveCaption
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ActiveCaption
                {
                    get
                    {
                        return GetString("ActiveCaption");
                    }
                }
                /// <summary>
                ///Color SystemColors.ActiveCaptionText
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ActiveCaptionText
                {
                    get
                    {
                        return GetString("ActiveCaptionText");
                    }
                }
                /// <summary>
                ///Color SystemColors.AppWorkspace
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AppWorkspace
                {
                    get
                    {
                        return GetString("AppWorkspace");
                    }
                }
                /// <summary>
                ///Color SystemColors.ButtonFace
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ButtonFace
                {
                    get
                    {
                        return GetString("ButtonFace");
                    }
                }
                /// <summary>
                ///Color SystemColors.ButtonHighlight
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ButtonHighlight
                {
                    get
                    {
                        return GetString("ButtonHighlight");
                    }
                }
                /// <summary>
                ///Color SystemColors.ButtonShadow
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ButtonShadow
                {
                    get
                    {
                        return GetString("ButtonShadow");
                    }
                }
                /// <summary>
                ///Color SystemColors.Control
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Control
                {
                    get
                    {
                        // Looks up Colors.SystemColors.Control with the default "Control".
                        // GetLocalizedColorName("Control") asks for the same full key, so both
                        // paths return the same custom string when one exists.
                        return GetString("Control");
                    }
                }
                /// <summary>
                ///Color SystemColors.ControlDark
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ControlDark
                {
                    get
                    {
                        return GetString("ControlDark");
                    }
                }
                /// <summary>
                ///Color SystemColors.ControlDarkDark
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ControlDarkDark
                {
                    get
                    {
                        return GetString("ControlDarkDark");
                    }
                }
                /// <summary>
                ///Color SystemColors.ControlLight
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ControlLight
                {
                    get
                    {
                        return GetString("ControlLight");
                    }
                }
                /// <summary>
                ///Color SystemColors.ControlLightLight
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ControlLightLight
                {
                    get
                    {
                        return GetString("ControlLightLight");
                    }
                }
                /// <summary>
                ///Color SystemColors.ControlText
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ControlText
                {
                    get
                    {
                        return GetString("ControlText");
                    }
                }
                /// <summary>
                ///Color SystemColors.Desktop
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Desktop
                {
                    get
                    {
                        // Looks up Colors.SystemColors.Desktop. No WebColors key shares this name,
                        // so GetLocalizedColorName("Desktop") can only find it under the
                        // system-color prefix.
                        return GetString("Desktop");
                    }
                }
                /// <summary>
                ///Color SystemColors.GradientActiveCaption
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string GradientActiveCaption
                {
                    get
                    {
                        return GetString("GradientActiveCaption");
                    }
                }
                /// <summary>
                ///Color SystemColors.GradientInactiveCaption
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string GradientInactiveCaption
                {
                    get
                    {
                        return GetString("GradientInactiveCaption");
                    }
                }
                /// <summary>
                ///Color SystemColors.GrayText
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string GrayText
                {
                    get
                    {
                        return GetString("GrayText");
                    }
                }
                /// <summary>
                ///Color SystemColors.Highlight
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Highlight
                {
                    get
                    {
                        return GetString("Highlight");
                    }
                }
                /// <summary>
                ///Color SystemColors.HighlightText
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string HighlightText
                {
                    get
                    {
                        return GetString("HighlightText");
                    }
                }
                /// <summary>
                ///Color SystemColors.HotTrack
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string HotTrack
                {
                    get
                    {
                        return GetString("HotTrack");
                    }
                }
                /// <summary>
                ///Color SystemColors.InactiveBorder
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string InactiveBorder
                {
                    get
                    {
                        return GetString("InactiveBorder");
                    }
                }
                /// <summary>
                ///Color SystemColors.Info
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Info
                {
                    get
                    {
                        // Info and InfoText are separate keys with separate defaults; a custom
                        // string for one does not affect the other.
                        return GetString("Info");
                    }
                }
                /// <summary>
                ///Color SystemColors.InfoText
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string InfoText
                {
                    get
                    {
                        return GetString("InfoText");
                    }
                }
                /// <summary>
                ///Color SystemColors.Menu
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Menu
                {
                    get
                    {
                        return GetString("Menu");
                    }
                }
                /// <summary>
                ///Color SystemColors.MenuBar
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MenuBar
                {
                    get
                    {
                        return GetString("MenuBar");
                    }
                }
                /// <summary>
                ///Color SystemColors.MenuHighlight
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MenuHighlight
                {
                    get
                    {
                        return GetString("MenuHighlight");
                    }
                }
                /// <summary>
                ///Color SystemColors.MenuText
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MenuText
                {
                    get
                    {
                        return GetString("MenuText");
                    }
                }
                /// <summary>
                ///Color SystemColors.ScrollBar
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ScrollBar
                {
                    get
                    {
                        return GetString("ScrollBar");
                    }
                }
                /// <summary>
                ///Color SystemColors.Window
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Window
                {
                    get
                    {
                        return GetString("Window");
                    }
                }
                /// <summary>
                ///Color SystemColors.WindowFrame
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string WindowFrame
                {
                    get
                    {
                        return GetString("WindowFrame");
                    }
                }
                /// <summary>
                ///Color SystemColors.WindowText
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string WindowText
                {
                    get
                    {
                        // WindowText is the last key in this class's table. Adding a key after it
                        // needs both a new Add line and a matching property, or the property gets
                        // a null default.
                        return GetString("WindowText");
                    }
                }
            }
            
            /// <summary>
            /// The 141 named web colors, Transparent included, each defaulting to its own name and
            /// looked up under "Colors.WebColors.". GetLocalizedColorName reaches these keys only
            /// after the system-color key for the same name has returned null. Inside
            /// Strings.Colors, the simple type name WebColors means this class.
            /// </summary>
            public static class WebColors
            {
                /// <summary>
                /// Plays the same role as the SystemColors table: filled once, then only read. It
                /// is a separate field, so a key added there does not exist here, and the reverse.
                /// </summary>
                static System.Collections.Hashtable _stringTable;
                
                /// <summary>
                /// One-time initializer with the same duplicate-key rule as SystemColors. The 141
                /// keys are distinct; adding one already listed, such as a second "Aqua", would
                /// make Add throw and leave the class uninitialized.
                /// </summary>
                static WebColors()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // Transparent is added first, but Hashtable keeps no insertion order, so the
                    // order of these Adds has no effect on lookups.
                    _stringTable.Add("Transparent", "Transparent");
                    _stringTable.Add("AliceBlue", "AliceBlue");
                    _stringTable.Add("AntiqueWhite", "AntiqueWhite");
                    _stringTable.Add("Aqua", "Aqua");
                    _stringTable.Add("Aquamarine", "Aquamarine");
                    _stringTable.Add("Azure", "Azure");
                    _stringTable.Add("Beige", "Beige");
                    _stringTable.Add("Bisque", "Bisque");
                    _stringTable.Add("Black", "Black");
                    _stringTable.Add("BlanchedAlmond", "BlanchedAlmond");
                    _stringTable.Add("Blue", "Blue");
                    _stringTable.Add("BlueViolet", "BlueViolet");
                    _stringTable.Add("Brown", "Brown");
                    _stringTable.Add("BurlyWood", "BurlyWood");
                    _stringTable.Add("CadetBlue", "CadetBlue");
                    _stringTable.Add("Chartreuse", "Chartreuse");
                    _stringTable.Add("Chocolate", "Chocolate");
                    _stringTable.Add("Coral", "Coral");
                    _stringTable.Add("CornflowerBlue", "CornflowerBlue");
                    _stringTable.Add("Cornsilk", "Cornsilk");
                    _stringTable.Add("Crimson", "Crimson");
                    _stringTable.Add("Cyan", "Cyan");
                    _stringTable.Add("DarkBlue", "DarkBlue");
                    _stringTable.Add("DarkCyan", "DarkCyan");
                    _stringTable.Add("DarkGoldenrod", "DarkGoldenrod");
                    _stringTable.Add("DarkGray", "DarkGray");
                    _stringTable.Add("DarkGreen", "DarkGreen");
                    _stringTable.Add("DarkKhaki", "DarkKhaki");
                    _stringTable.Add("DarkMagenta", "DarkMagenta");
                    _stringTable.Add("DarkOliveGreen", "DarkOliveGreen");
                    _stringTable.Add("DarkOrange", "DarkOrange");
                    _stringTable.Add("DarkOrchid", "DarkOrchid");
                    _stringTable.Add("DarkRed", "DarkRed");
                    _stringTable.Add("DarkSalmon", "DarkSalmon");
                    _stringTable.Add("DarkSeaGreen", "DarkSeaGreen");
                    _stringTable.Add("DarkSlateBlue", "DarkSlateBlue");
                    _stringTable.Add("DarkSlateGray", "DarkSlateGray");
                    _stringTable.Add("DarkTurquoise", "DarkTurquoise");
                    _stringTable.Add("DarkViolet", "DarkViolet");
                    _stringTable.Add("DeepPink", "DeepPink");
                    _stringTable.Add("DeepSkyBlue", "DeepSkyBlue");
                    _stringTable.Add("DimGray", "DimGray");
                    _stringTable.Add("DodgerBlue", "DodgerBlue");
                    _stringTable.Add("Firebrick", "Firebrick");
                    _stringTable.Add("FloralWhite", "FloralWhite");
                    _stringTable.Add("ForestGreen", "ForestGreen");
                    _stringTable.Add("Fuchsia", "Fuchsia");
                    _stringTable.Add("Gainsboro", "Gainsboro");
                    _stringTable.Add("GhostWhite", "GhostWhite");
                    _stringTable.Add("Gold", "Gold");
                    _stringTable.Add("Goldenrod", "Goldenrod");
                    _stringTable.Add("Gray", "Gray");
                    _stringTable.Add("Green", "Green");
                    _stringTable.Add("GreenYellow", "GreenYellow");
                    _stringTable.Add("Honeydew", "Honeydew");
                    _stringTable.Add("HotPink", "HotPink");
                    _stringTable.Add("IndianRed", "IndianRed");
                    _stringTable.Add("Indigo", "Indigo");
                    _stringTable.Add("Ivory", "Ivory");
                    _stringTable.Add("Khaki", "Khaki");
                    _stringTable.Add("Lavender", "Lavender");
                    _stringTable.Add("LavenderBlush", "LavenderBlush");
                    _stringTable.Add("LawnGreen", "LawnGreen");
                    _stringTable.Add("LemonChiffon", "LemonChiffon");
                    _stringTable.Add("LightBlue", "LightBlue");
                    _stringTable.Add("LightCoral", "LightCoral");
                    _stringTable.Add("LightCyan", "LightCyan");
                    _stringTable.Add("LightGoldenrodYellow", "LightGoldenrodYellow");
                    _stringTable.Add("LightGray", "LightGray");
                    _stringTable.Add("LightGreen", "LightGreen");
                    _stringTable.Add("LightPink", "LightPink");
                    _stringTable.Add("LightSalmon", "LightSalmon");
                    _stringTable.Add("LightSeaGreen", "LightSeaGreen");
                    _stringTable.Add("LightSkyBlue", "LightSkyBlue");
                    _stringTable.Add("LightSlateGray", "LightSlateGray");
                    _stringTable.Add("LightSteelBlue", "LightSteelBlue");
                    _stringTable.Add("LightYellow", "LightYellow");
                    _stringTable.Add("Lime", "Lime");
                    _stringTable.Add("LimeGreen", "LimeGreen");
                    _stringTable.Add("Linen", "Linen");
                    _stringTable.Add("Magenta", "Magenta");
                    _stringTable.Add("Maroon", "Maroon");
                    _stringTable.Add("MediumAquamarine", "MediumAquamarine");
                    _stringTable.Add("MediumBlue", "MediumBlue");
                    _stringTable.Add("MediumOrchid", "MediumOrchid");
                    _stringTable.Add("MediumPurple", "MediumPurple");
                    _stringTable.Add("MediumSeaGreen", "MediumSeaGreen");
                    _stringTable.Add("MediumSlateBlue", "MediumSlateBlue");
                    _stringTable.Add("MediumSpringGreen", "MediumSpringGreen");
                    _stringTable.Add("MediumTurquoise", "MediumTurquoise");
                    _stringTable.Add("MediumVioletRed", "MediumVioletRed");
                    _stringTable.Add("MidnightBlue", "MidnightBlue");
                    _stringTable.Add("MintCream", "MintCream");
                    _stringTable.Add("MistyRose", "MistyRose");
                    _stringTable.Add("Moccasin", "Moccasin");
                    _stringTable.Add("NavajoWhite", "NavajoWhite");
                    _stringTable.Add("Navy", "Navy");
                    _stringTable.Add("OldLace", "OldLace");
                    _stringTable.Add("Olive", "Olive");
                    _stringTable.Add("OliveDrab", "OliveDrab");
                    _stringTable.Add("Orange", "Orange");
                    _stringTable.Add("OrangeRed", "OrangeRed");
                    _stringTable.Add("Orchid", "Orchid");
                    _stringTable.Add("PaleGoldenrod", "PaleGoldenrod");
                    _stringTable.Add("PaleGreen", "PaleGreen");
                    _stringTable.Add("PaleTurquoise", "PaleTurquoise");
                    _stringTable.Add("PaleVioletRed", "PaleVioletRed");
                    _stringTable.Add("PapayaWhip", "PapayaWhip");
                    _stringTable.Add("PeachPuff", "PeachPuff");
                    _stringTable.Add("Peru", "Peru");
                    _stringTable.Add("Pink", "Pink");
                    _stringTable.Add("Plum", "Plum");
                    _stringTable.Add("PowderBlue", "PowderBlue");
                    _stringTable.Add("Purple", "Purple");
                    _stringTable.Add("Red", "Red");
                    _stringTable.Add("RosyBrown", "RosyBrown");
                    _stringTable.Add("RoyalBlue", "RoyalBlue");
                    _stringTable.Add("SaddleBrown", "SaddleBrown");
                    _stringTable.Add("Salmon", "Salmon");
                    _stringTable.Add("SandyBrown", "SandyBrown");
                    _stringTable.Add("SeaGreen", "SeaGreen");
                    _stringTable.Add("SeaShell", "SeaShell");
                    _stringTable.Add("Sienna", "Sienna");
                    _stringTable.Add("Silver", "Silver");
                    _stringTable.Add("SkyBlue", "SkyBlue");
                    _stringTable.Add("SlateBlue", "SlateBlue");
                    _stringTable.Add("SlateGray", "SlateGray");
                    _stringTable.Add("Snow", "Snow");
                    _stringTable.Add("SpringGreen", "SpringGreen");
                    _stringTable.Add("SteelBlue", "SteelBlue");
                    _stringTable.Add("Tan", "Tan");
                    _stringTable.Add("Teal", "Teal");
                    _stringTable.Add("Thistle", "Thistle");
                    _stringTable.Add("Tomato", "Tomato");
                    _stringTable.Add("Turquoise", "Turquoise");
                    _stringTable.Add("Violet", "Violet");
                    _stringTable.Add("Wheat", "Wheat");
                    _stringTable.Add("White", "White");
                    _stringTable.Add("WhiteSmoke", "WhiteSmoke");
                    _stringTable.Add("Yellow", "Yellow");
                    _stringTable.Add("YellowGreen", "YellowGreen");
                }

                /// <summary>
                /// Same lookup as the system-color GetString, but with the prefix
                /// "Colors.WebColors.". "AliceBlue" is fetched as Colors.WebColors.AliceBlue with
                /// the default "AliceBlue", and an absent key gets a null default.
                /// </summary>
                static string GetString(string s)
                {
                    return StringsManager.GetCustomString(typeof(Strings), "Colors.WebColors." + s, ((string)(_stringTable[s])), UICulture);
                }


                /// <summary>
                ///Color Color.Transparent
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Transparent
                {
                    // As in SystemColors, each getter here passes its own name as the key;
                    // Transparent resolves Colors.WebColors.Transparent.
                    get {
                        return GetString("Transparent");
                    }
                }
                /// <summary>
                ///Color Color.AliceBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AliceBlue
                {
                    get {
                        return GetString("AliceBlue");
                    }
                }
                /// <summary>
                ///Color Color.AntiqueWhite
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AntiqueWhite
                {
                    get {
                        return GetString("AntiqueWhite");
                    }
                }
                /// <summary>
                ///Color Color.Aqua
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Aqua
                {
                    get {
                        // Aqua and Cyan are two separate keys, each with its own default. A custom
                        // string for one is not returned for the other.
                        return GetString("Aqua");
                    }
                }
                /// <summary>
                ///Color Color.Aquamarine
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Aquamarine
                {
                    get {
                        return GetString("Aquamarine");
                    }
                }
                /// <summary>
                ///Color Color.Azure
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Azure
                {
                    get {
                        return GetString("Azure");
                    }
                }
                /// <summary>
                ///Color Color.Beige
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Beige
                {
                    get {
                        return GetString("Beige");
                    }
                }
                /// <summary>
                ///Color Color.Bisque
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Bisque
                {
                    get {
                        return GetString("Bisque");
                    }
                }
                /// <summary>
                ///Color Color.Black
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Black
                {
                    get {
                        return GetString("Black");
                    }
                }
                /// <summary>
                ///Color Color.BlanchedAlmond
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BlanchedAlmond
                {
                    get {
                        return GetString("BlanchedAlmond");
                    }
                }
                /// <summary>
                ///Color Color.Blue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Blue
                {
                    get {
                        return GetString("Blue");
                    }
                }
                /// <summary>
                ///Color Color.BlueViolet
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BlueViolet
                {
                    get {
                        return GetString("BlueViolet");
                    }
                }
                /// <summary>
                ///Color Color.Brown
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Brown
                {
                    get {
                        return GetString("Brown");
                    }
                }
                /// <summary>
                ///Color Color.BurlyWood
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BurlyWood
                {
                    get {
                        return GetString("BurlyWood");
                    }
                }
                /// <summary>
                ///Color Color.CadetBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string CadetBlue
                {
                    get {
                        return GetString("CadetBlue");
                    }
                }
                /// <summary>
                ///Color Color.Chartreuse
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Chartreuse
                {
                    get {
                        return GetString("Chartreuse");
                    }
                }
                /// <summary>
                ///Color Color.Chocolate
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Chocolate
                {
                    get {
                        return GetString("Chocolate");
                    }
                }
                /// <summary>
                ///Color Color.Coral
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Coral
                {
                    get {
                        return GetString("Coral");
                    }
                }
                /// <summary>
                ///Color Color.CornflowerBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string CornflowerBlue
                {
                    get {
                        return GetString("CornflowerBlue");
                    }
                }
                /// <summary>
                ///Color Color.Cornsilk
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Cornsilk
                {
                    get {
                        return GetString("Cornsilk");
                    }
                }
                /// <summary>
                ///Color Color.Crimson
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Crimson
                {
                    get {
                        return GetString("Crimson");
                    }
                }
                /// <summary>
                ///Color Color.Cyan
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Cyan
                {
                    get {
                        // Cyan resolves Colors.WebColors.Cyan, independent of the Aqua key above.
                        return GetString("Cyan");
                    }
                }
                /// <summary>
                ///Color Color.DarkBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkBlue
                {
                    get {
                        return GetString("DarkBlue");
                    }
                }
                /// <summary>
                ///Color Color.DarkCyan
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkCyan
                {
                    get {
                        return GetString("DarkCyan");
                    }
                }
                /// <summary>
                ///Color Color.DarkGoldenrod
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkGoldenrod
                {
                    get {
                        return GetString("DarkGoldenrod");
                    }
                }
                /// <summary>
                ///Color Color.DarkGray
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkGray
                {
                    get {
                        return GetString("DarkGray");
                    }
                }
                /// <summary>
                ///Color Color.DarkGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkGreen
                {
                    get {
                        return GetString("DarkGreen");
                    }
                }
                /// <summary>
                ///Color Color.DarkKhaki
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkKhaki
                {
                    get {
                        return GetString("DarkKhaki");
                    }
                }
                /// <summary>
                ///Color Color.DarkMagenta
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkMagenta
                {
                    get {
                        return GetString("DarkMagenta");
                    }
                }
                /// <summary>
                ///Color Color.DarkOliveGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkOliveGreen
                {
                    get {
                        return GetString("DarkOliveGreen");
                    }
                }
                /// <summary>
                ///Color Color.DarkOrange
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkOrange
                {
                    get {
                        return GetString("DarkOrange");
                    }
                }
                /// <summary>
                ///Color Color.DarkOrchid
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkOrchid
                {
                    get {
                        return GetString("DarkOrchid");
                    }
                }
                /// <summary>
                ///Color Color.DarkRed
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkRed
                {
                    get {
                        return GetString("DarkRed");
                    }
                }
                /// <summary>
                ///Color Color.DarkSalmon
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkSalmon
                {
                    get {
                        return GetString("DarkSalmon");
                    }
                }
                /// <summary>
                ///Color Color.DarkSeaGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkSeaGreen
                {
                    get {
                        return GetString("DarkSeaGreen");
                    }
                }
                /// <summary>
                ///Color Color.DarkSlateBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkSlateBlue
                {
                    get {
                        return GetString("DarkSlateBlue");
                    }
                }
                /// <summary>
                ///Color Color.DarkSlateGray
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkSlateGray
                {
                    get {
                        return GetString("DarkSlateGray");
                    }
                }
                /// <summary>
                ///Color Color.DarkTurquoise
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkTurquoise
                {
                    get {
                        return GetString("DarkTurquoise");
                    }
                }
                /// <summary>
                ///Color Color.DarkViolet
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DarkViolet
                {
                    get {
                        return GetString("DarkViolet");
                    }
                }
                /// <summary>
                ///Color Color.DeepPink
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeepPink
                {
                    get {
                        return GetString("DeepPink");
                    }
                }
                /// <summary>
                ///Color Color.DeepSkyBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeepSkyBlue
                {
                    get {
                        return GetString("DeepSkyBlue");
                    }
                }
                /// <summary>
                ///Color Color.DimGray
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DimGray
                {
                    get {
                        return GetString("DimGray");
                    }
                }
                /// <summary>
                ///Color Color.DodgerBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DodgerBlue
                {
                    get {
                        return GetString("DodgerBlue");
                    }
                }
                /// <summary>
                ///Color Color.Firebrick
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Firebrick
                {
                    get {
                        return GetString("Firebrick");
                    }
                }
                /// <summary>
                ///Color Color.FloralWhite
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FloralWhite
                {
                    get {
                        return GetString("FloralWhite");
                    }
                }
                /// <summary>
                ///Color Color.ForestGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ForestGreen
                {
                    get {
                        return GetString("ForestGreen");
                    }
                }
                /// <summary>
                ///Color Color.Fuchsia
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Fuchsia
                {
                    get {
                        // Fuchsia and Magenta are also separate keys with separate defaults; each
                        // needs its own custom string.
                        return GetString("Fuchsia");
                    }
                }
                /// <summary>
                ///Color Color.Gainsboro
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Gainsboro
                {
                    get {
                        return GetString("Gainsboro");
                    }
                }
                /// <summary>
                ///Color Color.GhostWhite
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string GhostWhite
                {
                    get {
                        return GetString("GhostWhite");
                    }
                }
                /// <summary>
                ///Color Color.Gold
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Gold
                {
                    get {
                        return GetString("Gold");
                    }
                }
                /// <summary>
                ///Color Color.Goldenrod
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Goldenrod
                {
                    get {
                        return GetString("Goldenrod");
                    }
                }
                /// <summary>
                ///Color Color.Gray
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Gray
                {
                    get {
                        // Gray, DarkGray, DimGray, LightGray, SlateGray, DarkSlateGray and
                        // LightSlateGray are seven distinct keys; "Gray" matches only this one,
                        // since lookups compare whole keys exactly.
                        return GetString("Gray");
                    }
                }
                /// <summary>
                ///Color Color.Green
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Green
                {
                    get {
                        return GetString("Green");
                    }
                }
                /// <summary>
                ///Color Color.GreenYellow
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string GreenYellow
                {
                    get {
                        return GetString("GreenYellow");
                    }
                }
                /// <summary>
                ///Color Color.Honeydew
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Honeydew
                {
                    get {
                        return GetString("Honeydew");
                    }
                }
                /// <summary>
                ///Color Color.HotPink
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string HotPink
                {
                    get {
                        return GetString("HotPink");
                    }
                }
                /// <summary>
                ///Color Color.IndianRed
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string IndianRed
                {
                    get {
                        return GetString("IndianRed");
                    }
                }
                /// <summary>
                ///Color Color.Indigo
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Indigo
                {
                    get {
                        return GetString("Indigo");
                    }
                }
                /// <summary>
                ///Color Color.Ivory
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Ivory
                {
                    get {
                        return GetString("Ivory");
                    }
                }
                /// <summary>
                ///Color Color.Khaki
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Khaki
                {
                    get {
                        return GetString("Khaki");
                    }
                }
                /// <summary>
                ///Color Color.Lavender
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Lavender
                {
                    get {
                        return GetString("Lavender");
                    }
                }
                /// <summary>
                ///Color Color.LavenderBlush
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LavenderBlush
                {
                    get {
                        return GetString("LavenderBlush");
                    }
                }
                /// <summary>
                ///Color Color.LawnGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LawnGreen
                {
                    get {
                        return GetString("LawnGreen");
                    }
                }
                /// <summary>
                ///Color Color.LemonChiffon
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LemonChiffon
                {
                    get {
                        return GetString("LemonChiffon");
                    }
                }
                /// <summary>
                ///Color Color.LightBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightBlue
                {
                    get {
                        return GetString("LightBlue");
                    }
                }
                /// <summary>
                ///Color Color.LightCoral
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightCoral
                {
                    get {
                        return GetString("LightCoral");
                    }
                }
                /// <summary>
                ///Color Color.LightCyan
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightCyan
                {
                    get {
                        return GetString("LightCyan");
                    }
                }
                /// <summary>
                ///Color Color.LightGoldenrodYellow
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightGoldenrodYellow
                {
                    get {
                        return GetString("LightGoldenrodYellow");
                    }
                }
                /// <summary>
                ///Color Color.LightGray
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightGray
                {
                    get {
                        return GetString("LightGray");
                    }
                }
                /// <summary>
                ///Color Color.LightGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightGreen
                {
                    get {
                        return GetString("LightGreen");
                    }
                }
                /// <summary>
                ///Color Color.LightPink
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightPink
                {
                    get {
                        return GetString("LightPink");
                    }
                }
                /// <summary>
                ///Color Color.LightSalmon
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightSalmon
                {
                    get {
                        return GetString("LightSalmon");
                    }
                }
                /// <summary>
                ///Color Color.LightSeaGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightSeaGreen
                {
                    get {
                        return GetString("LightSeaGreen");
                    }
                }
                /// <summary>
                ///Color Color.LightSkyBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightSkyBlue
                {
                    get {
                        return GetString("LightSkyBlue");
                    }
                }
                /// <summary>
                ///Color Color.LightSlateGray
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightSlateGray
                {
                    get {
                        return GetString("LightSlateGray");
                    }
                }
                /// <summary>
                ///Color Color.LightSteelBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightSteelBlue
                {
                    get {
                        return GetString("LightSteelBlue");
                    }
                }
                /// <summary>
                ///Color Color.LightYellow
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LightYellow
                {
                    get {
                        return GetString("LightYellow");
                    }
                }
                /// <summary>
                ///Color Color.Lime
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Lime
                {
                    get {
                        return GetString("Lime");
                    }
                }
                /// <summary>
                ///Color Color.LimeGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string LimeGreen
                {
                    get {
                        return GetString("LimeGreen");
                    }
                }
                /// <summary>
                ///Color Color.Linen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Linen
                {
                    get {
                        return GetString("Linen");
                    }
                }
                /// <summary>
                ///Color Color.Magenta
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Magenta
                {
                    get {
                        // Magenta resolves Colors.WebColors.Magenta, separate from Fuchsia.
                        return GetString("Magenta");
                    }
                }
                /// <summary>
                ///Color Color.Maroon
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Maroon
                {
                    get {
                        return GetString("Maroon");
                    }
                }
                /// <summary>
                ///Color Color.MediumAquamarine
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MediumAquamarine
                {
                    get {
                        return GetString("MediumAquamarine");
                    }
                }
                /// <summary>
                ///Color Color.MediumBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MediumBlue
                {
                    get {
                        return GetString("MediumBlue");
                    }
                }
                /// <summary>
                ///Color Color.MediumOrchid
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MediumOrchid
                {
                    get {
                        return GetString("MediumOrchid");
                    }
                }
                /// <summary>
                ///Color Color.MediumPurple
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MediumPurple
                {
                    get {
                        return GetString("MediumPurple");
                    }
                }
                /// <summary>
                ///Color Color.MediumSeaGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MediumSeaGreen
                {
                    get {
                        return GetString("MediumSeaGreen");
                    }
                }
                /// <summary>
                ///Color Color.MediumSlateBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MediumSlateBlue
                {
                    get {
                        return GetString("MediumSlateBlue");
                    }
                }
                /// <summary>
                ///Color Color.MediumSpringGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MediumSpringGreen
                {
                    get {
                        return GetString("MediumSpringGreen");
                    }
                }
                /// <summary>
                ///Color Color.MediumTurquoise
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MediumTurquoise
                {
                    get {
                        return GetString("MediumTurquoise");
                    }
                }
                /// <summary>
                ///Color Color.MediumVioletRed
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MediumVioletRed
                {
                    get {
                        return GetString("MediumVioletRed");
                    }
                }
                /// <summary>
                ///Color Color.MidnightBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MidnightBlue
                {
                    get {
                        return GetString("MidnightBlue");
                    }
                }
                /// <summary>
                ///Color Color.MintCream
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MintCream
                {
                    get {
                        return GetString("MintCream");
                    }
                }
                /// <summary>
                ///Color Color.MistyRose
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MistyRose
                {
                    get {
                        return GetString("MistyRose");
                    }
                }
                /// <summary>
                ///Color Color.Moccasin
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Moccasin
                {
                    get {
                        return GetString("Moccasin");
                    }
                }
                /// <summary>
                ///Color Color.NavajoWhite
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string NavajoWhite
                {
                    get {
                        return GetString("NavajoWhite");
                    }
                }
                /// <summary>
                ///Color Color.Navy
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Navy
                {
                    get {
                        return GetString("Navy");
                    }
                }
                /// <summary>
                ///Color Color.OldLace
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string OldLace
                {
                    get {
                        return GetString("OldLace");
                    }
                }
                /// <summary>
                ///Color Color.Olive
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Olive
                {
                    get {
                        return GetString("Olive");
                    }
                }
                /// <summary>
                ///Color Color.OliveDrab
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string OliveDrab
                {
                    get {
                        return GetString("OliveDrab");
                    }
                }
                /// <summary>
                ///Color Color.Orange
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Orange
                {
                    get {
                        return GetString("Orange");
                    }
                }
                /// <summary>
                ///Color Color.OrangeRed
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string OrangeRed
                {
                    get {
                        return GetString("OrangeRed");
                    }
                }
                /// <summary>
                ///Color Color.Orchid
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Orchid
                {
                    get {
                        return GetString("Orchid");
                    }
                }
                /// <summary>
                ///Color Color.PaleGoldenrod
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PaleGoldenrod
                {
                    get {
                        return GetString("PaleGoldenrod");
                    }
                }
                /// <summary>
                ///Color Color.PaleGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PaleGreen
                {
                    get {
                        return GetString("PaleGreen");
                    }
                }
                /// <summary>
                ///Color Color.PaleTurquoise
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PaleTurquoise
                {
                    get {
                        return GetString("PaleTurquoise");
                    }
                }
                /// <summary>
                ///Color Color.PaleVioletRed
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PaleVioletRed
                {
                    get {
                        return GetString("PaleVioletRed");
                    }
                }
                /// <summary>
                ///Color Color.PapayaWhip
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PapayaWhip
                {
                    get {
                        return GetString("PapayaWhip");
                    }
                }
                /// <summary>
                ///Color Color.PeachPuff
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PeachPuff
                {
                    get {
                        return GetString("PeachPuff");
                    }
                }
                /// <summary>
                ///Color Color.Peru
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Peru
                {
                    get {
                        return GetString("Peru");
                    }
                }
                /// <summary>
                ///Color Color.Pink
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Pink
                {
                    get {
                        return GetString("Pink");
                    }
                }
                /// <summary>
                ///Color Color.Plum
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Plum
                {
                    get {
                        return GetString("Plum");
                    }
                }
                /// <summary>
                ///Color Color.PowderBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PowderBlue
                {
                    get {
                        return GetString("PowderBlue");
                    }
                }
                /// <summary>
                ///Color Color.Purple
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Purple
                {
                    get {
                        return GetString("Purple");
                    }
                }
                /// <summary>
                ///Color Color.Red
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Red
                {
                    get {
                        return GetString("Red");
                    }
                }
                /// <summary>
                ///Color Color.RosyBrown
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string RosyBrown
                {
                    get {
                        return GetString("RosyBrown");
                    }
                }
                /// <summary>
                ///Color Color.RoyalBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string RoyalBlue
                {
                    get {
                        return GetString("RoyalBlue");
                    }
                }
                /// <summary>
                ///Color Color.SaddleBrown
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SaddleBrown
                {
                    get {
                        return GetString("SaddleBrown");
                    }
                }
                /// <summary>
                ///Color Color.Salmon
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Salmon
                {
                    get {
                        return GetString("Salmon");
                    }
                }
                /// <summary>
                ///Color Color.SandyBrown
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SandyBrown
                {
                    get {
                        return GetString("SandyBrown");
                    }
                }
                /// <summary>
                ///Color Color.SeaGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SeaGreen
                {
                    get {
                        return GetString("SeaGreen");
                    }
                }
                /// <summary>
                ///Color Color.SeaShell
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SeaShell
                {
                    get {
                        return GetString("SeaShell");
                    }
                }
                /// <summary>
                ///Color Color.Sienna
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Sienna
                {
                    get {
                        return GetString("Sienna");
                    }
                }
                /// <summary>
                ///Color Color.Silver
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Silver
                {
                    get {
                        return GetString("Silver");
                    }
                }
                /// <summary>
                ///Color Color.SkyBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SkyBlue
                {
                    get {
                        return GetString("SkyBlue");
                    }
                }
                /// <summary>
                ///Color Color.SlateBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SlateBlue
                {
                    get {
                        return GetString("SlateBlue");
                    }
                }
                /// <summary>
                ///Color Color.SlateGray
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SlateGray
                {
                    get {
                        return GetString("SlateGray");
                    }
                }
                /// <summary>
                ///Color Color.Snow
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Snow
                {
                    get {
                        return GetString("Snow");
                    }
                }
                /// <summary>
                ///Color Color.SpringGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SpringGreen
                {
                    get {
                        return GetString("SpringGreen");
                    }
                }
                /// <summary>
                ///Color Color.SteelBlue
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SteelBlue
                {
                    get {
                        return GetString("SteelBlue");
                    }
                }
                /// <summary>
                ///Color Color.Tan
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Tan
                {
                    get {
                        return GetString("Tan");
                    }
                }
                /// <summary>
                ///Color Color.Teal
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Teal
                {
                    get {
                        return GetString("Teal");
                    }
                }
                /// <summary>
                ///Color Color.Thistle
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Thistle
                {
                    get {
                        return GetString("Thistle");
                    }
                }
                /// <summary>
                ///Color Color.Tomato
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Tomato
                {
                    get {
                        return GetString("Tomato");
                    }
                }
                /// <summary>
                ///Color Color.Turquoise
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Turquoise
                {
                    get {
                        return GetString("Turquoise");
                    }
                }
                /// <summary>
                ///Color Color.Violet
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Violet
                {
                    get {
                        return GetString("Violet");
                    }
                }
                /// <summary>
                ///Color Color.Wheat
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Wheat
                {
                    get {
                        return GetString("Wheat");
                    }
                }
                /// <summary>
                ///Color Color.White
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string White
                {
                    get {
                        return GetString("White");
                    }
                }
                /// <summary>
                ///Color Color.WhiteSmoke
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string WhiteSmoke
                {
                    get {
                        return GetString("WhiteSmoke");
                    }
                }
                /// <summary>
                ///Color Color.Yellow
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Yellow
                {
                    get {
                        return GetString("Yellow");
                    }
                }
                /// <summary>
                ///Color Color.YellowGreen
                ///</summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string YellowGreen
                {
                    get {
                        // YellowGreen is the last web-color key. The property list and the table
                        // stay aligned only if a new color gets both an Add and a getter.
                        return GetString("YellowGreen");
                    }
                }
            }
        }

        /// <summary>
        /// Twelve texts for comment commands and relative comment dates, looked up under
        /// "Comments.". Several names also appear in ToolStrips.Review and Transactions
        /// (AddComment, ReplyComment, RemoveComment), but each class adds its own prefix.
        /// Comments.AddComment ("Add Comment"), ToolStrips.Review.AddComment ("New Comment") and
        /// Transactions.AddComment ("Add Comment") are therefore three independent strings.
        /// </summary>
        public static class Comments
        {
            /// <summary>
            /// Holds the defaults for this class's twelve keys. After the static constructor fills
            /// it, it is read only through GetString.
            /// </summary>
            static System.Collections.Hashtable _stringTable;

            /// <summary>
            /// Fills the table once, before first use. In this class the keys differ from their
            /// texts; for example, RemoveComment defaults to "Delete Comment". Searching the code
            /// for a visible text finds its Add line, not its key name. A repeated key would make
            /// type initialization fail for every property here.
            /// </summary>
            static Comments()
            {
                _stringTable = new System.Collections.Hashtable();
                _stringTable.Add("AddComment", "Add Comment");
                _stringTable.Add("EditComment", "Edit Comment");
                // ReplyComment's default reads "Reply To Comment", with a capital T, while
                // ToolStrips.Review.ReplyComment uses "Reply to Comment". They are separate keys,
                // so changing one leaves the other as it is.
                _stringTable.Add("ReplyComment", "Reply To Comment");
                _stringTable.Add("RemoveComment", "Delete Comment");
                _stringTable.Add("RemoveAllComments", "Delete All Comments");

                // The next six keys describe a comment's age. Three are fixed phrases. MinutesAgo,
                // HoursAgo and DaysAgo contain {0} and are returned with the placeholder still in
                // them.
                _stringTable.Add("CommentDateFewSecondsAgo", "A few seconds ago");
                _stringTable.Add("CommentDateFewMinutesAgo", "A few minutes ago");
                // A composite-format template: String.Format with 5 yields "5 minutes ago". A
                // translation must keep {0} for the number to appear, and any literal brace in it
                // must be doubled ({{ or }}), or String.Format throws FormatException.
                _stringTable.Add("CommentDateMinutesAgo", "{0} minutes ago");
                _stringTable.Add("CommentDateHoursAgo", "{0} hours ago");
                _stringTable.Add("CommentDateYesterday", "Yesterday");
                _stringTable.Add("CommentDateDaysAgo", "{0} days ago");

                // The key is spelled ReplyCommentToopTip, and the property below passes the same
                // spelling. Matching is exact, so changing the spelling in only one of the two
                // places leaves the property with a null default.
                _stringTable.Add("ReplyCommentToopTip", "Reply");              
            }
            /// <summary>
            /// Prefixes "Comments." to the key; for example, "CommentDateYesterday" becomes
            /// "Comments.CommentDateYesterday" with the default "Yesterday". A key absent from the
            /// table is looked up with a null default.
            /// </summary>
            static string GetString(string s)
            {
                return StringsManager.GetCustomString(typeof(Strings), "Comments." + s, ((string)(_stringTable[s])), UICulture);
            }
                             
            /// <summary>
            /// Resolves Comments.AddComment with the default "Add Comment". This is not the same
            /// key as ToolStrips.Review.AddComment.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AddComment
            {
                get
                {
                    return GetString("AddComment");
                }
            }

            /// <summary>
            /// Resolves Comments.EditComment with the default "Edit Comment". No other class in
            /// this file defines an EditComment key.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string EditComment
            {
                get
                {
                    return GetString("EditComment");
                }
            }
            
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ReplyComment
            {
                get
                {
                    return GetString("ReplyComment");
                }
            }
            
            /// <summary>
            /// The key says Remove, but the default says "Delete Comment". ToolStrips.Review uses a
            /// DeleteComment key for similar text, and the two are looked up separately.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RemoveComment
            {
                get
                {
                    return GetString("RemoveComment");
                }
            }

            /// <summary>
            /// RemoveAllComments defaults to "Delete All Comments". The Review toolbar's "Delete
            /// All Comments in the Document" is a different key with longer text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RemoveAllComments
            {
                get
                {
                    return GetString("RemoveAllComments");
                }
            }

            /// <summary>
            /// A fixed phrase with no placeholder, so formatting it with arguments returns it
            /// unchanged.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CommentDateFewSecondsAgo
            {
                get
                {
                    return GetString("CommentDateFewSecondsAgo");
                }
            }
            
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CommentDateFewMinutesAgo
            {
                get
                {
                    return GetString("CommentDateFewMinutesAgo");
                }
            }
            
            /// <summary>
            /// Returns the raw template "{0} minutes ago"; formatted with 12, it gives "12 minutes
            /// ago".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CommentDateMinutesAgo
            {
                get
                {
                    return GetString("CommentDateMinutesAgo");
                }
            }
            
            /// <summary>
            /// The hours template; formatted with 3, it gives "3 hours ago".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CommentDateHoursAgo
            {
                get
                {
                    return GetString("CommentDateHoursAgo");
                }
            }
            
            /// <summary>
            /// A plain word with no placeholder, unlike the neighbouring MinutesAgo, HoursAgo and
            /// DaysAgo templates.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CommentDateYesterday
            {
                get
                {
                    return GetString("CommentDateYesterday");
                }
            }
            
            /// <summary>
            /// The days template; formatted with 4, it gives "4 days ago".
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CommentDateDaysAgo
            {
                get
                {
                    return GetString("CommentDateDaysAgo");
                }
            }
            
            /// <summary>
            /// The default is "Reply", shorter than ReplyComment's "Reply To Comment". The property
            /// name keeps the ToopTip spelling used by its key.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ReplyCommentToopTip
            {
                get
                {
                    return GetString("ReplyCommentToopTip");
                }
            }
        }
        
        /// <summary>
        /// Eleven context-menu captions under "ContextMenu.". Most defaults contain an ampersand,
        /// which Windows Forms menu text treats as the marker for the access-key letter. "Cu&amp;t"
        /// displays as Cut with the t underlined, and "&amp;&amp;" would display one literal
        /// ampersand.
        /// </summary>
        public static class ContextMenu
        {
            /// <summary>
            /// Holds this class's defaults. Its keys match the property names, so Copy looks up
            /// ContextMenu.Copy.
            /// </summary>
            static System.Collections.Hashtable _stringTable;

            /// <summary>
            /// Static initializer for eleven keys. As in the other classes, a duplicate key throws
            /// during type initialization and makes every property here unusable.
            /// </summary>
            static ContextMenu()
            {
                _stringTable = new System.Collections.Hashtable();
                // "&Copy" puts the access key on C. ToolStrips.Main.Copy has the default "Copy"
                // without an ampersand; the two are separate keys.
                _stringTable.Add("Copy", "&Copy");
                _stringTable.Add("Cut", "Cu&t");
                _stringTable.Add("Paste", "&Paste");
                _stringTable.Add("ClearFormatting", "C&lear Formatting");
                _stringTable.Add("BookmarkProperties", "&Bookmark Properties...");
                // "Flash &Movie Properties..." marks M, the first letter of the second word. An
                // ampersand may stand before any character, not only the first one.
                _stringTable.Add("FlashMovieProperties", "Flash &Movie Properties...");
                _stringTable.Add("Formatting", "&Formatting...");
                _stringTable.Add("Hyperlink", "&Hyperlink...");
                // "Pict&ure" marks u rather than P, because each ampersand marks only the
                // character that follows it.
                _stringTable.Add("PictureProperties", "Pict&ure Properties...");

                // These two defaults contain no ampersand, so their items have no access key
                // unless a custom string adds one.
                _stringTable.Add("RestartNumbering", "Restart Numbering");
                _stringTable.Add("ContinueNumbering", "Continue Numbering");
            }

            /// <summary>
            /// Uses the prefix "ContextMenu."; for example, "Paste" becomes "ContextMenu.Paste"
            /// with the default "&amp;Paste". An unknown key gets a null default instead of an
            /// exception.
            /// </summary>
            static string GetString(string s)
            {
                return StringsManager.GetCustomString(typeof(Strings), "ContextMenu." + s, ((string)(_stringTable[s])), UICulture);
            }


            /// <summary>
            /// Returns "&amp;Copy" or its custom replacement. The ampersand is part of the returned
            /// text, not stripped here.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Copy
            {
                get
                {
                    return GetString("Copy");
                }
            }

            /// <summary>
            /// Returns "Cu&amp;t". The access key sits on t because C is already taken by Copy in
            /// the same defaults.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Cut
            {
                get
                {
                    return GetString("Cut");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Paste
            {
                get
                {
                    return GetString("Paste");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ClearFormatting
            {
                get
                {
                    return GetString("ClearFormatting");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BookmarkProperties
            {
                get
                {
                    return GetString("BookmarkProperties");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FlashMovieProperties
            {
                get
                {
                    return GetString("FlashMovieProperties");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Formatting
            {
                get
                {
                    return GetString("Formatting");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Hyperlink
            {
                get
                {
                    return GetString("Hyperlink");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PictureProperties
            {
                get
                {
                    return GetString("PictureProperties");
                }
            }

            /// <summary>
            /// The properties are declared in a different order from the Adds (ContinueNumbering
            /// before RestartNumbering). Order does not matter, because every lookup goes by key.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ContinueNumbering
            {
                get
                {
                    return GetString("ContinueNumbering");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RestartNumbering
            {
                get
                {
                    return GetString("RestartNumbering");
                }
            }
        }

        /// <summary>
        /// Holds no strings itself. Each nested class carries its own table and uses a two-part
        /// prefix, "Dialogs." plus the class name, as in "Dialogs.BorderStyle.Groove". Because the
        /// nested names (Alignment, BorderStyle, OpenFileDialog and others) are types, code inside
        /// Strings.Dialogs that uses one of those simple names in a type context gets the nested
        /// class.
        /// </summary>
        public static class Dialogs
        {
            /// <summary>
            /// Seven alignment choices under "Dialogs.Alignment.". Unlike Dialogs.TextAlign, the
            /// defaults here are lower-case, so Center gives "center" here and "Center" there.
            /// </summary>
            public static class Alignment
            {
                /// <summary>
                /// Filled once by the static constructor and read only by GetString.
                /// </summary>
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// A one-time fill of seven keys; a repeated key throws during type initialization.
                /// </summary>
                static Alignment()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // The default is the word "default", lower-case like every text in this class.
                    // It is separate from WindowTarget.Default, whose default is "Default (none)".
                    _stringTable.Add("Default", "default");
                    _stringTable.Add("Top", "top");
                    _stringTable.Add("Middle", "middle");
                    _stringTable.Add("Bottom", "bottom");
                    _stringTable.Add("Left", "left");
                    _stringTable.Add("Center", "center");
                    _stringTable.Add("Right", "right");
                }

                static string GetString(string s)
                {
                    // "Middle" becomes "Dialogs.Alignment.Middle" with the fallback "middle". The
                    // prefix must keep the nested path; shortening it to "Alignment." would look
                    // up different keys for the same properties.
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.Alignment." + s, ((string)(_stringTable[s])), UICulture);
                }


                /// <summary>
                /// Resolves Dialogs.Alignment.Default with the fallback "default".
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Default
                {
                    get
                    {
                        return GetString("Default");
                    }
                }
                /// <summary>
                /// Top, Middle and Bottom are the vertical choices; Left, Center and Right follow.
                /// They share one table and one prefix.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Top
                {
                    get
                    {
                        return GetString("Top");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Middle
                {
                    get
                    {
                        return GetString("Middle");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Bottom
                {
                    get
                    {
                        return GetString("Bottom");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Left
                {
                    get
                    {
                        return GetString("Left");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Center
                {
                    get
                    {
                        return GetString("Center");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Right
                {
                    get
                    {
                        return GetString("Right");
                    }
                }
            }

            /// <summary>
            /// A single text under "Dialogs.AnchorDialogs.". The key SelectionInDocument defaults
            /// to "(Selection in document)", parentheses included.
            /// </summary>
            public static class AnchorDialogs
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Adds the one entry. With a single key there is no duplicate yet; a second Add
                /// must use a different key.
                /// </summary>
                static AnchorDialogs()
                {
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("SelectionInDocument", "(Selection in document)");
                }

                static string GetString(string s)
                {
                    // For example, "SelectionInDocument" becomes
                    // "Dialogs.AnchorDialogs.SelectionInDocument".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.AnchorDialogs." + s, ((string)(_stringTable[s])), UICulture);
                }


                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SelectionInDocument
                {
                    get
                    {
                        return GetString("SelectionInDocument");
                    }
                }
            }

            /// <summary>
            /// Four repeat choices under "Dialogs.BackgroundRepeat.". The keys are short (Both,
            /// NoRepeat), while the defaults are phrases, so the key cannot always be derived from
            /// the visible text.
            /// </summary>
            public static class BackgroundRepeat
            {
                static System.Collections.Hashtable _stringTable;

                static BackgroundRepeat()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // Both defaults to "Horizontally and vertically": key and default share no
                    // word, unlike the next two entries, where they are identical.
                    _stringTable.Add("Both", "Horizontally and vertically");
                    _stringTable.Add("Horizontally", "Horizontally");
                    _stringTable.Add("Vertically", "Vertically");
                    // NoRepeat defaults to "No repeat", with a space and a lower-case r.
                    _stringTable.Add("NoRepeat", "No repeat");
                }

                static string GetString(string s)
                {
                    // "Vertically" resolves to Dialogs.BackgroundRepeat.Vertically with the
                    // fallback "Vertically".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.BackgroundRepeat." + s, ((string)(_stringTable[s])), UICulture);
                }


                /// <summary>
                /// Returns "Horizontally and vertically" unless a custom string exists for
                /// Dialogs.BackgroundRepeat.Both.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Both
                {
                    get
                    {
                        return GetString("Both");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Horizontally
                {
                    get
                    {
                        return GetString("Horizontally");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Vertically
                {
                    get
                    {
                        return GetString("Vertically");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string NoRepeat
                {
                    get
                    {
                        return GetString("NoRepeat");
                    }
                }
            }

            /// <summary>
            /// Ten border style names under "Dialogs.BorderStyle.", each defaulting to its own key.
            /// </summary>
            public static class BorderStyle
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Fills ten keys once. A duplicate among them would throw and leave every
                /// BorderStyle property failing with TypeInitializationException.
                /// </summary>
                static BorderStyle()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // None comes first. TextTransform.None has the same default "None" but lives
                    // under another prefix, so the two can be translated differently.
                    _stringTable.Add("None", "None");
                    _stringTable.Add("Dashed", "Dashed");
                    _stringTable.Add("Dotted", "Dotted");
                    _stringTable.Add("Double", "Double");
                    _stringTable.Add("Groove", "Groove");
                    _stringTable.Add("Hidden", "Hidden");
                    _stringTable.Add("Inset", "Inset");
                    _stringTable.Add("Outset", "Outset");
                    _stringTable.Add("Ridge", "Ridge");
                    _stringTable.Add("Solid", "Solid");
                }
                /// <summary>
                /// For example, "Groove" becomes "Dialogs.BorderStyle.Groove" with the fallback
                /// "Groove".
                /// </summary>
                static string GetString(string s)
                {
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.BorderStyle." + s, ((string)(_stringTable[s])), UICulture);
                }


                /// <summary>
                /// Resolves Dialogs.BorderStyle.None. It shares nothing with TextTransform.None
                /// beyond the default text.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string None
                {
                    get
                    {
                        return GetString("None");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Dashed
                {
                    get
                    {
                        return GetString("Dashed");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Dotted
                {
                    get
                    {
                        return GetString("Dotted");
                    }
                }
                /// <summary>
                /// The property name Double is an ordinary identifier, because the C# keyword is
                /// the lower-case double.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Double
                {
                    get
                    {
                        return GetString("Double");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Groove
                {
                    get
                    {
                        return GetString("Groove");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Hidden
                {
                    get
                    {
                        return GetString("Hidden");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Inset
                {
                    get
                    {
                        return GetString("Inset");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Outset
                {
                    get
                    {
                        return GetString("Outset");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Ridge
                {
                    get
                    {
                        return GetString("Ridge");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Solid
                {
                    get
                    {
                        return GetString("Solid");
                    }
                }
            }

            /// <summary>
            /// Three width keywords, Thin, Medium and Thick, under "Dialogs.BorderWidth.", each
            /// defaulting to its own name.
            /// </summary>
            public static class BorderWidth
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Fills three keys once, before first use.
                /// </summary>
                static BorderWidth()
                {
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("Thin", "Thin");
                    _stringTable.Add("Medium", "Medium");
                    _stringTable.Add("Thick", "Thick");
                }

                static string GetString(string s)
                {
                    // For example, "Medium" becomes "Dialogs.BorderWidth.Medium" with the fallback
                    // "Medium".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.BorderWidth." + s, ((string)(_stringTable[s])), UICulture);
                }


                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Thin
                {
                    get
                    {
                        return GetString("Thin");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Medium
                {
                    get
                    {
                        return GetString("Medium");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Thick
                {
                    get
                    {
                        return GetString("Thick");
                    }
                }
            }

            /// <summary>
            /// Seven texts under "Dialogs.DownloadingFileForm.": a key named Text, a status
            /// caption, three status lines, and two button captions with access keys.
            /// </summary>
            public static class DownloadingFileForm
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Fills seven keys once; the usual duplicate-key rule applies.
                /// </summary>
                static DownloadingFileForm()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // The key is named Text and defaults to "Downloading File"; the property with
                    // the same name reads it.
                    _stringTable.Add("Text", "Downloading File");
                    _stringTable.Add("StatusCaption", "Status:");
                    _stringTable.Add("StatusInProgress", "Downloading...");
                    _stringTable.Add("StatusSuccessfullyCompleted", "Download complete.");
                    // A template with one placeholder inside single quotes: formatted with
                    // "timeout", it yields "Error: 'timeout'.". Single quotes are ordinary
                    // characters in composite formatting.
                    _stringTable.Add("StatusFinishedWithError", "Error: '{0}'.");
                    // "&Close" and "&Cancel" both put the access key on C; each default holds
                    // exactly one ampersand.
                    _stringTable.Add("CloseButton", "&Close");
                    _stringTable.Add("CancelButton", "&Cancel");
                }

                static string GetString(string s)
                {
                    // For example, "StatusCaption" becomes
                    // "Dialogs.DownloadingFileForm.StatusCaption" with the fallback "Status:",
                    // colon included.
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.DownloadingFileForm." + s, ((string)(_stringTable[s])), UICulture);
                }


                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Text
                {
                    get
                    {
                        return GetString("Text");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StatusCaption
                {
                    get
                    {
                        return GetString("StatusCaption");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StatusInProgress
                {
                    get
                    {
                        return GetString("StatusInProgress");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StatusSuccessfullyCompleted
                {
                    get
                    {
                        return GetString("StatusSuccessfullyCompleted");
                    }
                }
                /// <summary>
                /// Returns the unformatted "Error: '{0}'." template.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StatusFinishedWithError
                {
                    get
                    {
                        return GetString("StatusFinishedWithError");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string CloseButton
                {
                    get
                    {
                        return GetString("CloseButton");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string CancelButton
                {
                    get
                    {
                        return GetString("CancelButton");
                    }
                }
            }

            /// <summary>
            /// One key, Normal, under "Dialogs.LineHeight.". Spacing and ZIndex also have a Normal
            /// key with the default "Normal", but the three full keys differ, so each can be
            /// translated on its own.
            /// </summary>
            public static class LineHeight
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Adds the single Normal entry.
                /// </summary>
                static LineHeight()
                {
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("Normal", "Normal");
                }

                static string GetString(string s)
                {
                    // "Normal" becomes "Dialogs.LineHeight.Normal". Keys other than Normal get a
                    // null default.
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.LineHeight." + s, ((string)(_stringTable[s])), UICulture);
                }


                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Normal
                {
                    get
                    {
                        return GetString("Normal");
                    }
                }
            }

            /// <summary>
            /// Nine unit names with their CSS abbreviations in parentheses, under
            /// "Dialogs.MeasurementUnits.". The keys are plain names; the texts add the
            /// abbreviation.
            /// </summary>
            public static class MeasurementUnits
            {
                static System.Collections.Hashtable _stringTable;

                static MeasurementUnits()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // The abbreviation is part of the default text, as in "Centimeters (cm)". A
                    // custom string replaces the whole text, abbreviation included.
                    _stringTable.Add("Centimeters", "Centimeters (cm)");
                    _stringTable.Add("Ems", "Ems (em)");
                    _stringTable.Add("Inches", "Inches (in)");
                    _stringTable.Add("Millimeters", "Millimeters (mm)");
                    // The key is Percentage, but the default is "Percent (%)", so the key and the
                    // first word of the text differ.
                    _stringTable.Add("Percentage", "Percent (%)");
                    _stringTable.Add("Picas", "Picas (pc)");
                    _stringTable.Add("Pixels", "Pixels (px)");
                    _stringTable.Add("Points", "Points (pt)");
                    // XHeight defaults to "X-Height (ex)".
                    _stringTable.Add("XHeight", "X-Height (ex)");
                }

                static string GetString(string s)
                {
                    // "Picas" resolves to Dialogs.MeasurementUnits.Picas with the fallback "Picas
                    // (pc)".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.MeasurementUnits." + s, ((string)(_stringTable[s])), UICulture);
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Centimeters
                {
                    get
                    {
                        return GetString("Centimeters");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Ems
                {
                    get
                    {
                        return GetString("Ems");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Inches
                {
                    get
                    {
                        return GetString("Inches");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Millimeters
                {
                    get
                    {
                        return GetString("Millimeters");
                    }
                }
                /// <summary>
                /// Returns "Percent (%)". SizeFormat.Percent, "percent", is a separate key.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Percentage
                {
                    get
                    {
                        return GetString("Percentage");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Picas
                {
                    get
                    {
                        return GetString("Picas");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Pixels
                {
                    get
                    {
                        return GetString("Pixels");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Points
                {
                    get
                    {
                        return GetString("Points");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string XHeight
                {
                    get
                    {
                        return GetString("XHeight");
                    }
                }
            }

            /// <summary>
            /// Three texts for file selection, under "Dialogs.OpenFileDialog.". The class name
            /// matches System.Windows.Forms.OpenFileDialog, but inside Strings.Dialogs the simple
            /// type name means this class.
            /// </summary>
            public static class OpenFileDialog
            {
                static System.Collections.Hashtable _stringTable;

                static OpenFileDialog()
                {
                    // SelectFileTitle and SelectImageFileTitle are two distinct keys whose
                    // defaults differ only by the word "Image".
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("SelectFileTitle", "Select File");
                    _stringTable.Add("SelectImageFileTitle", "Select Image File");
                    // BrowseTooltip defaults to "Browse...", with three dots.
                    _stringTable.Add("BrowseTooltip", "Browse...");
                }

                static string GetString(string s)
                {
                    // For example, "BrowseTooltip" becomes "Dialogs.OpenFileDialog.BrowseTooltip".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.OpenFileDialog." + s, ((string)(_stringTable[s])), UICulture);
                }


                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SelectFileTitle
                {
                    get
                    {
                        return GetString("SelectFileTitle");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SelectImageFileTitle
                {
                    get
                    {
                        return GetString("SelectImageFileTitle");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BrowseTooltip
                {
                    get
                    {
                        return GetString("BrowseTooltip");
                    }
                }
            }

            /// <summary>
            /// Five position keywords (Auto, Absolute, Fixed, Relative, Static) under
            /// "Dialogs.Position.", each defaulting to its own key.
            /// </summary>
            public static class Position
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Fills five keys once.
                /// </summary>
                static Position()
                {
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("Auto", "Auto");
                    _stringTable.Add("Absolute", "Absolute");
                    _stringTable.Add("Fixed", "Fixed");
                    _stringTable.Add("Relative", "Relative");
                    _stringTable.Add("Static", "Static");
                }

                static string GetString(string s)
                {
                    // "Relative" becomes "Dialogs.Position.Relative" with the fallback "Relative".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.Position." + s, ((string)(_stringTable[s])), UICulture);
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Auto
                {
                    get
                    {
                        return GetString("Auto");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Absolute
                {
                    get
                    {
                        return GetString("Absolute");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Fixed
                {
                    get
                    {
                        return GetString("Fixed");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Relative
                {
                    get
                    {
                        return GetString("Relative");
                    }
                }
                /// <summary>
                /// The property name Static is an ordinary identifier, because the C# keyword is
                /// the lower-case static.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Static
                {
                    get
                    {
                        return GetString("Static");
                    }
                }
            }

            /// <summary>
            /// Two sample texts under "Dialogs.Preview.".
            /// </summary>
            public static class Preview
            {
                static System.Collections.Hashtable _stringTable;

                static Preview()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // The default ends with a space after the period, so copies joined end to end
                    // stay separated. The space is part of the stored text; a custom string
                    // without it changes the result.
                    _stringTable.Add("ParagraphText", "The quick brown fox jumps over the lazy dog. ");
                    // The upper and lower case of each of the 26 letters, in alphabet order: 52
                    // characters.
                    _stringTable.Add("Text", "AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz");
                }

                static string GetString(string s)
                {
                    // "ParagraphText" becomes "Dialogs.Preview.ParagraphText". The returned text
                    // keeps its trailing space.
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.Preview." + s, ((string)(_stringTable[s])), UICulture);
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ParagraphText
                {
                    get
                    {
                        return GetString("ParagraphText");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Text
                {
                    get
                    {
                        return GetString("Text");
                    }
                }
            }

            /// <summary>
            /// Two lower-case unit words, "percent" and "pixels", under "Dialogs.SizeFormat.".
            /// MeasurementUnits.Pixels is a different key, with the default "Pixels (px)".
            /// </summary>
            public static class SizeFormat
            {
                static System.Collections.Hashtable _stringTable;

                static SizeFormat()
                {
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("Percent", "percent");
                    _stringTable.Add("Pixels", "pixels");
                }

                static string GetString(string s)
                {
                    // "Pixels" becomes "Dialogs.SizeFormat.Pixels" with the fallback "pixels".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.SizeFormat." + s, ((string)(_stringTable[s])), UICulture);
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Percent
                {
                    get
                    {
                        return GetString("Percent");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Pixels
                {
                    get
                    {
                        return GetString("Pixels");
                    }
                }
            }

            /// <summary>
            /// One key, Normal, under "Dialogs.Spacing."; LineHeight and ZIndex hold the same key
            /// under their own prefixes.
            /// </summary>
            public static class Spacing
            {
                static System.Collections.Hashtable _stringTable;

                static Spacing()
                {
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("Normal", "Normal");
                }

                static string GetString(string s)
                {
                    // "Normal" becomes "Dialogs.Spacing.Normal".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.Spacing." + s, ((string)(_stringTable[s])), UICulture);
                }


                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Normal
                {
                    get
                    {
                        return GetString("Normal");
                    }
                }
            }

            /// <summary>
            /// Three state descriptions under "Dialogs.StyleInheritance.". Each default starts with
            /// a short state word followed by a hint in parentheses.
            /// </summary>
            public static class StyleInheritance
            {
                static System.Collections.Hashtable _stringTable;

                static StyleInheritance()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // The longest default in this group. A custom string replaces the state word
                    // and the hint together.
                    _stringTable.Add("Inherited", "Inherited (You can override inherited value by changing the value here)");
                    _stringTable.Add("Overridden", "Overridden (Click to inherit from base class)");
                    _stringTable.Add("Specified", "Specified (Click to set default value)");
                }

                static string GetString(string s)
                {
                    // "Overridden" becomes "Dialogs.StyleInheritance.Overridden" with the fallback
                    // "Overridden (Click to inherit from base class)".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.StyleInheritance." + s, ((string)(_stringTable[s])), UICulture);
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Inherited
                {
                    get
                    {
                        return GetString("Inherited");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Overridden
                {
                    get
                    {
                        return GetString("Overridden");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Specified
                {
                    get
                    {
                        return GetString("Specified");
                    }
                }
            }

            /// <summary>
            /// Four capitalised alignment words under "Dialogs.TextAlign.". Dialogs.Alignment has
            /// lower-case Left, Center and Right under its own keys.
            /// </summary>
            public static class TextAlign
            {
                static System.Collections.Hashtable _stringTable;

                static TextAlign()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // The keys are added in the order Center, Justify, Right, Left, and the
                    // properties follow that order; neither order affects lookups.
                    _stringTable.Add("Center", "Center");
                    _stringTable.Add("Justify", "Justify");
                    _stringTable.Add("Right", "Right");
                    _stringTable.Add("Left", "Left");
                }

                static string GetString(string s)
                {
                    // "Justify" becomes "Dialogs.TextAlign.Justify". Justify has no counterpart in
                    // Dialogs.Alignment.
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.TextAlign." + s, ((string)(_stringTable[s])), UICulture);
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Center
                {
                    get
                    {
                        return GetString("Center");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Justify
                {
                    get
                    {
                        return GetString("Justify");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Right
                {
                    get
                    {
                        return GetString("Right");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Left
                {
                    get
                    {
                        return GetString("Left");
                    }
                }
            }

            /// <summary>
            /// Four case-transform words under "Dialogs.TextTransform.", each defaulting to its own
            /// key.
            /// </summary>
            public static class TextTransform
            {
                static System.Collections.Hashtable _stringTable;

                static TextTransform()
                {
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("None", "None");
                    _stringTable.Add("Capitalize", "Capitalize");
                    _stringTable.Add("Lowercase", "Lowercase");
                    _stringTable.Add("Uppercase", "Uppercase");
                }

                static string GetString(string s)
                {
                    // "Capitalize" becomes "Dialogs.TextTransform.Capitalize" with the fallback
                    // "Capitalize".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.TextTransform." + s, ((string)(_stringTable[s])), UICulture);
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string None
                {
                    get
                    {
                        return GetString("None");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Capitalize
                {
                    get
                    {
                        return GetString("Capitalize");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Lowercase
                {
                    get
                    {
                        return GetString("Lowercase");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Uppercase
                {
                    get
                    {
                        return GetString("Uppercase");
                    }
                }
            }

            /// <summary>
            /// Five choices under "Dialogs.WindowTarget.". The keys are compact names such as
            /// NewWindow, and the defaults are phrases such as "New window".
            /// </summary>
            public static class WindowTarget
            {
                static System.Collections.Hashtable _stringTable;

                static WindowTarget()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // The default here is "Default (none)", not the bare word used by
                    // Alignment.Default.
                    _stringTable.Add("Default", "Default (none)");
                    _stringTable.Add("NewWindow", "New window");
                    _stringTable.Add("ParentFrame", "Parent frame");
                    _stringTable.Add("SameFrame", "Same frame");
                    _stringTable.Add("WholePage", "Whole page");
                }

                static string GetString(string s)
                {
                    // "WholePage" becomes "Dialogs.WindowTarget.WholePage" with the fallback
                    // "Whole page".
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.WindowTarget." + s, ((string)(_stringTable[s])), UICulture);
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Default
                {
                    get
                    {
                        return GetString("Default");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string NewWindow
                {
                    get
                    {
                        return GetString("NewWindow");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ParentFrame
                {
                    get
                    {
                        return GetString("ParentFrame");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SameFrame
                {
                    get
                    {
                        return GetString("SameFrame");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string WholePage
                {
                    get
                    {
                        return GetString("WholePage");
                    }
                }
            }

            /// <summary>
            /// One key, Normal, under "Dialogs.ZIndex.".
            /// </summary>
            public static class ZIndex
            {
                static System.Collections.Hashtable _stringTable;

                static ZIndex()
                {
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("Normal", "Normal");
                }

                static string GetString(string s)
                {
                    // "Normal" becomes "Dialogs.ZIndex.Normal"; this is the third separate Normal
                    // key under Dialogs.
                    return StringsManager.GetCustomString(typeof(Strings), "Dialogs.ZIndex." + s, ((string)(_stringTable[s])), UICulture);
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Normal
                {
                    get
                    {
                        return GetString("Normal");
                    }
                }
            }
        }

        /// <summary>
        /// Four filter strings under "FileFilters.". Each default is a list of description|pattern
        /// pairs joined by '|', the format Windows Forms file dialogs accept in their Filter
        /// property. Several patterns within one pair are separated by ';'. A custom string has to
        /// keep the number of segments even, because an odd count makes that Filter setter throw
        /// ArgumentException.
        /// </summary>
        public static class FileFilters
        {
            static System.Collections.Hashtable _stringTable;

            /// <summary>
            /// Fills the four filter keys once.
            /// </summary>
            static FileFilters()
            {
                _stringTable = new System.Collections.Hashtable();
                // One pair, two segments: the description "All files (*.*)" and the pattern "*.*".
                _stringTable.Add("AllFiles", "All files (*.*)|*.*");
                // Three pairs, six segments: HTML patterns, RTF, then all files. Patterns such as
                // "*.htm;*.html" carry no language, only the descriptions do.
                _stringTable.Add("DocumentFiles", "XHtml files (*.htm;*.html)|*.htm;*.html|RTF files (*.rtf)|*.rtf|All files (*.*)|*.*");
                // Seven pairs, fourteen segments. The first pair combines all seven extensions
                // (gif, jpg, jpeg, png, bmp, wmf, emf); five single-format pairs and a final
                // all-files pair follow.
                _stringTable.Add("ImageFiles", "All Image Files (*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.wmf;*.emf)|*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.wmf;*.emf|CompuServ Graphics Interchange (*.gif)|*.gif|JPEG Compliant (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics (*.png)|*.png|Windows Bitmap (*.bmp)|*.bmp|Windows Meta File (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*");
                // Two pairs: swf files, then all files.
                _stringTable.Add("FlashMovieFiles", "Flash files (*.swf)|*.swf|All files (*.*)|*.*");
            }

            static string GetString(string s)
            {
                // "ImageFiles" becomes "FileFilters.ImageFiles". The prefix has one part because
                // FileFilters sits directly under Strings.
                return StringsManager.GetCustomString(typeof(Strings), "FileFilters." + s, ((string)(_stringTable[s])), UICulture);
            }


            /// <summary>
            /// The property order (AllFiles, FlashMovieFiles, DocumentFiles, ImageFiles) differs
            /// from the Add order. Lookups go by key, so the order has no effect.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AllFiles
            {
                get {
                    return GetString("AllFiles");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FlashMovieFiles
            {
                get {
                    return GetString("FlashMovieFiles");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DocumentFiles
            {
                get {
                    return GetString("DocumentFiles");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ImageFiles
            {
                get {
                    return GetString("ImageFiles");
                }
            }
        }
        
        /// <summary>
        /// Twenty-one message texts under "Messages.": prompts, search results, validation and
        /// bookmark errors, and errors about XML elements. Several contain {0} for a value supplied
        /// when the text is formatted, and some contain line breaks or HTML.
        /// </summary>
        public static class Messages
        {
            /// <summary>
            /// Holds the 21 message defaults; it is written only by the static constructor below.
            /// </summary>
            static System.Collections.Hashtable _stringTable;

            /// <summary>
            /// Fills 21 keys once. A duplicate key would stop the class from initializing, and
            /// every message property would then throw.
            /// </summary>
            static Messages()
            {
                _stringTable = new System.Collections.Hashtable();
                _stringTable.Add("PromptsToSaveChanges", "Do you want to save the changes before closing this document?");
                // The default embeds \n line breaks and names three answers (Yes, No, Cancel) in
                // text only; each escaped \' is an ordinary apostrophe.
                _stringTable.Add("PromptsToSaveChangesWithValidationErrors", "Document contains validation errors. Do you want to fix the errors automatically and save the document?\n* Press \'Yes\' to fix the errors and save the document.\n* Press \'No\' to save the document without fixing the errors.\n* Press \'Cancel\' to cancel saving the document.");
                // A template: formatted with "logo.png", it ends "Do you want to copy 'logo.png'
                // to that folder?".
                _stringTable.Add("ExternalMediaSource", "It is recommended to store media files in the dedicated folder inside your project folder. Do you want to copy \'{0}\' to that folder?");
                // Formatted with 3, it ends "3 occurence(s) replaced."; the text is returned
                // exactly as stored.
                _stringTable.Add("ReplaceAllComplete", "Finished searching the document. {0} occurence(s) replaced.");
                _stringTable.Add("SearchComplete", "Finished searching the document.");
                _stringTable.Add("MissingTable", "No table is selected.");
                _stringTable.Add("MissingTableCell", "No table cell is selected.");
                _stringTable.Add("MissingTableRow", "No table row is selected.");
                // {0} sits between two \n breaks, so text inserted there starts and ends on its
                // own line.
                _stringTable.Add("ErrorValidatingDocument", "Cannot load or validate XML document because of the following errors: \n{0}\n Press OK to fix errors automatically.");
                _stringTable.Add("ErrorNestedTransaction", "Nested transactions are not allowed.");
                // Lists the characters the message says are allowed. This class only returns the
                // text; it checks no name.
                _stringTable.Add("InvalidBookmarkName", "Invalid bookmark name. Only letters, digits, \'.\', \'-\', \'_\' and \':\' are allowed.");
                _stringTable.Add("BookmarkExists", "There is already another bookmark with that name.");
                // A bookmark-name template: formatted with "intro", it gives "Bookmark with name
                // 'intro' already exists in the document.".
                _stringTable.Add("BookmarkExistsValidationError", "Bookmark with name \'{0}\' already exists in the document.");
                // An HTML fragment of three <p> elements, the first holding <strong> and the
                // second holding {0}. Text substituted for {0} lands inside that markup as it is.
                _stringTable.Add("ErrorPageOnDesign", "<p><strong>Invalid XHTML found, with the following errors:</strong></p><p>{0}</p><p>You can revert to the previous state by pressing Ctrl-Z (Undo) in Design mode.</p>");
                // The same form with two paragraphs, for errors found while loading. {0} again
                // sits inside a <p> element.
                _stringTable.Add("ErrorPageOnOpen", "<p><strong>Invalid XHTML found on loading the document, with the following errors:</strong></p><p>{0}</p>");
                _stringTable.Add("FileNotFound", "File not found");
                // A template naming an attribute: formatted with "href", it gives "Attribute
                // 'href' in an element in the document tree cannot be added, changed or removed.".
                _stringTable.Add("WrongXmlAttribute", "Attribute \'{0}\' in an element in the document tree cannot be added, changed or removed.");
                // The matching template for elements. Unlike most messages here, its default has
                // no closing period.
                _stringTable.Add("WrongXmlElement", "Element \'{0}\' cannot be added, changed or removed");
                _stringTable.Add("CustomElementAlreadyExists", "Custom element \'{0}\' already exists, cannot be added more than once.");
                // States a naming rule in text only; nothing in this class applies it.
                _stringTable.Add("CustomElementBadName", "Custom element name \'{0}\' must begin with a letter or underscore, and can contain only letters, digits, and underscores.");
                // The key is spelled CustomElementExistsAsStansardElement, and the property below
                // uses the same spelling. Both must change together for the lookup to keep its
                // default.
                _stringTable.Add("CustomElementExistsAsStansardElement", "Element \'{0}\' is a standard XHTML element and cannot be added as a custom element.");
            }
            static string GetString(string s)
            {
                // For example, "FileNotFound" becomes "Messages.FileNotFound" with the fallback
                // "File not found", which has no period.
                return StringsManager.GetCustomString(typeof(Strings), "Messages." + s, ((string)(_stringTable[s])), UICulture);
            }

            /// <summary>
            /// Resolves Messages.BookmarkExists. This is a fixed sentence;
            /// BookmarkExistsValidationError is the variant that carries the bookmark name in {0}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BookmarkExists
            {
                get
                {
                    return GetString("BookmarkExists");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BookmarkExistsValidationError
            {
                get
                {
                    return GetString("BookmarkExistsValidationError");
                }
            }
            /// <summary>
            /// Returns the validation template, with {0} and its two \n breaks intact.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ErrorValidatingDocument
            {
                get
                {
                    return GetString("ErrorValidatingDocument");
                }
            }
            /// <summary>
            /// The property name ErrorNestingTransaction differs from the key it passes,
            /// ErrorNestedTransaction, which is the key held in the table. The lookup uses
            /// Messages.ErrorNestedTransaction.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ErrorNestingTransaction
            {
                get
                {
                    return GetString("ErrorNestedTransaction");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ExternalMediaSource
            {
                get
                {
                    return GetString("ExternalMediaSource");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string InvalidBookmarkName
            {
                get
                {
                    return GetString("InvalidBookmarkName");
                }
            }
            /// <summary>
            /// MissingTable, MissingTableCell and MissingTableRow are three separate keys; each is
            /// a fixed sentence without placeholders.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MissingTable
            {
                get
                {
                    return GetString("MissingTable");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MissingTableCell
            {
                get
                {
                    return GetString("MissingTableCell");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MissingTableRow
            {
                get
                {
                    return GetString("MissingTableRow");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PromptsToSaveChanges
            {
                get
                {
                    return GetString("PromptsToSaveChanges");
                }
            }
            /// <summary>
            /// Returns the multi-line prompt with its \n breaks intact.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PromptsToSaveChangesWithValidationErrors
            {
                get
                {
                    return GetString("PromptsToSaveChangesWithValidationErrors");
                }
            }
            /// <summary>
            /// A template with one {0}, which holds the number of replaced occurrences.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ReplaceAllComplete
            {
                get
                {
                    return GetString("ReplaceAllComplete");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SearchComplete
            {
                get
                {
                    return GetString("SearchComplete");
                }
            }
            /// <summary>
            /// Returns the HTML fragment with {0} still in it.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ErrorPageOnDesign
            {
                get {
                    return GetString("ErrorPageOnDesign");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ErrorPageOnOpen
            {
                get {
                    return GetString("ErrorPageOnOpen");
                }
            }
            
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FileNotFound
            {
                get
                {
                    return GetString("FileNotFound");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WrongXmlAttribute
            {
                get
                {
                    return GetString("WrongXmlAttribute");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WrongXmlElement
            {
                get
                {
                    return GetString("WrongXmlElement");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CustomElementAlreadyExists
            {
                get
                {
                    return GetString("CustomElementAlreadyExists");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CustomElementBadName
            {
                get
                {
                    return GetString("CustomElementBadName");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CustomElementExistsAsStansardElement
            {
                get
                {
                    return GetString("CustomElementExistsAsStansardElement");
                }
            }
        } 
        
        /// <summary>
        /// Fifteen table-menu captions with access-key ampersands, under "TableContextMenu.".
        /// ToolStrips.Table has keys with some of the same names (InsertRowAbove, DeleteTable and
        /// others), but with different defaults and its own prefix.
        /// </summary>
        public static class TableContextMenu
        {
            static System.Collections.Hashtable _stringTable;

            /// <summary>
            /// Fills fifteen keys once; a repeated key makes the whole class fail to initialize.
            /// </summary>
            static TableContextMenu()
            {
                _stringTable = new System.Collections.Hashtable();
                // "&Insert" and "&Delete" put the access key on the first letter; the other items
                // mark a later letter, as "Insert Column &After" marks A.
                _stringTable.Add("Insert", "&Insert");
                _stringTable.Add("InsertColumnAfter", "Insert Column &After");
                _stringTable.Add("InsertColumnBefore", "Insert Column &Before");
                // "Insert Row B&elow" marks e, the second letter of Below.
                _stringTable.Add("InsertRowBelow", "Insert Row B&elow");
                _stringTable.Add("InsertRowAbove", "Insert Row Ab&ove");
                _stringTable.Add("Delete", "&Delete");
                _stringTable.Add("DeleteColumns", "Delete C&olumns");
                _stringTable.Add("DeleteRows", "Delete Ro&ws");
                _stringTable.Add("DeleteTable", "Delete T&able");
                _stringTable.Add("MergeCells", "&Merge Cells");
                _stringTable.Add("SplitCells", "&Split Cells");
                // Both "T&able Properties..." and "Delete T&able" mark the letter a.
                _stringTable.Add("TableProperties", "T&able Properties...");
                _stringTable.Add("RowProperties", "Ro&w Properties...");
                _stringTable.Add("CellProperties", "C&ell Properties...");
                _stringTable.Add("ColumnProperties", "C&olumn Properties...");
            }

            static string GetString(string s)
            {
                // For example, "MergeCells" becomes "TableContextMenu.MergeCells" with the
                // fallback "&Merge Cells".
                return StringsManager.GetCustomString(typeof(Strings), "TableContextMenu." + s, ((string)(_stringTable[s])), UICulture);
            }

            
            /// <summary>
            /// Returns "&amp;Insert" or its custom replacement, with the ampersand kept in the
            /// text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Insert
            {
                get
                {
                    return GetString("Insert");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string InsertColumnAfter
            {
                get
                {
                    return GetString("InsertColumnAfter");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string InsertColumnBefore
            {
                get
                {
                    return GetString("InsertColumnBefore");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string InsertRowBelow
            {
                get
                {
                    return GetString("InsertRowBelow");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string InsertRowAbove
            {
                get
                {
                    return GetString("InsertRowAbove");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Delete
            {
                get
                {
                    return GetString("Delete");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DeleteColumns
            {
                get
                {
                    return GetString("DeleteColumns");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DeleteRows
            {
                get
                {
                    return GetString("DeleteRows");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DeleteTable
            {
                get
                {
                    return GetString("DeleteTable");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MergeCells
            {
                get
                {
                    return GetString("MergeCells");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SplitCells
            {
                get
                {
                    return GetString("SplitCells");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TableProperties
            {
                get
                {
                    return GetString("TableProperties");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RowProperties
            {
                get
                {
                    return GetString("RowProperties");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CellProperties
            {
                get
                {
                    return GetString("CellProperties");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ColumnProperties
            {
                get
                {
                    return GetString("ColumnProperties");
                }
            }
        }

        /// <summary>
        /// Holds no strings itself. Its nested classes use the prefix "ToolStrips." plus their own
        /// name, and most of their keys come in pairs: a caption key and a matching tooltip key.
        /// </summary>
        public static class ToolStrips
        {
            /// <summary>
            /// Fourteen texts under "ToolStrips.Review.", seven caption/ToolTip pairs whose two
            /// defaults are identical. Separate keys let a custom string change a caption without
            /// changing its tooltip. This class spells the suffix ToolTip, while Main, Objects,
            /// Table and Style use Tooltip; each literal must match its key exactly.
            /// </summary>
            public static class Review
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Fills fourteen keys once, before first use.
                /// </summary>
                static Review()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // AddComment defaults to "New Comment", unlike Comments.AddComment ("Add
                    // Comment").
                    _stringTable.Add("AddComment", "New Comment");
                    _stringTable.Add("AddCommentToolTip", "New Comment");
                    _stringTable.Add("ReplyComment", "Reply to Comment");
                    _stringTable.Add("ReplyCommentToolTip", "Reply to Comment");
                    _stringTable.Add("DeleteComment", "Delete Comment");
                    _stringTable.Add("DeleteCommentToolTip", "Delete Comment");
                    // The longest caption in this class; its tooltip has the same default.
                    _stringTable.Add("DeleteAllComments", "Delete All Comments in the Document");
                    _stringTable.Add("DeleteAllCommentsToolTip", "Delete All Comments in the Document");
                    _stringTable.Add("MovePreviousComment", "Previous Comment");
                    _stringTable.Add("MovePreviousCommentToolTip", "Previous Comment");
                    _stringTable.Add("MoveNextComment", "Next Comment");
                    _stringTable.Add("MoveNextCommentToolTip", "Next Comment");
                    _stringTable.Add("ShowComments", "Show Comments");
                    _stringTable.Add("ShowCommentsToolTip", "Show Comments");
                
                }
                static string GetString(string s)
                {
                    // For example, "ShowCommentsToolTip" becomes
                    // "ToolStrips.Review.ShowCommentsToolTip" with the fallback "Show Comments".
                    return StringsManager.GetCustomString(typeof(Strings), "ToolStrips.Review." + s, ((string)(_stringTable[s])), UICulture);
                }


                /// <summary>
                /// Resolves ToolStrips.Review.AddComment with the default "New Comment".
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AddComment
                {
                    get
                    {
                        return GetString("AddComment");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AddCommentToolTip
                {
                    get
                    {
                        return GetString("AddCommentToolTip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ReplyComment
                {
                    get
                    {
                        return GetString("ReplyComment");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ReplyCommentToolTip
                {
                    get
                    {
                        return GetString("ReplyCommentToolTip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeleteComment
                {
                    get
                    {
                        return GetString("DeleteComment");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeleteCommentToolTip
                {
                    get
                    {
                        return GetString("DeleteCommentToolTip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeleteAllComments
                {
                    get
                    {
                        return GetString("DeleteAllComments");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeleteAllCommentsToolTip
                {
                    get
                    {
                        return GetString("DeleteAllCommentsToolTip");
                    }
                }
                /// <summary>
                /// MovePreviousComment and MoveNextComment default to "Previous Comment" and "Next
                /// Comment": the keys carry Move, the texts do not.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MovePreviousComment
                {
                    get
                    {
                        return GetString("MovePreviousComment");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MovePreviousCommentToolTip
                {
                    get
                    {
                        return GetString("MovePreviousCommentToolTip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MoveNextComment
                {
                    get
                    {
                        return GetString("MoveNextComment");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string MoveNextCommentToolTip
                {
                    get
                    {
                        return GetString("MoveNextCommentToolTip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ShowComments
                {
                    get
                    {
                        return GetString("ShowComments");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ShowCommentsToolTip
                {
                    get
                    {
                        return GetString("ShowCommentsToolTip");
                    }
                }
           
            }

            /// <summary>
            /// Thirty texts under "ToolStrips.Main.", fifteen caption/Tooltip pairs. Unlike
            /// ContextMenu, the captions here contain no access-key ampersands.
            /// </summary>
            public static class Main
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Fills thirty keys once; a duplicate would throw during type initialization.
                /// </summary>
                static Main()
                {
                    _stringTable = new System.Collections.Hashtable();
                    // The NewFile caption is "New" and its tooltip is "New File"; neither text is
                    // the key itself.
                    _stringTable.Add("NewFile", "New");
                    _stringTable.Add("NewFileTooltip", "New File");
                    _stringTable.Add("OpenFile", "Open");
                    _stringTable.Add("OpenFileTooltip", "Open File");
                    _stringTable.Add("SaveFile", "Save");
                    _stringTable.Add("SaveFileTooltip", "Save File");
                    _stringTable.Add("Print", "Print");
                    _stringTable.Add("PrintTooltip", "Print");
                    _stringTable.Add("Cut", "Cut");
                    _stringTable.Add("CutTooltip", "Cut");
                    _stringTable.Add("Copy", "Copy");
                    _stringTable.Add("CopyTooltip", "Copy");
                    _stringTable.Add("Paste", "Paste");
                    _stringTable.Add("PasteTooltip", "Paste");
                    _stringTable.Add("Undo", "Undo");
                    _stringTable.Add("UndoTooltip", "Undo");
                    _stringTable.Add("Redo", "Redo");
                    _stringTable.Add("RedoTooltip", "Redo");
                    // The caption "Select all" and the tooltip "Select All" differ only in the
                    // case of one letter.
                    _stringTable.Add("SelectAll", "Select all");
                    _stringTable.Add("SelectAllTooltip", "Select All");
                    _stringTable.Add("Find", "Find");
                    _stringTable.Add("FindTooltip", "Find");
                    _stringTable.Add("Replace", "Replace");
                    _stringTable.Add("ReplaceTooltip", "Replace");
                    // Three view-mode pairs. The keys end in Mode, while the captions are the bare
                    // words "Design", "Source" and "Preview".
                    _stringTable.Add("DesignMode", "Design");
                    _stringTable.Add("DesignModeTooltip", "Design View");
                    _stringTable.Add("SourceMode", "Source");
                    _stringTable.Add("SourceModeTooltip", "Source View");
                    _stringTable.Add("PreviewMode", "Preview");
                    _stringTable.Add("PreviewModeTooltip", "Preview View");
                }

                static string GetString(string s)
                {
                    // For example, "UndoTooltip" becomes "ToolStrips.Main.UndoTooltip" with the
                    // fallback "Undo".
                    return StringsManager.GetCustomString(typeof(Strings), "ToolStrips.Main." + s, ((string)(_stringTable[s])), UICulture);
                }


                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string NewFile
                {
                    get
                    {
                        return GetString("NewFile");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string NewFileTooltip
                {
                    get
                    {
                        return GetString("NewFileTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string OpenFile
                {
                    get
                    {
                        return GetString("OpenFile");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string OpenFileTooltip
                {
                    get
                    {
                        return GetString("OpenFileTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SaveFile
                {
                    get
                    {
                        return GetString("SaveFile");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SaveFileTooltip
                {
                    get
                    {
                        return GetString("SaveFileTooltip");
                    }
                }
                /// <summary>
                /// Print and PrintTooltip both default to "Print", but they are separate keys.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Print
                {
                    get
                    {
                        return GetString("Print");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PrintTooltip
                {
                    get
                    {
                        return GetString("PrintTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Cut
                {
                    get
                    {
                        return GetString("Cut");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string CutTooltip
                {
                    get
                    {
                        return GetString("CutTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Copy
                {
                    get
                    {
                        return GetString("Copy");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string CopyTooltip
                {
                    get
                    {
                        return GetString("CopyTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Paste
                {
                    get
                    {
                        return GetString("Paste");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PasteTooltip
                {
                    get
                    {
                        return GetString("PasteTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Undo
                {
                    get
                    {
                        return GetString("Undo");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string UndoTooltip
                {
                    get
                    {
                        return GetString("UndoTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Redo
                {
                    get
                    {
                        return GetString("Redo");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string RedoTooltip
                {
                    get
                    {
                        return GetString("RedoTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SelectAll
                {
                    get
                    {
                        return GetString("SelectAll");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SelectAllTooltip
                {
                    get
                    {
                        return GetString("SelectAllTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Find
                {
                    get
                    {
                        return GetString("Find");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FindTooltip
                {
                    get
                    {
                        return GetString("FindTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Replace
                {
                    get
                    {
                        return GetString("Replace");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ReplaceTooltip
                {
                    get
                    {
                        return GetString("ReplaceTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DesignMode
                {
                    get
                    {
                        return GetString("DesignMode");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DesignModeTooltip
                {
                    get
                    {
                        return GetString("DesignModeTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SourceMode
                {
                    get
                    {
                        return GetString("SourceMode");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SourceModeTooltip
                {
                    get
                    {
                        return GetString("SourceModeTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PreviewMode
                {
                    get
                    {
                        return GetString("PreviewMode");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PreviewModeTooltip
                {
                    get
                    {
                        return GetString("PreviewModeTooltip");
                    }
                }

            }

            /// <summary>
            /// Ten texts, five caption/Tooltip pairs for inserted objects, under
            /// "ToolStrips.Objects.".
            /// </summary>
            public static class Objects
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Fills ten keys once.
                /// </summary>
                static Objects()
                {
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("Bookmark", "Bookmark");
                    _stringTable.Add("BookmarkTooltip", "Bookmark");
                    // The FlashMovie caption defaults to the single word "FlashMovie", while its
                    // tooltip is "Flash Movie".
                    _stringTable.Add("FlashMovie", "FlashMovie");
                    _stringTable.Add("FlashMovieTooltip", "Flash Movie");
                    _stringTable.Add("Hyperlink", "Hyperlink");
                    _stringTable.Add("HyperlinkTooltip", "Hyperlink");
                    _stringTable.Add("Picture", "Picture");
                    _stringTable.Add("PictureTooltip", "Picture");
                    _stringTable.Add("Table", "Table");
                    _stringTable.Add("TableTooltip", "Table");
                }

                static string GetString(string s)
                {
                    // "TableTooltip" becomes "ToolStrips.Objects.TableTooltip"; ToolStrips.Table
                    // is a separate class with its own prefix.
                    return StringsManager.GetCustomString(typeof(Strings), "ToolStrips.Objects." + s, ((string)(_stringTable[s])), UICulture);
                }


                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Bookmark
                {
                    get
                    {
                        return GetString("Bookmark");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BookmarkTooltip
                {
                    get
                    {
                        return GetString("BookmarkTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FlashMovie
                {
                    get
                    {
                        return GetString("FlashMovie");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FlashMovieTooltip
                {
                    get
                    {
                        return GetString("FlashMovieTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Hyperlink
                {
                    get
                    {
                        return GetString("Hyperlink");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string HyperlinkTooltip
                {
                    get
                    {
                        return GetString("HyperlinkTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Picture
                {
                    get
                    {
                        return GetString("Picture");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string PictureTooltip
                {
                    get
                    {
                        return GetString("PictureTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Table
                {
                    get
                    {
                        return GetString("Table");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string TableTooltip
                {
                    get
                    {
                        return GetString("TableTooltip");
                    }
                }
            }

            /// <summary>
            /// Twenty-two texts, eleven caption/Tooltip pairs, under "ToolStrips.Table.". The
            /// insert captions are short ("Row Above"), and their tooltips add the verb ("Insert
            /// Row Above").
            /// </summary>
            public static class Table
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Fills twenty-two keys once; the blank lines inside change nothing.
                /// </summary>
                static Table()
                {
                    _stringTable = new System.Collections.Hashtable();

                    // Same key name as TableContextMenu.InsertRowAbove, but this default is "Row
                    // Above", and the full key ToolStrips.Table.InsertRowAbove keeps the two
                    // apart.
                    _stringTable.Add("InsertRowAbove", "Row Above");
                    _stringTable.Add("InsertRowAboveTooltip", "Insert Row Above");
                    _stringTable.Add("InsertRowBelow", "Row Below");
                    _stringTable.Add("InsertRowBelowTooltip", "Insert Row Below");
                    _stringTable.Add("InsertColumnBefore", "Column Before");
                    _stringTable.Add("InsertColumnBeforeTooltip", "Insert Column Before");
                    _stringTable.Add("InsertColumnAfter", "Column After");
                    _stringTable.Add("InsertColumnAfterTooltip", "Insert Column After");
                    _stringTable.Add("TableProperties", "Table Properties");
                    _stringTable.Add("TablePropertiesTooltip", "Table Properties");
                    _stringTable.Add("RowProperties", "Row Properties");
                    _stringTable.Add("RowPropertiesTooltip", "Row Properties");
                    _stringTable.Add("ColumnProperties", "Column Properties");
                    _stringTable.Add("ColumnPropertiesTooltip", "Column Properties");
                    _stringTable.Add("CellProperties", "Cell Properties");
                    _stringTable.Add("CellPropertiesTooltip", "Cell Properties");
                    _stringTable.Add("DeleteTable", "Delete Table");
                    _stringTable.Add("DeleteTableTooltip", "Delete Table");
                    // DeleteRow and DeleteColumn are singular here, while TableContextMenu uses
                    // DeleteRows and DeleteColumns.
                    _stringTable.Add("DeleteRow", "Delete Row");
                    _stringTable.Add("DeleteRowTooltip", "Delete Row");
                    _stringTable.Add("DeleteColumn", "Delete Column");
                    _stringTable.Add("DeleteColumnTooltip", "Delete Column");

                }

                static string GetString(string s)
                {
                    // For example, "DeleteRow" becomes "ToolStrips.Table.DeleteRow" with the
                    // fallback "Delete Row".
                    return StringsManager.GetCustomString(typeof(Strings), "ToolStrips.Table." + s, ((string)(_stringTable[s])), UICulture);
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string InsertRowAbove
                {
                    get
                    {
                        return GetString("InsertRowAbove");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string InsertRowAboveTooltip
                {
                    get
                    {
                        return GetString("InsertRowAboveTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string InsertRowBelow
                {
                    get
                    {
                        return GetString("InsertRowBelow");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string InsertRowBelowTooltip
                {
                    get
                    {
                        return GetString("InsertRowBelowTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string InsertColumnBefore
                {
                    get
                    {
                        return GetString("InsertColumnBefore");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string InsertColumnBeforeTooltip
                {
                    get
                    {
                        return GetString("InsertColumnBeforeTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string InsertColumnAfter
                {
                    get
                    {
                        return GetString("InsertColumnAfter");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string InsertColumnAfterTooltip
                {
                    get
                    {
                        return GetString("InsertColumnAfterTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string TableProperties
                {
                    get
                    {
                        return GetString("TableProperties");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string TablePropertiesTooltip
                {
                    get
                    {
                        return GetString("TablePropertiesTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string RowProperties
                {
                    get
                    {
                        return GetString("RowProperties");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string RowPropertiesTooltip
                {
                    get
                    {
                        return GetString("RowPropertiesTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ColumnProperties
                {
                    get
                    {
                        return GetString("ColumnProperties");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ColumnPropertiesTooltip
                {
                    get
                    {
                        return GetString("ColumnPropertiesTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string CellProperties
                {
                    get
                    {
                        return GetString("CellProperties");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string CellPropertiesTooltip
                {
                    get
                    {
                        return GetString("CellPropertiesTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeleteTable
                {
                    get
                    {
                        return GetString("DeleteTable");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeleteTableTooltip
                {
                    get
                    {
                        return GetString("DeleteTableTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeleteRow
                {
                    get
                    {
                        return GetString("DeleteRow");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeleteRowTooltip
                {
                    get
                    {
                        return GetString("DeleteRowTooltip");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeleteColumn
                {
                    get
                    {
                        return GetString("DeleteColumn");
                    }
                }
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DeleteColumnTooltip
                {
                    get
                    {
                        return GetString("DeleteColumnTooltip");
                    }
                }
            }

            /// <summary>
            /// 64 texts under "ToolStrips.Style.": formatting captions and tooltips, border menu
            /// items with access keys, paragraph-style names, and font family and size choices.
            /// Three keys exist only as tooltips: ForeColorTooltip, BackColorTooltip and
            /// ParagraphBackColorTooltip.
            /// </summary>
            public static class Style
            {
                static System.Collections.Hashtable _stringTable;

                /// <summary>
                /// Makes 64 Adds. As in the other classes, any duplicate key makes type
                /// initialization fail, and every Style property then throws.
                /// </summary>
                static Style()
                {
                    _stringTable = new System.Collections.Hashtable();
                    _stringTable.Add("Bold", "Bold");
                    _stringTable.Add("BoldTooltip", "Bold");
                    _stringTable.Add("Underline", "Underline");
                    _stringTable.Add("UnderlineTooltip", "Underline");
                    _stringTable.Add("Italic", "Italic");
                    _stringTable.Add("ItalicTooltip", "Italic");
                    _stringTable.Add("Strikethrough", "Strikethrough");
                    _stringTable.Add("StrikethroughTooltip", "Strikethrough");
                    _stringTable.Add("ClearFormatting", "Clear Formatting");
                    _stringTable.Add("ClearFormattingTooltip", "Clear Formatting");
                    _stringTable.Add("Subscript", "Subscript");
                    _stringTable.Add("SubscriptTooltip", "Subscript");
                    _stringTable.Add("Superscript", "Superscript");
                    _stringTable.Add("SuperscriptTooltip", "Superscript");
                    // The SmallFont caption is "Small" and its tooltip "Small Font"; BigFont
                    // follows the same pattern.
                    _stringTable.Add("SmallFont", "Small");
                    _stringTable.Add("SmallFontTooltip", "Small Font");
                    _stringTable.Add("BigFont", "Big");
                    _stringTable.Add("BigFontTooltip", "Big Font");
                    // The align captions are single words (Left, Center, Right, Justify); their
                    // tooltips add "Align Text".
                    _stringTable.Add("AlignLeft", "Left");
                    _stringTable.Add("AlignLeftTooltip", "Align Text Left");
                    _stringTable.Add("AlignCenter", "Center");
                    _stringTable.Add("AlignCenterTooltip", "Align Text Center");
                    _stringTable.Add("AlignRight", "Right");
                    _stringTable.Add("AlignRightTooltip", "Align Text Right");
                    _stringTable.Add("AlignJustify", "Justify");
                    _stringTable.Add("AlignJustifyTooltip", "Align Text Justify");
                    _stringTable.Add("BulletedList", "Bulleted List");
                    _stringTable.Add("BulletedListTooltip", "Bulleted List");
                    _stringTable.Add("NumberedList", "Numbered List");
                    _stringTable.Add("NumberedListTooltip", "Numbered List");
                    _stringTable.Add("IncreaseIndent", "Increase Indent");
                    _stringTable.Add("IncreaseIndentTooltip", "Increase Indent");
                    _stringTable.Add("DecreaseIndent", "Decrease Indent");
                    _stringTable.Add("DecreaseIndentTooltip", "Decrease Indent");
                    // Three tooltip-only keys. The table holds no caption key for them.
                    _stringTable.Add("ForeColorTooltip", "Font Color");
                    _stringTable.Add("BackColorTooltip", "Text Highlight Color");
                    _stringTable.Add("ParagraphBackColorTooltip", "Shading");
                    // The border captions carry access keys: "&All Borders" marks A and "To&p
                    // Border" marks p.
                    _stringTable.Add("BorderAll", "&All Borders");
                    _stringTable.Add("BorderAllTooltip", "All Borders");
                    _stringTable.Add("BorderTop", "To&p Border");
                    _stringTable.Add("BorderTopTooltip", "Top Border");
                    _stringTable.Add("BorderLeft", "&Left Border");
                    _stringTable.Add("BorderLeftTooltip", "Left Border");
                    _stringTable.Add("BorderBottom", "&Bottom Border");
                    _stringTable.Add("BorderBottomTooltip", "Bottom Border");
                    _stringTable.Add("BorderRight", "&Right Border");
                    _stringTable.Add("BorderRightTooltip", "Right Border");
                    _stringTable.Add("BorderNone", "&No Border");
                    _stringTable.Add("BorderNoneTooltip", "No Border");
                    // StyleNone defaults to "(None)", in parentheses.
                    _stringTable.Add("StyleNone", "(None)");
                    // The paragraph style names include their HTML tag in angle brackets as plain
                    // text.
                    _stringTable.Add("StyleParagraph", "Paragraph <p>");
                    // The heading template uses {0} twice: formatted with 2, it gives "Heading 2
                    // <h2>", with both slots taking the same argument.
                    _stringTable.Add("StyleHeading", "Heading {0} <h{0}>");
                    _stringTable.Add("StyleUnorderedList", "Unordered List <ul>");
                    _stringTable.Add("StyleOrderedList", "Ordered List <ol>");
                    _stringTable.Add("StylePreformattedText", "Preformatted <pre>");
                    // The default font family and size entries are parenthesised labels, not font
                    // names or sizes.
                    _stringTable.Add("DefaultFontFamily", "(Default Font)");
                    _stringTable.Add("DefaultFontSize", "(Default Size)");
                    // Seven size entries. Each key carries the point size, and each default starts
                    // with a number from 1 to 7; for example, FontSize18pt defaults to "5 (18
                    // pt)".
                    _stringTable.Add("FontSize8pt", "1 (8 pt)");
                    _stringTable.Add("FontSize10pt", "2 (10 pt)");
                    _stringTable.Add("FontSize12pt", "3 (12 pt)");
                    _stringTable.Add("FontSize14pt", "4 (14 pt)");
                    _stringTable.Add("FontSize18pt", "5 (18 pt)");
                    _stringTable.Add("FontSize24pt", "6 (24 pt)");
                    _stringTable.Add("FontSize36pt", "7 (36 pt)");

                }

                static string GetString(string s)
                {
                    // For example, "FontSize8pt" becomes "ToolStrips.Style.FontSize8pt" with the
                    // fallback "1 (8 pt)".
                    return StringsManager.GetCustomString(typeof(Strings), "ToolStrips.Style." + s, ((string)(_stringTable[s])), UICulture);
                }
                
                
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Bold
                {
                    get
                    {
                        return GetString("Bold");
                    }
                }
                
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BoldTooltip
                {
                    get
                    {
                        return GetString("BoldTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Underline
                {
                    get
                    {
                        return GetString("Underline");
                    }
                }


                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string UnderlineTooltip
                {
                    get
                    {
                        return GetString("UnderlineTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Italic
                {
                    get
                    {
                        return GetString("Italic");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ItalicTooltip
                {
                    get
                    {
                        return GetString("ItalicTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Strikethrough
                {
                    get
                    {
                        return GetString("Strikethrough");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StrikethroughTooltip
                {
                    get
                    {
                        return GetString("StrikethroughTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ClearFormatting
                {
                    get
                    {
                        return GetString("ClearFormatting");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ClearFormattingTooltip
                {
                    get
                    {
                        return GetString("ClearFormattingTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Subscript
                {
                    get
                    {
                        return GetString("Subscript");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SubscriptTooltip
                {
                    get
                    {
                        return GetString("SubscriptTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string Superscript
                {
                    get
                    {
                        return GetString("Superscript");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SuperscriptTooltip
                {
                    get
                    {
                        return GetString("SuperscriptTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SmallFont
                {
                    get
                    {
                        return GetString("SmallFont");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string SmallFontTooltip
                {
                    get
                    {
                        return GetString("SmallFontTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BigFont
                {
                    get
                    {
                        return GetString("BigFont");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BigFontTooltip
                {
                    get
                    {
                        return GetString("BigFontTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AlignLeft
                {
                    get
                    {
                        return GetString("AlignLeft");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AlignLeftTooltip
                {
                    get
                    {
                        return GetString("AlignLeftTooltip");
                    }
                }


                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AlignCenter
                {
                    get
                    {
                        return GetString("AlignCenter");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AlignCenterTooltip
                {
                    get
                    {
                        return GetString("AlignCenterTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AlignRight
                {
                    get
                    {
                        return GetString("AlignRight");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AlignRightTooltip
                {
                    get
                    {
                        return GetString("AlignRightTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AlignJustify
                {
                    get
                    {
                        return GetString("AlignJustify");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string AlignJustifyTooltip
                {
                    get
                    {
                        return GetString("AlignJustifyTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BulletedList
                {
                    get
                    {
                        return GetString("BulletedList");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BulletedListTooltip
                {
                    get
                    {
                        return GetString("BulletedListTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string NumberedList
                {
                    get
                    {
                        return GetString("NumberedList");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string NumberedListTooltip
                {
                    get
                    {
                        return GetString("NumberedListTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string IncreaseIndent
                {
                    get
                    {
                        return GetString("IncreaseIndent");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string IncreaseIndentTooltip
                {
                    get
                    {
                        return GetString("IncreaseIndentTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DecreaseIndent
                {
                    get
                    {
                        return GetString("DecreaseIndent");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DecreaseIndentTooltip
                {
                    get
                    {
                        return GetString("DecreaseIndentTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ForeColorTooltip
                {
                    get
                    {
                        return GetString("ForeColorTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BackColorTooltip
                {
                    get
                    {
                        return GetString("BackColorTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string ParagraphBackColorTooltip
                {
                    get
                    {
                        return GetString("ParagraphBackColorTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderAll
                {
                    get
                    {
                        return GetString("BorderAll");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderAllTooltip
                {
                    get
                    {
                        return GetString("BorderAllTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderTop
                {
                    get
                    {
                        return GetString("BorderTop");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderTopTooltip
                {
                    get
                    {
                        return GetString("BorderTopTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderLeft
                {
                    get
                    {
                        return GetString("BorderLeft");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderLeftTooltip
                {
                    get
                    {
                        return GetString("BorderLeftTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderBottom
                {
                    get
                    {
                        return GetString("BorderBottom");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderBottomTooltip
                {
                    get
                    {
                        return GetString("BorderBottomTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderRight
                {
                    get
                    {
                        return GetString("BorderRight");
                    }
                }

                /// <summary>
                /// The property name BordersRightTooltip differs from its key, BorderRightTooltip,
                /// which is the key in the table. The lookup uses
                /// ToolStrips.Style.BorderRightTooltip.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BordersRightTooltip
                {
                    get
                    {
                        return GetString("BorderRightTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderNone
                {
                    get
                    {
                        return GetString("BorderNone");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string BorderNoneTooltip
                {
                    get
                    {
                        return GetString("BorderNoneTooltip");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StyleNone
                {
                    get
                    {
                        return GetString("StyleNone");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StyleParagraph
                {
                    get
                    {
                        return GetString("StyleParagraph");
                    }
                }

                /// <summary>
                /// Returns "Heading {0} &lt;h{0}&gt;" unformatted.
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StyleHeading
                {
                    get
                    {
                        return GetString("StyleHeading");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StyleUnorderedList
                {
                    get
                    {
                        return GetString("StyleUnorderedList");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StyleOrderedList
                {
                    get
                    {
                        return GetString("StyleOrderedList");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string StylePreformattedText
                {
                    get
                    {
                        return GetString("StylePreformattedText");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DefaultFontFamily
                {
                    get
                    {
                        return GetString("DefaultFontFamily");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string DefaultFontSize
                {
                    get
                    {
                        return GetString("DefaultFontSize");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FontSize8pt
                {
                    get
                    {
                        return GetString("FontSize8pt");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FontSize10pt
                {
                    get
                    {
                        return GetString("FontSize10pt");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FontSize12pt
                {
                    get
                    {
                        return GetString("FontSize12pt");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FontSize14pt
                {
                    get
                    {
                        return GetString("FontSize14pt");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FontSize18pt
                {
                    get
                    {
                        return GetString("FontSize18pt");
                    }
                }

                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FontSize24pt
                {
                    get
                    {
                        return GetString("FontSize24pt");
                    }
                }

                /// <summary>
                /// The last size entry, "7 (36 pt)".
                /// </summary>
                [C1.Win.Localization.EndUserLocalizeOptions()]
                public static string FontSize36pt
                {
                    get
                    {
                        return GetString("FontSize36pt");
                    }
                }             
            }
        }

        /// <summary>
        /// Thirty-six action names under "Transactions.". Some are complete phrases ("Apply
        /// formatting"), some are lower-case single words ("attribute", "node"), and one is the
        /// two-slot template CommonActionTemplate.
        /// </summary>
        public static class Transactions
        {
            static System.Collections.Hashtable _stringTable;

            /// <summary>
            /// Fills thirty-six keys once, before first use.
            /// </summary>
            static Transactions()
            {
                _stringTable = new System.Collections.Hashtable();
                // DefaultName defaults to "Edit document".
                _stringTable.Add("DefaultName", "Edit document");
                _stringTable.Add("Typing", "Typing");
                _stringTable.Add("Cut", "Cut");
                _stringTable.Add("Paste", "Paste");
                _stringTable.Add("Drop", "Drop");
                // A lower-case default. Formatting CommonActionTemplate with "Change" and
                // "attribute" gives "Change attribute".
                _stringTable.Add("Attribute", "attribute");
                _stringTable.Add("ApplyFormatting", "Apply formatting");
                _stringTable.Add("ApplyStyle", "Apply style");
                _stringTable.Add("Change", "Change");
                _stringTable.Add("ChangeItem", "Change item");
                // A two-slot template, "{0} {1}": with "Insert" and "node", it yields "Insert
                // node". A custom string may reorder it to "{1} {0}", and the result follows.
                _stringTable.Add("CommonActionTemplate", "{0} {1}");
                _stringTable.Add("DecreaseIndent", "Decrease Indent");
                _stringTable.Add("DeleteTableCellsRangeContent", "Delete table cell range content");
                _stringTable.Add("EmptyAction", "Empty action");
                _stringTable.Add("FixSource", "Fix source code");
                _stringTable.Add("FlashMovieResize", "Flash Movie resize");
                _stringTable.Add("IncreaseIndent", "Increase Indent");
                _stringTable.Add("Insert", "Insert");
                _stringTable.Add("NewItem", "Insert item");
                // Node defaults to the lower-case word "node".
                _stringTable.Add("Node", "node");
                _stringTable.Add("Remove", "Remove");
                _stringTable.Add("RemoveDeletedBookmarks", "Remove deleted bookmarks");
                _stringTable.Add("RemoveFormatting", "Remove formatting");
                _stringTable.Add("RemoveStyle", "Remove style");
                _stringTable.Add("SetAttribute", "Set attribute");
                // SetRangeText defaults to "Set text": the key and the text differ.
                _stringTable.Add("SetRangeText", "Set text");
                _stringTable.Add("SetDocumentText", "Set document text");
                _stringTable.Add("SourceModeChanges", "Source mode changes");
                _stringTable.Add("TableColumnResize", "Table column resize");
                _stringTable.Add("TableResize", "Table resize");
                _stringTable.Add("PictureResize", "Picture resize");
                _stringTable.Add("WriteXML", "Write XML");
                _stringTable.Add("AddComment", "Add Comment");
                _stringTable.Add("ReplyComment", "Reply to Comment");
                _stringTable.Add("RemoveComment", "Remove Comment");
                _stringTable.Add("RemoveComments", "Remove Comments");
            }

            static string GetString(string s)
            {
                // For example, "TableResize" becomes "Transactions.TableResize" with the fallback
                // "Table resize".
                return StringsManager.GetCustomString(typeof(Strings), "Transactions." + s, ((string)(_stringTable[s])), UICulture);
            }


            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DefaultName
            {
                get
                {
                    return GetString("DefaultName");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Typing
            {
                get
                {
                    return GetString("Typing");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Cut
            {
                get
                {
                    return GetString("Cut");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Paste
            {
                get
                {
                    return GetString("Paste");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Drop
            {
                get
                {
                    return GetString("Drop");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Attribute
            {
                get
                {
                    return GetString("Attribute");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ApplyFormatting
            {
                get
                {
                    return GetString("ApplyFormatting");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ApplyStyle
            {
                get
                {
                    return GetString("ApplyStyle");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Change
            {
                get
                {
                    return GetString("Change");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ChangeItem
            {
                get
                {
                    return GetString("ChangeItem");
                }
            }
            /// <summary>
            /// Returns "{0} {1}" unformatted. Both placeholders must survive in a custom string, or
            /// one argument goes missing from the result.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CommonActionTemplate
            {
                get
                {
                    return GetString("CommonActionTemplate");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DecreaseIndent
            {
                get
                {
                    return GetString("DecreaseIndent");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DeleteTableCellsRangeContent
            {
                get
                {
                    return GetString("DeleteTableCellsRangeContent");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string EmptyAction
            {
                get
                {
                    return GetString("EmptyAction");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FixSource
            {
                get
                {
                    return GetString("FixSource");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IncreaseIndent
            {
                get
                {
                    return GetString("IncreaseIndent");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Insert
            {
                get
                {
                    return GetString("Insert");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NewItem
            {
                get
                {
                    return GetString("NewItem");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Node
            {
                get
                {
                    return GetString("Node");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Remove
            {
                get
                {
                    return GetString("Remove");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RemoveDeletedBookmarks
            {
                get
                {
                    return GetString("RemoveDeletedBookmarks");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RemoveFormatting
            {
                get
                {
                    return GetString("RemoveFormatting");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RemoveStyle
            {
                get
                {
                    return GetString("RemoveStyle");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SetAttribute
            {
                get
                {
                    return GetString("SetAttribute");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SetRangeText
            {
                get
                {
                    return GetString("SetRangeText");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SetDocumentText
            {
                get
                {
                    return GetString("SetDocumentText");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SourceModeChanges
            {
                get
                {
                    return GetString("SourceModeChanges");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TableColumnResize
            {
                get
                {
                    return GetString("TableColumnResize");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TableResize
            {
                get
                {
                    return GetString("TableResize");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PictureResize
            {
                get
                {
                    return GetString("PictureResize");
                }
            }

            /// <summary>
            /// The FlashMovieResize property comes after PictureResize, although its Add comes
            /// earlier; order does not affect lookups.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FlashMovieResize
            {
                get {
                    return GetString("FlashMovieResize");
                }
            }

            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WriteXML
            {
                get
                {
                    return GetString("WriteXML");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AddComment
            {
                get
                {
                    return GetString("AddComment");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ReplyComment
            {
                get
                {
                    return GetString("ReplyComment");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RemoveComment
            {
                get
                {
                    return GetString("RemoveComment");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RemoveComments
            {
                get
                {
                    return GetString("RemoveComments");
                }
            }

        }

        /// <summary>
        /// Three column headers under "Validation.": Column, Line and Error Description.
        /// </summary>
        public static class Validation
        {
            static System.Collections.Hashtable _stringTable;
            
            /// <summary>
            /// Fills the three keys once.
            /// </summary>
            static Validation()
            {
                _stringTable = new System.Collections.Hashtable();
                _stringTable.Add("ValidateErrorColumn", "Column");
                _stringTable.Add("ValidateErrorLine", "Line");
                _stringTable.Add("ValidateErrorsDescription", "Error Description");
            }

            static string GetString(string s)
            {
                // For example, "ValidateErrorLine" becomes "Validation.ValidateErrorLine" with the
                // fallback "Line".
                return StringsManager.GetCustomString(typeof(Strings), "Validation." + s, ((string)(_stringTable[s])), UICulture);
            }


            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ValidateErrorColumn
            {
                get
                {
                    return GetString("ValidateErrorColumn");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ValidateErrorLine
            {
                get
                {
                    return GetString("ValidateErrorLine");
                }
            }
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ValidateErrorsDescription
            {
                get
                {
                    return GetString("ValidateErrorsDescription");
                }
            }
        }

    }
}
