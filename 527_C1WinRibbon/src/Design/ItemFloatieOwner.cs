/*
 * Drives the design-time floatie of one ribbon item. It builds a popup toolbar with clipboard,
 * image, text, settings and Quick Access Toolbar buttons, and carries out delete, paste and QAT
 * edits for the item. Most edits and settings forms work on PersistedItem, the object InitFloatie
 * gets from the service holder's GetItemToSelect, falling back to the item itself when that is
 * null or not a RibbonItem. Collection edits run inside a designer transaction and are bracketed
 * by Changing/Changed on the owner's property descriptor. A refused Changing cancels the
 * transaction and disposes any new object. For a C1StatusBar owner the item may sit in the left or
 * the right pane list, so delete and paste search both.
 */
using C1.Util.Design.Floaties;

using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Xml;

using POINT = System.Drawing.Point;
using RECT = System.Drawing.Rectangle;

namespace C1.Win.Ribbon.Design
{
    internal class ItemFloatieOwner : BaseFloatieOwner
    {
        /// <summary>
        /// The item the floatie was created for; hit testing, placement and the paste position are
        /// based on it.
        /// </summary>
        protected RibbonItem _item;
        /// <summary>
        /// Set by InitFloatie and may be null; always read through PersistedItem.
        /// </summary>
        protected RibbonItem _persistedItem;

        /// <summary>
        /// These four buttons are created only when the element can be added to the QAT, so
        /// otherwise they stay null and FloatieShowing checks before updating them.
        /// </summary>
        protected ToolStripButton _addToQatButton;
        protected ToolStripButton _removeFromQatButton;
        protected ToolStripButton _addToHotItemsButton;
        protected ToolStripButton _removeFromHotItemsButton;

        internal ItemFloatieOwner(RibbonItem item)
        {
            _item = item;
            // List items are left unchanged; every other item's element is made hit-testable.
            if (!(_item is RibbonListItem))
                _item.XRibbonElement.HitTestable = true;
        }

        internal override C1.Framework.Element Element
        {
            get { return _item.XRibbonElement; }
        }

        internal RibbonItem PersistedItem
        {
            get { return _persistedItem != null ? _persistedItem : _item; }
        }

        internal override bool IsCursorInsideElement()
        {
            // An item with no owner never counts as being under the cursor.
            if (((IRibbonItem)_item).Owner == null)
                return false;
            return _sh.IsCursorInElement(_item.XRibbonElement) && _sh.IsSelected(_item) &&
                !_sh.IsCursorInSomeGlyph();
        }

        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            // A result that is not a RibbonItem becomes null here, which makes PersistedItem
            // return _item.
            _persistedItem = sh.GetItemToSelect(_item) as RibbonItem;
        }

        internal override POINT GetFloatiePosition()
        {
            // Anchors the floatie at the item's bottom-left corner. For example, bounds X=10,
            // Y=20, Height=22 give client point (10, 42), which is then converted to screen
            // coordinates.
            RECT rc = _sh.XView.GetBounds(_item.XRibbonElement);
            return _sh.XView.PointToScreen(
                new POINT(rc.X, rc.Y + rc.Height));
        }

        protected override void SaveElement(XmlTextWriter w)
        {
            // Writes an "element" entry with the value "Item" ahead of the item's own saved
            // content.
            C1.Framework.XmlUtil.Write(w, "element", "Item", string.Empty);
            PersistedItem.Save(w);
        }

