/*
 * Client-side aspect for a Ribbon tab proxy that sends one request to fetch the tab's groups. It
 * wraps each returned group as a group aspect.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies.Ribbon
{
    internal class RibbonTabAspect : IRibbonItemAspect
    {
        public RibbonTabAspect(ComponentProxy proxy) : base(proxy)
        {
        }

        internal IEnumerable<RibbonGroupAspect> GetGroups()
        {
            // The groups come back as an object array and are converted into group aspects right
            // away. The result is a fully built list, even though it is typed as a sequence.
            return ((object[])Client.SendRequest<GetRibbonGroupsResponse>(new GetRibbonGroupsRequest(Proxy)).Groups)
                .Select(item => item.ToComponentProxy().GetAspect<RibbonGroupAspect>()).ToList();
        }

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ComponentProxy>.Factory<RibbonTabAspect>
        {
            protected override RibbonTabAspect CreateProxyAspect(ComponentProxy proxy)
            {
                return new RibbonTabAspect(proxy);
            }

            /// <summary>
            /// Returning true lets this aspect attach to every component proxy.
            /// </summary>
            protected override bool SupportsProxy(ComponentProxy proxy)
            {
                return true;
            }
        }
    }
}
