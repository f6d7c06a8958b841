namespace C1.Web.Wijmo.Controls.Design.C1AutoComplete
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Windows.Forms;
	using System.Text;
	using C1.Web.Wijmo.Controls.C1AutoComplete;
	using C1.Web.Wijmo.Controls.Design.Properties;
	using System.Drawing;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using EnvDTE;
	using System.Web.UI;
	using System.Diagnostics;
	using C1.Web.Wijmo.Controls.Base;

	/// <summary>
	/// Representes the design-time editor form for the C1AutoComplete component.
	/// </summary>
	public class C1AutoCompleteDesignerForm : C1BaseItemEditorForm
	{
		private enum ItemType
		{
			None = 0,
			AutoCompleteItem,
			AutoComplete
		}
		
		#region Private variables

		private C1AutoComplete _AutoComplete;
		private const string NEW_LINE = "\r\n";
		private System.ComponentModel.IContainer components;

		#endregion Private variables

		#region Constructor/Dispose

		/// <summary>
		/// Creates a new instance of the <see cref="C1AutoCompleteDesignerForm"/> class.
		/// </summary>
		/// <param name="autoComplete">
		/// The control that the settings will be applied for.
		/// </param>
		public C1AutoCompleteDesignerForm(C1AutoComplete autoComplete) :base(autoComplete)
		{
			try
			{
				_AutoComplete = autoComplete;
				InitializeComponent();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		
		#endregion Constructor/Dispose

		#region Methods

		// abstract methods

		/// <summary>
		/// Loads the property collection and set visibility to non-editable items.
		/// </summary>
		protected override void LoadControl(TreeView mainTreeView)
		{
			mainTreeView.BeginUpdate();
			// clear nodes
			mainTreeView.Nodes.Clear();
			TreeNode rootNode = new TreeNode();
			C1ItemInfo rootNodeInfo = GetItemInfo(GetItemType(_AutoComplete));

			// When the control has no ID, the root node falls back to the item type's default
			// text.
			string id = _AutoComplete.ID == null ? rootNodeInfo.DefaultNodeText : _AutoComplete.ID.ToString();
			C1NodeInfo rootItemInfo = new C1NodeInfo(_AutoComplete, rootNodeInfo, id);

			SetNodeAttributes(rootNode, rootItemInfo);

				
			foreach (C1AutoCompleteDataItem photo in _AutoComplete.Items)
			{
				TreeNode groupNode = new TreeNode();
				// An item is shown by its Label, or by its Value when the Label is null or empty.
				id = string.IsNullOrEmpty(photo.Label) ? photo.Value : photo.Label;
				C1ItemInfo nodeInfo = GetItemInfo(GetItemType(photo));
				C1NodeInfo itemInfo = new C1NodeInfo(photo, nodeInfo, id);
				SetNodeAttributes(groupNode, itemInfo);
				rootNode.Nodes.Add(groupNode);

			}

			// Add root node
			mainTreeView.Nodes.Add(rootNode);
			// The root node is always selected so that SyncUI runs for the control node first.
			mainTreeView.SelectedNode = mainTreeView.Nodes[0];
			mainTreeView.ExpandAll();
			mainTreeView.EndUpdate();
		}

		private C1ItemInfo GetItemInfo(ItemType itemType)
		{
			foreach (C1ItemInfo itemInfo in ItemsInfo)
			{
				if ((ItemType)itemInfo.ItemType == itemType)
				{
					return itemInfo;
				}
			}

			// Returns null when no entry in ItemsInfo matches the requested type.
			return null;
		}

		private ItemType GetItemType(object obj)
		{
			// Any object that is neither a data item nor the control is treated as a data item.
			ItemType result = ItemType.AutoCompleteItem;
			if (obj is C1AutoCompleteDataItem)
			{
				result = ItemType.AutoCompleteItem;
			}
			else if (obj is C1AutoComplete)
			{
				result = ItemType.AutoComplete;
			}

			return result;
		}

		/// <summary>
		/// Insert your control items to Available items list.
		/// </summary>
		protected override List<C1ItemInfo> FillAvailableControlItems()
		{
			// this method call Build Up available control items 
			// this method must have implementation for each control specific
			List<C1ItemInfo> result = new List<C1ItemInfo>();

			C1ItemInfo item;
			item = new C1ItemInfo();
			// Visible data item entry. Default marks it as the type added by default.
			item.ItemType = ItemType.AutoCompleteItem;
			item.EnableChildItems = false;
			item.ContextMenuStripText = "AutoComplete";
			item.NodeImage = Resources.RootItemIco;
			item.DefaultNodeText = "AutoCompleteItem";
			item.Visible = true;
			item.Default = true;
			result.Add(item);


			item = new C1ItemInfo();
			// Entry for the root control node. It is hidden so it is never offered as a type to
			// add.
			item.ItemType = ItemType.AutoComplete;
			item.EnableChildItems = false;
			item.ContextMenuStripText = "AutoComplete";
			item.NodeImage = Resources.GroupIco;
			item.DefaultNodeText = "AutoCompleteItem";
			item.Visible = false;
			item.Default = false;
			result.Add(item);
			
			return result;
		}

		/// <summary>
		/// Implementation for syncronize valid operation for tree view objects.
		/// Get call by treeview object for update each valid operations state in system.
		/// </summary>
		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
			// New items can be added only while the root control node is selected, because items
			// cannot have children.
			AllowAdd = (ItemType)itemInfo.ItemType == ItemType.AutoComplete;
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
		/// Abstract method. Insert implementation to create item info
		/// </summary>
		/// <param name="itemInfo">type of NodeInfo to create</param>
		/// <param name="nodesList">current collection of subitems</param>
		/// <returns>NodeInfo of new member</returns>
		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			C1AutoCompleteDataItem newElement = new C1AutoCompleteDataItem();
			// The node text is made unique among the sibling nodes from the default text, and it
			// also becomes the new item's Label.
			string _nodeText = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
			newElement.Label = _nodeText;
			return new C1NodeInfo(newElement, itemInfo, _nodeText) { NodeText = _nodeText };
		}

		/// <summary>
		/// Insert part of drag and drop support. For insert item to collection.
		/// </summary>
		/// <param name="tp">source item</param>
		/// <param name="destinationItem">destination parent item</param>
		/// <param name="destinationIndex">destination index in collection of Domain... object</param>
		protected override void Insert(object tp, object destinationItem, int destinationIndex)
		{
			try
			{
				C1AutoComplete _destination = destinationItem as C1AutoComplete;
				// Items are only ever inserted under the root control; any other destination makes
				// the cast null and throws, and the error is shown.
				_destination.Items.Insert(destinationIndex, tp as C1AutoCompleteDataItem);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + "," + ex.StackTrace);
			}
		}

		/// <summary>
		/// Delete part of drag and drop support. For Delete item from collection
		/// </summary>
		/// <param name="item">item witch must be delete from collectionto collection</param>
		protected override void Delete(object item)
		{
			try
			{
				_AutoComplete.Items.Remove(item as C1AutoCompleteDataItem);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + "," + ex.StackTrace);
			}
		}

		/// <summary>
		/// Generating HTML code for Preview tab
		/// </summary>
		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			try
			{
				string control = "";
				StringBuilder sb = new StringBuilder();
				HtmlTextWriter writer = new HtmlTextWriter((TextWriter)new StringWriter(sb));

				// The current control state is rendered into a bare XHTML page, and that page is
				// loaded into the preview browser.
				_AutoComplete.RenderControl(writer);
				control = sb.ToString();

				string template = "";
				template += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n";
				template += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">\r\n";
				template += "<head>\r\n";
				template += "</head>\r\n";
				template += "<body>\r\n";
				template += control + NEW_LINE;
				template += "</body>\r\n";
				template += "</html>\r\n";

				previewer.DocumentWrite(template, _AutoComplete);
			}
			catch (Exception e)
			{
				MessageBox.Show("previewer.Document=" + (previewer.Document == null).ToString() + "?" + e.Message + ",,,," + e.StackTrace);
			}
		}

		/// <summary>
		/// treeView1_AfterLabelEdit event handler. Occurs after user has edited the text box of node label.
		/// </summary>
		/// <param name="e">Event data associated with the event.</param>
		/// <param name="selectedNode">Represents the currently selected node.</param>
		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			// The edit is committed here, and any cancel decision is carried back through the
			// event args.
			bool cancelEdit = e.CancelEdit;
			FinishLabelEdit(e.Node, e.Label, ref cancelEdit);
			e.CancelEdit = cancelEdit;
		}

		private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string newVal = "";
			string propName = "ID";
			object element = ((C1NodeInfo)node.Tag).Element;
			C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;

			// A null label means the edit was abandoned, so the current name is reapplied, or for
			// an unnamed item a newly generated default name.
			if (text != null)
			{
				newVal = text;
			}
			else 
			{
				if( element is C1AutoComplete)
				{
					newVal = ((C1AutoComplete)element).ID == null ? "" : ((C1AutoComplete)element).ID.ToString();
				}
				else if(element is C1AutoCompleteDataItem)
				{
					if (!string.IsNullOrEmpty(((C1AutoCompleteDataItem)element).Label))
						newVal = ((C1AutoCompleteDataItem)element).Label;
					if (string.IsNullOrEmpty(newVal))
					{
						// A root-level node takes its generated name from its own children.
						if (node.Parent == null)
							newVal = GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
						else
							newVal = GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
					}
				}
			}
			if( element is C1AutoComplete)
			{
				propName= "ID";
			}
			else if (element is C1AutoCompleteDataItem)
			{
				propName = "Label";
			}
			// The value is set through TypeDescriptor so the property's own setter and its change
			// notifications run; the control's ID or the item's Label is written.
			TypeDescriptor.GetProperties(element)[propName].SetValue(element, newVal);
			RefreshPropertyGrid();
			node.Text = newVal;
		}
		#endregion Methods

		/// <summary>
		///  Overrided Dispose method
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
            // C1AutoCompleteDesignerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 516);
            this.Name = "AutoCompleteDesignerForm";
            this.Text = C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("C1AutoComplete.DesignerForm.Title");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code
	}
}
