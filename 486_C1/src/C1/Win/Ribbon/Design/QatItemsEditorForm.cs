/*
 * A design-time dialog for editing either the Quick Access Toolbar's items or its menu items. The
 * left tree mirrors the ribbon: the application menu, tabs, contextual tab groups and the items in
 * QatItemsHolder. The right list holds the current selection, in order. Each list entry wraps a
 * tree node, so it reuses that node's text and icon. A node's gray ForeColor is the one shared
 * marker for "cannot be added now": it is set for tabs, tab groups, items the ribbon element
 * rejects, and nodes already in the list, and cleared again when an entry is removed. The caller
 * reads the result through QatList.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Holds both panes and keeps them in step through the tree nodes' ForeColor.
	/// </summary>
	internal class QatItemsEditorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Ribbon toolbar being edited; its OwnerControl is cast to C1Ribbon when the tree is
		/// built.
		/// </summary>
		private RibbonQat _qat;
		/// <summary>
		/// Either qat.Items or qat.MenuItems, depending on the mode; only read, to seed the list.
		/// </summary>
		private RibbonQatItemCollection _items;
		/// <summary>
		/// True in menu-item mode, where separators are also grayed out in the tree.
		/// </summary>
		private bool _showMenuItems;
		#region MyListItem Class

		/// <summary>
		/// List entry that points at a tree node rather than copying data, so the draw handler can
		/// read the node's ImageIndex and removal can restore the node's color.
		/// </summary>
		internal class MyListItem
		{
			private TreeNode _node;
			public MyListItem(TreeNode node)
			{
				_node = node;
			}

			public TreeNode Node
			{
				get { return _node; }
			}

			public object Item
			{
				get { return _node.Tag; }
			}

			public override string ToString()
			{
				return _node.Text;
			}
		}
		#endregion


		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Button btnAddExisting;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblQatList;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		#region Constructor

		/// <summary>
		/// Sets the localized captions; the editing constructor chains here before setting its
		/// mode-specific texts.
		/// </summary>
		public QatItemsEditorForm()
		{
			InitializeComponent();
			this.btnOK.Text = DesignStrings.MiscStrings.Ok;
			this.btnCancel.Text = DesignStrings.MiscStrings.Cancel;
			this.label1.Text = DesignStrings.MiscStrings.ExistingItems;
			this.lblQatList.Text = DesignStrings.MiscStrings.QatItems;
			this.Text = DesignStrings.MiscStrings.QatItemsCE;
		}

		/// <summary>
		/// Picks the collection and texts for the mode, then fills the image list and builds both
		/// panes.
		/// </summary>
		public QatItemsEditorForm(RibbonQat qat, bool showMenuItems) : this()
		{
			_qat = qat;
			_showMenuItems = showMenuItems;
			if (!showMenuItems)
			{
				_items = qat.Items;
				this.Text = DesignStrings.MiscStrings.QatItemsCE;
				this.lblQatList.Text = DesignStrings.MiscStrings.QatItems;
				this.toolTip1.SetToolTip(this.btnAddExisting, DesignStrings.MiscStrings.AddToQuickAccessToolbar);
				this.toolTip1.SetToolTip(this.btnRemove, DesignStrings.MiscStrings.RemoveFromQat);
			}
			else
			{
				_items = qat.MenuItems;
				this.Text = DesignStrings.MiscStrings.QatMenuCE;
				this.lblQatList.Text = DesignStrings.MiscStrings.QatMenuItems;
				this.toolTip1.SetToolTip(this.btnAddExisting, DesignStrings.MiscStrings.AddToHotItemList);
				this.toolTip1.SetToolTip(this.btnRemove, DesignStrings.MiscStrings.RemoveFromHot);
			}
			this.toolTip1.SetToolTip(this.btnDown, DesignStrings.MiscStrings.MoveDown);
			this.toolTip1.SetToolTip(this.btnUp, DesignStrings.MiscStrings.MoveUp);
			
			// Insertion order fixes the fallback indices used by AddTabGroup, AddTab, AddGroup and
			// AddItem: 0 tab, 1 group, 2 gallery, through 20 contextual tab group. Per-item icons
			// added later get indices 21 and up, so these 21 images must be added before
			// PopulateTree runs.
			ImageList.ImageCollection images = this.imageList1.Images;
			images.Add(ImageUtil.RibbonTab);
			images.Add(ImageUtil.RibbonGroup);
			images.Add(ImageUtil.RibbonGallery);
			images.Add(ImageUtil.RibbonColorPicker);
			images.Add(ImageUtil.RibbonSplitButton);
			images.Add(ImageUtil.RibbonDatePicker);
			images.Add(ImageUtil.RibbonComboBox);
			images.Add(ImageUtil.RibbonMenu);
			images.Add(ImageUtil.RibbonSeparator);
			images.Add(ImageUtil.RibbonToggleGroup);
			images.Add(ImageUtil.RibbonToolBar);
			images.Add(ImageUtil.RibbonCheckBox);
			images.Add(ImageUtil.RibbonTextBox);
			images.Add(ImageUtil.RibbonLabel);
			images.Add(ImageUtil.RibbonToggleButton);
			images.Add(ImageUtil.RibbonButton);
			images.Add(ImageUtil.RibbonProgressBar);
			images.Add(ImageUtil.RibbonTrackBar);
			images.Add(ImageUtil.RibbonNumericBox);
			images.Add(ImageUtil.RibbonTimePicker);
			images.Add(ImageUtil.RibbonContextualTabGroup);


			PopulateTree();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Walks the list in display order and returns a clone of each RibbonItem or RibbonGroup it
		/// finds; any other tag is skipped. For example, a list holding a button then a group
		/// yields two clones in that order.
		/// </summary>
		internal ArrayList QatList
		{
			get
			{
				int count = this.listBox1.Items.Count;
				ArrayList list = new ArrayList(count);
				for (int i = 0; i < count; i++)
				{
					MyListItem listItem = (MyListItem)this.listBox1.Items[i];

					RibbonItem ri = listItem.Item as RibbonItem;
					if (ri != null)
						list.Add(ri.Clone());
					else
					{
						RibbonGroup rg = listItem.Item as RibbonGroup;
						if (rg != null)
							list.Add(rg.Clone());
					}
				}
				return list;
			}
		}

		#endregion

		#region Populate Controls

		/// <summary>
		/// Contextual tab groups are always grayed and use fixed image 20; their tabs are added
		/// beneath them.
		/// </summary>
		private void AddTabGroup(TreeNodeCollection tnc, RibbonContextualTabGroup tabGroup)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemDisplayName(tabGroup);
			node.Tag = tabGroup;
			int index = 20; //contextual tab group
			node.ImageIndex = index;
			node.SelectedImageIndex = index;

			node.ForeColor = SystemColors.GrayText;
			tnc.Add(node);

			foreach (RibbonTab tab in tabGroup.Tabs)
				AddTab(node.Nodes, tab);
		}

		/// <summary>
		/// Uses the tab's small icon if it has a bitmap source; Images.Add returns the new index.
		/// Otherwise it falls back to image 0. Tabs are grayed, so they can only be expanded, never
		/// added.
		/// </summary>
		private void AddTab(TreeNodeCollection tnc, RibbonTab tab)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemDisplayName(tab);
			node.Tag = tab;
			int index = 0;
			C1BitmapIcon icon = tab.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) as C1BitmapIcon;
			if (icon != null && icon.Source != null)
				index = this.imageList1.Images.Add(icon.Source, Color.Transparent);
			node.ImageIndex = index;
			node.SelectedImageIndex = index;
			
			node.ForeColor = SystemColors.GrayText;
			tnc.Add(node);

			foreach (RibbonGroup group in tab.Groups)
				AddGroup(node.Nodes, group);
		}

		/// <summary>
		/// Groups are not grayed, so a whole group can be added to the list; the fallback image is
		/// 1.
		/// </summary>
		private void AddGroup(TreeNodeCollection tnc, RibbonGroup group)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemDisplayName(group);
			node.Tag = group;
			int index = 1;
			C1BitmapIcon icon = group.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) as C1BitmapIcon;
			if (icon != null && icon.Source != null)
				index = this.imageList1.Images.Add(icon.Source, Color.Transparent);
			node.ImageIndex = index;
			node.SelectedImageIndex = index;
			tnc.Add(node);

			foreach (RibbonItem item in group.Items)
				AddItem(node.Nodes, item);
		}

		/// <summary>
		/// Builds one node for an item and recurses into its children, so nested menus and
		/// containers show up as subtrees.
		/// </summary>
		private void AddItem(TreeNodeCollection tnc, RibbonItem item)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemDisplayName(item);
			node.Tag = item;
			// Kept when the item has no usable icon and none of the type tests below match.
			int imageIndex = 15; // Button
			bool iconUsed = false;
			RibbonIconItem iri = item as RibbonIconItem;
			if (iri != null)
			{
				C1BitmapIcon icon = iri.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) as C1BitmapIcon;
				if (icon != null && icon.Source != null)
				{
					imageIndex = this.imageList1.Images.Add(icon.Source, Color.Transparent);
					iconUsed = true;
				}
			}
			// The tests run top to bottom and the first match wins, so a type that passes several
			// tests gets the earlier index.
			if (!iconUsed)
			{
				if (item is RibbonListItem)
					imageIndex = 1;
				else if (item is RibbonGallery)
					imageIndex = 2;
				else if (item is RibbonColorPicker || item is RibbonColorPickerItem)
					imageIndex = 3;
				else if (item is RibbonSplitButton)
					imageIndex = 4;
				else if (item is RibbonDatePicker)
					imageIndex = 5;
				else if (item is RibbonComboBox)
					imageIndex = 6;
				else if (item is RibbonDropDownBase)
					imageIndex = 7;
				else if (item is RibbonSeparator)
					imageIndex = 8;
				else if (item is RibbonToggleGroup)
					imageIndex = 9;
				else if (item is RibbonItemContainer)
					imageIndex = 10;
				else if (item is RibbonCheckBox)
					imageIndex = 11;
				else if (item is RibbonTextBox)
					imageIndex = 12;
				else if (item is RibbonLabel)
					imageIndex = 13;
				else if (item is RibbonToggleButton)
					imageIndex = 14;
				else if (item is RibbonButton || item is RibbonGalleryItem)
					imageIndex = 15;
				else if (item is RibbonProgressBar)
					imageIndex = 16;
				else if (item is RibbonTrackBar)
					imageIndex = 17;
				else if (item is RibbonNumericBox)
					imageIndex = 18;
				else if (item is RibbonTimePicker)
					imageIndex = 19;
			}
			node.ImageIndex = imageIndex;
			node.SelectedImageIndex = imageIndex;
			tnc.Add(node);

			// Graying here makes the node unaddable in both AddExisting and the add button
			// handler.
			if (!item.XRibbonElement.CanBeAddedToQat || (item is RibbonSeparator && _showMenuItems))
				node.ForeColor = SystemColors.GrayText;

			// Color and date pickers get no child nodes at all.
			if (!(item is RibbonColorPicker) && !(item is RibbonDatePicker)) // colorpicker and datepicker don't have any sub-items
			{
				IRibbonItem ri = item;
				// add all direct children
				if (!(item is RibbonComboBox))	// combobox items are not usable at all in the QAT
				{
					RibbonItemCollectionBase ic = ri.GetItems(ItemListType.Items);
					if (ic != null)
					{
						foreach (RibbonItem rItem in ic)
							AddItem(node.Nodes, rItem);
					}
				}
				// add the right pane items
				if (item is RibbonApplicationMenu)
				{
					RibbonItemCollectionBase ic = ri.GetItems(ItemListType.RightPaneItems);
					if (ic != null)
					{
						foreach (RibbonItem rItem in ic)
							AddItem(node.Nodes, rItem);
					}
				}
				// add the extra items
				RibbonItemCollectionBase ic2 = ri.GetItems(ItemListType.ExtraItems);
				if (ic2 != null)
				{
					foreach (RibbonItem rItem in ic2)
						AddItem(node.Nodes, rItem);
				}
			}
		}
		#endregion

		#region Other Private Methods

		/// <summary>
		/// Depth-first search that matches by reference on the node's Tag. It returns the first
		/// hit, or null when nothing matches.
		/// </summary>
		private TreeNode FindNode(TreeNodeCollection nodes, RibbonItem item)
		{
			TreeNode node = null;
			foreach (TreeNode n in nodes)
			{
				RibbonItem ri = n.Tag as RibbonItem;
				if (ri != null && ri == item)
				{
					node = n;
					break;
				}
				node = FindNode(n.Nodes, item);
				if (node != null)
					break;
			}

			return node;
		}

		/// <summary>
		/// Same search as the item overload, but it compares Tags as RibbonGroup.
		/// </summary>
		private TreeNode FindNode(TreeNodeCollection nodes, RibbonGroup group)
		{
			TreeNode node = null;
			foreach (TreeNode n in nodes)
			{
				RibbonGroup rg = n.Tag as RibbonGroup;
				if (rg != null && rg == group)
				{
					node = n;
					break;
				}
				node = FindNode(n.Nodes, group);
				if (node != null)
					break;
			}

			return node;
		}

		/// <summary>
		/// A null or grayed node is ignored, so an item appears in the list at most once. Graying
		/// it after adding is what blocks a second add.
		/// </summary>
		private void AddExisting(TreeNode node)
		{
			if (node != null && node.ForeColor != SystemColors.GrayText)
			{
				listBox1.Items.Add(new MyListItem(node));
				node.ForeColor = SystemColors.GrayText;
			}
		}

		/// <summary>
		/// Maps each current entry back to its tree node. Group buttons resolve through InnerGroup;
		/// other entries use Original when it is set. An entry whose node is not found, or is
		/// grayed, silently stays out of the list.
		/// </summary>
		private void PopulateList()
		{
			foreach (RibbonItem node in _items)
			{
				TreeNode tn;
				if (node is RibbonQatGroupButton)
					tn = FindNode(this.treeView1.Nodes, ((RibbonQatGroupButton)node).InnerGroup);
				else
					tn = FindNode(this.treeView1.Nodes, node.Original ?? node); // a toolbar entry is a copy of the item it stands for
				
				AddExisting(tn);
			}
		}

		/// <summary>
		/// The whole tree must exist before PopulateList, because that method only searches
		/// existing nodes. Begin/EndUpdate suppress repainting while hundreds of nodes may be
		/// added.
		/// </summary>
		private void PopulateTree()
		{
			C1Ribbon ribbon = (C1Ribbon)_qat.OwnerControl;
			TreeNodeCollection tnc = this.treeView1.Nodes;
			this.treeView1.BeginUpdate();
			tnc.Clear();

			AddItem(tnc, ribbon.ApplicationMenu);

			foreach (RibbonTab tab in ribbon.Tabs)
				AddTab(tnc, tab);

			foreach (RibbonContextualTabGroup tg in ribbon.ContextualTabGroups)
				AddTabGroup(tnc, tg);

			foreach (RibbonItem item in ribbon.QatItemsHolder)
				AddItem(tnc, item);

			PopulateList();

			this.treeView1.EndUpdate();

			this.treeView1.CollapseAll();
		}

		/// <summary>
		/// Example with 3 entries and index 2 selected: Up is enabled (2 &gt; 0) and Down is
		/// disabled (2 &lt; 2 is false).
		/// </summary>
		private void SyncButtons()
		{
			if (this.listBox1.SelectedIndex >= 0)
			{
				this.btnUp.Enabled = this.listBox1.SelectedIndex > 0;
				this.btnDown.Enabled = this.listBox1.SelectedIndex < this.listBox1.Items.Count - 1;
				this.btnRemove.Enabled = true;
			}
			else
			{
				this.btnUp.Enabled = false;
				this.btnDown.Enabled = false;
				this.btnRemove.Enabled = false;
			}
		}

		#endregion

		#region Event Handlers

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SyncButtons();
		}

		/// <summary>
		/// A negative index is passed when the list has nothing to draw. The icon is drawn 2px in
		/// from the corner, and the text starts 2px past the icon's width.
		/// </summary>
		private void listBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (e.Index < 0)
				return;
			MyListItem item = this.listBox1.Items[e.Index] as MyListItem;
			Image img = this.imageList1.Images[item.Node.ImageIndex];
			e.DrawBackground();
			Point p = e.Bounds.Location;
			p.Offset(2, 2);
			e.Graphics.DrawImage(img, p);
			using (Brush br = new SolidBrush(e.ForeColor))
			{
				p.Offset(img.Width + 2, 0);
				e.Graphics.DrawString(item.ToString(), e.Font, br, p);
			}
		}

		/// <summary>
		/// A fixed 20px height fits the 16px icons plus the 2px drawing offset.
		/// </summary>
		private void listBox1_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			e.ItemHeight = 20;
		}

		/// <summary>
		/// Uses the same gray marker as AddExisting, so the button state matches what a click would
		/// do.
		/// </summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			this.btnAddExisting.Enabled = (e.Node != null) && (e.Node.ForeColor != SystemColors.GrayText);
		}

		private void btnAddExisting_Click(object sender, System.EventArgs e)
		{
			AddExisting(this.treeView1.SelectedNode);
			this.treeView1.Focus();
		}

		/// <summary>
		/// Resetting the node's color to ControlText makes the item addable again.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			int idx = this.listBox1.SelectedIndex;
			if (idx >= 0)
			{
				MyListItem item = (MyListItem)this.listBox1.SelectedItem;
				item.Node.ForeColor = SystemColors.ControlText;
				this.listBox1.Items.Remove(item);
				try
				{
					// Keeps the selection at the same position, clamped to the new end. Removing
					// index 2 of 3 leaves 2 entries and selects index 1; an emptied list gets -1.
					if (idx >= this.listBox1.Items.Count)
						idx = this.listBox1.Items.Count - 1;
					this.listBox1.SelectedIndex = idx;
				}
				catch (Exception)
				{
				}
			}
			this.listBox1.Focus();
		}

		/// <summary>
		/// Remove then insert at idx - 1 swaps the entry with its upper neighbor. Reselecting by
		/// object, rather than by index, keeps the moved entry highlighted.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			int idx = this.listBox1.SelectedIndex;
			if (idx > 0)
			{
				object o = this.listBox1.SelectedItem;
				this.listBox1.Items.Remove(o);
				this.listBox1.Items.Insert(idx - 1, o);
				this.listBox1.SelectedItem = o;
				SyncButtons();
				this.listBox1.Focus();
			}
		}

		/// <summary>
		/// Mirror of btnUp_Click; the bound check stops the last entry from moving past the end.
		/// </summary>
		private void btnDown_Click(object sender, System.EventArgs e)
		{
			int idx = this.listBox1.SelectedIndex;
			if (idx >= 0 && idx < this.listBox1.Items.Count - 1)
			{
				object o = this.listBox1.SelectedItem;
				this.listBox1.Items.Remove(o);
				this.listBox1.Items.Insert(idx + 1, o);
				this.listBox1.SelectedItem = o;
				SyncButtons();
				this.listBox1.Focus();
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The image list and tooltip were created on components, so disposing the container
			// releases them.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QatItemsEditorForm));
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnAddExisting = new System.Windows.Forms.Button();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.lblQatList = new System.Windows.Forms.Label();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Location = new System.Drawing.Point(16, 30);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.Size = new System.Drawing.Size(266, 257);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnAddExisting
			// 
			this.btnAddExisting.Enabled = false;
			this.btnAddExisting.Location = new System.Drawing.Point(288, 140);
			this.btnAddExisting.Name = "btnAddExisting";
			this.btnAddExisting.Size = new System.Drawing.Size(33, 27);
			this.btnAddExisting.TabIndex = 1;
			this.btnAddExisting.Text = ">";
			this.btnAddExisting.UseVisualStyleBackColor = true;
			this.btnAddExisting.Click += new System.EventHandler(this.btnAddExisting_Click);
			// 
			// listBox1
			// 
			this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBox1.FormattingEnabled = true;
			this.listBox1.Location = new System.Drawing.Point(327, 30);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(230, 257);
			this.listBox1.TabIndex = 2;
			this.listBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
			this.listBox1.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBox1_MeasureItem);
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(430, 322);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 25);
			this.btnOK.TabIndex = 7;
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(516, 322);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(0, 13);
			this.label1.TabIndex = 9;
			// 
			// lblQatList
			// 
			this.lblQatList.AutoSize = true;
			this.lblQatList.Location = new System.Drawing.Point(327, 10);
			this.lblQatList.Name = "lblQatList";
			this.lblQatList.Size = new System.Drawing.Size(0, 13);
			this.lblQatList.TabIndex = 10;
			// 
			// btnRemove
			// 
			this.btnRemove.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRemove.BackgroundImage")));
			this.btnRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnRemove.Enabled = false;
			this.btnRemove.Location = new System.Drawing.Point(563, 140);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(33, 27);
			this.btnRemove.TabIndex = 5;
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnDown
			// 
			this.btnDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDown.BackgroundImage")));
			this.btnDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnDown.Enabled = false;
			this.btnDown.Location = new System.Drawing.Point(563, 63);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(33, 27);
			this.btnDown.TabIndex = 4;
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUp
			// 
			this.btnUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUp.BackgroundImage")));
			this.btnUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnUp.Enabled = false;
			this.btnUp.Location = new System.Drawing.Point(563, 30);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(33, 27);
			this.btnUp.TabIndex = 3;
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// label2
			// 
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Location = new System.Drawing.Point(16, 306);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(580, 2);
			this.label2.TabIndex = 11;
			// 
			// QatItemsEditorForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(609, 361);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblQatList);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.btnAddExisting);
			this.Controls.Add(this.treeView1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QatItemsEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
