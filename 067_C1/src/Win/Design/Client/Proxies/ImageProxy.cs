/*
 * Sends a local Image to the designer server as ImageData; the server builds an image from it, and
 * the object proxy for that server-side image is returned.
 */
using C1.Win.Design.Protocol.Endpoints.Common;

using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies
{
	public static class ImageProxy
	{
		public static ObjectProxy Create(System.Drawing.Image image, IDesignToolsClient client)
		{
			var data = ImageData.From(image);
			var response = client.SendRequest<CreateImageFromImageDataResponse>(new CreateImageFromImageDataRequest(data));
			var proxy = response.Image.ToObjectProxy();
			return proxy;
		}
	}
}
