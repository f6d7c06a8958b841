/*
 * Provides the shared design-time floating toolbar for a ribbon group, while each subclass decides
 * through AppendItem where new items go. CreateFloatie builds the toolbar once: an actions
 * drop-down of entries that each add one kind of item, buttons that open image, text and
 * miscellaneous forms, and three add/remove pairs for the launcher button, Qat.Items and
 * Qat.MenuItems. Each time the toolbar is shown, those pairs are refreshed so only the action that
 * applies is visible. Paste, delete and add run inside designer transactions that are committed on
 * success and canceled when a change is refused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Design.Floaties;
using C1.Win;
using C1.Framework;
using C1.Win.Ribbon.Localization;
using System.Xml;

namespace C1.Win.Ribbon.Design
{
	internal abstract class GroupBaseFloatieOwner : BaseFloatieOwner
	{
		/// <summary>
		/// The group this toolbar edits; Element, the paste targets, delete and every add action
		/// all work on it.
		/// </summary>
		internal RibbonGroup _group;
		/// <summary>
		/// Descriptor of the group's Items property, filled in InitFloatie and used by subclass
		/// AppendItem implementations to report item additions.
		/// </summary>
		internal PropertyDescriptor _pd;

		/// <summary>
		/// The three add/remove pairs are complementary, and the Update...Visibility methods show
		/// exactly one button of each pair. All six are created only in CreateFloatie, so those
		/// methods need it to have run first.
		/// </summary>
		private ToolStripButton _addLauncher;
		private ToolStripButton _removeLauncher;

		private ToolStripButton _addToQatButton;
		private ToolStripButton _removeFromQatButton;

		private ToolStripButton _addToHotItemsButton;
		private ToolStripButton _removeFromHotItemsButton;

		/// <summary>
		/// Adds a new item where the subclass chooses and returns false when the change is refused;
		/// callers then dispose the item and cancel their transaction.
		/// </summary>
		internal abstract bool AppendItem(RibbonItem item);

		internal GroupBaseFloatieOwner(RibbonGroup group)
		{
			_group = group;
		}

		#region FloatieOwner stuff

		/// <summary>
		/// Exposes the group's XRibbonGroup as this owner's element.
		/// </summary>
		internal override Element Element
		{
			get { return _group.XRibbonGroup; }
		}

		/// <summary>
		/// Refreshes all three pairs on every showing, because the launcher flag and both Qat lists
		/// can change between showings.
		/// </summary>
		protected override void FloatieShowing()
		{
			base.FloatieShowing();
			UpdateAddRemoveButtonsVisibility();
			UpdateQatButtonsVisibility();
			UpdateHotItemsButtonsVisibility();
		}

		/// <summary>
		/// The remove button shows when the group already has a launcher button, and the add button
		/// shows otherwise.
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

		private void UpdateQatButtonsVisibility()
		{
			// The cast through object is checked only at run time, so XView must really be a
			// C1Ribbon here; the pair then follows whether Qat.Items contains the group.
			if (((C1Ribbon)(object)_sh.XView).Qat.Items.Contains(_group))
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

		private void UpdateHotItemsButtonsVisibility()
		{
			// Same test as the Qat pair, but against Qat.MenuItems, the list the hot items buttons
			// edit.
			if (((C1Ribbon)(object)_sh.XView).Qat.MenuItems.Contains(_group))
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

		#region Copy/Paste/Delete

		/// <summary>
		/// The copied data starts with an element entry whose value is Group, followed by the
		/// group's own saved data.
		/// </summary>
		protected override void SaveElement(XmlTextWriter w)
		{
			XmlUtil.Write(w, "element", "Group", string.Empty);
			_group.Save(w);
		}

		/// <summary>
		/// Inserts the pasted tab in front of the tab holding this group, or at the end when the
		/// group has no tab. With the group's tab at index 2 of 5 tabs, the new tab takes index 2
		/// and the old one moves to 3; with no tab, it goes to index 5. The tab is added to the
		/// collection before Load fills it from the node. It is selected only after the commit.
		/// </summary>
		protected override RibbonTab PasteTab(XmlNode nd)
		{
			// The transaction is opened before base.PasteTab creates the tab, so creating,
			// inserting and loading the tab all fall inside it.
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);

			RibbonTab tab = base.PasteTab(nd);

			C1Ribbon ribbon = (C1Ribbon)(object)_sh.XView;
			RibbonTabCollection coll = ribbon.Tabs;
			int index = _group.TabDirect != null ? coll.IndexOf(_group.TabDirect) : coll.Count;
			// If ControlChanging refuses, the tab made by the base class is disposed and never
			// inserted, and the transaction is canceled.
			if (!_sh.ControlChanging("Tabs"))
			{
				tab.Dispose();
				tran.Cancel();
				return null;
			}
			coll.Insert(index, tab);
			_sh.ControlChanged("Tabs");
			tab.Load(nd, _sh.RibbonControl);

			tran.Commit();
			ribbon.SelectedTab = tab;
			_sh.ResetGlyphs();
			return tab;
		}

		/// <summary>
		/// A group that sits in no tab has no collection to paste a sibling into, so the method
		/// returns null before any transaction is opened.
		/// </summary>
		protected override RibbonGroup PasteGroup(XmlNode nd)
		{
			RibbonTab tab = _group.TabDirect;
			if (tab == null)
				return null;

			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
			RibbonGroup group = base.PasteGroup(nd);

			RibbonGroupCollection coll = tab.Groups;
			PropertyDescriptor pd = TypeDescriptor.GetProperties(tab as object)["Groups"];
			if (!_sh.Changing(tab, pd))
			{
				group.Dispose();
				tran.Cancel();
				return null;
			}
			// Inserting at this group's own index puts the pasted group just before it. With this
			// group at index 1, the new group takes 1 and this group moves to 2.
			coll.Insert(coll.IndexOf(_group), group);
			_sh.Changed(tab, pd);
			// Load runs only after the group is in the collection and the change has been
			// reported.
			group.Load(nd, _sh.RibbonControl);
			tran.Commit();
			_sh.ResetGlyphs();
			return group;
		}

		/// <summary>
		/// Pasted items are always appended at the end of this group's Items, whereas pasted tabs
		/// and groups are inserted before the current one.
		/// </summary>
		protected override RibbonItem PasteItem(XmlNode nd)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_group as object)["Items"];
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);

			RibbonItem item = base.PasteItem(nd);

			if (!_sh.Changing(_group, pd))
			{
				item.Dispose();
				tran.Cancel();
				return null;
			}
			_group.Items.Add(item);
			_sh.Changed(_group, pd);

            item.Load(nd, _sh.RibbonControl);
            // After Load, RaiseItemDeserialized fires for the new item, and this happens before
            // the transaction commits.
            _sh.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
            tran.Commit();
			_sh.ResetGlyphs();
			return item;
		}

		/// <summary>
		/// Clears the selection first by replacing it with an empty set, so the group is no longer
		/// selected while it is removed and disposed.
		/// </summary>
		protected override void DeleteElement()
		{
			_sh.SelectionService.SetSelectedComponents(new IComponent[] { }, SelectionTypes.Replace);

			RibbonTab tab = _group.TabDirect;
			// A group outside any tab is simply disposed, with no transaction and no glyph reset.
			if (tab == null)
			{
				_group.Dispose();
				return;
			}
			PropertyDescriptor pd = TypeDescriptor.GetProperties(tab as object)["Groups"];
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Delete);
			if (!_sh.Changing(tab, pd))
			{
				tran.Cancel();
				return;
			}
			// Any exception thrown while removing, clearing or disposing cancels the transaction
			// and is not rethrown. ResetGlyphs still runs afterwards in both cases.
			try
			{
				// The group leaves the tab through RemoveRef, and the change is reported before
				// SmartClear and Dispose run; Commit comes last.
				tab.Groups.RemoveRef(_group);
				_sh.Changed(tab, pd);
				_sh.SmartClear(_group);
				_group.Dispose();
				tran.Commit();
			}
			catch
			{
				tran.Cancel();
			}
			_sh.ResetGlyphs();
		}

		#endregion

		#region Floatie UI

		/// <summary>
		/// Builds the toolbar in a fixed order. First come the AddClipboardCommands entries (called
		/// with false), then a separator and the add entries in the actions drop-down, then the
		/// image, text and miscellaneous buttons, and finally the three add/remove pairs. Pair
		/// visibility is not set here but in FloatieShowing.
		/// </summary>
		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			AddClipboardCommands(false);

			// The separator follows whatever the actions drop-down already holds, setting the add
			// entries apart.
			_actionsButton.DropDown.Items.Add(new ToolStripSeparator());
			ToolStripMenuItem addButtonMenuItem = new ToolStripMenuItem();
			addButtonMenuItem.Image = ImageUtil.RibbonButton;
			addButtonMenuItem.Click += new EventHandler(addButtonMenuItem_Click);
			addButtonMenuItem.Text = DesignStrings.MiscStrings.AddButton;
			_actionsButton.DropDown.Items.Add(addButtonMenuItem);

			ToolStripMenuItem addCheckBoxMenuItem = new ToolStripMenuItem();
			addCheckBoxMenuItem.Image = ImageUtil.RibbonCheckBox;
			addCheckBoxMenuItem.Click += new EventHandler(addCheckBoxMenuItem_Click);
			addCheckBoxMenuItem.Text = DesignStrings.MiscStrings.AddCheckBox;
			_actionsButton.DropDown.Items.Add(addCheckBoxMenuItem);

			ToolStripMenuItem addColorPickerMenuItem = new ToolStripMenuItem();
			addColorPickerMenuItem.Image = ImageUtil.RibbonColorPicker;
			addColorPickerMenuItem.Click += new EventHandler(addColorPickerMenuItem_Click);
			addColorPickerMenuItem.Text = DesignStrings.MiscStrings.AddColorPicker;
			_actionsButton.DropDown.Items.Add(addColorPickerMenuItem);

			ToolStripMenuItem addComboBoxMenuItem = new ToolStripMenuItem();
			addComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
			addComboBoxMenuItem.Click += new EventHandler(addComboBoxMenuItem_Click);
			addComboBoxMenuItem.Text = DesignStrings.MiscStrings.AddComboBox;
			_actionsButton.DropDown.Items.Add(addComboBoxMenuItem);

			ToolStripMenuItem addDatePickerMenuItem = new ToolStripMenuItem();
			addDatePickerMenuItem.Image = ImageUtil.RibbonDatePicker;
			addDatePickerMenuItem.Click += new EventHandler(addDatePickerMenuItem_Click);
			addDatePickerMenuItem.Text = DesignStrings.MiscStrings.AddDatePicker;
			_actionsButton.DropDown.Items.Add(addDatePickerMenuItem);

			// The font combo box entry reuses the combo box image.
			ToolStripMenuItem addFontComboBoxMenuItem = new ToolStripMenuItem();
			addFontComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
			addFontComboBoxMenuItem.Click += new EventHandler(addFontComboBoxMenuItem_Click);
			addFontComboBoxMenuItem.Text = DesignStrings.MiscStrings.AddFontComboBox;
			_actionsButton.DropDown.Items.Add(addFontComboBoxMenuItem);

			ToolStripMenuItem addGalleryMenuItem = new ToolStripMenuItem();
			addGalleryMenuItem.Image = ImageUtil.RibbonGallery;
			addGalleryMenuItem.Click += new EventHandler(addGalleryMenuItem_Click);
			addGalleryMenuItem.Text = DesignStrings.MiscStrings.AddGallery;
			_actionsButton.DropDown.Items.Add(addGalleryMenuItem);

			ToolStripMenuItem addLabelMenuItem = new ToolStripMenuItem();
			addLabelMenuItem.Image = ImageUtil.RibbonLabel;
			addLabelMenuItem.Click += new EventHandler(addLabelMenuItem_Click);
			addLabelMenuItem.Text = DesignStrings.MiscStrings.AddLabel;
			_actionsButton.DropDown.Items.Add(addLabelMenuItem);

			ToolStripMenuItem addMenuMenuItem = new ToolStripMenuItem();
			addMenuMenuItem.Image = ImageUtil.RibbonMenu;
			addMenuMenuItem.Click += new EventHandler(addMenuMenuItem_Click);
			addMenuMenuItem.Text = DesignStrings.MiscStrings.AddMenu;
			_actionsButton.DropDown.Items.Add(addMenuMenuItem);

			ToolStripMenuItem addNumericBoxMenuItem = new ToolStripMenuItem();
			addNumericBoxMenuItem.Image = ImageUtil.RibbonNumericBox;
			addNumericBoxMenuItem.Click += new EventHandler(addNumericBoxMenuItem_Click);
			addNumericBoxMenuItem.Text = DesignStrings.MiscStrings.AddNumericBox;
			_actionsButton.DropDown.Items.Add(addNumericBoxMenuItem);

			ToolStripMenuItem addProgressBarMenuItem = new ToolStripMenuItem();
			addProgressBarMenuItem.Image = ImageUtil.RibbonProgressBar;
			addProgressBarMenuItem.Click += new EventHandler(addProgressBarMenuItem_Click);
			addProgressBarMenuItem.Text = DesignStrings.MiscStrings.AddProgressBar;
			_actionsButton.DropDown.Items.Add(addProgressBarMenuItem);

			ToolStripMenuItem addSeparatorMenuItem = new ToolStripMenuItem();
			addSeparatorMenuItem.Image = ImageUtil.RibbonSeparator;
			addSeparatorMenuItem.Click += new EventHandler(addSeparatorMenuItem_Click);
			addSeparatorMenuItem.Text = DesignStrings.MiscStrings.AddSeparator;
			_actionsButton.DropDown.Items.Add(addSeparatorMenuItem);

			ToolStripMenuItem addSplitButtonMenuItem = new ToolStripMenuItem();
			addSplitButtonMenuItem.Image = ImageUtil.RibbonSplitButton;
			addSplitButtonMenuItem.Click += new EventHandler(addSplitButtonMenuItem_Click);
			addSplitButtonMenuItem.Text = DesignStrings.MiscStrings.AddSplitButton;
			_actionsButton.DropDown.Items.Add(addSplitButtonMenuItem);

			ToolStripMenuItem addTextBoxMenuItem = new ToolStripMenuItem();
			addTextBoxMenuItem.Image = ImageUtil.RibbonTextBox;
			addTextBoxMenuItem.Click += new EventHandler(addTextBoxMenuItem_Click);
			addTextBoxMenuItem.Text = DesignStrings.MiscStrings.AddTextBox;
			_actionsButton.DropDown.Items.Add(addTextBoxMenuItem);

			ToolStripMenuItem addTimePickerMenuItem = new ToolStripMenuItem();
			addTimePickerMenuItem.Image = ImageUtil.RibbonTimePicker;
			addTimePickerMenuItem.Click += new EventHandler(addTimePickerMenuItem_Click);
			addTimePickerMenuItem.Text = DesignStrings.MiscStrings.AddTimePicker;
			_actionsButton.DropDown.Items.Add(addTimePickerMenuItem);

			ToolStripMenuItem addToggleButtonMenuItem = new ToolStripMenuItem();
			addToggleButtonMenuItem.Image = ImageUtil.RibbonToggleButton;
			addToggleButtonMenuItem.Click += new EventHandler(addToggleButtonMenuItem_Click);
			addToggleButtonMenuItem.Text = DesignStrings.MiscStrings.AddToggleButton;
			_actionsButton.DropDown.Items.Add(addToggleButtonMenuItem);

			ToolStripMenuItem addToolBarMenuItem = new ToolStripMenuItem();
			addToolBarMenuItem.Image = ImageUtil.RibbonToolBar;
			addToolBarMenuItem.Click += new EventHandler(addToolBarMenuItem_Click);
			addToolBarMenuItem.Text = DesignStrings.MiscStrings.AddToolBar;
			_actionsButton.DropDown.Items.Add(addToolBarMenuItem);

			ToolStripMenuItem addTrackBarMenuItem = new ToolStripMenuItem();
			addTrackBarMenuItem.Image = ImageUtil.RibbonTrackBar;
			addTrackBarMenuItem.Click += new EventHandler(addTrackBarMenuItem_Click);
			addTrackBarMenuItem.Text = DesignStrings.MiscStrings.AddTrackBar;
			_actionsButton.DropDown.Items.Add(addTrackBarMenuItem);

			ToolStripMenuItem addControlHostMenuItem = new ToolStripMenuItem();
			addControlHostMenuItem.Image = ImageUtil.RibbonControlHost;
			addControlHostMenuItem.Click += new EventHandler(addControlHostMenuItem_Click);
			addControlHostMenuItem.Text = DesignStrings.MiscStrings.AddControlHost;
			_actionsButton.DropDown.Items.Add(addControlHostMenuItem);

			ToolStripButton _imageButton = new ToolStripButton();
			_imageButton.Image = ImageUtil.FloatieImage;
			_imageButton.Click += new EventHandler(OnImageButtonClick);
			_imageButton.ToolTipText = DesignStrings.MiscStrings.ChangeImage;
			_floatie.Items.Add(_imageButton);

			ToolStripButton _textButton = new ToolStripButton();
			_textButton.Image = ImageUtil.FloatieText;
			_textButton.Click += new EventHandler(OnTextButtonClick);
			_textButton.ToolTipText = DesignStrings.MiscStrings.TextSettings;
			_floatie.Items.Add(_textButton);

			ToolStripButton _miscButton = new ToolStripButton();
			_miscButton.Image = ImageUtil.FloatieMisc;
			_miscButton.Click += new EventHandler(OnMiscButtonClick);
			_miscButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(_miscButton);

			// Unlike the other buttons, the launcher, Qat and hot items buttons are kept in
			// fields, because the Update...Visibility methods switch them on and off.
			_addLauncher = new ToolStripButton();
			_addLauncher.Image = ImageUtil.AddLauncher;
			_addLauncher.Click += new EventHandler(OnAddLauncherButtonClick);
			_addLauncher.ToolTipText = DesignStrings.MiscStrings.AddLauncherButton;
			_floatie.Items.Add(_addLauncher);

			_removeLauncher = new ToolStripButton();
			_removeLauncher.Image = ImageUtil.RemoveLauncher;
			_removeLauncher.Click += new EventHandler(OnRemoveLauncherButtonClick);
			_removeLauncher.ToolTipText = DesignStrings.MiscStrings.RemoveLauncherButton;
			_floatie.Items.Add(_removeLauncher);

			_addToQatButton = new ToolStripButton();
			_addToQatButton.Image = ImageUtil.AddToQat;
			_addToQatButton.Click += new EventHandler(OnAddToQatButtonClick);
			_addToQatButton.ToolTipText = DesignStrings.MiscStrings.AddToQuickAccessToolbar;
			_floatie.Items.Add(_addToQatButton);

			_removeFromQatButton = new ToolStripButton();
			_removeFromQatButton.Image = ImageUtil.RemoveFromQat;
			_removeFromQatButton.Click += new EventHandler(OnRemoveFromQatButtonClick);
			_removeFromQatButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromQat;
			_floatie.Items.Add(_removeFromQatButton);

			_addToHotItemsButton = new ToolStripButton();
			_addToHotItemsButton.Image = ImageUtil.AddToHotItems;
			_addToHotItemsButton.Click += new EventHandler(OnAddToHotItemsButtonClick);
			_addToHotItemsButton.ToolTipText = DesignStrings.MiscStrings.AddToHotItemList;
			_floatie.Items.Add(_addToHotItemsButton);

			_removeFromHotItemsButton = new ToolStripButton();
			_removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
			_removeFromHotItemsButton.Click += new EventHandler(OnRemoveFromHotItemsButtonClick);
			_removeFromHotItemsButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromHot;
			_floatie.Items.Add(_removeFromHotItemsButton);
		}

        private void LoadGroupTemplate(object sender, EventArgs e)
        {
        }

        private void SaveGroupTemplate(object sender, EventArgs e)
        {
        }

		/// <summary>
		/// Base initialization runs first, then the group's Items descriptor is cached in _pd for
		/// AppendItem.
		/// </summary>
		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);
			_pd = _sh.GetDescriptor(_group, "Items");
		}

		/// <summary>
		/// Wraps one AppendItem call in a transaction named by description. On success it commits
		/// and resets the glyphs. On refusal it disposes the item, which was never added, and
		/// cancels the transaction.
		/// </summary>
		private void AppendItemTran(RibbonItem item, string description)
		{
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(description);
			if (AppendItem(item))
			{
				tran.Commit();
				_sh.ResetGlyphs();
			}
			else
			{
				item.Dispose();
				tran.Cancel();
			}
		}

		/// <summary>
		/// Each add entry builds a new item of one type and passes it to AppendItemTran, using the
		/// entry's own text as the transaction name.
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

		/// <summary>
		/// The toolbar and its first RibbonButton are added within one transaction. The button is
		/// initialized with InitializeNew against the toolbar's Items before it is added there, and
		/// that addition is bracketed by Changing and Changed on the toolbar's Items descriptor.
		/// </summary>
		private void addToolBarMenuItem_Click(object sender, EventArgs e)
		{
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToolBar);
			RibbonToolBar toolBar = new RibbonToolBar();
			if (!AppendItem(toolBar))
			{
				toolBar.Dispose();
				tran.Cancel();
				return;
			}
			RibbonButton button = new RibbonButton();
			button.InitializeNew(toolBar.Items);
			// Add initial button to the toolbar:
			PropertyDescriptor pd = _sh.GetDescriptor(toolBar, "Items");
			_sh.Changing(toolBar, pd);
			toolBar.Items.Add(button);
			_sh.Changed(toolBar, pd);
			tran.Commit();
		}

		private void addTrackBarMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonTrackBar(), DesignStrings.MiscStrings.AddTrackBar);
		}

		/// <summary>
		/// Shows ControlHostForm as a modal dialog, and only on OK builds the item by invoking the
		/// chosen ConstructorInfo with no arguments. The form is disposed either way. A canceled
		/// dialog leaves item null, so nothing is appended.
		/// </summary>
		private void addControlHostMenuItem_Click(object sender, EventArgs e)
		{
			ControlHostForm frm = new ControlHostForm(_sh.DesignerHost, true);
			RibbonItem item = null;
			if (frm.ShowDialog() == DialogResult.OK)
			{
				item = (RibbonItem)frm.ConstructorInfo.Invoke(new object[0]);
			}
			frm.Dispose();
			if (item != null)
			{
				AppendItemTran(item, DesignStrings.MiscStrings.AddControlHost);
			}
		}

		/// <summary>
		/// The text, image and miscellaneous buttons each build a new form for the group and pass
		/// it, with the clicked button, to ShowFloatieForm.
		/// </summary>
		private void OnTextButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TabGroupTextFloatieForm(_group));
		}

		private void OnImageButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new IconSetFloatieForm(_group));
		}

		private void OnMiscButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_group));
		}

		/// <summary>
		/// Sets HasLauncherButton through its property descriptor and then flips the launcher pair
		/// to match the new value.
		/// </summary>
		private void OnAddLauncherButtonClick(object sender, EventArgs e)
		{
			_sh.GetDescriptor(_group, "HasLauncherButton").SetValue(_group, true);
			UpdateAddRemoveButtonsVisibility();
		}

		private void OnRemoveLauncherButtonClick(object sender, EventArgs e)
		{
			_sh.GetDescriptor(_group, "HasLauncherButton").SetValue(_group, false);
			UpdateAddRemoveButtonsVisibility();
		}

		/// <summary>
		/// Adds the group to Qat.Items inside a transaction and then refreshes the Qat pair.
		/// </summary>
		private void OnAddToQatButtonClick(object sender, EventArgs e)
		{
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToQuickAccessToolbar);
			((C1Ribbon)(object)_sh.XView).Qat.Items.Add(_group);
			tran.Commit();
			UpdateQatButtonsVisibility();
		}

		private void OnRemoveFromQatButtonClick(object sender, EventArgs e)
		{
			// Looks the group up in Qat.Items. When it is absent, IndexOf gives -1, so no
			// transaction is opened and only the buttons are refreshed.
			RibbonQatItemCollection items = ((C1Ribbon)(object)_sh.XView).Qat.Items;
			int i = items.IndexOf(_group);
			if (i >= 0)
			{
				DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromQat);

				// The entry found at that index is detached first, then removed at the index, and
				// disposed only after it has left the collection.
				RibbonItem old = items[i];
				old.Detach();
				items.RemoveAt(i);
				old.Dispose();

				tran.Commit();
			}
			UpdateQatButtonsVisibility();
		}

		/// <summary>
		/// Same as adding to Qat.Items, but the group goes into Qat.MenuItems and the hot items
		/// pair is refreshed.
		/// </summary>
		private void OnAddToHotItemsButtonClick(object sender, EventArgs e)
		{
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToHotItemList);
			((C1Ribbon)(object)_sh.XView).Qat.MenuItems.Add(_group);
			tran.Commit();
			UpdateHotItemsButtonsVisibility();
		}

		/// <summary>
		/// Works like the Qat removal, but on Qat.MenuItems.
		/// </summary>
		private void OnRemoveFromHotItemsButtonClick(object sender, EventArgs e)
		{
			RibbonQatItemCollection items = ((C1Ribbon)(object)_sh.XView).Qat.MenuItems;
			int i = items.IndexOf(_group);
			if (i >= 0)
			{
				DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromHot);

				RibbonItem old = items[i];
				old.Detach();
				items.RemoveAt(i);
				old.Dispose();

				tran.Commit();
			}
			UpdateHotItemsButtonsVisibility();
		}

		#endregion
	}
}
