using System;
using CoreGraphics;
using UIKit;

namespace C1.iOS.Core
{
    /// <summary>
    /// Lifecycle hooks called around drawing. The default implementations do nothing, so subclasses
    /// override only the phases they need.
    /// </summary>
    internal abstract class RenderHelper : IDisposable
    {
        #region RenderHelper object model

        /// <summary>
        /// Called when the canvas becomes available or unavailable.
        /// </summary>
        /// <param name="canvas">Canvas that has become available.</param>
        internal abstract void SetCanvas(UIView canvas);

        /// <summary>
        /// Called before a draw operation resumes.
        /// </summary>
        /// <param name="redrawAll">True if all layers must be redrawn.</param>
        /// <param name="brush">Fill to use when clearing dirty rectangles.</param>
        /// <param name="arrangeSize">Size of canvas for clearing.</param>
        internal virtual void BeginDraw(bool redrawAll, UIColor brush, CGSize arrangeSize)
        {
        }

        /// <summary>
        /// Called after an incremental draw operation is done.
        /// </summary>
        internal virtual void EndDraw()
        {
        }

        /// <summary>
        /// The default disposal does nothing; subclasses that hold native resources override it.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion
    }
}
