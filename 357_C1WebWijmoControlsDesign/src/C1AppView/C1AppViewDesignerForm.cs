/*
 * Provides the tree-based item editor for the app-view control, built on C1BaseItemEditorForm. The
 * tree holds one root node for the control, with a flat list of item nodes under it. Each node's
 * type comes from GetItemType and is matched to an entry from FillAvailableControlItems. Insert,
 * delete and paste change the control's Items collection directly. Copy and paste go through one
 * in-memory stream written and read by C1AppViewSerializer. Preview wraps the designer's
 * design-time HTML in a page, and save/load use the control's own layout methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Windows.Forms;
using C1.Web.Wijmo.Controls.Base;
using C1.Web.Wijmo.Controls.C1AppView;
using System.Text;
using C1.Web.Wijmo.Controls.Design.UITypeEditors;
using System.IO;
using C1.Web.Wijmo.Controls.Design.Localization;
using System.Diagnostics;

namespace C1.Web.Wijmo.Controls.Design.C1AppView
{
    public class C1AppViewDesignerForm : C1BaseItemEditorForm
    {
        /// <summary>
        /// Enumeration represents an item type.
        /// </summary>
        private enum ItemType
        {
            /// <summary>
            /// GetItemType never returns None.
            /// </summary>
            None,
            AppViewItem,
            AppViewRoot
        }
        private C1.Web.Wijmo.Controls.C1AppView.C1AppView _appView;
        private C1AppViewDesigner _designer;


        /// <summary>
        /// Any object that is not the app view itself maps to AppViewItem, because that is the
        /// starting value. For example, passing a string gives AppViewItem.
        /// </summary>
        private ItemType GetItemType(object item)
        {
            ItemType result = ItemType.AppViewItem;
            if (item is C1.Web.Wijmo.Controls.C1AppView.C1AppView)
            {
                result = ItemType.AppViewRoot;
            }
            else if(item is C1AppViewItem)
            {
                result = ItemType.AppViewItem;
            }
            return result;
        }

        /// <summary>
        /// Builds exactly one entry per ItemType, which is what GetItemInfo relies on. The item
        /// entry is the visible default and takes no children. The root entry is hidden and is the
        /// only one that accepts child items.
        /// </summary>
        protected override List<C1ItemInfo> FillAvailableControlItems()
        {
            List<C1ItemInfo> list = new List<C1ItemInfo>();

            C1ItemInfo itemInfo = new C1ItemInfo();
            itemInfo.ItemType = ItemType.AppViewItem;
            itemInfo.EnableChildItems = false;
            itemInfo.ContextMenuStripText = C1Localizer.GetString("AppView.DesignerForm.ContextMenuAppViewItem");
            itemInfo.NodeImage = Properties.Resources.LinkItemIco;
            // This text also seeds GetNextItemTextId when CreateNodeInfo names new items.
            itemInfo.DefaultNodeText = "AppViewItem";
            itemInfo.Visible = true;
            itemInfo.Default = true;
            list.Add(itemInfo);

            itemInfo = new C1ItemInfo();
            itemInfo.ItemType = ItemType.AppViewRoot;
            itemInfo.EnableChildItems = true;
            itemInfo.ContextMenuStripText = "AppView";
            itemInfo.NodeImage = Properties.Resources.RootItemIco;
            itemInfo.DefaultNodeText = "AppView";
            itemInfo.Visible = false;
            itemInfo.Default = false;
            list.Add(itemInfo);

            return list;
        }

        /// <summary>
        /// The fields are assigned inside the try. If InitializeComponent throws, the error is
        /// shown in a message box and the form is still constructed.
        /// </summary>
        public C1AppViewDesignerForm(C1.Web.Wijmo.Controls.C1AppView.C1AppView appView, C1AppViewDesigner designer)
            : base(appView)
        {
            try
            {
                this._appView = appView;
                this._designer = designer;
                InitializeComponent();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Wraps the designer's parameterless design-time HTML in a minimal XHTML page and writes
        /// it to the previewer along with the control.
        /// </summary>
        internal override void ShowPreviewHtml(C1WebBrowser previewer)
        {
            try
            {

                string designTimeHtml = this._designer.GetDesignTimeHtml();
                string s = "";
                const string NEW_LINE = "\r\n";

                s += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + NEW_LINE;
                s += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">" + NEW_LINE;
                s += "<head>" + NEW_LINE;
                s += "</head>" + NEW_LINE;
                s += "<body>" + NEW_LINE;

                s += designTimeHtml + NEW_LINE;

                s += "</body>" + NEW_LINE;
                s += "</html>" + NEW_LINE;


                previewer.DocumentWrite(s, this._appView);
            }
            catch (Exception exc)
            {
                // The message includes whether previewer.Document is null, along with the
                // exception text and stack trace.
                MessageBox.Show("previewer.Document=" + (previewer.Document == null).ToString() + "?" + exc.Message + ",,,," + exc.StackTrace);
            }
        }
        /// <summary>
        /// Rebuilds the whole tree inside BeginUpdate/EndUpdate so it redraws once. The root node
        /// is named by the control ID, and there is one child per item, named by its Text. The root
        /// is selected and every node is expanded.
        /// </summary>
        protected override void LoadControl(TreeView mainTreeView)
        {
            mainTreeView.BeginUpdate();
            mainTreeView.Nodes.Clear();

            // Fill root item
            TreeNode treeNode = new TreeNode();
            C1ItemInfo itemInfo = GetItemInfo(GetItemType(this._appView));
            // A null ID falls back to the root entry's default text "AppView"; an ID of "appView1"
            // gives "appView1".
            string name = (this._appView.ID == null) ? itemInfo.DefaultNodeText : this._appView.ID.ToString();
            C1NodeInfo info = new C1NodeInfo(this._appView, itemInfo, name);
            SetNodeAttributes(treeNode, name, info);

            foreach (C1AppViewItem item in this._appView.Items)
            {
                TreeNode node = new TreeNode();
                name = item.Text;
                itemInfo = GetItemInfo(GetItemType(item));
                info = new C1NodeInfo(item, itemInfo, name);
                SetNodeAttributes(node, name, info);
                IterateChildNodes(node, item);
                treeNode.Nodes.Add(node);
            }
            mainTreeView.Nodes.Add(treeNode);

            // Nodes[0] always exists here, because the root node was added just above.
            mainTreeView.SelectedNode = mainTreeView.Nodes[0];
            mainTreeView.ExpandAll();

            mainTreeView.EndUpdate();
        }

        /// <summary>
        /// Only clears the node's children, so item nodes never have children in this tree.
        /// </summary>
        private void IterateChildNodes(TreeNode menuItemNode, C1AppViewItem item)
        {
            // clear off nodes
            menuItemNode.Nodes.Clear();
        }

        /// <summary>
        /// Returns null when no entry matches. GetItemType only yields types that
        /// FillAvailableControlItems registers.
        /// </summary>
        private C1ItemInfo GetItemInfo(ItemType itemType)
        {
            foreach (C1ItemInfo info in this.ItemsInfo)
            {
                if ((ItemType)info.ItemType == itemType)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets permissions from the selected node's type. The root may add, paste and rename.
        /// Items may insert, change type, copy, paste, cut, delete and rename. Moving left or right
        /// is never allowed, and moving up or down is always reported as allowed here.
        /// </summary>
        protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
        {
            AllowAdd = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AppViewRoot });
    
            AllowInsert = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AppViewItem});
            AllowChangeType = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AppViewItem });
            AllowCopy = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AppViewItem });
            AllowPaste = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AppViewItem, ItemType.AppViewRoot });
            AllowCut = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AppViewItem });
            AllowDelete = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AppViewItem });
            AllowRename = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AppViewRoot, ItemType.AppViewItem });

            AllowMoveUp = EnableMoveUp();
            AllowMoveDown = EnableMoveDown();
            AllowMoveLeft = EnableMoveLeft(itemInfo, parentItemInfo);
            AllowMoveRight = EnableMoveRight(itemInfo, previousItemInfo);

            base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
        }

        /// <summary>
        /// Returns true when the info's type equals any listed type, and false for null info. For
        /// example, root info checked against { AppViewItem } gives false.
        /// </summary>
        private bool EnableActionByItemType(C1ItemInfo itemInfo, ItemType[] types)
        {
            bool enable = false;
            if (itemInfo != null)
            {
                foreach (ItemType itemType in types)
                {
                    enable = enable || itemInfo.ItemType.Equals(itemType);
                }
            }
            return enable;
        }

        private bool EnableMoveLeft(C1ItemInfo itemInfo, C1ItemInfo parenItemInfo)
        {
            return false;
        }

        private bool EnableMoveRight(C1ItemInfo itemInfo, C1ItemInfo previousItemInfo)
        {
            return false;
        }

        private bool EnableMoveUp()
        {
            return true;
        }

        private bool EnableMoveDown()
        {
            return true;
        }

        /// <summary>
        /// The new item's ID is the control's ClientID, an underscore, then the text id. For
        /// example, ClientID "AppView1" and text id "Item2" give "AppView1_Item2". The text id also
        /// becomes the node text.
        /// </summary>
        protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
        {
            C1AppViewItem item;

            item = CreateNewItem(itemInfo);
            string textId = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
            item.ID = this._appView.ClientID +"_"+textId;
            return new C1NodeInfo(item, itemInfo, textId) { NodeText = textId };
        }

        /// <summary>
        /// destinationItem is ignored, because items are flat under the control. A failed insert is
        /// shown in a message box rather than rethrown.
        /// </summary>
        protected override void Insert(object item, object destinationItem, int destinationIndex)
        {
            try
            {
                this._appView.Items.Insert(destinationIndex, (C1AppViewItem)item);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + "," + exc.StackTrace);
            }
        }

        /// <summary>
        /// Casting a non-item, such as the root, throws InvalidCastException.
        /// </summary>
        protected override void Delete(object item)
        {
            this._appView.Items.Remove((C1AppViewItem)item);
        }

        /// <summary>
        /// One stream is created on first use and reused, so each copy replaces the last. The item
        /// info is kept so Paste can give the new node the same type.
        /// </summary>
        protected override void Copy(object item, C1ItemInfo itemInfo)
        {
            if (this._clipboardData == null)
            {
                this._clipboardData = new MemoryStream();
            }
            Copy(this._clipboardData, item);
            this._clipboardType = itemInfo;
            this.ClipboardData = true;
        }

        private void Copy(Stream buffer, object target)
        {                  
            C1AppViewSerializer serializerWidget = new C1AppViewSerializer(target);
            // Truncates the stream so that a shorter layout does not leave bytes from an earlier,
            // longer one.
            buffer.SetLength(0);
            serializerWidget.SaveLayout(buffer);
        }

        protected override void Paste(TreeNode destinationNode)
        {
            Paste(this._clipboardData, destinationNode);
        }

        private Stream _clipboardData;
        private C1ItemInfo _clipboardType;

        /// <summary>
        /// Copy must have run first, because it creates the stream. The layout is loaded into a new
        /// item owned by this control and appended to the end of Items. The node becomes a sibling
        /// when the target is an item, or a child when the target is the root. Either way it lands
        /// last, matching the collection's order.
        /// </summary>
        private void Paste(Stream buffer, TreeNode destNode)
        {                  
            C1AppViewItem item = new C1AppViewItem(_appView);
            C1AppViewSerializer serializer = new C1AppViewSerializer(item);
            // Reading must start at the beginning, whatever position the last write left.
            buffer.Seek(0, SeekOrigin.Begin);
            serializer.LoadLayout(buffer, LayoutType.Sizes | LayoutType.Behavior | LayoutType.Appearance | LayoutType.Data);

            object dest = ((C1NodeInfo)destNode.Tag).Element;
            this._appView.Items.Add(item);

            // The node text is the Text read back from the layout.
            C1NodeInfo nodeInfo = new C1NodeInfo(item, this._clipboardType, item.Text);

            TreeNode treeNode = new TreeNode();
            SetNodeAttributes(treeNode, nodeInfo.NodeText, nodeInfo);
            IterateChildNodes(treeNode, item);

            if (dest is C1AppViewItem)
            {
                destNode.Parent.Nodes.Add(treeNode);
            }
            else
            {
                destNode.Nodes.Add(treeNode);
                destNode.ExpandAll();
            }
        }

        private C1AppViewItem CreateNewItem(C1ItemInfo itemInfo)
        {
            return new C1AppViewItem(this._appView);;
        }

        /// <summary>
        /// Errors are shown in a hand-icon message box and are not rethrown.
        /// </summary>
        protected override void SaveToXML(string fileName)
        {
            try
            {
                this._appView.SaveLayout(fileName);
            }
            catch (System.Exception excep)
            {
                MessageBox.Show(this, excep.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Errors are shown in a hand-icon message box and are not rethrown.
        /// </summary>
        protected override void LoadFromXML(string fileName)
        {
            try
            {
                this._appView.LoadLayout(fileName);
            }
            catch (System.Exception excep)
            {
                MessageBox.Show(this, excep.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = C1Localizer.GetString("C1AppViewDesignerForm.Title");
        }
        #endregion
    }
}
