using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.IO;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Layout is organized as a vertical or a horizontal list of <see cref="SplitGroup"/> and <see cref="Tile"/> items.
    /// </summary>
    public class SplitLayout : LayoutBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SplitLayout"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        public SplitLayout(IHtmlHelper helper) : base(helper)
        {
            Initialize();
        }

        #region fields
        private IList<ISplitLayoutItem> _items;
        #endregion fields

        #region object model

        /// <summary>
        /// Gets a collection of <see cref="ISplitLayoutItem"/> items that represents all tiles and groups that are presented in dashboard.
        /// </summary>
        public IList<ISplitLayoutItem> Items
        {
            get { return _GetItems(); }
        }

        /// <summary>
        /// Gets or sets the value that indicates the direction in which the control divides its area, splitter position and how child items are sized and arranged on the container.
        /// </summary>
        [DefaultValue(LayoutOrientation.Vertical)]
        public LayoutOrientation Orientation { get; set; }

        #endregion object model

        #region private

        // Renders html markup of the layout.
        internal override void WriteElements(StringWriter sw)
        {
            // Items are visited in list order, so tile content appears in declaration order.
            for (var index = 0; index < Items.Count; index++)
            {
                CreateContentElement(sw, Items[index]);
            }
        }

        // Renders the content elements of an item and its children recursively.
        private void CreateContentElement(TextWriter sw, ISplitLayoutItem item)
        {
            // Tile
            var tile = item as Tile;
            // Tiles are leaves: their content is written and the recursion stops.
            if (tile != null)
            {
                CreateTileContentElement(sw, tile);
                return;
            }

            // SplitGroup
            var group = item as SplitGroup;
            // Groups write nothing themselves; only their descendant tiles produce output. Items
            // that are neither a tile nor a group are skipped silently.
            if (group != null)
            {
                for (var index = 0; index < group.Children.Count; index++)
                {
                    // The recursion depth follows the group nesting depth.
                    CreateContentElement(sw, group.Children[index]);
                }
            }
        }

        private void Initialize()
        {
            // This matches [DefaultValue(LayoutOrientation.Vertical)].
            Orientation = LayoutOrientation.Vertical;
        }

        private IList<ISplitLayoutItem> _GetItems()
        {
            // Created lazily and never replaced, so callers add items to this same list.
            return _items ?? (_items = new List<ISplitLayoutItem>());
        }
        #endregion private
    }
}
