using System;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.RowCreated"/>, <see cref="C1GridView.RowDataBound"/> events.
	/// </summary>
	public sealed class C1GridViewRowEventArgs : EventArgs {

		C1GridViewRow _row;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewRowEventArgs"/>.
		/// </summary>
		/// <param name="row">The row created or being bound.</param>
		public C1GridViewRowEventArgs(C1GridViewRow row)
		{
			_row = row;
		}

		/// <summary>
		/// Reference to the <see cref="C1GridViewRow"/> object created or being bound.
		/// </summary>
		public C1GridViewRow Row { get { return _row; } }
	}
}
