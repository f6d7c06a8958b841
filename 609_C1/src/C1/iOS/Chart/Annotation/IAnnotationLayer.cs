using System.ComponentModel;
using C1.iOS.Core;

using System.Collections.ObjectModel;

namespace C1.iOS.Chart.Annotation
{
    /// <summary>
    /// Defines any object that can serve as a base for <see cref="AnnotationLayer"/> objects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAnnotationLayer
    {
        /// <summary>
        /// Get-only: add or remove annotations on this collection rather than replacing it.
        /// </summary>
        ObservableCollection<IAnnotationBase> Annotations { get; }
    }
}
