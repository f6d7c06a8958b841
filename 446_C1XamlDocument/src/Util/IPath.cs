/*
 * A disposable path whose geometry is written through the IPathSink that Open returns.
 */
using System;
using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPath : IDisposable
    {
        IPathSink Open();
    }
}
