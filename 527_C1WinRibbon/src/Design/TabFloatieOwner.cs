/*
 * Provides the design-time floatie for a ribbon tab. Copying writes an element marker of "Tab"
 * followed by the tab's own data. A pasted tab is inserted just before this tab in whichever
 * collection owns it, a pasted group is appended to this tab's groups, and pasted items are
 * refused. Delete removes the tab inside a transaction, and the floatie also offers an Add Group
 * entry plus image, text and miscellaneous settings buttons that open floatie forms for the tab.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml;
using C1.Win.Ribbon.Localization;
using C1.Util;
using C1.Framework;
using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{
	internal class TabFloatieOwner: BaseFloatieOwner
	{
		private RibbonTab _tab;

		internal TabFloatieOwner(RibbonTab tab)
		{
			_tab = tab;
		}

		internal override C1.Framework.Element Element
		{
			get { return _tab.XRibbonTab; }
		}

		internal override bool IsCursorInsideElement()
		{
			// The floatie is offered only when the cursor is over the tab, the tab is selected,
			// and the cursor is not over any glyph.
			return _sh.IsCursorInElement(_tab.XRibbonTab) && _sh.IsSelected(_tab) && !_sh.IsCursorInSomeGlyph();
		}

		internal override Point GetFloatiePosition()
		{
			Rectangle rect = _sh.XView.GetBounds(_tab.XRibbonTab);
			return _sh.XView.PointToScreen(new Point(rect.X, rect.Y + rect.Height));
		}

		//------------------- clipboard
		protected override void SaveElement(XmlTextWriter w)
		{
			// The element marker is written before the tab data so the clipboard content can be
			// identified as a tab.
			XmlUtil.Write(w, "element", "Tab", string.Empty);
			_tab.Save(w);
		}

		protected override RibbonTab PasteTab(XmlNode nd)
		{
			// The transaction opens before base.PasteTab creates the tab. On a veto the new tab is
			// disposed and null is returned.
			DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
			RibbonTab newTab = base.PasteTab(nd);
			C1Ribbon rv = (C1Ribbon)_sh.XView;
			Component owner = ((IRibbonItem)_tab).Owner as Component;
			PropertyDescriptor pd = TypeDescriptor.GetProperties(owner)["Tabs"];
			RibbonTabCollection coll;
			// A tab in a contextual tab group belongs to that group's Tabs; any other tab uses the
			// ribbon's Tabs. The descriptor is always the owner's "Tabs" property.
			if(owner is RibbonContextualTabGroup)
				coll = ((RibbonContextualTabGroup)owner).Tabs;
			else
				coll = rv.Tabs;
			if(!_sh.Changing(owner, pd))
			{
				newTab.Dispose();
				tr.Cancel();
				return null;
			}
			// Inserts at this tab's index, so the pasted tab lands right before it. Pasting on B
			// in tabs A, B, C gives A, new, B, C.
			coll.Insert(coll.IndexOf(_tab), newTab);
			_sh.Changed(owner, pd);
			// The tab content is loaded after the insert and Changed, and before the commit; the
			// new tab is selected only after the commit.
			newTab.Load(nd, _sh.RibbonControl);
			
			tr.Commit();
			rv.SelectedTab = newTab;
			_sh.ResetGlyphs();
			return newTab;			
		}

		protected override RibbonGroup PasteGroup(XmlNode nd)
		{
			DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
			RibbonGroup newGroup = base.PasteGroup(nd);
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_tab)["Groups"];
			
			if(!_sh.Changing(_tab, pd))
			{
				newGroup.Dispose();
				tr.Cancel();
				return null;
			}
			// The pasted group is appended after all of the tab's existing groups.
			_tab.Groups.Add(newGroup);
			_sh.Changed(_tab, pd);
			newGroup.Load(nd, _sh.RibbonControl);
			
			tr.Commit();_sh.ResetGlyphs();
			return newGroup;			
		}

		/// <summary>
		/// Items cannot be pasted onto a tab directly, so this always returns null.
		/// </summary>
		protected override RibbonItem PasteItem(XmlNode nd)
		{
			return null;
		}
		
		protected override void DeleteElement()
		{
			// The selection is cleared before the tab is removed, so no selected component refers
			// to it.
			_sh.SelectionService.SetSelectedComponents(new IComponent[0], SelectionTypes.Replace);
			C1Ribbon rv = (C1Ribbon)_sh.XView;
			rv.SelectFirstVisibleTab(_tab);
			Component owner = ((IRibbonItem)_tab).Owner as Component;

			PropertyDescriptor pd = TypeDescriptor.GetProperties(owner)["Tabs"];
			RibbonTabCollection coll;
			if(owner is RibbonContextualTabGroup)
				coll = ((RibbonContextualTabGroup)owner).Tabs;
			else
				coll = rv.Tabs;
			DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Delete);

			// On a veto the method returns before ResetGlyphs, so glyphs are not rebuilt.
			if(!_sh.Changing(owner, pd))
			{
				tr.Cancel();
				return;
			}

			// Any exception during removal or disposal cancels the transaction; glyphs are rebuilt
			// in both outcomes.
			try
			{
				coll.Remove(_tab);
				_sh.Changed(owner, pd);
				_sh.SmartClear(_tab);
				_tab.Dispose();
				tr.Commit();
			}catch
			{
				tr.Cancel();
			}
			_sh.ResetGlyphs();
		}

		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;
			AddClipboardCommands(false);
			ToolStripMenuItem ag = new ToolStripMenuItem();
			ag.Image = ImageUtil.RibbonGroup;
			ag.Click += addGroupMenuItem_Click;
			ag.Text = DesignStrings.MiscStrings.AddGroup;
			// Inserting at positions 0 and 1 puts Add Group and a separator above the entries
			// already in the drop-down.
			_actionsButton.DropDown.Items.Insert(0, ag);
			_actionsButton.DropDown.Items.Insert(1, new ToolStripSeparator());
			//---------------- change image button
			ToolStripButton ibutton = new ToolStripButton();
			ibutton.Image = ImageUtil.FloatieImage;
			ibutton.Click += OnImageButtonClick;
			ibutton.ToolTipText = DesignStrings.MiscStrings.ChangeImage;
			_floatie.Items.Add(ibutton);
			//-------------- text button
			ToolStripButton tbutton = new ToolStripButton();
			tbutton.Image = ImageUtil.FloatieText;
			tbutton.Click += OnTextButtonClick;
			tbutton.ToolTipText = DesignStrings.MiscStrings.TextSettings;
			_floatie.Items.Add(tbutton);
			//-------------- misc settings
			ToolStripButton mibutton = new ToolStripButton();
			mibutton.Image = ImageUtil.FloatieMisc;
			mibutton.Click += OnMiscButtonClick;
			mibutton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(mibutton);
		}

		/// <summary>
		/// Closes any open floatie form. Paste is enabled only while the clipboard holds data in
		/// this control's format.
		/// </summary>
		protected override void ActionDropDownOpening()
		{
			_sh.RibbonDesigner.CloseFloatieForm();
			_paste.Enabled = false;
			if(Clipboard.ContainsData(C1RibbonFormat))
				_paste.Enabled = true;
			_sh.RibbonDesigner.DropDownVisible = true;
		}

		private void addGroupMenuItem_Click(object sender, EventArgs e)
		{
			C1Ribbon rv = (C1Ribbon)_sh.XView;
			// The tab is made the selected tab and then read back. If the selection did not take,
			// the method returns without adding.
			rv.SelectedTab = _tab;
			RibbonTab selectedTab = rv.SelectedTab;
			if(selectedTab == null)
				return;
			PropertyDescriptor pd = TypeDescriptor.GetProperties(selectedTab)["Groups"];
			DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddGroup);
			
			if(!_sh.Changing(selectedTab, pd))
			{
				tr.Cancel();
				return;
			}
			RibbonGroup newGroup = new RibbonGroup();
			// Unlike the status bar items, a new group is initialized before being added and takes
			// no collection.
			newGroup.InitializeNew();
			selectedTab.Groups.Add(newGroup);
			_sh.Changed(selectedTab, pd);
			tr.Commit();
			// The ribbon state is updated after the commit, and only then are the glyphs rebuilt.
			rv.UpdateState(false, true);
			_sh.ResetGlyphs();
		}
		
		private void LoadTabTemplate(object sender, EventArgs e)
		{
		}

		private void SaveTabTemplate(object sender, EventArgs e)
		{
		}

		private void OnImageButtonClick(object sender, EventArgs e)
		{
			// Each settings button opens its form for this tab, anchored to the floatie button
			// that was clicked.
			BaseFloatieForm form = new IconSetFloatieForm(_tab);
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, form);
		}

		private void OnTextButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TabGroupTextFloatieForm(_tab));
		}

		private void OnMiscButtonClick(object sender, System.EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_tab));
		}
	}
}
