/*
 * Mirrors C1ControlAspect as an internal aspect for control proxies. It routes the
 * "Common/ShowAboutBox" notification of a control whose type name starts with "C1.Win." to a modal
 * AboutBoxLicensing dialog. Both subscriptions are made in the constructor and released when the
 * proxy raises Disposed.
 */
using System;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Protocol.Notifications.Common;
using GrapeCity.Common;

namespace C1.Win.Design.Client.Proxies.Generic
{
    internal class C1ParentControlAspect : ProxyAspect<ControlProxy>
    {
        public C1ParentControlAspect(ControlProxy proxy) : base(proxy)
        {
            proxy.Disposed += Proxy_Disposed;
            ShowAboutBoxRequested += C1ParentControlAspect_ShowAboutBoxRequested;
        }

        internal event NotificationHandler<ShowAboutBoxNotification.Data> ShowAboutBoxRequested
        {
            // Adding a handler registers it with the proxy under the notification name instead of
            // storing it in this aspect.
            add => Proxy.AddHandler("Common/ShowAboutBox", value);
            remove => Proxy.RemoveHandler("Common/ShowAboutBox", value);
        }

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            if (Proxy == null)
                return;

            Proxy.Disposed -= Proxy_Disposed;
            // Removing the handler through the event accessor calls RemoveHandler on the proxy,
            // which ends about-box dialogs for this control.
            ShowAboutBoxRequested -= C1ParentControlAspect_ShowAboutBoxRequested;
        }

        private void C1ParentControlAspect_ShowAboutBoxRequested(object sender, string name, ShowAboutBoxNotification.Data data)
        {
            var aboutBox = new AboutBoxLicensing(data.ProductName, data.Version);
            aboutBox.ShowDialog();
        }

        [ExportProxyAspectFactory]
        private class Factory : Factory<C1ParentControlAspect>
        {
            protected override C1ParentControlAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1ParentControlAspect(proxy);
            }

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return proxy.TypeIdentity.FullName.StartsWith("C1.Win.");
            }
        }
    }
}
