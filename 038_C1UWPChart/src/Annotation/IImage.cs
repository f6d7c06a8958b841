/*
 * Declares an image annotation with an untyped source image and its width and height.
 */
namespace C1.UWP.Chart.Annotation
{
    public partial interface IImage : IAnnotationBase, IStyleProvider
    {
        object SourceImage { get; set; }
        double Width { get; set; }
        double Height { get; set; }
    }
}
