/*
 * Vector layer that pairs an IMapVirtualSource with a collection of MapSlice entries and a lazily
 * created VectorTileLoader. Replacing ItemsSource clears the current items and discards the
 * loader, so the next TileProvider access builds a fresh one for the new source. IsModified and
 * ResetToDefaults extend the base layer's checks with the slices and the source.
 */
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;
using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents a vector layer that reads the data from the server.
    /// </summary>
    public class VirtualLayer : VectorLayerBase
    {
        #region Fields
        private IMapVirtualSource _virtualDataSource;

        /// <summary>
        /// Slice definitions; the constructor makes this layer their notify target.
        /// </summary>
        private readonly MapSlicesCollection _slice = new MapSlicesCollection();
        private VectorTileLoader _virtualLayer;
     
        #endregion Fields

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualLayer"/> class.
        /// </summary>
        public VirtualLayer()
        {
            this._slice.SetNotifyTarget(this);
        }

        #endregion Ctor

        #region Internal props
        internal VectorTileLoader TileProvider
        {
            get
            {
                // Built on first access, and built again after ResetTileProvider has cleared it.
                if (this._virtualLayer == null)
                {
                    this._virtualLayer = new VectorTileLoader(this);
                }

                return this._virtualLayer;
            }
        }
        #endregion Internal props

        #region Publics props

        /// <summary>
        /// Gets the MapSlicesCollection specifying how the layer is partitioned for virtualizaiton.
        /// </summary>
        [
        C1Description("VirtualLayer.Slices", "Gets the MapSlicesCollection specifying how the layer is partitioned for virtualizaiton."),
        C1Category("Behavior"),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor(typeof(MapSlicesCollectionEditor), typeof(UITypeEditor))
        ]
        public MapSlicesCollection Slices
        {
            get { return this._slice; }
        }
        private bool ShouldSerializeSlices()
        {
            return this._slice != null && this._slice.Count > 0;
        }
        private void ResetSlices()
        {
            if (this._slice != null)
            {
                this._slice.Clear();
            }
        }

        /// <summary>
        /// Gets or sets the current IMapVirtualSource for this virtual layer.
        /// </summary>
        [
        C1Description("VirtualLayer.ItemsSource", "Gets or sets the current IMapVirtualSource for this virtual layer."),
        C1Category("Data"),
        NotifyParentProperty(true),
        DefaultValue(null),
        Browsable(false)
        ]
        public IMapVirtualSource ItemsSource
        {
            get { return this._virtualDataSource; }
            set
            {
                if (this._virtualDataSource == value)
                {
                    return;
                }

                // Items from the previous source are cleared, which also unlinks their layer
                // styles, and the loader is dropped before the new source is stored and the change
                // is reported.
                ItemCollection.Clear();

                ResetTileProvider();

                this._virtualDataSource = value;
                NotifyChanges();
            }
        }
        #endregion Public props

        #region Internal
        internal void ResetTileProvider()
        {
            this._virtualLayer = null;
        }
        /// <summary>
        /// Determines whether the object was changed.
        /// </summary>
        internal override bool IsModified()
        {
            // Any assigned source counts as a change, as do non-empty slices.
            return base.IsModified() ||
                ShouldSerializeSlices() ||
                this._virtualDataSource != null;
        }

        /// <summary>
        /// Resets object values to their default.
        /// </summary>
        internal override void ResetToDefaults()
        {
            base.ResetToDefaults();

            ResetSlices();
            // The field is cleared directly, so unlike the ItemsSource setter this neither clears
            // ItemCollection nor discards the tile loader.
            this._virtualDataSource = null;
        }

        #endregion
    }
}
