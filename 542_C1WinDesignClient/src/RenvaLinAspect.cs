/*
 * Handles the server's "GanttView/LoadXml" and "GanttView/SaveXml" notifications for control
 * proxies. It shows an open or save dialog on the client and sends the chosen path back in a
 * request. The constructor subscribes both handlers through events mapped to those names on the
 * proxy, and the Disposed handler unsubscribes them.
 */
using System;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.GanttView;
using C1.Win.Design.Protocol.Notifications.GanttView;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client
{
    internal class RenvaLinAspect : ProxyAspect<ControlProxy>
    {
        public RenvaLinAspect(ControlProxy proxy) : base(proxy)
        {
            Proxy.Disposed += Proxy_Disposed;

            LoadXmlRequested += RenvaLinAspect_LoadXmlRequested;
            SaveXmlRequested += RenvaLinAspect_SaveXmlRequested;
        }

        [ExportProxyAspectFactory]
        class Factory : Factory<RenvaLinAspect>
        {
            protected override RenvaLinAspect CreateProxyAspect(ControlProxy proxy) => new(proxy);

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                // Accepts every control proxy, so each control proxy gets these handlers
                // registered under both notification names.
                return true;
            }
        }

        void Proxy_Disposed(object sender, EventArgs e)
        {
            // Removal goes through the proxy's RemoveHandler, which needs a live Proxy.
            if (Proxy is null)
                return;

            LoadXmlRequested -= RenvaLinAspect_LoadXmlRequested;
            SaveXmlRequested -= RenvaLinAspect_SaveXmlRequested;
        }

        internal event NotificationHandler<LoadXmlNotification.Data> LoadXmlRequested
        {
            // Subscribing forwards the handler to the proxy under the notification name, so the
            // event itself keeps no delegate list.
            add { Proxy.AddHandler("GanttView/LoadXml", value); }
            remove { Proxy.RemoveHandler("GanttView/LoadXml", value); }
        }

        void RenvaLinAspect_LoadXmlRequested(object sender, string name, LoadXmlNotification.Data data)
        {
            using var ofd = new OpenFileDialog();
            ofd.DefaultExt = ".xml";
            ofd.Filter = data.Filter;
            ofd.Title = data.Title;
            // The filter and title come from the notification; on Cancel no request is sent.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                var response = Proxy.Client.SendRequest<LoadXmlResponse>(new LoadXmlRequest(Proxy, ofd.FileName));
            }
        }

        internal event NotificationHandler<SaveXmlNotification.Data> SaveXmlRequested
        {
            add { Proxy.AddHandler("GanttView/SaveXml", value); }
            remove { Proxy.RemoveHandler("GanttView/SaveXml", value); }
        }

        void RenvaLinAspect_SaveXmlRequested(object sender, string name, SaveXmlNotification.Data data)
        {
            using var sfd = new SaveFileDialog();
            sfd.DefaultExt = ".xml";
            // The default name is "ganttview", and DefaultExt adds ".xml" if the user types no
            // extension.
            sfd.FileName = "ganttview";
            sfd.Filter = data.Filter;
            sfd.Title = data.Title;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                var response = Proxy.Client.SendRequest<SaveXmlResponse>(new SaveXmlRequest(Proxy, sfd.FileName));
            }
        }
    }
}
