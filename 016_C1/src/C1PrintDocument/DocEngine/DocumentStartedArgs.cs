/*
 * Declares the document-started handler and its arguments, which name the document and say which
 * operation began it, defaulting to no name and None.
 */
using System;
using System.ComponentModel;

namespace C1.C1PrintDocument.DocEngine
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public delegate void DocumentStartedHandler(object sender, DocumentStartedArgs e);

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public enum DocumentStartedOpEnum
	{
		None = 0,		// none specified
		Clear,			// document is cleared
		Render,			// drawels added
		Load,			// document loaded from file
		Refresh,		// refreshed
		Other
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class DocumentStartedArgs : EventArgs
	{
		/// <summary>
		/// Null until whoever raises the event sets it.
		/// </summary>
		public string DocumentName = null;
		public DocumentStartedOpEnum DocumentStartedOp = DocumentStartedOpEnum.None;
	}
}
