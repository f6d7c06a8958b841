/*
 * Provides an item editor for the tree view control, built on the base item editor form. The
 * WinForms tree mirrors the control: its root node stands for the C1TreeView, its children follow
 * the C1TreeViewNode hierarchy, and each TreeNode carries a C1NodeInfo tag pointing at the model
 * object. Inserts, deletes, drag moves, label edits and pastes are applied to the model
 * collections, while property grid changes are copied back to node labels. Copy serializes a node
 * into a reused stream and Paste deserializes it into a fresh node, so Paste needs an earlier
 * Copy.
 */
namespace C1.Web.Wijmo.Controls.Design.C1TreeView
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.IO;
	using System.Drawing;
	using System.Reflection;
	using System.Text;
	using System.Web.UI;

	using C1.Web.Wijmo.Controls.C1TreeView;




	// this form is opened as custom designer for TreeView
	public class C1TreeViewDesignerForm : C1BaseItemEditorForm
	{
		/// <summary>
		/// Model being edited; the root tree node's tag points at it.
		/// </summary>
		private C1TreeView _treeView;
		/// <summary>
		/// Serialized copy of the last copied item; it stays null until the first Copy, and later
		/// copies reuse the same stream.
		/// </summary>
		private Stream _clipboardData = null;
		/// <summary>
		/// Item info of the last copied item, attached to pasted nodes.
		/// </summary>
		private C1ItemInfo _clipboardType = null;

		// this is used when opening TreeView Designer
		public C1TreeViewDesignerForm(C1TreeView treeView)
			: base(treeView)
		{
			// The field is set before InitializeComponent, which hooks the Load handler.
			_treeView = treeView;
			InitializeComponent();
		}

		#region overrides

		#region DnD

		protected override void MoveDrag(TreeNode sourceNode, TreeNode destinationNode)
		{
			// A drop onto one of the source's own descendants is ignored, because the move would
			// detach that subtree from the tree.
			if (!IsChildNode(sourceNode, destinationNode))
			{
				base.MoveDrag(sourceNode, destinationNode);
			}
		}

		private bool IsChildNode(TreeNode sourceNode, TreeNode destinationNode)
		{
			// Walks up from the destination through its ancestors. For source A and destination C
			// in A/B/C, C's parent B is not A, so the walk recurses with B, and B's parent A
			// matches, which gives true.
			TreeNode parent = destinationNode.Parent;

			if (parent != null)
			{
				if (parent == sourceNode)
				{
					return true;
				}
				return IsChildNode(sourceNode, parent);
			}

			// Reaching a node with no parent without meeting the source means the destination is
			// not below it.
			return false;
		}

		#endregion

		#region access resources

		private Image GetImageFromResource(string imageName)
		{
			// The resource name is built from the image name, and null is returned when no such
			// manifest resource exists.
			string resImage = string.Format("C1.Web.UI.Controls.C1TreeView.Resources.{0}.png", imageName);
			System.IO.Stream imageStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resImage);
			if (imageStream != null)
			{
				return Image.FromStream(imageStream);
			}
			return null;
		}

		#endregion

		#region fill/refresh model

		protected override List<C1ItemInfo> FillAvailableControlItems()
		{
			List<C1ItemInfo> availableControlItems = new List<C1ItemInfo>();

			// TreeViewNode
			availableControlItems.Add(new C1ItemInfo() {
                ItemType= ItemType.C1TreeViewNode, 
                EnableChildItems = true,
				ContextMenuStripText = Localization.C1Localizer.GetString("C1TreeView.TreeViewNodeText"),
                NodeImage = C1.Web.Wijmo.Controls.Design.Properties.Resources.LinkItemIco,
                DefaultNodeText = "C1TreeViewNode",
                Default = true,
                Visible = true
            });

			// TreeView, not used by user
			availableControlItems.Add(new C1ItemInfo()
			{
                ItemType = ItemType.C1TreeView,
				EnableChildItems = true,
				ContextMenuStripText = "C1TreeView",
                NodeImage = C1.Web.Wijmo.Controls.Design.Properties.Resources.RootItemIco,
				DefaultNodeText = "C1TreeView",
				Visible = false
			});

			return availableControlItems;
		}

		protected override void LoadControl(TreeView mainTreeView)
		{
      // begin update, in case the user has a quite complicated structure which may be shown too long
      mainTreeView.BeginUpdate();


			// Rebuilt from scratch on every load, so earlier tree nodes and their tags are
			// discarded.
			mainTreeView.Nodes.Clear();

      string nodeText = "";
      C1ItemInfo itemInfo;
      object element;

      TreeNode wijTreeNode = new TreeNode();
      itemInfo = GetItemInfo(GetItemType(_treeView));
      // The root label is the control ID, or the default text C1TreeView when the ID is null.
      nodeText =  _treeView.ID == null ? itemInfo.DefaultNodeText : _treeView.ID.ToString();
      element = new C1NodeInfo(_treeView, itemInfo, nodeText);
      SetNodeAttributes(wijTreeNode, nodeText, element);
      foreach (C1TreeViewNode topLevelNode in _treeView.Nodes)
			{
        TreeNode treeViewNode = new TreeNode();

        nodeText = topLevelNode.Text;
        // The same recursion used for deeper levels fills each top-level node's children before it
        // is attached to the root.
        itemInfo = GetItemInfo(GetItemType(topLevelNode));
        element = new C1NodeInfo(topLevelNode, itemInfo, nodeText);
        SetNodeAttributes(treeViewNode, nodeText, element);


				// add child nodes
				IterateChildNodes(treeViewNode, topLevelNode);

				// add to root
        wijTreeNode.Nodes.Add(treeViewNode);
			}

      // add root
      mainTreeView.Nodes.Add(wijTreeNode);

      // select root node
      mainTreeView.SelectedNode = mainTreeView.Nodes[0];

      // expand all nodes
      mainTreeView.ExpandAll();

      // end update
      mainTreeView.EndUpdate();
		}

		/// <summary>
		/// rewrite method in order to always refresh all child nodes
		/// </summary>
		private void IterateChildNodes(TreeNode treeViewNode, C1TreeViewNode parentNode)
		{
			// clear
			treeViewNode.Nodes.Clear();

      string nodeText = "";
      C1ItemInfo itemInfo;
      object element;

			// iterate
			foreach (C1TreeViewNode child in parentNode.Nodes)
			{
        TreeNode childTreeView = new TreeNode();

        nodeText = child.Text;
        itemInfo = GetItemInfo(GetItemType(child));
        element = new C1NodeInfo(child, itemInfo, nodeText);
        SetNodeAttributes(childTreeView, nodeText, element);

				// next recursion
				IterateChildNodes(childTreeView, child);

        treeViewNode.Nodes.Add(childTreeView);
			}
		}

		#endregion

		#region property changed

		protected override void OnPropertyGridPropertyValueChanged(GridItem changedGridItem, TreeNode selectedNode)
		{
      // try to synchronize changed property values in PropertyGrid with app. models
      // normally, you may use arbitrary ways to update app. models after some property is changed in PropertyGrid when user switches views, a better way is to sync based on tags

      object element = ((C1NodeInfo)selectedNode.Tag).Element;


      // Renaming the control's ID updates the root label, and only when the text actually differs.
      if (element is C1TreeView)
      {
        if (changedGridItem.PropertyDescriptor.Name == "ID" && selectedNode.Text != changedGridItem.Value.ToString())
        {
          selectedNode.Text = changedGridItem.Value.ToString();
        }
      }

      if (element is C1TreeViewNode)
      {
        C1TreeViewNode node = element as C1TreeViewNode;

        if (changedGridItem.PropertyDescriptor.Name == "Text" && selectedNode.Text != changedGridItem.Value.ToString())
        {
          // Clearing Text makes the label fall back to the node's ID; for example Text set to
          // empty with ID n1 shows n1.
          selectedNode.Text = changedGridItem.Value.ToString();
          if (string.IsNullOrEmpty(changedGridItem.Value.ToString()))
	{
            selectedNode.Text = node.ID;
          }
        }




				// An ID change shows in the label only while the node has no Text, since Text
				// takes priority as the label.
				if (changedGridItem.PropertyDescriptor.Name == "ID" && string.IsNullOrEmpty(node.Text) && selectedNode.Text != changedGridItem.Value.ToString())
        {
          selectedNode.Text = changedGridItem.Value.ToString(); ;
        }
			}

		}

		#endregion


		#region properties

    private C1ItemInfo GetItemInfo(ItemType itemType)
    {
      foreach (C1ItemInfo info in this.ItemsInfo)
      {
        // The first info with a matching type wins; an unregistered type returns null.
        if ((ItemType)info.ItemType == itemType)
        {
          return info;
        }
      }

      return null;
    }

		private ItemType GetItemType(object item)
		{
			// Anything that is neither the control nor a node is treated as a node.
			ItemType itemType = ItemType.C1TreeViewNode;

      if (item is C1TreeView)
			{
				itemType = ItemType.C1TreeView;
			}
      else if (item is C1TreeViewNode)
			{
				itemType = ItemType.C1TreeViewNode;
			}
			return itemType;
		}

		#endregion

		#region actions

		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			// Any failure is reported in a message box that includes whether the previewer's
			// Document is null, the error message and the stack trace.
			try
			{
				string html = "";

				StringBuilder builder = new StringBuilder();
				HtmlTextWriter writer = new HtmlTextWriter(new StringWriter(builder));

        // Clears the non-public ChildControlsCreated flag by reflection, so child controls are
        // built again from the current nodes when the control renders.
        _treeView.GetType().InvokeMember("ChildControlsCreated",
                BindingFlags.NonPublic | BindingFlags.Instance |
                BindingFlags.SetProperty, null,
                _treeView, new object[] { false });


        // CssClass is saved around RenderControl and put back, so any value rendering leaves does
        // not stay on the control.
        string oldStyle = _treeView.CssClass; 
				_treeView.RenderControl(writer);
				_treeView.CssClass = oldStyle;

				html = builder.ToString();

				string doc = "";
				doc += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n";
				doc += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">\r\n";
				doc += "<head>\r\n";
				doc += "</head>\r\n";
				doc += "<body>\r\n";
				doc += html + NEW_LINE;
				doc += "</body>\r\n";
				doc += "</html>\r\n";

				// The preview page holds only the rendered markup, with no scripts added.
				previewer.DocumentWrite(doc, _treeView);
			}
			catch (Exception ex)
			{
				MessageBox.Show("previewer.Document=" + (previewer.Document == null).ToString() + "?" + ex.Message + ",,,," + ex.StackTrace);
			}
		}
		#region new
		private const string NEW_LINE = "\r\n";
		#endregion

		#endregion


		#region menu support

		/// <summary>
		/// Sync UI for selection changed or some UI scenario
		/// </summary>
		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
			// actions
			AllowAdd = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1TreeView, ItemType.C1TreeViewNode });
			// The root allows only Add and Rename; the copy, cut, delete, insert and move actions
			// apply to nodes alone.
			AllowInsert = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1TreeViewNode });
			AllowCopy = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1TreeViewNode });
			AllowCut = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1TreeViewNode });
			AllowDelete = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1TreeViewNode });
			AllowRename = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1TreeView, ItemType.C1TreeViewNode });
			AllowMoveUp = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1TreeViewNode });
			AllowMoveDown = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1TreeViewNode });
			// Move left is off when there is no parent or the parent is the root, because a
			// top-level node has no higher level to move to.
			AllowMoveLeft = EnableMoveLeft(itemInfo, parentItemInfo);
			// Move right needs a previous sibling that accepts children, because the node would
			// become its child.
			AllowMoveRight = EnableMoveRight(itemInfo, previousItemInfo);

			// invoke base SyncUI
			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
		}

		#region add

		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			C1TreeViewNode item = new C1TreeViewNode();

			// generate unique id
			string id = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
			item.Text = id;
			return new C1NodeInfo(item, itemInfo, id)
			{
				NodeText = id
			};
		}

		private C1TreeViewNode CreateNewItem()
		{
			C1TreeViewNode item = new C1TreeViewNode();
			return item;	
		}

		#endregion

		#region insert
		#endregion

		#region delete
		#endregion

		#region enabled

		private bool EnableActionByItemType(C1ItemInfo itemInfo, ItemType[] types)
		{
			bool enabled = false;
			// A null item info disables the action; otherwise one matching type in the list is
			// enough to enable it.
			if (itemInfo != null)
			{
				foreach (ItemType type in types)
				{
					enabled = enabled || itemInfo.ItemType.Equals(type);
				}
			}

			return enabled;
		}

		private bool EnableMoveLeft(C1ItemInfo itemInfo, C1ItemInfo parenItemInfo)
		{
			if (parenItemInfo == null || ((ItemType)parenItemInfo.ItemType).Equals(ItemType.C1TreeView))
				return false;
			else
				return true;
		}
		private bool EnableMoveRight(C1ItemInfo itemInfo, C1ItemInfo previousItemInfo)
		{
			if (previousItemInfo != null && previousItemInfo.EnableChildItems)
				return true;
			else
				return false;
		}

		#endregion
		#endregion


		protected override void Insert(object item, object destinationItem, int destinationIndex)
		{
      (destinationItem as IC1TreeViewNodeCollectionOwner).Nodes.Insert(destinationIndex, (item as C1TreeViewNode));

			// The menu state is resynced because the new item changes what the selection allows.
			SyncUI();
		}

		protected override void Delete(object item)
		{
			(item as IC1TreeViewNodeCollectionOwner).Owner.Nodes.Remove(item as C1TreeViewNode);
		}

		#region label edit support

		// node editing
		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			// CancelEdit goes through a ref parameter and is copied back to the event.
			bool cancelEdit = e.CancelEdit;
			FinishLabelEdit(e.Node, e.Label, ref cancelEdit);
			e.CancelEdit = cancelEdit;
		}

		private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string nodeText = "";
			string propertyName = "Text";
			object element = ((C1NodeInfo)node.Tag).Element;
      C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;

			// cancel empty text for node
			if (text != null)
			{
				nodeText = text;
			}
			else
			{
				if (element is C1TreeView)
				{
					nodeText = ((C1TreeView)element).ID == null ? "" : ((C1TreeView)element).ID.ToString();
				}
				else if (element is C1TreeViewNode)
				{
					// A node with no Text gets a generated unique name, so a node label is never
					// left blank on a cancelled edit.
					if (!(string.IsNullOrEmpty(((C1TreeViewNode)element).Text)))
					{
						nodeText = ((C1TreeViewNode)element).Text;
					}

					if (string.IsNullOrEmpty(nodeText))
					{
						// determine should use parent nodes or root nodes for current node
						if (node.Parent == null)
						{
							nodeText = GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
						}
						else
						{
							nodeText = GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
						}
					}
				}
			}

			if (element is C1TreeView)
			{
				// The root's label maps to the control ID, and a node's label maps to its Text.
				propertyName = "ID";
			}
			else if (element is C1TreeViewNode)
			{
				propertyName = "Text";
			}

			// The value is written through the property descriptor and not by direct assignment;
			// the grid is refreshed afterwards so it shows the new value.
			TypeDescriptor.GetProperties(element)[propertyName].SetValue(element, nodeText);

			// resfresh PropertyGrid
			RefreshPropertyGrid();

			// set cell
			node.Text = nodeText;
		}

		#endregion

		#region helper for safe-xml

		private void C1TreeViewDesignerForm_Load(object sender, System.EventArgs e)
		{

		}

		#region clip board

		// this function is override only for TreeView designer
		protected override void Copy(object item, C1ItemInfo itemInfo)
		{
			// save item to memory stream
      C1TreeViewSerializer serializer = new C1TreeViewSerializer(item);
			if (_clipboardData == null)
			{
				_clipboardData = new MemoryStream();
			}
			// Truncating the reused stream drops bytes left over from an earlier, longer copy.
			_clipboardData.SetLength(0);
			serializer.SaveLayout(_clipboardData);

			//turn additional menu item on
			ClipboardData = true;
			// The item info is kept so Paste can attach it to the new node.
			_clipboardType = itemInfo;

			//turn paste tool strip menu on
			AllowPaste = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.C1TreeView, ItemType.C1TreeViewNode });
		}

		// override function is only for TreeView
		protected override void Paste(TreeNode destinationNode)
		{
			// load from the stream 
			C1TreeViewNode treeViewItem = new C1TreeViewNode();
      C1TreeViewSerializer serializer = new C1TreeViewSerializer(treeViewItem);

			// The stream is rewound so reading starts at the first byte Copy wrote; each paste
			// builds a new node, so pasting twice gives two separate copies.
			_clipboardData.Seek(0, SeekOrigin.Begin);
			serializer.LoadLayout(_clipboardData, LayoutType.All);

			//paste the copied item
			(((C1NodeInfo)destinationNode.Tag).Element as IC1TreeViewNodeCollectionOwner).Nodes.Add(treeViewItem);

      // add to treeview
      C1NodeInfo nodeInfo = new C1NodeInfo(treeViewItem, _clipboardType, treeViewItem.Text);
      TreeNode treeNode = new TreeNode();
      // A matching WinForms subtree is built with the same recursion that LoadControl uses, then
      // expanded.
      SetNodeAttributes(treeNode, nodeInfo.NodeText, nodeInfo);
      IterateChildNodes(treeNode, treeViewItem);
      destinationNode.Nodes.Add(treeNode);
			destinationNode.ExpandAll();

		}

		#endregion

		#region save/load

		protected override void SaveToXML(string fileName)
		{
			// save       
			try
			{
        // Errors are shown in a message box and not passed on, so a failed save leaves the editor
        // open.
        _treeView.SaveLayout(fileName);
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
				// A failed load is reported the same way, and the control keeps whatever the
				// failed call left in place.
				_treeView.LoadLayout(fileName);
			}
			catch (Exception e)
			{
				MessageBox.Show(this, e.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


		#endregion
		#endregion
		#endregion
	}
	
}
