/*
 * Supplies the design-time floating toolbar and actions menu for one ribbon group. It handles
 * pasting tabs, groups and items relative to that group, deleting it, adding new items of many
 * kinds, opening settings forms, and switching its launcher button, Quick Access Toolbar entry and
 * hot-item entry on or off. Each change runs inside a DesignerTransaction and is announced through
 * the designer's changing and changed notifications, so one undo step reverses it. When a change
 * is refused, the newly built object is disposed and the transaction cancelled. CreateFloatie must
 * run before any Update method, because it creates the buttons those methods show and hide.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;

using C1.Framework;
using C1.Util.Design;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Design;
using C1.Win.Ribbon.Localization;

/// <summary>
/// Derived types decide where new items go through TryInsertItem. Every other action here works on
/// Group itself or on the tab that holds it.
/// </summary>
internal abstract class RibbonGroupDesigner2: RibbonFloatieBase
{
	/// <summary>
	/// The group being edited, fixed by the constructor. A null TabDirect on it means the group is
	/// not inside any tab, which changes how paste and delete behave.
	/// </summary>
	internal RibbonGroup Group;
	/// <summary>
	/// Stays null until Attach runs.
	/// </summary>
	internal PropertyDescriptor ItemsDescriptor;
	/// <summary>
	/// The six add and remove buttons form three pairs. They are null until CreateFloatie builds
	/// them, and each pair always has exactly one visible button after its Update method runs.
	/// </summary>
	private ToolStripButton addLauncherButton;
	private ToolStripButton removeLauncherButton;
	private ToolStripButton addToQatButton;
	private ToolStripButton removeFromQatButton;
	private ToolStripButton addToHotItemsButton;
	private ToolStripButton removeFromHotItemsButton;
	
	internal RibbonGroupDesigner2(RibbonGroup group)
	{
		Group = group;
	}

	/// <summary>
	/// Hands the base class the group's framework element to work with.
	/// </summary>
	internal override C1.Framework.Element RibbonElement
	{
		get { return Group.XRibbonGroup;  }
	}

	/// <summary>
	/// After the base hides the main floatie, all three button pairs are refreshed, so the next
	/// showing matches the group's current launcher, QAT and hot-item state.
	/// </summary>
	protected override void HideMainFloatie()
	{
		base.HideMainFloatie();
		UpdateLauncherButtons();
		UpdateQatButtons();
		UpdateHotItemButtons();
	}

	private void UpdateLauncherButtons()
	{
		// A group that already has a launcher shows only the remove button. A group without one
		// shows only the add button.
		if (Group.HasLauncherButton)
		{
			addLauncherButton.Visible = false;
			removeLauncherButton.Visible = true;
		}
		else
		{
			removeLauncherButton.Visible = false;
			addLauncherButton.Visible = true;
		}
	}

	private void UpdateQatButtons()
	{
		// The design surface is cast to C1Ribbon, so a surface of any other type throws
		// InvalidCastException here.
		C1Ribbon ribbon = (C1Ribbon) designer.DesignSurface;
		// Membership of the group in Qat.Items alone decides which QAT button shows.
		if (ribbon.Qat.Items.Contains(Group))
		{
			addToQatButton.Visible = false;
			removeFromQatButton.Visible = true;
		}
		else
		{
			removeFromQatButton.Visible = false;
			addToQatButton.Visible = true;
		}
	}

	private void UpdateHotItemButtons()
	{
		C1Ribbon ribbon = (C1Ribbon) designer.DesignSurface;
		// Hot items are the QAT's MenuItems collection, checked the same way as the QAT items.
		if (ribbon.Qat.MenuItems.Contains(Group))
		{
			addToHotItemsButton.Visible = false;
			removeFromHotItemsButton.Visible = true;
		}
		else 
		{
			removeFromHotItemsButton.Visible = false;
			addToHotItemsButton.Visible = true;
		}
	}

	protected override void WriteClipboardContent(XmlTextWriter xmlTextWriter)
	{
		// Tags the clipboard content as a group, ahead of the group's own saved XML.
		XmlUtil.Write(xmlTextWriter, "element", "Group", string.Empty);
		Group.Save(xmlTextWriter);
	}

	protected override RibbonTab CreateTab(XmlNode xmlNode)
	{
		// The transaction opens first, so inserting, loading and assigning the tab index form one
		// undo unit labelled Paste.
		DesignerTransaction designerTransaction = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
		RibbonTab ribbonTab = base.CreateTab(xmlNode);
		C1Ribbon ribbon = (C1Ribbon) designer.DesignSurface;
		RibbonTabCollection tabs = ribbon.Tabs;
		// The pasted tab goes in front of the group's own tab. For example, if that tab is at
		// index 2 of 4 tabs, the new tab takes index 2 and the old tab moves to 3. A group with no
		// tab makes the new tab append at index 4.
		int num = Group.TabDirect != null ? tabs.IndexOf(Group.TabDirect) : tabs.Count;
		// If the Tabs change is refused, the new tab is disposed and the transaction cancelled, so
		// nothing half-added remains. Null tells the caller that nothing was pasted.
		if (!designer.TryNotifyPropertyChanging("Tabs"))
		{
			ribbonTab.Dispose();
			designerTransaction.Cancel();
			return null;
		}
		tabs.Insert(num, ribbonTab);
		designer.NotifyPropertyChanged("Tabs");
		// XML content is loaded only after the tab sits in the collection and the change has been
		// announced.
		ribbonTab.Load(xmlNode, designer.RibbonControl);
		WinUtil.AssignNextTabIndex(ribbonTab, ribbon);
		designerTransaction.Commit();
		// The pasted tab is selected only after commit, so selection is not part of the undo unit.
		ribbon.SelectedTab = ribbonTab;
		designer.ClearSelection();
		return ribbonTab;
	}

	protected override RibbonGroup CreateGroup(XmlNode xmlNode)
	{
		// Pasting a group needs a parent tab. Without one the method returns null before any
		// transaction or object is created.
		RibbonTab tabDirect = Group.TabDirect;
		if (tabDirect == null)
		{
			return null;
		}
		DesignerTransaction designerTransaction = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
		RibbonGroup ribbonGroup = base.CreateGroup(xmlNode);
		RibbonGroupCollection groups = tabDirect.Groups;
		// The tab's Groups descriptor is looked up by name so the change notifications name the
		// right property.
		PropertyDescriptor property = TypeDescriptor.GetProperties(tabDirect).Find("Groups", false);
		if (!designer.TryNotifyChanging(tabDirect, property))
		{
			ribbonGroup.Dispose();
			designerTransaction.Cancel();
			return null;
		}
		// The new group is inserted at this group's current index, placing it just before this
		// group. For example, with this group at index 1, the pasted group becomes index 1 and
		// this group moves to 2.
		groups.Insert(groups.IndexOf(Group), ribbonGroup);
		designer.NotifyChanged(tabDirect, property);
		ribbonGroup.Load(xmlNode, designer.RibbonControl);
		WinUtil.AssignNextTabIndex(ribbonGroup, tabDirect);
		designerTransaction.Commit();
		designer.ClearSelection();
		return ribbonGroup;
	}

	protected override RibbonItem CreateItem(XmlNode xmlNode)
	{
		// Unlike tab and group paste, a pasted item is appended to the end of Group.Items rather
		// than inserted before anything.
		PropertyDescriptor property = TypeDescriptor.GetProperties(Group).Find("Items", false);
		DesignerTransaction designerTransaction = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
		RibbonItem ribbonItem = base.CreateItem(xmlNode);
		if (!designer.TryNotifyChanging(Group, property))
		{
			ribbonItem.Dispose();
			designerTransaction.Cancel();
			return null;
		}
		Group.Items.Add(ribbonItem);
		designer.NotifyChanged(Group, property);
		ribbonItem.Load(xmlNode, designer.RibbonControl);
		WinUtil.AssignNextTabIndex(ribbonItem, Group);
		// ItemDeserialized is raised only after the item is loaded and has its tab index, and
		// still inside the transaction.
		designer.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(ribbonItem));
		designerTransaction.Commit();
		designer.ClearSelection();
		return ribbonItem;
	}

	protected override void DeleteSelection()
	{
		// The selection is emptied first, so the group being deleted is no longer selected when it
		// is disposed.
		designer.SelectionService.SetSelectedComponents(new IComponent[0], SelectionTypes.Replace);
		RibbonTab tabDirect = Group.TabDirect;
		// A group without a tab belongs to no collection, so it is disposed directly, with no
		// transaction and no change notification.
		if (tabDirect == null)
		{
			Group.Dispose();
			return;
		}
		PropertyDescriptor property = TypeDescriptor.GetProperties(tabDirect).Find("Groups", false);
		DesignerTransaction designerTransaction = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Delete);
		// A refused change cancels the transaction and leaves the group in its tab and undisposed.
		if (!designer.TryNotifyChanging(tabDirect, property))
		{
			designerTransaction.Cancel();
			return;
		}
		// Any exception in these steps cancels the transaction instead of committing it, and the
		// exception is not rethrown. The selection is cleared in both cases.
		try
		{
			// Order matters here: the group leaves its tab and that change is announced before its
			// items are cleared and the group itself is disposed.
			tabDirect.Groups.RemoveRef(Group);
			designer.NotifyChanged(tabDirect, property);
			designer.ClearGroupItems(Group);
			Group.Dispose();
			designerTransaction.Commit();
		}
		catch
		{
			designerTransaction.Cancel();
		}
		designer.ClearSelection();
	}

	/// <summary>
	/// Implemented by derived types to place a new item. A false result makes the callers dispose
	/// the item and cancel their transaction.
	/// </summary>
	internal abstract bool TryInsertItem(RibbonItem ribbonItem);

	/// <summary>
	/// Builds the popup in three stages: the base menu, then one menu entry per item kind after a
	/// separator, then the floatie buttons. All six add and remove buttons are added at once, and
	/// their visibility is settled later by the Update methods. The font combo box entry reuses the
	/// combo box image.
	/// </summary>
	internal override void CreateFloatie()
	{
		floatie = new PopupFloatie(this);
		floatie.HelpVisibleChanged += OnHelpVisibleChanged;
		BuildMenu(false);
		actionsButton.DropDown.Items.Add(new ToolStripSeparator());
		ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
		toolStripMenuItem.Image = ImageUtil.RibbonButton;
		toolStripMenuItem.Click += OnAddButton;
		toolStripMenuItem.Text = DesignStrings.MiscStrings.AddButton;
		actionsButton.DropDown.Items.Add(toolStripMenuItem);
		ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem();
		toolStripMenuItem2.Image = ImageUtil.RibbonCheckBox;
		toolStripMenuItem2.Click += OnAddCheckBox;
		toolStripMenuItem2.Text = DesignStrings.MiscStrings.AddCheckBox;
		actionsButton.DropDown.Items.Add(toolStripMenuItem2);
		ToolStripMenuItem toolStripMenuItem3 = new ToolStripMenuItem();
		toolStripMenuItem3.Image = ImageUtil.RibbonRadioButton;
		toolStripMenuItem3.Click += OnAddRadioButton;
		toolStripMenuItem3.Text = DesignStrings.MiscStrings.AddRadioButton;
		actionsButton.DropDown.Items.Add(toolStripMenuItem3);
		ToolStripMenuItem toolStripMenuItem4 = new ToolStripMenuItem();
		toolStripMenuItem4.Image = ImageUtil.RibbonColorPicker;
		toolStripMenuItem4.Click += OnAddColorPicker;
		toolStripMenuItem4.Text = DesignStrings.MiscStrings.AddColorPicker;
		actionsButton.DropDown.Items.Add(toolStripMenuItem4);
		ToolStripMenuItem toolStripMenuItem5 = new ToolStripMenuItem();
		toolStripMenuItem5.Image = ImageUtil.RibbonComboBox;
		toolStripMenuItem5.Click += OnAddComboBox;
		toolStripMenuItem5.Text = DesignStrings.MiscStrings.AddComboBox;
		actionsButton.DropDown.Items.Add(toolStripMenuItem5);
		ToolStripMenuItem toolStripMenuItem6 = new ToolStripMenuItem();
		toolStripMenuItem6.Image = ImageUtil.RibbonDatePicker;
		toolStripMenuItem6.Click += OnAddDatePicker;
		toolStripMenuItem6.Text = DesignStrings.MiscStrings.AddDatePicker;
		actionsButton.DropDown.Items.Add(toolStripMenuItem6);
		ToolStripMenuItem toolStripMenuItem7 = new ToolStripMenuItem();
		toolStripMenuItem7.Image = ImageUtil.RibbonComboBox;
		toolStripMenuItem7.Click += OnAddFontComboBox;
		toolStripMenuItem7.Text = DesignStrings.MiscStrings.AddFontComboBox;
		actionsButton.DropDown.Items.Add(toolStripMenuItem7);
		ToolStripMenuItem toolStripMenuItem8 = new ToolStripMenuItem();
		toolStripMenuItem8.Image = ImageUtil.RibbonGallery;
		toolStripMenuItem8.Click += OnAddGallery;
		toolStripMenuItem8.Text = DesignStrings.MiscStrings.AddGallery;
		actionsButton.DropDown.Items.Add(toolStripMenuItem8);
		ToolStripMenuItem toolStripMenuItem9 = new ToolStripMenuItem();
		toolStripMenuItem9.Image = ImageUtil.RibbonLabel;
		toolStripMenuItem9.Click += OnAddLabel;
		toolStripMenuItem9.Text = DesignStrings.MiscStrings.AddLabel;
		actionsButton.DropDown.Items.Add(toolStripMenuItem9);
		ToolStripMenuItem toolStripMenuItem10 = new ToolStripMenuItem();
		toolStripMenuItem10.Image = ImageUtil.RibbonMenu;
		toolStripMenuItem10.Click += OnAddMenu;
		toolStripMenuItem10.Text = DesignStrings.MiscStrings.AddMenu;
		actionsButton.DropDown.Items.Add(toolStripMenuItem10);
		ToolStripMenuItem toolStripMenuItem11 = new ToolStripMenuItem();
		toolStripMenuItem11.Image = ImageUtil.RibbonNumericBox;
		toolStripMenuItem11.Click += OnAddNumericBox;
		toolStripMenuItem11.Text = DesignStrings.MiscStrings.AddNumericBox;
		actionsButton.DropDown.Items.Add(toolStripMenuItem11);
		ToolStripMenuItem toolStripMenuItem12 = new ToolStripMenuItem();
		toolStripMenuItem12.Image = ImageUtil.RibbonProgressBar;
		toolStripMenuItem12.Click += OnAddProgressBar;
		toolStripMenuItem12.Text = DesignStrings.MiscStrings.AddProgressBar;
		actionsButton.DropDown.Items.Add(toolStripMenuItem12);
		ToolStripMenuItem toolStripMenuItem13 = new ToolStripMenuItem();
		toolStripMenuItem13.Image = ImageUtil.RibbonSeparator;
		toolStripMenuItem13.Click += OnAddSeparator;
		toolStripMenuItem13.Text = DesignStrings.MiscStrings.AddSeparator;
		actionsButton.DropDown.Items.Add(toolStripMenuItem13);
		ToolStripMenuItem toolStripMenuItem14 = new ToolStripMenuItem();
		toolStripMenuItem14.Image = ImageUtil.RibbonSplitButton;
		toolStripMenuItem14.Click += OnAddSplitButton;
		toolStripMenuItem14.Text = DesignStrings.MiscStrings.AddSplitButton;
		actionsButton.DropDown.Items.Add(toolStripMenuItem14);
		ToolStripMenuItem toolStripMenuItem15 = new ToolStripMenuItem();
		toolStripMenuItem15.Image = ImageUtil.RibbonTextBox;
		toolStripMenuItem15.Click += OnAddTextBox;
		toolStripMenuItem15.Text = DesignStrings.MiscStrings.AddTextBox;
		actionsButton.DropDown.Items.Add(toolStripMenuItem15);
		ToolStripMenuItem toolStripMenuItem16 = new ToolStripMenuItem();
		toolStripMenuItem16.Image = ImageUtil.RibbonTimePicker;
		toolStripMenuItem16.Click += OnAddTimePicker;
		toolStripMenuItem16.Text = DesignStrings.MiscStrings.AddTimePicker;
		actionsButton.DropDown.Items.Add(toolStripMenuItem16);
		ToolStripMenuItem toolStripMenuItem17 = new ToolStripMenuItem();
		toolStripMenuItem17.Image = ImageUtil.RibbonToggleButton;
		toolStripMenuItem17.Click += OnAddToggleButton;
		toolStripMenuItem17.Text = DesignStrings.MiscStrings.AddToggleButton;
		actionsButton.DropDown.Items.Add(toolStripMenuItem17);
		ToolStripMenuItem toolStripMenuItem18 = new ToolStripMenuItem();
		toolStripMenuItem18.Image = ImageUtil.RibbonToolBar;
		toolStripMenuItem18.Click += OnAddToolBar;
		toolStripMenuItem18.Text = DesignStrings.MiscStrings.AddToolBar;
		actionsButton.DropDown.Items.Add(toolStripMenuItem18);
		ToolStripMenuItem toolStripMenuItem19 = new ToolStripMenuItem();
		toolStripMenuItem19.Image = ImageUtil.RibbonTrackBar;
		toolStripMenuItem19.Click += OnAddTrackBar;
		toolStripMenuItem19.Text = DesignStrings.MiscStrings.AddTrackBar;
		actionsButton.DropDown.Items.Add(toolStripMenuItem19);
		ToolStripMenuItem toolStripMenuItem20 = new ToolStripMenuItem();
		toolStripMenuItem20.Image = ImageUtil.RibbonControlHost;
		toolStripMenuItem20.Click += OnAddControlHost;
		toolStripMenuItem20.Text = DesignStrings.MiscStrings.AddControlHost;
		actionsButton.DropDown.Items.Add(toolStripMenuItem20);
		ToolStripButton toolStripButton = new ToolStripButton();
		toolStripButton.Image = ImageUtil.FloatieImage;
		toolStripButton.Click += OnChangeImage;
		toolStripButton.ToolTipText = DesignStrings.MiscStrings.ChangeImage;
		floatie.Items.Add(toolStripButton);
		ToolStripButton toolStripButton2 = new ToolStripButton();
		toolStripButton2.Image = ImageUtil.FloatieText;
		toolStripButton2.Click += OnTextSettings;
		toolStripButton2.ToolTipText = DesignStrings.MiscStrings.TextSettings;
		floatie.Items.Add(toolStripButton2);
		ToolStripButton toolStripButton3 = new ToolStripButton();
		toolStripButton3.Image = ImageUtil.FloatieMisc;
		toolStripButton3.Click += OnMiscSettings;
		toolStripButton3.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
		floatie.Items.Add(toolStripButton3);
		addLauncherButton = new ToolStripButton();
		addLauncherButton.Image = ImageUtil.AddLauncher;
		addLauncherButton.Click += OnAddLauncher;
		addLauncherButton.ToolTipText = DesignStrings.MiscStrings.AddLauncherButton;
		floatie.Items.Add(addLauncherButton);
		removeLauncherButton = new ToolStripButton();
		removeLauncherButton.Image = ImageUtil.RemoveLauncher;
		removeLauncherButton.Click += OnRemoveLauncher;
		removeLauncherButton.ToolTipText = DesignStrings.MiscStrings.RemoveLauncherButton;
		floatie.Items.Add(removeLauncherButton);
		addToQatButton = new ToolStripButton();
		addToQatButton.Image = ImageUtil.AddToQat;
		addToQatButton.Click += OnAddToQat;
		addToQatButton.ToolTipText = DesignStrings.MiscStrings.AddToQuickAccessToolbar;
		floatie.Items.Add(addToQatButton);
		removeFromQatButton = new ToolStripButton();
		removeFromQatButton.Image = ImageUtil.RemoveFromQat;
		removeFromQatButton.Click += OnRemoveFromQat;
		removeFromQatButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromQat;
		floatie.Items.Add(removeFromQatButton);
		addToHotItemsButton = new ToolStripButton();
		addToHotItemsButton.Image = ImageUtil.AddToHotItems;
		addToHotItemsButton.Click += OnAddToHotItems;
		addToHotItemsButton.ToolTipText = DesignStrings.MiscStrings.AddToHotItemList;
		floatie.Items.Add(addToHotItemsButton);
		removeFromHotItemsButton = new ToolStripButton();
		removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
		removeFromHotItemsButton.Click += OnRemoveFromHotItems;
		removeFromHotItemsButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromHot;
		floatie.Items.Add(removeFromHotItemsButton);
	}

	/// <summary>
	/// Once Attach has run, ItemsDescriptor holds the group's Items property as found through the
	/// designer.
	/// </summary>
	internal override void Attach(RibbonDesignSupport support)
	{
		base.Attach(support);
		ItemsDescriptor = designer.FindProperty(Group, "Items");
	}

	/// <summary>
	/// Shared path for the simple item kinds. The transaction takes the menu text as its undo
	/// label. On success it commits and clears the selection. If TryInsertItem returns false, the
	/// new item is disposed and the transaction cancelled.
	/// </summary>
	private void AddItem(RibbonItem ribbonItem, string text)
	{
		DesignerTransaction designerTransaction = designer.DesignerHost.CreateTransaction(text);
		if (TryInsertItem(ribbonItem))
		{
			designerTransaction.Commit();
			designer.ClearSelection();
			return;
		}
		ribbonItem.Dispose();
		designerTransaction.Cancel();
	}

	private void OnAddButton(object sender, EventArgs e)
	{
		AddItem(new RibbonButton(), DesignStrings.MiscStrings.AddButton);
	}

	private void OnAddCheckBox(object sender, EventArgs e)
	{
		AddItem(new RibbonCheckBox(), DesignStrings.MiscStrings.AddCheckBox);
	}

	private void OnAddRadioButton(object sender, EventArgs e)
	{
		AddItem(new RibbonRadioButton(), DesignStrings.MiscStrings.AddRadioButton);
	}

	private void OnAddColorPicker(object sender, EventArgs e)
	{
		AddItem(new RibbonColorPicker(), DesignStrings.MiscStrings.AddColorPicker);
	}

	private void OnAddComboBox(object sender, EventArgs e)
	{
		AddItem(new RibbonComboBox(), DesignStrings.MiscStrings.AddComboBox);
	}

	private void OnAddDatePicker(object sender, EventArgs e)
	{
		AddItem(new RibbonDatePicker(), DesignStrings.MiscStrings.AddDatePicker);
	}

	private void OnAddFontComboBox(object sender, EventArgs e)
	{
		AddItem(new RibbonFontComboBox(), DesignStrings.MiscStrings.AddFontComboBox);
	}

	private void OnAddGallery(object sender, EventArgs e)
	{
		AddItem(new RibbonGallery(), DesignStrings.MiscStrings.AddGallery);
	}

	private void OnAddLabel(object sender, EventArgs e)
	{
		AddItem(new RibbonLabel(), DesignStrings.MiscStrings.AddLabel);
	}

	private void OnAddMenu(object sender, EventArgs e)
	{
		AddItem(new RibbonMenu(), DesignStrings.MiscStrings.AddMenu);
	}

	private void OnAddNumericBox(object sender, EventArgs e)
	{
		AddItem(new RibbonNumericBox(), DesignStrings.MiscStrings.AddNumericBox);
	}

	private void OnAddProgressBar(object sender, EventArgs e)
	{
		AddItem(new RibbonProgressBar(), DesignStrings.MiscStrings.AddProgressBar);
	}

	private void OnAddSeparator(object sender, EventArgs e)
	{
		AddItem(new RibbonSeparator(), DesignStrings.MiscStrings.AddSeparator);
	}

	private void OnAddSplitButton(object sender, EventArgs e)
	{
		AddItem(new RibbonSplitButton(), DesignStrings.MiscStrings.AddSplitButton);
	}

	private void OnAddTextBox(object sender, EventArgs e)
	{
		AddItem(new RibbonTextBox(), DesignStrings.MiscStrings.AddTextBox);
	}

	private void OnAddTimePicker(object sender, EventArgs e)
	{
		AddItem(new RibbonTimePicker(), DesignStrings.MiscStrings.AddTimePicker);
	}

	private void OnAddToggleButton(object sender, EventArgs e)
	{
		AddItem(new RibbonToggleButton(), DesignStrings.MiscStrings.AddToggleButton);
	}

	/// <summary>
	/// A toolbar cannot go through AddItem, because it receives a starter RibbonButton in the same
	/// transaction. The toolbar and its first button are therefore added, and undone, together.
	/// </summary>
	private void OnAddToolBar(object sender, EventArgs e)
	{
		DesignerTransaction designerTransaction = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToolBar);
		RibbonToolBar ribbonToolBar = new RibbonToolBar();
		if (!TryInsertItem(ribbonToolBar))
		{
			ribbonToolBar.Dispose();
			designerTransaction.Cancel();
			return;
		}
		RibbonButton ribbonButton = new RibbonButton();
		// The button is initialized against the toolbar's Items collection before it is added to
		// it.
		ribbonButton.InitializeNew(ribbonToolBar.Items);
		PropertyDescriptor property = designer.FindProperty(ribbonToolBar, "Items");
		designer.TryNotifyChanging(ribbonToolBar, property);
		ribbonToolBar.Items.Add(ribbonButton);
		designer.NotifyChanged(ribbonToolBar, property);
		designerTransaction.Commit();
	}

	private void OnAddTrackBar(object sender, EventArgs e)
	{
		AddItem(new RibbonTrackBar(), DesignStrings.MiscStrings.AddTrackBar);
	}

	private void OnAddControlHost(object sender, EventArgs e)
	{
		// The chosen type is created by invoking the parameterless constructor the dialog returns.
		// If the dialog is closed with anything other than OK, nothing is created or added.
		ControlHostPickerDialog edCont = new ControlHostPickerDialog(designer.DesignerHost, true);
		RibbonItem ribbonItem = null;
		if (edCont.ShowDialog() == DialogResult.OK)
		{
			ribbonItem = (RibbonItem) edCont.ConstructorInfo.Invoke(new object[0]);
		}
		// The dialog is disposed before AddItem runs, so no transaction starts while the dialog is
		// still alive.
		edCont.Dispose();
		if (ribbonItem != null)
		{
			AddItem(ribbonItem, DesignStrings.MiscStrings.AddControlHost);
		}
	}

	private void OnTextSettings(object sender, EventArgs e)
	{
		// The three settings buttons open their forms anchored to the clicked item. The sender is
		// converted with as, so a sender that is not a ToolStripItem passes null.
		designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, new TabGroupTextFloatieForm(Group));
	}

	private void OnChangeImage(object sender, EventArgs e)
	{
		designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, new ComponentImageForm(Group));
	}

	private void OnMiscSettings(object sender, EventArgs e)
	{
		designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, new FloatieTarget(Group));
	}

	private void OnAddLauncher(object sender, EventArgs e)
	{
		// The launcher flag is set through the property descriptor rather than the property
		// itself, so the standard component-change path applies. The add and remove pair is
		// refreshed right after.
		designer.FindProperty(Group, "HasLauncherButton").SetValue(Group, true);
		UpdateLauncherButtons();
	}

	private void OnRemoveLauncher(object sender, EventArgs e)
	{
		designer.FindProperty(Group, "HasLauncherButton").SetValue(Group, false);
		UpdateLauncherButtons();
	}

	private void OnAddToQat(object sender, EventArgs e)
	{
		// No duplicate check is made here. The add button is visible only while the group is
		// absent from Qat.Items.
		DesignerTransaction designerTransaction = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToQuickAccessToolbar);
		((C1Ribbon) designer.DesignSurface).Qat.Items.Add(Group);
		designerTransaction.Commit();
		UpdateQatButtons();
	}

	private void OnRemoveFromQat(object sender, EventArgs e)
	{
		C1Ribbon ribbon = (C1Ribbon) designer.DesignSurface;
		RibbonQatItemCollection items = ribbon.Qat.Items;
		// IndexOf returns -1 when the group is absent. In that case no transaction opens and only
		// the buttons are refreshed.
		int num = items.IndexOf(Group);
		if (num >= 0)
		{
			DesignerTransaction designerTransaction = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromQat);
			// The entry found at that index is detached before it leaves the collection and
			// disposed after, all inside one transaction.
			RibbonItem ribbonItem = items[num];
			ribbonItem.Detach();
			items.RemoveAt(num);
			ribbonItem.Dispose();
			designerTransaction.Commit();
		}
		UpdateQatButtons();
	}

	private void OnAddToHotItems(object sender, EventArgs e)
	{
		DesignerTransaction designerTransaction = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToHotItemList);
		((C1Ribbon) designer.DesignSurface).Qat.MenuItems.Add(Group);
		designerTransaction.Commit();
		UpdateHotItemButtons();
	}

	private void OnRemoveFromHotItems(object sender, EventArgs e)
	{
		C1Ribbon ribbon = (C1Ribbon) designer.DesignSurface;
		RibbonQatItemCollection menuItems = ribbon.Qat.MenuItems;
		// Mirrors the QAT removal for the hot-item list: a missing group skips the transaction,
		// and the buttons are refreshed either way.
		int num = menuItems.IndexOf(Group);
		if (num >= 0)
		{
			DesignerTransaction designerTransaction = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromHot);
			RibbonItem ribbonItem = menuItems[num];
			ribbonItem.Detach();
			menuItems.RemoveAt(num);
			ribbonItem.Dispose();
			designerTransaction.Commit();
		}
		UpdateHotItemButtons();
	}
}
