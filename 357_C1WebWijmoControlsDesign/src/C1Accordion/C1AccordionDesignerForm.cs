/*
 * Provides the Windows Forms editor that shows a C1Accordion as a two-level tree, the accordion as
 * root and one child node per pane, and edits the accordion's Panes collection through that tree.
 * LoadControl builds the tree, and each node carries a C1NodeInfo that later handlers cast back
 * from node.Tag. The overridden members plug into C1BaseItemEditorForm: SyncUI decides which
 * commands apply to the selected node, CreateNodeInfo, Insert and Delete change the Panes
 * collection, and Copy and Paste pass a pane's layout through one shared memory stream. Paste
 * depends on Copy having run first, because it reads the stream and item info that Copy leaves
 * behind.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Web.Wijmo.Controls.C1Accordion;
using C1.Web.Wijmo.Controls.Design.Localization;

namespace C1.Web.Wijmo.Controls.Design.C1Accordion
{
	/// <summary>
	/// Summary description for AccordionDesignerForm.
	/// </summary>
	public class C1AccordionDesignerForm : C1BaseItemEditorForm
	{
		/// <summary>
		/// Item type for accordion tree items
		/// </summary>
		private enum ItemType
		{
			None = 0,
			Pane = 1,
			AccordionRoot = 2
		}

		#region Control Fileds
		private C1.Web.Wijmo.Controls.C1Accordion.C1Accordion _accordion;
		private C1AccordionDesigner _designer;
		/// <summary>
		/// Single reusable buffer holding the serialized layout of the most recently copied pane;
		/// created on the first copy and overwritten by each later one.
		/// </summary>
		private System.IO.Stream _clipboardData;
		/// <summary>
		/// Item info recorded at copy time and given to the node created on paste.
		/// </summary>
		private C1ItemInfo _clipboardType;
		/// <summary>
		/// CRLF line break placed after each line of the preview HTML.
		/// </summary>
		private const string NEW_LINE = "\r\n";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		/// <summary>
		/// "PANE_PREFIX" is the DefaultNodeText of the pane item info, so a new pane's name comes
		/// from the serializer's unique pane-name generator; any other prefix falls back to the
		/// base naming.
		/// </summary>
		protected override string GetNextItemTextId(string prefix, TreeNodeCollection nodeCollection)
		{
			if (prefix == "PANE_PREFIX")
			{
				return C1AccordionSerializer.GetNextUniqueAccordionPaneName(this._accordion);
			}
			return base.GetNextItemTextId(prefix, nodeCollection);
		}

		#region Get ItemType from TreeNode

		/// <summary>
		/// Starts from Pane, so any object that is not the accordion itself, including one that is
		/// not a pane, is classed as Pane.
		/// </summary>
		private ItemType GetItemType(object item)
		{
			ItemType itemType = ItemType.Pane;
			
			if (item is C1.Web.Wijmo.Controls.C1Accordion.C1Accordion)
			{
				itemType = ItemType.AccordionRoot;
			}
			else if (item is C1AccordionPane)
			{
				itemType = ItemType.Pane;
			}
			return itemType;
		}
		#endregion

		#region Available Control items
		protected override System.Collections.Generic.List<C1ItemInfo> FillAvailableControlItems()
		{
			System.Collections.Generic.List<C1ItemInfo> availableItems = new System.Collections.Generic.List<C1ItemInfo>();

			// The pane entry is the visible, default item type; its DefaultNodeText is the
			// sentinel that GetNextItemTextId recognises.
			C1ItemInfo itemInfo = new C1ItemInfo();
			itemInfo.ItemType = ItemType.Pane;
			itemInfo.EnableChildItems = true;
			itemInfo.ContextMenuStripText = C1Localizer.GetString("Accordion.DesignerForm.ContextMenuPaneItem");
			itemInfo.NodeImage = Properties.Resources.LinkItemIco;
			itemInfo.DefaultNodeText = "PANE_PREFIX";
			itemInfo.Visible = true;
			itemInfo.Default = true;
			availableItems.Add(itemInfo);

			// The root entry is not visible and not default, but GetItemInfo needs it to find info
			// for the accordion node in LoadControl and SyncUI.
			itemInfo = new C1ItemInfo();
			itemInfo.ItemType = ItemType.AccordionRoot;
			itemInfo.EnableChildItems = true;
			itemInfo.ContextMenuStripText = "Accordion";
			itemInfo.NodeImage = Properties.Resources.RootItemIco;
			itemInfo.DefaultNodeText = "Accordion";
			itemInfo.Visible = false;
			itemInfo.Default = false;
			availableItems.Add(itemInfo);
			return availableItems;
		}
		#endregion
		
		#region ** constructor/disposer
		public C1AccordionDesignerForm(C1.Web.Wijmo.Controls.C1Accordion.C1Accordion accordion, C1AccordionDesigner designer)
			: base(accordion)
		{
			// An exception during initialization is shown in a message box and not rethrown, so
			// the form is still constructed.
			try
			{
				this._accordion = accordion;
				this._designer = designer;
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent(); 
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		#endregion

		#region ** event handlers

		private void AccordionDesignerForm_Load(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region Loading & refreshing treeview
		/// <summary>
		/// Wraps the designer's design-time HTML in an XHTML 1.0 Transitional page with an empty
		/// head, one CRLF-terminated line per element, and hands it to the previewer together with
		/// the accordion.
		/// </summary>
		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			try
			{
				string htmlData = this._designer.GetDesignTimeHtml();
				string htmlTemplate = "";
				htmlTemplate += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + C1AccordionDesignerForm.NEW_LINE;

				htmlTemplate += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">" + C1AccordionDesignerForm.NEW_LINE;
				htmlTemplate += "<head>" + C1AccordionDesignerForm.NEW_LINE;

				htmlTemplate += "</head>" + C1AccordionDesignerForm.NEW_LINE;
				htmlTemplate += "<body>" + C1AccordionDesignerForm.NEW_LINE;
				htmlTemplate += htmlData + C1AccordionDesignerForm.NEW_LINE;
				htmlTemplate += "</body>" + C1AccordionDesignerForm.NEW_LINE;
				htmlTemplate += "</html>" + C1AccordionDesignerForm.NEW_LINE;

				previewer.DocumentWrite(htmlTemplate, _accordion);
			}
			catch (Exception ex)
			{
				// The error text reports whether the previewer's Document is null, together with
				// the exception message and stack trace.
				MessageBox.Show("previewer.Document=" + (previewer.Document == null).ToString() + "?" + ex.Message + ",,,," + ex.StackTrace);
            }
		}


		protected override void LoadControl(TreeView mainTreeView)
		{
			// BeginUpdate and EndUpdate hold off repainting while the tree is cleared and rebuilt.
			mainTreeView.BeginUpdate();
			mainTreeView.Nodes.Clear();

			string itemText = "";
			object itemObject = null;
			C1ItemInfo itemInfo = null;


			// Add Root
			TreeNode rootNode = new TreeNode();
			itemInfo = this.GetItemInfo(this.GetItemType(this._accordion));
			// The root node shows the accordion ID, or "Accordion" from the root item info when ID
			// is null.
			itemText = this._accordion.ID == null ? itemInfo.DefaultNodeText : this._accordion.ID.ToString();
			itemObject = new C1NodeInfo(this._accordion, itemInfo, itemText);
			this.SetNodeAttributes(rootNode, itemText, itemObject);

			// Child nodes follow the order of Panes, so tree index and collection index match
			// after a load.
			foreach (C1AccordionPane item in this._accordion.Panes)
			{
				TreeNode itemNode = new TreeNode();
				itemText = item.ID;
				itemInfo = this.GetItemInfo(this.GetItemType(item));
				itemObject = new C1NodeInfo(item, itemInfo, itemText);
				this.SetNodeAttributes(itemNode, itemText, itemObject);
				this.IterateChildNodes(itemNode, item);
				rootNode.Nodes.Add(itemNode);
			}
			mainTreeView.Nodes.Add(rootNode);
			// Selects the root after a rebuild; the tree always has exactly this one top-level
			// node.
			mainTreeView.SelectedNode = mainTreeView.Nodes[0];
			mainTreeView.ExpandAll();
			mainTreeView.EndUpdate();
		}

		/// <summary>
		/// Only clears the node's children; panes get no child nodes in this tree.
		/// </summary>
		private void IterateChildNodes(TreeNode menuItemNode, C1AccordionPane item)
		{
			menuItemNode.Nodes.Clear();
		}

		/// <summary>
		/// Linear search of ItemsInfo returning the first entry whose ItemType matches, or null
		/// when none does.
		/// </summary>
		private C1ItemInfo GetItemInfo(ItemType itemType)
		{
			foreach (C1ItemInfo item in this.ItemsInfo)
			{
				if ((ItemType)item.ItemType == itemType)
					return item;
			}
			return null;
		}

		#endregion

		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
			// Add applies only to the root; Insert, ChangeType, Copy, Cut and Delete only to
			// panes; Paste to both, so a pane can be pasted under the root or beside another pane;
			// Rename to both. Move up and down are always on, left and right always off.
			this.AllowAdd = this.EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AccordionRoot });
			this.AllowInsert = this.EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane});
			this.AllowChangeType = this.EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane});
			this.AllowCopy = this.EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane}); 
			this.AllowPaste = this.EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane,ItemType.AccordionRoot});
			this.AllowCut = this.EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane});
			this.AllowDelete = this.EnableActionByItemType(itemInfo, new ItemType[] { ItemType.Pane});
			this.AllowRename = this.EnableActionByItemType(itemInfo, new ItemType[] { ItemType.AccordionRoot, ItemType.Pane });
			this.AllowMoveUp = this.EnableMoveUp();
			this.AllowMoveDown = this.EnableMoveDown();
			this.AllowMoveLeft = this.EnableMoveLeft(itemInfo, parentItemInfo);
			this.AllowMoveRight = this.EnableMoveRight(itemInfo, previousItemInfo);
			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
		}

		#region Enable/Disable action by item info

		/// <summary>
		/// ORs an equality test against each listed type, so one match enables the action; a null
		/// itemInfo or an empty array gives false.
		/// </summary>
		private bool EnableActionByItemType(C1ItemInfo itemInfo, ItemType[] types)
		{
			bool enable = false;
			if (itemInfo != null)
			{
				foreach (ItemType type in types)
				{
					enable |= itemInfo.ItemType.Equals(type);
				}
			}
			return enable;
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

		#region Clone Actions

		/// <summary>
		/// Example: with the pane item info, DefaultNodeText is "PANE_PREFIX", so the new pane's ID
		/// and node text both come from the serializer's unique pane-name generator.
		/// </summary>
		protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
			C1AccordionPane item = this.CreateNewItem(itemInfo);
			string itemText = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
			item.ID = itemText;
			return new C1NodeInfo(item, itemInfo, itemText) { NodeText = itemText };
		}


		protected override void Insert(object item, object destinationItem, int destinationIndex)
		{
			try
			{
				// Places the pane at destinationIndex in Panes; a failure is reported in a message
				// box and the collection is left as the failed call left it.
				this._accordion.Panes.Insert(destinationIndex, (C1AccordionPane)item);    
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message + "," + ex.StackTrace);
			}
		}

		protected override void Delete(object item)
		{
			this._accordion.Panes.Remove((C1AccordionPane)item); 
		}

		protected override void Copy(object item, C1ItemInfo itemInfo)
		{
			// The stream is created once and kept for the form's lifetime; later copies reuse it.
			if (this._clipboardData == null)
			{
				this._clipboardData = new System.IO.MemoryStream();
			}

			this.Copy(this._clipboardData, item);
			this._clipboardType = itemInfo;
			ClipboardData = true;
		}

		private void Copy(System.IO.Stream buffer, object target)
		{
			C1AccordionSerializer xs = new C1AccordionSerializer(target);
			// Truncating first keeps a shorter layout from leaving bytes of an earlier, longer
			// copy at the end of the buffer.
			buffer.SetLength(0L);
			xs.SaveLayout(buffer);
		}

		protected override void Paste(TreeNode destinationNode)
		{
			this.Paste(this._clipboardData, destinationNode);
		}

		private void Paste(System.IO.Stream buffer, TreeNode destNode)
		{
			// Create New item and deserialize
			C1AccordionPane item = new C1AccordionPane(this._accordion);
			C1AccordionSerializer xs = new C1AccordionSerializer(item);
			// Rewinds the stream, since the write in Copy leaves its position at the end.
			buffer.Seek(0L, System.IO.SeekOrigin.Begin);
			xs.LoadLayout(buffer,C1.Web.Wijmo.Controls.Base.LayoutType.All);


			// The destination object is read before the new pane is added, and it decides where
			// the tree node goes below.
			object destObject = ((C1NodeInfo)destNode.Tag).Element;

			//Make sure to get the unique id before we add new item into the collection.
			item.ID = this.EnsureUniqueAccordionId(item.ID);

			// The pasted pane is always appended to the end of Panes, whichever node was the
			// destination.
			this._accordion.Panes.Add(item);

			// Add to TreeView
			C1NodeInfo itemNodeInfo = new C1NodeInfo(item, this._clipboardType, item.ID);
			TreeNode itemNode = new TreeNode();
			this.SetNodeAttributes(itemNode ,itemNodeInfo.NodeText, itemNodeInfo);

			this.IterateChildNodes(itemNode, item);

			// Pasting onto a pane adds the new node as its sibling under the root; pasting onto
			// the root adds it as a child and expands the root.
			if (destObject is C1AccordionPane)
			{
				destNode.Parent.Nodes.Add(itemNode);
			}
			else
			{
				destNode.Nodes.Add(itemNode);
				destNode.ExpandAll();
			}
		}

		/// <summary>
		/// Example: pasting a copy of a pane whose ID is still in Panes finds the match and returns
		/// a generated name; a null or empty ID also gets a generated name; an ID not in use is
		/// kept.
		/// </summary>
		private string EnsureUniqueAccordionId(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return C1AccordionSerializer.GetNextUniqueAccordionPaneName(this._accordion);
			}
			else
			{
				C1AccordionPaneCollection panes = this._accordion.Panes;
				for (int i = 0; i < panes.Count; i++)
				{
					if (panes[i].ID == id)
					{
						return C1AccordionSerializer.GetNextUniqueAccordionPaneName(this._accordion);
					}
				}
			}
			return id;
		}

		/// <summary>
		/// Creates a pane owned by the accordion; the item info does not change what kind of pane
		/// is built.
		/// </summary>
		private C1AccordionPane CreateNewItem(C1ItemInfo itemInfo)
		{
			// Add to Model
			C1AccordionPane item = new C1AccordionPane(this._accordion);
			ItemType itemType = (ItemType)itemInfo.ItemType;
			return item;
		}

		#endregion ** treeView event and event handlers

		#region Layout file support

		/// <summary>
		/// Layout load and save errors are shown in a message box with the form as owner and are
		/// not rethrown.
		/// </summary>
		protected override void SaveToXML(string fileName)
		{
			try
			{
				this._accordion.SaveLayout(fileName);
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
				this._accordion.LoadLayout(fileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion
		/// <summary>
		/// Handles the label edit completion so that name of
		/// the node can be changed.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		/// <param name="selectedNode">Selected node.</param>
		protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
		{
			// The flag is copied to a local because a property cannot be passed by ref, and then
			// written back.
			bool cancelEdit = e.CancelEdit;
			this.FinishLabelEdit(e.Node, e.Label, ref cancelEdit);
			e.CancelEdit = cancelEdit;
		}

		private void FinishLabelEdit(TreeNode node, string text, ref bool cancelEdit)
		{
			string itemText = "";
			// Nodes other than the accordion or a pane are renamed through their "Text" property.
			string seekName = "Text";

			object itemSelected = ((C1NodeInfo)node.Tag).Element;
			C1ItemInfo itemSelectedInfo = ((C1NodeInfo)node.Tag).ItemInfo;

			if (text != null)
				itemText = text;

			if (itemSelected is C1.Web.Wijmo.Controls.C1Accordion.C1Accordion || itemSelected is C1AccordionPane )
			{
				seekName = "ID";
				// A null label, which is what the tree view gives when the text was not changed,
				// or a blank or whitespace label cancels the edit, so the accordion and panes
				// never get an empty ID.
				if (string.IsNullOrEmpty(itemText == null ? "" : itemText.Trim()))
				{
					cancelEdit = true;
					return;
				}
			}

			// The value is set through the component's property descriptor, looked up by name,
			// rather than by a direct assignment.
			TypeDescriptor.GetProperties(itemSelected)[seekName].SetValue(itemSelected, itemText);

			this.RefreshPropertyGrid();
			node.Text = itemText;
		}

		private Image GetImageFromResource(string imageName)
		{
			//load image from resource
			string strResource = string.Format("C1.Web.UI.Controls.Accordion.Resources.{0}.png", imageName);
			// The resource name is built from imageName plus ".png"; null is returned when no such
			// resource is embedded in the executing assembly.
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(strResource);
			if (stream != null)
				return Image.FromStream(stream);
			else
				return null;
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Sets the form's size, font scaling and localized title and attaches the Load handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Load += new System.EventHandler(this.AccordionDesignerForm_Load);
			// 
			// AccordionDesignerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 516);
			this.Name = "AccordionDesignerForm";
			this.Text = C1Localizer.GetString("Accordion.DesignerForm.Title");
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
