/*
 * Declares a polygon annotation whose vertices sit in a get-only list, so callers change the list
 * in place rather than replace it.
 */
using System.Collections.Generic;
using System.ComponentModel;
namespace C1.UWP.Chart.Annotation
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IPolygon:IShape,IAnnotationBase,IStyleProvider{
        List<_Point> Points { get; }
    }
}
