/*
 * Runs the base control proxy designer setup, then fetches the C1DbNavigatorAspect from the proxy
 * and stores it in DbNavigator.
 */
using System.ComponentModel;
using C1.Win.Design.Client.Designers.Generic;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Designers.DbNavigator
{
    internal class C1DbNavigatorProxyDesigner : C1ControlProxyDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // A proxy without this aspect ends Initialize here, leaving DbNavigator null.
            if (!Proxy.TryGetAspect(out C1DbNavigatorAspect? c1DbNavigatorAspect))
                return;

            this.DbNavigator = c1DbNavigatorAspect;
        }

        public C1DbNavigatorAspect DbNavigator { get; private set; } = default!;
    }
}
