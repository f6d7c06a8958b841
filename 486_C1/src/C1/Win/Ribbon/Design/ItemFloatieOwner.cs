/*
 * Builds and runs the design-time floatie toolbar for one ribbon item: hit testing, placement
 * below the item, buttons that open editing forms, and add/remove commands for the Quick Access
 * Toolbar (Qat.Items) and its hot-item list (Qat.MenuItems). Two items are tracked: _item, whose
 * element the floatie is attached to, and _persistedItem, set in InitFloatie; PersistedItem falls
 * back to _item and is what most edits, saving and deleting act on. CreateFloatie creates the Qat
 * and hot-item buttons only for items that can be added to the Qat, and FloatieShowing refreshes
 * their visibility only when they exist. Delete and paste wrap collection edits in a designer
 * transaction with Changing/Changed calls, cancelling it and disposing any pasted object when
 * Changing refuses.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{   
    internal class ItemFloatieOwner : BaseFloatieOwner
    {   
        #region Fields
        
        /// <summary>
        /// _persistedItem stays null when GetItemToSelect does not return a RibbonItem;
        /// PersistedItem then yields _item.
        /// </summary>
        protected RibbonItem _item, _persistedItem;

        /// <summary>
        /// These four buttons are created together in CreateFloatie only when CanBeAddedToQat is
        /// true and stay null otherwise, so the visibility updates must be called only after a null
        /// check, as FloatieShowing does.
        /// </summary>
        protected ToolStripButton _addToQatButton;

        protected ToolStripButton _removeFromQatButton;

        protected ToolStripButton _addToHotItemsButton;

        protected ToolStripButton _removeFromHotItemsButton;
        
        #endregion

        #region Ctor
        
        /// <summary>
        /// Every item except a RibbonListItem has its element made hit-testable; list items keep
        /// their existing setting.
        /// </summary>
        internal ItemFloatieOwner(RibbonItem item)
        {
            this._item = item;
            
            if (!(this._item is RibbonListItem))
                _item.XRibbonElement.HitTestable = true;
        }
        
        #endregion

        #region Event handlers
        
        /// <summary>
        /// The icon set form edits PersistedItem and is shown anchored to the toolbar button that
        /// was clicked.
        /// </summary>
        private void OnImageButtonClick(object sender, EventArgs e)
        {
            var frm = new IconSetFloatieForm(PersistedItem);            
            _sh.RibbonDesigner.ShowFloatieForm(this._floatie, sender as ToolStripItem, frm);
        }

        /// <summary>
        /// Combo box, date picker, numeric box, text box and time picker items get the combo edit
        /// text form; every other item gets the plain text form.
        /// </summary>
        private void OnTextButtonClick(object sender, EventArgs e)
        {
            var item = this.PersistedItem;
            if (item is RibbonComboBox || item is RibbonDatePicker || item is RibbonNumericBox || item is RibbonTextBox || item is RibbonTimePicker)
                _sh.RibbonDesigner.ShowFloatieForm(this._floatie, sender as ToolStripItem, new ComboEditTextFloatieForm(item));
            else _sh.RibbonDesigner.ShowFloatieForm(this._floatie, sender as ToolStripItem, new TextFloatieForm(item));
        }

        /// <summary>
        /// Types are tested in order and the first match picks the form; any item matching none of
        /// them gets MiscsFloatieForm.
        /// </summary>
        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            var item = this.PersistedItem;

            if (item is RibbonToggleButton)
                _sh.RibbonDesigner.ShowFloatieForm(this._floatie, sender as ToolStripItem, new ToggleButtonFloatieForm((RibbonToggleButton)item));
            else if (item is RibbonComboBox || item is RibbonTextBox)
                _sh.RibbonDesigner.ShowFloatieForm(this._floatie, sender as ToolStripItem, new ComboEditMiscFloatieForm(item));
            else if (item is RibbonProgressBar)
                _sh.RibbonDesigner.ShowFloatieForm(this._floatie, sender as ToolStripItem, new ProgressBarFloatieForm((RibbonProgressBar)item));
            else if (item is RibbonTrackBar)
                _sh.RibbonDesigner.ShowFloatieForm(this._floatie, sender as ToolStripItem, new TrackBarFloatieForm((RibbonTrackBar)item));
            else
                _sh.RibbonDesigner.ShowFloatieForm(this._floatie, sender as ToolStripItem, new MiscsFloatieForm(item));
        }

        /// <summary>
        /// Does nothing unless XView is a C1Ribbon; the add is committed in its own transaction,
        /// and the refresh then shows the remove button instead of the add button.
        /// </summary>
        protected void OnAddToQatButtonClick(object sender, EventArgs e)
        {
            var rib = _sh.XView as C1Ribbon;
            if (rib != null)
            {
                var dt = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.AddToQuickAccessToolbar);
                rib.Qat.Items.Add(this.PersistedItem);
                dt.Commit();
                this.UpdateQatButtonsVisibility();
            }
        }

        /// <summary>
        /// The entry at PersistedItem's index is deselected, detached, removed and disposed inside
        /// one transaction. When the removed entry is _item itself, the visibility refresh below is
        /// skipped; when PersistedItem is not in the Qat, nothing changes but the buttons are still
        /// refreshed.
        /// </summary>
        protected void OnRemoveFromQatButtonClick(object sender, EventArgs e)
        {
            var rib = _sh.XView as C1Ribbon;
            if (rib == null)
                return;

            var coll = rib.Qat.Items;
            var idx = coll.IndexOf(this.PersistedItem);

            RibbonItem deselectee = null;

            if (idx >= 0)
            {
                var dt = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.RemoveFromQat);
                deselectee = coll[idx];
                _sh.DeselectQatItem(deselectee);

                deselectee.Detach();
                coll.RemoveAt(idx); deselectee.Dispose();

                dt.Commit();
            }

            // avoid nested updates
            if (deselectee != this._item)
                this.UpdateQatButtonsVisibility();
        }
        
        /// <summary>
        /// Mirrors the Qat add, targeting Qat.MenuItems and refreshing the hot-item buttons.
        /// </summary>
        private void OnAddToHotItemsButtonClick(object sender, EventArgs e)
        {
            var rib = _sh.XView as C1Ribbon;
            if (rib != null)
            {
                var dt = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.AddToHotItemList);
                rib.Qat.MenuItems.Add(this.PersistedItem);
                dt.Commit();
                this.UpdateHotItemsButtonsVisibility();
            }
        }

        /// <summary>
        /// Unlike Qat removal, this does not deselect the entry first and always refreshes
        /// visibility afterwards.
        /// </summary>
        private void OnRemoveFromHotItemsButtonClick(object sender, EventArgs e)
        {
            var rib = _sh.XView as C1Ribbon;
            if (rib == null)
                return;

            var coll = rib.Qat.MenuItems;
            var idx = coll.IndexOf(this.PersistedItem);

            if (idx >= 0)
            {
                var dt = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.RemoveFromHot);
                var deselectee = coll[idx];
                deselectee.Detach();

                coll.RemoveAt(idx);
                deselectee.Dispose();

                dt.Commit();
            }

            this.UpdateHotItemsButtonsVisibility();
        }
        #endregion

        #region Overridables
        
        /// <summary>
        /// Exactly one of the add/remove pair is shown, based on whether Qat.Items contains
        /// PersistedItem; both are hidden when XView is not a C1Ribbon.
        /// </summary>
        internal virtual void UpdateQatButtonsVisibility()
        {
            var rib = _sh.XView as C1Ribbon;
            if (rib == null)
            {
                this._addToQatButton.Visible = false;
                this._removeFromQatButton.Visible = false;
                return;
            }

            if (rib.Qat.Items.Contains(this.PersistedItem))
            {
                this._addToQatButton.Visible = false;
                this._removeFromQatButton.Visible = true;
            }
            else
            {
                this._removeFromQatButton.Visible = false;
                this._addToQatButton.Visible = true;
            }
        }

        /// <summary>
        /// Membership is checked for _item rather than PersistedItem, so when the two differ these
        /// buttons follow _item.
        /// </summary>
        internal virtual void UpdateHotItemsButtonsVisibility()
        {
            var rib = _sh.XView as C1Ribbon;
            if (rib == null)
            {
                this._addToHotItemsButton.Visible = false;
                this._removeFromHotItemsButton.Visible = false;
                return;
            }

            if (rib.Qat.MenuItems.Contains(this._item))
            {
                this._addToHotItemsButton.Visible = false;
                this._removeFromHotItemsButton.Visible = true;
            }
            else
            {
                this._removeFromHotItemsButton.Visible = false;
                this._addToHotItemsButton.Visible = true;
            }
        }
        
        #endregion

        #region Base overrides

        internal override Element Element
        {
            get { return this._item.XRibbonElement; }
        }
        
        internal RibbonItem PersistedItem
        {
            get { return (_persistedItem != null) ? _persistedItem : _item; }
        }

        /// <summary>
        /// Requires the item to have an owner, the cursor inside its element, the item selected and
        /// the cursor not over any glyph.
        /// </summary>
        internal override bool IsCursorInsideElement()
        {
            return (((IRibbonItem)_item).Owner != null
                   && _sh.IsCursorInElement(_item.XRibbonElement)
                   && _sh.IsSelected(_item)
                   && !_sh.IsCursorInSomeGlyph());
        }

        /// <summary>
        /// Base initialization runs first; the `as` cast leaves _persistedItem null for a
        /// non-RibbonItem result.
        /// </summary>
        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            _persistedItem = sh.GetItemToSelect(_item) as RibbonItem;
        }
        
        /// <summary>
        /// Anchors the floatie at the element's bottom-left corner, converted from view to screen
        /// coordinates.
        /// </summary>
        internal override Point GetFloatiePosition()
        {
            var rect = _sh.XView.GetBounds(_item.XRibbonElement);
            return _sh.XView.PointToScreen(new Point(rect.X, rect.Y + rect.Height));
        }        

        /// <summary>
        /// An "element" entry with value "Item" precedes the saved item data.
        /// </summary>
        protected override void SaveElement(XmlTextWriter w)
        {
            XmlUtil.Write(w, "element", "Item", string.Empty);
            PersistedItem.Save(w);
        }

        /// <summary>
        /// Returns without change when the item has no owner or is already disposed. ResetGlyphs
        /// runs even when the item is not found in any collection.
        /// </summary>
        protected override void DeleteElement()
        {            
            var item = PersistedItem;
            var owner = item.ItemOwner;
            if (owner == null || item.IsDisposed) return;
            
            int idx = -1; RibbonItemCollectionBase coll;
            PropertyDescriptor pd;
            var sb = _sh.RibbonControl as C1StatusBar;

            coll = owner.GetItems(ItemListType.Items);
            // On a status bar the Items collection is reported as LeftPaneItems; if the item is
            // not there, RightPaneItems is searched instead.
            if (sb != null)
            {
                idx = coll.IndexOfRef(item);
                if (idx >= 0)
                    pd = TypeDescriptor.GetProperties(owner).Find("LeftPaneItems", false);
                else
                {
                    coll = owner.GetItems(ItemListType.RightPaneItems);
                    pd = TypeDescriptor.GetProperties(owner).Find("RightPaneItems", false);
                    idx = coll.IndexOfRef(item);
                }
            }
            else
            {
                // Elsewhere the search runs only when the owner has both an Items collection and
                // an Items property, so idx stays -1 otherwise.
                pd = TypeDescriptor.GetProperties(owner).Find("Items", false);
                if (coll != null && pd != null) // check whether the owner supports Items
                    idx = coll.IndexOfRef(item);
            }
            
            if (idx >= 0)
            {
                // If Changing refuses, the transaction is cancelled before anything is removed.
                // Inside the try the order is remove, Changed, clear design-surface collections,
                // dispose, commit; any exception cancels the transaction.
                var tr = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.Delete);

                if (!_sh.Changing((Component)owner, pd))
                {
                    tr.Cancel();
                    return;
                }

                try
                {
                    coll.RemoveAt(idx);
                    _sh.Changed((Component)owner, pd);
                    item.ClearCollectionsOnDesignSurface((IRibbonClientDesigner)_sh.RibbonDesigner);
                    item.Dispose();

                    tr.Commit();
                }
                catch
                {
                    tr.Cancel();
                }
            }

            _sh.ResetGlyphs();
        }

        /// <summary>
        /// Only works on a C1Ribbon. The pasted tab goes before the item's own tab, or at the end
        /// when the item has no direct tab: with tabs A, B, C and the item on B, idx is 1 and the
        /// new tab becomes second.
        /// </summary>
        protected override RibbonTab PasteTab(XmlNode nd)
        {
            var rib = _sh.XView as C1Ribbon;
            if (rib == null) return null;

            var tr = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.Paste);
            var tab = base.PasteTab(nd);

            var coll = rib.Tabs;
            var idx = (this._item.TabDirect != null) ? coll.IndexOf(this._item.TabDirect) : coll.Count;

            if (!_sh.ControlChanging("Tabs"))
            {
                tab.Dispose();
                tr.Cancel();
                return null;
            }

            coll.Insert(idx, tab);
            _sh.ControlChanged("Tabs");

            // The tab is loaded from XML only after it is in the collection and Changed has run;
            // it is then selected and glyphs are reset.
            tab.Load(nd, this._sh.RibbonControl);
            tr.Commit(); rib.SelectedTab = tab;
            _sh.ResetGlyphs();
            return tab;
        }

        /// <summary>
        /// Needs the item's direct tab; the new group is inserted at the index of the item's direct
        /// group, so it lands just before that group.
        /// </summary>
        protected override RibbonGroup PasteGroup(XmlNode nd)
        {
            var tab = this._item.TabDirect;
            if (tab == null) return null;

            var tr = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.Paste);
            var group = base.PasteGroup(nd);

            var coll = tab.Groups;
            var pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);

            if (!_sh.Changing(tab, pd))
            {
                group.Dispose();
                tr.Cancel();
                return null;
            }

            coll.Insert(coll.IndexOf(this._item.GroupDirect), group);
            _sh.Changed(tab, pd);
            group.Load(nd, this._sh.RibbonControl);
            tr.Commit(); _sh.ResetGlyphs();
            return group;
        }

        /// <summary>
        /// Two paths. When the item's element accepts the pasted element as a drop, the new item is
        /// appended to PersistedItem's own Items. Otherwise it is inserted as a sibling just before
        /// _item in the owner's collection. Each path that does not insert disposes the pasted item
        /// and returns null.
        /// </summary>
        protected override RibbonItem PasteItem(XmlNode nd)
        {
            var item = base.PasteItem(nd);

            IEnumerable coll;
            if (_item.XRibbonElement.CanAcceptDrop(item.XRibbonElement))
            {
                var pit = PersistedItem;
                coll = pit.GetItems(ItemListType.Items);
                var pd = TypeDescriptor.GetProperties(pit).Find("Items", false);

                // A container lacking an Items collection or Items property falls through to the
                // dispose at the end.
                if (coll != null && pd != null)
                {
                    var tr = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.Paste);

                    if (!_sh.Changing(pit, pd))
                    {
                        item.Dispose();
                        tr.Cancel();
                        return null;
                    }

                    ((RibbonItemCollectionBase) coll).Add(item);
                    
                    _sh.Changed(pit, pd);                    
                    // Loading from XML happens after insertion and Changed, and ItemDeserialized
                    // is raised before the commit.
                    item.Load(nd, this._sh.RibbonControl);
                    
                    this._sh.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
                    
                    tr.Commit();
                    _sh.ResetGlyphs();
                    
                    return item;
                }
            }
            else
            {
                int idx = -1;
                PropertyDescriptor pd;
                var sb = _sh.RibbonControl as C1StatusBar;

                var owner = ((IRibbonItem)_item).Owner;
                coll = owner.GetItems(ItemListType.Items);

                if (sb != null)
                {                    
                    // As in DeleteElement, a status bar's Items collection is treated as
                    // LeftPaneItems, with RightPaneItems searched second.
                    idx = ((RibbonItemCollectionBase) coll).IndexOfRef(_item);
                    if (idx >= 0) 
                        pd = TypeDescriptor.GetProperties(owner).Find("LeftPaneItems", false);
                    else {
                        coll = owner.GetItems(ItemListType.RightPaneItems);

                        pd = TypeDescriptor.GetProperties(owner).Find("RightPaneItems", false);
                        idx = ((RibbonItemCollectionBase)coll).IndexOfRef(_item);     
                    }          
                }
                else
                {
                    // Outside a status bar the owner must be a RibbonItem whose element accepts
                    // the pasted element, or a RibbonGroup; any other owner rejects the paste.
                    if ((owner as RibbonItem) != null)
                    {
                        if (!((RibbonItem)owner).XRibbonElement.CanAcceptDrop(item.XRibbonElement))
                        {
                            item.Dispose();
                            return null;
                        }
                    }
                    else if ((owner as RibbonGroup)==null)
                    {
                        item.Dispose();
                        return null;
                    }

                    pd = TypeDescriptor.GetProperties(owner).Find("Items", false);    
                    if (coll != null && pd != null)     // check whether the owner supports Items
                        idx = ((RibbonItemCollectionBase) coll).IndexOfRef(_item);    
                }
                                    
                // Inserting at _item's index pushes _item right: owner items [X, _item, Y] with
                // idx 1 become [X, new, _item, Y].
                if (idx >= 0)
                {
                    var tr = _sh.DesignerHost.CreateTransaction(Localization.DesignStrings.MiscStrings.Paste);

                    if (!_sh.Changing((Component)owner, pd))
                    {
                        item.Dispose();
                        tr.Cancel();
                        return null;
                    }

                    ((RibbonItemCollectionBase) coll).Insert(idx, item);
                                        
                    _sh.Changed((Component)owner, pd);
                    item.Load(nd, this._sh.RibbonControl);

                    this._sh.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
                    
                    tr.Commit();
                    _sh.ResetGlyphs();

                    return item;
                }
            }

            item.Dispose();
            return null;
        }       
        #endregion
        
        /// <summary>
        /// Base behavior runs first; each null check covers the add/remove pair created with that
        /// button.
        /// </summary>
        protected override void FloatieShowing()
        {
            base.FloatieShowing();
            if (_addToQatButton != null)
                this.UpdateQatButtonsVisibility();
            if (_addToHotItemsButton != null)
                this.UpdateHotItemsButtonsVisibility();
        }

        /// <summary>
        /// Buttons are added in this order: clipboard commands (skipped when the item belongs to a
        /// RibbonQat, with a flag for RibbonControlHost), image if the element supports an image
        /// property, text except for progress and track bars, misc always, then the four Qat and
        /// hot-item buttons when the element can be added to the Qat.
        /// </summary>
        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;

            if (!(_item.ItemOwner is RibbonQat))
                AddClipboardCommands(_item is RibbonControlHost);

            ToolStripButton but;

            if (this._item.XRibbonElement.SupportsImageProperty())
            {
                but = new ToolStripButton();
                but.Image = ImageUtil.FloatieImage;
                but.Click += OnImageButtonClick;
                but.ToolTipText = Localization.DesignStrings.MiscStrings.ChangeImage;
                _floatie.Items.Add(but);
            }
            if (!(_item is RibbonProgressBar) && !(_item is RibbonTrackBar))
            {
                but = new ToolStripButton();
                but.Image = ImageUtil.FloatieText;
                but.Click += OnTextButtonClick;
                but.ToolTipText = Localization.DesignStrings.MiscStrings.TextSettings;
                _floatie.Items.Add(but);
            }

            but = new ToolStripButton();
            but.Image = ImageUtil.FloatieMisc;
            but.Click += OnMiscButtonClick;
            but.ToolTipText = Localization.DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(but);
            
            if (this._item.XRibbonElement.CanBeAddedToQat)
            {
                _addToQatButton = new ToolStripButton();
                _addToQatButton.Image = ImageUtil.AddToQat;
                _addToQatButton.Click += OnAddToQatButtonClick;
                _addToQatButton.ToolTipText = Localization.DesignStrings.MiscStrings.AddToQuickAccessToolbar;
                _floatie.Items.Add(_addToQatButton);

                _removeFromQatButton = new ToolStripButton();
                _removeFromQatButton.Image = ImageUtil.RemoveFromQat;
                _removeFromQatButton.Click += OnRemoveFromQatButtonClick;
                _removeFromQatButton.ToolTipText = Localization.DesignStrings.MiscStrings.RemoveFromQat;
                _floatie.Items.Add(_removeFromQatButton);

                _addToHotItemsButton = new ToolStripButton();
                _addToHotItemsButton.Image = ImageUtil.AddToHotItems;
                _addToHotItemsButton.Click += OnAddToHotItemsButtonClick;
                _addToHotItemsButton.ToolTipText = Localization.DesignStrings.MiscStrings.AddToHotItemList;
                _floatie.Items.Add(_addToHotItemsButton);

                _removeFromHotItemsButton = new ToolStripButton();
                _removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
                _removeFromHotItemsButton.Click += OnRemoveFromHotItemsButtonClick;
                _removeFromHotItemsButton.ToolTipText = Localization.DesignStrings.MiscStrings.RemoveFromHot;
                _floatie.Items.Add(_removeFromHotItemsButton);
            }
        }
    }
}
