using System.Collections.Generic;

namespace C1.Web.Mvc.Chart
{
	/// <summary>
	/// Represents a polygon shape annotation. 
	/// </summary>
	public class Polygon : Shape
	{
		List<DataPoint> _points;

		#region ** object model
		List<DataPoint> _GetPoints()
		{
			// Created lazily, and there is no setter, so callers add points to this list instead
			// of replacing it.
			return _points ?? (_points = new List<DataPoint>());
		}

		void Initialize()
		{
		}
		#endregion ** object model

		/// <summary>
		/// Gets or sets the X and Y coordinates of the points that define the polygon.
		/// </summary>
		public List<DataPoint> Points { get { return _GetPoints(); } }
	}
}
