using C1.Web.Mvc.Chart;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents a <see cref="C1.Web.Mvc.Chart.Polygon"/> builder.
    /// </summary>
    public class PolygonBuilder : ShapeBuilder<C1.Web.Mvc.Chart.Polygon, PolygonBuilder>
    {
        /// <summary>
        /// Adds a point to the <see cref="C1.Web.Mvc.Chart.Polygon"/>.
        /// </summary>
        /// <param name="point">The <see cref="C1.Web.Mvc.DataPoint"/> to add.</param>
        /// <returns>The current builder.</returns>
        public PolygonBuilder AddPoint(C1.Web.Mvc.DataPoint point)
        {
            this.Object.Points.Add(point);
            return this;
        }

        /// <summary>
        /// Adds a point to the <see cref="C1.Web.Mvc.Chart.Polygon"/>.
        /// </summary>
        /// <param name="build">The callback function holding <see cref="DataPointBuilder"/> that could be used to add a <see cref="C1.Web.Mvc.DataPoint"/>.</param>
        /// <returns>The current builder.</returns>
        public PolygonBuilder AddPoint(Action<DataPointBuilder> build)
        {
            // A fresh point is created for each call, so the delegate cannot change points that
            // were added earlier.
            var p = new C1.Web.Mvc.DataPoint();
            build(new DataPointBuilder(p));
            this.Object.Points.Add(p);
            return this;
        }

        /// <summary>
        /// Adds a point to the <see cref="C1.Web.Mvc.Chart.Polygon"/>.
        /// </summary>
        /// <param name="x">The X value of the <see cref="C1.Web.Mvc.DataPoint"/> to add.</param>
        /// <param name="y">The Y value of the <see cref="C1.Web.Mvc.DataPoint"/> to add.</param>
        /// <returns>The current builder.</returns>
        public PolygonBuilder AddPoint(object x, object y)
        {
            this.Object.Points.Add(new C1.Web.Mvc.DataPoint(x, y));
            return this;
        }

        /// <summary>
        /// Adds points to the <see cref="C1.Web.Mvc.Chart.Polygon"/>.
        /// </summary>
        /// <param name="points">The points to add.</param>
        /// <returns>The current builder.</returns>
        public PolygonBuilder AddPoints(params C1.Web.Mvc.DataPoint[] points)
        {
            // A null array throws on ToList; an empty array adds nothing.
            this.Object.Points.AddRange(points.ToList());
            return this;
        }

        /// <summary>
        /// Adds a collection of points to the <see cref="C1.Web.Mvc.Chart.Polygon"/>.
        /// </summary>
        /// <param name="points">The collection of points to add.</param>
        /// <returns>The current builder.</returns>
        public PolygonBuilder AddPoints(IEnumerable<C1.Web.Mvc.DataPoint> points)
        {
            // ToList takes a snapshot, so a lazy sequence is evaluated once, at the moment of this
            // call.
            this.Object.Points.AddRange(points.ToList());
            return this;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonBuilder"/> class.
        /// </summary>
        /// <param name="obj">The instance to configure.</param>
        public PolygonBuilder(C1.Web.Mvc.Chart.Polygon obj) : base(obj)
        {
        }
    }
}
