/*
 * Client-side design-time aspect that answers two server notifications on the "DataFilter" channel
 * with message boxes and sends the user's choice back. For generate-filters, the server's text and
 * caption are shown with only OK when the notification says there is no data source, and otherwise
 * as a Yes/No question whose Yes sends a generate request for this proxy. Remove-filters is always
 * a Yes/No question whose Yes sends a remove request. The constructor attaches both handlers, and
 * the proxy's Disposed event detaches them.
 */
using C1.Win.Design.Client.Proxies;
using C1.Win.Design.Protocol.Endpoints;
using C1.Win.Design.Protocol.Endpoints.DataFilter;
using C1.Win.Design.Protocol.Notifications.DataFilter;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Proxies.DataFilter
{
    #region PriteVel control

    /// <summary>
    /// Aspect attached to the PriteVel control proxy.
    /// </summary>
    internal class PriteVelAspect : ProxyAspect<ControlProxy>
    {
        public PriteVelAspect(ControlProxy proxy)
            : base(proxy)
        {
            // Hooking Disposed first lets the aspect take its notification handlers off the proxy
            // when the proxy goes away.
            this.Proxy.Disposed += new EventHandler(this.Proxy_Disposed);
            // These += calls run the custom add accessors below, so the handlers are registered on
            // the proxy and not stored in this class.
            this.GenerateFiltersRequested += PriteVelAspect_GenerateFiltersRequested;
            this.RemoveFiltersRequested += PriteVelAspect_RemoveFiltersRequested;
        }

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            // With no proxy there is nothing to detach, because the remove accessors call through
            // this.Proxy.
            if (this.Proxy == null)
            {
                return;
            }
            this.GenerateFiltersRequested -= this.PriteVelAspect_GenerateFiltersRequested;
            this.RemoveFiltersRequested -= this.PriteVelAspect_RemoveFiltersRequested;
        }

        /// <summary>
        /// The handler is kept in the proxy's table under "DataFilter/GenerateFilters", so add and
        /// remove must use the same key to match.
        /// </summary>
        internal event NotificationHandler<GenerateFiltersNotification.Data> GenerateFiltersRequested
        {
            add
            {
                this.Proxy.AddHandler("DataFilter/GenerateFilters", value);
            }
            remove
            {
                this.Proxy.RemoveHandler("DataFilter/GenerateFilters", value);
            }
        }

        void PriteVelAspect_GenerateFiltersRequested(object sender, string name, GenerateFiltersNotification.Data data)
        {
            // With no data source only an OK box is shown and the method returns without sending a
            // request.
            if (!data.HasDataSource)
            {
                MessageBox.Show(data.Text, data.Caption, MessageBoxButtons.OK);
                return;
            }

            // The request is sent only when the user answers Yes; No ends the exchange with no
            // round trip.
            if (MessageBox.Show(data.Text, data.Caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.Proxy.Client.SendRequest<GenerateFiltersResponse>(new GenerateFiltersRequest(this.Proxy));
            }
        }

        internal event NotificationHandler<RemoveFiltersNotification.Data> RemoveFiltersRequested
        {
            add
            {
                this.Proxy.AddHandler("DataFilter/RemoveFilters", value);
            }
            remove
            {
                this.Proxy.RemoveHandler("DataFilter/RemoveFilters", value);
            }
        }

        void PriteVelAspect_RemoveFiltersRequested(object sender, string name, RemoveFiltersNotification.Data data)
        {
            // As with generating, Yes sends the request and any other answer sends nothing.
            if (MessageBox.Show(data.Text, data.Caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.Proxy.Client.SendRequest<RemoveFiltersResponse>(new RemoveFiltersRequest(this.Proxy));
            }
        }

        /// <summary>
        /// The attribute exports the factory, and because SupportsProxy returns true, any control
        /// proxy can be given this aspect.
        /// </summary>
        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ControlProxy>.Factory<PriteVelAspect>
        {
            protected override PriteVelAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new PriteVelAspect(proxy);
            }

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }
        }
    }

    #endregion
}
