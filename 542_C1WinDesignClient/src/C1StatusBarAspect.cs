/*
 * Gives the status bar's design-time proxy client-side handling of three server notifications. Two
 * of them load and save an XML template through file dialogs, and the third shows an in-place text
 * editor over a component. Each event's accessors map subscriptions to a named notification on the
 * proxy. The constructor subscribes all three, and the Disposed handler disposes the editor form
 * and unsubscribes them. Edited text goes back to the server through
 * IInplaceTextFormHolder.UpdateComponentText.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Design.Client.Editors.Ribbon;
using C1.Win.Design.Client.Proxies.Ribbon;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using C1.Win.Design.Protocol.Notifications.Ribbon;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;

namespace C1.Win.Design.Client
{
    internal class C1StatusBarAspect : ProxyAspect<ControlProxy>,
        IInplaceTextFormHolder
    {
        /// <summary>
        /// There is one editor form per aspect. It is created in the constructor and reused for
        /// every in-place edit until the proxy is disposed.
        /// </summary>
        InplaceTextForm _inplaceTextForm;

        public C1StatusBarAspect(ControlProxy proxy) : base(proxy)
        {
            _inplaceTextForm = new InplaceTextForm();

            Proxy.Disposed += Proxy_Disposed;

            LoadTemplateRequested += C1StatusBarAspect_LoadTemplateRequested;
            SaveTemplateRequested += C1StatusBarAspect_SaveTemplateRequested;
            ShowInplaceTextFormRequested += C1StatusBarAspect_ShowInplaceTextFormRequested;
        }

        [ExportProxyAspectFactory]
        class Factory : Factory<C1StatusBarAspect>
        {
            protected override C1StatusBarAspect CreateProxyAspect(ControlProxy proxy) => new(proxy);

            // The status bar's proxies only: the ribbon's aspect answers the same notifications for the ribbon.
            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return proxy.Is("C1.Win.Ribbon.C1StatusBar");
            }
        }

        void Proxy_Disposed(object sender, EventArgs e)
        {
            // The form is disposed before the null check, so it is released even when the proxy is
            // gone and unsubscribing is skipped.
            _inplaceTextForm?.Dispose();

            if (Proxy is null)
                return;

            LoadTemplateRequested -= C1StatusBarAspect_LoadTemplateRequested;
            SaveTemplateRequested -= C1StatusBarAspect_SaveTemplateRequested;
            ShowInplaceTextFormRequested -= C1StatusBarAspect_ShowInplaceTextFormRequested;
        }

        #region LoadTemplate
        internal event NotificationHandler<LoadTemplateNotification.Data> LoadTemplateRequested
        {
            add { Proxy.AddHandler("Ribbon/LoadTemplate", value); }
            remove { Proxy.RemoveHandler("Ribbon/LoadTemplate", value); }
        }

        void C1StatusBarAspect_LoadTemplateRequested(object sender, string name, LoadTemplateNotification.Data data)
        {
            using var ofd = new OpenFileDialog();
            // The filter and title come from the server's notification data; only the default
            // extension is fixed here.
            ofd.DefaultExt = ".xml";
            ofd.Filter = data.Filter;
            ofd.Title = data.Title;
            DialogResult result = ofd.ShowDialog();
            // A request is sent only on OK, so the dialog result passed with it is always OK.
            if (result == DialogResult.OK)
                Proxy.Client.SendRequest<LoadTemplateResponse>(new LoadTemplateRequest(Proxy, ofd.FileName, result));
        }
        #endregion

        #region SaveTemplate
        internal event NotificationHandler<SaveTemplateNotification.Data> SaveTemplateRequested
        {
            add { Proxy.AddHandler("Ribbon/SaveTemplate", value); }
            remove { Proxy.RemoveHandler("Ribbon/SaveTemplate", value); }
        }

        void C1StatusBarAspect_SaveTemplateRequested(object sender, string name, SaveTemplateNotification.Data data)
        {
            using var sfd = new SaveFileDialog();
            sfd.DefaultExt = ".xml";
            // The suggested name is "statusbar"; DefaultExt appends ".xml" when the user types a
            // name without an extension.
            sfd.FileName = "statusbar";
            sfd.Filter = data.Filter;
            sfd.Title = data.Title;
            DialogResult result = sfd.ShowDialog();
            if (result == DialogResult.OK)
                Proxy.Client.SendRequest<SaveTemplateResponse>(new SaveTemplateRequest(Proxy, sfd.FileName, result));
        }
        #endregion

        #region InplaceText
        internal event NotificationHandler<ShowInplaceTextFormNotification.Data> ShowInplaceTextFormRequested
        {
            add { Proxy.AddHandler("Ribbon/ShowInplaceTextForm", value); }
            remove { Proxy.RemoveHandler("Ribbon/ShowInplaceTextForm", value); }
        }

        void C1StatusBarAspect_ShowInplaceTextFormRequested(object sender, string name, ShowInplaceTextFormNotification.Data data)
        {
            // The font arrives as an object proxy and becomes a client-side Font through its
            // FontAspect. The null-forgiving operator treats it as always present.
            Font font = data.Font!.ToObjectProxy().GetAspect<FontAspect>().AsFont();
            ComponentProxy component = data.Component.ToComponentProxy();
            // The starting text is read from the component's property through its proxy; a null
            // property value gives null text instead of an exception.
            string? text = component.GetPropertyValue(data.PropertyName)?.ToString();
            // Passing this as the holder lets the form report its result back through
            // UpdateComponentText.
            _inplaceTextForm.ShowForm(this, component, text, data.PropertyName, data.Bounds, font);
        }

        /// <summary>
        /// Sends the text, property name and cancel flag to the server in one request, so a cancel
        /// is still sent rather than skipped. This call uses the aspect's Client instead of
        /// Proxy.Client.
        /// </summary>
        void IInplaceTextFormHolder.UpdateComponentText(string text, ComponentProxy component, string propertyName, bool cancel)
            => Client.SendRequest<UpdateComponentTextResponse>(new UpdateComponentTextRequest(text, propertyName, cancel, component));
        #endregion
    }
}
