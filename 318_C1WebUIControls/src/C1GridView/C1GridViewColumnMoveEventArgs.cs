using System.ComponentModel;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.ColumnMoving"/> event.
	/// </summary>
	public class C1GridViewColumnMoveEventArgs : CancelEventArgs
	{
		C1BaseField			_column;
		/// <summary>
		/// Starts at -1 until set by the constructor.
		/// </summary>
		int					_destIndex = -1;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewColumnMoveEventArgs"/>.
		/// </summary>
		/// <param name="column">Reference to the column being moved.</param>
		/// <param name="destIndex">Destination index.</param>
		public C1GridViewColumnMoveEventArgs(C1BaseField column, int destIndex)
			:base(false)
		{
			_column = column;
			_destIndex = destIndex;
		}

		/// <summary>
		/// Reference to the column being moved.
		/// </summary>
		public C1BaseField Column				{ get { return _column; } }
		/// <summary>
		/// Destination index.
		/// </summary>
		public int DestIndex					{ get { return _destIndex; } }
	}
}
