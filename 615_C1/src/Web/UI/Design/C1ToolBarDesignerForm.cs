/*
 * Provides a design-time editor form that shows a toolbar's nested items as a tree and lets the
 * user add, rearrange, copy, paste, rename and preview them. LoadControl mirrors the live toolbar
 * into TreeNodes, each tagged with a C1NodeInfo that pairs the real item with its C1ItemInfo
 * descriptor from the list built by FillAvailableControlItems. SyncUI turns the selected
 * descriptor's ItemType into the Allow* command flags. Insert, Delete, paste and label edits
 * change the toolbar's own item collections and properties directly, so the tree and the control
 * must stay in step. Copy serializes one item into a reused memory stream and remembers its
 * descriptor, and Paste later creates a fresh item of that type and loads the stream into it.
 * ShowPreviewHtml renders the current toolbar into an XHTML page for the embedded browser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Web.UI;
using System.IO;
using C1.Web.UI.Controls.C1ToolBar;
using C1.Web.UI.Design.Localization;
using System.Drawing;

namespace C1.Web.UI.Design
{
    /// <summary>
    /// C1ToolBarDesignerForm provides a user interface to build the nested items.
    /// </summary>
    public class C1ToolBarDesignerForm : C1BaseItemEditorForm
    {
        /// <summary>
        /// Used only in the preview page, between the rendered toolbar markup and the closing body
        /// tag.
        /// </summary>
        const string NEW_LINE = "\r\n";

        #region Private members

        /// <summary>
        /// The toolbar being edited; every tree operation in this form reads or changes this live
        /// control rather than a copy.
        /// </summary>
        private C1ToolBar _toolbar;
        /// <summary>
        /// Created on the first copy and then reused; each copy truncates it first, so it holds
        /// only the most recently copied item.
        /// </summary>
        private Stream _clipboardData;
        /// <summary>
        /// Descriptor of the last copied item; Paste uses it to choose which class to instantiate
        /// before loading the stream, so it must always be set together with _clipboardData.
        /// </summary>
        private C1ItemInfo _clipboardType;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Values are stored in C1ItemInfo.ItemType and cast back in GetItemInfo and CreateNewItem;
        /// a type with no descriptor in FillAvailableControlItems makes GetItemInfo return null.
        /// </summary>
        private enum ItemType { None = 0, ToolBar, ToolBarGroup, ToolBarButton 
            , ToolBarSplitButton, ToolBarDropDownList, ToolBarCheckButton, ToolBarSeparator};
        #endregion

        #region Constructors

        /// <summary>
        /// Exceptions from InitializeComponent are caught and shown in a message box, so
        /// construction does not throw even if the layout setup fails.
        /// </summary>
        public C1ToolBarDesignerForm(C1ToolBar toolbar) : base(toolbar)
        {
            try
            {
                _toolbar = toolbar;
                InitializeComponent();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region Overridden functions

        /// <summary>
        /// Rebuilds the whole tree from the toolbar: one root node for the toolbar, one child per
        /// top-level item, and deeper levels through IterateChildNodes.
        /// </summary>
        protected override void LoadControl(TreeView mainTreeView)
        {
            TreeNode rootNode = new TreeNode();

            // The root uses the ToolBar descriptor, which is marked not visible and has child
            // items enabled.
            C1ItemInfo toolbarItemInfo = GetItemInfo( GetItemType(_toolbar));
            // A null ID falls back to the descriptor's default text "C1ToolBar"; an empty ID is
            // kept as it is.
            string toolbarName = _toolbar.ID != null 
                ? _toolbar.ID.ToString() 
                : toolbarItemInfo.DefaultNodeText;
            C1NodeInfo rootNodeInfo = new C1NodeInfo(_toolbar, toolbarItemInfo, toolbarName);

            // BeginUpdate and EndUpdate suppress redraw while the old nodes are cleared and the
            // new ones added.
            mainTreeView.BeginUpdate();

            mainTreeView.Nodes.Clear();

            SetNodeAttributes(rootNode, rootNodeInfo);

            foreach (IC1ToolBarItemCollectionOwner item in _toolbar.Items)
            {
                TreeNode topNode = new TreeNode();

                // Child nodes are labelled with the item's Text, while the root uses the toolbar's
                // ID.
                string itemName = item.Text;
                C1ItemInfo itemInfo = GetItemInfo(GetItemType(item));
                C1NodeInfo nodeInfo = new C1NodeInfo(item, itemInfo, itemName);

                SetNodeAttributes(topNode, itemName, nodeInfo);

                IterateChildNodes(topNode, item);

                rootNode.Nodes.Add(topNode);
            }

            mainTreeView.Nodes.Add(rootNode);

            // Selecting the root after a reload leaves a defined selection for the command flags.
            mainTreeView.SelectedNode = mainTreeView.Nodes[0];
            mainTreeView.ExpandAll();

            mainTreeView.EndUpdate();
        }

        /// <summary>
        /// Builds one descriptor per toolbar item type. EnableChildItems is true for the toolbar,
        /// group, drop-down list and split button, which are the containers; EnableMoveRight reads
        /// this flag. ToolBarButton is the only entry with Default set. GetItemInfo returns the
        /// first match by type, so each type should appear once.
        /// </summary>
        protected override List<C1ItemInfo> FillAvailableControlItems()
        {
            List<C1ItemInfo> itemsInfo = new List<C1ItemInfo>();

            C1ItemInfo item = new C1ItemInfo();

            item.ItemType = ItemType.ToolBarButton;
            item.EnableChildItems = false;
            item.ContextMenuStripText = C1Localizer.GetString("C1ToolBar.MenuText.ToolBarButton");
            item.NodeImage = Properties.Resources.LinkItemIco;
            // DefaultNodeText is the base that GetNextItemTextId uses when naming new nodes of
            // this type.
            item.DefaultNodeText = "ToolBarButton";
            item.Visible = true;
            item.Default = true;

            itemsInfo.Add(item);

            item = new C1ItemInfo();

            item.ItemType = ItemType.ToolBar;
            item.EnableChildItems = true;
            // Unlike the other entries, this menu text is a fixed string rather than a localized
            // resource.
            item.ContextMenuStripText = "C1ToolBar";
            item.NodeImage = Properties.Resources.RootItemIco;
            item.DefaultNodeText = "C1ToolBar";
            item.Visible = false;
            item.Default = false;

            itemsInfo.Add(item);

            item = new C1ItemInfo();

            item.ItemType = ItemType.ToolBarGroup;
            item.EnableChildItems = true;
            item.ContextMenuStripText = C1Localizer.GetString("C1ToolBar.MenuText.Group");
            item.NodeImage = Properties.Resources.GroupIco;
            item.DefaultNodeText = "Group";
            item.Visible = true;
            item.Default = false;

            itemsInfo.Add(item);

            item = new C1ItemInfo();

            item.ItemType = ItemType.ToolBarCheckButton;
            item.EnableChildItems = false;
            item.ContextMenuStripText = C1Localizer.GetString("C1ToolBar.MenuText.ToolBarCheckButton");
            item.NodeImage = Properties.Resources.LinkItemIco;
            item.DefaultNodeText = "ToolBarCheckButton";
            item.Visible = true;
            item.Default = false;

            itemsInfo.Add(item);

            item = new C1ItemInfo();

            item.ItemType = ItemType.ToolBarDropDownList;
            item.EnableChildItems = true;
            item.ContextMenuStripText = C1Localizer.GetString("C1ToolBar.MenuText.ToolBarDropDownList");
            item.NodeImage = Properties.Resources.LinkItemIco;
            item.DefaultNodeText = "ToolBarDropDownList";
            item.Visible = true;
            item.Default = false;

            itemsInfo.Add(item);

            item = new C1ItemInfo();

            item.ItemType = ItemType.ToolBarSplitButton;
            item.EnableChildItems = true;
            item.ContextMenuStripText = C1Localizer.GetString("C1ToolBar.MenuText.ToolBarSplitButton");
            item.NodeImage = Properties.Resources.LinkItemIco;
            item.DefaultNodeText = "ToolBarSplitButton";
            item.Visible = true;
            item.Default = false;

            itemsInfo.Add(item);

            item = new C1ItemInfo();

            item.ItemType = ItemType.ToolBarSeparator;
            item.EnableChildItems = false;
            item.ContextMenuStripText = C1Localizer.GetString("C1ToolBar.MenuText.ToolBarSeparator");
            item.NodeImage = Properties.Resources.SeparatorIco;
            item.DefaultNodeText = "ToolBarSeparator";
            item.Visible = true;
            item.Default = false;

            itemsInfo.Add(item);

            return itemsInfo;
        }

        /// <summary>
        /// Each Allow* flag is true only when the selected descriptor's type is in that flag's
        /// list; with a null descriptor every type-based flag is false. Add and Paste are limited
        /// to the four container types. The toolbar root is left out of insert, change type, copy,
        /// cut and delete, while group and separator are left out of rename.
        /// </summary>
        protected override void SyncUI(C1ItemInfo itemInfo
            , C1ItemInfo parentItemInfo
            , C1ItemInfo previousItemInfo)
        {
            AllowAdd = EnableActionByItemType(itemInfo, new ItemType[] { 
                ItemType.ToolBar
                , ItemType.ToolBarGroup
                , ItemType.ToolBarDropDownList
                , ItemType.ToolBarSplitButton});

            AllowInsert = EnableActionByItemType(itemInfo, new ItemType[] { 
                ItemType.ToolBarButton
                , ItemType.ToolBarCheckButton
                , ItemType.ToolBarDropDownList
                , ItemType.ToolBarGroup
                , ItemType.ToolBarSeparator
                , ItemType.ToolBarSplitButton});

            AllowChangeType = EnableActionByItemType(itemInfo, new ItemType[] { 
                ItemType.ToolBarButton
                , ItemType.ToolBarCheckButton
                , ItemType.ToolBarDropDownList
                , ItemType.ToolBarGroup
                , ItemType.ToolBarSeparator
                , ItemType.ToolBarSplitButton});

            AllowCopy = EnableActionByItemType(itemInfo, new ItemType[] {
				ItemType.ToolBarButton,
                ItemType.ToolBarCheckButton,
				ItemType.ToolBarDropDownList,
                ItemType.ToolBarGroup,
                ItemType.ToolBarSeparator,
				ItemType.ToolBarSplitButton });

            AllowPaste = EnableActionByItemType(itemInfo, new ItemType[] { 
                ItemType.ToolBar
                , ItemType.ToolBarDropDownList
                , ItemType.ToolBarGroup
                , ItemType.ToolBarSplitButton});

            AllowCut = EnableActionByItemType(itemInfo, new ItemType[] {
				ItemType.ToolBarButton,
                ItemType.ToolBarCheckButton,
				ItemType.ToolBarDropDownList,
                ItemType.ToolBarGroup,
                ItemType.ToolBarSeparator,
				ItemType.ToolBarSplitButton });

            AllowDelete = EnableActionByItemType(itemInfo, new ItemType[] {
				ItemType.ToolBarButton,
                ItemType.ToolBarCheckButton,
				ItemType.ToolBarDropDownList,
                ItemType.ToolBarGroup,
                ItemType.ToolBarSeparator,
				ItemType.ToolBarSplitButton });

            AllowRename = EnableActionByItemType(itemInfo, new ItemType[] { 
                ItemType.ToolBar
                , ItemType.ToolBarButton
                , ItemType.ToolBarCheckButton
                , ItemType.ToolBarDropDownList
                , ItemType.ToolBarSplitButton});

            // Up and down are always allowed, while left and right depend on the parent and the
            // previous sibling. The base call comes last so it sees the updated flags.
            AllowMoveUp = EnableMoveUp();
            AllowMoveDown = EnableMoveDown();
            AllowMoveLeft = EnableMoveLeft(itemInfo, parentItemInfo);
            AllowMoveRight = EnableMoveRight(itemInfo, previousItemInfo);

            base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
        }

        /// <summary>
        /// Creates the real item and names it with the next free text within nodesList, so the node
        /// label and the item's Text start out equal.
        /// </summary>
        protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
        {

            C1NodeInfo nodeInfo;

            IC1ToolBarItemCollectionOwner item = CreateNewItem(itemInfo);
            string newNodeText = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
            item.Text = newNodeText;

            nodeInfo = new C1NodeInfo(item, itemInfo, newNodeText);
            nodeInfo.NodeText = newNodeText;

            return nodeInfo;
        }

        /// <summary>
        /// A bad cast or an out-of-range index is caught and reported in a message box with the
        /// stack trace instead of being thrown.
        /// </summary>
        protected override void Insert(object item, object destinationItem, int destinationIndex)
        {
            try
            {
                ((IC1ToolBarItemCollectionOwner)destinationItem).Items.Insert(destinationIndex, (IC1ToolBarItemCollectionOwner)item);
            }
            catch (Exception ex)
            {
               MessageBox.Show(ex.Message + "," + ex.StackTrace);
            }
        }

        /// <summary>
        /// Removes the item from its Owner's collection; failures are reported the same way as in
        /// Insert.
        /// </summary>
        protected override void Delete(object item)
        {
            try
            {
                ((IC1ToolBarItemCollectionOwner)item).Owner.Items.Remove((IC1ToolBarItemCollectionOwner)item);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "," + ex.StackTrace);
            }
        }

        /// <summary>
        /// Serializes the selected item into the shared stream, records its descriptor, then sets
        /// the base ClipboardData flag.
        /// </summary>
        protected override void Copy(object item, C1ItemInfo itemInfo)
        {
            if (_clipboardData == null)
            {
                _clipboardData = new MemoryStream();
            }

            Copy(_clipboardData, item);

            _clipboardType = itemInfo;

            this.ClipboardData = true;
        }

        /// <summary>
        /// Pastes the stored stream under the destination node through the private overload.
        /// </summary>
        protected override void Paste(TreeNode destinationNode)
        {
            Paste(_clipboardData, destinationNode);
        }

        /// <summary>
        /// Renders the toolbar for preview. Each top-level item, and each item inside a group,
        /// first has its protected ChildControlsCreated property set to false through reflection,
        /// so its child controls are rebuilt from the current settings when rendered. Items nested
        /// under split buttons or drop-down lists are not reset here.
        /// </summary>
        internal override void ShowPreviewHtml(C1WebBrowser previewer)
        {
            try
            {
                StringBuilder builder;
                StringWriter sw;
                HtmlTextWriter output;
                string html;

                foreach (C1ToolBarItemBase childItem in _toolbar.Items)
                {
                    if (childItem is C1ToolBarGroup)
                    {
                        // Each group child is cast to C1ToolBarItem; a child of another type would
                        // throw, and the outer catch would report it.
                        foreach (C1ToolBarItem item in (childItem as C1ToolBarGroup).Items)
                        {
                            item.GetType().InvokeMember("ChildControlsCreated",
                            System.Reflection.BindingFlags.SetProperty |
                            System.Reflection.BindingFlags.NonPublic |
                            System.Reflection.BindingFlags.Instance,
                            null, item, new object[] { false });
                        }
                    }

                    childItem.GetType().InvokeMember("ChildControlsCreated",
                    System.Reflection.BindingFlags.SetProperty |
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance,
                    null, childItem, new object[] { false });

                }

                builder = new StringBuilder();
                sw = new StringWriter(builder);
                output = new HtmlTextWriter(sw);

                // Renders the toolbar markup into the StringBuilder through the HtmlTextWriter.
                _toolbar.RenderControl(output);

                html = builder.ToString();

                string strHTML =
                   "";

                // Wraps the fragment in a minimal XHTML Transitional document with an empty head.
                strHTML +=
                 "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n" +
                "<html  xmlns=\"http://www.w3.org/1999/xhtml\">\r\n" +
                "<head>\r\n" +
                "</head>\r\n" +
                 "<body>\r\n" +
                 html + NEW_LINE +
                 "</body>\r\n" +
				 "</html>\r\n";

                previewer.DocumentWrite(strHTML, _toolbar);
            }
            catch (Exception ex)
            {
                // The message also shows whether the browser's Document is null.
                MessageBox.Show("previewer.Document=" + (previewer.Document == null) + "?" + ex.Message + ",,,," + ex.StackTrace);
            }
        }

        /// <summary>
        /// Delegates to the toolbar's SaveLayout; errors appear as an error box owned by this form.
        /// </summary>
        protected override void SaveToXML(string fileName)
        {
            try
            {
                _toolbar.SaveLayout(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Delegates to the toolbar's LoadLayout, with errors reported the same way as in
        /// SaveToXML.
        /// </summary>
        protected override void LoadFromXML(string fileName)
        {
            try
            {
                _toolbar.LoadLayout(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// CancelEdit is copied into a local because a property cannot be passed by ref, and the
        /// result is written back afterwards.
        /// </summary>
        protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
        {
            bool cancelEdit = e.CancelEdit;

            FinishLabelEdit(e.Node, e.Label, ref cancelEdit);

            e.CancelEdit = cancelEdit;
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Recursively adds a node for each child item and its descendants. The node is cleared
        /// first, so calling this again on an existing node does not duplicate children.
        /// </summary>
        private void IterateChildNodes(TreeNode node, IC1ToolBarItemCollectionOwner item)
        {
            node.Nodes.Clear();

            foreach (IC1ToolBarItemCollectionOwner childItem in item.Items)
            {
                string childItemName = childItem.Text;
                TreeNode childNode = new TreeNode();
                C1ItemInfo itemInfo = GetItemInfo(GetItemType(childItem));
                object obj = new C1NodeInfo(childItem, itemInfo, childItemName);

                SetNodeAttributes(childNode, childItemName, obj);

                IterateChildNodes(childNode, childItem);

                node.Nodes.Add(childNode);
            }
        }

        /// <summary>
        /// Linear search of ItemsInfo; returns the first descriptor whose type matches, or null.
        /// </summary>
        private C1ItemInfo GetItemInfo(ItemType itemType)
        {
            foreach (C1ItemInfo item in this.ItemsInfo)
            {
                if ((ItemType)item.ItemType == itemType)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks the classes in order and the first match wins; an object matching none of them is
        /// treated as a ToolBarButton.
        /// </summary>
        private ItemType GetItemType(object item)
        {
            ItemType type = ItemType.ToolBarButton;

            if (item is C1ToolBar)
            {
                type = ItemType.ToolBar;
            }
            else if (item is C1ToolBarGroup)
            {
                type = ItemType.ToolBarGroup; ;
            }
            else if (item is C1ToolBarButton)
            {
                type = ItemType.ToolBarButton;
            }
            else if (item is C1ToolBarSplitButton)
            {
                type = ItemType.ToolBarSplitButton;
            }
            else if (item is C1ToolBarDropDownList)
            {
                type = ItemType.ToolBarDropDownList;
            }
            else if (item is C1ToolBarCheckButton)
            {
                type = ItemType.ToolBarCheckButton;
            }
            else if (item is C1ToolBarSeparator)
            {
                type = ItemType.ToolBarSeparator;
            }

            return type;
        }

        /// <summary>
        /// True if the descriptor's type equals any entry in types; a null descriptor gives false.
        /// </summary>
        private bool EnableActionByItemType(C1ItemInfo itemInfo, ItemType[] types)
        {
            bool found = false;

            if (itemInfo != null)
            {
                foreach (ItemType type in types)
                {
                    // The |= keeps scanning after a match; the result is still true if any entry
                    // matched.
                    found |= itemInfo.ItemType.Equals(type);
                }
            }

            return found;
        }

        /// <summary>
        /// Moving left lifts an item one level. It is refused when there is no parent or the parent
        /// is the toolbar itself. For example, a button inside a group may move left, but a
        /// top-level button may not.
        /// </summary>
        private bool EnableMoveLeft(C1ItemInfo itemInfo, C1ItemInfo parenItemInfo)
        {
            if (parenItemInfo == null // Root
                || parenItemInfo.ItemType.Equals(ItemType.ToolBar))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moving right nests an item under its previous sibling, so that sibling must accept
        /// children. For example, a button after a group can move right, but a button after a
        /// separator cannot.
        /// </summary>
        private bool EnableMoveRight(C1ItemInfo itemInfo, C1ItemInfo previousItemInfo)
        {
            if (previousItemInfo != null
                && previousItemInfo.EnableChildItems)
            {
                return true;
            }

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
        /// SetLength(0) discards earlier content, so a shorter item copied after a longer one does
        /// not leave old bytes after it.
        /// </summary>
        private void Copy(Stream buffer, object target)
        {
            C1ToolBarSerializer serializer = new C1ToolBarSerializer(target);

            buffer.SetLength(0);

            serializer.SaveLayout(buffer);
        }

        /// <summary>
        /// Builds a new item of the remembered type, fills it from the stream, appends it to the
        /// destination item's collection, and then adds a matching subtree under destNode.
        /// </summary>
        private void Paste(Stream buffer, TreeNode destNode)
        {
            IC1ToolBarItemCollectionOwner item = CreateNewItem(_clipboardType);

            C1ToolBarSerializer serializer = new C1ToolBarSerializer(item);

            // Rewinds, because the stream position is at the end after Copy wrote to it.
            buffer.Seek(0, SeekOrigin.Begin);

            // IncludeNested loads the copied item's child items too, and IterateChildNodes then
            // shows them.
            serializer.LoadLayout(buffer, LayoutType.IncludeNested);

            object destItem = ((C1NodeInfo)destNode.Tag).Element;

            ((IC1ToolBarItemCollectionOwner)destItem).Items.Add(item);

            // item.Text is read after loading, so the new node shows the copied item's text.
            C1NodeInfo nodeInfo = new C1NodeInfo(item, this._clipboardType, item.Text);
            TreeNode node = new TreeNode();

            SetNodeAttributes(node, nodeInfo.NodeText, nodeInfo);
            IterateChildNodes(node, item);

            destNode.Nodes.Add(node);
            destNode.ExpandAll();
        }

        /// <summary>
        /// Maps a descriptor to a fresh item instance via its ItemType.
        /// </summary>
        private IC1ToolBarItemCollectionOwner CreateNewItem(C1ItemInfo itemInfo)
        {
            IC1ToolBarItemCollectionOwner item = CreateItemByItemType((ItemType)itemInfo.ItemType);

            return item;
        }

        /// <summary>
        /// Returns null for types without a case here, such as ToolBar and None.
        /// </summary>
        private IC1ToolBarItemCollectionOwner CreateItemByItemType(ItemType itemType)
        {
            if (itemType == ItemType.ToolBarButton)
            {
                return new C1ToolBarButton();
            }
            else if (itemType == ItemType.ToolBarCheckButton)
            {
                return new C1ToolBarCheckButton();
            }
            else if (itemType == ItemType.ToolBarDropDownList)
            {
                return new C1ToolBarDropDownList();
            }
            else if (itemType == ItemType.ToolBarGroup)
            {
                return new C1ToolBarGroup();
            }
            else if (itemType == ItemType.ToolBarSeparator)
            {
                return new C1ToolBarSeparator();
            }
            else if (itemType == ItemType.ToolBarSplitButton)
            {
                return new C1ToolBarSplitButton();
            }

            return null;
        }

        /// <summary>
        /// Writes an edited label back to the item. For the toolbar it writes the ID; for toolbar
        /// items it writes Text.
        /// </summary>
        private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
        {
            string result = "";
            string propertyName = "Text";
            object obj = ((C1NodeInfo)node.Tag).Element;
            C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;

            // A null label, which TreeView passes when an edit is cancelled, restores the current
            // value instead.
            if (text != null)
            {
                result = text;
            }
            else
            {

                if (obj is C1ToolBar)
                {
                    result = ((C1ToolBar)obj).ID != null ? ((C1ToolBar)obj).ID.ToString() : "";
                }
                else if (obj is C1ToolBarItem)
                {
                    result = ((C1ToolBarItem)obj).Text;

                    // An item with empty text gets a generated name. For example, an unnamed
                    // button inside a group is named by GetNextItemTextId("ToolBarButton", the
                    // group's nodes). A node with no parent uses its own child nodes instead.
                    if (string.IsNullOrEmpty(result))
                    {
                        if (node.Parent == null) // Root
                        {
                            result = GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
                        }
                        else
                        {
                            result = GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
                        }
                    }
                }
            }

            if (obj is C1ToolBar)
            {
                propertyName = "ID";
            }
            else if (obj is C1ToolBarItem)
            {
                propertyName = "Text";
            }

            // The value is set through the object's property descriptor rather than by direct
            // assignment. The property grid is then refreshed, and the node label updated to
            // match.
            System.ComponentModel.TypeDescriptor.GetProperties(obj)[propertyName].SetValue(obj, result);

            RefreshPropertyGrid();

            node.Text = result;
        }

        #endregion

        #region Clean up

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer container only when called from Dispose and it exists, then
            // lets the base form release its own resources.
            if ( disposing && components != null )
              components.Dispose();
            base.Dispose( disposing );
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.SuspendLayout();
            // 
            // C1ToolBarDesignerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 516);
            this.Name = "C1ToolBar Designer Form";
            this.Text = C1Localizer.GetString("C1ToolBar.DesignerForm.Title");
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
    }
}
