/*
 * Recreates a local Cursor in the designer server by name: a shared static CursorConverter turns
 * it into a string, the server builds a cursor from that name, and the cursor's object proxy is
 * returned.
 */
using C1.Win.Design.Protocol.Endpoints.Common;

using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Proxies
{
	public static class CursorProxy
	{
		private static System.Windows.Forms.CursorConverter _cursorConverter = new System.Windows.Forms.CursorConverter();

		public static ObjectProxy Create(System.Windows.Forms.Cursor cursor, IDesignToolsClient client)
		{
			string cursorName = _cursorConverter.ConvertToString(cursor);
			var response = client.SendRequest<CreateCursorByNameResponse>(new CreateCursorByNameRequest(cursorName));
			return response.Cursor.ToObjectProxy();
		}
	}
}
