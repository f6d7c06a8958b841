using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
	// the event arg of event IVistedDocumentManager.VisitedDocumentAdding
	public class VisitedDocumentAddingEventArgs : CancelEventArgs
	{
		// variables
		private VisitedDocument _visitedDocument;

		// ctor
		public VisitedDocumentAddingEventArgs(VisitedDocument visitedDocument)
			: base(false)
		{
			// Passing false to the base means the add goes ahead unless a handler sets Cancel to
			// true.
			_visitedDocument = visitedDocument;
		}

		// document adding to viewhistory
		public VisitedDocument VisitedDocument
		{
			get
			{
				return _visitedDocument;
			}
		}
	}

	// the event arg of event IVistedDocumentManager.HistoryItemAdding
	public class HistoryItemAddingEventArgs : CancelEventArgs
	{
		// variables
		private ViewHistoryItem _historyItem;

		// ctor
		public HistoryItemAddingEventArgs(ViewHistoryItem historyItem)
			: base(false)
		{
			// Cancel starts false, so the history item is added unless a handler sets it.
			_historyItem = historyItem;
		}

		// item adding to viewhistory
		public ViewHistoryItem HistoryItem
		{
			get
			{
				return _historyItem;
			}
		}
	}

	// the event arg of event IVistedDocumentManager.SaveVisitedDocument
	public class SaveVisitedDocumentEventArgs : EventArgs
	{
		private object _userData;

		// ctor
		public SaveVisitedDocumentEventArgs(object userData)
		{
			// A handler may replace this value through the setter, and the raiser reads it back
			// after the event.
			_userData = userData;
		}

		// user data to be saved for this visited document
		public object UserData
		{
			get { return _userData; }
			set { _userData = value; }
		}
	}

	// the event arg of event IVistedDocumentManager.LoadVisitedDocument
	public class LoadVisitedDocumentEventArgs : SaveVisitedDocumentEventArgs
	{
		/// <summary>
		/// Stays null until a load handler assigns it, so the raiser must expect null when no
		/// handler supplied a document.
		/// </summary>
		private object _document;

		// ctor
		public LoadVisitedDocumentEventArgs(object userData)
			: base(userData)
		{
		}

		// document to be jumped
		public object Document
		{
			get { return _document; }
			set { _document = value; }
		}
	}

	// the event arg of event ITreeItemUserActionEvents.JumpToHyperlink
	public class HyperlinkEventArgs : EventArgs
	{
		// variables
		private C1Hyperlink _hyperlink;

		// ctor
		public HyperlinkEventArgs(C1Hyperlink hyperlink)
		{
			_hyperlink = hyperlink;
		}

		// hyperlink that has been jumped by user
		public C1Hyperlink Hyperlink
		{
			get
			{
				return _hyperlink;
			}
		}
	}

	// the event arg of event ITreeItemUserActionEvents.JumpingHyperlink
	public class HyperlinkJumpEventArgs : HyperlinkEventArgs
	{
		// ctor
		public HyperlinkJumpEventArgs(C1Hyperlink hyperlink)
			: base(hyperlink)
		{
		}

		// whether to cancel the jump
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				// This is a plain field, not a CancelEventArgs, so it starts false and the jump
				// proceeds unless a handler sets it.
				_cancel = value;
			}
		}
		private bool _cancel;
	}

	// the args in the jump hyperlink event
	public class HyperlinkMouseEventArgs : MouseEventArgs
	{
		// variables
		private C1Hyperlink _hyperlink;

		// ctor
		public HyperlinkMouseEventArgs(MouseEventArgs e, C1Hyperlink hyperlink)
			: base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
			// Button, clicks, position and delta are copied from the incoming mouse args, so e
			// must not be null.
			_hyperlink = hyperlink;
		}

		// hyperlink associated with
		public C1Hyperlink Hyperlink
		{
			get
			{
				return _hyperlink;
			}
		}
	}

	// event args of user actions
	public class FormsUserActionEventArgs : EventArgs
	{
		// variables
		private bool _handled;
		private UserActionEnum _userAction;
		private InputAction _inputAction;
		/// <summary>
		/// Handled is left false by the constructor, so a handler must set it explicitly to mark
		/// the action as done.
		/// </summary>
		private RenderInputBase _renderObject;

		// ctor
		public FormsUserActionEventArgs(RenderInputBase renderObject,
										UserActionEnum userAction,
										InputAction inputAction)
		{
			_userAction = userAction;
			_inputAction = inputAction;
			_renderObject = renderObject;
		}

		// the user action
		public UserActionEnum UserAction
		{
			get
			{
				return _userAction;
			}
		}

		// the InputAction set by user
		public InputAction InputAction
		{
			get
			{
				return _inputAction;
			}
		}

		// the object that user performed action over
		public RenderInputBase RenderObject
		{
			get
			{
				return _renderObject;
			}
		}

		// whether the action is handled
		public bool Handled
		{
			get
			{
				return _handled;
			}
			set
			{
				_handled = value;
			}
		}
	}

	// ActionHandlerExecuted event
	public class DocumentActionEventArgs : EventArgs
	{
		// variables 
		private ActionHandlerBase _actionHandler = null;
		/// <summary>
		/// Starts false, so the action counts as not handled unless a handler sets it.
		/// </summary>
		private bool _handled = false;

		// ctor
		public DocumentActionEventArgs(ActionHandlerBase actionHandler)
		{
			_actionHandler = actionHandler;
		}

		// the executed action handler
		public ActionHandlerBase ActionHandler
		{
			get { return _actionHandler; }
		}

		// whether the action is handled by user
		public bool Handled
		{
			get { return _handled; }
			set { _handled = value; }
		}
	}
}
