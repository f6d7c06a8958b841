// The run-time strings of the command bars, docking tabs, nav bar and radial menu, written from their callers
// (each property looks its text up by name through StringsManager; the literal is the English default).
// It joins the two Errors strings of 077_C1's Strings.cs.
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using C1.Win.Localization;

namespace C1.Win.CalviNix.Localization
{
	/// <summary>
	/// The localizable strings of the library.
	/// </summary>
	public static class Strings
	{
		static ResourceManager _manager;

		/// <summary>Gets or sets the resource manager that holds the localized texts.</summary>
		public static ResourceManager ResourceManager { get { return _manager; } set { _manager = value; } }

		/// <summary>Gets the culture the texts are looked up for.</summary>
		public static CultureInfo UICulture { get { return Thread.CurrentThread.CurrentUICulture; } }

		public static string AddRemoveMenuText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Add or Remove Buttons"); } }
		public static string BothToolbarAndDockingTab { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A control cannot be both a toolbar and a docking tab."); } }
		public static string ButtonNotFoundMessage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button not found."); } }
		public static string C1BorderDisplayName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Border"); } }
		public static string C1SideCaptionDisplayName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Side caption"); } }
		public static string CannotSetCalviNixExtender { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot set the command extender for this control."); } }
		public static string CollapsedBarText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Navigation Pane"); } }
		public static string CommandAndShortcutTooltipFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} ({1})"); } }
		public static string CustConfirmToolbarDeleteFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Are you sure you want to delete the '{0}' toolbar?"); } }
		public static string CustDuplicateToolbarName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A toolbar named '{0}' already exists."); } }
		public static string CustOptionsFlagsAddItem { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add item"); } }
		public static string CustOptionsFlagsAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "All"); } }
		public static string CustOptionsFlagsCustomize { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Customize"); } }
		public static string CustOptionsFlagsDelete { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete"); } }
		public static string CustOptionsFlagsNone { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "None"); } }
		public static string CustOptionsFlagsRemoveItem { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Remove item"); } }
		public static string CustOptionsHideCustomizeOption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide customize option"); } }
		public static string CustRenameToolbarDlg { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rename Toolbar"); } }
		public static string CustStatusDone { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Done."); } }
		public static string CustStatusResetting { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Resetting..."); } }
		public static string CustStatusRestoring { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Restoring..."); } }
		public static string CustStatusSaving { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Saving..."); } }
		public static string CustomizeButtonsToolTipText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Configure buttons"); } }
		public static string DialogCancel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); } }
		public static string DialogOK { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "OK"); } }
		public static string DockingTabCloseTooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Close"); } }
		public static string DockingTabCloseTooltipHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tooltip of the close button."); } }
		public static string DockingTabDock { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Dock"); } }
		public static string DockingTabInvalidTabPageType { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only C1DockingTabPage objects can be added to a C1DockingTab."); } }
		public static string DockingTabListTooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page list"); } }
		public static string DockingTabListTooltipHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tooltip of the page list button."); } }
		public static string DockingTabPinTooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Auto Hide"); } }
		public static string DockingTabPinTooltipHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tooltip of the pin button."); } }
		public static string DockingTabScrollNextTooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Scroll next"); } }
		public static string DockingTabScrollNextTooltipHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tooltip of the scroll next button."); } }
		public static string DockingTabScrollPrevTooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Scroll previous"); } }
		public static string DockingTabScrollPrevTooltipHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The tooltip of the scroll previous button."); } }
		public static string DockingTabTabPageOnTabPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A tab page cannot be placed on a tab page."); } }
		public static string DsgnCustomizerPromptHelp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The prompt shown by the customizer: {0}"); } }
		public static string DsgnCustomizerStatusHelp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The status text shown by the customizer: {0}"); } }
		public static string DsgnDragLinkTrans { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag link"); } }
		public static string DsgnPageNameFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page{0}"); } }
		public static string DsgnPageTextFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page {0}"); } }
		public static string EmptyCommandText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(empty)"); } }
		public static string EmptyIsReadOnly { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The empty command is read-only."); } }
		public static string HideButtonsMenuText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show &Fewer Buttons"); } }
		public static string LinkRecursion { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A command link cannot contain its own command."); } }
		public static string MdiListInSubmenusOnly { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The MDI window list can be shown in submenus only."); } }
		public static string MdiListText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Window list"); } }
		public static string MdiWindowListTitle { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select Window"); } }
		public static string NewCommandText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "New Command"); } }
		public static string NewMenuText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "New Menu"); } }
		public static string NoneInParen { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(none)"); } }
		public static string ObjectNotInCollection { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The object is not in the collection."); } }
		public static string OnlyCommandsInHolder { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only commands can be added to the command holder."); } }
		public static string OnlyDockedBarsCustomizable { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only docked toolbars can be customized."); } }
		public static string OnlyLinksInLinks { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only command links can be added to the links collection."); } }
		public static string OnlyModifierKeysAllowed { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only modifier keys are allowed."); } }
		public static string OnlyOutPagesInOutPages { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only C1OutPage objects can be added to the pages collection."); } }
		public static string OnlyPanelsAllowedMessage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Only C1NavBarPanel objects can be added to the panels collection."); } }
		public static string OptionsFormCancelText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); } }
		public static string OptionsFormLabelText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Display buttons in this order"); } }
		public static string OptionsFormMoveDownButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move &Down"); } }
		public static string OptionsFormMoveUpButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Move &Up"); } }
		public static string OptionsFormText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Navigation Pane Options"); } }
		public static string OptionsFormOkButonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "OK"); } }
		public static string OptionsFormResetButtonText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Reset"); } }
		public static string OptionsMenuText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Navigation Pane &Options..."); } }
		public static string OutBarOutPageOnOutPage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A page cannot be placed on a page."); } }
		public static string OutPageNotOnOutBar { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A C1OutPage can be placed on a C1OutBar only."); } }
		public static string ResourceNotFoundMessage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The resource '{0}' was not found."); } }
		public static string PanelDefaultName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Panel"); } }
		public static string SelectMdiForm { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select Window"); } }
		public static string ShowButtonsMenuText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show &More Buttons"); } }
		public static string StyleCannotBeCustom { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The style cannot be set to Custom."); } }
		public static string TabPageNotOnDockingTab { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A C1DockingTabPage can be placed on a C1DockingTab only."); } }
		public static string TextForHorzMenuPadding { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "M"); } }
		public static string TextForVertMenuPadding { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Mjkl"); } }
		public static string ThemeApplied { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(theme applied)"); } }
		public static string ToolbarButtonWidthLessThen16 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The button width must be at least {0}."); } }
		public static string TopicBarNotParent { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The parent must be a C1TopicBar."); } }
		public static string TopicLinkTextFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Link {0}"); } }
		public static string UisCustomizeAddRemoveItems { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Add or Remove Buttons"); } }
		public static string UisCustomizeAddRemoveItemsHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The text of the menu that adds or removes buttons."); } }
		public static string UisCustomizeCustomize { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Customize..."); } }
		public static string UisCustomizeCustomizeHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The text of the menu that opens the customizer."); } }
		public static string UisCustomizeReset { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Reset Toolbar"); } }
		public static string UisCustomizeResetHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The text of the menu that resets the toolbar."); } }
		public static string UisCustomizeToolbarOptions { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Toolbar Options"); } }
		public static string UisCustomizeToolbarOptionsHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The text of the toolbar options menu."); } }
		public static string UisMore { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "More..."); } }
		public static string UisMoreHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The text of the menu with the links that do not fit."); } }
		public static string UisMoreMdiChildren { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "More Windows..."); } }
		public static string UisMoreMdiChildrenHlp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The text of the menu that lists the other MDI children."); } }

		/// <summary>
		/// The texts of the exceptions.
		/// </summary>
		public static class Errors
		{
			public static string CannotSetCentralTabMinimumWidth { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot set the minimum width of the central tab."); } }
			public static string CannotSetExpandedWhenMenuNotShown { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot expand the menu when it is not shown."); } }
			public static string CannotSetPosWhenMenuNotShown { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot set menu position when it is not shown."); } }
			public static string NotRadialMenuItemBase { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Not a RadialMenuItemBase."); } }
			public static string SectorCountIsOutOfRange { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The sector count is out of range."); } }
			public static string SectorSpanIsOutOfRange { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The sector span is out of range."); } }
		}
	}
}
