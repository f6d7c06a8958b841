/*
 * Builds the tree-based item editor for a multi-page control, where the control is the single root
 * node and each page view is a child node. The base editor form drives the workflow. This class
 * supplies the two item kinds, fills the tree, enables commands for the selected node, creates new
 * page views through the designer host, and applies inserts, deletes and renames to the control.
 * Each node's Tag holds a C1NodeInfo that pairs the node with its control and item description.
 * Renames are written back through the property descriptor so the designer sees them as component
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.Web.UI.Design.Localization;
using C1.Web.UI.Controls.C1MultiPage;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Web.UI.Design.Properties;
using Microsoft.Win32;
using System.ComponentModel;

namespace C1.Web.UI.Design
{
    public class C1MultiPageDesignerForm : C1BaseItemEditorForm
    {
        private C1MultiPage _multiPage;
        private IContainer components;
        /// <summary>
        /// Any exception from InitializeComponent is shown in a message box rather than rethrown,
        /// so the form is still constructed.
        /// </summary>
        public C1MultiPageDesignerForm(C1MultiPage multiPage)
            : base(multiPage)
        {
            try
            {
                _multiPage = multiPage;
                InitializeComponent();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The tree is cleared before filling, so calling this again rebuilds it instead of adding
        /// duplicates. BeginUpdate and EndUpdate keep it from repainting for every node added.
        /// </summary>
        protected override void LoadControl(TreeView mainTreeView)
        {
            mainTreeView.BeginUpdate();
            mainTreeView.Nodes.Clear();
            TreeNode rootNode = new TreeNode();

            C1ItemInfo itemInfo = GetItemInfo(GetItemType(_multiPage));
            // With no ID set, the root shows the multi-page kind's default text, "C1MultiPage".
            string nodeText = (_multiPage.ID == null ? itemInfo.DefaultNodeText : _multiPage.ID.ToString());
            C1NodeInfo nodeInfo = new C1NodeInfo(_multiPage, itemInfo, nodeText);
            SetNodeAttributes(rootNode, nodeInfo);

            // Child nodes follow the order of the PageViews collection and are labelled with each
            // page's Text.
            foreach (C1PageView pageView in _multiPage.PageViews)
            {
                TreeNode pageViewNode = new TreeNode();
                
                nodeText = pageView.Text;

                itemInfo = GetItemInfo(GetItemType(pageView));
                nodeInfo = new C1NodeInfo(pageView, itemInfo, nodeText);
                SetNodeAttributes(pageViewNode, nodeInfo);
                rootNode.Nodes.Add(pageViewNode);
                
            }

            mainTreeView.Nodes.Add(rootNode);

            mainTreeView.SelectedNode = mainTreeView.Nodes[0];
            mainTreeView.ExpandAll();
            mainTreeView.EndUpdate();
        }

        /// <summary>
        /// Searches ItemsInfo in order, casting each stored kind to this form's enum before
        /// comparing, and returns null when no entry matches.
        /// </summary>
        private C1ItemInfo GetItemInfo(ItemType itemType)
        {
            foreach (C1ItemInfo itemInfo in ItemsInfo)
            {
                if ((ItemType)itemInfo.ItemType == itemType)
                {
                    return itemInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Starts from PageView, so any object that is neither a page view nor a multi-page is
        /// treated as a page view.
        /// </summary>
        private ItemType GetItemType(Object obj)
        {
            ItemType itemType = ItemType.PageView;
            if (obj is C1PageView)
            {
                itemType = ItemType.PageView;
            }
            else if (obj is C1MultiPage)
            {
                itemType = ItemType.MultiPage;
            }
            return itemType;
        }

        /// <summary>
        /// The page-view kind is visible and marked default, so it is the kind offered for new
        /// items. The multi-page kind is hidden and only describes the root node.
        /// </summary>
        protected override List<C1ItemInfo> FillAvailableControlItems()
        {
            List<C1ItemInfo> itemsCol = new List<C1ItemInfo>();

            C1ItemInfo itemInfo = new C1ItemInfo();
            itemInfo.ItemType = ItemType.PageView;
            itemInfo.EnableChildItems = true;
            itemInfo.ContextMenuStripText = C1Localizer.GetString("C1MultiPage.DesignerForm.PageView");
            itemInfo.NodeImage = Resources.LinkItemIco;
            itemInfo.DefaultNodeText = "C1PageView";
            itemInfo.Visible = true;
            itemInfo.Default = true;
            itemsCol.Add(itemInfo);

            itemInfo = new C1ItemInfo();
            itemInfo.ItemType = ItemType.MultiPage;
            itemInfo.EnableChildItems = true;
            itemInfo.ContextMenuStripText = "MultiPage";
            itemInfo.NodeImage = Resources.RootItemIco;
            itemInfo.DefaultNodeText = "C1MultiPage";
            itemInfo.Visible = false;
            itemInfo.Default = false;
            itemsCol.Add(itemInfo);

            return itemsCol;
        }
        /// <summary>
        /// With the root selected, only Add is enabled. With a page view selected, only Delete and
        /// Rename are enabled. Every other command stays off, and the base form then applies these
        /// flags.
        /// </summary>
        protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
        {
            AllowAdd = ((ItemType)itemInfo.ItemType == ItemType.MultiPage);
            AllowInsert = false;
            AllowChangeType = false;
            AllowCopy = false;
            AllowPaste = false;
            AllowCut = false;
            AllowDelete = ((ItemType)itemInfo.ItemType == ItemType.PageView);
            AllowRename = ((ItemType)itemInfo.ItemType == ItemType.PageView);
            AllowMoveUp = false;
            AllowMoveDown = false;
            AllowMoveLeft = false;
            AllowMoveRight = false;
            AllowSaveXML = false;

            base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
        }

        /// <summary>
        /// The page view is created through the designer host so it is registered with the design
        /// container. Its text is the next free default name among the given sibling nodes. Without
        /// a designer host, null is returned.
        /// </summary>
        protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
        {

            IDesignerHost dh = (IDesignerHost)_multiPage.Site.GetService(typeof(IDesignerHost));
            if (dh != null)
            {
                C1PageView pageView = (C1PageView)dh.CreateComponent(typeof(C1PageView));

                string pageViewText = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
                pageView.Text = pageViewText;

                return new C1NodeInfo(pageView, itemInfo, pageViewText);

            }
            return null;

        }
        /// <summary>
        /// Places the page view at the requested index of the destination's PageViews. Failures are
        /// reported with their stack trace instead of being thrown.
        /// </summary>
        protected override void Insert(object pageView, object destinationItem, int destinationIndex)
        {
            try
            {
                ((C1MultiPage)destinationItem).PageViews.AddAt(destinationIndex, (C1PageView)pageView);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "," + ex.StackTrace);
            }
        }
        /// <summary>
        /// Removes the page view from the multi-page's Controls collection; failures are shown in a
        /// message box.
        /// </summary>
        protected override void Delete(object item)
        {
            try
            {
                _multiPage.Controls.Remove((C1PageView)item);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "," + ex.StackTrace);
            }
        }
        /// <summary>
        /// Keeps the selected node's label in step when the Text property is changed in the
        /// property grid, writing only when the label differs.
        /// </summary>
        protected override void OnPropertyGridPropertyValueChanged(GridItem changedGridItem, TreeNode selectedNode)
        {
            if (changedGridItem.PropertyDescriptor.Name == "Text" && selectedNode.Text != changedGridItem.Value.ToString() )
            {
                selectedNode.Text = changedGridItem.Value.ToString();
            }
        }

        /// <summary>
        /// The cancel flag is passed by reference to FinishLabelEdit and copied back to the event
        /// arguments.
        /// </summary>
        protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
        {
            Boolean cancelEdit = e.CancelEdit;
            FinishLabelEdit(e.Node, e.Label, ref cancelEdit);
            e.CancelEdit = cancelEdit;
        }

        /// <summary>
        /// The edited label is used when one was supplied. Otherwise the root falls back to its ID,
        /// or an empty string. A page view falls back to its current Text, and if that is empty it
        /// gets the next default name among its sibling nodes.
        /// </summary>
        private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
        {
            string nodeText = "";
            string attributeName = "ID";
            Object element = ((C1NodeInfo)node.Tag).Element;
            C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;
            if ( text != null )
            {
                nodeText = text;
            }
            else if (element is C1MultiPage)
            {
                nodeText = (((C1MultiPage)element).ID == null ? "" : ((C1MultiPage)element).ID.ToString());
            }
            else if (element is C1PageView)
            {
                if (!string.IsNullOrEmpty(((C1PageView)element).Text) )
                {
                    nodeText = ((C1PageView)element).Text;
                }
                if (String.IsNullOrEmpty(nodeText))
                {
                    if ( node.Parent == null)
                    {
                        nodeText = GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
                    }
                    else
                    {
                       nodeText = GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
                    }
                }
            }
            // The root's label is stored in its ID and a page view's label in its Text.
            if ( element is C1MultiPage )
            {
                attributeName = "ID";
            }
            else if ( element is C1PageView )
            {
                attributeName = "Text";
            }
            // Setting the value through the property descriptor, rather than assigning it
            // directly, lets the designer's component-change notifications fire for the edit.
            TypeDescriptor.GetProperties(element)[attributeName].SetValue(element, nodeText);
            RefreshPropertyGrid();
            node.Text = nodeText;
        }

        /// <summary>
        /// Disposes the components container when present, then lets the base form dispose its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Sets the form's client size and its localized title.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // _multiPageTreeDesignerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 516);
            this.Name = "C1MultiPage Designer Form";
            this.Text = C1Localizer.GetString("C1MultiPage.DesignerForm.Title");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// These values are compared against each C1ItemInfo's kind. GetItemType never returns
        /// None.
        /// </summary>
        enum ItemType
        {
            None = 0,
            PageView = 1,
            MultiPage = 2,
        }

        #endregion

    }
}
