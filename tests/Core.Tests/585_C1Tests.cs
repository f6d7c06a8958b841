using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.Web.Api.DataEngine;
using C1.Web.Api.DataEngine.Data;
using C1.Web.Api.DataEngine.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Xunit;

namespace Core.Tests
{
    // The data engine Web API on TestHost: a collection registered as a data source at start, and the licence check in
    // front of every request of the controller.
    public class DataEngineApiTests
    {
        public class Sale
        {
            public string Country { get; set; }
            public double Amount { get; set; }
        }

        static async Task<WebApplication> StartAsync()
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseTestServer();
            builder.Services.AddControllers().AddApplicationPart(typeof(DataEngineController).Assembly);
            var app = builder.Build();
            app.UseDataEngineProviders().AddDataSource("sales", () => new[]
            {
                new Sale { Country = "US", Amount = 10 },
                new Sale { Country = "Japan", Amount = 5 },
            });
            app.MapControllers();
            await app.StartAsync();
            return app;
        }

        [Fact]
        public async Task FieldsAndAnalysesOfADataSourceAreRefusedWithoutALicenceKey()
        {
            LicenseManager.Key = null;
            var app = await StartAsync();
            try
            {
                Assert.True(FlexPivotEngineProviderManager.Current.Contains("sales"));
                var e = await Assert.ThrowsAnyAsync<Exception>(() => app.GetTestClient().GetAsync("/api/dataengine/sales/fields"));
                e = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
                Assert.Equal("LicenseException", e.GetType().Name);
                Assert.Contains("No license key", e.Message);

                // an analysis is refused the same way, after its view has been read from the body
                var body = new System.Net.Http.StringContent("{\"view\":\"{}\"}", System.Text.Encoding.UTF8, "application/json");
                e = await Assert.ThrowsAnyAsync<Exception>(() => app.GetTestClient().PostAsync("/api/dataengine/sales/analyses", body));
                e = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
                Assert.Equal("LicenseException", e.GetType().Name);
            }
            finally
            {
                await app.StopAsync();
            }
        }

        [Fact]
        public void TheViewSentAsTextIsReadIntoDictionariesAndLists()
        {
            var request = JsonConvert.DeserializeObject<EngineRequest>(
                "{\"view\":\"{\\\"rowFields\\\":{\\\"items\\\":[\\\"Country\\\"]},\\\"valueFields\\\":{\\\"items\\\":[\\\"Amount\\\"]},\\\"showTotals\\\":true}\"}");
            var rows = (Dictionary<string, object>)request.View["rowFields"];
            Assert.Equal(new ArrayList { "Country" }, (ArrayList)rows["items"]);
            Assert.Equal(true, request.View["showTotals"]);
        }

        // the analysis that the controller starts behind its licence check: the rows grouped by the view's row fields
        static Dictionary<string, object> View(string rows, string values)
        {
            var json = "{\\\"rowFields\\\":{\\\"items\\\":[" + rows + "]},\\\"columnFields\\\":{\\\"items\\\":[]},\\\"valueFields\\\":{\\\"items\\\":[" + values + "]}}";
            return JsonConvert.DeserializeObject<EngineRequest>("{\"view\":\"" + json + "\"}").View;
        }

        static void Finish(Analysis analysis)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                Thread.Sleep(10);
                analysis.Refresh();
            } while (analysis.Status.ExecutingStatus == ExecutingStatus.Executing && watch.Elapsed.TotalSeconds < 10);
        }

        static void AddOrders()
        {
            FlexPivotEngineProviderManager.Current.AddDataSource("orders", () => new[]
            {
                new Sale { Country = "US", Amount = 10 },
                new Sale { Country = "Japan", Amount = 5 },
                new Sale { Country = "US", Amount = 7 },
            });
        }

        [Fact]
        public void AnAnalysisSumsTheValueFieldsOfEachGroupOfRows()
        {
            AddOrders();
            var analysis = new Analysis("orders", View("\\\"Country\\\"", "\\\"Amount\\\""));
            Finish(analysis);
            analysis.TryToGetResult();
            Assert.Equal(100, analysis.Status.Progress);
            var rows = analysis.Result.Cast<Dictionary<string, object>>().ToDictionary(r => (string)r["Country"], r => r["Amount"]);
            Assert.Equal(17.0, rows["US"]);
            Assert.Equal(5.0, rows["Japan"]);
        }

        // a view that names no column fields, as a client sends it, gives its rows
        [Fact]
        public void AViewWithoutColumnFieldsGivesItsResult()
        {
            AddOrders();
            var view = JsonConvert.DeserializeObject<EngineRequest>(
                "{\"view\":\"{\\\"rowFields\\\":{\\\"items\\\":[\\\"Country\\\"]},\\\"valueFields\\\":{\\\"items\\\":[\\\"Amount\\\"]}}\"}").View;
            var analysis = new Analysis("orders", view);
            Finish(analysis);
            analysis.TryToGetResult();
            var rows = analysis.Result.Cast<Dictionary<string, object>>().ToDictionary(r => (string)r["Country"], r => r["Amount"]);
            Assert.Equal(17.0, rows["US"]);
        }

        [Fact]
        public void AResultLongerThanTheLimitFailsTheAnalysis()
        {
            AddOrders();
            FlexPivotEngineProviderManager.AnalysisResultMaxCount = 1;
            try
            {
                var analysis = new Analysis("orders", View("\\\"Country\\\"", "\\\"Amount\\\""));
                Finish(analysis);
                Assert.Equal(ExecutingStatus.Exception, analysis.Status.ExecutingStatus);
                Assert.Null(analysis.Result);
                Assert.ThrowsAny<Exception>(() => analysis.TryToGetResult());
            }
            finally
            {
                FlexPivotEngineProviderManager.AnalysisResultMaxCount = 0;
            }
        }

        [Fact]
        public void ADataEngineWorkspaceIsNamedButNotServedHere()
        {
            FlexPivotEngineProviderManager.Current.AddDataEngine("workspace", "Data", "Sales");
            Assert.True(FlexPivotEngineProviderManager.Current.Contains("workspace"));
            Assert.Throws<NotSupportedException>(() => new Analysis("workspace", View("", "")));
            Assert.Throws<KeyNotFoundException>(() => new Analysis("nothing", View("", "")));
        }
    }
}
