/*
 * Shows the schema's tables in a tree view and lets the user add, rename, delete, reorder, sort,
 * copy, paste and drag them, keeping MainForm.SchemaInfo.Tables and the tree in step. Each table
 * node carries its Table in Tag. Handlers read SelectedNode.Tag and change the Tables collection.
 * They then ask MainForm.SchemaDesigner.RefreshTableNode to update the tree and find the node
 * again with FindTreeNodeByTag, because the node object may have changed. Copy, paste and drag all
 * go through the shared TableClipboard, and a Paste call with a trailing true is used as a test to
 * decide whether paste or drop is allowed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using C1.Data;
using C1.Data.SchemaObjects;
using C1.Data.Design;
using C1.Util.Localization;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Tool window listing the tables of the schema.
	/// </summary>
	public class EntitiesListCtrl : ToolWindowBaseCtrl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Root node 0 receives new simple tables and root node 1 receives new composite tables, so
		/// both roots must exist before the add handlers run.
		/// </summary>
		private System.Windows.Forms.TreeView treeEntities;
		private System.Windows.Forms.ToolBarButton toolBarButtonAdd;
		private System.Windows.Forms.ToolBarButton toolBarButtonRemove;
		private System.Windows.Forms.ContextMenu contextMenuAdd;
		private System.Windows.Forms.MenuItem menuAddTable;
		private System.Windows.Forms.MenuItem menuAddComposite;
		private System.Windows.Forms.MenuItem menuPreviewData;

		public EntitiesListCtrl()
		{
			InitializeComponent();
			// contextMenuAdd goes in the extra array because it is a menu component, not a child
			// control, so it is not reachable through Controls.
			ResourceLocalizer.LocalizeControlTree(this, components, new object[] { contextMenuAdd });

			// Copies of the add items are placed in the inherited menuAdd, so the same commands
			// appear there while contextMenuAdd keeps its originals for the toolbar drop-down.
			menuAdd.MenuItems.Add(menuAddTable.CloneMenu());
			menuAdd.MenuItems.Add(menuAddComposite.CloneMenu());
			//
			// setup schema tree
			//
			ItemsControl = treeEntities;
			MainForm.SchemaDesigner.SetTableTree(treeEntities);

			//
			// images
			if(MainForm.Instance!=null)
				treeEntities.ImageList = MainForm.Instance.tabImages;
			this.Text = Consts.EntitiesCaption;
			// Cut is hidden and disabled because this list supports copy and paste of tables but
			// not cut.
			menuCut.Visible = false;
			menuCut.Enabled = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
						this.contextMenuAdd = new System.Windows.Forms.ContextMenu();
						this.menuAddTable = new System.Windows.Forms.MenuItem();
						this.menuAddComposite = new System.Windows.Forms.MenuItem();
						this.treeEntities = new System.Windows.Forms.TreeView();
						this.toolBarButtonAdd = new System.Windows.Forms.ToolBarButton();
						this.toolBarButtonRemove = new System.Windows.Forms.ToolBarButton();
						this.menuPreviewData = new System.Windows.Forms.MenuItem();
						this.panel1.SuspendLayout();
						this.SuspendLayout();
						// 
						// toolBar1
						// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																																								this.toolBarButtonAdd,
																																								this.toolBarButtonRemove});
						this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarButton_Click);
						// 
						// contextMenu1
						// 
						this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																											this.menuPreviewData});
						// 
						// menuEdit
						// 
						this.menuEdit.Click += new System.EventHandler(this.menuEdit_Click);
						// 
						// contextMenuAdd
						// 
						this.contextMenuAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																									this.menuAddTable,
																																									this.menuAddComposite});
						// 
						// menuAddTable
						// 
						this.menuAddTable.DefaultItem = true;
						this.menuAddTable.Index = 0;
						this.menuAddTable.Text = "Simple Table";
						this.menuAddTable.Click += new System.EventHandler(this.menuAddEntity_Click);
						// 
						// menuAddComposite
						// 
						this.menuAddComposite.Index = 1;
						this.menuAddComposite.Text = "Composite Table";
						this.menuAddComposite.Click += new System.EventHandler(this.menuAddComposite_Click);
						// 
						// treeEntities
						// 
						this.treeEntities.AllowDrop = true;
						this.treeEntities.ContextMenu = this.contextMenu1;
						this.treeEntities.ImageIndex = -1;
						this.treeEntities.LabelEdit = true;
						this.treeEntities.Location = new System.Drawing.Point(32, 56);
						this.treeEntities.Name = "treeEntities";
						this.treeEntities.SelectedImageIndex = -1;
						this.treeEntities.Size = new System.Drawing.Size(136, 144);
						this.treeEntities.TabIndex = 1;
						this.treeEntities.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeEntities_KeyDown);
						this.treeEntities.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeEntities_MouseDown);
						this.treeEntities.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.treeEntities_KeyPress);
						this.treeEntities.DoubleClick += new System.EventHandler(this.treeEntities_DoubleClick);
						this.treeEntities.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeEntities_AfterLabelEdit);
						this.treeEntities.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeEntities_DragEnter);
						this.treeEntities.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeEntities_ItemDrag);
						this.treeEntities.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeEntities_BeforeLabelEdit);
						this.treeEntities.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeEntities_DragDrop);
						// 
						// toolBarButtonAdd
						// 
						this.toolBarButtonAdd.DropDownMenu = this.contextMenuAdd;
						this.toolBarButtonAdd.ImageIndex = 0;
						this.toolBarButtonAdd.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
						this.toolBarButtonAdd.ToolTipText = "Add";
						// 
						// toolBarButtonRemove
						// 
						this.toolBarButtonRemove.ImageIndex = 1;
						this.toolBarButtonRemove.ToolTipText = "Remove";
						// 
						// menuPreviewData
						// 
						this.menuPreviewData.Index = 1;
						this.menuPreviewData.Text = "Preview data";
						this.menuPreviewData.Click += new System.EventHandler(this.menuPreviewData_Click);
						// 
						// EntitiesListCtrl
						// 
						this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																						this.panel1,
																																						this.treeEntities});
						this.Name = "EntitiesListCtrl";
						this.VisibleChanged += new System.EventHandler(this.EntitiesListCtrl_VisibleChanged);
						this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeEntities_KeyDown);
						this.panel1.ResumeLayout(false);
						this.ResumeLayout(false);
		}
		#endregion

		#region event handlers
		private void menuEdit_Click(object sender, System.EventArgs e)
		{
			// Reached from the Edit menu, from Enter in the tree and from double-click; folder
			// nodes and nodes without a Table tag are ignored.
			TreeNode tn = treeEntities.SelectedNode;
			if(tn==null)
				return;

			object o = tn.Tag;
			if(o is Table)
			{
				MainForm.SchemaDesigner.OpenDefaultEditor(o);
			}
		}
		//
		// tool button clicks
		//
		public override void RefreshContextMenuState()
		{
			// call base
			base.RefreshContextMenuState ();

			bool menuState = false;
			TreeNode tn = treeEntities.SelectedNode;
			object o = null;
			if(tn!=null)
			{
				// The node's image index doubles as its kind, so folder and method nodes turn off
				// Edit, Preview, Delete and Rename.
				menuState = ( tn.ImageIndex!=Consts.ImageEntitiesFolderIndex && 	// not folder
					tn.ImageIndex!=Consts.ImageSprocsFolderIndex &&
					tn.ImageIndex!=Consts.ImageMethodsFolderIndex &&
					tn.ImageIndex!=Consts.ImageMethods);
				o =tn.Tag;
			}
			menuEdit.Enabled = menuState;
			menuPreviewData.Enabled = menuState;
			menuDelete.Enabled = menuState;
			menuRename.Enabled = menuState;
			// Copy needs a Table tag, while Paste is enabled only when a test Paste into the
			// schema's Tables reports success.
			menuCopy.Enabled = (o is Table);
			menuPaste.Enabled =	MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo,MainForm.SchemaInfo.Tables, true);

		}
		protected override void RefreshToolButtonStates()
		{
			base.RefreshToolButtonStates ();

			TreeNode tn = treeEntities.SelectedNode;
			object o = null;
			if(tn!=null)
				o = tn.Tag;
			// Pushes the selected node's tag to the description pane, or null when nothing is
			// selected.
			MainForm.Instance.DescriptionCtrl.SelectedObject = o;
		}
		protected override void OnDeleteClick()
		{
			// Only table nodes can be deleted, and nothing happens while the node's label is being
			// edited.
			if(treeEntities.SelectedNode==null || !(treeEntities.SelectedNode.Tag is Table))
				return;
			if(treeEntities.SelectedNode.IsEditing)
				return;
			Table entity =(Table)treeEntities.SelectedNode.Tag;
			// The index is looked up by name before the confirmation and used afterwards for
			// RemoveAt.
			int index = MainForm.SchemaInfo.Tables.IndexOf(entity.Name);

			//
			// check usage is saved queries
			//
			var foundInSaved = C1DataSchemaManager.IsObjectInUse(entity);
			bool okToDelete=true;
			if(foundInSaved)
				okToDelete = MessageBox.Show(String.Format(CultureInfo.CurrentUICulture,Consts.ConfirmTableIsPartOfSavedData,entity.Name),Consts.Warning, MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes;
			else
				okToDelete = MainForm.ConfirmDeleteItem(String.Format(CultureInfo.CurrentUICulture,Consts.ConfirmSchemaItemDelete,Consts.TableBaseName,entity)); 
			if(okToDelete)
			{
				// The table is removed from the schema first, then its node is found by tag rather
				// than taken from the selection, and the button refresh updates the description
				// pane.
				MainForm.SchemaInfo.Tables.RemoveAt(index);
				TreeNode tn = ComCtrlServices.FindTreeNodeByTag(treeEntities,entity);
				if(tn!=null)
					tn.Remove();
				RefreshToolButtonStates();
			}
		}
		protected override void OnRenameClick()
		{
			if(treeEntities.SelectedNode!=null)
				treeEntities.SelectedNode.BeginEdit();
		}
		protected override void OnMoveDown()
		{
			if(treeEntities.SelectedNode==null)
				return;
			if(treeEntities.SelectedNode.Tag==null)
				return;
			// The selected table is swapped with the table of the next sibling node. For example,
			// with Tables [A,B,C] and A selected, indexes 0 and 1 give [B,A,C]. The tree is then
			// rebuilt and A is reselected by tag.
			Table entity1 = (Table)treeEntities.SelectedNode.Tag;
			//
			// get next sibling
			TreeNode tn = treeEntities.SelectedNode.NextNode;
			if(tn==null)
				return;
			Table entity2 = (Table)tn.Tag;
			int index1 = MainForm.SchemaInfo.Tables.IndexOf(entity1);
			int index2 = MainForm.SchemaInfo.Tables.IndexOf(entity2);
			// Equal indexes mean there is nothing to swap.
			if(index2!=index1)
			{
				MainForm.SchemaInfo.Tables.Swap(index1,index2);
				MainForm.SchemaDesigner.RefreshTableNode(null);
				TreeNode tn2 = ComCtrlServices.FindTreeNodeByTag(treeEntities,entity1);
				if(tn2!=null)
					treeEntities.SelectedNode = tn2;
			}
		}
		protected override void OnMoveUp()
		{
			if(treeEntities.SelectedNode==null)
				return;
			if(treeEntities.SelectedNode.Tag==null)
				return;
			// Mirrors OnMoveDown with the previous sibling. For example, with [A,B,C] and C
			// selected, Swap(2,1) gives [A,C,B].
			Table entity1 = (Table)treeEntities.SelectedNode.Tag;
			//
			// get prev sibling
			TreeNode tn = treeEntities.SelectedNode.PrevNode;
			if(tn==null)
				return;
			Table entity2 = (Table)tn.Tag;
			int index1 = MainForm.SchemaInfo.Tables.IndexOf(entity1);
			int index2 = MainForm.SchemaInfo.Tables.IndexOf(entity2);
			if(index2!=index1)
			{
				MainForm.SchemaInfo.Tables.Swap(index1,index2);
				MainForm.SchemaDesigner.RefreshTableNode(null);
				TreeNode tn2 = ComCtrlServices.FindTreeNodeByTag(treeEntities,entity1);
				if(tn2!=null)
					treeEntities.SelectedNode = tn2;
			}
		}
		protected override void OnSortClick()
		{
			// Redrawing is suspended while the collection is reordered and the tree rebuilt.
			treeEntities.BeginUpdate();
			//o(n^2)
			for(int i=0;i<MainForm.SchemaInfo.Tables.Count;i++)
			{
				// This is a selection sort on Name using culture-sensitive CompareTo. For example,
				// [C,A,B] becomes [A,C,B] at i=0 and [A,B,C] at i=1, and nothing changes at i=2.
				Table minEntity = MainForm.SchemaInfo.Tables[i];
				var minIndex = i;
				for(var j=i;j<MainForm.SchemaInfo.Tables.Count;j++)
				{
					if(MainForm.SchemaInfo.Tables[j].Name.CompareTo(minEntity.Name)<0)
					{
						minEntity =MainForm.SchemaInfo.Tables[j];
						minIndex = j;
					}
				}
				if(i!=minIndex)
					MainForm.SchemaInfo.Tables.Swap(i,minIndex);
			}
			MainForm.SchemaDesigner.RefreshTableNode(null);
			treeEntities.EndUpdate();
		}
		//
		// add menu clicks
		//
		void menuAddEntity_Click(object sender, System.EventArgs e)
		{
			//
			// check unique name
			string newName = Schema.GetUniqueName(MainForm.SchemaInfo.Tables,Consts.TableBaseName+"_", Consts.TableBaseName);
			// A new DbTable is created with the name from GetUniqueName, so it starts without a
			// clash. Because it is a fresh object, the tag search normally finds no node and one
			// is added under root 0.
			Table entity = new DbTable(MainForm.SchemaInfo, (C1DataRow)null);
			entity.Name = newName;
			//
			// update tree
			TreeNode tn = ComCtrlServices.FindTreeNodeByTag(treeEntities,entity);
			if(tn==null)
			{
				tn =treeEntities.Nodes[0].Nodes.Add(newName);
				tn.Tag = entity;	
				tn.ImageIndex = Consts.ImageTable;
				tn.SelectedImageIndex = tn.ImageIndex;
			}
			treeEntities.Nodes[0].Expand();
			treeEntities.SelectedNode = tn;
			// After the node is added and selected, the designer refreshes it, and BeginEdit lets
			// the user type a real name at once.
			MainForm.SchemaDesigner.RefreshTableNode(entity);
			tn.BeginEdit();
		}
		private void menuAddComposite_Click(object sender, System.EventArgs e)
		{
			//
			// check unique name
			string newName = Schema.GetUniqueName(MainForm.SchemaInfo.Tables,Consts.CompositeTableBaseName+"_", Consts.CompositeTableBaseName);
			// Same as adding a simple table, but builds a CompositeTable and places it under root
			// 1 with the composite image.
			Table entity = new CompositeTable(MainForm.SchemaInfo, (C1DataRow)null);
			entity.Name = newName;
			//
			// update tree
			TreeNode tn = ComCtrlServices.FindTreeNodeByTag(treeEntities,entity);
			if(tn==null)
			{
				tn =treeEntities.Nodes[1].Nodes.Add(newName);
				tn.Tag = entity;	
				tn.ImageIndex = Consts.ImageComposite;
				tn.SelectedImageIndex = tn.ImageIndex;
			}
			treeEntities.Nodes[1].Expand();
			treeEntities.SelectedNode = tn;
			MainForm.SchemaDesigner.RefreshTableNode(entity);
			tn.BeginEdit();
		}

		//
		// Tree View events
		//
		private void treeEntities_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// note: called if changed only
			if(e.Label==null)
			{
				// A null label means the text was not changed, so the edit is cancelled with no
				// checks.
				e.CancelEdit = true;
				return; // nothing changed
			}
			if(e.Label.Length==0)
			{
				// An empty name is rejected and the old label is kept.
				MessageBox.Show(Consts.GetNameCannotBeEmpty(SchemaMessages.Query),Consts.Warning,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				e.CancelEdit=true;
				return;
			}
			// check if duplicated
			if(e.Node.Tag is Table)
			{
				// Names are compared case-insensitively with the invariant culture against every
				// other table. Renaming to "orders" fails when "Orders" exists, but changing the
				// case of the node's own name passes because its own table is skipped.
				for(int i=0;i<MainForm.SchemaInfo.Tables.Count;i++)
					if(String.Compare(e.Label,MainForm.SchemaInfo.Tables[i].Name,true, CultureInfo.InvariantCulture)==0 &&
						MainForm.SchemaInfo.Tables[i]!=e.Node.Tag )
					{
						MessageBox.Show(String.Format(CultureInfo.CurrentUICulture,Consts.ErrDuplicatedItemInSchemaSameName,Consts.GetSchemaItemCaption(e.Node.Tag),e.Node.Tag),Consts.Warning,MessageBoxButtons.OK,MessageBoxIcon.Warning);
						e.CancelEdit=true;
						return;
					}
				((Table)e.Node.Tag).Name = e.Label;
				MainForm.Instance.UpdateCaption();
			}
		}
		private void treeEntities_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Only the table and stored-procedure folder nodes are protected from renaming.
			if(e.Node.ImageIndex==Consts.ImageEntitiesFolderIndex || e.Node.ImageIndex==Consts.ImageSprocsFolderIndex)
				e.CancelEdit = true;
		}
		private void treeEntities_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter (character 13) opens the editor, the same as a double-click.
			if(e.KeyChar == 13) //enter
				menuEdit_Click(null,null);
		}

		private void treeEntities_DoubleClick(object sender, System.EventArgs e)
		{
			menuEdit_Click(null,null);
		}
		//
		// toolbar button clicks
		//
		private void toolBarButton_Click(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Clicking the Add button itself, rather than its drop-down, adds a simple table.
			if(e.Button==toolBarButtonAdd)
				menuAddEntity_Click(null,null);
			if(e.Button==toolBarButtonRemove)
				OnDeleteClick();
		}

		protected override void OnCopyClick()
		{
			if(treeEntities.SelectedNode!=null && treeEntities.SelectedNode.Tag!=null)
			{
				// CopyEntities takes a list, so the single selected tag is wrapped in one.
				ArrayList o= new ArrayList();
				o.Add(treeEntities.SelectedNode.Tag);
				MainForm.SchemaDesigner.TableClipboard().CopyEntities(o);
			}
		}

		protected override void OnPasteClick()
		{
			MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo,MainForm.SchemaInfo.Tables);
		}

		private void treeEntities_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			if(treeEntities.SelectedNode!=null)
			{
				if(treeEntities.SelectedNode.Tag==null)
					return;
				ArrayList o= new ArrayList();
				o.Add(treeEntities.SelectedNode.Tag);
				MainForm.SchemaDesigner.TableClipboard().CopyEntities(o);
				// The tag is placed on TableClipboard before the drag starts, so DragEnter and
				// DragDrop read the clipboard rather than the drag data.
				treeEntities.DoDragDrop(treeEntities.SelectedNode.Tag, DragDropEffects.Copy);
			}
		}

		private void treeEntities_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The drop point is converted from screen to this control's client coordinates before
			// pasting there.
			Point ptCtl= this.PointToClient(new Point(e.X, e.Y));
			MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo,MainForm.SchemaInfo.Tables,ptCtl.X,ptCtl.Y);
		}

		private void treeEntities_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A dragged table is refused, so a table cannot be dropped back onto the table list.
			// An empty clipboard stores no type.
			Type storedType = MainForm.SchemaDesigner.TableClipboard().StoredDataType;
			if(storedType != null && storedType.IsSubclassOf(typeof(Table)))
				e.Effect = DragDropEffects.None;
			else
			{
				// Any other clipboard content is accepted only if a test Paste at the drag
				// position succeeds.
				if(	MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo,MainForm.SchemaInfo.Tables,e.X,e.Y,true))
					e.Effect = DragDropEffects.Copy;
				else
					e.Effect = DragDropEffects.None;
			}
		}

		private void EntitiesListCtrl_VisibleChanged(object sender, System.EventArgs e)
		{
			// Keeps the main form's tables button pressed exactly while this window is visible.
			MainForm.Instance.tablesButton.Pushed = this.Visible;
		}

		private void treeEntities_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Also attached to the control itself. F2 renames and Delete removes, but only for
			// table nodes.
			if(e.KeyCode==Keys.F2)
			{
				if(treeEntities.SelectedNode!=null && treeEntities.SelectedNode.Tag is Table)
				{
					treeEntities.SelectedNode.BeginEdit();
				}
			}
			if(e.KeyCode==Keys.Delete)
			{
				if(treeEntities.SelectedNode!=null && treeEntities.SelectedNode.Tag is Table)
				{
					OnDeleteClick();
				}
			}
		}

		private void treeEntities_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Any mouse button selects the node under the cursor, so a right-click acts on that
			// node when contextMenu1 opens.
			TreeNode tn = treeEntities.GetNodeAt(e.X,e.Y);
			if(tn!=null)
				treeEntities.SelectedNode = tn;
		}

		private void menuPreviewData_Click(object sender, System.EventArgs e)
		{
			TreeNode tn = treeEntities.SelectedNode;
			if(tn==null)
				return;

			object o = tn.Tag;
			// Preview opens the table's editor in Both mode, unlike Edit, which opens the default
			// editor.
			if(o is Table)
				MainForm.SchemaDesigner.OpenEditorFor(o, EditorModeKind.Both);
		}
		#endregion
	}
}
