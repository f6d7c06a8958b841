// The grid's members that its Excel export (C1.Win.C1TrueDBGrid.Excel.4: 134's ExcelExporter) calls, standing in no
// part: written from that caller. A group row's text and its columns' aggregates over the group's rows (451's Tally).
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	public partial class C1TrueDBGrid
	{
		/// <summary>Whether the splits show a footer row under their columns.</summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool ColumnFooters
		{
			get { return m_columnFooters; }
			set
			{
				m_columnFooters = value;
				foreach (Split split in m_splits)
					split.m_colFooters = value;
				m_views.OnSizeChanged();
				Invalidate();
			}
		}
	}

	public partial class Split
	{
		/// <summary>The height of the column headers.</summary>
		public int ColumnCaptionHeight
		{
			get { return m_colHeaderHeight; }
			set { m_colHeaderHeight = value; OnSize(); }
		}

		/// <summary>The style of the column footers (the grid's Footer style).</summary>
		public Style FooterStyle
		{
			get { return m_owner.m_styleFooter; }
		}
	}

	internal partial class GroupByView
	{
		/// <summary>A group row's grouped value as its column shows it (the first row of the group, formatted).</summary>
		internal string getGroupedData(GroupRow gr, int row, C1DisplayColumn dc)
		{
			return gr.StartIndex < 0 || dc == null ? gr.GroupedText : dc.DataColumn.CellText(gr.StartIndex);
		}

		/// <summary>A group row's cell of a column: the column's aggregate over the group's rows (empty for none).</summary>
		internal object GetData(GroupRow gr, int col, C1DisplayColumn dc)
		{
			AggregateEnum function = dc.DataColumn.Aggregate;
			if (function == AggregateEnum.None || gr.StartIndex < 0)
				return string.Empty;
			Tally tally = new Tally();
			for (int r = gr.StartIndex; r <= gr.EndIndex; r++)
				tally.Add(dc.DataColumn.CellText(r));
			return tally.GetValueString(function);
		}
	}
}
