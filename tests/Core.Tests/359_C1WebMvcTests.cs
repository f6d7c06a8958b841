using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using C1.JsonNet;
using C1.Web.Mvc;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.TestHost;
using Xunit;
using LicenseManager = C1.Web.Mvc.LicenseManager;

namespace Core.Tests
{
    // The MVC controls' tag helpers as a Razor page runs them (attributes set, then Process with the page's view
    // context), their options' serialization, and the licence check in front of every render.
    public class WebMvcTests
    {
        // the services of a web application with MVC views, as the page's request has them
        static readonly Lazy<IServiceProvider> Services = new Lazy<IServiceProvider>(() =>
        {
            var builder = Microsoft.AspNetCore.Builder.WebApplication.CreateBuilder();
            builder.Services.AddControllersWithViews();
            return builder.Build().Services;
        });

        static ViewContext NewViewContext()
        {
            var http = new DefaultHttpContext { RequestServices = Services.Value };
            http.Request.Host = new HostString("localhost");
            var actionContext = new ActionContext(http, new RouteData(), new ActionDescriptor());
            var viewData = new ViewDataDictionary(new EmptyModelMetadataProvider(), new ModelStateDictionary());
            return new ViewContext(actionContext, NullView.Instance, viewData, new TempDataDictionary(http, NullTempDataProvider.Instance), TextWriter.Null, new HtmlHelperOptions());
        }

        static TagHelperOutput Run(TagHelper tagHelper, string tagName, IDictionary<object, object> items,
            Func<IDictionary<object, object>, Task> children = null)
        {
            var context = new TagHelperContext(tagName, new TagHelperAttributeList(), items, Guid.NewGuid().ToString("N"));
            var output = new TagHelperOutput(tagName, new TagHelperAttributeList(), async (useCached, encoder) =>
            {
                if (children != null)
                {
                    // a nested tag sees a copy of its parent's items, as Razor gives it
                    await children(new Dictionary<object, object>(items));
                }
                return new DefaultTagHelperContent();
            });
            tagHelper.Init(context);
            tagHelper.Process(context, output);
            return output;
        }

        [Fact]
        public void ControlTagIsRefusedWithoutALicenceKey()
        {
            LicenseManager.Key = null;
            var tag = new InputNumberTagHelper { ViewContext = NewViewContext() };
            tag.Id = "amount";
            tag.Value = 3;
            var e = Assert.ThrowsAny<Exception>(() => Run(tag, "galdazo-number", new Dictionary<object, object>()));
            // the licence detector is made by reflection, which wraps what its constructor throws
            e = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
            Assert.Equal("LicenseException", e.GetType().Name);
            Assert.Contains("No license key", e.Message);
        }

        [Fact]
        public void AKeyThatCannotBeReadIsRefusedToo()
        {
            LicenseManager.Key = "not-a-key";
            try
            {
                var tag = new InputNumberTagHelper { ViewContext = NewViewContext() };
                var e = Assert.ThrowsAny<Exception>(() => Run(tag, "galdazo-number", new Dictionary<object, object>()));
                e = e is System.Reflection.TargetInvocationException ? e.InnerException : e;
                Assert.Equal("LicenseException", e.GetType().Name);
                Assert.DoesNotContain("No license key", e.Message);
            }
            finally
            {
                LicenseManager.Key = null;
            }
        }

        [Fact]
        public void NestedSettingTagJoinsItsParentsCollection()
        {
            var viewContext = NewViewContext();
            var accordion = new AccordionTagHelper { ViewContext = viewContext };
            Accordion parent = null;
            var pane = new AccordionPaneTagHelper { ViewContext = viewContext, Header = "First" };
            // the accordion's own render stops at the licence check, after its panes have been taken
            Assert.ThrowsAny<Exception>(() => Run(accordion, "c1-accordion", new Dictionary<object, object>(), items =>
            {
                parent = items.Values.OfType<Accordion>().Single();
                var output = Run(pane, "c1-accordion-pane", items);
                Assert.True(output.IsContentModified || output.TagName == null);
                return Task.CompletedTask;
            }));
            Assert.Equal("First", Assert.Single(parent.Panes).Header);
        }

