/*
 * Holds the design-time texts as static properties. Each getter passes its own MethodBase and an
 * English text to StringsManager.GetString and returns the result. The MethodBase it passes
 * belongs to the property getter, so each property identifies itself by name and declaring type
 * rather than by a literal key. Verb texts sit in the nested Actions class, and UICulture caches
 * the culture from its first read.
 */
using System.ComponentModel;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Globalization;


namespace C1.Win.C1Tile.Localization
{
    /// <summary>
    /// Strings used in Design Time.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
	{
        /// <summary>
        /// Settable by the host. It is never assigned within this class, so it stays null until set
        /// from outside.
        /// </summary>
        public static ResourceManager ResourceManager { get; set; }
        private static CultureInfo _ci;

        /// <summary>
        /// The appropriate culture info depends on hosting scenarios.
        /// </summary>
        public static CultureInfo UICulture
        {
            get
            {
                // The culture is captured on the first read and kept. A later change to the
                // thread's CurrentUICulture is not picked up, unlike Strings.UICulture, which
                // reads it each time.
                if (_ci == null)
                {
                    _ci = CultureInfo.CurrentUICulture;
                }
                return _ci;
            }
        }

#region Gettings        
        public static string DefaultItem
        {
            // MethodBase.GetCurrentMethod() here returns the getter of this property; the same
            // pattern repeats in every property below.
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "(default)"); }            
        }

        public static string AutoPopupSmartTag
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates whether the smart tag panel should appear when a Tile or Group is selected."); }
        }

        public static string Categorized
        {
            // The ampersand marks the next letter as the access key in Windows Forms text that
            // honors mnemonics, so "&Categorized" underlines C; Alphabetic, Reset and Description
            // follow the same form.
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Categorized"); }            
        }

        public static string Alphabetic
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Alphabetic"); }
        }

        public static string Reset
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Reset"); }
        }

        public static string Description
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Description"); }
        }

        public static string MoveItemUp
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move the selected item up"); }
        }

        public static string MoveItemDown
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move the selected item down"); }
        }

        public static string DuplicateItem
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Duplicate the selected item"); }
        }

        public static string CollectionEditor
        {
            // Format string with two placeholders joined by a dot, for example "{0}.{1}" with
            // "Tile" and "Groups" gives "Tile.Groups Collection Editor".
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}.{1} Collection Editor"); }
        }

        public static string TileX
        {
            // Single-placeholder name patterns: TileX, GroupX and TemplateX expect one argument,
            // such as 3 giving "Tile 3".
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile {0}"); }
        }

        public static string GroupX
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Group {0}"); }
        }

        public static string TemplateX
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Template {0}"); }
        }

        public static string NewTile
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "New Tile"); }
        }

        public static string NewGroup
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "New Group"); }
        }

        public static string NewTemplate
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "New Template"); }
        }

        public static string Group1
        {
            // Group1 and Tile1 through Tile3 are complete texts with the numbers already inside;
            // they take no format argument.
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Group 1"); }
        }

        public static string Tile1
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile 1"); }
        }

        public static string Tile2
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile 2"); }
        }

        public static string Tile3
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile 3"); }
        }

        public static string FileNamePattern
        {
            // Pipe-separated description and pattern pairs in the form file dialog Filter
            // properties take: two entries, the XML pattern first and the all-files pattern
            // second.
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "XML files|*.xml|All files|*.*"); }
        }

        /// <summary>
        /// Strings for actions (verbs).
        /// </summary>
        public static class Actions
        {
            public static string TileText
            {
                // Nested class, so each getter's MethodBase has Actions as its declaring type,
                // which sets these apart from outer members.
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile Text"); }            
            }

            public static string ToolTipText
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ToolTip Text"); }
            }
            
            public static string TileGroup
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile Group"); }
            }
            
            public static string TileIndex
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile Index"); }
            }

            public static string HorizontalSize
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Horizontal Size"); }
            }

            public static string VerticalSize
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Vertical Size"); }
            }

            public static string ShowSlides
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Slides"); }
            }

            public static string Template
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Template"); }
            }

            public static string EditTemplateElements
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Template Elements"); }
            }

            public static string EditSlides
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Slides"); }
            }

            public static string SelectGroup
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select Group"); }
            }

            public static string SelectC1TileControl
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select C1TileControl"); }
            }
            
            public static string GroupText
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Group Text"); }
            }
            
            public static string GroupIndex
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Group Index"); }
            }

            public static string EditTiles
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Tiles"); }
            }
            
            /// <summary>
            /// The shortest verb text; it shares its wording with no outer property.
            /// </summary>
            public static string Text
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text"); }
            }
            
            public static string EditTemplates
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Templates"); }
            }

            public static string EditDefaultTemplateElements
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Default Template Elements"); }
            }

            public static string EditDefaultTemplateSlides
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Default Template Slides"); }
            }
            
            public static string EditGroups
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Groups"); }
            }

            public static string AutomaticLayout
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Automatic Layout"); }
            }

            /// <summary>
            /// Texts for toggles of control behavior; PassthroughNavigation shares its name with
            /// the control property it labels.
            /// </summary>
            public static string PassthroughNavigation
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Passthrough Navigation"); }
            }

            public static string VerticalOrientation
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Vertical Orientation"); }
            }

            public static string AllowChecking
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Allow Checking Tiles"); }
            }

            public static string AllowRearranging
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Allow Rearranging Tiles"); }
            }

            public static string LoadFromXMLFile
            {
                // The load and save texts pair with FileNamePattern above, which describes the
                // files involved.
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load From XML File"); }
            }
            
            public static string SaveAsXMLFile
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save As XML File"); }
            }

            public static string DockInParentContainer
            {
                // Dock and undock texts form a pair with opposite wording.
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dock in Parent Container"); }
            }

            public static string UndockInParentContainer
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Undock in Parent Container"); }
            }

            public static string AboutC1TileControl
            {
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About C1TileControl"); }
            }

            public static string AutoPopupSmartTag
            {
                // Shares its name with the outer AutoPopupSmartTag, but the getter's declaring
                // type differs, so the MethodBase passed is different and the text is a short
                // label instead of a full sentence.
                get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Auto Popup SmartTag"); }
            }
        }
#endregion Gettings

    }
}
