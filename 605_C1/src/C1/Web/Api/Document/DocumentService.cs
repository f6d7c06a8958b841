// Written from the callers (046's PdfController, PdfRequestContext, PdfCacheManager, PdfDocumentSource; no System.Web
// part holds them): the cache of the documents read from storage, the context of one request on a document and the
// controller base of the document services.
namespace C1.Web.Api.Document
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web.Http;
    using C1.Web.Api.Document.Models;

    /// <summary>The work on one document that one request asks for.</summary>
    public abstract class DocumentRequestContext<TDocument> where TDocument : Models.Document
    {
        Lazy<NameValueCollection> _requestParams;

        /// <summary>The request's parameters, read when first asked for.</summary>
        internal NameValueCollection RequestParams
        {
            get { return _requestParams != null ? _requestParams.Value : null; }
        }

        internal void SetRequestParamsGetter(Func<NameValueCollection> getter)
        {
            _requestParams = new Lazy<NameValueCollection>(getter);
        }

        protected abstract TDocument GetDocument();

        public IEnumerable<ExportDescription> GetSupportedFormats()
        {
            return GetDocument().GetSupportedFormats();
        }

        public ExportFilterOptions GetExportFilterOptions(IDictionary<string, string> options)
        {
            return GetDocument().GetExportFilterOptions(options);
        }

        public Win.BeldaTor.Export.ExportFilter GetExportFilter(ExportFilterOptions options)
        {
            return GetDocument().GetExportFilter(options);
        }

        public Stream Export(Win.BeldaTor.Export.ExportFilter filter, ExportFilterOptions options)
        {
            return GetDocument().Export(filter, options);
        }

        /// <summary>The name given (else the document's) with the export's extension.</summary>
        public string GetExportFullFileName(string fileName, ExportFilterOptions options)
        {
            var name = string.IsNullOrEmpty(fileName) ? GetDocument().Name : fileName;
            if (string.IsNullOrEmpty(name))
                name = "result";
            var ext = options.Extension;
            return string.IsNullOrEmpty(ext) || name.EndsWith("." + ext, StringComparison.OrdinalIgnoreCase) ? name : name + "." + ext;
        }
    }

    /// <summary>The base of the document services' controllers.</summary>
    public abstract class DocumentController : ApiController
    {
        /// <summary>Runs an action; a document or file that is not there is answered 404.</summary>
        protected IHttpActionResult ProcessAction(Func<IHttpActionResult> func)
        {
            try
            {
                return func();
            }
            catch (NotFoundException)
            {
                return NotFound();
            }
        }

        /// <summary>A file to download, its content made when the answer is sent.</summary>
        protected IHttpActionResult File(Func<Stream> getStream, string fileName)
        {
            return new FileResult(Request, getStream, fileName);
        }

        /// <summary>The address of another action of this controller on the same document.</summary>
        protected string Location<T>(Func<Func<T, IHttpActionResult>> action, object routeValues)
        {
            var method = action().Method;
            var template = PathRouteAttribute.GetFullTemplate(method);
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in ActionContext.ActionArguments)
                values[pair.Key] = pair.Value;
            if (RequestContext.RouteData != null)
                foreach (var pair in RequestContext.RouteData.Values)
                    values[pair.Key] = pair.Value;
            if (routeValues != null)
                foreach (var p in routeValues.GetType().GetProperties())
                    values[p.Name] = p.GetValue(routeValues);
            var path = Regex.Replace(template, @"\{\*?([A-Za-z_][A-Za-z0-9_]*)}", m =>
            {
                object value;
                return values.TryGetValue(m.Groups[1].Value, out value) && value != null ? value.ToString() : string.Empty;
            });
            var root = (RequestContext.VirtualPathRoot ?? "/").TrimEnd('/');
            return new Uri(Request.RequestUri, root + "/" + path).ToString();
        }

        class FileResult : IHttpActionResult
        {
            readonly HttpRequestMessage _request;
            readonly Func<Stream> _getStream;
            readonly string _fileName;

            public FileResult(HttpRequestMessage request, Func<Stream> getStream, string fileName)
            {
                _request = request;
                _getStream = getStream;
                _fileName = fileName;
            }

            public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
            {
                var response = _request.CreateResponse(HttpStatusCode.OK);
                response.Content = new StreamContent(_getStream());
                response.Content.Headers.ContentType = new MediaTypeHeaderValue(MimeMapping(_fileName));
                response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = _fileName };
                return Task.FromResult(response);
            }

            static string MimeMapping(string fileName)
            {
                return System.Web.MimeMapping.GetMimeMapping(fileName ?? string.Empty);
            }
        }
    }
}

namespace C1.Web.Api
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Specialized;

    /// <summary>
    /// Keeps the documents read from storage by path, for a time; an expired entry is made again.
    /// </summary>
    public abstract class StorageDocumentCacheManager<TDocument, TSource>
        where TDocument : Document.Models.Document, Storage.IStorageDocument<TSource>
    {
        readonly ConcurrentDictionary<string, Cache<TDocument>> _items = new ConcurrentDictionary<string, Cache<TDocument>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>How long a document stays in the cache.</summary>
        public TimeSpan Duration = TimeSpan.FromMinutes(10);

        protected abstract TDocument CreateStorageDocument(string path, NameValueCollection args = null);

        static string Key(string path)
        {
            return (path ?? string.Empty).Trim('/');
        }

        /// <summary>The cached document at the path, made (and loaded) when none is cached or it expired.</summary>
        public Cache<TDocument> GetOrCreate(string path, NameValueCollection args = null)
        {
            var key = Key(path);
            Cache<TDocument> cache;
            if (_items.TryGetValue(key, out cache) && !cache.IsExpired)
                return cache;
            cache = new Cache<TDocument>(key, CreateStorageDocument(path, args), Duration);
            _items[key] = cache;
            return cache;
        }

        public bool Remove(string path)
        {
            Cache<TDocument> cache;
            return _items.TryRemove(Key(path), out cache);
        }
    }
}
