/*
 * Sends two requests about editing options for the proxied control: a start request, and an end
 * request that carries a cancel flag. Neither response is read, so callers receive nothing back.
 * The exported factory attaches this aspect to any control proxy.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.Editor;

namespace C1.Win.Design.Client
{
  internal class NormeRelRibbonAspect : ProxyAspect<ControlProxy>
  {
    public NormeRelRibbonAspect(ControlProxy proxy) : base(proxy)
    {
    }

    public void StartEditingOptions()
    {
      Proxy.Client.SendRequest<StartEditingOptionsResponse>(new StartEditingOptionsRequest(instance: Proxy));
    }

    public void EndEditingOptions(bool cancel)
    {
      Proxy.Client.SendRequest<EndEditingOptionsResponse>(new EndEditingOptionsRequest(instance: Proxy, cancel: cancel));
    }

    [ExportProxyAspectFactory]
    private class Factory : Factory<NormeRelRibbonAspect>
    {
      protected override NormeRelRibbonAspect CreateProxyAspect(ControlProxy proxy) => new NormeRelRibbonAspect(proxy);

      protected override bool SupportsProxy(ControlProxy proxy) => true;
    }
  }
}
