/*
 * Shows the schema's connections as a flat list in a TreeView, where each node's Tag holds its
 * Connection object, and lets the user add, rename, delete, copy, paste, reorder and sort them.
 * Adding builds a provider-specific connection, gives it a unique name, selects its node and opens
 * a label edit, and lstConnections_AfterLabelEdit then validates and commits the name. Delete,
 * move and sort work on MainForm.SchemaInfo.Connections first. Move and sort then rebuild the tree
 * through SchemaDesigner.RefreshConnectionNodes, so the tree's order and the collection's order
 * are expected to stay the same. The selected node's Tag is also what the description panel and
 * the default editor receive.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using C1.Data.SchemaObjects;
using C1.Data.Design;

namespace C1.Data.Designer.Gui
{
    /// <summary>
    /// Connection list editor control.
    /// </summary>
    public class ConnectionsListCtrl : ToolWindowBaseCtrl
    {

        /// <summary>
        /// Used as a flat list: lines, plus/minus and root lines are off, and each node's Tag is a
        /// Connection. When a main form exists, it is handed to SchemaDesigner, which can rebuild
        /// its nodes.
        /// </summary>
        private TreeView listbConnections;
        /// <summary>
        /// Drop-down of btnAdd. Its items are the originals; the constructor adds clones of them to
        /// the inherited menuAdd.
        /// </summary>
        private ContextMenu contextMenuAdd;
        private MenuItem menuSql;
        private MenuItem menuSqlCe;
        private MenuItem menuOracle;
        private MenuItem menuOleDb;
        private MenuItem menuMSOracle;
        private MenuItem menuCustom;
        /// <summary>
        /// A drop-down button: its arrow opens contextMenuAdd, while a click on the button itself
        /// adds an OleDb connection through btnAdd_Click.
        /// </summary>
        private ToolBarButton btnAdd;
        private ToolBarButton btnRemove;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConnectionsListCtrl()
        {
            InitializeComponent();

            C1.Util.Localization.ResourceLocalizer.LocalizeControl(this, components);

            this.ItemsControl = listbConnections;
            // Without a main form instance, the tree is neither registered with the schema
            // designer nor given the tab image list.
            if (MainForm.Instance != null)
            {
                MainForm.SchemaDesigner.SetConnectionTree(listbConnections);
                listbConnections.ImageList = MainForm.Instance.tabImages;
            }
            
            this.Text = Consts.Connections;

            // Connections support copy and paste but not cut, so the inherited Cut item is hidden
            // and disabled.
            this.menuCut.Visible = false;
            this.menuCut.Enabled = false;

            // These captions replace the designer texts and run before the cloning below, so the
            // clones in menuAdd also carry these provider names.
            menuMSOracle.Text = C1.Data.Messages.MicrosoftOracleProviderName;
            menuOleDb.Text = C1.Data.Messages.OleDbProviderName;
            menuOracle.Text = C1.Data.Messages.OracleProviderName;
            menuSql.Text = C1.Data.Messages.SqlServerProviderName;
            menuSqlCe.Text = C1.Data.Messages.SqlServerCeProviderName;
            menuCustom.Text = C1.Data.Messages.CustomProviderName;

            // A MenuItem can belong to only one menu, so menuAdd gets clones. CloneMenu copies the
            // Click handlers, so each clone runs the same AddConnection path as its original. The
            // order here differs from contextMenuAdd, where Custom comes first.
            menuAdd.MenuItems.Add(menuMSOracle.CloneMenu());
            menuAdd.MenuItems.Add(menuOleDb.CloneMenu());
            menuAdd.MenuItems.Add(menuOracle.CloneMenu());
            menuAdd.MenuItems.Add(menuSql.CloneMenu());
            menuAdd.MenuItems.Add(menuSqlCe.CloneMenu());
            menuAdd.MenuItems.Add(menuCustom.CloneMenu());
        }
        #region Component Designer generated code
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

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listbConnections = new System.Windows.Forms.TreeView();
            this.contextMenuAdd = new System.Windows.Forms.ContextMenu();
            this.menuMSOracle = new System.Windows.Forms.MenuItem();
            this.menuOleDb = new System.Windows.Forms.MenuItem();
            this.menuOracle = new System.Windows.Forms.MenuItem();
            this.menuSql = new System.Windows.Forms.MenuItem();
            this.menuSqlCe = new System.Windows.Forms.MenuItem();
            this.menuCustom = new System.Windows.Forms.MenuItem();
            this.btnAdd = new System.Windows.Forms.ToolBarButton();
            this.btnRemove = new System.Windows.Forms.ToolBarButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Size = new System.Drawing.Size(184, 24);
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                        this.btnAdd,
                                                                                        this.btnRemove});
            this.toolBar1.Size = new System.Drawing.Size(184, 23);
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.btnAdd_Click);
            // 
            // menuEdit
            // 
            this.menuEdit.Click += new System.EventHandler(this.EditProperty);
            // 
            // listbConnections
            // 
            this.listbConnections.ContextMenu = this.contextMenu1;
            this.listbConnections.ImageIndex = -1;
            this.listbConnections.LabelEdit = true;
            this.listbConnections.Location = new System.Drawing.Point(16, 72);
            this.listbConnections.Name = "listConnections";
            this.listbConnections.SelectedImageIndex = -1;
            this.listbConnections.ShowLines = false;
            this.listbConnections.ShowPlusMinus = false;
            this.listbConnections.ShowRootLines = false;
            this.listbConnections.Size = new System.Drawing.Size(136, 176);
            this.listbConnections.TabIndex = 1;
            this.listbConnections.DoubleClick += new System.EventHandler(this.lstConnections_DoubleClick);
            this.listbConnections.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.lstConnections_AfterLabelEdit);
            this.listbConnections.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstConnections_MouseDown);
            this.listbConnections.KeyDown += new KeyEventHandler(lstConnections_KeyDown);
            this.listbConnections.KeyPress += new KeyPressEventHandler(listbConnections_KeyPress);
            // 
            // contextMenuAdd
            // 
            this.contextMenuAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.menuCustom,
                                                                                         this.menuMSOracle,
                                                                                         this.menuOleDb,
                                                                                         this.menuOracle,
                                                                                         this.menuSql,
                                                                                         this.menuSqlCe});
            // 
            // menuCustom
            // 
            this.menuCustom.Index = 0;
            this.menuCustom.Text = "Custom Connection";
            this.menuCustom.Click += new System.EventHandler(this.menuAddCustomConnection_Click);
            // 
            // menuMSOracle
            // 
            this.menuMSOracle.Index = 1;
            this.menuMSOracle.Text = "MS-Oracle Connection";
            this.menuMSOracle.Click += new System.EventHandler(this.menuAddMSOracleConnection_Click);
            // 
            // menuOleDb
            // 
            this.menuOleDb.DefaultItem = true;
            this.menuOleDb.Index = 2;
            this.menuOleDb.Text = "OleDb Connection";
            this.menuOleDb.Click += new System.EventHandler(this.menuAddOleDbConnection_Click);
            // 
            // menuOracle
            // 
            this.menuOracle.Index = 3;
            this.menuOracle.Text = "Oracle Connection";
            this.menuOracle.Click += new System.EventHandler(this.menuAddOracleConnection_Click);
            // 
            // menuSql
            // 
            this.menuSql.Index = 4;
            this.menuSql.Text = "Sql Server Connection";
            this.menuSql.Click += new System.EventHandler(this.menuAddSqlServerConnection_Click);
            // 
            // menuSqlCe
            // 
            this.menuSqlCe.Index = 5;
            this.menuSqlCe.Text = "Sql Server CE Connection";
            this.menuSqlCe.Click += new System.EventHandler(this.menuAddSqlServerCeConnection_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.DropDownMenu = this.contextMenuAdd;
            this.btnAdd.ImageIndex = 25;
            this.btnAdd.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.btnAdd.ToolTipText = "Add";
            // 
            // btnRemove
            // 
            this.btnRemove.ImageIndex = 1;
            this.btnRemove.ToolTipText = "Remove";
            // 
            // ConnectionsListCtrl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.panel1,
                                                                          this.listbConnections});
            this.Name = "ConnectionsListCtrl";
            this.Size = new System.Drawing.Size(184, 296);
            this.VisibleChanged += new System.EventHandler(this.ConnectionsListCtrl_VisibleChanged);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// This function adds a connection to the schema.
        /// </summary>
        /// <param name="connectionType">Type of connection to add.</param>
        private void AddConnection(ConnectionTypeEnum connectionType)
        {
            C1.Data.SchemaObjects.Connection conn = null;

            // Every enum value without its own case, including OleDb, falls to the default branch
            // and gets an OleDb connection.
            switch (connectionType)
            {
                case ConnectionTypeEnum.SqlServer:
                    conn = new C1SqlServerConnection(MainForm.SchemaInfo);
                    break;
                case ConnectionTypeEnum.SqlServerCe:
                    conn = new C1SqlServerCeConnection(MainForm.SchemaInfo);
                    break;
                case ConnectionTypeEnum.Oracle:
                    conn = new C1OracleConnection(MainForm.SchemaInfo);
                    break;
                case ConnectionTypeEnum.MSOracle:
                    conn = new C1MSOracleConnection(MainForm.SchemaInfo);
                    break;
                case ConnectionTypeEnum.Custom:
                    conn = new C1CustomConnection(MainForm.SchemaInfo);
                    break;
                default:
                    conn = new C1OleDbConnection(MainForm.SchemaInfo);
                    break;
            }

            // The unique name is computed against the connections already in
            // SchemaInfo.Connections before this one is named.
            string newName = Schema.GetUniqueName(MainForm.SchemaInfo.Connections, Consts.Connection + "_", Consts.Connection);
            conn.Name = newName;

            // A node for conn may already be present in the tree. Only when the tag lookup finds
            // none is a node added here, tagged with conn and given the connection image.
            TreeNode node = ComCtrlServices.FindTreeNodeByTag(listbConnections, conn);
            if (node == null)
            {
                node = listbConnections.Nodes.Add(newName);
                node.Tag = conn;
                node.ImageIndex = Consts.ImageIndex_Connection;
                node.SelectedImageIndex = Consts.ImageIndex_Connection;
            }
            
            // The node is selected before BeginEdit, so the user can type a name at once. The
            // typed name is checked in lstConnections_AfterLabelEdit.
            listbConnections.SelectedNode = node;
            node.BeginEdit();
        }

        /// <summary>
        /// Edit properties for a connection.
        /// </summary>
        private void EditProperty(object sender, EventArgs e)
        {
            // Shared by the Edit menu item, the Enter key and double-click. It does nothing when
            // no node is selected.
            if (listbConnections.SelectedNode != null)
                MainForm.SchemaDesigner.OpenDefaultEditor(listbConnections.SelectedNode.Tag);
        }

        /// <summary>
        /// Each add handler only maps its menu item to a ConnectionTypeEnum value for
        /// AddConnection.
        /// </summary>
        private void menuAddMSOracleConnection_Click(object sender, EventArgs e)
        {
            AddConnection(ConnectionTypeEnum.MSOracle);
        }

        private void menuAddOleDbConnection_Click(object sender, EventArgs e)
        {
            AddConnection(ConnectionTypeEnum.OleDb);
        }

        private void menuAddOracleConnection_Click(object sender, EventArgs e)
        {
            AddConnection(ConnectionTypeEnum.Oracle);
        }

        private void menuAddSqlServerConnection_Click(object sender, EventArgs e)
        {
            AddConnection(ConnectionTypeEnum.SqlServer);
        }

        private void menuAddSqlServerCeConnection_Click(object sender, System.EventArgs e)
        {
            AddConnection(ConnectionTypeEnum.SqlServerCe);
        }

        private void menuAddCustomConnection_Click(object sender, System.EventArgs e)
        {
            AddConnection(ConnectionTypeEnum.Custom);
        }

        /// <summary>
        /// OnClickDelete
        /// </summary>
        protected override void OnDeleteClick()
        {
            if (listbConnections.SelectedNode != null)
            {
                // A node that is still being renamed is not deleted.
                if (listbConnections.SelectedNode.IsEditing)
                    return;

                Connection conn = (Connection)listbConnections.SelectedNode.Tag;
                // A connection that is in use gets a specific Yes/No prompt that names it. Any
                // other connection gets the generic confirmation through
                // MainForm.ConfirmDeleteItem.
                bool tableDirect = C1DataSchemaManager.IsObjectInUse(conn);

                bool deleteConnection = true;
                if (tableDirect)
                    deleteConnection = MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, Consts.C1MenuItems_mnuConnectionPopup_Delete_Message_Connection, conn.Name), Consts.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                else
                    deleteConnection = MainForm.ConfirmDeleteItem(string.Format(CultureInfo.CurrentUICulture, Consts.C1MenuItems_mnuConnectionPopup_Delete_Message, Consts.Connection, conn));

                if (deleteConnection)
                {
                    // Removal uses the node's position as the collection index, so the tree order
                    // must match the Connections order. For example, the third node removes
                    // Connections[2].
                    int idx = listbConnections.SelectedNode.Index;
                    MainForm.SchemaInfo.Connections.RemoveAt(idx);

                    // The node is found again by its tag and removed only if it is still present.
                    // Refreshing the tool buttons afterwards updates the description panel for the
                    // new selection.
                    TreeNode node = ComCtrlServices.FindTreeNodeByTag(listbConnections, conn);
                    if (node != null)
                        node.Remove();

                    this.RefreshToolButtonStates();
                }
            }
        }

        private void lstConnections_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null Label means the edit ended without a new text, so it is cancelled and the old
            // text stays.
            if (e.Label == null)
            {
                e.CancelEdit = true;
                return;
            }

            if (e.Label.Length == 0)
            {
                MessageBox.Show(Consts.Cpt(SchemaMessages.SO_NameNotEmpty), Consts.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.CancelEdit = true;
                return;
            }

            // The comparison ignores case and uses the invariant culture, and it skips the node's
            // own connection. Renaming "Main" to "MAIN" is allowed, but "main" is refused if
            // another connection is already named "Main".
            for (int i = 0; i < MainForm.SchemaInfo.Connections.Count; i++)
            {
                if (String.Compare(e.Label, MainForm.SchemaInfo.Connections[i].Name, true, CultureInfo.InvariantCulture) == 0 && MainForm.SchemaInfo.Connections[i] != e.Node.Tag)
                {
                    MessageBox.Show(string.Format(CultureInfo.CurrentUICulture, Consts.C1MenuItems_lstConnections_AfterLabelEdit_Message, Consts.Cpt(e.Node.Tag), e.Node.Tag), Consts.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.CancelEdit = true;
                    return;
                }
            }

            ((Connection)e.Node.Tag).Name = e.Label;
            // The caption is updated only after a name has passed every check and been committed.
            MainForm.Instance.UpdateCaption();
        }

        #region RefreshContextMenu and Tool

        /// <summary>
        /// RefreshContextMenuState
        /// </summary>
        public override void RefreshContextMenuState()
        {
            base.RefreshContextMenuState();

            // Delete, Rename, Edit and Copy need a selected node.
            bool hasSelectedNode = listbConnections.SelectedNode != null;

            menuDelete.Enabled = hasSelectedNode;
            menuRename.Enabled = hasSelectedNode;
            menuEdit.Enabled = hasSelectedNode;
            menuCopy.Enabled = hasSelectedNode;

            // Calling Paste with true is used only for its bool result, which enables or disables
            // the Paste item. OnPasteClick uses the two-argument form to do the actual paste.
            menuPaste.Enabled = MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, MainForm.SchemaInfo.Connections, true);
        }

        /// <summary>
        /// RefreshToolButtonState
        /// </summary>
        protected override void RefreshToolButtonStates()
        {
            base.RefreshToolButtonStates();

            TreeNode node = listbConnections.SelectedNode;

            // The description panel shows the selected connection, or null when nothing is
            // selected.
            object obj = null;
            if (node != null)
            {
                obj = node.Tag;
            }
            MainForm.Instance.DescriptionCtrl.SelectedObject = obj;
        }
    
        #endregion

        private void listbConnections_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is Enter, which opens the editor the same way a double-click does.
            if (e.KeyChar == 13)
            {
                EditProperty(null, null);
            }
        }

        private void lstConnections_DoubleClick(object sender, System.EventArgs e)
        {
            EditProperty(null, null);
        }

        /// <summary>
        /// One ButtonClick handler serves both toolbar buttons, so it checks which button was
        /// clicked.
        /// </summary>
        private void btnAdd_Click(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e.Button == btnAdd)
                menuAddOleDbConnection_Click(null, null);

            if (e.Button == btnRemove)
                OnDeleteClick();
        }

        private void ConnectionsListCtrl_VisibleChanged(object sender, System.EventArgs e)
        {
            // Keeps the main form's connections toolbar button pushed exactly while this window is
            // visible.
            MainForm.Instance.connectionsButton.Pushed = Visible;
        }

        /// <summary>
        /// OnClickCopy
        /// </summary>
        protected override void OnCopyClick()
        {
            if (listbConnections.SelectedNode != null)
            {
                // Only the selected connection is copied, wrapped in a one-item list for
                // CopyConnections.
                ArrayList nodes = new ArrayList();
                nodes.Add(listbConnections.SelectedNode.Tag);
                MainForm.SchemaDesigner.TableClipboard().CopyConnections(nodes);
            }
        }

        /// <summary>
        /// OnClickPaste
        /// </summary>
        protected override void OnPasteClick()
        {
            MainForm.SchemaDesigner.TableClipboard().Paste(MainForm.SchemaInfo, MainForm.SchemaInfo.Connections);
        }

        /// <summary>
        /// OnClickRename
        /// </summary>
        protected override void OnRenameClick()
        {
            TreeNode node = listbConnections.SelectedNode;
            if (node != null)
            {
                // Only starts the label edit; validation and the rename happen in
                // lstConnections_AfterLabelEdit.
                node.BeginEdit();
            }
        }

        /// <summary>
        /// OnKeyDown
        /// </summary>
        private void lstConnections_KeyDown(object sender, KeyEventArgs e)
        {
            //for edit and delete
            if (e.KeyCode == Keys.F2 && listbConnections.SelectedNode != null && listbConnections.SelectedNode.Tag is Connection)
            {
                // F2 and Delete act only when the selected node's Tag is a Connection.
                listbConnections.SelectedNode.BeginEdit();
            }
            if(e.KeyCode == Keys.Delete && listbConnections.SelectedNode != null && listbConnections.SelectedNode.Tag is Connection)
            {
                this.OnDeleteClick();
            }
        }

        /// <summary>
        /// MoveDown
        /// </summary>
        protected override void OnMoveDown()
        {
            // Moving swaps the two connections in the collection, then rebuilds the nodes. The
            // selection is restored by looking the connection up by its tag afterwards. For
            // example, [A,B,C] with A selected becomes [B,A,C], and A stays selected.
            if(listbConnections.SelectedNode == null) return;

            if(listbConnections.SelectedNode.Tag==null) return;

            Connection conn = (Connection)listbConnections.SelectedNode.Tag;

            TreeNode dstNode = listbConnections.SelectedNode.NextNode;
            if(dstNode == null) return;
            Connection nextConn = (Connection)dstNode.Tag;

            int idx1 = MainForm.SchemaInfo.Connections.IndexOf(conn);
            int idx2 = MainForm.SchemaInfo.Connections.IndexOf(nextConn);

            // No swap and no refresh happen when both lookups return the same index.
            if(idx2 != idx1)
            {
                MainForm.SchemaInfo.Connections.SwapItems(idx1,idx2);
                MainForm.SchemaDesigner.RefreshConnectionNodes();
                TreeNode node = ComCtrlServices.FindTreeNodeByTag(listbConnections, conn);
                if(node!=null)
                {
                    listbConnections.SelectedNode = node;
                }
            }

        }

        /// <summary>
        /// MoveUp
        /// </summary>
        protected override void OnMoveUp()
        {
            // Mirror of OnMoveDown: the selected connection is swapped with the connection of the
            // previous node, and nothing happens on the first node.
            if(listbConnections.SelectedNode == null) return;

            if(listbConnections.SelectedNode.Tag==null) return;

            Connection conn = (Connection)listbConnections.SelectedNode.Tag;
            TreeNode srcNode = listbConnections.SelectedNode.PrevNode;

            if(srcNode == null) return;

            Connection prevConn =(Connection) srcNode.Tag;

            int idx1 = MainForm.SchemaInfo.Connections.IndexOf(conn);
            int idx2 = MainForm.SchemaInfo.Connections.IndexOf(prevConn);
            if(idx2 != idx1)
            {
                MainForm.SchemaInfo.Connections.SwapItems(idx1,idx2);
                MainForm.SchemaDesigner.RefreshConnectionNodes();
                TreeNode node = ComCtrlServices.FindTreeNodeByTag(listbConnections, conn);
                if(node!=null)
                {
                    listbConnections.SelectedNode = node;
                }
            }
        
        }

        /// <summary>
        /// SortItCommand
        /// </summary>
        protected override void OnSortClick()
        {
            // A selection sort by Name using String.CompareTo, which follows the current culture.
            // For each position i, the smallest remaining name is swapped into place. For example,
            // [c,a,b] becomes [a,c,b] and then [a,b,c]. Because the test is strictly less than,
            // equal names keep the first one found.
            listbConnections.BeginUpdate();

            for(int i=0;i<MainForm.SchemaInfo.Connections.Count;i++)
            {
                Connection o = MainForm.SchemaInfo.Connections[i];
                int idx1 = i; 
                for(int j=i;j<MainForm.SchemaInfo.Connections.Count;j++)
                {
                    if(MainForm.SchemaInfo.Connections[j].Name.CompareTo(o.Name)<0)
                    {
                        o = MainForm.SchemaInfo.Connections[j];
                        idx1 = j;
                    }

                }
                if(i!=idx1)
                {
                    MainForm.SchemaInfo.Connections.SwapItems(i,idx1);
                }

            }

            // The nodes are rebuilt once after all the swaps, inside BeginUpdate and EndUpdate, so
            // the tree is not redrawn for every swap.
            MainForm.SchemaDesigner.RefreshConnectionNodes();
            listbConnections.EndUpdate();

        }

        private void lstConnections_MouseDown(object sender, MouseEventArgs e)
        {
            // A right-click selects the node under the pointer, so the context menu acts on that
            // node. A right-click on empty space keeps the old selection.
            if(e.Button != MouseButtons.Right)
                return;
            
            TreeNode node = listbConnections.GetNodeAt(e.X,e.Y);
            if (node != null)
            {
                listbConnections.SelectedNode = node;

            }

        
        }
    }
}
