/*
 * Base for the design-time floaties attached to ribbon elements. It builds an optional Actions
 * drop-down with clipboard commands, routes those commands to overridable hooks, and answers the
 * floatie host through IFloatieOwner. Attach stores the design support object and creates the
 * floatie once, and CreateFloatie and BuildMenu both rely on floatie being set by then. Copy
 * serializes subclass content as XML under a custom clipboard format. Paste reads that XML back
 * and hands the first element to a factory chosen by the root's element value.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;
using C1.Util.Design.Floaties;

#region RibbonFloatieBase

internal abstract class RibbonFloatieBase : IFloatieOwner, IDisposable
{
    /// <summary>
    /// Name under which copied XML is stored on and read from the clipboard.
    /// </summary>
    internal static readonly string ClipboardFormat = "C1Ribbon Format";

    protected RibbonDesignSupport designer;
    protected ToolStripDropDownButton actionsButton;
    protected PopupFloatie floatie;

    /// <summary>
    /// Menu items built by BuildMenu; they stay null until it runs, and cut, copy and paste stay
    /// null when it runs for items.
    /// </summary>
    internal ToolStripMenuItem cutItem;

    internal ToolStripMenuItem copyItem;

    internal ToolStripMenuItem pasteItem;

    internal ToolStripMenuItem deleteItem;

    internal abstract Element RibbonElement { get; }

    internal abstract bool CanShowFloatie();

    internal abstract Point GetFloatieLocation();

    internal abstract void CreateFloatie();

    public void Dispose()
    {
        // Disposing also nulls the field, so a later Attach creates a fresh floatie.
        if (floatie != null)
        {
            floatie.Dispose();
            floatie = null;
        }
    }

    internal virtual void Attach(RibbonDesignSupport designSupport)
    {
        designer = designSupport;
        if (floatie == null)
        {
            CreateFloatie();
            // CreateFloatie must assign floatie, because its popup delay is set to zero right
            // after; repeated Attach calls reuse the existing floatie.
            floatie.AutoPopupDelay = TimeSpan.Zero;
        }
    }

    internal void OnHelpVisibleChanged(object sender, EventArgs e)
    {
        // The pending-refresh flag follows the help visibility; while it is set,
        // HelpTextGlyph.Paint draws even when the cursor is outside.
        designer.IsPendingRefresh = ((PopupFloatie)sender).HelpVisible;
        if (designer.IsPendingRefresh)
        {
            IRibbonItem item = designer.SelectedItem;
            string str = string.Empty;
            // A status bar shows the pane text that matches where the bottom-bar glyph sits, a QAT
            // group button shows its inner group, any other item shows its own ToString, and no
            // selection gives empty text.
            if (item is C1StatusBar)
            {
                if (designer.BottomBarGlyph.InRightPane)
                {
                    str = DesignStrings.MiscStrings.SbRightPaneItems;
                }
                else
                {
                    str = DesignStrings.MiscStrings.SbLeftPaneItems;
                }
            }
            else if (item is RibbonQatGroupButton)
            {
                str = ((RibbonQatGroupButton)item).InnerGroup.ToString();
            }
            else if (item != null)
            {
                str = item.ToString();
            }
            designer.SetEditorText(str);
        }
    }

    internal void BuildMenu(bool forItems)
    {
        // CreateActionsButton adds to floatie.Items, so the floatie must already exist.
        CreateActionsButton();
        // For items only Delete is offered; otherwise Cut, Copy and Paste come before it.
        if (!forItems)
        {
            cutItem = new ToolStripMenuItem();
            cutItem.Image = ImageUtil.CutAction;
            cutItem.Click += new EventHandler(OnClipboardCutClick);
            cutItem.Text = DesignStrings.MiscStrings.Cut;
            cutItem.ShortcutKeys = Keys.Control | Keys.X;
            actionsButton.DropDownItems.Add(cutItem);

            copyItem = new ToolStripMenuItem();
            copyItem.Image = ImageUtil.CopyAction;
            copyItem.Click += new EventHandler(OnClipboardCopyClick);
            copyItem.Text = DesignStrings.MiscStrings.Copy;
            copyItem.ShortcutKeys = Keys.Control | Keys.C;
            actionsButton.DropDownItems.Add(copyItem);

            pasteItem = new ToolStripMenuItem();
            pasteItem.Image = ImageUtil.PasteAction;
            pasteItem.Click += new EventHandler(OnClipboardPasteClick);
            pasteItem.Text = DesignStrings.MiscStrings.Paste;
            pasteItem.ShortcutKeys = Keys.Control | Keys.V;
            actionsButton.DropDownItems.Add(pasteItem);
        }

        deleteItem = new ToolStripMenuItem();
        deleteItem.Image = ImageUtil.DeleteAction;
        deleteItem.Click += new EventHandler(OnClipboardDeleteClick);
        deleteItem.Text = DesignStrings.MiscStrings.Delete;
        deleteItem.ShortcutKeys = Keys.Delete;
        actionsButton.DropDownItems.Add(deleteItem);
    }

    protected void CreateActionsButton()
    {
        actionsButton = new ToolStripDropDownButton();
        actionsButton.Image = ImageUtil.FloatieActions;
        this.actionsButton.DropDownOpening += new EventHandler(this.OnClipboardActionsOpening);
        actionsButton.DropDownClosed += new EventHandler(OnClipboardActionsClosed);
        actionsButton.ToolTipText = DesignStrings.MiscStrings.Actions;
        floatie.Items.Add(actionsButton);
    }

    void OnClipboardActionsOpening(object sender, EventArgs e)
    {
        OpenActionsDropDown();
    }

    void OnClipboardActionsClosed(object sender, EventArgs ea)
    {
        CloseActionsDropDown();
    }

    protected virtual void OpenActionsDropDown()
    {
        // Opening the menu closes any floatie form and flags the drop-down as visible, which also
        // hides the help caption until CloseActionsDropDown clears the flag.
        this.designer.DesignerClient.CloseFloatieForm();
        this.designer.DesignerClient.DropDownVisible = true;
    }

    protected virtual void CloseActionsDropDown()
    {
        this.designer.DesignerClient.DropDownVisible = false;
    }

    /* Clipboard support */

    void OnClipboardCutClick(object sender, EventArgs e)
    {
        // Each clipboard handler catches any exception and shows its message with a prefix for the
        // action, so a failed command does not escape the click.
        try
        {
            // Cut needs both CanCut and CanDelete; the copy handler below is also gated by CanCut.
            if (CanCut() && CanDelete())
            {
                CutSelection();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(DesignStrings.MiscStrings.CutFailed + ex.Message);
        }
    }

    void OnClipboardCopyClick(object sender, EventArgs e)
    {
        try
        {
            if (CanCut())
            {
                CopySelection();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(DesignStrings.MiscStrings.CopyFailed + ex.Message);
        }
    }

    void OnClipboardPasteClick(object sender, EventArgs e)
    {
        try
        {
            if (CanPaste())
            {
                PasteSelection();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(DesignStrings.MiscStrings.PasteFailed + ex.Message);
        }
    }

    void OnClipboardDeleteClick(object sender, EventArgs e)
    {
        try
        {
            if (CanDelete())
            {
                DeleteSelection();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(DesignStrings.MiscStrings.DeleteFailed + ex.Message);
        }
    }

    protected virtual bool CanCut()
    {
        return true;
    }

    protected virtual bool CanPaste()
    {
        return true;
    }

    protected virtual bool CanDelete()
    {
        return true;
    }

    protected virtual void CutSelection()
    {
        // Default cut is copy followed by delete, so overrides of either hook take part in it.
        CopySelection();
        DeleteSelection();
    }

    protected virtual void WriteClipboardContent(XmlTextWriter wr)
    {
    }

    protected virtual void CopySelection()
    {
        // Wraps whatever WriteClipboardContent writes in a single ribbon root element and stores
        // the whole document as one string.
        System.IO.StringWriter strW = new System.IO.StringWriter();
        XmlTextWriter xmlWr = new XmlTextWriter(strW);
        xmlWr.WriteStartElement("ribbon");
        WriteClipboardContent(xmlWr);
        xmlWr.WriteEndElement();
        xmlWr.Close();
        Clipboard.SetData(ClipboardFormat, strW.ToString());
    }

    protected virtual RibbonContextualTabGroup CreateContextualTabGroup(XmlNode group)
    {
        // Each factory uses the node's id value as the new object's Name, or empty when it is
        // absent.
        return new RibbonContextualTabGroup() { Name = XmlUtil.Read(group, "id", string.Empty) };
    }

    protected virtual RibbonTab CreateTab(XmlNode tab)
    {
        return new RibbonTab() { Name = XmlUtil.Read(tab, "id", string.Empty) };
    }

    protected virtual RibbonGroup CreateGroup(XmlNode group)
    {
        return new RibbonGroup() { Name = XmlUtil.Read(group, "id", string.Empty) };
    }

    protected virtual RibbonItem CreateItem(XmlNode item)
    {
        // Items are built by RibbonItem.Create against the designer's ribbon control.
        return RibbonItem.Create(item, this.designer.RibbonControl);
    }

    protected virtual void PasteSelection()
    {
        // Absent or empty data ends the paste without updating the control.
        if (!Clipboard.ContainsData(ClipboardFormat))
        {
            return;
        }
        string xmlData = Clipboard.GetData(ClipboardFormat) as string;
        if (string.IsNullOrEmpty(xmlData))
        {
            return;
        }

        System.IO.StringReader strR = new System.IO.StringReader(xmlData);
        System.Xml.XmlDocument doc = new XmlDocument();
        // A null resolver stops the document from resolving external entities or DTDs.
        doc.XmlResolver = null;
        XmlDocumentExt.LoadTextReader(doc, strR, null);

        XmlNode root = doc.SelectSingleNode("ribbon");
        string elemName = XmlUtil.Read(root, "element", string.Empty);
        // Non-element nodes such as whitespace are skipped, and only the first element child is
        // used: each branch breaks after it, and an unrecognized element value stops the loop
        // without creating anything.
        foreach (XmlNode node in root.ChildNodes)
        {
            if (node.NodeType == XmlNodeType.Element)
            {
                if (elemName == "Item")
                {
                    CreateItem(node);
                    break;
                }
                if (elemName == "Group")
                {
                    CreateGroup(node);
                    break;
                }
                if (elemName == "Tab")
                {
                    CreateTab(node);
                    break;
                }
                if (elemName == "TabGroup")
                {
                    CreateContextualTabGroup(node);
                    break;
                }
                break;
            }
        }
        // Runs for every paste that got past the clipboard checks, whether or not a factory was
        // called.
        this.designer.RibbonControl.Update(true, true);
    }

    protected virtual void DeleteSelection()
    {
    }

    #region The actual ribbonbutton floatie

    internal void DisableHelp()
    {
        // Both help toggles do nothing before the floatie exists.
        if (floatie != null)
        {
            floatie.ShowHelp = false;
        }
    }

    internal void EnableHelp()
    {
        if (floatie != null)
        {
            floatie.ShowHelp = true;
        }
    }

    protected virtual void HideMainFloatie()
    {
        this.designer.DesignerClient.HideMainFloatie();
    }

    protected virtual void OnInplaceEditEnded()
    {
    }

    #endregion

    #region IFloatieOwner

    Control IFloatieOwner.Control
    {
        get { return designer.DesignSurface; }
    }

    internal bool CanShowFloatieForm
    {
        get
        {
            // Showing requires design time with no in-place form, pause or open drop-down; then an
            // XRibbonElement with a host control follows that control's visibility, and any other
            // element counts as visible.
            bool visible = false;
            if (RibbonDesignSupport.DesignTimeEnabled && !this.designer.DesignerClient.InplaceFormVisible && !this.designer.IsPaused && !this.designer.IsDropDownOpen)
            {
                XRibbonElement xre = RibbonElement as XRibbonElement;
                if (xre != null && xre.HostControl != null)
                {
                    visible = xre.HostControl.Visible;
                }
                else
                {
                    visible = true;
                }
            }
            return visible;
        }
    }

    Form IFloatieOwner.Ribbon
    {
        get { return designer.DesignSurface.FindForm(); }
    }

    System.ComponentModel.Design.IDesignerEventService IFloatieOwner.DesignerEventService
    {
        get { return designer.DesignerEventService; }
    }

    bool IFloatieOwner.CursorInside
    {
        // The host treats the cursor as inside only when both the general conditions and the
        // subclass test pass.
        get { return CanShowFloatieForm && CanShowFloatie(); }
    }

    Point IFloatieOwner.PopupLocation
    {
        get { return GetFloatieLocation(); }
    }

    double IFloatieOwner.FloatieOpacity
    {
        // The floatie is fully opaque.
        get { return 1; }
    }

    void IFloatieOwner.KeepShowing()
    {
        // The host's keep-showing request is routed to HideMainFloatie, which by default asks the
        // designer client to hide its main floatie.
        HideMainFloatie();
    }

    void IFloatieOwner.AllowFocus()
    {
        // Focus permission is routed to the OnInplaceEditEnded hook, which is empty by default.
        OnInplaceEditEnded();
    }
    #endregion
}

#endregion
