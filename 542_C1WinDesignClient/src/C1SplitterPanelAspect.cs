/*
 * Defines an aspect with no members beyond the proxy it wraps, plus a factory whose SupportsProxy
 * accepts any ControlProxy it is offered.
 */
namespace C1.Win.Design.Client
{
    using Microsoft.DotNet.DesignTools.Client.Proxies;
    internal class C1SplitterPanelAspect : ProxyAspect<ControlProxy>
    {
        public C1SplitterPanelAspect(ControlProxy proxy) : base(proxy)
        {
        }
        [ExportProxyAspectFactory]
        private class Factory : Factory<C1SplitterPanelAspect>
        {
            protected override C1SplitterPanelAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1SplitterPanelAspect(proxy);
            }
            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }
        }
    }
}
