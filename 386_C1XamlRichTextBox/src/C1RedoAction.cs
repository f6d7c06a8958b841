/*
 * Reports whether redo is possible for a rich text box and performs it. It keeps one subscription
 * to the box's current document history, so each history change sends the new enabled state
 * through Changed.
 */
using C1.Xaml.RichTextBox.Documents;
using System;

namespace C1.Xaml.RichTextBox
{
	internal class C1RedoAction
	{
		internal C1RichTextBox _rtb;
		// C1RedoMenuTool applies each result to its enabled state, also when the history changes.
		internal Action<bool> Changed;
		DocumentHistory _documentHistory;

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
			// When the box has switched to another history, the subscription moves with it, so
			// events from the old history stop arriving.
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
		void OnHistoryChanged(object sender, EventArgs e)
		{
			bool enabled = Update();
			if (Changed != null)
				Changed(enabled);
		}
		internal bool IsEnable()
		{
			return _rtb.DocumentHistory.CanRedo && _rtb.IsEnabled && !_rtb.IsReadOnly;
		}
		internal void Do()
		{
			_rtb.DocumentHistory.Redo();
		}
	}
}
