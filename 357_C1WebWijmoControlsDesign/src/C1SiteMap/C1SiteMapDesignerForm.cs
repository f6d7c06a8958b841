/*
 * Provides the tree-based design-time editor for a site map control. LoadControl mirrors the
 * control and its nested nodes into a WinForms tree, and tags each tree node with a C1NodeInfo
 * that points back to the real element. The overridden hooks (SyncUI, Insert, Delete, label edits,
 * property grid changes) apply user actions to both the tree and the control. The root tree node
 * stands for the control and shows its ID, while every other node shows its Text. Copy serialises
 * an item into a reused memory stream that Paste later reads into a fresh node. The preview
 * renders the control to HTML and wraps it in a minimal XHTML page.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Collections.Generic;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeView = System.Windows.Forms.TreeView;
using TreeNodeCollection = System.Windows.Forms.TreeNodeCollection;
using Image = System.Drawing.Image;

using C1.Web.Wijmo.Controls;
using C1.Web.Wijmo.Controls.Base;
using C1.Web.Wijmo.Controls.Design;
using C1.Web.Wijmo.Controls.Design.Localization;
using C1.Web.Wijmo.Controls.C1SiteMap;

namespace C1.Web.Wijmo.Controls.Design.C1SiteMap
{
	public class C1SiteMapDesignerForm : C1.Web.Wijmo.Controls.Design.C1BaseItemEditorForm
	{
		#region ** fields
		/// <summary>
		/// The control being edited; LoadControl, the preview render and the XML save/load all work
		/// on it.
		/// </summary>
		private C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMap _siteMap;
		#endregion

		#region ** fields
		/// <summary>
		/// Serialized layout of the last copied item; null until the first Copy creates it, then
		/// truncated and reused on later copies, so Paste needs a Copy first.
		/// </summary>
		private Stream _clipboardData;
		/// <summary>
		/// Item info of the last copied item, attached to the node that Paste creates.
		/// </summary>
		private C1ItemInfo _clipboardType;
		private const string NEW_LINE = "\r\n";
		#endregion

		#region ** constructor
		public C1SiteMapDesignerForm(C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMap treeView) : base(treeView)
		{
			_siteMap = treeView;
			InitializeComponent();
		}
		#endregion

		#region ** methods
		/// <summary>
		/// Declares the two item kinds: the node type, marked as default and visible, and the root
		/// control type, marked not visible; both accept child items.
		/// </summary>
		protected override List<C1ItemInfo> FillAvailableControlItems()
		{
			System.Collections.Generic.List<C1ItemInfo> itemsInfo = new System.Collections.Generic.List<C1ItemInfo>();
			C1ItemInfo ci = new C1ItemInfo();
			ci.ItemType = ItemType.C1SiteMapNode;
			ci.EnableChildItems = true;
			ci.NodeImage = C1.Web.Wijmo.Controls.Design.Properties.Resources.LinkItemIco;
			ci.DefaultNodeText = "C1SiteMapNode";
			ci.ContextMenuStripText = "C1SiteMapNode";
			ci.Default = true;
			ci.Visible = true;
			itemsInfo.Add(ci);

			ci = new C1ItemInfo();
			ci.ItemType = ItemType.C1SiteMap;
			ci.EnableChildItems = true;
			ci.ContextMenuStripText = "C1SiteMap";
			ci.NodeImage = C1.Web.Wijmo.Controls.Design.Properties.Resources.RootItemIco;
			ci.DefaultNodeText = "C1SiteMap";
			ci.Visible = false;
			itemsInfo.Add(ci);

			return itemsInfo;
		}
		protected override void MoveDrag(TreeNode sourceNode, TreeNode destinationNode)
		{// do not allow move the child node as the child of the source node
			// IsChildNode is true when the source is an ancestor of the destination, and such a
			// drop is silently ignored.
			if (!IsChildNode(sourceNode, destinationNode)) { base.MoveDrag(sourceNode, destinationNode); }
		}
		/// <summary>
		/// Walks upward from the destination's parent; e.g. with A &gt; B &gt; C, IsChildNode(A, C)
		/// checks B, then A, and returns true, while a destination at the root level returns false.
		/// </summary>
		private bool IsChildNode(TreeNode sourceNode, TreeNode destinationNode)
		{
			TreeNode parentNode = destinationNode.Parent;
			if (parentNode != null)
			{
				if (parentNode == sourceNode) { return true; }
				return IsChildNode(sourceNode, parentNode);
			}
			else { return false; }
		}
		private Image GetImageFromResource(string imageName)
		{
			string streamName = string.Format("C1.Web.UI.Controls.C1SiteMap.Resources.{0}.png", imageName);
			Stream imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(streamName);
			return imageStream != null ? Image.FromStream(imageStream) : null;
		}
		/// <summary>
		/// Rebuilds the whole tree: one root for the control, labelled with its ID or the default
		/// text when ID is null, then one subtree per top-level node. BeginUpdate/EndUpdate keep
		/// the tree from redrawing mid-rebuild.
		/// </summary>
		protected override void LoadControl(TreeView mainTreeView)
		{
			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();

			string nodeText;
			object tag;
			C1ItemInfo info;

			TreeNode rootTreeNode = new TreeNode();
			info = GetItemInfo(GetItemType(_siteMap));
			nodeText = _siteMap.ID == null ? info.DefaultNodeText : _siteMap.ID.ToString();
			tag = new C1NodeInfo(_siteMap, info, nodeText);
			SetNodeAttributes(rootTreeNode, nodeText, tag);
			foreach (C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode linkItem in _siteMap.Nodes)
			{
				TreeNode nodeItem = new TreeNode();
				nodeText = linkItem.Text;
				info = GetItemInfo(GetItemType(linkItem));
				tag = new C1NodeInfo(linkItem, info, nodeText);
				SetNodeAttributes(nodeItem, nodeText, tag);
				IterateChildNodes(nodeItem, linkItem);
				rootTreeNode.Nodes.Add(nodeItem);
			}

			mainTreeView.Nodes.Add(rootTreeNode);
			mainTreeView.SelectedNode = mainTreeView.Nodes[0];
			mainTreeView.ExpandAll();

			mainTreeView.EndUpdate();
		}

		/// <summary>
		/// Depth-first: clears the tree node's children, then adds one tree node per model child
		/// and recurses into it. LoadControl and Paste both use it to build subtrees.
		/// </summary>
		private void IterateChildNodes(TreeNode treeViewNode, C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode parentNode)
		{
			treeViewNode.Nodes.Clear();
			string nodeText;
			object tag;
			C1ItemInfo info;
			foreach (C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode navigationNode in parentNode.Nodes)
			{
				TreeNode nodeItem = new TreeNode();
				nodeText = navigationNode.Text;
				info = GetItemInfo(GetItemType(navigationNode));
				tag = new C1NodeInfo(navigationNode, info, nodeText);
				SetNodeAttributes(nodeItem, nodeText, tag);
				IterateChildNodes(nodeItem, navigationNode);
				treeViewNode.Nodes.Add(nodeItem);
			}
		}

		/// <summary>
		/// Keeps the tree label in step with the grid: the root follows ID; a node follows Text,
		/// falls back to its ID when Text becomes empty, and follows ID changes only while Text is
		/// empty.
		/// </summary>
		protected override void OnPropertyGridPropertyValueChanged(GridItem changedGridItem, TreeNode selectedNode)
		{
			object itemElement = ((C1NodeInfo)selectedNode.Tag).Element;
			if (itemElement is C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMap)
			{
				if (changedGridItem.PropertyDescriptor.Name == "ID")
				{
					if (selectedNode.Text != changedGridItem.Value.ToString())
					{
						selectedNode.Text = changedGridItem.Value.ToString();
					}
				}
			}
			else if (itemElement is C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode)
			{
				C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode navigationNode = itemElement as C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode;
				if (changedGridItem.PropertyDescriptor.Name == "Text")
				{
					if (selectedNode.Text != changedGridItem.Value.ToString())
					{
						selectedNode.Text = changedGridItem.Value.ToString();
						// An emptied Text would leave a blank label, so the node's ID is shown
						// instead.
						if (string.IsNullOrEmpty(changedGridItem.Value.ToString()))
						{
							selectedNode.Text = navigationNode.ID;
						}
					}
				}
				if (changedGridItem.PropertyDescriptor.Name == "ID")
				{
					if (string.IsNullOrEmpty(navigationNode.Text))
					{
						if (selectedNode.Text != changedGridItem.Value.ToString())
						{
							selectedNode.Text = changedGridItem.Value.ToString();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the first ItemsInfo entry of the given type, or null when none matches.
		/// </summary>
		private C1ItemInfo GetItemInfo(ItemType itemType)
		{
			foreach (C1ItemInfo info in ItemsInfo)
			{
				if ((ItemType)info.ItemType == itemType) { return info; }
			}
			return null;
		}

		/// <summary>
		/// Anything that is not the control itself, including unrelated objects, maps to the node
		/// type because that is the starting value.
		/// </summary>
		private ItemType GetItemType(object item)
		{
			ItemType itemType = ItemType.C1SiteMapNode;
			if (item is C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMap) { itemType = ItemType.C1SiteMap; }
			else if (item is C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode) { itemType = ItemType.C1SiteMapNode; }
			return itemType;
		}

		/// <summary>
		/// ChildControlsCreated is non-public, so reflection sets it to false and the control
		/// rebuilds its children before RenderControl. CssClass is saved before rendering and
		/// written back afterwards.
		/// </summary>
		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			try
			{
				string html = "";
				StringBuilder sb = new StringBuilder();
				HtmlTextWriter preHW = new HtmlTextWriter(new StringWriter(sb));

				// Render the site map
				_siteMap.GetType().InvokeMember("ChildControlsCreated", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic, null, _siteMap, new object[] { false });
				string orginalCssClass=_siteMap.CssClass;
				_siteMap.RenderControl(preHW);
				_siteMap.CssClass = orginalCssClass;
				html = sb.ToString();

				string text = "";
				text += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + NEW_LINE;
				text += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">" + NEW_LINE;
				text += "<head>" + NEW_LINE;
				text += "</head>" + NEW_LINE;
				text += "<body>" + NEW_LINE;
				text += html + NEW_LINE;
				text += "</body>" + NEW_LINE;
				text += "</html>" + NEW_LINE;

				previewer.DocumentWrite(text,_siteMap);
			}
			catch (Exception ex)
			{
				// Errors are shown in a message box with the stack trace rather than rethrown.
				System.Windows.Forms.MessageBox.Show("previewer.Document=" + (previewer.Document == null).ToString() + "?" + ex.Message + ",,,," + ex.StackTrace);
			}
		}
		#endregion

		#region ** actions
		/// <summary>
		/// The root allows only Add and Rename; a node allows every listed command. Left needs a
		/// node parent, and Right needs a previous sibling that accepts children.
		/// </summary>
		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
			AllowAdd = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1SiteMap, ItemType.C1SiteMapNode }); // Add
			AllowInsert = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1SiteMapNode });// Insert
			AllowCopy = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1SiteMapNode }); // Copy
			AllowCut = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1SiteMapNode }); // Cut
			AllowDelete = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1SiteMapNode }); // Delete
			AllowRename = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1SiteMap, ItemType.C1SiteMapNode }); // Rename
			AllowMoveUp = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1SiteMapNode }); // Up
			AllowMoveDown = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1SiteMapNode });// Down
			AllowMoveLeft = EnableMoveLeft(itemInfo, parentItemInfo);// Left
			AllowMoveRight = EnableMoveRight(itemInfo, previousItemInfo);// Right
			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
		}

		#region nodes
		/// <summary>
		/// The new node's Text is a default label made unique by GetNextItemTextId against the
		/// target sibling collection.
		/// </summary>
		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode childItem = new C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode();
			string nodeText = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
			childItem.Text = nodeText;
			return new C1NodeInfo(childItem, itemInfo, nodeText) { NodeText = nodeText };
		}
		private C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode CreateNewItem()
		{
			C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode item = new C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode();
			return item;
		}
		/// <summary>
		/// True when itemInfo's type equals any listed type; a null itemInfo always gives false.
		/// </summary>
		private bool EnableActionByItemType(C1ItemInfo itemInfo, ItemType[] types)
		{
			bool enable = false;
			if (itemInfo != null)
			{
				foreach (ItemType type in types) { enable |= itemInfo.ItemType.Equals(type); }
			}
			return enable;
		}
		private bool EnableMoveLeft(C1ItemInfo itemInfo, C1ItemInfo parenItemInfo)
		{
			// No parent, or the root control as parent, means the item is already top-level, so it
			// cannot move left.
			if (parenItemInfo == null || ((ItemType)parenItemInfo.ItemType).Equals(ItemType.C1SiteMap)) { return false; }
			else { return true; }

		}
		private bool EnableMoveRight(C1ItemInfo itemInfo, C1ItemInfo previousItemInfo)
		{
			// Moving right nests the item under its previous sibling, so that sibling must exist
			// and accept children.
			if (previousItemInfo != null && previousItemInfo.EnableChildItems) { return true; }
			return false;
		}
		/// <summary>
		/// The destination must implement the collection owner interface; SyncUI then refreshes
		/// which commands are enabled after the model changes.
		/// </summary>
		protected override void Insert(object item, object destinationItem, int destinationIndex)
		{
			((IC1SiteMapNodeCollectionOwner)destinationItem).Nodes.Insert(destinationIndex, (C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode)item);
			SyncUI();
		}
		protected override void Delete(object item)
		{
			((IC1SiteMapNodeCollectionOwner)item).Owner.Nodes.Remove((C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode)item);
		}
		/// <summary>
		/// A property cannot be passed by ref, so CancelEdit is copied into a local and written
		/// back.
		/// </summary>
		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			bool cancelEdit = e.CancelEdit;
			FinishLabelEdit(e.Node, e.Label, ref cancelEdit);
			e.CancelEdit = cancelEdit;
		}
		/// <summary>
		/// A null label falls back to the current ID (root) or Text (node), and a node with empty
		/// Text gets a unique default label. The value is set through TypeDescriptor, then the grid
		/// is refreshed and the tree label updated.
		/// </summary>
		private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string nodeText = "";
			string propertyDescriptor = "Text";
			object itemElement = ((C1NodeInfo)node.Tag).Element;
			C1ItemInfo controlItemInfo = ((C1NodeInfo)node.Tag).ItemInfo;
			if (text != null)
			{
				nodeText = text;
			}
			else if (itemElement is C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMap)
			{
				nodeText = ((C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMap)itemElement).ID == null ? "" : ((C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMap)itemElement).ID.ToString();
			}
			else if (itemElement is C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode)
			{
				if (!string.IsNullOrEmpty(((C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode)itemElement).Text)) { nodeText = ((C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode)itemElement).Text; }
				if (string.IsNullOrEmpty(nodeText))
				{
					// A parentless node has no siblings, so its own children are used as the
					// collection for the uniqueness check.
					if (node.Parent == null) { nodeText = GetNextItemTextId(controlItemInfo.DefaultNodeText, node.Nodes); }
					else { nodeText = GetNextItemTextId(controlItemInfo.DefaultNodeText, node.Parent.Nodes); }
				}
			}
			if (itemElement is C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMap)
			{
				propertyDescriptor = "ID";
			}
			else if (itemElement is C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode)
			{
				propertyDescriptor = "Text";
			}
			// The root's label is stored in ID and a node's label in Text, matching how
			// LoadControl labels them.
			TypeDescriptor.GetProperties(itemElement)[propertyDescriptor].SetValue(itemElement, nodeText);
			RefreshPropertyGrid();
			node.Text = nodeText;
		}
		#endregion

		#region Copy-Cut-Paste
		private void C1SiteMapDesignerForm_Load(object sender, EventArgs e)
		{
		}
		protected override void Copy(object item, C1ItemInfo itemInfo)
		{
			C1SiteMapSerializer serializer = new C1SiteMapSerializer(item);

			if (_clipboardData == null) { _clipboardData = new MemoryStream(); }
			// Truncates before saving so a shorter layout leaves no bytes from an earlier copy.
			_clipboardData.SetLength(0);
			serializer.SaveLayout(_clipboardData);
			ClipboardData = true;
			_clipboardType = itemInfo;
			// Copy only runs for nodes, since SyncUI disables it on the root, so Paste becomes
			// enabled after any copy.
			AllowPaste = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1SiteMap, ItemType.C1SiteMapNode });
		}
		protected override void Paste(TreeNode destinationNode)
		{
			C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode item = new C1.Web.Wijmo.Controls.C1SiteMap.C1SiteMapNode();
			C1SiteMapSerializer serializer = new C1SiteMapSerializer(item);
			// Rewinds first, because the stream may be at its end after SaveLayout or an earlier
			// paste; the same data can be pasted repeatedly.
			_clipboardData.Seek(0, SeekOrigin.Begin);
			serializer.LoadLayout(_clipboardData, LayoutType.All);

			((IC1SiteMapNodeCollectionOwner)((C1NodeInfo)destinationNode.Tag).Element).Nodes.Add(item);
			C1NodeInfo newNode = new C1NodeInfo(item, _clipboardType, item.Text);

			TreeNode node = new TreeNode();
			SetNodeAttributes(node, newNode.NodeText, newNode);
			IterateChildNodes(node, item);
			destinationNode.Nodes.Add(node);
			destinationNode.ExpandAll();

		}
		#endregion

		#region File-Open-Close
		/// <summary>
		/// Failures are reported in an error message box instead of being propagated.
		/// </summary>
		protected override void SaveToXML(string fileName)
		{
			try
			{
				this._siteMap.SaveLayout(fileName);
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error); }
		}
		protected override void LoadFromXML(string fileName)
		{
			try
			{
				this._siteMap.LoadLayout(fileName);
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error); }
		}
		#endregion
		#endregion

		#region ** Windows Form Designer generated code
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes the designer component container when disposing, then defers to the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Load += new System.EventHandler(this.C1SiteMapDesignerForm_Load);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 516);
			this.Name = "TreeViewDesignerForm";
			this.Text = C1Localizer.GetString("C1SiteMap.DesignerForm.Title");
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

	}
}
