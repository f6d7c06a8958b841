using System;
using System.Linq;
using System.Collections.Generic;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{

	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Polygon"/> type.
	/// </summary>
	public class PolygonBuilder : ShapeBuilder<Polygon, PolygonBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public PolygonBuilder(Polygon obj) : base(obj)
		{
		}

		/// <summary>
		/// Adds an item to the <see cref="Polygon.Points"></see> collection.
		/// </summary>
		/// <param name="point"></param>
		public PolygonBuilder AddPoint(DataPoint point)
		{
			// The instance is added as is, and null or duplicate points are not rejected.
			Object.Points.Add(point);
			return this;
		}

		/// <summary>
		/// Adds and configures a <see cref="DataPoint"></see> object for the
		/// <see cref="Polygon.Points"></see> collection.
		/// </summary>
		/// <param name="build"></param>
		public PolygonBuilder AddPoint(Action<DataPointBuilder> build)
		{
			// The point is built first and added only after the callback returns, so an exception
			// inside it adds nothing.
			DataPoint point = new DataPoint();
			build(new DataPointBuilder(point));
			Object.Points.Add(point);
			return this;
		}

		/// <summary>
		/// Adds an object to the <see cref="Polygon.Points"></see> collection.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public PolygonBuilder AddPoint(object x, object y)
		{
			// A new point is built from x and y, which are typed object and not checked.
			Object.Points.Add(new DataPoint(x, y));
			return this;
		}

		/// <summary>
		/// Adds objects to the <see cref="Polygon.Points"></see> collection.
		/// </summary>
		/// <param name="points"></param>
		public PolygonBuilder AddPoints(params DataPoint[] points)
		{
			// Points are added in the given order; an empty array adds nothing, while a null array
			// throws in ToList.
			Object.Points.AddRange(points.ToList());
			return this;
		}

		/// <summary>
		/// Adds a list of objects to the <see cref="Polygon.Points"></see> collection.
		/// </summary>
		/// <param name="points"></param>
		public PolygonBuilder AddPoints(IEnumerable<DataPoint> points)
		{
			// ToList enumerates the sequence once before AddRange, so lazy sources run only at
			// this point.
			Object.Points.AddRange(points.ToList());
			return this;
		}
	}
}
