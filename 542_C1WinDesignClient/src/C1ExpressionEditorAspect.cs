/*
 * Registers an aspect with no members of its own for control proxies. The exported factory
 * constructs C1ExpressionEditorAspect instances and, since SupportsProxy returns true, accepts any
 * ControlProxy it is given.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;
using component = Microsoft.DotNet.DesignTools.Client.Proxies.ComponentProxy;

namespace C1.Win.Design.Client
{
  internal class C1ExpressionEditorAspect : ProxyAspect<ControlProxy>
  {
    public C1ExpressionEditorAspect(ControlProxy proxy) : base(proxy)
    {
    }
    [ExportProxyAspectFactory]
    private class Factory : Factory<C1ExpressionEditorAspect>
    {
      protected override C1ExpressionEditorAspect CreateProxyAspect(ControlProxy proxy) => new C1ExpressionEditorAspect(proxy);

      protected override bool SupportsProxy(ControlProxy proxy) => true;
    }
  }
}
