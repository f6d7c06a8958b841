// FenleVelPane: the preview pane these files name is the control this part builds.
using FenleVelPane = C1.Win.C1PrintPreview.C1PrintPreview;
using System;
using System.Collections;

namespace C1.Win.C1PrintPreview
{
	public class C1VisitedDocuments : CollectionBase
	{
		#region ** fields

		private	FenleVelPane	_preview	= null;
		/// <summary>
		/// Index of the current document, or -1 when there is none.
		/// </summary>
		private int	_currentIndex	= -1;

		#endregion

		#region ** ctor

		public C1VisitedDocuments(FenleVelPane fenleVelPane)
		{
			_preview = fenleVelPane;
		}

		#endregion

		#region ** object model

		/// <summary>
		/// Clamps the index down to Count - 1 like the history list. Once it is -1, the pane's
		/// isPreviewStarted flag is cleared.
		/// </summary>
		private void updateCurrentIndex()
		{
			if (_currentIndex >= Count)
			{
				_currentIndex = Count - 1;
			}

			if (_currentIndex < 0)
			{
				FenleVelPane.isPreviewStarted = false;
			}
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			updateCurrentIndex();
			_preview.OnVisitedDocumentsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Removal through the public RemoveAt also purges the document's history entries. A start
		/// page of 0 covers every page index from zero up.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			updateCurrentIndex();
			_preview.History.RemoveDocumentItemsFrom(0, (C1VisitedDocument)value);
			_preview.OnVisitedDocumentsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Goes through InnerList, so no change notification is raised.
		/// </summary>
		internal int AddDocument(C1VisitedDocument value)
		{
			return InnerList.Add(value);
		}

		internal void RemoveDocumentAt(int index)
		{
			// History is purged first because this[index] must still refer to the document being
			// removed.
			FenleVelPane.History.RemoveItemsForDocument((C1VisitedDocument)this[index]);

			InnerList.RemoveAt(index);

			updateCurrentIndex();
		}

		internal void RemoveDocumentRange(int index, int count)
		{
			// Visits slots index to index + count - 1, so index 2 with count 3 visits 2, 3 and 4,
			// before RemoveRange shifts them away.
			for (int i = index; i < index + count; i++)
			{
				FenleVelPane.History.RemoveItemsForDocument((C1VisitedDocument)this[i]);
			}

			InnerList.RemoveRange(index, count);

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
				// Same rule as the history cursor: values outside -1 to Count - 1 are ignored.
				if ((value != _currentIndex)
					&& (value >=-1)
					&& (value < Count))
				{
					_currentIndex = value;
				}
			}
		}

		internal C1ViewHistory History
		{
			get
			{
				return _preview.History;
			}
		}

		#endregion

		public int IndexOf(C1VisitedDocument historyItem)
		{
			return InnerList.IndexOf(historyItem);
		}

		public C1VisitedDocument this[int index]
		{
			get
			{
				return (C1VisitedDocument)InnerList[index];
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
