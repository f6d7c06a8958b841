// Written from the callers (045's DataEngineController, AnalysisCacheManager and Analysis; no System.Web part holds
// them, 367 writes the ASP.NET Core ones): the controller base of the Web API 2 services, which answers with Json.NET
// under the settings an action sets; the cache of long-running objects kept under an id that each manager takes from
// its content; the filter that marks an action's answers as not to be cached.
namespace C1.Web.Api
{
    using System;
    using System.Collections.Concurrent;
    using System.Net;
    using System.Net.Http.Headers;
    using System.Web.Http;
    using System.Web.Http.Filters;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    /// <summary>The base of the Web API controllers: results written by Json.NET.</summary>
    public abstract class C1ApiController : ApiController
    {
        static readonly JsonSerializerSettings DefaultJsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() }
        };

        JsonSerializerSettings _jsonSettings = DefaultJsonSettings;

        /// <summary>Sets the serializer settings of the results this action answers with.</summary>
        protected void SetJsonSettings(JsonSerializerSettings settings)
        {
            _jsonSettings = settings ?? DefaultJsonSettings;
        }

        /// <summary>Answers 200 with the content written under the action's settings.</summary>
        protected new IHttpActionResult Ok<T>(T content)
        {
            return Json(content, _jsonSettings);
        }

        /// <summary>Answers 204.</summary>
        protected IHttpActionResult NoContent()
        {
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Answers 201 with the content, its location being the request's path followed by the value of the content's
        /// property <paramref name="idName"/>.
        /// </summary>
        protected IHttpActionResult Created(object content, string idName)
        {
            var id = content.GetType().GetProperty(idName).GetValue(content);
            var location = Request.RequestUri.GetLeftPart(UriPartial.Path).TrimEnd('/') + "/" + id;
            return new Results.CreatedJsonResult(new Uri(location), JsonConvert.SerializeObject(content, _jsonSettings), Request);
        }
    }

    namespace Results
    {
        using System.Net.Http;
        using System.Text;
        using System.Threading;
        using System.Threading.Tasks;

        /// <summary>201 with a location and JSON text.</summary>
        internal class CreatedJsonResult : IHttpActionResult
        {
            readonly Uri _location;
            readonly string _json;
            readonly HttpRequestMessage _request;

            public CreatedJsonResult(Uri location, string json, HttpRequestMessage request)
            {
                _location = location;
                _json = json;
                _request = request;
            }

            public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
            {
                var response = new HttpResponseMessage(HttpStatusCode.Created)
                {
                    Content = new StringContent(_json, Encoding.UTF8, "application/json"),
                    RequestMessage = _request
                };
                response.Headers.Location = _location;
                return Task.FromResult(response);
            }
        }
    }

    /// <summary>
    /// Keeps objects under the id that <see cref="GenerateId"/> gives them, for <see cref="Duration"/>; an expired
    /// entry counts as gone.
    /// </summary>
    public abstract class CacheManager<T>
    {
        readonly ConcurrentDictionary<string, Cache<T>> _items = new ConcurrentDictionary<string, Cache<T>>();

        /// <summary>How long an entry stays.</summary>
        public TimeSpan Duration = TimeSpan.FromMinutes(20);

        protected abstract string GenerateId(T content);

        public Cache<T> Create(T content)
        {
            var cache = new Cache<T>(GenerateId(content), content, Duration);
            _items[cache.Id] = cache;
            return cache;
        }

        public bool Contains(string id)
        {
            return Get(id) != null;
        }

        /// <summary>The entry kept under the id, or null when there is none or it expired.</summary>
        public Cache<T> Get(string id)
        {
            Cache<T> cache;
            if (id == null || !_items.TryGetValue(id, out cache))
                return null;
            if (!cache.IsExpired)
                return cache;
            Remove(id);
            return null;
        }

        /// <summary>Forgets the entry; its content is disposed when it can be.</summary>
        public void Remove(string id)
        {
            Cache<T> cache;
            if (id != null && _items.TryRemove(id, out cache))
            {
                var disposable = cache.Content as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }
    }

    /// <summary>Sets the Cache-Control header of the action's answers.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class CacheControlAttribute : ActionFilterAttribute
    {
        public bool NoStore { get; set; }

        public bool NoCache { get; set; }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            var response = actionExecutedContext.Response;
            if (response == null)
                return;
            response.Headers.CacheControl = new CacheControlHeaderValue { NoStore = NoStore, NoCache = NoCache };
        }
    }
}
