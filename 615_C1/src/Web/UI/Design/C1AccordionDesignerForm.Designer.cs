using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Web.UI.Controls.C1Accordion;
using C1.Web.UI.Controls.C1NavPanel;
using C1.Web.UI.Design.Localization;
using C1.Web.UI.Design.Properties;

namespace C1.Web.UI.Design
{
	public class C1AccordionDesignerForm : C1BaseItemEditorForm
	{
		private const string NEW_LINE = "\r\n";

		#region Private members
		private C1.Web.UI.Controls.C1Accordion.C1Accordion _accordion;
		private C1AccordionDesigner _designer;
		private bool _isNavPane;
		#endregion

		#region Clipboard private fields
		private System.IO.Stream _clipboardData;
		private C1ItemInfo _clipboardType;
		#endregion

		// Item Type enum descibe possible groups with different type of navitgation contaiter item 
		private enum ItemType
		{
			None = 0,
			Pane,
			AccordionRoot
		}

		#region Private Methods

		protected override string GetNextItemTextId(string prefix, TreeNodeCollection nodeCollection)
		{
			if (prefix == "PANE_PREFIX")
			{
				return C1.Web.UI.Controls.C1Accordion.C1AccordionSerializer.GetNextUniqueAccordionPaneName(_accordion);
			}
			else
			{
				return base.GetNextItemTextId(prefix, nodeCollection);
			}
		}
		/// <summary>
		/// Get item type Pane or AccordionRoot
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		private ItemType GetItemType(object item)
		{
			ItemType itemType = ItemType.Pane;
			if (item is C1.Web.UI.Controls.C1Accordion.C1Accordion)
			{
				itemType = ItemType.AccordionRoot;
			}
			else if (item is C1.Web.UI.Controls.C1Accordion.C1AccordionPane)
			{
				itemType = ItemType.Pane;
			}
			return itemType;
		}

		#endregion

		#region Protected Methods

		protected override List<C1ItemInfo> FillAvailableControlItems()
		{
			List<C1ItemInfo> itemsInfo = new List<C1ItemInfo>();

			// Pane
			C1ItemInfo itemInfo = new C1ItemInfo();
			itemInfo.ItemType = ItemType.Pane;
			itemInfo.EnableChildItems = true;
			itemInfo.ContextMenuStripText = C1Localizer.GetString("C1Accordion.DesignerForm.ContextMenuPaneItem");
			itemInfo.NodeImage = Resources.LinkItemIco;
			if (_isNavPane)
				itemInfo.DefaultNodeText = "PANE_PREFIX";
			else
				itemInfo.DefaultNodeText = "PANE_PREFIX";
			itemInfo.Visible = true;
			itemInfo.Default = true;
			itemsInfo.Add(itemInfo);

			// Root
			itemInfo = new C1ItemInfo();
			itemInfo.ItemType = ItemType.AccordionRoot;
			itemInfo.EnableChildItems = true;
			if (_isNavPane)
				itemInfo.ContextMenuStripText = "C1NavPanel";
			else
				itemInfo.ContextMenuStripText = "C1Accordion";
			itemInfo.NodeImage = Resources.RootItemIco;
			if (_isNavPane)
				itemInfo.DefaultNodeText = "C1NavPanel";
			else
				itemInfo.DefaultNodeText = "C1Accordion";
			itemInfo.Visible = false;
			itemInfo.Default = false;
			itemsInfo.Add(itemInfo);


			return itemsInfo;
		}

