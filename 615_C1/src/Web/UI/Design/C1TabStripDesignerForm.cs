/*
 * Edits a C1TabStrip in a tree-based designer dialog built on C1BaseItemEditorForm. LoadControl
 * mirrors the strip and its nested tabs into a TreeView, and each node's Tag is later read back as
 * a C1NodeInfo that links the node to its element and item kind. The base form calls the overrides
 * here to create, insert, delete, copy and paste tabs, and SyncUI sets which of those actions are
 * allowed for the selected kind. Copy and paste share one in-memory stream written by
 * C1TabStripSerializer, so every paste replays the most recent copy. Label edits are written back
 * to the element's ID or Text, and the preview renders the live control into a minimal XHTML page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.UI.WebControls;
using System.Web.UI;
using C1.Web.UI.Controls.C1TabStrip;
using C1.Web.UI.Design.Localization;
using System.Text;
using TreeView = System.Windows.Forms.TreeView;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeNodeCollection = System.Windows.Forms.TreeNodeCollection;

namespace C1.Web.UI.Design
{
    public class C1TabStripDesignerForm : C1BaseItemEditorForm
    {
        // ------------------------------------------------------------------
        //- Class constants ---------------------------------------------------
        // ------------------------------------------------------------------

        private const string NEW_LINE = "\r\n";

        // ------------------------------------------------------------------
        //- Private enums -----------------------------------------------------
        // ------------------------------------------------------------------

        private enum ItemType
        {
            None,
            /// <summary>
            /// Tab and TabStrip each match one C1ItemInfo built in FillAvailableControlItems, and
            /// GetItemInfo finds an entry by casting its stored ItemType back to this enum.
            /// </summary>
            Tab,
            TabStrip
        }

        // ------------------------------------------------------------------
        //- Private members ---------------------------------------------------
        // ------------------------------------------------------------------
        private C1TabStrip _tabStrip;

        // -------------------------------------------------------------------
        //- Private attributes-------------------------------------------------
        // -------------------------------------------------------------------

        private Stream _clipboardData = null;
        /// <summary>
        /// _clipboardData holds the serialized layout of the last copied element and is created on
        /// the first Copy, while this field keeps that copy's item kind so the pasted node gets the
        /// kind of the copied item rather than of its destination.
        /// </summary>
        private C1ItemInfo _clipboardType = null;

        // ------------------------------------------------------------------
        //- Constructors ------------------------------------------------------
        // ------------------------------------------------------------------

        public C1TabStripDesignerForm(C1TabStrip tabStrip)
            : base(tabStrip)
        {
            // Any exception thrown during setup is shown in a message box and not rethrown, so the
            // constructor still returns a form.
            try
            {
                this._tabStrip = tabStrip;
                InitializeComponent();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        // ------------------------------------------------------------------
        //- Override methods --------------------------------------------------
        // ------------------------------------------------------------------

        protected override void LoadControl(TreeView mainTreeView)
        {
            // Redraw is suspended while the whole tree is rebuilt, and clearing first keeps a
            // repeated load from appending a second copy of the nodes.
            mainTreeView.BeginUpdate();
            mainTreeView.Nodes.Clear();

            TreeNode rootNode = new TreeNode();

            C1ItemInfo itemInfo = GetItemInfo(GetItemType(this._tabStrip));
            // Only a null ID falls back to the TabStrip entry's default text "TabStrip"; an empty
            // ID gives the root an empty label.
            string itemText = this._tabStrip.ID == null ? itemInfo.DefaultNodeText : this._tabStrip.ID;

            C1NodeInfo ni = new C1NodeInfo(this._tabStrip, itemInfo, itemText);

            this.SetNodeAttributes(rootNode, ni);

            // Top-level tabs become children of the single root node, and IterateChildNodes adds
            // each tab's own Tabs below it, so tree depth follows tab nesting.
            foreach (C1Tab tab in this._tabStrip.Tabs)
            {
                TreeNode node = new TreeNode();
                itemText = tab.Text;
                itemInfo = GetItemInfo(GetItemType(tab));
                ni = new C1NodeInfo(tab, itemInfo, itemText);
                this.SetNodeAttributes(node, ni);
                IterateChildNodes(node, tab);
                rootNode.Nodes.Add(node);
            }

            mainTreeView.Nodes.Add(rootNode);
            // The root is the only top-level node, so the strip itself starts out selected.
            mainTreeView.SelectedNode = mainTreeView.Nodes[0];
            mainTreeView.ExpandAll();
            mainTreeView.EndUpdate();
        }

        /// <summary>
        /// Recurses depth-first through tab.Tabs, so a tab A holding B, which holds C, becomes the
        /// chain A, B, C. Existing children of the node are cleared first, so the tab's nested tabs
        /// replace the node's children rather than being added after them.
        /// </summary>
        private void IterateChildNodes(TreeNode node, C1Tab tab)
        {
            node.Nodes.Clear();

            foreach (C1Tab childTab in tab.Tabs)
            {
                TreeNode childNode = new TreeNode();
                string itemText = childTab.Text;
                C1ItemInfo itemInfo = GetItemInfo(GetItemType(childTab));
                C1NodeInfo ni = new C1NodeInfo(childTab, itemInfo, itemText);
                this.SetNodeAttributes(childNode, ni);
                IterateChildNodes(childNode, childTab);
                node.Nodes.Add(childNode);
            }
        }

        /// <summary>
        /// Linear search that returns the first entry of the requested kind, or null when ItemsInfo
        /// has no entry of that kind.
        /// </summary>
        private C1ItemInfo GetItemInfo(ItemType itemType)
        {
            foreach (C1ItemInfo itemInfo in ItemsInfo)
            {
                if (((ItemType)itemInfo.ItemType) == itemType)
                    return itemInfo;
            }
            return null;
        }

        /// <summary>
        /// Anything that is not a C1TabStrip, null included, is treated as a Tab.
        /// </summary>
        private ItemType GetItemType(Object tab)
        {
            ItemType type = ItemType.Tab;
            if (tab is C1TabStrip)
            {
                type = ItemType.TabStrip;
            }
            return type;
        }

        /// <summary>
        /// Both kinds allow child items, since a strip and a tab can each own nested Tabs; Tab is
        /// marked visible and default, TabStrip neither.
        /// </summary>
        protected override List<C1ItemInfo> FillAvailableControlItems()
        {
            List<C1ItemInfo> list = new List<C1ItemInfo>();

            #region AddTab
            C1ItemInfo item = new C1ItemInfo();
            item.ItemType = ItemType.Tab;
            item.EnableChildItems = true;
            item.ContextMenuStripText = "Tab";
            item.NodeImage = Properties.Resources.RootItemIco;
            item.DefaultNodeText = "Tab";
            item.Visible = true;
            item.Default = true;
            list.Add(item);
            #endregion

            #region AddTabStrip
            item = new C1ItemInfo();
            item.ItemType = ItemType.TabStrip;
            item.EnableChildItems = true;
            item.ContextMenuStripText = "TabStrip";
            item.NodeImage = Properties.Resources.GroupIco;
            item.DefaultNodeText = "TabStrip";
            item.Visible = false;
            item.Default = false;
            list.Add(item);
            #endregion

            return list;
        }

        protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
        {
            // Adding is always allowed, while insert, change type, copy, paste, cut and delete
            // need a Tab node, so the root strip cannot be removed or copied; rename works for
            // both kinds, and a null itemInfo turns every kind-gated action off. All flags are set
            // before base.SyncUI runs.
            this.AllowAdd = true;
            this.AllowInsert = this.EnableActionByItemType(itemInfo, ItemType.Tab);
            this.AllowChangeType = this.EnableActionByItemType(itemInfo, ItemType.Tab);
            this.AllowCopy = this.EnableActionByItemType(itemInfo, ItemType.Tab);
            this.AllowPaste = this.EnableActionByItemType(itemInfo, ItemType.Tab);
            this.AllowCut = this.EnableActionByItemType(itemInfo, ItemType.Tab);
            this.AllowDelete = this.EnableActionByItemType(itemInfo, ItemType.Tab);
            this.AllowRename = this.EnableActionByItemType(itemInfo, ItemType.TabStrip, ItemType.Tab);
            this.AllowMoveUp = this.EnableMoveUp();
            this.AllowMoveDown = this.EnableMoveDown();
            this.AllowMoveLeft = this.EnableMoveLeft(itemInfo, parentItemInfo);
            this.AllowMoveRight = this.EnableMoveRight(itemInfo, previousItemInfo);
            base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
        }

        /// <summary>
        /// ORs one comparison per listed kind: a TabStrip item checked against (TabStrip, Tab)
        /// gives false | true = true, but against (Tab) alone gives false.
        /// </summary>
        private bool EnableActionByItemType(C1ItemInfo itemInfo, params ItemType[] types)
        {
            Boolean result = false;
            if (itemInfo != null)
            {
                foreach (ItemType type in types)
                {
                    result |= itemInfo.ItemType.Equals(type);
                }
            }
            return result;
        }

        private bool EnableMoveLeft(C1ItemInfo itemInfo, C1ItemInfo parenItemInfo)
        {
            // Moving left needs a parent that is itself a Tab: the root has no parent, and a tab
            // directly under the strip has a TabStrip parent, so neither can move left.
            if (parenItemInfo == null || ((ItemType)parenItemInfo.ItemType).Equals(ItemType.TabStrip))
                return false;
            else
                return true;
        }
        
        private bool EnableMoveRight(C1ItemInfo itemInfo, C1ItemInfo previousItemInfo)
        {
            // Moving right needs a previous item that accepts children; both item kinds set
            // EnableChildItems, so any non-null previous item qualifies.
            if (previousItemInfo != null && previousItemInfo.EnableChildItems)
                return true;
            else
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
        /// The same generated label is written to the new tab's Text and to the node text, so the
        /// tree and the control start in step; GetNextItemTextId derives it from the default text
        /// "Tab" and the labels already in nodesList.
        /// </summary>
        protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
        {
            C1NodeInfo ni;
            C1Tab tab = CreateNewTab(itemInfo);

            string newItemText = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);

            tab.Text = newItemText;

            ni = new C1NodeInfo(tab, itemInfo, newItemText);
            ni.NodeText = newItemText;

            return ni;
        }

        /// <summary>
        /// destinationItem must be an ITabOwner (a strip or a tab). A failed cast or an
        /// out-of-range index is caught and reported with its stack trace, and the tree is not
        /// changed here.
        /// </summary>
        protected override void Insert(Object tab, Object destinationItem, int destinationIndex)
        {
            try
            {
                ((ITabOwner)destinationItem).Tabs.Insert(destinationIndex, (C1Tab)tab);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "," + e.StackTrace);
            }
        }

        /// <summary>
        /// The tab is cast to ITabOwner only to reach its Owner, whose Tabs collection it is
        /// removed from; any failure is reported in a message box.
        /// </summary>
        protected override void Delete(Object tab)
        {

            try
            {
                ((ITabOwner)tab).Owner.Tabs.Remove((C1Tab)tab);

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "," + e.StackTrace);
            }
        }

        /// <summary>
        /// The same stream is reused across copies and is overwritten each time, so only the latest
        /// copy can be pasted; ClipboardData is then set to true on the base form.
        /// </summary>
        protected override void Copy(Object tab, C1ItemInfo itemInfo)
        {
            if (this._clipboardData == null)
                this._clipboardData = new MemoryStream();

            Copy(this._clipboardData, tab);
            this._clipboardType = itemInfo;
            this.ClipboardData = true;
        }

        private void Copy(Stream buffer, object target)
        {
            C1TabStripSerializer serializer = new C1TabStripSerializer(target);
            // Truncating before saving keeps a shorter layout from leaving trailing bytes of a
            // longer earlier copy in the buffer.
            buffer.SetLength(0);
            serializer.SaveLayout(buffer);
        }

        protected override void Paste(TreeNode destinationNode)
        {
            Paste(this._clipboardData, destinationNode);
        }

        private void Paste(Stream buffer, TreeNode destNode)
        {
            // Each paste deserializes into a fresh C1Tab, so pasting the same copy twice yields
            // two separate tabs.
            C1Tab tab = new C1Tab();
            C1TabStripSerializer serializer = new C1TabStripSerializer(tab);
            // Rewinding is needed because the save, or an earlier paste, leaves the stream
            // position at the end.
            buffer.Seek(0, SeekOrigin.Begin);
            serializer.LoadLayout(buffer, LayoutType.All);
            // The destination element must be an ITabOwner, and the pasted tab is appended at the
            // end of its Tabs, unlike Insert, which places a tab at an index. A matching node,
            // with children for any nested tabs, is then appended under destNode.
            Object destination = ((C1NodeInfo)destNode.Tag).Element;
            ((ITabOwner)destination).Tabs.Add(tab);

            C1NodeInfo nodeInfo = new C1NodeInfo(tab, this._clipboardType, tab.Text);

            TreeNode newNode = new TreeNode();
            this.SetNodeAttributes(newNode, nodeInfo.NodeText, nodeInfo);
            this.IterateChildNodes(newNode, tab);
            destNode.Nodes.Add(newNode);
            destNode.ExpandAll();

        }

        internal override void ShowPreviewHtml(C1WebBrowser previewer)
        {
            try
            {
                string html = "";
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);
                HtmlTextWriter htmlWriter = new HtmlTextWriter(sw);

                // The strip is marked dirty before it renders into the StringBuilder through the
                // HtmlTextWriter.
                this._tabStrip.IsDirty = true;
                this._tabStrip.RenderControl(htmlWriter);
                html = sb.ToString();

                string previewHtmlSB = "";

                // The rendered markup is wrapped in an XHTML Transitional page with an empty head,
                // each line ending in CRLF, and handed to the previewer together with the control.
                previewHtmlSB += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + NEW_LINE;
                previewHtmlSB += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">" + NEW_LINE;
                previewHtmlSB += "<head>" + NEW_LINE;
                previewHtmlSB += "</head>" + NEW_LINE;
                previewHtmlSB += "<body>" + NEW_LINE;
                previewHtmlSB += html + NEW_LINE;
                previewHtmlSB += "</body>" + NEW_LINE;
                previewHtmlSB += "</html>" + NEW_LINE;

                previewer.DocumentWrite(previewHtmlSB, this._tabStrip);
            }
            catch (Exception ex)
            {
                // The error text also reports whether previewer.Document was null when the failure
                // happened.
                MessageBox.Show("previewer.Document=" + (previewer.Document == null) + "?" + ex.Message + ",,,," + ex.StackTrace);
            }
        }

        private C1Tab CreateNewTab(C1ItemInfo itemInfo)
        {
            return new C1Tab();
        }

        protected override void SaveToXML(string fileName)
        {
            try
            {
                // The control writes its own layout to the file, and any error is shown in an
                // error box owned by this form.
                this._tabStrip.SaveLayout(fileName);

            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void LoadFromXML(string fileName)
        {
            try
            {
                // The control's layout is replaced from the file; this method does not rebuild the
                // tree.
                this._tabStrip.LoadLayout(fileName);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
        {
            // The flag is passed by ref into FinishLabelEdit and the result is copied back to the
            // event args.
            bool cancenEdit = e.CancelEdit;
            this.FinishLabelEdit(e.Node, e.Label, ref cancenEdit);
            e.CancelEdit = cancenEdit;
        }

        private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
        {
            string newItemText = "";
            string propertyText = "Text";

            object element = ((C1NodeInfo)node.Tag).Element;
            C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;

            // The label is null when the edit was cancelled or left unchanged, so the text is
            // restored from the element: the strip's ID (or ""), the tab's Text, or, for a tab
            // with no Text, a new default label built from its sibling nodes (its own child nodes
            // when it has no parent). An empty but non-null label is stored as it is.
            if (text != null)
            {
                newItemText = text;
            }
            else if (element is C1TabStrip)
            {
                newItemText = (((C1TabStrip)element).ID == null ? "" : ((C1TabStrip)element).ID);
            }
            else if (element is C1Tab)
            {
                if (!string.IsNullOrEmpty(((C1Tab)element).Text))
                {
                    newItemText = ((C1Tab)element).Text;
                }
                if (string.IsNullOrEmpty(newItemText))
                {
                    if (node.Parent == null)
                    {
                        newItemText = GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
                    }
                    else
                    {
                        newItemText = GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
                    }
                }
            }

            // A strip's label maps to its ID and a tab's label to its Text. The value is set
            // through the element's property descriptor rather than by direct assignment, and the
            // property grid is then refreshed to show it.
            if (element is C1TabStrip)
            {
                propertyText = "ID";
            }
            else if (element is C1Tab)
            {
                propertyText = "Text";
            }

            TypeDescriptor.GetProperties(element)[propertyText].SetValue(element, newItemText);
            this.RefreshPropertyGrid();

            // The node text is set last, so the tree shows the value that was stored on the
            // element.
            node.Text = newItemText;
        }


        #region Component Code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // C1TabStripDesignerForm
            // 
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.ClientSize = new System.Drawing.Size(492, 516);
            this.Name = "C1TabStrip Designer Form";
            this.Text = C1Localizer.GetString("C1TabStrip.DesignerForm.Title");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        #endregion
    }
}
