/*
 * Client-side aspect for a quick access toolbar component proxy. It reads the toolbar's name and
 * owning ribbon from proxy properties. It also fetches the toolbar items and the menu items
 * through separate server requests, returning each as a list of Ribbon item aspects.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies.Ribbon
{
    public class RibbonQatAspect : ProxyAspect<ComponentProxy>
    {
        public RibbonQatAspect(ComponentProxy proxy) : base(proxy)
        {
        }

        public string Name
        {
            // The null-conditional operator gives a null name when the property value is null,
            // instead of throwing.
            get { return Proxy.GetPropertyValue("Name")?.ToString(); }
        }

        internal C1RibbonAspect GetOwnerControl()
        {
            // The owning ribbon is read from the Ribbon property and wrapped in the ribbon control
            // aspect.
            var ribbon = Proxy.GetPropertyValue<ObjectProxy>("Ribbon");
            return ribbon.GetAspect<C1RibbonAspect>();
        }

        internal List<RibbonItemAspect> GetItems()
        {
            // The response's Items is cast to an object array, and each element becomes a
            // component proxy with an item aspect, in server order.
            return ((object[])Client.SendRequest<GetQatItemsResponse>(new GetQatItemsRequest(Proxy)).Items)
                .Select(item => item.ToComponentProxy().GetAspect<RibbonItemAspect>()).ToList();
        }

        internal List<RibbonItemAspect> GetMenuItems()
        {
            // Same conversion as GetItems, but the request asks for the toolbar's menu items.
            return ((object[])Client.SendRequest<GetQatMenuItemsResponse>(new GetQatMenuItemsRequest(Proxy)).Items)
                .Select(item => item.ToComponentProxy().GetAspect<RibbonItemAspect>()).ToList();
        }

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ComponentProxy>.Factory<RibbonQatAspect>
        {
            protected override RibbonQatAspect CreateProxyAspect(ComponentProxy proxy)
            {
                return new RibbonQatAspect(proxy);
            }

            protected override bool SupportsProxy(ComponentProxy proxy)
            {
                return true;
            }
        }
    }
}
