using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Design;
using System.CodeDom;
using C1.C1DataExtender;

using C1.C1DataExtender.SchemaExtender;


/// <summary>
/// Root viewer designer UI - includes a tree view of the data schema extender components.
/// </summary>
internal class SchemaRootDesignerForm : ScrollableControl {
	private const string TableImageKey = "TableImage";
	private const string TableColumnImageKey = "TableColumnImage";
	private const string SchemaExtenderImageKey = "SchemaExtenderImage";

	private readonly SchemaExtenderHost schemaApplier;
	private readonly TreeView tree;
	private bool inLoadingSelection;
	private readonly ImageList imageList;

	/// <summary>
	/// Docked to fill, with HideSelection off so the node matching the designer selection stays
	/// highlighted when the tree loses focus.
	/// </summary>
	public SchemaRootDesignerForm(SchemaExtenderHost schemaApplier) {
		this.schemaApplier = schemaApplier;

		// Initialize the image list
		this.imageList = new ImageList();
		this.imageList.Images.Add(TableImageKey, ExtenderResources.TableImage);
		this.imageList.Images.Add(TableColumnImageKey, ExtenderResources.TableColumnImage);
		this.imageList.Images.Add(SchemaExtenderImageKey, ExtenderResources.SchemaExtenderImage);

		// Initialize the tree view
		this.tree = new TreeView();
		this.tree.Dock = DockStyle.Fill;
		this.tree.HideSelection = false;
		this.tree.ImageList = this.imageList;
		// Every node sets its own ImageKey and SelectedImageKey, so no default image index is
		// applied.
		this.tree.ImageIndex = -1;

		// Add the TreeView to the form collection
		this.Controls.Add(this.tree);

		// Hook the select event
		this.tree.AfterSelect += new TreeViewEventHandler(this.TreeView_AfterSelect);
	}

	#region Method
	/// <summary>
	/// Hides Control.Refresh: it rebuilds the tree instead of repainting. Calls made through a
	/// Control reference still reach the base method.
	/// </summary>
	internal new void Refresh() {
		this.PopulateTree();
	}

	internal void SelectItems(ICollection components) {
		this.SelectItemsWithoutEvents(components);
	}

	/// <summary>
	/// The flag is set while SelectedNode is assigned so the AfterSelect event this raises is not
	/// pushed back to the host as a new selection. The finally clears it even if the lookup throws.
	/// </summary>
	internal void SelectItemsWithoutEvents(ICollection components) {
		this.inLoadingSelection = true;
		try {
			this.SetComponentsEH(components);
		} finally {
			this.inLoadingSelection = false;
		}
	}
	

	#region Form Event Handles
	/// <summary>
	/// Mirrors a tree click into the host selection. A node with no TreeNodeTag, or with a null
	/// component, passes null and clears the host selection.
	/// </summary>
	private void TreeView_AfterSelect(object sender, TreeViewEventArgs e) {
		// Prevent recursive selections
		if (this.InLoadingSelection)
			return;

		// Get the selected model component
		object[] components = null;
		if (this.Tree.SelectedNode != null &&
			this.Tree.SelectedNode.Tag is TreeNodeTag &&
			((TreeNodeTag) this.Tree.SelectedNode.Tag).ModelComponent != null) {
			components = new object[] {((TreeNodeTag) this.Tree.SelectedNode.Tag).ModelComponent};
		}

		// Set the selected components
		this.SchemaApplier.SetSelectedComponents(components);
	}
	#endregion

	#endregion

	#region Property
	private SchemaExtenderHost SchemaApplier{
		get { return this.schemaApplier; }
	}

	private DataSetExtender Schema {
		get { return this.SchemaApplier.Schema; }
	}

	private TreeView Tree {
		get { return this.tree; }
	}

