namespace C1.Win.BrateTra
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Resources;

	/// <summary>
	/// Provides information about the coordinates and parts of the control
	/// at a given location within the control.
	/// </summary>
	/// <remarks>
	/// Use the <b>HitTest</b> property to return a <b>HitTestInfo</b> object for a grid.
	/// </remarks>
	public struct HitTestInfo
	{
		/// <summary>
		/// The row the user clicked on (-1 if none). 
		/// </summary>
		public readonly int Row;

        /// <summary>
        /// The column the user clicked on (-1 if none). 
        /// </summary>
		public readonly int Column;

		/// <summary>
		/// Mouse position that generated hit test.
		/// </summary>
		public readonly Point Point;

        /// <summary>
        /// The horizontal position of the test.
        /// </summary>
		public int X { get { return Point.X; } }
        /// <summary>
		/// The vertical position of the test.
        /// </summary>
		public int Y { get { return Point.Y; } }

		/// <summary>
		/// What was hit.
		/// </summary>
		public readonly HitTestTypeEnum Type;
		
		internal HitTestInfo(int x, int y, int r, int c, HitTestTypeEnum type)
		{
			// Any negative index is normalized to -1, so callers only need to test for -1 to mean
			// "no row".
			Row = r<0?-1:r;
			Column = c<0?-1:c;
			Point = new Point(x, y);
			Type = type;
		}
    }
}
