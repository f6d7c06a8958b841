using System;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Util
{
    /// <summary>
    /// Multiple dispatch protocol - native image of <see cref="C1Image"/>.
    /// </summary>
    public interface INativeImage : IDisposable
    {
        /// <summary>
        /// Gets a size of native image in pixels.
        /// </summary>
        /// <returns>Size.</returns>
        Size GetSize();
    }
}
