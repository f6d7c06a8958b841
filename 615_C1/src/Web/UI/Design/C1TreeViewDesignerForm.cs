/*
 * Provides a Windows Forms design-time dialog for editing the node hierarchy of a C1TreeView web
 * control, built on C1BaseItemEditorForm, which supplies the editing tree, the action flags and
 * the property grid. LoadControl mirrors the web control into a WinForms TreeView: one root for
 * the C1TreeView itself and, recursively, one TreeNode per C1TreeViewNode. Each TreeNode is tagged
 * with a C1NodeInfo that links back to the live object. Insert, Delete, label edits and Paste
 * change the web control's own node collections, while SyncUI recomputes which actions the
 * selected item allows. Copy serializes an item into a reusable memory stream that Paste later
 * reads back, so Paste expects a Copy to have run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Web.UI;
using System.Drawing;

using C1.Web.UI.Controls;
using C1.Web.UI.Controls.C1TreeView;
using C1.Web.UI.Design;

namespace C1.Web.UI.Design
{
	public class C1TreeViewDesignerForm : C1BaseItemEditorForm
	{
		private System.ComponentModel.IContainer components;

		#region [Const]
		/// <summary>
		/// Line separator used when assembling the preview HTML page.
		/// </summary>
		private const string NEW_LINE = "\r\n";

		#endregion

		#region [Fields]
		private C1.Web.UI.Controls.C1TreeView.C1TreeView _treeView;

		/// <summary>
		/// Serialized layout of the last copied item; it is created on the first Copy and then
		/// reused, being truncated before each new copy.
		/// </summary>
		private Stream _clipboardData;
		/// <summary>
		/// Item info of the last copied item, given to the C1NodeInfo of each pasted node.
		/// </summary>
		private C1ItemInfo _clipboardType = null;

		#endregion

		#region [Constructor]

		public C1TreeViewDesignerForm(C1.Web.UI.Controls.C1TreeView.C1TreeView treeView)
            : base(treeView)
		{
			_treeView = treeView;

			this.InitializeComponent();
		}

		#endregion
		#region [Methods]

		/// <summary>
		/// Describes the two item kinds the editor handles. The node kind can hold children, is the
		/// default and is marked visible. The tree view kind can also hold children but is marked
		/// not visible, because it only appears as the root.
		/// </summary>
		protected override List<C1ItemInfo> FillAvailableControlItems()
        {
            List<C1ItemInfo> nodesInfo = new List<C1ItemInfo>();

            C1ItemInfo node = new C1ItemInfo();
            node.ItemType = ItemType.C1TreeViewNode;
            node.EnableChildItems = true;
            node.ContextMenuStripText = C1.Web.UI.Design.Localization.C1Localizer.GetString("C1TreeView.TreeViewNodeText");
            node.NodeImage = C1.Web.UI.Design.Properties.Resources.LinkItemIco;
            node.DefaultNodeText = "C1TreeViewNode";
            node.Default = true;
            node.Visible = true;
            nodesInfo.Add(node);

            node = new C1ItemInfo();
            node.ItemType = ItemType.C1TreeView;
            node.EnableChildItems = true;
            node.ContextMenuStripText = "C1TreeView";
            node.NodeImage = C1.Web.UI.Design.Properties.Resources.RootItemIco;
            node.DefaultNodeText = "C1TreeView";
            node.Visible = false;
            nodesInfo.Add(node);

            return nodesInfo;
        }

		/// <summary>
		/// Builds a manifest resource name from the image name, for example "Folder" becomes
		/// "C1.Web.UI.Controls.C1TreeView.Resources.Folder.png". Returns null when the executing
		/// assembly has no such resource.
		/// </summary>
		private Image GetImageFromResource(string imageName)
		{
			string strResource = string.Format(@"C1.Web.UI.Controls.C1TreeView.Resources.{0}.png", imageName);
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResource);
			if (stream != null)
			{
				return Image.FromStream(stream);
			}
			return null;
		}

		protected override void LoadControl(TreeView mainTreeView)
		{

			// BeginUpdate and EndUpdate suppress repainting while the whole tree is cleared and
			// rebuilt.
			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();

			string text;
			object id;
			TreeNode node;
			C1ItemInfo itemInfo;

			//Root
			TreeNode newNode = new TreeNode(); // create the root node

			itemInfo = GetItemInfo(GetItemType(_treeView));
			// With no ID, the root label falls back to the default text "C1TreeView".
			text = (_treeView.ID == null) ? itemInfo.DefaultNodeText : _treeView.ID.ToString();

			id = new C1NodeInfo(_treeView, itemInfo, text);
			SetNodeAttributes(newNode, text, id);

            // Each top-level web node becomes a child of the root, and IterateChildNodes adds its
            // descendants depth-first.
            foreach (C1TreeViewNode treeNode in _treeView.Nodes)
			{
				node = new TreeNode();
				text = treeNode.Text;
				itemInfo = GetItemInfo(this.GetItemType(treeNode));

				id = new C1NodeInfo(treeNode, itemInfo, text);

				SetNodeAttributes(node, text, id);
				IterateChildNodes(node, treeNode);
				newNode.Nodes.Add(node);
			}

			mainTreeView.Nodes.Add(newNode);
			// Selects the root and expands every level, so the entire hierarchy is shown after
			// loading.
			mainTreeView.SelectedNode = mainTreeView.Nodes[0];
			mainTreeView.ExpandAll();
			mainTreeView.EndUpdate();
		}

        private void IterateChildNodes(TreeNode treeViewNode, C1TreeViewNode parentNode)
		{
			// Clearing first means that rebuilding an existing TreeNode replaces its children
			// instead of duplicating them.
			treeViewNode.Nodes.Clear();

			string text;
			object id;
			TreeNode node;
			C1ItemInfo itemInfo;

            foreach (C1TreeViewNode treeNode in parentNode.Nodes)
			{
				node = new TreeNode();
				text = treeNode.Text;
				itemInfo = GetItemInfo(this.GetItemType(treeNode));
				id = new C1NodeInfo(treeNode, itemInfo, text);

				SetNodeAttributes(node, text, id);
				IterateChildNodes(node, treeNode);
				treeViewNode.Nodes.Add(node);
			}
		}


		/// <summary>
		/// Linear search over ItemsInfo. It returns null when no entry has the requested type.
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

         private ItemType GetItemType(object item)
         {
             // Anything that is not a C1TreeView is treated as a node.
             ItemType type = ItemType.C1TreeViewNode;
             if (item is C1.Web.UI.Controls.C1TreeView.C1TreeView)
             {
                 type = ItemType.C1TreeView;
 
             }
             else if (item is C1.Web.UI.Controls.C1TreeView.C1TreeViewNode)
             {
                 type = ItemType.C1TreeViewNode;
             }
             return type;
         }

         internal override void ShowPreviewHtml(C1WebBrowser previewer)
         {
             try
             {
                 string preview = "";
                 StringBuilder sb = new StringBuilder();
                 StringWriter sw = new StringWriter(sb);
                 HtmlTextWriter output = new HtmlTextWriter(sw);
 
                 // Sets the non-public ChildControlsCreated property to false through reflection,
                 // so the child controls are built again from the current state when the control
                 // renders.
                 _treeView.GetType().InvokeMember("ChildControlsCreated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty, null, _treeView, new object[] { false });
 
                 // CssClass is saved before rendering and restored afterwards, so nothing the
                 // render does to it stays on the designed control.
                 string cssClass = _treeView.CssClass;
 
                 _treeView.RenderControl(output);
 
                 _treeView.CssClass = cssClass;
 
                 preview = sb.ToString();
 
                 string docType = "";
                 // Wraps the rendered markup in an XHTML Transitional page with an empty head,
                 // which the preview browser then displays.
                 docType += @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">" + NEW_LINE
                 + @"<html  xmlns=""http://www.w3.org/1999/xhtml"">" + NEW_LINE;
                 docType += @"<head>" + NEW_LINE + @"</head>" + NEW_LINE;
 
                 docType += @"<body>" + NEW_LINE;
                 docType += preview + NEW_LINE;
                 docType += @"</body>" + NEW_LINE;
 
                 docType += @"</html>" + NEW_LINE;
 
                 previewer.DocumentWrite(docType,_treeView);
             }
             catch (Exception ex)
             {
                 // Errors are not rethrown. The message box reports whether previewer.Document is
                 // null, then the message and the stack trace.
                 MessageBox.Show("previewer.Document=" + (previewer.Document == null) + "?" + ex.Message + ",,,," + ex.StackTrace);
             }
         }

        /// <summary>
        /// Add and rename are allowed on both the root and nodes. Insert, copy, cut, delete and
        /// move up or down are allowed only on nodes, so the root can never be deleted or moved.
        /// Move left needs a parent that is itself a node. Move right needs a previous item that
        /// accepts children.
        /// </summary>
        protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
        {
            AllowAdd = EnableActionByItemType(itemInfo, ItemType.C1TreeView, ItemType.C1TreeViewNode);

            AllowInsert = EnableActionByItemType(itemInfo, ItemType.C1TreeViewNode);

            AllowCopy = EnableActionByItemType(itemInfo, ItemType.C1TreeViewNode);

            AllowCut = EnableActionByItemType(itemInfo, ItemType.C1TreeViewNode);

            AllowDelete = EnableActionByItemType(itemInfo, ItemType.C1TreeViewNode);

            AllowRename = EnableActionByItemType(itemInfo, ItemType.C1TreeView, ItemType.C1TreeViewNode);

            AllowMoveUp = EnableActionByItemType(itemInfo, ItemType.C1TreeViewNode);

            AllowMoveDown = EnableActionByItemType(itemInfo, ItemType.C1TreeViewNode);

            AllowMoveLeft = EnableMoveLeft(itemInfo, parentItemInfo);

            AllowMoveRight = EnableMoveRight(itemInfo, previousItemInfo);
            base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
        }

		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			// Gives the new node a name derived from the default text "C1TreeViewNode" and the
			// existing entries in nodesList. The new node belongs to no collection until Insert
			// adds it.
			string text = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);


            C1TreeViewNode node = new C1TreeViewNode();

			node.Text = text;

			C1NodeInfo nodeInfo = new C1NodeInfo(node, itemInfo, text);
			nodeInfo.NodeText = text;

			return nodeInfo;
		}

        private C1TreeViewNode CreateNewItem()
        {            
            return new C1.Web.UI.Controls.C1TreeView.C1TreeViewNode();
        }
                         		
		/// <summary>
		/// ORs the matches over all the listed types. A null itemInfo or an empty list gives false;
		/// for example, a node's info checked against (C1TreeView, C1TreeViewNode) gives true.
		/// </summary>
		private bool EnableActionByItemType(C1ItemInfo itemInfo, params ItemType[] types)
		{
		   bool enabled = false;
		   
		   if (itemInfo != null)
		   {	        
                foreach (ItemType type in types)
                {
                     enabled |= itemInfo.ItemType.Equals(type);                
                }	        
		   }
		   
		   return enabled;
		}
		
       private bool EnableMoveLeft(C1ItemInfo itemInfo, C1ItemInfo parenItemInfo)
        {
            // The root has no parent, and a top-level node's parent is the tree view, so neither
            // can move one level out.
            if (parenItemInfo == null || ((ItemType)parenItemInfo.ItemType).Equals(ItemType.C1TreeView))
            {
                return false;
            }
            return true;
        }

        private bool EnableMoveRight(C1ItemInfo itemInfo, C1ItemInfo previousItemInfo)
        {
            // Moving right makes the item a child of the item before it, so that item must exist
            // and allow children.
            if (previousItemInfo != null && previousItemInfo.EnableChildItems)
            {
                return true;
            }
            return false;         
        }

           
		/// <summary>
		/// The destination must implement IC1TreeViewNodeCollectionOwner. Both the tree view and a
		/// node are used as destinations.
		/// </summary>
		protected override void Insert(object item, object destinationItem, int destinationIndex)
		{
           ((IC1TreeViewNodeCollectionOwner)destinationItem).Nodes.Insert(destinationIndex, (C1TreeViewNode)item);
		}

		/// <summary>
		/// Removes the node from the collection of its Owner, whether that owner is the tree view
		/// or a parent node.
		/// </summary>
		protected override void Delete(object item)
		{
           ((IC1TreeViewNodeCollectionOwner)item).Owner.Nodes.Remove((C1TreeViewNode)item);
		}

		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			// CancelEdit is routed through a ref variable so that FinishLabelEdit could change it
			// before it is written back to the event.
			bool cancelEdit = e.CancelEdit;
			this.FinishLabelEdit(e.Node, e.Label, ref cancelEdit);
			e.CancelEdit = cancelEdit;
		}

		/// <summary>
		/// A null text is treated as a right-click rename. The value then falls back to the current
		/// ID or Text. If a node's Text is empty, a fresh name is generated from its siblings, or
		/// from its own children when it has no parent.
		/// </summary>
		private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string value = "";
			string propName = "Text";
			object item = ((C1NodeInfo)node.Tag).Element;
            C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;
			
			if (text != null)
			{
				value = text;
			}
			else
			{
				//process right click rename
				if (item is C1.Web.UI.Controls.C1TreeView.C1TreeView)
				{
					value = (((C1.Web.UI.Controls.C1TreeView.C1TreeView)item).ID == null) ? "" : ((C1.Web.UI.Controls.C1TreeView.C1TreeView)item).ID.ToString();
				}
				else if (item is C1TreeViewNode)
				{
					if (!string.IsNullOrEmpty(((C1TreeViewNode)item).Text))
					{
						value = ((C1TreeViewNode)item).Text;					
					}
					
					if (string.IsNullOrEmpty(value))
                    {
                        if (node.Parent == null)
                            value = GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
                        else
						    value = GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
					}					
				}
			}

			// The tree view is renamed through its ID, and a node through its Text.
			if (item is C1.Web.UI.Controls.C1TreeView.C1TreeView)
			{
				propName = "ID";
			}
			else if (item is C1TreeViewNode)
			{
				propName = "Text";
			}
			// The value is written through the item's property descriptor, the same path the
			// property grid uses, and the grid is refreshed afterwards.
			TypeDescriptor.GetProperties(item)[propName].SetValue(item, value);
			this.RefreshPropertyGrid();

			// Keeps the editor label in step with the stored value.
			node.Text = value;
		}

		#endregion

		#region [Event Handler]
		private void C1TreeViewDesignerForm_Load(object sender, EventArgs e)
		{

		}

		#endregion

		#region [Clipboard staffs]

        protected override void Copy(object item, C1ItemInfo itemInfo)
        {
            C1TreeViewSerializer serializer = new C1TreeViewSerializer(item);

            if (this._clipboardData == null)
            {
                this._clipboardData = new MemoryStream();
            }
            // Truncating drops the previous copy, so a shorter new layout leaves no trailing bytes
            // from an older one.
            this._clipboardData.SetLength(0);
            serializer.SaveLayout(this._clipboardData);

            this.ClipboardData = true;
            
            _clipboardType = itemInfo;
            // Paste becomes available once either a node or the tree view has been copied.
            AllowPaste = EnableActionByItemType(itemInfo, ItemType.C1TreeView, ItemType.C1TreeViewNode);
        }

        protected override void Paste(TreeNode destinationNode)
        {
            // Each paste deserializes into a brand-new node, so one copy can be pasted many times.
            C1TreeViewNode newNode = new C1TreeViewNode();
            C1TreeViewSerializer serializer = new C1TreeViewSerializer(newNode);
            

            // The stream is rewound because SaveLayout left its position at the end.
            this._clipboardData.Seek(0, SeekOrigin.Begin);
            serializer.LoadLayout(this._clipboardData, LayoutType.Nodes);
            object item = ((C1NodeInfo)destinationNode.Tag).Element;
            ((IC1TreeViewNodeCollectionOwner)item).Nodes.Add(newNode);
            C1NodeInfo nodeInfo = new C1NodeInfo(newNode, _clipboardType, newNode.Text);
            TreeNode node = new TreeNode();
            SetNodeAttributes(node, nodeInfo.NodeText, nodeInfo);
            IterateChildNodes(node, newNode);
            destinationNode.Nodes.Add(node);
            destinationNode.ExpandAll();


        }

		#endregion

		#region [I/O]

		/// <summary>
		/// Errors from saving or loading the layout are shown in a message box instead of being
		/// thrown.
		/// </summary>
		protected override void SaveToXML(string fileName)
		{
			try
			{
				this._treeView.SaveLayout(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		protected override void LoadFromXML(string fileName)
		{
            try
            {
                this._treeView.LoadLayout(fileName);
            }
            catch(Exception ex)
            {
                MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
		}

		#endregion

		#region [Clean Up]

		/// <summary>
		/// Disposes the designer-created components container if it exists, then lets the base form
		/// dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Windows Form Designer generated code

		/// <summary>
		/// Sets up a 492 by 516 client area, font-based scaling and a localized title, and hooks
		/// the Load handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TreeViewDesignerForm
			// 
            this.Load += new System.EventHandler(this.C1TreeViewDesignerForm_Load);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 516);
			this.Name = "TreeViewDesignerForm";
			this.Text = C1.Web.UI.Design.Localization.C1Localizer.GetString("C1TreeView.DesignerForm.Title");
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
