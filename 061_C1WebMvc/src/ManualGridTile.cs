using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a grid tile of <see cref="ManualLayout"/>.
    /// </summary>
    public class ManualGridTile : GridTile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManualGridTile"/> class. 
        /// </summary>
        public ManualGridTile()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the column index. This property must be specified for all tiles that are not directly contained inside
        /// the ManualLayout. It is optional only for tiles that are direct children of the ManualLayout.
        /// </summary>
        [DefaultValue(1)]
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the row index. This property must be specified for all tiles that are not directly contained inside
        /// the ManualLayout. It is optional only for tiles that are direct children of the ManualLayout.
        /// </summary>
        [DefaultValue(1)]
        public int Row { get; set; }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {
            // Both indices start at 1, matching their [DefaultValue] attributes, so the first row
            // and column are 1, not 0.
            Column = 1;
            Row = 1;
        }
    }
}
