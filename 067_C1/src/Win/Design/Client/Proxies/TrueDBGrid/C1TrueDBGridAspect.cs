/*
 * Handles two server notifications for a grid control proxy, "TrueDBGrid/LoadLayout" and
 * "TrueDBGrid/SaveLayout". Each one opens a local open or save file dialog, using the filter and
 * title from the notification data. When the user confirms, the chosen path and the dialog result
 * go back to the server as a LoadLayoutRequest or SaveLayoutRequest. Both handlers are attached in
 * the constructor and detached when the proxy is disposed.
 */
using C1.Win.Design.Protocol.Endpoints.TrueDBGrid;
using C1.Win.Design.Protocol.Notifications.TrueDBGrid;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Proxies.TrueDBGrid
{
    internal class C1TrueDBGridAspect : ProxyAspect<ControlProxy>
    {
        public C1TrueDBGridAspect(ControlProxy proxy) : base(proxy)
        {
            Proxy.Disposed += Proxy_Disposed;
            this.LoadLayoutRequested += C1TrueDBGridAspect_LoadLayoutRequested;
            this.SaveLayoutRequested += C1TrueDBGridAspect_SaveLayoutRequested;
        }

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            if (Proxy == null) return;
            this.LoadLayoutRequested -= C1TrueDBGridAspect_LoadLayoutRequested;
            this.SaveLayoutRequested -= C1TrueDBGridAspect_SaveLayoutRequested;
        }

        /// <summary>
        /// Adding or removing a handler forwards to the proxy under the notification name. No
        /// delegate is kept on the aspect.
        /// </summary>
        internal event NotificationHandler<LoadLayoutNotification.Data> LoadLayoutRequested
        {
            add => Proxy.AddHandler("TrueDBGrid/LoadLayout", value);
            remove => Proxy.RemoveHandler("TrueDBGrid/LoadLayout", value);
        }

        private void C1TrueDBGridAspect_LoadLayoutRequested(object sender, string name, LoadLayoutNotification.Data data)
        {
            // The using block disposes the dialog after the request is sent, even if sending
            // throws.
            using (var samplesDialogFind = new OpenFileDialog())
            {
                samplesDialogFind.DefaultExt = ".xml";
                samplesDialogFind.Filter = data.Filter;
                samplesDialogFind.Title = data.Title;
                var result = samplesDialogFind.ShowDialog();
                // Cancel or any other result sends nothing, so the result passed to the server is
                // DialogResult.OK whenever a request is made.
                if (result == DialogResult.OK)
                {
                    // The response is not read; the call exists only to hand the path to the
                    // server.
                    Proxy.Client.SendRequest<LoadLayoutResponse>(new LoadLayoutRequest(Proxy, samplesDialogFind.FileName, result));
                }
            }
        }

        internal event NotificationHandler<SaveLayoutNotification.Data> SaveLayoutRequested
        {
            add => Proxy.AddHandler("TrueDBGrid/SaveLayout", value);
            remove => Proxy.RemoveHandler("TrueDBGrid/SaveLayout", value);
        }

        private void C1TrueDBGridAspect_SaveLayoutRequested(object sender, string name, SaveLayoutNotification.Data data)
        {
            using (var samplesDialogFind = new SaveFileDialog())
            {
                samplesDialogFind.DefaultExt = ".xml";
                // Pre-fills the name. With DefaultExt set, a name typed without an extension gets
                // one appended, so "truedbgrid" is saved as "truedbgrid.xml".
                samplesDialogFind.FileName = "truedbgrid";
                samplesDialogFind.Filter = data.Filter;
                samplesDialogFind.Title = data.Title;
                var result = samplesDialogFind.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // As with loading, this runs only after the user confirms the dialog.
                    Proxy.Client.SendRequest<SaveLayoutResponse>(new SaveLayoutRequest(Proxy, samplesDialogFind.FileName, result));
                }
            }
        }

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ControlProxy>.Factory<C1TrueDBGridAspect>
        {
            protected override C1TrueDBGridAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1TrueDBGridAspect(proxy);
            }
            protected override bool SupportsProxy(ControlProxy proxy)
            {
                // Returns true for every control proxy, not only grid types, so these handlers are
                // registered on any control proxy.
                return true;
            }
        }
    }
}
