using System;
using System.Web.Mvc;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a <see cref="FlexRadar{T}"/> control using a fluent interface.
    /// </summary>
    /// <typeparam name="T">Type T parameter.</typeparam>
    public class FlexRadarBuilder<T> : FlexChartCoreBuilder<T, FlexRadar<T>, FlexRadarBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexRadarBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        public FlexRadarBuilder(FlexRadar<T> component) : base(component)
        {
        }

        /// <summary>
        /// Sets the value of the <see cref="FlexRadar{T}.ChartType"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public FlexRadarBuilder<T> ChartType(RadarChartType value) {
            // Every setter here writes straight to the wrapped FlexRadar and returns this same
            // builder, so calls chain and a later call to the same setter overwrites an earlier
            // one.
            Object.ChartType = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="FlexRadar{T}.Reversed"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public FlexRadarBuilder<T> Reversed(bool value) {
            Object.Reversed = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="FlexRadar{T}.Stacking"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public FlexRadarBuilder<T> Stacking(Stacking value) {
            Object.Stacking = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="FlexRadar{T}.StartAngle"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public FlexRadarBuilder<T> StartAngle(int value) {
            // No range check happens here; any int, including negatives or values above 360, is
            // passed through unchanged.
            Object.StartAngle = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the value of the <see cref="FlexRadar{T}.TotalAngle"/> property.</para>
        /// </summary>
        /// <param name="value">The property value to set.</param>
        public FlexRadarBuilder<T> TotalAngle(int value) {
            // Like StartAngle, the value is stored as given without validation.
            Object.TotalAngle = value;
            return this;
        }

        /// <summary>
        /// <para>Defines a collection of <see cref="FlexRadarSeries{T}"/>.</para>
        /// </summary>
        /// <param name="build">
        /// <para>Builder for a collection of <see cref="FlexRadarSeries{T}"/>.</para>
        /// </param>
        /// <returns>Current builder.</returns>
        public FlexRadarBuilder<T> Series(Action<SeriesListBaseFactory<T, FlexRadar<T>, FlexRadarSeries<T>, FlexRadarSeriesBuilder<T>, RadarChartType>> build) {
            // The factory works over the chart's own Series collection and the chart itself, and
            // build runs at once, so series it adds are on this FlexRadar before the method
            // returns. A null build throws NullReferenceException.
            build(new SeriesListBaseFactory<T, FlexRadar<T>, FlexRadarSeries<T>, FlexRadarSeriesBuilder<T>, RadarChartType>(Object.Series, Object));
            return this;
        }

    }
}
