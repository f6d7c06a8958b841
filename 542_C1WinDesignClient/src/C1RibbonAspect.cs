/*
 * Runs the client side of a ribbon's design-time dialogs. The server raises notifications on the
 * ribbon's proxy, and this aspect answers them with local file dialogs or an in-place text editor,
 * then sends the chosen file name or edited text back as requests. The constructor wires its own
 * handlers to three notification events, and the proxy's Disposed event removes them. The Get
 * methods each make a server round trip or read a property, and return the ribbon's tabs,
 * contextual tab groups, quick-access items and application menu as their aspects.
 */
namespace C1.Win.Design.Client
{
    using Microsoft.DotNet.DesignTools.Client.Notifications;
    using Microsoft.DotNet.DesignTools.Client.Proxies;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using C1.Win.Design.Client.Proxies.Ribbon;
    using C1.Win.Design.Client.Editors.Ribbon;
    using System;
    using Microsoft.DotNet.DesignTools.Client;
    using System.Drawing;
    using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
    using Endpoints = Protocol.Endpoints.Ribbon;
    using Notifications = Protocol.Notifications.Ribbon;
    internal class C1RibbonAspect : ProxyAspect<ControlProxy>, IInplaceTextFormHolder
    {
        /// <summary>
        /// One editor form per aspect, reused for every show request and disposed when the proxy is
        /// disposed.
        /// </summary>
        InplaceTextForm _inplaceTextForm;
        public C1RibbonAspect(ControlProxy proxy)
            : base(proxy)
        {
            _inplaceTextForm = new InplaceTextForm();
            Proxy.Disposed += Proxy_Disposed;
            LoadTemplateRequested += C1RibbonAspect_LoadTemplateRequested;
            SaveTemplateRequested += C1RibbonAspect_SaveTemplateRequested;
            ShowInplaceTextFormRequested += C1RibbonAspect_ShowInplaceTextFormRequested;
        }

        /// <summary>
        /// Disposes the form first so it is released even when the proxy reference is already gone;
        /// the null check then guards the remove accessors, which go through Proxy.
        /// </summary>
        private void Proxy_Disposed(object sender, EventArgs e)
        {
            _inplaceTextForm?.Dispose();
            if (this.Proxy is null)
            {
                return;
            }
            LoadTemplateRequested -= C1RibbonAspect_LoadTemplateRequested;
            SaveTemplateRequested -= C1RibbonAspect_SaveTemplateRequested;
            ShowInplaceTextFormRequested -= C1RibbonAspect_ShowInplaceTextFormRequested;
        }

        /// <summary>
        /// The custom accessors store handlers on the proxy, keyed by the notification's name, so
        /// subscribing here means listening for that server notification rather than filling a
        /// local delegate list.
        /// </summary>
        internal event NotificationHandler<Notifications.LoadTemplateNotification.Data> LoadTemplateRequested
        {
            add
            {
                Proxy.AddHandler(new Notifications.LoadTemplateNotification().Name, value);
            }
            remove
            {
                Proxy.RemoveHandler(new Notifications.LoadTemplateNotification().Name, value);
            }
        }

        /// <summary>
        /// Nothing is sent when the user cancels; on OK the request carries the file name and the
        /// dialog result, which at that point can only be OK.
        /// </summary>
        private void C1RibbonAspect_LoadTemplateRequested(object sender, string name, Notifications.LoadTemplateNotification.Data data)
        {
            using (var dialog = new OpenFileDialog())
            {
                // With the dialog's default AddExtension, a file name typed without an extension
                // gets .xml appended.
                dialog.DefaultExt = ".xml";
                dialog.Filter = data.Filter;
                dialog.Title = data.Title;
                var dResult = dialog.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    this.Proxy.Client.SendRequest(new Endpoints.LoadTemplateRequest(this.Proxy, dialog.FileName, dResult));
                }
            }
        }

        internal event NotificationHandler<Notifications.SaveTemplateNotification.Data> SaveTemplateRequested
        {
            add
            {
                Proxy.AddHandler(new Notifications.SaveTemplateNotification().Name, value);
            }

            remove
            {
                Proxy.RemoveHandler(new Notifications.SaveTemplateNotification().Name, value);
            }
        }

