using C1.Web.Mvc.Chart;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="BoxWhisker`1"/> object.
    /// </summary>
    public class BoxWhiskerBuilder<T> : ExtraSeriesBuilder<T, BoxWhisker<T>, BoxWhiskerBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoxWhiskerBuilder`1"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="BoxWhisker`1"/> object to be extended.</param>
        public BoxWhiskerBuilder(BoxWhisker<T> obj) : base(obj) { }

        /// <summary>
        /// Sets the value of the <see cref="BoxWhiskerBuilder`1.GapWidth"/> property for the <see cref="BoxWhisker`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate size of the gap between adjacent boxes</param>
        public BoxWhiskerBuilder<T> GapWidth(float value)
        {
            // The float is stored as given with no range check.
            Object.GapWidth = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BoxWhiskerBuilder`1.GroupWidth"/> property for the <see cref="BoxWhisker`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the size of the box width.</param>
        public BoxWhiskerBuilder<T> GroupWidth(float value)
        {
            Object.GroupWidth = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BoxWhiskerBuilder`1.MeanLineStyle"/> property for the <see cref="BoxWhisker`1"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="SVGStyle"/>.</param>
        public BoxWhiskerBuilder<T> MeanLineStyle(Action<SVGStyleBuilder> build)
        {
            // The action edits the existing MeanLineStyle object in place, so repeated calls
            // accumulate settings rather than starting over.
            build(new SVGStyleBuilder(Object.MeanLineStyle));
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BoxWhiskerBuilder`1.MeanMarkerStyle"/> property for the <see cref="BoxWhisker`1"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="SVGStyle"/>.</param>
        public BoxWhiskerBuilder<T> MeanMarkerStyle(Action<SVGStyleBuilder> build)
        {
            // Same in-place editing as MeanLineStyle, applied to the marker style.
            build(new SVGStyleBuilder(Object.MeanMarkerStyle));
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BoxWhiskerBuilder`1.QuartileCalculation"/> property for the <see cref="BoxWhisker`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that determine the method used to calculate the first and third quartiles.</param>
        public BoxWhiskerBuilder<T> QuartileCalculation(QuartileCalculation value)
        {
            Object.QuartileCalculation = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BoxWhiskerBuilder`1.ShowInnerPoints"/> property for the <see cref="BoxWhisker`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate whether data points will be drawn.</param>
        public BoxWhiskerBuilder<T> ShowInnerPoints(bool value)
        {
            // Each Show* setter only records a flag; a later call for the same flag overrides the
            // earlier one.
            Object.ShowInnerPoints = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BoxWhiskerBuilder`1.ShowMeanLine"/> property for the <see cref="BoxWhisker`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate whether mean line will be drown.</param>
        public BoxWhiskerBuilder<T> ShowMeanLine(bool value)
        {
            Object.ShowMeanLine = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BoxWhiskerBuilder`1.ShowMeanMarker"/> property for the <see cref="BoxWhisker`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate whether mean marker will be drown.</param>
        public BoxWhiskerBuilder<T> ShowMeanMarker(bool value)
        {
            Object.ShowMeanMarker = value;
            return this;
        }

        /// <summary>
        /// Sets the value of the <see cref="BoxWhiskerBuilder`1.ShowOutliers"/> property for the <see cref="BoxWhisker`1"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate whether outliers points will be displayed.</param>
        public BoxWhiskerBuilder<T> ShowOutliers(bool value)
        {
            Object.ShowOutliers = value;
            return this;
        }
    }
}
