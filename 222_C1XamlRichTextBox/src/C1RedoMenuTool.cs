using System;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Redo last action defined for <see cref=" C1RichTextBox"/>.
	/// </summary>
	public class C1RedoMenuTool : C1MenuTool, IUpdateableTool
	{
		public C1RedoMenuTool()
		{
			DefaultStyleKey = typeof(C1RedoMenuTool);

			// Strict disabing of regrouping shich is done to rtb.Selection
			// after formatting by RedoMenuTool because Selection setting 
			// breaks Redo history
			TrimRuns = false;
		}

		#region Logic

		/// <summary>
		/// Updates IsEnabled and Visibility properties.
		/// </summary>
		public void Update()
		{
			// _documentHistory is null if Update runs with no editor before any history was
			// attached.
			if (this.RichTextBox == null)
			{
				if (_documentHistory != null)
				{
					_documentHistory.HistoryChanged -= OnHistoryChanged;
				}
				return;
			}

			// Resubscribes only when the history object changes, so the handler is never attached
			// twice to the same history.
			if (RichTextBox.DocumentHistory != _documentHistory)
			{
				if (_documentHistory != null)
				{
					_documentHistory.HistoryChanged -= OnHistoryChanged;
				}

				_documentHistory = RichTextBox.DocumentHistory;
				_documentHistory.HistoryChanged += OnHistoryChanged;
			}

			// Enabled only if redo is possible and the editor is enabled and editable.
			this.IsEnabled = RichTextBox.DocumentHistory.CanRedo && RichTextBox.IsEnabled == true && RichTextBox.IsReadOnly == false;
		}

		private void OnHistoryChanged(object sender, EventArgs e)
		{
			Update();
		}
		
		protected override void Do(C1TextRange range)
		{
			RichTextBox.DocumentHistory.Redo();
		}

		#endregion

		private DocumentHistory _documentHistory;
	}
}
