/*
 * Mirrors a remote floatie service on the design client. It subscribes to three notifications on
 * the service proxy and uses them to drive a toolbar form and at most one secondary form.
 * Notifications show, hide or refill the toolbar, set button states, or create a secondary form
 * from a type name in the designer's assembly. User clicks flow back the other way: the designer
 * handles an action if it claims it, otherwise the remote service gets a request and its reply
 * decides whether the toolbar hides. Dispose removes the handlers and disposes both forms.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using C1.Win.Design.Protocol.Notifications.Common;
using Microsoft.DotNet.DesignTools.Client.Designers;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies.Extensions;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Floaties
{
    public class ClientFloatieService : IDisposable
    {
        private readonly ObjectProxy _floatieServiceProxy;
        private readonly ControlProxyDesigner _controlProxyDesigner;
        private readonly ToolFloatieForm _toolFloatieForm;
        private readonly ObjectProxy _designerProxy;
        /// <summary>
        /// Set by an as-cast, so it is null when the designer does not implement IFloatieSupport.
        /// </summary>
        private readonly IFloatieSupport _owner;
        private bool _isDisposed;
        /// <summary>
        /// The single secondary form, or null before the first show request; a new instance
        /// replaces it on each request.
        /// </summary>
        private FloatieFormBase _floatieForm;

        public ClientFloatieService(ObjectProxy floatieServiceProxy, ControlProxyDesigner controlProxyDesigner, ObjectProxy designerProxy)
        {
            _floatieServiceProxy = floatieServiceProxy;
            _controlProxyDesigner = controlProxyDesigner;
            _designerProxy = designerProxy;
            _owner = controlProxyDesigner as IFloatieSupport;

            _toolFloatieForm = new ToolFloatieForm();
            _toolFloatieForm.VisibleChanged += ToolFloatieForm_VisibleChanged;
            _toolFloatieForm.ToolStripItemClick += ToolFloatieForm_ToolStripItemClick;
            _toolFloatieForm.Activated += ToolFloatieForm_Activated;
            _toolFloatieForm.Deactivate += ToolFloatieForm_Deactivate;

            // Handlers are keyed by notification name, and Dispose removes them with the same
            // names and delegates.
            floatieServiceProxy.AddHandler<UpdateFloatieFormNotification.Data>("Common/UpdateFloatieForm", OnNotifyUpdateFloatieForm);
            floatieServiceProxy.AddHandler<ShowFloatieFormNotification.Data>("Common/ShowFloatieForm", OnShowFloatieForm);
            floatieServiceProxy.AddHandler<SetButtonStateNotification.Data>("Common/SetButtonState", OnSetButtonState);
        }
        
        public void Dispose()
        {
            // Makes repeated Dispose calls do nothing.
            if (_isDisposed)
            {
                return;
            }
            _floatieServiceProxy.RemoveHandler<UpdateFloatieFormNotification.Data>("Common/UpdateFloatieForm", OnNotifyUpdateFloatieForm);
            _floatieServiceProxy.RemoveHandler<ShowFloatieFormNotification.Data>("Common/ShowFloatieForm", OnShowFloatieForm);
            _floatieServiceProxy.RemoveHandler<SetButtonStateNotification.Data>("Common/SetButtonState", OnSetButtonState);
            _toolFloatieForm?.Dispose();
            if (_floatieForm != null)
            {
                // Detach first so disposing the form cannot call back into FloatieForm_FormClosed.
                _floatieForm.FormClosed -= FloatieForm_FormClosed;
                _floatieForm.Dispose();
            }
            _isDisposed = true;
        }

        public ObjectProxy Proxy => _floatieServiceProxy;

        private void OnNotifyUpdateFloatieForm(object sender, String name, UpdateFloatieFormNotification.Data data)
        {
            if (_toolFloatieForm == null)
            {
                return;
            }
            // A Show of false only hides the toolbar, which raises VisibleChanged and so closes
            // the secondary form and reports the hide.
            if (!data.Show)
            {
                _toolFloatieForm.Hide();
                return;
            }
            _toolFloatieForm.SetData(data);
            _toolFloatieForm.Show();
            // Confirms to the remote service, once the toolbar is visible, that it has been shown.
            _floatieServiceProxy.Client.SendRequest<FloatieFormShownResponse>(new FloatieFormShownRequest(_floatieServiceProxy));
        }

        private void OnShowFloatieForm(object sender, String name, ShowFloatieFormNotification.Data data)
        {
            if (String.IsNullOrEmpty(data.FormName))
            {
                return;
            }
            // Only the designer's own assembly is searched, and an unknown name is ignored without
            // error.
            Type type = _controlProxyDesigner.GetType().Assembly.GetType(data.FormName);
            if (type == null)
            {
                return;
            }
            // Keeps one secondary form at a time by unhooking and disposing the previous one
            // first.
            if (_floatieForm != null)
            {
                _floatieForm.FormClosed -= FloatieForm_FormClosed;
                _floatieForm.Dispose();
            }
            // The type must derive from FloatieFormBase and have a parameterless constructor, or
            // this throws.
            _floatieForm = (FloatieFormBase)Activator.CreateInstance(type);
            _floatieForm.FormClosed += FloatieForm_FormClosed;
            _floatieForm.Initialize(data.Instance.ToObjectProxy(), _designerProxy, _controlProxyDesigner, _toolFloatieForm);
            // Anchors the form under the toolbar's bottom-left corner: a toolbar with Left 100 and
            // Bottom 240 puts it at (100, 240).
            _floatieForm.Location = new System.Drawing.Point(_toolFloatieForm.Left, _toolFloatieForm.Bottom);
            _floatieForm.Show();
        }

        private void OnSetButtonState(object sender, String name, SetButtonStateNotification.Data data)
        {
            if (String.IsNullOrEmpty(data.ButtonName))
            {
                return;
            }
            _toolFloatieForm?.SetButtonState(data.ButtonName, data.IsVisible, data.IsEnabled);
        }

        private void ToolFloatieForm_VisibleChanged(object sender, EventArgs e)
        {
            Form form = sender as Form;
            // Showing the toolbar also raises this event, but only the change to hidden is acted
            // on.
            if (form != null && !form.Visible)
            {
                _floatieForm?.Close();
                _floatieServiceProxy.Client.SendRequest<FloatieFormHiddenResponse>(new FloatieFormHiddenRequest(_floatieServiceProxy));
            }
        }

        private void ToolFloatieForm_Activated(object sender, EventArgs e)
        {
            // Giving focus back to the toolbar dismisses any open secondary form.
            _floatieForm?.Close();
        }

        /// <summary>
        /// Losing focus hides the toolbar unless a secondary form is visible, as when focus has
        /// just moved to it.
        /// </summary>
        private void ToolFloatieForm_Deactivate(object sender, EventArgs e)
        {
            if (_floatieForm == null)
            {
                _toolFloatieForm.Hide();
                return;
            }
            if (!_floatieForm.Visible)
            {
                _toolFloatieForm.Hide();
            }
        }

        private void ToolFloatieForm_ToolStripItemClick(object sender, EventArgs e)
        {
            // Each click first closes the secondary form and collapses any parent drop-down
            // button.
            _floatieForm?.Close();
            ToolStripItem toolStripItem = sender as ToolStripItem;
            if (toolStripItem == null)
            {
                return;
            }
            var ownerItem = toolStripItem.OwnerItem as ToolStripDropDownButton;
            if (ownerItem != null)
            {
                ownerItem.HideDropDown();
            }
            // Actions the designer claims never reach the remote service, and ToolItemClick's
            // result decides whether the toolbar hides.
            if (_owner.IsActionHandled(toolStripItem.Name))
            {
                if (_owner.ToolItemClick(toolStripItem.Name))
                {
                    _toolFloatieForm.Hide();
                }
                return;
            }
            // Otherwise the item name goes to the service in a request, and the reply's Hide flag
            // decides.
            FloatieToolStripItemClickResponse floatieToolStripItemClickResponse = 
                _floatieServiceProxy.Client.SendRequest<FloatieToolStripItemClickResponse>(new FloatieToolStripItemClickRequest(_floatieServiceProxy, toolStripItem.Name));
            if (floatieToolStripItemClickResponse.Hide)
            {
                _toolFloatieForm.Hide();
            }
        }

        private void FloatieForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Hands focus back to the toolbar after the secondary form closes, but leaves a hidden
            // toolbar hidden.
            if (_toolFloatieForm.Visible)
            {
                _toolFloatieForm.Activate();
            }
        }
    }
}
