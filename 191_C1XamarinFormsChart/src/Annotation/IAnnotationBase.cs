/*
 * Declares the contracts for chart annotations. A common base carries the attachment mode,
 * position, location, point and series indices, tooltip, size, visibility and enabled state.
 * Shape-specific interfaces (circle, ellipse, line, polygon, rectangle, square) extend it through
 * IShape, which adds text content, while IImage and IText extend the base directly.
 * IAnnotationLayer exposes annotations as an observable collection, and the internal
 * IAnnotationBase2 links an annotation back to an AnnotationLayer.
 */
namespace C1.Xamarin.Forms.Chart.Annotation
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Xamarin.Forms;

    public enum AnnotationAttachment
    {
        DataIndex = 0,
        DataCoordinate = 1,
        Relative = 2,
        Absolute = 3
    }

    /// <summary>
    /// Apart from Center at zero, each value is a separate bit, so a combination such as Top |
    /// Right evaluates to 1 | 8 = 9.
    /// </summary>
    public enum AnnotationPosition
    {
        Center = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8
    }

    /// <summary>
    /// Provides the visual elements of DorviRo.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAnnotationBase : IStyleProvider
    {
        AnnotationAttachment Attachment { get; set; }

        AnnotationPosition Position { get; set; }

        /// <summary>
        /// Location is a _Point, while PointIndex and SeriesIndex below give a second way of
        /// referring to data.
        /// </summary>
        _Point Location { get; set; }

        int PointIndex { get; set; }

        int SeriesIndex { get; set; }
 
        string TooltipText { get; set; }

        _Size GetSize();

        bool IsVisible { get; set; }

        bool IsEnabled { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAnnotationLayer
    {
        System.Collections.ObjectModel.ObservableCollection<IAnnotationBase> Annotations { get; }
    }

    interface IAnnotationBase2
    {
        AnnotationLayer AnnotationLayer { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICircle : IShape, IAnnotationBase
    {
        double Radius { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IEllipse : IShape, IAnnotationBase
    {
        double Width { get; set; }

        double Height { get; set; }
    }

    public interface IImage : IAnnotationBase, IStyleProvider
    {
        object SourceImage { get; set; }

        double Width { get; set; }

        double Height { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ILine : IShape, IAnnotationBase
    {
        _Point Start { get; set; }

        _Point End { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPolygon : IShape, IAnnotationBase
    {
        /// <summary>
        /// Only a getter is declared, so callers change the points by editing the returned list
        /// rather than by assigning a new one.
        /// </summary>
        List<_Point> Points { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRectangle : IShape, IAnnotationBase
    {
        double Width { get; set; }

        double Height { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IShape : IAnnotationBase
    {
        string Content { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISquare : IShape, IAnnotationBase
    {
        double Length { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IText : IAnnotationBase, IStyleProvider
    {
        string Content { get; set; }
    }
}
