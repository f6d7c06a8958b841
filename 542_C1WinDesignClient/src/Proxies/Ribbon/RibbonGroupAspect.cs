/*
 * Lists the items of a ribbon group. The response returns item references, and each one becomes a
 * component proxy wrapped in a RibbonItemAspect.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies.Ribbon
{
    internal class RibbonGroupAspect : IRibbonItemAspect
    {
        public RibbonGroupAspect(ComponentProxy proxy) : base(proxy) { }

        internal IEnumerable<RibbonItemAspect> GetItems()
        {
            var response = Client.SendRequest<GetRibbonItemsResponse>(
                new GetRibbonItemsRequest((object)Proxy, false, false));
            // The list is built eagerly, so every aspect is created before the method returns.
            return response.Items.Select(item => item.ToComponentProxy().GetAspect<RibbonItemAspect>()).ToList();
        }

        [ExportProxyAspectFactory]
        private class Factory : Factory<RibbonGroupAspect>
        {
            protected override RibbonGroupAspect CreateProxyAspect(ComponentProxy proxy)
            {
                return new RibbonGroupAspect(proxy);
            }
            protected override bool SupportsProxy(ComponentProxy proxy)
            {
                return true;
            }
        }
    }
}
