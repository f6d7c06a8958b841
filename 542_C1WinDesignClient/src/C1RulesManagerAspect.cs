/*
 * Attaches an aspect with no members of its own to every control proxy, because SupportsProxy
 * accepts all of them; it handles no notifications.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client
{
    internal class C1RulesManagerAspect : ProxyAspect<ControlProxy>
    {
         public C1RulesManagerAspect(ControlProxy proxy) : base(proxy)
         {
         }

        [ExportProxyAspectFactory]
        class Factory : Factory<C1RulesManagerAspect>
        {
            protected override C1RulesManagerAspect CreateProxyAspect(ControlProxy proxy) => new(proxy);

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }
        }
    }
}