		public C1AccordionDesignerForm(C1.Web.UI.Controls.C1Accordion.C1Accordion accordion, C1AccordionDesigner designer)
			: base(accordion)
		{
			try
			{
				_accordion = accordion;
				_isNavPane = false;
				if (_accordion is C1NavPanel) _isNavPane = true;
				_designer = designer;
				InitializeComponent();		// Keep the require order for init form components
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		#endregion

		#region C1NavigatorDesigner Form Events.

		private void C1AccordionDesignerForm_Load(object sender, EventArgs e)
		{


		}

		#endregion

		#region Base Form Events Overrides.

		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{

			try
			{
				string designerHtml = _designer.GetDesignTimeHtml();

				string html = "";
				html += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + NEW_LINE;
				html += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">" + NEW_LINE;
				html += "<head>" + NEW_LINE;
				html += "</head>" + NEW_LINE;
				html += "<body>" + NEW_LINE;
				html += designerHtml + NEW_LINE;
				html += "</body>" + NEW_LINE;
				html += "</html>" + NEW_LINE;

				previewer.DocumentWrite(html, _accordion);
			}
			catch (Exception ex)
			{
				MessageBox.Show("previewer.Document=" + (previewer.Document == null) + "?" + ex.Message + ",,,," + ex.StackTrace);

			}


		}

		#endregion

		#region Base Abstract Method Overrides

		protected override void LoadControl(TreeView mainTreeView)
		{
			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();
			TreeNode parentNode = new TreeNode();
			C1ItemInfo itemInfo = GetItemInfo(GetItemType(_accordion));
			string itemText;
			itemText = ((_accordion.ID == null) ? itemInfo.DefaultNodeText : _accordion.ID.ToString());
			object obj = new C1NodeInfo(_accordion, itemInfo, itemText);
			SetNodeAttributes(parentNode, itemText, obj);
			foreach (C1AccordionPane item in _accordion.Panes)
			{
				TreeNode newNode = new TreeNode();
				itemText = item.ID;
				itemInfo = GetItemInfo(GetItemType(item));
				obj = new C1NodeInfo(item, itemInfo, itemText);
				SetNodeAttributes(newNode, itemText, obj);
				IterateChildNodes(newNode, item);
				parentNode.Nodes.Add(newNode);
			}
			mainTreeView.Nodes.Add(parentNode);
			mainTreeView.SelectedNode = mainTreeView.Nodes[0];
			mainTreeView.ExpandAll();

			mainTreeView.EndUpdate();
		}

		private void IterateChildNodes(TreeNode menuItemNode, C1.Web.UI.Controls.C1Accordion.C1AccordionPane item)
		{
			menuItemNode.Nodes.Clear();
		}

		/// <summary>
		/// Get the item info for newItemType
		/// </summary>
		/// <param name="itemType"></param>
		/// <returns></returns>
		private C1ItemInfo GetItemInfo(ItemType itemType)
		{
			foreach (C1ItemInfo info in ItemsInfo)
			{

				if ((ItemType)info.ItemType == itemType)
				{
					return info;
				}
			}
			return null;
		}


		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
			AllowAdd = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AccordionRoot });
			AllowInsert = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane });
			AllowChangeType = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane });
			AllowCopy = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane });
			AllowPaste = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane, ItemType.AccordionRoot });
			AllowCut = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane });
			AllowDelete = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane });
			AllowRename = EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AccordionRoot, ItemType.Pane });
			AllowMoveUp = EnableMoveUp();
			AllowMoveDown = EnableMoveDown();
			AllowMoveLeft = EnableMoveLeft(itemInfo, parentItemInfo);
			AllowMoveRight = EnableMoveRight(itemInfo, previousItemInfo);
			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
		}

		// explicit types 
		private bool EnableActionByItemType(C1ItemInfo itemInfo, ItemType[] types)
		{
			bool toEnabele = false;
			if (itemInfo != null)
			{
				foreach (ItemType type in types)
				{
					toEnabele = toEnabele | itemInfo.ItemType.Equals(type);
				}
			}
			return toEnabele;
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

		#endregion

		#region Action methods

		/// <summary>
		/// Create new node info
		/// </summary>
		/// <param name="itemInfo"></param>
		/// <param name="nodesList"></param>
		/// <returns></returns>
		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			C1.Web.UI.Controls.C1Accordion.C1AccordionPane item = CreateNewItem(itemInfo);

			string newTitle = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
			item.ID = newTitle;

			C1NodeInfo nodeInfo = new C1NodeInfo(item, itemInfo, newTitle);
			nodeInfo.NodeText = newTitle;

			return nodeInfo;
		}

		protected override void Insert(object item, object destinationItem, int destinationIndex)
		{
			try
			{
				_accordion.Panes.Insert(destinationIndex, (C1AccordionPane)item);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message + "," + e.StackTrace);

			}
		}

		protected override void Delete(object item)
		{
			_accordion.Panes.Remove((C1AccordionPane)item);
		}

		protected override void Copy(object item, C1ItemInfo itemInfo)
		{
			if (_clipboardData == null)
			{
				_clipboardData = new System.IO.MemoryStream();
			}

			Copy(_clipboardData, item);

			_clipboardType = itemInfo;
			ClipboardData = true;
		}

		private void Copy(System.IO.Stream buffer, object target)
		{
			var serializer = new C1AccordionSerializer(target);
			buffer.SetLength(0);
			serializer.SaveLayout(buffer);
		}

		protected override void Paste(TreeNode destinationNode)
		{
			Paste(_clipboardData, destinationNode);
		}

		private void Paste(System.IO.Stream buffer, TreeNode destNode)
		{
			C1AccordionPane item;
			if (_isNavPane)
				item = new C1NavPanelPane((C1.Web.UI.Controls.C1NavPanel.C1NavPanel)_accordion);
			else
				item = new C1.Web.UI.Controls.C1Accordion.C1AccordionPane(_accordion);

			var serializer = new C1AccordionSerializer(item);
			buffer.Seek(0, System.IO.SeekOrigin.Begin);

			serializer.LoadLayout(buffer, LayoutType.All);
			object node = ((C1NodeInfo)destNode.Tag).Element;

			item.ID = EnsureUniqueAccordionId(item.ID);

			// Add item
			_accordion.Panes.Add(item);

			// create node info
			C1NodeInfo nodeInfo = new C1NodeInfo(item, _clipboardType, item.ID);

			TreeNode newNode = new TreeNode();
			SetNodeAttributes(newNode, nodeInfo.NodeText, nodeInfo);

			// Iterate tree nodes
			IterateChildNodes(newNode, item);

			// add node info
			if (node is C1AccordionPane)
			{
				// Paste new item after selected one
				destNode.Parent.Nodes.Add(newNode);
			}
			else
			{
				// Append new item at the end
				destNode.Nodes.Add(newNode);
				destNode.ExpandAll();
			}
		}

		#endregion

		private string EnsureUniqueAccordionId(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return C1.Web.UI.Controls.C1Accordion.C1AccordionSerializer.GetNextUniqueAccordionPaneName(_accordion);
			}
			var list = _accordion.Panes;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].ID == id) return C1.Web.UI.Controls.C1Accordion.C1AccordionSerializer.GetNextUniqueAccordionPaneName(_accordion);
			}
			return id;
		}


		private C1.Web.UI.Controls.C1Accordion.C1AccordionPane CreateNewItem(C1ItemInfo itemInfo)
		{
			C1.Web.UI.Controls.C1Accordion.C1AccordionPane newItem;

			if (_isNavPane)
			{
				newItem = new C1NavPanelPane((C1.Web.UI.Controls.C1NavPanel.C1NavPanel)_accordion);
			}
			else
			{
				newItem = new C1AccordionPane(_accordion);
			}

			ItemType nType = (ItemType)itemInfo.ItemType;

			return newItem;
		}


		#region SaveAs / OpenFile

		protected override void SaveToXML(string fileName)
		{
			try
			{
				_accordion.SaveLayout(fileName);
			}
			catch (Exception ex)

			{
				MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		protected override void LoadFromXML(string fileName)
		{
			try
			{
				_accordion.LoadLayout(fileName);
			}
			catch (Exception e)
			{
				MessageBox.Show(this, e.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion

		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			bool canceLLabelEdit = e.CancelEdit;
			FinishLabelEdit(e.Node, e.Label, ref canceLLabelEdit);
			e.CancelEdit = canceLLabelEdit;
		}

		private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string newText = "";
			string textProperty = "Text";
			object selectedItem = ((C1NodeInfo)node.Tag).Element;
			C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;

			if (text != null)
				newText = text;

			if (selectedItem is C1Accordion || selectedItem is C1AccordionPane)
			{
				textProperty = "ID";
				if (string.IsNullOrEmpty((newText == null) ? "" : newText.Trim()))
				{
					cancelEdit = true;
					return;
				}
			}
			TypeDescriptor.GetProperties(selectedItem)[textProperty].SetValue(selectedItem, newText);
			RefreshPropertyGrid();
			node.Text = newText;
		}

		private System.Drawing.Image GetImageFromResource(string imageName)
		{
			string _imageStreamName = String.Format("C1.Web.UI.Controls.C1Accordion.Resources.{0}.png", imageName);
			System.IO.Stream _tabImageStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(_imageStreamName);

			if (_tabImageStream != null)
			{
				return System.Drawing.Image.FromStream(_tabImageStream);
			}
			else
			{
				return null;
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
			if (disposing && components != null)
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
			this.Load += new System.EventHandler(this.C1AccordionDesignerForm_Load);
			// 
			// C1AccordionDesignerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 516);
			this.Name = "AccordionDesignerForm";
			if (_isNavPane)
				this.Text = C1Localizer.GetString("C1NavPanel.DesignerForm.Title");
			else
				this.Text = C1Localizer.GetString("C1Accordion.DesignerForm.Title");
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
