/*
 * A dialog that edits which ribbon elements a quick access toolbar shows, either its item list or
 * its menu item list. The constructor fills a tree with the owning ribbon's application menu,
 * tabs, contextual tab groups and QAT holder items. It then moves the entries already in the
 * edited collection into the list box on the right. Gray text on a tree node means it cannot be
 * added, either because the element is not allowed or because it is already listed. Adding and
 * removing switch that color, so it also serves as the record of what is in the list. The caller
 * reads QatList to get clones of the listed elements in their list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.Ribbon.Design
{
	internal class QatItemsEditorForm : System.Windows.Forms.Form
	{
		private RibbonQat _qat;
		/// <summary>
		/// Either the QAT's Items or its MenuItems, chosen by showMenuItems. PopulateList reads it
		/// to preselect entries.
		/// </summary>
		private RibbonQatItemCollection _items;
		private bool _showMenuItems;
		private System.ComponentModel.IContainer components;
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

		/// <summary>
		/// Sets only the localized texts. _qat stays null and PopulateTree is not called, so the
		/// tree stays empty.
		/// </summary>
		public QatItemsEditorForm()
		{
			this.InitializeComponent();
			btnOK.Text = Localization.DesignStrings.MiscStrings.Ok;
			btnCancel.Text = Localization.DesignStrings.MiscStrings.Cancel;
			label1.Text = Localization.DesignStrings.MiscStrings.ExistingItems;
			lblQatList.Text = Localization.DesignStrings.MiscStrings.QatItems;
			this.Text = Localization.DesignStrings.MiscStrings.QatItemsCE;
		}

		public QatItemsEditorForm(RibbonQat qat, bool showMenuItems)
			: this()
		{
			_qat = qat;
			_showMenuItems = showMenuItems;

			if (!showMenuItems)
			{
				_items = qat.Items;
				this.Text = Localization.DesignStrings.MiscStrings.QatItemsCE;
				lblQatList.Text = Localization.DesignStrings.MiscStrings.QatItems;
		
		
				toolTip1.SetToolTip(btnAddExisting, Localization.DesignStrings.MiscStrings.AddToQuickAccessToolbar);
				toolTip1.SetToolTip(btnRemove, Localization.DesignStrings.MiscStrings.RemoveFromQat);
			}
			else
			{
				_items = qat.MenuItems;
				this.Text = Localization.DesignStrings.MiscStrings.QatMenuCE;
				lblQatList.Text = Localization.DesignStrings.MiscStrings.QatMenuItems;

		
				toolTip1.SetToolTip(btnAddExisting, Localization.DesignStrings.MiscStrings.AddToHotItemList);
				toolTip1.SetToolTip(btnRemove, Localization.DesignStrings.MiscStrings.RemoveFromHot);
			}

			toolTip1.SetToolTip(btnDown, Localization.DesignStrings.MiscStrings.MoveDown);
			toolTip1.SetToolTip(btnUp, Localization.DesignStrings.MiscStrings.MoveUp);

			// The order of these images matters, because the tree code uses fixed indexes that
			// match it: 0 tab, 1 group, 15 button, 20 contextual tab group. Icons the elements
			// carry themselves are appended after index 20. This list must be filled before
			// PopulateTree runs.
			ImageList.ImageCollection coll = imageList1.Images;
			coll.Add(ImageUtil.RibbonTab);
			coll.Add(ImageUtil.RibbonGroup);
			coll.Add(ImageUtil.RibbonGallery);
			coll.Add(ImageUtil.RibbonColorPicker);
			coll.Add(ImageUtil.RibbonSplitButton);
			coll.Add(ImageUtil.RibbonDatePicker);
			coll.Add(ImageUtil.RibbonComboBox);
			coll.Add(ImageUtil.RibbonMenu);
			coll.Add(ImageUtil.RibbonSeparator);
			coll.Add(ImageUtil.RibbonToggleGroup);
			coll.Add(ImageUtil.RibbonToolBar);
			coll.Add(ImageUtil.RibbonCheckBox);
			coll.Add(ImageUtil.RibbonTextBox);
			coll.Add(ImageUtil.RibbonLabel);
			coll.Add(ImageUtil.RibbonToggleButton);
			coll.Add(ImageUtil.RibbonButton);
			coll.Add(ImageUtil.RibbonProgressBar);
			coll.Add(ImageUtil.RibbonTrackBar);
			coll.Add(ImageUtil.RibbonNumericBox);
			coll.Add(ImageUtil.RibbonTimePicker);
			coll.Add(ImageUtil.RibbonContextualTabGroup);
			this.PopulateTree();
		}

		/// <summary>
		/// Builds the result in list box order and clones each ribbon item or group, so the caller
		/// gets new objects and not the ones shown in the tree. An entry whose tag is neither type
		/// is left out.
		/// </summary>
		internal System.Collections.ArrayList QatList
		{
			get
			{
				int count = listBox1.Items.Count;
				ArrayList list = new ArrayList(count);
				for (int i = 0; i < count; i++)
				{
					MyListItem mli = (MyListItem)listBox1.Items[i];
					RibbonItem ri = mli.Item as RibbonItem;
					if (ri != null)
						list.Add(ri.Clone());
					else
					{
						RibbonGroup rg = mli.Item as RibbonGroup;
						if (rg != null)
							list.Add(rg.Clone());
					}
				}
				return list;
			}
		}

		/// <summary>
		/// A contextual tab group always uses image 20 and is always gray, so it only groups the
		/// tabs placed under it.
		/// </summary>
		private void AddTabGroup(TreeNodeCollection tnc, RibbonContextualTabGroup tabGroup)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(tabGroup);
			node.Tag =  tabGroup;
			int imgIndex = 20;
			node.ImageIndex = imgIndex;
			node.SelectedImageIndex = imgIndex;

			node.ForeColor = SystemColors.GrayText;

			tnc.Add(node);
			foreach (RibbonTab tab in tabGroup.Tabs)
			{
				this.AddTab(node.Nodes, tab);
			}
			
		}

		/// <summary>
		/// Uses the tab's small bitmap icon when it has a source, adding it to imageList1 and using
		/// the returned index; otherwise it uses index 0. Tabs are gray, so only their groups and
		/// items can be added.
		/// </summary>
		private void AddTab(TreeNodeCollection tnc, RibbonTab tab)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(tab);
			node.Tag =  tab;
			int imgIndex = 0;
			C1BitmapIcon bitmapicon = tab.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) as C1BitmapIcon;
			if (bitmapicon != null && bitmapicon.Source != null)
			{
				imgIndex = imageList1.Images.Add(bitmapicon.Source, Color.Transparent);
			}
			node.ImageIndex = imgIndex;
			node.SelectedImageIndex = imgIndex;

			node.ForeColor = SystemColors.GrayText;

			tnc.Add(node);
			foreach (RibbonGroup group in tab.Groups)
			{
				this.AddGroup(node.Nodes, group);
			}
			
		}

		/// <summary>
		/// Unlike tabs, groups keep the normal text color, so a whole group can be added. If the
		/// group has no icon, index 1 is used.
		/// </summary>
		private void AddGroup(TreeNodeCollection tnc, RibbonGroup group)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(group);
			node.Tag =  group;
			int imgIndex = 1;
			C1BitmapIcon bitmapicon = group.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) as C1BitmapIcon;
			if (bitmapicon != null && bitmapicon.Source != null)
			{
				imgIndex = imageList1.Images.Add(bitmapicon.Source, Color.Transparent);
			}
			node.ImageIndex = imgIndex;
			node.SelectedImageIndex = imgIndex;

			tnc.Add(node);
			foreach (RibbonItem item in group.Items)
			{
				this.AddItem(node.Nodes, item);
			}
		}

		/// <summary>
		/// Adds an item and, through recursion, its child items.
		/// </summary>
		private void AddItem(TreeNodeCollection tnc, RibbonItem item)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(item);
			node.Tag = item;

			// Index 15 is the fallback. It is replaced by the item's own small bitmap icon if one
			// with a source exists; otherwise the type tests below choose the index.
			int imgIndex = 15;
			bool hasSet = false;
			RibbonIconItem ICitem = item as RibbonIconItem;
			if (ICitem != null)
			{
				C1BitmapIcon bitmapicon = ICitem.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) as C1BitmapIcon;
				if (bitmapicon != null)
				{
					if (bitmapicon.Source != null)
					{
						imgIndex = imageList1.Images.Add(bitmapicon.Source, Color.Transparent);
						hasSet = true;
					}
				}
			}
			if (!hasSet)
			{
				// The first type test that matches wins. An item that matches none keeps 15.
				if (item is RibbonListItem)
					imgIndex = 1;
				else if (item is RibbonGallery)
					imgIndex = 2;
				else if ((item is RibbonColorPicker || item is RibbonColorPickerItem))
					imgIndex = 3;
				else if (item is RibbonSplitButton)
					imgIndex = 4;
				else if (item is RibbonDatePicker)
					imgIndex = 5;
				else if (item is RibbonComboBox)
					imgIndex = 6;
				else if (item is RibbonDropDownBase)
					imgIndex = 7;
				else if (item is RibbonSeparator)
					imgIndex = 8;
				else if (item is RibbonToggleGroup)
					imgIndex = 9;
				else if (item is RibbonItemContainer)
					imgIndex = 10;
				else if (item is RibbonCheckBox)
					imgIndex = 11;
				else if (item is RibbonTextBox)
					imgIndex = 12;
				else if (item is RibbonLabel)
					imgIndex = 13;
				else if (item is RibbonToggleButton)
					imgIndex = 14;
				else if ((item is RibbonButton || item is RibbonGalleryItem))
					imgIndex = 15;
				else if (item is RibbonProgressBar)
					imgIndex = 16;
				else if (item is RibbonTrackBar)
					imgIndex = 17;
				else if (item is RibbonNumericBox)
					imgIndex = 18;
				else if (item is RibbonTimePicker)
					imgIndex = 19;
			}
			node.ImageIndex = imgIndex;
			node.SelectedImageIndex = imgIndex;
			tnc.Add(node);
			// Elements that the ribbon says cannot go on the QAT are grayed. Separators are grayed
			// only in menu mode, so a separator can be added to the toolbar list but not to the
			// menu list.
			if (!item.XRibbonElement.CanBeAddedToQat ||(item is RibbonSeparator && _showMenuItems))
				node.ForeColor= SystemColors.GrayText;

            // Color and date pickers show no children. Combo boxes skip their main items but still
            // show their extra items. The application menu also shows its right pane items.
            if (!(item is RibbonColorPicker) && !(item is RibbonDatePicker))
			{
				IRibbonItem iteml = item;
				RibbonItemCollectionBase myitemCollection;
				if (!(item is RibbonComboBox))
				{
					myitemCollection = iteml.GetItems(ItemListType.Items);
					if (myitemCollection != null)
					{
						foreach (RibbonItem it in myitemCollection)
						{
							this.AddItem(node.Nodes, it);
						}
					}
				}
                if (item is RibbonApplicationMenu)
                {
                    myitemCollection = iteml.GetItems(ItemListType.RightPaneItems);
                    if (myitemCollection != null)
                    {
                        foreach (RibbonItem it in myitemCollection)
                        {
                            this.AddItem(node.Nodes, it);
                        }
                    }
                }
                myitemCollection = iteml.GetItems(ItemListType.ExtraItems);
                if (myitemCollection != null)
                {
                    foreach (RibbonItem it in myitemCollection)
                    {
                        this.AddItem(node.Nodes, it);
                    }
                }
			}
		}


		/// <summary>
		/// Depth-first search by reference through the whole tree. It returns the first node whose
		/// tag is this item, or null if there is none.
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
				node = this.FindNode(n.Nodes, item);
				if (node != null)
					break;
			}
			return node;
		}

		/// <summary>
		/// The same search for a group. It is needed because a QAT entry can be a group button that
		/// wraps a group.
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
				node = this.FindNode(n.Nodes, group);
				if (node != null)
					break;
			}
			return node;
		}


		/// <summary>
		/// Skipping gray nodes keeps disallowed elements and duplicates out of the list. Once a
		/// node is added, it turns gray.
		/// </summary>
		private void AddExisting(TreeNode node)
		{
            if (node != null && (node.ForeColor != SystemColors.GrayText))
			{
				listBox1.Items.Add( new MyListItem(node));
				node.ForeColor = SystemColors.GrayText;
			}
		}

		/// <summary>
		/// Copies the edited collection into the list box in the same order, matching a group
		/// button through its inner group. An entry with no matching node, or whose node is already
		/// gray, is skipped without notice.
		/// </summary>
		private void PopulateList()
		{
			foreach (RibbonItem item in _items)
			{
				TreeNode node;
				RibbonQatGroupButton qgb = item as RibbonQatGroupButton;
				if (qgb != null)
				{
					node = this.FindNode(treeView1.Nodes, qgb.InnerGroup);
				}
				else
				{
					node = this.FindNode(treeView1.Nodes, item);
				}
				this.AddExisting(node);
			}
		}

		private void PopulateTree()
		{
			C1Ribbon rb = (C1Ribbon)_qat.OwnerControl;
			TreeNodeCollection tnc = treeView1.Nodes;
			treeView1.BeginUpdate();
			tnc.Clear();
			this.AddItem(tnc, rb.ApplicationMenu);
			foreach (RibbonTab tab in rb.Tabs)
			{
				this.AddTab(tnc, tab);
			}

			foreach (RibbonContextualTabGroup tabGroup in rb.ContextualTabGroups)
			{
				this.AddTabGroup(tnc, tabGroup);
			}

			foreach (RibbonItem item in rb.QatItemsHolder)
			{
				this.AddItem(tnc, item);
			}
			// Must run after every tree node exists, because it looks nodes up and grays them.
			this.PopulateList();
			treeView1.EndUpdate();
			treeView1.CollapseAll();
		}

		/// <summary>
		/// For example, with 3 entries and index 2 selected, Up is on and Down is off. With no
		/// selection, all three buttons are off.
		/// </summary>
		private void SyncButtons()
		{
			int selIndex = listBox1.SelectedIndex;
			int count = listBox1.Items.Count;
			if (selIndex >= 0)
			{
				btnUp.Enabled = selIndex > 0;
				btnDown.Enabled = selIndex < (count - 1);
				btnRemove.Enabled = true;
			}
			else
			{
				btnUp.Enabled = false;
				btnDown.Enabled = false;
				btnRemove.Enabled = false;
			}
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.SyncButtons();
		}

		private void listBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// The index can be negative, for example when the list has no entries, and then there
			// is nothing to draw.
			if (e.Index < 0)
				return;
			MyListItem mli = listBox1.Items[e.Index] as MyListItem;
			// Each entry shows the image of its tree node, so it matches what the tree displays.
			Image img = imageList1.Images[mli.Node.ImageIndex];
			e.DrawBackground();
			Point pt = e.Bounds.Location;
			// The icon is drawn 2 px in from the row corner, and the text starts 2 px after the
			// icon.
			pt.Offset(2, 2);
			e.Graphics.DrawImage(img, pt);
			using (Brush b = new SolidBrush(e.ForeColor))
			{
				pt.Offset(img.Width + 2, 0);
				e.Graphics.DrawString(mli.ToString(), e.Font, b, pt);
			}
		}

		private void listBox1_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			// Every row is 20 px high, which fits a 16 px icon plus the 2 px offset used when
			// drawing.
			e.ItemHeight = 20;
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Only nodes that are not gray can be added.
			if (e.Node != null && e.Node.ForeColor != SystemColors.GrayText)
				btnAddExisting.Enabled = true;
			else
				btnAddExisting.Enabled = false;
		}

		private void btnAddExisting_Click(object sender, System.EventArgs e)
		{
			this.AddExisting(treeView1.SelectedNode);
			treeView1.Focus();
		}

		/// <summary>
		/// Sets the node back to ControlText so it can be added again. It then selects the entry
		/// that now has the same index, or the last entry if the removed one was last. For example,
		/// removing index 2 of 3 selects index 1, and emptying the list sets the index to -1.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			int selIndex = listBox1.SelectedIndex;
			if (selIndex >= 0)
			{
				MyListItem mli = (MyListItem)listBox1.SelectedItem;
				mli.Node.ForeColor = SystemColors.ControlText;
				listBox1.Items.Remove(mli);
				// must change the selection if needed
				try
				{
					if (selIndex >= listBox1.Items.Count)
						selIndex = listBox1.Items.Count - 1;
					listBox1.SelectedIndex = selIndex;
				}
				catch (Exception)
				{
				}
			}
			listBox1.Focus();
		}

		/// <summary>
		/// Moves the entry by removing it and inserting it one slot higher. It then selects the
		/// same object again and calls SyncButtons to update which moves are allowed.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			int selIndex = listBox1.SelectedIndex;
			if (selIndex > 0)
			{
				object temp = listBox1.SelectedItem;
				listBox1.Items.Remove(temp);
				listBox1.Items.Insert(selIndex - 1, temp);
				listBox1.SelectedItem = temp;
				this.SyncButtons();
				listBox1.Focus();
			}
		}

		/// <summary>
		/// Works like btnUp_Click in the other direction. For example, index 1 of 3 moves to index
		/// 2, after which Down turns off.
		/// </summary>
		private void btnDown_Click(object sender, System.EventArgs e)
		{
			int selIndex = listBox1.SelectedIndex;
			if (selIndex >= 0 && selIndex < listBox1.Items.Count - 1)
			{
				object temp = listBox1.SelectedItem;
				listBox1.Items.Remove(temp);
				listBox1.Items.Insert(selIndex + 1, temp);
				listBox1.SelectedItem = temp;
				this.SyncButtons();
				listBox1.Focus();
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Disposing components also disposes imageList1 and toolTip1, since both were created with
		/// it.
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

		/// <summary>
		/// List box entry that wraps a tree node, so the list shares the node's text, image index
		/// and tag. The node is also kept so its color can be restored when the entry is removed.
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
				get
				{
					return _node;
				}
			}

			public object Item
			{
				get
				{
					return _node.Tag;
				}
			}

			/// <summary>
			/// The list draws this text, so each entry shows the same label as its tree node.
			/// </summary>
			public override string ToString()
			{
				return _node.Text;
			}
		}
	}

}
