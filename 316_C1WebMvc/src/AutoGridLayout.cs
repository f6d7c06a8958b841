using System.Collections.Generic;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc;
#else
using System.Web.Mvc;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a layout version for <see cref="FlexFormItemsPanel"/> that places items automatically on new rows or columns based on the specified options.
    /// </summary>
    public class AutoGridLayout : GridLayout, ISupportUpdater
    {
        private void Initialize()
        {
        }

        /// <summary>
        /// Returns a list of Auto Grid items to be placed on the next row or column.
        /// </summary>
        [C1TagHelperIs(false)]
        public IList<AutoGridGroup> Items
        {
            get { return _GetItems(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoGridLayout"/> class.
        /// </summary>
        public AutoGridLayout()
        {
            Initialize();
        }

        private IList<AutoGridGroup> _items;
        private IList<AutoGridGroup> _GetItems()
        {
            return _items ?? (_items = new List<AutoGridGroup>());
        }

        /// <summary>
        /// Gets or sets the parsed setting of the layout.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
