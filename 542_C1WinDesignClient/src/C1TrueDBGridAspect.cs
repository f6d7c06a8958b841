/*
 * Answers a grid's load-layout and save-layout server notifications with local open and save
 * dialogs. On OK it sends the chosen file path and the dialog result back to the server as a
 * request. The constructor hooks both handlers through events whose accessors register on the
 * proxy, and the proxy's Disposed event removes them again; if the proxy is already null at that
 * point, nothing is removed.
 */
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.Windows.Forms;
using Endpoints = C1.Win.Design.Protocol.Endpoints.TrueDBGrid;
using Notifications = C1.Win.Design.Protocol.Notifications.TrueDBGrid;

namespace C1.Win.Design.Client
{
    internal class C1TrueDBGridAspect : ProxyAspect<ControlProxy>
    {
        public C1TrueDBGridAspect(ControlProxy proxy) : base(proxy)
        {
            Proxy.Disposed += Proxy_Disposed;
            LoadLayoutRequested += C1TrueDBGridAspect_LoadLayoutRequested;
            SaveLayoutRequested += C1TrueDBGridAspect_SaveLayoutRequested;
        }

        /// <summary>
        /// The null check matters because each remove accessor dereferences Proxy.
        /// </summary>
        private void Proxy_Disposed(object sender, EventArgs e)
        {
            if (this.Proxy is null)
            {
                return;
            }
            LoadLayoutRequested -= C1TrueDBGridAspect_LoadLayoutRequested;
            SaveLayoutRequested -= C1TrueDBGridAspect_SaveLayoutRequested;
        }

        /// <summary>
        /// Handlers live on the proxy, keyed by the notification's Method, not in a field of this
        /// class.
        /// </summary>
        internal event NotificationHandler<Notifications.LoadLayoutNotification.Data> LoadLayoutRequested
        {
            add
            {
                Proxy.AddHandler(Notifications.LoadLayoutNotification.Method, value);
            }
            remove
            {
                Proxy.RemoveHandler(Notifications.LoadLayoutNotification.Method, value);
            }
        }

        /// <summary>
        /// Filter and title come from the notification; cancelling the dialog ends the handler
        /// without a request.
        /// </summary>
        private void C1TrueDBGridAspect_LoadLayoutRequested(object sender, string name, Notifications.LoadLayoutNotification.Data data)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.DefaultExt = ".xml";
                dialog.Filter = data.Filter;
                dialog.Title = data.Title;
                var dResult = dialog.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    // The dialog result sent here can only be OK, since other results never reach
                    // this line.
                    this.Proxy.Client.SendRequest(new Endpoints.LoadLayoutRequest(this.Proxy, dialog.FileName, dResult));
                }
            }
        }

        internal event NotificationHandler<Notifications.SaveLayoutNotification.Data> SaveLayoutRequested
        {
            add
            {
                Proxy.AddHandler(Notifications.SaveLayoutNotification.Method, value);
            }

            remove
            {
                Proxy.RemoveHandler(Notifications.SaveLayoutNotification.Method, value);
            }
        }

        private void C1TrueDBGridAspect_SaveLayoutRequested(object sender, string name, Notifications.SaveLayoutNotification.Data data)
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.DefaultExt = ".xml";
                // Default name offered in the save dialog; DefaultExt supplies .xml if no
                // extension is typed.
                dialog.FileName = "truedbgrid";
                dialog.Filter = data.Filter;
                dialog.Title = data.Title;
                var dResult = dialog.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    this.Proxy.Client.SendRequest(new Endpoints.SaveLayoutRequest(this.Proxy, dialog.FileName, dResult));
                }
            }
        }

        [ExportProxyAspectFactory]
        private class Factory : Factory<C1TrueDBGridAspect>
        {
            protected override C1TrueDBGridAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1TrueDBGridAspect(proxy);
            }
            /// <summary>
            /// Accepts any ControlProxy, so the exported factory makes this aspect for every
            /// control it is asked about.
            /// </summary>
            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }
        }
    }
}
