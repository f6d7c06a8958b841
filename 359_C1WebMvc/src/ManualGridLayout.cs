using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.IO;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Tiles are arranged by positioning their content in an HTML table. The height of the first tile determines the height off all tiles in a row. The width of the first tile determines the width of all tiles in a cell.
    /// Allows for variable-sized tiles, but the user cannot rearrange tiles with the mouse.
    /// </summary>
    public class ManualGridLayout : GridLayout
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManualGridLayout"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        public ManualGridLayout(IHtmlHelper helper) : base(helper)
        {
            Initialize();
        }

        #region fields
        private IList<ManualGridGroup> _items;
        #endregion fields

        #region object model
        /// <summary>
        /// Gets a collection of <see cref="ManualGridGroup"/> items that represents all tiles and groups that are presented in dashboard.
        /// </summary>
        public IList<ManualGridGroup> Items
        {
            get { return _GetItems(); }
        }

        #endregion object model

        #region private
        // Renders html markup of the layout.
        internal override void WriteElements(StringWriter sw)
        {
            // Tiles are written group by group, in list order. Groups emit no markup of their own.
            for (var index = 0; index < Items.Count; index++)
            {
                var item = Items[index];
                for (var i = 0; i < item.Children.Count; i++)
                {
                    CreateTileContentElement(sw, item.Children[i]);
                }
            }
        }

        private void Initialize()
        {

        }

        private IList<ManualGridGroup> _GetItems()
        {
            // Lazily created, read-only collection.
            return _items ?? (_items = new List<ManualGridGroup>());
        }
        #endregion private
    }
}
