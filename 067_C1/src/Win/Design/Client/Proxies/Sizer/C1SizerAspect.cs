/*
 * Opens a modal grid editor form when a grid-editor notification arrives for a control proxy. The
 * constructor registers the handler on the proxy through an event whose accessors use a string
 * key, and the form is given both the proxy and the notification data.
 */
#region Usings

using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

using C1.Win.Design.Client.Editors.Sizer;
using C1.Win.Design.Protocol.Notifications.Sizer;

#endregion

namespace C1.Win.Design.Client.Proxies.Sizer
{
    internal class C1SizerAspect : ProxyAspect<ControlProxy>
    {
        #region Constructors

        public C1SizerAspect(ControlProxy proxy)
            : base(proxy)
        {
            // The handler is registered once for each aspect instance, at construction, through
            // the add accessor below.
            GridEditorRequested += C1SizerAspect_GridEditorRequested;         
        }
        #endregion

        #region Proxy notifications

        #region GridEditorRequested

        /// <summary>
        /// Occurs when the GridEditor is requested from the client VSD.
        /// </summary>
        internal event NotificationHandler<GridEditorNotification.Data> GridEditorRequested
        {
            add
            {
                // The subscription is held by the proxy under this key, so the remove accessor
                // must use the identical string.
                Proxy.AddHandler("Sizer/GridEditor", value);
            }
            remove
            {
                Proxy.RemoveHandler("Sizer/GridEditor", value);
            }
        }
        private void C1SizerAspect_GridEditorRequested(object sender, string name, GridEditorNotification.Data data)
        {
            // The form receives the proxy and the notification data. ShowDialog blocks until the
            // form closes and its result is ignored; the using block then disposes the form.
            using (var editor = new GridEditorForm(Proxy, data))
            {
                editor.ShowDialog();
            }
        }
        #endregion

        #endregion Proxy notifications


        #region Factory

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ControlProxy>.Factory<C1SizerAspect>
        {
            #region Methods

            protected override C1SizerAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1SizerAspect(proxy);
            }

            /// <summary>
            /// Returning true means an aspect is built for every control proxy offered.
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
