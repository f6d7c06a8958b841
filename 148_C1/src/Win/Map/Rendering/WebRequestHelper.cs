/*
 * Downloads a URL into a MemoryStream, either blocking with any error returned through an out
 * parameter, or asynchronously with success and error callbacks. Both set the timeout only when it
 * is positive.
 */
using System;
using System.IO;
using System.Net;

namespace C1.Win.Map.Rendering
{
	internal class WebRequestHelper
	{
		public static Stream DownloadData(string url, int timeoutMilliseconds, bool useDefaultCredentials, WebProxy proxy,
			out Exception exception)
		{
			try
			{
				var wr = WebRequest.Create(url);
				var http = wr as HttpWebRequest;
				// Credentials, user agent and proxy are set only for HTTP requests and only when
				// useDefaultCredentials is true.
				if (http != null && useDefaultCredentials)
				{
					http.UseDefaultCredentials = true;
					http.UserAgent = "Sample Web Client";
					if (proxy != null)
						http.Proxy = proxy;
				}

				if (timeoutMilliseconds > 0)
				{
					wr.Timeout = timeoutMilliseconds;
				}
				
				var r = wr.GetResponse();

				MemoryStream ws = new MemoryStream();
				r.GetResponseStream().CopyTo(ws);
				// The stream's Position is left at the end of the copied data, unlike the async
				// path, so a reader must seek back to 0.
				exception = null;
				return ws;
			}
			catch (Exception ex)
			{
				// Any failure, including a malformed URL, gives a null stream with the exception
				// in the out parameter.
				exception = ex;
				return null;
			}
		}

		public static void DownloadDataAsync(string url, int timeoutMilliseconds, bool useDefaultCredentials, WebProxy proxy,
			Action<MemoryStream> success, Action<Exception> error)
		{
			// Exceptions raised here, before BeginGetResponse, are not caught and reach the caller
			// rather than the error callback.
			var wr = WebRequest.Create(url);
			var http = wr as HttpWebRequest;
			if (http != null && useDefaultCredentials)
			{
				http.UserAgent = "Sample Web Client";
				http.Credentials = CredentialCache.DefaultCredentials;
				if (proxy != null)
					http.Proxy = proxy;
			}

			if (timeoutMilliseconds > 0)
			{
				wr.Timeout = timeoutMilliseconds;
			}

			// The callback runs on a worker thread, so success and error are invoked there too.
			wr.BeginGetResponse((ar) =>
			{
				try
				{
					var r = wr.EndGetResponse(ar);

					var ws = new MemoryStream();
					r.GetResponseStream().CopyTo(ws);
					// The position is rewound so that success reads the data from the start.
					ws.Position = 0;
					success(ws);
				}
				catch (Exception ex)
				{
					error(ex);
				}
			}, null);
		}
	}
}
