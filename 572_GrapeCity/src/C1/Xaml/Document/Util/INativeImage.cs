using System;
using System.ComponentModel;
using Windows.Foundation;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Provides functionality necessary to access C1Image internals/stuff.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface INativeImage : IDisposable
    {
        /// <summary>
        /// Returns the image size; the image is IDisposable and must be disposed by its owner.
        /// </summary>
        Size GetSize();
    }
}
