/*
 * Declares a rectangle annotation: a shape annotation sized by width and height.
 */
using System.ComponentModel;
namespace C1.UWP.Chart.Annotation
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IRectangle:IShape,IAnnotationBase,IStyleProvider{
        double Width { get; set; }
        double Height { get; set; }

    }
}
