// The design-time strings of the designers, their verbs, transactions and floaties, written from their callers
// (each property looks its text up by name through StringsManager; the literal is the English default).
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using C1.Win.Localization;

namespace C1.Win.CalviNix.Localization
{
	/// <summary>
	/// The localizable design-time strings of the library.
	/// </summary>
	public static class DesignStrings
	{
		static ResourceManager _manager;

		/// <summary>Gets or sets the resource manager that holds the localized texts.</summary>
		public static ResourceManager ResourceManager { get { return _manager; } set { _manager = value; } }

		/// <summary>Gets the culture the texts are looked up for.</summary>
		public static CultureInfo UICulture { get { return Thread.CurrentThread.CurrentUICulture; } }

		public static string AddCmdLinkTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add command link"); } }
		public static string AddCmdLinksTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add command links"); } }
		public static string AddNavBarOutlookBtnTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add nav bar outlook button"); } }
		public static string AddNavButtonActionText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add nav button action"); } }
		public static string AddNavButtonTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add nav button"); } }
		public static string AddOutPageBlankTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add out page blank"); } }
		public static string AddOutPageToolbarTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add out page toolbar"); } }
		public static string AddPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add page"); } }
		public static string AddTabPageTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add tab page"); } }
		public static string AddTopicLink { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add topic link"); } }
		public static string AddTopicPageTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add topic page"); } }
		public static string CalendarButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Calendar button"); } }
		public static string ChangeCmdLinkTextTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change command link text"); } }
		public static string ChangeLinkedCmdTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change linked command"); } }
		public static string ClickToEditText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Click to edit"); } }
		public static string ClickToSwitchPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Click to switch to this page"); } }
		public static string ContactsButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Contacts button"); } }
		public static string CreateDockedPanelActionText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Create docked panel action"); } }
		public static string CreateHorizontalRuleActionText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Create horizontal rule action"); } }
		public static string CreateSectionHeaderActionText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Create section header action"); } }
		public static string DeleteCmdLinkTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete command link"); } }
		public static string DeleteTopicLinkTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete topic link"); } }
		public static string DeleteTopicPageTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete topic page"); } }
		public static string DsgnAddCtrlTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add ctrl"); } }
		public static string DsgnAddEmptyPageTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add empty page"); } }
		public static string DsgnAddTbarTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add toolbar"); } }
		public static string DsgnCantChangeName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The name cannot be changed."); } }
		public static string DsgnDockingTabWarning { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The docking tab will be moved into a dock."); } }
		public static string DsgnDropTbarTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drop toolbar"); } }
		public static string DsgnErrorBoxCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error"); } }
		public static string DsgnHolderEditCommandsDesc { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Holder edit commands"); } }
		public static string DsgnHolderEditCommandsDisp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Holder edit commands"); } }
		public static string DsgnHolderImageListDesc { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Holder image list"); } }
		public static string DsgnHolderImageListName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Holder image list"); } }
		public static string DsgnHolderTransparentColorDesc { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Holder transparent color"); } }
		public static string DsgnHolderTransparentColorName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Holder transparent color"); } }
		public static string DsgnHolderVisualStyleDesc { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Holder visual style"); } }
		public static string DsgnHolderVisualStyleName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Holder visual style"); } }
		public static string DsgnInsertCmdFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Insert {0}"); } }
		public static string DsgnMakeCmdHandlerTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Make command handler"); } }
		public static string DsgnMoveCtrlTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move ctrl"); } }
		public static string DsgnNoBarDesigner { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The bar has no designer."); } }
		public static string DsgnNoIComponentChangeService { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The component change service is not available."); } }
		public static string DsgnNoIDesignerHost { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The designer host service is not available."); } }
		public static string DsgnOutPgTextDesc { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page text"); } }
		public static string DsgnRemoveCtrlTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Remove ctrl"); } }
		public static string DsgnRemovePageTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Remove page"); } }
		public static string DsgnShowInvisibleItems { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show invisible items"); } }
		public static string DsgnTopicTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Topic"); } }
		public static string DsgnVerbAbout { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}..."); } }
		public static string DsgnVerbAdd { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add"); } }
		public static string DsgnVerbAddChild { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add child"); } }
		public static string DsgnVerbAddEmptyPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add empty page"); } }
		public static string DsgnVerbAddPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add page"); } }
		public static string DsgnVerbAddTbar { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add toolbar"); } }
		public static string DsgnVerbAppend { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Append"); } }
		public static string DsgnVerbCmdProps { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Command properties"); } }
		public static string DsgnVerbEdit { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit"); } }
		public static string DsgnVerbEditMenu { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit menu"); } }
		public static string DsgnVerbInsert { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Insert"); } }
		public static string DsgnVerbLinkProps { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Link properties"); } }
		public static string DsgnVerbMenuProps { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Menu properties"); } }
		public static string DsgnVerbRemoveLink { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Remove link"); } }
		public static string DsgnVerbTbarProps { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Toolbar properties"); } }
		public static string DsgnWarnDontShowAgain { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Don't show this message again"); } }
		public static string DsgnWarnWarning { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Warning"); } }
		public static string EditCmdLinkPropsTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit command link properties"); } }
		public static string EditCmdPropsTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit command properties"); } }
		public static string EditMainMenuAppearanceTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit main menu appearance"); } }
		public static string EditMainMenuMiscTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit main menu misc"); } }
		public static string EditMenuAppearanceTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit menu appearance"); } }
		public static string EditMenuSideCaptionTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit menu side caption"); } }
		public static string EditNavBarAppearanceLayoutTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit nav bar appearance layout"); } }
		public static string EditNavBarMiscTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit nav bar misc"); } }
		public static string EditNavBtnPropsTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit nav button properties"); } }
		public static string EditOutBarAppearanceLayoutTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit out bar appearance layout"); } }
		public static string EditOutBarMiscTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit out bar misc"); } }
		public static string EditOutPagePropsTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit out page properties"); } }
		public static string EditOutPagesTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit out pages"); } }
		public static string EditPages { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit pages"); } }
		public static string EditTabAppearanceTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tab appearance"); } }
		public static string EditTabAreaTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tab area"); } }
		public static string EditTabBehaviorTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tab behavior"); } }
		public static string EditTabPageTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tab page"); } }
		public static string EditTabPagesTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tab pages"); } }
		public static string EditToolBarAppearanceTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tool bar appearance"); } }
		public static string EditToolBarLayoutTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tool bar layout"); } }
		public static string EditToolBarMiscTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit tool bar misc"); } }
		public static string EditTopicBarAppearanceLayoutTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit topic bar appearance layout"); } }
		public static string EditTopicBarMiscTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit topic bar misc"); } }
		public static string EditTopicLinkAppearanceTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit topic link appearance"); } }
		public static string EditTopicPageAppearanceTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit topic page appearance"); } }
		public static string EditTopicPagesTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit topic pages"); } }
		public static string EnableSmartDesigner { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enable smart designer"); } }
		public static string FolderButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Folder button"); } }
		public static string InsertCmdLinkTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Insert command link"); } }
		public static string InvalidChildDockAnchor { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The child cannot be docked there."); } }
		public static string JournalButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Journal button"); } }
		public static string MailButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Mail button"); } }
		public static string NotesButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Notes button"); } }
		public static string OnlyOneHolderOnForm { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only one CalviNixHolder can be placed on a form."); } }
		public static string OnlyOneMainMenuOnForm { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only one C1MainMenu can be placed on a form."); } }
		public static string ResourceNotFoundMessage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The resource '{0}' was not found."); } }
		public static string ShortcutButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Shortcut button"); } }
		public static string StandardCommandItemAbout { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About"); } }
		public static string StandardCommandItemAlignCenter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Align center"); } }
		public static string StandardCommandItemAlignFull { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Align full"); } }
		public static string StandardCommandItemAlignLeft { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Align left"); } }
		public static string StandardCommandItemAlignRight { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Align right"); } }
		public static string StandardCommandItemArrange { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Arrange"); } }
		public static string StandardCommandItemBold { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bold"); } }
		public static string StandardCommandItemCancel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); } }
		public static string StandardCommandItemCascade { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cascade"); } }
		public static string StandardCommandItemClose { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Close"); } }
		public static string StandardCommandItemCloseWindow { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Close window"); } }
		public static string StandardCommandItemContents { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Contents"); } }
		public static string StandardCommandItemCopy { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Copy"); } }
		public static string StandardCommandItemCut { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cut"); } }
		public static string StandardCommandItemDataSet { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Data set"); } }
		public static string StandardCommandItemDelete { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete"); } }
		public static string StandardCommandItemDelete2 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete"); } }
		public static string StandardCommandItemEdit { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit"); } }
		public static string StandardCommandItemEdit2 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit"); } }
		public static string StandardCommandItemExit { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Exit"); } }
		public static string StandardCommandItemFile { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "File"); } }
		public static string StandardCommandItemFind { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Find"); } }
		public static string StandardCommandItemFindNext { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Find next"); } }
		public static string StandardCommandItemFirst { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "First"); } }
		public static string StandardCommandItemFormat { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Format"); } }
		public static string StandardCommandItemGoTo { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go to"); } }
		public static string StandardCommandItemHelp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Help"); } }
		public static string StandardCommandItemHomePage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Home page"); } }
		public static string StandardCommandItemInsert { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Insert"); } }
		public static string StandardCommandItemItalic { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Italic"); } }
		public static string StandardCommandItemLast { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Last"); } }
		public static string StandardCommandItemMinimizeAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimize all"); } }
		public static string StandardCommandItemNew { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "New"); } }
		public static string StandardCommandItemNext { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next"); } }
		public static string StandardCommandItemOpen { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open"); } }
		public static string StandardCommandItemPaste { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Paste"); } }
		public static string StandardCommandItemPost { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Post"); } }
		public static string StandardCommandItemPrint { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Print"); } }
		public static string StandardCommandItemPrior { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Prior"); } }
		public static string StandardCommandItemRefresh { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Refresh"); } }
		public static string StandardCommandItemRegister { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Register"); } }
		public static string StandardCommandItemReplace { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Replace"); } }
		public static string StandardCommandItemSave { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save"); } }
		public static string StandardCommandItemSaveAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save all"); } }
		public static string StandardCommandItemSaveAs { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save as"); } }
		public static string StandardCommandItemSearch { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Search"); } }
		public static string StandardCommandItemSelectAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select all"); } }
		public static string StandardCommandItemStrikeOut { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Strike out"); } }
		public static string StandardCommandItemTileHorz { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile Horizontally"); } }
		public static string StandardCommandItemTileVert { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tile Vertically"); } }
		public static string StandardCommandItemTopicSearch { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Topic search"); } }
		public static string StandardCommandItemUnderline { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Underline"); } }
		public static string StandardCommandItemUndo { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Undo"); } }
		public static string StandardCommandItemWindow { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Window"); } }
		public static string TasksButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tasks button"); } }

		/// <summary>
		/// The tooltips and captions of the floaties.
		/// </summary>
		public static class Floaties
		{
			public static string BackColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Back color"); } }
			public static string BackHiColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Back hi color"); } }
			public static string BackgroundImageLayoutToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Background image layout"); } }
			public static string BackgroundImageToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Background image"); } }
			public static string ForeColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Fore color"); } }
			public static string ForeHiColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Fore hi color"); } }

			/// <summary>
			/// The tooltips of the command link properties floatie.
			/// </summary>
			public static class CommandLinkProperties
			{
				public static string AlwaysRecentToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Always recent"); } }
				public static string ButtonLookToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button look"); } }
				public static string CommandToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Command"); } }
				public static string DefaultItemToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Default item"); } }
				public static string DelimiterToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delimiter"); } }
				public static string MergeOrderToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Merge order"); } }
				public static string MergeTypeToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Merge type"); } }
				public static string NewColumnToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "New column"); } }
				public static string OwnerDrawToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Owner draw"); } }
				public static string TextToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text"); } }
				public static string ToolTipTextToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tool tip text"); } }
			}

			/// <summary>
			/// The tooltips of the command menu appearance floatie.
			/// </summary>
			public static class CommandMenuAppearance
			{
				public static string FontToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Font"); } }
				public static string ImageBarWidth { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Image bar width"); } }
				public static string LargeMenuDisplayToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Large menu display"); } }
			}

			/// <summary>
			/// The tooltips of the command properties floatie.
			/// </summary>
			public static class CommandProperties
			{
				public static string CategoryToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Category"); } }
				public static string CheckAutoToggleToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Check auto toggle"); } }
				public static string ContextMenuToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Context menu"); } }
				public static string IconToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Icon"); } }
				public static string ImageIndexToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Image index"); } }
				public static string ImageToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Image"); } }
				public static string ShortcutToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Shortcut"); } }
				public static string TextToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text"); } }
			}

			/// <summary>
			/// The tooltips of the docking tab appearance floatie.
			/// </summary>
			public static class DockingTabAppearance
			{
				public static string BorderStyleToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border style"); } }
				public static string ImageListToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Image list"); } }
				public static string SplitterWidthToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Splitter width"); } }
				public static string TabAreaBackColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab area back color"); } }
			}

			/// <summary>
			/// The tooltips of the main menu appearance floatie.
			/// </summary>
			public static class MainMenuAppearance
			{
				public static string BackImageInImageBarToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Back image in image bar"); } }
				public static string FontToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Font"); } }
			}

			/// <summary>
			/// The tooltips of the main menu misc floatie.
			/// </summary>
			public static class MainMenuMisc
			{
				public static string CursorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cursor"); } }
				public static string EnabledToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enabled"); } }
				public static string GenerateMemberToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Generate member"); } }
				public static string LockedToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Locked"); } }
				public static string MarginBottomToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Margin bottom"); } }
				public static string MaximumSizeHeightToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum size height"); } }
				public static string MaximumSizeLabelToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum size label"); } }
				public static string MaximumSizeWidthToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum size width"); } }
				public static string MinimumSizeHeightToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum size height"); } }
				public static string MinimumSizeLabelToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum size label"); } }
				public static string MinimumSizeWidthToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum size width"); } }
				public static string ShowInvisibleItemsToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show invisible items"); } }
				public static string UseWaitCursorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Use wait cursor"); } }
				public static string VisibleToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Visible"); } }
			}

			/// <summary>
			/// The tooltips of the tab page properties floatie.
			/// </summary>
			public static class TabPageProperties
			{
				public static string BackColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Back color"); } }
				public static string CaptionTextToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Caption text"); } }
				public static string FontToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Font"); } }
				public static string ForeColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Fore color"); } }
				public static string ImageIndexToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Image index"); } }
				public static string ImageToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Image"); } }
				public static string TabBackColorSelectedToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab back color selected"); } }
				public static string TabBackColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab back color"); } }
				public static string TabForeColorSelectedToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab fore color selected"); } }
				public static string TabForeColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tab fore color"); } }
				public static string TextToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text"); } }
				public static string ToolTipTextToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tool tip text"); } }
			}

			/// <summary>
			/// The tooltips of the tool bar appearance floatie.
			/// </summary>
			public static class ToolBarAppearance
			{
				public static string BackImageInImageBarToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Back image in image bar"); } }
				public static string BorderBottomEdgeToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border bottom edge"); } }
				public static string BorderLeftEdgeToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border left edge"); } }
				public static string BorderRightEdgeToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border right edge"); } }
				public static string BorderStyleToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border style"); } }
				public static string BorderTopEdgeToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border top edge"); } }
				public static string BorderWidthToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border width"); } }
				public static string DarkColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dark color"); } }
				public static string EdgesLabelToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edges label"); } }
				public static string FontToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Font"); } }
				public static string LightColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Light color"); } }
				public static string TextToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text"); } }
			}

			/// <summary>
			/// The tooltips of the tool bar layout floatie.
			/// </summary>
			public static class ToolBarLayout
			{
				public static string ButtonAlignToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button align"); } }
				public static string ButtonLayoutHorzToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button layout horz"); } }
				public static string ButtonLayoutVertToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button layout vert"); } }
				public static string ButtonLookEnforceHorzToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button look enforce horz"); } }
				public static string ButtonLookEnforceVertToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button look enforce vert"); } }
				public static string ButtonLookHorzToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button look horz"); } }
				public static string ButtonLookVertToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button look vert"); } }
				public static string ButtonWidthToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button width"); } }
				public static string HorizontalToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Horizontal"); } }
				public static string MinButtonSizeToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Min button size"); } }
				public static string MovableToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Movable"); } }
				public static string ToolBarStyleToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tool bar style"); } }
				public static string WrapTextToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Wrap text"); } }
				public static string WrapToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Wrap"); } }
			}

			/// <summary>
			/// The tooltips of the tool bar misc floatie.
			/// </summary>
			public static class ToolBarMisc
			{
				public static string AutoSizeToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Auto size"); } }
				public static string CloseMoreOnItemClickToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Close more on item click"); } }
				public static string CursorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cursor"); } }
				public static string CustomizeButtonToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Customize button"); } }
				public static string CustomizeOptionsToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Customize options"); } }
				public static string DockToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dock"); } }
				public static string EnabledToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enabled"); } }
				public static string GenerateMemberToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Generate member"); } }
				public static string LockedToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Locked"); } }
				public static string MarginAllToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Margin all"); } }
				public static string MarginBottomToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Margin bottom"); } }
				public static string MarginLeftToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Margin left"); } }
				public static string MarginRightToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Margin right"); } }
				public static string MarginTopToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Margin top"); } }
				public static string MarginsLabelToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Margins label"); } }
				public static string MaximumSizeHeightToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum size height"); } }
				public static string MaximumSizeLabelToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum size label"); } }
				public static string MaximumSizeWidthToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximum size width"); } }
				public static string MinimumSizeHeightToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum size height"); } }
				public static string MinimumSizeLabelToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum size label"); } }
				public static string MinimumSizeWidthToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimum size width"); } }
				public static string ShowInvisibleItemsToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show invisible items"); } }
				public static string ShowToolTipsToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show tool tips"); } }
				public static string UseWaitCursorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Use wait cursor"); } }
				public static string VisibleToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Visible"); } }
			}
		}
	}
}
