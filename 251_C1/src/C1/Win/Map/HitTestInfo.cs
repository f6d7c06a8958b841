using System.Drawing;

namespace C1.Win.Map
{
	/// <summary>
	/// Provides hit test information with the <see cref="C1Map.HitTest(Point)"/> method.
	/// </summary>
	public class HitTestInfo
	{
		#region consturctors
		/// <summary>
		/// Initializes a new instance of the <see cref="HitTestInfo"/> class.
		/// This constructor is used with a hit at the vector item.
		/// </summary>
		/// <param name="layer">The layer where the hit occurred.</param>
		/// <param name="vector">The vector item where the hit occurred.</param>
		/// <param name="point">The point being tested.</param>
		internal HitTestInfo(MapLayer layer, VectorItem vector, Point point)
		{
			// A vector hit fills Layer and Vector and leaves MapItem null; the other constructor
			// fills MapItem only. Callers should check Type before reading either group.
			Type = HitTestType.VectorItem;
			Layer = layer;
			Vector = vector;
			Point = point;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HitTestInfo"/> class.
		/// This constructor is used with a hit at the item other than vector item.
		/// </summary>
		/// <param name="item">The indicating the visual item where the hit occurred.</param>
		/// <param name="point">The point being tested.</param>
		internal HitTestInfo(MapVisualItem item, Point point)
		{
			// Layer and Vector stay null for this kind of hit.
			Type = HitTestType.MapItem;
			MapItem = item;
			Point = point;
		}
		#endregion

		#region public properties
		/// <summary>
		/// Gets the hit test type.
		/// </summary>
		public HitTestType Type { get; private set; }

		/// <summary>
		/// Gets the visual item where the hit test occurred.
		/// </summary>
		public MapVisualItem MapItem { get; private set; }

		/// <summary>
		/// Gets the map layer where the hit test occurred.
		/// </summary>
		public MapLayer Layer { get; private set; }

		/// <summary>
		/// Gets the vector item where the hit test occurred. 
		/// </summary>
		public VectorItem Vector { get; private set; }

		/// <summary>
		/// Gets the point used for the hit test.
		/// </summary>
		public Point Point { get; private set; }
		#endregion
	}
}
