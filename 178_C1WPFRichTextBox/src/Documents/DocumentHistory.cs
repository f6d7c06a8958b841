/*
 * Records undoable document changes by listening to the document's TextChanging event, and keeps
 * them as groups on an undo stack and a redo stack. Each change becomes an action holding its undo
 * and redo delegates and its start as an offset from the document start, and each group also saves
 * the selection before and after as offsets. BeginGroup and EndGroup nest, so every change between
 * the outermost pair joins one group. Undo and Redo move the top group between the stacks, replay
 * its actions in reverse and restore the saved selection while recording is off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace C1.WPF.RichTextBox.Documents
{
    public class DocumentHistory
    {
        /// <summary>
        /// Both stacks hold whole groups; a group is the unit that one Undo or Redo call replays.
        /// </summary>
        readonly Stack<ActionGroup> _undos = new Stack<ActionGroup>(), _redos = new Stack<ActionGroup>();
        BeldaTor _document;
        /// <summary>
        /// Raised only while Do replays actions, so the replayed changes are not recorded as new
        /// history.
        /// </summary>
        bool _ignoreChanges;
        /// <summary>
        /// Nesting depth of BeginGroup calls; only the outermost pair opens and closes a group.
        /// </summary>
        int _grouping;
        /// <summary>
        /// Tells whether the current outermost group has already pushed its entry, so later changes
        /// in it join that entry.
        /// </summary>
        bool _groupCreated;
        Func<C1TextRange> _getSelection;
        Action<C1TextRange> _setSelection;

        /// <summary>
        /// While true, changes pass through without being recorded.
        /// </summary>
        public bool Ignore { get; set; }

        /// <summary>
        /// Subscribes at once; Dispose is the only place the handler is removed.
        /// </summary>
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
        /// Selection returns to where it was before the group ran, and the replay is wrapped in the
        /// rich text box's begin and end text-changed calls.
        /// </summary>
        public void Undo()
        {
            _document.RichTextBox.BeginTextChanged();
            Do(_undos, _redos, (a, p) => a.Undo(p), g => g.SelectionBefore);
            _document.RichTextBox.EndTextChanged();
        }

        public void Redo()
        {
            _document.RichTextBox.BeginTextChanged();
            Do(_redos, _undos, (a, p) => a.Redo(p), g => g.SelectionAfter);
            _document.RichTextBox.EndTextChanged();
        }

        /// <summary>
        /// Only the outermost call resets the flag. Begin, Begin, change, End, change, End yields
        /// one group with both changes.
        /// </summary>
        public void BeginGroup()
        {
            _grouping++;
            if (_grouping == 1)
            {
                _groupCreated = false;
            }
        }

        /// <summary>
        /// At the outermost end a top group without actions is dropped; otherwise its
        /// after-selection is taken from the current selection. HistoryChanged is raised on every
        /// call, nested ones included.
        /// </summary>
        public void EndGroup()
        {
            Trace.Assert(_grouping > 0);
            _grouping--;
            if (_grouping == 0 && _undos.Count > 0)
            {
                if (_undos.Peek().Actions.Count == 0)
                {
                    _undos.Pop();
                }
                else
                {
                    var selection = _getSelection();
                    _undos.Peek().SelectionAfter = new[] {
                        _document.ContentStart.GetOffsetToPosition(selection.Start),
                        _document.ContentStart.GetOffsetToPosition(selection.End)
                    };
                }
            }
            OnHistoryChanged();
        }

        public void Clear()
        {
            _undos.Clear();
            _redos.Clear();
            OnHistoryChanged();
        }

        public bool CanUndo
        {
            get
            {
                return _undos.Count > 0;
            }
        }

        public bool CanRedo
        {
            get
            {
                return _redos.Count > 0;
            }
        }

        public event EventHandler HistoryChanged;

        void OnHistoryChanged()
        {
            if (HistoryChanged != null)
            {
                HistoryChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Changes are stored by offset rather than pointer, and Do turns the offset back into a
        /// pointer when replaying.
        /// </summary>
        void TextChanging(object sender, C1TextChangedEventArgs e)
        {
            if (_ignoreChanges || Ignore)
            {
                return;
            }

            var action = new Action
            {
                Position = _document.ContentStart.GetOffsetToPosition(e.Range.Start),
                Redo = e.Redo,
                Undo = e.Undo
            };

            // A new group starts for every change made outside a group, and for the first change
            // inside an outermost group.
            if (_grouping == 0 || !_groupCreated)
            {
                _groupCreated = true;
                var selection = _getSelection();
                _undos.Push(new ActionGroup
                {
                    Actions = new Stack<Action>(),
                    SelectionBefore = new[] {
                        _document.ContentStart.GetOffsetToPosition(selection.Start),
                        _document.ContentStart.GetOffsetToPosition(selection.End)
                    }
                });
            }
            _undos.Peek().Actions.Push(action);

            // Any new change discards the redo history.
            _redos.Clear();

            // Runs once the change is applied, so the after-selection reflects it. Inside a group
            // HistoryChanged waits for EndGroup.
            e.OnChanged(() =>
            {
                var selection = _getSelection();
                _undos.Peek().SelectionAfter = new[] {
                        _document.ContentStart.GetOffsetToPosition(selection.Start),
                        _document.ContentStart.GetOffsetToPosition(selection.End)
                    };

                if (_grouping == 0)
                {
                    OnHistoryChanged();
                }
            });
        }

        /// <summary>
        /// Actions pushed A, B, C are undone as C, B, A and pushed onto redoActions in that order,
        /// leaving A on top, so the opposite replay runs A, B, C. An empty source stack does
        /// nothing.
        /// </summary>
        void Do(
            Stack<ActionGroup> from, Stack<ActionGroup> to,
            Action<Action, C1TextPointer> act, Func<ActionGroup, int[]> getSelection)
        {
            if (from.Count == 0)
            {
                return;
            }

            _ignoreChanges = true;
            var group = from.Pop();
            var redoActions = new Stack<Action>();
            while (group.Actions.Count > 0)
            {
                var a = group.Actions.Pop();
                act(a, _document.ContentStart.GetPositionAtOffset(a.Position));
                redoActions.Push(a);
            }

            // Both offsets are read from the group's saved selection, the before one for undo and
            // the after one for redo.
            _setSelection(
                new C1TextRange(_document.ContentStart.GetPositionAtOffset(getSelection(group)[0]),
                _document.ContentStart.GetPositionAtOffset(getSelection(group)[1])));

            group.Actions = redoActions;
            to.Push(group);
            _ignoreChanges = false;

            OnHistoryChanged();
        }

        class Action
        {
            /// <summary>
            /// Offset of the change's start from the document start.
            /// </summary>
            public int Position;
            public Action<C1TextPointer> Undo, Redo;
        }

        class ActionGroup
        {
            /// <summary>
            /// Each holds two offsets from the document start: selection start then selection end.
            /// </summary>
            public int[] SelectionBefore;
            public int[] SelectionAfter;

            public Stack<Action> Actions;
        }
    }
}
