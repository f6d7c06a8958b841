/*
 * Holds the user-visible text for these controls and their design-time tooling as static string
 * fields: menu and button captions, tooltips, property-grid descriptions, error messages and
 * composite-format patterns. Every value but one, in the nested class, is an English literal
 * passed through J.EU. The type initializer evaluates these in textual order, no later than the
 * first access to one of the class's static fields. The nested SmartDesignerStrings class holds
 * the smart designer action texts and is initialized separately, when its own fields are first
 * accessed. Fields that contain {0} or {1} are patterns whose placeholders string.Format replaces
 * with arguments.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using App.Util.Localization;

namespace C1.Win.CalviNix
{
	/// <exclude/>
	internal class UiStrings
	{
		internal static string ModeMarkerText = J.EU("M");
		internal static string ReservedText = J.EU("Mjkl");
		internal static string BorderStyleTypeLabel = J.EU("(C1BorderStyle)");
		internal static string SideCaptionTypeLabel = J.EU("(C1SideCaption)");
		
		internal static string EmptyCommandText = J.EU("Empty command");
		internal static string NewCommandText = J.EU("New Command");
		internal static string EmptyCommandReadonlyError = J.EU("CalviNix.Empty is readonly.");
		internal static string NoneLabel = J.EU("(none)");
		/// <summary>
		/// This message names CalviNix and CalviNixHolder literally, like the other type-naming
		/// messages in this class. Nothing ties the literal to the types, so a rename needs this
		/// text edited by hand.
		/// </summary>
		internal static string CommandHolderTypeError = J.EU("Only objects of type CalviNix can be contained in CalviNixHolder.");

		/// <summary>
		/// Each caption in this block is followed by a Description field that quotes the caption.
		/// Editing a caption means editing its partner too if the two are to keep matching.
		/// </summary>
		internal static string MoreText = J.EU("More...");
		/// <summary>
		/// In a C# literal, \" gives a plain quote character, so the stored text reads: Text of the
		/// "More..." command.
		/// </summary>
		internal static string MoreCommandDescription = J.EU("Text of the \"More...\" command.");
		internal static string ToolbarOptionsText = J.EU("Toolbar Options");
		internal static string ToolbarOptionsDescription = J.EU("Text of the \"Toolbar Options\" command.");
		/// <summary>
		/// In Windows Forms menu and button text, an ampersand makes the next character the access
		/// key. This caption shows an underlined A and answers to Alt+A. A literal ampersand would
		/// have to be written as &amp;&amp;.
		/// </summary>
		internal static string AddOrRemoveButtonsText = J.EU("&Add or Remove Buttons");
		internal static string AddOrRemoveButtonsDescription = J.EU("Text of the \"Add or Remove Buttons\" command.");
		internal static string ResetText = J.EU("Reset");
		internal static string ResetDescription = J.EU("Text of the \"Reset\" command.");
		internal static string CustomizeText = J.EU("Customize...");
		internal static string CustomizeDescription = J.EU("Text of the \"Customize...\" command.");
		/// <summary>
		/// The ampersand makes W the access key on a menu item. The description on the next line
		/// quotes the caption with the ampersand included, so it appears as a literal character
		/// there.
		/// </summary>
		internal static string MoreWindowsText = J.EU("More &Windows...");
		internal static string MoreWindowsDescription = J.EU("Text of the \"More &Windows...\" menu item created by CalviNixMdiList.");

		internal static string CommandLinkText = J.EU("Command Link");
		internal static string CommandLinkContainerError = J.EU("Only objects of type CalviNixLink can be contained in C1VisibleLinks.");
	
		internal static string MdiListPlacementError = J.EU("CalviNixMdiList can only be put in a CalviNixMenu.");
		internal static string MdiWindowsListLabel = J.EU("<MDI Windows List>");
		internal static string SelectMdiChildFormText = J.EU("Select MDI child window form");

		internal static string NewMenuText = J.EU("New Menu");
		
		internal static string OutPageContainerError = J.EU("Only objects of type C1OutPage can be contained in C1OutPages.");
		internal static string OutPageNestingError = J.EU("A C1OutPage cannot be added to a C1OutPage.");
		internal static string OutPageParentError = J.EU("A C1OutPage can be parented only to a C1OutBar control.");
		internal static string ItemNotFoundInCollectionError = J.EU("The specified object was not found in the collection.");

		/// <summary>
		/// Two placeholders: {0} takes a name and {1} a type. With "cmd1" and "CalviNix" the
		/// result is "cmd1 (CalviNix)". string.Format throws if fewer arguments than placeholders
		/// are supplied.
		/// </summary>
		internal static string NameWithTypeFormat = J.EU("{0} ({1})");

		/// <summary>
		/// Neither message has a placeholder. If one is added, any text built from the field must
		/// go through string.Format with a matching argument, or {0} is shown literally.
		/// </summary>
		internal static string SingleCommandHolderError = J.EU("Only one CalviNixHolder can be created on a form.");
		internal static string SingleMainMenuError = J.EU("Only one C1MainMenu can be created on a form.");
		
		internal static string RuntimeCustomizableToolbarError = J.EU("Only toolbars placed in a CalviNixDock can be customizable at runtime.");
		internal static string InsertIndexOutOfRangeError = J.EU("Index to insert at is out of range.");

		/// <summary>
		/// {0} takes the reason text: with "type not found" the result is "Cannot create custom
		/// painter: type not found". The colon and space come from the pattern.
		/// </summary>
		internal static string CustomPainterCreateError = J.EU("Cannot create custom painter: {0}");
		/// <summary>
		/// Same shape as the painter message above: with "bad value" the result is "Cannot create
		/// custom colors: bad value".
		/// </summary>
		internal static string CustomColorsCreateError = J.EU("Cannot create custom colors: {0}");
		internal static string MenuRecursionError = J.EU("Recursion in menu tree.");

		/// <summary>
		/// Captions and their Tooltip partners alternate through this block, one pair per tab-strip
		/// button: close, tab list, auto hide, scroll right and scroll left.
		/// </summary>
		internal static string CloseText = J.EU("Close");
		internal static string CloseButtonTooltip = J.EU("Tooltip for the close C1DockingTab button.");
		internal static string TabListText = J.EU("Tab List");
		internal static string TabListButtonTooltip = J.EU("Tooltip for the tabpage list C1DockingTab button.");
		internal static string AutoHideText = J.EU("Auto Hide");
		internal static string AutoHideButtonTooltip = J.EU("Tooltip for the auto hide C1DockingTab button.");
		internal static string ScrollRightText = J.EU("Scroll Right");
		internal static string ScrollRightTooltip = J.EU("Tooltip for the scroll right C1DockingTab button.");
		internal static string ScrollLeftText = J.EU("Scroll Left");
		internal static string ScrollLeftTooltip = J.EU("Tooltip for the scroll left C1DockingTab button.");

		/// <summary>
		/// The required value is spelled out in the message. Change the text too if the rule for
		/// controls on a CalviNixDock changes.
		/// </summary>
		internal static string DockingTabDockPropertyError = J.EU("C1DockingTab placed on CalviNixDock must have Dock property equal to DockStyle.None");
		/// <summary>
		/// These four messages state containment rules for the docking tab and dock controls. They
		/// name exact types, so renaming a type leaves them stale unless they are edited too.
		/// </summary>
		internal static string DockingTabPageContainerError = J.EU("Only objects of the type C1DockingTabPage can be added to the Controls collection of C1DockingTab.");
		internal static string DockingTabPageNestingError = J.EU("A C1DockingTabPage cannot be added to a C1DockingTabPage.");
		internal static string DockingTabPageParentError = J.EU("A C1DockingTabPage can be parented only to a C1DockingTab control.");
		internal static string DockMixedContentError = J.EU("A CalviNixDock cannot contain both toolbars and C1DockingTab controls.");

		/// <summary>
		/// {0} takes the minimum width: with 16 the result is "Toolbar button width cannot be less
		/// than 16."
		/// </summary>
		internal static string ToolbarButtonMinWidthError = J.EU("Toolbar button width cannot be less than {0}.");
		
		internal static string DockAnchorIgnoredNote = J.EU("Please note: Dock and Anchor properties of controls contained in a CalviNixDock are ignored at runtime.");
		internal static string ExtenderPropertyTargetError = J.EU("CalviNix extender property can be set only on controls with a Click or a default event.");
		internal static string WindowsXpLookNote = J.EU("You have selected WindowsXP look and feel. Please note that it is supported only when running under Windows XP operating system. On other operating systems the default OfficeXP look and feel will be used.");
		internal static string DockingFloatingNote = J.EU("Please note: If you want to enable the docking and floating features of C1DockingTab, you should put a CalviNixDock control on your form, and place the C1DockingTab inside it.");
		internal static string ProductNameText = J.EU("CalviNix");
		internal static string MoveCommandLinkText = J.EU("Move CalviNixLink");
		internal static string MakeCommandHandlerText = J.EU("Make command handler");
		internal static string CommandBarDesignerError = J.EU("Could not get command bar designer.");
		internal static string DesignerHostServiceError = J.EU("Could not get IDesignerHost service.");
		internal static string ComponentChangeServiceError = J.EU("Could not get IComponentChangeService service.");
		/// <summary>
		/// {0} is the item type name. With "CalviNix" the result is "Insert CalviNix".
		/// </summary>
		internal static string InsertItemFormat = J.EU("Insert {0}");
		internal static string ErrorText = J.EU("Error");
		internal static string ComponentRenameError = J.EU("Could not change component name.");
		/// <summary>
		/// Access keys in this group are E, I, A, C, L, O, M and T. AddItemText at the end of the
		/// group also uses A, the same key as AppendItemText.
		/// </summary>
		internal static string EditText = J.EU("&Edit...");
		internal static string InsertItemText = J.EU("&Insert Item...");
		internal static string AppendItemText = J.EU("&Append Item...");
		internal static string AddChildItemText = J.EU("Add &Child Item...");
		internal static string LinkPropertiesText = J.EU("&Link Properties");
        /// <summary>
        /// The ampersand sits before the o, so this item's access key is O rather than C.
        /// </summary>
        internal static string CommandPropertiesText = J.EU("C&ommand Properties");
		internal static string MenuPropertiesText = J.EU("&Menu Properties");
		internal static string ToolBarPropertiesText = J.EU("&ToolBar Properties");
		internal static string AboutText = J.EU("About...");
		internal static string AddItemText = J.EU("&Add Item...");
		
		internal static string EditMenuText = J.EU("Edit Menu");
		
		/// <summary>
		/// {0} takes the page number: with 3 the result is "Page 3". The compact pattern on the
		/// next line drops the space, giving "Page3".
		/// </summary>
		internal static string PageNameFormat = J.EU("Page {0}");
		internal static string PageNameCompactFormat = J.EU("Page{0}");
		/// <summary>
		/// Only the Text fields in this block carry ampersands. The Label fields that follow, such
		/// as AddEmptyPageLabel, hold the same wording without access keys.
		/// </summary>
		internal static string AddPageWithToolbarText = J.EU("Add Page with &ToolBar");
		internal static string AddPageText = J.EU("Add &Page");
		internal static string AddLinkText = J.EU("Add &Link");
		internal static string RemovePageText = J.EU("&Remove Page");
		internal static string RemoveLinkText = J.EU("&Remove Link");
		internal static string AddEmptyPageText = J.EU("Add &Empty Page");
		internal static string AddEmptyPageLabel = J.EU("Add Empty Page");
		internal static string RemovePageLabel = J.EU("Remove Page");
		internal static string AddToolbarLabel = J.EU("Add Toolbar");
		internal static string DropToolbarLabel = J.EU("Drop C1ToolBar");
		internal static string AddControlLabel = J.EU("Add control");
		internal static string RemoveControlLabel = J.EU("Remove control");
		internal static string MoveControlLabel = J.EU("Move control");
		internal static string ChangeTopicBarLabel = J.EU("Change topicbar");

		internal static string EditCommandsLabel = J.EU("Edit Commands");
		internal static string EditCommandCollectionDescription = J.EU("Edit the collection of commands");
		internal static string CommandImageListDescription = J.EU("The image list for command images");
		internal static string TransparentColorDescription = J.EU("The transparent color for images not in image list");
		internal static string LookAndFeelStyleDescription = J.EU("The look and feel style of all bars");

		/// <summary>
		/// The property descriptions from here on are single sentences without a trailing period,
		/// unlike the error messages above, which end with one.
		/// </summary>
		internal static string TabImageListDescription = J.EU("The image list used to provide images shown on the tabs");
		internal static string TabAlignmentDescription = J.EU("The area of the control (top, bottom, left or right) where the tabs are aligned");
		internal static string TabLayoutDescription = J.EU("The layout of text and images on the tabs");
		internal static string TabLookDescription = J.EU("The look of the tabs (whether to show text, image or both)");
		internal static string TabSizingModeLabel = J.EU("Tabs sizing mode");
		internal static string TabStyleDescription = J.EU("The tabs style");
		internal static string MultilineTabsDescription = J.EU("The value indicating whether more than one row of tabs can be displayed");
		internal static string TabIndentDescription = J.EU("The indentation of the first tab from the side of the control");
		internal static string TabPaddingDescription = J.EU("The amount of space around images and text shown on the tabs");
		internal static string TabAreaBackColorDescription = J.EU("The background color for the tabs area");
		internal static string ShowCaptionsDescription = J.EU("The value indicating whether captions are shown on the tabs");
		/// <summary>
		/// The text says the pin icon needs both CanAutoHide and ShowCaption set to true. Nothing
		/// links the literal to those properties, so it must be updated by hand if their names or
		/// that rule change.
		/// </summary>
		internal static string CanAutoHideDescription = J.EU("The value indicating whether tab pages can auto-hide (if both CanAutoHide and ShowCaption are true, a pin icon appears in the caption area)");
		internal static string TabClosableDescription = J.EU("The value indicating whether individual tab pages can be closed by the end user");
		internal static string TabRearrangeDescription = J.EU("The value indicating whether the end user can rearrange tabs by dragging them around at runtime");
		internal static string TabListButtonDescription = J.EU("The value indicating whether to show a button with dropdown list of all tabs (not available in multiline mode)");
		/// <summary>
		/// The wording is the same as OutbarAnimationDescription further down. The two are separate
		/// fields, so editing one leaves the other unchanged.
		/// </summary>
		internal static string AnimationDescription = J.EU("The value indicating whether to use animation when showing or hiding the pages");

		internal static string TabTextDescription = J.EU("The text shown on the tab");
		internal static string PageCaptionDescription = J.EU("The page caption text (if not specified, defaults to the value of the Text property)");
		internal static string TabBackColorDescription = J.EU("The tab background color");
		internal static string SelectedTabBackColorDescription = J.EU("The tab background color when the tab is selected");
		internal static string SelectedTabTextColorDescription = J.EU("The tab text color when the tab is selected");
		internal static string PageTitleImageListDescription = J.EU("The image list used to provide images shown on the pages' title bars");

		internal static string OutbarLookAndFeelDescription = J.EU("The look and feel style of this outbar");
		internal static string PageTitleLayoutDescription = J.EU("The layout of text and image on the pages' title bars");
		internal static string PageTitleAlignmentDescription = J.EU("The alignment of text and image on the pages' title bars");
		internal static string PageTitleHeightDescription = J.EU("The height of the pages' title bars");
		internal static string ScrollButtonsVisibleDescription = J.EU("The value indicating whether buttons for scrolling toolbar links are visible");
		internal static string OutbarAnimationDescription = J.EU("The value indicating whether to use animation when showing or hiding the pages");

		internal static string EditCommandLinksLabel = J.EU("Edit command links");
		internal static string EditCommandLinkCollectionDescription = J.EU("Edit the collection of command links");
		internal static string ItemBackColorDescription = J.EU("The items' background color");
		internal static string HighlightedItemBackColorDescription = J.EU("The highlighted items' background color");
		internal static string ItemTextColorDescription = J.EU("The items' text color");
		internal static string HighlightedItemTextColorDescription = J.EU("The highlighted items' text color");

		internal static string MinButtonSizeDescription = J.EU("The minimum toolbar button width or height");
		internal static string HorizontalButtonLookDescription = J.EU("The default button look when the toolbar is horizontal");
		internal static string VerticalButtonLookDescription = J.EU("The default button look when the toolbar is vertical");
		internal static string ShowCustomizeButtonDescription = J.EU("The value indicating whether to show the customize button");

		/// <summary>
		/// The escaped quotes put "More..." in quote marks, matching MoreText above. The menu
		/// variant on the next line uses the same sentence with menu item in place of button.
		/// </summary>
		internal static string WrapToolbarDescription = J.EU("The value indicating whether to wrap the toolbar or show a \"More...\" button if all items do not fit on a single line");
		internal static string WrapMenuDescription = J.EU("The value indicating whether to wrap the menu or show a \"More...\" menu item if all items do not fit on a single line");

		internal static string PageTitleTextDescription = J.EU("The text shown on the page title bar");

		/// <summary>
		/// {0} takes the toolbar name and ends up inside the escaped quotes: with Standard the
		/// prompt reads: Do you really want to delete toolbar "Standard"?
		/// </summary>
		internal static string DeleteToolbarPrompt = J.EU("Do you really want to delete toolbar \"{0}\"?");
		internal static string RenameToolbarTitle = J.EU("Rename toolbar");
		/// <summary>
		/// Unlike the prompt above, {0} is not quoted here: with Standard the message is "Standard
		/// toolbar name already exists", with no final period.
		/// </summary>
		internal static string DuplicateToolbarNameError = J.EU("{0} toolbar name already exists");
		internal static string SavingText = J.EU("Saving...");
		internal static string RestoringText = J.EU("Restoring...");
		internal static string ResettingText = J.EU("Resetting...");
		internal static string DoneText = J.EU("Done.");
		/// <summary>
		/// {0} takes a customizer name inside escaped quotes: with Save the result is: The "Save"
		/// customizer prompt string. The status pattern below works the same way.
		/// </summary>
		internal static string CustomizerPromptFormat = J.EU("The \"{0}\" customizer prompt string.");
		internal static string CustomizerStatusFormat = J.EU("The \"{0}\" customizer status string.");
		internal static string NoCustomizationsNote = J.EU("No customizations are allowed.");
		internal static string ToolbarDeletableNote = J.EU("The toolbar can be deleted.");
		internal static string ToolbarAddableNote = J.EU("Items can be added to the toolbar.");
		internal static string ToolbarRemovableNote = J.EU("Items can be removed from the toolbar.");
		internal static string CustomizeButtonToggleNote = J.EU("Customize button on a toolbar can be enabled or disabled.");
		internal static string AllCustomizationsNote = J.EU("All customizations are allowed.");
		internal static string ShowInvisibleItemsNote = J.EU("Indicates whether to show invisible items at design time.");

		internal static string WarningText = J.EU("Warning");
		internal static string DontShowAgainText = J.EU("Don't show this message again.");

		internal static string SelectWindowText = J.EU("Select Window");
		/// <summary>
		/// OkText and OkButtonText hold the same word, as do CancelText and CancelButtonText and
		/// the two Reset fields. They are separate fields, so each can change without touching its
		/// twin.
		/// </summary>
		internal static string OkText = J.EU("OK");
		internal static string CancelText = J.EU("Cancel");
		internal static string CustomizeButtonsTitle = J.EU("Customize Buttons");
		internal static string ShowAdditionalButtonsText = J.EU("Show additional buttons");
		internal static string HideAdditionalButtonsText = J.EU("Hide additional buttons");
		internal static string NavigationOptionsText = J.EU("Navigation panel options...");
		internal static string AddRemoveButtonsText = J.EU("Add/Remove buttons");
		internal static string RearrangeButtonsText = J.EU("Rearrange Buttons");
		internal static string MoveUpText = J.EU("Move Up");
		internal static string MoveDownText = J.EU("Move Down");
		internal static string ResetButtonText = J.EU("Reset");
		internal static string OkButtonText = J.EU("OK");
		internal static string CancelButtonText = J.EU("Cancel");
		internal static string NavigationPanelOptionsTitle = J.EU("Navigation Panel Options");
		/// <summary>
		/// {0} is the product or component name, for example "About CalviNix...".
		/// </summary>
		internal static string AboutFormat = J.EU("About {0}...");
		internal static string EditButtonsText = J.EU("Edit Buttons...");

		/// <summary>
		/// OutlookButtonsName, PanelActionsName and ButtonActionsName are single words with no
		/// spaces, access keys or placeholders, unlike the captions around them.
		/// </summary>
		internal static string OutlookButtonsName = J.EU("OutlookButtons");
		internal static string NewButtonText = J.EU("New button");
		internal static string MailText = J.EU("Mail");
		internal static string CalendarText = J.EU("Calendar");
		internal static string ContactsText = J.EU("Contacts");
		internal static string TasksText = J.EU("Tasks");
		internal static string NotesText = J.EU("Notes");
		internal static string FolderText = J.EU("Folder");
		internal static string ShortcutText = J.EU("Shortcut");
		internal static string JournalText = J.EU("Journal");

		/// <summary>
		/// {0} lands inside escaped quotes: with Mail the result is: "Mail" Tasks.
		/// </summary>
		internal static string TasksTitleFormat = J.EU("\"{0}\" Tasks");
		internal static string PanelActionsName = J.EU("PanelActions");
		internal static string AddSectionHeaderText = J.EU("Add section header");
		internal static string AddHorizontalRuleText = J.EU("Add horizontal rule");
		internal static string AddDockedPanelText = J.EU("Add docked panel");

		/// <summary>
		/// Same shape as TasksTitleFormat: with Mail the result is: "Mail" Button Properties.
		/// </summary>
		internal static string ButtonPropertiesTitleFormat = J.EU("\"{0}\" Button Properties");

		internal static string ButtonActionsName = J.EU("ButtonActions");
		internal static string ImageText = J.EU("Image");
		internal static string SmallImageText = J.EU("Small Image");
		internal static string TextLabel = J.EU("Text");
		internal static string VisibleButtonText = J.EU("Visible Button");

		internal static string NavBarPanelOnlyError = J.EU("C1NavBarPanel is the only control that can be placed on a C1NavBar.");
		internal static string ButtonNotFoundError = J.EU("Specified button not found in the Buttons collection.");

		/// <summary>
		/// {0} is wrapped in escaped quotes: with icon.png the message is: Resource not found:
		/// "icon.png".
		/// </summary>
		internal static string ResourceNotFoundError = J.EU("Resource not found: \"{0}\".");
		/// <summary>
		/// This ends in a space and has no placeholder, so appending a number such as 2 gives
		/// "Panel 2". Without the trailing space the result would be "Panel2".
		/// </summary>
		internal static string PanelPrefix = J.EU("Panel ");

		// used button properties grid
		internal static string CategorizedText = J.EU("&Categorized");
		/// <summary>
		/// Categorized, Alphabetic, Reset Value and Description take C, A, R and D as access keys,
		/// four distinct keys for one group.
		/// </summary>
		internal static string AlphabeticText = J.EU("&Alphabetic");
		internal static string ResetValueText = J.EU("&Reset Value");
		internal static string DescriptionText = J.EU("&Description");

		/// <summary>
		/// This nested holder has its own type initializer. It runs when these fields are first
		/// accessed, not as part of initializing the outer class.
		/// </summary>
		internal class SmartDesignerStrings
		{
			internal static string EnableSmartDesignerText = J.EU("Enable Smart Designer");
			internal static string AddPageCommandText = J.EU("Add page");
			internal static string AddTopicPageText = J.EU("Add topic page");
		
			internal static string EditPagesText = J.EU("Edit pages");
			internal static string EditTopicPagesDescription = J.EU("Edit the collection of topic pages");
			internal static string AddTopicLinkText = J.EU("Add topic link");
			/// <summary>
			/// Unlike every other field in both classes, this is a plain literal that does not pass
			/// through J.EU. With 3 as the argument, string.Format gives "Link 3".
			/// </summary>
			internal static string LinkNameFormat = "Link {0}";
			internal static string EditTopicBarAppearanceText = J.EU("Edit topic bar appearance and layout");
			internal static string EditTopicBarMiscText = J.EU("Edit miscellaneous topic bar properties");

			internal static string AddTabPageText = J.EU("Add tab page");
			internal static string EditTabPagesDescription = J.EU("Edit the collection of tab pages");
			internal static string EditTabsAreaText = J.EU("Edit tabs area properties");
			internal static string EditDockingTabAppearanceText = J.EU("Edit docking tab appearance");
			internal static string EditDockingTabBehaviorText = J.EU("Edit docking tab behavior");
			internal static string EditTabPagePropertiesText = J.EU("Edit tab page properties");

			internal static string AddCommandLinkOrCommandText = J.EU("Add new command link/command");
			internal static string EditCommandLinksText = J.EU("Edit command links");
			internal static string EditMainMenuAppearanceText = J.EU("Edit main menu appearance");
			internal static string EditMainMenuMiscText = J.EU("Edit miscellaneous main menu properties");

			internal static string AddButtonWithPanelText = J.EU("Add button and corresponding panel");
			internal static string AddButtonLabel = J.EU("Add button:");
			internal static string AddPageWithToolbarCommandText = J.EU("Add page with toolbar");
			internal static string AddBlankPageText = J.EU("Add blank page");
			internal static string EditOutbarAppearanceText = J.EU("Edit outbar appearance and layout");
			internal static string EditOutbarMiscText = J.EU("Edit miscellaneous outbar properties");
			internal static string EditOutbarPagesText = J.EU("Edit the collection of outbar pages");

			internal static string EditToolbarAppearanceText = J.EU("Edit toolbar appearance");
			internal static string EditToolbarLayoutText = J.EU("Edit toolbar layout");
			internal static string EditToolbarMiscText = J.EU("Edit miscellaneous toolbar properties");
			internal static string ChangeCommandLinkTextText = J.EU("Change CalviNixLink text");
			internal static string EditCommandPropertiesText = J.EU("Edit command properties");

			internal static string EditMenuAppearanceText = J.EU("Edit menu appearance");
			internal static string EditSideCaptionPropertiesText = J.EU("Edit side caption properties");

			internal static string InsertCommandLinkText = J.EU("Insert command link");
			internal static string DeleteCommandLinkText = J.EU("Delete command link");
			internal static string EditCommandLinkText = J.EU("Edit command link");
			internal static string ChangeLinkedCommandText = J.EU("Change linked command");

			internal static string EditButtonPropertiesText = J.EU("Edit button properties");

			internal static string EditOutbarPagePropertiesText = J.EU("Edit outbar page properties");
			internal static string ClickToEditTextText = J.EU("Click to edit text");
			internal static string ClickToSwitchPageText = J.EU("Click to switch to this page");

			internal static string EditTopicLinkAppearanceText = J.EU("Edit topic link appearance");
			internal static string DeleteTopicLinkText = J.EU("Delete topic link");
			internal static string EditTopicPageAppearanceText = J.EU("Edit topic page appearance");
			internal static string DeleteTopicPageText = J.EU("Delete topic page");

			internal static string EditNavBarAppearanceText = J.EU("Edit navigation bar appearance and layout");
			internal static string EditNavBarMiscText = J.EU("Edit miscellaneous navigation bar properties");
			internal static string AddOutlookStyleButtonText = J.EU("Add a predefined outlook style button");
			/// <summary>
			/// {0} takes a button name: with Button1 the result is "C1NavBarButton Button1 -
			/// Properties". The two patterns below follow the same shape for topic links and topic
			/// pages.
			/// </summary>
			internal static string NavBarButtonPropertiesFormat = J.EU("C1NavBarButton {0} - Properties");
			internal static string TopicLinkPropertiesFormat = J.EU("C1TopicLink {0} - Properties");
			internal static string TopicPagePropertiesFormat = J.EU("C1TopicPage {0} - Properties");
		}

	}
}
