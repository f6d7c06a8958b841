// The server callback of the MVC 5 controls, written from its callers (FlexGridBase<T>.HandleCallBack and the
// Component base that dispatches it): a control's client object calls the page's own address back, naming the
// component that answers in the X-C1-Callback header and posting its request data as JSON; the component's response
// is written as JSON in place of the page (camel-case names, as the ASP.NET Core build reads and writes them).
using System.IO;
using System.Text;
using System.Web;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    internal class CallbackManager
    {
        internal const string CallbackHeader = "X-C1-Callback";
        private readonly HttpContextBase _context;

        public CallbackManager(HttpContextBase context)
        {
            _context = context;
        }

        /// <summary>
        /// Gets the id of the component that the request calls back, or null when the request is no callback.
        /// </summary>
        public string CallbackId
        {
            get
            {
                var request = _context == null ? null : _context.Request;
                return request == null || request.Headers == null ? null : request.Headers[CallbackHeader];
            }
        }

        public bool IsCallback
        {
            get { return !string.IsNullOrEmpty(CallbackId); }
        }

        /// <summary>
        /// Reads the posted request data; an empty body reads as null.
        /// </summary>
        public TData GetRequestData<TData>()
        {
            var stream = _context.Request.InputStream;
            if (stream.CanSeek)
                stream.Position = 0;
            var text = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
            return string.IsNullOrWhiteSpace(text) ? default(TData) : JsonHelper.DeserializeObject<TData>(text, new JsonSetting { IsPropertyNameCamel = true });
        }

        /// <summary>
        /// Writes the result as the whole response.
        /// </summary>
        public void Respond(object result)
        {
            var response = _context.Response;
            response.Clear();
            response.ContentType = "application/json";
            response.Write(JsonHelper.SerializeObject(result, new JsonSetting { IsPropertyNameCamel = true }));
            response.End();
        }
    }
}
