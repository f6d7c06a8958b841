/*
 * Attaches an aspect to component proxies whose type name starts with "C1." that opens an
 * AboutBoxLicensing dialog whenever the "Common/ShowAboutBox" notification arrives for that
 * component. The constructor subscribes to both that notification and the proxy's Disposed event.
 * Disposal undoes both subscriptions, so the handler stays registered only as long as the proxy
 * lives.
 */
using System;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Protocol.Notifications.Common;
using GrapeCity.Common;

namespace C1.Win.Design.Client.Proxies.Generic
{
    public class C1ComponentAspect : ProxyAspect<ComponentProxy>
    {
        public C1ComponentAspect(ComponentProxy proxy) : base(proxy)
        {
            proxy.Disposed += Proxy_Disposed;
            ShowAboutBoxRequested += C1ComponentAspect_ShowAboutBoxRequested;
        }

        /// <summary>
        /// The event has no backing delegate. Adding or removing a handler registers it on the
        /// proxy under the notification name, so the proxy holds the subscription.
        /// </summary>
        internal event NotificationHandler<ShowAboutBoxNotification.Data> ShowAboutBoxRequested
        {
            add => Proxy.AddHandler("Common/ShowAboutBox", value);
            remove => Proxy.RemoveHandler("Common/ShowAboutBox", value);
        }

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            if (Proxy == null)
                return;

            Proxy.Disposed -= Proxy_Disposed;
            ShowAboutBoxRequested -= C1ComponentAspect_ShowAboutBoxRequested;
        }

        private void C1ComponentAspect_ShowAboutBoxRequested(object sender, string name, ShowAboutBoxNotification.Data data)
        {
            var aboutBox = new AboutBoxLicensing(data.ProductName, data.Version);
            // ShowDialog is modal and blocks this handler until the user closes the box.
            aboutBox.ShowDialog();
        }

        [ExportProxyAspectFactory]
        private class Factory : Factory<C1ComponentAspect>
        {
            protected override C1ComponentAspect CreateProxyAspect(ComponentProxy proxy)
            {
                return new C1ComponentAspect(proxy);
            }

            protected override bool SupportsProxy(ComponentProxy proxy)
            {
                return proxy.TypeIdentity.FullName.StartsWith("C1.");
            }
        }
    }
}
