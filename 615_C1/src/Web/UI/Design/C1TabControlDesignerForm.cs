/*
 * Drives the tab control's item editor form. The tab control is shown as a root tree node with one
 * child per tab page, and the base editor form calls the overrides here to build nodes, enable
 * commands, create, insert and delete pages, render a preview and apply renamed labels. Each
 * node's Tag holds a C1NodeInfo that pairs the control or page with the C1ItemInfo describing its
 * kind. FillAvailableControlItems supplies those descriptions, and GetItemInfo looks them up
 * through the private ItemType enum. Renames are written back as the control's ID or the page's
 * Text through TypeDescriptor.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using C1.Web.UI.Controls.C1TabControl;
using System.IO;
using System.Text;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
    public class C1TabControlDesignerForm : C1BaseItemEditorForm
	{
        /// <summary>
        /// The control being edited; the tree root, Delete and the preview all work on this
        /// instance.
        /// </summary>
        C1.Web.UI.Controls.C1TabControl.C1TabControl _tabControl;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        public C1TabControlDesignerForm(C1.Web.UI.Controls.C1TabControl.C1TabControl tabControl)
            : base(tabControl)
        {
            // Any exception raised while initializing the form is shown in a message box instead
            // of escaping the constructor.
            try
            {
                this._tabControl = tabControl;
                InitializeComponent();
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message);
            }
        }

        
        /// <summary>
        /// Stored in C1ItemInfo.ItemType and cast back when comparing; None has no description in
        /// FillAvailableControlItems.
        /// </summary>
        private enum ItemType
        {
            None = 0,
            TabPage,
            TabControl
        }

        protected override void LoadControl(TreeView mainTreeView)
        {
            mainTreeView.BeginUpdate();
            mainTreeView.Nodes.Clear();
            TreeNode tabControlNode = new TreeNode();
            C1ItemInfo itemInfo = GetItemInfo(GetItemType(_tabControl));
            // A control with no ID is labeled with the TabControl description's DefaultNodeText,
            // "C1TabControl".
            string nodeText = _tabControl.ID==null? itemInfo.DefaultNodeText : _tabControl.ID.ToString();
            C1NodeInfo nodeInfo = new C1NodeInfo(_tabControl, itemInfo, nodeText);
            SetNodeAttributes(tabControlNode, nodeInfo);

            foreach (C1TabPage page in _tabControl.TabPages)
            {
                TreeNode tabPageNode = new TreeNode();
                // Page nodes are labeled with the page's Text, not its ID.
                nodeText = page.Text;
                itemInfo = GetItemInfo(GetItemType(page));
                nodeInfo = new C1NodeInfo(page, itemInfo, nodeText);
                SetNodeAttributes(tabPageNode, nodeInfo);
                tabControlNode.Nodes.Add(tabPageNode);
            }

            mainTreeView.Nodes.Add(tabControlNode);
            // The root is selected and the whole tree expanded, so the editor opens on the tab
            // control with all pages visible.
            mainTreeView.SelectedNode = mainTreeView.Nodes[0];
            mainTreeView.ExpandAll();
            mainTreeView.EndUpdate();
        }

        /// <summary>
        /// Linear search over ItemsInfo; returns null when no description has a matching type, as
        /// for ItemType.None.
        /// </summary>
        private C1ItemInfo GetItemInfo(ItemType itemType)
        {
            foreach (C1ItemInfo info in ItemsInfo)
            {
                if ((ItemType)info.ItemType == itemType)
                    return info;
            }
            return null;
        }

        private ItemType GetItemType(object obj)
        {
            // Any object that is neither a page nor a tab control is also classed as TabPage.
            ItemType type = ItemType.TabPage;

            if (obj is C1TabPage)
            {
                type = ItemType.TabPage;
            }
            else if (obj is C1TabControl)
            {
                type = ItemType.TabControl;
            }

            return type;
        }

        /// <summary>
        /// The TabPage description comes first and is the default; the TabControl description is
        /// hidden (Visible false) and only describes the root node.
        /// </summary>
        protected override List<C1ItemInfo> FillAvailableControlItems()
        {
            List<C1ItemInfo> ret = new List<C1ItemInfo>();

            C1ItemInfo itemInfo = new C1ItemInfo();
            itemInfo.ItemType = ItemType.TabPage;
            itemInfo.EnableChildItems = true;
            itemInfo.ContextMenuStripText = "TabPage";
            itemInfo.NodeImage = C1.Web.UI.Design.Properties.Resources.RootItemIco;
            itemInfo.DefaultNodeText = "C1TabPage";
            itemInfo.Visible = true;
            itemInfo.Default = true;
            ret.Add(itemInfo);

            itemInfo = new C1ItemInfo();
            itemInfo.ItemType = ItemType.TabControl;
            itemInfo.EnableChildItems = true;
            itemInfo.ContextMenuStripText = "TabControl";
            itemInfo.NodeImage = C1.Web.UI.Design.Properties.Resources.GroupIco;
            itemInfo.DefaultNodeText = "C1TabControl";
            itemInfo.Visible = false;
            itemInfo.Default = false;
            ret.Add(itemInfo);

            return ret;

        }

        protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
        {
            // Add is enabled only on the root node, so new pages go under the tab control; Delete
            // only on pages; Rename on both. Reordering, clipboard, type-change and XML commands
            // are all off.
            AllowAdd = ((ItemType)itemInfo.ItemType == ItemType.TabControl);
            AllowInsert = false;
            AllowChangeType = false;
            AllowCopy = false;
            AllowPaste = false;
            AllowCut = false;
            AllowDelete = ((ItemType)itemInfo.ItemType == ItemType.TabPage);
            AllowRename = true;
            AllowMoveUp = false;
            AllowMoveDown = false;
            AllowMoveLeft = false;
            AllowMoveRight = false;
            AllowSaveXML = false;

            base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
        }

        protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
        {
            C1NodeInfo nodeInfo;
            string nodeText;

            // A C1TabPage is created whatever description is passed in.
            C1TabPage tp = new C1TabPage();
            // The text is the next unused text based on DefaultNodeText among the sibling nodes,
            // and it becomes both the page's Text and the node label.
            nodeText = this.GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
            tp.Text = nodeText;
            nodeInfo = new C1NodeInfo(tp, itemInfo, nodeText);
            nodeInfo.NodeText = nodeText;

            return nodeInfo;
        }

        protected override void Insert(Object tp, Object destinationItem, int destinationIndex)
        {
            // The destination is expected to be a C1TabControl and tp a C1TabPage; a failed cast
            // or bad index is shown with its stack trace instead of being thrown.
            try
            {
                ((C1.Web.UI.Controls.C1TabControl.C1TabControl)destinationItem).TabPages.AddAt(destinationIndex, (C1.Web.UI.Controls.C1TabControl.C1TabPage)tp);
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message + "," + E.StackTrace);
            }
        }

        protected override void Delete(Object item)
        {
            try
            {
                // The page is removed from the edited tab control's Controls collection.
                this._tabControl.Controls.Remove((C1.Web.UI.Controls.C1TabControl.C1TabPage)item);
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message + "," + E.StackTrace);
            }
        }

        /// <summary>
        /// CRLF separating the lines of the preview document.
        /// </summary>
        const string NEW_LINE = "\r\n";

        internal override void ShowPreviewHtml(C1WebBrowser previewer)
        {
            try
            {
                string content = "";

                StringBuilder builder = new StringBuilder();
                StringWriter swriter = new StringWriter(builder);

                HtmlTextWriter writer = new HtmlTextWriter(swriter);
                // The control renders itself into the StringBuilder through the HtmlTextWriter,
                // and the result becomes the body of an XHTML 1.0 Transitional page with an empty
                // head.
                _tabControl.RenderControl(writer);
                content = builder.ToString();

                string pc="";
                pc += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + NEW_LINE;
                pc += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">" + NEW_LINE;
                pc += "<head>" + NEW_LINE;
                pc += "</head>" + NEW_LINE;
                pc += "<body>" + NEW_LINE;
                pc += content + NEW_LINE;
                pc += "</body>" + NEW_LINE;
                pc += "</html>" + NEW_LINE;

                previewer.DocumentWrite(pc, _tabControl);
            }
            catch (Exception E)
            {
                // The message reports whether the previewer's Document was null, along with the
                // error text and stack trace.
                MessageBox.Show("previewer.Document=" + (previewer.Document == null) + "?" + E.Message +",,,," + E.StackTrace);
            }
        }

        protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
        {
            // The cancel flag is passed by reference so FinishLabelEdit can report it back to the
            // event arguments.
            bool canceled = e.CancelEdit;
            this.FinishLabelEdit(e.Node, e.Label, ref canceled);
            e.CancelEdit = canceled;
        }

        private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
        {
            string value = "";
            string strPropName = "ID";
            Object item = ((C1NodeInfo)node.Tag).Element;
            C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;

            // A null label means the edit ended without new text, so the element's current ID or
            // Text is kept as the value.
            if (text != null)
            {
                value = text;
            }
            else if (item is C1TabControl)
            {
                value = ((C1TabControl)item).ID == null ? "" : ((C1TabControl)item).ID.ToString();
            }
            else if (item is C1TabPage)
            {
                if (!string.IsNullOrEmpty(((C1TabPage)item).Text))
                {
                    value = ((C1TabPage)item).Text;
                }

                // A page with empty Text gets a generated text from DefaultNodeText, checked
                // against its sibling nodes, or against its own child nodes when it has no parent.
                if (string.IsNullOrEmpty(value))
                {
                    if (node.Parent == null)
                    {
                        value = this.GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
                    }
                    else
                    {
                        value = this.GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
                    }
                }
            }

            if (item is C1TabControl)
            {
                strPropName = "ID";
            }
            else if (item is C1TabPage)
            {
                strPropName = "Text";
            }
            // The value is set through the property descriptor: the tab control's ID or the page's
            // Text, with "ID" kept as the name for any other element.
            TypeDescriptor.GetProperties(item)[strPropName].SetValue(item, value);

            // The property grid is refreshed before the node label takes the same value, keeping
            // the grid and the tree in step.
            RefreshPropertyGrid();
            node.Text = value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Sets the 492 by 516 client size and the localized title.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 516);
            this.Name = "C1TabControl Designer Form";
            this.Text = C1Localizer.GetString("C1TabControl.DesignerForm.Title");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
	}
}
