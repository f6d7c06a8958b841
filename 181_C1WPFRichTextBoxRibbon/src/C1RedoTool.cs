using System;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Redo tool.
    /// </summary>
    public class C1RedoTool : RichTextBoxButtonTool, IUpdateableTool
    {
        /// <summary>
        /// Held so the handler can be detached from the same history object it was attached to,
        /// even after the editor swaps in a new one.
        /// </summary>
        private DocumentHistory _documentHistory;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RedoTool"/> class.
        /// </summary>
        public C1RedoTool()
        {
            DefaultStyleKey = typeof(C1RedoTool);
            TrimRuns = false;
            UpdateLabel();
        }

        /// <summary>
        /// Updates the tool Label and Description.
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_Redo;
            Description = Ribbon.Resources.Resources.Tools_Redo;
        }

        /// <summary>
        /// Updates the tool's subscription to the document history.
        /// </summary>
        public void Update()
        {
            // Stop listening to history changes when there is no RichTextBox.
            if (RichTextBox == null)
            {
                // Detaching here keeps an old history from raising events into a tool that no
                // longer has an editor.
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                    _documentHistory = null;
                }
                return;
            }

            // Redo tool should update when the DocumentHistory object has changed.
            // The editor sets this property when a new document is loaded so that histories wont mix up.
            if (RichTextBox.DocumentHistory != _documentHistory)
            {
                // Unsubscribe before replacing the field, otherwise the previous history would
                // keep calling this tool.
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }

                _documentHistory = RichTextBox.DocumentHistory;
                _documentHistory.HistoryChanged += OnHistoryChanged;
            }

            IsEnabled = _documentHistory.CanRedo;
        }

        /// <summary>
        /// Does the Command.
        /// </summary>
        /// <param name="range"></param>
        protected override void Do(C1TextRange range)
        {
            RichTextBox.DocumentHistory.Redo();
        }

        private void OnHistoryChanged(object sender, EventArgs e)
        {
            // Re-running Update re-checks which history the editor holds, so a swapped history is
            // picked up on the next change.
            Update();
        }
    }
}
