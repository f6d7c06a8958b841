using System;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Available comments execution commands.
    /// </summary>
    public sealed class Comments
    {
        private NormeRel _editor;
        private HtmlCommentDesigner _commentsControl;
        private bool _contains;
        private bool _isEditable;
        private bool _isRemovable;
        private bool _isNavigatedToPrev;
        private bool _isNavigatedToNext;
        private bool _isRemovableCollection;
        /// <summary>
        /// All flags are captured once here from the comment designer. CanExecute reports the caret
        /// state as it was when this object was created.
        /// </summary>
        internal Comments(NormeRel editor)
        {
            _editor = editor;
            _commentsControl = editor.ElementMonitorInstance;
            // Without a designer every flag stays false, so CanExecute returns false for every
            // action.
            if (_commentsControl != null)
            {
                _contains = _commentsControl.CommentsEnabled;
                _isEditable = _contains && _commentsControl.CanAddCommentAtCaret;
                _isRemovable = _contains && _commentsControl.HasCommentAtCaret;
                _isNavigatedToPrev = _contains && _commentsControl.HasPreviousComment;
                _isNavigatedToNext = _contains && _commentsControl.HasNextComment;
                // This flag is not combined with the enabled state here; CanExecute adds that
                // check for DeleteAll.
                _isRemovableCollection = _commentsControl.IsCommentActive;
            }
        }

        /// <summary>
        /// Determine if the command can be executed.
        /// </summary>
        /// <param name="action">The command.</param>
        /// <returns>True if command can be executed, false otherwise.</returns>
        public bool CanExecute(Action action)
        {
            // Comment commands are available only in Design mode, whatever the other flags say.
            if (_editor.Mode != EditingMode.Design)
            {
                return false;
            }

            switch (action)
            {
                case Action.Add:
                    // Adding is blocked while a comment already exists at the caret.
                    return _contains && !_isRemovable;
                case Action.Edit:
                    // Editing needs the add-at-caret flag together with no comment at the caret.
                    return _contains && _isEditable && !_isRemovable;
                case Action.Reply:
                // Reply and Delete follow one rule: either flag is enough.
                case Action.Delete:
                    return _contains && (_isEditable || _isRemovable);
                case Action.MovePrevious:
                    return _isNavigatedToPrev;
                case Action.MoveNext:
                    return _isNavigatedToNext;
                case Action.DeleteAll:
                    return _contains && _isRemovableCollection;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Execute a command.
        /// </summary>
        /// <param name="action">The command to execude.</param>
        public void Execute(Action action)
        {
            // Reads CommentsEnabled again live, because the flags from the constructor may no
            // longer match the current state.
            if ((_commentsControl == null) || (!_commentsControl.CommentsEnabled) || (!CanExecute(action)))
            {
                return;
            }

            switch (action)
            {
                case Action.Add:
                    _commentsControl.AddCommentAtSelection();
                    break;
                case Action.Edit:
                    _commentsControl.FocusCommentAtSelection();
                    break;
                case Action.Reply:
                    _commentsControl.AddReply();
                    break;
                case Action.Delete:
                    _commentsControl.DeleteComment();
                    break;
                case Action.DeleteAll:
                    _commentsControl.DeleteAllComments();
                    break;
                case Action.MovePrevious:
                    _commentsControl.GoToPreviousComment();
                    break;
                case Action.MoveNext:
                    _commentsControl.GoToNextComment();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Available comments execution commands.
        /// </summary>
        public enum Action
        {
            /// <summary>
            /// Command for add of a comment.
            /// </summary>
            Add,

            /// <summary>
            /// Command for edit of an existing comment.
            /// </summary>
            Edit,

            /// <summary>
            /// Command for reply of an existing comment.
            /// </summary>
            Reply,

            /// <summary>
            /// Command for delete an existing comment.
            /// </summary>
            Delete,

            /// <summary>
            /// Command for delete the entire collection of comments in the document.
            /// </summary>
            DeleteAll,

            /// <summary>
            /// Command for navigation to the previous comment.
            /// </summary>
            MovePrevious,

            /// <summary>
            /// Command for navigation to the next comment.
            /// </summary>
            MoveNext,
        };
    }
}
