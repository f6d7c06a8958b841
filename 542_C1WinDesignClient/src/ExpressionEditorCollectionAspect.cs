/*
 * Supplies an aspect with no members of its own, here for general component proxies rather than
 * control proxies. The exported factory makes one ExpressionEditorCollectionAspect per
 * ComponentProxy and accepts all of them.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;
using component = Microsoft.DotNet.DesignTools.Client.Proxies.ComponentProxy;

namespace C1.Win.Design.Client
{
  internal class ExpressionEditorCollectionAspect : ProxyAspect<ComponentProxy>
  {
    public ExpressionEditorCollectionAspect(ComponentProxy proxy) : base(proxy)
    {
    }

    [ExportProxyAspectFactory]
    private class Factory : Factory<ExpressionEditorCollectionAspect>
    {
      protected override ExpressionEditorCollectionAspect CreateProxyAspect(ComponentProxy proxy) => new ExpressionEditorCollectionAspect(proxy);

      protected override bool SupportsProxy(ComponentProxy proxy) => true;
    }
  }
}
