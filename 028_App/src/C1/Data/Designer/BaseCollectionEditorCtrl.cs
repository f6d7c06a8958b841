/*
 * Provides a two-pane editor for a collection: a flat tree of items on the left with a toolbar and
 * context menu, and a property grid for the selected item on the right. Assigning Collection
 * rebuilds the tree from a CollectionBase and tags each node with its item. The
 * BaseCollectionEditor held in CollectionEditor supplies item text and icons, and it performs the
 * add, remove, rename, copy, paste, sort and swap operations. CollectionEditor must be set before
 * Collection or any user action, since nearly every handler calls into it. Toolbar and grid edits
 * mark the schema designer dirty, and the left pane keeps its width as a fraction of the control's
 * width.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Data.Design;
using C1.Data.Designer.Gui;

namespace C1.Data.Designer
{
	/// <summary>
	/// Summary description for BaseCollectionEditorCtrl.
	/// </summary>
	public class BaseCollectionEditorCtrl : System.Windows.Forms.UserControl 
	{
        /// <summary>
        /// Fraction of the control's width given to the left pane; Resize multiplies the width by
        /// it and SplitterMoved recomputes it, so the ratio survives resizing.
        /// </summary>
        double _splitterPosition = 0.5;

		public BaseCollectionEditorCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Localization runs after InitializeComponent because it needs the created controls
            // and the components container.
            C1.Util.Localization.ResourceLocalizer.LocalizeControl(this, components);

			labelRightStatusBar.Text = Consts.PropertiesStatusText;


            // Toolbar and tree icons come from the main form's shared image list, so ImageIndex
            // values in this class index into that list; without a main form no image list is
            // assigned.
            if (MainForm.Instance != null)
            {
                MainToolBar.ImageList = MainForm.Instance.tabImages;
                ItemTree.ImageList = MainForm.Instance.tabImages;
            }
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.tbbMoveUp = new System.Windows.Forms.ToolBarButton();
			this.ItemTree = new System.Windows.Forms.TreeView();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.MainToolBar = new System.Windows.Forms.ToolBar();
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.tbbRemove = new System.Windows.Forms.ToolBarButton();
			this.tbbMoveDown = new System.Windows.Forms.ToolBarButton();
			this.ItemsStatusBar = new System.Windows.Forms.StatusBar();
			this.ItemsStatusPanel = new System.Windows.Forms.StatusBarPanel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.PropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.statusBar2 = new System.Windows.Forms.StatusBar();
			this.labelRightStatusBar = new System.Windows.Forms.StatusBarPanel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ItemsStatusPanel)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelRightStatusBar)).BeginInit();
			this.SuspendLayout();
			// 
			// tbbMoveUp
			// 
			this.tbbMoveUp.ImageIndex = 16;
			this.tbbMoveUp.ToolTipText = "Move up";
			// 
			// ItemTree
			// 
			this.ItemTree.ContextMenu = this.contextMenu;
			this.ItemTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ItemTree.HideSelection = false;
			this.ItemTree.ImageIndex = -1;
			this.ItemTree.LabelEdit = true;
			this.ItemTree.Location = new System.Drawing.Point(0, 48);
			this.ItemTree.Name = "listItems";
			this.ItemTree.SelectedImageIndex = -1;
			this.ItemTree.ShowLines = false;
			this.ItemTree.ShowPlusMinus = false;
			this.ItemTree.ShowRootLines = false;
			this.ItemTree.Size = new System.Drawing.Size(144, 248);
			this.ItemTree.TabIndex = 2;
			this.ItemTree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listItems_KeyDown);
			this.ItemTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.listItems_AfterSelect);
			this.ItemTree.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.listItems_AfterLabelEdit);
			this.ItemTree.Enter += new System.EventHandler(this.OnListEnter);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItem1,
																						this.menuItem7,
																						this.menuItem6,
																						this.menuItem8,
																						this.menuItem3,
																						this.menuItem2,
																						this.menuItem4,
																						this.menuItem10,
																						this.menuItem5,
																						this.menuItem9});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Add";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 1;
			this.menuItem7.Text = "Cu&t";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.Text = "Cop&y";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 3;
			this.menuItem8.Text = "Paste";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 4;
			this.menuItem3.ShowShortcut = false;
			this.menuItem3.Text = "Remove";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 5;
			this.menuItem2.Text = "Rename";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 8;
			this.menuItem5.Text = "-";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 9;
			this.menuItem9.Text = "Sort by Name";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.ItemTree,
                                                                                 this.panel3,
                                                                                 this.ItemsStatusBar});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(144, 296);
			this.panel1.TabIndex = 1;
			// 
			// panel3
			// 
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.MainToolBar});
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 20);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(144, 28);
			this.panel3.TabIndex = 1;
			// 
			// MainToolBar
			// 
			this.MainToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.MainToolBar.AutoSize = false;
			this.MainToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                        this.AddButton,
                                                                                        this.tbbRemove,
                                                                                        this.tbbMoveUp,
                                                                                        this.tbbMoveDown});
			this.MainToolBar.Divider = false;
			this.MainToolBar.DropDownArrows = true;
			this.MainToolBar.Name = "toolBar1";
			this.MainToolBar.ShowToolTips = true;
			this.MainToolBar.Size = new System.Drawing.Size(144, 23);
			this.MainToolBar.TabIndex = 0;
			this.MainToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 0;
			this.AddButton.ToolTipText = "Add";
			// 
			// tbbRemove
			// 
			this.tbbRemove.ImageIndex = 1;
			this.tbbRemove.ToolTipText = "Remove";
			// 
			// tbbMoveDown
			// 
			this.tbbMoveDown.ImageIndex = 15;
			this.tbbMoveDown.ToolTipText = "Move down";
			// 
			// ItemsStatusBar
			// 
			this.ItemsStatusBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.ItemsStatusBar.Name = "statusBar1";
			this.ItemsStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                                                                                           this.ItemsStatusPanel});
			this.ItemsStatusBar.ShowPanels = true;
			this.ItemsStatusBar.Size = new System.Drawing.Size(144, 20);
			this.ItemsStatusBar.SizingGrip = false;
			this.ItemsStatusBar.TabIndex = 0;
			this.ItemsStatusBar.Text = "statusPanel";
			// 
			// ItemsStatusPanel
			// 
			this.ItemsStatusPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.ItemsStatusPanel.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.Raised;
			this.ItemsStatusPanel.Text = " Items";
			this.ItemsStatusPanel.Width = 144;
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.PropertyGrid,
                                                                                 this.statusBar2});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(147, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(261, 296);
			this.panel2.TabIndex = 3;
			// 
			// PropertyGrid
			// 
			this.PropertyGrid.CommandsVisibleIfAvailable = true;
			this.PropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PropertyGrid.LargeButtons = false;
			this.PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.PropertyGrid.Location = new System.Drawing.Point(0, 20);
			this.PropertyGrid.Name = "pgdProps";
			this.PropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.PropertyGrid.Size = new System.Drawing.Size(261, 276);
			this.PropertyGrid.TabIndex = 1;
			this.PropertyGrid.Text = "propertyGrid1";
			this.PropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.PropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.PropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			this.PropertyGrid.SelectedObjectsChanged += new System.EventHandler(this.propertyGrid_SelectedObjectsChanged);
			// 
			// statusBar2
			// 
			this.statusBar2.Dock = System.Windows.Forms.DockStyle.Top;
			this.statusBar2.Name = "statusBar2";
			this.statusBar2.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                                                                                           this.labelRightStatusBar});
			this.statusBar2.ShowPanels = true;
			this.statusBar2.Size = new System.Drawing.Size(261, 20);
			this.statusBar2.SizingGrip = false;
			this.statusBar2.TabIndex = 0;
			this.statusBar2.Text = "statusBar2";
			// 
			// labelRightStatusBar
			// 
			this.labelRightStatusBar.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.labelRightStatusBar.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.Raised;
			this.labelRightStatusBar.Text = " Properties";
			this.labelRightStatusBar.Width = 261;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(144, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 296);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 6;
			this.menuItem4.Text = "-";
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 7;
			this.menuItem10.Text = "Dependencies...";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// BaseCollectionEditorCtrl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.panel2,
                                                                          this.splitter1,
                                                                          this.panel1});
			this.Name = "BaseCollectionEditorCtrl";
			this.Size = new System.Drawing.Size(408, 296);
			this.Resize += new System.EventHandler(this.BaseCollectionEditorCtrl_Resize);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ItemsStatusPanel)).EndInit();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.labelRightStatusBar)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#region UI layout and events handling for collection editor

		internal System.Windows.Forms.PropertyGrid PropertyGrid;
		internal System.Windows.Forms.TreeView ItemTree;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// When true, a selected item with a Description property is also pushed to the main form's
		/// description control.
		/// </summary>
		bool _modelessEditing = false; // default is false
		/// <summary>
		/// The collection last assigned through Collection while unlocked; UnlockUpdate reloads the
		/// tree from it.
		/// </summary>
		object _collection = null;

		/// <summary>
		/// Provider of the item-specific operations; it stays null until CollectionEditor is
		/// assigned.
		/// </summary>
		BaseCollectionEditor _ce;

		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem4;

		/// <summary>
		/// While set, assignments to Collection are ignored entirely, including storing the new
		/// value.
		/// </summary>
		bool _lockUpdate = false;

		// main part: grid and the tree

		private System.Windows.Forms.Panel panel1;
		internal System.Windows.Forms.StatusBar ItemsStatusBar;
		internal System.Windows.Forms.StatusBarPanel ItemsStatusPanel;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.StatusBar statusBar2;
		private System.Windows.Forms.StatusBarPanel labelRightStatusBar;
		private System.Windows.Forms.Panel panel3;
		internal System.Windows.Forms.ToolBar MainToolBar;
		internal System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton tbbRemove;
		private System.Windows.Forms.ToolBarButton tbbMoveUp;
		private System.Windows.Forms.ToolBarButton tbbMoveDown;

		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
        
        /// <summary>
        /// True only with a selected node whose tagged item the collection editor agrees can be
        /// removed.
        /// </summary>
        internal bool CanDelete
		{
			get { return ItemTree.SelectedNode != null && _ce.CanRemove(ItemTree.SelectedNode.Tag); }
		}


		/// <summary>
		/// This function handles Add action
		/// </summary>
		private void OnAdd()
		{
			// Adds through the collection editor and then lets it create or update the node. When
			// renaming is allowed, the new node is found by its tag, selected and put into label
			// edit so the user can name it at once.
			object obj = _ce.AddItem();
            _ce.UpsertNode(obj);
            if (_ce.EnableRename)
            {
                TreeNode node = ComCtrlServices.FindTreeNodeByTag(ItemTree, obj);
                if (node != null )
                {
                    ItemTree.SelectedNode = node;
                    node.BeginEdit();
                }
            }
		}

/// <summary>
/// This function handles Remove action
/// </summary>
		internal void RemoveSelectedItem()
		{
			// Ask user weter to delete item indeed
			if( ItemTree.SelectedNode != null)
			{
				object obj = ItemTree.SelectedNode.Tag;
				
                // The node's tag is the collection item itself; the confirmation text is built
                // from its type name and string form using the current UI culture.
                string confirmation = String.Format(System.Threading.Thread.CurrentThread.CurrentUICulture, Consts.ItemIsUsed, obj.GetType().ToString(), obj.ToString());
                if (!MainForm.ConfirmDeleteItem(confirmation))
				{
					return;
				}
				
				// Remove item from collection
				if (_ce.RemoveItem(obj) == false)
					return;

				// Reached only when the user confirmed and the collection editor reported success;
				// a false result leaves tree and grid untouched.
				PropertyGrid.SelectedObject = null;

				// Remove item from tree view
				for(int i = 0; i < ItemTree.Nodes.Count; i++)
				{
					// Only top-level nodes are searched, matched by reference, and the loop stops
					// at the first match.
					if (ItemTree.Nodes[i].Tag == obj)
					{
						// Remove tree node
						ItemTree.Nodes[i].Remove();
						break;
					}
				}
			}

			// Automatically select first item if there is no selection
			if (ItemTree.Nodes.Count > 0 && ItemTree.SelectedNode == null)
				ItemTree.SelectedNode = ItemTree.Nodes[0];			

			// Refresh buttons and properties
			tbbRemove.Enabled = CanDelete;
			// The selection may be the first node picked just above. The move buttons follow it:
			// with three nodes and index 2 selected, up is enabled and down disabled.
			if (ItemTree.SelectedNode != null)
			{
				PropertyGrid.SelectedObject = ItemTree.SelectedNode.Tag;
				// Set available controls
				tbbMoveUp.Enabled = ItemTree.SelectedNode.Index > 0;
				tbbMoveDown.Enabled = ItemTree.SelectedNode.Index < (ItemTree.Nodes.Count - 1);
			}
			else
			{
				tbbMoveDown.Enabled = false;
				tbbMoveUp.Enabled = false;
			}
		}

		public void RefreshItemText(object obj, string text)
		{
            // Passes -1, so the node's icon index is set to -1.
            RefreshItemText(obj, text, -1);
		}

        public void RefreshItemText(object obj, string text, int imageIndex)
		{
			// Search for node with specified object
			for(int i = 0; i < ItemTree.Nodes.Count; i++)
			{
				// Updates text and both image indexes of the first top-level node tagged with obj;
				// nothing happens when no node matches.
				if (ItemTree.Nodes[i].Tag == obj)
				{
					ItemTree.Nodes[i].Text = text;
					ItemTree.Nodes[i].ImageIndex = imageIndex;
					ItemTree.Nodes[i].SelectedImageIndex = imageIndex;
					break;
				}
			}
		}

		internal void PasteItems()
		{
			_ce.PasteFromClipboard();
		}

        /// <summary>
        /// Locks collection editor from updating.
        /// </summary>
        public void LockUpdate()
        {
            _lockUpdate = true;
        }

        /// <summary>
        /// Unlocks collection editor and reloads the collection.
        /// </summary>
        public void UnlockUpdate()
        {
            _lockUpdate = false;
            // Reassigning the stored collection through the setter clears and rebuilds the whole
            // tree and reselects the first item, so changes made while locked become visible.
            Collection = _collection;
        }

		internal void CopySelectedItem()
		{
			if (ItemTree.SelectedNode != null)
			{
				// The clipboard call takes a list, so the single selected item is wrapped in one.
				ArrayList arr = new ArrayList();
				arr.Add(ItemTree.SelectedNode.Tag);
				_ce.CopyItemsToClipboard(arr);
			}
		}

        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Add, Remove and the move buttons are handled here. Any other button is offered to
            // the collection editor, and the dirty flag is set only when it reports that it
            // handled the button.
            if (e.Button == AddButton)
                OnAdd();
            else if (e.Button == tbbRemove)
            {
                if (CanDelete) 
                {
                    RemoveSelectedItem();
                    MainForm.SchemaDesigner.SetDirtyFlag(true);
                }
            }
            else if (e.Button == tbbMoveUp)
            {
                // Get current node
                if (ItemTree.SelectedNode != null)
                {
                    object obj = ItemTree.SelectedNode.Tag;
                    // Index 0 has no upper neighbour; for index 3 the swap exchanges collection
                    // positions 3 and 2.
                    if (obj != null && ItemTree.SelectedNode.Index > 0)
                    {
                        // Move entity to upper position
                        _ce.Swap(ItemTree.SelectedNode.Index, ItemTree.SelectedNode.Index - 1);
                        MainForm.SchemaDesigner.SetDirtyFlag(true);
                    }
                }
            }
            else if (e.Button == tbbMoveDown)
            {
                // Get current node
                if (ItemTree.SelectedNode != null)
                {
                    object obj = ItemTree.SelectedNode.Tag;
                    // The last node has no lower neighbour, so with five nodes, index 4 does
                    // nothing.
                    if (obj != null && ItemTree.SelectedNode.Index < ItemTree.Nodes.Count - 1)
                    {
                        // Move entity to lower position
                        _ce.Swap(ItemTree.SelectedNode.Index, ItemTree.SelectedNode.Index + 1);
                        MainForm.SchemaDesigner.SetDirtyFlag(true);
                    }
                }
            }
            else if (_ce.OnCustomAction(e.Button))
            {
                MainForm.SchemaDesigner.SetDirtyFlag(true);
            }
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            MainForm.SchemaDesigner.SetDirtyFlag(true);
            if (ItemTree.SelectedNode != null)
            {
                object obj = ItemTree.SelectedNode.Tag;
                // When Description changed and the description control already shows this item,
                // the same object is assigned to it again.
                if (e.ChangedItem.PropertyDescriptor.Name == "Description" && MainForm.Instance.DescriptionCtrl.SelectedObject == obj)             
                    MainForm.Instance.DescriptionCtrl.SelectedObject = obj;
                // Text and icon are recomputed because the changed property may affect the item's
                // label, and removability may have changed too.
                ItemTree.SelectedNode.Text = _ce.GetItemText(obj);
                int objid = _ce.GetObjectId(obj);
                ItemTree.SelectedNode.ImageIndex = objid;
                ItemTree.SelectedNode.SelectedImageIndex = objid;
                tbbRemove.Enabled = CanDelete;
            }
        }

        // This function handles listItems_AfterSelect event
        private void listItems_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // An empty collection or no selection clears the grid and disables every toolbar
            // action except Add.
            if (((CollectionBase)_collection).Count == 0 ||
                ItemTree.SelectedNode == null)
            {
                PropertyGrid.SelectedObject = null;
                tbbRemove.Enabled = false;
                tbbMoveUp.Enabled = false;
                tbbMoveDown.Enabled = false;
                return;
            }

            // A node without a tag shows an empty grid.
            if (ItemTree.SelectedNode.Tag != null)
            {
                PropertyGrid.SelectedObject = ItemTree.SelectedNode.Tag;
            }
            else
            {
                PropertyGrid.SelectedObject = null;
            }
            tbbRemove.Enabled = CanDelete;

            // Set available controls
            tbbMoveUp.Enabled = ItemTree.SelectedNode.Index > 0;
            tbbMoveDown.Enabled = ItemTree.SelectedNode.Index < (ItemTree.Nodes.Count - 1);
        }

        private void listItems_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null label means the edit ended without a change, and an empty name is refused;
            // both keep the old text.
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                return;
            }
            object obj = e.Node.Tag;
            // When the collection editor rejects the name, the edit is cancelled so the node keeps
            // its old text, and a warning names the item's class and value.
            bool rc = _ce.RenameItem(obj, e.Label);
            if (rc == false)
            {
                e.CancelEdit = true;
                string message = String.Format(System.Threading.Thread.CurrentThread.CurrentUICulture, Consts.ErrorRenamingCollectionItem, Consts.GetClassName(obj), obj);
                MessageBox.Show(message, Consts.AppTitle,	MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            // Begin edit tree node
            if (ItemTree.SelectedNode != null)
                ItemTree.SelectedNode.BeginEdit();		
        }

        /// <summary>
        /// Removal from the menu is skipped while the node's label is being edited.
        /// </summary>
        private void menuItem3_Click(object sender, System.EventArgs e)
        {
            // If we are not editing, remove
            if (CanDelete && ItemTree.SelectedNode != null && ItemTree.SelectedNode.IsEditing == false)
            {
                RemoveSelectedItem();
            }
        }

        private void menuItem8_Click(object sender, System.EventArgs e)
        {
            if (CanPaste)
                PasteItems();
        }

        private void listItems_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Delete removes only when the label is not being edited and removal is allowed. F2
            // starts label editing only when the tree permits it, which follows the collection
            // editor's EnableRename.
            if (e.KeyCode == System.Windows.Forms.Keys.Delete && ItemTree.SelectedNode != null && ItemTree.SelectedNode.IsEditing == false
				&& CanDelete)
            {
                RemoveSelectedItem();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F2 && ItemTree.SelectedNode !=null && ItemTree.SelectedNode.IsEditing == false && ItemTree.LabelEdit == true)
            {
                ItemTree.SelectedNode.BeginEdit();
            }
        }

        private void menuItem9_Click(object sender, System.EventArgs e)
        {
            if (_ce != null && _ce.CanSort)
            {
                // Any Collection assignment made during sorting is ignored; UnlockUpdate then
                // rebuilds the tree once from the stored collection.
                LockUpdate();
                _ce.Sort();
                UnlockUpdate();
            }
        }

        private void menuItem6_Click(object sender, System.EventArgs e)
        {
            if (CanCopy)
                CopySelectedItem();
        }

        private void menuItem7_Click(object sender, System.EventArgs e)
        {
            // The item is copied before RemoveSelectedItem asks for confirmation, so it stays on
            // the clipboard even if the user declines the removal.
            if (CanCut)
            {
                CopySelectedItem();
                RemoveSelectedItem();            
            }
        }

        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            OnAdd();
        }

        internal bool CanPaste
        {
            get
            {
                return _ce.CanPaste();                
            }
        }

        /// <summary>
        /// Checks whether selected item can be copied to the clipboard
        /// </summary>
        internal bool CanCopy
        {
            get
            {
                return ItemTree.SelectedNode != null && _ce.CanCopy(ItemTree.SelectedNode.Tag);
            }
        }

        /// <summary>
        /// Checks whether selected item can be cut to the clipboard.
        /// </summary>
        internal bool CanCut
        {
            get
            {
                // Cut depends only on whether the selected item can be copied.
                return CanCopy;
            }
        }

        // This function handles Popup event of a context menu
        private void contextMenu_Popup(object sender, System.EventArgs e)
        {
            // Menu state is recomputed each time the menu opens, so it reflects the current
            // selection and clipboard. Each separator is shown only together with the item that
            // follows it.
            menuItem7.Enabled = CanCut;
            menuItem6.Enabled = CanCopy;
            menuItem8.Enabled = CanPaste;
            menuItem3.Enabled = CanDelete;
            menuItem2.Enabled = _ce.EnableRename;
            menuItem9.Visible = _ce.CanSort;
            menuItem5.Visible = _ce.CanSort;
            menuItem10.Visible = _ce.CanShowDependencies();
            menuItem4.Visible = menuItem10.Visible;
        }

        // This function handles resize of the form. Saves panel relation.
        private void BaseCollectionEditorCtrl_Resize(object sender, System.EventArgs e)
        {
            // With the default ratio 0.5 and a width of 408, the left pane becomes 204 pixels
            // wide.
            panel1.Width = (int)(Width * _splitterPosition); 
        }

        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Dragging to a 150-pixel left pane in a 400-pixel control stores 0.375, which later
            // resizes reuse.
            _splitterPosition = (double)panel1.Width / (double)Width;
        }

        // This function handles changing of the object in the propertyGrid
        private void propertyGrid_SelectedObjectsChanged(object sender, EventArgs e)
        {
            // Acts only in modeless mode, and only for objects whose type has a public property
            // named Description.
            if (_modelessEditing && PropertyGrid.SelectedObject != null && PropertyGrid.SelectedObject.GetType().GetProperty("Description") != null)
            {
                MainForm.Instance.DescriptionCtrl.SelectedObject = PropertyGrid.SelectedObject;
            }
        }

        private void OnListEnter(object sender, System.EventArgs e)
        {
            // Entering the tree repeats the same update, so the description control follows this
            // editor when focus returns to it.
            if (_modelessEditing && PropertyGrid.SelectedObject != null && PropertyGrid.SelectedObject.GetType().GetProperty("Description") != null)
            {
                MainForm.Instance.DescriptionCtrl.SelectedObject = PropertyGrid.SelectedObject;
            }
        }

        private void menuItem10_Click(object sender, System.EventArgs e)
        {
            // Dependencies are shown for the grid's object, which is the selected item or null.
            _ce.ShowDependencies(PropertyGrid.SelectedObject);
        }


        #endregion

        public bool ModelessEditing
		{
			set
			{
				_modelessEditing = value;
			}
			get
			{
				return _modelessEditing;
			}
		}

        public double SplitterPosition
        {
            set
            {
                // The width is applied at once as a fraction of the current width; for example,
                // 0.3 of 408 gives 122 pixels.
                panel1.Width = (int)(Width * value); 
                _splitterPosition = value;
            }
            get
            {
                return _splitterPosition;
            }
        }

        public object Collection
		{
			get
			{
				return _collection;
			}
			set
			{
				// While locked, the new value is dropped rather than stored.
				if (_lockUpdate)
					return;
				// Store collection
				_collection = value;

				// Clear tree
				ItemTree.Nodes.Clear();

				// Null leaves the tree empty and the grid unchanged.
				if (value == null)
					return; // We are done

				// Enumerate and fix
				IEnumerator en = null;
				int c = 0;
				// Only CollectionBase is supported; any other type throws after _collection is
				// already set and the tree cleared.
				if (_collection is CollectionBase) 
				{
					c = ((CollectionBase)_collection).Count;
					en = ((CollectionBase)_collection).GetEnumerator();
				}
				else
				{
					throw new Exception("Unsupported collection type");
				}

				// Enumerate and set items
				en.Reset();
				// Count is read once before enumerating. Each item gets a node tagged with it,
				// with text and icon taken from the collection editor.
				for (int i = 0; i < c; i++) 
				{
					en.MoveNext();

					// Create tree node
					TreeNode node = ItemTree.Nodes.Add(_ce.GetItemText(en.Current));
					node.Tag = en.Current;
					int objectId = _ce.GetObjectId(en.Current);
					node.ImageIndex = objectId;
					node.SelectedImageIndex = objectId;
				}

				// Select first item in list
				if (ItemTree.Nodes.Count > 0)
				{
					// The first item is selected and shown in the grid.
					ItemTree.SelectedNode = ItemTree.Nodes[0];
					PropertyGrid.SelectedObject = ItemTree.SelectedNode.Tag;
				}
				else
				{
					// Clear properties
					PropertyGrid.SelectedObject = null;
				}
			}
		}

		public BaseCollectionEditor CollectionEditor
		{
			set
			{
				_ce = value;
                // Tree label editing follows the editor's EnableRename; a null editor leaves it as
                // it was.
                if (value != null)
                    ItemTree.LabelEdit = value.EnableRename;
			}
			get
			{
				return _ce;
			}
		}
    }
}
