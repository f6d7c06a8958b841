/*
 * Runs the design-time floating toolbar (floatie) for a ribbon contextual tab group. It decides
 * when the cursor counts as being over the group and places the popup under it. It builds the
 * popup's Add Tab, text and color commands, and handles copy, paste and delete of the group or of
 * tabs into it. Each edit is wrapped in a designer transaction. A change notification is raised
 * before the collection edit and a changed notification after it, and the transaction is cancelled
 * if the changing call returns false. After an edit, glyphs are reset so the design surface
 * matches the new layout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Design.Floaties;
using C1.Util;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design;
using System.Resources;
using C1.Util.Design;
using C1.Util.Licensing;
using System.Xml;
using System.Drawing.Design;
using C1.Framework;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon.Design
{
    internal class TabGroupFloatieOwner : BaseFloatieOwner
    {
        #region ** Fields

        /// <summary>
        /// The tab group this owner edits. It is set once by the constructor and read by every
        /// override.
        /// </summary>
        private RibbonContextualTabGroup _tabGroup;

        #endregion

        #region ** constructor & initializer

        internal TabGroupFloatieOwner(RibbonContextualTabGroup tabGroup)
        {
            _tabGroup = tabGroup;
        }

        #endregion

        #region ** internals

        internal override Framework.Element Element
        {
            get
            {
                // Hands the base class the group's underlying framework element rather than the
                // group component itself.
                return _tabGroup.XTabGroup;
            }
        }

        internal override bool IsCursorInsideElement()
        {
            // All three must hold: the cursor is over the group's element, the group is selected,
            // and the cursor is not over any glyph, so a glyph under the cursor wins over the
            // group.
            return _sh.IsCursorInElement(_tabGroup.XTabGroup) && _sh.IsSelected(_tabGroup) && !_sh.IsCursorInSomeGlyph();
        }

        internal override Point GetFloatiePosition()
        {
            // The bounds are in ribbon client coordinates. The popup point is the bottom-left
            // corner, e.g. bounds (100, 5, 80, 20) give client point (100, 25) before the
            // conversion to screen coordinates.
            Rectangle r = _sh.XView.GetBounds(_tabGroup.XTabGroup);
            return _sh.XView.PointToScreen(new Point(r.X, r.Y + r.Height));
        }

        #region ** copy & paste

        protected override void SaveElement(XmlTextWriter w)
        {
            // A marker element naming the kind "TabGroup" is written ahead of the group's own
            // serialized data.
            XmlUtil.Write(w, "element", "TabGroup", string.Empty);
            _tabGroup.Save(w);
        }

        protected override RibbonContextualTabGroup PasteTabGroup(XmlNode nd)
        {
            // The transaction is opened before anything changes, so the insert, notifications and
            // load form one undoable step.
            DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
            RibbonContextualTabGroup newTabGroup = base.PasteTabGroup(nd);
            C1Ribbon ribbon = (C1Ribbon)_sh.XView;
            RibbonTabGroupCollection col = ribbon.ContextualTabGroups;
            // If the change is refused, the new group is disposed and the transaction cancelled.
            // Null is returned with the collection untouched.
            if (!_sh.ControlChanging("ContextualTabGroups"))
            {
                newTabGroup.Dispose();
                tr.Cancel();
                return null;
            }
            // The new group goes in at this group's index, so it lands in front of it. For
            // example, if this group is at index 2, the new one takes 2 and this one moves to 3.
            col.Insert(col.IndexOf(_tabGroup), newTabGroup);
            _sh.ControlChanged("ContextualTabGroups");
            // The group's content is loaded from the node only after it is in the collection and
            // the change has been reported.
            newTabGroup.Load(nd, _sh.RibbonControl);
            tr.Commit();
            // An empty pasted group leaves the current tab selection unchanged.
            if (newTabGroup.Tabs.Count > 0)
            {
                ribbon.SelectedTab = newTabGroup.Tabs[0];
            }
            _sh.ResetGlyphs();
            return newTabGroup;
        }

        protected override RibbonTab PasteTab(XmlNode nd)
        {
            DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);
            RibbonTab newTab = base.PasteTab(nd);
            C1Ribbon ribbon = (C1Ribbon)_sh.XView;
            // This descriptor for the group's Tabs property is what the change notifications are
            // raised against.
            PropertyDescriptor pdesc = TypeDescriptor.GetProperties(_tabGroup)["Tabs"];
            if (!_sh.Changing(_tabGroup, pdesc))
            {
                newTab.Dispose();
                tr.Cancel();
                return null;
            }
            // Pasted tabs are appended to the end of this group's tabs, unlike pasted groups,
            // which are inserted before this one.
            _tabGroup.Tabs.Add(newTab);
            _sh.Changed(_tabGroup, pdesc);
            newTab.Load(nd, _sh.RibbonControl);
            tr.Commit();
            ribbon.SelectedTab = newTab;
            _sh.ResetGlyphs();
            return newTab;
        }

        protected override RibbonItem PasteItem(XmlNode nd)
        {
            // Items cannot be pasted directly onto a tab group, so nothing is created.
            return null;
        }

        #endregion // copy & paste

        protected override void DeleteElement()
        {
            // The designer selection is emptied before the group is removed.
            _sh.SelectionService.SetSelectedComponents(new IComponent[0], SelectionTypes.Replace);
            C1Ribbon ribbon = (C1Ribbon)_sh.XView;
            // The selected tab is captured before removal so it can be checked against the removed
            // group afterwards.
            RibbonTab selectedTab = ribbon.SelectedTab;
            DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Delete);
            if (!_sh.ControlChanging("ContextualTabGroups"))
            {
                tr.Cancel();
                return;
            }
            try
            {
                ribbon.ContextualTabGroups.Remove(_tabGroup);
                // The owner is compared by reference. If the selected tab belonged to the removed
                // group, the first visible tab is selected instead.
                if (selectedTab != null && (object)((IRibbonItem)selectedTab).Owner == (object)_tabGroup)
                    ribbon.SelectFirstVisibleTab(null);
                _sh.ControlChanged("ContextualTabGroups");

                // Clearing and disposing come after the changed notification and before the
                // commit.
                _sh.SmartClear(_tabGroup);
                _tabGroup.Dispose();
                tr.Commit();
            }
            catch
            {
                // Any exception cancels the whole transaction. Glyphs are still reset below in
                // either case.
                tr.Cancel();
            }
            _sh.ResetGlyphs();
        }

        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);
            // The clipboard commands are set up before the custom entries are added.
            AddClipboardCommands(false);
            ToolStripMenuItem tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonTab;
            tsmi.Click += new EventHandler(addTabMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddTab;
            // Add Tab and its separator are inserted at positions 0 and 1, so they sit above
            // whatever the dropdown already holds.
            _actionsButton.DropDown.Items.Insert(0, tsmi);
            _actionsButton.DropDown.Items.Insert(1, new ToolStripSeparator());
            
            ToolStripButton buttonText = new ToolStripButton();
            buttonText.Image = ImageUtil.FloatieText;
            buttonText.Click += new EventHandler(OnTextButtonClick);
            buttonText.ToolTipText = DesignStrings.MiscStrings.TextSettings;
            _floatie.Items.Add(buttonText);

            ToolStripButton buttonColor = new ToolStripButton();
            buttonColor.Image = ImageUtil.FloatieColor;
            buttonColor.Click += new EventHandler(OnColorButtonClick);
            buttonColor.ToolTipText = DesignStrings.MiscStrings.ContextualColor;
            _floatie.Items.Add(buttonColor);
        }

        protected override void ActionDropDownOpening()
        {
            // Any open floatie form is closed before the actions dropdown shows.
            _sh.RibbonDesigner.CloseFloatieForm();
            _paste.Enabled = false;
            // Paste is enabled only when the clipboard holds data in the ribbon's clipboard
            // format; otherwise it stays disabled.
            if (Clipboard.ContainsData(C1RibbonFormat))
            {
                _paste.Enabled = true;
            }
            _sh.RibbonDesigner.DropDownVisible = true;
        }

        #endregion

        #region ** event handlers

        /// <summary>
        /// Creates a new tab in this group, already holding one new ribbon group, all in a single
        /// transaction.
        /// </summary>
        private void addTabMenuItem_Click(object sender, EventArgs e)
        {
            C1Ribbon ribbon = (C1Ribbon)_sh.XView;
            PropertyDescriptor pdesc = TypeDescriptor.GetProperties(_tabGroup)["Tabs"];
            DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddTab);
            if (!_sh.Changing(_tabGroup, pdesc))
            {
                tr.Cancel();
                return;
            }
            RibbonTab newTab = new RibbonTab();
            newTab.InitializeNew();
            _tabGroup.Tabs.Add(newTab);
            _sh.Changed(_tabGroup, pdesc);
            RibbonGroup newGroup = new RibbonGroup();
            newGroup.InitializeNew();
            pdesc = TypeDescriptor.GetProperties(newTab)["Groups"];
            // Unlike the Tabs change above, the result of this changing call is not checked, so
            // the group is always added to the new tab.
            _sh.Changing(newTab, pdesc);
            newTab.Groups.Add(newGroup);
            _sh.Changed(newTab, pdesc);
            tr.Commit();
            // The ribbon state is updated before the new tab is selected and glyphs are rebuilt.
            ribbon.UpdateState(false, true);
            ribbon.SelectedTab = newTab;
            _sh.ResetGlyphs();
        }

        private void OnTextButtonClick(object sender, EventArgs e)
        {
            // Opens the text settings form for this group, anchored to the clicked toolbar item.
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TabGroupTextFloatieForm(_tabGroup));
        }

        private void OnColorButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new ColorsFloatieForm(_tabGroup));
        }

        #endregion
    }
}
