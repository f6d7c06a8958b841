/*
 * Brackets a DocumentHistory group as a disposable scope, calling BeginGroup on construction and
 * EndGroup on Dispose.
 */
using System;

namespace C1.WPF.RichTextBox.Documents
{
    public sealed class DocumentHistoryGroup : IDisposable
    {
        DocumentHistory _history;

        public DocumentHistoryGroup(DocumentHistory history)
        {
            _history = history;
            _history.BeginGroup();
        }

        public void Dispose()
        {
            _history.EndGroup();
        }
    }
}
