using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel
{
#if EXPORT
	/// <summary>
	/// Utility class that can handle comment actions in the <see cref="NormeRel"/> component.
	/// </summary>
	/// <remarks>
	/// Depending on the mode and on the cursor position actions
	/// availability might be changed. You can always check the availability of
	/// a specific action using the <see cref="Comments.CanExecute">CanExecute</see> method.
	/// </remarks>
#endif
	public sealed class Comments
	{
		private NormeRel editor;
		private CommentDesigner comments;

		private bool comEnabled;
		private bool comEditable;
		private bool comSelected;
		private bool comPrevAvailable;
		private bool comNextAvailable;
		private bool comDellAllAvailable;

		internal Comments( NormeRel editor )
		{
			this.editor = editor;
			this.comments = editor.CommentSupport;
			if ( this.comments != null )
			{
				this.comEnabled = this.comments.Enabled;
				this.comEditable = this.comEnabled && this.comments.IsAdjacentToComment();
				comSelected = this.comEnabled && this.comments.IsInsideComment();
				comPrevAvailable = this.comEnabled && this.comments.CanMovePrevious();
				comNextAvailable = this.comEnabled && this.comments.CanMoveNext();
				comDellAllAvailable = this.comments.IsCommentActive();
			}
		}
	
		/// <summary>
		/// Returns <b>true</b> if you can <see cref="Execute">execute</see>
		/// the specified action, or <b>false</b> otherwise.
		/// </summary>
		/// <param name="action"><see cref="Action">Action</see>  that needs to be
		/// checked.</param>
		public bool CanExecute( Action action )
		{
			if ( this.editor.Mode != EditTools.normeRel )
			{
				return false;
			}

			switch (action)
			{
				case Comments.Action.Add:
					return comEnabled && !comSelected;
				case Comments.Action.Edit:
					return comEnabled && comEditable && !comSelected;
				case Comments.Action.Reply:
				case Comments.Action.Delete:
					return comEnabled && (comEditable || comSelected);
				case Comments.Action.MovePrevious:
					return comPrevAvailable;
				case Comments.Action.MoveNext:
					return comNextAvailable;
				case Comments.Action.DeleteAll:
					return comEnabled && comDellAllAvailable;
				default:
					return false;
			}
		}

		/// <summary>
		///	Executes an action on the comment.
		/// </summary>
		/// <param name="action"><see cref="Action">Action</see> you want to perform.</param>
		public void Execute( Action action )
		{
			if ( comments == null || !comments.Enabled || !CanExecute( action ) )
			{
				return;
			}

			if (action == Comments.Action.Add)
			{
				comments.InsertCommentAtSelection();
			}
			else if (action == Comments.Action.Edit)
			{
				comments.DeleteCurrentComment();
			}
			else if ( action == Comments.Action.Reply )
			{
				comments.ReplyToComment();
			}
			else if (action == Comments.Action.Delete)
			{
				comments.DeleteSelectedComment();
			}
			else if (action == Comments.Action.DeleteAll)
			{
				comments.RemoveAllComments();
			}
			else if (action == Comments.Action.MovePrevious)
			{
				comments.SelectPreviousComment();
			}
			else if (action == Comments.Action.MoveNext)
			{
				comments.SelectNextComment();
			}
		}

		/// <summary>
		/// This enumeration defines all the actions
		/// that the <see cref="Comments"/> class implements.
		/// </summary>
		public enum Action
		{
			/// <summary>Adds a comment.</summary>
			Add = 0x00,
			/// <summary>Edits a comment.</summary>
			Edit = 0x01,
			/// <summary>Replies to a comment.</summary>
			Reply = 0x02,
			/// <summary>Deletes a comment.</summary>
			Delete = 0x03,
			/// <summary>Deletes all the comments from the document.</summary>
			DeleteAll = 0x04,
			/// <summary>Moves to the previous comment.</summary>
			MovePrevious = 0x05,
			/// <summary>Moves to the next comment.</summary>
			MoveNext = 0x06
		}
	}
}
