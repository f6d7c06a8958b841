/*
 * Provides design-time popup toolbars ("floaties") for one pane of a C1StatusBar and for one
 * RibbonTab. StatusBarPaneDesigner offers an actions menu that adds new items to the left or right
 * pane's item collection. RibbonTabDesigner adds groups, pastes tabs and groups from clipboard
 * XML, deletes the tab and opens image, text and misc settings forms. Each model change follows
 * the same order: create a DesignerTransaction, ask TryNotifyChanging, change the collection, call
 * NotifyChanged, then Commit; on a refusal the transaction is canceled and nothing is added. The
 * designer field used throughout comes from RibbonFloatieBase.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Xml;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.Ribbon;
/// <summary>
/// Floatie for a single status bar pane; the rightPane flag chosen at construction decides the
/// pane, the property name and the item collection used by every member below.
/// </summary>
internal class StatusBarPaneDesigner : RibbonFloatieBase
{
    private C1StatusBar statusBar;
    /// <summary>
    /// Descriptor of LeftPaneItems or RightPaneItems, looked up in Attach; it stays null until
    /// Attach has run, and AddPaneItem passes it to the change notifications.
    /// </summary>
    private PropertyDescriptor paneItemsProperty;
    private bool rightPane;
    internal StatusBarPaneDesigner(C1StatusBar statusBar, bool rightPane)
    {
        this.statusBar = statusBar;
        this.rightPane = rightPane;
    }
    /// <summary>
    /// Returns the pane area element from the status bar's XStatusBar, right or left according to
    /// rightPane.
    /// </summary>
    internal override C1.Framework.Element RibbonElement
    {
        get
        {
            XStatusBar xStatusBar = this.statusBar.XStatusBar;
            if (this.rightPane)
            {
                return xStatusBar.RightPaneArea;
            }
            return xStatusBar.LeftPaneArea;
        }
    }
    /// <summary>
    /// A pane can't be cut, pasted or deleted through this floatie; these three overrides return
    /// false in every state.
    /// </summary>
    protected override bool CanCut()
    {
        return false;
    }
    protected override bool CanPaste()
    {
        return false;
    }
    protected override bool CanDelete()
    {
        return false;
    }
    /// <summary>
    /// The floatie shows only when all of these hold: a bottom bar glyph exists, the status bar
    /// isn't disposed, the glyph is in the status bar on this designer's side, and the cursor is
    /// over it. The status bar must also be among the selected components. A null glyph returns
    /// false without querying the selection service.
    /// </summary>
    internal override bool CanShowFloatie()
    {
        bool selected = false;
        RibbonGroupGlyph glyph = this.designer.BottomBarGlyph;
        if (glyph != null && !this.statusBar.IsDisposed && glyph.InStatusBar && glyph.InRightPane == this.rightPane && this.designer.IsCursorOverGlyph(glyph))
        {
            foreach (object component in this.designer.SelectionService.GetSelectedComponents())
            {
                // The scan stops at the first match, so duplicates in the selection don't matter.
                if (component == this.statusBar)
                {
                    selected = true;
                    break;
                }
            }
        }
        return selected;
    }
    /// <summary>
    /// Anchors the floatie at the bottom-left corner of the pane bounds, in screen coordinates. For
    /// example, bounds X=10, Y=400, Height=22 give the client point (10, 422) before PointToScreen.
    /// </summary>
    internal override Point GetFloatieLocation()
    {
        Rectangle bounds = this.designer.GetStatusBarPaneBounds(this.rightPane, false);
        return this.designer.DesignSurface.PointToScreen(new Point(bounds.X, bounds.Y + bounds.Height));
    }
    /// <summary>
    /// Builds the popup and then one actions-menu entry per item type, in the order they are added
    /// here; each entry's handler creates the item and hands it to AddPaneItem.
    /// </summary>
    internal override void CreateFloatie()
    {
        this.floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
        this.floatie.HelpVisibleChanged += this.OnHelpVisibleChanged;
        // The actions button must exist before the entries below, because they are all added to
        // its DropDown.
        this.CreateActionsButton();
        ToolStripMenuItem buttonItem = new ToolStripMenuItem();
        buttonItem.Image = ImageUtil.RibbonButton;
        buttonItem.Click += this.OnAddButtonClick;
        buttonItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddButton;
        this.actionsButton.DropDown.Items.Add(buttonItem);
        ToolStripMenuItem colorPickerItem = new ToolStripMenuItem();
        colorPickerItem.Image = ImageUtil.RibbonColorPicker;
        colorPickerItem.Click += this.OnAddColorPickerClick;
        colorPickerItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddColorPicker;
        this.actionsButton.DropDown.Items.Add(colorPickerItem);
        ToolStripMenuItem comboBoxItem = new ToolStripMenuItem();
        comboBoxItem.Image = ImageUtil.RibbonComboBox;
        comboBoxItem.Click += this.OnAddComboBoxClick;
        comboBoxItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddComboBox;
        this.actionsButton.DropDown.Items.Add(comboBoxItem);
        ToolStripMenuItem datePickerItem = new ToolStripMenuItem();
        datePickerItem.Image = ImageUtil.RibbonDatePicker;
        datePickerItem.Click += this.OnAddDatePickerClick;
        datePickerItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddDatePicker;
        this.actionsButton.DropDown.Items.Add(datePickerItem);
        ToolStripMenuItem fontComboBoxItem = new ToolStripMenuItem();
        // The font combo box entry reuses the combo box image.
        fontComboBoxItem.Image = ImageUtil.RibbonComboBox;
        fontComboBoxItem.Click += this.OnAddFontComboBoxClick;
        fontComboBoxItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddFontComboBox;
        this.actionsButton.DropDown.Items.Add(fontComboBoxItem);
        ToolStripMenuItem galleryItem = new ToolStripMenuItem();
        galleryItem.Image = ImageUtil.RibbonGallery;
        galleryItem.Click += this.OnAddGalleryClick;
        galleryItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddGallery;
        this.actionsButton.DropDown.Items.Add(galleryItem);
        ToolStripMenuItem labelItem = new ToolStripMenuItem();
        labelItem.Image = ImageUtil.RibbonLabel;
        labelItem.Click += this.OnAddLabelClick;
        labelItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddLabel;
        this.actionsButton.DropDown.Items.Add(labelItem);
        ToolStripMenuItem menuItem = new ToolStripMenuItem();
        menuItem.Image = ImageUtil.RibbonMenu;
        menuItem.Click += this.OnAddMenuClick;
        menuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddMenu;
        this.actionsButton.DropDown.Items.Add(menuItem);
        ToolStripMenuItem numericBoxItem = new ToolStripMenuItem();
        numericBoxItem.Image = ImageUtil.RibbonNumericBox;
        numericBoxItem.Click += this.OnAddNumericBoxClick;
        numericBoxItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddNumericBox;
        this.actionsButton.DropDown.Items.Add(numericBoxItem);
        ToolStripMenuItem progressBarItem = new ToolStripMenuItem();
        progressBarItem.Image = ImageUtil.RibbonProgressBar;
        progressBarItem.Click += this.OnAddProgressBarClick;
        progressBarItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddProgressBar;
        this.actionsButton.DropDown.Items.Add(progressBarItem);
        ToolStripMenuItem separatorItem = new ToolStripMenuItem();
        separatorItem.Image = ImageUtil.RibbonSeparator;
        separatorItem.Click += this.OnAddSeparatorClick;
        separatorItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddSeparator;
        this.actionsButton.DropDown.Items.Add(separatorItem);
        ToolStripMenuItem splitButtonItem = new ToolStripMenuItem();
        splitButtonItem.Image = ImageUtil.RibbonSplitButton;
        splitButtonItem.Click += this.OnAddSplitButtonClick;
        splitButtonItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddSplitButton;
        this.actionsButton.DropDown.Items.Add(splitButtonItem);
        ToolStripMenuItem textBoxItem = new ToolStripMenuItem();
        textBoxItem.Image = ImageUtil.RibbonTextBox;
        textBoxItem.Click += this.OnAddTextBoxClick;
        textBoxItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTextBox;
        this.actionsButton.DropDown.Items.Add(textBoxItem);
        ToolStripMenuItem timePickerItem = new ToolStripMenuItem();
        timePickerItem.Image = ImageUtil.RibbonTimePicker;
        timePickerItem.Click += this.OnAddTimePickerClick;
        timePickerItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTimePicker;
        this.actionsButton.DropDown.Items.Add(timePickerItem);
        ToolStripMenuItem toggleButtonItem = new ToolStripMenuItem();
        toggleButtonItem.Image = ImageUtil.RibbonToggleButton;
        toggleButtonItem.Click += this.OnAddToggleButtonClick;
        toggleButtonItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddToggleButton;
        this.actionsButton.DropDown.Items.Add(toggleButtonItem);
        ToolStripMenuItem trackBarItem = new ToolStripMenuItem();
        trackBarItem.Image = ImageUtil.RibbonTrackBar;
        trackBarItem.Click += this.OnAddTrackBarClick;
        trackBarItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTrackBar;
        this.actionsButton.DropDown.Items.Add(trackBarItem);
        // Unlike the other entries, this one's handler first asks the user to pick the hosted type
        // in a dialog.
        ToolStripMenuItem controlHostItem = new ToolStripMenuItem();
        controlHostItem.Image = ImageUtil.RibbonControlHost;
        controlHostItem.Click += this.OnAddControlHostClick;
        controlHostItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddControlHost;
        this.actionsButton.DropDown.Items.Add(controlHostItem);
    }
    /// <summary>
    /// The base Attach runs first; the property lookup then goes through this.designer, using the
    /// name that matches the collection AddPaneItem picks.
    /// </summary>
    internal override void Attach(RibbonDesignSupport designSupport)
    {
        base.Attach(designSupport);
        this.paneItemsProperty = this.designer.FindProperty(this.statusBar, !this.rightPane ? "LeftPaneItems" : "RightPaneItems");
    }
    /// <summary>
    /// Adds a new item to the end of this pane's collection as one undoable step named by
    /// description. The item is initialized against the target collection before permission is
    /// asked. If TryNotifyChanging refuses, the unadded item is disposed and the transaction
    /// canceled, so the pane and undo history stay unchanged.
    /// </summary>
    private void AddPaneItem(RibbonItem item, string description)
    {
        DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(description);
        RibbonItemCollection items = !this.rightPane ? this.statusBar.LeftPaneItems : this.statusBar.RightPaneItems;
        // InitializeNew gets the target collection while the item is not yet in it.
        item.InitializeNew(items);
        if (!this.designer.TryNotifyChanging(this.statusBar, this.paneItemsProperty))
        {
            item.Dispose();
            transaction.Cancel();
            return;
        }
        items.Add(item);
        // NotifyChanged follows the Add so the change notification reflects the new contents
        // before the transaction commits.
        this.designer.NotifyChanged(this.statusBar, this.paneItemsProperty);
        transaction.Commit();
        // Selection is cleared only on the success path; the refusal path returns before this.
        this.designer.ClearSelection();
    }
    /// <summary>
    /// Each handler passes a fresh instance and the same localized string as its menu entry, so the
    /// transaction description matches the menu text.
    /// </summary>
    private void OnAddButtonClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonButton(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddButton);
    }
    private void OnAddColorPickerClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonColorPicker(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddColorPicker);
    }
    private void OnAddComboBoxClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonComboBox(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddComboBox);
    }
    private void OnAddDatePickerClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonDatePicker(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddDatePicker);
    }
    private void OnAddFontComboBoxClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonFontComboBox(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddFontComboBox);
    }
    private void OnAddGalleryClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonGallery(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddGallery);
    }
    private void OnAddLabelClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonLabel(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddLabel);
    }
    private void OnAddMenuClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonMenu(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddMenu);
    }
    private void OnAddNumericBoxClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonNumericBox(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddNumericBox);
    }
    private void OnAddProgressBarClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonProgressBar(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddProgressBar);
    }
    private void OnAddSeparatorClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonSeparator(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddSeparator);
    }
    private void OnAddSplitButtonClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonSplitButton(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddSplitButton);
    }
    private void OnAddTextBoxClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonTextBox(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTextBox);
    }
    private void OnAddTimePickerClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonTimePicker(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTimePicker);
    }
    private void OnAddToggleButtonClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonToggleButton(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddToggleButton);
    }
    private void OnAddTrackBarClick(object sender, EventArgs e)
    {
        this.AddPaneItem(new RibbonTrackBar(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTrackBar);
    }
    /// <summary>
    /// Shows the control host picker; on OK the chosen type's parameterless constructor is invoked
    /// and the result cast to RibbonItem. On any other result item stays null and nothing is added.
    /// </summary>
    private void OnAddControlHostClick(object sender, EventArgs e)
    {
        ControlHostPickerDialog dialog = new ControlHostPickerDialog(this.designer.DesignerHost, true);
        RibbonItem item = null;
        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            item = (RibbonItem)dialog.ConstructorInfo.Invoke(new object[0]);
        }
        // The dialog is disposed once ShowDialog returns normally, before the item is added.
        dialog.Dispose();
        if (item != null)
        {
            this.AddPaneItem(item, C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddControlHost);
        }
    }
}
/// <summary>
/// Floatie for one ribbon tab, whether owned by the ribbon or by a contextual tab group.
/// </summary>
internal class RibbonTabDesigner : RibbonFloatieBase
{
    private RibbonTab tab;
    internal RibbonTabDesigner(RibbonTab tab)
    {
        this.tab = tab;
    }
    internal override C1.Framework.Element RibbonElement
    {
        get
        {
            return this.tab.XRibbonTab;
        }
    }
    /// <summary>
    /// Shows only when the cursor is over this tab's element, the tab is an original item of the
    /// designer and no glyph is under the cursor. Glyphs therefore take priority over the tab
    /// floatie.
    /// </summary>
    internal override bool CanShowFloatie()
    {
        return this.designer.IsCursorOverElement(this.tab.XRibbonTab) && this.designer.ContainsOriginalItem(this.tab) && !this.designer.IsCursorOverAnyGlyph();
    }
    /// <summary>
    /// Same anchoring as the pane floatie, but the bounds come from the design surface for the tab
    /// element.
    /// </summary>
    internal override Point GetFloatieLocation()
    {
        Rectangle bounds = this.designer.DesignSurface.GetBounds(this.tab.XRibbonTab);
        return this.designer.DesignSurface.PointToScreen(new Point(bounds.X, bounds.Y + bounds.Height));
    }
    /// <summary>
    /// Clipboard content is an entry tagged "Tab" followed by the tab's own saved XML.
    /// </summary>
    protected override void WriteClipboardContent(XmlTextWriter writer)
    {
        C1.Framework.XmlUtil.Write(writer, "element", "Tab", string.Empty);
        this.tab.Save(writer);
    }
    /// <summary>
    /// Pastes a tab from XML just before this tab in its owning collection. For example, if this
    /// tab is at index 2, the new tab goes to index 2 and this one moves to 3. Returns null, with
    /// the new tab disposed and the transaction canceled, when the change is refused.
    /// </summary>
    protected override RibbonTab CreateTab(XmlNode node)
    {
        DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.Paste);
        RibbonTab newTab = base.CreateTab(node);
        C1Ribbon ribbon = (C1Ribbon)this.designer.DesignSurface;
        // The owner decides the collection: a RibbonContextualTabGroup uses its own Tabs, any
        // other owner falls back to the ribbon's Tabs. The "Tabs" descriptor is still read from
        // the owner.
        Component owner = ((IRibbonItem)this.tab).Owner as Component;
        PropertyDescriptor tabsProperty = TypeDescriptor.GetProperties(owner).Find("Tabs", false);
        RibbonTabCollection tabs;
        if (owner is RibbonContextualTabGroup)
        {
            tabs = ((RibbonContextualTabGroup)owner).Tabs;
        }
        else
        {
            tabs = ribbon.Tabs;
        }
        if (!this.designer.TryNotifyChanging(owner, tabsProperty))
        {
            newTab.Dispose();
            transaction.Cancel();
            return null;
        }
        tabs.Insert(tabs.IndexOf(this.tab), newTab);
        this.designer.NotifyChanged(owner, tabsProperty);
        // The XML is loaded into the tab only after it is in the collection and the change has
        // been reported; a tab index is then assigned relative to the ribbon.
        newTab.Load(node, this.designer.RibbonControl);
        WinUtil.AssignNextTabIndex(newTab, ribbon);
        transaction.Commit();
        // The pasted tab becomes the selected tab after the commit.
        ribbon.SelectedTab = newTab;
        this.designer.ClearSelection();
        return newTab;
    }
    /// <summary>
    /// Pastes a group from XML at the end of this tab's Groups, loading its content after the
    /// insertion and then assigning it the next tab index within this tab. Returns null if the
    /// change is refused.
    /// </summary>
    protected override RibbonGroup CreateGroup(XmlNode node)
    {
        DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.Paste);
        RibbonGroup group = base.CreateGroup(node);
        PropertyDescriptor groupsProperty = TypeDescriptor.GetProperties(this.tab).Find("Groups", false);
        if (!this.designer.TryNotifyChanging(this.tab, groupsProperty))
        {
            group.Dispose();
            transaction.Cancel();
            return null;
        }
        this.tab.Groups.Add(group);
        this.designer.NotifyChanged(this.tab, groupsProperty);
        group.Load(node, this.designer.RibbonControl);
        WinUtil.AssignNextTabIndex(group, this.tab);
        transaction.Commit();
        this.designer.ClearSelection();
        return group;
    }
    /// <summary>
    /// Pasting a single item onto a tab creates nothing.
    /// </summary>
    protected override RibbonItem CreateItem(XmlNode node)
    {
        return null;
    }
    /// <summary>
    /// Deletes this tab in one transaction. The selection is emptied and another visible tab is
    /// selected before the removal.
    /// </summary>
    protected override void DeleteSelection()
    {
        // An empty array with Replace clears every selected component.
        this.designer.SelectionService.SetSelectedComponents(new IComponent[0], SelectionTypes.Replace);
        C1Ribbon ribbon = (C1Ribbon)this.designer.DesignSurface;
        ribbon.SelectFirstVisibleTab(this.tab);
        Component owner = ((IRibbonItem)this.tab).Owner as Component;
        PropertyDescriptor tabsProperty = TypeDescriptor.GetProperties(owner).Find("Tabs", false);
        RibbonTabCollection tabs;
        if (owner is RibbonContextualTabGroup)
        {
            tabs = ((RibbonContextualTabGroup)owner).Tabs;
        }
        else
        {
            tabs = ribbon.Tabs;
        }
        DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.Delete);
        // A refusal cancels and returns before ClearSelection runs.
        if (!this.designer.TryNotifyChanging(owner, tabsProperty))
        {
            transaction.Cancel();
            return;
        }
        // Removal, notification, clearing the tab's groups and disposal run together; any
        // exception cancels the whole transaction instead of committing part of it. ClearSelection
        // runs after either outcome.
        try
        {
            tabs.Remove(this.tab);
            this.designer.NotifyChanged(owner, tabsProperty);
            this.designer.ClearTabGroups(this.tab);
            this.tab.Dispose();
            transaction.Commit();
        }
        catch
        {
            transaction.Cancel();
        }
        this.designer.ClearSelection();
    }
    /// <summary>
    /// BuildMenu(false) creates the base actions menu; Add Group and a separator are then inserted
    /// at positions 0 and 1 so they head it. The three buttons after that go on the floatie strip
    /// itself.
    /// </summary>
    internal override void CreateFloatie()
    {
        this.floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
        this.floatie.HelpVisibleChanged += this.OnHelpVisibleChanged;
        this.BuildMenu(false);
        ToolStripMenuItem addGroupItem = new ToolStripMenuItem();
        addGroupItem.Image = ImageUtil.RibbonGroup;
        addGroupItem.Click += this.OnAddGroupClick;
        addGroupItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddGroup;
        this.actionsButton.DropDown.Items.Insert(0, addGroupItem);
        this.actionsButton.DropDown.Items.Insert(1, new ToolStripSeparator());
        ToolStripButton imageButton = new ToolStripButton();
        imageButton.Image = ImageUtil.FloatieImage;
        imageButton.Click += this.OnChangeImageClick;
        imageButton.ToolTipText = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.ChangeImage;
        this.floatie.Items.Add(imageButton);
        ToolStripButton textButton = new ToolStripButton();
        textButton.Image = ImageUtil.FloatieText;
        textButton.Click += this.OnTextSettingsClick;
        textButton.ToolTipText = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.TextSettings;
        this.floatie.Items.Add(textButton);
        ToolStripButton miscButton = new ToolStripButton();
        miscButton.Image = ImageUtil.FloatieMisc;
        miscButton.Click += this.OnMiscSettingsClick;
        miscButton.ToolTipText = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.MiscSettings;
        this.floatie.Items.Add(miscButton);
    }
    /// <summary>
    /// Closes any open floatie form before the drop-down opens. Paste is enabled only while the
    /// clipboard holds data in the ribbon floatie format, so it is re-checked on every opening.
    /// </summary>
    protected override void OpenActionsDropDown()
    {
        this.designer.DesignerClient.CloseFloatieForm();
        this.pasteItem.Enabled = false;
        if (Clipboard.ContainsData(RibbonFloatieBase.ClipboardFormat))
        {
            this.pasteItem.Enabled = true;
        }
        this.designer.DesignerClient.DropDownVisible = true;
    }
    /// <summary>
    /// Adds an empty group to the end of this tab's Groups. The tab is made the selected tab first,
    /// and the value read back is what receives the group.
    /// </summary>
    private void OnAddGroupClick(object sender, EventArgs e)
    {
        C1Ribbon ribbon = (C1Ribbon)this.designer.DesignSurface;
        ribbon.SelectedTab = this.tab;
        RibbonTab selectedTab = ribbon.SelectedTab;
        // If the ribbon leaves SelectedTab null, nothing is changed and no transaction is opened.
        if (selectedTab == null)
        {
            return;
        }
        PropertyDescriptor groupsProperty = TypeDescriptor.GetProperties(selectedTab).Find("Groups", false);
        DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddGroup);
        if (!this.designer.TryNotifyChanging(selectedTab, groupsProperty))
        {
            transaction.Cancel();
            return;
        }
        RibbonGroup group = new RibbonGroup();
        group.InitializeNew();
        selectedTab.Groups.Add(group);
        this.designer.NotifyChanged(selectedTab, groupsProperty);
        transaction.Commit();
        // The ribbon state is refreshed only after the commit, then the selection is cleared.
        ribbon.UpdateState(false, true);
        this.designer.ClearSelection();
    }
    /// <summary>
    /// Each settings button opens its form anchored to the clicked button; sender is cast with as,
    /// so a sender that isn't a ToolStripItem is passed on as null.
    /// </summary>
    private void OnChangeImageClick(object sender, EventArgs e)
    {
        FloatieFormBase form = new ComponentImageForm(this.tab);
        this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, form);
    }
    private void OnTextSettingsClick(object sender, EventArgs e)
    {
        this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new TabGroupTextFloatieForm(this.tab));
    }
    private void OnMiscSettingsClick(object sender, EventArgs e)
    {
        this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new FloatieTarget(this.tab));
    }
}
