/*
 * MapLayer is the abstract base for map layers; it keeps the owning map, a settable LOD, a tag and
 * a visibility flag that starts true, and its default hit test finds nothing.
 */
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.FlexMap
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class MapLayer : IMapLayer
	{
		protected MapLayer(C1FlexMap map)
		{
			this.ParentMap = map;
		}

		public C1FlexMap ParentMap { get; private set; }

		public LOD Lod { get; set; }

		public bool Visible
		{
			get
			{
				return this._visible;
			}
			set
			{
				this._visible = value;
			}
		}

		public object Tag { get; set; }

		public virtual HitTestInfo HitTest(IMapDevice device, Point point)
		{
			return null;
		}

		private bool _visible = true;
	}
}
