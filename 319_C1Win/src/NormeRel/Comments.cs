using System;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// The Comments class provides the comment commands available for the current selection.
	/// </summary>
	public sealed class Comments
	{
		#region Public Members

		/// <summary>
		/// Specifies a comment command.
		/// </summary>
		public enum Action
		{
			/// <summary>
			/// Adds a comment to the current selection.
			/// </summary>
			Add = 0,
			/// <summary>
			/// Edits the comment at the current selection.
			/// </summary>
			Edit,
			/// <summary>
			/// Replies to the comment at the current selection.
			/// </summary>
			Reply,
			/// <summary>
			/// Deletes the comment at the current selection.
			/// </summary>
			Delete,
			/// <summary>
			/// Deletes all comments in the document.
			/// </summary>
			DeleteAll,
            /// <summary>
            /// Moves to the previous comment.
            /// </summary>
            MovePrevious,
			/// <summary>
            /// Moves to the next comment.
			/// </summary>
            MoveNext,

        }
		#endregion //Public Members

		#region Constructor

		private NormeRel _editor;
		private CommentSupport _commentSupport;

		private bool _enabled = false;
		private bool _selectionBetweenCommentMarkers = false;
		private bool _selectionInsideComment = false;
		private bool _canMovePrevious = false;
		private bool _canMoveNext = false;
		private bool _enabledAndHasComments = false;

		/// <summary>
		/// Comment state is captured once here. Each Reload creates a new instance, so these values
		/// describe the selection at that moment.
		/// </summary>
		internal Comments(NormeRel editor)
		{
			_editor = editor;
			_commentSupport = editor.CommentSupport;

			if (_commentSupport != null)
			{
				_enabled = _commentSupport.Enabled;
				_selectionBetweenCommentMarkers = _enabled && _commentSupport.IsSelectionBetweenCommentMarkers;
				_selectionInsideComment = _enabled && _commentSupport.IsSelectionInsideComment;
				_canMovePrevious = _enabled && _commentSupport.CanMovePrevious;
				_canMoveNext = _enabled && _commentSupport.CanMoveNext;
				_enabledAndHasComments = _commentSupport.EnabledAndHasComments;
			}
		}
		#endregion //Constructor

		
		#region CanExecute
		/// <summary>
		/// This method determines whether command can be executed.
		/// </summary>
		/// <param name="action">An associated action.</param>
		/// <returns>true if the action can be executed; otherwise, false.</returns>
		public bool CanExecute(Action action)
		{
			// Every comment command is unavailable outside WYSIWYG mode.
			if (_editor.Mode != EditorMode.WYSIWYG)
				return false;

			switch (action)
			{
				case Action.Add:
					return _enabled && !_selectionInsideComment;
				case Action.Edit:
					// Edit needs the caret between markers but not inside the comment body itself.
					// Reply and Delete accept either position.
					return _enabled && _selectionBetweenCommentMarkers && !_selectionInsideComment;
				case Action.Reply:
				case Action.Delete:
					return _enabled && (_selectionBetweenCommentMarkers || _selectionInsideComment);
				case Action.MovePrevious:
					return _canMovePrevious;
				case Action.MoveNext:
					return _canMoveNext;
				case Action.DeleteAll:
					return _enabled && _enabledAndHasComments;
			}

			return false;

		}
		#endregion

		#region Execute
		/// <summary>
		/// Executes the specified action.
		/// </summary>
		/// <param name="action">An associated action.</param>
		public void Execute(Action action)
		{
			// Support is checked live, not from the snapshot, because it may have been disabled
			// since this instance was created.
			if (_commentSupport == null || !_commentSupport.Enabled)
				return;

			if (!CanExecute(action))
				return;

			if (action == Action.Add)
				_commentSupport.Add();
			else if (action == Action.Edit)
				_commentSupport.Edit();
			else if (action == Action.Reply)
				_commentSupport.Reply();
			else if (action == Action.Delete)
				_commentSupport.Delete();
			else if (action == Action.DeleteAll)
				_commentSupport.DeleteAll();
			else if (action == Action.MovePrevious)
				_commentSupport.MovePrevious();
			else if (action == Action.MoveNext)
				_commentSupport.MoveNext();
		}
		#endregion //Execute

	
	}
}
