using System;

namespace C1.Xaml.Maps
{
    /// <summary>
    /// Contained in the <see cref="TilesRemainingToLoad"/> event. Provides data for the event. 
    /// </summary>
    public class TilesLoadProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TilesLoadProgressEventArgs"/> class. 
        /// </summary>
        /// <param name="tilesRemaining">
        /// Tile count.
        /// </param>
        public TilesLoadProgressEventArgs(int tilesRemaining)
        {
            // The count is stored as given with no range check, so a negative value passes
            // through; the private setter means handlers can read it but never change it.
            TilesRemaining = tilesRemaining;
        }

        /// <summary>
        /// Gets the number of tiles that remain to be downloaded.
        /// </summary>
        public int TilesRemaining { get; private set; }
    }
}
