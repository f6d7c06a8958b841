/*
 * Provides a design-time tree editor for the column collection of a combo box, on top of a base
 * item editor form. FillAvailableControlItems declares three item kinds: a hidden root, a plain
 * column and a bind column. LoadControl picks entries 0, 1 and 2 of ItemsInfo for these three
 * kinds, which is the same order, so that order must be kept. LoadControl copies the live Columns
 * collection into a tree with one root node. Insert, Delete and Paste change that collection, and
 * the label-edit and property-grid handlers keep node text equal to HeaderText. Copy and Paste
 * share one reusable stream and the copied item's info, so Paste depends on an earlier Copy.
 */
#region UsingDeclarations

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Web.UI.Controls.C1ComboBox;

using System.Web.UI;

#endregion

namespace C1.Web.UI.Design
{
	/// <summary>
	/// Editor form for the columns of a C1ComboBox.
	/// </summary>
	public class C1ComboBoxColumnsForm : C1BaseItemEditorForm 
	{
		#region private

		/// <summary>
		/// The edited combo box. Tree loading, insert, delete, paste, preview and layout files all
		/// act directly on it and its Columns collection.
		/// </summary>
		C1ComboBox _c1ComboBox;
		/// <summary>
		/// Serialized layout of the last copied column. It is created on the first Copy and reused
		/// afterwards, and is truncated before each save.
		/// </summary>
		System.IO.Stream _clipboardData = null;
		/// <summary>
		/// Item info of the last copied column. Paste reads its DefaultNodeText to decide which
		/// column class to create.
		/// </summary>
		C1ItemInfo _clipboardType = null;

		#endregion

		#region ctr and dtr

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ComboBoxColumnsForm"></see> class.
		/// </summary>
		/// <param name="control">The C1ComboBox control to provide a user interface for.</param>
		public C1ComboBoxColumnsForm(C1ComboBox control)
			: base(control)
		{
			// A failure during setup is shown in a message box instead of being thrown, so the
			// form is still constructed.
			try
			{
				this._c1ComboBox = control;
				InitializeComponent();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		#endregion


		#region base abstract override

		/// <summary>
		/// The order of the returned list matters: index 0 is the root, 1 is the plain column and 2
		/// is the bind column, matching the indexes LoadControl uses.
		/// </summary>
		protected override List<C1ItemInfo> FillAvailableControlItems()
		{
			List<C1ItemInfo> result = new List<C1ItemInfo>();

			#region RootElement-fake item - for use with code of base class

            // The root entry stands for the combo box itself. It is hidden and not default, but it
            // allows children so that columns can sit under it.
            C1ItemInfo rootInfo = new C1ItemInfo();
			rootInfo.EnableChildItems = true;
			rootInfo.ContextMenuStripText = "C1ComboBox";
			rootInfo.NodeImage = Properties.Resources.RootItemIco;
			// let this text be imporatnat duirng generating whole xml code
			rootInfo.DefaultNodeText = "C1ComboBox";
			rootInfo.Visible = false;
			rootInfo.Default = false;
			result.Add(rootInfo);

			#endregion

			#region Column support

			// The plain column is the only entry here that sets Default to true. The bind column
			// below leaves Default unset.
			C1ItemInfo item = new C1ItemInfo();
			item.EnableChildItems = false;
			item.ContextMenuStripText = "C1ComboBoxColumn";
			item.NodeImage = Properties.Resources.LinkItemIco;
			item.DefaultNodeText = "C1ComboBoxColumn";
			item.Visible = true;
			item.Default = true;
			result.Add(item);

			item = new C1ItemInfo();
			item.EnableChildItems = false;
			item.ContextMenuStripText = "C1ComboBoxBindColumn";
			item.NodeImage = Properties.Resources.LinkItemIco;
			item.DefaultNodeText = "C1ComboBoxBindColumn";
			item.Visible = true;
			result.Add(item);
			#endregion

			return result;
		}

		/// <summary>
		/// Rebuilds the tree from scratch. The root is labelled with the control's ID, or
		/// "C1ComboBox" when the ID is null, and gets one child per column in collection order,
		/// each labelled with its HeaderText. The root is then selected and every node expanded,
		/// between BeginUpdate and EndUpdate.
		/// </summary>
		protected override void LoadControl(TreeView mainTreeView)
		{
			TreeNode rootNode = new TreeNode();

			C1ItemInfo info = ItemsInfo[0];
			string text = this._c1ComboBox.ID != null ? this._c1ComboBox.ID : info.DefaultNodeText;
			C1NodeInfo rootNodeInfo = new C1NodeInfo(_c1ComboBox, info, text);

			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();
			SetNodeAttributes(rootNode, rootNodeInfo);
			foreach (C1ComboBoxColumn column in this._c1ComboBox.Columns)
			{
				TreeNode tn = new TreeNode();
				text = column.HeaderText;
				// A C1ComboBoxBindColumn gets entry 2. Every other column gets entry 1.
				if (column is C1ComboBoxBindColumn)
				{
					info = ItemsInfo[2];
				}
				else
				{
					info = ItemsInfo[1];
				}
				rootNodeInfo = new C1NodeInfo(column, info, text);
				SetNodeAttributes(tn, text, rootNodeInfo);
				rootNode.Nodes.Add(tn);
			}
			mainTreeView.Nodes.Add(rootNode);
			mainTreeView.SelectedNode = mainTreeView.Nodes[0];
			mainTreeView.ExpandAll();
			mainTreeView.EndUpdate();
		}

		/// <summary>
		/// A null parent means the hidden root is selected. In that case only Add is enabled. For a
		/// column, insert, copy, cut, paste, delete and rename are enabled instead. Move up needs a
		/// previous sibling, move down is always on, and left, right and change-type stay off
		/// because the columns form one flat level.
		/// </summary>
		protected override void SyncUI( C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
			bool isReadOnly = (parentItemInfo == null);

			AllowMoveUp = previousItemInfo != null;
			AllowMoveDown = true;
			AllowMoveLeft = false;
			AllowMoveRight = false;
			AllowAdd = isReadOnly;
			AllowInsert = !isReadOnly;
			AllowChangeType = false;
			AllowCopy = !isReadOnly;
			AllowPaste = !isReadOnly;
			AllowCut = !isReadOnly;
			AllowDelete = !isReadOnly;
			AllowRename = !isReadOnly;
			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
		}

		/// <summary>
		/// Create new node info.
		/// </summary>
		/// <param name="itemInfo">The info used to create node.</param>
		/// <param name="nodesList">The collection of nodes which will contain new node.</param>
		/// <returns>Created node info.</returns>
		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			// The generated node text also becomes the new column's HeaderText, so the tree label
			// and the header start out equal.
			string nodeText = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);

			C1NodeInfo newItemInfo = null;

			// Only the exact text "C1ComboBoxColumn" gives a plain column. Any other item info,
			// the root's "C1ComboBox" included, gives a bind column.
			if (itemInfo.DefaultNodeText == "C1ComboBoxColumn")
			{
				C1ComboBoxColumn newItem = new C1ComboBoxColumn();
				newItem.HeaderText = nodeText;
				newItemInfo = new C1NodeInfo(newItem, itemInfo, nodeText);
			}
			else {
				C1ComboBoxBindColumn newItem = new C1ComboBoxBindColumn();
				newItem.HeaderText = nodeText;
				newItemInfo = new C1NodeInfo(newItem, itemInfo, nodeText);
			}
			newItemInfo.NodeText = nodeText;
			return newItemInfo;
		}


