/*
 * Defines a ControlProxy aspect with no behaviour beyond its base class. The exported nested
 * factory returns a new C1DbNavigatorAspect for each proxy and never rejects one, because
 * SupportsProxy is hard-wired to true.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;
using component = Microsoft.DotNet.DesignTools.Client.Proxies.ComponentProxy;
using System.Windows.Forms;

namespace C1.Win.Design.Client
{
  internal class C1DbNavigatorAspect : ProxyAspect<ControlProxy>
  {
    public C1DbNavigatorAspect(ControlProxy proxy) : base(proxy)
    {
    }

    [ExportProxyAspectFactory]
    private class Factory : Factory<C1DbNavigatorAspect>
    {
      protected override C1DbNavigatorAspect CreateProxyAspect(ControlProxy proxy) => new C1DbNavigatorAspect(proxy);

      protected override bool SupportsProxy(ControlProxy proxy) => true;
    }
  }
}
