/*
 * Lists the tabs of a contextual tab group by requesting them for this proxy and wrapping each
 * returned tab as a RibbonTabAspect. The members inherited from IRibbonItemAspect also apply to
 * the group.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies.Ribbon
{
    internal class RibbonContextualTabGroupAspect : IRibbonItemAspect
    {
        public RibbonContextualTabGroupAspect(ComponentProxy proxy) : base(proxy) { }

        internal IEnumerable<RibbonTabAspect> GetTabs()
        {
            var response = Client.SendRequest<GetRibbonTabsResponse>(
                new GetRibbonTabsRequest((object)Proxy));
            // ToList runs the conversions at once, so the caller gets a finished list rather than
            // a query that would touch the proxies later.
            return response.Tabs.Select(tab => tab.ToComponentProxy().GetAspect<RibbonTabAspect>()).ToList();
        }

        [ExportProxyAspectFactory]
        private class Factory : Factory<RibbonContextualTabGroupAspect>
        {
            protected override RibbonContextualTabGroupAspect CreateProxyAspect(ComponentProxy proxy)
            {
                return new RibbonContextualTabGroupAspect(proxy);
            }
            protected override bool SupportsProxy(ComponentProxy proxy)
            {
                return true;
            }
        }
    }
}
