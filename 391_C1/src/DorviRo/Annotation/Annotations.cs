using System.Linq;
using Windows.Foundation;

namespace DorviRo.Annotation
{
    /// <summary>
    /// Defines an interface that must be implemented by all annotation including layer.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IAnnotationBase : IStyleProvider
    {
        /// <summary>
        /// Gets or sets the attachment mode of the annotation.
        /// </summary>
        AnnotationAttachment Attachment { get; set; }
        /// <summary>
        /// Gets or sets the location of the annotation.
        /// </summary>
        _Point Location
        {
            // How Location is read depends on Attachment. With DataCoordinate it is in data units.
            // With Relative each part runs from zero to one, so (0.5, 0.5) is the centre of the
            // series plot rectangle, and NaN leaves that axis to Position. With Absolute it is in
            // screen coordinates relative to the series plot rectangle. With DataIndex the anchor
            // comes from PointIndex instead.
            get; set;
        }
        /// <summary>
        /// Gets or sets the position of the annotation.
        /// </summary>
        AnnotationPosition Position { get; set; }
        /// <summary>
        /// Gets or sets the point index to which the annotation is attached. Used only in data index mode (<see cref="Attachment"/> = Annotation.AnnotationAttachment.DataIndex).
        /// </summary>
        int PointIndex { get; set; }
        /// <summary>
        /// Gets or sets the series index associated to the annotation.
        /// </summary>
        /// <remarks>
        /// Set this value to the zero-based index of the series in the <see cref="FlexChartCore.Series"/> collection.
        /// Set to -1 (default) to associate the annotation to the container control itself.
        /// </remarks>
        int SeriesIndex { get; set; }
        ///<summary>
        /// Gets the size of the annotation. 
        /// </summary>
        /// <returns>The size of the annotation.</returns>
        _Size GetSize();
        /// <summary>
        /// Gets the bounds of the annotation. 
        /// </summary>
        _Rect Bounds { get; }
        /// <summary>
        /// Gets or sets the tooltip content of the annotation.
        /// </summary>
        string TooltipText { get; set; }
        /// <summary>
        /// Calculates the distance of annotation from the specified location.
        /// </summary>
        /// <param name="x">The x-coordinate.</param>
        /// <param name="y">The y-coordinate.</param>
        /// <returns>The distance from annotation to the specified location.</returns>
        double Distance(double x, double y);
    }

    /// <summary>
    /// Defines the position of an object relative to specific anchor.
    /// </summary>
    public enum AnnotationPosition
    {
        /// <summary>
        /// Position the object over the anchor such that its center is aligned with the anchor center.
        /// </summary>
        Center = 0,
        /// <summary>
        /// Position the object above the anchor such that its bottom is aligned with the top of the anchor.    
        /// </summary>
        Top = 1,
        /// <summary>
        /// Position the object below the anchor such that its top is aligned with the bottom of the anchor.    
        /// </summary>
        Bottom = 2,
        /// <summary>
        /// Position the object to the left of the anchor such that its right side is aligned with the left side of the anchor.
        /// </summary>
        Left = 4,
        /// <summary>
        /// Position the object to the right of the anchor such that its left side is aligned with the right side of the anchor.    
        /// </summary>
        Right = 8,
    }

    /// <summary>
    /// Defines the attachment mode used to determine the anchor point of an annotation.
    /// </summary>
    public enum AnnotationAttachment
    {
        /// <summary>
        /// Attach the annotation to the specified data point.
        /// </summary>
        /// <remarks>
        /// The annotation location is specified with the <see cref="IAnnotationBase.PointIndex"/> property.
        /// </remarks>
        DataIndex = 0,
        /// <summary>
        /// Attach the annotation to the specified data coordinate.
        /// </summary>
        /// <remarks>
        /// The annotation location is specified with the <see cref="IAnnotationBase.Location"/> property.
        /// </remarks>
        DataCoordinate = 1,
        /// <summary>
        /// Attach the annotation to a relative position in the series. 
        /// </summary>
        /// <remarks>
        /// The annotation location is specified using the <see cref="IAnnotationBase.Location"/> property. Values  must 
        /// be between zero and one. Use NaN to ignore the position in one of the axes. 
        /// <para>For example, set the location to (0.5, 0.5) to align the annotation to the center of the series plot rectangle,
        /// or (double.NaN, 0) to align the annotation at the top of the series plot rectangle, with horizontal position 
        /// determined by the <see cref="IAnnotationBase.Position"/> property.</para>
        /// </remarks>
        Relative = 2,
        /// <summary>
        /// Attach the annotation to an absolute position in the series. 
        /// </summary>
        /// <remarks>
        /// The annotation location is specified using the <see cref="IAnnotationBase.Location"/> property. Values
        /// are specified in screen coordinates relative to the series plot rectangle.
        /// </remarks>
        Absolute = 3
    }

