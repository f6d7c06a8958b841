using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using C1.Web.Wijmo.Controls.Design.Localization;
using System.Text;
using System.IO;
using System.Web;
using System.Web.UI;
using C1.Web.Wijmo.Controls.C1LightBox;


namespace C1.Web.Wijmo.Controls.Design.C1LightBox
{
	/// <summary>
	/// Editor form for the items of the lightbox control.
	/// </summary>
	public class C1LightBoxDesignerForm : C1.Web.Wijmo.Controls.Design.C1BaseItemEditorForm
	{
		private enum ItemType
		{
			None,
			LightBoxItem,
			LightBox
		};

		private C1.Web.Wijmo.Controls.C1LightBox.C1LightBox _lightBox;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1LightBoxDesignerForm"/> class.
		/// </summary>
		/// <param name="lightbox">The lightbox control whose items are edited.</param>
		public C1LightBoxDesignerForm(C1.Web.Wijmo.Controls.C1LightBox.C1LightBox lightbox)
			: base(lightbox)
		{
			try
			{
				_lightBox = lightbox;
				InitializeComponent();
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message);
			}
		}

		/// <summary>
		/// Loads the control and populates the tree view.
		/// </summary>
		/// <param name="mainTreeView">The main tree view component.</param>
		protected override void LoadControl(TreeView mainTreeView)
		{
			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();
			TreeNode rootnode = new TreeNode();

			// The root node uses the lightbox item info, which is hidden and not the default, so
			// it cannot be created from the add menu.
			C1ItemInfo itemInfo = this.GetItemInfo(this.GetItemType(_lightBox));
			// A control with no ID falls back to the default node text for the item type.
			String text = _lightBox.ID == null ? itemInfo.DefaultNodeText : _lightBox.ID.ToString();
			C1NodeInfo nodeInfo = new C1NodeInfo(_lightBox, itemInfo, text);
			SetNodeAttributes(rootnode, nodeInfo);

			// add children
			foreach (C1LightBoxItem item in _lightBox.Items)
			{
				TreeNode node = new TreeNode();
				// Items with a null ID produce nodes with no text; FinishLabelEdit later generates
				// a name for them.
				text = item.ID;
				itemInfo = GetItemInfo(this.GetItemType(item));
				nodeInfo = new C1NodeInfo(item, itemInfo, text);
				SetNodeAttributes(node, nodeInfo);
				rootnode.Nodes.Add(node);
			}

			mainTreeView.Nodes.Add(rootnode);
			// Selecting the root first makes the initial SyncUI allow adding, because only the
			// lightbox node permits Add.
			mainTreeView.SelectedNode = mainTreeView.Nodes[0];
			mainTreeView.ExpandAll();
			mainTreeView.EndUpdate();
		}


		private C1ItemInfo GetItemInfo(ItemType itemType)
		{
			foreach (C1ItemInfo itemInfo in ItemsInfo)
			{
				// Returns null when no info matches the type, so callers that dereference the
				// result need a registered entry for every ItemType.
				if ((ItemType)itemInfo.ItemType == itemType)
				{
					return itemInfo;
				}
			}
			return null;
		}

		private ItemType GetItemType(Object obj)
		{
			// Objects of any other type are treated as lightbox items by default.
			ItemType itemType = ItemType.LightBoxItem;

			if (obj is C1.Web.Wijmo.Controls.C1LightBox.C1LightBoxItem)
			{
				itemType = ItemType.LightBoxItem;
			}
			else if (obj is C1.Web.Wijmo.Controls.C1LightBox.C1LightBox)
			{
				itemType = ItemType.LightBox;
			}

			return itemType;
		}

