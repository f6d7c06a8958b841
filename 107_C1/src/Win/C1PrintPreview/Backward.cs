// FenleVelPane: the preview pane these files name is the control this part builds.
using FenleVelPane = C1.Win.C1PrintPreview.C1PrintPreview;
using System;
using System.ComponentModel;

namespace C1.Win.C1PrintPreview
{
	/// <summary>
	/// Maintains view rendering state
	///
	/// We use this class when user perform back and forward actions
	/// and view rendering is need to be restored
	/// </summary>
	public class C1ViewState
	{
		private int	_pageIndex;
		private int _cols;
		private int _rows;
		private float _zoomFactor;
		private System.Drawing.Point _topLeft;
		private ZoomModeEnum _dzMode;

		/// <summary>
		/// C1ViewState constructor
		/// </summary>
		/// <param name="pageIndex">Index of the view first visble page</param>
		/// <param name="cols">Number of returned cols</param>
		/// <param name="rows">Number of returned rows</param>
		/// <param name="zoomFactor">Zoom factor of the view</param>
		/// <param name="zoomMode">FenleVelPane display mode</param>
		/// <param name="topLeft">Coordinate of topleft corner of the rendering</param>
		public C1ViewState(int pageIndex, int cols, int rows, float zoomFactor,
			ZoomModeEnum zoomMode, System.Drawing.Point topLeft)
		{
			_pageIndex = pageIndex;
			_cols = cols;
			_rows = rows;
			_zoomFactor = zoomFactor;
			_dzMode = zoomMode;
			_topLeft = topLeft;
		}

		#region Public properties zone
		/// <summary>
		/// Index of the view first visible page
		/// </summary>
		public int PageIndex 
		{
			get {return _pageIndex;}
		}
		/// <summary>
		/// Number of returned cols
		/// </summary>
		public int Cols  
		{
			get {return _cols;}
		}
		/// <summary>
		/// Number of returned rows
		/// </summary>
		public int Rows  
		{
			get {return _rows;}
		}

		/// <summary>
		/// Zoom factor of the view
		/// </summary>
		public float ZoomFactor  
		{
			get {return _zoomFactor;}
		}

		/// <summary>
		/// Coordinate of topleft corner of the rendering
		/// </summary>
		public System.Drawing.Point TopLeft 
		{
			get {return _topLeft;}
		}

		/// <summary>
		/// FenleVelPane display mode
		/// </summary>
		public ZoomModeEnum ZoomMode
		{ 
			get {return _dzMode;}
		}
		#endregion

		#region System methods overrides

		public override bool Equals(object obj)
		{
			if( obj is C1ViewState)
			{
				C1ViewState viewState = (C1ViewState)obj;
				return viewState.PageIndex == this.PageIndex &&
					viewState.Cols == this.Cols &&
					viewState.Rows == this.Rows && 
					viewState.TopLeft == this.TopLeft && 
					viewState.ZoomFactor == this.ZoomFactor &&
					viewState.ZoomMode == this.ZoomMode;
			}
			// Any object that is not a C1ViewState falls back to reference equality.
			return base.Equals (obj);
		}

		public override int GetHashCode()
		{
			// The zoom factor is truncated to int here, so factors such as 1.2 and 1.7 hash the
			// same; Equals still compares the exact value.
			return this.PageIndex ^ this.Cols ^ this.Rows ^ this.TopLeft.X ^ this.TopLeft.Y ^ 
				(int)this.ZoomFactor ^ (int)this.ZoomMode;
		}

		#endregion
	}

	/// <summary>
	/// The item that can be saved in Histiry
	/// </summary>
	public class C1ViewHistoryItem
	{
		private string _caption = null;

		private C1ViewState	_viewState = null;

		private HistorySavedActionsEnum _userAction = HistorySavedActionsEnum.None;

		private C1.C1PrintDocument.C1Anchor _anchor = null;
		private C1VisitedDocument	_document = null;

		private C1ViewHistory _viewHistory = null;

		public C1ViewHistoryItem(C1ViewHistory viewHistory)
		{
			_viewHistory = viewHistory;
		}

		#region Current members

		/// <summary>
		/// Gets or sets the visited document of this item
		/// </summary>
		internal C1VisitedDocument Document
		{
			get {return _document;}
			set {_document = value;}
		}

		/// <summary>
		/// Gets the preview pane
		/// </summary>
		internal FenleVelPane FenleVelPane
		{
			get {return _viewHistory.FenleVelPane;}
		}
		/// <summary>
		/// Set item visited
		/// </summary>
		internal void DoStep()
		{
			// The document is activated before the view state is applied, because the view state
			// refers to pages of that document.
			if(VisitedDocument != null)
				VisitedDocument.Activate();
			if(_viewState != null)
			{
				FenleVelPane.CurrentViewState = _viewState;
				// Index is found by searching the history, so this item must already be in it.
				ViewHistory.CurrentIndex = this.Index;
				FenleVelPane.OnViewHistoryStep(System.EventArgs.Empty);
			}
		}
		#endregion

		#region Public properties zone
		public string Caption 
		{
			get {return _caption;}
			set {_caption = value;}
		}

		/// <summary>
		/// View state saved for this item
		/// </summary>
		public C1ViewState ViewState
		{ 
			get {return _viewState;}
			set {_viewState = value;}
		}
		public HistorySavedActionsEnum UserAction 
		{ 
			get {return _userAction;}
			set {_userAction = value;}
		}

		/// <summary>
		/// The Anchor of this item
		/// </summary>
		public C1.C1PrintDocument.C1Anchor Anchor
		{ 
			get {return _anchor;}
			set {_anchor = value;}
		}

		/// <summary>
		/// Costs a linear search of the history on every read; -1 if the item is not in it.
		/// </summary>
		public int Index
		{
			get { return ViewHistory.IndexOf(this);}
		}

		/// <summary>
		/// Get Backward Document for this Item
		/// </summary>
		public C1VisitedDocument VisitedDocument
		{
			get {return _document;}
		}
		/// <summary>
		/// Get Backward for this Item
		/// </summary>
		public C1ViewHistory ViewHistory
		{
			get {return _viewHistory;}
		}
		#endregion
	}

	public class CommonAgent:ICommonAgent  
	{ 
		public CommonAgent()
		{
		}
		public IC1PrintPreview NewC1PrintPreview()
		{
			C1PrintPreview ret = new C1PrintPreview();
			// BeginInit and EndInit are called back to back so the control finishes its
			// initialization before it is returned.
			ret.BeginInit();
			ret.EndInit();
			return ret;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public  IC1PrintPreview NewC1PrintPreview(string info)
		{
			C1PrintPreview ret = new C1PrintPreview(info);
			ret.BeginInit();
			ret.EndInit();
			return ret;
		}
		
	}
}
