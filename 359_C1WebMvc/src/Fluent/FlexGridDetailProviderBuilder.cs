using System;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder class for <see cref="FlexGridDetailProvider&lt;T&gt;"/>.
    /// </summary>
    public class FlexGridDetailProviderBuilder<T> : ExtenderBuilder<FlexGridDetailProvider<T>, FlexGridDetailProviderBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridDetailProviderBuilder&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="extender">The object to be configured.</param>
        public FlexGridDetailProviderBuilder(FlexGridDetailProvider<T> extender) :
            base(extender)
        {
        }
        /// <summary>
        /// Sets the <see cref="FlexGridDetailProvider&lt;T&gt;.CreateDetailCell"/> property ">
        /// Specifies the name of a JavaScript function that creates an element to be shown in the detail cell.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridDetailProviderBuilder<T> CreateDetailCell(string value)
        {
            // Only the function name is stored. It pairs with DisposeDetailCell, which cleans up
            // what this function creates.
            this.Object.CreateDetailCell = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridDetailProvider&lt;T&gt;.DetailVisibilityMode"/> property ">
        /// Specifies how to toggle when detail row will be shown or hidden.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridDetailProviderBuilder<T> DetailVisibilityMode(C1.Web.Mvc.Grid.DetailVisibilityMode value)
        {
            this.Object.DetailVisibilityMode = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridDetailProvider&lt;T&gt;.MaxHeight"/> property ">
        /// Specifies the maximum height in pixels of a row's detail element.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridDetailProviderBuilder<T> MaxHeight(int value)
        {
            // Stored as given, in pixels; there is no check for zero or negative heights.
            this.Object.MaxHeight = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridDetailProvider&lt;T&gt;.RowHasDetail"/> property ">
        /// Specifies the name of a JavaScript function that determines whether a row has a detail section. 
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridDetailProviderBuilder<T> RowHasDetail(string value)
        {
            // Only the function name is stored; nothing here checks that it exists.
            this.Object.RowHasDetail = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridDetailProvider&lt;T&gt;.DetailRowTemplateId"/> property.
        /// Specifies the id of the detail cell template.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridDetailProviderBuilder<T> DetailRowTemplateId(string value)
        {
            // The template id and the template content are separate properties. Setting one does
            // not clear the other, so both can end up set.
            this.Object.DetailRowTemplateId = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridDetailProvider&lt;T&gt;.DetailRowTemplateContent"/> property.
        /// Specifies the detail cell template content.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridDetailProviderBuilder<T> DetailRowTemplateContent(string value)
        {
            // Setting the content leaves any DetailRowTemplateId untouched.
            this.Object.DetailRowTemplateContent = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridDetailProvider&lt;T&gt;.DisposeDetailCell"/> property ">
        /// Specifies the name of a JavaScript function that disposes elements created by CreateDetailCell function.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridDetailProviderBuilder<T> DisposeDetailCell(string value)
        {
            // Only the function name is stored, as a string.
            this.Object.DisposeDetailCell = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridDetailProvider&lt;T&gt;.IsAnimated"/> property ">
        /// Specifies whether to animate toggling of the detail.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridDetailProviderBuilder<T> IsAnimated(bool value)
        {
            this.Object.IsAnimated = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FlexGridDetailProvider&lt;T&gt;.KeyActionEnter"/> property ">
        /// Specifies how to expand/collapse detail pressed enter key.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public FlexGridDetailProviderBuilder<T> KeyActionEnter(C1.Web.Mvc.GridDetail.KeyAction value)
        {
            // The value is stored as given; how Enter toggles the detail is decided on the client.
            this.Object.KeyActionEnter = value;
            return this;
        }
    }

    /// <summary>
    ///  Provides extension methods for <see cref="FlexGridDetailProvider&lt;T&gt;"/>.
    /// </summary>
    public static class FlexGridDetailProviderExtension
    {
        /// <summary>
        /// Configures detail row properties for <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;"/>.
        /// </summary>
        /// <typeparam name="T">The type of the model object.</typeparam>
        /// <param name="gridBuilder">The C1.Web.Mvc.Grid.FlexGrid builder.</param>
        /// <param name="detailProviderBuilder">The builder of <see cref="C1.Web.Mvc.Grid.FlexGrid&lt;T&gt;"/>.DetailProvider</param>
        /// <returns>The current builder.</returns>
        /// <example>
        /// <code lang="CS" source="..\Mvc.Examples\Grid\Features\DetailRows\DetailRows.cshtml" region="FlexGridColumns" title="Showing Detail Rows" />
        /// </example>
        public static FlexGridBuilder<T> ShowDetailRow<T>(this FlexGridBuilder<T> gridBuilder, 
            Action<FlexGridDetailProviderBuilder<T>> detailProviderBuilder)
        {
            // The provider is bound to the grid when constructed, configured, and only then added
            // to Extenders. A build action that throws leaves the grid without it.
            var obj = gridBuilder.Object;
            var ext = new FlexGridDetailProvider<T>(obj);
            detailProviderBuilder(new FlexGridDetailProviderBuilder<T>(ext));
            // Each call adds another provider; nothing removes one added earlier.
            obj.Extenders.Add(ext);
            return gridBuilder;
        }
    }

}
