/*
 * Declares a text annotation carrying string content; it derives from IAnnotationBase directly,
 * not from IShape.
 */
using System.ComponentModel;
namespace C1.UWP.Chart.Annotation
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IText:IAnnotationBase,IStyleProvider{
        string Content { get; set; }

    }
}
