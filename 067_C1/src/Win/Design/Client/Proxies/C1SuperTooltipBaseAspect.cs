/*
 * Gives client-side code a read-only view of a super tooltip component's appearance settings.
 * Plain values such as colors, flags and layout are read through GetPropertyValue by property
 * name. Font, the background image and the image list each need their own request, and the
 * returned object is turned into a local Font or Image through its proxy's aspect. Nothing is
 * cached, so every getter call makes a fresh round trip to the server.
 */
using System.Drawing;
using C1.Win.Design.Protocol.Endpoints.SuperTooltipBase;
using C1.Win.SuperTooltip;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;

namespace C1.Win.Design.Client.Proxies
{
    public class C1SuperTooltipBaseAspect : ProxyAspect<ComponentProxy>
    {
        public C1SuperTooltipBaseAspect(ComponentProxy proxy) : base(proxy)
        {
        }

        public bool Border => Proxy.GetPropertyValue<bool>("Border");
        public Color BorderColor => Proxy.GetPropertyValue<Color>("BorderColor");

        public bool Rtl => Proxy.GetPropertyValue<bool>("Rtl");

        public Font Font
        {
            get
            {
                // A null font in the response yields null through the ?. chain instead of
                // throwing.
                var value = Proxy.Client.SendRequest<GetFontResponse>(new GetFontRequest(Proxy)).Font;
                return value?.ToObjectProxy().GetAspect<FontAspect>().AsFont();
            }
        }

        public Color ForeColor => Proxy.GetPropertyValue<Color>("ForeColor");

        public Color BackColor => Proxy.GetPropertyValue<Color>("BackColor");
        
        public Image BackgroundImage
        {
            get
            {
                // As with Font, a missing image in the response gives null.
                var value = Proxy.Client.SendRequest<GetBackgroundImageResponse>(new GetBackgroundImageRequest(Proxy)).BackgroundImage;
                return value?.ToObjectProxy().GetAspect<ImageAspect>().AsImage();
            }
        } 
        public BackgroundImageLayout BackgroundImageLayout => Proxy.GetPropertyValue<BackgroundImageLayout>("BackgroundImageLayout");
        public BackgroundGradient BackgroundGradient => Proxy.GetPropertyValue<BackgroundGradient>("BackgroundGradient");
        public int MaximumWidth => Proxy.GetPropertyValue<int>("MaximumWidth");

        /// <summary>
        /// Builds a local copy with one request for the count, then one request per index from 0 to
        /// count - 1. A count of 3 costs four round trips, and a count of 0 returns an empty
        /// collection. Entries are added in index order under the keys sent by the server.
        /// </summary>
        public ImageCollection GetImageCollection()
        {
            var count = Proxy.Client.SendRequest<GetImagesCountResponse>(new GetImagesCountRequest(Proxy)).Count;
            var images = new ImageCollection(null);
            for (var i = 0; i < count; i++)
            {
                var response = Proxy.Client.SendRequest<GetImageEntryResponse>(new GetImageEntryRequest(Proxy, i));
                images.Add(response.Key, ((object)response.Image).ToObjectProxy().GetAspect<ImageAspect>().AsImage());
            }
            return images;
        }

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ComponentProxy>.Factory<C1SuperTooltipBaseAspect>
        {
            protected override C1SuperTooltipBaseAspect CreateProxyAspect(ComponentProxy proxy)
            {
                return new C1SuperTooltipBaseAspect(proxy);
            }

            protected override bool SupportsProxy(ComponentProxy proxy)
            {
                // Accepts every component proxy, not only tooltip types.
                return true;
            }
        }
    }
}
