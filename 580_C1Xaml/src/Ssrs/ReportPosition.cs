namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// Provides the report position.
	/// </summary>
	public class ReportPosition
	{
		private string _reportItemID;
		private int _pageIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportPosition"/> class.
		/// </summary>
		/// <param name="reportItemID">The report item identifier.</param>
		/// <param name="pageIndex">Index of the page.</param>
		public ReportPosition(string reportItemID, int pageIndex)
		{
			_reportItemID = reportItemID;
			_pageIndex = pageIndex;
		}

		/// <summary>
		/// Gets the report item identifier.
		/// </summary>
		/// <value>
		/// The report item identifier.
		/// </value>
		public string ReportItemID 
		{
			get { return _reportItemID; }
		}

		/// <summary>
		/// Gets the index of the page.
		/// </summary>
		/// <value>
		/// The index of the page.
		/// </value>
		public int PageIndex 
		{
			get { return _pageIndex; }
		}
	}
}
