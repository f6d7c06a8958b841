using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a flow tile of <see cref="AutoLayout"/>.
    /// </summary>
    public class FlowTile : Tile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowTile"/> class. 
        /// </summary>
        public FlowTile()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {
            // Matches [DefaultValue(true)]; without this the property would start false. Width and
            // Height stay null unless assigned.
            AllowResize = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tile is resizable.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowResize { get; set; }

        /// <summary>
        /// Gets or sets the width (in pixels) of the tile.
        /// </summary>
        public int? Width { get; set; }

        /// <summary>
        /// Gets or sets the height (in pixels) of the tile.
        /// </summary>
        public int? Height { get; set; }
    }
}
