using System;

namespace C1.Win.BeldaTor.Util
{
    /// <summary>
    /// Multiple dispatch protocol - native object that implements <see cref="C1GraphicsPath"/>.
    /// </summary>
    public interface IPath : IDisposable
    {
        /// <summary>
        /// Open path.
        /// </summary>
        /// <returns>New path sink object.</returns>
        IPathSink Open();
    }
}
