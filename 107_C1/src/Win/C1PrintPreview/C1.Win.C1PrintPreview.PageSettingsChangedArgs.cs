using System;
using System.Drawing.Printing;

namespace C1.Win.C1PrintPreview {
	/// <summary>
    /// Provides data for the <see cref="C1.Win.C1PrintPreview.C1PrintPreviewControl.PageSettingsChanged"/> event.
	/// </summary>
	public class PageSettingsChangedArgs : EventArgs {
		/// <summary>
		/// Gets the <see cref="System.Drawing.Printing.PageSettings"/> of the page 
		/// that designates the printer and paper requirements for printing a certain page.
		/// </summary>
		public PageSettings PageSettings;

		/// <summary>
		/// Gets or sets the value that indicates whether the 
		/// <see cref="C1.Win.C1PrintPreview.C1PrintPreviewControl.PageSettingsChanged"/> event 
		/// was handled. When an event is handled and this property is set to false, 
		/// the control itself applies the specified <see cref="System.Drawing.Printing.PageSettings"/>;
		/// otherwise the custom code in response to the event takes the entire responsibility for 
		/// the <see cref="System.Drawing.Printing.PageSettings"/> applying.
		/// </summary>
		public bool Handled = false;
	}
}
