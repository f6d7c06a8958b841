/*
 * Implements the Columns page of the Property Builder dialog. One tree offers column kinds and
 * data fields taken from the designer's cached schema, and a second tree holds copies of the
 * grid's current columns. The user adds, reorders and deletes those copies and edits the selected
 * one in a property grid. The grid changes only in Apply, which sets AutoGenerateColumns, clears
 * the grid's columns and re-adds the copies in list order. _initialized keeps the refill that runs
 * when the panel becomes visible from marking the dialog dirty; later user edits call the owner's
 * MarkChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Web.C1WebGrid.Design;
using C1.Web.C1WebGrid;
using C1.Util.Localization;
using C1.Win;

namespace C1.Web.C1WebGrid.Design
{
	internal partial class ColumnsPanel : System.Windows.Forms.UserControl, IPropertyPanel
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button _btnDelete;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox _chkAutoColumns;
		private System.Windows.Forms.TreeView _pickTree;
		private System.Windows.Forms.ImageList _imgList;
		private System.Windows.Forms.Button _btnAdd;
		private System.Windows.Forms.Button _btnMoveUp;
		private System.Windows.Forms.Button _btnMoveDown;
		private System.Windows.Forms.TreeView _lstColumns;
		private System.Windows.Forms.Label _lblColumnType;
		private System.Windows.Forms.PropertyGrid _ppg;
		private System.ComponentModel.IContainer components;

		private C1WebGrid _grid;
		/// <summary>
		/// False while OnVisibleChanged refills the controls, so those programmatic changes are not
		/// reported as edits by _setDirty.
		/// </summary>
		private bool _initialized;
		private PropertyBuilderDialog _owner;

		public ColumnsPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			Localizer.Localize(this, components);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// OnVisibleChanged does nothing while _owner is null, so this must run before the panel is
		/// shown.
		/// </summary>
		void IPropertyPanel.Initialize(PropertyBuilderDialog owner)
		{
			_owner = owner;
			_grid = owner.Grid;
		}

		/// <summary>
		/// Node tags hold column copies, so the grid receives those copies, in tree order. Each
		/// node's text is then refreshed from the column's ToString unless that text is empty.
		/// </summary>
		void IPropertyPanel.Apply()
		{
			_grid.AutoGenerateColumns = _chkAutoColumns.Checked;
			_grid.Columns.Clear();
			foreach (TreeNode trnode in _lstColumns.Nodes)
			{
				C1Column col = (C1Column)trnode.Tag;
				_grid.Columns.Add(col);
				string s = col.ToString();
				if (s.Length > 0)
				{
					trnode.Text = s;
				}
			}
		}


		/// <summary>
		/// Each time the panel becomes visible, both trees and the checkbox are rebuilt from the
		/// grid's current state, replacing any earlier copies.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			if (!this.Visible || _owner == null) return;

			_initialized = false;

			_chkAutoColumns.Checked = _grid.AutoGenerateColumns;
			PopulateAvailable();
			PopulateCurrent();
			UpdateControls();

			_initialized = true;
		}

		/// <summary>
		/// Tags for picker nodes that create a new column, as opposed to copying a schema field.
		/// </summary>
		private enum ColumnKind {
			BoundColumn,
			ButtonColumn,
			SelectButton,
			EditCommand,
			DeleteButton,
			HyperLink,
			TemplateColumn
		}
		/// <summary>
		/// Picker node tags take three types: C1ColumnCollection for "(All Fields)", C1BoundColumn
		/// for a single field, and ColumnKind for the others. _btnAdd_Click dispatches on these
		/// types. The "Data Fields" group node has no tag, so Add stays disabled for it. Image
		/// indices match those chosen in AddColumn.
		/// </summary>
		private void PopulateAvailable()
		{
			_pickTree.Nodes.Clear();
			// data fields
			TreeNode tnFields, intn;
			C1ColumnCollection dv = _owner.Designer.GetCurrentSchema();
			if (dv != null && dv.Count > 0)
			{	// * if there is a data source connected
				tnFields = new TreeNode(Localizer.GetString("Data Fields"), 1, 1);
				_pickTree.Nodes.Add(tnFields);

				intn = new TreeNode(Localizer.GetString("(All Fields)"), 2, 2);
				intn.Tag = dv;
				tnFields.Nodes.Add(intn);

				foreach (C1BoundColumn bc in dv)
				{
					intn = new TreeNode(bc.HeaderText, 2, 2);
					intn.Tag = bc;
					tnFields.Nodes.Add(intn);
				}
			}
			else
			{	// * when there is no data source
				tnFields = new TreeNode(Localizer.GetString("Bound Column"), 2, 2);
				tnFields.Tag = ColumnKind.BoundColumn;
				_pickTree.Nodes.Add(tnFields);
			}

			// buttons
			tnFields = new TreeNode(Localizer.GetString("Button Column"), 3, 3);
			tnFields.Tag = ColumnKind.ButtonColumn;
			_pickTree.Nodes.Add(tnFields);

			intn = new TreeNode(Localizer.GetString("Select"), 3, 3);
			intn.Tag = ColumnKind.SelectButton;
			tnFields.Nodes.Add(intn);
			intn = new TreeNode(Localizer.GetString("Edit, Update, Cancel"), 3, 3);
			intn.Tag = ColumnKind.EditCommand;
			tnFields.Nodes.Add(intn);
			intn = new TreeNode(Localizer.GetString("Delete"), 3, 3);
			intn.Tag = ColumnKind.DeleteButton;
			tnFields.Nodes.Add(intn);

			tnFields = new TreeNode(Localizer.GetString("Hyperlink Column"), 4, 4);
			tnFields.Tag = ColumnKind.HyperLink;
			_pickTree.Nodes.Add(tnFields);

			tnFields = new TreeNode(Localizer.GetString("Template Column"), 5, 5);
			tnFields.Tag = ColumnKind.TemplateColumn;
			_pickTree.Nodes.Add(tnFields);
		}

		private void PopulateCurrent()
		{
			_lstColumns.Nodes.Clear();
			AddColumns(_grid.Columns);
		}

		private void AddColumns(C1ColumnCollection cols)
		{
			foreach (C1Column col in cols)
				AddColumn(col);
		}

		/// <summary>
		/// Works on a copy owned by the grid, so property edits stay on the copy until Apply. For
		/// the icon, the last matching type test wins, and 1 is used when none matches.
		/// </summary>
		private void AddColumn(C1Column col)
		{
			C1Column clonedCol = col.CreateCopy();

			clonedCol.Owner = _grid;

			string colText = clonedCol.ToString();
			if (colText.Length == 0)
				colText = Localizer.GetString("Bound Column");

			int iconIndex = 1;
			if (col is C1BoundColumn) { iconIndex = 2; }
			if (col is C1ButtonColumn) { iconIndex = 3; }
			if (col is C1EditCommandColumn) { iconIndex = 3; }
			if (col is C1HyperLinkColumn) { iconIndex = 4; }
			if (col is C1TemplateColumn) { iconIndex = 5; }

			TreeNode tn = new TreeNode(colText, iconIndex, iconIndex);
			tn.Tag = clonedCol;
			_lstColumns.Nodes.Add(tn);
		}

		private void _setDirty(object sender, EventArgs e)
		{
			if (!_initialized) return;
			_owner.MarkChanged(this);
		}

		private void UpdateUI()
		{
			// Add is enabled only for a picker node that carries a Tag.
			_btnAdd.Enabled = _pickTree.SelectedNode != null ? _pickTree.SelectedNode.Tag != null : false;

			TreeNode tn = _lstColumns.SelectedNode;
			int index = tn != null ? tn.Index : -1;
			_btnDelete.Enabled = index > -1;
			_btnMoveUp.Enabled = index > 0;
			// Example with 3 columns and index 2 selected: Delete and Move Up are enabled, Move
			// Down is not.
			_btnMoveDown.Enabled = index > -1 && index < _lstColumns.Nodes.Count - 1;
		}

		private void _btnAdd_Click(object sender, System.EventArgs e)
		{
			if (_pickTree.SelectedNode == null)
				return;
			object selObj = _pickTree.SelectedNode.Tag;
			if (selObj == null)
				return;

			// The dialog is marked dirty before the selection is examined, even when no branch
			// below adds a column.
			_setDirty(sender, e);

			C1ColumnCollection cols;
			// "(All Fields)" appends a copy of every schema column, in schema order.
			cols = selObj as C1ColumnCollection;
			if (cols != null)
			{
				AddColumns(cols);
				return;
			}

			C1BoundColumn col = selObj as C1BoundColumn;
			if (col != null)
			{
				this.AddColumn(col);
				return;
			}

			if (selObj is ColumnKind) 
			{
				switch ((ColumnKind)selObj)
				{
					case ColumnKind.BoundColumn:
						C1BoundColumn c0 = new C1BoundColumn();
						AddColumn(c0);
						break;
					case ColumnKind.ButtonColumn:
						C1ButtonColumn c1 = new C1ButtonColumn();
						c1.Text = Localizer.GetString("Button");
						AddColumn(c1);
						break;
					case ColumnKind.SelectButton:
						C1ButtonColumn c2 = new C1ButtonColumn();
						c2.Text = Localizer.GetString("Select");
						c2.CommandName = "Select";
						AddColumn(c2);
						break;
					case ColumnKind.EditCommand:
						C1EditCommandColumn c3 = new C1EditCommandColumn();
						AddColumn(c3);
						break;
					case ColumnKind.DeleteButton:
						C1ButtonColumn c4 = new C1ButtonColumn();
						c4.Text = Localizer.GetString("Delete");
						c4.CommandName = "Delete";
						AddColumn(c4);
						break;
					case ColumnKind.HyperLink:
						C1HyperLinkColumn c5 = new C1HyperLinkColumn();
						AddColumn(c5);
						break;
					case ColumnKind.TemplateColumn:
						C1TemplateColumn c6 = new C1TemplateColumn();
						AddColumn(c6);
						break;
				}
			}
		}

		private void _btnMoveUp_Click(object sender, System.EventArgs e)
		{
			TreeNode tn = _lstColumns.SelectedNode;
			if (tn == null)
				return;
			int index = tn.Index;
			if (index > 0)
			{
				_lstColumns.Nodes.Remove(tn);
				_lstColumns.Nodes.Insert(index - 1, tn);
				_lstColumns.SelectedNode = tn;
				_lstColumns.Focus();
				_setDirty(sender, e);
			}
		}

		private void _btnMoveDown_Click(object sender, System.EventArgs e)
		{
			TreeNode tn = _lstColumns.SelectedNode;
			if (tn == null)
				return;
			int index = tn.Index;
			if (index < _lstColumns.Nodes.Count - 1)
			{
				_lstColumns.Nodes.Remove(tn);
				_lstColumns.Nodes.Insert(index + 1, tn);
				_lstColumns.SelectedNode = tn;
				_lstColumns.Focus();
				_setDirty(sender, e);
			}
		}

		private void _btnDelete_Click(object sender, System.EventArgs e)
		{
			TreeNode tn = _lstColumns.SelectedNode;
			if (tn == null)
				return;
			_lstColumns.Nodes.Remove(tn);
			_lstColumns.Focus();
			_setDirty(sender, e);

			// Once the list is empty no node is selected, so the buttons are refreshed here to
			// disable Delete and Move.
			if (_lstColumns.Nodes.Count == 0)
				UpdateUI();
			UpdateControls();
		}

		private void _lstColumns_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			UpdateUI();
			UpdateControls();
		}

		private void _pickTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			UpdateUI();
		}

		private void UpdateControls()
		{
			_lblColumnType.Text = Localizer.GetString("Column properties");
			_ppg.SelectedObject = null;
			if (_lstColumns.SelectedNode == null)
				return;

			// The property grid edits the copy stored in the node tag, which Apply later adds to
			// the grid.
			_ppg.SelectedObject = _lstColumns.SelectedNode.Tag;
			_initialized = true;
		}

		private void _ppg_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			_setDirty(s, EventArgs.Empty);
		}
	}
}
