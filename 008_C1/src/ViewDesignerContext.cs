/*
 * Hosts an editor for a view set: a tree of views, parent relations and columns (or, switched from
 * the toolbar, a diagram) on the left, and tabs on the right for properties, column styles,
 * constraints and a data preview of the selected item. Setting DataViewSet rebuilds the tree from
 * the set's views, and a dictionary from each model object to its tree node lets selection,
 * renames and structural edits find and refresh the right node. Selection changes from the tree,
 * the view combo box, the diagram or outside callers all go through UpdateSelectedObject, which
 * points every pane at the one selected object and, in root design mode, passes the selection to
 * the designer's selection service. Add, delete and re-parent commands move nodes in place rather
 * than rebuilding the tree. Expanded-node paths and the splitter position can be captured with
 * GetSelectedState and are reapplied through TreeState when a set is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.C1DataExtender;
using C1.C1DataExtender.Design;

internal class ViewDesignerContext : UserControl
{
	#region Fields

	//-----------------------------------------

	private const string viewSetImageKey = "ViewSetImage";
	private const string viewImageKey = "ViewImage";
	private const string viewWithChildrenImageKey = "ViewWithChildrenImage";
	private const string viewRelationImageKey = "ViewRelationImage";
	private const string viewColumnImageKey = "ViewColumnImage";
	private const string propSheetImageKey = "TabPropertiesImage";
	private const string columnStylesImageKey = "TabColumnStylesImage";
	private const string constraintsImageKey = "TabConstraintsImage";
	private const string previewImageKey = "TabPreviewImage";
	/// <summary>
	/// Height in pixels given to the component tray at the bottom in root design mode; see
	/// HandleControlRootStatus.
	/// </summary>
	private const int BannerHeight = 65;

	//-----------------------------------------

	private C1DataViewSet _dataViewSet;
	private TreeNode _rootNode;
	private C1ViewSetDesignerBase _designer;
	/// <summary>
	/// Re-entrancy guard for UpdateSelectedObject, which itself changes the tree's selection and so
	/// can raise AfterSelect, whose handler calls back into UpdateSelectedObject.
	/// </summary>
	private bool _updatingProperties = false;
	private ViewSetDesignerComponentTray _designerComponentTray = null;
	/// <summary>
	/// Saved expansion and splitter state, assigned from outside; RestoreTreeState reads it when a
	/// view set is loaded and does nothing while it is null.
	/// </summary>
	private DesignerViewSetService _treeState;
	//-----------------------------------------
	private readonly Dictionary<object, TreeNode> _viewDict = new Dictionary<object, TreeNode>();
	/// <summary>
	/// True while the tree rather than the diagram is the visible pane; read and written through
	/// IsTreeView. It starts true to match the diagram being hidden in InitializeComponent.
	/// </summary>
	private bool _updatingDiagram = true;

	//-----------------------------------------

	private IContainer components;
	private TreeView structureTree;
	private ImageList imageList;
	private PropertyGrid propertyGrid;
	private Panel bottomPanel;
	private SplitContainer splitContainer1;
	private Button okButton;
	private ToolStrip toolStrip1;
	private ToolStripButton addViewWithChildrenButton;
	private ToolStripButton addViewToolStripButton;
	private ToolStripButton delViewtoolStripButton;
	private ToolStripButton setParentToolStripButton;
	private ToolStripComboBox viewsToolStripComboBox;
	private ToolStripSeparator toolStripSeparator1;
	private TabControl propertiesTabControl;
	private TabPage propsTabPage;
	private TabPage columnStyleTabPage;
	private TabPage constraintsTabPage;
	private TabPage previewTabPage;
	private ConstraintDesigner constraintDesigner1;
	private ColumnStyleDesigner columnStyleDesigner;
	private DataViewSetEditor diagram;
	private ToolStripSeparator toolStripSeparator2;
	private ToolStripButton treeViewToolStripButton;
	private ToolStripButton diagramViewToolStripButton;
	private RelatedViewsPreviewControl previewControl;
	private SplitContainer uiBottomSplitContainer;

	//-----------------------------------------
	#endregion

	#region Constructor

	//-----------------------------------------

	public ViewDesignerContext()
	{
		InitializeComponent();


		// Images are registered by key so tree nodes and tab pages can refer to them through the
		// constants above; the tree's default image index 0, set in InitializeComponent, is the
		// first image added here.
		imageList.Images.Add(viewSetImageKey, ExtenderResources.SchemaExtenderImage);
		imageList.Images.Add(viewImageKey, ExtenderResources.TableImage);
		imageList.Images.Add(viewColumnImageKey, ExtenderResources.TableColumnImage);
		imageList.Images.Add(viewWithChildrenImageKey, ExtenderResources.ViewWithChildrenImage);
		imageList.Images.Add(viewRelationImageKey, ExtenderResources.RelationImage);
		imageList.Images.Add(propSheetImageKey, ExtenderResources.PropertiesTabImage);
		imageList.Images.Add(columnStylesImageKey, ExtenderResources.ColumnStylesTabImage);
		imageList.Images.Add(constraintsImageKey, ExtenderResources.ConstraintsTabImage);
		imageList.Images.Add(previewImageKey, ExtenderResources.PreviewTabImage);

		this.addViewWithChildrenButton.Image = ExtenderResources.ViewWithChildrenImage;
		this.addViewToolStripButton.Image = ExtenderResources.TableImage;
		this.delViewtoolStripButton.Image = ExtenderResources.ViewDeleteImage;
		this.setParentToolStripButton.Image = ExtenderResources.RelationImage;
		this.treeViewToolStripButton.Image = ExtenderResources.TreeViewImage;
		this.diagramViewToolStripButton.Image = ExtenderResources.DiagramViewImage;

		// Tab ImageKey values are resolved against the tab control's image list, which is the same
		// list the tree uses.
		this.propsTabPage.ImageKey = propSheetImageKey;
		this.columnStyleTabPage.ImageKey = columnStylesImageKey;
		this.constraintsTabPage.ImageKey = constraintsImageKey;
		this.previewTabPage.ImageKey = previewImageKey;
		this.propertiesTabControl.ImageList = this.imageList;

		ActiveControl = DesignerStructureTree;
	}
	//-----------------------------------------
	#endregion

	#region Properties

	//-----------------------------------------

	/// <summary>
	/// Gets or sets the DataViewSet property.
	/// </summary>
	public C1DataViewSet DataViewSet
	{
		get { return _dataViewSet; }
		set
		{
			// Assigning the set that is already loaded is ignored, so the tree is not rebuilt and
			// its expansion state survives.
			if (_dataViewSet != value)
			{
				_dataViewSet = value;
				// load diagram
				if (_dataViewSet != null)
				{
					// The stored diagram layout is loaded before BuildTreeView gives the diagram
					// its data source and refreshes its items.
					diagram.LayoutXml = _dataViewSet.DiagramXML;
				}
				columnStyleDesigner.DataViewSet = _dataViewSet;
				// Order matters: CreateTreeRoot must run first because BuildTreeView hangs
				// top-level views under RootNode, RestoreTreeState needs the finished nodes to
				// match saved paths against, and the set itself is selected last so all panes show
				// it.
				CreateTreeRoot();
				BuildTreeView();
				HandleControlRootStatus();
				RestoreTreeState(DesignerStructureTree.Nodes);
				UpdateSelectedObject(new object[] { _dataViewSet });
			}
		}
	}





	/// <summary>
	/// Gets the designer for this control.
	/// </summary>
	internal C1ViewSetDesignerBase Designer
	{
		get { return _designer; }
		set
		{
			// A new designer may change between root and non-root layout, so the tabs, the bottom
			// panel and the component tray are re-evaluated.
			if (_designer != value)
			{
				_designer = value;
				HandleControlRootStatus();
			}
		}
	}

	internal DesignerViewSetService TreeState
	{
		get { return _treeState; }
		set { _treeState = value; }
	}

	internal object SelectedDesignerObject
	{
		get
		{
			return propertyGrid.SelectedObject;
		}
		set
		{
			// Null clears the selection in all panes; any other value becomes a one-element
			// selection.
			object[] objs = (value == null) ? null : new object[] { value };
			UpdateSelectedObject(objs);
		}
	}
	//-----------------------------------------

	internal DesignerViewSetService GetSelectedState()
	{
		// Builds a fresh snapshot of the current splitter position and of every expanded node,
		// meant to be handed back later through TreeState.
		DesignerViewSetService state = new DesignerViewSetService();
		state.SplitterDistance = uiBottomSplitContainer.SplitterDistance;
		CollectExpandedNodes(DesignerStructureTree.Nodes, state.TreeState);
		return state;
	}

	/// <summary>
	/// Walks the whole tree depth-first and records each expanded node under its FullPath key. The
	/// stored value is whether that node was selected, but RestoreTreeState only checks that the
	/// key is present. Collapsed nodes are still descended into, so an expanded node under a
	/// collapsed parent is recorded too.
	/// </summary>
	private void CollectExpandedNodes(TreeNodeCollection nodes, DesignerViewSetService.TreeStateDictionary treeState)
	{
		if (nodes == null || treeState == null)
			return;

		// First, save expanded nodes:
		object nodeObj;
		foreach (TreeNode node in nodes)
		{
			if (node.IsExpanded)
			{
				nodeObj = GetKey(node);
				if (nodeObj != null)
					treeState[nodeObj] = node.IsSelected;
			}

			CollectExpandedNodes(node.Nodes, treeState);
		}
	}
	/// <summary>
	/// Rebuilds the view nodes under the existing root from the set's current views and refreshes
	/// the diagram; the root node itself is kept.
	/// </summary>
	internal void OnViewSetChanged()
	{
		BuildTreeView();
	}

	/// <summary>
	/// True when the tree still shows a view that no longer belongs to this set; see the private
	/// overload.
	/// </summary>
	internal bool ContainsViewsToBeRemoved()
	{
		return ContainsViewsToBeRemoved(DesignerStructureTree.Nodes);
	}

	/// <summary>
	/// Falls back to an empty string when there is no diagram control.
	/// </summary>
	internal string GetDiagramXML()
	{
		if (diagram != null)
		{
			return diagram.LayoutXml;
		}
		else
		{
			return "";
		}
	}

	/// <summary>
	/// Depth-first search that stops at the first view node whose ViewSet is null or, when the
	/// designer has a component, is a different object from that component. Root, relation and
	/// column nodes are only descended into.
	/// </summary>
	private bool ContainsViewsToBeRemoved(TreeNodeCollection nodes)
	{
		if (nodes == null)
		{
			return false;
		}

		foreach (TreeNode node in nodes)
		{
			C1DataView v = GetInstance(node) as C1DataView;
			if (v != null)
			{
				if (v.ViewSet == null || (this.Designer != null && this.Designer.Component != null && v.ViewSet != this.Designer.Component))
				{
					return true;
				}
			}
			if (ContainsViewsToBeRemoved(node.Nodes))
			{
				return true;
			}
		}
		return false;
	}

	#endregion Properties

	#region Private Properties

	/// <summary>
	/// Chooses which of the two controls sharing the left split pane is docked and visible; the
	/// tree and the diagram are never shown together.
	/// </summary>
	private bool IsTreeView
	{
		get { return _updatingDiagram; }
		set
		{
			_updatingDiagram = value;
			if (_updatingDiagram)
			{
				diagram.Visible = false;
				DesignerStructureTree.Dock = DockStyle.Fill;
				DesignerStructureTree.Visible = true;
			}
			else
			{
				DesignerStructureTree.Visible = false;
				diagram.Dock = DockStyle.Fill;
				diagram.Visible = true;
			}
		}
	}

	//-----------------------------------------
	private TreeView DesignerStructureTree
	{
		get { return structureTree; }
	}

	//-----------------------------------------
	private TreeNode RootNode
	{
		get { return _rootNode; }
	}

	//-----------------------------------------
	private Dictionary<object, TreeNode> ViewDictionary
	{
		get { return _viewDict; }
	}
	#endregion Private Properties
	//-----------------------------------------

	#region Private Methods

	private TreeNode GetTreeNodeForView(C1DataView view)
	{
		TreeNode node = new TreeNode();
		node.Tag = new TreeNodeTag(view);
		UpdateTreeNode(node);
		return node;
	}

	//-----------------------------------------
	private TreeNode GetTreeNodeForColumn(C1ViewColumn column)
	{
		TreeNode node = new TreeNode();
		node.Tag = new TreeNodeTag(column);
		UpdateTreeNode(node);
		return node;
	}

	//-----------------------------------------
	private TreeNode GetTreeNodeForRelation(C1ViewRelation r)
	{
		TreeNode node = new TreeNode();
		node.Tag = new TreeNodeTag(r);
		UpdateTreeNode(node);
		return node;
	}

	/// <summary>
	/// Replaces the column child nodes of a view node with fresh nodes for the view's current
	/// columns and leaves the relation child nodes where they are. Nodes that are not views are
	/// ignored.
	/// </summary>
	private void UpdateColumnNodes(TreeNode parent)
	{
		C1DataView view = GetInstance(parent) as C1DataView;
		if (view == null)
		{
			return;
		}
		// remove all columns
		TreeNode[] nodes = new TreeNode[parent.Nodes.Count];
		// The children are copied into an array first, because the loop below removes nodes from
		// the live collection.
		parent.Nodes.CopyTo(nodes, 0);
		foreach (TreeNode n in nodes)
		{
			if (GetInstance(n) is C1ViewColumn)
			{
				n.Remove();
			}
		}

		// re-add all columns
		for (int i = view.Columns.Count - 1; i >= 0; --i)
		{
			// Columns are walked backwards and each one is inserted at index 0, so they end up in
			// model order ahead of any relation nodes: for columns A, B, C, inserting C, then B,
			// then A gives A, B, C.
			TreeNode node = GetTreeNodeForColumn(view.Columns[i]);
			AddTreeNode(parent, node, 0);
		}
	}

	//-----------------------------------------
	private void UpdateColumnNodes(C1DataView view)
	{
		// Does nothing for a view that has no node yet.
		if (view == null)
		{
			return;
		}

		TreeNode node;
		if (!this.ViewDictionary.TryGetValue(view, out node))
		{
			return;
		}
		UpdateColumnNodes(node);
	}

	//-----------------------------------------
	private void UpdateTreeNode(TreeNode node)
	{
		// Sets a node's text and icons from the model object in its tag; a node without a
		// TreeNodeTag, or whose tag has a null target, is left untouched.
		if (!(node.Tag is TreeNodeTag))
		{
			return;
		}

		object target = ((TreeNodeTag)node.Tag).Target;
		if (target == null)
		{
			return;
		}

		if (target is C1ViewColumn)
		{
			C1ViewColumn column = (C1ViewColumn)target;
			node.Text = column.ColumnName;
			node.ImageKey = viewColumnImageKey;
			node.SelectedImageKey = viewColumnImageKey;
		}
		else if (target is C1DataView)
		{
			C1DataView view = (C1DataView)target;
			node.Text = view.ViewName;

			// set icon
			List<C1ViewRelation> relations = view.ChildRelations;
			// A view's icon shows whether it currently has child relations, which is why callers
			// refresh a parent view's node after adding, moving or deleting a child.
			if (relations.Count == 0)
			{
				node.ImageKey = viewImageKey;
				node.SelectedImageKey = viewImageKey;
			}
			else
			{
				node.ImageKey = viewWithChildrenImageKey;
				node.SelectedImageKey = viewWithChildrenImageKey;
			}
		}
		else if (target is C1ViewRelation)
		{
			C1ViewRelation r = (C1ViewRelation)target;
			// A relation is shown as "parent --> child", with "?" for a missing side, so its node
			// must be refreshed when either view is renamed.
			node.Text = (r.ParentView != null ? r.ParentView.ViewName : "?") + " --> " +
				(r.ChildView != null ? r.ChildView.ViewName : "?");
			node.ImageKey = viewRelationImageKey;
			node.SelectedImageKey = viewRelationImageKey;
		}
		else if (target is C1DataViewSet)
		{
			C1DataViewSet vs = (C1DataViewSet)target;
			node.Text = "ViewSet";
			// The root text gains the component's site name when the set is sited.
			if (vs.Site != null)
			{
				node.Text += " (" + vs.Site.Name + ")";
			}
			node.ImageKey = viewSetImageKey;
			node.SelectedImageKey = viewSetImageKey;
		}
	}

	/// <summary>
	/// Identifies a node in saved state by its FullPath, which joins the texts of its ancestors and
	/// of itself with the tree's path separator: a root "ViewSet" with a child "Orders" gives
	/// "ViewSet\Orders". Renaming a view therefore changes the key of its node and of every node
	/// below it.
	/// </summary>
	private object GetKey(TreeNode node)
	{
		if (node != null)
		{
			return node.FullPath;
		}
		return null;
	}

	//-----------------------------------------
	private void AddTreeNode(TreeNode parent, TreeNode child)
	{
		AddTreeNode(parent, child, -1);
	}

	//-----------------------------------------
	private void AddTreeNode(TreeNode parent, TreeNode child, int index)
	{
		// A null parent adds the node at the tree's top level; an index of -1 appends it and any
		// other index inserts it at that position. The added node is also registered in the
		// dictionary, replacing any earlier node for the same object.
		TreeNodeCollection nodeCollection;
		if (parent == null)
		{
			nodeCollection = structureTree.Nodes;
		}
		else
		{
			nodeCollection = parent.Nodes;
		}

		// add node
		if (index < 0)
		{
			nodeCollection.Add(child);
		}
		else
		{
			nodeCollection.Insert(index, child);
		}

		AddOrUpdateNodeInDict(child);
	}

	//-----------------------------------------
	private void RemoveNode(TreeNode node)
	{
		// Unregisters only this node's own object. View, relation or column nodes beneath it leave
		// the tree with it but stay in the dictionary, and DelView relies on this to find and
		// re-home orphaned child views.
		TreeNodeTag wr = node.Tag as TreeNodeTag;
		if (wr != null && wr.Target != null)
		{
			this.ViewDictionary.Remove(wr.Target);
		}

		node.Remove();
	}

	//-----------------------------------------
	private void AddOrUpdateNodeInDict(TreeNode node)
	{
		TreeNodeTag wr = node.Tag as TreeNodeTag;
		if (wr != null && wr.Target != null)
		{
			ViewDictionary[wr.Target] = node;
		}
	}

	/// <summary>
	/// Registers a node and then, recursively, all of its descendants.
	/// </summary>
	private void UpdateCacheForall(TreeNode node)
	{
		AddOrUpdateNodeInDict(node);
		UpdateCacheForallNodes(node.Nodes);
	}

	private void UpdateCacheForallNodes(TreeNodeCollection nodes)
	{
		foreach (TreeNode node in nodes)
		{
			UpdateCacheForall(node);
		}
	}

	//-----------------------------------------
	private void CreateTreeRoot()
	{
		// Clears the whole tree and creates a single expanded, selected root node for the current
		// set; AddTreeNode maps the set to this node in the dictionary.
		structureTree.Nodes.Clear();

		TreeNode root = new TreeNode();
		root.Tag = new TreeNodeTag(DataViewSet);
		UpdateTreeNode(root);
		AddTreeNode(null, root);
		root.Expand();

		this.structureTree.SelectedNode = root;
		_rootNode = root;
	}

	//-----------------------------------------
	private void BuildTreeView()
	{

		// Resets the tree to just the root, then ensures a node for every view. A view that was
		// already built as the ancestor of an earlier view is found in the dictionary and is not
		// built twice.
		UpdateTreeHierarchy();

		foreach (C1DataView cview in DataViewSet.Views)
		{
			EnsureTreeNodeForView(cview);
		}

		diagram.DataSource = DataViewSet;
		diagram.RefreshItems();
	}

	/// <summary>
	/// Returns the view's node and creates it when it is missing. A view with a parent relation
	/// goes under a relation node, which sits under the parent view's node, built first by
	/// recursion, giving root &gt; parent view &gt; "parent --&gt; child" &gt; child view. Views
	/// without a parent relation go directly under the root.
	/// </summary>
	private TreeNode EnsureTreeNodeForView(C1DataView cview)
	{
		TreeNode node = null;
		if (this.ViewDictionary.TryGetValue(cview, out node))
		{
			return node;
		}

		// create node
		TreeNode parentNode;
		if (cview.ParentRelation != null)
		{
			// create parent node for parent relationship
			TreeNode parentViewNode = EnsureTreeNodeForView(cview.ParentRelation.ParentView);
			TreeNode parentRelationNode = GetTreeNodeForRelation(cview.ParentRelation);
			AddTreeNode(parentViewNode, parentRelationNode);
			parentNode = parentRelationNode;
		}
		else
		{
			parentNode = RootNode;
		}

		node = GetTreeNodeForView(cview);
		// Column nodes are added before the view node is attached to the tree, so they come first
		// among its children, and relation nodes added later are appended after them.
		UpdateColumnNodes(node);
		// add to tree
		AddTreeNode(parentNode, node);
		return node;
	}

	/// <summary>
	/// Expands every node whose FullPath was saved by CollectExpandedNodes, whatever the saved flag
	/// says, and recurses into all children. A saved path that no longer exists in the tree is
	/// simply not matched.
	/// </summary>
	private void RestoreTreeState(TreeNodeCollection nodes)
	{
		if (nodes == null || TreeState == null)
			return;

		object key;
		foreach (TreeNode node in nodes)
		{
			key = GetKey(node);
			bool expanded;
			if (key != null && TreeState.TreeState.TryGetValue(key, out expanded))
			{
				node.Expand();
			}

			RestoreTreeState(node.Nodes);
		}

		// The saved splitter distance is applied only when it is positive and smaller than the
		// container's height: with a height of 534, a saved 700 is ignored. This step follows the
		// loop, so it runs again for each node collection visited, always with the same value.
		if (TreeState.SplitterDistance > 0)
		{
			if (TreeState.SplitterDistance < uiBottomSplitContainer.ClientSize.Height)
				uiBottomSplitContainer.SplitterDistance = TreeState.SplitterDistance;
		}
	}
	//-----------------------------------------
	private void UpdateTreeHierarchy()
	{
		// Drops every node under the root and empties the dictionary, then re-registers what is
		// left, which is only the root node, so the view set stays mapped to it.
		RootNode.Nodes.Clear();
		this.ViewDictionary.Clear();

		UpdateCacheForallNodes(structureTree.Nodes);
	}

	//-----------------------------------------
	private void UpdateSelectedObject(ICollection objs)
	{
		// With exactly one object, points the property grid, the constraint and column-style
		// editors, the tree, the diagram and the preview at it. With none or several, the grid
		// receives them but the other panes are cleared.
		if (_updatingProperties)
		{
			return;
		}
		_updatingProperties = true;
		try
		{
			object[] objArray = null;
			if (objs != null)
			{
				objArray = new object[objs.Count];
				objs.CopyTo(objArray, 0);
			}
			propertyGrid.SelectedObjects = objArray;
			if (objArray != null && objArray.Length == 1)
			{
				constraintDesigner1.SetSource(objArray[0]);
				columnStyleDesigner.EditedItem = objArray[0];

				// update tree view
				if (GetInstance(this.structureTree.SelectedNode) != objArray[0])
				{
					// Reached only when the tree shows something else, so a selection that came
					// from the tree is not pushed back into it. An object that has no node, such
					// as one that was removed, leaves the tree with no selection.
					TreeNode node;
					if (this.ViewDictionary.TryGetValue(objArray[0], out node))
					{
						this.structureTree.SelectedNode = node;
					}
					else
					{
						this.structureTree.SelectedNode = null;
					}
				}

				// select diagram
				if (diagram.SelectedObject != objArray[0])
				{
					diagram.SelectObject(objArray[0]);
				}
				// The preview shows the view the selected item belongs to: the view itself, a
				// column's view or a relation's child view. For the view set or any other object
				// it receives null.
				C1DataView cview = null;
				if (objArray[0] is C1DataView)
				{
					cview = (C1DataView)objArray[0];
				}
				else if (objArray[0] is C1ViewColumn)
				{
					cview = ((C1ViewColumn)objArray[0]).DataView;
				}
				else if (objArray[0] is C1ViewRelation)
				{
					cview = ((C1ViewRelation)objArray[0]).ChildView;
				}
				previewControl.SetDataView(cview);


			}
			else
			{
				constraintDesigner1.SetSource(null);
				columnStyleDesigner.EditedItem = null;
				diagram.SelectObject(null);
				this.structureTree.SelectedNode = null;
				previewControl.SetDataView(null);
			}

			// notify designer component tray and property grid
			if (Designer.IsRootDesign && Designer.SelectionService != null)
			{
				// In root design mode the selection is passed on to the designer's selection
				// service as the original collection, which may be null.
				Designer.SelectionService.SetSelectedComponents(objs);
			}
		}
		finally
		{
			// Reset in finally, so an exception thrown by any pane does not leave all later
			// selections ignored.
			_updatingProperties = false;
		}
	}

	//-----------------------------------------
	private void treeViewDataViews_AfterSelect(object sender, TreeViewEventArgs e)
	{
		// Turns a tree selection into a one-object selection, shows the view's name in the combo
		// box when the selection is a view, and updates the toolbar buttons before the panes.
		TreeNode node = this.structureTree.SelectedNode;
		// An empty array rather than null is passed on when the node has no target, so the grid is
		// cleared while the selection service still receives a collection.
		object[] ret = new object[0];
		if (node != null)
		{
			TreeNodeTag wr = node.Tag as TreeNodeTag;
			if (wr != null && wr.Target != null)
			{
				// set current 
				if (wr.Target is C1DataView)
				{
					viewsToolStripComboBox.Text = ((C1DataView)wr.Target).ViewName;
				}
				else
				{
					viewsToolStripComboBox.Text = "";
				}
				ret = new object[] { wr.Target };
			}
		}
		else
		{
			viewsToolStripComboBox.Text = "";
		}
		// update enable state
		UpdateStatus();
		// update property sheet
		UpdateSelectedObject(ret);
	}

	//-----------------------------------------
	internal void ChangeSelectedObject(ICollection objs)
	{
		// Entry point for callers outside this control; it is subject to the same re-entrancy
		// guard.
		UpdateSelectedObject(objs);
	}
	/// <summary>
	/// With addChild, the selected node must be a view, which the dialog receives as ActiveView;
	/// otherwise the dialog receives null and adds a top-level view. The toolbar button wired to
	/// the child case is hidden in InitializeComponent.
	/// </summary>
	private void AddView(bool addChild)
	{
		TreeNode node = structureTree.SelectedNode;
		object target = null;
		if (node != null && node.Tag is TreeNodeTag)
		{
			target = ((TreeNodeTag)node.Tag).Target;
		}

		// requires an existing DataView
		C1DataView dataView = target as C1DataView;
		if (addChild)
		{
			if (dataView == null)
			{
				return;
			}
		}
		else
		{
			dataView = null; // new top level view
		}
		// show dialog
		AddViewForm dlg = new AddViewForm();
		dlg.DataViewSet = this.DataViewSet;
		dlg.ActiveView = dataView;
		DialogResult ret = dlg.ShowDialog(this);
		if (ret == DialogResult.OK)
		{
			C1DataView newView = dlg.WorkingView;
			// Builds the new view's node, plus its relation node under the parent view when it has
			// one, and then selects it, which goes through the usual AfterSelect path.
			if (newView != null)
			{
				// update tree
				TreeNode newViewNode = EnsureTreeNodeForView(newView);

				// update view node if parent relation has been changed
				TreeNode parentNode;
				if (newView.ParentRelation != null && newView.ParentRelation.ParentView != null
					&& this.ViewDictionary.TryGetValue(newView.ParentRelation.ParentView, out parentNode))
				{
					// The parent view's icon may now switch to the with-children image.
					UpdateTreeNode(parentNode);
				}

				// select added view
				this.structureTree.SelectedNode = newViewNode;
			}
		}
	}

	//-----------------------------------------
	private void DelView()
	{
		// Deletes the selected view after a Yes answer. Its child views are not deleted: their
		// view nodes survive in the dictionary and are moved to the top level under the root.
		TreeNode node = structureTree.SelectedNode;
		C1DataView view = GetInstance(node) as C1DataView;
		if (view == null)
		{
			return;
		}
		// confirm deletion
		if (MessageBox.Show(this, "Do you really want to delete view?",
			"VelteNor DataExtender", MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
			!= DialogResult.Yes)
		{
			return;
		}

		// create node list for child views
		List<C1DataView> childList = new List<C1DataView>(view.ChildRelations.Count);
		foreach (C1ViewRelation cvr in view.ChildRelations)
		{
			if (cvr.ChildView != null)
			{
				childList.Add(cvr.ChildView);
			}
		}

		// remove from tree
		C1DataView parent = null;
		TreeNode parentNode;
		if (view.ParentRelation != null)
		{
			parent = view.ParentRelation.ParentView;

			// Removing the view's parent relation node also takes the view node out of the tree,
			// because the view node sits inside it; the view node is still removed explicitly
			// below to drop its dictionary entry.
			if (this.ViewDictionary.TryGetValue(view.ParentRelation, out parentNode))
			{
				RemoveNode(parentNode);
			}
		}

		// Each direct child, meaning columns and child relation nodes, is unregistered. The child
		// view nodes nested in those relation nodes keep their entries, which the re-registration
		// loop below depends on.
		TreeNode[] children = new TreeNode[node.Nodes.Count];
		node.Nodes.CopyTo(children, 0);
		foreach (TreeNode child in children)
		{
			RemoveNode(child);
		}
		RemoveNode(node);

		// remove from view set
		this.DataViewSet.Views.Remove(view);

		// update tree
		// update parent node
		TreeNode newViewNode;
		// The former parent view may have lost its last child, so its icon is refreshed.
		if (parent != null && this.ViewDictionary.TryGetValue(parent, out parentNode))
		{
			UpdateTreeNode(parentNode);
		}

		// re-register child views
		foreach (C1DataView cv in childList)
		{
			// Each orphaned child view node is reattached directly under the root.
			if (this.ViewDictionary.TryGetValue(cv, out newViewNode))
			{
				this.RootNode.Nodes.Add(newViewNode);
			}
		}
		diagram.RefreshItems();
		Designer.RequestFlush();
	}

	//-----------------------------------------
	private void EditView()
	{
		// Lets the user pick a new parent for the selected view, then moves nodes to match instead
		// of rebuilding the tree.
		TreeNode node = structureTree.SelectedNode;
		C1DataView view = GetInstance(node) as C1DataView;
		if (view == null)
		{
			return;
		}

		// show dialog
		ParentViewSelectionForm dlg = new ParentViewSelectionForm();
		dlg.SetChildView(view);

		// The old relation, the old parent and its node are captured before the dialog, since the
		// dialog may change the view's ParentRelation.
		C1ViewRelation oldRelation = view.ParentRelation;
		C1DataView oldParent = (oldRelation != null) ? oldRelation.ParentView : null;
		TreeNode parentNode = null;
		if (oldParent != null)
		{
			parentNode = this.ViewDictionary[oldParent];
		}
		DialogResult ret = dlg.ShowDialog(this);
		if (ret == DialogResult.OK)
		{
			TreeNode newViewNode = this.ViewDictionary[view];

			// re-locate child nodes
			if (oldRelation != view.ParentRelation)
			{
				// re-locate relation
				TreeNode oldRelationNode;
				// When the relation object itself was replaced, the old relation node is dropped,
				// taking the view node out of the tree with it. The view node is then reattached
				// either under a new relation node below the new parent view or directly under the
				// root.
				if (oldRelation != null && this.ViewDictionary.TryGetValue(oldRelation, out oldRelationNode))
				{
					RemoveNode(oldRelationNode);
				}

				if (view.ParentRelation != null && view.ParentRelation.ParentView != null)
				{
					// under parent view
					TreeNode newRelationNode = GetTreeNodeForRelation(view.ParentRelation);
					TreeNode newParentNode = this.ViewDictionary[view.ParentRelation.ParentView];
					AddTreeNode(newParentNode, newRelationNode);

					// Detaches the view node from wherever it still hangs, including an already
					// detached old relation node, before it is added under the new relation node.
					newViewNode.Remove();
					newRelationNode.Nodes.Add(newViewNode);

					UpdateTreeNode(newParentNode);
				}
				else
				{
					// under root
					this.RootNode.Nodes.Add(newViewNode);
				}
			}
			else
			{
				// check whether relation has been changed
				TreeNode oldRelation2;
				// Same relation object but a different parent view: the relation node, with the
				// view node inside it, moves under the new parent view's node, and both nodes are
				// refreshed so the icon and the "parent --> child" text match.
				if (oldRelation != null && oldParent != view.ParentRelation.ParentView
					&& this.ViewDictionary.TryGetValue(oldRelation, out oldRelation2))
				{
					oldRelation2.Remove();
					TreeNode newParentRelationNode = this.ViewDictionary[view.ParentRelation.ParentView];
					newParentRelationNode.Nodes.Add(oldRelation2);
					UpdateTreeNode(newParentRelationNode);
					UpdateTreeNode(oldRelation2);
				}
			}

			// The old parent view's icon is refreshed in every case, as it may have lost its only
			// child.
			if (parentNode != null)
			{
				UpdateTreeNode(parentNode);
			}
			diagram.RefreshItems();

			if (view != null)
			{
				// Reselecting the view refreshes all panes with its new relation.
				object[] objArray = new object[] { view };
				UpdateSelectedObject(objArray);
			}
		}
	}

	//-----------------------------------------
	private void addChildViewButton_Click(object sender, EventArgs e)
	{
		AddView(true);
	}

	private void addViewToolStripButton_Click(object sender, EventArgs e)
	{
		// Flushing to the designer is suppressed while the add dialog is open and is resumed in
		// finally, even if the dialog throws. This button opens AddViewDialog, which receives this
		// control, rather than calling AddView.
		Designer.BeginSuppressFlush();


		try
		{
			AddViewDialog dlg = new AddViewDialog(this);
			dlg.ShowDialog(this);
		}
		finally
		{
			Designer.EndSuppressFlush();
		}

	}

	/// <summary>
	/// Returns the model object behind a node, or null for a null node or for a tag that is not a
	/// TreeNodeTag.
	/// </summary>
	static object GetInstance(TreeNode node)
	{
		object ret = null;
		if (node != null && node.Tag is TreeNodeTag)
		{
			ret = ((TreeNodeTag)node.Tag).Target;
		}
		return ret;
	}
	//-----------------------------------------
	private void delViewtoolStripButton_Click(object sender, EventArgs e)
	{
		DelView();
	}

	//-----------------------------------------
	private void setParentViewButton_Click(object sender, EventArgs e)
	{
		EditView();
	}

	//-----------------------------------------
	private void propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
	{
		// Keeps the tree and the diagram in step with property grid edits, reacting only to
		// properties whose changes alter what they display.
		if (propertyGrid.SelectedObject is C1DataView)
		{
			C1DataView view = (C1DataView)propertyGrid.SelectedObject;
			BoundNodeVisual diagramNode = diagram.FindNode(view);
			// A new Definition can change the view's columns, so the column nodes are rebuilt and
			// the view is activated again in the diagram.
			if (e.ChangedItem.PropertyDescriptor.Name == "Definition")
			{
				UpdateColumnNodes(view);
				diagram.ActivateItem(view);
			}
			else if (e.ChangedItem.PropertyDescriptor.Name == "ViewName")
			{
				// A rename changes the view node's text, the text of every relation node that
				// names the view (its parent relation and each child relation) and the diagram
				// node's search text.
				TreeNode node;
				if (this.ViewDictionary.TryGetValue(propertyGrid.SelectedObject, out node))
				{
					UpdateTreeNode(node);
				}
				if (view.ParentRelation != null && this.ViewDictionary.TryGetValue(view.ParentRelation, out node))
				{
					UpdateTreeNode(node);
				}
				foreach (C1ViewRelation r in view.ChildRelations)
				{
					if (this.ViewDictionary.TryGetValue(r, out node))
					{
						UpdateTreeNode(node);
					}
				}
				if (diagramNode != null)
				{
					diagramNode.SetSearchText(view.ViewName);
				}
			}
		}
		else if (propertyGrid.SelectedObject is C1DataViewSet)
		{
			// For the set itself, the root text is refreshed, which picks up a changed site name.
			TreeNode node;
			if (this.ViewDictionary.TryGetValue(propertyGrid.SelectedObject, out node))
			{
				UpdateTreeNode(node);
			}
		}
	}

	//-----------------------------------------
	private void viewsToolStripComboBox_Enter(object sender, EventArgs e)
	{
		// The list is refilled from the set's current view names each time the combo box gains
		// focus, so it reflects adds, deletes and renames; the box keeps the names sorted.
		viewsToolStripComboBox.Items.Clear();
		foreach (C1DataView cview in DataViewSet.Views)
		{
			viewsToolStripComboBox.Items.Add(cview.ViewName);
		}
	}

	//-----------------------------------------
	private void viewsToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
	{
		// The chosen name is looked up among the set's views and its node is selected, which
		// drives the usual AfterSelect path. Focus returns to the tree whether or not a match was
		// found.
		if (viewsToolStripComboBox.SelectedItem != null)
		{
			string name = (string)viewsToolStripComboBox.SelectedItem;
			C1DataView cview = this.DataViewSet.Views[name];
			TreeNode node;
			if (cview != null && this.ViewDictionary.TryGetValue(cview, out node))
			{
				if (this.DesignerStructureTree.SelectedNode != node)
				{
					this.DesignerStructureTree.SelectedNode = node;
				}
			}
		}
		DesignerStructureTree.Focus();
	}

	//-----------------------------------------
	private void UpdateStatus()
	{
		// Adding a child, setting a parent and deleting all act on a view, so these buttons are
		// enabled only while the selected node is a view.
		TreeNode node = structureTree.SelectedNode;
		object selObj = (node != null) ? GetInstance(node) : null;
		bool active = (selObj is C1DataView);

		this.addViewWithChildrenButton.Enabled = active;
		this.setParentToolStripButton.Enabled = active;
		this.delViewtoolStripButton.Enabled = active;
	}

	private void treeViewToolStripButton_Click(object sender, EventArgs e)
	{
		// The two toolbar buttons act as a radio pair, and clicking the one that is already
		// checked does nothing.
		if (!treeViewToolStripButton.Checked)
		{
			treeViewToolStripButton.Checked = true;
			diagramViewToolStripButton.Checked = false;
			IsTreeView = true;
		}
	}

	private void diagramViewToolStripButton_Click(object sender, EventArgs e)
	{
		if (!diagramViewToolStripButton.Checked)
		{
			diagramViewToolStripButton.Checked = true;
			treeViewToolStripButton.Checked = false;
			IsTreeView = false;
		}
	}

	private void diagram_ContentChanged(object sender, DiagramChangedArgs e)
	{
		// Any change in the diagram reselects the diagram's selected object, or the whole set when
		// nothing is selected there.
		object selected = (diagram.SelectedObject != null) ? diagram.SelectedObject : DataViewSet;
		UpdateSelectedObject(new object[] { selected });
	}

	private void SaveDiagram(object sender, EventArgs e)
	{
		// Runs when OK is clicked. The layout is written through the property's descriptor rather
		// than assigned directly, which for a sited component lets the designer treat it as a
		// property change; nothing is written if the set exposes no DiagramXML property.
		PropertyDescriptor prop = TypeDescriptor.GetProperties(DataViewSet)["DiagramXML"];
		if (prop != null)
		{
			prop.SetValue(DataViewSet, diagram.LayoutXml);
		}
	}

	private void propertiesTabControl_Selecting(object sender, TabControlCancelEventArgs e)
	{
		// Related views are shown in the preview only while its tab is the selected one;
		// Deselected turns them off again.
		if (e.TabPage == previewTabPage)
		{
			previewControl.SetShowRelatedViews(true);
		}
	}

	private void propertiesTabControl_Deselected(object sender, TabControlEventArgs e)
	{
		if (e.TabPage == previewTabPage)
		{
			previewControl.SetShowRelatedViews(false);
		}
	}


	private void HandleControlRootStatus()
	{
		// Does nothing until a designer is assigned, which is why the Designer setter calls it
		// again.
		if (Designer == null)
			return;
		bool isRoot = Designer.IsRootDesign;

		if (isRoot)
		{
			// In root design mode, the property grid tab and the OK panel are hidden, and the
			// bottom pane holds a component tray behind a movable splitter. Otherwise the tray is
			// hidden, the OK panel returns and the splitter is fixed.
			if (propertiesTabControl.TabPages.Contains(propsTabPage))
				propertiesTabControl.TabPages.Remove(propsTabPage);
			bottomPanel.Visible = false;

			if (_designerComponentTray == null)
			{
				_designerComponentTray = new ViewSetDesignerComponentTray(this.Designer, this.Designer.Component.Site);
				_designerComponentTray.Parent = uiBottomSplitContainer.Panel2;
				_designerComponentTray.Dock = DockStyle.Fill;
				// The tray is created once and given BannerHeight pixels at the bottom: with a
				// height of 534 and the default 4-pixel splitter, the distance becomes 534 - 4 -
				// 65 = 465. Math.Max keeps it from going below 0 on very small controls.
				uiBottomSplitContainer.SplitterDistance = Math.Max(0, uiBottomSplitContainer.ClientSize.Height - uiBottomSplitContainer.SplitterWidth - BannerHeight);
			}
			_designerComponentTray.Visible = true;
			uiBottomSplitContainer.IsSplitterFixed = false;
		}
		else
		{
			if (_designerComponentTray != null)
			{
				_designerComponentTray.Visible = false;
			}
			bottomPanel.Visible = true;
			uiBottomSplitContainer.IsSplitterFixed = true;

		}
	}
	#endregion Private Methods

	private void ColumnStylesChanged(object sender, EventArgs e)
	{
		// Reports an edit in the column-style editor to the designer as a change to the current
		// style, raising OnComponentChanging first and OnComponentChanged after it. Nothing is
		// reported when the designer has no change service.
		IComponentChangeService componentChangeService = this.Designer.ComponentChangeService;
		if (componentChangeService != null)
		{
			componentChangeService.OnComponentChanging(this.columnStyleDesigner.GetCurrentStyle(), null);
			componentChangeService.OnComponentChanged(this.columnStyleDesigner.GetCurrentStyle(), null, null, null);
		}
	}

	private void ConstraintsChange(object sender, EventArgs e)
	{
		// Same pair of notifications, for the constraint being edited.
		IComponentChangeService componentChangeService = this.Designer.ComponentChangeService;
		if (componentChangeService != null)
		{
			componentChangeService.OnComponentChanging(this.constraintDesigner1.GetConstraint(), null);
			componentChangeService.OnComponentChanged(this.constraintDesigner1.GetConstraint(), null, null, null);
		}
	}

	protected override void Dispose(bool disposing)
	{
		// The component tray is disposed together with the designer-created components, and only
		// on an explicit dispose while the components container exists.
		if (disposing && components != null)
		{
			if (_designerComponentTray != null)
			{
				_designerComponentTray.Dispose();
			}
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Key handling is passed straight to the base control.
	/// </summary>
	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);
	}

	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		base.OnKeyPress(e);
	}

	#region Component Designer generated code

	/// <summary>
	/// Builds the layout: a toolbar at the top and, below it, a horizontal split. Its upper pane
	/// divides the tree and the hidden diagram on the left from the tab pages on the right, and its
	/// lower pane holds the OK panel. It also wires every event handler used above, including OK to
	/// SaveDiagram.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(ViewDesignerContext));
		this.structureTree = new TreeView();
		this.imageList = new ImageList(this.components);
		this.propertyGrid = new PropertyGrid();
		this.bottomPanel = new Panel();
		this.okButton = new Button();
		this.splitContainer1 = new SplitContainer();
		this.diagram = new DataViewSetEditor();
		this.propertiesTabControl = new TabControl();
		this.propsTabPage = new TabPage();
		this.columnStyleTabPage = new TabPage();
		this.columnStyleDesigner = new ColumnStyleDesigner();
		this.constraintsTabPage = new TabPage();
		this.constraintDesigner1 = new ConstraintDesigner();
		this.previewTabPage = new TabPage();
		this.previewControl = new RelatedViewsPreviewControl();
		this.toolStrip1 = new ToolStrip();
		this.addViewToolStripButton = new ToolStripButton();
		this.addViewWithChildrenButton = new ToolStripButton();
		this.setParentToolStripButton = new ToolStripButton();
		this.delViewtoolStripButton = new ToolStripButton();
		this.toolStripSeparator1 = new ToolStripSeparator();
		this.viewsToolStripComboBox = new ToolStripComboBox();
		this.toolStripSeparator2 = new ToolStripSeparator();
		this.treeViewToolStripButton = new ToolStripButton();
		this.diagramViewToolStripButton = new ToolStripButton();
		this.uiBottomSplitContainer = new SplitContainer();
		this.bottomPanel.SuspendLayout();
		this.splitContainer1.Panel1.SuspendLayout();
		this.splitContainer1.Panel2.SuspendLayout();
		this.splitContainer1.SuspendLayout();
		this.propertiesTabControl.SuspendLayout();
		this.propsTabPage.SuspendLayout();
		this.columnStyleTabPage.SuspendLayout();
		this.constraintsTabPage.SuspendLayout();
		this.previewTabPage.SuspendLayout();
		this.toolStrip1.SuspendLayout();
		this.uiBottomSplitContainer.Panel1.SuspendLayout();
		this.uiBottomSplitContainer.Panel2.SuspendLayout();
		this.uiBottomSplitContainer.SuspendLayout();
		this.SuspendLayout();
		// 
		// structureTree
		// 
		this.structureTree.Dock = DockStyle.Fill;
		this.structureTree.HideSelection = false;
		this.structureTree.ImageIndex = 0;
		this.structureTree.ImageList = this.imageList;
		this.structureTree.Location = new Point(0, 0);
		this.structureTree.Name = "structureTree";
		this.structureTree.SelectedImageIndex = 0;
		this.structureTree.Size = new Size(294, 496);
		this.structureTree.TabIndex = 0;
		this.structureTree.AfterSelect += new TreeViewEventHandler(this.treeViewDataViews_AfterSelect);
		// 
		// imageList
		// 
		this.imageList.ColorDepth = ColorDepth.Depth32Bit;
		this.imageList.ImageSize = new Size(16, 16);
		this.imageList.TransparentColor = Color.Transparent;
		// 
		// propertyGrid
		// 
		this.propertyGrid.CommandsVisibleIfAvailable = false;
		this.propertyGrid.Dock = DockStyle.Fill;
		this.propertyGrid.Location = new Point(3, 3);
		this.propertyGrid.Name = "propertyGrid1";
		this.propertyGrid.PropertySort = PropertySort.Alphabetical;
		this.propertyGrid.Size = new Size(466, 464);
		this.propertyGrid.TabIndex = 1;
		this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
		// 
		// bottomPanel
		// 
		this.bottomPanel.Controls.Add(this.okButton);
		this.bottomPanel.Dock = DockStyle.Fill;
		this.bottomPanel.Location = new Point(0, 0);
		this.bottomPanel.Name = "bottomPanel";
		this.bottomPanel.Size = new Size(778, 34);
		this.bottomPanel.TabIndex = 2;
		// 
		// okButton
		// 
		this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.okButton.DialogResult = DialogResult.OK;
		this.okButton.Location = new Point(699, 7);
		this.okButton.Name = "okButton";
		this.okButton.Size = new Size(75, 23);
		this.okButton.TabIndex = 0;
		this.okButton.Text = "OK";
		this.okButton.Click += new EventHandler(this.SaveDiagram);
		// 
		// splitContainer1
		// 
		this.splitContainer1.Dock = DockStyle.Fill;
		this.splitContainer1.Location = new Point(0, 0);
		this.splitContainer1.Name = "splitContainer1";
		this.splitContainer1.Panel1.Controls.Add(this.diagram);
		this.splitContainer1.Panel1.Controls.Add(this.structureTree);
		this.splitContainer1.Panel2.Controls.Add(this.propertiesTabControl);
		this.splitContainer1.Size = new Size(778, 496);
		this.splitContainer1.SplitterDistance = 294;
		this.splitContainer1.TabIndex = 3;
		this.splitContainer1.Text = "splitContainer1";
		// 
		// diagram
		// 
		this.diagram.BackColor = SystemColors.Window;
		this.diagram.DataSource = null;
		this.diagram.LayoutXml = "<C1Diagram><Nodes /></C1Diagram>";
		this.diagram.LeftMargin = 10;
		this.diagram.Location = new Point(124, 50);
		this.diagram.Name = "diagram";
		this.diagram.Size = new Size(266, 217);
		this.diagram.TabIndex = 1;
		this.diagram.TopMargin2 = 10;
		this.diagram.VerticalSpacing2 = 30;
		this.diagram.Visible = false;
		this.diagram.AddContentChanged(new DiagramChangedHandler(this.diagram_ContentChanged));
		// 
		// propertiesTabControl
		// 
		this.propertiesTabControl.Controls.Add(this.propsTabPage);
		this.propertiesTabControl.Controls.Add(this.columnStyleTabPage);
		this.propertiesTabControl.Controls.Add(this.constraintsTabPage);
		this.propertiesTabControl.Controls.Add(this.previewTabPage);
		this.propertiesTabControl.Dock = DockStyle.Fill;
		this.propertiesTabControl.Location = new Point(0, 0);
		this.propertiesTabControl.Name = "propertiesTabControl";
		this.propertiesTabControl.SelectedIndex = 0;
		this.propertiesTabControl.Size = new Size(480, 496);
		this.propertiesTabControl.TabIndex = 1;
		this.propertiesTabControl.Selecting += new TabControlCancelEventHandler(this.propertiesTabControl_Selecting);
		this.propertiesTabControl.Deselected += new TabControlEventHandler(this.propertiesTabControl_Deselected);
		// 
		// propsTabPage
		// 
		this.propsTabPage.Controls.Add(this.propertyGrid);
		this.propsTabPage.Location = new Point(4, 22);
		this.propsTabPage.Name = "propsTabPage";
		this.propsTabPage.Padding = new Padding(3);
		this.propsTabPage.Size = new Size(472, 470);
		this.propsTabPage.TabIndex = 0;
		this.propsTabPage.Text = "Properties";
		// 
		// columnStyleTabPage
		// 
		this.columnStyleTabPage.Controls.Add(this.columnStyleDesigner);
		this.columnStyleTabPage.Location = new Point(4, 22);
		this.columnStyleTabPage.Name = "columnStyleTabPage";
		this.columnStyleTabPage.Padding = new Padding(3);
		this.columnStyleTabPage.Size = new Size(472, 470);
		this.columnStyleTabPage.TabIndex = 1;
		this.columnStyleTabPage.Text = "Column Styles";
		// 
		// columnStyleDesigner
		// 
		this.columnStyleDesigner.Dock = DockStyle.Fill;
		this.columnStyleDesigner.Location = new Point(3, 3);
		this.columnStyleDesigner.Name = "columnStyleDesigner1";
		this.columnStyleDesigner.EditedItem = null;
		this.columnStyleDesigner.Size = new Size(466, 464);
		this.columnStyleDesigner.TabIndex = 0;
		this.columnStyleDesigner.Changed2 += new EventHandler(this.ColumnStylesChanged);
		// 
		// constraintsTabPage
		// 
		this.constraintsTabPage.Controls.Add(this.constraintDesigner1);
		this.constraintsTabPage.Location = new Point(4, 22);
		this.constraintsTabPage.Name = "constraintsTabPage";
		this.constraintsTabPage.Padding = new Padding(3);
		this.constraintsTabPage.Size = new Size(472, 470);
		this.constraintsTabPage.TabIndex = 2;
		this.constraintsTabPage.Text = "Constraints";
		// 
		// constraintDesigner1
		// 
		this.constraintDesigner1.Dock = DockStyle.Fill;
		this.constraintDesigner1.Location = new Point(3, 3);
		this.constraintDesigner1.Name = "constraintDesigner1";
		this.constraintDesigner1.SetSource(null);
		this.constraintDesigner1.Size = new Size(466, 464);
		this.constraintDesigner1.TabIndex = 0;
		this.constraintDesigner1.AddChanged(new EventHandler(this.ConstraintsChange));
		// 
		// previewTabPage
		// 
		this.previewTabPage.Controls.Add(this.previewControl);
		this.previewTabPage.Location = new Point(4, 22);
		this.previewTabPage.Name = "previewTabPage";
		this.previewTabPage.Padding = new Padding(3);
		this.previewTabPage.Size = new Size(472, 470);
		this.previewTabPage.TabIndex = 3;
		this.previewTabPage.Text = "Preview";
		// 
		// previewControl
		// 
		this.previewControl.SetShowRelatedViews(false);
		this.previewControl.SetDataView(null);
		this.previewControl.Dock = DockStyle.Fill;
		this.previewControl.Location = new Point(3, 3);
		this.previewControl.Name = "previewControl";
		this.previewControl.Size = new Size(466, 464);
		this.previewControl.TabIndex = 0;
		// 
		// toolStrip1
		// 
		this.toolStrip1.Items.AddRange(new ToolStripItem[] {
			this.addViewToolStripButton,
			this.addViewWithChildrenButton,
			this.setParentToolStripButton,
			this.delViewtoolStripButton,
			this.toolStripSeparator1,
			this.viewsToolStripComboBox,
			this.toolStripSeparator2,
			this.treeViewToolStripButton,
			this.diagramViewToolStripButton});
		this.toolStrip1.Location = new Point(7, 0);
		this.toolStrip1.Name = "toolStrip1";
		this.toolStrip1.Size = new Size(778, 25);
		this.toolStrip1.TabIndex = 1;
		this.toolStrip1.Text = "toolStrip1";
		// 
		// addViewToolStripButton
		// 
		this.addViewToolStripButton.ImageTransparentColor = Color.Magenta;
		this.addViewToolStripButton.Name = "addViewToolStripButton";
		this.addViewToolStripButton.Size = new Size(55, 22);
		this.addViewToolStripButton.Text = "Add View";
		this.addViewToolStripButton.Click += new EventHandler(this.addViewToolStripButton_Click);
		// 
		// addViewWithChildrenButton
		// 
		this.addViewWithChildrenButton.Name = "addChildViewToolStripButton";
		this.addViewWithChildrenButton.Size = new Size(81, 22);
		this.addViewWithChildrenButton.Text = "Add Child View";
		this.addViewWithChildrenButton.Visible = false;
		this.addViewWithChildrenButton.Click += new EventHandler(this.addChildViewButton_Click);
		// 
		// setParentToolStripButton
		// 
		this.setParentToolStripButton.ImageTransparentColor = Color.Magenta;
		this.setParentToolStripButton.Name = "setParentToolStripButton";
		this.setParentToolStripButton.Size = new Size(87, 22);
		this.setParentToolStripButton.Text = "Set Parent View";
		this.setParentToolStripButton.Click += new EventHandler(this.setParentViewButton_Click);
		// 
		// delViewtoolStripButton
		// 
		this.delViewtoolStripButton.ImageTransparentColor = Color.Magenta;
		this.delViewtoolStripButton.Name = "delViewtoolStripButton";
		this.delViewtoolStripButton.Size = new Size(67, 22);
		this.delViewtoolStripButton.Text = "Delete View";
		this.delViewtoolStripButton.Click += new EventHandler(this.delViewtoolStripButton_Click);
		// 
		// toolStripSeparator1
		// 
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new Size(6, 25);
		// 
		// viewsToolStripComboBox
		// 
		this.viewsToolStripComboBox.Name = "viewsToolStripComboBox";
		this.viewsToolStripComboBox.Size = new Size(150, 25);
		this.viewsToolStripComboBox.Sorted = true;
		this.viewsToolStripComboBox.Enter += new EventHandler(this.viewsToolStripComboBox_Enter);
		this.viewsToolStripComboBox.SelectedIndexChanged += new EventHandler(this.viewsToolStripComboBox_SelectedIndexChanged);
		// 
		// toolStripSeparator2
		// 
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		this.toolStripSeparator2.Size = new Size(6, 25);
		// 
		// treeViewToolStripButton
		// 
		this.treeViewToolStripButton.Checked = true;
		this.treeViewToolStripButton.CheckState = CheckState.Checked;
		this.treeViewToolStripButton.Image = (Image)resources.GetObject("treeViewToolStripButton.Image");
		this.treeViewToolStripButton.ImageTransparentColor = Color.Magenta;
		this.treeViewToolStripButton.Name = "treeViewToolStripButton";
		this.treeViewToolStripButton.Size = new Size(74, 22);
		this.treeViewToolStripButton.Text = "Tree View";
		this.treeViewToolStripButton.Click += new EventHandler(this.treeViewToolStripButton_Click);
		// 
		// diagramViewToolStripButton
		// 
		this.diagramViewToolStripButton.Image = (Image)resources.GetObject("diagramViewToolStripButton.Image");
		this.diagramViewToolStripButton.ImageTransparentColor = Color.Magenta;
		this.diagramViewToolStripButton.Name = "diagramViewToolStripButton";
		this.diagramViewToolStripButton.Size = new Size(91, 22);
		this.diagramViewToolStripButton.Text = "Diagram View";
		this.diagramViewToolStripButton.Click += new EventHandler(this.diagramViewToolStripButton_Click);
		// 
		// uiBottomSplitContainer
		// 
		this.uiBottomSplitContainer.Dock = DockStyle.Fill;
		this.uiBottomSplitContainer.FixedPanel = FixedPanel.Panel2;
		this.uiBottomSplitContainer.IsSplitterFixed = true;
		this.uiBottomSplitContainer.Location = new Point(7, 25);
		this.uiBottomSplitContainer.Name = "uiBottomSplitContainer";
		this.uiBottomSplitContainer.Orientation = Orientation.Horizontal;
		this.uiBottomSplitContainer.Panel1.Controls.Add(this.splitContainer1);
		this.uiBottomSplitContainer.Panel2.Controls.Add(this.bottomPanel);
		this.uiBottomSplitContainer.Size = new Size(778, 534);
		this.uiBottomSplitContainer.SplitterDistance = 496;
		this.uiBottomSplitContainer.TabIndex = 4;
		// 
		// ViewDesignerContext
		// 
		this.Controls.Add(this.uiBottomSplitContainer);
		this.Controls.Add(this.toolStrip1);
		this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		this.Name = "C1ViewSetDesignerControl";
		this.Padding = new Padding(7, 0, 7, 7);
		this.Size = new Size(792, 566);
		this.bottomPanel.ResumeLayout(false);
		this.splitContainer1.Panel1.ResumeLayout(false);
		this.splitContainer1.Panel2.ResumeLayout(false);
		this.splitContainer1.ResumeLayout(false);
		this.propertiesTabControl.ResumeLayout(false);
		this.propsTabPage.ResumeLayout(false);
		this.columnStyleTabPage.ResumeLayout(false);
		this.constraintsTabPage.ResumeLayout(false);
		this.previewTabPage.ResumeLayout(false);
		this.toolStrip1.ResumeLayout(false);
		this.toolStrip1.PerformLayout();
		this.uiBottomSplitContainer.Panel1.ResumeLayout(false);
		this.uiBottomSplitContainer.Panel2.ResumeLayout(false);
		this.uiBottomSplitContainer.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion

	/// <summary>
	/// Snapshot of the editor's view state, holding the bottom splitter distance and a dictionary
	/// from node paths to selection flags. GetSelectedState produces it and RestoreTreeState reads
	/// it.
	/// </summary>
	internal class DesignerViewSetService
	{

		private int _splitterDistance;
		private TreeStateDictionary _treeState;

		public TreeStateDictionary TreeState
		{
			// The dictionary is created on first access, so TreeState never returns null.
			get
			{
				if (_treeState == null)
				{
					_treeState = new TreeStateDictionary();
				}

				return _treeState;
			}
		}

		public int SplitterDistance
		{
			// Zero, the default, means no saved position, and RestoreTreeState skips it.
			get { return _splitterDistance; }
			set { _splitterDistance = value; }
		}
		#region internal classes
		internal class TreeStateDictionary : Dictionary<object, bool>
		{

		}
		#endregion
	}
}
