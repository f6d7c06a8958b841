/*
 * ListItemFactory for menu items with shortcuts for the two common cases: an item with a header
 * and parameter, and a separator.
 */
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    public class MenuItemFactory : ListItemFactory<MenuItem, MenuItemBuilder>
    {
        /// <summary>
        /// Uses the two-argument base constructor, so each item is created with new MenuItem().
        /// </summary>
        public MenuItemFactory(IList<MenuItem> list) : base(list, s => new MenuItemBuilder(s))
        {
        }

        public MenuItemBuilder Add(string header, object commandParameter = null)
        {
            // The item is appended first, then given the header and parameter; a null
            // commandParameter is stored as null.
            return Add().Header(header).CommandParameter(commandParameter);
        }

        public MenuItemBuilder AddSeparator()
        {
            return Add().IsSeparator(true);

        }
    }
}
