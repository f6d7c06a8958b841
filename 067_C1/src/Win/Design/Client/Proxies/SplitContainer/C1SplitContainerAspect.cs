/*
 * Client-side aspect for control proxies that exposes two server notifications on the
 * "SplitContainer" channel, revoke-commands and restore-commands, as public events. Unlike the
 * other aspects it attaches no handlers of its own. Callers subscribe and unsubscribe, and the
 * accessors pass their delegates straight to the proxy under the notification name.
 */
using C1.Win.Design.Client.Proxies;
using C1.Win.Design.Protocol.Notifications.SplitContainer;
using Microsoft.DotNet.DesignTools.Client.Notifications;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies.SplitContainer
{
    #region C1SplitContainer control

    /// <summary>
    /// Aspect attached to the C1SplitContainer control proxy.
    /// </summary>
    internal class C1SplitContainerAspect : ProxyAspect<ControlProxy>
    {
        public C1SplitContainerAspect(ControlProxy proxy)
            : base(proxy)
        {
        }

        /// <summary>
        /// Nothing is stored in this class, so a handler stays on the proxy until it is removed
        /// through this same event with the same key.
        /// </summary>
        public event NotificationHandler<RevokeCommandsNotification.Data> RevokeCommandsRequested
        {
            add
            {
                this.Proxy.AddHandler("SplitContainer/RevokeCommands", value);
            }
            remove
            {
                this.Proxy.RemoveHandler("SplitContainer/RevokeCommands", value);
            }
        }

        /// <summary>
        /// Uses its own key, "SplitContainer/RestoreCommands", so its handlers are kept apart from
        /// the revoke handlers.
        /// </summary>
        public event NotificationHandler<RestoreCommandsNotification.Data> RestoreCommandsRequested
        {
            add
            {
                this.Proxy.AddHandler("SplitContainer/RestoreCommands", value);
            }
            remove
            {
                this.Proxy.RemoveHandler("SplitContainer/RestoreCommands", value);
            }
        }
        /// <summary>
        /// Because SupportsProxy returns true, any control proxy can be given this aspect.
        /// </summary>
        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ControlProxy>.Factory<C1SplitContainerAspect>
        {
            protected override C1SplitContainerAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1SplitContainerAspect(proxy);
            }

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }
        }
    }

    #endregion
}
