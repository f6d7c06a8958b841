/*
 * A tool window that lists the schema's relations as a flat tree and lets the user add, rename,
 * delete, copy, paste, reorder and sort them. Each node's Tag holds its Relation, and most
 * handlers read the selected node's Tag and then change MainForm.SchemaInfo.Relations. Toolbar
 * buttons, keys, double-click and the context menu all route into the same handlers. Moving and
 * sorting reorder the collection, call SchemaDesigner.RefreshRelationNodes, and then find the
 * moved relation's node again by its Tag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using C1.Util.Localization;

using C1.Data.SchemaObjects;
using C1.Data.Design;

namespace C1.Data.Designer.Gui
{
	public class RelationshipsListCtrl : ToolWindowBaseCtrl
	{
		private ToolBarButton tbAdd;
		private ToolBarButton tbRemove;
		private TreeView listRelationships;
		private IContainer components;

		public RelationshipsListCtrl()
		{
			InitializeComponent();
			ResourceLocalizer.LocalizeControl( this, components );
		
			ItemsControl = listRelationships;
			if( MainForm.Instance != null )
				listRelationships.ImageList = MainForm.Instance.tabImages;
			// The same tree is given to the schema designer, whose RefreshRelationNodes is used
			// below to rebuild the nodes after reordering.
			MainForm.SchemaDesigner.SetRelationTree (listRelationships);
			Text = Consts.RelationshipsList;

			// Cut is hidden and disabled, so only copy and paste are offered for relations.
			menuCut.Visible = false;
			menuCut.Enabled = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbAdd = new System.Windows.Forms.ToolBarButton();
			this.tbRemove = new System.Windows.Forms.ToolBarButton();
			this.listRelationships = new System.Windows.Forms.TreeView();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						 this.tbAdd,
																						 this.tbRemove});
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// menuEdit
			// 
			this.menuEdit.Click += new System.EventHandler(this.Edit_Click);
			// 
			// menuDelete
			// 
			this.menuDelete.Shortcut = System.Windows.Forms.Shortcut.None;
			// 
			// menuAdd
			// 
			this.menuAdd.Click += new System.EventHandler(this.Add_Click);
			// 
			// menuRename
			// 
			this.menuRename.Click += new System.EventHandler(this.OnRenameMenuItemClick);
			// 
			// m_btnMoveDown
			// 
			this.moveDownButton.Enabled = false;
			// 
			// m_btnMoveUp
			// 
			this.moveUpButton.Enabled = false;
			// 
			// tbAdd
			// 
			this.tbAdd.ImageIndex = 13;
			this.tbAdd.ToolTipText = "Add";
			// 
			// tbRemove
			// 
			this.tbRemove.ImageIndex = 1;
			this.tbRemove.ToolTipText = "Remove";
			// 
			// listRelationships
			// 
			this.listRelationships.ContextMenu = this.contextMenu1;
			this.listRelationships.ImageIndex = -1;
			this.listRelationships.LabelEdit = true;
			this.listRelationships.Location = new System.Drawing.Point(24, 56);
			this.listRelationships.Name = "listRelationships";
			this.listRelationships.SelectedImageIndex = -1;
			this.listRelationships.ShowLines = false;
			this.listRelationships.ShowPlusMinus = false;
			this.listRelationships.ShowRootLines = false;
			this.listRelationships.Size = new System.Drawing.Size(152, 160);
			this.listRelationships.TabIndex = 1;
			this.listRelationships.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listRelationships_KeyDown);
			this.listRelationships.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listRelationships_MouseDown);
			this.listRelationships.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listRelationships_KeyPress);
			this.listRelationships.DoubleClick += new System.EventHandler(this.listRelationships_DoubleClick);
			this.listRelationships.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.listRelationships_AfterLabelEdit);
			// 
			// RelationshipsListCtrl
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.listRelationships);
			this.Name = "RelationshipsListCtrl";
			this.VisibleChanged += new System.EventHandler(this.RelationshipsListCtrl_VisibilityChanged);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Double-click and Enter also call this and pass null for both arguments, so it must not
		/// use sender or e.
		/// </summary>
		private void Edit_Click(object sender, EventArgs e)
		{
			if( listRelationships.SelectedNode != null )
				MainForm.SchemaDesigner.OpenDefaultEditor(listRelationships.SelectedNode.Tag);
		}

		private void Add_Click(object sender, EventArgs e)
		{
			SimpleRelation rel = new SimpleRelation( MainForm.SchemaInfo );
			// The name comes from Schema.GetUniqueName over the existing relations, built from
			// Consts.RelationText.
			rel.Name = C1.Data.SchemaObjects.Schema.GetUniqueName( MainForm.SchemaInfo.Relations, Consts.RelationText + "_", Consts.RelationText );
			// If a node already carries this relation, it is reused rather than added a second
			// time.
			TreeNode node = C1.Data.Design.ComCtrlServices.FindTreeNodeByTag( listRelationships, rel );
			if (node == null)
			{
				node = listRelationships.Nodes.Add(rel.Name);
				node.ImageIndex = Consts.ImageIndexRelation;
				node.SelectedImageIndex = node.ImageIndex;
				node.Tag = rel;
			}

			listRelationships.SelectedNode = node;
			// Starts an in-place rename right away, and listRelationships_AfterLabelEdit checks
			// the new name.
			node.BeginEdit();
		}

		protected override void OnDeleteClick()
		{
			TreeNode node = listRelationships.SelectedNode;
			if (node == null)
				return;
			// Nothing is deleted while a label edit is open.
			if (node.IsEditing)
				return;
			Relation rel = (Relation)listRelationships.SelectedNode.Tag;

			// A relation that is in use gets a warning naming it, and any other relation gets the
			// general delete confirmation.
			bool askQuestion = C1DataSchemaManager.IsObjectInUse( rel );
			bool result = true;
			if( askQuestion )
				result = MessageBox.Show( string.Format(CultureInfo.CurrentUICulture, Consts.WarningDeletingRelationShip, rel.Name), Consts.AskRemoveRelationshipTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			else
				result = MainForm.ConfirmDeleteItem( string.Format(CultureInfo.CurrentUICulture, Consts.AskRemoveRelation, Consts.RelationText, rel) );

			if( result )
			{
				// The collection entry is found by name, and the tree node is then found
				// separately by its Tag.
				int i = MainForm.SchemaInfo.Relations.IndexOf(rel.Name);
				MainForm.SchemaInfo.Relations.RemoveAt(i);
				TreeNode tn = C1.Data.Design.ComCtrlServices.FindTreeNodeByTag( listRelationships, rel );
				if( tn != null )
					tn.Remove();
				// Refreshes the description pane, which shows nothing once no node is selected.
				RefreshToolButtonStates();
			}
		}


		public override void RefreshContextMenuState()
		{
			base.RefreshContextMenuState();

			bool enable = false;
			TreeNode node = listRelationships.SelectedNode;
			if( node != null )
				enable = true;
			// Edit, delete, rename and copy all need a selected node.
			menuEdit.Enabled = enable;
			menuDelete.Enabled = enable;
			menuRename.Enabled = enable;
			menuCopy.Enabled = enable;
			menuPaste.Enabled = MainForm.SchemaDesigner.TableClipboard().Paste( MainForm.SchemaInfo, MainForm.SchemaInfo.Relations, true );
		}


		protected override void RefreshToolButtonStates()
		{
			base.RefreshToolButtonStates();

			TreeNode node = listRelationships.SelectedNode;
			object prop = null;
			if( node != null )
				prop = node.Tag;
			// The description pane shows the selected relation, or null when nothing is selected.
			MainForm.Instance.DescriptionCtrl.SelectedObject = prop;
		}


		protected override void OnRenameClick()
		{
			if (listRelationships.SelectedNode != null)
				listRelationships.SelectedNode.BeginEdit();
		}


		protected override void OnCopyClick()
		{
			if (listRelationships.SelectedNode != null && listRelationships.SelectedNode.Tag != null)
			{
				ArrayList list = new ArrayList();
				list.Add(listRelationships.SelectedNode.Tag);

				MainForm.SchemaDesigner.TableClipboard().CopyRelationships(list);
			}
		}

		protected override void OnPasteClick()
		{
			MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, MainForm.SchemaInfo.Relations);
		}

		private void listRelationships_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// A null label means the user left the edit without changing the text.
			if( e.Label == null )
			{
				e.CancelEdit = true;
				return;
			}

			if( e.Label.Length == 0 )
			{
				MessageBox.Show( Consts.ObjectName( SchemaMessages.EmptyName ), Consts.AskRemoveRelationshipTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.CancelEdit = true;
				return;
			}

			// The check ignores case and skips the node's own relation, so renaming "Orders" to
			// "ORDERS" on the same relation passes, while doing so on another relation is refused.
			for( int i=0 ; i < MainForm.SchemaInfo.Relations.Count ; i++ )
			{
				if( string.Compare( e.Label, MainForm.SchemaInfo.Relations[ i ].Name, true, CultureInfo.InvariantCulture ) == 0 &&
					MainForm.SchemaInfo.Relations[ i ] != e.Node.Tag )
				{
					MessageBox.Show( string.Format(CultureInfo.CurrentUICulture, Consts.XWithThisNameAlreadyExist, Consts.ObjectName( e.Node.Tag ), e.Node.Tag ), Consts.AskRemoveRelationshipTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					e.CancelEdit = true;
					return;
				}
			}

			Relation rel = (Relation)e.Node.Tag;
			rel.Name = e.Label;
			// After the rename, the main form's caption is updated.
			MainForm.Instance.UpdateCaption();
		}

		private void listRelationships_DoubleClick(object sender, EventArgs e)
		{
			Edit_Click( null, null );
		}

		private void listRelationships_KeyPress(object sender, KeyPressEventArgs e)
		{
			// 0x0d is the carriage return that the Enter key sends.
			if( e.KeyChar == 0x0d)
				Edit_Click( null, null );
		}

		private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if( e.Button == tbAdd )
				Add_Click( null, null );
			if( e.Button == tbRemove )
				OnDeleteClick();
		}

		private void RelationshipsListCtrl_VisibilityChanged(object sender, EventArgs e)
		{
			// Keeps the main form's relations toolbar button pressed exactly while this window is
			// visible.
			MainForm.Instance.relationsButton.Pushed = Visible;
		}

		private void listRelationships_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// F2 renames and Delete removes, but only when the selected node's Tag is a Relation.
			if( e.KeyCode == Keys.F2 && listRelationships.SelectedNode != null && listRelationships.SelectedNode.Tag is C1.Data.SchemaObjects.Relation )
				listRelationships.SelectedNode.BeginEdit();
			if( e.KeyCode == Keys.Delete && listRelationships.SelectedNode != null && listRelationships.SelectedNode.Tag is C1.Data.SchemaObjects.Relation )
				OnDeleteClick();
		}

		protected override void OnMoveDown()
		{
			if( listRelationships.SelectedNode == null )
				return;
			if( listRelationships.SelectedNode.Tag == null )
				return;
			Relation rel = (Relation)listRelationships.SelectedNode.Tag;

			TreeNode node = listRelationships.SelectedNode.NextNode;
			if( node == null )
				return;
			Relation rel_2 = (Relation)node.Tag;

			// The two relations are swapped by their collection positions. For example, with
			// [A,B,C] and B selected, ind is 1, ind_2 is 2 and the result is [A,C,B].
			int ind = MainForm.SchemaInfo.Relations.IndexOf( rel );
			int ind_2 = MainForm.SchemaInfo.Relations.IndexOf( rel_2 );

			if( ind_2 != ind )
			{
				MainForm.SchemaInfo.Relations.Exchange( ind, ind_2 );
				// Rebuilding the nodes replaces them, so the moved relation is reselected by its
				// Tag.
				MainForm.SchemaDesigner.RefreshRelationNodes();

				TreeNode tr = C1.Data.Design.ComCtrlServices.FindTreeNodeByTag( listRelationships, rel );
				if( tr != null )
					listRelationships.SelectedNode = tr;
			}
		}

		protected override void OnMoveUp()
		{
			if( listRelationships.SelectedNode == null )
				return;
			if( listRelationships.SelectedNode.Tag == null )
				return;
			Relation rel = (Relation)listRelationships.SelectedNode.Tag;

			// This mirrors OnMoveDown but uses the previous node, so with [A,B,C] and B selected
			// the result is [B,A,C].
			TreeNode node = listRelationships.SelectedNode.PrevNode;
			if( node == null )
				return;
			Relation rel_2 = (Relation)node.Tag;

			int ind = MainForm.SchemaInfo.Relations.IndexOf( rel );
			int ind_2 = MainForm.SchemaInfo.Relations.IndexOf( rel_2 );

			if( ind_2 != ind )
			{
				MainForm.SchemaInfo.Relations.Exchange( ind, ind_2 );
				MainForm.SchemaDesigner.RefreshRelationNodes();

				TreeNode tr = C1.Data.Design.ComCtrlServices.FindTreeNodeByTag( listRelationships, rel );
				if( tr != null )
					listRelationships.SelectedNode = tr;

			}
		}

		protected override void OnSortClick()
		{
			// BeginUpdate and EndUpdate hold off redrawing while the collection is reordered and
			// the nodes are rebuilt.
			listRelationships.BeginUpdate();

			// A selection sort by Name using string.CompareTo, which compares by the current
			// culture. For example, [C,A,B] becomes [A,C,B] at i=0 and [A,B,C] at i=1.
			for( int i=0 ; i < MainForm.SchemaInfo.Relations.Count ; i++ )
			{
				Relation o = MainForm.SchemaInfo.Relations[i];

				int ns = i;
				for( int ii=i ; ii < MainForm.SchemaInfo.Relations.Count ; ii++ )
				{
					if( MainForm.SchemaInfo.Relations[ii].Name.CompareTo( o.Name ) < 0 )
					{
						o = MainForm.SchemaInfo.Relations[ii];
						ns = ii;
					}
				}
				// A swap happens only when a smaller name was found further down the list.
				if( i != ns )
					MainForm.SchemaInfo.Relations.Exchange( i, ns );
			}

			MainForm.SchemaDesigner.RefreshRelationNodes();

			listRelationships.EndUpdate();
		}

		private void listRelationships_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right-click selects the node under the cursor, so the context menu acts on that
			// node.
			if (e.Button != MouseButtons.Right)
				return;
			TreeNode node = listRelationships.GetNodeAt(e.X, e.Y);
			if (node != null)
				listRelationships.SelectedNode = node;
		}
	}
}
