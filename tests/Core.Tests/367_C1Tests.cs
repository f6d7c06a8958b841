using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using C1.Web.Api;
using C1.Web.Api.Storage;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Core.Tests
{
    public class WebApiExportForm
    {
        public string FileName { get; set; }
        public int Rows { get; set; }
        public string[] Columns { get; set; }
        public FormFile Data { get; set; }
    }

    public class WebApiFormController : Controller
    {
        [HttpPost, Route("api/test/form")]
        public IActionResult Post([ModelBinder(BinderType = typeof(RequestModelBinder<WebApiExportForm>))] WebApiExportForm form)
        {
            string data;
            using (var reader = new StreamReader(form.Data.GetStream()))
            {
                form.Data.GetStream().Position = 0;
                data = reader.ReadToEnd();
            }
            return Content(string.Join("|", form.FileName, form.Rows, string.Join(",", form.Columns), form.Data.Extension, data));
        }
    }

    public class WebApiUploadForm
    {
        public int[] Pages { get; set; }
        public FormFile Data { get; set; }
    }

    public class WebApiUploadController : Controller
    {
        [HttpPost, Route("api/test/upload")]
        public IActionResult Post([ModelBinder(BinderType = typeof(RequestModelBinder<WebApiUploadForm>))] WebApiUploadForm form)
        {
            using (var reader = new StreamReader(form.Data.GetStream()))
                return Content(string.Join(",", form.Pages) + "|" + reader.ReadToEnd());
        }
    }

    public class WebApiImportController : Controller
    {
        [HttpPost, Route("api/test/import")]
        public IActionResult Import([ImportModelBinder] ImportSource source)
        {
            if (source == null) return Content("none");
            using (var reader = new StreamReader(source.GetStream()))
                return Content(source.FileName + "|" + reader.ReadToEnd());
        }
    }

    // The Web API base: storages registered at start-up and read by "root/path", and the form binder that the API's
    // POST actions use, through an ASP.NET Core app on TestHost.
    public class WebApiTests
    {
        static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "c1api-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public async Task DiskStorageRegisteredAtStartReadsAndWritesItsFiles()
        {
            var dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "q1.csv"), "a,b");
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseTestServer();
            var app = builder.Build();
            app.UseStorageProviders().AddDiskStorage("expenses", dir);
            await app.StartAsync();
            try
            {
                var file = StorageProviderManager.GetFileStorage("expenses/q1.csv");
                Assert.True(file.Exists);
                using (var reader = new StreamReader(file.Read()))
                    Assert.Equal("a,b", reader.ReadToEnd());

                file.Write(new MemoryStream(new byte[] { (byte)'c' }));
                Assert.Equal("c", File.ReadAllText(Path.Combine(dir, "q1.csv")));

                // a name no storage is registered for, and a path that leaves the folder, are refused
                Assert.Throws<InvalidOperationException>(() => StorageProviderManager.GetFileStorage("income/q1.csv"));
                Assert.Throws<InvalidOperationException>(() => StorageProviderManager.GetFileStorage("expenses/../q1.csv"));
            }
            finally
            {
                await app.StopAsync();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ObsoleteDiskStorageFindsTheFileUnderItsRootAndRefusesOthers()
        {
            var dir = NewFolder();
            File.WriteAllText(Path.Combine(dir, "a.xml"), "<a/>");
            var provider = new C1.Storage.DiskStorageProvider();
            provider.Roots.Add("data", dir);
            var manager = new C1.Storage.StorageProviderManager();
            manager.Providers.Add(provider);
            var previous = C1.Storage.StorageProviderManager.Current;
            C1.Storage.StorageProviderManager.Current = manager;
            try
            {
                using (var reader = new StreamReader(C1.Storage.StorageProviderManager.GetFileStorage("data/a.xml").Read()))
                    Assert.Equal("<a/>", reader.ReadToEnd());
                Assert.Throws<InvalidOperationException>(() => C1.Storage.StorageProviderManager.GetFileStorage("data/../a.xml"));
                Assert.Throws<InvalidOperationException>(() => C1.Storage.StorageProviderManager.GetFileStorage("other/a.xml"));
            }
            finally
            {
                C1.Storage.StorageProviderManager.Current = previous;
                Directory.Delete(dir, true);
            }
        }

        // 043's in-memory data sets, registered at start-up by the obsolete AddDataProvider, are read by name, whatever its case.
        [Fact]
        public void ObsoleteDataSetProviderServesItsDataByName()
        {
            var provider = new C1.Data.DataSetProvider();
            provider.DataSets.Add("Sales", () => new[] { 1, 2 });
            var previous = C1.Data.DataProviderManager.Current;
            C1.Data.DataProviderManager.Current = new C1.Data.DataProviderManager();
            try
            {
#pragma warning disable CS0618
                WebApplication.CreateBuilder().Build().AddDataProvider(provider);
#pragma warning restore CS0618
                Assert.Equal(new[] { 1, 2 }, C1.Data.DataProviderManager.GetData("sales"));
                Assert.Throws<InvalidOperationException>(() => C1.Data.DataProviderManager.GetData("costs"));
            }
            finally
            {
                C1.Data.DataProviderManager.Current = previous;
            }
        }

        [Fact]
        public async Task PostedFormIsBoundToTheRequestModel()
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseTestServer();
            builder.Services.AddControllers().AddApplicationPart(typeof(WebApiFormController).Assembly);
            var app = builder.Build();
            app.MapControllers();
            await app.StartAsync();
            try
            {
                var content = new MultipartFormDataContent();
                content.Add(new StringContent("sales"), "fileName");
                content.Add(new StringContent("12"), "rows");
                content.Add(new StringContent("Id"), "columns");
                content.Add(new StringContent("Name"), "columns");
                content.Add(new StringContent("x;y"), "data", "\"book.csv\"");
                var response = await app.GetTestClient().PostAsync("/api/test/form", content);
                Assert.Equal("sales|12|Id,Name|.csv|x;y", await response.Content.ReadAsStringAsync());
            }
            finally
            {
                await app.StopAsync();
            }
        }

        // Numbers posted for an array property are converted, and the uploaded file is read from its start.
        [Fact]
        public async Task PostedNumbersAndFileAreBoundReadyToUse()
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseTestServer();
            builder.Services.AddControllers().AddApplicationPart(typeof(WebApiUploadController).Assembly);
            var app = builder.Build();
            app.MapControllers();
            await app.StartAsync();
            try
            {
                var content = new MultipartFormDataContent();
                content.Add(new StringContent("1"), "pages");
                content.Add(new StringContent("3"), "pages");
                content.Add(new StringContent("x;y"), "data", "\"book.csv\"");
                var response = await app.GetTestClient().PostAsync("/api/test/upload", content);
                Assert.Equal("1,3|x;y", await response.Content.ReadAsStringAsync());
            }
            finally
            {
                await app.StopAsync();
            }
        }

        // The import binder takes the first uploaded file of the form, name and content; a form without a file binds nothing.
        [Fact]
        public async Task UploadedFileIsBoundAsTheImportSource()
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseTestServer();
            builder.Services.AddControllers().AddApplicationPart(typeof(WebApiImportController).Assembly);
            var app = builder.Build();
            app.MapControllers();
            await app.StartAsync();
            try
            {
                var client = app.GetTestClient();
                var content = new MultipartFormDataContent();
                content.Add(new StringContent("a,b"), "file", "book.csv");
                content.Add(new StringContent("c,d"), "other", "second.csv");
                var response = await client.PostAsync("/api/test/import", content);
                Assert.Equal("book.csv|a,b", await response.Content.ReadAsStringAsync());

                var noFile = new MultipartFormDataContent();
                noFile.Add(new StringContent("x"), "name");
                response = await client.PostAsync("/api/test/import", noFile);
                Assert.Equal("none", await response.Content.ReadAsStringAsync());
            }
            finally
            {
                await app.StopAsync();
            }
        }
    }
}
