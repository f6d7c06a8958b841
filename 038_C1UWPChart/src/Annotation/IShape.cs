/*
 * Declares the base for shape annotations, adding text content to the common annotation members.
 */
using System.ComponentModel;
namespace C1.UWP.Chart.Annotation
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IShape:IAnnotationBase,IStyleProvider{
        string Content { get; set; }
    }
}
