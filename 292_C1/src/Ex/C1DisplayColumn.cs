// The grid's display column, which stands in no part: written from its callers. It pairs a C1DataColumn with
// what one split shows of it: width, visibility, merging and its styles.
using System;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	public partial class C1DisplayColumn : IDisposable
	{
		internal View m_view;
		internal C1DataColumn m_dataColumn;

		internal C1DisplayColumn()
		{
		}

		internal C1DisplayColumn(View view)
		{
			m_view = view;
		}

		internal C1DisplayColumn(View view, C1DataColumn dataColumn)
		{
			m_view = view;
			m_dataColumn = dataColumn;
		}

		internal C1DisplayColumn(View view, C1DisplayColumn other) : this(view, other.m_dataColumn)
		{
		}

		public void Dispose()
		{
		}
	}
}
