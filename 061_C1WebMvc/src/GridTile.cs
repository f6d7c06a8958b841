namespace C1.Web.Mvc
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Represents the grid tile which is displayed in the <see cref="TilePanel"/>
    /// </summary>
    public abstract class GridTile : Tile
    {
        internal GridTile()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Matches DefaultValue(true); the base Tile Initialize has already run before this.
            AllowResize = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tile can be resized by dragging its edges.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowResize { get; set; }

        /// <summary>
        /// Gets or sets the number of grid columns that the tile occupies.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Smells", "AvoidRepetitiveCallChainsRule", Justification = "That is OK.")]
        public int ColumnSpan { get; set; }

        /// <summary>
        /// Gets or sets the number of grid rows that the tile occupies.
        /// </summary>
        [SuppressMessage("Gendarme.Rules.Smells", "AvoidRepetitiveCallChainsRule", Justification = "That is OK.")]
        public int RowSpan { get; set; }
    }
}
