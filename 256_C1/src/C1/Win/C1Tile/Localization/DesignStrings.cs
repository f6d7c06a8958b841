using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Globalization;
using System.Text;

namespace C1.Win.C1Tile.Localization
{
/// <summary>
/// Contains all localizable resources for the assembly, you can replace resource manager with new one 
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
	{
		/// <summary>
		/// Set from outside to replace the resource source; nothing here assigns it.
		/// </summary>
		private static System.Resources.ResourceManager _rm;
		/// <summary>
		/// Gets or sets the resource manager.
		/// </summary>
		public static System.Resources.ResourceManager ResourceManager
		{
			get { return _rm; }
			set { _rm = value; }
		}

		private static System.Globalization.CultureInfo _ci;
		/// <summary>
		/// Resolved once and cached, so later changes to the thread's UI culture are not seen.
		/// Korean, Chinese and English cultures are kept as is; any other culture falls back to
		/// Japanese.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				if (_ci == null)
				{
					_ci = System.Globalization.CultureInfo.CurrentUICulture;
					// Prefix checks on the culture name, so for example "en-GB" and "zh-Hant" both
					// count as supported.
					if (!_ci.Name.StartsWith("ja") && !_ci.Name.StartsWith("ko") && !_ci.Name.StartsWith("zh") && !_ci.Name.StartsWith("en"))
						_ci = CultureInfo.InvariantCulture;
				}
				return _ci;
			}
		}
		/// <summary>
        /// Gets string for the (default) resource key
		/// </summary>
        public static string DefaultItem 
		{
            // Each property passes its own getter method, so the lookup key comes from the
            // property name; the literal is the text returned when no translation is found.
            // Renaming a property changes its key.
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(default)"); }
		}

		/// <summary>
        /// Gets string for the Indicates whether the smart tag panel should appear when a Tile or Group is selected. resource key
		/// </summary>
        public static string AutoPopupSmartTag 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Indicates whether the smart tag panel should appear when a Tile or Group is selected."); }
		}

		/// <summary>
        /// Gets string for the &Categorized resource key
		/// </summary>
        public static string Categorized 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Categorized"); }
		}

		/// <summary>
        /// Gets string for the &Alphabetic resource key
		/// </summary>
        public static string Alphabetic 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Alphabetic"); }
		}

		/// <summary>
        /// Gets string for the &Reset resource key
		/// </summary>
        public static string Reset 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Reset"); }
		}

		/// <summary>
        /// Gets string for the &Description resource key
		/// </summary>
        public static string Description 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "&Description"); }
		}

		/// <summary>
        /// Gets string for the Move the selected item up resource key
		/// </summary>
        public static string MoveItemUp 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Move the selected item up"); }
		}

		/// <summary>
        /// Gets string for the Move the selected item down resource key
		/// </summary>
        public static string MoveItemDown 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Move the selected item down"); }
		}

		/// <summary>
        /// Gets string for the Duplicate the selected item resource key
		/// </summary>
        public static string DuplicateItem 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Duplicate the selected item"); }
		}

		/// <summary>
        /// Gets string for the {0}.{1} Collection Editor resource key
		/// </summary>
        public static string CollectionEditor 
		{
            // Format string with two placeholders; callers must supply both arguments.
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "{0}.{1} Collection Editor"); }
		}

		/// <summary>
        /// Gets string for the Tile {0} resource key
		/// </summary>
        public static string TileX 
		{
            // Single placeholder filled with the tile number or name by callers.
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tile {0}"); }
		}

		/// <summary>
        /// Gets string for the Group {0} resource key
		/// </summary>
        public static string GroupX 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Group {0}"); }
		}

		/// <summary>
        /// Gets string for the Template {0} resource key
		/// </summary>
        public static string TemplateX 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Template {0}"); }
		}

		/// <summary>
        /// Gets string for the New Tile resource key
		/// </summary>
        public static string NewTile 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "New Tile"); }
		}

		/// <summary>
        /// Gets string for the New Group resource key
		/// </summary>
        public static string NewGroup 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "New Group"); }
		}

		/// <summary>
        /// Gets string for the New Template resource key
		/// </summary>
        public static string NewTemplate 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "New Template"); }
		}

		/// <summary>
        /// Gets string for the Group 1 resource key
		/// </summary>
        public static string Group1 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Group 1"); }
		}

		/// <summary>
        /// Gets string for the Tile 1 resource key
		/// </summary>
        public static string Tile1 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tile 1"); }
		}

		/// <summary>
        /// Gets string for the Tile 2 resource key
		/// </summary>
        public static string Tile2 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tile 2"); }
		}

		/// <summary>
        /// Gets string for the Tile 3 resource key
		/// </summary>
        public static string Tile3 
		{
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tile 3"); }
		}

		/// <summary>
        /// Gets string for the XML files|*.xml|All files|*.* resource key
		/// </summary>
        public static string FileNamePattern 
		{
            // File-dialog filter in description|pattern pairs; a translation must keep the pipe
            // separators and patterns.
            get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "XML files|*.xml|All files|*.*"); }
		}

		/// <summary>
		/// Gets localized strings for the UI editors used by C1TileControl designer
		/// </summary>
		public static class Actions
		{

			/// <summary>
			/// Gets string for the Tile Text resource key
			/// </summary>
			public static string TileText
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tile Text"); }
			}

			/// <summary>
			/// Gets string for the ToolTip Text resource key
			/// </summary>
			public static string ToolTipText
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "ToolTip Text"); }
			}

			/// <summary>
			/// Gets string for the Tile Group resource key
			/// </summary>
			public static string TileGroup
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tile Group"); }
			}

			/// <summary>
			/// Gets string for the Tile Index resource key
			/// </summary>
			public static string TileIndex
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tile Index"); }
			}

			/// <summary>
			/// Gets string for the Horizontal Size resource key
			/// </summary>
			public static string HorizontalSize
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Horizontal Size"); }
			}

			/// <summary>
			/// Gets string for the Vertical Size resource key
			/// </summary>
			public static string VerticalSize
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Vertical Size"); }
			}

			/// <summary>
			/// Gets string for the Show Slides resource key
			/// </summary>
			public static string ShowSlides
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Show Slides"); }
			}

			/// <summary>
			/// Gets string for the Template resource key
			/// </summary>
			public static string Template
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Template"); }
			}

			/// <summary>
			/// Gets string for the Edit Template Elements resource key
			/// </summary>
			public static string EditTemplateElements
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Template Elements"); }
			}

			/// <summary>
			/// Gets string for the Edit Slides resource key
			/// </summary>
			public static string EditSlides
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Slides"); }
			}

			/// <summary>
			/// Gets string for the Select Group resource key
			/// </summary>
			public static string SelectGroup
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Select Group"); }
			}

			/// <summary>
			/// Gets string for the Select C1TileControl resource key
			/// </summary>
			public static string SelectC1TileControl
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Select C1TileControl"); }
			}

			/// <summary>
			/// Gets string for the Group Text resource key
			/// </summary>
			public static string GroupText
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Group Text"); }
			}

			/// <summary>
			/// Gets string for the Group Index resource key
			/// </summary>
			public static string GroupIndex
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Group Index"); }
			}

			/// <summary>
			/// Gets string for the Edit Tiles resource key
			/// </summary>
			public static string EditTiles
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Tiles"); }
			}

			/// <summary>
			/// Gets string for the Text resource key
			/// </summary>
			public static string Text
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Text"); }
			}

			/// <summary>
			/// Gets string for the Edit Templates resource key
			/// </summary>
			public static string EditTemplates
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Templates"); }
			}

			/// <summary>
			/// Gets string for the Edit Default Template Elements resource key
			/// </summary>
			public static string EditDefaultTemplateElements
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Default Template Elements"); }
			}

			/// <summary>
			/// Gets string for the Edit Default Template Slides resource key
			/// </summary>
			public static string EditDefaultTemplateSlides
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Default Template Slides"); }
			}

			/// <summary>
			/// Gets string for the Edit Groups resource key
			/// </summary>
			public static string EditGroups
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Groups"); }
			}

			/// <summary>
			/// Gets string for the Automatic Layout resource key
			/// </summary>
			public static string AutomaticLayout
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Automatic Layout"); }
			}

			/// <summary>
			/// Gets string for the Passthrough Navigation resource key
			/// </summary>
			public static string PassthroughNavigation
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Passthrough Navigation"); }
			}

			/// <summary>
			/// Gets string for the Vertical Orientation resource key
			/// </summary>
			public static string VerticalOrientation
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Vertical Orientation"); }
			}

			/// <summary>
			/// Gets string for the Allow Checking Tiles resource key
			/// </summary>
			public static string AllowChecking
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Allow Checking Tiles"); }
			}

			/// <summary>
			/// Gets string for the Allow Rearranging Tiles resource key
			/// </summary>
			public static string AllowRearranging
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Allow Rearranging Tiles"); }
			}

			/// <summary>
			/// Gets string for the Load From XML File resource key
			/// </summary>
			public static string LoadFromXMLFile
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Load From XML File"); }
			}

			/// <summary>
			/// Gets string for the Save As XML File resource key
			/// </summary>
			public static string SaveAsXMLFile
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save As XML File"); }
			}

			/// <summary>
			/// Gets string for the Dock in Parent Container resource key
			/// </summary>
			public static string DockInParentContainer
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Dock in Parent Container"); }
			}

			/// <summary>
			/// Gets string for the Undock in Parent Container resource key
			/// </summary>
			public static string UndockInParentContainer
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Undock in Parent Container"); }
			}

			/// <summary>
			/// Gets string for the About C1TileControl resource key
			/// </summary>
			public static string AboutC1TileControl
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About C1TileControl"); }
			}

			/// <summary>
			/// Gets string for the Auto Popup SmartTag resource key
			/// </summary>
			public static string AutoPopupSmartTag
			{
                get { return Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Auto Popup SmartTag"); }
			}

		}
	}
}
