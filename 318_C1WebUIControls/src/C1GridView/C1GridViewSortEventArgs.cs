using System.ComponentModel;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.Sorting"/> event.
	/// </summary>
	public class C1GridViewSortEventArgs : CancelEventArgs
	{
		string _sortExpression;
		C1SortDirection _sortDirection;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewSortEventArgs"/>.
		/// </summary>
		/// <param name="sortExpression">Column sort expression.</param>
		/// <param name="sortDirection">Sort direction for the sort expression.</param>
		public C1GridViewSortEventArgs(string sortExpression, C1SortDirection sortDirection) : base(false)
		{
			_sortExpression = sortExpression;
			_sortDirection = sortDirection;
		}

		/// <summary>
		/// Sort direction for the sortExpression.
		/// </summary>
		public C1SortDirection SortDirection
		{
			get { return _sortDirection; }
			// A handler can change the direction before sorting.
			set { _sortDirection = value; }
		}

		/// <summary>
		/// Column sort expression.
		/// </summary>
		public string SortExpression
		{
			get { return _sortExpression; }
			// A handler can replace the expression, for example to sort by another field.
			set { _sortExpression = value; }
		}
	}
}
