/*
 * Turns two notifications raised for a control proxy into file dialogs on the client: a load
 * notification opens an open-file dialog and a save notification opens a save-file dialog, each
 * titled and filtered from the notification data. When the user confirms, the chosen path goes
 * back in a load or save request built from the proxy. The constructor subscribes both handlers
 * through events whose accessors register them on the proxy under string keys, and the proxy's
 * Disposed event removes them again.
 */
#region Usings

using System;
using System.Windows.Forms;

using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

using C1.Win.Design.Protocol.Endpoints.GanttView;
using C1.Win.Design.Protocol.Notifications.GanttView;

#endregion

namespace C1.Win.Design.Client.Proxies.GanttView
{
    internal class RenvaLinAspect : ProxyAspect<ControlProxy>
    {
        #region Constructors

        public RenvaLinAspect(ControlProxy proxy)
            : base(proxy)
        {
            // Hooking Disposed lets the aspect take its handlers back off the proxy when the proxy
            // is disposed.
            proxy.Disposed += Proxy_Disposed;

            LoadXmlRequested += RenvaLinAspect_LoadXmlRequested;
            SaveXmlRequested += RenvaLinAspect_SaveXmlRequested;
        }

        #endregion

        #region Event handlers

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            // If Proxy is already null, the remove accessors would dereference it, so cleanup
            // stops here.
            if (Proxy == null)
            {
                return;
            }

            // Each removal goes through the event's remove accessor, which calls RemoveHandler
            // with the same key that the add accessor used.
            LoadXmlRequested -= RenvaLinAspect_LoadXmlRequested;
            SaveXmlRequested -= RenvaLinAspect_SaveXmlRequested;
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
                // The handler is stored on the proxy under this key rather than in a field of the
                // aspect. Add and remove must use the same string, or removal will not match the
                // registration.
                Proxy.AddHandler("GanttView/LoadXml", value);
            }
            remove
            {
                Proxy.RemoveHandler("GanttView/LoadXml", value);
            }
        }

        /// <summary>
        /// Handles the LoadXmlRequested notification.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="name">The name of the event.</param>
        /// <param name="data">The data for the event.</param>
        private void RenvaLinAspect_LoadXmlRequested(object sender, string name, LoadXmlNotification.Data data)
        {
            // A new dialog is created for each notification and disposed by the using block.
            // Filter and Title come straight from the notification data, while DefaultExt adds
            // .xml when the user types a name with no extension.
            using (var dialog = new OpenFileDialog
            {
                DefaultExt = ".xml",
                Filter = data.Filter,
                Title = data.Title
            })
            {
                // Only an OK result sends a request; cancelling or closing the dialog ends the
                // notification with nothing sent.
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
                Proxy.AddHandler("GanttView/SaveXml", value);
            }
            remove
            {
                Proxy.RemoveHandler("GanttView/SaveXml", value);
            }
        }

        /// <summary>
        /// Handles the SaveXmlRequested notification.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="name">The name of the event.</param>
        /// <param name="data">The data for the event.</param>
        private void RenvaLinAspect_SaveXmlRequested(object sender, string name, SaveXmlNotification.Data data)
{
            // FileName pre-fills the name box, so accepting it unchanged with DefaultExt set gives
            // ganttview.xml.
            using (var dialog = new SaveFileDialog
            {
                DefaultExt = ".xml",
                FileName = "ganttview",
                Filter = data.Filter,
                Title = data.Title
            })
            {
                // The request carries the proxy and the full path the user picked. Nothing is sent
                // on cancel, and the response is ignored.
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
        private class Factory : ProxyAspect<ControlProxy>.Factory<RenvaLinAspect>
        {
            #region Methods

            protected override RenvaLinAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new RenvaLinAspect(proxy);
            }

            /// <summary>
            /// Returning true means this aspect is created for every control proxy offered to the
            /// factory.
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
