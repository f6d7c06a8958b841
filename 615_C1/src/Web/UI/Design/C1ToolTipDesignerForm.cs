using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Web.UI.Controls.C1ToolTip;
using C1.Web.UI.Design.Localization;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Web.UI.Design
{
    public class C1ToolTipDesignerForm : C1BaseItemEditorForm
    {
        /// <summary>
        /// Hides the base constant of the same name.
        /// </summary>
        private new const string NEW_LINE = "\r\n";
        private C1.Web.UI.Controls.C1ToolTip.C1ToolTip _tooltip;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Types of items that can appear in the tree.
        /// </summary>
        private enum ItemType
        {
            None,
            C1ToolTipTargetControl,
            C1ToolTip
        }

        public C1ToolTipDesignerForm(C1.Web.UI.Controls.C1ToolTip.C1ToolTip tooltip)
            : base(tooltip)
        {
            try
            {
                // The tooltip is stored before InitializeComponent so later overrides that read
                // _tooltip have it.
                _tooltip = tooltip;

                InitializeComponent();

                // remove unused tab
                this.MainTabControl.TabPages.RemoveAt(1);
            }
            catch (Exception e)
            {
                // A failure during construction is shown to the user and the form still opens,
                // possibly partly built.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Fills the specified TreeView with nodes representing the tooltip and its target controls.
        /// </summary>
        /// <param name="mainTreeView">TreeView control to fill.</param>
        protected override void LoadControl(TreeView mainTreeView)
        {
            // start updating...
            mainTreeView.BeginUpdate();
            // clear
            mainTreeView.Nodes.Clear();

            // Create root node for c1tooltip and add nodes to it.
            TreeNode rootTreeNode = new TreeNode();
            C1ItemInfo itemInfo = this.GetItemInfo(GetItemType(_tooltip));
            // A tooltip without an ID shows the default text "C1ToolTip" instead of an empty root
            // label.
            string nodeText = _tooltip.ID == null ? itemInfo.DefaultNodeText : _tooltip.ID.ToString();
            C1NodeInfo rootNodeInfo = new C1NodeInfo(_tooltip, itemInfo, nodeText);
            this.SetNodeAttributes(rootTreeNode, rootNodeInfo);

            // Create all child nodes
            foreach (C1ToolTipTargetControl ttTarget in _tooltip.TargetControls)
            {
                TreeNode ttChildNode = new TreeNode();
                nodeText = ttTarget.TargetControlID;
                itemInfo = this.GetItemInfo(GetItemType(ttTarget));
                rootNodeInfo = new C1NodeInfo(ttTarget, itemInfo, nodeText);
                this.SetNodeAttributes(ttChildNode, nodeText, rootNodeInfo);
                rootTreeNode.Nodes.Add(ttChildNode);
            }

            // add c1tooltip root node (that has all child nodes) to treeview.
            mainTreeView.Nodes.Add(rootTreeNode);
            // The root node is always added last and alone, so index 0 is the tooltip; selecting
            // it makes SyncUI run for the tooltip, where only Add and Rename are enabled.
            mainTreeView.SelectedNode = mainTreeView.Nodes[0];
            mainTreeView.ExpandAll();
            mainTreeView.EndUpdate();
        }

        private C1ItemInfo GetItemInfo(ItemType itemType)
        {
            foreach (C1ItemInfo itemInfo in this.ItemsInfo)
            {
                if ((ItemType)itemInfo.ItemType == itemType)
                {
                    return itemInfo;
                }
            }

            // Null when ItemsInfo holds no entry of this type; LoadControl passes the result
            // straight into C1NodeInfo and reads DefaultNodeText from it.
            return null;
        }

        /// <summary>
        /// Gets the type of the <paramref name="obj"/>
        /// </summary>
        /// <param name="obj">The object to get the type of</param>
        /// <returns>An <see cref="ItemType"/> describing the type of the object</returns>
        private ItemType GetItemType(object obj)
        {
            // Any object that is neither a target nor a tooltip falls back to
            // C1ToolTipTargetControl, so GetItemInfo never sees ItemType.None from here.
            ItemType retValue = ItemType.C1ToolTipTargetControl;
            if (obj is C1ToolTipTargetControl)
            {
                retValue = ItemType.C1ToolTipTargetControl;
            }
            else if (obj is C1.Web.UI.Controls.C1ToolTip.C1ToolTip)
            {
                retValue = ItemType.C1ToolTip;
            }
            return retValue;
        }

        /// <summary>
        /// Fills a list with <see cref="C1ItemInfo"/> objects that descibe all possible
        /// types of item objects that can be added, inserted or moved around in the "Items" tree.
        /// </summary>
        /// <returns>List<C1ItemInfo></returns>
        protected override List<C1ItemInfo> FillAvailableControlItems()
        {
            List<C1ItemInfo> list = new List<C1ItemInfo>();
            C1ItemInfo itemInfo;

            // ToolTip Target
            itemInfo = new C1ItemInfo();
            itemInfo.ItemType = ItemType.C1ToolTipTargetControl;
            itemInfo.EnableChildItems = true;
            itemInfo.ContextMenuStripText = "ToolTipTargetControl";
            itemInfo.NodeImage = Properties.Resources.RootItemIco;
            itemInfo.DefaultNodeText = "C1ToolTipTargetControl";
            itemInfo.Visible = true;
            // The target is the default item, so an Add on the root creates a target node.
            itemInfo.Default = true;
            list.Add(itemInfo);

            // ToolTip
            itemInfo = new C1ItemInfo();
            itemInfo.ItemType = ItemType.C1ToolTip;
            itemInfo.EnableChildItems = true;
            itemInfo.ContextMenuStripText = "ToolTip";
            itemInfo.NodeImage = Properties.Resources.GroupIco;
            itemInfo.DefaultNodeText = "C1ToolTip";
            // Hidden and non-default, so the context menu never offers a second tooltip; the root
            // exists only as the parent of targets.
            itemInfo.Visible = false;
            itemInfo.Default = false;
            list.Add(itemInfo);

            return list;
        }

        /// <summary>
        /// Sets "Allow..." properties that represent what operations
        /// are allowed for the specified item.
        /// </summary>
        /// <param name="itemInfo">An <see cref="C1ItemInfo"/> object that describes the type of the TreeView item.</param>
        /// <param name="parentItemInfo">An <see cref="C1ItemInfo"/> object that describes the type of the item's parent.</param>
        /// <param name="previousItemInfo">An <see cref="C1ItemInfo"/> object that describes the type of the previous item.</param>
        protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
        {
            // Targets are only added under the tooltip root and only targets can be deleted, so
            // the root can never be removed from the tree.
            this.AllowAdd = ((ItemType)itemInfo.ItemType == ItemType.C1ToolTip);
            this.AllowInsert = false;
            this.AllowChangeType = false;
            this.AllowCopy = false;
            this.AllowPaste = false;
            this.AllowCut = false;
            // Only target nodes can be deleted, and Delete always removes them from _tooltip,
            // never from another tooltip.
            this.AllowDelete = ((ItemType)itemInfo.ItemType == ItemType.C1ToolTipTargetControl);
            this.AllowRename = (((ItemType)itemInfo.ItemType == ItemType.C1ToolTipTargetControl) || ((ItemType)itemInfo.ItemType == ItemType.C1ToolTip));
            this.AllowMoveUp = false;
            this.AllowMoveDown = false;
            this.AllowMoveLeft = false;
            this.AllowMoveRight = false;

            base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
        }

        /// <summary>
        /// Every new node is a target control; itemInfo only supplies the default text, and the
        /// same generated id becomes both TargetControlID and node text so the two start in sync.
        /// </summary>
        protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
        {
            C1NodeInfo nodeInfo;
            string nextId;
            C1ToolTipTargetControl newItem;

            newItem = new C1ToolTipTargetControl();
            // The id is made unique against the sibling nodes only, not against controls on the
            // page.
            nextId = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
            newItem.TargetControlID = nextId;
            nodeInfo = new C1NodeInfo(newItem, itemInfo, nextId);
            nodeInfo.NodeText = nextId;

            return nodeInfo;
        }

        /// <summary>
        /// destinationItem must be the tooltip itself; any other object fails the cast and the
        /// error is shown instead of thrown.
        /// </summary>
        protected override void Insert(object targetControl, object destinationItem, int destinationIndex)
        {
            try
            {
                ((C1.Web.UI.Controls.C1ToolTip.C1ToolTip)destinationItem).TargetControls.Insert(destinationIndex, (C1ToolTipTargetControl)(targetControl));
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "," + e.StackTrace);
            }
        }

        protected override void Delete(object item)
        {
            try
            {
                _tooltip.TargetControls.Remove((C1ToolTipTargetControl)item);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "," + e.StackTrace);
            }
        }


        /// <summary>
        /// Saves to XML targets.
        /// </summary>
        /// <param name="fileName">the name of the xml file to create</param>
        protected override void SaveToXML(string fileName)
        {
            try
            {
                _tooltip.SaveLayout(fileName);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads control's layout from XML, where the file name is received as a parameter.
        /// </summary>
        /// <param name="fileName">the name of the xml file to load</param>
        protected override void LoadFromXML(string fileName)
        {
            try
            {
                _tooltip.LoadLayout(fileName);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnPropertyGridPropertyValueChanged(GridItem changedGridItem, TreeNode selectedNode)
        {
            // Keeps the tree label in step with the property grid; the Text check avoids a
            // redundant relabel when the value is unchanged.
            if (changedGridItem.PropertyDescriptor.Name == "TargetControlID" &&
                selectedNode.Text != changedGridItem.Value.ToString())
            {
                selectedNode.Text = changedGridItem.Value.ToString();
            }
            if (changedGridItem.PropertyDescriptor.Name == "ID" &&
               selectedNode.Text != changedGridItem.Value.ToString())
            {
                selectedNode.Text = changedGridItem.Value.ToString();
            }
        }


        protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
        {
            // CancelEdit goes through a local because a property cannot be passed by ref.
            bool cancel = e.CancelEdit;
            this.FinishLabelEdit(e.Node, e.Label, ref cancel);
            e.CancelEdit = cancel;
        }

        /// <summary>
        /// Writes the edited label back into the item's text property (ID for the tooltip,
        /// TargetControlID for a target), then into the node text, so tree, grid and object agree.
        /// </summary>
        private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
        {
            // The new label text
            string labelText = "";
            // The name of the property used to save the node text.
            string textPropertyName = "ID";
            // Associated object that holds the new text property.
            object itemObject = ((C1NodeInfo)node.Tag).Element;
            C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;
            // Item description
            if (text != null)
            {
                // A null label means the edit was cancelled or left unchanged, so the current
                // value is rebuilt from the object instead.
                labelText = text;
            }
            else
            {
                if (itemObject is C1.Web.UI.Controls.C1ToolTip.C1ToolTip)
                {
                    labelText = (((C1.Web.UI.Controls.C1ToolTip.C1ToolTip)itemObject).ID == null ? "" : ((C1.Web.UI.Controls.C1ToolTip.C1ToolTip)itemObject).ID.ToString());
                }
                else if (itemObject is C1ToolTipTargetControl)
                {
                    if (!String.IsNullOrEmpty(((C1ToolTipTargetControl)itemObject).TargetControlID))
                    {
                        labelText = ((C1ToolTipTargetControl)itemObject).TargetControlID;
                    }
                    // A target with an empty TargetControlID gets a fresh generated id so its
                    // label is never blank; a node without a parent uses its own children for
                    // uniqueness.
                    if (String.IsNullOrEmpty(labelText))
                        if (node.Parent == null)
                        {
                            labelText = this.GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
                        }
                        else
                        {
                            labelText = this.GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
                        }
                }
            }

            // Set label property
            if (itemObject is C1.Web.UI.Controls.C1ToolTip.C1ToolTip)
            {
                textPropertyName = "ID";
            }
            else if (itemObject is C1ToolTipTargetControl)
            {
                textPropertyName = "TargetControlID";
            }

            // Setting through the TypeDescriptor, rather than the field, goes through the
            // property's descriptor so the designer sees the change.
            System.ComponentModel.TypeDescriptor.GetProperties(itemObject)[textPropertyName].SetValue(itemObject, labelText);

            // The grid is refreshed before the node text changes so it already shows the new
            // value.
            RefreshPropertyGrid();

            node.Text = labelText;
        }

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
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 516);
            this.Name = "C1ToolTip Designer Form";
            this.Text = C1Localizer.GetString("C1ToolTip.DesignerForm.Title");

            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