        private void C1RibbonAspect_SaveTemplateRequested(object sender, string name, Notifications.SaveTemplateNotification.Data data)
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.DefaultExt = ".xml";
                // Suggested file name; with DefaultExt it becomes ribbon.xml if the user keeps it.
                dialog.FileName = "ribbon";
                dialog.Filter = data.Filter;
                dialog.Title = data.Title;
                var dResult = dialog.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    this.Proxy.Client.SendRequest(new Endpoints.SaveTemplateRequest(this.Proxy, dialog.FileName, dResult));
                }
            }
        }

        internal event NotificationHandler<Notifications.ShowInplaceTextFormNotification.Data> ShowInplaceTextFormRequested
        {
            add
            {
                Proxy.AddHandler(new Notifications.ShowInplaceTextFormNotification().Name, value);
            }
            remove
            {
                Proxy.RemoveHandler(new Notifications.ShowInplaceTextFormNotification().Name, value);
            }
        }

        /// <summary>
        /// Converts the font proxy into a local Font and reads the property's current value as the
        /// starting text, which is null when the value is null. It then opens the shared form over
        /// the given bounds with this aspect as the holder.
        /// </summary>
        private void C1RibbonAspect_ShowInplaceTextFormRequested(object sender, string name, Notifications.ShowInplaceTextFormNotification.Data data)
        {
            Font font = data.Font.ToObjectProxy().GetAspect<FontAspect>().AsFont();
            ComponentProxy component = data.Component.ToComponentProxy();
            string text = component.GetPropertyValue(data.PropertyName)?.ToString();
            _inplaceTextForm.ShowForm(this, component, text, data.PropertyName, data.Bounds, font);
        }

        /// <summary>
        /// Asks the server for the tabs and maps each one to its RibbonTabAspect in the order the
        /// server returns them; ToList runs the mapping once, so callers get a fixed list.
        /// </summary>
        internal IEnumerable<RibbonTabAspect> GetTabs()
        {
            var response = Client.SendRequest<Endpoints.GetRibbonTabsResponse>(new Endpoints.GetRibbonTabsRequest(this.Proxy));
            return response.Tabs.Select(tab => tab.ToComponentProxy().GetAspect<RibbonTabAspect>()).ToList();
        }

        /// <summary>
        /// Unlike the other getters, this reads the proxy's ApplicationMenu property directly
        /// instead of sending a dedicated request.
        /// </summary>
        internal RibbonItemAspect GetApplicationMenu()
        {
            return Proxy.GetPropertyValue<ObjectProxy>("ApplicationMenu").GetAspect<RibbonItemAspect>();
        }

        internal IEnumerable<RibbonContextualTabGroupAspect> GetContextualTabGroups()
        {
            var response = Client.SendRequest<Endpoints.GetContextualTabGroupsResponse>(new Endpoints.GetContextualTabGroupsRequest(this.Proxy));
            return response.ContextualTabGroups.Select(tabGroup => tabGroup.ToComponentProxy().GetAspect<RibbonContextualTabGroupAspect>()).ToList();
        }

        internal IEnumerable<RibbonItemAspect> GetQatItemsHolder()
        {
            var response = Client.SendRequest<Endpoints.GetQatItemsHolderResponse>(new Endpoints.GetQatItemsHolderRequest(this.Proxy));
            return response.QatItems.Select(item => item.ToComponentProxy().GetAspect<RibbonItemAspect>()).ToList();
        }

        /// <summary>
        /// Sends the edited text with the property name and the target component; the cancel flag
        /// is forwarded as given, so a cancelled edit still produces a request.
        /// </summary>
        void IInplaceTextFormHolder.UpdateComponentText(string text, ComponentProxy component, string propertyName, bool cancel)
        {
            Client.SendRequest(new Endpoints.UpdateComponentTextRequest(text, propertyName, cancel, component));
        }

        [ExportProxyAspectFactory]
        private class Factory : Factory<C1RibbonAspect>
        {
            /// <summary>
            /// Builds one aspect for each ribbon proxy the factory accepts.
            /// </summary>
            protected override C1RibbonAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1RibbonAspect(proxy);
            }
            /// <summary>
            /// The ribbon's proxies only: the status bar's aspect answers the same template and
            /// in-place text notifications for the other controls.
            /// </summary>
            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return proxy.Is("C1.Win.Ribbon.C1Ribbon");
            }
        }

    }

}
