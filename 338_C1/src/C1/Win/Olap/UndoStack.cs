// Written from its callers (no part holds it): the undo history that 338's ViewDefinitionToolbarBinding (the page's
// undo/redo buttons, and 149's OlapPageUndoStack over it) derives from: Undo, Redo, CanUndo, CanRedo, SaveState,
// Refresh and the value it keeps, GetValue/SetValue.
using System.Collections.Generic;

namespace C1.Win.Olap
{
	/// <summary>
	/// An undo/redo history of one value: SaveState keeps the value before it changes; Undo and Redo put a kept value
	/// back through SetValue, keeping the value they replace for the other direction.
	/// </summary>
	internal abstract class UndoStack
	{
		private readonly Stack<object> _undo = new Stack<object>();
		private readonly Stack<object> _redo = new Stack<object>();
		private bool _restoring;

		/// <summary>Gets the value as it stands (before a change: the value to keep).</summary>
		public abstract object GetValue();

		/// <summary>Puts a kept value back.</summary>
		public abstract void SetValue(object value);

		/// <summary>
		/// Keeps the current value as the step to undo; a new step drops what could be redone. Changes made by Undo
		/// and Redo themselves are not kept again.
		/// </summary>
		public void SaveState()
		{
			if (_restoring)
				return;
			_undo.Push(GetValue());
			_redo.Clear();
		}

		public bool CanUndo()
		{
			return _undo.Count > 0;
		}

		public bool CanRedo()
		{
			return _redo.Count > 0;
		}

		public void Undo()
		{
			if (CanUndo())
				Restore(_undo.Pop(), _redo);
		}

		public void Redo()
		{
			if (CanRedo())
				Restore(_redo.Pop(), _undo);
		}

		private void Restore(object value, Stack<object> other)
		{
			other.Push(GetValue());
			_restoring = true;
			try
			{
				SetValue(value);
			}
			finally
			{
				_restoring = false;
			}
		}

		/// <summary>Starts the history again (a new data source, a loaded page): nothing to undo or redo.</summary>
		public virtual void Refresh()
		{
			_undo.Clear();
			_redo.Clear();
		}
	}
}
