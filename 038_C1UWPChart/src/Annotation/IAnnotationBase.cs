/*
 * Declares the members every chart annotation shares: how it is attached and positioned, its
 * location, its series and point indexes, tooltip text and measured size, plus named styles
 * through IStyleProvider.
 */
using System.ComponentModel;
namespace C1.UWP.Chart.Annotation
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IAnnotationBase : IStyleProvider
    {

        AnnotationAttachment Attachment { get; set; }
        AnnotationPosition Position { get; set; }
        _Point Location { get; set; }
        int PointIndex { get; set; }
        int SeriesIndex { get; set; }
        string TooltipText { get; set; }
        _Size GetSize();
    }
}
