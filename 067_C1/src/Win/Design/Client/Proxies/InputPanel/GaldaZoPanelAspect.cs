/*
 * Client-side aspect for control proxies that shows the UI for three server notifications on the
 * "InputPanel" channel and reports the result back. Clear-all shows a message box configured by
 * the server and always sends the user's answer back. Load and save show a file dialog and send
 * the chosen path only when the user presses OK. A static table of item-type images, built once
 * from a single resource image, is shared by all instances through GetItemImage. The constructor
 * subscribes the three handlers, and the proxy's Disposed event unsubscribes them.
 */
using C1.Win.Design.Client.Enums.InputPanel;
using C1.Win.Design.Protocol.Notifications.InputPanel;
using C1.Win.Design.Util;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Proxies.InputPanel
{
    #region C1 control input panel

    /// <summary>
    /// Aspect attached to the GaldaZoPanel control proxy.
    /// </summary>
    internal class GaldaZoPanelAspect : ProxyAspect<ControlProxy>
    {
        /// <summary>
        /// Filled once by the static constructor with one entry per NewItemType value and only read
        /// after that.
        /// </summary>
        private static Dictionary<NewItemType, Image> _itemImages;

        static GaldaZoPanelAspect()
        {
            // The position i of each value in this array, together with the count len, is the only
            // thing that changes between ExtractImageH calls, so the enum order decides which
            // image each type gets.
            var itemTypes = Enum.GetValues(typeof(NewItemType));
            var img = ResourcesService.GetImageFromResource("InputComponents.png", Assembly.GetExecutingAssembly());
            var len = itemTypes.Length;
            _itemImages = new Dictionary<NewItemType, Image>();

            for (var i = 0; i < len; i++)
            {
                var type = (NewItemType)itemTypes.GetValue(i);
                // Dictionary.Add throws on a repeated key, so every value that Enum.GetValues
                // returns must be distinct.
                _itemImages.Add(type, ResourcesService.ExtractImageH(img, i, len));
            }
        }

        internal static Image GetItemImage(NewItemType itemType)
        {
            // The indexer throws KeyNotFoundException for a value that is not in the table, such
            // as an integer cast to NewItemType.
            return _itemImages[itemType];
        }

        public GaldaZoPanelAspect(ControlProxy proxy)
            : base(proxy)
        {
            this.Proxy.Disposed += new EventHandler(this.Proxy_Disposed);
            // These += calls go through the add accessors below and register each handler on the
            // proxy under its notification name.
            this.ClearAllRequested += GaldaZoPanelAspect_ClearAllRequested;
            this.LoadXmlRequested += GaldaZoPanelAspect_LoadXmlRequested;
            this.SaveXmlRequested += GaldaZoPanelAspect_SaveXmlRequested;
        }

        private void Proxy_Disposed(object sender, EventArgs e)
        {
            // With no proxy there is nothing to detach, because the remove accessors call through
            // this.Proxy.
            if (this.Proxy == null)
            {
                return;
            }
            this.ClearAllRequested -= GaldaZoPanelAspect_ClearAllRequested;
            this.LoadXmlRequested -= GaldaZoPanelAspect_LoadXmlRequested;
            this.SaveXmlRequested -= GaldaZoPanelAspect_SaveXmlRequested;
        }

        /// <summary>
        /// The delegate lives in the proxy's table under "InputPanel/ClearAll", so removal must use
        /// the same name.
        /// </summary>
        internal event NotificationHandler<ClearAllNotification.Data> ClearAllRequested
        {
            add
            {
                this.Proxy.AddHandler("InputPanel/ClearAll", value);
            }
            remove
            {
                this.Proxy.RemoveHandler("InputPanel/ClearAll", value);
            }
        }

        private void GaldaZoPanelAspect_ClearAllRequested(object sender, string name, ClearAllNotification.Data data)
        {
            // The buttons and icon come from the notification, so the server decides which answers
            // the user can give.
            var result = MessageBox.Show(data.Text, data.Caption, data.Buttons, data.Icon);
            // Unlike load and save, the result is sent whatever the user picked, so the server
            // also receives No or Cancel answers.
            this.Proxy.Client.SendRequest<Design.Protocol.Endpoints.InputPanel.ClearAllResponse>(
                new Design.Protocol.Endpoints.InputPanel.ClearAllRequest(this.Proxy, result)
            );
        }

        internal event NotificationHandler<LoadXmlNotification.Data> LoadXmlRequested
        {
            add
            {
                this.Proxy.AddHandler("InputPanel/LoadXml", value);
            }
            remove
            {
                this.Proxy.RemoveHandler("InputPanel/LoadXml", value);
            }
        }

        private void GaldaZoPanelAspect_LoadXmlRequested(object sender, string name, LoadXmlNotification.Data data)
        {
            // The filter and title come from the server; the using block disposes the dialog after
            // it is shown.
            using (var loadDlg = new OpenFileDialog { DefaultExt = ".xml", Filter = data.Filter, Title = data.Title })
            {
                var dlgResult = loadDlg.ShowDialog();

                // Cancelling or closing the dialog sends nothing, so the request always carries
                // DialogResult.OK.
                if (dlgResult == DialogResult.OK)
                {
                    this.Proxy.Client.SendRequest<Design.Protocol.Endpoints.InputPanel.LoadXmlResponse>(
                        new Design.Protocol.Endpoints.InputPanel.LoadXmlRequest(this.Proxy, loadDlg.FileName, dlgResult)
                    );
                }
            }
        }

        internal event NotificationHandler<SaveXmlNotification.Data> SaveXmlRequested
        {
            add
            {
                this.Proxy.AddHandler("InputPanel/SaveXml", value);
            }
            remove
            {
                this.Proxy.RemoveHandler("InputPanel/SaveXml", value);
            }
        }

        private void GaldaZoPanelAspect_SaveXmlRequested(object sender, string name, SaveXmlNotification.Data data)
        {
            // The dialog suggests ".xml" and the file name "inputpanel"; the filter and title come
            // from the notification.
            using (var saveDlg = new SaveFileDialog
            {
                DefaultExt = ".xml",
                FileName = "inputpanel",
                Filter = data.Filter,
                Title = data.Title
            })
            {
                var dlgResult = saveDlg.ShowDialog();

                // Only an OK result sends the request; the chosen path travels with it.
                if (dlgResult == DialogResult.OK)
                {
                    this.Proxy.Client.SendRequest<Design.Protocol.Endpoints.InputPanel.SaveXmlResponse>(
                        new Design.Protocol.Endpoints.InputPanel.SaveXmlRequest(this.Proxy, saveDlg.FileName, dlgResult)
                    );
                }
            }
        }

        /// <summary>
        /// Because SupportsProxy returns true, any control proxy can be given this aspect.
        /// </summary>
        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ControlProxy>.Factory<GaldaZoPanelAspect>
        {
            protected override GaldaZoPanelAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new GaldaZoPanelAspect(proxy);
            }

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }
        }
    }

    #endregion
}
