// The hierarchical (master-detail) split, written from its callers (the control's DataView = Hierarchical makes it;
// Frame's NotifyExpand/NotifyCollapse, ExpandColor/CollapseColor, View's GetLeftStartPos and GetDataRowIndex) after
// the first commit's own versions, which stand over other versions of View and stay out (130's BandedView: band flags
// a row, ToggleBandAt, ExpandBand/CollapseBand; 292's HierarchicalGridSplit: child rows after their parent, one
// expander column). Each master row of the bound list is a row with an expand icon in a strip left of the columns;
// expanded, its child rows (the first relation of the list's items, e.g. a DataSet relation) follow it as a band:
// a header row of the child columns' captions, then one row a child, indented under the master. Collapsing removes
// the band. Each relation level opens the same way: a band's child row whose item has children (the next relation
// that the schema walk found, Frame._relationProps[level]) has its expand icon in the strip left of its cells and
// opens its own band under it, indented one more level; collapsing a row removes its band and the bands open in it.
// The split's rows are view rows: GetDataRowIndex gives a row's master, the grid's current row stays a master row.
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
		/// <summary>The open child rows of the bands, by their path: master, then their index in each band down.</summary>
		private readonly HashSet<string> m_openChildren = new HashSet<string>();
		/// <summary>The relation of the master items that gives their children (null: no child rows).</summary>
		internal PropertyDescriptor m_relation;
		/// <summary>The relations of the deeper levels: [0] gives the children of a level-1 band's rows, and so on.</summary>
		private readonly List<PropertyDescriptor> m_subRelations = new List<PropertyDescriptor>();
		/// <summary>The child columns (the grid's columns of level 1, hidden in the master rows), shown in the bands.</summary>
		internal readonly List<C1DisplayColumn> m_childColumns = new List<C1DisplayColumn>();
		/// <summary>The columns of each band level from 1 down ([0] is m_childColumns).</summary>
		private readonly List<List<C1DisplayColumn>> m_levelColumns = new List<List<C1DisplayColumn>>();

		/// <summary>A row of an open band: its header (Child -1) or one child row of a master.</summary>
		internal class BandRow : ViewRow
		{
			internal readonly int Master;
			internal readonly int Child;
			/// <summary>The indexes of the child rows above this band, in each band from the master's down (empty in the master's band).</summary>
			internal readonly int[] Path;

			internal BandRow(int master, int child, int[] path = null)
			{
				Master = master;
				Child = child;
				Path = path ?? new int[0];
			}

			/// <summary>The band's level: 1 under a master, one more a band down.</summary>
			internal int Level { get { return Path.Length + 1; } }

			internal override ViewRow Clone()
			{
				return new BandRow(Master, Child, Path);
			}
		}

		private static string Key(int master, int[] path)
		{
			return master + "/" + string.Join("/", path);
		}

		private static int[] Append(int[] path, int index)
		{
			int[] p = new int[path.Length + 1];
			path.CopyTo(p, 0);
			p[path.Length] = index;
			return p;
		}

		private void CopyBands(View other)
		{
			HierarchicalView h = other as HierarchicalView;
			if (h == null)
				return;
			m_expanded.UnionWith(h.m_expanded);
			m_openChildren.UnionWith(h.m_openChildren);
			m_relation = h.m_relation;
			m_subRelations.AddRange(h.m_subRelations);
			FindLevelColumns();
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
			{
				m_expanded.Clear();
				m_openChildren.Clear();
			}
			m_relation = rel;
			m_subRelations.Clear();
			if (m_owner != null)
				for (int i = 1; i < m_owner._relationProps.Count; i++)
					m_subRelations.Add(m_owner._relationProps[i] as PropertyDescriptor);
			FindLevelColumns();
		}

		/// <summary>The grid's columns of each level from 1 down, shown in the bands of that level.</summary>
		private void FindLevelColumns()
		{
			m_childColumns.Clear();
			m_levelColumns.Clear();
			m_levelColumns.Add(m_childColumns);
			if (m_columns != null)
				foreach (C1DisplayColumn dc in m_columns)
					if (dc.DataColumn != null && dc.DataColumn.Level >= 1)
					{
						while (m_levelColumns.Count < dc.DataColumn.Level)
							m_levelColumns.Add(new List<C1DisplayColumn>());
						m_levelColumns[dc.DataColumn.Level - 1].Add(dc);
					}
		}

		/// <summary>The children of an item of a band of the given level (null when that level has no relation).</summary>
		private IList SubChildren(int level, object item)
		{
			PropertyDescriptor rel = level - 1 < m_subRelations.Count ? m_subRelations[level - 1] : null;
			return rel == null || item == null ? null : rel.GetValue(item) as IList;
		}

		/// <summary>The rows of a band: the master's children, or those of the child rows along the path.</summary>
		internal IList BandList(int master, int[] path)
		{
			IList list = Children(master);
			for (int i = 0; i < path.Length && list != null; i++)
				list = path[i] < list.Count ? SubChildren(i + 1, list[path[i]]) : null;
			return list;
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
			m_openChildren.RemoveWhere(k => int.Parse(k.Substring(0, k.IndexOf('/'))) >= nRows);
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
				if (children != null)
					AddBand(i, new int[0], children);
			}
		}

		/// <summary>A band's header and child rows, each open child row followed by its own band.</summary>
		private void AddBand(int master, int[] path, IList children)
		{
			m_rows.AddViewRow(new BandRow(master, -1, path));
			for (int c = 0; c < children.Count; c++)
			{
				int[] sub = Append(path, c);
				m_rows.AddViewRow(new BandRow(master, c, path));
				IList grand = m_openChildren.Contains(Key(master, sub)) ? SubChildren(sub.Length, children[c]) : null;
				if (grand != null)
					AddBand(master, sub, grand);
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
			return Change(master, null, expand, notify);
		}

		/// <summary>
		/// Opens or closes the band of a band's child row (the row's master and its path, the child's index last),
		/// as SetExpanded does a master's: the Expand or Collapse event names the row's level, which may cancel it.
		/// </summary>
		internal bool SetChildExpanded(int master, int[] path, bool expand, bool notify)
		{
			if (path == null || path.Length == 0 || !m_expanded.Contains(master) || m_openChildren.Contains(Key(master, path)) == expand)
				return false;
			int[] parent = new int[path.Length - 1];
			Array.Copy(path, parent, parent.Length);
			if (parent.Length > 0 && !m_openChildren.Contains(Key(master, parent)))
				return false;
			IList band = BandList(master, parent);
			if (band == null || path[parent.Length] >= band.Count)
				return false;
			IList children = SubChildren(path.Length, band[path[parent.Length]]);
			if (expand && (children == null || children.Count == 0))
				return false;
			return Change(master, path, expand, notify);
		}

		/// <summary>
		/// Raises the Expand or Collapse event of the row's level (0 for a master, else its path's length) when asked,
		/// and, unless it is cancelled, opens or closes the band in every hierarchical split.
		/// </summary>
		private bool Change(int master, int[] path, bool expand, bool notify)
		{
			if (notify)
			{
				BandEventArgs e = new BandEventArgs(path == null ? 0 : path.Length);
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
					h.ApplyExpanded(master, path, expand);
			}
			return true;
		}

		/// <summary>Opens or closes a master's band (path null) or a child row's; closing removes the bands open in it.</summary>
		private void ApplyExpanded(int master, int[] path, bool expand)
		{
			int current = GetDataRowIndex(m_currentRow);
			string key = path == null ? master + "/" : Key(master, path);
			if (path == null && expand)
				m_expanded.Add(master);
			else if (expand)
				m_openChildren.Add(key);
			else
			{
				if (path == null)
					m_expanded.Remove(master);
				m_openChildren.RemoveWhere(k => k == key || k.StartsWith(path == null ? key : key + "/"));
			}
			BuildRows(m_owner.getMaxRows());
			m_currentRow = ViewRowOf(current);
			ResetTopBottomRow();
			Invalidate();
		}

		/// <summary>A click on a master's expand icon opens or closes its band.</summary>
		internal void ToggleBandAt(int row)
		{
			if (row < 0 || row >= MaxRows)
				return;
			BandRow b = m_rows[row] as BandRow;
			if (b != null)
			{
				if (b.Child >= 0)
				{
					int[] path = Append(b.Path, b.Child);
					SetChildExpanded(b.Master, path, !m_openChildren.Contains(Key(b.Master, path)), true);
				}
				return;
			}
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
			if (e.Button == MouseButtons.Left && RowAt(new Point(e.X, e.Y), out row))
			{
				BandRow b = m_rows[row] as BandRow;
				// a master's icon is in the strip left of the columns, a child row's left of its cells
				int left = b == null ? m_dataRect.X : m_dataRect.X + b.Level * ExpanderWidth - m_colOffset;
				if ((b == null || b.Child >= 0) && e.X >= left && e.X < left + ExpanderWidth)
				{
					ToggleBandAt(row);
					return;
				}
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
			int x = m_dataRect.X + (band.Level + 1) * ExpanderWidth - m_colOffset, top = GetRowTop(row), h = GetRowHeight(row);
			Style style = band.Child < 0 ? m_owner.m_styleHeading : m_styleNormal;
			List<C1DisplayColumn> cols = LevelColumns(band.Level);
			if (band.Child >= 0)
				DrawChildExpander(e.Graphics, row, band, x - ExpanderWidth);
			for (int c = 0; c < cols.Count; c++)
			{
				C1DisplayColumn dc = cols[c];
				Rectangle r = new Rectangle(x, top, dc.Width + dc.ColumnDivider.Width, h);
				if (r.IntersectsWith(e.ClipRectangle))
				{
					style.Draw(e.Graphics, r, GetBandText(row, c));
					DrawCellLines(e, r, dc);
				}
				x += r.Width;
			}
		}

		/// <summary>The columns of a band level (none beyond the levels the schema walk found).</summary>
		private List<C1DisplayColumn> LevelColumns(int level)
		{
			return level - 1 < m_levelColumns.Count ? m_levelColumns[level - 1] : new List<C1DisplayColumn>();
		}

		/// <summary>The plus (closed) or minus (open) box of a master with children.</summary>
		private void DrawExpander(Graphics g, int row)
		{
			int master = GetDataRowIndex(row);
			IList children = Children(master);
			if (!_showExpandIcons || children == null || children.Count == 0)
				return;
			DrawExpanderBox(g, row, m_dataRect.X, m_expanded.Contains(master));
		}

		/// <summary>The box of a band's child row with children, in the strip left of its cells.</summary>
		private void DrawChildExpander(Graphics g, int row, BandRow band, int left)
		{
			IList list = BandList(band.Master, band.Path);
			IList children = list != null && band.Child < list.Count ? SubChildren(band.Level, list[band.Child]) : null;
			if (!_showExpandIcons || children == null || children.Count == 0)
				return;
			DrawExpanderBox(g, row, left, m_openChildren.Contains(Key(band.Master, Append(band.Path, band.Child))));
		}

		private void DrawExpanderBox(Graphics g, int row, int left, bool open)
		{
			int top = GetRowTop(row), h = GetRowHeight(row);
			Rectangle box = new Rectangle(left + (ExpanderWidth - 9) / 2, top + (h - 9) / 2, 8, 8);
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
			List<C1DisplayColumn> cols = b == null ? null : LevelColumns(b.Level);
			if (b == null || childCol < 0 || childCol >= cols.Count)
				return null;
			C1DataColumn dc = cols[childCol].DataColumn;
			if (b.Child < 0)
				return dc.Caption;
			IList children = BandList(b.Master, b.Path);
			if (children == null || b.Child >= children.Count)
				return string.Empty;
			object v = dc.m_desc.GetValue(children[b.Child]);
			return Util.NumberFormat.DoFormat(v ?? DBNull.Value, dc.NumberFormat ?? string.Empty, dc.m_desc);
		}
		#endregion
	}
}
