/*
 * Handles a load-vector-file notification for a control proxy by showing an open-file dialog
 * filtered by the notification data. Once the user picks a file, it sends a load request with the
 * path and reports a failed result in an error message box. The handler is registered on the proxy
 * in the constructor through an event whose accessors use a string key, and it is removed when the
 * proxy is disposed.
 */
#region Usings

using System;
using System.Windows.Forms;

using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

using C1.Win.Design.Protocol.Endpoints.Map;
using C1.Win.Design.Protocol.Notifications.Map;

#endregion

namespace C1.Win.Design.Client.Proxies.Map
{
    internal class C1MapAspect : ProxyAspect<ControlProxy>
    {
        #region Constructors

        public C1MapAspect(ControlProxy proxy)
            : base(proxy)
        {
            // Subscribing to Disposed lets the aspect unregister its notification handler when the
            // proxy is disposed.
            proxy.Disposed += Proxy_Disposed;

            LoadVectorFileRequested += C1MapAspect_LoadVectorFileRequested;
        }

        #endregion

        #region Event handlers

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            // With no proxy, the remove accessor could not run, so cleanup is skipped.
            if (Proxy == null)
            {
                return;
            }

            LoadVectorFileRequested -= C1MapAspect_LoadVectorFileRequested;
        }

        #endregion

        #region Proxy notifications

        #region LoadVectorFileRequested

        /// <summary>
        /// Occurs when the LoadVectorFile is requested from the client VSD.
        /// </summary>
        internal event NotificationHandler<LoadVectorFileNotification.Data> LoadVectorFileRequested
        {
            add
            {
                // Registration lives on the proxy under this key, and the remove accessor uses the
                // same key so the handler can be found again.
                Proxy.AddHandler("Map/LoadVectorFile", value);
            }
            remove
            {
                Proxy.RemoveHandler("Map/LoadVectorFile", value);
            }
        }

        /// <summary>
        /// Handles the LoadVectorFileRequested notification.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="name">The name of the event.</param>
        /// <param name="data">The data for the event.</param>
        private void C1MapAspect_LoadVectorFileRequested(object sender, string name, LoadVectorFileNotification.Data data)
        {
            // Only the filter comes from the notification; no title or default extension is set,
            // so the dialog keeps its own defaults for those.
            using (var dialog = new OpenFileDialog
            {
                Filter = data.Filter
            })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The response is kept here because it carries the success flag and the text
                    // to show on failure.
                    var response = Proxy.Client.SendRequest(new LoadVectorFileRequest(Proxy, dialog.FileName));

                    // On success nothing is shown. On failure, the response's Message and Caption
                    // fill an error box that has a single OK button.
                    if (!response.Success)
                    {
                        MessageBox.Show(response.Message, response.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Factory

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ControlProxy>.Factory<C1MapAspect>
        {
            #region Methods

            protected override C1MapAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1MapAspect(proxy);
            }

            /// <summary>
            /// Returning true makes the factory accept every control proxy.
            /// </summary>
            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }

            #endregion
        }

        #endregion
    }
}
