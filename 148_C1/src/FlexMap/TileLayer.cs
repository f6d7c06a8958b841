using System.ComponentModel;

namespace C1.FlexMap
{
    /// <summary> 
    ///Constains the layer with rending tiles on a map.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TileLayer : MapLayer {
        private ITileSource _tileSource;

        /// <summary>
        /// This constructor is called internally to create a new <see cref="C1.FlexMap.TileLayer"/>.
        /// </summary>
        /// <param name="map">The <see cref="C1.FlexMap.C1FlexMap"/> instance.</param>
        public TileLayer(C1FlexMap map)
            : base(map) { }

        /// <summary>
        /// Gets or sets the tile to be rendered on map.
        /// </summary>
        public ITileSource TileSource
        {
            get { return _tileSource; }
            set
            {
                // Setting the same source again does nothing.
                if (_tileSource == value)
                    return;
                _tileSource = value;
            }
        }
    }
}
