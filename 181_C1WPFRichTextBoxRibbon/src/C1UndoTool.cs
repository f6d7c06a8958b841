using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents a ribbon tool that undo the last operation.
    /// </summary>
    public class C1UndoTool : RichTextBoxButtonTool, IUpdateableTool
    {
        private DocumentHistory _documentHistory;

        /// <summary>
		///  Initializes a new instance of the <see cref="C1UndoTool"/> class.
        /// </summary>
        public C1UndoTool()
        {
            DefaultStyleKey = typeof(C1UndoTool);
            UpdateLabel();
            // Undo must not trim runs first, or the trim itself could add history before the undo
            // runs.
            TrimRuns = false;
        }

        /// <summary>
        /// Updates <see cref="C1UndoTool.Label" /> and
        /// <see cref="C1UndoTool.Description" /> of this <see cref="C1UndoTool" />.
        /// </summary>
        public override void UpdateLabel()
        {
            Label = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Tools_Undo;
            Description = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Tools_Undo;
        }

        /// <summary>
        /// Moves the HistoryChanged subscription when the editor or its history is replaced, and
        /// enables the tool only when there is something to undo. With no editor it unsubscribes
        /// but keeps the old reference.
        /// </summary>
        public void Update()
        {
            if (RichTextBox == null)
            {
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }
                return;
            }
            if (RichTextBox.DocumentHistory != _documentHistory)
            {
                if (_documentHistory != null)
                {
                    _documentHistory.HistoryChanged -= OnHistoryChanged;
                }
                _documentHistory = RichTextBox.DocumentHistory;
                _documentHistory.HistoryChanged += OnHistoryChanged;
            }

            IsEnabled = _documentHistory.CanUndo;
        }

        protected override void Do(C1TextRange range)
        {
            // The range is ignored; undo always acts on the editor's whole history.
            RichTextBox.DocumentHistory.Undo();
        }

        private void OnHistoryChanged(object sender, EventArgs e)
        {
            Update();
        }
    }
}