	private ImageList ImageList {
		get { return this.imageList; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the user is in the set selection method.
	/// </summary>
	/// <value>
	/// true, if the user is in the set selection method; otherwise, false.
	/// </value>
	private bool InLoadingSelection {
		get { return this.inLoadingSelection; }
	}
	#endregion
	
	#region Assistant
	/// <summary>
	/// Populates the tree.
	/// </summary>
	private void PopulateTree() {
		// Clear the tree and populate the tree view with our known tables and columns
		this.Tree.Nodes.Clear();

		// Add the schema extender
		TreeNode schemaNode = new TreeNode();
		// The tree is rebuilt from scratch with three levels: schema, tables, columns. For
		// example, the caption reads "Schema Extender (no dataset)" when DataSet is null.
		schemaNode.Text = "Schema Extender (" + (this.Schema.DataSet != null?this.Schema.DataSet.GetType().Name:"no dataset") + ")";
		schemaNode.Tag = new TreeNodeTag(this.Schema);
		schemaNode.ImageKey = SchemaExtenderImageKey;
		schemaNode.SelectedImageKey = SchemaExtenderImageKey;

		// Add it to the tree
		this.Tree.Nodes.Add(schemaNode);

		// Loop through the tables
		foreach(DataTableExtender t in this.Schema.Tables)
		{
			TreeNode tableNode = new TreeNode();
			tableNode.Text = t.DataTableName;
			tableNode.Tag = new TreeNodeTag(t);
			tableNode.ImageKey = TableImageKey;
			tableNode.SelectedImageKey = TableImageKey;
			schemaNode.Nodes.Add(tableNode);

			// Loop through the columns
			foreach(DataColumnExtender col in t.Columns) {
				TreeNode colNode = new TreeNode();
				colNode.Text = col.DataColumnName;
				colNode.Tag = new TreeNodeTag(col);
				colNode.ImageKey = TableColumnImageKey;
				colNode.SelectedImageKey = TableColumnImageKey;
				tableNode.Nodes.Add(colNode);
			}
		}
		// Only the root is expanded. Recreating the nodes drops any previous selection.
		schemaNode.Expand();
	}

	/// <summary>
	/// Sets the selected components.
	/// </summary>
	/// <param name="components">The components.</param>
	private void SetComponentsEH(ICollection components) {
		// Clear the selection first
		this.Tree.SelectedNode = null;

		// Check for valid components
		if (components == null || components.Count != 1)
			return;

		// Get the component we are looking for
		IEnumerator enumerator = components.GetEnumerator();
		// Count is exactly one here, so this single MoveNext always lands on the component. Zero
		// or several components leave the tree with no selected node.
		enumerator.MoveNext();
		object tableExtender = enumerator.Current;

		// Find the node by recursively searching the tree
		TreeNode selectedNode = this.FindNode(tableExtender);

		// Select it, if we found it
		if (selectedNode != null) {
			this.Tree.SelectedNode = selectedNode;
		}
	}

	/// <summary>
	/// Finds the node.
	/// </summary>
	/// <param name="component">The component.</param>
	/// <returns></returns>
	private TreeNode FindNode(object component) {
		return this.FindNode(this.Tree.Nodes, component);
	}

	/// <summary>
	/// Finds the node.
	/// </summary>
	/// <param name="nodes">The nodes.</param>
	/// <param name="component">The component.</param>
	/// <returns></returns>
	private TreeNode FindNode(TreeNodeCollection nodes, object component) {
		// Depth-first search that returns the first node whose tag holds the same instance,
		// compared by reference, or null.
		foreach(TreeNode node in nodes) {
			TreeNodeTag tag = node.Tag as TreeNodeTag;
			if (tag != null && tag.ModelComponent == component) {
				return node;
			}
			TreeNode childNode = this.FindNode(node.Nodes, component);
			if (childNode != null) {
				return childNode;
			}
		}
		return null;
	}
	#endregion

	#region Override Methods
	/// <summary>
	/// These bodies are empty, so the base handling for handle creation, visibility changes and
	/// painting does not run, and the matching events are not raised.
	/// </summary>
	protected override void OnHandleCreated(EventArgs e) {
	}

	protected override void OnParentVisibleChanged(EventArgs e) {
	}

	protected override void OnVisibleChanged(EventArgs e) {
	}

	protected override void OnPaint(PaintEventArgs e) {
	}
	
	protected override void Dispose(bool disposing) {
		if( disposing ) {
			if(components != null) {
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
	#endregion Override Methods

	#region Component Initializer
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent() {
		this.SuspendLayout();
		// 
		// SchemaRootDesignerForm
		// 
		this.ClientSize = new Size(411, 325);
		this.Name = "C1DataSchemaRootDesignerForm";
		this.Text = "C1DataSchemaRootDesignerForm";
		this.ResumeLayout(false);
	}
	#endregion
	#region Field
	private System.ComponentModel.IContainer components;
	#endregion
}
