using C1.Win.Interop;
namespace C1.Win.BeldaTor.Util
{
	/// <summary>
	/// Describes an arc in a figure.
	/// </summary>
	public struct ArcSegment 
	{
		#region Fields

		/// <summary>
		/// Size kind of the arc.
		/// </summary>
		public ArcSize ArcSize;
		/// <summary>
		/// Ending at point.
		/// </summary>
		public Point Point;
		/// <summary>
		/// In degrees.
		/// </summary>
		public float RotationAngle;
		/// <summary>
		/// Size of the arc.
		/// </summary>
		public Size Size;
		/// <summary>
		/// Sweep direction of the arc.
		/// </summary>
		public SweepDirection SweepDirection;
		#endregion
	}
}
