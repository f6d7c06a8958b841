/*
 * Attaches an aspect with no behaviour of its own to every control proxy, since SupportsProxy
 * returns true for all of them.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client
{
    internal class MisaViaAspect : ProxyAspect<ControlProxy>
    {
         public MisaViaAspect(ControlProxy proxy) : base(proxy)
         {
         }

        [ExportProxyAspectFactory]
        class Factory : Factory<MisaViaAspect>
        {
            protected override MisaViaAspect CreateProxyAspect(ControlProxy proxy) => new(proxy);

            protected override bool SupportsProxy(ControlProxy proxy)
            {
                return true;
            }
        }
    }
}
