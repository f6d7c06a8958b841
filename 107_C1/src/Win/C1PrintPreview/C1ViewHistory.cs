// FenleVelPane: the preview pane these files name is the control this part builds.
using FenleVelPane = C1.Win.C1PrintPreview.C1PrintPreview;
using System;
using System.Collections;

namespace C1.Win.C1PrintPreview
{
	public class C1ViewHistory : CollectionBase
	{
		#region ** fields

		private	FenleVelPane	_preview	= null;
		/// <summary>
		/// Position of the current entry, or -1 when there is none. updateCurrentIndex keeps it at
		/// most Count - 1.
		/// </summary>
		private int	_currentIndex			= -1;

		#endregion

		#region ** ctor

		public C1ViewHistory(FenleVelPane fenleVelPane)
		{
			_preview = fenleVelPane;
		}

		#endregion

		#region ** object model

		/// <summary>
		/// Only ever lowers the index. With index 4 and Count dropping to 3 it becomes 2, and an
		/// empty list gives -1.
		/// </summary>
		private void updateCurrentIndex()
		{
			if (_currentIndex >= Count)
			{
				_currentIndex = Count - 1;
			}
		}

		/// <summary>
		/// Runs after the public Clear, which goes through the CollectionBase hooks. The internal
		/// methods below work on InnerList, which skips these hooks, so they raise no change
		/// notification.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			updateCurrentIndex();
			_preview.OnVisitedDocumentsChanged(EventArgs.Empty);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			updateCurrentIndex();
			_preview.OnVisitedDocumentsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Inserting cannot push the index past the end, so no clamp is needed here.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			_preview.OnVisitedDocumentsChanged(EventArgs.Empty);
		}

		internal int AddItem(C1ViewHistoryItem value)
		{
			return InnerList.Add(value);
		}

		internal void RemoveItemAt(int index)
		{
			InnerList.RemoveAt(index);
			updateCurrentIndex();
		}

		internal void RemoveItemRange(int index, int count)
		{
			InnerList.RemoveRange(index, count);
			updateCurrentIndex();
		}

		/// <summary>
		/// Drops every entry for the given document whose page index is at or after startPageIndex,
		/// so a start of 3 removes pages 3 and 5. i only advances when an entry is kept, because a
		/// removal shifts the next entry into slot i.
		/// </summary>
		internal void RemoveDocumentItemsFrom(int startPageIndex, C1VisitedDocument visitedDocument)
		{
			int i = 0;
			while (i < Count)
			{
				if ((this[i].ViewState.PageIndex >= startPageIndex) 
					&& (this[i].VisitedDocument == visitedDocument))
				{
					InnerList.Remove (this[i]);
				}
				else
				{
					i++;
				}
			}
			updateCurrentIndex();
		}

		/// <summary>
		/// Same pattern as above, but drops the document's entries whatever their page.
		/// </summary>
		internal void RemoveItemsForDocument(C1VisitedDocument visitedDocument)
		{
			int i = 0;
			while (i < Count)
			{
				if (this[i].VisitedDocument == visitedDocument)
				{
					InnerList.Remove (this[i]);
				}
				else
				{
					i++;
				}
			}
			updateCurrentIndex();
		}

		internal int CurrentIndex
		{
			get
			{
				return _currentIndex;
			}
			set
			{
				// Values outside -1 to Count - 1 are ignored without error, so with Count 3,
				// setting 3 leaves the index unchanged.
				if ((value != _currentIndex)
					&& (value >=-1)
					&& (value < Count))
				{
					_currentIndex = value;
				}
			}
		}

		#endregion

		public int IndexOf(C1ViewHistoryItem historyItem)
		{
			return InnerList.IndexOf(historyItem);
		}

		public C1ViewHistoryItem this[int index]
		{
			get
			{
				return (C1ViewHistoryItem)InnerList[index];
			}
		}

		public FenleVelPane FenleVelPane
		{
			get
			{
				return _preview;
			}
		}
	}
}
