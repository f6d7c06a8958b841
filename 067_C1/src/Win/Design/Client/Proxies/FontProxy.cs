/*
 * Recreates a local Font in the designer server from its properties. Name, size, unit, style
 * flags, GDI character set and vertical flag are packed into name-value pairs with the client's
 * value serialization. The server builds a matching font, and its object proxy is returned. The
 * font argument must not be null.
 */
using C1.Win.Design.Protocol.Endpoints.Common;

using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies
{
	public static class FontProxy
	{
		public static ObjectProxy Create(System.Drawing.Font font, IDesignToolsClient client)
		{
			var fontProps = Microsoft.DotNet.DesignTools.Protocol.Values.NameValuePairs.From(new System.Collections.Generic.Dictionary<string, object>
			{
				["Name"] = font.Name,
				["Size"] = font.Size,
				["Unit"] = font.Unit,
				["Bold"] = font.Bold,
				["Italic"] = font.Italic,
				["Strikeout"] = font.Strikeout,
				["Underline"] = font.Underline,
				["GdiCharSet"] = font.GdiCharSet,
				["GdiVerticalFont"] = font.GdiVerticalFont,
			}, client.ValueSerialization);
			var response = client.SendRequest<CreateFontFromPropertiesResponse>(new CreateFontFromPropertiesRequest(fontProps));
			return response.Font.ToObjectProxy();
		}
	}
}
