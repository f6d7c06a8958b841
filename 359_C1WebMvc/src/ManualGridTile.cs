using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a tile that resides in a <see cref="ManualGridGroup"/>.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class ManualGridTile : GridTile
    {
        #region ctor
        /// <summary>
        /// Creates an instance of ManualGridTile.
        /// </summary>
        public ManualGridTile()
        {
            Initialize();
        }
        #endregion ctor

        private void Initialize()
        {
            // Row and column positions default to 1 rather than 0; keep these in step with
            // DefaultValue(1).
            this.Column = 1;
            this.Row = 1;
        }

        #region object model

        /// <summary>
        /// Gets or sets the column of the tile in a manual grid layout.
        /// </summary>
        [DefaultValue(1)]
        public int Column { get; set; }

        /// <summary>
        /// Gets or sets the row of the tile in a manual grid layout.
        /// </summary>
        [DefaultValue(1)]
        public int Row { get; set; }
        #endregion object model
    }
}
