// Stand-in for Silverlight's MultiScaleTileSource (System.Windows.Media), the base of the tile sources that a
// MultiScaleImage asks for the images of its tiles, which WPF lacks: the image and tile sizes it is made with and
// the tile query that each source answers.
using System.Collections.Generic;

namespace System.Windows.Media
{
    /// <summary>Gives the images of the tiles of a multi-scale image.</summary>
    public abstract class MultiScaleTileSource : DependencyObject
    {
        /// <summary>A source for an image of the given size cut into tiles of the given size and overlap.</summary>
        protected MultiScaleTileSource(int imageWidth, int imageHeight, int tileWidth, int tileHeight, int tileOverlap)
        {
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
            TileWidth = tileWidth;
            TileHeight = tileHeight;
            TileOverlap = tileOverlap;
        }

        internal long ImageWidth { get; private set; }
        internal long ImageHeight { get; private set; }
        internal int TileWidth { get; private set; }
        internal int TileHeight { get; private set; }
        internal int TileOverlap { get; private set; }

        /// <summary>Adds to the list the sources (URIs) of the images of the tile at that level and position.</summary>
        protected abstract void GetTileLayers(int tileLevel, int tilePositionX, int tilePositionY, IList<object> tileImageLayerSources);
    }
}
