// Written from the callers (046's PdfController, PdfRequestContext, PdfProviderManager, PdfDocumentSource; no
// System.Web part holds them): the cache entry of a document, the path helper, the not-found error, the request's
// parameters, the path routes (a catch-all document path before the command segments, which Web API's own route
// templates do not allow) and the binders of the export options and the search text.
namespace C1.Web.Api
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Net.Http;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web.Http;
    using System.Web.Http.Controllers;
    using System.Web.Http.Metadata;
    using System.Web.Http.ModelBinding;
    using System.Web.Http.Routing;

    /// <summary>A document kept in a cache, with the times it was made and expires.</summary>
    public class Cache<T> : Cache
    {
        internal Cache(string id, T content, TimeSpan duration)
        {
            Id = id;
            Content = content;
            CreatedTime = DateTime.Now;
            ExpiredTime = CreatedTime + duration;
        }

        public string Id { get; private set; }

        public T Content { get; private set; }

        internal bool IsExpired
        {
            get { return DateTime.Now > ExpiredTime; }
        }
    }

    /// <summary>Splits the paths of the document services.</summary>
    public static class PathUtil
    {
        /// <summary>"files/docs/a.pdf" gives "files" and "docs/a.pdf"; a path without separator gives all of it and "".</summary>
        public static void SeparatePathByFirst(string fullPath, out string first, out string rest)
        {
            fullPath = (fullPath ?? string.Empty).Trim('/');
            var index = fullPath.IndexOf('/');
            first = index < 0 ? fullPath : fullPath.Substring(0, index);
            rest = index < 0 ? string.Empty : fullPath.Substring(index + 1);
        }

        /// <summary>"dir/a.flxr/Sales" gives "dir/a.flxr" and "Sales"; a path without separator gives "" and all of it.</summary>
        public static void SeparatePathByLast(string fullPath, out string rest, out string last)
        {
            fullPath = (fullPath ?? string.Empty).Trim('/');
            var index = fullPath.LastIndexOf('/');
            rest = index < 0 ? string.Empty : fullPath.Substring(0, index);
            last = index < 0 ? fullPath : fullPath.Substring(index + 1);
        }

        /// <summary>The paths joined by "/", empty ones left out.</summary>
        public static string Combine(params string[] paths)
        {
            return string.Join("/", paths.Select(p => (p ?? string.Empty).Trim('/')).Where(p => p.Length > 0));
        }
    }

    /// <summary>A document or file that a request names is not there (answered 404).</summary>
    public class NotFoundException : Exception
    {
        public NotFoundException()
            : base("The document is not found.")
        {
        }
    }

    /// <summary>The request's parameters.</summary>
    public static class HttpRequestMessageExtensions
    {
        /// <summary>The query string's values.</summary>
        public static NameValueCollection GetParams(this HttpRequestMessage request)
        {
            return request.RequestUri.ParseQueryString();
        }
    }

    /// <summary>
    /// An attribute route whose template may put a catch-all parameter ("{*path}") before more segments.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class PathRouteAttribute : Attribute, IDirectRouteFactory
    {
        public PathRouteAttribute(string template)
        {
            Template = template;
        }

        public string Template { get; private set; }

        RouteEntry IDirectRouteFactory.CreateRoute(DirectRouteFactoryContext context)
        {
            // the route is built from the template read without its catch-all marks (Web API refuses them before other
            // segments), then matched by the full template
            var entry = context.CreateBuilder(Template.Replace("{*", "{")).Build();
            var prefix = context.Prefix;
            var full = string.IsNullOrEmpty(prefix) ? Template : prefix.TrimEnd('/') + "/" + Template;
            return new RouteEntry(entry.Name, new PathRoute(full, entry.Route));
        }

        internal static string GetFullTemplate(System.Reflection.MethodInfo method)
        {
            var attr = (PathRouteAttribute)method.GetCustomAttributes(typeof(PathRouteAttribute), true).FirstOrDefault();
            if (attr == null)
                return null;
            var prefix = (RoutePrefixAttribute)method.DeclaringType.GetCustomAttributes(typeof(RoutePrefixAttribute), true).FirstOrDefault();
            return prefix == null ? attr.Template : prefix.Prefix.TrimEnd('/') + "/" + attr.Template;
        }

        /// <summary>Matches a request path against the template: "{*name}" takes one or more segments, "{name}" one.</summary>
        class PathRoute : IHttpRoute
        {
            readonly Regex _regex;
            readonly IHttpRoute _inner;

            public PathRoute(string template, IHttpRoute inner)
            {
                _inner = inner;
                RouteTemplate = template;
                var pattern = Regex.Replace(Regex.Escape(template), @"\\\{(\\\*)?([A-Za-z_][A-Za-z0-9_]*)}",
                    m => "(?<" + m.Groups[2].Value + ">" + (m.Groups[1].Success ? ".+?" : "[^/]+") + ")");
                _regex = new Regex("^" + pattern + "/?$", RegexOptions.IgnoreCase);
            }

            public string RouteTemplate { get; private set; }

            public IDictionary<string, object> Defaults
            {
                get { return _inner.Defaults; }
            }

            public IDictionary<string, object> Constraints
            {
                get { return _inner.Constraints; }
            }

            public IDictionary<string, object> DataTokens
            {
                get { return _inner.DataTokens; }
            }

            public HttpMessageHandler Handler
            {
                get { return _inner.Handler; }
            }

            public IHttpRouteData GetRouteData(string virtualPathRoot, HttpRequestMessage request)
            {
                var path = Uri.UnescapeDataString(request.RequestUri.AbsolutePath);
                var root = (virtualPathRoot ?? "/").TrimEnd('/');
                if (root.Length > 0 && path.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    path = path.Substring(root.Length);
                var match = _regex.Match(path.TrimStart('/'));
                if (!match.Success)
                    return null;
                var values = new HttpRouteValueDictionary();
                foreach (var name in _regex.GetGroupNames().Where(n => !char.IsDigit(n[0])))
                    values[name] = match.Groups[name].Value;
                return new HttpRouteData(this, values);
            }

            public IHttpVirtualPathData GetVirtualPath(HttpRequestMessage request, IDictionary<string, object> values)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Binds a dictionary of strings from the query string: the pairs "name.key=value" or "name[key]=value" of the
    /// parameter's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class FromUriExAttribute : ParameterBindingAttribute
    {
        public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
        {
            return new ValuesBinding(parameter, r => Task.FromResult(r.RequestUri.ParseQueryString()));
        }
    }

    /// <summary>
    /// Binds a parameter from the posted form: a dictionary of strings from its pairs "name.key" or "name[key]", a
    /// string from the value of the parameter's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class FromFormExAttribute : ParameterBindingAttribute
    {
        public FromFormExAttribute(bool required)
        {
            Required = required;
        }

        /// <summary>Whether a request without the value is refused.</summary>
        public bool Required { get; private set; }

        public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
        {
            return new ValuesBinding(parameter, ReadForm, Required);
        }

        static async Task<NameValueCollection> ReadForm(HttpRequestMessage request)
        {
            const string key = "C1.Web.Api.Form";
            object form;
            if (request.Properties.TryGetValue(key, out form))
                return (NameValueCollection)form;
            var values = request.Content != null && request.Content.IsFormData()
                ? await request.Content.ReadAsFormDataAsync()
                : new NameValueCollection();
            request.Properties[key] = values;
            return values;
        }
    }

    class ValuesBinding : HttpParameterBinding
    {
        readonly Func<HttpRequestMessage, Task<NameValueCollection>> _read;
        readonly bool _required;

        public ValuesBinding(HttpParameterDescriptor parameter, Func<HttpRequestMessage, Task<NameValueCollection>> read, bool required = false)
            : base(parameter)
        {
            _read = read;
            _required = required;
        }

        public override async Task ExecuteBindingAsync(ModelMetadataProvider metadataProvider, HttpActionContext actionContext, CancellationToken cancellationToken)
        {
            var values = await _read(actionContext.Request);
            var name = Descriptor.ParameterName;
            object value;
            if (Descriptor.ParameterType == typeof(string))
            {
                value = values[name];
            }
            else
            {
                var dict = new Dictionary<string, string>();
                foreach (string key in values.AllKeys.Where(k => k != null))
                {
                    if (key.StartsWith(name + ".", StringComparison.OrdinalIgnoreCase))
                        dict[key.Substring(name.Length + 1)] = values[key];
                    else if (key.StartsWith(name + "[", StringComparison.OrdinalIgnoreCase) && key.EndsWith("]"))
                        dict[key.Substring(name.Length + 1, key.Length - name.Length - 2)] = values[key];
                }
                value = dict.Count == 0 ? null : dict;
            }
            if (value == null)
            {
                if (_required)
                    actionContext.ModelState.AddModelError(name, "The value " + name + " is required.");
                value = Descriptor.DefaultValue;
            }
            SetValue(actionContext, value);
        }
    }

    /// <summary>Binds a string as it was sent, without conversion.</summary>
    public class StringModelBinder : IModelBinder
    {
        public bool BindModel(HttpActionContext actionContext, ModelBindingContext bindingContext)
        {
            var result = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
            if (result == null)
                return false;
            bindingContext.Model = result.RawValue as string ?? result.AttemptedValue;
            return true;
        }
    }
}
