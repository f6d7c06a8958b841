using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.IO;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Tiles are presented in a montage that flows in the specified direction. If 
    /// direction Left, the first tile in each row begins at the left edge of the 
    /// control and the tiles in each row are ordered from lowest to highest index 
    /// from left to right. In addition, the next row begins below the first tile 
    /// in the previous row and the next row contains tiles with the next higher indices.
    /// There must be space to the right of the last tile in the row. If there is not room 
    /// on the right side for the next tile, the next tile begins at the left edge of the
    /// location that is below the first tile in the row and aligned with the left edge
    /// of the control. If the last row of tiles does not completely fill the left to 
    /// right progression, tiles are right aligned in that row.
    /// Right, Up, Down are similar.
    /// </summary>
    public class FlowLayout : LayoutBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowLayout"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param> 
        public FlowLayout(IHtmlHelper helper) : base(helper)
        {
            Initialize();
        }

        #region fields
        private IList<FlowTile> _items;
        #endregion fields

        #region object model
        /// <summary>
        /// Gets or sets the value that defines the direction in which tiles flow.
        /// </summary>
        [DefaultValue(FlowDirection.LeftToRight)]
        public FlowDirection Direction { get; set; }

        /// <summary>
        /// Gets a collection of <see cref="FlowTile"/> items that represents all tiles that are presented in dashboard.
        /// </summary>
        public IList<FlowTile> Items
        {
            get { return _GetItems(); }
        }
        #endregion object model

        #region private

        // Renders html markup of the layout.
        internal override void WriteElements(StringWriter sw)
        {
            // Tiles are written in list order.
            for (var index = 0; index < Items.Count; index++)
            {
                CreateTileContentElement(sw, Items[index]);
            }
        }
        private void Initialize()
        {
            // This matches [DefaultValue(FlowDirection.LeftToRight)].
            Direction = FlowDirection.LeftToRight;
        }

        private IList<FlowTile> _GetItems()
        {
            // Lazily created; the same instance is returned on every access.
            return _items ?? (_items = new List<FlowTile>());
        }
        #endregion private
    }
}
