/*
 * A Windows Forms dialog that lets a designer user pick ribbon elements from a tree of the whole
 * ribbon and arrange them, in order, into a list for either the quick access toolbar or its menu.
 * The tree is built once from the ribbon's application menu, tabs, contextual tab groups and QAT
 * item holder, with every node's Tag holding its ribbon aspect. The current items are then looked
 * up in the tree and copied into the list. A node drawn in GrayText is one that cannot be added or
 * is already in the list. QatList reads the arranged result back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.Design.Client.Proxies.Ribbon;
using System.ComponentModel.Design;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using C1.Win.Design.Protocol.Endpoints.Ribbon;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    /// <summary>
    /// Only the four-argument constructor fills the tree and the list; the parameterless one just
    /// builds the controls and the icon size. imageList1 is shared by the tree and the owner-drawn
    /// list. Its first 21 slots are fixed type icons, and custom icons follow them.
    /// </summary>
    public class QatItemsEditorForm : Form
    {
        /// <summary>
        /// The QAT whose owner ribbon supplies the tree and whose items or menu items seed the
        /// list.
        /// </summary>
        private RibbonQatAspect _qat;
        /// <summary>
        /// The starting list content: the QAT's items in toolbar mode, or its menu items in menu
        /// mode.
        /// </summary>
        private List<RibbonItemAspect> _items;
        /// <summary>
        /// Selects menu mode, which changes the captions, the seed items and whether separators may
        /// be added.
        /// </summary>
        private bool _showMenuItems;
        /// <summary>
        /// Pristine copy of the button artwork, kept so every DPI change rescales from the original
        /// and not from an already scaled bitmap.
        /// </summary>
        private Bitmap _upImage;
        private Bitmap _downImage;
        private Bitmap _removeImage;
        private QatItemsEditorFormViewModel _viewModel;

        public QatItemsEditorForm()
        {
            InitializeComponent();
            // Cloned because the button's own BackgroundImage is later replaced and disposed,
            // while this copy must stay usable for rescaling.
            this._upImage = (Bitmap)btnUp.BackgroundImage.Clone();
            _downImage = (Bitmap)btnDown.BackgroundImage.Clone();
            _removeImage = (Bitmap)btnRemove.BackgroundImage.Clone();
            Font = SystemFonts.MessageBoxFont;
            // Scales the 16-pixel logical icon size to the current DPI, so at 144 DPI the icons
            // are 24 by 24.
            int size = LogicalToDeviceUnits(16);
            imageList1.ImageSize = new Size(size, size);
        }

        public QatItemsEditorForm(RibbonQatAspect qat, bool showMenuItems, QatItemsEditorFormViewModel viewModel, IDesignerHost designerHost)
            : this()
        {
            _viewModel = viewModel;
            _qat = qat;
            _showMenuItems = showMenuItems;
            btnOK.Text= viewModel.OK;
            btnCancel.Text = viewModel.Cancel;
            label1.Text = viewModel.ExistingItems;
            var name = _qat.Name;
            // In toolbar mode the list starts from GetItems. In menu mode it starts from
            // GetMenuItems, and the captions and tooltips switch to the hot-item wording.
            if (!showMenuItems)
            {
                _items = qat.GetItems();
                Text = viewModel.QatItemsCE;
                lblQatList.Text = viewModel.QatItems;
                this.toolTip1.SetToolTip(btnAddExisting, viewModel.AddToQuickAccessToolbar);
                this.toolTip1.SetToolTip(btnRemove, viewModel.RemoveFromQat);
            }
            else
            {
                _items = qat.GetMenuItems();
                this.Text = viewModel.QatMenuCE;
                lblQatList.Text = viewModel.QatMenuItems;
                this.toolTip1.SetToolTip(btnAddExisting, viewModel.AddToHotItemList);
                this.toolTip1.SetToolTip(btnRemove, viewModel.RemoveFromHot);
            }
            this.toolTip1.SetToolTip(btnDown, viewModel.MoveDown);
            this.toolTip1.SetToolTip(btnUp, viewModel.MoveUp);
            ImageList.ImageCollection images = imageList1.Images;
            //add item images.
            images.Add(GetImage(viewModel.RibbonTab));//0
            images.Add(GetImage(viewModel.RibbonGroup));//1
            images.Add(GetImage(viewModel.RibbonGallery));//2
            images.Add(GetImage(viewModel.RibbonColorPicker));//3
            images.Add(GetImage(viewModel.RibbonSplitButton));//4
            images.Add(GetImage(viewModel.RibbonDatePicker));//5
            images.Add(GetImage(viewModel.RibbonComboBox));//6
            images.Add(GetImage(viewModel.RibbonMenu));//7
            images.Add(GetImage(viewModel.RibbonSeparator));//8
            images.Add(GetImage(viewModel.RibbonToggleGroup));//9
            images.Add(GetImage(viewModel.RibbonToolBar));//10
            images.Add(GetImage(viewModel.RibbonCheckBox));//11
            images.Add(GetImage(viewModel.RibbonTextBox));//12
            images.Add(GetImage(viewModel.RibbonLabel));//13
            images.Add(GetImage(viewModel.RibbonToggleButton));//14
            images.Add(GetImage(viewModel.RibbonButton));//15
            images.Add(GetImage(viewModel.RibbonProgressBar));//16
            images.Add(GetImage(viewModel.RibbonTrackBar));//17
            images.Add(GetImage(viewModel.RibbonNumericBox));//18
            images.Add(GetImage(viewModel.RibbonTimePicker));//19
            images.Add(GetImage(viewModel.RibbonContextualTabGroup));//20
            // Must come after the fixed icons are added, because building the tree appends custom
            // icons behind slot 20.
            PopulateTree();
        }

        /// <summary>
        /// Walks the list in its displayed order and keeps the entries whose Tag is a
        /// RibbonItemAspect or a RibbonGroupAspect; any other tag type is skipped. The capacity is
        /// the list count, so the result never needs to grow.
        /// </summary>
        public List<IRibbonItemAspect> QatList
        {
            get {
                var count= listBox1.Items.Count;
                var items = new List<IRibbonItemAspect>(count);
                for (int i = 0; i < count; i++)
                {
                    var item = (EditorListItem)listBox1.Items[i];
                    if (item.Item is RibbonItemAspect)
                        items.Add((RibbonItemAspect)item.Item);
                    else
                    {
                        if (item.Item is RibbonGroupAspect)
                            items.Add((RibbonGroupAspect)item.Item);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Turns a view-model image proxy into a local Image through its ImageAspect and returns a
        /// clone. The caller therefore owns a bitmap separate from the proxy's.
        /// </summary>
        private Image GetImage(object imageProxy)
        {
            return (imageProxy.ToObjectProxy().GetAspect<ImageAspect>().AsImage().Clone() as Image);
        }

        /// <summary>
        /// Prefers Name, falls back to TextLabel, and appends the name from GetItemType. For
        /// example, an empty Name with TextLabel "Paste" gives "Paste [RibbonButton]", and both
        /// empty gives "[RibbonButton]". A null item yields an empty string.
        /// </summary>
        private static string GetItemLabel(IRibbonItemAspect item)
        {
            string ret = string.Empty;
            if (item != null)
            {
                var name = item.Name;
                if (string.IsNullOrEmpty(name))
                    name = item.TextLabel;
                if(string.IsNullOrEmpty(name))
                    ret= string.Format("[{0}]", item.GetItemType().Name);
                else ret= string.Format("{0} [{1}]", name, item.GetItemType().Name);
            }
            return ret;
        }

        /// <summary>
        /// Contextual tab groups use the fixed icon 20 and start grayed, so they can never be added
        /// to the list. Their tabs are added as children.
        /// </summary>
        private void AddTabGroup(TreeNodeCollection tnc, RibbonContextualTabGroupAspect tabGroup)
        {
            var parent = new TreeNode();
            parent.Text = GetItemLabel(tabGroup);
            parent.Tag = tabGroup;
            var index = 20;
            parent.ImageIndex = index;
            parent.SelectedImageIndex  = index;
            parent.ForeColor = SystemColors.GrayText;
            tnc.Add(parent);
            foreach (var tab in tabGroup.GetTabs())
            {
                AddTab(parent.Nodes, tab);
            }
        }

        /// <summary>
        /// The node always shows the fixed tab icon at index 0. The custom icon, if any, is still
        /// appended so that the image list keeps the same sequence AddNodeIcons rebuilds on a DPI
        /// change.
        /// </summary>
        private void AddTab(TreeNodeCollection tnc, RibbonTabAspect tab)
        {
            var parent = new TreeNode();
            parent.Text = GetItemLabel(tab);
            parent.Tag = tab;
            int index = 0;
            var image = tab.GetSmallIcon();
            if (image != null)
                imageList1.Images.Add(image, Color.Transparent);

            parent.ImageIndex = index;
            parent.SelectedImageIndex = index;
            parent.ForeColor = SystemColors.GrayText;//always gray because a tab is always added with its ribbon
            tnc.Add(parent);
            foreach (var group in tab.GetGroups())
            {
                AddGroup(parent.Nodes, group);
            }
        }

        /// <summary>
        /// Groups are not grayed, so a whole group can be picked; QatList returns it as a
        /// RibbonGroupAspect. The node uses the fixed group icon 1, while any custom icon is
        /// appended to keep the image-list sequence.
        /// </summary>
        private void AddGroup(TreeNodeCollection tnc, RibbonGroupAspect group)
        {
            var parent = new TreeNode();
            parent.Text = GetItemLabel(group);
            parent.Tag = group;
            int index = 1;
            var image = group.GetSmallIcon();
            if (image != null)
                imageList1.Images.Add(image, Color.Transparent);
            parent.ImageIndex = index;
            parent.SelectedImageIndex = index;
            tnc.Add(parent);
            foreach (var item in group.GetItems())
            {
                AddItem(parent.Nodes, item);
            }
        }

        /// <summary>
        /// Recursively adds an item and its children. A custom small icon is appended and its new
        /// index is used; otherwise GetIndexByType picks one of the fixed slots.
        /// </summary>
        private void AddItem(TreeNodeCollection tnc, RibbonItemAspect item)
        {
            var parent = new TreeNode();
            parent.Text = GetItemLabel(item);
            parent.Tag = item;
            bool created = false;
            int index = 15; //btn by default;
            var image = item.GetSmallIcon();
            if (image != null)
            {
                index = imageList1.Images.Add(image, Color.Transparent);
                created = true;
            }
            if (!created) 
                index = item.GetIndexByType();
            parent.ImageIndex = index;
            parent.SelectedImageIndex = index;

            tnc.Add(parent);
            // Items that report they cannot be added to the QAT are grayed, and so are separators
            // in menu mode, so AddExisting and the add button reject them.
            if (!item.CanBeAddedToQat || (item.IsRibbonSeparator && _showMenuItems))
            {
                parent.ForeColor = SystemColors.GrayText;
            }
            //Following items may have sub items but they are not added.
            if (!item.IsRibbonColorPicker && !item.IsRibbonDatePicker)
            {
                List<RibbonItemAspect> items;
                // Combo boxes skip GetItems but still get their extra items below. Application
                // menus also contribute their right-pane items. Children are appended in the order
                // items, right pane, extras, and AddNodeIcons depends on that same order.
                if(!item.IsRibbonComboBox)
                {
                    items = item.GetItems();
                    if (items != null)
                    {
                        foreach (var subItem in items)
                        {
                            AddItem(parent.Nodes, subItem);
                        }
                    }
                }
                if (item.IsRibbonApplicationMenu)
                {
                    items = item.GetRightPaneItems();
                    if (items != null)
                    {
                        foreach (var subItem in items)
                        {
                            AddItem(parent.Nodes, subItem);
                        }
                    }
                }
                items = item.GetExtraItems();

                if (items != null)
                {
                    foreach (var subItem in items)
                    {
                        AddItem(parent.Nodes, subItem);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search, parent before children, returning the first node whose Tag is a
        /// RibbonItemAspect equal to the item by IsItemEquals, or null if none matches. Nodes
        /// tagged with other aspect types are passed over but still searched below.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, RibbonItemAspect item)
        {
            TreeNode node= null;
            foreach (var child in nodes)
            {
                var childItem = ((child as TreeNode).Tag as RibbonItemAspect);
                if (childItem != null && childItem.IsItemEquals(item))
                {
                    node = child as TreeNode;
                    break;
                }
                node = FindNode((child as TreeNode).Nodes, item);
                if (node != null)
                    break;
            }
            return node;
        }

        /// <summary>
        /// Same search for group nodes. It is needed because a QAT group button refers to its group
        /// through InnerGroup rather than being a tree item itself.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, RibbonGroupAspect group)
        {
            TreeNode node = null;
            foreach (var child in nodes)
            {
                var childItem = ((child as TreeNode).Tag as RibbonGroupAspect);
                if (childItem != null && childItem.IsItemEquals(group))
                {
                    node = child as TreeNode;
                    break;
                }
                node=FindNode((child as TreeNode).Nodes, group);
                if (node != null)
                    break;
            }
            return node;
        }

        /// <summary>
        /// Must run after the tree is built. Items not found in the tree, items that cannot be
        /// added, and repeated items are silently dropped by AddExisting, so the list may hold
        /// fewer entries than _items.
        /// </summary>
        void PopulateList()
        {
            foreach (var item in _items)
            {
                TreeNode node;
                if (item.IsRibbonQatGroupButton)
                {
                    var group = item.InnerGroup;
                    node = FindNode(treeView1.Nodes, group);
                }
                else node = FindNode(treeView1.Nodes, item);
                AddExisting(node);
            }
        }

        /// <summary>
        /// BeginUpdate and EndUpdate suppress repaints while the whole tree is rebuilt, and the
        /// tree is collapsed at the end. The QAT items holder is added last so that items held only
        /// by the QAT can also be found by PopulateList.
        /// </summary>
        void PopulateTree()
        {
            C1RibbonAspect c1Ribbon = _qat.GetOwnerControl();

            var treeNodeCollection = treeView1.Nodes;

            treeView1.BeginUpdate();
            treeNodeCollection.Clear();

            AddItem(treeNodeCollection, c1Ribbon.GetApplicationMenu());

            foreach (var tab in c1Ribbon.GetTabs())
                AddTab(treeNodeCollection, tab);
            foreach (var tabGroup in c1Ribbon.GetContextualTabGroups())
                AddTabGroup(treeNodeCollection, tabGroup);

            foreach (var each in c1Ribbon.GetQatItemsHolder())
                AddItem(treeNodeCollection, each);

            PopulateList();
            treeView1.EndUpdate();
            treeView1.CollapseAll();
        }

        /// <summary>
        /// Up is enabled unless the first entry is selected, and Down unless the last is. For
        /// example, with three entries and index 2 selected, Up is on and Down is off. With no
        /// selection all three buttons are off.
        /// </summary>
        void SyncButtons()
        {
            if (listBox1.SelectedIndex >= 0)
            {
                btnUp.Enabled = listBox1.SelectedIndex > 0;
                btnDown.Enabled = listBox1.SelectedIndex < listBox1.Items.Count - 1;
                btnRemove.Enabled = true;
            }
            else
            {
                btnUp.Enabled = false;
                btnDown.Enabled = false;
                btnRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Gray doubles as the "already listed" mark. Graying the node after adding it stops the
        /// same element from entering the list twice, and btnRemove_Click clears the mark again.
        /// </summary>
        void AddExisting(TreeNode node)
        {
            if (node != null && node.ForeColor != SystemColors.GrayText)
            {
                listBox1.Items.Add(new EditorListItem(node));
                node.ForeColor = SystemColors.GrayText;
            }
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SyncButtons();
        }

        /// <summary>
        /// Draws the node's icon inset by the padding, then the text shifted right by the icon
        /// width plus the padding. At 96 DPI the text starts 20 pixels from the left edge. The icon
        /// comes from the shared image list through the tree node's ImageIndex.
        /// </summary>
        private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;
            var item = listBox1.Items[e.Index] as EditorListItem;
            var image = this.imageList1.Images[item.Node.ImageIndex];
            int padding = LogicalToDeviceUnits(2);
            e.DrawBackground();
            var pos = e.Bounds.Location;
            pos.Offset(padding, padding);
            e.Graphics.DrawImage(image, pos);
            using (var brush = new SolidBrush(e.ForeColor))
            {
                pos.Offset(image.Width + padding, 0);
                e.Graphics.DrawString(item.ToString(), e.Font, brush, pos);
            }
        }

        private void listBox1_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Returns 20 logical units, which is 30 pixels at 144 DPI.
            e.ItemHeight = LogicalToDeviceUnits(20);
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Adding is offered only for nodes not shown in gray.
            btnAddExisting.Enabled = ((e.Node != null) && (e.Node.ForeColor != SystemColors.GrayText));
        }

        private void btnAddExisting_Click(object sender, EventArgs e)
        {
            AddExisting(treeView1.SelectedNode);
            treeView1.Focus();
        }

        /// <summary>
        /// Restores the tree node's normal color so it can be added again, then keeps a selection
        /// near the removed position. For example, removing index 2 of 3 entries clamps the
        /// selection to 1. Emptying the list gives -1, which clears the selection.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            int index = listBox1.SelectedIndex;
            if (index >= 0)
            {
                var item = (EditorListItem)listBox1.SelectedItem;
                item.Node.ForeColor = SystemColors.ControlText;
                listBox1.Items.Remove(item);
                try
                {
                    if (index >= listBox1.Items.Count)
                        index = listBox1.Items.Count - 1;
                    listBox1.SelectedIndex = index;
                }
                catch (Exception)
                {
                }
            }
            listBox1.Focus();
        }

        /// <summary>
        /// The entry is removed and reinserted one slot higher, then reselected. SyncButtons is
        /// called directly so the buttons match the new position.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            int index = listBox1.SelectedIndex;
            if (index > 0)
            {
                object item = listBox1.SelectedItem;
                listBox1.Items.Remove(item);
                listBox1.Items.Insert(index - 1, item);
                listBox1.SelectedItem = item;
                SyncButtons();
                listBox1.Focus();
            }
        }

        /// <summary>
        /// Mirrors btnUp_Click, moving the entry one slot down. The last entry and an empty
        /// selection are ignored.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            int index = listBox1.SelectedIndex;
            if (index >= 0 && index < listBox1.Items.Count - 1)
            {
                object item = listBox1.SelectedItem;
                listBox1.Items.Remove(item);
                listBox1.Items.Insert(index + 1, item);
                listBox1.SelectedItem = item;
                SyncButtons();
                listBox1.Focus();
            }
        }

        /// <summary>
        /// Acts only when the device size of a 16-unit icon really changes. The image list is then
        /// rebuilt in full, because tree nodes and list entries keep numeric image indices that
        /// must point at the same pictures at the new size.
        /// </summary>
        protected override void OnDpiChanged(DpiChangedEventArgs e)
        {
            base.OnDpiChanged(e);

            int size = LogicalToDeviceUnits(16);
            if (size != imageList1.ImageSize.Width)
            {
                imageList1.ImageSize = new Size(size, size);
                var images = imageList1.Images;
                images.Clear();
                //scale item images
                images.Add(GetImage(_viewModel.RibbonTab));//0
                images.Add(GetImage(_viewModel.RibbonGroup));//1
                images.Add(GetImage(_viewModel.RibbonGallery));//2
                images.Add(GetImage(_viewModel.RibbonColorPicker));//3
                images.Add(GetImage(_viewModel.RibbonSplitButton));//4
                images.Add(GetImage(_viewModel.RibbonDatePicker));//5
                images.Add(GetImage(_viewModel.RibbonComboBox));//6
                images.Add(GetImage(_viewModel.RibbonMenu));//7
                images.Add(GetImage(_viewModel.RibbonSeparator));//8
                images.Add(GetImage(_viewModel.RibbonToggleGroup));//9
                images.Add(GetImage(_viewModel.RibbonToolBar));//10
                images.Add(GetImage(_viewModel.RibbonCheckBox));//11
                images.Add(GetImage(_viewModel.RibbonTextBox));//12
                images.Add(GetImage(_viewModel.RibbonLabel));//13
                images.Add(GetImage(_viewModel.RibbonToggleButton));//14
                images.Add(GetImage(_viewModel.RibbonButton));//15
                images.Add(GetImage(_viewModel.RibbonProgressBar));//16
                images.Add(GetImage(_viewModel.RibbonTrackBar));//17
                images.Add(GetImage(_viewModel.RibbonNumericBox));//18
                images.Add(GetImage(_viewModel.RibbonTimePicker));//19
                images.Add(GetImage(_viewModel.RibbonContextualTabGroup));//20
                //custom icons, in the order they were first added
                AddNodeIcons(treeView1.Nodes);
                //scale background images
                ScaleBackgroundImage(btnUp, _upImage);
                ScaleBackgroundImage(btnDown, _downImage);
                ScaleBackgroundImage(btnRemove, _removeImage);
                //trigger the item height
                listBox1.DrawMode = DrawMode.OwnerDrawFixed;
                listBox1.ItemHeight = LogicalToDeviceUnits(20);
                listBox1.DrawMode = DrawMode.OwnerDrawVariable;
            }
        }

        /// <summary>
        /// Re-appends custom icons depth-first, parent before children, which matches the order
        /// AddItem, AddTab and AddGroup first appended them. Each item node's stored ImageIndex
        /// therefore lands on its own icon again.
        /// </summary>
        private void AddNodeIcons(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                Image image = null;
                if (node.Tag is RibbonTabAspect)
                    image = ((RibbonTabAspect)node.Tag).GetSmallIcon();
                else if (node.Tag is RibbonGroupAspect)
                    image = ((RibbonGroupAspect)node.Tag).GetSmallIcon();
                else if (node.Tag is RibbonItemAspect)
                    image = ((RibbonItemAspect)node.Tag).GetSmallIcon();
                if (image != null)
                    imageList1.Images.Add(image, Color.Transparent);
                AddNodeIcons(node.Nodes);
            }
        }

        /// <summary>
        /// Scaling starts from a fresh clone of the pristine bitmap, so repeated DPI changes never
        /// scale an already scaled image.
        /// </summary>
        private void ScaleBackgroundImage(Button button, Bitmap background)
        {

            //this scales the bitmap in an un-optimized manner since we don't know the bitmap img size.
            var bmp = (Bitmap)background.Clone();
            ScaleBitmapLogicalToDevice(ref bmp);
            button.BackgroundImage = bmp;
        }

        /// <summary>
        /// Disposes the pristine copies and the bitmaps currently shown on the three buttons, then
        /// the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _upImage?.Dispose();
                _downImage?.Dispose();
                _removeImage?.Dispose();
                btnUp.BackgroundImage?.Dispose();
                btnDown.BackgroundImage?.Dispose();
                btnRemove.BackgroundImage?.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The list is OwnerDrawVariable so that listBox1_MeasureItem and
        /// listBox1_DrawItem size and paint each entry. OK and Cancel close the dialog through
        /// their DialogResult values.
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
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
        /// <summary>
        /// Fixed type icons sit in slots 0 to 20, and custom icons follow them in tree order.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// List entry that wraps a tree node, so a list entry and its node share the ribbon aspect
        /// and the icon index. ToString supplies the text the list shows.
        /// </summary>
        internal class EditorListItem
        {
            TreeNode _node;

            public EditorListItem(TreeNode node)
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

            /// <summary>
            /// The ribbon aspect stored in the wrapped node's Tag, which QatList reads.
            /// </summary>
            public object Item
            {
                get
                {
                    return _node.Tag;
                }
            }

            public override string ToString()
            {
                return _node.Text;
            }
        }
    }
}
