using System.Collections.Generic;

using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a polygon shape annotation.
	/// </summary>
	[C1TagHelperName("c1-annotation-polygon")]
	public class Polygon : Shape
	{
		/// <summary>
		/// Created on first read, so an instance that never touches Points holds no list.
		/// </summary>
		private List<DataPoint> _points;
		private List<DataPoint> _GetPoints()
		{
			// Never returns null; the list is created once and the same instance is handed out
			// afterwards, so callers add points to it directly.
			return _points ?? (_points = new List<DataPoint>());
		}

		private void Initialize()
		{}
		/// <summary>
		/// Gets the points that make up the polygon.
		/// </summary>
		/// <remarks>
		/// If attachment is relative to the chart, the values should be in the range 0 - 1.
		/// </remarks>
		[C1HtmlHelperConverter(typeof(DataPointsHtmlHelperConverter))]
		[C1TagHelperIsAttribute(false)]
		[C1Description("Polygon_Points")]
		public List<DataPoint> Points
		{
			get
			{
				return this._GetPoints();
			}
		}

	}
}
