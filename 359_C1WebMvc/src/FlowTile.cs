using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a tile that resides in a <see cref="TileLayout"/> with <see cref="LayoutMode"/> 
    /// value set to <see cref="C1.Web.Mvc.LayoutMode.Flow"/>.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class FlowTile : Tile
    {
        #region ctor
        /// <summary>
        /// Creates an instance of FlowTile.
        /// </summary>
        public FlowTile()
        {
            // Flow tiles are resizable by default, matching DefaultValue(true).
            Initialize();
        }
        #endregion ctor

        private void Initialize()
        {
            // Width and Height stay null unless set.
            this.AllowResize = true;
        }
        #region object model

        /// <summary>
        /// Gets or sets whether the Tile allows resizing.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowResize { get; set; }

        /// <summary>
        /// Gets or sets the width of the tile. 
        /// </summary>
        public int? Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the tile.
        /// </summary>
        public int? Height { get; set; }
        #endregion object model
    }
}
