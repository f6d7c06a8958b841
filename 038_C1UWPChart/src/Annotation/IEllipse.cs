/*
 * Declares an ellipse annotation: a shape annotation sized by separate width and height.
 */
using System.ComponentModel;
namespace C1.UWP.Chart.Annotation
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IEllipse :IShape,IAnnotationBase,IStyleProvider{
        double Width { get; set; }
        double Height { get; set; }
    }
}
