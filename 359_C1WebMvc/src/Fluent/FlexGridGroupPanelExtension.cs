using System;
using System.ComponentModel;


namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="FlexGridGroupPanel&lt;T&gt;"/>.
    /// </summary>
    public static class FlexGridGroupPanelExtension
    {
        #region Grid within type parameter
        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.GroupPanel"/> property
        /// that gets the associated group panel.
        /// </summary>
        /// <typeparam name="T">The type of the model object.</typeparam>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <param name="gridGroupPanelBuilder">The builder of <see cref="FlexGridBuilder&lt;T&gt;.GroupPanel"/>.</param>
        /// <param name="selector">The CSS selector identifying the element to turn into a group panel (undefined by default).</param>
        /// <returns>The current builder.</returns>
        public static FlexGridBuilder<T> ShowGroupPanel<T>(this FlexGridBuilder<T> gridBuilder,
                                                                Action<FlexGridGroupPanelBuilder<T>> gridGroupPanelBuilder,
                                                                string selector = null)
        {
            // The selector goes into the constructor, before the build action runs. A
            // Selector(...) call inside the action therefore overrides it.
            var obj = gridBuilder.Object;
            var ext = new FlexGridGroupPanel<T>(obj, selector);
            gridGroupPanelBuilder(new FlexGridGroupPanelBuilder<T>(ext));
            // The panel is added only after configuration, so an action that throws leaves the
            // grid unchanged. Each call adds another panel.
            obj.Extenders.Add(ext);
            return gridBuilder;
        }

        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.GroupPanel"/> property
        /// that gets the associated group panel.
        /// </summary>
        /// <typeparam name="T">The type of the model object.</typeparam>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <param name="selector">The CSS selector identifying the element to turn into a group panel (undefined by default).</param>
        /// <returns>The current builder.</returns>
        /// <example>
        /// <code lang="CS" source="..\Mvc.Examples\Grid\Features\GroupPanel\GroupPanel.cshtml" region="FlexGridGroupPanel" title="Showing Grouped Rows" />
        /// </example>
        public static FlexGridBuilder<T> ShowGroupPanel<T>(this FlexGridBuilder<T> gridBuilder,
                                                                string selector = null)
        {
            // A null selector is the default; the panel is added with no build step.
            var obj = gridBuilder.Object;
            var ext = new FlexGridGroupPanel<T>(obj, selector);
            obj.Extenders.Add(ext);
            return gridBuilder;
        }
        #endregion

        #region With no type parameter
        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.GroupPanel"/> property
        /// that gets the associated group panel.
        /// </summary>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <param name="gridGroupPanelBuilder">The builder of <see cref="FlexGridBuilder&lt;T&gt;.GroupPanel"/>.</param>
        /// <param name="selector">The CSS selector identifying the element to turn into a group panel (undefined by default).</param>
        /// <returns>The current builder.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use ShowGroupPanel<object> instead.")]
        public static FlexGridBuilder<object> ShowGroupPanel(this FlexGridBuilder<object> gridBuilder,
                                                                Action<FlexGridGroupPanelBuilder<object>> gridGroupPanelBuilder,
                                                                  string selector = null)
        {
            // This is kept as an obsolete, hidden overload. It builds exactly what
            // ShowGroupPanel<object> with an action builds.
            var obj = gridBuilder.Object;
            var ext = new FlexGridGroupPanel<object>(obj, selector);
            gridGroupPanelBuilder(new FlexGridGroupPanelBuilder<object>(ext));
            obj.Extenders.Add(ext);
            return gridBuilder;
        }

        /// <summary>
        /// Configures the <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;.GroupPanel"/> property
        /// that gets the associated group panel.
        /// </summary>
        /// <param name="gridBuilder">The <see cref="C1.Web.Mvc.Fluent.FlexGridBuilder" /> to be configured.</param>
        /// <param name="selector">The CSS selector identifying the element to turn into a group panel (undefined by default).</param>
        /// <returns>The current builder.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use ShowGroupPanel<object> instead.")]
        public static FlexGridBuilder<object> ShowGroupPanel(this FlexGridBuilder<object> gridBuilder,
                                                                string selector = null)
        {
            // This is kept as an obsolete, hidden overload. It builds exactly what
            // ShowGroupPanel<object> with only a selector builds.
            var obj = gridBuilder.Object;
            var ext = new FlexGridGroupPanel<object>(obj, selector);
            obj.Extenders.Add(ext);
            return gridBuilder;
        }
        #endregion
    }
}
