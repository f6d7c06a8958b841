using System.ComponentModel;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.RowCancelingEdit"/> event.
	/// </summary>
	public class C1GridViewCancelEditEventArgs : CancelEventArgs
	{
		int _rowIndex;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewCancelEditEventArgs"/>
		/// </summary>
		/// <param name="rowIndex">Index of the row being canceled editing.</param>
		public C1GridViewCancelEditEventArgs(int rowIndex):base(false)
		{
			_rowIndex = rowIndex;
		}

		/// <summary>
		/// Index of the row being canceled editing.
		/// </summary>
		public int RowIndex	
		{ 
			get { return _rowIndex; }
			// A handler can change the row index.
			set { _rowIndex = value; }
		}
	}
}