        [Fact]
        public void NestedLayoutAndTileTagsBuildTheDashboard()
        {
            var viewContext = NewViewContext();
            var dashboard = new DashboardLayoutTagHelper { ViewContext = viewContext };
            var layout = new FlowLayoutTagHelper { ViewContext = viewContext };
            var tile = new FlowTileTagHelper { ViewContext = viewContext, HeaderText = "Sales", Content = "#sales" };
            DashboardLayout parent = null;
            // the dashboard's own render stops at the licence check, after its layout has been built
            Assert.ThrowsAny<Exception>(() => Run(dashboard, "c1-dashboard-layout", new Dictionary<object, object>(), items =>
            {
                parent = items.Values.OfType<DashboardLayout>().Single();
                Run(layout, "c1-flow-layout", items, inner =>
                {
                    Run(tile, "c1-flow-tile", inner);
                    return Task.CompletedTask;
                });
                return Task.CompletedTask;
            }));
            var flow = Assert.IsType<FlowLayout>(parent.Layout);
            Assert.Equal("Sales", Assert.Single(flow.Items).HeaderText);
        }

        [Fact]
        public void NestedSeriesTagsJoinTheirChart()
        {
            var viewContext = NewViewContext();
            var chart = new FlexChartTagHelper { ViewContext = viewContext, BindingX = "Name" };
            var sales = new ChartSeriesTagHelper { ViewContext = viewContext, Binding = "Score", Name = "Score" };
            var trend = new MovingAverageTagHelper { ViewContext = viewContext, Binding = "Score", Period = 2 };
            FlexChart<object> parent = null;
            // the chart's own render stops at the licence check, after its series have been taken
            var refused = Assert.ThrowsAny<Exception>(() => Run(chart, "c1-flex-chart", new Dictionary<object, object>(), items =>
            {
                parent = items.Values.OfType<FlexChart<object>>().Single();
                // sibling tags each see a copy of their parent's items, as Razor gives them
                Run(sales, "c1-flex-chart-series", new Dictionary<object, object>(items));
                Run(trend, "c1-flex-chart-movingaverage", new Dictionary<object, object>(items));
                return Task.CompletedTask;
            }));
            Assert.Equal("LicenseException", (refused.InnerException ?? refused).GetType().Name);
            Assert.Equal("Name", parent.BindingX);
            Assert.Collection(parent.Series,
                s => Assert.Equal("Score", Assert.IsType<ChartSeries<object>>(s).Name),
                s => Assert.Equal(2, Assert.IsType<MovingAverage<object>>(s).Period));
            // each series belongs to the chart that holds it
            Assert.NotNull(parent.Series[0].ItemsSource);
        }

        public class Row
        {
            public string Name { get; set; }
            public int? Score { get; set; }
        }

        [Fact]
        public void ServerSideItemsAreFilteredSortedAndPaged()
        {
            var html = Services.Value.GetRequiredService<IHtmlHelper>();
            ((IViewContextAware)html).Contextualize(NewViewContext());
            var rows = new[] { new Row { Name = "a", Score = 3 }, new Row { Name = "b", Score = null },
                new Row { Name = "c", Score = 7 }, new Row { Name = "d", Score = 5 }, new Row { Name = "e", Score = 1 } };
            var service = new CollectionViewService<Row>(html, rows);
            service.SortDescriptions.Add(new SortDescription { Property = "Score", Ascending = false });
            service.Filter = r => r.Name != "e";
            service.PageSize = 2;
            Assert.Equal(new[] { "c", "d" }, service.Items.Select(r => r.Name));
            service.PageIndex = 1;
            // nulls sort as the smallest value: last when descending
            Assert.Equal(new[] { "a", "b" }, service.Items.Select(r => r.Name));
        }

        public class Options
        {
            public string Title { get; set; }
            [DefaultValue(10)]
            public int Size { get; set; } = 10;
            [Ignore]
            public string Secret { get; set; }
            public double Ratio { get; set; }
            public IList<int> Items { get; set; }
            public IDictionary<string, object> Extra { get; set; }
            [Json("display")]
            public bool Visible { get; set; }
        }

