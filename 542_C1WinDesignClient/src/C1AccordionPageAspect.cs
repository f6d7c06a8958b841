/*
 * Gives control proxies an aspect that adds no members. Its exported factory creates one
 * C1AccordionPageAspect per proxy and accepts every ControlProxy, since SupportsProxy
 * unconditionally returns true.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;
using component = Microsoft.DotNet.DesignTools.Client.Proxies.ComponentProxy;

namespace C1.Win.Design.Client
{
  internal class C1AccordionPageAspect : ProxyAspect<ControlProxy>
  {
    public C1AccordionPageAspect(ControlProxy proxy) : base(proxy)
    {
    }

    [ExportProxyAspectFactory]
    private class Factory : Factory<C1AccordionPageAspect>
    {
      protected override C1AccordionPageAspect CreateProxyAspect(ControlProxy proxy) => new C1AccordionPageAspect(proxy);
      protected override bool SupportsProxy(ControlProxy proxy) => true;
    }
  }
}
