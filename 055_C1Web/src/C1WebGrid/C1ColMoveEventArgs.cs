using System;

namespace C1.Web.C1WebGrid
{
	/// <summary>
    /// Provides data for the <see cref="C1WebGrid.OnColMove"/> event.
	/// </summary>
	public class C1ColMoveEventArgs : System.EventArgs
	{
        /// <summary>
        /// A <see cref="C1Column"/> object representing the column that is to be moved.
        /// </summary>
        public readonly C1.Web.C1WebGrid.C1Column Column;

        /// <summary>
        /// An integer value representing the index of the destination.
        /// </summary>
        public readonly int DestIndex;

        /// <summary>
        /// Creates a new instance of the <see cref="C1ColMoveEventArgs"/> class.
        /// </summary>
        /// <param name="col">A <see cref="C1Column"/> object representing the column that is going to be moved.</param>
        /// <param name="dst">An integer value representing the desintation index.</param>
		public C1ColMoveEventArgs(C1Column col, int dst)
		{
			Column = col;
			DestIndex = dst;
		}
	}
	
    /// <summary>
    /// Provides data for the <see cref="C1WebGrid.OnGroupColMove"/> event.
    /// </summary>
	public class C1GroupColMoveEventArgs : System.EventArgs
	{
        /// <summary>
        /// A <see cref="C1Column"/> object representing the column to be moved.
        /// </summary>
        public readonly C1.Web.C1WebGrid.C1Column Column;

        /// <summary>
        /// An int object reprsenting the index of the destination.
        /// </summary>
        public readonly int DestIndex;

        /// <summary>
        /// A <see cref="GroupMoveEnum"/> value representing the indicator of the move action.
        /// </summary>
        public readonly GroupMoveEnum GroupMove;

        /// <summary>
        /// Creates a new instance of the <see cref="C1GroupColMoveEventArgs"/> class.
        /// </summary>
        /// <param name="col">A <see cref="C1Column"/> object representing the column to be moved.</param>
        /// <param name="dst">An int object representing the destination index.</param>
        /// <param name="pos">A <see cref="GroupMoveEnum"/> value representing the indicator of the move action.</param>
		public C1GroupColMoveEventArgs(C1Column col, int dst, GroupMoveEnum pos)
		{
			Column = col;
			DestIndex = dst;
			GroupMove = pos;
		}
	}
}
