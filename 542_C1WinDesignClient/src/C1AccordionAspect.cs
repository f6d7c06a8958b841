/*
 * Attaches an aspect with no members of its own to control proxies. The nested exported factory
 * builds a C1AccordionAspect for any ControlProxy it is offered, because SupportsProxy returns
 * true without checking anything.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;
using component = Microsoft.DotNet.DesignTools.Client.Proxies.ComponentProxy;

namespace C1.Win.Design.Client
{
  internal class C1AccordionAspect : ProxyAspect<ControlProxy>
  {
    public C1AccordionAspect(ControlProxy proxy) : base(proxy)
    {
    }

    [ExportProxyAspectFactory]
    private class Factory : Factory<C1AccordionAspect>
    {
      protected override C1AccordionAspect CreateProxyAspect(ControlProxy proxy) => new C1AccordionAspect(proxy);

      protected override bool SupportsProxy(ControlProxy proxy) => true;
    }
  }
}
