/*
 * Defines what every map layer provides: its owning map, level of detail, visibility, a user tag
 * and point hit testing.
 */
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents an abstract map layer.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IMapLayer
	{
		C1FlexMap ParentMap { get; }

		LOD Lod { get; set; }

		bool Visible { get; set; }

		HitTestInfo HitTest(IMapDevice device, Point point);

		object Tag { get; set; }
	}
}
