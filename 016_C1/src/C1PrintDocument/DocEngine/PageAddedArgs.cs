/*
 * Defines argument types and handler signatures for page added, changed, removed and inserted
 * notifications. The changed and inserted arguments derive from the added arguments, so they also
 * carry the rendered page and the can-change-later flag. The removed arguments hold only an index
 * and do not derive from EventArgs.
 */
using System;
using System.ComponentModel;

using C1.C1PrintDocument.DocEngine.Render;

namespace C1.C1PrintDocument.DocEngine
{
	#region PageAddedArgs

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class PageAddedArgs : EventArgs
	{
        public Page RenderPage = null;
		public bool PageCanChangeLater = false;
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public delegate void PageAddedHandler(object sender, PageAddedArgs e);

	#endregion

	#region PageChangedArgs

    [EditorBrowsable(EditorBrowsableState.Advanced)]
	public class PageChangedArgs : PageAddedArgs
	{
		public int PageNo = 0;			// the index of the modified page
        public bool SimilarPage = false;
		/// <summary>
		/// Null unless the raiser supplies the drawels; C1Stack is an ArrayList, so a handler can
		/// index it as well as pop it.
		/// </summary>
		public C1.Util.C1Stack ChangedDrawels = null;
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public delegate void PageChangedHandler(object sender, PageChangedArgs e);

	#endregion

	#region PageRemovedArgs

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class PageRemovedArgs
	{
		public int PageNo = 0;			// the index of the deleted page
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public delegate void PageRemovedHandler(object sender, PageRemovedArgs e);
	#endregion

	#region PageInsertedArgs

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class PageInsertedArgs : PageAddedArgs
	{
		public int PageNo = 0;			// the index of the added page
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public delegate void PageInsertedHandler(object sender, PageInsertedArgs e);
	#endregion
}
