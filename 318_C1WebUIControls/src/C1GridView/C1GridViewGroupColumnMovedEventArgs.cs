namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.GroupColumnMoved"/> event.
	/// </summary>
	public class C1GridViewGroupColumnMovedEventArgs : C1GridViewColumnMovedEventArgs
	{
		GroupMove _groupMove;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewGroupColumnMovedEventArgs"/>
		/// </summary>
		/// <param name="column">Reference to the group column that has just been moved.</param>
		/// <param name="destIndex">Destination index.</param>
		/// <param name="pos">Movement type.</param>
		public C1GridViewGroupColumnMovedEventArgs(C1Field column, int destIndex, GroupMove pos) 
			:base(column, destIndex)
		{
			_groupMove = pos;
		}

		/// <summary>
		/// Movement type.
		/// </summary>
		public GroupMove GroupMove				{ get { return _groupMove; } }
	}
}
