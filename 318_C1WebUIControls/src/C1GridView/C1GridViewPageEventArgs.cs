using System;
using System.ComponentModel;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.PageIndexChanging"/> event.
	/// </summary>
	public class C1GridViewPageEventArgs : CancelEventArgs
	{
		int _newPageIndex;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewPageEventArgs"/>.
		/// </summary>
		/// <param name="newPageIndex">Index of the new page.</param>
		public C1GridViewPageEventArgs(int newPageIndex):base(false)
		{
			_newPageIndex = newPageIndex;
		}

		/// <summary>
		/// Index of the new page.
		/// </summary>
		public int NewPageIndex				
		{ 
			get { return _newPageIndex; }
			// A handler can redirect to a different page.
			set { _newPageIndex = value; }
		}
	}
}
