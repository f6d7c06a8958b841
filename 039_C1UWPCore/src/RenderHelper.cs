// Joined from the Android and iOS cores' RenderHelper (003_C1AndroidCore, 032_C1iOSCore): the same drawing
// lifecycle hooks, on the UWP canvas, brush and size types that RenderEngine overrides.
using System;
using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Core
{
    /// <summary>
    /// Lifecycle hooks called around drawing. The default implementations do nothing, so subclasses
    /// override only the phases they need.
    /// </summary>
    internal abstract class RenderHelper : IDisposable
    {
        /// <summary>
        /// Called when the canvas becomes available.
        /// </summary>
        internal abstract void SetCanvas(Canvas canvas);

        /// <summary>
        /// Called before a draw operation resumes.
        /// </summary>
        /// <param name="redrawAll">True if all layers must be redrawn.</param>
        /// <param name="brush">Fill to use when clearing dirty rectangles.</param>
        /// <param name="arrangeSize">Size of canvas for clearing.</param>
        internal virtual void BeginDraw(bool redrawAll, Brush brush, Size arrangeSize)
        {
        }

        /// <summary>
        /// Called after an incremental draw operation is done.
        /// </summary>
        internal virtual void EndDraw()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
