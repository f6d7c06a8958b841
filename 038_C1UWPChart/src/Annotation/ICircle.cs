/*
 * Declares a circle annotation: a shape annotation with a settable radius.
 */
using System.ComponentModel;
namespace C1.UWP.Chart.Annotation
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface ICircle:IShape,IAnnotationBase,IStyleProvider{
        double Radius { get; set; }

    }
}
