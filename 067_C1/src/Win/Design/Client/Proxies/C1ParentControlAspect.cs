/*
 * Serves the same about-box role as the control aspect, but as a separate aspect type over control
 * proxies whose type name begins with "C1.Win.". When a "Common/ShowAboutBox" notification
 * arrives, it opens a modal dialog built from the product name and version in the data. The
 * constructor wires up the notification handler and a Disposed handler, and the Disposed handler
 * detaches both.
 */
using GrapeCity.Common;
using C1.Win.Design.Protocol.Notifications.Common;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;

namespace C1.Win.Design.Client.Proxies
{
    public class C1ParentControlAspect : ProxyAspect<ControlProxy>
    {
        public C1ParentControlAspect(ControlProxy proxy) : base(proxy)
        {
            Proxy.Disposed += Proxy_Disposed;
            // The event's add accessor forwards to Proxy.AddHandler, so the proxy must already be
            // set by the base constructor.
            this.ShowAboutBoxRequested += C1ParentControlAspect_ShowAboutBoxRequested;
        }

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            if (Proxy == null) return;
            Proxy.Disposed -= Proxy_Disposed;
            this.ShowAboutBoxRequested -= C1ParentControlAspect_ShowAboutBoxRequested;
        }

        internal event NotificationHandler<ShowAboutBoxNotification.Data> ShowAboutBoxRequested
        {
            add => Proxy.AddHandler("Common/ShowAboutBox", value);
            remove => Proxy.RemoveHandler("Common/ShowAboutBox", value);
        }

        /// <summary>
        /// The sender and notification name are not used; only the data payload matters here.
        /// </summary>
        private void C1ParentControlAspect_ShowAboutBoxRequested(object sender, string name, ShowAboutBoxNotification.Data data)
        {
            var ab = new AboutBoxLicensing(data.ProductName, data.Version);
            ab.ShowDialog();
        }

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ControlProxy>.Factory<C1ParentControlAspect>
        {
            protected override C1ParentControlAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1ParentControlAspect(proxy);
            }

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                // The prefix test is case-sensitive, so "c1.win.X" is rejected.
                return proxy.TypeIdentity.FullName.StartsWith("C1.Win.");
            }
        }
    }
}
