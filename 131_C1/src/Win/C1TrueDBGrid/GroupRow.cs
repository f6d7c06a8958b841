/*
 * Describes a group row in a grouped view: it records the inclusive range of underlying rows it
 * covers, its nesting level and the grouped text, and keeps a child row list plus aggregate and
 * custom value tables. Its reported row type follows its expanded state, except for footer rows.
 */
using System.Collections;

namespace C1.Win.C1TrueDBGrid
{
	public class GroupRow : BaseGrid.ViewRow
	{
		internal int m_startRow = -1, m_endRow = -1, m_level = -1;
		internal string m_data = string.Empty;
		bool _opened = false;
		internal BaseGrid.ViewRowList m_rows;
		internal RowTypeEnum _rowType;
		internal Hashtable _aggregates = new Hashtable();
		internal Hashtable _custom = new Hashtable();

		internal GroupRow(int start, int end, string s, int level, RowTypeEnum rowtype)
		{
			m_startRow = start; m_endRow = end; m_data = s; m_level = level; _rowType = rowtype;
		}
		internal bool Opened
		{
			get { return _opened; }
			set { _opened = value; }
		}
		/// <summary>
		/// The child row list is copied into a new list. The aggregate and custom tables are
		/// copied into new tables, and the row type is kept.
		/// </summary>
		internal GroupRow(GroupRow other)
			: base(other)
		{
			m_startRow = other.m_startRow;
			m_endRow = other.m_endRow;
			m_data = other.m_data;
			m_level = other.m_level;
			_rowType = other._rowType;
			m_rows = new BaseGrid.ViewRowList(null, other.m_rows);
			_opened = other.Opened;
			_aggregates = new Hashtable(other._aggregates);
			_custom = new Hashtable(other._custom);
		}

		internal override BaseGrid.ViewRow Clone()
		{
			return new GroupRow(this);
		}

		public override RowTypeEnum RowType
		{
			get
			{
				if (_rowType == RowTypeEnum.FooterRow)
					return _rowType;
				// Footer group rows keep their type; the others report expanded or collapsed from
				// Opened.
				return this.Opened ? RowTypeEnum.ExpandedGroupRow : RowTypeEnum.CollapsedGroupRow;
			}
		}
		public string GroupedText
		{
			get { return m_data; }
		}
		public int Level
		{
			get { return m_level; }
		}
		public int StartIndex
		{
			get { return m_startRow; }
		}
		public int EndIndex
		{
			get { return m_endRow; }
		}
		public int Count
		{
			// The range is inclusive, so start 5 and end 9 give a count of 5.
			get { return m_endRow - m_startRow + 1; }
		}
	}
}
