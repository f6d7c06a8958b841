/*
 * Builds a floating designer window that lists the ribbon's elements as a checkbox tree, and
 * defines three adorner glyphs that mark the quick access toolbar, config toolbar or bottom
 * toolbar holding the hovered item. RefreshControlsValues builds the tree once: the QAT,
 * application menu, toolbars, tabs and contextual tab groups, down through groups and nested
 * items. Every later call only syncs each checkbox with its element's Visible value. Checking a
 * node writes Visible through the property descriptor from _sh, and selecting a node sets the
 * shared _sh.Hovering element and switches to the owning tab. Each glyph turns _sh.Hovering into a
 * proposed container in SelectionUpdated and adopts it only in UpdateCurrent, which repaints the
 * old and new bounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Framework;
using System.Windows.Forms.Design.Behavior;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon.Design {
    /// <summary>
    /// Tree designer floatie window.
    /// </summary>
	internal class TreeDesignerFloatieForm : BaseFloatieForm
	{
        // ---------------------------------------------------------------------
		private C1Ribbon _ribbon;               // component
		/// <summary>
		/// Node whose Tag equals _sh.Hovering while the tree is being filled; it is selected once
		/// filling ends.
		/// </summary>
		private TreeNode _currentNode;          // found when filling tree
		/// <summary>
		/// Offsets from the pointer to the form's right and bottom edges, captured on mouse down in
		/// the size grip, so a drag keeps that distance constant.
		/// </summary>
		private int _dx, _dy;
		/// <summary>
		/// True from a mouse down inside the grip until mouse up; only then does a left-button move
		/// resize the form.
		/// </summary>
		private bool _resizeMode;
		/// <summary>
		/// True while the cursor shows the diagonal resize arrow, so the cursor is changed only
		/// when the pointer crosses the grip boundary, not on every move.
		/// </summary>
		private bool _cursorMode;
		/// <summary>
		/// Set after the first fill so later refreshes only update checkboxes. This also stops icon
		/// images from being appended to imageList1 again.
		/// </summary>
		private bool _treeFilled;
		private System.Windows.Forms.TreeView elementsTree;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;

        //----------------------------------------------------------------------
		public TreeDesignerFloatieForm()
		{
			InitializeComponent();
			labFormCaption.Text = DesignStrings.MiscStrings.HideShowItems;
		}

		public TreeDesignerFloatieForm(C1Ribbon ribbon) : this()
		{
			_component = ribbon;
			_ribbon = ribbon;
			// The order of these adds fixes the image indices used by the Add methods: 0 is the
			// tab, 1 the group and so on, up to 20 for the contextual tab group. Icons added while
			// filling the tree get indices from 21 onward.
			ImageList.ImageCollection imgCol = imageList1.Images;
			imgCol.Add(ImageUtil.RibbonTab);
			imgCol.Add(ImageUtil.RibbonGroup);
			imgCol.Add(ImageUtil.RibbonGallery);
			imgCol.Add(ImageUtil.RibbonColorPicker);
			imgCol.Add(ImageUtil.RibbonSplitButton);
			imgCol.Add(ImageUtil.RibbonDatePicker);
			imgCol.Add(ImageUtil.RibbonComboBox);
			imgCol.Add(ImageUtil.RibbonMenu);
			imgCol.Add(ImageUtil.RibbonSeparator);
			imgCol.Add(ImageUtil.RibbonToggleGroup);
			imgCol.Add(ImageUtil.RibbonToolBar);
			imgCol.Add(ImageUtil.RibbonCheckBox);
			imgCol.Add(ImageUtil.RibbonTextBox);
			imgCol.Add(ImageUtil.RibbonLabel);
			imgCol.Add(ImageUtil.RibbonToggleButton);
			imgCol.Add(ImageUtil.RibbonButton);
			imgCol.Add(ImageUtil.RibbonProgressBar);
			imgCol.Add(ImageUtil.RibbonTrackBar);
			imgCol.Add(ImageUtil.RibbonNumericBox);
			imgCol.Add(ImageUtil.RibbonTimePicker);
			imgCol.Add(ImageUtil.RibbonContextualTabGroup);
		}
		//-------------------------------------------------------------------
		private void AddTabGroup(TreeNodeCollection tnc, RibbonContextualTabGroup tabGroup)
		{
			TreeNode node = new TreeNode();
            node.Text = RibbonUtil.GetItemDisplayName(tabGroup);
			node.Tag = tabGroup;

			// Index 20 is the contextual tab group image, the last one added in the constructor.
			int imgInd = 20;

			node.ImageIndex = imgInd;
			node.SelectedImageIndex = imgInd;

			tnc.Add(node);

			// Remembers the node of the element currently hovered in the designer so that
			// RefreshControlsValues can preselect it.
			if (_sh.Hovering == tabGroup)
				_currentNode = node;

			foreach (RibbonTab tab in tabGroup.Tabs)
				AddTab(node.Nodes, tab);
		}
		private void AddTab(TreeNodeCollection tnc, RibbonTab tab)
		{
			TreeNode node = new TreeNode();
            node.Text = RibbonUtil.GetItemDisplayName(tab);
			node.Tag = tab;

			int imgInd = 0;	// RibbonTab logo
			// If the tab has a small bitmap icon, that icon is appended to the image list and the
			// index returned by Add replaces the generic tab image 0.
			C1BitmapIcon icon = tab.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) as C1BitmapIcon;
			if (icon != null && icon.Source != null)
				imgInd = imageList1.Images.Add(icon.Source, Color.Transparent);

			node.ImageIndex = imgInd;
			node.SelectedImageIndex = imgInd;

			tnc.Add(node);

			if (_sh.Hovering == tab)
				_currentNode = node;

			foreach (RibbonGroup group in tab.Groups)
				AddGroup(node.Nodes, group);
		}
		private void AddGroup(TreeNodeCollection tnc, RibbonGroup group)
		{
			TreeNode node = new TreeNode();
            node.Text = RibbonUtil.GetItemDisplayName(group);
			node.Tag = group;

			// Index 1 is the generic group image, used unless the group supplies its own small
			// icon.
			int imgInd = 1;
			C1BitmapIcon icon = group.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) as C1BitmapIcon;
			if (icon != null && icon.Source != null)
				imgInd = imageList1.Images.Add(icon.Source, Color.Transparent);

			node.ImageIndex = imgInd;
			node.SelectedImageIndex = imgInd;

			tnc.Add(node);

			if (_sh.Hovering == group)
				_currentNode = node;

			foreach (RibbonItem item in group.Items)
				AddItem(node.Nodes, item);
		}
		private void AddItem(TreeNodeCollection tnc, RibbonItem item)
		{
			TreeNode node = new TreeNode();
            node.Text = RibbonUtil.GetItemDisplayName(item);
            node.Tag = item;

			// Index 15 is the generic button image, and it stays in use when the item has no icon
			// and none of the type tests below match.
			int imgInd = 15; // button logo
			bool iconFilled = false; // true if Icon property was found and not empty

			// try to get small icon
			RibbonIconItem iiItem = item as RibbonIconItem;
			if (iiItem != null) {
				C1BitmapIcon icon = iiItem.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) as C1BitmapIcon;
				if (icon != null && icon.Source != null) {
					imgInd = imageList1.Images.Add(icon.Source, Color.Transparent);
					iconFilled = true;
				}
			}
			// otherwise choose the image by item type
			if (!iconFilled)
			{
				// The tests run from top to bottom and the first match wins, so keep a more
				// specific type above a broader one such as RibbonDropDownBase or
				// RibbonItemContainer, or it will get the broader image.
				if (item is RibbonListItem)
					imgInd = 1;
				else if (item is RibbonGallery)
					imgInd = 2;
				else if (item is RibbonColorPicker || item is RibbonColorPickerItem)
					imgInd = 3;
				else if (item is RibbonSplitButton)
					imgInd = 4;
				else if (item is RibbonDatePicker)
					imgInd = 5;
				else if (item is RibbonComboBox)
					imgInd = 6;
				else if (item is RibbonDropDownBase)
					imgInd = 7;
				else if (item is RibbonSeparator)
					imgInd = 8;
				else if (item is RibbonToggleGroup)
					imgInd = 9;
				else if (item is RibbonItemContainer)
					imgInd = 10;
				else if (item is RibbonCheckBox)
					imgInd = 11;
				else if (item is RibbonTextBox)
					imgInd = 12;
				else if (item is RibbonLabel)
					imgInd = 13;
				else if (item is RibbonToggleButton)
					imgInd = 14;
				else if (item is RibbonButton || item is RibbonGalleryItem)
					imgInd = 15;
				else if (item is RibbonProgressBar)
					imgInd = 16;
				else if (item is RibbonTrackBar)
					imgInd = 17;
				else if (item is RibbonNumericBox)
					imgInd = 18;
				else if (item is RibbonTimePicker)
					imgInd = 19;
			}

			node.ImageIndex = imgInd;
			node.SelectedImageIndex = imgInd;

			tnc.Add(node);

			if (_sh.Hovering == item)
				_currentNode = node;

			// The node itself is still added and can be hovered and checked, but the subtree stops
			// here.
			if (item is RibbonQat || item is RibbonColorPicker || item is RibbonDatePicker)
				return;	// they may have children but they don't need to be displayed in this tree form

			IRibbonItem _item = (IRibbonItem)item;

			// A combo box's Items are not listed, but its ExtraItems below still are.
			if (!(item is RibbonComboBox))
			{
				RibbonItemCollectionBase ribbonItems = _item.GetItems(ItemListType.Items);
				if (ribbonItems != null)
				{
					foreach (RibbonItem ritem in ribbonItems)
						AddItem(node.Nodes, ritem);
				}
			}

			if (item is RibbonApplicationMenu)
			{
				// The application menu's right-pane items are appended under the same node, after
				// its main items.
				RibbonItemCollectionBase ribbonItems = _item.GetItems(ItemListType.RightPaneItems);
				if (ribbonItems != null)
				{
					foreach (RibbonItem ritem in ribbonItems)
						AddItem(node.Nodes, ritem);
				}
			}

			// Every item that gets this far also lists its ExtraItems, after any Items or
			// right-pane items.
			RibbonItemCollectionBase itemsExtra = _item.GetItems(ItemListType.ExtraItems);
			if (itemsExtra != null)
			{
				foreach (RibbonItem ritem in itemsExtra)
					AddItem(node.Nodes, ritem);
			}
		}
		/// <summary>
		/// Sets each node's checkbox from its element's Visible value and grays the text of nodes
		/// that have a hidden ancestor. A tag of any other type leaves visible false, so that node
		/// shows unchecked.
		/// </summary>
		private void UpdateCheck(TreeNode node, bool dimmed)
		{
			bool visible = false;

			if (node.Tag is RibbonItem)
			{
				visible = ((RibbonItem)node.Tag).Visible;
			}
			else if (node.Tag is RibbonGroup)
			{
				visible = ((RibbonGroup)node.Tag).Visible;
			}
			else if (node.Tag is RibbonTab)
			{
				visible = ((RibbonTab)node.Tag).Visible;
			}
            else if (node.Tag is RibbonContextualTabGroup)
            {
                visible = ((RibbonContextualTabGroup)node.Tag).Visible;
            }

			node.Checked = visible;
			node.ForeColor = dimmed ? SystemColors.GrayText : SystemColors.WindowText;
			// A node's own gray state depends only on its ancestors. For example, a hidden tab
			// shows unchecked in normal text, while all of its groups and items below it are
			// grayed.
			dimmed = dimmed || !visible;

			foreach (TreeNode n in node.Nodes)
				UpdateCheck(n, dimmed);
		}
		/// <summary>
		/// Builds the tree on the first call only, then refreshes every node's check and gray state
		/// on each call.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			TreeNodeCollection tnc;
			tnc = elementsTree.Nodes;
			if (!_treeFilled) {
				elementsTree.BeginUpdate();
				tnc.Clear();

				// The QAT node goes first when the QAT sits above the ribbon and after the tabs
				// when it sits below, matching its on-screen position.
				if (!_ribbon.Qat.BelowRibbon)
				    AddItem(tnc, _ribbon.Qat);
				AddItem(tnc, _ribbon.ApplicationMenu);
				AddItem(tnc, _ribbon.TopToolBar);
				AddItem(tnc, _ribbon.ConfigToolBar);
				AddItem(tnc, _ribbon.BottomToolBar);

				foreach (RibbonTab item in _ribbon.Tabs)
					AddTab(tnc, item);
                
				foreach (RibbonContextualTabGroup item in _ribbon.ContextualTabGroups)
					AddTabGroup(tnc, item);
                
                if (_ribbon.Qat.BelowRibbon)
				    AddItem(tnc, _ribbon.Qat);

				// Items in QatItemsHolder become top-level nodes after everything else.
				foreach (RibbonItem item in _ribbon.QatItemsHolder)
					AddItem(tnc, item);

				elementsTree.EndUpdate();

				// Setting SelectedNode raises AfterSelect, but _treeFilled is still false here, so
				// UpdateSelection returns early and leaves _sh.Hovering unchanged.
				if (_currentNode != null)
					elementsTree.SelectedNode = _currentNode;

				_treeFilled = true;

				// The tree starts collapsed after the preselection.
				elementsTree.CollapseAll();
			}

			// Runs on every call, so visibility changed elsewhere shows up here.
			foreach (TreeNode item in tnc)
				UpdateCheck(item, false);
		}
        //--------------------------------------------------------
        // commits after manual check/uncheck
		private void elementsTree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Mouse clicks are handled by NodeMouseClick, so only keyboard toggles are taken here.
			// Handling mouse checks here as well would write Visible twice.
			if (e.Action == TreeViewAction.ByKeyboard)
				HandleItemCheck(e.Node);
		}
		private void elementsTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Also wired to NodeMouseDoubleClick. Any click on a node writes node.Checked, and if
			// the click was on the label rather than the box, the value written is the one already
			// set.
			HandleItemCheck(e.Node);
		}
        private void HandleItemCheck(TreeNode node)
        {
            // The tag is cast to Component, and its Visible property is set through the descriptor
            // from _sh rather than assigned directly.
            Component source = (Component)node.Tag;
            PropertyDescriptor pd = _sh.GetDescriptor(source, "Visible");
            try {
                pd.SetValue(source, node.Checked);
            }
            catch (Exception ex) {
                // On failure the error is shown and the method returns before the refresh, so the
                // tree and selection stay as they were.
                _sh.RibbonDesigner.ShowError(ex);
                return;
            }
            FullRefresh();
            // Changing SelectedNode fires AfterSelect, which calls UpdateSelection. When the node
            // is already selected no event fires, so UpdateSelection is called directly; either
            // way it runs once.
            if (elementsTree.SelectedNode != node)
                elementsTree.SelectedNode = node;
            else
                UpdateSelection(node.Tag);
        }
		private void UpdateSelection(object component)
		{
            // Ignores AfterSelect events raised during the first fill.
            if (!_treeFilled) return;
            // Cleared first, so a target that is not visible leaves nothing hovered.
            _sh.Hovering = null;

            // Top-level bars become hovered only when their Visible is true; no tab is selected
            // for them.
            if ((component is RibbonQat) || (component is RibbonApplicationMenu) ||
                (component is RibbonConfigToolBar) || (component is RibbonTopToolBar) ||
                (component is RibbonBottomToolBar)) {
                if (((RibbonItem)component).Visible)
                    _sh.Hovering = (IRibbonItem)component;
            }
            else if (component is RibbonContextualTabGroup) { // set Hovering to tab group
                RibbonContextualTabGroup tg = (RibbonContextualTabGroup)component;
                if (tg.Visible)
                    _sh.Hovering = tg;
            }
            else {
                XRibbonTab xtab = null;
                if (component is RibbonItem) {

                    // go up all DropDowns
                    XRibbonElement ownerElement = ((RibbonItem)component).XRibbonElement;
					// Climbs out of nested drop-down panes until it reaches an element not inside
					// any pane. For example, an item in a submenu of a menu ends at the menu
					// element on the ribbon, which is what gets hovered and whose tab is used.
					while (true) {
						XRibbonDropDownPane pane = (XRibbonDropDownPane)ownerElement.GetParentOfType(typeof(XRibbonDropDownPane));
						if (pane == null)
							break;
						ownerElement = pane.OwnerDropDown;
					}

                    // Hovering uses the climbed element's RibbonItem, not necessarily the item
                    // tagged on the node.
                    if (ownerElement.IsVisible)
                        _sh.Hovering = ownerElement.RibbonItem;
                    xtab = ownerElement.XRibbonTab;
                }
                else if (component is RibbonGroup) {
                    RibbonGroup g = (RibbonGroup)component;
                    xtab = g.XRibbonGroup.XRibbonTab;
                    if (g.XRibbonGroup.IsVisible)
                        _sh.Hovering = g;
                }
                else if (component is RibbonTab) {
                    RibbonTab tab = (RibbonTab)component;
                    xtab = tab.XRibbonTab;
                    if (xtab.IsVisible)
                        _sh.Hovering = tab;
                }
                // Switches the ribbon to the owning tab only when that tab is visible, so the
                // hovered element can be shown.
                if (xtab != null && xtab.IsVisible) // select the tab
                    _ribbon.XRibbon.SelectTab(xtab, _ribbon.XRibbon.SelectedTab);
            }
            // Repaints the designer adorners so the glyphs reflect the new Hovering.
            _sh.BehaviorService.Invalidate();
        }
		private void elementsTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			UpdateSelection(e.Node.Tag);
		}

		// resizing floatie window
		private Rectangle GetSizeGripRect()
		{
			Rectangle rectClient = panelContent.ClientRectangle;
			// A 14 by 15 grip placed 16 pixels in from the panel's right and bottom. With a 306 by
			// 243 client area it is (290, 227, 14, 15).
			return new Rectangle(rectClient.Right - 16, rectClient.Bottom - 16, 14, 15);
		}
		private void panelContent_Paint(object sender, PaintEventArgs e)
		{
			Rectangle gripRect = GetSizeGripRect();

			// The grip is drawn only when the repainted area touches it.
			if (e.ClipRectangle.IntersectsWith(gripRect))
				ControlPaint.DrawSizeGrip(e.Graphics, panelContent.BackColor, gripRect);
		}
		private void elementsTree_MouseMove(object sender, MouseEventArgs e)
		{
			// The panel gets no MouseMove events while the pointer is over the tree, so the arrow
			// cursor is restored here when the pointer enters the tree.
			if (_cursorMode) {
				_cursorMode = false;
				Cursor = Cursors.Arrow;
			}
		}
		private void panelContent_MouseMove(object sender, MouseEventArgs e)
		{
			// Without the left button, only the cursor is updated as the pointer enters or leaves
			// the grip.
			if ((e.Button & MouseButtons.Left) != MouseButtons.Left) {
				if (GetSizeGripRect().Contains(e.Location)) {
					// in resize area
					if (!_cursorMode) {
						_cursorMode = true;
						Cursor = Cursors.SizeNWSE;
					}
				} else {
					// out of resize area
					if (_cursorMode) {
						_cursorMode = false;
						Cursor = Cursors.Arrow;
					}
				}
			} else if (_resizeMode) {
				Rectangle rectGrip = GetSizeGripRect();

				// The form size is the pointer position plus the offsets from mouse down. For
				// example, with width 366 and a press at X 295, _dx is 71; dragging to X 325 makes
				// the width 396.
				Size = new Size(e.Location.X + _dx, e.Location.Y + _dy);

				// Both the old and the new grip rectangles are invalidated, so the grip is erased
				// at its old place and drawn at the new one.
				panelContent.Invalidate(rectGrip);
				panelContent.Invalidate(GetSizeGripRect());
			}
		}
		private void panelContent_MouseDown(object sender, MouseEventArgs e)
		{
			// Resizing starts only if the cursor was already in grip mode, meaning the press was
			// inside the grip.
			if (_cursorMode) {
				_dx = Size.Width - e.Location.X;
				_dy = Size.Height - e.Location.Y;
				_resizeMode = true;
			}
		}
		private void panelContent_MouseUp(object sender, MouseEventArgs e)
		{
			// Any button release ends the resize drag.
			_resizeMode = false;
		}

		#region Component Designer generated code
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.elementsTree = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(306, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.elementsTree);
			this.panelContent.Size = new System.Drawing.Size(306, 243);
			this.panelContent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelContent_MouseDown);
			this.panelContent.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelContent_MouseMove);
			this.panelContent.Paint += new System.Windows.Forms.PaintEventHandler(this.panelContent_Paint);
			this.panelContent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelContent_MouseUp);
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.elementsTree, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 155);
			this.linkResetToDefault.TabIndex = 1;
			this.linkResetToDefault.Visible = false;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(288, 15);
			// 
			// elementsTree
			// 
			this.elementsTree.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
			this.elementsTree.CheckBoxes = true;
			this.elementsTree.ImageIndex = 0;
			this.elementsTree.ImageList = this.imageList1;
			this.elementsTree.Location = new System.Drawing.Point(12, 15);
			this.elementsTree.Name = "elementsTree";
			this.elementsTree.SelectedImageIndex = 0;
			this.elementsTree.Size = new System.Drawing.Size(282, 216);
			this.elementsTree.TabIndex = 0;
			this.elementsTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.elementsTree_AfterCheck);
			this.elementsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.elementsTree_AfterSelect);
			this.elementsTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.elementsTree_NodeMouseClick);
			this.elementsTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.elementsTree_NodeMouseClick);
			this.elementsTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elementsTree_MouseMove);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// TreeDesignerFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(366, 262);
			this.Name = "TreeDesignerFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}

	/// <summary>
	/// Adorner that draws ImageUtil.GroupGlyph over the quick access toolbar containing the hovered
	/// item, using a proposed/current pair so that a change is first noticed and only applied
	/// later.
	/// </summary>
	internal class QatGlyph : Glyph
	{
		private ServiceHolder _sh;
		private RibbonQat _proposed;
		private RibbonQat _current;
		private Rectangle _rect = Rectangle.Empty;

		public QatGlyph(ServiceHolder sh) : base(null)
		{
			_sh = sh;
			// Registers itself on the shared service holder, through which it is reached for
			// selection updates.
			_sh.QatGlyph = this;
		}

		internal RibbonQat Current
		{
			get { return _current; }
		}
		public override Rectangle Bounds	{
			get { return _rect;	}
		}
		/// <summary>
		/// Works out which QAT, if any, should be marked for the current _sh.Hovering.
		/// </summary>
		internal void SelectionUpdated()
		{
			IRibbonItem proposedQat = null;

			// Nothing is proposed while a selection-hover state other than None is active.
			if (_sh.Hovering != null && _sh.SelectionHoverInfo == SelectionHoverInfo.None)
			{
				proposedQat = _sh.Hovering.Owner;

				// The hovered item's owner, or failing that the owner's owner, must be a
				// RibbonQat; any other owner, or a deeper nesting, gives no proposal. The cast
				// below is therefore always valid.
				if (proposedQat != null && !(proposedQat is RibbonQat)) {
					proposedQat = proposedQat.Owner;
					if (!(proposedQat is RibbonQat))
						proposedQat = null;
				}
			}

			// Only a change of proposal calls UpdateStayMoment; an unchanged one does nothing.
			if ((object)proposedQat != _proposed)
			{
				_proposed = (RibbonQat)proposedQat;
				_sh.UpdateStayMoment();
			}
		}
		/// <summary>
		/// Adopts the proposal made by SelectionUpdated. The old bounds are invalidated before
		/// _rect is replaced so that the previous mark is erased.
		/// </summary>
		internal void UpdateCurrent()
		{
			if (_proposed != _current)
			{
				RibbonQat qatRemove = _current;

				_current = _proposed;

				if (qatRemove != null)
					_sh.Invalidate(_rect);

				if (_current == null)
				{
					_rect = Rectangle.Empty;
				}
				else
				{
					// Bounds come from the service holder for the new current QAT and are
					// invalidated so the glyph is drawn there.
					_rect = _sh.GetQatGlyphRect(_current, true);
					_sh.Invalidate(_rect);
				}
			}
		}
		public override void Paint(PaintEventArgs pe)
		{
			// Nothing is drawn while DragMode is set on the service holder.
			if (_sh.DragMode)
				return;

			Rectangle rect = _rect;

			if (_current != null)
				if (rect.IntersectsWith(pe.ClipRectangle))
				{
					pe.Graphics.DrawImage(ImageUtil.GroupGlyph, rect);
				}
		}
		public override Cursor GetHitTest(Point p)
		{
			// Returning null means the glyph never reports a hit, so it takes no mouse input.
			return null;
		}
	}

    /// <summary>
    /// Same proposed/current scheme as QatGlyph, but for the RibbonConfigToolBar that is the
    /// hovered item's owner or the owner's owner, with bounds from GetConfigToolBarGlyphRect.
    /// </summary>
    internal class ConfigToolBarGlyph : Glyph
    {
        private ServiceHolder _sh;
        private RibbonConfigToolBar _proposed;
        private RibbonConfigToolBar _current;
        private Rectangle _rect = Rectangle.Empty;

        public ConfigToolBarGlyph(ServiceHolder sh)
            : base(null)
        {
            _sh = sh;
            _sh.ConfigToolBarGlyph = this;
        }

        internal RibbonConfigToolBar Current
        {
            get { return _current; }
        }
        public override Rectangle Bounds
        {
            get { return _rect; }
        }
        internal void SelectionUpdated()
        {
            IRibbonItem proposedContainer = null;

            // No proposal while _sh.SelectionHoverInfo is other than None.
            if (_sh.Hovering != null && _sh.SelectionHoverInfo == SelectionHoverInfo.None) {
                proposedContainer = _sh.Hovering.Owner;
                if (proposedContainer != null && !(proposedContainer is RibbonConfigToolBar)) {
                    proposedContainer = proposedContainer.Owner;
                    if (!(proposedContainer is RibbonConfigToolBar))
                        proposedContainer = null;
                }
            }

            if ((object)proposedContainer != _proposed) {
                _proposed = (RibbonConfigToolBar)proposedContainer;
                _sh.UpdateStayMoment();
            }
        }
        internal void UpdateCurrent()
        {
            if (_proposed != _current) {
                RibbonConfigToolBar containerRemove = _current;

                _current = _proposed;

                // Erases the old mark before _rect is replaced.
                if (containerRemove != null)
                    _sh.Invalidate(_rect);

                if (_current == null) {
                    _rect = Rectangle.Empty;
                }
                else {
                    _rect = _sh.GetConfigToolBarGlyphRect(_current, true);
                    _sh.Invalidate(_rect);
                }
            }
        }
        public override void Paint(PaintEventArgs pe)
        {
            // Skipped during drag mode.
            if (_sh.DragMode)
                return;

            Rectangle rect = _rect;

            if (_current != null)
                if (rect.IntersectsWith(pe.ClipRectangle)) {
                    pe.Graphics.DrawImage(ImageUtil.GroupGlyph, rect);
                }
        }
        public override Cursor GetHitTest(Point p)
        {
            return null;
        }
    }

    /// <summary>
    /// Same proposed/current scheme, but for the RibbonBottomToolBar that is the hovered item's
    /// owner or the owner's owner, with bounds from GetBottomToolBarGlyphRect.
    /// </summary>
    internal class BottomToolBarGlyph : Glyph
    {
        private ServiceHolder _sh;
        private RibbonBottomToolBar _proposed;
        private RibbonBottomToolBar _current;
        private Rectangle _rect = Rectangle.Empty;

        public BottomToolBarGlyph(ServiceHolder sh)
            : base(null)
        {
            _sh = sh;
            _sh.BottomToolBarGlyph = this;
        }

        internal RibbonBottomToolBar Current
        {
            get { return _current; }
        }
        public override Rectangle Bounds
        {
            get { return _rect; }
        }
        internal void SelectionUpdated()
        {
            IRibbonItem proposedContainer = null;

            if (_sh.Hovering != null && _sh.SelectionHoverInfo == SelectionHoverInfo.None) {
                proposedContainer = _sh.Hovering.Owner;
                // The search goes at most two owner levels up; deeper nesting gives no proposal.
                if (proposedContainer != null && !(proposedContainer is RibbonBottomToolBar)) {
                    proposedContainer = proposedContainer.Owner;
                    if (!(proposedContainer is RibbonBottomToolBar))
                        proposedContainer = null;
                }
            }

            if ((object)proposedContainer != _proposed) {
                _proposed = (RibbonBottomToolBar)proposedContainer;
                _sh.UpdateStayMoment();
            }
        }
        internal void UpdateCurrent()
        {
            if (_proposed != _current) {
                RibbonBottomToolBar containerRemove = _current;

                _current = _proposed;

                // The old bounds are invalidated before they are replaced.
                if (containerRemove != null)
                    _sh.Invalidate(_rect);

                if (_current == null) {
                    _rect = Rectangle.Empty;
                }
                else {
                    _rect = _sh.GetBottomToolBarGlyphRect(_current, true);
                    _sh.Invalidate(_rect);
                }
            }
        }
        public override void Paint(PaintEventArgs pe)
        {
            if (_sh.DragMode)
                return;

            Rectangle rect = _rect;

            if (_current != null)
                if (rect.IntersectsWith(pe.ClipRectangle)) {
                    pe.Graphics.DrawImage(ImageUtil.GroupGlyph, rect);
                }
        }
        public override Cursor GetHitTest(Point p)
        {
            // Never reports a hit, so mouse input passes through the glyph.
            return null;
        }
    }
    
}
