using System;
using System.Windows.Forms;

namespace C1.Win.C1PrintPreview {
	/// <summary>
	/// Provides data for the PreviewToolBarButtonClick event.
	/// </summary>
	public class PreviewToolBarButtonClickEventArgs : ToolBarButtonClickEventArgs {
		/// <summary>
		/// Gets the pre-defined button action corresponding to the clicked toolbar button.
		/// </summary>
		public ToolBarButtonActionEnum Action = ToolBarButtonActionEnum.Custom;
		/// <summary>
		/// Starts false; a handler sets it to true to mark the click as handled by custom code.
		/// Action keeps its default Custom unless it is assigned after construction.
		/// </summary>
		public bool Handled = false;

		/// <param name="e">The source <see cref="System.Windows.Forms.ToolBarButtonClickEventArgs" /> object.</param>
		///<summary>Initializes a new instance of the C1.Win.C1PrintPreview.PreviewToolBarButtonClickEventArgs class.</summary>
		public PreviewToolBarButtonClickEventArgs(ToolBarButtonClickEventArgs e) : base(e.Button) {
		}

	}
}
