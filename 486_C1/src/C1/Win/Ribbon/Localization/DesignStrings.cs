// Written from its callers: the design-time strings of the ribbon (namespace DesignStrings, class MiscStrings),
// which the designers, floaties and editors of 486_C1 and 527_C1WinRibbon read and no part declares. Each
// string is looked up by its getter's name through the framework's StringsManager, with the text its name
// gives as the fallback; the members are those the built files call.
// The designers name the strings as DesignStrings.MiscStrings under a using of C1.Win.Ribbon.Localization: one alias
// of the whole assembly gives them that name.
global using DesignStrings = C1.Win.Ribbon.Localization.DesignStrings;
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.Ribbon.Localization.DesignStrings
{
	/// <summary>
	/// Texts of the ribbon's design-time forms and menus.
	/// </summary>
	public static class MiscStrings
	{
		public static string SelectImage
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select Image"); }
		}

		public static string Recommended
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Recommended"); }
		}

		public static string Path
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Path"); }
		}

		public static string Optional
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Optional"); }
		}

		public static string None
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(none)"); }
		}

		public static string NewIcon
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "New {0} icon"); }
		}

		public static string IconsPreset
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Icons preset"); }
		}

		public static string IconSetContainsThisSize
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The icon set already contains icons of these sizes:"); }
		}

		public static string Font
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Font"); }
		}

		public static string Custom
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Custom"); }
		}

		public static string Bitmap
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Bitmap"); }
		}

		public static string ClassNameOfControlHost
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Class name of the control host:"); }
		}

		public static string Ok
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "OK"); }
		}

		public static string Cancel
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel"); }
		}

		public static string AddingControlHost
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Adding Control Host"); }
		}

		public static string ClassNameCantBeEmpty
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The class name can't be empty."); }
		}

		public static string ClassNameMustIncludeNamespace
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The class name must include the namespace."); }
		}

		public static string TypeResolutionNotAvailable
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The type resolution service is not available."); }
		}

		public static string TypeNotFound
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The type '{0}' was not found."); }
		}

		public static string TypeDoesntDeriveFromControlHost
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The type doesn't derive from RibbonControlHost."); }
		}

		public static string NoCtorWithoutParameters
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The type has no constructor without parameters."); }
		}

		public static string QatMenuCustomButtonsCE
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "QAT Menu Custom Buttons Collection Editor"); }
		}

		public static string AmpReset
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Reset"); }
		}

		public static string AmpCategorized
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Categorized"); }
		}

		public static string AmpAlphabetic
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Alphabetic"); }
		}

		public static string AmpDescription
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Description"); }
		}

		public static string PresetSize
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preset size:"); }
		}

		public static string Size16
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "16 x 16"); }
		}

		public static string Size20
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "20 x 20"); }
		}

		public static string Size32
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "32 x 32"); }
		}

		public static string ExistingItems
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Existing items:"); }
		}

		public static string QatItems
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Quick Access Toolbar items:"); }
		}

		public static string QatItemsCE
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Quick Access Toolbar Items Editor"); }
		}

		public static string QatMenuCE
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Quick Access Toolbar Menu Items Editor"); }
		}

		public static string QatMenuItems
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Quick Access Toolbar menu items:"); }
		}

		public static string AddToQuickAccessToolbar
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add to the Quick Access Toolbar"); }
		}

		public static string RemoveFromQat
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Remove from the Quick Access Toolbar"); }
		}

		public static string AddToHotItemList
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add to the menu of the Quick Access Toolbar"); }
		}

		public static string RemoveFromHot
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Remove from the menu of the Quick Access Toolbar"); }
		}

		public static string MoveUp
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move Up"); }
		}

		public static string MoveDown
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move Down"); }
		}

		public static string ResetProperties
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Reset properties"); }
		}

		public static string InvalidImageFile
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The file is not a valid image file."); }
		}

		public static string ImageFileMask
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Image files|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico|All files|*.*"); }
		}

		public static string HideShowItems
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hide/Show Items"); }
		}
	

		public static string Actions
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Actions"); }
		}

		public static string AddButton
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Button"); }
		}

		public static string AddCheckBox
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Check Box"); }
		}

		public static string AddColorPicker
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Color Picker"); }
		}

		public static string AddComboBox
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Combo Box"); }
		}

		public static string AddControlHost
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Control Host"); }
		}

		public static string AddDatePicker
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Date Picker"); }
		}

		public static string AddFontComboBox
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Font Combo Box"); }
		}

		public static string AddGallery
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Gallery"); }
		}

		public static string AddGroup
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Group"); }
		}

		public static string AddLabel
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Label"); }
		}

		public static string AddLauncherButton
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Launcher Button"); }
		}

		public static string AddMenu
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Menu"); }
		}

		public static string AddNumericBox
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Numeric Box"); }
		}

		public static string AddProgressBar
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Progress Bar"); }
		}

		public static string AddSeparator
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Separator"); }
		}

		public static string AddSplitButton
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Split Button"); }
		}

		public static string AddTab
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Tab"); }
		}

		public static string AddTextBox
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Text Box"); }
		}

		public static string AddTimePicker
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Time Picker"); }
		}

		public static string AddToggleButton
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Toggle Button"); }
		}

		public static string AddToolBar
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Tool Bar"); }
		}

		public static string AddTrackBar
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Track Bar"); }
		}

		public static string ChangeImage
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Change Image"); }
		}

		public static string Preview
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Preview"); }
		}

		public static string LargeImage
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Large Image"); }
		}

		public static string SmallImage
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Small Image"); }
		}

		public static string Import
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Import..."); }
		}

		public static string ColorScheme
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Color Scheme"); }
		}

		public static string ContextualColor
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Contextual Color"); }
		}

		public static string Copy
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Copy"); }
		}

		public static string CopyFailed
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Copy failed: "); }
		}

		public static string CueBannerColon
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cue Banner:"); }
		}

		public static string Cut
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cut"); }
		}

		public static string CutFailed
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cut failed: "); }
		}

		public static string Delete
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Delete"); }
		}

		public static string DeleteFailed
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Delete failed: "); }
		}

		public static string DescriptionColon
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Description:"); }
		}

		public static string Editable
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Editable"); }
		}

		public static string HorizontalAlignment
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Horizontal Alignment"); }
		}

		public static string LabelColon
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Label:"); }
		}

		public static string MaxTextLength
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Max Text Length"); }
		}

		public static string MiscSettings
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Misc Settings"); }
		}

		public static string Miscellaneous
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Miscellaneous"); }
		}

		public static string Paste
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Paste"); }
		}

		public static string PasteFailed
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Paste failed: "); }
		}

		public static string Properties
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Properties"); }
		}

		public static string RemoveLauncherButton
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Remove Launcher Button"); }
		}

		public static string SbLeftPaneItems
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Left Pane Items"); }
		}

		public static string SbRightPaneItems
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Right Pane Items"); }
		}

		public static string ShowBelowRibbon
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Show Below Ribbon"); }
		}

		public static string TextAreaWidth
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text Area Width"); }
		}

		public static string TextColon
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text:"); }
		}

		public static string TextSettings
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text Settings"); }
		}

		public static string ToolTipColon
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ToolTip:"); }
		}
	

		public static string EditContextTabCaption
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit contextual tab caption"); }
		}

		public static string EditGroupCaption
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit group caption"); }
		}

		public static string EditItemLabel
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit item label"); }
		}

		public static string EditItemText
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit item text"); }
		}

		public static string EditTabCaption
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit tab caption"); }
		}

		public static string ModifyStateOfCheckBox
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Modify the state of the check box"); }
		}

		public static string SwitchTabPage
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Switch tab page"); }
		}
	

		public static string AddRadioButton
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Radio Button"); }
		}

		// the control designers' (C1StatusBarDesigner, C1RibbonDesigner)
		public static string UnableToChange
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unable to make the change: "); }
		}

		public static string C1StatusBarDesigner
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1StatusBar Designer"); }
		}

		public static string LoadSbTemplate
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load Template..."); }
		}

		public static string SaveSbTemplate
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save Template..."); }
		}

		public static string AboutC1StatusBar
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About C1StatusBar"); }
		}

		public static string XmlFileMask
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "XML files (*.xml)|*.xml|All files (*.*)|*.*"); }
		}

		public static string BadSbXml
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The file does not hold a status bar."); }
		}

		public static string EnableSmartDesigner
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enable Smart Designer"); }
		}

		public static string C1RibbonDesigner
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1Ribbon Designer"); }
		}

		public static string LoadRibbonTemplate
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Load Ribbon Template..."); }
		}

		public static string SaveRibbonTemplate
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save Ribbon Template..."); }
		}

		public static string BadRibbonXml
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The file does not hold a ribbon."); }
		}

		public static string AboutC1Ribbon
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About C1Ribbon"); }
		}

		public static string AddContextualTabGroup
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Contextual Tab Group"); }
		}

		public static string QatLocation
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Quick Access Toolbar location"); }
		}

		public static string HideTabHeaderRow
		{
			get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hide tab header row"); }
		}
	}
}
