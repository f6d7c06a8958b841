using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using System.IO;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// AutoGrid organizes tiles in an HTML table that is automatically sized based on the content in the tiles.
    /// </summary>
    public class AutoGridLayout : GridLayout
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoGridLayout"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        public AutoGridLayout(IHtmlHelper helper) : base(helper)
        {
            Initialize();
        }

        #region fields
        private IList<AutoGridGroup> _items;
        #endregion fields

        #region object model
        /// <summary>
        /// Gets a collection of <see cref="AutoGridGroup"/> items that represents all tiles and groups that are presented in dashboard.
        /// </summary>
        public IList<AutoGridGroup> Items
        {
            get { return _GetItems(); }
        }
        #endregion object model

        #region private

        // Renders html markup of the layout.
        internal override void WriteElements(StringWriter sw)
        {
            // Groups are flattened: only the tiles are written, group by group, in order.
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

        private IList<AutoGridGroup> _GetItems()
        {
            // Lazily created, read-only collection.
            return _items ?? (_items = new List<AutoGridGroup>());
        }
        #endregion private
    }
}