        protected override void DeleteElement()
        {
            RibbonItem item = PersistedItem;
            IRibbonItem owner = item.ItemOwner;
            // There is nothing to remove when the item is detached or already disposed; this early
            // return also skips the glyph reset.
            if (owner == null || item.IsDisposed)
                return;

            C1StatusBar sb = _sh.RibbonControl as C1StatusBar;
            int index = -1;
            RibbonItemCollectionBase items = owner.GetItems(ItemListType.Items);
            System.ComponentModel.PropertyDescriptor pd;
            // On a status bar the Items list is searched first, and a hit there is reported on
            // LeftPaneItems. Otherwise the item is looked up in the right pane list and reported
            // on RightPaneItems.
            if (sb != null)
            {
                index = items.IndexOfRef(item);
                if (index >= 0)
                    pd = System.ComponentModel.TypeDescriptor.GetProperties(owner)
                        .Find("LeftPaneItems", false);
                else
                {
                    items = owner.GetItems(ItemListType.RightPaneItems);
                    pd = System.ComponentModel.TypeDescriptor.GetProperties(owner)
                        .Find("RightPaneItems", false);
                    index = items.IndexOfRef(item);
                }
            }
            else
            {
                pd = System.ComponentModel.TypeDescriptor.GetProperties(owner)
                    .Find("Items", false);
                // Without the collection or an Items property the index stays -1, so nothing is
                // removed.
                if (items != null && pd != null)
                    index = items.IndexOfRef(item);
            }

            if (index >= 0)
            {
                // One transaction groups the removal, the change notice and the disposal into a
                // single undoable delete.
                DesignerTransaction t = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.Delete);
                if (!_sh.Changing((System.ComponentModel.Component)owner, pd))
                {
                    t.Cancel();
                    return;
                }

                try
                {
                    // The removal and the change notice come before the item's design-surface
                    // collections are cleared and the item is disposed. An exception at any of
                    // these steps cancels the transaction instead of committing it.
                    items.RemoveAt(index);
                    _sh.Changed((System.ComponentModel.Component)owner, pd);
                    item.ClearCollectionsOnDesignSurface(_sh.RibbonDesigner);
                    item.Dispose();
                    t.Commit();
                }
                catch
                {
                    t.Cancel();
                }
            }

