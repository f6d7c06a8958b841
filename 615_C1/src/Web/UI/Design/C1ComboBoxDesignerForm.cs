/*
 * A tree-based dialog for editing the combo box's items and each item's cells.
 * FillAvailableControlItems describes three node kinds: root, item and cell. LoadControl mirrors
 * Items and Cells into a TreeView whose node Tags hold C1NodeInfo. The base editor calls SyncUI to
 * enable commands for the selected kind, and calls CreateNodeInfo, Insert and Delete to change the
 * control's collections. Copy and Paste pass an element through C1ComboBoxSerializer using one
 * reusable in-memory stream. Node kinds are told apart by their DefaultNodeText string, and
 * ItemsInfo positions 0, 1 and 2 depend on the order set in FillAvailableControlItems.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.Windows.Forms;
using C1.Web.UI.Controls.C1ComboBox;
using SR = C1.Web.UI.Design.Localization.C1Localizer;
using C1.Web.UI.Design.Properties;

namespace C1.Web.UI.Design
{
	public class C1ComboBoxDesignerForm : C1BaseItemEditorForm
	{
		#region fields

		private C1.Web.UI.Controls.C1ComboBox.C1ComboBox _c1ComboBox;
		/// <summary>
		/// Every copy reuses this one buffer. Paste rebuilds an element from it according to
		/// _clipboardType, which records the node kind that was last copied.
		/// </summary>
		private Stream _clipboardData;
		private C1ItemInfo _clipboardType;

		#endregion
		#region members

		/// <summary>
		/// An exception during setup is shown in a message box and not rethrown, so the constructor
		/// still returns a form.
		/// </summary>
		public C1ComboBoxDesignerForm(C1.Web.UI.Controls.C1ComboBox.C1ComboBox control) : base(control)
		{
			try
			{
				this._c1ComboBox = control;
				this.InitializeComponent();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		#endregion

		#region logic

		/// <summary>
		/// The order matters: other methods look up ItemsInfo[0] as the root, [1] as an item and
		/// [2] as a cell. Only the root and item kinds allow children, which matches the two-level
		/// tree of items holding cells.
		/// </summary>
		protected override List<C1ItemInfo> FillAvailableControlItems()
		{
			List<C1ItemInfo> itemsList = new List<C1ItemInfo>();

			C1ItemInfo info = new C1ItemInfo();
			info.EnableChildItems = true;
			info.ContextMenuStripText = "C1ComboBox";
			info.NodeImage = Resources.RootItemIco;
			info.DefaultNodeText = "C1ComboBox";
			info.Visible = false;
			itemsList.Add(info);

			info = new C1ItemInfo();
			info.EnableChildItems = true;
			info.ContextMenuStripText = "C1ComboBoxItem";
			info.NodeImage = Resources.LinkItemIco;
			info.DefaultNodeText = "C1ComboBoxItem";
			info.Default = true;
			info.Visible = true;
			itemsList.Add(info);

			info = new C1ItemInfo();
			info.EnableChildItems = false;
			info.ContextMenuStripText = "C1ComboCell";
			info.NodeImage = Resources.C1GridViewColDBField;
			info.DefaultNodeText = "C1ComboCell";
			info.Visible = true;
			itemsList.Add(info);

			return itemsList;
		}

		protected override void LoadControl(TreeView mainTreeView)
		{
			TreeNode tc = new TreeNode();
			C1ItemInfo ii = ItemsInfo[0];

			// The root node is labelled with the control's ID, or "C1ComboBox" when the ID is
			// null. An empty ID is kept, because ?? only tests for null.
			string text = this._c1ComboBox.ID ?? ii.DefaultNodeText;
			C1NodeInfo ni = new C1NodeInfo(this._c1ComboBox, ii, text);

			// BeginUpdate and EndUpdate bracket the whole rebuild so the tree is not repainted
			// after each node is added.
			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();

			SetNodeAttributes(tc, ni);

			// ii is reused for the item kind, and ci holds the cell kind used for each child node.
			ii = ItemsInfo[1];
			C1ItemInfo ci = ItemsInfo[2];

			foreach (C1ComboBoxItem item in this._c1ComboBox.Items)
			{
				TreeNode tci = new TreeNode();
				text = item.Text;
				ni = new C1NodeInfo(item, ii, text);
				SetNodeAttributes(tci, text, ni);
				foreach (C1ComboCell cell in item.Cells)
				{
					TreeNode tcc = new TreeNode();
					string ctext = cell.Text;
					ni = new C1NodeInfo(cell, ci, ctext);
					SetNodeAttributes(tcc, ctext, ni);
					tci.Nodes.Add(tcc);
				}
				tc.Nodes.Add(tci);
			}

			mainTreeView.Nodes.Add(tc);

			// The root node is selected after loading, so SyncUI first runs with the root's
			// command set.
			mainTreeView.SelectedNode = mainTreeView.Nodes[0];
			mainTreeView.ExpandAll();
			mainTreeView.EndUpdate();
		}

		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
			// Only the root has no parent info. Selecting an item gives Add = true (add a cell)
			// and Insert = true (insert a sibling item). Selecting a cell gives Add = false and
			// Insert = true. Selecting the root gives Add = true, Insert = false, and copy, cut,
			// delete, rename and paste all off.
			bool isRoot = parentItemInfo == null;
			bool isComboBoxItem = itemInfo.DefaultNodeText == "C1ComboBoxItem";
			bool isComboBoxCell = itemInfo.DefaultNodeText == "C1ComboCell";

			AllowAdd = isRoot ? true : isComboBoxItem;
			AllowInsert = isComboBoxCell ? true : isComboBoxItem;
			AllowCopy = !isRoot;
			AllowCut = !isRoot;
			AllowDelete = !isRoot;
			AllowRename = !isRoot;
			AllowPaste = !isRoot;

			AllowMoveLeft = false;
			AllowMoveRight = false;
			AllowChangeType = false;

			this.AddChildTypeContextMenu.Items[0].Visible = isRoot;  //ComboboxItem - Add
			this.AddChildTypeContextMenu.Items[1].Visible = isComboBoxItem;  //ComboboxCell - Add

			this.InsertItemTypeContextMenu.Items[0].Visible = isComboBoxItem;  //ComboboxItem - Insert
			this.InsertItemTypeContextMenu.Items[1].Visible = isComboBoxCell;  //ComboboxCell - Insert

			// These fields decide which kind the add and insert commands create. The root adds
			// items; an item adds cells and inserts items; a cell adds nothing and inserts cells.
			// They are set before base.SyncUI runs.
			if (isRoot)
			{
				this._lastAddedItemInfo = this.ItemsInfo[1];
				this._lastInsertedItemInfo = null;
			}
			if (isComboBoxItem)
			{
				this._lastAddedItemInfo = this.ItemsInfo[2];
				this._lastInsertedItemInfo = this.ItemsInfo[1];
			}
			if (isComboBoxCell)
			{
				this._lastAddedItemInfo = null;   
				this._lastInsertedItemInfo = this.ItemsInfo[2]; 
			}
			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
		}

		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			// The new name comes from the kind's default text and the sibling nodes given in
			// nodesList. Any kind other than a cell, including the root kind, produces a
			// C1ComboBoxItem.
			string nodeName = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
			C1NodeInfo ni = null;

			if (itemInfo.DefaultNodeText == "C1ComboCell")
			{
				C1ComboCell cell = new C1ComboCell();
				cell.Text = nodeName;
				ni = new C1NodeInfo(cell, itemInfo, nodeName);
				ni.NodeText = nodeName;
			}
			else
			{
				C1ComboBoxItem item = new C1ComboBoxItem(nodeName);
				ni = new C1NodeInfo(item, itemInfo, nodeName);
				ni.NodeText = nodeName;
			}

			return ni;
		}

		protected override void Insert(object item, object destinationItem, int destinationIndex)
		{
			try
			{
				// A cell is inserted only into an item. An item always goes into the control's
				// top-level Items at destinationIndex, whatever destinationItem is. Any other
				// combination makes no change.
				if (item is C1ComboCell && destinationItem is C1ComboBoxItem)
				{
					(destinationItem as C1ComboBoxItem).Cells.Insert(destinationIndex, item as C1ComboCell);
				}
				else if (item is C1ComboBoxItem)
				{
					_c1ComboBox.Items.Insert(destinationIndex, item as C1ComboBoxItem);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + "," + ex.StackTrace);
			}
		}

		protected override void Delete(object item)
		{
			try
			{
				// A cell is removed from the item it belongs to, found through ParentItem.
				// Anything else is removed from the top-level Items.
				C1ComboCell cell = item as C1ComboCell;
				if (cell != null)
				{
					cell.ParentItem.Cells.Remove(cell);
				}
				else
				{
					_c1ComboBox.Items.Remove(item as C1ComboBoxItem);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + "," + ex.StackTrace);
			}
		}

		/// <summary>
		/// Each copy overwrites the previous clipboard contents. There is only one slot, so copying
		/// a cell after an item discards the item.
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

		private static void Copy(Stream buffer, object target)
		{
			C1ComboBoxSerializer s = new C1ComboBoxSerializer(target);
			// Truncating first keeps a shorter layout from leaving trailing bytes of a longer
			// earlier copy in the stream.
			buffer.SetLength(0);
			s.SaveLayout(buffer);
		}

		protected override void Paste(TreeNode destinationNode)
		{
			Paste(_clipboardData, destinationNode);
		}

		private void Paste(Stream buffer, TreeNode destNode)
		{
			// Paste onto an item: a copied item is placed right after it (for example, pasting
			// onto index 2 puts the copy at index 3), and a copied cell is appended as the item's
			// last cell. Paste onto a cell: a copied cell goes right after it in the same item. A
			// copied item pasted onto a cell, or any paste onto the root, changes nothing.
			C1NodeInfo ni = (C1NodeInfo)destNode.Tag;
			TreeNode newNode = null;

			if (ni.ItemInfo.DefaultNodeText == "C1ComboBoxItem")
			{
				if (_clipboardType.DefaultNodeText == "C1ComboBoxItem")
				{
					C1ComboBoxItem item = new C1ComboBoxItem();
					C1ComboBoxSerializer ss = new C1ComboBoxSerializer(item);
					// The stream is rewound before loading, because the last save left its
					// position at the end.
					buffer.Seek(0, SeekOrigin.Begin);
					ss.LoadLayout(buffer, LayoutType.All);

					C1NodeInfo childNi = new C1NodeInfo(item, _clipboardType, item.Text);
					// The control's collection and the tree are both updated at position + 1 so
					// the two stay in the same order.
					_c1ComboBox.Items.Insert(_c1ComboBox.Items.IndexOf((ni.Element as C1ComboBoxItem)) + 1, item);
					newNode = new TreeNode();
					SetNodeAttributes(newNode, childNi.NodeText, childNi);
					destNode.Parent.Nodes.Insert(destNode.Index + 1, newNode);
					foreach (C1ComboCell cell in item.Cells)
					{
						TreeNode childNode = new TreeNode();
						// The loaded item may contain cells, so a child node is built for each one
						// using the cell kind.
						C1NodeInfo childNi2 = new C1NodeInfo(cell, ItemsInfo[2], cell.Text);
						SetNodeAttributes(childNode, childNi2.NodeText, childNi2);
						newNode.Nodes.Add(childNode);
					}


				}
				else if (_clipboardType.DefaultNodeText == "C1ComboCell")
				{
					C1ComboCell cell = new C1ComboCell();
					C1ComboBoxSerializer s = new C1ComboBoxSerializer(cell);
					buffer.Seek(0, SeekOrigin.Begin);
					s.LoadLayout(buffer, LayoutType.All);

					((C1ComboBoxItem)ni.Element).Cells.Add(cell);

					C1NodeInfo childNi = new C1NodeInfo(cell, _clipboardType, cell.Text);
					newNode = new TreeNode();
					SetNodeAttributes(newNode, childNi.NodeText, childNi);
					destNode.Nodes.Add(newNode);
				}
			}
			else if (ni.ItemInfo.DefaultNodeText == "C1ComboCell")
			{
				if (_clipboardType.DefaultNodeText == "C1ComboCell")
				{
					C1ComboCell cell = new C1ComboCell();
					C1ComboBoxSerializer s = new C1ComboBoxSerializer(cell);
					buffer.Seek(0, SeekOrigin.Begin);
					s.LoadLayout(buffer, LayoutType.All);

					C1ComboCell currCell = ni.Element as C1ComboCell;
					// This check returns before the control or the tree is changed, so a node with
					// a mismatched element stays as it is.
					if (currCell == null)
						return;
					C1ComboBoxItem parItem = currCell.ParentItem;
					parItem.Cells.Insert(parItem.Cells.IndexOf(currCell) + 1, cell);

					C1NodeInfo childNi = new C1NodeInfo(cell, _clipboardType, cell.Text);
					newNode = new TreeNode();
					SetNodeAttributes(newNode, childNi.NodeText, childNi);
					destNode.Parent.Nodes.Insert(destNode.Index + 1, newNode);
				}
			}

		}

		/// <summary>
		/// The control is rendered into a string and wrapped in a minimal XHTML page. The page is
		/// written only when the browser already has a document, and any error is shown in a
		/// message box.
		/// </summary>
		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			try
			{
				string html = "";
				StringBuilder sb = new StringBuilder();
				StringWriter sw = new StringWriter(sb);
				HtmlTextWriter htw = new HtmlTextWriter(sw);

				_c1ComboBox.RenderControl(htw);
				html = sb.ToString();

				string content = "";

				content += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + Environment.NewLine;
				content += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">" + Environment.NewLine;
				content += "<head>" + Environment.NewLine;
				content += "</head>" + Environment.NewLine;
				content += "<body>" + Environment.NewLine;
				content += html + Environment.NewLine;
				content += "</body>" + Environment.NewLine;
				content += "</html>" + Environment.NewLine;

				if (previewer.Document != null)
				{
					previewer.DocumentWrite(content, this._c1ComboBox);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("previewer.Document=" + (previewer.Document == null) + "?" + ex.Message + ",,,," + ex.StackTrace);
			}
		}

		protected override void SaveToXML(string fileName)
		{
			try
			{
				// Failures are reported in a message box owned by this form, so a bad file path
				// does not close the dialog.
				this._c1ComboBox.SaveLayout(fileName);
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
				this._c1ComboBox.LoadLayout(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			// A null label means the edit ended with no new text, so neither the element nor the
			// node is changed.
			if (e.Label == null)
				return;

			bool cancelEdit = e.CancelEdit;
			FinishLabelEdit(e.Node, e.Label, ref cancelEdit);
			e.CancelEdit = cancelEdit;
		}
		/// <summary>
		/// The new text is set on the node's element, either an item or a cell, through its Text
		/// property descriptor. The grid is then refreshed and the node relabelled. cancelEdit is
		/// never changed here, so its incoming value is passed back as it was.
		/// </summary>
		private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string value = text;
			string property = "Text";

			object element = ((C1NodeInfo)node.Tag).Element;
			TypeDescriptor.GetProperties(element)[property].SetValue(element, value);

			RefreshPropertyGrid();
			node.Text = text;
		}

		#endregion
		#region code generated by the Designer

		/// <summary>
		/// Sets only the form's size and its localized name and title. The tree, the menus and the
		/// other controls are not created here.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 516);
			this.Name = SR.GetString("C1ComboBox.DesignerForm.Title");
			this.Text = SR.GetString("C1ComboBox.DesignerForm.Title");

			this.ResumeLayout(false);
			this.PerformLayout();

		}


		#endregion
	}
}
