using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents the results of a map hit test as well as the mouse
	/// coordinates that were used to perform the test.
	/// </summary>
	public class HitTestInfo
	{
		/// <summary>
		/// This is a hit on a vector item, so MapItem stays null.
		/// </summary>
		internal HitTestInfo(MapLayer layer, VectorItem vectorItem, Point point)
		{
			Type = HitTestType.VectorItem;
			Layer = layer;
			Vector = vectorItem;
			Point = point;
		}

		/// <summary>
		/// This is a hit on a map item, so Layer and Vector stay null. Callers should check Type
		/// before reading the result properties.
		/// </summary>
		internal HitTestInfo(MapVisualItem item, Point point)
		{
			Type = HitTestType.MapItem;
			MapItem = item;
			Point = point;
		}

		/// <summary>
		/// Type of the hit object.
		/// </summary>
		public HitTestType Type
		{
			get; private set;
		}

		/// <summary>
		/// Gets the <see cref="MapVisualItem"/> that was hit.
		/// Return null if no map item was hit.
		/// </summary>
		public MapVisualItem MapItem
		{
			get; private set;
		}

		/// <summary>
		/// Gets the <see cref="MapLayer"/> which contains the hit vector item.
		/// Return null if vector item was not hit.
		/// </summary>
		public MapLayer Layer
		{
			get; private set;
		}

		/// <summary>
		/// Gets the <see cref="VectorItem"/> that was hit.
		/// Return null if vector item was not hit.
		/// </summary>
		public VectorItem Vector
		{
			get; private set;
		}

		/// <summary>
		/// Gets the mouse pointer's x- and y-coordinate that was used
		/// when performing the hit test.
		/// </summary>
		public Point Point
		{
			get; private set;
		}
	}
}
