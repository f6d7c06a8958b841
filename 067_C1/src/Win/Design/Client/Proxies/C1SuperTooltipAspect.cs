
/*
 * Client-side aspect offered for every ComponentProxy, because SupportsProxy always returns true.
 * It adds to its base aspect a way to add an image to a tooltip component in the server process.
 * TryAddImage packs the image as ImageData, sends it with its key, and builds the returned entry
 * from the key and image proxy in the server's response.
 */
using C1.Win.Design.Protocol.Endpoints.Common;
using C1.Win.Design.Protocol.Endpoints.SuperTooltip;

using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using Microsoft.DotNet.DesignTools.Protocol;

namespace C1.Win.Design.Client.Proxies
{
	public class C1SuperTooltipAspect : C1SuperTooltipBaseAspect
	{
		public C1SuperTooltipAspect(ComponentProxy proxy) : base(proxy) { }

		[ExportProxyAspectFactory]
		private class Factory : ProxyAspect<ComponentProxy>.Factory<C1SuperTooltipAspect>
		{
			protected override C1SuperTooltipAspect CreateProxyAspect(ComponentProxy proxy) => new C1SuperTooltipAspect(proxy);
			protected override bool SupportsProxy(ComponentProxy proxy) => true;
		}

		internal C1.Win.SuperTooltip.ImageEntry TryAddImage(C1.Win.SuperTooltip.ImageEntry entry)
		{
			var addImageResponse = Proxy.Client.SendRequest<TryAddImageToToolTipResponse>(
				new TryAddImageToToolTipRequest(Proxy, entry.Key, ImageData.From(entry.Image))
				);
			return new C1.Win.SuperTooltip.ImageEntry(addImageResponse.Key, ((ObjectProxy)addImageResponse.Image.ToObjectProxy()).GetAspect<ImageAspect>().AsImage());
		}
	}
}
