/*
 * Abstract base for renderers. Subclasses must supply SetCanvas, while the begin/end drawing hooks
 * and Dispose default to doing nothing.
 */
using System;
using Android.Widget;
using Android.Graphics;

namespace C1.Android.Core
{
    abstract class RenderHelper : IDisposable
    {
        internal abstract void SetCanvas(FrameLayout canvas);

        internal virtual void BeginDraw(bool redrawAll, Color? brush, C1Size arrangeSize)
        {
            
        }

        internal virtual void EndDraw()
        {
            
        }

        public virtual void Dispose()
        {

        }
    }
}
