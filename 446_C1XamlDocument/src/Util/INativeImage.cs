/*
 * A disposable image that reports its size as a Windows.Foundation.Size.
 */
using System;
using System.ComponentModel;

using Windows.Foundation;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INativeImage : IDisposable
    {
        Size GetSize();
    }
}
