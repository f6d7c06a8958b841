using C1.Xaml.RichTextBox.Documents;
using System;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents the class that provides methods for implementation <see cref="C1UndoMenuTool"/>.
    /// </summary>
    internal class C1UndoAction
    {
        internal C1RichTextBox _rtb;
        // C1UndoMenuTool applies each result to its enabled state, also when the history changes.
        internal Action<bool> Changed;
        private DocumentHistory _documentHistory;

        /// <summary>
        /// Determines whether the tool is enabled based on the text range.
        /// </summary>
        /// <returns>True if the tool is enabled; otherwise, false.</returns>
        internal bool Update()
        {
            // With no editor, drop the history subscription so the handler no longer fires, and
            // report the tool as disabled.
            if (_rtb == null)
            {
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }
                return false;
            }
            // The editor may replace its DocumentHistory. The handler moves to the new instance
            // and leaves the old one, so events from a stale history never reach this action and
            // it is never subscribed twice.
            if (_rtb.DocumentHistory != _documentHistory)
            {
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }
                _documentHistory = _rtb.DocumentHistory;
                _documentHistory.HistoryChanged += new EventHandler(OnHistoryChanged);
            }
            return IsEnable();
        }

        private void OnHistoryChanged(object sender, EventArgs e)
        {
            // Each history change re-evaluates enablement and re-checks the subscription, and hands
            // the result to the tool.
            bool enabled = Update();
            if (Changed != null)
                Changed(enabled);
        }

        /// <summary>
        /// Determines whether the tool is enabled.
        /// </summary>
        /// <returns>True if the tool is enabled; otherwise, false.</returns>
        internal bool IsEnable()
        {
            // Enabled only when there is something to undo and the editor accepts edits.
            return _rtb.DocumentHistory.CanUndo && _rtb.IsEnabled && !_rtb.IsReadOnly;
        }

        /// <summary>
        /// Perform the undo.
        /// </summary>
        internal void Do()
        {
            _rtb.DocumentHistory.Undo();
        }
    }
}
