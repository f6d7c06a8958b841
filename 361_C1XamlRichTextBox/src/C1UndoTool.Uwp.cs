using System;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox {
    /// <summary>
    /// Tracks the editor's current DocumentHistory and moves its HistoryChanged subscription to a
    /// new history when one appears.
    /// </summary>
    internal class C1UndoAction {
        /// <summary>
        /// C1UndoTool sets it to its current editor (null when none is set).
        /// </summary>
        internal C1RichTextBox _rtb;
        private DocumentHistory _documentHistory;
        // C1UndoTool applies each result to its enabled state, also when the history changes.
        internal Action<bool> Changed;


        internal bool Update() {
            if (_rtb == null) {
                // When _rtb is null and no history has been taken yet, _documentHistory is also
                // null and there is nothing to unsubscribe.
                if (_documentHistory != null)
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                return false;
            }
            // The editor may swap in a new history object, for example with a new document, so the
            // subscription follows it.
            if (_rtb.DocumentHistory != _documentHistory) {
                if (_documentHistory != null)
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                _documentHistory = _rtb.DocumentHistory;
                _documentHistory.HistoryChanged += OnHistoryChanged;
            }
            return IsEnable();
        }

        private void OnHistoryChanged(object sender, EventArgs e) {
            bool enabled = Update();
            if (Changed != null)
                Changed(enabled);
        }

        internal bool IsEnable() {
            // Undo needs something to undo and an editor that is both enabled and editable.
            return _rtb.DocumentHistory.CanUndo && _rtb.IsEnabled && !_rtb.IsReadOnly;
        }

        internal void Do() {
            _rtb.DocumentHistory.Undo();
        }
    }
}

namespace C1.Xaml.RichTextBox {
    /// <summary>
    /// Represents the tool to that performs the undo operation for the C1RichTextBox.
    /// </summary>
    public class C1UndoTool : C1ButtonTool, IUpdateableTool {
        private C1UndoAction _undoAction;


        /// <summary>
        /// Initializes a new instance of the <see cref="C1UndoTool"/> class.
        /// </summary>
        public C1UndoTool() {
			Icon = new SymbolIcon(Symbol.Undo);
			Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_Undo;
            // Undo acts on the history and not on the text, so the selection is not trimmed before
            // Do runs.
            TrimRuns = false;
            _undoAction = new C1UndoAction { Changed = enabled => IsEnabled = enabled };
        }

        /// <summary>
        /// Updates the tool with data taken from RichTextBox.
        /// </summary>
        public void Update() {
            // The editor is rebound whenever RichTextBox changes, and the result enables the tool.
            if (_undoAction._rtb != RichTextBox)
                _undoAction._rtb = RichTextBox;
            IsEnabled = _undoAction.Update();
        }

        /// <summary>
        /// Does the action: undoes the last change.
        /// </summary>
        /// <param name="range">C1TextRange items.</param>
        protected override void Do(C1TextRange range) {
            if (_undoAction._rtb != RichTextBox)
                _undoAction._rtb = RichTextBox;
            _undoAction.Do();
        }
    }
}
