/*
 * Lets a map control's design-time proxy answer the server's "Map/LoadVectorFile" notification. It
 * asks the user for a file on the client and sends the chosen path back. The constructor
 * subscribes through an event whose accessors register the handler with the proxy under that name,
 * and the Disposed handler unsubscribes it.
 */
using System;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.Map;
using C1.Win.Design.Protocol.Notifications.Map;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client
{
    internal class C1MapAspect : ProxyAspect<ControlProxy>
    {
        public C1MapAspect(ControlProxy proxy) : base(proxy)
        {
            Proxy.Disposed += Proxy_Disposed;

            LoadVectorFileRequested += C1MapAspect_LoadVectorFileRequested;
        }

        [ExportProxyAspectFactory]
        class Factory : Factory<C1MapAspect>
        {
            protected override C1MapAspect CreateProxyAspect(ControlProxy proxy) => new(proxy);

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                // Accepts every control proxy without filtering.
                return true;
            }
        }

        void Proxy_Disposed(object sender, EventArgs e)
        {
            // Unsubscribing calls Proxy.RemoveHandler, so without a proxy there is nothing to
            // remove from.
            if (Proxy is null)
                return;

            LoadVectorFileRequested -= C1MapAspect_LoadVectorFileRequested;
        }

        internal event NotificationHandler<LoadVectorFileNotification.Data> LoadVectorFileRequested
        {
            add { Proxy.AddHandler("Map/LoadVectorFile", value); }
            remove { Proxy.RemoveHandler("Map/LoadVectorFile", value); }
        }

        void C1MapAspect_LoadVectorFileRequested(object sender, string name, LoadVectorFileNotification.Data data)
        {
            using var ofd = new OpenFileDialog();
            ofd.Filter = data.Filter;
            // Cancelling the dialog sends no request.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                var response = Proxy.Client.SendRequest<LoadVectorFileResponse>(new LoadVectorFileRequest(Proxy, ofd.FileName));

                // A failed load is reported in an error box, using the message and caption that
                // the server's response carries.
                if (!response.Success)
                {
                    MessageBox.Show(response.Message, response.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
