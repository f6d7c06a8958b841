/*
 * Builds and drives the design-time popup toolbar (floatie) for one ribbon group. CreateFloatie
 * fills it with an actions drop-down that appends new items to the group, three buttons that open
 * text, image and misc editing forms, and paired add/remove buttons for the group's launcher, its
 * Quick Access Toolbar entry and its entry in the toolbar's MenuItems list. FloatieShowing and
 * every toggle handler keep exactly one button of each pair visible. Paste, delete and add
 * operations run inside designer transactions with change notifications, through the service
 * holder _sh inherited from the base class. Derived classes decide where new items go by
 * implementing AppendItem.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using C1.Framework;
using C1.Util.Design;
using C1.Win.Ribbon.Localization;
using C1.Util.Design.Floaties;


namespace C1.Win.Ribbon.Design
{
    #region GroupBaseFloatieOwner

    /// <summary>
    /// Abstract floatie owner bound to a single RibbonGroup. Its toggle buttons exist only after
    /// CreateFloatie has run, so FloatieShowing and the click handlers depend on that call coming
    /// first.
    /// </summary>
    internal abstract class GroupBaseFloatieOwner : BaseFloatieOwner
    {
        #region ctor

        /// <summary>
        /// Stores the group without checking it. Every later member dereferences _group, so a null
        /// group fails on first use.
        /// </summary>
        internal GroupBaseFloatieOwner(RibbonGroup group)
            : base()
        {
            this._group = group;
        }

        #endregion

        #region Element

        /// <summary>
        /// Overrides the base Element with the group's XRibbonGroup, so the base floatie logic
        /// works on the group's underlying element.
        /// </summary>
        internal override Element Element
        {
            get
            {
                return _group.XRibbonGroup;
            }
        }

        #endregion

        #region protected

        #region FloatieShowing

        /// <summary>
        /// Base work runs first, then all three button pairs are refreshed. The group's state may
        /// have changed since the floatie was last shown.
        /// </summary>
        protected override void FloatieShowing()
        {
            base.FloatieShowing();

            // update add/remove buttons state
            this.UpdateAddRemoveButtonsVisibility();

            // update add/remove from QAT buttons state
            this.UpdateQatButtonsVisibility();

            // update add/remove from hot items buttons state
            this.UpdateHotItemsButtonsVisibility();
        }
        #endregion

        #region private
        #region UpdateAddRemoveButtonsVisibility

        /// <summary>
        /// Shows the button for the opposite of the current state. For example, when
        /// HasLauncherButton is true only "remove" is visible, and clicking it sets the property to
        /// false and flips the pair.
        /// </summary>
        private void UpdateAddRemoveButtonsVisibility()
        {
            if (_group.HasLauncherButton)
            {
                _addLauncher.Visible = false;
                _removeLauncher.Visible = true;
            }
            else
            {
                _removeLauncher.Visible = false;
                _addLauncher.Visible = true;
            }
        }
        #endregion

        #region UpdateQatButtonsVisibility

        /// <summary>
        /// Membership is tested with the group object itself against Qat.Items. The cast of XView
        /// to C1Ribbon throws if the view is any other type.
        /// </summary>
        private void UpdateQatButtonsVisibility()
        {
            if (((C1Ribbon)_sh.XView).Qat.Items.Contains(_group))
            {
                _addToQatButton.Visible = false;
                _removeFromQatButton.Visible = true;
            }
            else
            {
                _removeFromQatButton.Visible = false;
                _addToQatButton.Visible = true;
            }
        }

        /// <summary>
        /// Same toggle logic as the QAT pair, checked against Qat.MenuItems, the list these buttons
        /// call hot items.
        /// </summary>
        private void UpdateHotItemsButtonsVisibility()
        {
            if (((C1Ribbon)_sh.XView).Qat.MenuItems.Contains(_group))
            {
                _addToHotItemsButton.Visible = false;
                _removeFromHotItemsButton.Visible = true;
            }
            else
            {
                _removeFromHotItemsButton.Visible = false;
                _addToHotItemsButton.Visible = true;
            }
        }
        #endregion

        #region protected
        #region SaveElement

        /// <summary>
        /// Writes an "element"/"Group" marker through XmlUtil.Write ahead of the group's own
        /// serialization, so the saved clipboard data names the kind of element it holds.
        /// </summary>
        protected override void SaveElement(XmlTextWriter w)
        {
            XmlUtil.Write(w, "element", "Group", string.Empty);
            _group.Save(w);
        }
        #endregion

        #region PasteTab

        /// <summary>
        /// Pastes a tab next to the group's tab, with the undo unit opened before the base creates
        /// the tab. If the designer refuses the change, the new tab is disposed, the transaction is
        /// cancelled and null is returned. On success the tab becomes the selected tab and glyphs
        /// are rebuilt after the commit.
        /// </summary>
        protected override RibbonTab PasteTab(XmlNode nd)
        {
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);

            RibbonTab tab = base.PasteTab(nd);
            C1Ribbon r = (C1Ribbon)_sh.XView;
            RibbonTabCollection col = r.Tabs;
            // Insertion point is the index of the group's own tab, so the pasted tab lands before
            // it. Example: with 3 tabs and the group in tab 1, the new tab takes index 1 and the
            // old tab moves to 2. A group with no tab appends at index Count.
            int i = _group.TabDirect != null ? col.IndexOf(_group.TabDirect) : col.Count;
            if (!_sh.ControlChanging("Tabs"))
            {
                tab.Dispose();
                t.Cancel();
                return null;
            }
            col.Insert(i, tab);
            _sh.ControlChanged("Tabs");
            // Contents are loaded only after the tab is inserted and the change is announced, so
            // loading happens inside the collection and the open transaction.
            tab.Load(nd, _sh.RibbonControl);
            t.Commit();
            r.SelectedTab = tab;
            _sh.ResetGlyphs();
            return tab;
        }
        #endregion

        #region PasteGroup

        /// <summary>
        /// Pastes a group into the same tab, directly before this group. A group that has no tab
        /// returns null before any transaction is opened.
        /// </summary>
        protected override RibbonGroup PasteGroup(XmlNode nd)
        {
            RibbonTab tab = _group.TabDirect;
            if (tab == null)
            {
                return null;
            }
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);

            RibbonGroup g = base.PasteGroup(nd);
            RibbonGroupCollection col = tab.Groups;
            PropertyDescriptor pdGroups =
                TypeDescriptor.GetProperties(tab).Find("Groups", false);
            // Change notification is raised against the tab's Groups property descriptor. A
            // refusal disposes the freshly created group and cancels the transaction.
            if (!_sh.Changing(tab, pdGroups))
            {
                g.Dispose();
                t.Cancel();
                return null;
            }
            // IndexOf(_group) is taken before inserting, so the pasted group pushes this group one
            // position to the right.
            col.Insert(col.IndexOf(_group), g);
            _sh.Changed(tab, pdGroups);
            g.Load(nd, _sh.RibbonControl);
            t.Commit();
            _sh.ResetGlyphs();
            return g;
        }
        #endregion

        #region PasteItem

        /// <summary>
        /// Pastes an item at the end of this group's Items collection, not at a position relative
        /// to any existing item, all inside one Paste transaction.
        /// </summary>
        protected override RibbonItem PasteItem(XmlNode nd)
        {
            PropertyDescriptor pdGroup1 =
                TypeDescriptor.GetProperties(_group).Find("Items", false);
            DesignerTransaction t = null;
            t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);

            RibbonItem i = base.PasteItem(nd);
            // If the designer refuses the change to Items, the item created by the base is
            // disposed and null is returned, so nothing is left half-added.
            if (!_sh.Changing(_group, pdGroup1))
            {
                i.Dispose();
                t.Cancel();
                return null;
            }
            _group.Items.Add(i);
            _sh.Changed(_group, pdGroup1);
            i.Load(nd, _sh.RibbonControl);
            // ItemDeserialized is raised after Load, so handlers see the item with its pasted
            // settings already applied, and before Commit, so their changes fall into the same
            // undo unit.
            _sh.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(i));
            t.Commit();
            _sh.ResetGlyphs();
            return i;
        }

        #endregion

        #region DeleteElement

        /// <summary>
        /// Selection is cleared first so the designer no longer holds the group being removed as a
        /// selected component.
        /// </summary>
        protected override void DeleteElement()
        {
            _sh.SelectionService.SetSelectedComponents(new IComponent[] { }, SelectionTypes.Replace);
            RibbonTab t = _group.TabDirect;
            // A group that belongs to no tab is simply disposed, with no transaction or change
            // notification.
            if (t == null)
            {
                _group.Dispose();
                return;
            }
            PropertyDescriptor pdGroups =
                TypeDescriptor.GetProperties(t).Find("Groups", false);
            DesignerTransaction dt =
                _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Delete);
            // If the tab refuses the change, the transaction is cancelled and the method returns
            // without resetting glyphs.
            if (!_sh.Changing(t, pdGroups))
            {
                dt.Cancel();
                return;
            }
            // Removal, notification, clearing and disposal share one transaction. Any exception
            // cancels it and is swallowed, and glyphs are reset in both outcomes.
            try
            {
                t.Groups.RemoveRef(_group);
                _sh.Changed(t, pdGroups);
                _sh.SmartClear(_group);
                _group.Dispose();
                dt.Commit();
            }
            catch
            {
                dt.Cancel();
            }
            _sh.ResetGlyphs();
        }
        #endregion
        #region internal
        #region CreateFloatie

        /// <summary>
        /// Create the floatie.
        /// </summary>
        internal override void CreateFloatie()
        {
            // The floatie is created with this owner and subscribes the base help handler before
            // any items are added.
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += this.FloatieHelpVisibleChanged;

            // Clipboard commands from the base come first in the actions drop-down, followed by a
            // separator and then one entry per insertable item type.
            AddClipboardCommands(false);
            _actionsButton.DropDown.Items.Add(new ToolStripSeparator());

            // Each entry follows the same pattern. Its localized text is also the undo description
            // its click handler passes on, so menu text and transaction name stay the same.
            ToolStripMenuItem addButtonMenuItem = new ToolStripMenuItem();
            addButtonMenuItem.Image = ImageUtil.RibbonButton;
            addButtonMenuItem.Click += this.addButtonMenuItem_Click;
            addButtonMenuItem.Text = DesignStrings.MiscStrings.AddButton;
            _actionsButton.DropDown.Items.Add(addButtonMenuItem);

            ToolStripMenuItem addCheckBoxMenuItem = new ToolStripMenuItem();
            addCheckBoxMenuItem.Image = ImageUtil.RibbonCheckBox;
            addCheckBoxMenuItem.Click += this.addCheckBoxMenuItem_Click;
            addCheckBoxMenuItem.Text = DesignStrings.MiscStrings.AddCheckBox;
            _actionsButton.DropDown.Items.Add(addCheckBoxMenuItem);

            ToolStripMenuItem addColorPickerMenuItem = new ToolStripMenuItem();
            addColorPickerMenuItem.Image = ImageUtil.RibbonColorPicker;
            addColorPickerMenuItem.Click += this.addColorPickerMenuItem_Click;
            addColorPickerMenuItem.Text = DesignStrings.MiscStrings.AddColorPicker;
            _actionsButton.DropDown.Items.Add(addColorPickerMenuItem);

            ToolStripMenuItem addComboBoxMenuItem = new ToolStripMenuItem();
            addComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
            addComboBoxMenuItem.Click += this.addComboBoxMenuItem_Click;
            addComboBoxMenuItem.Text = DesignStrings.MiscStrings.AddComboBox;
            _actionsButton.DropDown.Items.Add(addComboBoxMenuItem);

            ToolStripMenuItem addDatePickerMenuItem = new ToolStripMenuItem();
            addDatePickerMenuItem.Image = ImageUtil.RibbonDatePicker;
            addDatePickerMenuItem.Click += this.addDatePickerMenuItem_Click;
            addDatePickerMenuItem.Text = DesignStrings.MiscStrings.AddDatePicker;
            _actionsButton.DropDown.Items.Add(addDatePickerMenuItem);

            // The font combo box entry reuses the plain combo box image.
            ToolStripMenuItem addFontComboBoxMenuItem = new ToolStripMenuItem();
            addFontComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
            addFontComboBoxMenuItem.Click += this.addFontComboBoxMenuItem_Click;
            addFontComboBoxMenuItem.Text = DesignStrings.MiscStrings.AddFontComboBox;
            _actionsButton.DropDown.Items.Add(addFontComboBoxMenuItem);

            ToolStripMenuItem addGalleryMenuItem = new ToolStripMenuItem();
            addGalleryMenuItem.Image = ImageUtil.RibbonGallery;
            addGalleryMenuItem.Click += this.addGalleryMenuItem_Click;
            addGalleryMenuItem.Text = DesignStrings.MiscStrings.AddGallery;
            _actionsButton.DropDown.Items.Add(addGalleryMenuItem);

            ToolStripMenuItem addLabelMenuItem = new ToolStripMenuItem();
            addLabelMenuItem.Image = ImageUtil.RibbonLabel;
            addLabelMenuItem.Click += this.addLabelMenuItem_Click;
            addLabelMenuItem.Text = DesignStrings.MiscStrings.AddLabel;
            _actionsButton.DropDown.Items.Add(addLabelMenuItem);

            ToolStripMenuItem addMenuMenuItem = new ToolStripMenuItem();
            addMenuMenuItem.Image = ImageUtil.RibbonMenu;
            addMenuMenuItem.Click += this.addMenuMenuItem_Click;
            addMenuMenuItem.Text = DesignStrings.MiscStrings.AddMenu;
            _actionsButton.DropDown.Items.Add(addMenuMenuItem);

            ToolStripMenuItem addNumericBoxMenuItem = new ToolStripMenuItem();
            addNumericBoxMenuItem.Image = ImageUtil.RibbonNumericBox;
            addNumericBoxMenuItem.Click += this.addNumericBoxMenuItem_Click;
            addNumericBoxMenuItem.Text = DesignStrings.MiscStrings.AddNumericBox;
            _actionsButton.DropDown.Items.Add(addNumericBoxMenuItem);

            ToolStripMenuItem addProgressBarMenuItem = new ToolStripMenuItem();
            addProgressBarMenuItem.Image = ImageUtil.RibbonProgressBar;
            addProgressBarMenuItem.Click += this.addProgressBarMenuItem_Click;
            addProgressBarMenuItem.Text = DesignStrings.MiscStrings.AddProgressBar;
            _actionsButton.DropDown.Items.Add(addProgressBarMenuItem);

            ToolStripMenuItem addSeparatorMenuItem = new ToolStripMenuItem();
            addSeparatorMenuItem.Image = ImageUtil.RibbonSeparator;
            addSeparatorMenuItem.Click += this.addSeparatorMenuItem_Click;
            addSeparatorMenuItem.Text = DesignStrings.MiscStrings.AddSeparator;
            _actionsButton.DropDown.Items.Add(addSeparatorMenuItem);

            ToolStripMenuItem addSplitButtonMenuItem = new ToolStripMenuItem();
            addSplitButtonMenuItem.Image = ImageUtil.RibbonSplitButton;
            addSplitButtonMenuItem.Click += this.addSplitButtonMenuItem_Click;
            addSplitButtonMenuItem.Text = DesignStrings.MiscStrings.AddSplitButton;
            _actionsButton.DropDown.Items.Add(addSplitButtonMenuItem);

            ToolStripMenuItem addTextBoxMenuItem = new ToolStripMenuItem();
            addTextBoxMenuItem.Image = ImageUtil.RibbonTextBox;
            addTextBoxMenuItem.Click += this.addTextBoxMenuItem_Click;
            addTextBoxMenuItem.Text = DesignStrings.MiscStrings.AddTextBox;
            _actionsButton.DropDown.Items.Add(addTextBoxMenuItem);

            ToolStripMenuItem addTimePickerMenuItem = new ToolStripMenuItem();
            addTimePickerMenuItem.Image = ImageUtil.RibbonTimePicker;
            addTimePickerMenuItem.Click += this.addTimePickerMenuItem_Click;
            addTimePickerMenuItem.Text = DesignStrings.MiscStrings.AddTimePicker;
            _actionsButton.DropDown.Items.Add(addTimePickerMenuItem);

            ToolStripMenuItem addToggleButtonMenuItem = new ToolStripMenuItem();
            addToggleButtonMenuItem.Image = ImageUtil.RibbonToggleButton;
            addToggleButtonMenuItem.Click += this.addToggleButtonMenuItem_Click;
            addToggleButtonMenuItem.Text = DesignStrings.MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(addToggleButtonMenuItem);

            ToolStripMenuItem addToolBarMenuItem = new ToolStripMenuItem();
            addToolBarMenuItem.Image = ImageUtil.RibbonToolBar;
            addToolBarMenuItem.Click += this.addToolBarMenuItem_Click;
            addToolBarMenuItem.Text = DesignStrings.MiscStrings.AddToolBar;
            _actionsButton.DropDown.Items.Add(addToolBarMenuItem);

            ToolStripMenuItem addTrackBarMenuItem = new ToolStripMenuItem();
            addTrackBarMenuItem.Image = ImageUtil.RibbonTrackBar;
            addTrackBarMenuItem.Click += this.addTrackBarMenuItem_Click;
            addTrackBarMenuItem.Text = DesignStrings.MiscStrings.AddTrackBar;
            _actionsButton.DropDown.Items.Add(addTrackBarMenuItem);

            // The control host entry comes last and, unlike the others, opens a dialog before
            // creating anything.
            ToolStripMenuItem addControlHostMenuItem = new ToolStripMenuItem();
            addControlHostMenuItem.Image = ImageUtil.RibbonControlHost;
            addControlHostMenuItem.Click += this.addControlHostMenuItem_Click;
            addControlHostMenuItem.Text = DesignStrings.MiscStrings.AddControlHost;
            _actionsButton.DropDown.Items.Add(addControlHostMenuItem);

            // The image, text and misc buttons open editing forms for the group rather than
            // changing it directly.
            ToolStripButton imageButton = new ToolStripButton();
            imageButton.Image = ImageUtil.FloatieImage;
            imageButton.Click += this.OnImageButtonClick;
            imageButton.ToolTipText = DesignStrings.MiscStrings.ChangeImage;
            _floatie.Items.Add(imageButton);

            ToolStripButton textButton = new ToolStripButton();
            textButton.Image = ImageUtil.FloatieText;
            textButton.Click += this.OnTextButtonClick;
            textButton.ToolTipText = DesignStrings.MiscStrings.TextSettings;
            _floatie.Items.Add(textButton);

            ToolStripButton miscButton = new ToolStripButton();
            miscButton.Image = ImageUtil.FloatieMisc;
            miscButton.Click += this.OnMiscButtonClick;
            miscButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(miscButton);

            // add/remove launcher buttons

            _addLauncher = new ToolStripButton();
            // Both launcher buttons are always added. Which one shows is decided later by
            // UpdateAddRemoveButtonsVisibility, not here.
            _addLauncher.Image = ImageUtil.AddLauncher;
            _addLauncher.Click += this.OnAddLauncherButtonClick;
            _addLauncher.ToolTipText = DesignStrings.MiscStrings.AddLauncherButton;
            _floatie.Items.Add(_addLauncher);

            _removeLauncher = new ToolStripButton();
            _removeLauncher.Image = ImageUtil.RemoveLauncher;
            _removeLauncher.Click += this.OnRemoveLauncherButtonClick;
            _removeLauncher.ToolTipText = DesignStrings.MiscStrings.RemoveLauncherButton;
            _floatie.Items.Add(_removeLauncher);

            // add/remove qat buttons

            _addToQatButton = new ToolStripButton();
            // The QAT pair likewise is added in full, with visibility set by
            // UpdateQatButtonsVisibility when the floatie is shown.
            _addToQatButton.Image = ImageUtil.AddToQat;
            _addToQatButton.Click += this.OnAddToQatButtonClick;
            _addToQatButton.ToolTipText = DesignStrings.MiscStrings.AddToQuickAccessToolbar;
            _floatie.Items.Add(_addToQatButton);

            _removeFromQatButton = new ToolStripButton();
            _removeFromQatButton.Image = ImageUtil.RemoveFromQat;
            _removeFromQatButton.Click += this.OnRemoveFromQatButtonClick;
            _removeFromQatButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromQat;
            _floatie.Items.Add(_removeFromQatButton);

            // Hot-item pair, toggled against Qat.MenuItems by UpdateHotItemsButtonsVisibility.
            _addToHotItemsButton = new ToolStripButton();
            _addToHotItemsButton.Image = ImageUtil.AddToHotItems;
            _addToHotItemsButton.Click += this.OnAddToHotItemsButtonClick;
            _addToHotItemsButton.ToolTipText = DesignStrings.MiscStrings.AddToHotItemList;
            _floatie.Items.Add(_addToHotItemsButton);

            _removeFromHotItemsButton = new ToolStripButton();
            _removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
            _removeFromHotItemsButton.Click += this.OnRemoveFromHotItemsButtonClick;
            _removeFromHotItemsButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromHot;
            _floatie.Items.Add(_removeFromHotItemsButton);
        }

        private void LoadGroupTemplate(object sender, EventArgs e)
        {
        }

        private void SaveGroupTemplate(object sender, EventArgs e)
        {
        }
        #endregion

        #region InitFloatie
        internal override void InitFloatie(ServiceHolder sh)
        {
            // Runs the base initialization before _sh is read on the next line.
            base.InitFloatie(sh);
            // Caches the descriptor of the group's Items property in _pd.
            _pd = _sh.GetDescriptor(_group, "Items");
        }
        #endregion

        #region private

        #region AppendItemTran

        /// <summary>
        /// Wraps a derived class's AppendItem in a named designer transaction. On true it commits
        /// and rebuilds glyphs. On false the caller's new item is disposed and the transaction
        /// cancelled, so a rejected item leaves no component or undo entry behind.
        /// </summary>
        private void AppendItemTran(RibbonItem item, string description)
        {
            DesignerTransaction t = null;
            t = _sh.DesignerHost.CreateTransaction(description);
            if (AppendItem(item))
            {
                t.Commit();
                _sh.ResetGlyphs();
            }
            else
            {
                item.Dispose();
                t.Cancel();
            }
        }
        #endregion

        /// <summary>
        /// Each add handler creates a fresh item with its default constructor and hands ownership
        /// to AppendItemTran, which disposes it if it is not appended.
        /// </summary>
        private void addButtonMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonButton(), DesignStrings.MiscStrings.AddButton);
        }

        private void addCheckBoxMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonCheckBox(), DesignStrings.MiscStrings.AddCheckBox);
        }

        private void addColorPickerMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonColorPicker(), DesignStrings.MiscStrings.AddColorPicker);
        }

        private void addComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonComboBox(), DesignStrings.MiscStrings.AddComboBox);
        }

        private void addDatePickerMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonDatePicker(), DesignStrings.MiscStrings.AddDatePicker);
        }

        private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonFontComboBox(), DesignStrings.MiscStrings.AddFontComboBox);
        }

        private void addGalleryMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonGallery(), DesignStrings.MiscStrings.AddGallery);
        }

        private void addLabelMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonLabel(), DesignStrings.MiscStrings.AddLabel);
        }

        private void addMenuMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonMenu(), DesignStrings.MiscStrings.AddMenu);
        }

        private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonNumericBox(), DesignStrings.MiscStrings.AddNumericBox);
        }

        private void addProgressBarMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonProgressBar(), DesignStrings.MiscStrings.AddProgressBar);
        }

        private void addSeparatorMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonSeparator(), DesignStrings.MiscStrings.AddSeparator);
        }

        private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonSplitButton(), DesignStrings.MiscStrings.AddSplitButton);
        }

        private void addTextBoxMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonTextBox(), DesignStrings.MiscStrings.AddTextBox);
        }

        private void addTimePickerMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonTimePicker(), DesignStrings.MiscStrings.AddTimePicker);
        }

        private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonToggleButton(), DesignStrings.MiscStrings.AddToggleButton);
        }

        private void addToolBarMenuItem_Click(object sender, EventArgs e)
        {
            // A toolbar is added by hand rather than through AppendItemTran, so that a starter
            // button can go inside it within the same transaction.
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToolBar);
            RibbonToolBar toolbar = new RibbonToolBar();
            if (!AppendItem(toolbar))
            {
                toolbar.Dispose();
                t.Cancel();
                return;
            }
            RibbonButton button = new RibbonButton();
            // The button is initialized against the toolbar's Items before it is added, and the
            // addition is bracketed by Changing/Changed on the toolbar's Items descriptor.
            button.InitializeNew(toolbar.Items);
            PropertyDescriptor pd = _sh.GetDescriptor(toolbar, "Items");
            _sh.Changing(toolbar, pd);
            toolbar.Items.Add(button);
            _sh.Changed(toolbar, pd);
            t.Commit();
        }

        private void addTrackBarMenuItem_Click(object sender, EventArgs e)
        {
            AppendItemTran(new RibbonTrackBar(), DesignStrings.MiscStrings.AddTrackBar);
        }

        private void addControlHostMenuItem_Click(object sender, EventArgs e)
        {
            // Opens a dialog for choosing a hosted control type. The item is built through the
            // selected parameterless ConstructorInfo only when the dialog returns OK.
            ControlHostForm form = new ControlHostForm(_sh.DesignerHost, true);
            RibbonItem item = null;
            if (form.ShowDialog() == DialogResult.OK)
            {
                item = (RibbonItem)form.ConstructorInfo.Invoke(new object[] { });
            }
            // The form is disposed whether or not it was confirmed. A cancelled dialog leaves item
            // null, and nothing is appended or recorded.
            form.Dispose();
            if (item != null)
            {
                AppendItemTran(item, DesignStrings.MiscStrings.AddControlHost);
            }
        }

        private void OnTextButtonClick(object sender, EventArgs e)
        {
            // Opens the text settings form for the group, anchored to the clicked button. The
            // sender becomes null if it is not a ToolStripItem.
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
                new TabGroupTextFloatieForm(_group));
        }

        private void OnImageButtonClick(object sender, EventArgs e)
        {
            // Same anchoring as the text button, opening the icon set form bound to the group.
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
                new IconSetFloatieForm(_group));
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            // Same anchoring, opening the misc settings form bound to the group.
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
                new MiscsFloatieForm(_group));
        }

        private void OnAddLauncherButtonClick(object sender, EventArgs e)
        {
            // The property is set through its PropertyDescriptor rather than directly, so the
            // designer receives change notifications. The pair is refreshed at once because the
            // floatie stays open.
            PropertyDescriptor pd = _sh.GetDescriptor(_group, "HasLauncherButton");
            pd.SetValue(_group, true);
            this.UpdateAddRemoveButtonsVisibility();
        }

        private void OnRemoveLauncherButtonClick(object sender, EventArgs e)
        {
            // Mirror of the add handler, setting HasLauncherButton to false and flipping the
            // visible button back to "add".
            PropertyDescriptor pd = _sh.GetDescriptor(_group, "HasLauncherButton");
            pd.SetValue(_group, false);
            this.UpdateAddRemoveButtonsVisibility();
        }

        private void OnAddToQatButtonClick(object sender, EventArgs e)
        {
            // The group itself is added to Qat.Items under a named transaction, and the pair is
            // then refreshed so "remove" shows.
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToQuickAccessToolbar);
            RibbonQatItemCollection qatItems = ((C1Ribbon)_sh.XView).Qat.Items;

            qatItems.Add(_group);
            t.Commit();

            this.UpdateQatButtonsVisibility();
        }

        private void OnRemoveFromQatButtonClick(object sender, EventArgs e)
        {
            C1Ribbon r = (C1Ribbon)_sh.XView;
            RibbonQatItemCollection qatItems = r.Qat.Items;
            // Works by index. If the group is not in Qat.Items, no transaction is opened and only
            // the buttons are refreshed.
            int index = qatItems.IndexOf(_group);
            if (index >= 0)
            {
                DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromQat);

                // The entry at that index is detached, then removed, then disposed, all inside one
                // transaction.
                RibbonItem ri = qatItems[index];
                ri.Detach();
                qatItems.RemoveAt(index);
                ri.Dispose();
                t.Commit();
            }
            this.UpdateQatButtonsVisibility();
        }

        private void OnAddToHotItemsButtonClick(object sender, EventArgs e)
        {
            // Same as adding to the QAT, but the target list is Qat.MenuItems.
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToHotItemList);
            C1Ribbon r = (C1Ribbon)_sh.XView;
            RibbonQatItemCollection hotItems = r.Qat.MenuItems;

            hotItems.Add(_group);
            t.Commit();

            this.UpdateHotItemsButtonsVisibility();
        }

        private void OnRemoveFromHotItemsButtonClick(object sender, EventArgs e)
        {
            RibbonQatItemCollection hotItems = ((C1Ribbon)_sh.XView).Qat.MenuItems;
            // Same index-based removal as the QAT handler, applied to Qat.MenuItems. A missing
            // entry only refreshes the buttons.
            int index = hotItems.IndexOf(_group);
            if (index >= 0)
            {
                DesignerTransaction t = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromHot);

                RibbonItem ri = hotItems[index];
                ri.Detach();
                hotItems.RemoveAt(index);
                ri.Dispose();
                t.Commit();
            }
            this.UpdateHotItemsButtonsVisibility();
        }
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
        #region Fields

        /// <summary>
        /// The group this floatie edits, read by every paste, delete, add and toggle operation.
        /// </summary>
        internal RibbonGroup _group;
        /// <summary>
        /// Descriptor for the group's Items property, set in InitFloatie.
        /// </summary>
        internal PropertyDescriptor _pd;
        /// <summary>
        /// Launcher pair, created in CreateFloatie. After each update exactly one of the two is
        /// visible.
        /// </summary>
        private ToolStripButton _addLauncher;
        private ToolStripButton _removeLauncher;
        /// <summary>
        /// QAT pair, created in CreateFloatie and toggled against Qat.Items.
        /// </summary>
        private ToolStripButton _addToQatButton;
        private ToolStripButton _removeFromQatButton;
        /// <summary>
        /// Hot-item pair, created in CreateFloatie and toggled against Qat.MenuItems.
        /// </summary>
        private ToolStripButton _addToHotItemsButton;
        private ToolStripButton _removeFromHotItemsButton;

        #endregion

        #region abstract

        /// <summary>
        /// Appends the <paramref name="item"/> to the supplied list. The method should return
        /// <b>true</b> if the <paramref name="item"/>
        /// has been appended, or <b>false</b> otherwise.
        /// </summary>
        /// <param name="item">
        /// Item to add.
        /// </param>
        internal abstract bool AppendItem(RibbonItem item);
        #endregion
    }
    #endregion
}
