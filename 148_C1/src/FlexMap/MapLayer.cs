/*
 * Base class for map layers. It keeps the owning map, which is set once in the constructor, a
 * level-of-detail range, a visibility flag and a user Tag. MapUtils.IsLayerVisible reads Visible
 * and Lod. HitTest returns null (no hit) unless a derived layer overrides it.
 */
using System.ComponentModel;
using C1.Win.Interop;

namespace C1.FlexMap
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class MapLayer : IMapLayer
    {
        private bool _visible = true;

        protected MapLayer(C1FlexMap map)
        {
            ParentMap = map;
        }

        public C1FlexMap ParentMap { get; private set; }
        
        public LOD Lod { get; set; }
        
        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
            }
        }

        public object Tag { get; set; }

        public virtual HitTestInfo HitTest(IMapDevice device, Point point)
        {
            return null;
        }
    }
}
