using System;
using System.IO;
using C1.Web.Api.Storage;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;

namespace Examples
{
    /// <summary>
    /// The Web API base on Kestrel (127.0.0.1, a free port): registers a disk storage at start, as a Web API app does,
    /// then reads and writes a file of it by "root/path".
    /// </summary>
    public static class WebApi
    {
        public static void Run(string[] args)
        {
            var dir = Path.Combine(Path.GetTempPath(), "c1api-example");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "hello.txt"), "Hello from the disk storage");
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            using var app = builder.Build();
            app.UseStorageProviders().AddDiskStorage("files", dir);
            app.StartAsync().Wait();
            try
            {
                var file = StorageProviderManager.GetFileStorage("files/hello.txt");
                using (var reader = new StreamReader(file.Read()))
                    Console.WriteLine("files/hello.txt: " + reader.ReadToEnd());
                file.Write(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("written back")));
                Console.WriteLine("after Write: " + File.ReadAllText(Path.Combine(dir, "hello.txt")));
            }
            finally
            {
                app.StopAsync().Wait();
            }
        }
    }
}
