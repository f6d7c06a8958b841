using System;
using System.Collections.Generic;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents undo/redo support for the document content.
    /// </summary>
    public class DocumentHistory
    {
        /// <summary>
        /// One recorded change. Position is the change's start as an offset from the document's
        /// ContentStart, so it can be resolved again whatever elements exist at replay time.
        /// </summary>
        class Action
        {
            public int Position;
            public Action<C1TextPointer> Undo, Redo;
        }

        /// <summary>
        /// Selections are stored as two offsets from ContentStart, [start, end].
        /// </summary>
        class ActionGroup
        {
            public int[] SelectionBefore;
            public int[] SelectionAfter;
            public Stack<Action> Actions;
        }

        /// <summary>
        /// Indicates whether changes to the document need to be tracked by this DocumentHistory instance.
        /// </summary>
        public bool Ignore {get;set;}
                
        private Stack<ActionGroup> _undos = new Stack<ActionGroup>();
        private Stack<ActionGroup> _redos = new Stack<ActionGroup>();
        private BeldaTor _document;
        private bool _ignoreChanges;
        private int _grouping;
        private bool _groupCreated;
        private Func<C1TextRange> _getSelection;
        private Action<C1TextRange> _setSelection;

        internal DocumentHistory(BeldaTor document, Func<C1TextRange> getSelection, Action<C1TextRange> setSelection)
        {
            _document = document;
            _document.TextChanging += TextChanging;
            _getSelection = getSelection;
            _setSelection = setSelection;
        }

        internal void Dispose()
        {
            _document.TextChanging -= TextChanging;
        }

        /// <summary>
        /// Undoes the last action.
        /// </summary>
        /// <remarks>
        /// If the last action consisted of multiple action (such as a Paste), 
        /// they all will be undone at once.
        /// </remarks>
        public void Undo()
        {
            // _document.RichTextBox must be set, or this throws before anything is replayed.
            _document.RichTextBox.BeginTextChanged();
            // Undo moves the group to the redo stack and restores the selection from before the
            // group.
            Do(_undos, _redos, (a, p) => a.Undo(p), g => g.SelectionBefore);
            _document.RichTextBox.EndTextChanged();
        }

        /// <summary>
        /// Redoes the last undo
        /// </summary>
        /// <remarks>
        /// If the last action consisted of multiple action (such as a Paste), 
        /// they all will be redone at once.
        /// </remarks>
        public void Redo()
        {
            _document.RichTextBox.BeginTextChanged();
            Do(_redos, _undos, (a, p) => a.Redo(p), g => g.SelectionAfter);
            _document.RichTextBox.EndTextChanged();
        }

        /// <summary>
        /// Starts a group that will be undone/redone at once.
        /// </summary>
        public void BeginGroup()
        {
            // Groups nest; only the outermost BeginGroup clears _groupCreated, so the next change
            // opens one new group for the whole nest.
            _grouping++;
            if (_grouping == 1)
            {
                _groupCreated = false;
            }
        }

        /// <summary>
        /// Stops a group that will be undone/redone at once.
        /// </summary>
        public void EndGroup()
        {
            _grouping--;
            // Only the outermost EndGroup touches the stack: a top group with no actions is
            // dropped, otherwise its SelectionAfter is taken from the current selection.
            // HistoryChanged is raised on every EndGroup, nested or not.
            if (_grouping == 0 && _undos.Count > 0)
            {
                if (_undos.Peek().Actions.Count == 0)
                {
                    _undos.Pop();
                }
                else
                {
                    var sel = _getSelection();
                    _undos.Peek().SelectionAfter = new[]
						{
							_document.ContentStart.GetOffsetToPosition(sel.Start), 
							_document.ContentStart.GetOffsetToPosition(sel.End)
						};
                }
            }
            OnHistoryChanged();
        }

        /// <summary>
        /// Clears all the history.
        /// </summary>
        /// <remarks>
        /// This method can be used to reset changes in the editor
        /// content, so that the IsDirty flags stays false.
        /// </remarks>
        public void Clear()
        {
            _undos.Clear();
            _redos.Clear();
            OnHistoryChanged();
        }

        /// <summary>
        /// Gets value stating that there is history to undo.
        /// </summary>
        public bool CanUndo
        {
            get { return _undos.Count > 0; }
        }

        /// <summary>
        /// Gets value stating that there is history to redo.
        /// </summary>
        public bool CanRedo
        {
            get { return _redos.Count > 0; }
        }

        /// <summary>
        /// Occurs when the undo/redo state changes.
        /// </summary>
        public event EventHandler HistoryChanged;
        private void OnHistoryChanged()
        {
            if (HistoryChanged != null)
            {
                HistoryChanged(this, EventArgs.Empty);
            }
        }

        private void TextChanging(object sender, C1TextChangedEventArgs e)
        {
            // _ignoreChanges is set while Do replays actions, so undo and redo do not record
            // themselves.
            if (_ignoreChanges || Ignore)
            {
                return;
            }

            var a = new Action {
				Position = _document.ContentStart.GetOffsetToPosition(e.Range.Start),
				Redo = e.Redo, 
				Undo = e.Undo
			};
            // Outside a group every change becomes its own undo step; inside one, only the first
            // change pushes a group.
            if(_grouping == 0 || !_groupCreated)
            {
                _groupCreated = true;
                var sel = _getSelection();
                _undos.Push(new ActionGroup {
					Actions = new Stack<Action>(), 
					SelectionBefore = new[]
						{
							_document.ContentStart.GetOffsetToPosition(sel.Start),
							_document.ContentStart.GetOffsetToPosition(sel.End)
						}
				});
            }
            _undos.Peek().Actions.Push(a);
            // Any new edit makes the redo history unreachable.
            _redos.Clear();

            // The selection after the edit is only known once the change is applied, so it is read
            // in the one-shot TextChanged callback. Inside a group, HistoryChanged waits for
            // EndGroup.
            e.OnChanged(() => 
            {
                var sel = _getSelection();
                _undos.Peek().SelectionAfter = new[]
                    {
						_document.ContentStart.GetOffsetToPosition(sel.Start),
						_document.ContentStart.GetOffsetToPosition(sel.End)
					};
                
                if (_grouping == 0)
                {
                    OnHistoryChanged();
                }
            });
        }

        /// <summary>
        /// Replays one group in reverse order of recording and moves it to the other stack. Pushing
        /// the popped actions onto docActions reverses them again: recorded A, B, C are undone as
        /// C, B, A, and redone as A, B, C.
        /// </summary>
        private void Do(Stack<ActionGroup> @from, Stack<ActionGroup> to, Action<Action, C1TextPointer> act, Func<ActionGroup, int[]> getSelection)
        {
            if (@from.Count == 0)
            {
                return;
            }
            _ignoreChanges = true;
            var ag = @from.Pop();
            var docActions = new Stack<Action>();
            
            while (ag.Actions.Count > 0)
            {
                var ac = ag.Actions.Pop();
                // The stored offset is turned back into a pointer here, so the delegate acts on
                // the element at that position now.
                act(ac, _document.ContentStart.GetPositionAtOffset(ac.Position));
                docActions.Push(ac);
            }

            // The selection is restored after all actions so its offsets refer to the final
            // document.
            _setSelection(new C1TextRange(_document.ContentStart.GetPositionAtOffset(getSelection(ag)[0]),
                _document.ContentStart.GetPositionAtOffset(getSelection(ag)[1])));
            ag.Actions = docActions;
            to.Push(ag);
            _ignoreChanges = false;
            OnHistoryChanged();
        }
    }

    /// <summary>
    /// Represents a process that groups undoable actions.
    /// </summary>
    public sealed class DocumentHistoryGroup : IDisposable
    {
        private DocumentHistory _history;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentHistoryGroup"/> class for the specified DocumentHistory.
        /// </summary>
        /// <param name="history">The document history to group actions for.</param>
        public DocumentHistoryGroup(DocumentHistory history)
        {
            // Use in a using block so EndGroup runs even if the grouped edits throw.
            _history = history;
            _history.BeginGroup();
        }

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting the group.
        /// </summary>
        public void Dispose()
        {
            _history.EndGroup();
        }
    }
}
