namespace C1.TalleRen
{
	/// <summary>
	/// Encapsulates the viewer options embedded in the PDF file.
	/// </summary>
	public class PdfViewerOptions
	{
		/// <summary>
		/// The four bool flags default to false, so the viewer keeps its own window and bar
		/// behaviour unless set.
		/// </summary>
		bool _centerWindow;
		bool _fitWindow;
		bool _hideMenuBar;
		bool _hideToolBar;
		/// <summary>
		/// Left unassigned, this holds the enum's default value, the one whose underlying number is
		/// zero.
		/// </summary>
		PageModeEnum _pageMode;
		/// <summary>
		/// Page layout is the only option given an explicit default, one column.
		/// </summary>
		PageLayoutEnum _pageLayout = PageLayoutEnum.OneColumn;

		/// <summary>
		/// Indicates whether to position the window on the center of the screen.
		/// </summary>
		public bool CenterWindow
		{
			get
			{
				return this._centerWindow;
			}
			set
			{
				this._centerWindow = value;
			}
		}

		/// <summary>
		/// Indicates whether to adjust the window to the size of the first shown page.
		/// </summary>
		public bool FitWindow
		{
			get
			{
				return this._fitWindow;
			}
			set
			{
				this._fitWindow = value;
			}
		}

		/// <summary>
		/// Indicates whether to hide the top menu.
		/// </summary>
		public bool HideMenuBar
		{
			get
			{
				return this._hideMenuBar;
			}
			set
			{
				this._hideMenuBar = value;
			}
		}

		/// <summary>
		/// Indicates whether to hide the tool bar.
		/// </summary>
		public bool HideToolBar
		{
			get
			{
				return this._hideToolBar;
			}
			set
			{
				this._hideToolBar = value;
			}
		}

		/// <summary>
		/// Specifies the layout of pages.
		/// </summary>
		public PageLayoutEnum PageLayout
		{
			get
			{
				return this._pageLayout;
			}
			set
			{
				// Any enum value is stored without a range check, including values not defined by
				// the enum.
				this._pageLayout = value;
			}
		}

		/// <summary>
		/// Specifies the tab displayed on opening the document.
		/// </summary>
		public PageModeEnum PageMode
		{
			get
			{
				return this._pageMode;
			}
			set
			{
				this._pageMode = value;
			}
		}
	}
}
