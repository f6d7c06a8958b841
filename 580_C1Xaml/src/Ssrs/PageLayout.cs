namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// Page Layout
	/// </summary>
	public class PageLayout
	{
		/// <summary>
		/// Number of columns
		/// </summary>
		public int Columns
		{
			get
			{
				return _columns;
			}
			set
			{
				_columns = value;
			}
		}

		/// <summary>
		/// Spacing between columns
		/// </summary>
		public double ColumnSpacing
		{
			get
			{
				return _columnSpacing;
			}
			set
			{
				_columnSpacing = value;
			}
		}

		/// <summary>
		/// Left margin
		/// </summary>
		public double MarginLeft
		{
			get
			{
				return _marginLeft;
			}
			set
			{
				_marginLeft = value;
			}
		}
		/// <summary>
		/// Top margin
		/// </summary>
		public double MarginTop
		{
			get
			{
				return _marginTop;
			}
			set
			{
				_marginTop = value;
			}
		}

		/// <summary>
		/// Right margin.
		/// </summary>
		public double MarginRight
		{
			get
			{
				return _marginRight;
			}
			set
			{
				_marginRight = value;
			}
		}

		/// <summary>
		/// Bottom margin
		/// </summary>
		public double MarginBottom
		{
			get
			{
				return _marginBottom;
			}
			set
			{
				_marginBottom = value;
			}
		}

		/// <summary>
		/// Page width
		/// </summary>
		public double PageWidth
		{
			get
			{
				return _pageWidth;
			}
			set
			{
				_pageWidth = value;
			}
		}

		/// <summary>
		/// Page Height
		/// </summary>
		public double PageHeight
		{
			get
			{
				return _pageHeight;
			}
			set
			{
				_pageHeight = value;
			}
		}


		private int _columns;
		private double _columnSpacing;
		private double _marginLeft;
		private double _marginTop;
		private double _marginRight;
		private double _marginBottom;
		private double _pageHeight;
		private double _pageWidth;


	}
}
