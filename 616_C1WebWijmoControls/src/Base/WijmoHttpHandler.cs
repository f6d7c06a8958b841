// WijmoHttpHandler: stands in no part; written here from its callers (WijmoScriptManager, WijmoScriptRegistrator).
// The handler that serves the controls' combined scripts and styles (WijmoScriptManager does the work), and the
// access to the current request and response that the script manager and registrator use.
using System.Web;
using System.Web.UI;

namespace C1.Web.Wijmo.Controls
{
	public class WijmoHttpHandler : IHttpHandler
	{
		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			WijmoScriptManager.ProcessRequestForWijmoCombinedJS();
		}

		/// <summary>The current request, or null outside a request.</summary>
		internal static HttpRequest GetRequest()
		{
			HttpContext context = HttpContext.Current;
			return context == null ? null : context.Request;
		}

		/// <summary>The page's request, or null when the page serves none.</summary>
		internal static HttpRequest GetRequest(Page page)
		{
			if (page != null && page.Site == null)
			{
				try
				{
					return page.Request;
				}
				catch (HttpException)
				{
				}
			}
			return GetRequest();
		}

		internal static HttpResponse GetResponse()
		{
			HttpContext context = HttpContext.Current;
			return context == null ? null : context.Response;
		}

		/// <summary>Ends the response without the exception that HttpResponse.End throws.</summary>
		internal static void EndResponse()
		{
			HttpContext context = HttpContext.Current;
			context.Response.Flush();
			context.ApplicationInstance.CompleteRequest();
		}
	}
}
