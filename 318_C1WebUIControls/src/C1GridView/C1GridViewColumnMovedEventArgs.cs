using System;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.ColumnMoved"/> event.
	/// </summary>
	public class C1GridViewColumnMovedEventArgs : EventArgs
	{
		C1BaseField			_column;
		/// <summary>
		/// Index the column was moved to, as passed by the grid.
		/// </summary>
		int					_destIndex;
		
		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewColumnMovedEventArgs"/>.
		/// </summary>
		/// <param name="column">Reference to the <see cref="C1BaseField"/> object that has just been moved.</param>
		/// <param name="destIndex">Destination index.</param>
		public C1GridViewColumnMovedEventArgs(C1BaseField column, int destIndex)
		{
			_column = column;
			_destIndex = destIndex;
		}

		/// <summary>
		/// Reference to the <see cref="C1BaseField"/> object that has just been moved.
		/// </summary>
		public C1BaseField Column				{ get { return _column; } }
		/// <summary>
		/// Destination index.
		/// </summary>
		public int DestIndex					{ get { return _destIndex; } }
	}
}
