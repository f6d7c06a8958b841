using C1.Web.Mvc.WebResources;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builds a <see cref="ColumnFilter"/> collection.
    /// </summary>
    public class ColumnFiltersBuilder : ListItemFactory<ColumnFilter, ColumnFilterBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFiltersBuilder"/> class.
        /// </summary>
        /// <param name="list">The <see cref="IList&lt;ColumnFilter&gt;"/> object to be configured.</param>
        /// <param name="createItemBuilder">The <see cref="Func&lt;T, TBuilder&gt;"/> object to construct <see cref="ColumnFilter"/> object.</param>
        public ColumnFiltersBuilder(IList<ColumnFilter> list, Func<ColumnFilter, ColumnFilterBuilder> createItemBuilder) :
            base(list, createItemBuilder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFiltersBuilder"/> class.
        /// </summary>
        /// <param name="list">The <see cref="IList&lt;ColumnFilter&gt;"/> object to be configured.</param>
        /// <param name="createItem">The <see cref="Func&lt;T&gt;"/> object to construct <see cref="ColumnFilter"/> object.</param>
        /// <param name="createItemBuilder">The <see cref="Func&lt;T, TBuilder&gt;"/> object to construct <see cref="ColumnFilter"/> object.</param>
        public ColumnFiltersBuilder(IList<ColumnFilter> list, Func<ColumnFilter> createItem, Func<ColumnFilter, ColumnFilterBuilder> createItemBuilder) :
            base(list, createItem, createItemBuilder)
        {
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="item">The <see cref="ColumnFilter"/> object to be configured.</param>
        /// <returns>The current builder.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ListItemFactory<ColumnFilter, ColumnFilterBuilder> Add(ColumnFilter item)
        {
            // Adding a ready-made ColumnFilter always throws. The attribute hides this overload
            // from IntelliSense, so filters are added through the factory's item builder instead.
            throw new NotSupportedException();
        }
    }
}
