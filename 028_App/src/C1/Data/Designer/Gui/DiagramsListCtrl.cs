using System;
using System.Globalization;
using System.Windows.Forms;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Tool window listing the schema's data sets (DataSetDefs) with their table views: add,
	/// delete, rename, edit properties, and open a data set's designer on double-click. The
	/// schema designer panel fills the tree (SetDataSetDefTree). Written from its caller MainForm
	/// after the other list windows (RelationshipsListCtrl); no part declares it.
	/// </summary>
	public class DiagramsListCtrl : ToolWindowBaseCtrl
	{
		private TreeView treeDataSets = new TreeView();
		private ToolBarButton tbAdd = new ToolBarButton();
		private ToolBarButton tbRemove = new ToolBarButton();

		public DiagramsListCtrl()
		{
			tbAdd.ImageIndex = 13;
			tbAdd.ToolTipText = "Add";
			tbRemove.ImageIndex = 1;
			tbRemove.ToolTipText = "Remove";
			toolBar1.Buttons.AddRange(new ToolBarButton[] { tbAdd, tbRemove });
			toolBar1.ButtonClick += new ToolBarButtonClickEventHandler(OnToolBarButtonClick);
			menuAdd.Click += new EventHandler(OnAddClick);
			menuEdit.Click += new EventHandler(OnEditClick);
			menuCut.Visible = false;
			menuCut.Enabled = false;
			treeDataSets.ContextMenu = contextMenu1;
			treeDataSets.LabelEdit = true;
			treeDataSets.HideSelection = false;
			treeDataSets.DoubleClick += new EventHandler(OnTreeDoubleClick);
			treeDataSets.MouseDown += new MouseEventHandler(OnTreeMouseDown);
			treeDataSets.BeforeLabelEdit += new NodeLabelEditEventHandler(OnBeforeLabelEdit);
			treeDataSets.AfterLabelEdit += new NodeLabelEditEventHandler(OnAfterLabelEdit);
			Controls.Add(treeDataSets);
			ItemsControl = treeDataSets;
			if (MainForm.Instance != null)
				treeDataSets.ImageList = MainForm.Instance.tabImages;
			MainForm.SchemaDesigner.SetDataSetDefTree(treeDataSets);
			Text = Consts.strDataSetDefs;
		}

		private DataSetDef SelectedDataSetDef
		{
			get
			{
				TreeNode node = treeDataSets.SelectedNode;
				if (node != null && node.Parent != null)
					node = node.Parent;
				return node == null ? null : node.Tag as DataSetDef;
			}
		}

		private void OnToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (e.Button == tbAdd)
				OnAddClick(sender, e);
			else if (e.Button == tbRemove)
				OnDeleteClick();
		}

		/// <summary>
		/// Adds a data set with a unique default name and starts renaming it.
		/// </summary>
		private void OnAddClick(object sender, EventArgs e)
		{
			Schema schema = MainForm.SchemaInfo;
			DataSetDef def = new DataSetDef(schema);
			def.Name = Schema.GetUniqueName(schema.DataSetDefs, Consts.DataSetDefBaseName + "_", Consts.DataSetDefBaseName);
			MainForm.SchemaDesigner.RefreshDataSetDefNodes();
			MainForm.SchemaDesigner.SetDirtyFlag(true);
			TreeNode node = C1.Data.Design.ComCtrlServices.FindTreeNodeByTag(treeDataSets, def);
			if (node != null)
			{
				treeDataSets.SelectedNode = node;
				node.BeginEdit();
			}
		}

		private void OnEditClick(object sender, EventArgs e)
		{
			if (treeDataSets.SelectedNode != null)
				MainForm.Instance.DescriptionCtrl.SelectedObject = treeDataSets.SelectedNode.Tag;
		}

		protected override void OnDeleteClick()
		{
			DataSetDef def = SelectedDataSetDef;
			if (def == null || (treeDataSets.SelectedNode != null && treeDataSets.SelectedNode.IsEditing))
				return;
			if (!MainForm.ConfirmDeleteItem(string.Format(CultureInfo.CurrentUICulture, Consts.AskRemoveRelation, Consts.Cpt(def), def.Name)))
				return;
			MainForm.SchemaInfo.DataSetDefs.Remove(def);
			MainForm.SchemaDesigner.RefreshDataSetDefNodes();
			MainForm.SchemaDesigner.SetDirtyFlag(true);
			RefreshToolButtonStates();
		}

		protected override void OnRenameClick()
		{
			if (treeDataSets.SelectedNode != null)
				treeDataSets.SelectedNode.BeginEdit();
		}

		public override void RefreshContextMenuState()
		{
			base.RefreshContextMenuState();
			bool enable = SelectedDataSetDef != null;
			menuEdit.Enabled = enable;
			menuDelete.Enabled = enable;
			menuRename.Enabled = enable;
		}

		private void OnTreeDoubleClick(object sender, EventArgs e)
		{
			DataSetDef def = SelectedDataSetDef;
			if (def != null)
				MainForm.SchemaDesigner.OpenDataSetDefEditor(def, EditorModeKind.Default2);
		}

		private void OnTreeMouseDown(object sender, MouseEventArgs e)
		{
			TreeNode node = treeDataSets.GetNodeAt(e.X, e.Y);
			if (node != null)
				treeDataSets.SelectedNode = node;
		}

		/// <summary>
		/// Only data set nodes are renamed here; table views are renamed in their designer.
		/// </summary>
		private void OnBeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			if (!(e.Node.Tag is DataSetDef))
				e.CancelEdit = true;
		}

		private void OnAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			if (e.Label == null)
				return;
			DataSetDef def = (DataSetDef)e.Node.Tag;
			string oldName = def.Name;
			def.Name = e.Label;
			if (!MainForm.SchemaDesigner.EnsureUniqueName(def, MainForm.SchemaInfo.DataSetDefs, oldName))
			{
				def.Name = oldName;
				e.CancelEdit = true;
				return;
			}
			MainForm.SchemaDesigner.RefreshDiagramInfo(def, false);
			MainForm.SchemaDesigner.SetDirtyFlag(true);
		}
	}
}
