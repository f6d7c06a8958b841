/*
 * Declares a layer that exposes its annotations as an observable collection, so additions and
 * removals raise change notifications.
 */
using System.ComponentModel;
using C1.UWP;
using System.Collections.ObjectModel;
namespace C1.UWP.Chart.Annotation
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IAnnotationLayer
    {
        ObservableCollection<IAnnotationBase> Annotations { get; }
    }
}
