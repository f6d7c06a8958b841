/*
 * Provides the tree-based item editor for a C1Menu. LoadControl mirrors the menu and its nested
 * Items into TreeNodes, and each node's Tag is a C1NodeInfo that pairs the real menu object with
 * its C1ItemInfo and display text. FillAvailableControlItems declares the item kinds, and SyncUI
 * turns the selected node's kind into the Allow* action flags. CreateNodeInfo, Insert, Delete,
 * Copy and Paste then apply edits to the live C1Menu objects. Copy serializes an item into a
 * private stream that the next Paste reads back, and label edits are written into the menu's ID or
 * an item's Text through TypeDescriptor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.UI.Design;
using C1.Web.UI.Controls.C1Menu;
using System.IO;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.Design;
using System.Security.Permissions;
using System.Diagnostics;
using C1.Web.UI.Design.Localization;
using C1.Web.UI.Design.Properties;

namespace C1.Web.UI.Design
{
    /// <summary>
    /// Item editor form for the C1Menu control.
    /// </summary>
    public class C1MenuDesignerForm : C1BaseItemEditorForm
    {
        /// <summary>
        /// Values are stored boxed in C1ItemInfo.ItemType and cast back for comparison, so each
        /// value must stay distinct. GetItemInfo and EnableActionByItemType match on them, and None
        /// has no entry in FillAvailableControlItems.
        /// </summary>
        private enum ItemType
        {
            None = 0,
            Menu = 1,
            MenuLinkItem = 2,
            MenuSeparator = 3,
            MenuHeader = 4,
            MenuGroup=5
        }

        private const string NEW_LINE="\r\n";

        /// <summary>
        /// These strings serve as each kind's DefaultNodeText and as the prefixes GetNextItemTextId
        /// compares, so the group and separator values must match the checks there.
        /// </summary>
        static string _menu_DefaultNodeText="C1Menu";
        static string _linkItem_DefaultNodeText="LinkItem";
        static string _header_DefaultNodeText="Header";
        static string _group_DefaultNodeText = "Group";
        static string _separator_DefaultNodeText = "Separator";

        private C1Menu _menu;
        C1MenuDesigner _designer;

        /// <summary>
        /// Holds the serialized layout of the last copied item. _clipboardType keeps that item's
        /// kind so Paste can build the right subclass before loading the layout into it.
        /// </summary>
        private System.IO.Stream _clipboardData;
        private C1ItemInfo _clipboardType;
 
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Returns a new, empty item for the given kind. Menu, None and any unmatched value fall
        /// through to a plain C1MenuItem, and a null itemInfo throws on the cast.
        /// </summary>
        private C1MenuItemBase CreateNewItem(C1ItemInfo itemInfo)
        {
            C1MenuItemBase item=null;
            ItemType itemType;

            itemType = (ItemType)itemInfo.ItemType;

            switch (itemType)
            {
                case ItemType.MenuGroup:
                    item = new C1MenuItemGroup();
                    break;
                case ItemType.MenuHeader:
                    item = new C1MenuItemHeader();
                    break;                    
                case ItemType.MenuSeparator:
                    item = new C1MenuItemSeparator();                    
                    break;
                case ItemType.MenuLinkItem:
                    item = new C1MenuItem();
                    break;                
                default:
                    item = new C1MenuItem();
                    break;
            }
            return item;
        }

        /// <summary>
        /// Groups and separators always show a fixed label, whatever their properties hold. Headers
        /// and link items show their Text, which may be null or empty. Any other item type shows
        /// "Unknown".
        /// </summary>
        private string GetNodeText(C1MenuItemBase menuItem)
        {
            string nodeText;
            if (menuItem is C1MenuItemGroup)
            {
                return "Group";
            }
            else if (menuItem is C1MenuItemHeader)
            {
                nodeText = ((C1MenuItemHeader)menuItem).Text;
            }
            else if (menuItem is C1MenuItemSeparator)
            {
                return "Separator";
            }
            else if (menuItem is C1MenuItem)
            {
                nodeText = ((C1MenuItem)menuItem).Text;
            }
            else
            {
                nodeText = "Unknown";
            }
            return nodeText;
        }

        /// <summary>
        /// Groups and separators always get their bare default text without numbering, so several
        /// siblings can share it. Every other prefix is passed to the base class, which derives the
        /// text from the existing nodes.
        /// </summary>
        protected override string GetNextItemTextId(string prefix, TreeNodeCollection nodeCollection)
        {
            if (prefix == _group_DefaultNodeText)
            {
                return _group_DefaultNodeText;
            }
            else if (prefix == _separator_DefaultNodeText)
            {
                return _separator_DefaultNodeText;
            }
            else
            {
                return base.GetNextItemTextId(prefix, nodeCollection);
            }
        }

        /// <summary>
        /// Anything that matches no branch, including null, is reported as MenuLinkItem. The type
        /// tests run in this order, so the first matching branch decides the kind.
        /// </summary>
        private ItemType GetItemType(object item)
        {
            ItemType itemType=ItemType.MenuLinkItem;
            if (item is C1Menu)
            {
                itemType = ItemType.Menu;
            }
            else if (item is C1MenuItemGroup)
            {
                itemType = ItemType.MenuGroup;
            }
            else if (item is C1MenuItemHeader)
            {
                itemType = ItemType.MenuHeader;
            }
            else if (item is C1MenuItemSeparator)
            {
                itemType = ItemType.MenuSeparator;
            }
            else if (item is C1MenuItem)
            {
                itemType = ItemType.MenuLinkItem;            
            }
            return itemType; 
        }

        /// <summary>
        /// Errors during initialization are shown in a message box rather than rethrown, so
        /// construction still completes.
        /// </summary>
        public C1MenuDesignerForm(C1Menu menu, C1MenuDesigner designer)
            : base(menu)
        {
            try
            {
                _menu = menu;
                _designer = designer;

                InitializeComponent();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private void C1MenuDesignerForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the whole tree from _menu. The root node represents the menu itself, and each
        /// item gets a child node with its full subtree. BeginUpdate and EndUpdate keep the control
        /// from redrawing for every node added.
        /// </summary>
        protected override void LoadControl(TreeView mainTreeView)
        {
            mainTreeView.BeginUpdate();
            mainTreeView.Nodes.Clear();
            string nodeText;
            TreeNode node = new TreeNode();
            object nodeTag;
            C1ItemInfo stateInfo;
            stateInfo = GetItemInfo(GetItemType(_menu));
            // A menu with a null ID is labelled with the menu kind's default text, "C1Menu".
            nodeText = _menu.ID == null ? stateInfo.DefaultNodeText : _menu.ID.ToString();
            nodeTag = new C1NodeInfo(_menu, stateInfo, nodeText);
            SetNodeAttributes(node, nodeText, nodeTag);
           foreach (C1MenuItemBase menuItem in _menu.Items)
            {
                TreeNode menuItemNode = new TreeNode();
                // Create node attribute for nodes
                nodeText = GetNodeText(menuItem);
                stateInfo = GetItemInfo(GetItemType(menuItem));
                nodeTag = new C1NodeInfo( menuItem, stateInfo,nodeText);
                SetNodeAttributes(menuItemNode, nodeText, nodeTag);
                IterateChildNodes(menuItemNode, menuItem);
                node.Nodes.Add(menuItemNode);
            }
            mainTreeView.Nodes.Add(node);
            // The root is selected after loading, so the selection starts on the menu node rather
            // than on any item.
            mainTreeView.SelectedNode = mainTreeView.Nodes[0];
            mainTreeView.ExpandAll();         
            mainTreeView.EndUpdate();
        }

        /// <summary>
        /// Recursion depth equals the nesting depth of the items. Clearing the node first means a
        /// second call on the same node rebuilds its children instead of duplicating them.
        /// </summary>
        private void IterateChildNodes(TreeNode menuItemNode, C1MenuItemBase item)
        {
            menuItemNode.Nodes.Clear();
            string nodeText;
            object nodeTag;
            C1ItemInfo stateInfo;
            foreach (C1MenuItemBase childMenuItem in item.Items)
            {
                TreeNode childNode = new TreeNode();
                // Create node attribute for nodes
                nodeText = GetNodeText(childMenuItem);
                stateInfo = GetItemInfo(GetItemType(childMenuItem));
                nodeTag = new C1NodeInfo(childMenuItem, stateInfo,nodeText);
                SetNodeAttributes(childNode, nodeText, nodeTag);
                IterateChildNodes(childNode, childMenuItem);
                menuItemNode.Nodes.Add(childNode);
            }
        }

        /// <summary>
        /// Linear search of ItemsInfo that returns the first entry with a matching kind. If there
        /// is no match it returns null, and callers pass that null straight into C1NodeInfo.
        /// </summary>
        private C1ItemInfo GetItemInfo(ItemType itemType)
        {
            foreach (C1ItemInfo info in this.ItemsInfo)
            {
                if((ItemType)info.ItemType == itemType)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Registers five kinds. The link item is the only one marked Default. The Menu entry is
        /// hidden because it describes the root node only. Headers and separators cannot hold
        /// children.
        /// </summary>
        protected override List<C1ItemInfo> FillAvailableControlItems()
        {
            List<C1ItemInfo> items = new List<C1ItemInfo>();
            C1ItemInfo info;

            //C1MenuItem
            info = new C1ItemInfo();
            info.ItemType = ItemType.MenuLinkItem;
            info.EnableChildItems = true;
            info.ContextMenuStripText = C1Localizer.GetString("C1Menu.MenuText.LinkItem");
            info.NodeImage = C1.Web.UI.Design.Properties.Resources.LinkItemIco;
            info.DefaultNodeText = _linkItem_DefaultNodeText;
            info.Visible = true;
            info.Default = true;            
            items.Add(info);

            //C1Menu
            info = new C1ItemInfo();
            info.ItemType = ItemType.Menu;
            info.EnableChildItems = true;
            // The root's menu text is the literal type name rather than a localized string.
            info.ContextMenuStripText = "C1Menu";
            info.NodeImage = C1.Web.UI.Design.Properties.Resources.RootItemIco;
            info.DefaultNodeText = _menu_DefaultNodeText;
            info.Visible = false;
            info.Default = false;
            items.Add(info);
            
            info = new C1ItemInfo();
            info.ItemType = ItemType.MenuHeader;
            info.EnableChildItems = false;
            info.ContextMenuStripText = C1Localizer.GetString("C1Menu.MenuText.Header");
            info.NodeImage = C1.Web.UI.Design.Properties.Resources.HeaderIco;
            info.DefaultNodeText = _header_DefaultNodeText;
            info.Visible = true;
            info.Default = false; 
            items.Add(info);


            //C1MenuGroup
            info = new C1ItemInfo();
            info.ItemType = ItemType.MenuGroup;
            info.EnableChildItems = true;
            info.ContextMenuStripText = C1Localizer.GetString("C1Menu.MenuText.Group");
            info.NodeImage = C1.Web.UI.Design.Properties.Resources.GroupIco;
            info.DefaultNodeText = _group_DefaultNodeText;
            info.Visible = true;
            info.Default = false; 
            items.Add(info);

            //C1MenuSeparator
            info = new C1ItemInfo();
            info.ItemType = ItemType.MenuSeparator;
            info.EnableChildItems = false;
            info.ContextMenuStripText = C1Localizer.GetString("C1Menu.MenuText.Separator");
            info.NodeImage = C1.Web.UI.Design.Properties.Resources.SeparatorIco;
            info.DefaultNodeText = _separator_DefaultNodeText;
            info.Visible = true;
            info.Default = false; 
            items.Add(info);

            return items;
        }

        /// <summary>
        /// Each flag is true only when the selected kind appears in that flag's list. For a header,
        /// Insert, ChangeType, Copy, Cut, Delete and Rename are on, while Add and Paste are off.
        /// For the root menu, only Add, Paste and Rename are on. A null itemInfo turns all eight
        /// type-based flags off, and the move flags are computed separately before base.SyncUI
        /// runs.
        /// </summary>
        protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
        {
            this.AllowAdd = this.EnableActionByItemType(itemInfo, new ItemType[]
                {
                    ItemType.Menu, 
                    ItemType.MenuLinkItem,
                    ItemType.MenuGroup
                });
            this.AllowInsert = this.EnableActionByItemType(itemInfo, new ItemType[]
                       {
                            ItemType.MenuLinkItem, 
                            ItemType.MenuHeader, 
                            ItemType.MenuSeparator, 
                            ItemType.MenuGroup
                       });
            this.AllowChangeType = this.EnableActionByItemType(itemInfo, new ItemType[] 
                       {
                            ItemType.MenuLinkItem, 
                            ItemType.MenuHeader,
                            ItemType.MenuSeparator 
                       });
            this.AllowCopy = this.EnableActionByItemType(itemInfo, new ItemType[] 
                      {
                            ItemType.MenuLinkItem, 
                            ItemType.MenuHeader,
                            ItemType.MenuSeparator,
                            ItemType.MenuGroup
                      });
           this.AllowPaste=this.EnableActionByItemType(itemInfo, new ItemType[] 
                      {
                            ItemType.Menu, 
                            ItemType.MenuLinkItem,
                            ItemType.MenuGroup
                      });
            this.AllowCut=this.EnableActionByItemType(itemInfo, new ItemType[] 
                   {
                            ItemType.MenuLinkItem, 
                            ItemType.MenuHeader, 
                            ItemType.MenuSeparator,
                            ItemType.MenuGroup
                   });
            this.AllowDelete = this.EnableActionByItemType(itemInfo, new ItemType[] 
                   {
                            ItemType.MenuLinkItem,
                            ItemType.MenuHeader,
                            ItemType.MenuSeparator, 
                            ItemType.MenuGroup
                   });
            this.AllowRename = this.EnableActionByItemType(itemInfo, new ItemType[] 
                    {
                            ItemType.Menu, 
                            ItemType.MenuLinkItem, 
                            ItemType.MenuHeader
                    });

            this.AllowMoveUp = EnableMoveUp();
            this.AllowMoveDown = EnableMoveDown();
            this.AllowMoveLeft = EnableMoveLeft(itemInfo, parentItemInfo);
            this.AllowMoveRight = EnableMoveRight(itemInfo, previousItemInfo);

            base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
        }

        /// <summary>
        /// ORs together the equality tests against each listed kind. Equals on the boxed value
        /// succeeds only because ItemType was stored as this enum type, not as a plain int.
        /// </summary>
        private bool EnableActionByItemType(C1ItemInfo itemInfo, ItemType[] types)
        {
            bool enable = false;
            if (itemInfo != null)
            {
                foreach (ItemType type in types)
                {
                    enable|= itemInfo.ItemType.Equals(type);
                }
            }
            return enable;
        }

        /// <summary>
        /// Moving left is refused when there is no parent or the parent is the root menu, since
        /// there is no higher level to move to.
        /// </summary>
        private bool EnableMoveLeft(C1ItemInfo itemInfo, C1ItemInfo parenItemInfo)
        {
            if (parenItemInfo == null || ((ItemType)parenItemInfo.ItemType).Equals(ItemType.Menu)) return false;
            return true;
        }

        /// <summary>
        /// Moving right places the item under its previous sibling. That is allowed only if the
        /// sibling accepts children, which means a link item, a group or the menu, not a header or
        /// separator.
        /// </summary>
        private bool EnableMoveRight(C1ItemInfo itemInfo, C1ItemInfo previousItemInfo)
        {
            if (previousItemInfo != null)
            {
                if (previousItemInfo.EnableChildItems)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true whatever is selected, and so does EnableMoveDown.
        /// </summary>
        private bool EnableMoveUp()
        {
            return true;
        }

        private bool EnableMoveDown()
        {
            return true;
        }

        /// <summary>
        /// Builds a new item of the requested kind and picks its text from the sibling nodes. Text
        /// is assigned to the item only when it is a C1MenuItem, while the node text is set either
        /// way.
        /// </summary>
        protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
        {
            C1NodeInfo nodeInfo;
            string nodeText;

            C1MenuItemBase menuItem = CreateNewItem(itemInfo);
                nodeText = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
                if (menuItem is C1MenuItem)
                {
                    ((C1MenuItem)menuItem).Text = nodeText;
                }

            nodeInfo = new C1NodeInfo(menuItem, itemInfo, nodeText);
            nodeInfo.NodeText = nodeText;
            return nodeInfo;
        }

        /// <summary>
        /// The destination must implement IC1MenuItemCollectionOwner. Any failure, such as a bad
        /// cast or index, is shown with its stack trace and not propagated.
        /// </summary>
        protected override void Insert(object item, object destinationItem, int destinationIndex)
        {
            try
            {
                ((IC1MenuItemCollectionOwner)destinationItem).Items.Insert(destinationIndex, (C1MenuItemBase)item);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "," + ex.StackTrace);
            }
        }

        /// <summary>
        /// Removes the item from the Items collection of its own Owner, found through the item's
        /// IC1MenuItemCollectionOwner interface.
        /// </summary>
        protected override void Delete(object item)
        {
            try
            {
                ((IC1MenuItemCollectionOwner)item).Owner.Items.Remove((C1MenuItemBase)item);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "," + ex.StackTrace);
            }
        }

        /// <summary>
        /// The stream is created once and reused, so each copy replaces the previous one. The
        /// item's kind is kept beside the stream, and ClipboardData is set to true.
        /// </summary>
        protected override void Copy(object item, C1ItemInfo itemInfo)
        {
            if (this._clipboardData == null)
            {
                this._clipboardData = new MemoryStream();
            }

            this.Copy(this._clipboardData, item);
            this._clipboardType = itemInfo;
            this.ClipboardData = true;
        }

        /// <summary>
        /// SetLength(0) truncates the old contents first, so a shorter layout leaves no trailing
        /// bytes from an earlier copy.
        /// </summary>
        private void Copy(System.IO.Stream buffer, object target)
        {            
            C1MenuSerializer serializer = new C1MenuSerializer(target);            
            buffer.SetLength(0);
            serializer.SaveLayout(buffer);
        }

        /// <summary>
        /// Expects Copy to have run first, because _clipboardData and _clipboardType are null until
        /// then.
        /// </summary>
        protected override void Paste(TreeNode destinationNode)
        {
            this.Paste(this._clipboardData, destinationNode);
        }

        /// <summary>
        /// Creates an empty item of the copied kind and fills it from the stored layout. It appends
        /// the item at the end of the destination's Items and then mirrors it with a node at the
        /// end of destNode, including children, so the tree order matches the collection order.
        /// </summary>
        private void Paste(System.IO.Stream buffer, TreeNode destNode)
        {
            C1MenuItemBase item = this.CreateNewItem(this._clipboardType);
            C1MenuSerializer serializer = new C1MenuSerializer(item);
            // SaveLayout left the position at the end of the stream, so it is rewound before
            // loading. Without this, LoadLayout would read from the end. The same stream can
            // therefore be pasted more than once.
            buffer.Seek(0, SeekOrigin.Begin);
            serializer.LoadLayout(buffer, LayoutType.All);
            object destObj = ((C1NodeInfo)destNode.Tag).Element;
            ((IC1MenuItemCollectionOwner)destObj).Items.Add(item);
            C1NodeInfo info1 = new C1NodeInfo(item, this._clipboardType, this.GetNodeText(item));
            TreeNode node1 = new TreeNode();
            this.SetNodeAttributes(node1, info1.NodeText, info1);
            this.IterateChildNodes(node1, item);
            destNode.Nodes.Add(node1);
            destNode.ExpandAll(); 
        }

        /// <summary>
        /// Renders the live menu into a string and wraps it in a minimal XHTML 1.0 Transitional
        /// page with an empty head. The browser preview then displays that page.
        /// </summary>
        internal override void ShowPreviewHtml(C1.Web.UI.Design.C1WebBrowser previewer)
        {
            try
            {
                string html = "";
                StringBuilder builder = new StringBuilder();
                System.IO.StringWriter writer = new System.IO.StringWriter(builder);
                HtmlTextWriter hWriter = new System.Web.UI.HtmlTextWriter(writer);
                // The menu is marked dirty before RenderControl is called.
                this._menu.IsDirty = true;
                this._menu.RenderControl(hWriter);
                html = builder.ToString();

                string htmlSource = "";
                htmlSource += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + NEW_LINE;
                htmlSource += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">" + NEW_LINE;
                htmlSource += "<head>" + NEW_LINE;
                htmlSource += "</head>" + NEW_LINE;
                htmlSource += "<body>" + NEW_LINE;
                htmlSource += html + NEW_LINE;
                htmlSource += "</body>" + NEW_LINE;
                htmlSource += "</html>" + NEW_LINE;

                previewer.DocumentWrite(htmlSource, this._menu);
            }
            catch (Exception ex)
            {
                // The message also reports whether the previewer's Document was null when the
                // failure happened.
                MessageBox.Show("previewer.Document=" + (previewer.Document == null) + "?" + ex.Message + ",,,," + ex.StackTrace);
            }
        }

        #region ** Save/Load Xml

        /// <summary>
        /// Failures appear as an error dialog owned by this form and are not rethrown, so callers
        /// cannot tell the save failed. LoadFromXML handles errors the same way.
        /// </summary>
        protected override void SaveToXML(string fileName)
        {
            try
            {
                this._menu.SaveLayout(fileName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show((IWin32Window)this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
        }

        protected override void LoadFromXML(string fileName)
        {
            try
            {
                this._menu.LoadLayout(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show((IWin32Window)this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
        }
        #endregion

        #region ** Label editing

                
        /// <summary>
        /// Copies CancelEdit into a local so FinishLabelEdit can change it by ref, then writes the
        /// result back to the event args.
        /// </summary>
        protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
        {
            bool cancelEdit = e.CancelEdit;
            FinishLabelEdit(e.Node, e.Label, ref cancelEdit);
            e.CancelEdit = cancelEdit;
        }

        /// <summary>
        /// WinForms passes a null label when an edit is cancelled, so null falls back to the
        /// element's current ID or text. Groups and separators return fixed labels, so they never
        /// reach the regeneration branch. An item whose text is empty gets a fresh text built from
        /// its kind's default prefix among its sibling nodes, or among its own children when it has
        /// no parent node.
        /// </summary>
        private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
        {
            string newText = "";
            string propName = "Text";
            object entity = ((C1NodeInfo)node.Tag).Element;
            C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;
            if (text != null)
                newText = text;
            else if (entity is C1Menu)
                newText = ((C1Menu)entity).ID == null ? "" : ((C1Menu)entity).ID.ToString();
            else if (entity is C1MenuItemBase)
            {
                newText = GetNodeText((C1MenuItemBase)entity);
                if (string.IsNullOrEmpty(newText))
                {
                    if (node.Parent == null)
                    {
                        newText = GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
                    }
                    else
                    {
                        newText = GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
                    }
                }
            }
            // The menu's label maps to its ID property and every item's label maps to Text.
            if (entity is C1Menu)
                propName = "ID";
            else if (entity is C1MenuItemBase)
                propName = "Text";

            // The value is set through the property descriptor rather than by direct assignment.
            // The property grid is refreshed before the node shows the new text.
            TypeDescriptor.GetProperties(entity)[propName].SetValue(entity, newText);
            RefreshPropertyGrid();
            node.Text = newText;
        }
        #endregion ** Label editing

        #region ** Dipose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when disposing is true. The base
            // class handles the rest.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion ** Dipose 

        #region ** Initialize Component
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Load += new EventHandler(this.C1MenuDesignerForm_Load);
            // 
            // C1MenuDesignerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 516);
            this.Name = "MenuDesignerForm";
            this.Text = C1Localizer.GetString("C1Menu.DesignerForm.Title");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion ** Initialize Component

    }
}
