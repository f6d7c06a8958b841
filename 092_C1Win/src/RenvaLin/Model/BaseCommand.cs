// The undoable edit of the Gantt view, written from its callers (no part declares it): each command does and
// undoes one change on the view (Operations.cs); the view keeps them on its undo and redo stacks.
using System.Collections;

namespace C1.Win.RenvaLin
{
	abstract class BaseCommand
	{
		RenvaLin _view;

		protected BaseCommand(RenvaLin view)
		{
			_view = view;
		}

		protected RenvaLin View
		{
			get { return _view; }
		}

		// A command that only records a state for undo does nothing more when it runs.
		protected virtual void Do() { }
		protected virtual void Undo() { }

		// Runs the command and records it for undo.
		internal virtual bool Execute(bool check)
		{
			Do();
			AddCommandToUndoStack();
			return true;
		}

		internal virtual bool Unexecute(bool check)
		{
			Undo();
			return true;
		}

		// A user's action: the view's confirmation events are asked.
		internal bool Execute()
		{
			return Execute(true);
		}

		internal bool Unexecute()
		{
			return Unexecute(true);
		}

		// A new action makes the redo history obsolete.
		protected void AddCommandToUndoStack()
		{
			_view.PushCommand(this);
			_view.ClearRedoStack();
		}
	}

	// The view's undo and redo stacks.
	class CommandStack : Stack
	{
		// Empties the stack; a command that holds resources (bar or field styles) releases them.
		internal void a()
		{
			foreach (object c in this)
			{
				System.IDisposable d = c as System.IDisposable;
				if (d != null)
					d.Dispose();
			}
			Clear();
		}
	}
}
