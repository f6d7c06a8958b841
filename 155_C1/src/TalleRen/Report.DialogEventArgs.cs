using System;
using System.Windows.Forms;

namespace C1.TalleRen
{
	/// <summary>
	/// The <see cref="C1.TalleRen.TalleRen.ParameterDialogShowing"/>' event's event arguments.
	/// </summary>
	public class DialogEventArgs : EventArgs
	{
		/// <summary>
		/// The dialog that is the target of the event.
		/// </summary>
		public readonly Form Dialog;
		
		/// <summary>
		/// Determines whether the dialog will be shown.
		/// </summary>
		public bool ShowDialog;

		/// <summary>
		/// Dialog's parameters (changeable).
		/// </summary>
		public readonly ReportParameterCollection Parameters;

		/// <summary>
		/// Initializes a new instance of the <see cref="DialogEventArgs"/>.
		/// </summary>
		/// <param name="dialog"></param>
		internal DialogEventArgs(ReportParameterDialog dialog)
		{
			Dialog = dialog;
			Parameters = dialog.Parameters;
			ShowDialog = true;
		}

	}
}
