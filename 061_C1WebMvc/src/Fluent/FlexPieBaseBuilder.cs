using System;
using System.Collections.Generic;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for <see cref="FlexPieBase{T}" />.
    /// </summary>
    /// <typeparam name="T">Type of the concrete Pie control.</typeparam>
    public abstract class FlexPieBaseBuilder<T, TControl, TBuilder> : FlexChartBaseBuilder<T, TControl, TBuilder>
        where TControl : FlexPieBase<T>
        where TBuilder : FlexPieBaseBuilder<T, TControl, TBuilder>
    {
        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPieBaseBuilder{T, TControl, TBuilder}" /> class.
        /// </summary>
        /// <param name="component">The FlexPie control to configure.</param>
        protected FlexPieBaseBuilder(TControl component) : base(component)
        {
        }
        #endregion

        /// <summary>
        /// Gets the name of property or field to use to name slices.
        /// </summary>
        /// <param name="value">Value of the BindingName property.</param>
        /// <returns>TBuilder object</returns>
        public virtual TBuilder BindingName(string value)
        {
            // Virtual, so a derived builder may change how the name field is stored. The cast in
            // the return succeeds because the class constraint requires TBuilder to derive from
            // this builder.
            Object.BindingName = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the inner radius of the pie as a percentage of the full radius.
        /// </summary>
        /// <param name="value">Value of the InnerRadius property.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder InnerRadius(float value)
        {
            // A percentage by the summary above, but no range is enforced here, so values outside
            // that range are stored too.
            Object.InnerRadius = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Indicates whether pie animates when updated.
        /// </summary>
        /// <param name="value">Value of the IsAnimated property.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder IsAnimated(bool value)
        {
            Object.IsAnimated = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the offset of pie from center as a percentage of the radius.
        /// </summary>
        /// <param name="value">Value of the Offset property.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder Offset(float value)
        {
            // Stored unchecked, like InnerRadius.
            Object.Offset = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets a value indicating whether slices are plotted in the opposite direction.
        /// </summary>
        /// <param name="value">Value of the Reversed property.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder Reversed(bool value)
        {
            Object.Reversed = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the distance in pixels to move the selected pie slice from the center of the pie.
        /// </summary>
        /// <param name="value">Value of the SelectedItemOffset property.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder SelectedItemOffset(float value)
        {
            // This value is in pixels, whereas Offset is a percentage of the radius; the two
            // should not be confused.
            Object.SelectedItemOffset = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets an expression indicating the position at which a pie slice is pulled out when it is selected.
        /// </summary>
        /// <param name="value">Value of the SelectedItemPosition property.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder SelectedItemPosition(C1.Web.Mvc.Chart.Position value)
        {
            Object.SelectedItemPosition = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the start angle of the pie.
        /// </summary>
        /// <param name="value">Value of the StartAngle property.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder StartAngle(float value)
        {
            // No normalisation is applied here; any float, including a negative one, is stored as
            // is.
            Object.StartAngle = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets the object to configure the data labels.
        /// </summary>
        /// <param name="build">Action to configure the data labels.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder DataLabel(Action<PieDataLabelBuilder> build)
        {
            // The action runs at once, on a builder that wraps the control's existing DataLabel
            // object. A null action throws a NullReferenceException when it is invoked.
            build(new PieDataLabelBuilder(Object.DataLabel));
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the initial index (position) of the selected data item.
        /// </summary>
        /// <param name="value">Value of the SelectedIndex property.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder SelectedIndex(int value)
        {
            // No bounds check is made against the data here, so -1 or an index past the end is
            // stored as given.
            Object.SelectedIndex = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets the name of the property or field used to create pie slices.
        /// </summary>
        /// <param name="value">Value of the Binding property.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder Binding(string value)
        {
            Object.Binding = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the text displayed at the center of the pie.
        /// </summary>
        /// <param name="value">Value of the InnerText property.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder InnerText(string value)
        {
            Object.InnerText = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Object for configuring the inner text style.
        /// </summary>
        /// <param name="build">Action to configure the inner text style.</param>
        /// <returns>TBuilder object</returns>
        public TBuilder InnerTextStyle(Action<SVGStyleBuilder> build)
        {
            // Same pattern as DataLabel: the action edits the existing InnerTextStyle object at
            // once.
            build(new SVGStyleBuilder(Object.InnerTextStyle));
            return this as TBuilder;
        }

        /// <summary>
        /// Configure at once <see cref="FlexPieBase{T}.Binding"/> and <see cref="FlexPieBase{T}.BindingName"/> properties.
        /// </summary>
        /// <param name="nameProperty">Property name for <see cref="FlexPieBase{T}.BindingName"/> property.</param>
        /// <param name="valueProperty">Property name for <see cref="FlexPieBase{T}.Binding"/> property.</param>
        /// <param name="readActionUrl">Url address which would be used to send requests to get data for chart.</param>
        public FlexPieBaseBuilder<T, TControl, TBuilder> Bind(string nameProperty, string valueProperty, string readActionUrl)
        {
            // Both binding names are assigned before delegating, so they are in place when the
            // inherited Bind overload runs. This overload returns the base builder type rather
            // than TBuilder.
            Object.BindingName = nameProperty;
            Object.Binding = valueProperty;
            return Bind(readActionUrl);
        }


        /// <summary>
        /// Configure at once <see cref="FlexPieBase{T}.Binding"/> and <see cref="FlexPieBase{T}.BindingName"/> properties
        /// and provide the local data source collection.
        /// </summary>
        /// <param name="nameProperty">Property name for <see cref="FlexPieBase{T}.BindingName"/> property.</param>
        /// <param name="valueProperty">Property name for <see cref="FlexPieBase{T}.Binding"/> property.</param>
        /// <param name="sourceCollection">The source collection of data.</param>
        public FlexPieBaseBuilder<T, TControl, TBuilder> Bind(string nameProperty, string valueProperty, IEnumerable<T> sourceCollection = null)
        {
            // Same order as the URL overload. The collection defaults to null when it is omitted,
            // and that null is forwarded to the inherited Bind unchanged.
            Object.BindingName = nameProperty;
            Object.Binding = valueProperty;
            return Bind(sourceCollection);
        }
    }
}
