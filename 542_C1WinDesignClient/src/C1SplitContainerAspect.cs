/*
 * Exposes a split container's revoke-commands and restore-commands server notifications as events.
 * The aspect subscribes nothing itself, so consumers attach handlers, and the proxy stores them
 * keyed by each notification's Method.
 */
namespace C1.Win.Design.Client
{
    using Microsoft.DotNet.DesignTools.Client.Proxies;
    using C1.Win.Design.Protocol.Notifications.SplitContainer;
    using Microsoft.DotNet.DesignTools.Client.Notifications;
    internal class C1SplitContainerAspect : ProxyAspect<ControlProxy>
    {
        public C1SplitContainerAspect(ControlProxy proxy) : base(proxy)
        {
        }

        /// <summary>
        /// Adding a handler registers it on the proxy; removing it needs the same delegate to
        /// detach it.
        /// </summary>
        public event NotificationHandler<RevokeCommandsNotification.Data> RevokeCommandsRequested
        {
            add
            {
                Proxy.AddHandler(RevokeCommandsNotification.Method, value);
            }
            remove
            {
                Proxy.RemoveHandler(RevokeCommandsNotification.Method, value);
            }
        }
        public event NotificationHandler<RestoreCommandsNotification.Data> RestoreCommandsRequested
        {
            add
            {
                Proxy.AddHandler(RestoreCommandsNotification.Method, value);
            }
            remove
            {
                Proxy.RemoveHandler(RestoreCommandsNotification.Method, value);
            }
        }
        [ExportProxyAspectFactory]
        private class Factory : Factory<C1SplitContainerAspect>
        {
            protected override C1SplitContainerAspect CreateProxyAspect(ControlProxy proxy)
            {
                return new C1SplitContainerAspect(proxy);
            }
            /// <summary>
            /// Accepts every ControlProxy the factory is offered, with no type check.
            /// </summary>
            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }
        }
    }
}
