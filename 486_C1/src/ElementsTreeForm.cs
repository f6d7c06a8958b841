/*
 * Shows a ribbon's tabs, groups, toolbars and items as a checkable tree in a floating designer
 * window, where each checkbox shows and sets the element's Visible property. LoadPropertyValues
 * builds the tree once through the Add*Node methods, which recurse from contextual groups to tabs,
 * groups and items and remember the node of the host's selected item; later calls only refresh
 * check marks and gray text. Checking a node writes Visible through the host, and selecting a node
 * moves the designer selection and the ribbon's shown tab. The content panel also has a size grip,
 * driven by the mouse handlers through the shared sizing fields.
 */
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal class ElementsTreeForm : FloatieFormBase
{
	/// <summary>
	/// Owns the image list, so Dispose can release it together with every image added to it.
	/// </summary>
	private IContainer _container;
	private TreeView elementsTree;
	private ImageList imageList;
	/// <summary>
	/// Node whose Tag is the host's selected element, found while the tree is built and selected
	/// once the build is complete.
	/// </summary>
	private TreeNode currentNode;
	private C1Ribbon _ribbon;
	/// <summary>
	/// Distance from the mouse to the form's right and bottom edges at the press on the size grip,
	/// kept constant while dragging.
	/// </summary>
	private int xOffset;
	private int yOffset;
	/// <summary>
	/// sizingEnable is set while a drag on the grip is in progress; sizing is set while the pointer
	/// is over the grip and the sizing cursor is shown.
	/// </summary>
	private bool sizingEnable;
	private bool sizing;
	/// <summary>
	/// Set once the tree is built; until then SelectNode ignores calls, and after it
	/// LoadPropertyValues only refreshes node states.
	/// </summary>
	private bool loaded;

    public ElementsTreeForm()
    {
        InitializeComponent();
        this.captionLabel.Text = DesignStrings.MiscStrings.HideShowItems;
    }
	public ElementsTreeForm(C1Ribbon ribbon)
		: this()
	{
		component = ribbon;
        this._ribbon = ribbon;
		// The add order fixes the image indexes used as literals below: 0 tab, 1 group, 2 gallery,
		// up to 20 contextual tab group and 21 radio button. Items' own icons are appended after
		// these, from index 22 on, so inserting or reordering an entry here shifts every fixed
		// index.
		ImageList.ImageCollection list = imageList.Images;
		list.Add(ImageUtil.RibbonTab);
		list.Add(ImageUtil.RibbonGroup);
		list.Add(ImageUtil.RibbonGallery);
		list.Add(ImageUtil.RibbonColorPicker);
		list.Add(ImageUtil.RibbonSplitButton);
		list.Add(ImageUtil.RibbonDatePicker);
		list.Add(ImageUtil.RibbonComboBox);
		list.Add(ImageUtil.RibbonMenu);
		list.Add(ImageUtil.RibbonSeparator);
		list.Add(ImageUtil.RibbonToggleGroup);
		list.Add(ImageUtil.RibbonToolBar);
		list.Add(ImageUtil.RibbonCheckBox);
		list.Add(ImageUtil.RibbonTextBox);
		list.Add(ImageUtil.RibbonLabel);
		list.Add(ImageUtil.RibbonToggleButton);
		list.Add(ImageUtil.RibbonButton);
		list.Add(ImageUtil.RibbonProgressBar);
		list.Add(ImageUtil.RibbonTrackBar);
		list.Add(ImageUtil.RibbonNumericBox);
		list.Add(ImageUtil.RibbonTimePicker);
		list.Add(ImageUtil.RibbonContextualTabGroup);
		list.Add(ImageUtil.RibbonRadioButton);
	}

	#region Overridden
	/// <summary>
	/// Builds the tree on the first call only, then on every call resets each node's check mark and
	/// color from the current Visible values.
	/// </summary>
	protected override void LoadPropertyValues()
	{
		TreeNodeCollection nodes = elementsTree.Nodes;
		if (!loaded)
		{
			// BeginUpdate and EndUpdate hold repainting while many nodes are added.
			elementsTree.BeginUpdate();
			nodes.Clear();

			// The QAT node goes first when the QAT sits above the ribbon and after the tabs when
			// it sits below, so the tree follows the order on screen.
			if (!_ribbon.Qat.BelowRibbon)
				AddChildNode(nodes, _ribbon.Qat);
			AddChildNode(nodes, _ribbon.ApplicationMenu);
			AddChildNode(nodes, _ribbon.TopToolBar);
			AddChildNode(nodes, _ribbon.ConfigToolBar);
			AddChildNode(nodes, _ribbon.BottomToolBar);
			foreach (RibbonTab tab in _ribbon.Tabs)
				AddTabNode(nodes, tab);
			foreach (RibbonContextualTabGroup group in _ribbon.ContextualTabGroups)
				AddContextualNode(nodes, group);
			if (_ribbon.Qat.BelowRibbon)
				AddChildNode(nodes, _ribbon.Qat);
            foreach (RibbonItem qatItem in _ribbon.QatItemsHolder)
                AddChildNode(nodes, qatItem);

            elementsTree.EndUpdate();
			// Selecting here raises AfterSelect, but SelectNode returns at once because loaded is
			// still false, so the build does not rewrite the host's selection.
			if (currentNode != null)
				elementsTree.SelectedNode = currentNode;

			loaded = true;
			elementsTree.CollapseAll();
		}

		// Setting Checked here raises AfterCheck with a non-keyboard action, which CheckNode
		// ignores, so the refresh writes nothing back to the ribbon.
		foreach (TreeNode node in nodes)
			InitNode(node, false);
	}
	#endregion

    #region Tree processing		
	/// <summary>
	/// Contextual tab groups use the fixed image 20 and hold their own tabs as child nodes.
	/// </summary>
	private void AddContextualNode(TreeNodeCollection nodes, RibbonContextualTabGroup ctxGroup)
	{
		TreeNode node = new TreeNode();
		node.Text = RibbonUtil.GetItemDisplayName(ctxGroup);
		node.Tag = ctxGroup;
		int imgIndex = 20;
		node.ImageIndex = imgIndex;
		node.SelectedImageIndex = imgIndex;
		nodes.Add(node);

		if (host.SelectedItem == ctxGroup)
			currentNode = node;

		foreach (RibbonTab tab in ctxGroup.Tabs)
			AddTabNode(node.Nodes, tab);
	}

	/// <summary>
	/// A tab uses image 0 unless its icon set yields a small bitmap with a source image; that image
	/// is appended to the list and its new index used. AddGroupNode follows the same rule with
	/// default image 1.
	/// </summary>
	private void AddTabNode(TreeNodeCollection nodes, RibbonTab tab)
	{
		TreeNode node = new TreeNode();
		node.Text = RibbonUtil.GetItemDisplayName(tab);
		node.Tag = tab;

		int imgIndex = 0;
		if (tab.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) is C1BitmapIcon ic)
		{
			if (ic.Source != null)
				imgIndex = imageList.Images.Add(ic.Source, Color.Transparent);
		}

		node.ImageIndex = imgIndex;
		node.SelectedImageIndex = imgIndex;

		nodes.Add(node);

		if (host.SelectedItem == tab)
			currentNode = node;

		foreach (RibbonGroup group in tab.Groups)
			AddGroupNode(node.Nodes, group);
	}

	private void AddGroupNode(TreeNodeCollection nodes, RibbonGroup group)
	{
		TreeNode node = new TreeNode();
		node.Text = RibbonUtil.GetItemDisplayName(group);
		node.Tag = group;

		int imgIndex = 1;

		if (group.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) is C1BitmapIcon ic)
		{
			if (ic.Source != null)
				imgIndex = imageList.Images.Add(ic.Source, Color.Transparent);
		}

		node.ImageIndex = imgIndex;
		node.SelectedImageIndex = imgIndex;

		nodes.Add(node);

		if (host.SelectedItem == group)
			currentNode = node;

		foreach (RibbonItem item in group.Items)
			AddChildNode(node.Nodes, item);
	}

	/// <summary>
	/// Adds a node for an item and, recursively, for the items it holds. An item's own small bitmap
	/// icon wins; otherwise the type tests below pick a fixed image, and an item matching none
	/// keeps the button image 15.
	/// </summary>
	private void AddChildNode(TreeNodeCollection nodes, RibbonItem item)
	{
		TreeNode node = new TreeNode();
		node.Text = RibbonUtil.GetItemDisplayName(item);
		node.Tag = item;

        // Default icons
		int imgIndex = 15;

        // Get icon
		bool hasIcon = false;
		if (item is RibbonIconItem icaitem)
		{
			if (icaitem.IconSet.GetNextAvailableIcon(RibbonConst.Ribbon_SmallImageSize) is C1BitmapIcon ic)
			{
				if (ic.Source != null)
				{
					imgIndex = imageList.Images.Add(ic.Source, Color.Transparent);
					hasIcon = true;
				}
			}
		}

        // Get icon for certain item types
		if (!hasIcon)
		{
			// The tests run in order and the first match wins, so a type that passes several
			// tests, such as one passing both the radio button and toggle button tests, takes the
			// earlier image; moving a test can change the result.
			if (item is RibbonListItem)
				imgIndex = 1;
			else if (item is RibbonGallery)
				imgIndex = 2;
			else if (item is RibbonColorPicker || item is RibbonColorPickerItem)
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
			else if (item is RibbonRadioButton)
				imgIndex = 21;
			else if (item is RibbonToggleButton)
				imgIndex = 14;
			else if (item is RibbonButton || item is RibbonGalleryItem)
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

		nodes.Add(node);

		if (host.SelectedItem == item)
			currentNode = node;

        // Skip popup items
        if ( !(item is RibbonQat) &&
			 !(item is RibbonColorPicker) &&
			 !(item is RibbonDatePicker)
			 )
        { 
            // Children of the QAT, color picker and date picker are not listed. A combo box lists
            // only its extra items, the application menu lists its items, then its right pane
            // items, then its extra items, and any other item lists its items and then its extra
            // items; a null collection adds nothing.
            IRibbonItem iItem = item;

			RibbonItemCollectionBase collection;

			if (!(item is RibbonComboBox))
			{
				collection = iItem.GetItems(ItemListType.Items);
				if (collection != null)
					foreach (RibbonItem subItem in collection)
						AddChildNode(node.Nodes, subItem);
			}

            if (item is RibbonApplicationMenu)
            {
				collection = iItem.GetItems(ItemListType.RightPaneItems);
				if (collection != null)
					foreach (RibbonItem subItem in collection)
						AddChildNode(node.Nodes, subItem);
			}

			collection = iItem.GetItems(ItemListType.ExtraItems);
			if (collection != null)
				foreach (RibbonItem subItem in collection)
					AddChildNode(node.Nodes, subItem);
        }
	}
	#endregion

	#region Node check processing
	/// <summary>
	/// Sets each node's check mark from its element's Visible value and grays the text of every
	/// node under a hidden ancestor; a node's own state only affects its descendants. Example: a
	/// hidden tab shows unchecked in normal text while its groups and items are gray. A Tag of none
	/// of the four types counts as hidden.
	/// </summary>
	private void InitNode(TreeNode node, bool forceGray)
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
		node.ForeColor = (forceGray) ? SystemColors.GrayText : SystemColors.WindowText;
		forceGray = forceGray || !visible;

		foreach (TreeNode child in node.Nodes)
			InitNode(child, forceGray);
	}

	/// <summary>
	/// Only keyboard toggles are handled here; mouse clicks arrive through ClickNode, and changes
	/// made in code, as in InitNode, are ignored.
	/// </summary>
	private void CheckNode(object sender, TreeViewEventArgs e)
	{
		if (e.Action == TreeViewAction.ByKeyboard)
			ProcessCheck(e.Node);
	}

	/// <summary>
	/// Wired to both single and double clicks anywhere on a node, so a click on the label writes
	/// the node's unchanged check state back, which leaves Visible as it was.
	/// </summary>
	private void ClickNode(object sender, TreeNodeMouseClickEventArgs e)
	{
		ProcessCheck(e.Node);
	}

	/// <summary>
	/// Writes the node's check state to the element's Visible property through the descriptor the
	/// host finds for it. If setting fails the error is shown and nothing else happens; otherwise
	/// RefreshState runs and the node is selected.
	/// </summary>
	private void ProcessCheck(TreeNode node)
	{
		Component component = (Component)node.Tag;
		PropertyDescriptor pd = host.FindProperty(component, "Visible");

		try
		{
			pd.SetValue(component, node.Checked);
		}
		catch (Exception ex)
		{
			host.DesignerClient.ShowError(ex);
			return;
		}
		RefreshState();
    
		// Changing SelectedNode raises AfterSelect, which calls SelectNode; when the node is
		// already selected no event fires, so SelectNode is called directly.
		if (elementsTree.SelectedNode != node)
            elementsTree.SelectedNode = node;
		else
			SelectNode(node.Tag);
	}

	/// <summary>
	/// Moves the designer selection to the element behind a node. The selection is cleared first,
	/// so an element that is not visible leaves nothing selected, and the behaviors are always
	/// invalidated at the end.
	/// </summary>
	private void SelectNode(object obj)
	{
		if (!loaded)
			return;

		host.SelectedItem = null;

		if (obj is RibbonQat || obj is RibbonApplicationMenu ||
			obj is RibbonConfigToolBar || obj is RibbonTopToolBar ||
			obj is RibbonBottomToolBar)
		{
			var item = (RibbonItem)obj;
			if (item.Visible)
				host.SelectedItem = item;
		}
		else if (obj is RibbonContextualTabGroup)
		{
			RibbonContextualTabGroup ctxGroup = (RibbonContextualTabGroup)obj;
			if (ctxGroup.Visible)
				host.SelectedItem = ctxGroup;
		}
		else
		{
			// Receives the tab that holds the element; when one is found and visible, the ribbon
			// switches to it so the selection is on screen.
			XRibbonTab tab = null;

            if (obj is RibbonItem)
            {
                // go to root
                XRibbonElement element = ((RibbonItem)obj).XRibbonElement;
                // Climbs from each drop-down pane to the drop-down that owns it until the element
                // lies in no pane, so an item inside a menu selects the menu's element and uses
                // the menu's tab.
                while (true)
                {
                    var dropDownPane = (XRibbonDropDownPane)element.GetParentOfType(typeof(XRibbonDropDownPane));
                    if (dropDownPane == null)
                        break;
                    element = dropDownPane.OwnerDropDown;
                }

                if (element.IsVisible)
					host.SelectedItem = element.RibbonItem;
				tab = element.Tab;
			}
			else if (obj is RibbonGroup)
			{
				RibbonGroup group = (RibbonGroup)obj;
				tab = group.XRibbonGroup.ParentTab;
				if (group.XRibbonGroup.IsVisible)
					host.SelectedItem = group;
			}
			else if (obj is RibbonTab)
			{
				RibbonTab ribTab = (RibbonTab)obj;
				tab = ribTab.XRibbonTab;
				if (tab.IsVisible)
					host.SelectedItem = ribTab;
			}

            // Switch to certain tab
			if ((tab != null) && tab.IsVisible)
				_ribbon.SelectedTab = (RibbonTab)tab.RibbonItem;
		}

        // Redraw if necessary
		host.Behaviors.Invalidate();
	}
	private void SelectNode(object sender, TreeViewEventArgs e)
	{
		SelectNode(e.Node.Tag);
	}
	#endregion

    #region Resizing
	/// <summary>
	/// The 14x15 grip sits 2 px from the right and 1 px from the bottom of the content panel; with
	/// the designed 306x243 panel it is (290, 227, 14, 15).
	/// </summary>
	private Rectangle GetResizeRect()
	{
		Rectangle r = contentPanel.ClientRectangle;
		return new Rectangle(r.Right - 16, r.Bottom - 16, 14, 15);
	}

	/// <summary>
	/// Draws the grip only when the repainted area reaches it.
	/// </summary>
	private void FormPaint(object sender, PaintEventArgs e)
	{
		Rectangle rgRect = GetResizeRect();
		if (e.ClipRectangle.IntersectsWith(rgRect))
			ControlPaint.DrawSizeGrip(e.Graphics, contentPanel.BackColor, rgRect);
	}

	/// <summary>
	/// Handles moves over the tree, which covers most of the panel, so leaving the grip into the
	/// tree restores the arrow cursor.
	/// </summary>
	private void FormMouseMove(object sender, MouseEventArgs e)
	{
		if (sizing)
		{
			sizing = false;
			Cursor = Cursors.Arrow;
		}
	}

	/// <summary>
	/// With the left button up, tracks whether the pointer is over the grip and sets the cursor;
	/// with it down and a drag armed in OnMouseDown, resizes the form.
	/// </summary>
	private void FormMouseMove2(object sender, MouseEventArgs e)
	{
		if (((MouseButtons.Left & e.Button) != MouseButtons.Left))
		{
			if (GetResizeRect().Contains(e.Location))
			{
				if (!sizing)
				{
					sizing = true;
					Cursor = Cursors.SizeNWSE;
				}
			}
			else if (sizing)
			{
				sizing = false;
				Cursor = Cursors.Arrow;
			}
		}
		else if (sizingEnable)
		{
			Rectangle rcOld = GetResizeRect();
			// The pointer keeps its press-time distance from the right and bottom edges. Example:
			// Width 366 and a press at X 300 give xOffset 66, so dragging to X 340 makes the width
			// 406. The old and new grip areas are both invalidated so the grip is erased and
			// redrawn.
			Size = new Size(e.Location.X + xOffset, e.Location.Y + yOffset);
			contentPanel.Invalidate(rcOld);
            contentPanel.Invalidate(GetResizeRect());
		}
	}

	/// <summary>
	/// A drag is armed only when the press starts over the grip.
	/// </summary>
	private void OnMouseDown(object sender, MouseEventArgs e)
	{
		if (sizing)
		{
			xOffset = Width - e.Location.X;
			yOffset = Height - e.Location.Y;
			sizingEnable = true;
		}
	}

	/// <summary>
	/// Releasing any button ends the drag.
	/// </summary>
	private void OnMouseUp(object sender, MouseEventArgs e)
	{
		sizingEnable = false;
	}
	#endregion

	#region Dispose
	/// <summary>
	/// The container owns the image list, so disposing it frees the images, including icons
	/// appended during the build.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (_container != null))
			_container.Dispose();
		base.Dispose(disposing);
	}
	#endregion

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
        this._container = new System.ComponentModel.Container();
        this.elementsTree = new System.Windows.Forms.TreeView();
        this.imageList = new System.Windows.Forms.ImageList(this._container);
        this.captionPanel.SuspendLayout();
        this.contentPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // captionPanel
        // 
        this.captionPanel.Size = new System.Drawing.Size(306, 19);
        // 
        // contentPanel
        // 
        this.contentPanel.Controls.Add(this.elementsTree);
        this.contentPanel.Size = new System.Drawing.Size(306, 243);
        this.contentPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
        this.contentPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormMouseMove2);
        this.contentPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.FormPaint);
        this.contentPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
        this.contentPanel.Controls.SetChildIndex(this.resetLink, 0);
        this.contentPanel.Controls.SetChildIndex(this.elementsTree, 0);
        // 
        // resetLink
        // 
        this.resetLink.Location = new System.Drawing.Point(3, 155);
        this.resetLink.TabIndex = 1;
        this.resetLink.Visible = false;
        // 
        // captionLabel
        // 
        this.captionLabel.Size = new System.Drawing.Size(288, 15);
        // 
        // elementsTree
        // 
        this.elementsTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.elementsTree.CheckBoxes = true;
        this.elementsTree.ImageIndex = 0;
        this.elementsTree.ImageList = this.imageList;
        this.elementsTree.Location = new System.Drawing.Point(12, 15);
        this.elementsTree.Name = "elementsTree";
        this.elementsTree.SelectedImageIndex = 0;
        this.elementsTree.Size = new System.Drawing.Size(282, 216);
        this.elementsTree.TabIndex = 0;
        this.elementsTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.CheckNode);
        this.elementsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.SelectNode);
        this.elementsTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.ClickNode);
        this.elementsTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.ClickNode);
        this.elementsTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormMouseMove);
        // 
        // imageList
        // 
        this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
        this.imageList.ImageSize = new System.Drawing.Size(16, 16);
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        // 
        // ElementsTreeForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(366, 262);
        this.Name = "TreeDesignerFloatieForm";
        this.captionPanel.ResumeLayout(false);
        this.contentPanel.ResumeLayout(false);
        this.contentPanel.PerformLayout();
        this.ResumeLayout(false);

	}
	#endregion
}
