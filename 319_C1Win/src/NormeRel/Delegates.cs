using System;

using C1.Win.Xhtml;

namespace C1.Win.NormeRel
{
	// Represents the method that handles the NormeRel.BeforeModeChange event.
	public delegate void BeforeModeChangeEventHandler(object sender, BeforeModeChangeEventArgs e);

	// Delegate definition for the DocumentChange event.
	internal delegate void DocumentChangedEventHandler(object sender, DocumentChangedEventArgs e);
}
