/*
 * Declares a square annotation: a shape annotation sized by a single length.
 */
using System.ComponentModel;
namespace C1.UWP.Chart.Annotation
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface ISquare:IShape,IAnnotationBase,IStyleProvider{
        double Length { get; set; }
    }
}
