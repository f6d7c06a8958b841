/*
 * Holds the floatie behavior shared by ribbon design-time element owners. A derived class supplies
 * the element, hit test, popup position and buttons, and this class wires them into IFloatieOwner
 * and can add an actions drop-down for cut, copy, paste and delete. InitFloatie must run first,
 * since it stores the ServiceHolder that most members read and creates the popup once. Copy and
 * paste exchange an XML string under a custom clipboard format, and the root's element value picks
 * how the first child is rebuilt. Errors in command handlers are shown in a message box instead of
 * propagating.
 */
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon.Localization;
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.Ribbon.Design
{
    /// <summary>
    /// The class knows how to show floatie for particular Ribbon element (grouop, toggle group, tool bar, tab, etc.).
    /// </summary>
    internal abstract class BaseFloatieOwner : IFloatieOwner, IDisposable
    {
        #region ** fields

        /// <summary>
        /// Set by InitFloatie and null before that, so members that read it need InitFloatie to
        /// have run.
        /// </summary>
        protected ServiceHolder _sh;
        /// <summary>
        /// Created only by CreateActionsButton, so it stays null for owners that never add the
        /// actions menu.
        /// </summary>
        protected ToolStripDropDownButton _actionsButton;

        /// <summary>
        /// Created lazily by the derived CreateFloatie and released by Dispose.
        /// </summary>
        protected PopupFloatie _floatie;

        /// <summary>
        /// Filled by AddClipboardCommands. Cut, copy and paste stay null when only the delete item
        /// is requested.
        /// </summary>
        internal ToolStripMenuItem _cut, _copy, _paste, _del;

        /// <summary>
        /// Clipboard format name shared by CopyElement and PasteElement. Paste reads only data
        /// stored under this name.
        /// </summary>
        static internal readonly string C1RibbonFormat = "C1Ribbon Format";
        #endregion

        #region ** floatie stuff

        internal abstract Element Element { get; }
        internal abstract bool IsCursorInsideElement();

        internal abstract Point GetFloatiePosition();
        internal abstract void CreateFloatie();

        /// <summary>
        /// Nulls the field after disposing, so a second call does nothing and a later InitFloatie
        /// builds a fresh floatie.
        /// </summary>
        public void Dispose()
        {
            if (_floatie != null)
            {
                _floatie.Dispose();
                _floatie = null;
            }
        }

        /// <summary>
        /// Stores the service holder on every call but builds the floatie only the first time. A
        /// subclass's CreateFloatie must set _floatie, or setting AutoPopupDelay below throws a
        /// NullReferenceException.
        /// </summary>
        internal virtual void InitFloatie(ServiceHolder sh)
        {
            _sh = sh;

            if (_floatie == null)
            {
                CreateFloatie();
                // do not show popup on hover
                _floatie.AutoPopupDelay = TimeSpan.Zero;
            }
        }

        internal void FloatieHelpVisibleChanged(object sender, System.EventArgs e)
        {
            // Copies the floatie's help state into the service holder. If help is now on, it picks
            // a status text from the hovered item.
            _sh.FloatieHelpVisible = ((PopupFloatie)sender).HelpVisible;

            if (_sh.FloatieHelpVisible)
            {
                IRibbonItem hoverItem = _sh.Hovering;
                string text = string.Empty;

                // Status bar text depends on whether the current pane glyph is the right pane. A
                // QAT group button reports its inner group, and any other item reports its own
                // ToString.
                if (hoverItem is C1StatusBar)
                {
                    if (!_sh.StatusBarPaneGlyph.CurrentIsRightPane)
                    {
                        text = DesignStrings.MiscStrings.SbLeftPaneItems;
                    }
                    else
                    {
                        text = DesignStrings.MiscStrings.SbRightPaneItems;
                    }
                }
                else if (hoverItem is RibbonQatGroupButton)
                {
                    text = ((RibbonQatGroupButton)hoverItem).InnerGroup.ToString();
                }
                else if (hoverItem != null)
                {
                    text = hoverItem.ToString();
                }

                // Passes an empty string when nothing is hovered.
                _sh.UpdateStatus(text);
            }
        }

        /// <summary>
        /// Needs _floatie to exist, because CreateActionsButton adds the drop-down to it. Each call
        /// adds another actions button, so calling it twice yields two.
        /// </summary>
        internal void AddClipboardCommands(bool deleteButtonOnly)
        {
            CreateActionsButton();

            if (!deleteButtonOnly)
            {
                _cut = new ToolStripMenuItem();
                _cut.Image = ImageUtil.CutAction;
                _cut.Click += new System.EventHandler(cutMenuItem_Click);
                _cut.Text = DesignStrings.MiscStrings.Cut;
                _cut.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X;
                _actionsButton.DropDown.Items.Add(_cut);

                _copy = new ToolStripMenuItem();
                _copy.Image = ImageUtil.CopyAction;
                _copy.Click += new System.EventHandler(copyMenuItem_Click);
                _copy.Text = DesignStrings.MiscStrings.Copy;
                _copy.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
                _actionsButton.DropDown.Items.Add(_copy);

                _paste = new ToolStripMenuItem();
                _paste.Image = ImageUtil.PasteAction;
                _paste.Click += new System.EventHandler(pasteMenuItem_Click);
                _paste.Text = DesignStrings.MiscStrings.Paste;
                _paste.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
                _actionsButton.DropDown.Items.Add(_paste);
            }

            _del = new ToolStripMenuItem();
            _del.Image = ImageUtil.DeleteAction;
            _del.Click += new System.EventHandler(deleteMenuItem_Click);
            _del.Text = DesignStrings.MiscStrings.Delete;
            _del.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            _actionsButton.DropDown.Items.Add(_del);
        }

        /// <summary>
        /// Appends the drop-down after any buttons already on the floatie.
        /// </summary>
        protected void CreateActionsButton()
        {
            _actionsButton = new ToolStripDropDownButton();
            _actionsButton.Image = ImageUtil.FloatieActions;
            _actionsButton.DropDownOpening += new System.EventHandler(actionsButton_DropDownOpening);
            _actionsButton.DropDownClosed += new System.EventHandler(actionsButton_DropDownClosed);
            _actionsButton.ToolTipText = DesignStrings.MiscStrings.Actions;
            _floatie.Items.Add(_actionsButton);
        }

        private void actionsButton_DropDownOpening(object sender, System.EventArgs e)
        {
            ActionDropDownOpening();
        }

        private void actionsButton_DropDownClosed(object sender, System.EventArgs e)
        {
            ActionDropDownClosed();
        }

        protected virtual void ActionDropDownOpening()
        {
            // Closes any open floatie form and marks the drop-down as visible. StatusGlyph.Paint
            // skips drawing while that flag is set.
            _sh.RibbonDesigner.CloseFloatieForm();
            _sh.RibbonDesigner.DropDownVisible = true;
        }

        protected virtual void ActionDropDownClosed()
        {
            // Clears the flag so the status glyph can paint again.
            _sh.RibbonDesigner.DropDownVisible = false;
        }

        private void cutMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Cut needs both copy and delete to be allowed. If either check is false, the
                // click does nothing and shows no message.
                if (CanCopyElement() && CanDeleteElement())
                {
                    CutElement();
                }
            }
            catch (Exception ex)
            {
                // Any exception from cutting is shown with the localized failure prefix followed
                // by the exception message. The other three handlers follow the same pattern.
                MessageBox.Show(DesignStrings.MiscStrings.CutFailed + ex.Message);
            }
        }

        private void copyMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (CanCopyElement())
                {
                    CopyElement();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(DesignStrings.MiscStrings.CopyFailed + ex.Message);
            }
        }

        private void pasteMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (CanPasteElement())
                {
                    PasteElement();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(DesignStrings.MiscStrings.PasteFailed + ex.Message);
            }
        }

        private void deleteMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (CanDeleteElement())
                {
                    DeleteElement();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(DesignStrings.MiscStrings.DeleteFailed + ex.Message);
            }
        }

        /// <summary>
        /// The defaults allow all actions. Derived owners such as the application menu's return
        /// false.
        /// </summary>
        protected virtual bool CanCopyElement()
        {
            return true;
        }

        protected virtual bool CanPasteElement()
        {
            return true;
        }

        protected virtual bool CanDeleteElement()
        {
            return true;
        }

        protected virtual void CutElement()
        {
            // Copy runs first so the element is on the clipboard before it is deleted. If copying
            // throws, delete is not attempted.
            CopyElement();
            DeleteElement();
        }

        /// <summary>
        /// Empty by default, so a plain copy puts only an empty ribbon root on the clipboard unless
        /// a subclass writes the element here.
        /// </summary>
        protected virtual void SaveElement(XmlTextWriter w)
        {
        }

        protected virtual void CopyElement()
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter w = new XmlTextWriter(sw);
            // This root name must match the "ribbon" node that PasteElement selects.
            w.WriteStartElement("ribbon");

            // save this:
            SaveElement(w);

            w.WriteEndElement();
            // Closing the writer before reading the StringWriter flushes the end tag into the
            // string.
            w.Close();

            Clipboard.SetData(C1RibbonFormat, sw.ToString());
        }

        /// <summary>
        /// Each base paste helper builds a new object named from the node's "id" value, with an
        /// empty string as the default, and returns it. PasteElement does not use the returned
        /// object.
        /// </summary>
        protected virtual RibbonContextualTabGroup PasteTabGroup(XmlNode nd)
        {
            RibbonContextualTabGroup gp = new RibbonContextualTabGroup();

            gp.Name = XmlUtil.Read(nd, "id", string.Empty);

            return gp;
        }

        protected virtual RibbonTab PasteTab(XmlNode nd)
        {
            RibbonTab tab = new RibbonTab();

            tab.Name = XmlUtil.Read(nd, "id", string.Empty);

            return tab;
        }

        protected virtual RibbonGroup PasteGroup(XmlNode nd)
        {
            RibbonGroup group = new RibbonGroup();

            group.Name = XmlUtil.Read(nd, "id", string.Empty);

            return group;
        }

        protected virtual RibbonItem PasteItem(XmlNode nd)
        {
            // Delegates to RibbonItem.Create with the ribbon control being designed.
            return RibbonItem.Create(nd, _sh.RibbonControl);
        }

        protected virtual void PasteElement()
        {
            // Returns without a message when the clipboard lacks the format or holds an empty or
            // non-string value.
            if (!Clipboard.ContainsData(C1RibbonFormat))
            {
                return;
            }

            string s = Clipboard.GetData(C1RibbonFormat) as string;
            if (string.IsNullOrEmpty(s))
            {
                return;
            }

            StringReader sr = new StringReader(s);
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the document from fetching external resources, such as DTDs,
            // while loading the clipboard text.
            doc.XmlResolver = null;
            doc.Load(sr);
            // If no top-level ribbon element exists, r is null. The resulting exception reaches
            // the paste click handler's message box.
            XmlNode r = doc.SelectSingleNode("ribbon");
            // Expected values are Item, Group, Tab or TabGroup. Any other value pastes nothing,
            // but the loop still stops at the first element child.
            string et = XmlUtil.Read(r, "element", string.Empty);

            foreach (XmlNode nd in r.ChildNodes)
            {
                if (nd.NodeType == XmlNodeType.Element)
                {
                    if (et == "Item")
                    {
                        PasteItem(nd);
                    }
                    else if (et == "Group")
                    {
                        PasteGroup(nd);
                    }
                    else if (et == "Tab")
                    {
                        PasteTab(nd);
                    }
                    else if (et == "TabGroup")
                    {
                        PasteTabGroup(nd);
                    }

                    // Only the first element child is handled. Text or comment nodes before it are
                    // skipped.
                    break;
                }
            }

            // The control is refreshed even when nothing matched the element kind.
            _sh.RibbonControl.Update(true, true);
        }

        /// <summary>
        /// Empty by default, so delete, and the second step of cut, do nothing unless overridden.
        /// </summary>
        protected virtual void DeleteElement()
        {
        }

        internal void BeforeShowFloatieForm()
        {
            // Help is turned off while a floatie form shows and restored by AfterHideFloatieForm.
            // Both do nothing if no floatie exists yet.
            if (_floatie != null)
            {
                _floatie.ShowHelp = false;
            }
        }

        internal void AfterHideFloatieForm()
        {
            if (_floatie != null)
            {
                _floatie.ShowHelp = true;
            }
        }

        protected virtual void FloatieShowing()
        {
            // Reached through IFloatieOwner.KeepShowing. It hides the designer's main floatie
            // while this one is kept showing.
            _sh.RibbonDesigner.HideMainFloatie();
        }

        /// <summary>
        /// Reached through IFloatieOwner.AllowFocus, and empty here.
        /// </summary>
        protected virtual void FloatieHidden()
        {
        }

        #region ** IFloatieHost members

        Control IFloatieOwner.Control
        {
            get { return _sh.XView; }
        }
        /// <summary>
        /// True only when the smart designer is enabled and no in-place form, drag or menu is
        /// active. For an element hosted in a drop-down form, that form must also be visible. For
        /// example, during a drag it is false whatever the element.
        /// </summary>
        private bool ControlSelected
        {
            get
            {
                bool bSel = false;
                if (ServiceHolder.EnableSmartDesigner &&
                    !_sh.RibbonDesigner.InplaceFormVisible &&
                    !_sh.DragMode &&
                    !_sh.MenuVisible)
                {
                    // Elements that are not XRibbonElement, or that have no host form, count as
                    // selected once the global checks pass.
                    XRibbonElement xre = Element as XRibbonElement;
                    if (xre != null && xre.HostDropDownForm != null)
                    {
                        bSel = xre.HostDropDownForm.Visible;
                    }
                    else
                    {
                        bSel = true;
                    }
                }
                return bSel;
            }
        }

        Form IFloatieOwner.Ribbon
        {
            get { return _sh.XView.FindForm(); }
        }

        IDesignerEventService IFloatieOwner.DesignerEventService
        {
            get { return _sh.EventService; }
        }

        bool IFloatieOwner.CursorInside
        {
            get
            {
                // Short-circuits, so the derived hit test runs only when the designer state allows
                // a floatie.
                return ControlSelected && IsCursorInsideElement();
            }
        }

        Point IFloatieOwner.PopupLocation
        {
            get
            {
                return GetFloatiePosition();
            }
        }

        double IFloatieOwner.FloatieOpacity
        {
            get
            {
                // Always fully opaque.
                return 1;
            }
        }

        void IFloatieOwner.KeepShowing()
        {
            FloatieShowing();
        }

        void IFloatieOwner.AllowFocus()
        {
            FloatieHidden();
        }
        #endregion
        #endregion
    }
}
