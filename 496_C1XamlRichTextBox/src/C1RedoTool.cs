/*
 * Redo button. A click calls Redo on the box's document history and ignores the selection. Update
 * keeps the button enabled only while redo is possible, the box is enabled, and the box is not
 * read-only.
 */
using System;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Class for a button that performs a redo operation for <see cref="C1RichTextBox"/>.
    /// </summary>
    public class C1RedoTool : C1ButtonTool, IUpdateableTool
    {

        #region public

        public C1RedoTool()
        {
            // Redo does not use the selection, so OnClick skips trimming runs and writing the
            // selection back.
            TrimRuns = false;
        }

        #endregion

        #region private

        private DocumentHistory _documentHistory;

        public void Update()
        {
            if (RichTextBox == null)
            {
                // With no box, the old history's handler is removed, but the field and the enabled
                // state are left as they are.
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }
                return;
            }
            // The HistoryChanged handler follows the box's current DocumentHistory and moves off
            // the previous instance when it changes. This lets every CanRedo change re-run Update.
            if (RichTextBox.DocumentHistory != _documentHistory)
            {
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }
                _documentHistory = RichTextBox.DocumentHistory;
                _documentHistory.HistoryChanged += OnHistoryChanged;
            }
            this.IsEnabled = RichTextBox.DocumentHistory.CanRedo && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        private void OnHistoryChanged(object sender, EventArgs e)
        {
            this.Update();
        }

        protected override void Do(C1TextRange range)
        {
            this.RichTextBox.DocumentHistory.Redo();
        }
        #endregion
    }
}
