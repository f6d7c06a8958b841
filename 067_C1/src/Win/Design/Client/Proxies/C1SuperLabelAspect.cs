/*
 * Exposes a label control's display state, held in the designer server process, to client-side
 * code such as editors. Plain values like the mnemonic flag, colors, size, layout and border
 * settings are read by property name through the ControlProxy. The font, the background image and
 * the image list each need their own request, because the server returns them as object proxies
 * that FontAspect and ImageAspect turn into local Font or Image objects. Nothing is cached, so
 * every read is a fresh round trip. TryAddImage sends a local image the other way.
 */
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Design.Protocol;
using C1.Win.Design.Protocol.Endpoints.Common;
using C1.Win.Design.Protocol.Endpoints.SuperTooltip;
using C1.Win.SuperTooltip;

using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using Microsoft.DotNet.DesignTools.Protocol;

namespace C1.Win.Design.Client.Proxies
{
	public class C1SuperLabelAspect : ProxyAspect<ControlProxy>
	{
		public C1SuperLabelAspect(ControlProxy proxy) : base(proxy) { }


		[ExportProxyAspectFactory]
		private class Factory : ProxyAspect<ControlProxy>.Factory<C1SuperLabelAspect>
		{
			protected override C1SuperLabelAspect CreateProxyAspect(ControlProxy proxy) => new C1SuperLabelAspect(proxy);
			protected override bool SupportsProxy(ControlProxy proxy) => true;
		}

		/// <summary>
		/// nameof keeps each requested name identical to the client property name, so the
		/// server-side property must carry the same name.
		/// </summary>
		public bool UseMnemonic => Proxy.GetPropertyValue<bool>(nameof(UseMnemonic));
		public RightToLeft RightToLeft => Proxy.GetPropertyValue<RightToLeft>(nameof(RightToLeft));
		public Font Font
		{
			get
			{
				// If the server sends back a null font proxy, the getter returns null rather than
				// throwing.
				var fontResponse = Proxy.Client.SendRequest<GetLabelFontResponse>(new GetLabelFontRequest(Proxy));
				object proxy = fontResponse.Font;
				return (proxy == null) ? null : proxy.ToObjectProxy().GetAspect<FontAspect>().AsFont();
			}
		}
		public Color ForeColor => Proxy.GetPropertyValue<Color>(nameof(ForeColor));
		public Color BackColor => Proxy.GetPropertyValue<Color>(nameof(BackColor));
		public Image BackgroundImage
		{
			get
			{
				var imageResponse = Proxy.Client.SendRequest<GetLabelBackgroundImageResponse>(new GetLabelBackgroundImageRequest(Proxy));
				object proxy = imageResponse.BackgroundImage;
				return (proxy == null) ? null : proxy.ToObjectProxy().GetAspect<ImageAspect>().AsImage();
			}
		}
		public C1.Win.SuperTooltip.BackgroundImageLayout BackgroundImageLayout => Proxy.GetPropertyValue<C1.Win.SuperTooltip.BackgroundImageLayout>(nameof(BackgroundImageLayout));
		public BorderStyle BorderStyle => Proxy.GetPropertyValue<BorderStyle>(nameof(BorderStyle));
		public bool AutoSize => Proxy.GetPropertyValue<bool>(nameof(AutoSize));
		public Size Size => Proxy.GetPropertyValue<Size>(nameof(Size));

		public ImageCollection GetImageCollection()
		{
			// The count comes first, then one request per index, so n images cost n+1 round trips;
			// a count of zero gives an empty collection.
			var countResponse = Proxy.Client.SendRequest<GetLabelImagesCountResponse>(new GetLabelImagesCountRequest(this.Proxy));
			int count = countResponse.Count;
			var collection = new ImageCollection(null);
			for (int i = 0; i < count; i++)
			{
				var imageResponse = Proxy.Client.SendRequest<GetLabelImageEntryResponse>(new GetLabelImageEntryRequest(Proxy, i));
				collection.Add(imageResponse.Key, imageResponse.Image.ToObjectProxy().GetAspect<ImageAspect>().AsImage());
			}
			return collection;
		}

		internal C1.Win.SuperTooltip.ImageEntry TryAddImage(C1.Win.SuperTooltip.ImageEntry entry)
		{
			// The returned entry takes its key and image from the server's response, not from the
			// argument, so callers should use the result.
			var addImageResponse = Proxy.Client.SendRequest<TryAddImageToLabelResponse>(
				new TryAddImageToLabelRequest(Proxy, entry.Key, ImageData.From(entry.Image))
				);
			return new C1.Win.SuperTooltip.ImageEntry(addImageResponse.Key, addImageResponse.Image.ToObjectProxy().GetAspect<ImageAspect>().AsImage());
		}
	}
}
