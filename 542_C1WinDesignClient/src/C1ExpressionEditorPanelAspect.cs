/*
 * Lets client code ask the design server to reset categories for the control behind this proxy.
 * The exported factory attaches the aspect to every control proxy it is offered, as SupportsProxy
 * returns true.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;
using component = Microsoft.DotNet.DesignTools.Client.Proxies.ComponentProxy;
using C1.Win.Design.Protocol.Endpoints.ExpressionEditor;

namespace C1.Win.Design.Client
{
  internal class C1ExpressionEditorPanelAspect : ProxyAspect<ControlProxy>
  {
    public C1ExpressionEditorPanelAspect(ControlProxy proxy) : base(proxy)
    {
    }

    public void ResetCategories()
    {
      // The call waits for the typed response and then discards it, so callers get no result or
      // status back.
      Proxy.Client.SendRequest<ResetCategoriesResponse>(new ResetCategoriesRequest(instance: Proxy));
    }

    [ExportProxyAspectFactory]

    private class Factory : Factory<C1ExpressionEditorPanelAspect>
    {
      protected override C1ExpressionEditorPanelAspect CreateProxyAspect(ControlProxy proxy) => new C1ExpressionEditorPanelAspect(proxy);

      protected override bool SupportsProxy(ControlProxy proxy) => true;
    }
  }
}
