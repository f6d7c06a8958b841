using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Specifies a tile that resides in a <see cref="AutoGridGroup"/> or in a <see cref="ManualGridGroup"/>.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public abstract partial class GridTile : Tile
    {
        #region ctor
        /// <summary>
        /// Creates an instance of GridTile
        /// </summary>
        internal GridTile()
        {
            // Base for auto and manual grid tiles; ColumnSpan and RowSpan stay 0 unless set.
            Initialize();
        }
        #endregion ctor

        private void Initialize()
        {
            // Keep in step with DefaultValue(true) on AllowResize.
            AllowResize = true;
        }

        #region object model

        /// <summary>
        /// Gets or sets whether the Tile allows resizing.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowResize { get; set; }

        /// <summary>
        /// Gets or sets the number of columns that this grid tile should span.
        /// </summary>
        public int ColumnSpan { get; set; }

        /// <summary>
        /// Gets or sets the number of rows that this grid tile should span.
        /// </summary>
        public int RowSpan { get; set; }
        #endregion object model
    }
}
