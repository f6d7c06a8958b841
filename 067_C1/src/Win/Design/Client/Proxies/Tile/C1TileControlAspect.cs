/*
 * Serves a control proxy on the client: load and save notifications each open a file dialog titled
 * and filtered from the notification data, and a confirmed choice is sent back as a load or save
 * request carrying the proxy and the path. Both handlers are registered on the proxy in the
 * constructor and removed when the proxy's Disposed event fires. Two more events, for adding and
 * revoking commands, only forward subscriptions to the proxy under their own keys, and this class
 * subscribes nothing to them.
 */
#region Usings

using System;
using System.Windows.Forms;

using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

using C1.Win.Design.Protocol.Endpoints.Tile;
using C1.Win.Design.Protocol.Notifications.Tile;

#endregion

namespace C1.Win.Design.Client.Proxies.Tile
{
    internal class C1TileControlAspect : ProxyAspect<ControlProxy>
    {
        #region Constructors

        public C1TileControlAspect(ControlProxy proxy)
            : base(proxy)
        {
            // Hooking Disposed gives the aspect a point at which to take its two handlers back off
            // the proxy.
            proxy.Disposed += Proxy_Disposed;

            LoadXmlRequested += C1TileControlAspect_LoadXmlRequested;
            SaveXmlRequested += C1TileControlAspect_SaveXmlRequested;
        }

        #endregion

        #region Event handlers

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            // The remove accessors call into Proxy, so a null Proxy ends cleanup early.
            if (Proxy == null)
            {
                return;
            }

            // Each line goes through a remove accessor that calls RemoveHandler with the same key
            // its add accessor used.
            LoadXmlRequested -= C1TileControlAspect_LoadXmlRequested;
            SaveXmlRequested -= C1TileControlAspect_SaveXmlRequested;
        }

        #endregion

        #region Proxy notifications

        #region LoadXmlRequested

        /// <summary>
        /// Occurs when the load XML is requested from the client VSD.
        /// </summary>
        internal event NotificationHandler<LoadXmlNotification.Data> LoadXmlRequested
        {
            add
            {
                // The subscription is held on the proxy under this key, not in a field of the
                // aspect, so add and remove must share this exact string.
                Proxy.AddHandler("Tile/LoadXml", value);
            }
            remove
            {
                Proxy.RemoveHandler("Tile/LoadXml", value);
            }
        }

        /// <summary>
        /// Handles the LoadXmlRequested notification.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="name">The name of the event.</param>
        /// <param name="data">The data for the event.</param>
        private void C1TileControlAspect_LoadXmlRequested(object sender, string name, LoadXmlNotification.Data data)
        {
            // A new dialog is made for each notification and disposed by the using block.
            // DefaultExt appends .xml to a typed name that has no extension, so tiles becomes
            // tiles.xml.
            using (var dialog = new OpenFileDialog
            {
                DefaultExt = ".xml",
                Filter = data.Filter,
                Title = data.Title,
            })
            {
                // Cancel ends here with no request sent. On OK, the response of the load request
                // is discarded.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Proxy.Client.SendRequest(new LoadXmlRequest(Proxy, dialog.FileName));
                }
            }
        }

        #endregion

        #region SaveXmlRequested

        /// <summary>
        /// Occurs when the save XML is requested from the client VSD.
        /// </summary>
        internal event NotificationHandler<SaveXmlNotification.Data> SaveXmlRequested
        {
            add
            {
                Proxy.AddHandler("Tile/SaveXml", value);
            }
            remove
            {
                Proxy.RemoveHandler("Tile/SaveXml", value);
            }
        }

        /// <summary>
        /// Handles the SaveXmlRequested notification.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="name">The name of the event.</param>
        /// <param name="data">The data for the event.</param>
        private void C1TileControlAspect_SaveXmlRequested(object sender, string name, SaveXmlNotification.Data data)
        {
            // The suggested name tilecontrol becomes tilecontrol.xml if the user accepts it, since
            // DefaultExt supplies the extension.
            using (var dialog = new SaveFileDialog
            {
                DefaultExt = ".xml",
                FileName = "tilecontrol",
                Filter = data.Filter,
                Title = data.Title
            })
            {
                // Only an OK result sends the save request, with the proxy and the full chosen
                // path; the response is not used.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Proxy.Client.SendRequest(new SaveXmlRequest(Proxy, dialog.FileName));
                }
            }
        }

        #endregion

        #endregion

        #region Factory

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ControlProxy>.Factory<C1TileControlAspect>
        {
            #region Methods

            protected override C1TileControlAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1TileControlAspect(proxy);
            }

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                // Returning true makes the factory build this aspect for every control proxy it is
                // offered.
                return true;
            }

            #endregion
        }

        #endregion

        #region Proxy notifications

        #region RevokeCommandsRequested

        /// <summary>
        /// Occurs when the RevokeCommands are requested from the client VSD.
        /// </summary>
        public event NotificationHandler<RevokeCommandsNotification.Data> RevokeCommandsRequested
        {
            add
            {
                // This event is public, unlike the XML events, so code outside this class can
                // subscribe. The handler is stored on the proxy under this key, and nothing in
                // this class subscribes to it.
                Proxy.AddHandler("Tile/RevokeCommands", value);
            }
            remove
            {
                Proxy.RemoveHandler("Tile/RevokeCommands", value);
            }
        }


        #endregion

        #region AddCommandsRequested

        /// <summary>
        /// Occurs when the AddCommands are requested from the client VSD.
        /// </summary>
        public event NotificationHandler<AddCommandsNotification.Data> AddCommandsRequested
        {
            add
            {
                // Follows the same pattern as RevokeCommandsRequested but with its own key. The
                // remove accessor must keep the identical string so that unsubscribing finds the
                // handler.
                Proxy.AddHandler("Tile/AddCommands", value);
            }
            remove
            {
                Proxy.RemoveHandler("Tile/AddCommands", value);
            }
        }

        #endregion

        #endregion
    }
}
