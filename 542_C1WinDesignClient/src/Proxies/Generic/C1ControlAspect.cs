/*
 * Gives control proxies whose type name starts with "C1.Win." an aspect that shows an
 * AboutBoxLicensing dialog when the "Common/ShowAboutBox" notification arrives. The dialog is
 * built from the product name and version in the notification data. The handler is registered in
 * the constructor and removed, along with the Disposed subscription itself, when the proxy is
 * disposed.
 */
using System;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Protocol.Notifications.Common;
using GrapeCity.Common;

namespace C1.Win.Design.Client.Proxies.Generic
{
    public class C1ControlAspect : ProxyAspect<ControlProxy>
    {
        public C1ControlAspect(ControlProxy proxy) : base(proxy)
        {
            proxy.Disposed += Proxy_Disposed;
            ShowAboutBoxRequested += C1ControlAspect_ShowAboutBoxRequested;
        }

        internal event NotificationHandler<ShowAboutBoxNotification.Data> ShowAboutBoxRequested
        {
            add => Proxy.AddHandler("Common/ShowAboutBox", value);
            remove => Proxy.RemoveHandler("Common/ShowAboutBox", value);
        }

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            // Returns early if the aspect no longer has a proxy to unsubscribe from.
            if (Proxy == null)
                return;

            Proxy.Disposed -= Proxy_Disposed;
            ShowAboutBoxRequested -= C1ControlAspect_ShowAboutBoxRequested;
        }

        private void C1ControlAspect_ShowAboutBoxRequested(object sender, string name, ShowAboutBoxNotification.Data data)
        {
            var aboutBox = new AboutBoxLicensing(data.ProductName, data.Version);
            aboutBox.ShowDialog();
        }

        [ExportProxyAspectFactory]
        private class Factory : Factory<C1ControlAspect>
        {
            protected override C1ControlAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1ControlAspect(proxy);
            }

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                // A control under another C1 namespace, such as a "C1.Framework." type, fails this
                // test and gets no aspect.
                return proxy.TypeIdentity.FullName.StartsWith("C1.Win.");
            }
        }
    }
}
