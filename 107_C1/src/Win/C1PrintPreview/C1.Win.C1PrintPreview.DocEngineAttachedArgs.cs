using System;
using C1.C1PrintDocument;
using System.ComponentModel;

namespace C1.Win.C1PrintPreview {

    /// <summary>
	/// Provides data for the <see cref="C1.Win.C1PrintPreview.C1PrintPreviewControl.DocEngineAttached"/> event.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class DocEngineAttachedArgs : EventArgs {
		///<summary>Reference to the old <see cref="C1.C1PrintDocument.IC1DocEngine" /> object.</summary>
		public IC1DocEngine OldDocEngine = null;

		///<summary>Reference to a new <see cref="C1.C1PrintDocument.IC1DocEngine" /> object.</summary>
		public IC1DocEngine NewDocEngine = null;
	}
}
