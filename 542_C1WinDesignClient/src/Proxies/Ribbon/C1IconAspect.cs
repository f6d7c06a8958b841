/*
 * Wraps a proxy of a "C1.Framework.C1Icon" object so the client can read the icon's size and key,
 * clone it, and get or replace its image. Property reads go through the proxy. Cloning and the
 * image calls send requests over the aspect's Client and turn the returned proxies back into
 * aspects.
 */
using System.Drawing;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Microsoft.DotNet.DesignTools.Protocol.Types;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;

namespace C1.Win.Design.Client.Proxies.Ribbon
{
    public class C1IconAspect : ProxyAspect<ObjectProxy>
    {
        public C1IconAspect(ObjectProxy proxy) : base(proxy) { }

        public string GetIconTypeName() => Proxy.GetTypeIdentity().Name;

        public Size GetSize()
        {
            var value = Proxy.GetPropertyValue("Size");
            // Any value that is not a boxed Size, including null, yields Size.Empty instead of a
            // cast failure.
            if (value is Size)
            {
                return (Size)value;
            }
            return Size.Empty;
        }

        public string GetKey() => Proxy.GetPropertyValue("Key")?.ToString();

        public C1IconAspect GetClone()
        {
            var response = Client.SendRequest<GetC1IconCloneResponse>(new GetC1IconCloneRequest((object)Proxy));
            // A null response, a missing icon, or an icon that is not an ObjectProxy all end in
            // null.
            var proxy = response?.Icon as ObjectProxy;
            return proxy?.GetAspect<C1IconAspect>();
        }

        public Image GetImage()
        {
            var response = Client.SendRequest<GetImageResponse>(new GetImageRequest((object)Proxy));
            var proxy = response?.Image as ObjectProxy;
            var aspect = proxy?.GetAspect<ImageAspect>();
            return aspect?.AsImage();
        }

        public void SetImage(Image image)
        {
            // The image is converted to ImageData for the request, and the response is not
            // inspected.
            Client.SendRequest<SetImageResponse>(new SetImageRequest((object)Proxy, ImageData.From(image)));
        }

        [ExportProxyAspectFactory]
        private class Factory : Factory<C1IconAspect>
        {
            protected override C1IconAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new C1IconAspect(proxy);
            }

            protected override bool SupportsProxy(ObjectProxy proxy) => proxy.Is("C1.Framework.C1Icon");
        }

    }
}
