/*
 * Wraps a proxy of a "C1.Framework.IconSet" object and moves its icons between client and server
 * as C1IconAspect instances. GetIcons asks the server for the icon proxies, and SetIcons sends a
 * list of icon proxies back.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Types;
using C1.Win.Design.Protocol.Endpoints.Ribbon;

namespace C1.Win.Design.Client.Proxies.Ribbon
{
    public class IconSetAspect : ProxyAspect<ObjectProxy>
    {
        public IconSetAspect(ObjectProxy proxy) : base(proxy) { }

        /// <summary>
        /// The unboxing cast requires the Count property to come back as a boxed int.
        /// </summary>
        public int GetCount() => (int)Proxy.GetPropertyValue("Count");

        public List<C1IconAspect> GetIcons(bool useClone)
        {
            var response = Client.SendRequest<GetC1IconsResponse>(
                new GetC1IconsRequest(useClone, (object)Proxy));

            if (response == null)
                return null;

            var proxies = response.Icons;
            // Cast throws if any returned icon is not an ObjectProxy. The list keeps the order of
            // response.Icons.
            return proxies.Cast<ObjectProxy>().Select(item => item.GetAspect<C1IconAspect>()).ToList();
        }

        internal void SetIcons(IEnumerable<C1IconAspect> aspects) => 
            Client.SendRequest<SetC1IconsResponse>(new SetC1IconsRequest((object)Proxy, aspects.Select(x => x.Proxy).ToArray<object>()));

        [ExportProxyAspectFactory]
        private class Factory : Factory<IconSetAspect>
        {
            protected override IconSetAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new IconSetAspect(proxy);
            }

            protected override bool SupportsProxy(ObjectProxy proxy) => proxy.Is("C1.Framework.IconSet");
        }
    }
}
