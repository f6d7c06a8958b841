using C1.Web.Mvc.Chart;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the <see cref="FlexMapBuilder{T}"/> that configures <see cref="FlexMap{T}" />.
    /// </summary>
    public class FlexMapBuilder<T> : FlexChartBaseBuilder<T, FlexMap<T>, FlexMapBuilder<T>>
    {
        /// <summary>
        /// Allows users to get embedded <see cref="MapLayerBaseBuilder{T, TControl, TBuilder}"/> elements.
        /// </summary>
        /// <param name="build"> Build function.
        /// Accepts parameter of type <see cref="MapLayerListFactory{T, TOwner, TMapLayer}"/> from which you can access predefined embedded map layers. 
        /// </param>
        public FlexMapBuilder<T> Layers(Action<C1.Web.Mvc.Fluent.MapLayerListFactory<T, FlexMap<T>, C1.Web.Mvc.MapLayerBase<T>>> build)
        {
            // The factory writes into the map's own Layers list and gets the map as owner, so
            // added layers are linked to this map.
            build(new C1.Web.Mvc.Fluent.MapLayerListFactory<T, FlexMap<T>, C1.Web.Mvc.MapLayerBase<T>>(this.Object.Layers, this.Object));
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexMapBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">A <see cref="FlexMap{T}"/> object to build upon..</param>
        public FlexMapBuilder(FlexMap<T> component) : base(component)
        {
        }

        /// <summary>
        /// Gets or sets the zoom setting of the current extent.
        /// </summary>
        /// <param name="value">The zoom setting value.</param>
        /// <example>
        /// razor
        /// <code lang="CS">
        /// &lt;div class="example_box"&gt;
        ///     @(Html.C1().FlexMap&lt;Country&gt;()
        ///     .Bind("_NAME", Model.Counties)
        ///    .Center(new C1.Web.Mvc.DataPoint(77, 22))
        ///    .Zoom(2)
        ///     .Layers(layers =>
        ///     {
        ///         layers.AddGeoMapLayer().Url("~/ne_50m_admin_1_states_provinces.json");
        ///     })
        /// )
        /// &lt;/div&gt;
        /// </code>
        /// </example>
        public FlexMapBuilder<T> Zoom(float value)
        {
            // The value is stored without a range check.
            Object.Zoom = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a <see cref="C1.Web.Mvc.DataPoint" /> that indicates the center of displaying map.
        /// </summary>
        /// <param name="value">A <see cref="C1.Web.Mvc.DataPoint" /> that indicates the center of displaying map.
        /// </param>
        /// <example>
        /// <code lang="CS">
        /// &lt;div class="example_box"&gt;
        ///     @(Html.C1().FlexMap&lt;Country&gt;()
        ///     .Bind("_NAME", Model.Counties)
        ///    .Center(new C1.Web.Mvc.DataPoint(77, 22))
        ///    .Zoom(2)
        ///     .Layers(layers =>
        ///     {
        ///         layers.AddGeoMapLayer().Url("~/ne_50m_admin_1_states_provinces.json");
        ///     })
        /// )
        /// &lt;/div&gt;
        /// </code>
        /// </example>
        public FlexMapBuilder<T> Center(C1.Web.Mvc.DataPoint value)
        {
            Object.Center = value;
            return this;
        }
    }
}
