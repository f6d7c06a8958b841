using System.Collections.Generic;
using UIKit;
using CoreGraphics;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Defines a polygon in the annotation layer.
	/// </summary>
	public interface IPolygon : IShape
	{
		/// <summary>
		/// Gets a collection of points as vertices of the <see cref="IPolygon"/>.
		/// </summary>
		List<_Point> Points { get; }
	}
}
