/*
 * Shows a menu's items as a tree in an editor form and edits the live control directly.
 * LoadControl builds a root node for the menu and recursive child nodes. Each node's Tag is a
 * C1NodeInfo that links it to its item and that item's kind descriptor. FillAvailableControlItems
 * declares the item kinds, and SyncUI turns commands on or off for the selected kind. Insert,
 * Delete and Paste change the item collections themselves. Copy serializes an item into a reused
 * memory stream, and Paste loads it into a new item of the copied kind. Label edits are written
 * back to the menu's ID or an item's Text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Windows.Forms;
using C1.Web.Wijmo.Controls.Design.UITypeEditors;
using System.Drawing.Design;
using C1.Web.Wijmo.Controls.C1Menu;
using System.ComponentModel;
using C1.Web.Wijmo.Controls.Design.Localization;
using C1.Web.Wijmo.Controls.Design.Properties;
using C1.Web.Wijmo.Controls.Design.ControlDesigner;
using C1.Web.Wijmo.Controls.Base;

namespace C1.Web.Wijmo.Controls.Design.C1Menu
{
	using C1Menu = C1.Web.Wijmo.Controls.C1Menu.C1Menu;

	/// <summary>
	/// Represents the designer form for C1Menu control. 
	/// </summary>
	public class C1MenuDesignerForm : C1BaseItemEditorForm
	{
		#region ** fields

		/// <summary>
		/// The live control; every tree operation and label edit changes it at once.
		/// </summary>
		private C1Menu _menu;
		private C1MenuDesigner _designer;
		/// <summary>
		/// A single stream overwritten on every copy, so only the last copied item can be pasted.
		/// </summary>
		private Stream _clipboardData;
		/// <summary>
		/// The kind of the last copied item; Paste creates a new item of this kind to load the data
		/// into.
		/// </summary>
		private C1ItemInfo _clipboardType;
		private const string NEW_LINE = "\r\n";

		// types of elements that can be added to the list
		private enum ItemType
		{
			/// <summary>
			/// FillAvailableControlItems registers no descriptor for None, so GetItemInfo returns
			/// null for it.
			/// </summary>
			None,
			Menu,
			MenuLinkItem,                             
			MenuSeparator,
			MenuHeader
		}

		private static string _menu_DefaultNodeText = "C1Menu";
		private static string _linkItem_DefaultNodeText = "LinkItem";
		private static string _header_DefaultNodeText = "Header";
		/// <summary>
		/// Only used in GetNextItemTextId to skip numbering; no item descriptor uses it as a
		/// default text.
		/// </summary>
		private static string _group_DefaultNodeText = "Group";
		private static string _separator_DefaultNodeText = "Separator";
		#endregion

		#region ** initialize
		/// <summary>
		/// A link item is a plain C1MenuItem; header and separator kinds differ only by the flag
		/// set here, and any other kind also gets a plain item.
		/// </summary>
		private C1MenuItem CreateNewItem(C1ItemInfo itemInfo)
		{
			C1MenuItem item = null;
			item = new C1MenuItem();
			C1MenuDesignerForm.ItemType itemType = (C1MenuDesignerForm.ItemType)itemInfo.ItemType;
			if (itemType == C1MenuDesignerForm.ItemType.MenuHeader)
			{
				item.Header = true;
			}
			else if (itemType == C1MenuDesignerForm.ItemType.MenuSeparator)
			{
				item.Separator = true;
			}
			return item;
		}

		/// <summary>
		/// A separator shows "Separator" whatever its Text, and null Text shows "Unknown". Empty
		/// Text is returned as it is, which FinishLabelEdit treats as a cue to generate a name.
		/// </summary>
		private string GetNodeText(C1MenuItem menuItem)
		{
			if (menuItem.Separator)
			{
				return "Separator";
			}
			if (menuItem.Text != null)
			{
				return menuItem.Text;
			}
			return "Unknown";
		}

		/// <summary>
		/// Group and Separator labels stay unnumbered; every other prefix gets a numbered label
		/// from the base method.
		/// </summary>
		protected override string GetNextItemTextId(string prefix, TreeNodeCollection nodeCollection)
		{
			// if prefix is Group so we avoid numbering
			if (prefix == _group_DefaultNodeText)
			{
				return _group_DefaultNodeText;
			}

			if (prefix == _separator_DefaultNodeText)
			{
				return _separator_DefaultNodeText;
			}
			return base.GetNextItemTextId(prefix, nodeCollection);
		}

		/// <summary>
		/// Separator is tested before Header, so an item with both flags counts as a separator.
		/// Anything that is neither a menu nor an item counts as a link item.
		/// </summary>
		private C1MenuDesignerForm.ItemType GetItemType(object item)
		{
			C1MenuDesignerForm.ItemType itemType = C1MenuDesignerForm.ItemType.MenuLinkItem;

			if (item is C1Menu)
			{
				itemType = C1MenuDesignerForm.ItemType.Menu;
			}
			else if (item is C1MenuItem)
			{
				C1MenuItem eMenu = (C1MenuItem)item;
				if (eMenu.Separator)
				{
					itemType = C1MenuDesignerForm.ItemType.MenuSeparator;
				}
				else
				{
					if (eMenu.Header)
					{
						itemType = C1MenuDesignerForm.ItemType.MenuHeader;
					}
					else
					{
						itemType = C1MenuDesignerForm.ItemType.MenuLinkItem;
					}
				}
			}

			return itemType;
		}
		#endregion

		#region ** overriden methods




		/// <summary>
		/// Creates new C1MenuDesignerForm instance.
		/// </summary>
		/// <param name="menu">
		/// C1Menu control to design. 
		/// </param>
		/// <param name="designer">
		/// C1MenuDesigner instance.
		/// </param>
		public C1MenuDesignerForm(C1Menu menu, C1MenuDesigner designer)
			: base(menu)
		{
			// A failure during construction is shown in a message box, and the form is still
			// created.
			try
			{
				_menu = menu;
				_designer = designer;
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
			}
			catch (Exception exception)
			{
				System.Windows.Forms.MessageBox.Show(exception.Message);
			}
		}

		private void C1MenuDesignerForm_Load(object sender, EventArgs e)
		{

		}

		protected override void LoadControl(TreeView mainTreeView)
		{
			// BeginUpdate and EndUpdate keep the tree from redrawing while it is rebuilt from
			// scratch.
			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();

			string nodeText;
			object nodeTag;
			C1ItemInfo itemInfo;

			TreeNode menuItemNode = new TreeNode();
			itemInfo = GetItemInfo(GetItemType(_menu));
			// A menu with a null ID gets the root kind's default text, "C1Menu".
			nodeText = _menu.ID == null ? itemInfo.DefaultNodeText : _menu.ID.ToString();
			nodeTag = new C1NodeInfo(_menu, itemInfo, nodeText);
			SetNodeAttributes(menuItemNode, nodeText, nodeTag);
			// Top-level items are built the same way as nested ones, then each subtree is filled
			// by IterateChildNodes.
			foreach (var menuItem in _menu.Items)
			{
				TreeNode childItemNode = new TreeNode();
				nodeText = GetNodeText(menuItem);
				itemInfo = GetItemInfo(GetItemType(menuItem));
				nodeTag = new C1NodeInfo(menuItem, itemInfo, nodeText);
				SetNodeAttributes(childItemNode, nodeText, nodeTag);
				IterateChildNodes(childItemNode, menuItem);
				menuItemNode.Nodes.Add(childItemNode);
			}
			mainTreeView.Nodes.Add(menuItemNode);
			// The root is selected so that SyncUI starts with the menu's kind.
			mainTreeView.SelectedNode = mainTreeView.Nodes[0];
			mainTreeView.ExpandAll();
			mainTreeView.EndUpdate();
		}

		private void IterateChildNodes(TreeNode menuItemNode, C1MenuItem item)
		{
			// The node is cleared first, so calling this again on a node that already has
			// children, as Paste does, does not duplicate them.
			menuItemNode.Nodes.Clear();

			string nodeText;
			object nodeTag;
			C1ItemInfo itemInfo;
			foreach (var menuItem in item.Items)
			{
				TreeNode childItemNode = new TreeNode();
				nodeText = GetNodeText(menuItem);
				itemInfo = GetItemInfo(GetItemType(menuItem));
				nodeTag = new C1NodeInfo(menuItem, itemInfo, nodeText);
				SetNodeAttributes(childItemNode, nodeText, nodeTag);
				IterateChildNodes(childItemNode, menuItem);
				menuItemNode.Nodes.Add(childItemNode);
			}
		}

		/// <summary>
		/// Linear search over the registered descriptors; returns null when no descriptor has that
		/// kind.
		/// </summary>
		private C1ItemInfo GetItemInfo(C1MenuDesignerForm.ItemType itemType)
		{
			foreach (C1ItemInfo itemInfo in ItemsInfo)
			{
				if ((C1MenuDesignerForm.ItemType)itemInfo.ItemType == itemType)
				{
					return itemInfo;
				}
			}

			return null;
		}

		/// <summary>
		/// Allows derived class to fill in available control items.
		/// </summary>
		/// <returns>
		/// List of <see cref="C1ItemInfo"/> that is valid for for selected C1Control.
		/// </returns>
		protected override List<C1ItemInfo> FillAvailableControlItems()
		{
			// Link items are the only kind marked Default. The root kind is marked not Visible,
			// and headers and separators have EnableChildItems set to false.
			List<C1ItemInfo> items = new List<C1ItemInfo>();
			C1ItemInfo itemInfo = new C1ItemInfo();
			itemInfo.ItemType = C1MenuDesignerForm.ItemType.MenuLinkItem;
			itemInfo.EnableChildItems = true;
			itemInfo.ContextMenuStripText = C1Localizer.GetString("C1Menu.MenuText.LinkItem");
			itemInfo.NodeImage = Resources.LinkItemIco;
			itemInfo.DefaultNodeText = _linkItem_DefaultNodeText;
			itemInfo.Visible = true;
			itemInfo.Default = true;
			items.Add(itemInfo);

			itemInfo = new C1ItemInfo();
			itemInfo.ItemType = C1MenuDesignerForm.ItemType.Menu;
			itemInfo.EnableChildItems = true;
			itemInfo.ContextMenuStripText = "C1Menu";
			itemInfo.NodeImage = Resources.RootItemIco;
			itemInfo.DefaultNodeText = _menu_DefaultNodeText;
			itemInfo.Visible = false;
			itemInfo.Default = false;
			items.Add(itemInfo);

			itemInfo = new C1ItemInfo();
			itemInfo.ItemType = C1MenuDesignerForm.ItemType.MenuHeader;
			itemInfo.EnableChildItems = false;
			itemInfo.ContextMenuStripText = C1Localizer.GetString("C1Menu.MenuText.Header");
			itemInfo.NodeImage = Resources.HeaderIco;
			itemInfo.DefaultNodeText = _header_DefaultNodeText;
			itemInfo.Visible = true;
			itemInfo.Default = false;
			items.Add(itemInfo);

			itemInfo = new C1ItemInfo();
			itemInfo.ItemType = C1MenuDesignerForm.ItemType.MenuSeparator;
			itemInfo.EnableChildItems = false;
			itemInfo.ContextMenuStripText = C1Localizer.GetString("C1Menu.MenuText.Separator");
			itemInfo.NodeImage = Resources.SeparatorIco;
			itemInfo.DefaultNodeText = _separator_DefaultNodeText;
			itemInfo.Visible = true;
			itemInfo.Default = false;
			items.Add(itemInfo);
			return items;
		}

		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
			// Example: with a header selected, Add and Paste are off and Insert, Copy and Rename
			// are on. A separator also loses Rename. The root menu allows Add, Paste and Rename
			// but not Copy, Cut, Delete or ChangeType.
			AllowAdd = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Menu, ItemType.MenuLinkItem });
			AllowInsert = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.MenuLinkItem, ItemType.MenuHeader, ItemType.MenuSeparator });
			AllowChangeType = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.MenuLinkItem, ItemType.MenuHeader, ItemType.MenuSeparator });

			AllowCopy = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.MenuLinkItem, ItemType.MenuHeader, ItemType.MenuSeparator });
			AllowPaste = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Menu, ItemType.MenuLinkItem });
			AllowCut = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.MenuLinkItem, ItemType.MenuHeader, ItemType.MenuSeparator });
			AllowDelete = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.MenuLinkItem, ItemType.MenuHeader, ItemType.MenuSeparator });

			AllowRename = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Menu, ItemType.MenuLinkItem, ItemType.MenuHeader });
			AllowMoveUp = EnableMoveUp();
			AllowMoveDown = EnableMoveDown();
			AllowMoveLeft = EnableMoveLeft(itemInfo, parentItemInfo);
			AllowMoveRight = EnableMoveRight(itemInfo, previousItemInfo);
			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
		}

		/// <summary>
		/// ORs an equality test over the allowed kinds; a null descriptor turns the action off.
		/// </summary>
		private bool EnableActionByItemType(C1ItemInfo itemInfo, ItemType[] types)
		{
			bool result = false;
			if (itemInfo != null)
			{
				foreach (ItemType type in types)
				{
					result |= itemInfo.ItemType.Equals(type);
				}
			}
			return result;
		}

		/// <summary>
		/// Moving left is off when there is no parent or the parent is the root menu, that is, when
		/// the item is already top level.
		/// </summary>
		private bool EnableMoveLeft(C1ItemInfo itemInfo, C1ItemInfo parenItemInfo)
		{
			if ((parenItemInfo == null) || (((ItemType)parenItemInfo.ItemType).Equals(ItemType.Menu)))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Moving right needs a previous sibling whose kind can hold children. Example: if the
		/// previous sibling is a header, the move is off.
		/// </summary>
		private bool EnableMoveRight(C1ItemInfo itemInfo, C1ItemInfo previousItemInfo)
		{
			if ((previousItemInfo != null) && (previousItemInfo.EnableChildItems))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true whatever the item's position.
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
		/// The generated label becomes the item's Text, except for separators, which keep no text
		/// even though their node shows the label.
		/// </summary>
		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			string nodeText;
			C1MenuItem menuItem = CreateNewItem(itemInfo);
			nodeText = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
			if (!(menuItem.Separator))
			{
				menuItem.Text = nodeText;
			}
			return new C1NodeInfo(menuItem, itemInfo, nodeText) { NodeText = nodeText };
		}

		/// <summary>
		/// destinationItem must implement IC1MenuItemCollectionOwner; a failure is shown in a
		/// message box instead of being thrown.
		/// </summary>
		protected override void Insert(object item, object destinationItem, int destinationIndex)
		{
			try
			{
				((IC1MenuItemCollectionOwner)destinationItem).Items.Insert(destinationIndex, (C1MenuItem)item);
			}
			catch (Exception exception)
			{
				System.Windows.Forms.MessageBox.Show(exception.Message + "," + exception.StackTrace);
			}
		}

		/// <summary>
		/// Removes the item through its Owner's collection.
		/// </summary>
		protected override void Delete(object item)
		{
			try
			{
				((IC1MenuItemCollectionOwner)item).Owner.Items.Remove((C1MenuItem)item);
			}
			catch (Exception exception)
			{
				System.Windows.Forms.MessageBox.Show(exception.Message + "," + exception.StackTrace);
			}
		}

		/// <summary>
		/// The stream is created on first copy and reused after that.
		/// </summary>
		protected override void Copy(object item, C1ItemInfo itemInfo)
		{
			if (_clipboardData == null)
			{
				_clipboardData = new MemoryStream();
			}
			Copy(_clipboardData, item);

			_clipboardType = itemInfo;
			ClipboardData = true;
		}

		/// <summary>
		/// SetLength(0) truncates the stream, so a shorter item leaves no bytes behind from an
		/// earlier, longer copy.
		/// </summary>
		private void Copy(Stream buffer, object target)
		{
			C1MenuSerializer serializer = new C1MenuSerializer(target);
			buffer.SetLength(0);
			serializer.SaveLayout(buffer);
		}

		protected override void Paste(TreeNode destinationNode)
		{
			Paste(_clipboardData, destinationNode);
		}

		private void Paste(Stream buffer, TreeNode destNode)
		{
			// Creating the item with the copied kind sets the header or separator flag before the
			// layout loads.
			C1MenuItem item = CreateNewItem(_clipboardType);
			C1MenuSerializer serializer = new C1MenuSerializer(item);
			// The write left the position at the end, so the stream is rewound before it is read.
			buffer.Seek(0, SeekOrigin.Begin);
			serializer.LoadLayout(buffer, LayoutType.All);
			((IC1MenuItemCollectionOwner)((C1NodeInfo)destNode.Tag).Element).Items.Add(item);
			C1NodeInfo nodeInfo = new C1NodeInfo(item, _clipboardType, GetNodeText(item));
			TreeNode node = new TreeNode();
			SetNodeAttributes(node, nodeInfo.NodeText, nodeInfo);
			// Builds the subtree for the pasted item's loaded children before the node is
			// attached.
			IterateChildNodes(node, item);
			destNode.Nodes.Add(node);
			destNode.ExpandAll();
		}

		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			try
			{
				string content = "";
				StringBuilder sb = new StringBuilder();
				HtmlTextWriter writer = new HtmlTextWriter(new StringWriter(sb));
				// IsDirty is set to true before the menu renders.
				_menu.IsDirty = true;
				_menu.RenderControl(writer);
				content = sb.ToString();
				string html = "";
				// The rendered menu markup is wrapped in a minimal XHTML page with an empty head.
				html += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + NEW_LINE;
				html += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">" + NEW_LINE;
				html += "<head>" + NEW_LINE;
				html += "</head>" + NEW_LINE;
				html += "<body>" + NEW_LINE;
				html += content + NEW_LINE;
				html += "</body>" + NEW_LINE;
				html += "</html>" + NEW_LINE;
				previewer.DocumentWrite(html, _menu);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("previewer.Document=" + (previewer.Document == null).ToString() + "?" + ex.Message + ",,,," + ex.StackTrace);
			}
		}

		protected override void SaveToXML(string fileName)
		{
			try
			{
				// Save errors are shown in a message box, not thrown.
				_menu.SaveLayout(fileName);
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
				// Load errors are shown in a message box, not thrown.
				_menu.LoadLayout(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			// Copied into a local because a property cannot be passed by ref.
			bool cancelEdit = e.CancelEdit;
			// e.Label is null If the label edit was cancelled. Otherwise e.Label contains text which is entered by user.
			FinishLabelEdit(e.Node, e.Label, ref cancelEdit);
			e.CancelEdit = cancelEdit;
		}

		/// <summary>
		/// A null label, meaning the edit was cancelled, restores the text from the element.
		/// Example: an item with empty Text under a parent that has siblings gets the next
		/// generated name for its kind from the sibling nodes.
		/// </summary>
		private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string nodeText = "";
			string labelProperty = "Text";

			object nodeTag = ((C1NodeInfo)node.Tag).Element;
			C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;
			if (text != null)
			{
				nodeText = text;
			}
			else
			{
				if (nodeTag is C1Menu)
				{
					nodeText = ((C1Menu)nodeTag).ID == null ? "" : ((C1Menu)nodeTag).ID.ToString();
				}
				else if (nodeTag is C1MenuItem)
				{
					nodeText = GetNodeText((C1MenuItem)nodeTag);
					if (string.IsNullOrEmpty(nodeText))
					{
						// A node without a parent uses its own child nodes as the numbering scope.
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

			// The menu's label maps to its ID, and an item's label maps to its Text.
			if (nodeTag is C1Menu)
			{
				labelProperty = "ID";
			}
			else if (nodeTag is C1MenuItem)
			{
				labelProperty = "Text";
			}

			// The value is set through the property descriptor, not assigned directly. The
			// property grid is refreshed after.
			TypeDescriptor.GetProperties(nodeTag)[labelProperty].SetValue(nodeTag, nodeText);
			RefreshPropertyGrid();
			node.Text = nodeText;
		}
		#endregion ** overriden methods

		#region ** Component Designer generated code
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
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Text = C1Localizer.GetString("C1Menu.DesignerForm.Title");
		}
		#endregion
	}

}
