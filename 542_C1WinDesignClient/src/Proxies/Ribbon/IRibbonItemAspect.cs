/*
 * Despite its interface-style name, this is a concrete aspect attached to every component proxy,
 * and the base class for the ribbon group and contextual tab group aspects. The name is read as a
 * proxy property. The text label, small icon and item equality are each answered by a separate
 * request, so each call is a round trip.
 */
using System.Drawing;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Types;

namespace C1.Win.Design.Client.Proxies.Ribbon
{
    public class IRibbonItemAspect : ProxyAspect<ComponentProxy>
    {
        public IRibbonItemAspect(ComponentProxy proxy) : base(proxy) { }

        public string Name => Proxy.GetPropertyValue("Name")?.ToString();

        public string TextLabel
        {
            get
            {
                // The request is sent again on every read of the property, and the value is not
                // cached.
                var response = Proxy.Client.SendRequest<GetTextLabelResponse>(
                    new GetTextLabelRequest(Proxy)
                );
                return response.TextLabel;
            }
        }

        internal TypeIdentity GetItemType()
        {
            return Proxy.GetTypeIdentity();
        }

        internal Image GetSmallIcon()
        {
            var response = Proxy.Client.SendRequest<GetItemSmallIconResponse>(
                new GetItemSmallIconRequest(Proxy)
            );

            // A missing small icon returns null before any proxy conversion.
            if (response.SmallIcon == null)
                return null;

            var proxy = response.SmallIcon.ToObjectProxy();
            var aspect = proxy?.GetAspect<ImageAspect>();
            return aspect?.AsImage();
        }

        /// <summary>
        /// Equality is decided on the server from both proxies, not by comparing the proxies here.
        /// A null argument is never equal.
        /// </summary>
        public bool IsItemEquals(IRibbonItemAspect aspect)
        {
            if (aspect == null)
                return false;

            var equalityResponse = Proxy.Client.SendRequest<IsItemEqualsResponse>(
                new IsItemEqualsRequest(Proxy, aspect.Proxy));
            return equalityResponse.IsItemEquals;
        }

        [ExportProxyAspectFactory]
        private class Factory : Factory<IRibbonItemAspect>
        {
            protected override IRibbonItemAspect CreateProxyAspect(ComponentProxy proxy)
            {
                return new IRibbonItemAspect(proxy);
            }
            protected override bool SupportsProxy(ComponentProxy proxy)
            {
                return true;
            }
        }
    }
}
