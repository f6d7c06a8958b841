/*
 * Toolbar customize link whose drop-down offers an options menu leading to a full list of the
 * toolbar's commands as check items, followed by Reset and Customize entries. Initialize, run from
 * the constructor, builds both menus in a private holder and labels them from the toolbar's
 * holder. Popping up the full list first refreshes that holder, then copies commands through the
 * customizer dialog and rebuilds the list. Checking an item inserts a matching link into the
 * toolbar, unchecking removes it, and label texts follow changes to the holder's UI strings.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.CalviNix;

[DesignTimeVisible(false)]
[ToolboxItem(false)]
internal class ToolBarCustomizeLink : CalviNixLink
{
	private C1.Win.CalviNix.C1ToolBar _toolBar;
	/// <summary>
	/// One customizer dialog instance belongs to each customize link and is reused on every
	/// Customize click.
	/// </summary>
	private ToolBarCustomizer customizeDialog = new ToolBarCustomizer();
	private C1.Win.CalviNix.CalviNixMenu _commandMenuRecent;
	private C1.Win.CalviNix.CalviNixMenu _commandMenuAll;
	private C1.Win.CalviNix.CalviNixHolder _SaveManager;
	private C1.Win.CalviNix.CalviNixHolder _NewManager;
	private bool _useRecent = true;
	internal System.Windows.Forms.Form hostForm;

	private C1.Win.CalviNix.CalviNixLink _cmdLinkAddRemove;
	private C1.Win.CalviNix.CalviNixLink _cmdResetLink;
	private C1.Win.CalviNix.CalviNixLink _cmdCustomizeLink;
	/// <summary>
	/// Private holder that owns the two menus and the Reset and Customize commands created during
	/// rebuilds.
	/// </summary>
	private C1.Win.CalviNix.CalviNixHolder _manager = new C1.Win.CalviNix.CalviNixHolder(true);

	public ToolBarCustomizeLink(C1.Win.CalviNix.C1ToolBar toolBar)
	{
		this._toolBar = toolBar;
		this.ButtonLook = C1.Win.CalviNix.ButtonLookFlags.Text;
        this.Initialize();
        // Must follow Initialize, which is where both menus are created.
        _commandMenuAll.ApplyStyleDescriptor(((IC1StyledControl)toolBar).StyleDescriptor);
        _commandMenuRecent.ApplyStyleDescriptor(((IC1StyledControl)toolBar).StyleDescriptor);

        // The list menu starts with one empty link, and the first rebuild's ClearAll discards it.
        CalviNixLink link = new CalviNixLink();
        this._commandMenuAll.CommandLinks.Add(link);
	}

	private void Initialize()
	{
		// Both fields start as the same holder. The null check below covers a toolbar with no
		// holder, and only _SaveManager is refreshed on later popups.
		_NewManager = _SaveManager = C1.Win.CalviNix.CalviNixHolder.GetHolder(_toolBar);
		// Hook up all of the events

		// menu commands.
		this._commandMenuAll = new C1.Win.CalviNix.CalviNixMenu();
		this._commandMenuAll.Popup += new EventHandler(_cmdMenu_Customize_Popup);
		this._commandMenuAll.HideNonRecentLinks = false;
		this._commandMenuAll.SeparateCheckBar = true;
		_manager.Commands.Add(_commandMenuAll);

		// command link.
		this._cmdLinkAddRemove = new C1.Win.CalviNix.CalviNixLink(_commandMenuAll);
		this._cmdLinkAddRemove.ButtonLook = ButtonLookFlags.Text;

		// menu commands
		this._commandMenuRecent = new C1.Win.CalviNix.CalviNixMenu();
		this._commandMenuRecent.HideNonRecentLinks = false;
		this._commandMenuRecent.CommandLinks.Add(this._cmdLinkAddRemove);
		this._commandMenuRecent.Popup += new EventHandler(_cmdMenu_AddRemove_Popup);
		this._commandMenuRecent.ServiceFlag = CommandRole.Service;
		_manager.Commands.Add(this._commandMenuRecent);

		if (this._SaveManager != null)
		{
			_commandMenuRecent.Text = _SaveManager.UIStrings[UIStringsEnum.CustomizeToolbarOptions];
			_commandMenuAll.Text = _SaveManager.UIStrings[UIStringsEnum.CustomizeAddRemoveItems];
			_SaveManager.UIStrings.CollectionChanged += new EventHandler(OnUIStringsCollectionsChanged);

			// The visual style is copied only when the private holder already has an owner.
			if (_manager.Owner != null)
				_manager.VisualStyle = this._SaveManager.VisualStyle;
		}
	}

	// refresh command language
	void OnUIStringsCollectionsChanged(object sender, EventArgs e)
	{
		// The sender is the UIStrings collection itself. Reset and Customize texts are refreshed
		// only once a rebuild has created those links.
		UIStrings ui = (UIStrings)sender;
		this._commandMenuRecent.Text = ui[UIStringsEnum.CustomizeToolbarOptions];
		this._commandMenuAll.Text = ui[UIStringsEnum.CustomizeAddRemoveItems];
		if (this._cmdResetLink != null)
			this._cmdResetLink.Command.Text = ui[UIStringsEnum.CustomizeReset];
		if (this._cmdCustomizeLink != null)
			this._cmdCustomizeLink.Command.Text = ui[UIStringsEnum.CustomizeCustomize];
	}

	/// <summary>
	/// The setter also makes this link open either the options menu (true) or the full list
	/// (false); the getter reports only the stored flag.
	/// </summary>
	public bool OptionsMenuActive
	{
		get { return this._useRecent; }
		set
		{
			this._useRecent = value;
			if (this._useRecent)
				this.Command = this._commandMenuRecent;
			else
				this.Command = this._commandMenuAll;
		}
	}

	public C1.Win.CalviNix.C1ToolBar ToolBar
	{
		get { return this._toolBar; }
	}

	/// <summary>
	/// Prefers the refreshed holder while it holds any commands, otherwise the holder found at
	/// construction. Both are the same object until a popup picks up a different one.
	/// </summary>
	private C1.Win.CalviNix.CalviNixHolder SavingHolder
	{
		get
		{
			if (_SaveManager.Commands.Count > 0)
				return this._SaveManager;
			else
				return this._NewManager;
		}
	}

	#region Helper Methods

	/// <summary>
	/// Returns the first link, in collection order, whose command name or fallback command name
	/// equals the given name; null entries are skipped.
	/// </summary>
	private static C1.Win.CalviNix.CalviNixLink FindMatchingLink(string name, C1.Win.CalviNix.CalviNixLinks links)
	{
		foreach (C1.Win.CalviNix.CalviNixLink link in links)
		{
			if (link != null)
			{
				if (link.Command.Name == name)
					return link;
				else if (link.FallbackCommand != null)
				{
					if (link.FallbackCommand.Name == name)
						return link;
				}
			}
		}
		return null;
	}

	#endregion Helper Methods

	#region Event Handlers

	// configures the menu so that they can be set.
	private void OnAddRemovePopup()
	{
		// The rebuild is bracketed by BeginUpdate and EndUpdate, and ClearAll drops the previous
		// items, including earlier Reset and Customize links.
		this._commandMenuAll.CommandLinks.BeginUpdate();
		this._commandMenuAll.CommandLinks.ClearAll();
		this._manager.CustomizeState = this._SaveManager.CustomizeState;

		// Saved layouts are looked up by the toolbar's Text and Name to fill the menu.
		this._manager.ToolbarLayouts.ApplyBarLinks(_commandMenuAll, this._toolBar.Text, this._toolBar.Name);

		foreach (CalviNixLink cl in this._commandMenuAll.CommandLinks)
		{
			// Non-empty items are shown checked when the toolbar already has a link with that
			// command name. They can be toggled only if AllowToolbarItemsCustomization is set.
			if (cl.Command != CalviNix.Empty)
			{
				cl.Command.CheckAutoToggle = true;
				cl.Command.Checked = FindMatchingLink(cl.Command.Name, this._toolBar.CommandLinks) != null;
				cl.Command.CheckedChanged += new C1.Win.CalviNix.CheckedChangedEventHandler(cmd_Checked);
				cl.Command.Enabled = (this._toolBar.CustomizeOptions & CustomizeOptionsFlags.AllowToolbarItemsCustomization) > 0;
				cl.Command.ServiceFlag = CommandRole.Service;
				cl.ButtonLook = C1.Win.CalviNix.ButtonLookFlags.TextAndImage;
			}
		}

		// reset
		C1.Win.CalviNix.CalviNix cmdReset = this._manager.CreateCommand();
		cmdReset.Text = this._SaveManager.UIStrings[UIStringsEnum.CustomizeReset];
		cmdReset.Click += new C1.Win.CalviNix.ClickEventHandler(cmdReset_Click);
		this._cmdResetLink = new C1.Win.CalviNix.CalviNixLink(cmdReset);
		// Reset gets a separator only when command items sit above it.
		this._cmdResetLink.Delimiter = this._commandMenuAll.CommandLinks.Count > 0;
		this._cmdResetLink.ButtonLook = ButtonLookFlags.Text;
		this._commandMenuAll.CommandLinks.Add(this._cmdResetLink);

		// customize button
		if ((this._toolBar.CustomizeOptions & CustomizeOptionsFlags.HideCustomizeOption) == 0)
		{
			C1.Win.CalviNix.CalviNix cmdCustomize = this._manager.CreateCommand();
			cmdCustomize.Text = this._SaveManager.UIStrings[UIStringsEnum.CustomizeCustomize];
			cmdCustomize.Click += new C1.Win.CalviNix.ClickEventHandler(cmdCustomize_Click);
			this._cmdCustomizeLink = new C1.Win.CalviNix.CalviNixLink(cmdCustomize);
			this._cmdCustomizeLink.Delimiter = true;
			this._cmdCustomizeLink.ButtonLook = ButtonLookFlags.Text;
			this._commandMenuAll.CommandLinks.Add(this._cmdCustomizeLink);
		}
		this._commandMenuAll.CommandLinks.EndUpdate();
	}

	/// <summary>
	/// The command taken from the sender's UserData is the one whose link is added to or removed
	/// from the toolbar.
	/// </summary>
	private void cmd_Checked(object sender, CheckedChangedEventArgs e)
	{
		CalviNix _cmd = ((CalviNix)sender).UserData as CalviNix;

		if (e.NewValue)
		{
			// Link lookup order is: saved layout in the current holder, then the layout of the
			// command's own owner, then a new link for the command.
			CalviNixLink link = this._SaveManager.ToolbarLayouts.FindSavedLink(_toolBar.Text, _toolBar.Name, _cmd);

			if (link == null)
				link = _cmd.Owner?.ToolbarLayouts.FindSavedLink(_toolBar.Text, _toolBar.Name, _cmd) ?? new CalviNixLink(_cmd);

			// Counts checked non-empty items from the top until the sender is reached, and inserts
			// the link at that count. For items A (checked), B (unchecked) and then the sender, A
			// raises iIndex to 0, B adds nothing, and the sender adds one more if it already reads
			// as checked. If the count stays -1, the link is appended.
			int iIndex = -1;
			foreach (CalviNixLink link2 in this._commandMenuAll.CommandLinks)
			{
				if (link2.Command != CalviNix.Empty)
					if (link2.Command.Checked)
						iIndex++;

				if (link2.Command == sender)
					break;
			}

			if (iIndex >= 0)
				this._toolBar.CommandLinks.Insert(iIndex, link);
			else
				this._toolBar.CommandLinks.Add(link);

			// Nested controls are attached only after the link is in the toolbar's collection.
			link.AttachNestedControl();

		}
		else
		{
			// Unchecking removes only the first link matching the name or fallback name.
			CalviNixLink _cl = FindMatchingLink(_cmd.Name, this._toolBar.CommandLinks);
			if (_cl != null)
				this._toolBar.CommandLinks.Remove(_cl);
		}

		// Re-lays out the open popup so it reflects the changed toolbar: the menu form of this
		// link's command if it has one, otherwise that of its parent menu. Nothing happens when
		// the command is not a bar.
		IBarInternal ibar = this.Command as IBarInternal;

		if (ibar != null)
		{
			if (ibar.MenuForm != null)
				((MenuPopup)ibar.MenuForm).ResetLayout();
			else
				if (ibar.ParentBar is C1.Win.CalviNix.CalviNixMenu)
				((MenuPopup)ibar.ParentBar.MenuForm).ResetLayout();
		}


	}

	// reset the toolbar to its original position when clicked
	private void cmdReset_Click(object sender, C1.Win.CalviNix.ClickEventArgs e)
	{
		// The toolbar's Text is the key the holder resets by.
		this._SaveManager.ResetToolbar(this._toolBar.Text);
	}
	// display the customize dialog when clicked.
	private void cmdCustomize_Click(object sender, C1.Win.CalviNix.ClickEventArgs e)
	{
		// Records this link in the add-in's static field before the dialog opens, and the dialog
		// is shown on the preferred holder.
		ToolBarAddIn.activeCustomizeLink = this;
		this.customizeDialog.ShowCustomizer(this.SavingHolder);
	}
	private void _cmdMenu_Customize_Popup(object sender, System.EventArgs e)
	{
		// The holder refresh must come first so that the dialog attaches to, and copies from, the
		// current holder before the list is rebuilt.
		this._cmdMenu_AddRemove_Popup(sender, e);
		this.createCustomizePopup();
	}
	// configure the context menu
	private void createCustomizePopup()
	{
		this.customizeDialog.Attach(this._SaveManager);
		this.customizeDialog.CopyCommands(this._manager, this._NewManager);
		this.OnAddRemovePopup();
	}
	private void _cmdMenu_AddRemove_Popup(object sender, System.EventArgs e)
	{
		// configure menu
		C1.Win.CalviNix.CalviNixHolder holderOld = this._SaveManager;
		// The holder is fetched again on every popup. A changed holder loses this link's UIStrings
		// subscription, and the remove-then-add below keeps exactly one subscription on the
		// current holder.
		this._SaveManager = C1.Win.CalviNix.CalviNixHolder.GetHolder(this._toolBar);
		if (holderOld != null && holderOld != this._SaveManager)
			holderOld.UIStrings.CollectionChanged -= new EventHandler(OnUIStringsCollectionsChanged);
		if (_SaveManager != null)
		{
			_manager.ImageList = this._SaveManager.ImageList;
			_manager.VisualStyle = this._SaveManager.VisualStyle;
			_SaveManager.UIStrings.CollectionChanged -= new EventHandler(OnUIStringsCollectionsChanged);
			_SaveManager.UIStrings.CollectionChanged += new EventHandler(OnUIStringsCollectionsChanged);
		}

		// The full list is re-themed with the toolbar's current theme on every popup.
		if (this._toolBar != null)
			this._commandMenuAll.ThemeChanged(this._toolBar.Theme);

	}
	#endregion
}
