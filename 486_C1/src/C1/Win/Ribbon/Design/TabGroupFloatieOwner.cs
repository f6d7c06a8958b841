/*
 * Provides the design-time floatie for a contextual tab group on the ribbon. The popup is placed
 * just below the group's header. The group counts as under the cursor only when it is selected and
 * no glyph is under the cursor. The floatie offers clipboard commands, an Add Tab action, and text
 * and color buttons that open editing forms. Paste, delete and add-tab each run inside a designer
 * transaction and report the change before touching a collection. If that report is refused, the
 * transaction is cancelled. Afterwards the glyphs are reset. Pasting a single item onto the group
 * is declined.
 */
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Design;
using C1.Win.Ribbon.Localization;
using C1.Util.Design.Floaties;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using MiscStrings = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings;

namespace C1.Win.Ribbon.Design
{
    internal class TabGroupFloatieOwner : BaseFloatieOwner
    {
        private RibbonContextualTabGroup _tabGroup;
        internal TabGroupFloatieOwner(RibbonContextualTabGroup tabGroup)
        {
            _tabGroup = tabGroup;
        }

        internal override Element Element { get { return _tabGroup.XTabGroup; } }

        internal override bool IsCursorInsideElement()
        {
            // A glyph under the cursor takes precedence over the group: the group only counts when
            // the cursor is over its element, it is selected, and no glyph is hit.
            return _sh.IsCursorInElement(_tabGroup.XTabGroup) && _sh.IsSelected(_tabGroup) &&
                !_sh.IsCursorInSomeGlyph();
        }

        internal override Point GetFloatiePosition()
        {
            var rc = _sh.XView.GetBounds(_tabGroup.XTabGroup);
            // Anchors the popup at the bottom-left corner of the group's bounds. For bounds (10,
            // 0, 80, 20) the client point is (10, 20), which is then converted to screen
            // coordinates.
            return _sh.XView.PointToScreen(new Point(rc.X, rc.Y + rc.Height));
        }

        protected override void SaveElement(XmlTextWriter w)
        {
            XmlUtil.Write(w, "element", "TabGroup", string.Empty);
            _tabGroup.Save(w);
        }

        protected override RibbonContextualTabGroup PasteTabGroup(XmlNode nd)
        {
            var dt = _sh.DesignerHost.CreateTransaction(MiscStrings.Paste);
            // The base call creates the group before the change check, so a refused change must
            // dispose it and cancel the transaction to leave nothing half-added.
            RibbonContextualTabGroup g = base.PasteTabGroup(nd);
            C1Ribbon r = (C1Ribbon)_sh.XView;
            RibbonContextualTabGroupCollection c = r.ContextualTabGroups;
            if (!_sh.ControlChanging("ContextualTabGroups"))
            {
                g.Dispose();
                dt.Cancel();
                return null;
            }
            // The pasted group goes just before this one. If this group sits at index 2, the new
            // group takes index 2 and this one moves to 3.
            c.Insert(c.IndexOf(_tabGroup), g);
            _sh.ControlChanged("ContextualTabGroups");
            // Content is loaded only after the group is in the collection and the change has been
            // reported.
            g.Load(nd, _sh.RibbonControl);
            dt.Commit();
            // An empty pasted group has no tab to select, so the selection is left unchanged.
            if (g.Tabs.Count > 0)
            {
                r.SelectedTab = g.Tabs[0];
            }
            _sh.ResetGlyphs();
            return g;
        }

        protected override RibbonTab PasteTab(XmlNode nd)
        {
            var dt = _sh.DesignerHost.CreateTransaction(MiscStrings.Paste);
            RibbonTab t = base.PasteTab(nd);
            PropertyDescriptor pd = TypeDescriptor.GetProperties(_tabGroup)["Tabs"];
            if (!_sh.Changing(_tabGroup, pd))
            {
                t.Dispose();
                dt.Cancel();
                return null;
            }
            // The pasted tab is appended to the end of this group's tabs and then becomes the
            // ribbon's selected tab.
            _tabGroup.Tabs.Add(t);
            _sh.Changed(_tabGroup, pd);
            t.Load(nd, _sh.RibbonControl);
            dt.Commit();
            ((C1Ribbon)_sh.XView).SelectedTab = t;
            _sh.ResetGlyphs();
            return t;
        }

