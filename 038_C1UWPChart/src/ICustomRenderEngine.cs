/*
 * Declares a render engine that can be attached to a chart and later detached.
 */
using System.ComponentModel;
using C1.UWP.Core;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface ICustomRenderEngine : IRenderEngine
    {
        void Attach(IChart chart);
        void Detach();
    }
}
