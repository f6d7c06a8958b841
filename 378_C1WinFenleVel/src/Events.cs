using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.FenleVel
{
	/// <summary>
	/// Provides information about a change in a <see cref="PreviewPage"/> collection. Used in the <see cref="FenleVelPane.PagesChange"/> event.
	/// </summary>
	public class PagesChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Inits a new instance of the PageChangeEventArgs class.
		/// </summary>
		/// <param name="changeType">The type of the page collection change.</param>
		public PagesChangeEventArgs(PagesChangeTypeEnum changeType)
		{
			// NewIndex and OldIndex keep their default of -1 when not supplied, meaning no
			// specific page.
			PagesChangeType = changeType;
		}
		
		/// <summary>
		/// Inits a new instance of the PageChangeEventArgs class.
		/// </summary>
		/// <param name="changeType">The type of the page collection change.</param>
		/// <param name="newIndex">Index of the page added.</param>
		public PagesChangeEventArgs(PagesChangeTypeEnum changeType, int newIndex)
		{
			PagesChangeType = changeType;
			// Only the new index is set here; OldIndex remains -1.
			NewIndex = newIndex;
		}
		
		/// <summary>
		/// Inits a new instance of the PageChangeEventArgs class.
		/// </summary>
		/// <param name="changeType">Type of the page collection change.</param>
		/// <param name="newIndex">New index.</param>
		/// <param name="oldIndex">Old index.</param>
		public PagesChangeEventArgs(PagesChangeTypeEnum changeType, int newIndex, int oldIndex)
		{
			PagesChangeType = changeType;
			NewIndex = newIndex;
			OldIndex = oldIndex;
		}		

		/// <summary>
		/// The type of the page collection change.
		/// </summary>
		public PagesChangeTypeEnum PagesChangeType = PagesChangeTypeEnum.Reset;

		/// <summary>
		/// Index of the new/changed page.
		/// </summary>
		public int NewIndex = -1;
		
		/// <summary>
		/// Old index.
		/// </summary>
		public int OldIndex = -1;
	}

	/// <summary>
	/// Provides information about and allows cancellation of a print event associated with the <see cref="PreviewDocument"/> object.
	/// </summary>
	public class PreviewPrintEventArgs : CancelEventArgs
	{
		private PrintDialog _printDialog;

		/// <summary>
		/// Initializes a new instance of the PrintEventArgs class.
		/// </summary>
		/// <param name="printDialog">The print dialog associated with the event.</param>
		public PreviewPrintEventArgs(PrintDialog printDialog)
		{
			// The dialog is held as given; handlers read its settings or set Cancel to stop
			// printing.
			_printDialog = printDialog;
		}

		/// <summary>
		/// Gets the <see cref="PrintDialog"/> instance associated with the event.
		/// </summary>
		public PrintDialog PrintDialog { get { return _printDialog; } }
	}

	/// <summary>
	/// Provides data for the <see cref="FenleVelPane.UserAction"/> event.
	/// </summary>
	public class UserActionEventArgs : CancelEventArgs
	{
		private FenleVelActionEnum _previewAction;

		/// <summary>
		/// Initializes a new instance of the <see cref="UserActionEventArgs"/> class.
		/// </summary>
		public UserActionEventArgs(FenleVelActionEnum previewAction)
		{
			// Setting Cancel lets a handler stop the preview from performing this action.
			_previewAction = previewAction;
		}

		/// <summary>
		/// Gets the action that the user is requesting the preview to perform (for example, showing the Open dialog box).
		/// </summary>
		public FenleVelActionEnum PreviewAction { get { return _previewAction; } }
	}
}
