using System.Net;
using System.Threading.Tasks;
using C1.DataEngine.Workbench.Pages;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Xunit;

namespace Core.Tests
{
    // The workbench's compiled pages, found through their registrations and served by Razor Pages.
    public class WorkbenchPagesTests
    {
        static async Task<WebApplication> StartAsync()
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseTestServer();
            builder.Services.AddRazorPages().AddApplicationPart(typeof(Pages_Index).Assembly);
            var app = builder.Build();
            // the start page's script and image, embedded in the pages' assembly
            app.UseStaticFiles(new StaticFileOptions { FileProvider = new EmbeddedFileProvider(typeof(Pages_Index).Assembly, "C1.DataEngine.Workbench.wwwroot") });
            app.MapRazorPages();
            await app.StartAsync();
            return app;
        }

        [Fact]
        public async Task StartPageRendersWithItsResolvedScript()
        {
            await using var app = await StartAsync();
            var client = app.GetTestClient();
            var html = await client.GetStringAsync("/");
            Assert.Contains("<h1>Recent Workspaces</h1>", html);
            Assert.Contains("There are no recent workspaces.", html);
            // the tag helper resolved the app-relative "~/js/RecentFiles.js"
            Assert.Contains("<script src=\"/js/RecentFiles.js\"></script>", html);
            Assert.Contains("var files = GetRecentFiles();", html);
            // the script it loads defines what its inline script calls, and the image it shows is served
            var script = await client.GetStringAsync("/js/RecentFiles.js");
            Assert.Contains("function GetRecentFiles()", script);
            Assert.Contains("function MaybeRemoveFile(path)", script);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/images/folder.svg")).StatusCode);
        }

        [Fact]
        public async Task EmptyPagesAnswerAndUnknownOnesDoNot()
        {
            await using var app = await StartAsync();
            var client = app.GetTestClient();
            foreach (var path in new[] { "/Export", "/Manifest", "/Metadata", "/Layout" })
            {
                var response = await client.GetAsync(path);
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal("", await response.Content.ReadAsStringAsync());
            }
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/Workspace")).StatusCode);
        }
    }
}