		/// <summary>
		/// Changes only the model by inserting the column into Columns at destinationIndex;
		/// destinationItem is not used. Failures are reported with their stack trace and are not
		/// rethrown.
		/// </summary>
		protected override void Insert(object item, object destinationItem, int destinationIndex)
		{
			try
			{
				this._c1ComboBox.Columns.Insert(destinationIndex, item as C1ComboBoxColumn);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + "," + ex.StackTrace);
			}
		}

		/// <summary>
		/// Removes the column from the live collection. Failures are shown in a message box and are
		/// not rethrown.
		/// </summary>
		protected override void Delete(object item)
		{
			try
			{
				this._c1ComboBox.Columns.Remove(item as C1ComboBoxColumn);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + "," + ex.StackTrace);
			}
		}

		/// <summary>
		/// Each copy overwrites the previous one: the shared stream is refilled, the item info is
		/// remembered for Paste, and the base ClipboardData flag is set.
		/// </summary>
		protected override void Copy(object item, C1ItemInfo itemInfo)
		{
			if (this._clipboardData == null)
				this._clipboardData = new System.IO.MemoryStream();
			Copy(this._clipboardData, item);
			this._clipboardType = itemInfo;
			this.ClipboardData = true;
		}

		/// <summary>
		/// SetLength(0) truncates the reused stream, so a shorter layout does not leave bytes from
		/// an earlier, longer one behind it.
		/// </summary>
		private static void Copy(System.IO.Stream buffer, object target)
		{
			C1ComboBoxSerializer ser = new C1ComboBoxSerializer(target);
			buffer.SetLength(0);
			ser.SaveLayout(buffer);
		}

		protected override void Paste(TreeNode destinationNode)
		{
			Paste(this._clipboardData, destinationNode);
		}

		/// <summary>
		/// Creates a column of the remembered kind, loads the copied layout into it, then adds it
		/// right after the destination both in Columns and in the tree. Example: if the destination
		/// column is at index 1, the new column goes to index 2 and its node goes to destNode.Index
		/// + 1.
		/// </summary>
		private void Paste(System.IO.Stream buffer, TreeNode destNode)
		{
			C1ComboBoxColumn newInstance = null;
			if (this._clipboardType.DefaultNodeText == "C1ComboBoxColumn")
			{
				newInstance = new C1ComboBoxColumn();
			}
			else
			{
				newInstance = new C1ComboBoxBindColumn();
			}
			C1ComboBoxSerializer loader = new C1ComboBoxSerializer(newInstance);
			// Saving left the stream position at its end, so it is rewound before loading.
			buffer.Seek(0, System.IO.SeekOrigin.Begin);
			loader.LoadLayout(buffer, LayoutType.All);

			// fill model and update tree view
			C1ComboBoxColumn c1columnDestinationItem = ((C1NodeInfo)destNode.Tag).Element as C1ComboBoxColumn;
			// Inserting after the destination's own index puts the new column after it in the
			// collection, matching the tree node below, so model and tree order stay the same
			// after a paste.
			this._c1ComboBox.Columns.Insert(this._c1ComboBox.Columns.IndexOf(c1columnDestinationItem) + 1, newInstance);

			// add new node			
			C1NodeInfo newItemInfo = new C1NodeInfo(newInstance, this._clipboardType, newInstance.HeaderText);
			// The new node is labelled with the pasted column's HeaderText, taken from the copied
			// layout.
			TreeNode newNode = new TreeNode();
			SetNodeAttributes(newNode, newItemInfo.NodeText, newItemInfo);
			destNode.Parent.Nodes.Insert(destNode.Index + 1, newNode);
			destNode.ExpandAll();
		}

		/// <summary>
		/// Renders the live control through an HtmlTextWriter, wraps the markup in a minimal XHTML
		/// page and writes it to the previewer only when its Document exists. Otherwise nothing is
		/// shown. Errors report whether Document was null.
		/// </summary>
		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			try
			{              
				string innerHtml = "";

				System.Text.StringBuilder sb = new StringBuilder();
				System.IO.StringWriter sw = new System.IO.StringWriter(sb);
				HtmlTextWriter htmlWrite = new HtmlTextWriter(sw);
				_c1ComboBox.RenderControl(htmlWrite);

				innerHtml = sb.ToString();
				string htmlSource = "";
				htmlSource += @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">" + Environment.NewLine;
				htmlSource += @"<html  xmlns=""http://www.w3.org/1999/xhtml"">" + Environment.NewLine;
				htmlSource += @"<head>" + Environment.NewLine;
				htmlSource += @"</head>" + Environment.NewLine;
				htmlSource += @"<body>" + Environment.NewLine;
				htmlSource += innerHtml + Environment.NewLine;
				htmlSource += @"</body>" + Environment.NewLine;
				htmlSource += @"</html>" + Environment.NewLine;

				if (previewer.Document != null)
				{
					previewer.DocumentWrite(htmlSource, this._c1ComboBox);
				}

			}
			catch (System.Exception exc)
			{
				MessageBox.Show("previewer.Document=" + (previewer.Document == null) + "?" + exc.Message + ",,,," + exc.StackTrace);
			}
		}

		/// <summary>
		/// Saving is delegated to the control. An error appears in a message box owned by this
		/// form, with the Hand icon.
		/// </summary>
		protected override void SaveToXML(string fileName)
		{
			try
			{
				this._c1ComboBox.SaveLayout(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show((IWin32Window)this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Loading is delegated to the control, with the same error display as saving.
		/// </summary>
		protected override void LoadFromXML(string fileName)
		{
			try
			{
				this._c1ComboBox.LoadLayout(fileName);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show((IWin32Window)this, ex.Message, null,
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}


		/// <summary>
		/// WinForms passes a null Label when the edit ends without a change, so the column is left
		/// untouched in that case.
		/// </summary>
		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			if (e.Label == null) return;
			bool cancel = e.CancelEdit;

			FinishLabelEdit(e.Node, e.Label, ref cancel);
			e.CancelEdit = cancel;
		}

		/// <summary>
		/// Sets HeaderText through its property descriptor, so the same code serves both column
		/// classes. It then refreshes the grid so the new value shows there, and finally updates
		/// the node text. cancelEdit is never changed.
		/// </summary>
		void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string newText = text;
			string propertyName = "HeaderText";
			object element = ((C1NodeInfo)node.Tag).Element;

			System.ComponentModel.TypeDescriptor.GetProperties(element)[propertyName].SetValue(element, newText);
			RefreshPropertyGrid();
			node.Text = newText;
		}

		/// <summary>
		/// The reverse direction: when HeaderText is edited in the property grid, the value is
		/// copied to the node text, only if the two differ.
		/// </summary>
		protected override void OnPropertyGridPropertyValueChanged(GridItem changedGridItem, TreeNode selectedNode)
		{
			if (changedGridItem.PropertyDescriptor.Name == "HeaderText" && selectedNode.Text != changedGridItem.Value.ToString())
			{
				selectedNode.Text = changedGridItem.Value.ToString();
			}
		}

		#endregion

		#region other

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// C1ComboBoxColumnsForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 516);
			this.Name = C1.Web.UI.Design.Localization.C1Localizer.GetString("C1ComboBox.ColumnsForm.Title");
			this.Text = C1.Web.UI.Design.Localization.C1Localizer.GetString("C1ComboBox.ColumnsForm.Title");
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		#endregion
	}
}
