/*
 * Shows database tables in a tree inside a tool window and hands the tree to the schema designer.
 * Dragging or copying a node puts a table on the designer's table clipboard. The toolbar opens the
 * connect action, Sort reorders the root nodes by text, and a mouse press selects the node under
 * the cursor so later menu commands act on that node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util;
using System.Collections;
using System.Data;

namespace C1.Data.Designer.Gui
{
	public class TablesListCtrl : ToolWindowBaseCtrl
	{
		private TreeView treeTables;
		private ToolBarButton tablesButton;
		private ToolBarButton connectButton;
		private Container components = null;

		public TablesListCtrl() : base()
		{
			this.InitializeComponent();
			C1.Util.Localization.ResourceLocalizer.LocalizeControl( this, components );
			ItemsControl = treeTables;
			// The tree gets the main form's images only when a main form exists.
			if( MainForm.Instance != null ) 
			{
				treeTables.ImageList = MainForm.Instance.tabImages;
			}
			MainForm.SchemaDesigner.SetDataSetTablesTree( treeTables );
			Text = Consts.strDatabaseTables;
			menuDependencies.Visible = false;
			menuItem3.Visible = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.tablesButton = new ToolBarButton();
			this.treeTables = new TreeView();
			this.connectButton = new ToolBarButton();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new ToolBarButton[] {
																   this.connectButton});
			this.toolBar1.ButtonClick += new ToolBarButtonClickEventHandler(this.HandleToolBarButtonClick);
			// 
			// menuEdit
			// 
			this.menuEdit.Visible = false;
			// 
			// menuCut
			// 
			this.menuCut.Visible = false;
			// 
			// menuPaste
			// 
			this.menuPaste.Visible = false;
			// 
			// menuDelete
			// 
			this.menuDelete.Visible = false;
			// 
			// menuSep1
			// 
			this.menuSep1.Visible = false;
			// 
			// menuAdd
			// 
			this.menuAdd.Visible = false;
			// 
			// menuRename
			// 
			this.menuRename.Visible = false;
			this.moveUpButton.Enabled = false;
			this.moveDownButton.Enabled = false;
			// 
			// toolBarButton1
			// 
			this.tablesButton.ImageIndex = 25;
			// 
			// treeTables
			// 
			this.treeTables.ContextMenu = this.contextMenu1;
			this.treeTables.ImageIndex = -1;
			this.treeTables.Location = new Point(32, 56);
			this.treeTables.Name = "treeTables";
			this.treeTables.SelectedImageIndex = -1;
			this.treeTables.Size = new Size(152, 168);
			this.treeTables.TabIndex = 1;
			this.treeTables.MouseDown += new MouseEventHandler(this.HandleTreeMouseDown);
			this.treeTables.ItemDrag += new ItemDragEventHandler(this.HandleTreeItemDrag);
			// 
			// toolBarButton2
			// 
			this.connectButton.ImageIndex = 28;
			this.connectButton.ToolTipText = "Connect to database";
			// 
			// TablesListCtrl
			// 
			this.Controls.AddRange(new Control[] {
													 this.panel1,
													 this.treeTables});
			this.Name = "TablesListCtrl";
			this.Load += new EventHandler(this.HandleLoad);
			this.VisibleChanged += new EventHandler(this.HandleVisibleChanged);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	
		private void HandleTreeItemDrag( object sender, ItemDragEventArgs e )
		{
			if( treeTables.SelectedNode != null )
			{
				ArrayList lt = new ArrayList();
				if( treeTables.SelectedNode.Tag is DataTable ) 
				{
					lt.Add( treeTables.SelectedNode.Tag );
				}
				else
				{
					// A node whose Tag is not a DataTable is taken as a child of a table node, so
					// its parent's table is copied.
					lt.Add( treeTables.SelectedNode.Parent.Tag );
				}
				MainForm.SchemaDesigner.TableClipboard().CopyDataTables( lt );
				// The clipboard holds the table, while the drag data is the node's own Tag.
				treeTables.DoDragDrop( treeTables.SelectedNode.Tag, DragDropEffects.Copy );
			}
		}

		private void HandleVisibleChanged( object sender, EventArgs e )
		{
			MainForm.Instance.dbTablesButton.Pushed = Visible;
		}

		private void HandleToolBarButtonClick( object sender, ToolBarButtonClickEventArgs e )
		{
			// The handler does not check e.Button, so any toolbar click runs the connect action.
			MainForm.Instance.OnConnectClick( null, null );
		}

		protected override void OnCopyClick()
		{
			if( treeTables.SelectedNode != null )
			{
				ArrayList lt = new ArrayList();
				if( treeTables.SelectedNode.Tag is DataTable ) 
				{
					lt.Add( treeTables.SelectedNode.Tag );
				}
				else
				{
					lt.Add( treeTables.SelectedNode.Parent.Tag );
				}
				MainForm.SchemaDesigner.TableClipboard().CopyDataTables( lt );
			}
		}

		public override void RefreshContextMenuState()
		{
			base.RefreshContextMenuState();
			menuCopy.Enabled = ( treeTables.SelectedNode != null );
		}

		private void HandleLoad( object sender, EventArgs e )
		{
			moveUpButton.Visible = false;
			moveDownButton.Visible = false;
		}

		/// <summary>
		/// Selection sort of the root nodes by culture-sensitive Text comparison, and children move
		/// with their parents. For B, A, C the first pass finds A at index 1 and swaps it to index
		/// 0, giving A, B, C.
		/// </summary>
		protected override void OnSortClick()
		{
			treeTables.BeginUpdate();
			for( int i = 0; i < treeTables.Nodes.Count; ++i )
			{
				TreeNode min = treeTables.Nodes[ i ];
				int mini = i;
				for( int j = i; j < treeTables.Nodes.Count; ++j )
				{
					TreeNode node = treeTables.Nodes[ j ];
					if( node.Text.CompareTo( min.Text ) < 0 )
					{
						min = treeTables.Nodes[ j ];
						mini = j;
					}
				}
				if( i != mini )
				{
					TreeNode node = treeTables.Nodes[ i ];
					treeTables.Nodes[ i ] = min;
					treeTables.Nodes[ mini ] = node;
				}
			}
			treeTables.EndUpdate();
		}

		private void HandleTreeMouseDown( object sender, MouseEventArgs e )
		{
			TreeNode sel = treeTables.GetNodeAt( e.X, e.Y );
			if( sel != null ) 
			{
				treeTables.SelectedNode = sel;
			}
		}
	}
}
