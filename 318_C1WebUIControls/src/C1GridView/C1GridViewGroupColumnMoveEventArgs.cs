namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.GroupColumnMoving"/> event.
	/// </summary>
	public class C1GridViewGroupColumnMoveEventArgs : C1GridViewColumnMoveEventArgs
	{
		GroupMove _groupMove;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewGroupColumnMoveEventArgs"/>.
		/// </summary>
		/// <param name="column">Reference to the group column being moved.</param>
		/// <param name="destIndex">Destination index.</param>
		/// <param name="pos">Movement type.</param>
		public C1GridViewGroupColumnMoveEventArgs(C1Field column, int destIndex, GroupMove pos)
			: base(column, destIndex)
		{
			_groupMove = pos;
		}

		/// <summary>
		/// Movement type.
		/// </summary>
		public GroupMove GroupMove				{ get { return _groupMove; } }
	}
}
