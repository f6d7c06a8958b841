/*
 * Handles a tile control's load-XML and save-XML server notifications on the client by showing a
 * file dialog and, on OK, sending the chosen path back to the server in a request. The constructor
 * attaches these handlers through custom events that register on the proxy, and the proxy's
 * Disposed event detaches them. Two more events, for revoking and adding commands, are only
 * exposed for other code to subscribe to.
 */
using C1.Win.Design.Protocol.Globals;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Windows.Forms;
using Endpoints = C1.Win.Design.Protocol.Endpoints.Tile;
using Notifications = C1.Win.Design.Protocol.Notifications.Tile;
using System;
namespace C1.Win.Design.Client
{
    internal class C1TileControlAspect : ProxyAspect<ControlProxy>
    {
        public C1TileControlAspect(ControlProxy proxy) : base(proxy)
        {
            Proxy.Disposed += Proxy_Disposed;
            LoadXmlRequested += C1TileControlAspect_LoadXmlRequested;
            SaveXmlRequested += C1TileControlAspect_SaveXmlRequested;
        }

        /// <summary>
        /// Returns early when the proxy is gone, because the remove accessors call
        /// Proxy.RemoveHandler.
        /// </summary>
        private void Proxy_Disposed(object sender, EventArgs e)
        {
            if (this.Proxy is null)
            {
                return;
            }
            LoadXmlRequested -= C1TileControlAspect_LoadXmlRequested;
            SaveXmlRequested -= C1TileControlAspect_SaveXmlRequested;
        }

        /// <summary>
        /// Subscribing registers the handler on the proxy under the load notification's Method key.
        /// </summary>
        internal event NotificationHandler<Notifications.LoadXmlNotification.Data> LoadXmlRequested
        {
            add
            {
                Proxy.AddHandler(Notifications.LoadXmlNotification.Method, value);
            }
            remove
            {
                Proxy.RemoveHandler(Notifications.LoadXmlNotification.Method, value);
            }
        }

        /// <summary>
        /// Only the proxy and the file name are sent, with no dialog result as the grid and ribbon
        /// requests include; cancelling sends nothing.
        /// </summary>
        private void C1TileControlAspect_LoadXmlRequested(object sender, string name, Notifications.LoadXmlNotification.Data data)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.DefaultExt = ".xml";
                dialog.Filter = data.Filter;
                dialog.Title = data.Title;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.Proxy.Client.SendRequest(new Endpoints.LoadXmlRequest(this.Proxy, dialog.FileName));
                }
            }
        }

        internal event NotificationHandler<Notifications.SaveXmlNotification.Data> SaveXmlRequested
        {
            add
            {
                Proxy.AddHandler(Notifications.SaveXmlNotification.Method, value);
            }

            remove
            {
                Proxy.RemoveHandler(Notifications.SaveXmlNotification.Method, value);
            }
        }

        private void C1TileControlAspect_SaveXmlRequested(object sender, string name, Notifications.SaveXmlNotification.Data data)
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.DefaultExt = ".xml";
                // Suggested file name; DefaultExt adds .xml when the user leaves the name without
                // an extension.
                dialog.FileName = "tilecontrol";
                dialog.Filter = data.Filter;
                dialog.Title = data.Title;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.Proxy.Client.SendRequest(new Endpoints.SaveXmlRequest(this.Proxy, dialog.FileName));
                }
            }
        }
        /// <summary>
        /// This aspect does not subscribe to this event; the handler list lives on the proxy under
        /// the notification's Method.
        /// </summary>
        public event NotificationHandler<Notifications.RevokeCommandsNotification.Data> RevokeCommandsRequested
        {
            add
            {
                Proxy.AddHandler(Notifications.RevokeCommandsNotification.Method, value);
            }
            remove
            {
                Proxy.RemoveHandler(Notifications.RevokeCommandsNotification.Method, value);
            }
        }

        public event NotificationHandler<Notifications.AddCommandsNotification.Data> AddCommandsRequested
        {
            add
            {
                Proxy.AddHandler(Notifications.AddCommandsNotification.Method, value);
            }
            remove
            {
                Proxy.RemoveHandler(Notifications.AddCommandsNotification.Method, value);
            }
        }


        /// <summary>
        /// The exported factory creates a new aspect for each proxy it accepts.
        /// </summary>
        [ExportProxyAspectFactory]
        private class Factory : Factory<C1TileControlAspect>
        {
            protected override C1TileControlAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1TileControlAspect(proxy);
            }
            /// <summary>
            /// Accepts every ControlProxy it is offered.
            /// </summary>
            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }
        }
    }
}
