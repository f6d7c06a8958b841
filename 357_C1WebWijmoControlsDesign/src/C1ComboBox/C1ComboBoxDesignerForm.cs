/*
 * Provides the design-time editor for a combo box's Items collection, shown as a tree with a root
 * for the control and one child per C1ComboBoxItem. The base editor form calls these overrides.
 * FillAvailableControlItems declares the root and item types, LoadControl fills the tree from
 * Items, and SyncUI sets the enabled commands and context-menu entries. Insert, Delete, Copy and
 * Paste change the tree and Items together. Copy serializes an item into the shared _clipboardData
 * stream and records its type in _clipboardType for a later Paste. Items are labelled and renamed
 * through their Text property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Web.UI;
using C1.Web.Wijmo.Controls.Design.Common;
using C1.Web.Wijmo.Controls.C1ComboBox;
using C1.Web.Wijmo.Controls.Design;
using System.ComponentModel.Design;
using System.IO;
using C1.Web.Wijmo.Controls.Design.Localization;
using C1.Web.Wijmo.Controls.Design.Designers;

namespace C1.Web.Wijmo.Controls.Design.C1ComboBox
{
	/// <summary>
	/// Summary description for ItemEditorForm.
	/// </summary>
	public class C1ComboBoxDesignerForm : C1BaseItemEditorForm
	{
		
		/// <summary>
		/// New ComboBox Designer Form.
		/// </summary>
		/// <param name="control"></param>
		public C1ComboBoxDesignerForm(C1.Web.Wijmo.Controls.C1ComboBox.C1ComboBox control)
			: base(control)
		{

			// Errors raised while the form is set up are shown in a message box instead of
			// propagating, so construction still completes.
			try
			{
				_c1ComboBox = control;
				InitializeComponent();				
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		#region Layout Functions (Fill, Load, Sync UI)
		
		/// <summary>
		/// Fill Available Control Items List.
		/// </summary>
		/// <returns></returns>
		protected override List<C1ItemInfo> FillAvailableControlItems()
        {
            // List order gives the indexes used elsewhere in this class: ItemsInfo[0] is read as
            // the root type and ItemsInfo[1] as the item type.
            List<C1ItemInfo> arrInfo = new List<C1ItemInfo>();

			
			C1ItemInfo itemInfo = null;

            //0: .C1ComboBox
            itemInfo = new C1ItemInfo();
            arrInfo.Add(itemInfo);

            itemInfo.EnableChildItems = true;
            itemInfo.ContextMenuStripText = "C1ComboBox";
            itemInfo.NodeImage = Properties.Resources.RootItemIco;
            itemInfo.DefaultNodeText = "C1ComboBox";
            itemInfo.Visible = false;

            //1: .C1ComboBoxItem
            itemInfo = new C1ItemInfo();
            arrInfo.Add(itemInfo);
            // Items cannot have children, so the tree stays one level under the root; Default
            // marks this as the item type.
            itemInfo.EnableChildItems = false;
            itemInfo.ContextMenuStripText = "C1ComboBoxItem";
            itemInfo.NodeImage = Properties.Resources.LinkItemIco;
            itemInfo.DefaultNodeText = "C1ComboBoxItem";
            itemInfo.Default = true;
            itemInfo.Visible = true;
			return arrInfo;
		}

		/// <summary>
		/// Load Control, to fill the nodes in the form.
		/// </summary>
		/// <param name="mainTreeView"></param>
		protected override void LoadControl(TreeView mainTreeView)
		{
			// Clears and rebuilds the tree: a root node for the control, then one node per entry
			// of Items in order, labelled with the item's Text. Node order therefore matches Items
			// order, which Paste depends on when it inserts by index.
			TreeNode rootTreeNode = new TreeNode();
			C1ItemInfo item = ItemsInfo[0];

			//Set the base attributes and the link element of the root node.
			string fieldId = _c1ComboBox.ID == null ? item.DefaultNodeText : _c1ComboBox.ID;
			// The root label falls back to "C1ComboBox" when the control has no ID.
			C1NodeInfo nodeInfo = new C1NodeInfo(_c1ComboBox, item, fieldId);

			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();

			SetNodeAttributes(rootTreeNode, nodeInfo);

			//Populate the sub nodes to the root node for all the items.
			item = ItemsInfo[1];
			// Child nodes are tagged with ItemsInfo[1], the item type, while the root uses
			// ItemsInfo[0].
			foreach (C1ComboBoxItem  link in _c1ComboBox.Items)
			{
				TreeNode subNode = new TreeNode();
				fieldId = link.Text;
				nodeInfo = new C1NodeInfo(link, item, fieldId);

				SetNodeAttributes(subNode, fieldId, nodeInfo);
				rootTreeNode.Nodes.Add(subNode);
			}

			mainTreeView.Nodes.Add(rootTreeNode);

			// The editor opens with the root selected and every node expanded.
			mainTreeView.SelectedNode = mainTreeView.Nodes[0];

			mainTreeView.ExpandAll();

			mainTreeView.EndUpdate();
		}

		/// <summary>
		/// Sync UI.
		/// </summary>
		/// <param name="itemInfo"></param>
		/// <param name="parentItemInfo"></param>
		/// <param name="previousItemInfo"></param>
		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
			// The root is the node without a parent item, and an item node is recognised by its
			// type's default text.
			bool isRoot = (parentItemInfo == null);

			bool isItemsField = itemInfo.DefaultNodeText == "C1ComboBoxItem";

			// On the root only Add is offered; on an item node Insert and the edit and clipboard
			// commands are offered. Moving left or right and changing type are off everywhere, and
			// move up and down are not set here.
			AllowAdd = isRoot;
			AllowInsert = isItemsField;

			AllowCopy = !isRoot;
			AllowCut = !isRoot;
			AllowDelete = !isRoot;
			AllowRename = !isRoot;
			AllowPaste = !isRoot;

			AllowMoveLeft = false;
			AllowMoveRight = false;
			AllowChangeType = false;

			// The first entry of each type menu is shown only on the kind of node where its
			// command applies.
			this.AddChildTypeContextMenu.Items[0].Visible = isRoot;
			this.InsertItemTypeContextMenu.Items[0].Visible = isItemsField;

			// Fixes which type a later Add or Insert creates: on the root, Add makes an item and
			// no insert type is kept, and on an item node Insert also makes an item.
			if (isRoot)
			{
				_lastAddedItemInfo = ItemsInfo[1];
				_lastInsertedItemInfo = null;
			}

			if (isItemsField)
			{
				_lastInsertedItemInfo = ItemsInfo[1];
			}

			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
		}

		#endregion

		#region Handle Actions(Get New Instance, Insert, Delete, Copy, Paste)

		/// <summary>
		/// Create a new ItemInfo.
		/// </summary>
		/// <param name="ItemInfo"></param>
		/// <param name="nodesList"></param>
		/// <returns></returns>
		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			// The text from GetNextItemTextId becomes both the new item's Text and the node label.
			// The result is null only for a type whose default text is "C1ComboCell", and
			// FillAvailableControlItems declares no such type.
			string nodeValue = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
			C1NodeInfo newNodeInfo = null;

			if (itemInfo.DefaultNodeText != "C1ComboCell")
			{
				newNodeInfo = new C1NodeInfo(new C1ComboBoxItem(nodeValue), itemInfo, nodeValue);
				newNodeInfo.NodeText = nodeValue;
			}

			return newNodeInfo;
		}

		/// <summary>
		/// Insert Action, insert the item to destination index.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="destinationItem"></param>
		/// <param name="destinationIndex"></param>
        protected override void Insert(object item, object destinationItem, int destinationIndex)
        {
            try
            {
				// destinationIndex is an index into Items; failures are shown with their stack
				// trace instead of thrown.
				_c1ComboBox.Items.Insert(destinationIndex, item as C1ComboBoxItem);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message + "," + ex.StackTrace); }
        }

		/// <summary>
		/// Delete selected item.
		/// </summary>
		/// <param name="item"></param>
		protected override void Delete(object item)
		{
            try
            {
                // Removes the item from the control's Items; errors are shown, not thrown.
                _c1ComboBox.Items.Remove(item as C1ComboBoxItem);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message + "," + ex.StackTrace); }

		}

		/// <summary>
		/// Copy.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="itemInfo"></param>
		protected override void Copy(object item, C1ItemInfo itemInfo)
		{
			// The stream is made on the first copy and reused afterward, always holding just the
			// latest copied item.
			if (_clipboardData == null)
			{
				_clipboardData = new MemoryStream();
				
			}
			Copy(_clipboardData, item);
			_clipboardType = itemInfo;

			ClipboardData = true;
		}

		private static void Copy(Stream buffer, object target)
		{
			C1ComboBoxSerializer serializer = new C1ComboBoxSerializer(target);
			// Truncating first stops leftover bytes of a longer earlier copy from trailing the new
			// layout.
			buffer.SetLength(0);
			serializer.SaveLayout(buffer);
		}

		/// <summary>
		/// Paste.
		/// </summary>
		protected override void Paste(TreeNode destinationNode)
		{
			Paste(_clipboardData, destinationNode);
		}

		private void Paste(Stream buffer, TreeNode destNode)
		{
			// Only pasting an item onto an item node does anything: a fresh item is loaded from
			// the buffer and placed right after the destination, in Items and in the tree. For
			// example, with the destination at index 1 the copy goes to index 2 in Items and to
			// position 2 among the sibling nodes. Any other combination returns with no change.
			C1NodeInfo destNodeInfo = (C1NodeInfo)destNode.Tag;
			TreeNode addNode = null;

			if (destNodeInfo.ItemInfo.DefaultNodeText == "C1ComboBoxItem")
			{
				if (_clipboardType.DefaultNodeText == "C1ComboBoxItem")
				{
					C1ComboBoxItem itemElem = new C1ComboBoxItem();
					C1ComboBoxSerializer serializer = new C1ComboBoxSerializer(itemElem);
					// Rewinds because writing the copy left the stream positioned at its end.
					buffer.Seek(0, SeekOrigin.Begin);
					serializer.LoadLayout(buffer);

					// The node is labelled with the pasted item's Text as loaded from the buffer.
					C1NodeInfo itemInfo = new C1NodeInfo(itemElem, _clipboardType, itemElem.Text);

					_c1ComboBox.Items.Insert(this._c1ComboBox.Items.IndexOf(destNodeInfo.Element as C1ComboBoxItem) + 1, itemElem);

					addNode = new System.Windows.Forms.TreeNode();
					SetNodeAttributes(addNode, itemInfo.NodeText, itemInfo);

					destNode.Parent.Nodes.Insert(destNode.Index + 1, addNode);
					
				}
			}
		}
		#endregion

		#region Preview Html

		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			try
			{
				// Renders the control to HTML, wraps it in a bare XHTML page, and writes it to the
				// previewer only if its Document exists; any error is shown together with whether
				// Document was null.
				string html = "";
				StringBuilder sb = new StringBuilder();
				HtmlTextWriter textW = new HtmlTextWriter(new StringWriter(sb));
				_c1ComboBox.RenderControl(textW);
				html = sb.ToString();

				string respHtml = "";
                respHtml += @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">" + Environment.NewLine;
                respHtml += @"<html  xmlns=""http://www.w3.org/1999/xhtml"">" + Environment.NewLine;
                respHtml += @"<head>" + Environment.NewLine;

                respHtml += @"</head>" + Environment.NewLine;

                respHtml += @"<body>" + Environment.NewLine;
				respHtml += html + Environment.NewLine;
                respHtml += @"</body>" + Environment.NewLine;

                respHtml += @"</html>" + Environment.NewLine;
                if (previewer.Document != null)
                {
                    previewer.DocumentWrite(respHtml, _c1ComboBox);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("previewer.Document=" + (previewer.Document == null).ToString() + "?" + ex.Message+ ",,,," + ex.StackTrace);
            }
		}
		#endregion

		#region Load Layout, Save Layout

		/// <summary>
		/// Save to XML file.
		/// </summary>
		/// <param name="fileName"></param>
		protected override void SaveToXML(string fileName)
		{
			try
			{
				// Saving is done by the control's own SaveLayout, and an error is reported in a
				// box owned by this form.
				_c1ComboBox.SaveLayout(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Load from XML file.
		/// </summary>
		/// <param name="fileName"></param>
		protected override void LoadFromXML(string fileName)
		{	
			try
			{
				// Loading is done by the control's own LoadLayout, and an error is reported
				// instead of thrown.
				_c1ComboBox.LoadLayout(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion

		#region Handle Events

		/// <summary>
		/// The Event: TreeView_AfterLabelEdit.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="selectedNode"></param>
		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			// A null Label means the edit was cancelled, so nothing is written.
			if( e.Label != null )
			{
				bool cancelEdit = e.CancelEdit;
				FinishLabelEdit(e.Node, e.Label, ref cancelEdit);
				e.CancelEdit = cancelEdit;
			}
		}

		/// <summary>
		/// When the label finish editing.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="text"></param>
		/// <param name="cancelEdit"></param>
		private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string nodeText = text;
			// Items are renamed through Text rather than Name, matching the labels LoadControl
			// gives the nodes.
			string nameProperty = "Text";
			object propInfo = ((C1NodeInfo)node.Tag).Element;

			// Sets Text through the item's property descriptor, refreshes the property grid so it
			// shows the new value, and then updates the node label.
			TypeDescriptor.GetProperties(propInfo)[nameProperty].SetValue(propInfo, nodeText);
			RefreshPropertyGrid();
			node.Text = nodeText;
		}

		#endregion

		#region Member Fields
		/// <summary>
		/// The ComboBox associated to this form.
		/// </summary>
		private C1.Web.Wijmo.Controls.C1ComboBox.C1ComboBox _c1ComboBox;

		/// <summary>
		/// Clipboard data.
		/// </summary>
		private Stream _clipboardData;

		/// <summary>
		/// Clipboard type.
		/// </summary>
		private C1ItemInfo _clipboardType;
		#endregion
        #region Code Added by Util

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ComboBoxItemEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 516);
            this.Name = C1Localizer.GetString("C1ComboBox.DesignerForm.Title");
            this.Text = C1Localizer.GetString("C1ComboBox.DesignerForm.Title");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Code Added by Util

    }
}
