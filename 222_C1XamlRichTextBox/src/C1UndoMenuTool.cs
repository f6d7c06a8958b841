using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Implements a C1UndoMenuTool menu tool.
	/// </summary>
	public class C1UndoMenuTool : C1MenuTool, IUpdateableTool
	{
		private DocumentHistory _documentHistory;
		
		/// <summary>
		/// Initializes a new instance of C1UndoMenuTool class.
		/// </summary>
		public C1UndoMenuTool()
		{
			DefaultStyleKey = typeof(C1UndoMenuTool);
			TrimRuns = false;
		}

		/// <summary>
		/// Updates the C1UndoMenuTool.
		/// </summary>
		public void Update()
		{
			if (RichTextBox == null)
			{
				// With no editor, the handler is unhooked, but the old history reference is kept.
				if (_documentHistory != null)
				{
					_documentHistory.HistoryChanged -= OnHistoryChanged;
				}
				return;
			}

			// When the history object is replaced, the handler moves from the old history to the
			// new one, so only one subscription exists.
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

		/// <summary>
		/// Any history change refreshes the enabled state, so the tool follows undo availability
		/// without waiting for a selection change.
		/// </summary>
		private void OnHistoryChanged(object sender, EventArgs e)
		{
			this.Update();
		}



		/// <summary>
		/// Carries out an action according to the logic of the derived class using the text range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void Do(C1.Xaml.RichTextBox.Documents.C1TextRange range)
		{
			RichTextBox.DocumentHistory.Undo();
		}
	}
}
