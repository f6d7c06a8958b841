/*
 * Enumerates the four values an annotation's Attachment property can take.
 */
namespace C1.UWP.Chart.Annotation
{
    public enum AnnotationAttachment
    {
        DataIndex,
        DataCoordinate,
        Relative,
        Absolute
    }
}
