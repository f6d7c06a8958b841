using System;
using C1.Win.C1TrueDBGrid;

namespace Grid.Editing
{
	/// <summary>
	/// Event data that carries the column the event refers to.
	/// </summary>
	internal class ColumnEventArgs : EventArgs
	{
		/// <summary>
		/// The active column during the event.
		/// </summary>
		private C1DataColumn mCol;

		/// <summary>
		/// ColumnEventArgs constructor.
		/// </summary>
		internal ColumnEventArgs(C1DataColumn column)
		{
			this.mCol = column;
		}
	}
}
