/*
 * Position values for an annotation; Center is zero and each other member is a distinct power of
 * two.
 */
namespace C1.UWP.Chart.Annotation
{
    public enum AnnotationPosition
    {
        Center = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8
    }
}