		/// <returns>A list with the items information defined by using the <see cref="C1ItemInfo"/> class and contained in the <see cref="C1BaseItemEditorForm.ItemsInfo"/> collection.
		///See <see cref="C1BaseItemEditorForm.ItemsInfo"/> for an example of how the method must be implemented.</returns>
		/// <summary>
		/// Populates the <see cref="C1BaseItemEditorForm.C1ItemInfo.DefaultNodeText"/> and <see cref="C1BaseItemEditorForm.C1ItemInfo.NodeImage"/> for each
		/// of the available items.
		/// </summary>
		/// <remarks>
		/// Here is where all the available items and their information are specified.
		/// </remarks>
		protected override List<C1ItemInfo> FillAvailableControlItems()
		{
			List<C1ItemInfo> infos = new List<C1ItemInfo>();
			C1ItemInfo item;

			item = new C1ItemInfo();
			item.ItemType = ItemType.LightBoxItem;
			item.EnableChildItems = false;
			item.ContextMenuStripText = "LightBoxItem";
			item.NodeImage = Properties.Resources.RootItemIco;
			item.DefaultNodeText = "LightBoxItem";
			item.Visible = true;
			item.Default = true;
			infos.Add(item);

			item = new C1ItemInfo();
			item.ItemType = ItemType.LightBox;
			item.EnableChildItems = false;
			item.ContextMenuStripText = "LightBox";
			item.NodeImage = Properties.Resources.GroupIco;
			item.DefaultNodeText = "LightBox";
			// Hidden and not the default, so the editor never offers to create another lightbox;
			// it exists only to describe the root node.
			item.Visible = false;
			item.Default = false;
			infos.Add(item);

			return infos;
		}

