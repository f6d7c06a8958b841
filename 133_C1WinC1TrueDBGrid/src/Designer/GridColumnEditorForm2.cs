// Written from its callers (TDBGridDesigner's "Design..." verb, GridColumnEditor, ExpressionEditorUITypeEditor): the
// grid's column designer form stands in no part (601's GridColumnEditorForm2 is the list's, over C1List). This one
// lists the focused split's display columns and edits the chosen one, with its data column, in a property grid;
// the edits go to the grid itself, as the callers expect (they report a change on OK).
using System;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.Designer
{
	internal class GridColumnEditorForm2 : Form
	{
		private readonly C1TrueDBGrid _grid;
		private readonly ListBox _columns = new ListBox();
		private readonly PropertyGrid _properties = new PropertyGrid();

		private GridColumnEditorForm2(C1TrueDBGrid grid)
		{
			_grid = grid;
			_columns.Dock = DockStyle.Left;
			_columns.Width = 180;
			_properties.Dock = DockStyle.Fill;
			Design.DialogButtons.Layout(this, "C1TrueDBGrid Designer", new System.Drawing.Size(560, 400), _properties, _columns);
			Split split = grid.FocusedSplit ?? (grid.Splits.Count > 0 ? grid.Splits[0] : null);
			if (split != null)
				foreach (C1DisplayColumn dc in split.DisplayColumns)
					_columns.Items.Add(dc);
			_columns.SelectedIndexChanged += delegate { ShowColumn(_columns.SelectedItem as C1DisplayColumn); };
			if (_columns.Items.Count > 0)
				_columns.SelectedIndex = Math.Max(0, Math.Min(grid.Col, _columns.Items.Count - 1));
		}

		/// <summary>The form for a grid.</summary>
		internal static GridColumnEditorForm2 GetEditorForm(C1TrueDBGrid grid)
		{
			return new GridColumnEditorForm2(grid);
		}

		/// <summary>The grid whose columns the form edits.</summary>
		internal C1TrueDBGrid GetGridUser()
		{
			return _grid;
		}

		/// <summary>The column shown in the property grid.</summary>
		internal C1DisplayColumn SelectedColumn
		{
			get { return _columns.SelectedItem as C1DisplayColumn; }
			set { _columns.SelectedItem = value; }
		}

		private void ShowColumn(C1DisplayColumn dc)
		{
			_properties.SelectedObjects = dc == null ? new object[0] : new object[] { dc, dc.DataColumn };
		}
	}
}
