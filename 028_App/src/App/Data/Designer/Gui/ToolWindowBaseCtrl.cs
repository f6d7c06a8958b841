/*
 * Base user control for tool windows that list schema items. It has a top toolbar with move up and
 * move down buttons, a context menu of edit commands, and a TreeView or ListView assigned through
 * ItemsControl and laid out below the toolbar. Selection, focus and label-edit events of that
 * control refresh the button states, the Dependencies entry and the schema designer. Menu and
 * toolbar clicks call empty virtual hooks that derived windows override; cut, copy, paste and
 * delete are first offered to a tree label being edited, through ProcessAccelerator. Text is
 * mirrored into the caption of a ToolWindowContainerCtrl parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Data.SchemaObjects;
using C1.Data.Designer.Common;

namespace C1.Data.Designer.Gui
{
	public class ToolWindowBaseCtrl : UserControl
	{
		private System.ComponentModel.Container components;

        protected internal Panel panel1;
        protected internal ToolBar toolBar1;
        protected internal ContextMenu contextMenu1;
        protected internal MenuItem menuEdit;
        protected internal MenuItem menuCut;
        protected internal MenuItem menuCopy;
        protected internal MenuItem menuPaste;
        protected internal MenuItem menuDelete;
        protected internal MenuItem menuSep1;
        protected internal MenuItem menuAdd;
        protected internal MenuItem menuRename;
        protected internal MenuItem menuSort;
        protected internal MenuItem menuItem1;
        internal ToolBarButton moveUpButton;
        internal ToolBarButton moveDownButton;
        protected internal MenuItem menuItem3;
        protected internal MenuItem menuDependencies;

        #region Ctor

        public ToolWindowBaseCtrl()
		{
			InitializeComponent();

			C1.Util.Localization.ResourceLocalizer.LocalizeControl(this, components);
			
			// Without a main form instance the toolbar gets no image list, so the buttons' image
			// indexes have nothing to show.
			if (MainForm.Instance != null)
			{
				toolBar1.ImageList = MainForm.Instance.tabImages;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
        #endregion

        #region Designer-generated Code

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.moveUpButton = new System.Windows.Forms.ToolBarButton();
            this.moveDownButton = new System.Windows.Forms.ToolBarButton();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuEdit = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuDependencies = new System.Windows.Forms.MenuItem();
            this.menuSep1 = new System.Windows.Forms.MenuItem();
            this.menuAdd = new System.Windows.Forms.MenuItem();
            this.menuCut = new System.Windows.Forms.MenuItem();
            this.menuCopy = new System.Windows.Forms.MenuItem();
            this.menuPaste = new System.Windows.Forms.MenuItem();
            this.menuRename = new System.Windows.Forms.MenuItem();
            this.menuDelete = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuSort = new System.Windows.Forms.MenuItem();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.toolBar1});
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 24);
            this.panel1.TabIndex = 0;
            // 
            // toolBar1
            // 
            this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.moveUpButton,
            this.moveDownButton});
            this.toolBar1.Divider = false;
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(200, 23);
            this.toolBar1.TabIndex = 0;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // moveUpButton
            // 
            this.moveUpButton.ImageIndex = 16;
            this.moveUpButton.ToolTipText = "Move Up";
            // 
            // moveDownButton
            // 
            this.moveDownButton.ImageIndex = 15;
            this.moveDownButton.ToolTipText = "Move Down";
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEdit,
            this.menuItem3,
            this.menuDependencies,
            this.menuSep1,
            this.menuAdd,
            this.menuCut,
            this.menuCopy,
            this.menuPaste,
            this.menuRename,
            this.menuDelete,
            this.menuItem1,
            this.menuSort});
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // menuEdit
            // 
            this.menuEdit.DefaultItem = true;
            this.menuEdit.Index = 0;
            this.menuEdit.Text = "Open";
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Text = "-";
            // 
            // menuDependencies
            // 
            this.menuDependencies.Index = 2;
            this.menuDependencies.Text = "Dependencies...";
            this.menuDependencies.Click += new System.EventHandler(this.menuDependencies_Click);
            // 
            // menuSep1
            // 
            this.menuSep1.Index = 3;
            this.menuSep1.Text = "-";
            // 
            // menuAdd
            // 
            this.menuAdd.Index = 4;
            this.menuAdd.Text = "Add";
            // 
            // menuCut
            // 
            this.menuCut.Index = 5;
            this.menuCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.menuCut.ShowShortcut = false;
            this.menuCut.Text = "Cut";
            this.menuCut.Click += new System.EventHandler(this.OnCutMenuItemClick);
            // 
            // menuCopy
            // 
            this.menuCopy.Index = 6;
            this.menuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.menuCopy.ShowShortcut = false;
            this.menuCopy.Text = "Copy";
            this.menuCopy.Click += new System.EventHandler(this.OnCopyMenuItemClick);
            // 
            // menuPaste
            // 
            this.menuPaste.Index = 7;
            this.menuPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.menuPaste.ShowShortcut = false;
            this.menuPaste.Text = "Paste";
            this.menuPaste.Click += new System.EventHandler(this.OnPasteMenuItemClick);
            // 
            // menuRename
            // 
            this.menuRename.Index = 8;
            this.menuRename.Text = "Rename";
            this.menuRename.Click += new System.EventHandler(this.OnRenameMenuItemClick);
            // 
            // menuDelete
            // 
            this.menuDelete.Index = 9;
            this.menuDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.menuDelete.ShowShortcut = false;
            this.menuDelete.Text = "Delete";
            this.menuDelete.Click += new System.EventHandler(this.OnDeleteMenuItemClick);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 10;
            this.menuItem1.Text = "-";
            // 
            // menuSort
            // 
            this.menuSort.Index = 11;
            this.menuSort.Text = "Sort by Name";
            this.menuSort.Click += new System.EventHandler(this.menuSort_Click);
            // 
            // ToolWindowBaseCtrl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panel1});
            this.Name = "ToolWindowBaseCtrl";
            this.Size = new System.Drawing.Size(200, 248);
            this.Resize += new System.EventHandler(this.ToolWindowBaseCtrl_Resize);
            this.Load += new System.EventHandler(this.ToolWindowBaseCtrl_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region ItemsControl
        /// <summary>
        /// Null until ItemsControl is assigned; the type tests below then fail and no button or
        /// menu entry is enabled.
        /// </summary>
        Control itemsControl;
        public Control ItemsControl
		{
			get
			{
				return itemsControl;
			}

			set
			{
				// Only a TreeView or ListView gets the selection and label-edit hooks; any other
				// control still gets the Enter hook and the layout.
				itemsControl = value;
                itemsControl.Enter += new EventHandler(OnItemsControlEnter);
				TreeView tree = itemsControl as TreeView;
				if (tree != null)
				{
					tree.AfterLabelEdit += new NodeLabelEditEventHandler(tree_AfterLabelEdit);
					tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
				}
				ListView list = itemsControl as ListView;
				if (list != null)
				{
					list.AfterLabelEdit += new LabelEditEventHandler(list_AfterLabelEdit);
					list.SelectedIndexChanged += new EventHandler(list_SelectedIndexChanged);
				}

				// Sizing runs at once so the new control sits under the toolbar without waiting
				// for a Resize.
				RefreshTreeListSize();
			}
		}

        private void OnItemsControlEnter(object sender, EventArgs e)
        {
            RefreshToolButtonStates();
        }

        private void list_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshToolButtonStates();
        }

		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			RefreshToolButtonStates();
		}

		private void tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// The tag of the selected node, not e.Node, is passed; with no selection the designer
			// receives null.
			object objNodeTag = null;
			if (itemsControl is TreeView)
			{
				TreeView tree = (TreeView)itemsControl;
				if (tree.SelectedNode != null)
				{
					objNodeTag = tree.SelectedNode.Tag;
				}
			}
			MainForm.SchemaDesigner.RefreshDesigner(objNodeTag, true);
		}

		private void list_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			object objNodeTag = null;
			if (itemsControl is ListView)
			{
				ListView list = (ListView)itemsControl;
				// Only a single selected item yields a tag; zero or several selected items pass
				// null.
				if (list.SelectedItems.Count == 1)
				{
					objNodeTag = list.SelectedItems[0].Tag;
				}
			}
			MainForm.SchemaDesigner.RefreshDesigner(objNodeTag, true);
		}
		#endregion

		#region Text property

		public override string Text
		{
			get
			{
				return base.Text;
			}

			set
			{
				base.Text = value;
				// Only a ToolWindowContainerCtrl parent gets its caption label updated.
				if (Parent is ToolWindowContainerCtrl)
				{
					ToolWindowContainerCtrl container = (ToolWindowContainerCtrl)Parent;
					container.captionLabel.Text = value;
				}
			}
		}
		#endregion

		#region RedimientoAutomatico
		private void RefreshTreeListSize()
		{
			if (itemsControl != null)
			{
				// The control fills the area under the toolbar panel: with a client height of 248
				// and a panel height of 24 it is placed at top 24 with height 224.
				itemsControl.Top = panel1.Height;
				itemsControl.Left = 0;
				itemsControl.Height = this.ClientSize.Height - panel1.Height;
				itemsControl.Width = panel1.Width;
			}
		}

		private void ToolWindowBaseCtrl_Resize(object sender, System.EventArgs e)
		{
			RefreshTreeListSize();
		}
		#endregion

		#region ContextMenu
        private void contextMenu1_Popup(object sender, EventArgs e)
        {
            RefreshContextMenuState();
        }

        public virtual void RefreshContextMenuState()
        {
            // A tree enables Dependencies only for a selected node that carries a tag.
            if (itemsControl is TreeView)
            {
                TreeView tree = (TreeView)ItemsControl;
                menuDependencies.Enabled = (tree.SelectedNode != null && tree.SelectedNode.Tag != null);
            }
            else if (itemsControl is ListView)
            {
                ListView list = (ListView)ItemsControl;
                // With no selected list item, Enabled is not touched and keeps its last value.
                if (list.SelectedItems.Count > 0)
                {
                    menuDependencies.Enabled = (list.SelectedItems[0].Tag != null);
                }
            }
        }
        #endregion

        #region Virtual methods

        /// <summary>
        /// Empty hooks: derived windows override the ones they support, and the base does nothing
        /// for the rest.
        /// </summary>
        protected virtual void OnCopyClick()
		{
		}

		protected virtual void OnCutClick()
		{
		}

		protected virtual void OnPasteClick()
		{
		}

		protected virtual void OnDeleteClick()
		{
		}

		protected virtual void OnRenameClick()
		{
		}

		protected virtual void OnSortClick()
		{
		}

        protected virtual void OnMoveUp()
        {
        }

        protected virtual void OnMoveDown()
        {
        }
        #endregion

        #region Edit Handling
        internal void OnCutMenuItemClick(object sender, System.EventArgs e)
        {
            // While a tree label is being edited, the cut goes to its edit box and the item-level
            // hook is skipped; copy, paste and delete below follow the same pattern.
            if (ProcessAccelerator(WM_CUT, 0, 0))
            {
                return;
            }
            this.OnCutClick();
        }

        internal void OnCopyMenuItemClick(object sender, System.EventArgs e)
        {
            if (ProcessAccelerator(WM_COPY, 0, 0))
            {
                return;
            }
            this.OnCopyClick();
        }

        internal void OnPasteMenuItemClick(object sender, System.EventArgs e)
        {
            if (ProcessAccelerator(WM_PASTE, 0, 0))
            {
                return;
            }
            this.OnPasteClick();
        }

        internal void OnRenameMenuItemClick(object sender, System.EventArgs e)
        {
            // Rename is not routed through ProcessAccelerator.
            this.OnRenameClick();
        }

        internal void OnDeleteMenuItemClick(object sender, System.EventArgs e)
        {
            if (ProcessAccelerator(WM_KEYDOWN, VK_DELETE, 0))
            {
                return;
            }
            this.OnDeleteClick();
        }

        private void menuSort_Click(object sender, System.EventArgs e)
        {
            this.OnSortClick();
        }

        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Buttons are matched by reference to these two fields, so other toolbar buttons added
            // by derived classes do nothing here.
            if (e.Button.Equals(moveDownButton))
            {
                this.OnMoveDown();
            }
            else if (e.Button.Equals(moveUpButton))
            {
                this.OnMoveUp();
            }
        }
        #endregion

        #region ToolBar handling
        private void ToolWindowBaseCtrl_Load(object sender, EventArgs e)
        {
            // Keep toolbuttons in position - they are always inserted at index 0
            toolBar1.Buttons.Remove(moveUpButton);
            toolBar1.Buttons.Remove(moveDownButton);
            // AddRange appends, so once removed the pair ends up after any buttons that derived
            // classes inserted, in up then down order.
            toolBar1.Buttons.AddRange(new ToolBarButton[] { moveUpButton, moveDownButton });

            RefreshToolButtonStates();
        }

        protected virtual void RefreshToolButtonStates()
        {
            // Set button states
            bool allowUp = false;
            bool allowDown = false;
            if (itemsControl is TreeView)
            {
                TreeView tree = (TreeView)itemsControl;
                // Tree moves stay within one level: NextNode and PrevNode are null at the ends of
                // the node's own siblings.
                if (tree.SelectedNode != null && tree.SelectedNode.Tag != null)
                {
                    allowDown = (tree.SelectedNode.NextNode != null);
                    allowUp = (tree.SelectedNode.PrevNode != null);
                }
            }
            else if (itemsControl is ListView)
            {
                ListView list = (ListView)itemsControl;
                if (list.SelectedItems.Count == 1 && list.SelectedItems[0].Tag != null)
                {
                    // For a list of 5 with the selected item at index 4, down is false and up is
                    // true.
                    allowDown = (list.SelectedItems[0].Index < list.Items.Count - 1);
                    allowUp = (list.SelectedItems[0].Index > 0);
                }
            }
            moveUpButton.Enabled = allowUp;
            moveDownButton.Enabled = allowDown;
        }
        #endregion

        #region Message Helper
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_CUT = 0x0300;
        private const int WM_COPY = 0x0301;
        private const int WM_PASTE = 0x0302;
        private const int VK_DELETE = 0x2E;
        private const int TVM_GETEDITCONTROL = 0x110F;

        protected bool ProcessAccelerator(int msg, int wparam, int lparam)
        {
            // The native message is forwarded only on these platform IDs; elsewhere this returns
            // false and the caller's hook runs.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT || Environment.OSVersion.Platform == PlatformID.Win32Windows)
            {
                TreeView tree = ItemsControl as TreeView;
                if (tree != null && tree.SelectedNode != null && tree.SelectedNode.IsEditing)
                {
                    IntPtr hwnd;
                    // TVM_GETEDITCONTROL returns the handle of the tree's label edit box, which
                    // then receives the message with the given wparam and lparam; returning true
                    // tells the caller the command was handled.
                    hwnd = NativeWindowMethods.SendMessage(tree.Handle, TVM_GETEDITCONTROL, IntPtr.Zero, IntPtr.Zero);
                    NativeWindowMethods.SendMessage(hwnd, msg, new IntPtr(wparam), new IntPtr(lparam));
                    return true;
                }
            }
            return false;
        }

        private void menuDependencies_Click(object sender, System.EventArgs e)
        {
            if (ItemsControl is TreeView)
            {
                TreeView tree = (TreeView)ItemsControl;
                if (tree.SelectedNode != null && tree.SelectedNode.Tag != null)
                {
                    MainForm.SchemaDesigner.ShowDependencies(tree.SelectedNode.Tag);
                }
            }
            else if (ItemsControl is ListView)
            {
                ListView list = (ListView)ItemsControl;
                // With several items selected, the first one's tag is used.
                if (list.SelectedItems.Count > 0 && list.SelectedItems[0].Tag != null)
                {
                    MainForm.SchemaDesigner.ShowDependencies(list.SelectedItems[0].Tag);
                }
            }
        }
        #endregion
    }
}
