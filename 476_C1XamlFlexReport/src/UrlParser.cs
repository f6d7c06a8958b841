#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Net.Http;
#if !WINFORMS
    using Windows.Storage;
#endif

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UrlParser : ResourceNameParser
    {
        private string _location;
        private Uri _uri;
        private WebResponse _response;
        private Stream _stream;

        private UrlParser()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_response != null)
            {
                _response.Dispose();
                _response = null;
            }
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }

        public override Stream Stream
        {
            get { return _stream; }
        }

        public string Location
        {
            get { return _location; }
        }

        public Uri Uri
        {
            get { return _uri; }
        }

        public static UrlParser Open(string location)
        {
            Uri uri;
            // Only absolute URIs count here; relative text returns null without any request.
            if (!Uri.TryCreate(location, UriKind.Absolute, out uri)) 
                return null;

            using (var hc = new HttpClient())
            {
                // Blocks the caller until the response arrives; network errors propagate and are
                // not turned into null.
                var getTask = hc.GetAsync(uri);
                var r = getTask.Result;
                if (r.IsSuccessStatusCode)
                {
                    // The client is disposed on leaving this block, while the returned stream is
                    // kept and disposed later by Dispose. A non-success status returns null.
                    var stream = r.Content.ReadAsStreamAsync().Result;
                    return new UrlParser {_location = location, _uri = uri, _stream = stream};
                }
            }
            return null;
        }
    }
}
