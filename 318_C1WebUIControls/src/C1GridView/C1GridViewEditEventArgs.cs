using System;
using System.Web;
using System.ComponentModel;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.RowEditing"/> event.
	/// </summary>
	public class C1GridViewEditEventArgs : CancelEventArgs
	{
		int _newEditIndex;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewEditEventArgs"/>.
		/// </summary>
		/// <param name="newEditIndex">Index of the row to be edited.</param>
		public C1GridViewEditEventArgs(int newEditIndex) : base(false)
		{
			_newEditIndex = newEditIndex;
		}

		/// <summary>
		/// Index of the row to be edited.
		/// </summary>
		public int NewEditIndex
		{
			get { return _newEditIndex; }
			// A handler can point editing at a different row.
			set { _newEditIndex = value; }
		}
	}
}
