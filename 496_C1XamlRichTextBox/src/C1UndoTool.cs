/*
 * Undoes one editing action through the rich text box's document history and keeps the button's
 * enabled state in step with that history. Update subscribes to HistoryChanged on the box's
 * current history object and unsubscribes when that object changes or the box is gone. Each
 * history change calls Update again, which recomputes IsEnabled.
 */
using C1.Xaml.RichTextBox.Documents;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents the C1ApplicationBar tool undoes one editing action performed on the document.
    /// </summary>
    public class C1UndoTool : C1ButtonTool, IUpdateableTool
    {
        /// <summary>
        /// The history object currently subscribed to, kept so the handler is removed from the same
        /// object it was added to.
        /// </summary>
        private DocumentHistory _documentHistory;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1UndoTool" /> class.
        /// </summary>
        public C1UndoTool()
        {
            TrimRuns = false;
        }

        /// <remarks/>
        public void Update()
        {
            if (RichTextBox == null)
            {
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                    _documentHistory = null;
                }
                return;
            }

            // A reference comparison spots a new history object. The old handler is detached
            // first, so changes to a history the box no longer uses stop calling Update.
            if (RichTextBox.DocumentHistory != _documentHistory)
            {
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }

                _documentHistory = RichTextBox.DocumentHistory;
                _documentHistory.HistoryChanged += OnHistoryChanged;
            }
            // The button is enabled only when an undo step exists and the box is enabled and not
            // read-only.
            IsEnabled = RichTextBox.DocumentHistory.CanUndo && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
        }

        private void OnHistoryChanged(object sender, EventArgs e)
        {
            Update();
        }

        /// <remarks/>
        protected override void Do(C1TextRange range)
        {
            RichTextBox.DocumentHistory.Undo();
        }
    }
}
