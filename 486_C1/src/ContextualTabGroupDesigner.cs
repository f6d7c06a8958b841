/*
 * Provides the design-time floating toolbar for a ribbon's contextual tab group. It appears while
 * the cursor is over the group's header element and no glyph is under the cursor, and it is placed
 * just below that header. Copy writes the group as XML after an element marker. Pasting a group
 * inserts it before this one, pasting a tab appends it to this group, and pasting an item is
 * refused. Each edit runs in a designer transaction, with change notifications raised around the
 * collection change, and is cancelled if the changing notification is refused.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

internal class ContextualTabGroupDesigner : RibbonFloatieBase
{
	private RibbonContextualTabGroup _component;
	
	internal ContextualTabGroupDesigner(RibbonContextualTabGroup component)
	{
		_component = component;
	}
	
	internal override Element RibbonElement
	{
		get { return _component.XTabGroup; }
	}

	internal override bool CanShowFloatie()
	{
		// All three checks must pass: the cursor is over this group's element, the designer
		// contains the component, and no glyph under the cursor competes for the click.
		return designer.IsCursorOverElement(_component.XTabGroup)
			&& designer.ContainsOriginalItem(_component)
			&& !designer.IsCursorOverAnyGlyph();
	}
	
	internal override Point GetFloatieLocation()
	{
		// Anchors the floatie at the bottom-left of the group's bounds in screen coordinates;
		// bounds (10, 0, 80, 20) give surface point (10, 20) before conversion.
		Rectangle elementRc = designer.DesignSurface.GetBounds(_component.XTabGroup);
		return designer.DesignSurface.PointToScreen(new Point(elementRc.X, elementRc.Y + elementRc.Height));
	}
	
	protected override void WriteClipboardContent(XmlTextWriter xmlWriter)
	{
		// The element marker is written first, then the group saves its own XML.
		XmlUtil.Write(xmlWriter, "element", "TabGroup", string.Empty);
		_component.Save(xmlWriter);
	}
	
	protected override RibbonContextualTabGroup CreateContextualTabGroup(XmlNode element)
	{
		// Opened before the insert and the load so both end up in one transaction.
		DesignerTransaction tx = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
		
		RibbonContextualTabGroup htg = base.CreateContextualTabGroup(element);
		C1Ribbon ribbon = (C1Ribbon)this.designer.DesignSurface;
		RibbonContextualTabGroupCollection col = ribbon.ContextualTabGroups;
		// If the change is refused, the new group is disposed, the transaction is cancelled, and
		// null is returned so nothing counts as pasted.
		if (!designer.TryNotifyPropertyChanging("ContextualTabGroups")) { htg.Dispose(); tx.Cancel(); return null; }
		// Inserting at this group's index places the pasted group just before it.
		col.Insert(col.IndexOf(_component), htg);
		designer.NotifyPropertyChanged("ContextualTabGroups");
		
		// Content is loaded after insertion but before the commit, so it stays within the same
		// transaction.
		htg.Load(element, designer.RibbonControl);
		tx.Commit();
		
		// Only when the pasted group has tabs is its first tab selected; otherwise the selection
		// is left as it was.
		if (htg.Tabs.Count > 0)
		{
			ribbon.SelectedTab = htg.Tabs[0];
		}
		
		designer.ClearSelection();
		return htg;
	}
	
	protected override RibbonTab CreateTab(XmlNode element)
	{
		DesignerTransaction tx = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
		RibbonTab tab = base.CreateTab(element);
		PropertyDescriptor pd = TypeDescriptor.GetProperties(_component)["Tabs"];
		// A refusal disposes the new tab and cancels the transaction, the same way as the group
		// paste.
		if (!designer.TryNotifyChanging(_component, pd)) { tab.Dispose(); tx.Cancel(); return null; }
		_component.Tabs.Add(tab);
			
		designer.NotifyChanged(_component, pd);
		
		tab.Load(element, designer.RibbonControl);
		WinUtil.AssignNextTabIndex(tab, this._component);
		tx.Commit();
		
		((C1Ribbon)designer.DesignSurface).SelectedTab = tab;
		
		designer.ClearSelection();
		return tab;
	}
	
	protected override RibbonItem CreateItem(XmlNode element)
	{
		// Items cannot be pasted onto a tab group; null means nothing was created.
		return null;
	}
	
	protected override void DeleteSelection()
	{
		// Selection is emptied before removal so no component that is about to be disposed stays
		// selected.
		designer.SelectionService.SetSelectedComponents(new IComponent[0], SelectionTypes.Replace);
		
		C1Ribbon ribbon = (C1Ribbon)this.designer.DesignSurface;
		// Captured before removal because afterwards the tab's owner can no longer be compared
		// against this group.
		RibbonTab selection = ribbon.SelectedTab;
		
		DesignerTransaction tx = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Delete);
		
		if (!designer.TryNotifyPropertyChanging("ContextualTabGroups")) { tx.Cancel(); return; }
		try
		{
			ribbon.ContextualTabGroups.Remove(_component);
			// When the selected tab belongs to the removed group, another visible tab is selected
			// in its place.
			if (selection != null && ((IRibbonItem)selection).Owner == _component)
			{
				ribbon.SelectFirstVisibleTab(null);
			}
			designer.NotifyPropertyChanged("ContextualTabGroups");
			
			designer.ClearContextualTabs(_component);
			// Disposal happens inside the transaction, after the ribbon has been told the
			// collection changed.
			_component.Dispose();
			
			tx.Commit();
		}
		catch
		{
			// Any exception rolls back the whole delete; the selection is still cleared
			// afterwards.
			tx.Cancel();
		}
		
		designer.ClearSelection();
	}
	
	internal override void CreateFloatie()
	{
		floatie = new PopupFloatie(this);
		floatie.HelpVisibleChanged += new EventHandler(this.OnHelpVisibleChanged);
		BuildMenu(false);
		
		ToolStripMenuItem tsmiAddTab = new ToolStripMenuItem();
		tsmiAddTab.Image = ImageUtil.RibbonTab;
		// Appends a new tab to this group with one new group inside it, then selects that tab.
		tsmiAddTab.Click += delegate
		{
			C1Ribbon ribbon = (C1Ribbon)this.designer.DesignSurface;
			
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_component)["Tabs"];
			
			DesignerTransaction tx = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddTab);
			
			if (!designer.TryNotifyChanging(_component, pd)) { tx.Cancel(); return; }
			RibbonTab tab = new RibbonTab();
			tab.InitializeNew();
			_component.Tabs.Add(tab);
			
			designer.NotifyChanged(_component, pd);
			
			RibbonGroup group = new RibbonGroup();
			group.InitializeNew();
			
			pd = TypeDescriptor.GetProperties(tab)["Groups"];
			// The result is ignored here: once the tab has been added, the group is added whether
			// or not this notification is accepted.
			designer.TryNotifyChanging(tab, pd);
			tab.Groups.Add(group);
			
			designer.NotifyChanged(tab, pd);
			
			tx.Commit();
			
			ribbon.UpdateState(false, true);
			ribbon.SelectedTab = tab;
			designer.ClearSelection();
		};
		tsmiAddTab.Text = DesignStrings.MiscStrings.AddTab;
		// Placed first in the actions menu, followed by a separator at index 1.
		actionsButton.DropDown.Items.Insert(0, tsmiAddTab);
		
		ToolStripSeparator tss0 = new ToolStripSeparator();
		actionsButton.DropDown.Items.Insert(1, tss0);
		
		ToolStripButton btnText = new ToolStripButton();
		btnText.Image = ImageUtil.FloatieText;
		btnText.Click += delegate(object sender, EventArgs e)
		{
			designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, new TabGroupTextFloatieForm(_component));
		};
		btnText.ToolTipText = DesignStrings.MiscStrings.TextSettings;
		floatie.Items.Add(btnText);
		
		ToolStripButton btnColor = new ToolStripButton();
		btnColor.Image = ImageUtil.FloatieColor;
		btnColor.Click += delegate(object sender, EventArgs e)
		{
			designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, new ColorsFloatieForm(_component));
		};
		btnColor.ToolTipText = DesignStrings.MiscStrings.ContextualColor;
		floatie.Items.Add(btnColor);
	}
	
	protected override void OpenActionsDropDown()
	{
		designer.DesignerClient.CloseFloatieForm();
		
		pasteItem.Enabled = false;
		// Paste is enabled only when the clipboard holds data in the ribbon floatie format.
		if (Clipboard.ContainsData(RibbonFloatieBase.ClipboardFormat)) { pasteItem.Enabled = true; }
		
		designer.DesignerClient.DropDownVisible = true;
	}
}
