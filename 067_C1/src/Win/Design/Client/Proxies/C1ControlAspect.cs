/*
 * Shows an about box on the client for any control proxy whose type name starts with "C1.Win.", in
 * response to the "Common/ShowAboutBox" notification. The product name and version come from the
 * notification payload. The handler is registered in the constructor and unregistered, along with
 * the Disposed subscription, when the proxy is disposed.
 */
using GrapeCity.Common;
using C1.Win.Design.Protocol.Notifications.Common;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;

namespace C1.Win.Design.Client.Proxies
{
    public class C1ControlAspect : ProxyAspect<ControlProxy>
    {
        public C1ControlAspect(ControlProxy proxy) : base(proxy)
        {
            Proxy.Disposed += Proxy_Disposed;
            this.ShowAboutBoxRequested += C1ControlAspect_ShowAboutBoxRequested;
        }

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            if (Proxy == null) return;
            Proxy.Disposed -= Proxy_Disposed;
            this.ShowAboutBoxRequested -= C1ControlAspect_ShowAboutBoxRequested;
        }

        /// <summary>
        /// Subscription state lives in the proxy, which keys it by notification name.
        /// </summary>
        internal event NotificationHandler<ShowAboutBoxNotification.Data> ShowAboutBoxRequested
        {
            add => Proxy.AddHandler("Common/ShowAboutBox", value);
            remove => Proxy.RemoveHandler("Common/ShowAboutBox", value);
        }

        private void C1ControlAspect_ShowAboutBoxRequested(object sender, string name, ShowAboutBoxNotification.Data data)
        {
            var ab = new AboutBoxLicensing(data.ProductName, data.Version);
            ab.ShowDialog();
        }

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ControlProxy>.Factory<C1ControlAspect>
        {
            protected override C1ControlAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1ControlAspect(proxy);
            }

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                // The trailing dot matters: "C1.Win.Foo" matches, but "C1.Windows.Foo" does not,
                // because the character after "Win" must be '.'.
                return proxy.TypeIdentity.FullName.StartsWith("C1.Win.");
            }
        }
    }
}