        [Fact]
        public void OptionsAreWrittenAsJsonByTheSettingsRules()
        {
            var options = new Options
            {
                Title = "a \"b\"", Secret = "s", Ratio = 2, Items = new List<int> { 1, 2 },
                Extra = new Dictionary<string, object> { { "Key", "v" } }, Visible = true
            };
            var json = JsonHelper.SerializeObject(options, new JsonSetting { IsPropertyNameCamel = true });
            Assert.Contains("\"title\":\"a \\\"b\\\"\"", json);
            Assert.DoesNotContain("size", json);          // its default value
            Assert.DoesNotContain("secret", json);        // ignored
            Assert.Contains("\"ratio\":2.0", json);
            Assert.Contains("\"items\":[1,2]", json);
            Assert.Contains("\"extra\":{\"Key\":\"v\"}", json); // dictionary keys stay as they are
            Assert.Contains("\"display\":true", json);
            options.Size = 20;
            Assert.Contains("\"size\":20", JsonHelper.SerializeObject(options, new JsonSetting { IsPropertyNameCamel = true }));
        }

        [Fact]
        public void JsonIsReadBackIntoObjects()
        {
            var read = JsonHelper.DeserializeObject<Options>("{\"title\":\"x\",\"size\":5,\"ratio\":1.5,\"items\":[3,4]}");
            Assert.Equal("x", read.Title);
            Assert.Equal(5, read.Size);
            Assert.Equal(1.5, read.Ratio);
            Assert.Equal(new[] { 3, 4 }, read.Items);
            Assert.Throws<FormatException>(() => JsonHelper.DeserializeObject<Options>("{\"title\":"));
        }

        public class Scores
        {
            public string Note { get; set; }
            public List<int?> Values { get; set; }
            public int[] Ranks { get; set; } = new int[0];
            public System.Collections.IList Tags { get; set; }
        }

        [Fact]
        public void EscapedTextNullItemsAndArraysAreReadBack()
        {
            // the writer escapes "<", "'" and "&" as \uXXXX; the reader gives the text back
            var written = JsonHelper.SerializeObject(new Scores { Note = "<b>'x' & y</b>" });
            Assert.Contains("\\u003c", written);
            Assert.Equal("<b>'x' & y</b>", JsonHelper.DeserializeObject<Scores>(written).Note);
            var read = JsonHelper.DeserializeObject<Scores>("{\"note\":\"a\\tb\\u00e9\",\"values\":[1,null,3],\"ranks\":[2,1]}");
            Assert.Equal("a\tb\u00e9", read.Note);
            Assert.Equal(new int?[] { 1, null, 3 }, read.Values);
            // an array member already set is replaced by the one read
            Assert.Equal(new[] { 2, 1 }, read.Ranks);
            // a list with no item type attribute and no generic argument takes its items as text
            Assert.Equal(new object[] { "a", "b" }, JsonHelper.DeserializeObject<Scores>("{\"tags\":[\"a\",\"b\"]}").Tags.Cast<object>().ToArray());
        }

        [Fact]
        public void AnAxisWithOnlyItsLabelPaddingOrAlignmentSetIsWritten()
        {
            var chart = new FlexChart<Row>(NewHtmlHelper());
            chart.AxisX.LabelPadding = 6;
            chart.AxisY.LabelAlign = "top";
            var json = JsonHelper.SerializeObject(chart, new JsonSetting { IsPropertyNameCamel = true });
            Assert.Contains("\"labelPadding\":6", json);
            Assert.Contains("\"labelAlign\":\"top\"", json);
        }

        static IHtmlHelper NewHtmlHelper()
        {
            var html = Services.Value.GetRequiredService<IHtmlHelper>();
            ((IViewContextAware)html).Contextualize(NewViewContext());
            return html;
        }

        static Exception Refusal(Action render)
        {
            var e = Assert.ThrowsAny<Exception>(render);
            return e is System.Reflection.TargetInvocationException ? e.InnerException : e;
        }

        [Fact]
        public void ChartBuiltThroughTheHelperFactoryIsRefusedWithoutALicenceKey()
        {
            LicenseManager.Key = null;
            var rows = new[] { new Row { Name = "a", Score = 3 }, new Row { Name = "b", Score = 5 } };
            // as a view writes @(Html.C1().FlexChart<Row>()...)
            var chart = NewHtmlHelper().C1().FlexChart<Row>().Id("sales").Header("Scores").Bind(rows).BindingX("Name")
                .Series(s => s.Add().Binding("Score").Name("Score"));
            var e = Refusal(() => chart.WriteTo(TextWriter.Null, System.Text.Encodings.Web.HtmlEncoder.Default));
            Assert.Equal("LicenseException", e.GetType().Name);
        }

