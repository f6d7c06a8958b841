/*
 * Undo button that runs DocumentHistory.Undo. It stays enabled only while the history can undo and
 * the editor is enabled and writable. It subscribes to HistoryChanged on the editor's current
 * history, so each history change re-runs Update.
 */
using System;
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public class C1UndoTool : C1ButtonTool, IUpdateableTool
    {
        /// <summary>
        /// The history currently subscribed to, replaced when the editor's DocumentHistory object
        /// changes.
        /// </summary>
        private DocumentHistory _documentHistory;

        public C1UndoTool()
        {
            DefaultStyleKey = typeof(C1UndoTool);
            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_Undo);
            TrimRuns = false;
        }
        
        public void Update()
        {
            if (RichTextBox == null)
            {
                // When the editor is removed this detaches from the last history, if any.
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }
                return;
            }

            // Reference comparison: a new history object moves the subscription, unsubscribing the
            // old one first so it stops calling back.
            if (RichTextBox.DocumentHistory != _documentHistory)
            {
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }

                _documentHistory = RichTextBox.DocumentHistory;
                _documentHistory.HistoryChanged += OnHistoryChanged;
            }

            IsEnabled = RichTextBox.DocumentHistory.CanUndo && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        private void OnHistoryChanged(object sender, EventArgs e)
        {
            Update();
        }

        protected override void Do(C1TextRange range)
        {
            RichTextBox.DocumentHistory.Undo();
        }
    }
}
