/*
 * Supplies the shared smart-tag commands for the grid designer. ColumnTasks, GroupByTasks and
 * GridTasks each hide the designer's action UI, replace the designer's ActionLists with one list
 * for the focused column, the group-by area or the whole grid, and show the UI again, so the panel
 * switches in place. SetProperty writes values through the property descriptors returned by
 * TypeDescriptor rather than by direct assignment.
 */
namespace C1.Win.C1TrueDBGrid.Designer
{
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Security.Permissions;

	using C1.Win.C1TrueDBGrid;

	internal class C1TrueDBGridBaseActionList : DesignerActionList
	{
		protected C1TrueDBGrid _grid;
		protected internal TDBGridDesigner _relatedDesigner;

		public C1TrueDBGridBaseActionList(TDBGridDesigner relatedDesigner, C1TrueDBGrid grid) : base(grid)
		{
			this._relatedDesigner = relatedDesigner;
			this._grid = grid;
			// AutoShow lets this list appear in the smart-tag panel automatically.
			this.AutoShow = true;
		}

		public void EditColumns()
		{
			if ((_relatedDesigner != null) && (_grid != null))
				_relatedDesigner.EditColumns();
		}

		public void ColumnTasks()
		{
			_relatedDesigner._designerActionUISvc.HideUI(_grid);
			_relatedDesigner.ActionLists.Clear();
			// With no visible columns the action lists stay cleared and the UI stays hidden, so
			// nothing is shown until another command runs.
			if (_grid.VisibleCols > 0)
			{
				C1DisplayColumn column = _grid.FocusedSplit.DisplayColumns[_grid.Col];
				_relatedDesigner.ActionLists.Add(new C1ColumnActionList(_relatedDesigner, _grid, column));
				_relatedDesigner._designerActionUISvc.ShowUI(_grid);
			}
		}

		public void GroupByTasks()
		{
			_relatedDesigner._designerActionUISvc.HideUI(_grid);
			// Indexes the focused column only when columns are visible, since the lookup throws
			// when the split has no columns at the current index.
			if (_grid.VisibleCols > 0)
			{
				C1DisplayColumn column = _grid.FocusedSplit.DisplayColumns[_grid.Col];
			}
			// The group-by list replaces whatever list was showing, whether or not any column is
			// visible.
			_relatedDesigner.ActionLists.Clear();
			_relatedDesigner.ActionLists.Add(new C1GroupbyActionList(_relatedDesigner, _grid));
			_relatedDesigner._designerActionUISvc.ShowUI(_grid);
		}

		public void GridTasks()
		{
			_relatedDesigner._designerActionUISvc.HideUI(_grid);
			_relatedDesigner.ActionLists.Clear();
			_relatedDesigner.ActionLists.Add(new C1TrueDBGridActionList(_relatedDesigner, _grid));
			_relatedDesigner._designerActionUISvc.ShowUI(_grid);
		}

		internal PropertyDescriptor GetProperty(object obj, string propname)
		{
			return TypeDescriptor.GetProperties(obj)[propname];
		}

		internal virtual void SetProperty(string propname, object val)
		{
			SetProperty(_grid, propname, val);
		}

		internal void SetProperty(object obj, string propname, object val)
		{
			// propname must name a property of obj; the collection indexer returns null for an
			// unknown name, and the SetValue call then fails.
			GetProperty(obj, propname).SetValue(obj, val);
		}
	}
}
