using System;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="Selector&lt;T&gt;"/>.
    /// </summary>
    public static class SelectorExtension
    {
        #region Grid within type parameter
        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Selector"/> property
        /// that gets the extender used to de-select rows that users check or un-check using a check-box cell.
        /// </summary>
        /// <typeparam name="T">The type of the model object.</typeparam>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <param name="selectorBuilder">The builder of <see cref="FlexGridBuilder&lt;T&gt;.Selector"/>.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<T> Selector<T>(this FlexGridBuilder<T> gridBuilder,
                                                     Action<SelectorBuilder<T>> selectorBuilder)
        {
            // The selector is bound to the grid, configured, and only then added. Each call adds
            // another extender, so Selector and BooleanChecker can both end up on one grid.
            var obj = gridBuilder.Object;
            var ext = new Selector<T>(obj);
            selectorBuilder(new SelectorBuilder<T>(ext));
            obj.Extenders.Add(ext);
            return gridBuilder;
        }

        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Selector"/> property
        /// that gets the extender used to de-select rows that users check or un-check using a check-box cell.
        /// </summary>
        /// <typeparam name="T">The type of the model object.</typeparam>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<T> Selector<T>(this FlexGridBuilder<T> gridBuilder)
        {
            // With no build action, the selector is added with its default settings.
            var obj = gridBuilder.Object;
            var ext = new Selector<T>(obj);
            obj.Extenders.Add(ext);
            return gridBuilder;
        }
        #endregion

        #region With No Type Parameter
        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Selector"/> property
        /// that gets the extender used to de-select rows that users check or un-check using a check-box cell.
        /// </summary>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<object> Selector(this FlexGridBuilder<object> gridBuilder)
        {
            // For FlexGridBuilder<object>, C# prefers this non-generic overload over Selector<T>.
            var obj = gridBuilder.Object;
            var ext = new Selector<object>(obj);
            obj.Extenders.Add(ext);
            return gridBuilder;
        }

        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.Selector"/> property
        /// that gets the extender used to de-select rows that users check or un-check using a check-box cell.
        /// </summary>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <param name="selectorBuilder">The builder of <see cref="FlexGridBuilder&lt;T&gt;.Selector"/>.</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<object> Selector(this FlexGridBuilder<object> gridBuilder,
                                                     Action<SelectorBuilder<object>> selectorBuilder)
        {
            // Same order as the generic overload: configure first, then add to Extenders.
            var obj = gridBuilder.Object;
            var ext = new Selector<object>(obj);
            selectorBuilder(new SelectorBuilder<object>(ext));
            obj.Extenders.Add(ext);
            return gridBuilder;
        }
        #endregion
    }
}
