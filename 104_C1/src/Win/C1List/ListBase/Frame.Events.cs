using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List.ListBase
{
	// The frame's events: the overridables C1ListBase raises its events from, the Notify methods the
	// views call them through, and the window's input and painting handed to the views.
	public abstract partial class Frame
	{
		#region overridables (C1ListBase raises the events)
		/// <summary>Raises the AfterSort event.</summary>
		protected virtual void OnAfterSort(FilterEventArgs e)
		{
		}

		/// <summary>Raises the HeadClick event.</summary>
		protected virtual void OnHeadClick(ColEventArgs e)
		{
		}

		/// <summary>Raises the FootClick event.</summary>
		protected virtual void OnFootClick(ColEventArgs e)
		{
		}

		/// <summary>Raises the ColMove event.</summary>
		protected virtual void OnColMove(ColMoveEventArgs e)
		{
		}

		/// <summary>Raises the ColSelected event.</summary>
		protected virtual void OnColSelected(ColEventArgs e)
		{
		}

		/// <summary>Raises the ColResize event.</summary>
		protected virtual void OnColResize(ColResizeEventArgs e)
		{
		}

		/// <summary>Raises the RowResize event.</summary>
		protected virtual void OnRowResize(CancelEventArgs e)
		{
		}

		/// <summary>Raises the Scroll1 event.</summary>
		protected virtual void OnScroll1(CancelEventArgs e)
		{
		}

		/// <summary>Raises the RowColChange event.</summary>
		protected virtual void OnRowColChange(RowColChangeEventArgs e)
		{
		}

		/// <summary>Raises the TopIndexChange event.</summary>
		protected virtual void OnTopIndexChange(SplitEventArgs e)
		{
		}

		/// <summary>Raises the LeftColChange event.</summary>
		protected virtual void OnLeftColChange(SplitEventArgs e)
		{
		}

		/// <summary>Raises the SelChange event.</summary>
		protected virtual void OnSelChange(CancelEventArgs e)
		{
		}

		/// <summary>Raises the SplitChange event.</summary>
		protected virtual void OnSplitChange(EventArgs e)
		{
		}

		/// <summary>Raises the SplitRemoved event.</summary>
		protected virtual void OnSplitRemoved(EventArgs e)
		{
		}

		/// <summary>Raises the DataSourceChanged event.</summary>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
		}

		/// <summary>Raises the FetchRowStyle event.</summary>
		protected virtual void OnFetchRowStyle(FetchRowStyleEventArgs e)
		{
		}

		/// <summary>Raises the UnboundColumnFetch event.</summary>
		protected virtual void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
		{
		}

		/// <summary>Raises the FetchSellaRex event.</summary>
		protected virtual void OnFetchSellaRex(FetchSellaRexEventArgs e)
		{
		}

		/// <summary>Raises the FetchCellTips event.</summary>
		protected virtual void OnFetchCellTips(FetchCellTipsEventArgs e)
		{
		}

		/// <summary>Raises the FormatText event.</summary>
		protected virtual void OnFormatText(FormatTextEventArgs e)
		{
		}

		/// <summary>Raises the Error event.</summary>
		protected virtual void OnError(ErrorEventArgs e)
		{
		}

		/// <summary>Raises the OwnerDrawCell event.</summary>
		protected virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
		}

		/// <summary>Raises the LayoutReady event.</summary>
		protected virtual void OnLayoutReady(EventArgs e)
		{
		}

		/// <summary>Raises the FetchScrollTips event.</summary>
		protected virtual void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
		}

		/// <summary>Raises the Change event.</summary>
		protected virtual void OnChange(EventArgs e)
		{
		}

		/// <summary>Raises the AfterColEdit event.</summary>
		protected virtual void OnAfterColEdit(ColEventArgs e)
		{
		}

		/// <summary>Raises the AfterColUpdate event.</summary>
		protected virtual void OnAfterColUpdate(ColEventArgs e)
		{
		}

		/// <summary>Raises the BeforeColEdit event.</summary>
		protected virtual void OnBeforeColEdit(BeforeColEditEventArgs e)
		{
		}

		/// <summary>Raises the BeforeColUpdate event.</summary>
		protected virtual void OnBeforeColUpdate(BeforeColUpdateEventArgs e)
		{
		}

		/// <summary>Raises the BeforeRowColChange event.</summary>
		protected virtual void OnBeforeRowColChange(CancelEventArgs e)
		{
		}

		/// <summary>Raises the ColEdit event.</summary>
		protected virtual void OnColEdit(ColEventArgs e)
		{
		}

		/// <summary>Raises the FilterChange event.</summary>
		protected virtual void OnFilterChange(EventArgs e)
		{
		}

		/// <summary>Occurs when the selection has changed.</summary>
		[C1.Win.C1List.Localization.C1Description("Frame.SelectionChanged", "Occurs when the selection has changed.")]
		public event EventHandler SelectionChanged;

		/// <summary>Occurs when the user is selecting other rows or columns; can be cancelled.</summary>
		[C1.Win.C1List.Localization.C1Description("Frame.SelectionChanging", "Fires when the user is selecting a different range of rows or columns.")]
		public event CancelEventHandler SelectionChanging;

		/// <summary>Raises the SelectionChanging event.</summary>
		protected internal virtual void OnSelectionChanging(CancelEventArgs e)
		{
			if (SelectionChanging != null)
				SelectionChanging(this, e);
		}

		/// <summary>Raises the SelectionChanged event.</summary>
		protected internal virtual void OnSelectionChanged(EventArgs e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}

		internal virtual bool hasOnSelChangeEvent()
		{
			return true;
		}
		#endregion

		#region Notify (called by the views)
		internal void NotifyAfterColEdit(ColEventArgs e)
		{
			OnAfterColEdit(e);
		}

		internal void NotifyAfterColUpdate(ColEventArgs e)
		{
			OnAfterColUpdate(e);
		}

		internal void NotifyBeforeColEdit(BeforeColEditEventArgs e)
		{
			OnBeforeColEdit(e);
		}

		internal void NotifyBeforeColUpdate(BeforeColUpdateEventArgs e)
		{
			OnBeforeColUpdate(e);
		}

		internal void NotifyBeforeRowColChange(CancelEventArgs e)
		{
			OnBeforeRowColChange(e);
		}

		internal void NotifyChange(EventArgs e)
		{
			OnChange(e);
		}

		internal void NotifyColEdit(ColEventArgs e)
		{
			OnColEdit(e);
		}

		internal void NotifyColMove(ColMoveEventArgs e)
		{
			OnColMove(e);
		}

		internal void NotifyColResize(ColResizeEventArgs e)
		{
			OnColResize(e);
		}

		internal void NotifyColSelected(ColEventArgs e)
		{
			OnColSelected(e);
		}

		internal void NotifyFetchCellTips(FetchCellTipsEventArgs e)
		{
			OnFetchCellTips(e);
		}

		internal void NotifyFetchRowStyle(FetchRowStyleEventArgs e)
		{
			OnFetchRowStyle(e);
		}

		internal void NotifyFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			OnFetchScrollTips(e);
		}

		internal void NotifyFetchSellaRex(FetchSellaRexEventArgs e)
		{
			OnFetchSellaRex(e);
		}

		internal void NotifyFilterChange(EventArgs e)
		{
			OnFilterChange(e);
		}

		internal void NotifyFootClick(ColEventArgs e)
		{
			OnFootClick(e);
		}

		internal void NotifyHeadClick(ColEventArgs e)
		{
			OnHeadClick(e);
		}

		internal void NotifyLeftColChange(SplitEventArgs e)
		{
			OnLeftColChange(e);
		}

		internal void NotifyOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			OnOwnerDrawCell(e);
		}

		internal void NotifyRowColChange(RowColChangeEventArgs e)
		{
			OnRowColChange(e);
		}

		internal void NotifyRowResize(CancelEventArgs e)
		{
			OnRowResize(e);
		}

		internal void NotifyScroll(CancelEventArgs e)
		{
			OnScroll1(e);
		}

		internal void NotifySelectionChanging(CancelEventArgs e)
		{
			OnSelectionChanging(e);
		}

		internal void NotifySplitChange(EventArgs e)
		{
			OnSplitChange(e);
		}

		internal void NotifySplitRemoved(EventArgs e)
		{
			OnSplitRemoved(e);
		}

		internal void NotifyTopIndexChange(SplitEventArgs e)
		{
			OnTopIndexChange(e);
		}

		#endregion
	}
}
