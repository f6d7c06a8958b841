/*
 * Declares the chart side of custom rendering: attach an engine, render at an integer width and
 * height, and detach.
 */
using System.ComponentModel;
using C1.UWP.Core;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface ISupportCustomRenderEngine
    {
        void Attach(ICustomRenderEngine engine);
        void Render(IRenderEngine engine, int w,int h);
        void Detach();
    }
}
