using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using C1.Web.Api;
using C1.Web.Api.DataEngine.Data;
using Newtonsoft.Json.Linq;
using Owin;
using Xunit;

namespace NetFx.Tests
{
    public class WebApiDataEngineTests
    {
        public class Sale
        {
            public string Region { get; set; }
            public double Amount { get; set; }
        }

        // the application's start: app.UseDataEngineProviders().AddDataSource(name, getter)
        static readonly FlexPivotEngineProviderManager Providers = new Microsoft.Owin.Builder.AppBuilder().UseDataEngineProviders()
            .AddDataSource("sales", () => new[] { new Sale { Region = "North", Amount = 10 }, new Sale { Region = "South", Amount = 5 } });

        // the Web API 2 host: the attribute routes of the data engine service, answered in process
        static HttpResponseMessage Send(HttpMethod method, string path)
        {
            Assert.NotNull(Providers);
            var config = new HttpConfiguration();
            config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new ServiceAssemblies());
            config.MapHttpAttributeRoutes();
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            config.EnsureInitialized();
            using (var client = new HttpClient(new HttpServer(config)))
                return client.SendAsync(new HttpRequestMessage(method, "http://localhost/" + path)).Result;
        }

        static void AssertRefusedByLicence(HttpResponseMessage response)
        {
            var body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.StatusCode == HttpStatusCode.InternalServerError, response.StatusCode + " " + body);
            // the licence helper makes the detector by reflection, which wraps the refusal
            var error = JObject.Parse(body);
            Assert.Equal("System.Reflection.TargetInvocationException", (string)error["ExceptionType"]);
            Assert.Equal("C1.Util.Licensing.LicenseException", (string)error["InnerException"]["ExceptionType"]);
        }

        [Fact]
        public void EachRequestMeetsTheLicenceCheckFirst()
        {
            // a registered source's fields, its rows and an analysis's status: each is checked before it is read
            AssertRefusedByLicence(Send(HttpMethod.Get, "api/dataengine/sales/fields"));
            AssertRefusedByLicence(Send(HttpMethod.Get, "api/dataengine/sales?skip=1&top=1"));
            AssertRefusedByLicence(Send(HttpMethod.Get, "api/dataengine/sales/analyses/none/status"));
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Get, "api/dataengine").StatusCode);
        }

        [Fact]
        public void StartUpSettingsChainOnTheSharedManager()
        {
            Assert.Same(FlexPivotEngineProviderManager.Current, Providers);
            Assert.True(Providers.Contains("sales"));
            Assert.False(Providers.Contains("none"));
            // a negative result limit is no limit
            Assert.Same(Providers, Providers.SetDataEngineAnalysisResultMaxCount(-5));
            Assert.Equal(-1, FlexPivotEngineProviderManager.AnalysisResultMaxCount);
            Assert.Throws<ArgumentNullException>(() => Providers.SetDefaultWorkspacePath(null));
        }

        sealed class Entry : IDisposable
        {
            public string Id = Guid.NewGuid().ToString();
            public bool Disposed;
            public void Dispose() { Disposed = true; }
        }

        sealed class Entries : CacheManager<Entry>
        {
            protected override string GenerateId(Entry content) { return content.Id; }
        }

        [Fact]
        public void CacheEntriesExpireAndAreDisposedWhenRemoved()
        {
            var cache = new Entries();
            var kept = cache.Create(new Entry());
            Assert.True(cache.Contains(kept.Id));
            cache.Remove(kept.Id);
            Assert.True(kept.Content.Disposed);
            Assert.Null(cache.Get(kept.Id));

            cache.Duration = TimeSpan.FromMilliseconds(-1);
            var expired = cache.Create(new Entry());
            Assert.False(cache.Contains(expired.Id));
            Assert.True(expired.Content.Disposed);
        }

        sealed class ServiceAssemblies : System.Web.Http.Dispatcher.IAssembliesResolver
        {
            public System.Collections.Generic.ICollection<System.Reflection.Assembly> GetAssemblies()
            {
                return new[] { typeof(C1.Web.Api.DataEngine.DataEngineController).Assembly };
            }
        }
    }
}
