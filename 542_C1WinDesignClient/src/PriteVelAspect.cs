/*
 * Turns two data-filter notifications from the design server into confirmation prompts. When the
 * user agrees, it sends the matching request back for the same control. The constructor subscribes
 * the handlers through the proxy's named-notification table, and Proxy_Disposed removes them.
 * Generating filters is offered only when the notification reports a data source; otherwise its
 * text is shown with just an OK button. Removing filters always asks Yes/No before any request is
 * sent.
 */
using System;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.DataFilter;
using C1.Win.Design.Protocol.Notifications.DataFilter;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using component = Microsoft.DotNet.DesignTools.Client.Proxies.ComponentProxy;

namespace C1.Win.Design.Client
{
  internal class PriteVelAspect : ProxyAspect<ControlProxy>
  {
    public PriteVelAspect(ControlProxy proxy) : base(proxy)
    {
      // Registers for disposal first so that the two notification handlers added next are detached
      // when the proxy goes away.
      proxy.Disposed += Proxy_Disposed;
      GenerateFiltersRequested += PriteVelAspect_GenerateFiltersRequested;
      RemoveFiltersRequested += PriteVelAspect_RemoveFiltersRequested;
    }

    private void Proxy_Disposed(object sender, EventArgs e)
    {
      // Skips the removals if Proxy is already null, since the remove accessors call through it.
      if (Proxy == null) return;
      GenerateFiltersRequested -= PriteVelAspect_GenerateFiltersRequested;
      RemoveFiltersRequested -= PriteVelAspect_RemoveFiltersRequested;
    }

    #region Notifications

    internal event NotificationHandler<GenerateFiltersNotification.Data> GenerateFiltersRequested
    {
      // Handlers live on the proxy, keyed by this name string. The remove accessor must use the
      // same name to find them.
      add => Proxy.AddHandler("DataFilter/GenerateFilters", value);
      remove => Proxy.RemoveHandler("DataFilter/GenerateFilters", value);
    }

    private void PriteVelAspect_GenerateFiltersRequested(object sender, string name, GenerateFiltersNotification.Data data)
    {
      // Without a data source, the same text is shown with only an OK button and no request is
      // sent.
      if (data.HasDataSource == false)
      {
        MessageBox.Show(data.Text, data.Caption, MessageBoxButtons.OK);
        return;
      }

      // Only a Yes answer sends the request. No, or closing the box, sends nothing.
      if (MessageBox.Show(data.Text, data.Caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        Proxy.Client.SendRequest<GenerateFiltersResponse>(new GenerateFiltersRequest(target: Proxy));
      }
    }

    internal event NotificationHandler<RemoveFiltersNotification.Data> RemoveFiltersRequested
    {
      add => Proxy.AddHandler("DataFilter/RemoveFilters", value);
      remove => Proxy.RemoveHandler("DataFilter/RemoveFilters", value);
    }

    private void PriteVelAspect_RemoveFiltersRequested(object sender, string name, RemoveFiltersNotification.Data data)
    {
      // This prompt is shown on every notification; only Yes sends the removal request, addressed
      // to this control through target.
      if (MessageBox.Show(data.Text, data.Caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
      {
        Proxy.Client.SendRequest<RemoveFiltersResponse>(new RemoveFiltersRequest(target: Proxy));
      }
    }

    #endregion

    [ExportProxyAspectFactory]
    private class Factory : Factory<PriteVelAspect>
    {
      protected override PriteVelAspect CreateProxyAspect(ControlProxy proxy) => new PriteVelAspect(proxy);

      protected override bool SupportsProxy(ControlProxy proxy) => true;
    }
  }
}
