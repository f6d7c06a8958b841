/*
 * Declares a line annotation defined by start and end points plus the shared shape members.
 */
using System.ComponentModel;
namespace C1.UWP.Chart.Annotation
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface ILine:IShape,IAnnotationBase,IStyleProvider{
        _Point Start { get; set; }
        _Point End { get; set; }

    }
}
