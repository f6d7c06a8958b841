/*
 * Client-side WinForms designer for controls whose real designer runs in a separate design server,
 * reached through proxies. Initialize first fetches the C1ControlAspect; if found, it may build a
 * floatie service and subscribes to two server notifications. Edit-value notifications go to a
 * shared helper. In-place text notifications open a reusable text form, which sends its result
 * back to the server through UpdateComponentText. The generic subclass runs all of this first,
 * then looks up its own typed aspect. Dispose removes both subscriptions and frees the floatie
 * service and the form.
 */
#region Using directives

using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Commands;
using Microsoft.DotNet.DesignTools.Client.Designers;
using Microsoft.DotNet.DesignTools.Client.Extenders;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using Microsoft.DotNet.DesignTools.Client.Proxies.Extensions;
using Microsoft.DotNet.DesignTools.Protocol.Protocols.Designer;
using Microsoft.DotNet.DesignTools.Protocol.Serialization;
using Microsoft.DotNet.DesignTools.Extensions;

using C1.Win.Design.Client.Commands;
using C1.Win.Design.Client.Editors;
using C1.Win.Design.Client.Extenders;
using C1.Win.Design.Client.Floaties;
using C1.Win.Design.Client.Proxies;
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Models;
using C1.Win.Design.Protocol.Notifications.Common;
using System.Drawing;

#endregion Using directives

namespace C1.Win.Design.Client.Designers
{
    public class C1ControlProxyDesigner<TAspect> : C1ControlProxyDesigner
    where TAspect : ProxyAspect
    {
        /// <summary>
        /// Called when the designer is initialized with the component.
        /// </summary>
        /// <param name="component">The root component being designed.</param>
        public override void Initialize(IComponent component)
        {
            // The base setup runs first, so aspect, floatie and notification wiring are done
            // before the typed aspect is looked up.
            base.Initialize(component);

            // Get the Aspect which provides all of the data/functionality necessary when
            // working with the corresponding Proxy:
            if (!Proxy.TryGetAspect<TAspect>(out var aspect))  return;
            // If the proxy lacks TAspect, ControlAspect stays null and callers must allow for
            // that.
            ControlAspect = aspect;
        }

        public TAspect ControlAspect { get; private set; }
    }

    public class C1ControlProxyDesigner : ControlProxyDesigner, IInplaceTextFormHolder, IFloatieSupport
    {
       /// <summary>
        /// Called when the designer is initialized with the component.
        /// </summary>
        /// <param name="component">The root component being designed.</param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Get the Aspect which provides all of the data/functionality necessary when
            // working with the corresponding Proxy:
            if (!Proxy.TryGetAspect<C1ControlAspect>(out var aspect))  return;
            // The early return above leaves Aspect null and skips the floatie setup and both
            // notification subscriptions.
            Aspect = aspect;

            // Both checks must hold: the designer proxy must expose IsFloatieSupported and its
            // value must be true.
            if (IsFloatieSupported)
            {
                var session = Host.GetRequiredService<DesignerSession>();
                // The server returns its floatie service as a remote object, which is wrapped in a
                // client-side ClientFloatieService along with this designer and the designer
                // proxy.
                var r = session.Client.SendRequest<GetFloatieServiceResponse>(new GetFloatieServiceRequest(session.Id, Component));
                ClientFloatieService = new ClientFloatieService(r.FloatieService.ToObjectProxy(), this, DesignerProxy);
            }

            // Subscribing goes through the custom event accessors, so it registers the handler
            // with the proxy under the notification name.
            EditValueRequested += C1ControlProxyDesigner_EditValueRequested;
            ShowInplaceTextFormRequested += C1ParentControlProxyDesigner_ShowInplaceTextFormRequested;
        }


        #region Editors

        /// <summary>
        /// One form instance is reused for every in-place edit request and is disposed together
        /// with the designer.
        /// </summary>
        private readonly InplaceTextForm _inplaceTextForm = new InplaceTextForm();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EditValueRequested -= C1ControlProxyDesigner_EditValueRequested;
                ShowInplaceTextFormRequested -= C1ParentControlProxyDesigner_ShowInplaceTextFormRequested;
                // The null check is needed because the floatie service exists only when floaties
                // are supported and the aspect lookup succeeded.
                ClientFloatieService?.Dispose();
                _inplaceTextForm?.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The event has no backing field; the proxy stores its handlers under the
        /// "Common/EditValue" key.
        /// </summary>
        internal event NotificationHandler<EditValueNotification.Data> EditValueRequested
        {
            add => Proxy.AddHandler("Common/EditValue", value);
            remove => Proxy.RemoveHandler("Common/EditValue", value);
        }

        private void C1ControlProxyDesigner_EditValueRequested(object sender, string name, EditValueNotification.Data data)
        {
            ComponentProxyDesignerEx.EditValue(this, data);
        }
        #endregion Editors

        #region InplaceTextForm

        internal event NotificationHandler<ShowInplaceTextFormNotification.Data> ShowInplaceTextFormRequested
        {
            add => Proxy.AddHandler("Common/ShowInplaceTextForm", value);
            remove => Proxy.RemoveHandler("Common/ShowInplaceTextForm", value);
        }

        private void C1ParentControlProxyDesigner_ShowInplaceTextFormRequested(object sender, string name, ShowInplaceTextFormNotification.Data data)
        {
            // The font arrives as a remote object and is rebuilt as a local Font through its
            // FontAspect.
            var font = data.Font.ToObjectProxy().GetAspect<FontAspect>().AsFont();
            var component = data.Component.ToComponentProxy();
            // The form starts with the property's current text, or null if the property value is
            // null.
            var propertyValue = component.GetPropertyValue(data.PropertyName)?.ToString();
            _inplaceTextForm.ShowForm(this, component, propertyValue, data.PropertyName, data.Bounds, font);
        }

        void IInplaceTextFormHolder.UpdateComponentText(string text, ComponentProxy component, string propertyName, bool cancel)
        {
            // The edited text, the cancel flag, the property name, the component and the designer
            // proxy all go to the server, which applies the result.
            Proxy.Client.SendRequest<UpdateComponentTextResponse>(new UpdateComponentTextRequest(text, propertyName, cancel, component, DesignerProxy));
        }
        #endregion InplaceTextForm

        #region Floatie

        /// <summary>
        /// Stays null when floaties are unsupported or the aspect lookup failed.
        /// </summary>
        protected ClientFloatieService ClientFloatieService { get; private set; }
#pragma warning disable RS0016/*Can't add attr*/
        /// <summary>
        /// Returns whether the controls support floatie.
        /// </summary>
        public bool IsFloatieSupported => DesignerProxy.HasProperty("IsFloatieSupported") && DesignerProxy.GetPropertyValue<bool>("IsFloatieSupported");

#pragma warning restore RS0016
        #endregion Floatie

        public C1ControlAspect Aspect { get; private set; }

        #region Virtual API
        /// <summary>
        ///  whether specific action (use by extenders) should be handled (call ExecuteDialog when receive ToolItemClick) or not.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual bool IsActionHandled(string name)
        {
            // By default this designer handles no action names; subclasses override this to claim
            // the ones they handle.
            return false;
        }

        /// <summary>
        /// handle tool item click.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual bool ToolItemClick(string name)
        {
            // The default reports the click as handled without doing anything.
            return true;
        }

        #endregion Virtual API
    }
}
