using System;
using System.ComponentModel;

namespace C1.Win.C1PrintPreview
{
	/// <summary>
	/// EventArgs provided for History Item Adding Event
	/// </summary>
	public class HistoryItemAddingEventArgs : CancelEventArgs
	{
		private C1ViewHistoryItem _historyItem = null;

		/// <summary>
		/// Initializes new instance of <see cref="HistoryItemAddingEventArgs"/>.
		/// </summary>
		/// <paramref name="historyItem">The history item being added.</paramref>
		public HistoryItemAddingEventArgs(C1ViewHistoryItem historyItem) : base(false)
		{
			// base(false) starts Cancel as false, so the item is added unless a handler sets
			// Cancel to true.
			_historyItem = historyItem;
		}

		/// <summary>
		/// The history item being added.
		/// </summary>
		public C1ViewHistoryItem HistoryItem { get { return _historyItem; } }
	}

	/// <summary>
	/// EventArgs provided for Visited Document Adding Event
	/// </summary>
	public class VisitedDocumentAddingEventArgs : CancelEventArgs
	{
		private C1VisitedDocument _visitedDocument = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <paramref name="visitedDocument">The visited document being added.</paramref>
		public VisitedDocumentAddingEventArgs(C1VisitedDocument visitedDocument) : base(false)
		{
			// Cancel starts as false, so the document is added unless a handler sets Cancel to
			// true.
			_visitedDocument = visitedDocument;
		}

		/// <summary>
		/// A visited document being added.
		/// </summary>
		public C1VisitedDocument VisitedDocument { get { return _visitedDocument; } }
	}

	/// <summary>
	/// EventArgs provided for Visited Document Save or Load Event
	/// </summary>
	public class VisitedDocumentSaveLoadEventArgs : System.EventArgs
	{
		/// <summary>
		/// Null unless given to the constructor or set later. The setter lets a handler supply data
		/// to the code that raised the event.
		/// </summary>
		private object _userData = null;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public VisitedDocumentSaveLoadEventArgs()
		{
		}

		/// <summary>
		/// Extended constructor.
		/// </summary>
		public VisitedDocumentSaveLoadEventArgs(object userData)
		{
			_userData = userData;
		}

		/// <summary>
		/// Used to provide additional information while saving and loading documents.
		/// </summary>
		public object UserData
		{
			get { return _userData; }
			set { _userData = value; }
		}
	}
}
