using System.ComponentModel;
using CoreGraphics;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// The flags that declare how an annotation shape is attached to the chart series.
	/// </summary>
	public enum AnnotationAttachment
	{
		/// <summary>
		/// The point of an annotation is measured by the index.
		/// </summary>
		DataIndex,

		/// <summary>
		/// The point of an annotation is specified by the data coordinate.
		/// </summary>
		DataCoordinate,

		/// <summary>
		/// The point of an annotation is specified relative to the whole plot rectangle.
		/// </summary>
		Relative,

		/// <summary>
		/// The point of an annotation is specified by absolute logical coordinate of the chart plot rectangle.
		/// </summary>
		Absolute
	}

	/// <summary>
	/// The flags that declare relative positions in the annotation layer.
	/// </summary>
	public enum AnnotationPosition
	{
		/// <summary>
		/// The center of an annotation.
		/// </summary>
		Center = 0,

		/// <summary>
		/// The top of an annotation.
		/// </summary>
		Top = 1,

		/// <summary>
		/// The bottom of an annotation.
		/// </summary>
		Bottom = 2,

		/// <summary>
		/// The values are bit flags (Top = 1, Bottom = 2, Left = 4, Right = 8), so they combine;
		/// for example, Top | Left = 5. Center is 0, meaning no flag.
		/// </summary>
		Left = 4,
		Right = 8,
	}

	/// <summary>
	/// Defines any object that can serve as a base for <see cref="AnnotationBase"/> objects.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IAnnotationBase : IStyleProvider
	{
		/// <summary>
		/// Sets how Location and shape points are read: as an offset from a data point, as data
		/// values, as fractions of the plot, or as plot pixels. DataIndex is 0 and is the default.
		/// </summary>
		AnnotationAttachment Attachment { get; set; }

		AnnotationPosition Position { get; set; }

		/// <summary>
		/// Gets or sets the location of an <see cref="AnnotationBase"/>. 
		/// The default value is 0, 0.
		/// </summary>
		_Point Location { get; set; }

		/// <summary>
		/// Used only with DataIndex. Outside the range of the series' values, the position cannot
		/// be computed.
		/// </summary>
		int PointIndex { get; set; }

		/// <summary>
		/// Gets or sets a index of a series in chart to which the annotation is bound.
		/// </summary>
		int SeriesIndex { get; set; }

		/// <summary>
		/// Gets or sets a tooltip text for an annotation.
		/// </summary>
		string TooltipText { get; set; }

		/// <summary>
		/// Returns the measured size of the <see cref="IAnnotationBase"/>, 
		/// which is used for the layout when positioning <see cref="FlexChart"/> elements.
		/// </summary>
		/// <returns>The measured size of the <see cref="IAnnotationBase"/>, which is used for the layout.</returns>
		_Size GetSize();
	}
}
