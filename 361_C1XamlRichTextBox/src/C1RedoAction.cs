/*
 * Tracks whether redo is possible for an editor and runs redo on its document history. It keeps a
 * subscription to that history's HistoryChanged and moves it when the editor's history object
 * changes.
 */
using C1.Xaml.RichTextBox.Documents;
using System;

namespace C1.Xaml.RichTextBox
{
    internal class C1RedoAction
    {
        internal C1RichTextBox _rtb;

        // C1RedoTool applies each result to its enabled state, also when the history changes.
        internal Action<bool> Changed;

        private DocumentHistory _documentHistory;

        /// <summary>
        /// Reports false and drops the history subscription when no editor is set; otherwise it
        /// moves the subscription to the editor's current history if it changed.
        /// </summary>
        internal bool Update()
        {
            if (_rtb == null)
            {
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }
                return false;
            }

            if (_rtb.DocumentHistory != _documentHistory)
            {
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }
                _documentHistory = _rtb.DocumentHistory;
                _documentHistory.HistoryChanged += OnHistoryChanged;
            }
            return IsEnable();
        }

        private void OnHistoryChanged(object sender, EventArgs e)
        {
            // Update runs again first, so a swapped history is rebound before the new state is
            // reported.
            bool enabled = Update();
            if (Changed != null)
                Changed(enabled);
        }

        internal bool IsEnable()
        {
            // All three must hold: something to redo, an enabled editor, and an editor that is not
            // read-only.
            return _rtb.DocumentHistory.CanRedo && _rtb.IsEnabled && !_rtb.IsReadOnly;
        }

        internal void Do()
        {
            _rtb.DocumentHistory.Redo();
        }
    }
}
