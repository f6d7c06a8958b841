// Frame's unbound rows and the overridables the controls build on, which stand in no part: written from their
// callers (451's C1TrueDBGrid, which checks grouping and then adds through these; its CheckExpressions,
// FooterItemContext, OpenExpressionEditorForm; 131's C1TrueDBDropdown's OnBorderColorChanged). An unbound grid keeps
// its rows in a table of text columns, one for each grid column, and shows them as it shows a bound list.
using System;
using System.Data;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		/// <summary>Adds a row of values separated by semicolons; returns its index.</summary>
		public virtual int AddRow(string data)
		{
			return AddRow(data, ';');
		}

		/// <summary>Adds a row of values separated by a character to an unbound grid; returns its index.</summary>
		public virtual int AddRow(string data, char separator)
		{
			DataTable t = UnboundTable();
			DataRow r = t.NewRow();
			string[] values = (data ?? string.Empty).Split(separator);
			for (int i = 0; i < t.Columns.Count && i < values.Length; i++)
				r[i] = values[i];
			t.Rows.Add(r);
			return t.Rows.Count - 1;
		}

		/// <summary>Adds empty rows to an unbound grid; returns the index of the last.</summary>
		public virtual int AddRows(int count)
		{
			if (count < 1)
				throw new ArgumentOutOfRangeException("count");
			DataTable t = UnboundTable();
			for (int i = 0; i < count; i++)
				t.Rows.Add(t.NewRow());
			return t.Rows.Count - 1;
		}

		/// <summary>The unbound rows' table (made, with a text column for each grid column, and shown on first use).</summary>
		private DataTable UnboundTable()
		{
			if (IsBoundMode)
				throw new InvalidOperationException(C1Localizer.GetString("Not supported when the grid is bound"));
			if (_unboundDS == null)
			{
				_unboundDS = new DataTable("Unbound");
				foreach (C1DataColumn dc in m_gridColumns)
				{
					string name = dc.IsUnboundColumn ? dc.Caption : dc.DataField;
					if (!_unboundDS.Columns.Contains(name))
						_unboundDS.Columns.Add(name, typeof(string));
				}
				if (_unboundDS.Columns.Count == 0)
					_unboundDS.Columns.Add("Column0", typeof(string));
				SetDataSource(_unboundDS, new BindingMemberInfo(string.Empty), true);
				rebindData(m_gridColumns.Count > 0);
			}
			return _unboundDS;
		}

		/// <summary>The grid checks its expression columns (the control does).</summary>
		internal virtual void CheckExpressions()
		{
		}

		/// <summary>The row the footer expressions are evaluated on (the control makes it).</summary>
		internal virtual object FooterItemContext
		{
			get { return null; }
		}

		/// <summary>Opens the expression editor of a column (the control does).</summary>
		internal virtual void OpenExpressionEditorForm(C1DataColumn col)
		{
		}

		protected virtual void OnBorderColorChanged(EventArgs e)
		{
			Invalidate();
		}
	}
}
