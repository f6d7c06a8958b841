/*
 * Provides the design-time editor for a combo box's Columns collection. The editor is a tree whose
 * root stands for the control and whose children are its C1ComboBoxColumn entries. The base editor
 * form drives the UI and calls the overrides here. FillAvailableControlItems declares the root and
 * column node types, LoadControl builds the tree from the control, and SyncUI picks the enabled
 * commands. Insert, Delete, Copy and Paste change the tree and Columns together. Copy and Paste
 * share _clipboardData and _clipboardType, so Paste rebuilds whatever the last Copy stored. A
 * rename made in the tree label or in the property grid is carried over to the other one.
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
using C1.Web.Wijmo.Controls.Design.Localization;
using System.IO;
using C1.Web.Wijmo.Controls.Design.Designers;

namespace C1.Web.Wijmo.Controls.Design.C1ComboBox
{
	/// <summary>
	/// Summary description for ColumnsForm.
	/// </summary>
	public class C1ComboBoxColumnsForm : C1BaseItemEditorForm
	{
		
		/// <summary>
		/// New ComboBox Columns Form.
		/// </summary>
		/// <param name="control"></param>
		public C1ComboBoxColumnsForm(C1.Web.Wijmo.Controls.C1ComboBox.C1ComboBox control)
			: base(control)
		{

			// Any exception while storing the control or building the form is shown in a message
			// box instead of propagating, so the form object is still created.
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
			// The root entry is added first, at index 0, and the column entry second;
			// EnableChildItems lets the root hold children.
			List<C1ItemInfo> arrInfo = new List<C1ItemInfo>();

			
			C1ItemInfo itemInfo = null;

			itemInfo = new C1ItemInfo();
			arrInfo.Add(itemInfo);
			itemInfo.EnableChildItems = true;
			itemInfo.ContextMenuStripText = "C1ComboBox";
			itemInfo.NodeImage = Properties.Resources.RootItemIco;
			itemInfo.DefaultNodeText = "C1ComboBox";
			itemInfo.Visible = false;
			itemInfo.Default = false;

            // The column entry is marked Default and Visible and cannot take children, so the tree
            // stays one level deep below the root.
            itemInfo = new C1ItemInfo();
            arrInfo.Add(itemInfo);
            itemInfo.EnableChildItems = false;
            itemInfo.ContextMenuStripText = "C1ComboBoxColumn";
            itemInfo.NodeImage = Properties.Resources.LinkItemIco;
            itemInfo.DefaultNodeText = "C1ComboBoxColumn";
            itemInfo.Visible = true;
            itemInfo.Default = true;

			return arrInfo;
		}

		/// <summary>
		/// Load the nodes in ColumnsForm.
		/// </summary>
		/// <param name="mainTreeView">The main TreeView of the form which the nodes will populate to.</param>
		protected override void LoadControl(TreeView mainTreeView)
		{
			// Rebuilds the tree from scratch: one root for the control, then one child per column
			// in Columns order, so that a node's position matches its column's index, which Paste
			// relies on.
			TreeNode rootTreeNode = new TreeNode();
			C1ItemInfo item = ItemsInfo[0];

			// A control without an ID falls back to the default text, so the root is then labelled
			// "C1ComboBox".
			string fieldId = _c1ComboBox.ID == null ? item.DefaultNodeText : _c1ComboBox.ID;
			C1NodeInfo nodeInfo = new C1NodeInfo(_c1ComboBox, item, fieldId);

			// BeginUpdate and EndUpdate bracket the rebuild so the TreeView repaints once at the
			// end instead of once per node.
			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();

			SetNodeAttributes(rootTreeNode, nodeInfo);
			foreach (C1ComboBoxColumn  link in _c1ComboBox.Columns)
			{
				TreeNode subNode = new TreeNode();
				// Each column node is labelled with the column's Name, the same property
				// FinishLabelEdit writes back on a rename.
				fieldId = link.Name;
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
		/// Sync the UI by the selected node and previous node, 
		/// In-sync some actions.
		/// </summary>
		/// <param name="itemInfo"></param>
		/// <param name="parentItemInfo"></param>
		/// <param name="previousItemInfo"></param>
		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
			// A node with no parent item is the root, which stands for the control itself.
			bool isRoot = (parentItemInfo == null);

			// Moving up needs a previous sibling, moving down is always allowed here, and left and
			// right never are, since columns form a flat list.
			AllowMoveUp = (previousItemInfo != null);
			AllowMoveDown = true;
			AllowMoveLeft = false;
			AllowMoveRight = false;

			// The root only offers Add, to append a column; each column node offers Insert plus
			// the clipboard, delete and rename commands, none of which apply to the control
			// itself.
			AllowAdd = isRoot;
			AllowInsert = !isRoot;
			AllowChangeType = false;

			AllowCopy = !isRoot;
			AllowPaste = !isRoot;
			AllowCut = !isRoot;
			AllowDelete = !isRoot;
			AllowRename = !isRoot;
			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
		}

		#endregion

		#region Handle Actions(Get New Instance, Insert, Delete, Copy, Paste)

		/// <summary>
		/// Create a new ColumnInfo
		/// </summary>
		/// <param name="ItemInfo"></param>
		/// <param name="nodesList"></param>
		/// <returns></returns>
		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			// The text from GetNextItemTextId, built from "C1ComboBoxColumn" and the sibling
			// nodes, becomes both the new column's Name and the node label, so both start out
			// equal.
			string nodeValue = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
			C1NodeInfo newNodeInfo = null;
			if (itemInfo.DefaultNodeText == "C1ComboBoxColumn")
			{
				newNodeInfo = new C1NodeInfo(new C1.Web.Wijmo.Controls.C1ComboBox.C1ComboBoxColumn { Name = nodeValue }, itemInfo, nodeValue);
			}
			newNodeInfo.NodeText = nodeValue;
			return newNodeInfo;
		}

		/// <summary>
		/// Insert item in destinationIndex of ComboBox.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="destinationItem"></param>
		/// <param name="destinationIndex"></param>
        protected override void Insert(object item, object destinationItem, int destinationIndex)
        {
            try
            {
				// destinationIndex is a position in Columns; a failure is shown with its message
				// and stack trace instead of being thrown.
				_c1ComboBox.Columns.Insert(destinationIndex, item as C1ComboBoxColumn);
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
                // Removes the column from the control's collection; errors are shown to the user,
                // not thrown.
                _c1ComboBox.Columns.Remove(item as C1ComboBoxColumn);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message + "," + ex.StackTrace); }

		}

		/// <summary>
		/// Copy Link.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="itemInfo"></param>
		protected override void Copy(object item, C1ItemInfo itemInfo)
		{
			// The stream is created on the first copy and reused afterward, so it holds only the
			// most recently copied column.
			if (_clipboardData == null)
			{
				_clipboardData = new MemoryStream();
				
			}
			Copy(_clipboardData, item);
			// The item type is stored beside the data so Paste can tag the new node with it, and
			// ClipboardData is then set to true.
			_clipboardType = itemInfo;

			ClipboardData = true;
		}

		private static void Copy(Stream buffer, object target)
		{
			C1ComboBoxSerializer serializer = new C1ComboBoxSerializer(target);
			// SetLength(0) drops the previous copy; without it, a shorter layout would leave stale
			// bytes from a longer earlier one after its end.
			buffer.SetLength(0);
			serializer.SaveLayout(buffer);
		}

		/// <summary>
		/// Paste Link.
		/// </summary>
		protected override void Paste(TreeNode destinationNode)
		{
			Paste(_clipboardData, destinationNode);
		}

		private void Paste(Stream buffer, TreeNode destNode)
		{
			
			// Rebuilds a column from the buffer and inserts it right after the destination column,
			// in Columns and among the destination's sibling nodes. For example, pasting onto the
			// column at index 2 puts the copy at index 3 in both places, keeping tree order in
			// step with Columns order.
			C1ComboBoxColumn linkElem;
			if (_clipboardType.DefaultNodeText == "C1ComboBoxColumn")
			{
				linkElem = new C1ComboBoxColumn();
			}
			else
			{
				linkElem = new C1ComboBoxColumn();
			}

			C1ComboBoxSerializer serializer = new C1ComboBoxSerializer(linkElem);
			// Rewinds the stream because SaveLayout left its position at the end of the written
			// data.
			buffer.Seek(0, SeekOrigin.Begin);
			serializer.LoadLayout(buffer);

			C1ComboBoxColumn nodeLink = ((C1NodeInfo)destNode.Tag).Element as C1ComboBoxColumn;
			this._c1ComboBox.Columns.Insert(this._c1ComboBox.Columns.IndexOf(nodeLink) + 1, linkElem);

			// The new node is labelled with the pasted column's Name as loaded from the buffer,
			// which is the copied column's name.
			C1NodeInfo linkInfo = new C1NodeInfo(linkElem, _clipboardType, linkElem.Name);

			TreeNode node = new TreeNode();
			this.SetNodeAttributes(node, linkInfo.NodeText, linkInfo);
			destNode.Parent.Nodes.Insert(destNode.Index + 1, node);

			destNode.ExpandAll();
		}
		#endregion

		#region Preview Html
		
		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			try
			{
				// Renders the control into a string through HtmlTextWriter and wraps it in a
				// minimal XHTML Transitional page with an empty head. The page goes to the
				// previewer only when its Document exists, and any failure is shown together with
				// whether Document was null.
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
				// Delegates to the control's own SaveLayout; a failure appears as an error box
				// owned by this form.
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
				// Loading goes through the control's own LoadLayout; a failure, such as an
				// unreadable file, is shown instead of thrown.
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
			// Label is null when the user cancels the edit, and then nothing is changed.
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
			string nameProperty = "Name";
			// The node's Tag is cast to C1NodeInfo, and its Element is the column being renamed.
			object propInfo = ((C1NodeInfo)node.Tag).Element;

			// The new label is written to the element's Name property through its property
			// descriptor, then the property grid is refreshed so it shows the new name, and the
			// node text is updated last.
			TypeDescriptor.GetProperties(propInfo)[nameProperty].SetValue(propInfo, nodeText);
			RefreshPropertyGrid();
			node.Text = nodeText;
		}

		/// <summary>
		/// The event: Property Value Changed
		/// </summary>
		/// <param name="changedGridItem"></param>
		/// <param name="selectedNode"></param>
		protected override void OnPropertyGridPropertyValueChanged(GridItem changedGridItem, TreeNode selectedNode)
		{
			// Keeps the tree in step when Name is changed in the property grid; the label is only
			// rewritten when it differs, so changes to other properties leave it alone.
			if (changedGridItem.PropertyDescriptor.Name == "Name" &&
				selectedNode.Text != changedGridItem.Value.ToString())
			{
				selectedNode.Text = changedGridItem.Value.ToString();
			}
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
            this.Name = C1Localizer.GetString("C1ComboBox.ColumnsForm.Title");
            this.Text = C1Localizer.GetString("C1ComboBox.ColumnsForm.Title");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Code Added by Util
    }
}