    /// <summary>
    /// Defines an interface that must be implemented by all shapes and text annotation.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IShape : IAnnotationBase, IStyleProvider
    {
        /// <summary>
        /// Gets or sets the value corresponding to the <see cref="Content"/> property of the annotation.
        /// </summary>
        string Content { get; set; }
    }

    /// <summary>
    /// Defines an annotation that draws a circle in the view.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public interface ICircle : IShape, IAnnotationBase, IStyleProvider
    {
        /// <summary>
        /// Gets or sets the radius of the circle.
        /// </summary>
        double Radius { get; set; }
    }

    /// <summary>
    /// Defines an annotation that draws a ellipse in the view.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IEllipse : IShape, IAnnotationBase, IStyleProvider
    {
        /// <summary>
        /// Gets or sets the width of the ellipse.
        /// </summary>
        double Width { get; set; }
        /// <summary>
        /// Gets or sets the height of the ellipse.
        /// </summary>
        double Height { get; set; }
    }

    /// <summary>
    /// Defines an annotation that draws an image in the view.
    /// </summary>
    public interface IImage : IAnnotationBase, IStyleProvider
    {
        /// <summary>
        /// Gets or sets the width to draw the image.
        /// </summary>
        double Width { get; set; }
        /// <summary>
        /// Gets or sets the height to draw the image.
        /// </summary>
        double Height { get; set; }
        /// <summary>
        /// Gets or sets the source image to draw as the annotation.
        /// </summary>
        object SourceImage { get; set; }
    }

    /// <summary>
    /// Defines an annotation that draws a line in the view.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public interface ILine : IShape, IAnnotationBase, IStyleProvider
    {
        /// <summary>
        /// Gets or sets the starting point of the line.
        /// </summary>
        _Point Start { get; set; }
        /// <summary>
        /// Gets or sets the ending point of the line.
        /// </summary>
        _Point End { get; set; }
    }

    /// <summary>
    /// Defines an annotation that draws a polygon in the view.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IPolygon : IShape, IAnnotationBase, IStyleProvider
    {
        /// <summary>
        /// Gets the collection of points used to draw the polygon.
        /// </summary>
        System.Collections.Generic.List<_Point> Points { get; }

        /// <summary>
        /// Gets or sets the center point of the polygon content.
        /// </summary>
        _Point? ContentCenter { get; set; }
    }

    /// <summary>
    /// Defines an annotation that draws a rectangle in the view.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IRectangle : IShape, IAnnotationBase, IStyleProvider
    {
        /// <summary>
        /// Gets or sets the width of the rectangle.
        /// </summary>
        double Width { get; set; }
        /// <summary>
        /// Gets or sets the height of the rectangle.
        /// </summary>
        double Height { get; set; }
    }

    /// <summary>
    /// Defines an annotation that draws a square in the view.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public interface ISquare : IShape, IAnnotationBase, IStyleProvider
    {
        /// <summary>
        /// Gets or sets the length of the square.
        /// </summary>
        double Length { get; set; }
    }

    /// <summary>
    /// Defines an annotation that draws a text in the view.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IText : IAnnotationBase, IStyleProvider
    {
        /// <summary>
        /// Gets or sets the text corresponding to the <see cref="Content"/> property of the annotation.
        /// </summary>
        string Content { get; set; }
    }

    /// <summary>
    /// Defines a layer of annotations.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IAnnotationLayer
    {
        /// <summary>
        /// Gets an <see cref="System.Collections.ObjectModel.ObservableCollection{DorviRo.Annotation.IAnnotationBase}"/> 
        /// object representing the collection of annotation objects contained in this layer.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<IAnnotationBase> Annotations { get; }
    }

}
