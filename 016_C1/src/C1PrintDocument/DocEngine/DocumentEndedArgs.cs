/*
 * Declares the handler signature for the document-ended notification, whose argument type adds
 * nothing to EventArgs.
 */
using System;
using System.ComponentModel;

namespace C1.C1PrintDocument.DocEngine
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public delegate void DocumentEndedHandler(object sender, DocumentEndedArgs e);

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class DocumentEndedArgs : EventArgs
	{
	}
}
