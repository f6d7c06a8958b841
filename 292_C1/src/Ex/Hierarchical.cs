// The hierarchical (master-detail) split, written from its callers (the control's DataView = Hierarchical makes it;
// Frame's NotifyExpand/NotifyCollapse, ExpandColor/CollapseColor, View's GetLeftStartPos and GetDataRowIndex) after
// the first commit's own versions, which stand over other versions of View and stay out (130's BandedView: band flags
// a row, ToggleBandAt, ExpandBand/CollapseBand; 292's HierarchicalGridSplit: child rows after their parent, one
// expander column). Each master row of the bound list is a row with an expand icon in a strip left of the columns;
// expanded, its child rows (the first relation of the list's items, e.g. a DataSet relation) follow it as a band:
// a header row of the child columns' captions, then one row a child, indented under the master. Collapsing removes
// the band. The split's rows are view rows: GetDataRowIndex gives a row's master, the grid's current row stays a
// master row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	internal partial class HierarchicalView
	{
		/// <summary>The width of the expand icons' strip, and the band's indent under its master.</summary>
		internal const int ExpanderWidth = 16;
		/// <summary>The master rows (data rows) whose bands are open.</summary>
		private readonly HashSet<int> m_expanded = new HashSet<int>();
		/// <summary>The relation of the master items that gives their children (null: no child rows).</summary>
		internal PropertyDescriptor m_relation;
		/// <summary>The child columns (the grid's columns of level 1, hidden in the master rows), shown in the bands.</summary>
		internal readonly List<C1DisplayColumn> m_childColumns = new List<C1DisplayColumn>();

		/// <summary>A row of an open band: its header (Child -1) or one child row of a master.</summary>
		internal class BandRow : ViewRow
		{
			internal readonly int Master;
			internal readonly int Child;

			internal BandRow(int master, int child)
			{
				Master = master;
				Child = child;
			}

			internal override ViewRow Clone()
			{
				return new BandRow(Master, Child);
			}
		}

		private void CopyBands(View other)
		{
			HierarchicalView h = other as HierarchicalView;
			if (h == null)
				return;
			m_expanded.UnionWith(h.m_expanded);
			m_relation = h.m_relation;
			if (m_columns != null)
				foreach (C1DisplayColumn dc in m_columns)
					if (dc.DataColumn != null && dc.DataColumn.Level == 1)
						m_childColumns.Add(dc);
		}

		/// <summary>The columns start after the expand icons' strip.</summary>
		internal override int GetLeftStartPos()
		{
			return ExpanderWidth;
		}

		#region the relation and its columns
		/// <summary>
		/// The relation of level 0 that the grid's schema walk found (Frame._relationProps, 131's getSchema) and the
		/// grid's columns of level 1 that it made from the relation's child list: they are shown in the bands, not
		/// in the master rows.
		/// </summary>
		private void FindRelation()
		{
			PropertyDescriptor rel = m_owner != null && m_owner._relationProps.Count > 0 ? m_owner._relationProps[0] as PropertyDescriptor : null;
			if (rel == null || m_relation == null || rel.Name != m_relation.Name)
				m_expanded.Clear();
			m_relation = rel;
			m_childColumns.Clear();
			if (m_columns != null)
				foreach (C1DisplayColumn dc in m_columns)
					if (dc.DataColumn != null && dc.DataColumn.Level == 1)
						m_childColumns.Add(dc);
		}

		/// <summary>A master row's child rows (null when the list has no relation).</summary>
		internal IList Children(int master)
		{
			object item = m_relation == null ? null : m_owner.RowItem(master);
			return item == null ? null : m_relation.GetValue(item) as IList;
		}

		internal override void InitializeColumns(C1DataColumnCollection gridCols)
		{
			base.InitializeColumns(gridCols);
			FindRelation();
		}
		#endregion

		#region the rows: masters and their open bands
		/// <summary>One row a master, each open band's header and child rows after its master.</summary>
		internal override void InitializeRows(int nRows)
		{
			FindRelation();
			int current = GetDataRowIndex(m_currentRow);
			m_expanded.RemoveWhere(i => i >= nRows);
			BuildRows(nRows);
			m_currentRow = nRows == 0 ? -1 : ViewRowOf(Math.Max(0, Math.Min(current, nRows - 1)));
			ResetTopBottomRow();
		}

		private void BuildRows(int nRows)
		{
			m_rows.Clear();
			for (int i = 0; i < nRows; i++)
			{
				ViewRow master = new ViewRow();
				master.ordinal = i;
				m_rows.AddViewRow(master);
				IList children = m_expanded.Contains(i) ? Children(i) : null;
				if (children == null)
					continue;
				m_rows.AddViewRow(new BandRow(i, -1));
				for (int c = 0; c < children.Count; c++)
					m_rows.AddViewRow(new BandRow(i, c));
			}
		}

		/// <summary>The master (data row) of a view row.</summary>
		internal override int GetDataRowIndex(int viewRow)
		{
			if (viewRow < 0 || viewRow >= MaxRows)
				return viewRow;
			BandRow b = m_rows[viewRow] as BandRow;
			return b != null ? b.Master : m_rows[viewRow].ordinal;
		}

		/// <summary>The view row of a master (data row), or -1.</summary>
		internal int ViewRowOf(int dataRow)
		{
			for (int i = 0; i < MaxRows; i++)
				if (!(m_rows[i] is BandRow) && m_rows[i].ordinal == dataRow)
					return i;
			return -1;
		}

		/// <summary>The grid makes a data row current: its master row here.</summary>
		internal override void SetCurrentRow(int row)
		{
			int v = ViewRowOf(row);
			if (v >= 0)
				base.SetCurrentRow(v);
		}

		/// <summary>A cell of a master row shows its data row's value.</summary>
		internal override object GetData(int row, C1DisplayColumn dc, int originalRow = -1)
		{
			return base.GetData(GetDataRowIndex(row), dc, originalRow);
		}

		/// <summary>Whether a master (data row) shows its band.</summary>
		internal bool IsExpanded(int master)
		{
			return m_expanded.Contains(master);
		}

		/// <summary>
		/// Opens or closes a master's band (the grid's Expand or Collapse event may cancel it); the other
		/// hierarchical splits follow, so that splits side by side keep their rows in line. Opening a row without
		/// children, or a row already so, does nothing.
		/// </summary>
		internal bool SetExpanded(int master, bool expand, bool notify)
		{
			if (master < 0 || master >= m_owner.getMaxRows() || m_expanded.Contains(master) == expand)
				return false;
			IList children = Children(master);
			if (expand && (children == null || children.Count == 0))
				return false;
			if (notify)
			{
				BandEventArgs e = new BandEventArgs(0);
				if (expand)
					m_owner.NotifyExpand(e);
				else
					m_owner.NotifyCollapse(e);
				if (e.Cancel)
					return false;
			}
			foreach (View v in m_owner.m_splits)
			{
				HierarchicalView h = v as HierarchicalView;
				if (h != null)
					h.ApplyExpanded(master, expand);
			}
			return true;
		}

		private void ApplyExpanded(int master, bool expand)
		{
			int current = GetDataRowIndex(m_currentRow);
			if (expand)
				m_expanded.Add(master);
			else
				m_expanded.Remove(master);
			BuildRows(m_owner.getMaxRows());
			m_currentRow = ViewRowOf(current);
			ResetTopBottomRow();
			Invalidate();
		}

		/// <summary>A click on a master's expand icon opens or closes its band.</summary>
		internal void ToggleBandAt(int row)
		{
			if (row < 0 || row >= MaxRows || m_rows[row] is BandRow)
				return;
			int master = GetDataRowIndex(row);
			SetExpanded(master, !m_expanded.Contains(master), true);
		}

		/// <summary>Opens the bands of a level on every row (BandedView.ExpandBand; the one level here is 0).</summary>
		internal bool ExpandBand(int lvl)
		{
			return SetBand(lvl, true);
		}

		/// <summary>Closes the bands of a level on every row (BandedView.CollapseBand).</summary>
		internal bool CollapseBand(int lvl)
		{
			return SetBand(lvl, false);
		}

		private bool SetBand(int lvl, bool expand)
		{
			if (lvl != 0 || m_relation == null || MaxRows == 0)
				return false;
			for (int i = 0, n = m_owner.getMaxRows(); i < n; i++)
				SetExpanded(i, expand, false);
			return true;
		}

		internal override void OnMouseDown(MouseEventArgs e)
		{
			int row;
			if (e.Button == MouseButtons.Left && RowAt(new Point(e.X, e.Y), out row) && !(m_rows[row] is BandRow)
				&& e.X >= m_dataRect.X && e.X < m_dataRect.X + ExpanderWidth)
			{
				ToggleBandAt(row);
				return;
			}
			base.OnMouseDown(e);
		}
		#endregion

		#region painting
		/// <summary>A master row: its cells and its expand icon; a band row: the child columns' captions or values.</summary>
		internal override void DrawRow(PaintEventArgs e, int row)
		{
			BandRow band = m_rows[row] as BandRow;
			if (band == null)
			{
				base.DrawRow(e, row);
				DrawExpander(e.Graphics, row);
				return;
			}
			int x = m_dataRect.X + 2 * ExpanderWidth - m_colOffset, top = GetRowTop(row), h = GetRowHeight(row);
			Style style = band.Child < 0 ? m_owner.m_styleHeading : m_styleNormal;
			for (int c = 0; c < m_childColumns.Count; c++)
			{
				C1DisplayColumn dc = m_childColumns[c];
				Rectangle r = new Rectangle(x, top, dc.Width + dc.ColumnDivider.Width, h);
				if (r.IntersectsWith(e.ClipRectangle))
				{
					style.Draw(e.Graphics, r, GetBandText(row, c));
					DrawCellLines(e, r, dc);
				}
				x += r.Width;
			}
		}

		/// <summary>The plus (closed) or minus (open) box of a master with children.</summary>
		private void DrawExpander(Graphics g, int row)
		{
			int master = GetDataRowIndex(row);
			IList children = Children(master);
			if (!_showExpandIcons || children == null || children.Count == 0)
				return;
			int top = GetRowTop(row), h = GetRowHeight(row);
			Rectangle box = new Rectangle(m_dataRect.X + (ExpanderWidth - 9) / 2, top + (h - 9) / 2, 8, 8);
			bool open = m_expanded.Contains(master);
			using (Pen pen = new Pen(open ? m_owner.CollapseColor : m_owner.ExpandColor))
			{
				g.FillRectangle(Brushes.White, box);
				g.DrawRectangle(pen, box);
				g.DrawLine(pen, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
				if (!open)
					g.DrawLine(pen, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
			}
		}

		/// <summary>The text of a band row's child column: its caption in the header, else its value in the child row.</summary>
		internal string GetBandText(int row, int childCol)
		{
			BandRow b = row >= 0 && row < MaxRows ? m_rows[row] as BandRow : null;
			if (b == null || childCol < 0 || childCol >= m_childColumns.Count)
				return null;
			C1DataColumn dc = m_childColumns[childCol].DataColumn;
			if (b.Child < 0)
				return dc.Caption;
			IList children = Children(b.Master);
			if (children == null || b.Child >= children.Count)
				return string.Empty;
			object v = dc.m_desc.GetValue(children[b.Child]);
			return Util.NumberFormat.DoFormat(v ?? DBNull.Value, dc.NumberFormat ?? string.Empty, dc.m_desc);
		}
		#endregion
	}
}