        [Fact]
        public void SeriesAddedByTheChartBuilderBelongToTheChartAndAreWrittenAsOptions()
        {
            var html = NewHtmlHelper();
            var chart = new FlexChart<Row>(html);
            new FlexChartBuilder<Row>(chart).BindingX("Name")
                .Series(s =>
                {
                    s.Add().Binding("Score").Name("Score");
                    s.Add().Binding("Score").Name("Trend").SymbolMarker(Marker.Box).AxisY(Position.Right);
                });
            Assert.Equal(2, chart.Series.Count);
            var first = Assert.IsType<ChartSeries<Row>>(chart.Series[0]);
            // a series made for its chart makes its own (empty) items source with the chart's helper
            Assert.NotNull(first.ItemsSource);
            Assert.False(first.ShouldSerializeItemsSource());
            Assert.Equal(Position.Right, chart.Series[1].AxisY.Position);
            first.Style.Fill = "red";
            var json = JsonHelper.SerializeObject(chart.Series, new JsonSetting { IsPropertyNameCamel = true });
            Assert.Contains("\"binding\":\"Score\"", json);
            Assert.Contains("\"name\":\"Trend\"", json);
            Assert.Contains("\"fill\":\"red\"", json);
            // an empty style, an empty items source and default values are not written
            Assert.DoesNotContain("altStyle", json);
            Assert.DoesNotContain("itemsSource", json);
            Assert.DoesNotContain("visibility", json);
        }

        [Theory]
        [InlineData("5", "\"plotMargin\":5")]
        [InlineData("10 20 10 20", "\"plotMargin\":\"10 20 10 20\"")]
        public void PlotMarginIsWrittenAsANumberOrAsItsText(string margin, string expected)
        {
            var chart = new FlexChart<Row>(NewHtmlHelper()) { PlotMargin = margin };
            Assert.Contains(expected, JsonHelper.SerializeObject(chart, new JsonSetting { IsPropertyNameCamel = true }));
        }

        [Fact]
        public void ScriptsAndStylesAreServedByTheResourceController()
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseTestServer();
            builder.Services.AddControllersWithViews().AddApplicationPart(typeof(C1WebMvcController).Assembly);
            using var app = builder.Build();
            app.MapControllers();
            app.StartAsync().Wait();
            try
            {
                var client = app.GetTestClient();
                // the keys of the resources, one byte each, in Base64: key 0 is the first of the assembly's resources
                var response = client.GetAsync("/C1WebMvc/WebResources?r=" + Uri.EscapeDataString(Convert.ToBase64String(new byte[] { 0, 1 }))).Result;
                Assert.Equal(200, (int)response.StatusCode);
                Assert.StartsWith("text/", response.Content.Headers.ContentType.MediaType);
                Assert.Equal("public,max-age=31536000", response.Headers.CacheControl.ToString().Replace(", ", ","));
                var lastModified = response.Content.Headers.LastModified;
                Assert.NotNull(lastModified);
                // a browser that has them is told they did not change
                var again = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get,
                    "/C1WebMvc/WebResources?r=" + Uri.EscapeDataString(Convert.ToBase64String(new byte[] { 0, 1 })));
                again.Headers.TryAddWithoutValidation("If-Modified-Since", lastModified.Value.ToString("R"));
                Assert.Equal(304, (int)client.SendAsync(again).Result.StatusCode);
                // a key that cannot be read serves nothing
                var none = client.GetAsync("/C1WebMvc/WebResources?r=not-base64!").Result;
                Assert.Equal(200, (int)none.StatusCode);
                Assert.Empty(none.Content.ReadAsByteArrayAsync().Result);
            }
            finally
            {
                app.StopAsync().Wait();
            }
        }

        class NullView : IView
        {
            public static readonly NullView Instance = new NullView();
            public string Path => "";
            public Task RenderAsync(ViewContext context) => Task.CompletedTask;
        }

        class NullTempDataProvider : ITempDataProvider
        {
            public static readonly NullTempDataProvider Instance = new NullTempDataProvider();
            public IDictionary<string, object> LoadTempData(HttpContext context) => new Dictionary<string, object>();
            public void SaveTempData(HttpContext context, IDictionary<string, object> values) { }
        }
    }
}