            // Runs even when the item was not found in any list.
            _sh.ResetGlyphs();
        }

        protected override RibbonTab PasteTab(XmlNode nd)
        {
            // paste before current tab
            C1Ribbon ribbon = _sh.XView as C1Ribbon;
            // Only a C1Ribbon has tabs, so pasting a tab while an item on any other control is
            // selected returns null.
            if (ribbon == null)
                return null;

            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.Paste);
            // The base creates the tab object; its content is loaded from the node only after the
            // tab has been inserted and the change reported.
            RibbonTab tab = (RibbonTab)base.PasteTab(nd);

            RibbonTabCollection coll = ribbon.Tabs;
            // The new tab goes before the current item's tab. With tabs A, B, C and the item on B,
            // index is 1 and the result is A, new, B, C. An item not on a tab sends the new tab to
            // the end.
            int index = _item.TabDirect != null ? coll.IndexOf(_item.TabDirect) : coll.Count;

            // If the designer refuses the change, the unused tab is disposed and the transaction
            // cancelled.
            if (!_sh.ControlChanging("Tabs"))
            {
                tab.Dispose();
                t.Cancel();
                return null;
            }

            coll.Insert(index, tab);
            _sh.ControlChanged("Tabs");
            tab.Load(nd, _sh.RibbonControl);
            t.Commit();
            ribbon.SelectedTab = tab;
            _sh.ResetGlyphs();
            return tab;
        }

        protected override RibbonGroup PasteGroup(XmlNode nd)
        {
            RibbonTab tab = _item.TabDirect;
            // An item outside a tab has no group list to paste into; no transaction has been
            // opened at this point.
            if (tab == null)
                return null;
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.Paste);
            RibbonGroup g = (RibbonGroup)base.PasteGroup(nd);

            RibbonGroupCollection coll = tab.Groups;
            System.ComponentModel.PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(tab)
                .Find("Groups", false);
            if (!_sh.Changing(tab, pd))
            {
                g.Dispose();
                t.Cancel();
                return null;
            }
            // Inserting at the index of the item's group places the pasted group just before that
            // group.
            coll.Insert(coll.IndexOf(_item.GroupDirect), g);
            _sh.Changed(tab, pd);

            // As with tabs, content is loaded only after the group is in the collection and the
            // change has been reported.
            g.Load(nd, _sh.RibbonControl);
            t.Commit();
            _sh.ResetGlyphs();
            return g;
        }

        protected override RibbonItem PasteItem(XmlNode nd)
        {
            RibbonItem newItem = (RibbonItem)base.PasteItem(nd);
            // If the current item can take the new element as a child, the paste is appended to
            // PersistedItem's own Items. Otherwise it is inserted in front of the current item
            // within its owner.
            if (_item.XRibbonElement.CanAcceptDrop(newItem.XRibbonElement))
            {
                // paste to current item's collection
                RibbonItem item = PersistedItem;
                RibbonItemCollectionBase coll = item.GetItems(ItemListType.Items);
                System.ComponentModel.PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(item)
                    .Find("Items", false);
                // When the target has no Items collection or property, this branch falls through
                // and the new item is disposed at the end.
                if (coll != null && pd != null)
                {
                    DesignerTransaction t = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.Paste);
                    if (!_sh.Changing(item, pd))
                    {
                        newItem.Dispose();
                        t.Cancel();
                        return null;
                    }
                    coll.Add(newItem);
                    _sh.Changed(item, pd);
                    // The new item is loaded after it is added, and ItemDeserialized is raised
                    // only once it carries its loaded content.
                    newItem.Load(nd, _sh.RibbonControl);
                    _sh.RibbonControl.RaiseItemDeserialized(
                        new ItemDeserializedEventArgs(newItem));
                    t.Commit();
                    _sh.ResetGlyphs();
                    return newItem;
                }
            }
            else
            {
                // paste before current item
                IRibbonItem owner = ((IRibbonItem)_item).Owner;
                C1StatusBar sb = _sh.RibbonControl as C1StatusBar;
                int index = -1;
                RibbonItemCollectionBase coll = owner.GetItems(ItemListType.Items);
                System.ComponentModel.PropertyDescriptor pd;
                // The same left/right pane search as in DeleteElement.
                if (sb != null)
                {
                    index = coll.IndexOfRef(_item);
                    if (index >= 0)
                        pd = System.ComponentModel.TypeDescriptor.GetProperties(owner)
                            .Find("LeftPaneItems", false);
                    else
                    {
                        coll = owner.GetItems(ItemListType.RightPaneItems);
                        pd = System.ComponentModel.TypeDescriptor.GetProperties(owner)
                            .Find("RightPaneItems", false);
                        index = coll.IndexOfRef(_item);
                    }
                }
                else
                {
                    // Outside a status bar, an owning item must accept the new element and an
                    // owning group is accepted as is. Any other owner rejects the paste. Each
                    // rejection disposes the new item before any transaction starts.
                    if (owner is RibbonItem)
                    {
                        if (!((RibbonItem)owner).XRibbonElement.CanAcceptDrop(newItem.XRibbonElement))
                        {
                            newItem.Dispose();
                            return null;
                        }
                    }
                    else if (!(owner is RibbonGroup))
                    {
                        newItem.Dispose();
                        return null;
                    }

                    pd = System.ComponentModel.TypeDescriptor.GetProperties(owner)
                        .Find("Items", false);
                    if (coll != null && pd != null)
                        index = coll.IndexOfRef(_item);
                }

                if (index >= 0)
                {
                    DesignerTransaction t = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.Paste);
                    if (!_sh.Changing((System.ComponentModel.Component)owner, pd))
                    {
                        newItem.Dispose();
                        t.Cancel();
                        return null;
                    }
                    // Inserting at the current item's index puts the paste before it: list X, Y, Z
                    // with the item Y becomes X, new, Y, Z.
                    coll.Insert(index, newItem);
                    _sh.Changed((System.ComponentModel.Component)owner, pd);
                    newItem.Load(nd, _sh.RibbonControl);
                    _sh.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(newItem));
                    t.Commit();
                    _sh.ResetGlyphs();
                    return newItem;
                }
            }
            
            // Reached when no target list or position was found; the unused item is discarded.
            newItem.Dispose();
            return null;
        }

        /// <summary>
        /// Performs initialization before showing a floatie.
        /// </summary>
        protected override void FloatieShowing()
        {
            base.FloatieShowing();

            // The hot item buttons are created together with the QAT buttons, so both pairs exist
            // only for items that can join the QAT.
            if (_addToQatButton != null)
                UpdateQatButtonsVisibility();

            if (_addToHotItemsButton != null)
                UpdateHotItemsButtonsVisibility();
        }

        /// <summary>
        /// Updates the visibility of Add to/Remove from Qat buttons according to the context
        /// </summary>
        internal virtual void UpdateQatButtonsVisibility()
        {
            C1Ribbon ribbon = _sh.XView as C1Ribbon;

            // Outside a C1Ribbon there is no QAT, so both buttons are hidden.
            if (ribbon == null)
            {
                _addToQatButton.Visible = false;
                _removeFromQatButton.Visible = false;
                return;
            }

            // Exactly one button of the pair is visible: remove when PersistedItem is already in
            // the QAT, add otherwise.
            if (ribbon.Qat.Items.Contains(this.PersistedItem))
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
        /// Updates the visibility of Add to/Remove from Hot Buttons buttons according to the context
        /// </summary>
        internal virtual void UpdateHotItemsButtonsVisibility()
        {
            C1Ribbon ribbon = _sh.XView as C1Ribbon;

            if (ribbon == null)
            {
                _addToHotItemsButton.Visible = false;
                _removeFromHotItemsButton.Visible = false;
                return;
            }

            // Membership in the QAT's MenuItems list decides which button of the pair is shown.
            if (ribbon.Qat.MenuItems.Contains(_item))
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

        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

            // Items owned by the QAT get no cut/copy/paste commands. The argument passed says
            // whether the item is a RibbonControlHost.
            if (!(_item.ItemOwner is RibbonQat)) // add cut/copy/paste
                AddClipboardCommands(_item is RibbonControlHost);

            if (_item.XRibbonElement.SupportsImageProperty())
            {
                ToolStripButton smallImageButton = new ToolStripButton();
                smallImageButton.Image = ImageUtil.FloatieImage;
                smallImageButton.Click += new EventHandler(OnImageButtonClick);
                smallImageButton.ToolTipText = Localization.DesignStrings.MiscStrings.ChangeImage;
                _floatie.Items.Add(smallImageButton);
            }

            // Progress bars and track bars get no text button.
            if (!(_item is RibbonProgressBar) && !(_item is RibbonTrackBar))
            {
                ToolStripButton textButton = new ToolStripButton();
                textButton.Image = ImageUtil.FloatieText;
                textButton.Click += new EventHandler(OnTextButtonClick);
                textButton.ToolTipText = Localization.DesignStrings.MiscStrings.TextSettings;
                _floatie.Items.Add(textButton);
            }

            // The settings button is added for every item.
            ToolStripButton miscButton = new ToolStripButton();
            miscButton.Image = ImageUtil.FloatieMisc;
            miscButton.Click += new EventHandler(OnMiscButtonClick);
            miscButton.ToolTipText = Localization.DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(miscButton);

            // Both buttons of each pair are placed on the floatie here; FloatieShowing later hides
            // one of each.
            if (_item.XRibbonElement.CanBeAddedToQat)
            {
                _addToQatButton = new ToolStripButton();
                _addToQatButton.Image = ImageUtil.AddToQat;
                _addToQatButton.Click += new EventHandler(OnAddToQatButtonClick);
                _addToQatButton.ToolTipText = Localization.DesignStrings.MiscStrings.AddToQuickAccessToolbar;
                _floatie.Items.Add(_addToQatButton);

                _removeFromQatButton = new ToolStripButton();
                _removeFromQatButton.Image = ImageUtil.RemoveFromQat;
                _removeFromQatButton.Click += new EventHandler(OnRemoveFromQatButtonClick);
                _removeFromQatButton.ToolTipText = Localization.DesignStrings.MiscStrings.RemoveFromQat;
                _floatie.Items.Add(_removeFromQatButton);

                _addToHotItemsButton = new ToolStripButton();
                _addToHotItemsButton.Image = ImageUtil.AddToHotItems;
                _addToHotItemsButton.Click += new EventHandler(OnAddToHotItemsButtonClick);
                _addToHotItemsButton.ToolTipText = Localization.DesignStrings.MiscStrings.AddToHotItemList;
                _floatie.Items.Add(_addToHotItemsButton);

                _removeFromHotItemsButton = new ToolStripButton();
                _removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
                _removeFromHotItemsButton.Click += new EventHandler(OnRemoveFromHotItemsButtonClick);
                _removeFromHotItemsButton.ToolTipText = Localization.DesignStrings.MiscStrings.RemoveFromHot;
                _floatie.Items.Add(_removeFromHotItemsButton);
            }
        }

        private void OnImageButtonClick(object sender, EventArgs e)
        {
            IconSetFloatieForm form = new IconSetFloatieForm(PersistedItem);
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, form);
        }

        private void OnTextButtonClick(object sender, EventArgs e)
        {
            RibbonItem item = PersistedItem;
            // Edit-style items get the edit text form; all other items get the general text form.
            if (item is RibbonComboBox || item is RibbonDatePicker || item is RibbonNumericBox ||
                item is RibbonTextBox || item is RibbonTimePicker)
            {
                _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new ComboEditTextFloatieForm(item));
                return;
            }

            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TextFloatieForm(item));
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            RibbonItem item = PersistedItem;
            // Checked in order, and the first matching type picks the form. Combo boxes and text
            // boxes share one form, and any other item gets the general settings form.
            if (item is RibbonToggleButton)
            {
                _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new ToggleButtonFloatieForm((RibbonToggleButton)item));
                return;
            }
            if (item is RibbonComboBox || item is RibbonTextBox)
            {
                _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new ComboEditMiscFloatieForm(item));
                return;
            }
            if (item is RibbonProgressBar)
            {
                _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new ProgressBarFloatieForm((RibbonProgressBar)item));
                return;
            }
            if (item is RibbonTrackBar)
            {
                _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TrackBarFloatieForm((RibbonTrackBar)item));
                return;
            }

            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(item));
        }

        protected void OnAddToQatButtonClick(object sender, EventArgs e)
        {
            C1Ribbon ribbon = _sh.XView as C1Ribbon;

            if (ribbon != null)
            {
                // The add is wrapped in a named transaction so it can be undone, then the button
                // pair is refreshed.
                DesignerTransaction t = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.AddToQuickAccessToolbar);
                ribbon.Qat.Items.Add(this.PersistedItem);
                t.Commit();
                UpdateQatButtonsVisibility();
            }
        }

        protected void OnRemoveFromQatButtonClick(object sender, EventArgs e)
        {
            C1Ribbon ribbon = _sh.XView as C1Ribbon;

            if (ribbon == null)
                return;

            RibbonQatItemCollection coll = ribbon.Qat.Items;
            // The entry found in the QAT collection is deselected, detached, removed and disposed,
            // in that order and inside one transaction.
            int index = coll.IndexOf(this.PersistedItem);
            RibbonItem itemToUpdate = null;

            if (index >= 0)
            {
                DesignerTransaction t = _sh.DesignerHost.CreateTransaction(
                    Localization.DesignStrings.MiscStrings.RemoveFromQat);
                itemToUpdate = coll[index];
                _sh.DeselectQatItem(itemToUpdate);
                itemToUpdate.Detach();
                coll.RemoveAt(index);
                itemToUpdate.Dispose();
                t.Commit();
            }

            // When the removed entry is the floatie's own item, which was just disposed, the
            // button pair is not refreshed.
            if (itemToUpdate != _item)
                UpdateQatButtonsVisibility();
        }

        private void OnAddToHotItemsButtonClick(object sender, EventArgs e)
        {
            C1Ribbon ribbon = _sh.XView as C1Ribbon;

            if (ribbon != null)
            {
                DesignerTransaction t = _sh.DesignerHost.CreateTransaction(
                    Localization.DesignStrings.MiscStrings.AddToHotItemList);
                ribbon.Qat.MenuItems.Add(PersistedItem);
                t.Commit();
                UpdateHotItemsButtonsVisibility();
            }
        }

        private void OnRemoveFromHotItemsButtonClick(object sender, EventArgs e)
        {
            C1Ribbon ribbon = _sh.XView as C1Ribbon;

            if (ribbon == null)
                return;

            RibbonQatItemCollection coll = ribbon.Qat.MenuItems;
            int index = coll.IndexOf(PersistedItem);

            if (index >= 0)
            {
                DesignerTransaction t = _sh.DesignerHost.CreateTransaction(
                    Localization.DesignStrings.MiscStrings.RemoveFromHot);
                // Same detach, remove and dispose sequence as for the QAT, but without
                // deselecting; the buttons are refreshed in every case.
                RibbonItem itemToUpdate = coll[index];
                itemToUpdate.Detach();
                coll.RemoveAt(index);
                itemToUpdate.Dispose();
                t.Commit();
            }

            UpdateHotItemsButtonsVisibility();
        }
    }
}
