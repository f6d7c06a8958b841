using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Runtime.Serialization.Json;
using C1.Silverlight.Maps;

namespace C1.Silverlight.Maps
{
	/// <summary>
	/// Defines a image map source.
	/// </summary>
	public abstract class C1MultiScaleTileSource : MultiScaleTileSource
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1MultiScaleTileSource"/> class.
		/// </summary>
		/// <param name="imageWidth">Width of the image.</param>
		/// <param name="imageHeight">Height of the image.</param>
		/// <param name="tileWidth">Width of the tile.</param>
		/// <param name="tileHeight">Height of the tile.</param>
		/// <param name="tileOverlap">Overlap of the tiles.</param>
		protected C1MultiScaleTileSource(int imageWidth, int imageHeight, int tileWidth, int tileHeight, int tileOverlap)
			: base(imageWidth, imageHeight, tileWidth, tileHeight, tileOverlap)
		{
			// The tile size is kept here as well so derived sources can read it back; both values
			// come straight from the constructor.
			this.TileHeight = tileHeight;
			this.TileWidth = tileWidth;
		}

		/// <summary>
		/// Gets Width of a tile.
		/// </summary>
		public int TileWidth
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets Height of a tile.
		/// </summary>
		public int TileHeight
		{
			get;
			private set;
		}

        internal CultureInfo Culture { get; set; }

        /// <summary>
        /// Collects the layers for one tile and returns only the first, or null when nothing was
        /// added or the first entry is not a Uri.
        /// </summary>
        internal Uri InternalGetTileLayers(int level, int x, int y)
        {
            IList<object> layers = new List<object>();
            GetTileLayers(level, x, y, layers);

            return layers.FirstOrDefault() as Uri;
        }

        /// <summary>
        /// Occurs when the image source has been initialized.
        /// </summary>
        public event EventHandler InitializeCompleted;

        /// <summary>
        /// Initializes the image source.
        /// </summary>
        public virtual void Initialize()
        {
            // The default has no asynchronous work, so completion is raised at once; overrides
            // that fetch data must raise it themselves when done.
            this.RaiseInitializeCompleted();
        }

        /// <summary>
        /// Raises the InitilizeCompleted event.
        /// It is recommended that you call this method after all the asynchronous work of the initialization 
        /// has completed. It is recommended that you replace the <see cref="Initialize"/> method with your custom initialization.
        /// </summary>
        protected void RaiseInitializeCompleted()
        {
            // Copying the handler to a local is not done here, so a handler removed on another
            // thread between the check and the call could still be invoked.
            if (this.InitializeCompleted != null)
            {
                this.InitializeCompleted(this, EventArgs.Empty);
            }
        }
	}
}
