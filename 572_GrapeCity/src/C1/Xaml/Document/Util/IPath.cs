using System;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Represents a geometry.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IPath : IDisposable
    {
        /// <summary>
        /// Retrieves the sink created when the geometry was opened.
        /// </summary>
        /// <returns>The path sink.</returns>
        IPathSink Open();

        /// <summary>
        /// Retrieves the bounds of the geometric object.
        /// </summary>
        /// <param name="matrix">Transformation applied to path points before retrieving area bounds.</param>
        /// <returns>Area bounds.</returns>
        Rect GetBounds(Windows.UI.Xaml.Media.Matrix matrix);
    }
}