        protected override RibbonItem PasteItem(XmlNode nd)
        {
            // Single items cannot be pasted onto a tab group; null is returned, as on the refused
            // paths above.
            return null;
        }

        protected override void DeleteElement()
        {
            _sh.SelectionService.SetSelectedComponents(new IComponent[0], SelectionTypes.Replace);
            var r = (C1Ribbon)_sh.XView;
            // The selected tab is captured before removal so the code can check whether it
            // belonged to the group being deleted.
            RibbonTab t = r.SelectedTab;
            var dt = _sh.DesignerHost.CreateTransaction(MiscStrings.Delete);
            if (!_sh.ControlChanging("ContextualTabGroups"))
            {
                dt.Cancel();
                return;
            }
            try
            {
                r.ContextualTabGroups.Remove(_tabGroup);
                // The reference comparison checks whether this group owned the selected tab. If
                // so, selection moves to the first visible tab, because the old tab leaves with
                // the group.
                if (t != null && (object)((IRibbonItem)t).Owner == (object)_tabGroup)
                {
                    r.SelectFirstVisibleTab(null);
                }
                _sh.ControlChanged("ContextualTabGroups");
                _sh.SmartClear(_tabGroup);
                _tabGroup.Dispose();
                dt.Commit();
            }
            catch
            {
                // Any exception during removal or disposal cancels the transaction rather than
                // propagating. Glyphs are reset on both paths.
                dt.Cancel();
            }
            _sh.ResetGlyphs();
        }

        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;
            AddClipboardCommands(false);
            ToolStripMenuItem m = new ToolStripMenuItem();
            m.Image = ImageUtil.RibbonTab;
            m.Click += addTabMenuItem_Click;
            m.Text = MiscStrings.AddTab;
            // Add Tab and its separator are inserted at positions 0 and 1, so they appear above
            // everything already in the drop-down.
            _actionsButton.DropDown.Items.Insert(0, m);
            _actionsButton.DropDown.Items.Insert(1, new ToolStripSeparator());
            ToolStripButton btn = new ToolStripButton();
            btn.Image = ImageUtil.FloatieText;
            btn.Click += OnTextButtonClick;
            btn.ToolTipText = MiscStrings.TextSettings;
            _floatie.Items.Add(btn);
            btn = new ToolStripButton();
            btn.Image = ImageUtil.FloatieColor;
            btn.Click += OnColorButtonClick;
            btn.ToolTipText = MiscStrings.ContextualColor;
            _floatie.Items.Add(btn);
        }

        protected override void ActionDropDownOpening()
        {
            _sh.RibbonDesigner.CloseFloatieForm();
            // Paste is re-evaluated each time the menu opens and is enabled only when the
            // clipboard holds ribbon-format data.
            _paste.Enabled = false;
            if (Clipboard.ContainsData(C1RibbonFormat))
            {
                _paste.Enabled = true;
            }
            _sh.RibbonDesigner.DropDownVisible = true;
        }

        private void addTabMenuItem_Click(object sender, EventArgs e)
        {
            var r = (C1Ribbon)_sh.XView;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(_tabGroup)["Tabs"];
            var dt = _sh.DesignerHost.CreateTransaction(MiscStrings.AddTab);
            if (!_sh.Changing(_tabGroup, pd))
            {
                dt.Cancel();
                return;
            }
            // The new tab receives one initialized group so it does not start empty. Both
            // additions are committed together in one transaction.
            RibbonTab t = new RibbonTab();
            t.InitializeNew();
            _tabGroup.Tabs.Add(t);
            _sh.Changed(_tabGroup, pd);
            RibbonGroup gr = new RibbonGroup();
            gr.InitializeNew();
            pd = TypeDescriptor.GetProperties(t)["Groups"];
            _sh.Changing(t, pd);
            t.Groups.Add(gr);
            _sh.Changed(t, pd);
            dt.Commit();
            r.UpdateState(false, true);
            r.SelectedTab = t;
            _sh.ResetGlyphs();
        }

        private void OnTextButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, 
                new TabGroupTextFloatieForm(_tabGroup));
        }

        private void OnColorButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new ColorsFloatieForm(_tabGroup));
        }

    }
}
