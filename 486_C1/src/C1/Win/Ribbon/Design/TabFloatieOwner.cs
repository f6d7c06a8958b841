/*
 * Provides the design-time floatie for a ribbon tab. Toolbar buttons open image, text and
 * miscellaneous property forms, and the actions drop-down holds clipboard commands plus an
 * add-group entry. A pasted tab is inserted just before this tab in its owning collection, which
 * is either a contextual tab group or the ribbon. A pasted group is appended to this tab, and
 * pasted items are rejected. Every mutation runs inside a designer transaction bracketed by
 * Changing/Changed on the owning component, and glyphs are reset afterwards.
 */
using C1.Util.Design.Floaties;
using C1.Win.Ribbon.Localization.DesignStrings;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.Ribbon.Design
{
    internal class TabFloatieOwner : BaseFloatieOwner
    {
        private RibbonTab _tab;

        internal TabFloatieOwner(RibbonTab tab)
        {
            _tab = tab;
        }

        /// <summary>
        /// The floatie is attached to the tab's underlying XRibbonTab element.
        /// </summary>
        internal override C1.Framework.Element Element => ((RibbonTab)_tab).XRibbonTab;

        /// <summary>
        /// Active only while the cursor is over the selected tab and not over any glyph, so a
        /// glyph's own floatie wins when both overlap.
        /// </summary>
        internal override bool IsCursorInsideElement()
        {
            return
                _sh.IsCursorInElement(_tab.XRibbonTab) &&
                _sh.IsSelected(_tab) &&
                !_sh.IsCursorInSomeGlyph();
        }

        /// <summary>
        /// Places the popup just below the tab's bounds, converted to screen coordinates.
        /// </summary>
        internal override Point GetFloatiePosition()
        {
            Rectangle rc = _sh.XView.GetBounds(_tab.XRibbonTab);
            return ((Control)_sh.XView).PointToScreen(new Point(rc.X, rc.Y + rc.Height));
        }

        /// <summary>
        /// Writes an "element" entry with the value "Tab" ahead of the tab's own XML, tagging the
        /// clipboard content as a tab.
        /// </summary>
        protected override void SaveElement(XmlTextWriter w)
        {
            C1.Framework.XmlUtil.Write(w, "element", "Tab", string.Empty);
            _tab.Save(w);
        }

        /// <summary>
        /// The tab from base.PasteTab is inserted at this tab's index, which puts it immediately
        /// before this tab. Load runs after the insert and the Changed call, so the tab is already
        /// in the collection when its content is read.
        /// </summary>
        protected override RibbonTab PasteTab(XmlNode nd)
        {
            DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(MiscStrings.Paste);
            RibbonTab tab = base.PasteTab(nd);
            // XView is cast through object because its static type has no direct conversion to
            // C1Ribbon.
            C1Ribbon ribbon = (C1Ribbon)(object)_sh.XView;
            var owner = ((IRibbonItem)_tab).Owner as Component;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(owner).Find("Tabs", false);
            RibbonTabCollection ts;
            // A tab owned by a contextual tab group is pasted into that group's Tabs; any other
            // owner uses the ribbon's Tabs, while pd always comes from the owner's Tabs property.
            if (owner is RibbonContextualTabGroup)
            {
                ts = ((RibbonContextualTabGroup)owner).Tabs;
            }
            else
            {
                ts = ribbon.Tabs;
            }
            // On refusal the new tab is disposed, the transaction cancelled and null returned.
            if (!_sh.Changing(owner, pd))
            {
                tab.Dispose();
                transaction.Cancel();
                return null;
            }
            ts.Insert(ts.IndexOf(_tab), tab);
            _sh.Changed(owner, pd);
            tab.Load(nd, _sh.RibbonControl);
            transaction.Commit();
            // The pasted tab becomes the selected tab only after commit.
            ribbon.SelectedTab = tab;
            _sh.ResetGlyphs();
            return tab;
        }

        /// <summary>
        /// A pasted group is appended at the end of this tab's Groups and is loaded after Changed,
        /// following the same order as PasteTab.
        /// </summary>
        protected override RibbonGroup PasteGroup(XmlNode nd)
        {
            DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(MiscStrings.Paste);
            RibbonGroup group = base.PasteGroup(nd);
            PropertyDescriptor pd = TypeDescriptor.GetProperties(_tab).Find("Groups", false);
            if (!_sh.Changing(_tab, pd))
            {
                group.Dispose();
                transaction.Cancel();
                return null;
            }
            _tab.Groups.Add(group);
            _sh.Changed(_tab, pd);
            group.Load(nd, _sh.RibbonControl);
            transaction.Commit();
            _sh.ResetGlyphs();
            return group;
        }

        /// <summary>
        /// Returns null: items cannot be pasted directly onto a tab.
        /// </summary>
        protected override RibbonItem PasteItem(XmlNode nd)
        {
            return null;
        }

        /// <summary>
        /// Clears the selection and calls SelectFirstVisibleTab before removing the tab. Both steps
        /// run before the transaction opens, so they are not part of it.
        /// </summary>
        protected override void DeleteElement()
        {
            _sh.SelectionService.SetSelectedComponents(new IComponent[] { }, SelectionTypes.Replace);
            C1Ribbon ribbon = (C1Ribbon)(object)_sh.XView;
            ribbon.SelectFirstVisibleTab(_tab);
            var owner = ((IRibbonItem)_tab).Owner as Component;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(owner).Find("Tabs", false);
            RibbonTabCollection ts;
            if (owner is RibbonContextualTabGroup)
            {
                ts = ((RibbonContextualTabGroup)owner).Tabs;
            } else
            {
                ts = ribbon.Tabs;
            }
            DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(MiscStrings.Delete);
            // A refused change returns before ResetGlyphs, leaving glyphs as they were.
            if (!_sh.Changing(owner, pd))
            {
                transaction.Cancel();
                return;
            }
            // Any exception during removal, clearing or disposal cancels the transaction and is
            // swallowed; glyphs are reset in either case.
            try
            {
                ts.Remove(_tab);
                _sh.Changed(owner, pd);
                _sh.SmartClear(_tab);
                _tab.Dispose();
                transaction.Commit();
            }
            catch
            {
                transaction.Cancel();
            }
            _sh.ResetGlyphs();
        }

        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);
            // Add Group is inserted at index 0 with a separator at index 1, so it sits above the
            // clipboard commands.
            AddClipboardCommands(false);

            // add group tabs
            ToolStripMenuItem menuGroup = new ToolStripMenuItem();
            menuGroup.Image = ImageUtil.RibbonGroup;
            menuGroup.Click += new EventHandler(addGroupMenuItem_Click);
            menuGroup.Text = MiscStrings.AddGroup;
            _actionsButton.DropDown.Items.Insert(0, menuGroup);
            _actionsButton.DropDown.Items.Insert(1, new ToolStripSeparator());

            // add image properties
            var imageBtn = new ToolStripButton();
            imageBtn.Image = ImageUtil.FloatieImage;
            imageBtn.Click += new EventHandler(this.OnImageButtonClick);
            imageBtn.ToolTipText = MiscStrings.ChangeImage;
            _floatie.Items.Add(imageBtn);
            // add text properties
            var textBtn = new ToolStripButton();
            textBtn.Image = ImageUtil.FloatieText;
            textBtn.Click += new EventHandler(this.OnTextButtonClick);
            textBtn.ToolTipText = MiscStrings.TextSettings;
            _floatie.Items.Add(textBtn);
            // add misc
            var miscBtn = new ToolStripButton();
            miscBtn.Image = ImageUtil.FloatieMisc;
            miscBtn.Click += new EventHandler(this.OnMiscButtonClick);
            miscBtn.ToolTipText = MiscStrings.MiscSettings;
            _floatie.Items.Add(miscBtn);
        }

        /// <summary>
        /// Closes any open floatie form and enables Paste only when the clipboard holds
        /// C1RibbonFormat data. It then records that the drop-down is showing.
        /// </summary>
        protected override void ActionDropDownOpening()
        {
            // close floater object
            _sh.RibbonDesigner.CloseFloatieForm();
            // check enabled state of paste action
            _paste.Enabled = false;
            if (Clipboard.ContainsData(C1RibbonFormat))
            {
                _paste.Enabled = true;
            }

            // mark the drop down is visible
            _sh.RibbonDesigner.DropDownVisible = true;
        }

        /// <summary>
        /// Selects this tab and reads SelectedTab back, returning early if that yields null. It
        /// then appends a new group inside a transaction and updates the ribbon state after commit.
        /// </summary>
        private void addGroupMenuItem_Click(object sender, EventArgs e)
        {
            C1Ribbon ribbon = (C1Ribbon)(object)_sh.XView;
            ribbon.SelectedTab = _tab;
            RibbonTab tab = ribbon.SelectedTab;
            if (tab == null) return;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);
            DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(MiscStrings.AddGroup);
            if (!_sh.Changing(tab, pd))
            {
                transaction.Cancel();
                return;
            }
            RibbonGroup group = new RibbonGroup();
            group.InitializeNew();
            tab.Groups.Add(group);
            _sh.Changed(tab, pd);
            transaction.Commit();
            ribbon.UpdateState(false, true);
            _sh.ResetGlyphs();
        }

        private void LoadTabTemplate(object sender, EventArgs e)
        {
        }

        private void SaveTabTemplate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each toolbar button opens its form anchored to the clicked toolbar item within this
        /// floatie.
        /// </summary>
        private void OnImageButtonClick(object sender, EventArgs e)
        {
            BaseFloatieForm form = new IconSetFloatieForm(_tab);
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, form);
        }

        private void OnTextButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TabGroupTextFloatieForm(_tab));
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            BaseFloatieForm form = new MiscsFloatieForm(_tab);
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, form);
        }
    }
}
