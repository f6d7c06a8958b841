/*
 * Map layer that carries the ITileSource its tiles come from; the renderer asks this source for
 * each tile when the layer is drawn.
 */
using System.ComponentModel;

namespace C1.FlexMap
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TileLayer : MapLayer
    {
        private ITileSource tileSource;

        public TileLayer(C1FlexMap map) : base(map)
        {
        }

        public ITileSource TileSource
        {
            get
            {
                return tileSource;
            }
            set
            {
                // Assigning the same source again changes nothing.
                if (tileSource == value)
                {
                    return;
                }
                tileSource = value;
            }
        }
    }
}