		/// <summary>
		/// Synchronizes the UI controls with the appropriate <see cref="C1ItemInfo"/>
		/// </summary>
		/// <param name="itemInfo">The <see cref="C1ItemInfo"/> associated with the element from which to retrieve "permissions".</param>
		/// <param name="parentItemInfo">The <see cref="C1ItemInfo"/> associated with the parent element.</param>
		/// <param name="previousItemInfo">The <see cref="C1ItemInfo"/> associated with the previous element.</param>
		/// <remarks>
		/// Call base function to sync actions. If there are special requirements, overwrite this function.
		/// </remarks>
		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo,
			C1ItemInfo previousItemInfo)
		{


			// Items can only be added under the root lightbox node, giving a flat, one-level list.
			AllowAdd = (ItemType)itemInfo.ItemType == ItemType.LightBox;
			AllowInsert = false;
			AllowChangeType = false;
			AllowCopy = false;
			AllowPaste = false;
			AllowCut = false;
			AllowDelete = true;
			AllowRename = true;

			AllowMoveUp = false;
			AllowMoveDown = false;
			AllowMoveLeft = false;
			AllowMoveRight = false;
			AllowSaveXML = false;
			
			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);

		}

		/// <summary>
		/// Creates a <see cref="C1NodeInfo"/> object based on a specific <see cref="C1ItemInfo"/> object.
		/// </summary>
		/// <param name="itemInfo">The <see cref="C1ItemInfo"/> element which is a base for the new element.</param>
		/// <param name="nodesList">A list of existing nodes in case a new element is need to be created.</param>
		/// <returns>A <see cref="C1NodeInfo"/> object created from <see cref="C1ItemInfo"/> object.</returns>
		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			C1LightBoxItem newItem = new C1LightBoxItem();
			// The next free default name among the sibling nodes is used both as the item ID and
			// as the node text, so the two start out matching.
			string nodeText = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
			((C1LightBoxItem)newItem).ID = nodeText;

			return new C1NodeInfo(newItem, itemInfo, nodeText) { NodeText = nodeText };
		}


		/// <summary>
		/// Inserts a element in the collection.
		/// </summary>
		/// <param name="tp">The element to be associated with a node.</param>
		/// <param name="destinationItem">The destination collection.</param>
		/// <param name="destinationIndex">The destination index.</param>
		protected override void Insert(Object tp, Object destinationItem, int destinationIndex)
		{
			try
			{
				((C1.Web.Wijmo.Controls.C1LightBox.C1LightBox)destinationItem).Items.Insert(destinationIndex, (C1LightBoxItem)tp);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message + "," + exc.StackTrace);
			}
		}

		/// <summary>
		/// Deletes the item from the appropriate collection at the specified index.
		/// </summary>
		/// <param name="item">The element associated with the node to be removed.</param>
		protected override void Delete(object item)
		{
			try
			{
				// Removal goes through the edited control's own collection, so only direct items
				// can be deleted.
				_lightBox.Items.Remove((C1LightBoxItem)item);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message + "," + exc.StackTrace);
			}
		}

		const string NEW_LINE = "\r\n";
		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			try
			{
				string htmlText = "";
                StringBuilder _builder = new StringBuilder();
                HtmlTextWriter _tw = new HtmlTextWriter(new StringWriter(_builder));

                // The preview comes from the control's live render, so it reflects in-memory edits
                // before they are committed.
                _lightBox.RenderControl(_tw);
                htmlText = _builder.ToString();

				string _strHead = "";
				_strHead += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + NEW_LINE;
				_strHead += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">" + NEW_LINE;
				_strHead += "<head>" + NEW_LINE;
				_strHead += @"</head>" + NEW_LINE;
				_strHead += "<body>" + NEW_LINE;
				_strHead += htmlText + NEW_LINE;
				_strHead += "</body>" + NEW_LINE;
				_strHead += "</html>" + NEW_LINE;

				previewer.DocumentWrite(_strHead, _lightBox);
			}
			catch (Exception ee)
			{
				MessageBox.Show("previewer.Document=" + (previewer.Document == null).ToString() + "?" + ee.Message + ",,,," + ee.StackTrace);
			}
		}
		#region Events

		/// <summary>
		/// Handles the main tree view after node label editing.
		/// </summary>
		/// <param name="e">A <see cref="NodeLabelEditEventArgs"/> object.</param>
		/// <param name="selectedNode">The currently selected node.</param>
		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			// Returning the cancel flag through the event arguments lets FinishLabelEdit veto the
			// label change.
			bool cancel = e.CancelEdit;
			FinishLabelEdit(e.Node, e.Label, ref cancel);
			e.CancelEdit = cancel;
		}

		/// <summary>
		/// Handles the main property grid property value changed event.
		/// </summary>
		/// <param name="changedGridItem">The changed property grid item.</param>
		/// <param name="selectedNode">The currently selected node.</param>
		protected override void OnPropertyGridPropertyValueChanged(GridItem changedGridItem, TreeNode selectedNode)
		{
			// Trick to check if id property changes we'll need to change the node text
			if (changedGridItem.PropertyDescriptor.Name == "ID")
				if (selectedNode.Text != changedGridItem.Value.ToString())
					selectedNode.Text = changedGridItem.Value.ToString();
		}
		#endregion

		#region Auxiliary methods

		private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string id = "";
			string idName = "ID";

			object element = ((C1NodeInfo)node.Tag).Element;
			C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;

			// Set value of the ID property for the element associated with the node.
			if (text != null)
			{
				id = text;
			}
			else if (element is C1.Web.Wijmo.Controls.C1LightBox.C1LightBox)
			{
				id = ((C1.Web.Wijmo.Controls.C1LightBox.C1LightBox)element).ID == null ? "" : ((C1.Web.Wijmo.Controls.C1LightBox.C1LightBox)element).ID.ToString();
			}
			else if (element is C1LightBoxItem)
			{
				if (!string.IsNullOrEmpty(((C1LightBoxItem)element).ID))
					id = ((C1LightBoxItem)element).ID;
				if (string.IsNullOrEmpty(id))
				{
					// A parentless node is named against its own children, otherwise against its
					// siblings.
					if (node.Parent == null)
						id = GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
					else
						id = GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
				}
			}

			// Update property grid
			if (element is C1.Web.Wijmo.Controls.C1LightBox.C1LightBox)
			{
				idName = "ID";
			}
			else if (element is C1LightBoxItem)
			{
				idName = "ID";
			}

			// The ID is written through TypeDescriptor so that designer change notifications fire
			// as they do for a property grid edit.
			TypeDescriptor.GetProperties(element)[idName].SetValue(element, id);
			RefreshPropertyGrid();

			// The node text is reset to the applied ID so the tree and the element stay consistent
			// even when the label was empty.
			node.Text = id;
		}

		#endregion

		#region Generated
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.SuspendLayout();
			// 
			// LightBoxDesignerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 516);
			this.Name = "LightBoxDesignerForm";
			this.Text = C1Localizer.GetString("C1LightBox.DesignerForm.Title");
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
