/*
 * Provides the design-time floatie behaviour for a ribbon: two drop targets that add new items to
 * a RibbonGroup, and a per-item designer that handles deleting, pasting and the QAT and hot-item
 * buttons. One drop target works when the group is collapsed to a button and the other at the
 * cursor inside the group's panel. Each class uses the inherited designer: CanShowFloatie decides
 * whether the popup may appear, and GetFloatieLocation places it in screen coordinates. Every
 * collection edit sits between TryNotifyChanging and NotifyChanged, and a refused change
 * notification aborts the edit. Multi-step edits run inside a DesignerTransaction that is
 * committed only after the whole edit succeeds and cancelled otherwise.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Design;
using C1.Win.Ribbon.Localization;

#region Suppress warnings

#pragma warning disable 1591
//1591: Missing XML comment for publicly visible type or member 'Type_or_Member'
#endregion

#region Contextual designers

/// <summary>
///  Represents the design time behavior of the items of a collapsed <see cref="RibbonGroup"/>.
/// </summary>
internal class GroupButtonDropTarget : RibbonGroupDesigner2
{
	internal GroupButtonDropTarget(RibbonGroup group) : base(group)
	{
	}

	/// <summary>
	/// Refuses when the group is not an original item or the cursor is over any glyph. Otherwise it
	/// tests the cursor against the group's dropdown button when ResolveDropDownElement yields one,
	/// and falls back to the group's collapsed element.
	/// </summary>
	internal override bool CanShowFloatie()
	{
		if (!this.designer.ContainsOriginalItem(this.Group) || this.designer.IsCursorOverAnyGlyph())
		{
			return false;
		}
		XRibbonGroup group = this.Group.XRibbonGroup;
		XRibbonGroupButton groupButton = this.designer.ResolveDropDownElement(group) as XRibbonGroupButton;
		return this.designer.IsCursorOverElement(groupButton != null ? groupButton : (Element)group._collapsedElement);
	}

	internal override Point GetFloatieLocation()
	{
		XRibbonGroup group = this.Group.XRibbonGroup;
		XRibbonGroupButton groupButton = this.designer.ResolveDropDownElement(group) as XRibbonGroupButton;
		// Resolves the same element as CanShowFloatie, so the floatie appears against whatever the
		// cursor was tested on.
		Rectangle rect = this.designer.DesignSurface.GetBounds(groupButton != null ? groupButton : (Element)@group._collapsedElement);
		// Anchors the floatie at the element's bottom-left corner; for bounds (10, 20, 40, 30) the
		// client point is (10, 50) before conversion to screen coordinates.
		return this.designer.DesignSurface.PointToScreen(new Point(rect.X, rect.Y + rect.Height));
	}

	internal override bool TryInsertItem(RibbonItem item)
	{
		// InitializeNew runs before the change notification, so a refused change leaves the item
		// initialized but not added to the group.
		item.InitializeNew(this.Group.Items);
		if (!this.designer.TryNotifyChanging(this.Group, this.ItemsDescriptor))
		{
			return false;
		}
		// Always appends, because a collapsed group gives no position to insert at.
		this.Group.Items.Add(item);
		this.designer.NotifyChanged(this.Group, this.ItemsDescriptor);
		return true;
	}
}

/// <summary>
///  Represents the design time behavior of the items of a <see cref="RibbonGroup"/> at the cursor position.
/// </summary>
internal class GroupCursorDropTarget : RibbonGroupDesigner2
{
	/// <summary>
	/// Screen position recorded by GetFloatieLocation and read later by TryInsertItem, so the item
	/// lands where the floatie was opened, not where the cursor is at click time; if
	/// GetFloatieLocation was never called it stays at (0, 0).
	/// </summary>
	private Point point;

	internal GroupCursorDropTarget(RibbonGroup group) : base(group)
	{
	}

	internal override bool CanShowFloatie()
	{
		XRibbonGroup group = this.Group.XRibbonGroup;

		// Besides the usual original-item and glyph checks, the group must be selected and must
		// not currently render as a dropdown button, since GroupButtonDropTarget covers that case.
		if (this.designer.SelectedItem != this.Group || !this.designer.ContainsOriginalItem(this.Group) || this.designer.IsCursorOverAnyGlyph() || this.designer.ResolveDropDownElement(group) is XRibbonGroupButton)
		{
			return false;
		}

		return this.designer.IsCursorOverElement(group._panelElement);
	}

	internal override Point GetFloatieLocation()
	{
		this.point = Cursor.Position;
		return new Point(this.point.X, this.point.Y);
	}

	internal override bool TryInsertItem(RibbonItem item)
	{
		// Converts the stored screen point to design-surface client coordinates, then makes it
		// relative to the group panel so it can be compared with item bounds.
		Point p = this.designer.DesignSurface.PointToClient(this.point);
		Rectangle bounds = this.Group.XRibbonGroup._panelElement.GetBounds(this.designer.DesignSurface.Element);
		// relative location
		int pointX = p.X - bounds.X;
		int pointY = p.Y - bounds.Y;
		RibbonItemCollection items = this.Group.Items;

		// Ends as the last item whose left edge is at or left of the point and that lies wholly
		// left of it or wholly above it. With items spanning X 0–30, 30–60 and 60–90 (height 0–20)
		// and a point at (45, 10), only item 0 qualifies, so index is 0 and the insert goes before
		// item 1.
		int index = -1;
		for (int i = 0; i < items.Count; i++)
		{
			Rectangle itemBounds = items[i].XRibbonElement.Bounds;
			if (itemBounds.X <= pointX && (itemBounds.Right < pointX || itemBounds.Bottom < pointY))
				index = i;
		}

		// In an overflowing group, if the following item sticks out past the panel width and
		// beyond the point, index steps back one. With no match (index -1) no adjustment is made.
		if (this.Group.XRibbonGroup.Overflow && items.Count > index + 1)
		{
			Rectangle nextBounds = items[index + 1].XRibbonElement.Bounds;
			if (index >= 0 && nextBounds.Right > bounds.Width && nextBounds.Right > pointX)
				index--;
		}

		// Adds one, so -1 inserts at the start and the last matching item is followed by the new
		// one.
		return DoInsert(index + 1, item);
	}

	/// <summary>
	/// Same notify, change and notify order as the collapsed-group target, but inserting at a
	/// position instead of appending.
	/// </summary>
	private bool DoInsert(int index, RibbonItem item)
	{
		item.InitializeNew(this.Group.Items);
		if (!this.designer.TryNotifyChanging(this.Group, this.ItemsDescriptor))
			return false;
		this.Group.Items.Insert(index, item);
		this.designer.NotifyChanged(this.Group, this.ItemsDescriptor);
		return true;
	}
}

/// <summary>
///  Represents the design time behavior of <see cref="RibbonItem"/>.
/// </summary>
internal class RibbonItemDesigner : RibbonFloatieBase
{
	/// <summary>
	/// Item is the item this designer was built for and supplies the hit-test element and paste
	/// positions; replacementItem, resolved in Attach, takes precedence through ActiveItem for
	/// clipboard, delete, editing and QAT actions.
	/// </summary>
	protected RibbonItem Item;
	protected RibbonItem replacementItem;
	/// <summary>
	/// These four buttons are created only when the item can be added to the QAT, so they may be
	/// null; HideMainFloatie checks before updating them.
	/// </summary>
	protected ToolStripButton addToQatButton;
	protected ToolStripButton removeFromQatButton;
	protected ToolStripButton addToHotItemsButton;
	protected ToolStripButton removeFromHotItemsButton;

	internal RibbonItemDesigner(RibbonItem item)
	{
		this.Item = item;
		// List items are left non-hit-testable, so only other item types receive cursor hits here.
		if (!(this.Item is RibbonListItem))
			this.Item.XRibbonElement.HitTestable = true;
	}

	internal override Element RibbonElement
	{
		get { return this.Item.XRibbonElement; }
	}

	internal RibbonItem ActiveItem
	{
		get
		{
			return (this.replacementItem != null) ? replacementItem : Item;
		}
	}

	internal override bool CanShowFloatie()
	{
		// An item with no owner never shows a floatie, which also protects the paste and delete
		// paths that read the owner.
		return ((IRibbonItem)this.Item).Owner != null && this.designer.IsCursorOverElement(this.Item.XRibbonElement)
			   && this.designer.ContainsOriginalItem(this.Item) && !this.designer.IsCursorOverAnyGlyph();
	}

	internal override void Attach(RibbonDesignSupport support)
	{
		base.Attach(support);
		// Resolved after base.Attach, which makes the designer support available for the lookup.
		this.replacementItem = support.ResolveTargetItem(this.Item) as RibbonItem;
	}

	internal override Point GetFloatieLocation()
	{
		Rectangle rect = this.designer.DesignSurface.GetBounds(this.Item.XRibbonElement);
		return this.designer.DesignSurface.PointToScreen(new Point(rect.X, rect.Y + rect.Height));
	}

	protected override void WriteClipboardContent(XmlTextWriter writer)
	{
		// Writes an "element" entry naming Item ahead of the active item's own saved XML.
		C1.Framework.XmlUtil.Write(writer, "element", "Item", String.Empty);
		this.ActiveItem.Save(writer);
	}

	protected override void DeleteSelection()
	{
		RibbonItem item = this.ActiveItem;
		IRibbonItem owner = item.ItemOwner;
		// Nothing happens for an ownerless or already disposed item, and in that case the
		// selection is not cleared.
		if (owner == null || item.IsDisposed)
			return;

		C1StatusBar statusBar = this.designer.RibbonControl as C1StatusBar;
		int index = -1;
		RibbonItemCollectionBase items = owner.GetItems(ItemListType.Items);
		System.ComponentModel.PropertyDescriptor pd;
		// On a status bar the owner keeps items in left and right panes: the Items list is
		// searched first and paired with LeftPaneItems, then RightPaneItems is searched. Elsewhere
		// the index is looked up only when an Items property descriptor exists.
		if (statusBar == null)
		{
			pd = System.ComponentModel.TypeDescriptor.GetProperties(owner).Find("Items", false);
			if (items != null && pd != null)
			{
				index = items.IndexOfRef(item);
			}
		}
		else
		{
			index = items.IndexOfRef(item);
			if (index >= 0)	// left pane item
			{
				pd = System.ComponentModel.TypeDescriptor.GetProperties(owner).Find("LeftPaneItems", false);
			}
			else
			{
				items = owner.GetItems(ItemListType.RightPaneItems);
				pd = System.ComponentModel.TypeDescriptor.GetProperties(owner).Find("RightPaneItems", false);
				index = items.IndexOfRef(item);
			}
		}

		if (index >= 0)
		{
			// Removal, change notification, clearing design-surface collections and disposal run
			// in that order inside the transaction; any exception cancels it and is swallowed. The
			// selection is cleared afterwards even if nothing was removed.
			DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Delete);
			if (!this.designer.TryNotifyChanging((Component)owner, pd))
			{
				transaction.Cancel();
				return;
			}

			try
			{
				items.RemoveAt(index);
				this.designer.NotifyChanged((Component)owner, pd);
				item.ClearCollectionsOnDesignSurface((IRibbonClientDesigner)this.designer.DesignerClient);
				item.Dispose();
				transaction.Commit();
			}
			catch
			{
				transaction.Cancel();
			}
		}
		this.designer.ClearSelection();
	}

	/// <summary>
	/// Pasting a tab onto an item only works on a C1Ribbon surface. The new tab goes before the tab
	/// holding this item, or at the end when the item has no direct tab.
	/// </summary>
	protected override RibbonTab CreateTab(XmlNode xmlNode)
	{
		C1Ribbon ribbon = this.designer.DesignSurface as C1Ribbon;
		if (ribbon == null)
			return null;

		DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
		RibbonTab tab = base.CreateTab(xmlNode);

		RibbonTabCollection tabs = ribbon.Tabs;
		// For example, if the item's tab is at index 2, the pasted tab takes index 2 and the old
		// tab moves to 3.
		int index = (Item.TabDirect != null) ? tabs.IndexOf(Item.TabDirect) : tabs.Count;

		if (!this.designer.TryNotifyPropertyChanging("Tabs"))
		{
			tab.Dispose();
			transaction.Cancel();
			return null;
		}
		tabs.Insert(index, tab);
		this.designer.NotifyPropertyChanged("Tabs");
		// The tab's content is loaded from XML only after it is in the Tabs collection, and it is
		// selected only after the transaction commits.
		tab.Load(xmlNode, this.designer.RibbonControl);
		WinUtil.AssignNextTabIndex(tab, ribbon);
		transaction.Commit();
		ribbon.SelectedTab = tab;
		this.designer.ClearSelection();
		return tab;
	}

	protected override RibbonGroup CreateGroup(XmlNode xmlNode)
	{
		RibbonTab tab = Item.TabDirect;
		if (tab == null)
			return null;

		DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
		RibbonGroup group = base.CreateGroup(xmlNode);
		RibbonGroupCollection groups = tab.Groups;

		// The pasted group is inserted before the group that holds this item within that tab.
		System.ComponentModel.PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(tab).Find("Groups", false);
		if (!this.designer.TryNotifyChanging(tab, pd))
		{
			group.Dispose();
			transaction.Cancel();
			return null;
		}
		groups.Insert(groups.IndexOf(Item.GroupDirect), group);
		this.designer.NotifyChanged(tab, pd);

		group.Load(xmlNode, this.designer.RibbonControl);
		WinUtil.AssignNextTabIndex(group, tab);
		transaction.Commit();
		this.designer.ClearSelection();
		return group;
	}

	/// <summary>
	/// Uses one of two paths. If this item's element accepts the pasted element, the new item is
	/// appended to the active item's Items. Otherwise it is inserted before this item in its
	/// owner's collection. Every failure disposes the new item and returns null.
	/// </summary>
	protected override RibbonItem CreateItem(XmlNode xmlNode)
	{
		RibbonItem newItem = base.CreateItem(xmlNode);
		// Acceptance is tested on Item, while the append goes into ActiveItem's collection.
		if (this.Item.XRibbonElement.CanAcceptDrop(newItem.XRibbonElement))
		{
			// pasted an item into an item that can receive it
			RibbonItem item = this.ActiveItem;
			RibbonItemCollectionBase items = item.GetItems(ItemListType.Items);
			System.ComponentModel.PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(item).Find("Items", false);
			if (items != null && pd != null)
			{
				DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
				if (!this.designer.TryNotifyChanging(item, pd))
				{
					newItem.Dispose();
					transaction.Cancel();
					return null;
				}
				items.Add(newItem);
				this.designer.NotifyChanged(item, pd);
				newItem.Load(xmlNode, this.designer.RibbonControl);
				WinUtil.AssignNextTabIndex(newItem, item);
				this.designer.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(newItem));
				transaction.Commit();
				this.designer.ClearSelection();
				return newItem;
			}
		}
		else
		{
			// pasted an item next to an item that cannot receive the pasted item.
			IRibbonItem parent = ((IRibbonItem)Item).Owner;
			C1StatusBar statusBar = this.designer.RibbonControl as C1StatusBar;
			int index = -1;
			RibbonItemCollectionBase items = parent.GetItems(ItemListType.Items);
			System.ComponentModel.PropertyDescriptor pd;
			if (statusBar == null)
			{
				// Next-to pasting needs either a RibbonItem parent that accepts the new element or
				// a RibbonGroup parent; any other owner rejects the paste without opening a
				// transaction.
				if (parent is RibbonItem)
				{
					if (!((RibbonItem)parent).XRibbonElement.CanAcceptDrop(newItem.XRibbonElement))
					{
						newItem.Dispose();
						return null;
					}
				}
				else if (!(parent is RibbonGroup))
				{
					newItem.Dispose();
					return null;
				}

				pd = System.ComponentModel.TypeDescriptor.GetProperties(parent).Find("Items", false);
				if (items != null && pd != null)
				{
					index = items.IndexOfRef(this.Item);
				}
			}
			else
			{
				// Uses the same left-pane then right-pane lookup as DeleteSelection for status
				// bars.
				index = items.IndexOfRef(this.Item);
				if (index >= 0)	// left pane item
				{
					pd = System.ComponentModel.TypeDescriptor.GetProperties(parent).Find("LeftPaneItems", false);
				}
				else
				{
					items = parent.GetItems(ItemListType.RightPaneItems);
					pd = System.ComponentModel.TypeDescriptor.GetProperties(parent).Find("RightPaneItems", false);
					index = items.IndexOfRef(this.Item);
				}
			}

			if (index >= 0)
			{
				DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
				if (!this.designer.TryNotifyChanging((Component)parent, pd))
				{
					newItem.Dispose();
					transaction.Cancel();
					return null;
				}
				// Inserting at this item's index places the pasted item directly before it.
				items.Insert(index, newItem);
				this.designer.NotifyChanged((Component)parent, pd);
				newItem.Load(xmlNode, this.designer.RibbonControl);
				WinUtil.AssignNextTabIndex(newItem, parent);
				this.designer.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(newItem));
				transaction.Commit();
				this.designer.ClearSelection();
				return newItem;
			}
		}
		// Reached when the target collection, its descriptor or this item's position cannot be
		// found.
		newItem.Dispose();
		return null;
	}

	/// <summary>
	/// Refreshes the add and remove buttons each time the main floatie hides, so their visibility
	/// matches the current QAT state.
	/// </summary>
	protected override void HideMainFloatie()
	{
		base.HideMainFloatie();
		if (this.addToQatButton != null)
			UpdateQatButtons();
		if (this.addToHotItemsButton != null)
			UpdateHotItemsButtons();
	}

	/// <summary>
	/// On a surface other than C1Ribbon both buttons are hidden. Otherwise exactly one of the pair
	/// is visible, depending on whether the active item is already in Qat.Items.
	/// </summary>
	internal virtual void UpdateQatButtons()
	{
		C1Ribbon ribbon = this.designer.DesignSurface as C1Ribbon;
		if (ribbon == null)
		{
			this.addToQatButton.Visible = false;
			this.removeFromQatButton.Visible = false;
			return;
		}
		if (ribbon.Qat.Items.Contains(this.ActiveItem))
		{
			this.addToQatButton.Visible = false;
			this.removeFromQatButton.Visible = true;
			return;
		}
		this.removeFromQatButton.Visible = false;
		this.addToQatButton.Visible = true;
	}

	internal virtual void UpdateHotItemsButtons()
	{
		C1Ribbon ribbon = this.designer.DesignSurface as C1Ribbon;
		if (ribbon == null)
		{
			this.addToHotItemsButton.Visible = false;
			this.removeFromHotItemsButton.Visible = false;
			return;
		}
		// Looks up Item, not ActiveItem, in Qat.MenuItems to choose which of the pair to show.
		if (ribbon.Qat.MenuItems.Contains(this.Item))
		{
			this.addToHotItemsButton.Visible = false;
			this.removeFromHotItemsButton.Visible = true;
			return;
		}
		this.removeFromHotItemsButton.Visible = false;
		this.addToHotItemsButton.Visible = true;
	}

	/// <summary>
	/// Builds the popup: the menu (skipped for items owned by the QAT), an image button when the
	/// element supports images, and a text button except for progress and track bars. The misc
	/// button is always added. The four QAT and hot-item buttons appear only when the item can go
	/// on the QAT, and their visibility is set later by the Update methods.
	/// </summary>
	internal override void CreateFloatie()
	{
		this.floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
		this.floatie.HelpVisibleChanged += new EventHandler(OnHelpVisibleChanged);

		if (!(this.Item.ItemOwner is RibbonQat))
			BuildMenu(this.Item is RibbonControlHost);

		// Image button
		if (this.Item.XRibbonElement.SupportsImageProperty())
		{
			ToolStripButton btnImage = new ToolStripButton();
			btnImage.Image = C1.Win.Ribbon.ImageUtil.FloatieImage;
			// The image button opens ComponentImageForm for the active item.
			btnImage.Click += new EventHandler(btnHelp_Click);
			btnImage.ToolTipText = DesignStrings.MiscStrings.ChangeImage;
			this.floatie.Items.Add(btnImage);
		}

		// Text button
		if (!(this.Item is RibbonProgressBar) && !(this.Item is RibbonTrackBar))
		{
			ToolStripButton btnText = new ToolStripButton();
			btnText.Image = C1.Win.Ribbon.ImageUtil.FloatieText;
			btnText.Click += new EventHandler(btnText_Click);
			btnText.ToolTipText = DesignStrings.MiscStrings.TextSettings;
			this.floatie.Items.Add(btnText);
		}

		// Misc button
		ToolStripButton btnMisc = new ToolStripButton();
		btnMisc.Image = C1.Win.Ribbon.ImageUtil.FloatieMisc;
		btnMisc.Click += new EventHandler(btnMisc_Click); 
		btnMisc.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
		this.floatie.Items.Add(btnMisc);

		if (Item.XRibbonElement.CanBeAddedToQat)
		{
			this.addToQatButton = new ToolStripButton();
			addToQatButton.Image = C1.Win.Ribbon.ImageUtil.AddToQat;
			addToQatButton.Click += new EventHandler(_btnAddToQat_Click); 
			addToQatButton.ToolTipText = DesignStrings.MiscStrings.AddToQuickAccessToolbar;
			this.floatie.Items.Add(this.addToQatButton);
			
			this.removeFromQatButton = new ToolStripButton();
			removeFromQatButton.Image = C1.Win.Ribbon.ImageUtil.RemoveFromQat;
			removeFromQatButton.Click += new EventHandler(_btnAddToQatMidPage_Click); 
			removeFromQatButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromQat;
			this.floatie.Items.Add(this.removeFromQatButton);
			
			addToHotItemsButton = new ToolStripButton();
			addToHotItemsButton.Image = C1.Win.Ribbon.ImageUtil.AddToHotItems;
			addToHotItemsButton.Click += new EventHandler(_btnAddToHot_Click); 
			addToHotItemsButton.ToolTipText = DesignStrings.MiscStrings.AddToHotItemList;
			this.floatie.Items.Add(addToHotItemsButton);

			removeFromHotItemsButton = new ToolStripButton();
			removeFromHotItemsButton.Image = C1.Win.Ribbon.ImageUtil.RemoveFromHotItems;
			removeFromHotItemsButton.Click += new EventHandler(_btnAddToHotMidPage_Click); 
			removeFromHotItemsButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromHot;
			this.floatie.Items.Add(removeFromHotItemsButton);
		}
	}

	void btnHelp_Click(object sender, EventArgs e)
	{
		ComponentImageForm helpForm = new ComponentImageForm(this.ActiveItem);
		this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, helpForm);
	}

	void btnText_Click(object sender, EventArgs e)
	{
		RibbonItem item = this.ActiveItem;
		// Editor-style items (combo, date, numeric, text and time) get TextFloatieForm; every
		// other item gets TextFloatieForm2.
		if ((item is RibbonComboBox) || (item is RibbonDatePicker) || (item is RibbonNumericBox) ||
			(item is RibbonTextBox) || (item is RibbonTimePicker))
		{
			this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new TextFloatieForm(item));
		}
		else
		{
			this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new TextFloatieForm2(item));
		}
	}

	void btnMisc_Click(object sender, EventArgs e)
	{
		RibbonItem item = this.ActiveItem;

		// The checks run in order, so the first matching type picks the form; items matching none
		// fall back to FloatieTarget.
		RibbonRadioButton radio = item as RibbonRadioButton;
		if (radio != null)
			this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new RadioButtonFloatieForm(radio));
		else if (item is RibbonToggleButton)
			this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new ToggleButtonEditorForm((RibbonToggleButton)item));
		else if ((item is RibbonComboBox) || (item is RibbonTextBox))
			this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new ComboEditMiscFloatie(item));
		else if (item is RibbonProgressBar)
			this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new ProgressBarFloatie((RibbonProgressBar)item));
		else if (item is RibbonTrackBar)
			this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new TrackBarEditorForm((RibbonTrackBar)item));
		else
			this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new FloatieTarget(item));
	}

	protected void _btnAddToQat_Click(object sender, EventArgs e)
	{
		C1Ribbon ribbon = this.designer.DesignSurface as C1Ribbon;
		if (ribbon != null)
		{
			// Adds the active item to the QAT inside a transaction without raising change
			// notifications, then swaps the visible button.
			DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToQuickAccessToolbar);
			ribbon.Qat.Items.Add(this.ActiveItem);
			transaction.Commit();
			UpdateQatButtons();
		}
	}

	protected void _btnAddToQatMidPage_Click(object sender, EventArgs e)
	{
		C1Ribbon ribbon = this.designer.DesignSurface as C1Ribbon;
		if (ribbon == null)
			return;
		RibbonQatItemCollection items = ribbon.Qat.Items;
		// The entry found in the QAT is swapped with its replacement in the designer before it is
		// detached, removed and disposed.
		int index = items.IndexOf(this.ActiveItem);
		RibbonItem original = null;
		if (index >= 0)
		{
			DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromQat);
			original = items[index];
			this.designer.SwapWithReplacement(original);
			original.Detach();
			items.RemoveAt(index);
			original.Dispose();
			transaction.Commit();
		}
		// The button refresh is skipped when the removed entry is this designer's own Item, which
		// has just been disposed.
		if ((object)original != this.Item)
			UpdateQatButtons();
	}

	private void _btnAddToHot_Click(object sender, EventArgs e)
	{
		C1Ribbon ribbon = this.designer.DesignSurface as C1Ribbon;
		if (ribbon != null)
		{
			DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToHotItemList);
			// Mirrors the QAT add, but targets the Qat.MenuItems list.
			ribbon.Qat.MenuItems.Add(this.ActiveItem);
			transaction.Commit();
			UpdateHotItemsButtons();
		}
	}

	private void _btnAddToHotMidPage_Click(object sender, EventArgs e)
	{
		C1Ribbon ribbon = this.designer.DesignSurface as C1Ribbon;
		if (ribbon == null)
			return;
		RibbonQatItemCollection items = ribbon.Qat.MenuItems;
		// Removes the entry the same way as the QAT removal but without the replacement swap, and
		// always refreshes the buttons, even when nothing was found.
		int index = items.IndexOf(this.ActiveItem);
		if (index >= 0)
		{
			DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromHot);
			RibbonItem original = items[index];
			original.Detach();
			items.RemoveAt(index);
			original.Dispose();
			transaction.Commit();
		}
		UpdateHotItemsButtons();
	}
}
#endregion
