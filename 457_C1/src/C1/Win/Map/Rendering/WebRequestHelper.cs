/*
 * Downloads a URL into a MemoryStream over HttpClient, blocking the caller until the whole body is
 * copied. DownloadData returns the stream, or null with the failure in an out exception.
 * DownloadDataAsync delivers the same result through success and error callbacks. Both apply the
 * proxy only when default credentials are requested, and only a positive timeout overrides
 * HttpClient's default.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;

namespace C1.Win.Map.Rendering
{
    internal class WebRequestHelper
    {
        public static Stream DownloadData(string url, int timeoutMilliseconds, bool useDefaultCredentials, WebProxy proxy, out Exception exception) 
        {
            exception = null;
            try
            {
                var httpClientHandler = new HttpClientHandler();
                if (useDefaultCredentials)
                {
                    httpClientHandler.UseDefaultCredentials = true;
                    if (proxy != null)
                        httpClientHandler.Proxy = proxy;
                }
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    if (useDefaultCredentials)
                        httpClient.DefaultRequestHeaders.Add("User-Agent", "Sample Web Client");
                    if (timeoutMilliseconds > 0)
                        httpClient.Timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                    var stream = new MemoryStream();
                    // The async copy runs on the thread pool and GetResult blocks on it, so the
                    // awaits never wait on the caller's synchronization context; GetResult
                    // rethrows the original exception rather than an AggregateException. The
                    // stream is left positioned after its last byte.
                    Task.Run(() => GetStream(httpClient, url, stream)).GetAwaiter().GetResult();
                    return stream;
                }
            }
            catch (Exception ex)
            {
                exception = ex;
                return null;
            }
        }

        private static async Task GetStream(HttpClient client, string url, Stream targetStream)
        {
            using (var response = await client.GetAsync(url))
            using (Stream stream = await response.Content.ReadAsStreamAsync())
            {
                await stream.CopyToAsync(targetStream).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// This call blocks just like DownloadData. Here Credentials is set to the default
        /// credential cache instead of UseDefaultCredentials, and an exception thrown by the
        /// success callback is also caught and passed to error.
        /// </summary>
        public static void DownloadDataAsync(string url, int timeoutMilliseconds, bool useDefaultCredentials, WebProxy proxy, Action<MemoryStream> success, Action<Exception> error)
        {
            try
            {
                var httpClientHandler = new HttpClientHandler();
                if (useDefaultCredentials)
                {
                    httpClientHandler.Credentials = CredentialCache.DefaultCredentials;
                    if (proxy != null)
                        httpClientHandler.Proxy = proxy;
                }
                using (var httpClient = new HttpClient(httpClientHandler))
                {
                    if (useDefaultCredentials)
                        httpClient.DefaultRequestHeaders.Add("User-Agent", "Sample Web Client");
                    if (timeoutMilliseconds > 0)
                        httpClient.Timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                    var stream = new MemoryStream();
                    Task.Run(() => GetStream(httpClient, url, stream)).GetAwaiter().GetResult();
                    // Rewound so the callback reads from the start.
                    stream.Position = 0;
                    success.Invoke(stream);
                }
            }
            catch (Exception ex)
            {
                error.Invoke(ex);
            }
        }
    }
}
