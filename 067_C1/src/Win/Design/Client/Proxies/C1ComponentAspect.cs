/*
 * Attaches to each component proxy whose type's full name starts with "C1." and shows a local
 * about box whenever the "Common/ShowAboutBox" notification arrives for that proxy. The dialog
 * gets its product name and version from the notification data. The constructor subscribes both to
 * that notification and to the proxy's Disposed event, and disposal removes both subscriptions.
 */
using C1.Win.Design.Protocol.Notifications.Common;
using GrapeCity.Common;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;

namespace C1.Win.Design.Client.Proxies
{
    public class C1ComponentAspect : ProxyAspect<ComponentProxy>
    {        
        public C1ComponentAspect(ComponentProxy proxy) : base(proxy)
        {
            Proxy.Disposed += Proxy_Disposed;
            this.ShowAboutBoxRequested += C1ComponentAspect_ShowAboutBoxRequested;
        }

        /// <summary>
        /// There is no backing delegate here: adding or removing a handler registers it directly
        /// with the proxy under the notification name.
        /// </summary>
        internal event NotificationHandler<ShowAboutBoxNotification.Data> ShowAboutBoxRequested
        {
            add => Proxy.AddHandler("Common/ShowAboutBox", value);
            remove => Proxy.RemoveHandler("Common/ShowAboutBox", value);
        }

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            // Both removals below go through Proxy, so they are skipped if the aspect no longer
            // has one.
            if (Proxy == null) return;
            Proxy.Disposed -= Proxy_Disposed;
            this.ShowAboutBoxRequested -= C1ComponentAspect_ShowAboutBoxRequested;
        }

        private void C1ComponentAspect_ShowAboutBoxRequested(object sender, string name, ShowAboutBoxNotification.Data data)
        {
            var ab = new AboutBoxLicensing(data.ProductName, data.Version);
            // ShowDialog blocks until the user closes the about box.
            ab.ShowDialog();
        }

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ComponentProxy>.Factory<C1ComponentAspect>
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
