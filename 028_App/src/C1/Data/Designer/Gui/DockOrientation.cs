namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Represents possibility to show splitter horizontally or vertically
	/// </summary>
	public class DockOrientation
	{
		/// <summary>
		/// Represents splitter which splits screen vertically
		/// </summary>
		public static readonly DockOrientation Vertical = new DockOrientation( true );
		
		/// <summary>
		/// Represents splitter which splits screen horizontally
		/// </summary>
		public static readonly DockOrientation Horizontal = new DockOrientation( false );

		/// <summary>
		/// Keeps mode of dock orientation
		/// true - vertical, false - horizontal
		/// </summary>
		private bool _isVertical;

		/// <summary>
		/// Private, so Vertical and Horizontal are the only instances and can be compared by
		/// reference.
		/// </summary>
		private DockOrientation( bool isVertical )
		{
			_isVertical = isVertical;
		}
	}
}
