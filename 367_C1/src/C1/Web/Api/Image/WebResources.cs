/*
 * Copies embedded CSS and script resources into a new temporary folder and returns the folder
 * path. Each call creates a separate folder named by a fresh GUID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace C1.Web.Api.Image
{
    internal static class WebResources
    {
        /// <summary>
        /// Must list every folder used in files, because File.Create does not create parent
        /// directories.
        /// </summary>
        static string[] dirs = new string[] { "css", "js" };
        static string[] files = new string[]
        {
            "css/wijmo.min.css",
            "js/wijmo.min.js",
            "js/wijmo.chart.min.js",
            "js/wijmo.gauge.min.js",
            "js/c1.wijmo.js"
        };
        const string prefix = "C1.AspNetCore.Api.Resources.";

        public static string PrepareResources()
        {            
            var tempPath = System.IO.Path.GetTempPath();

            var webRoot = System.IO.Path.Combine(tempPath,Guid.NewGuid().ToString());

            // The subfolders have to exist before the copy loop below writes into them.
            foreach (var dir in dirs)
            {
                string dirPath = System.IO.Path.Combine(webRoot, dir);
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
            }

            foreach (var file in files)
            {
                using (var outp = File.Create(System.IO.Path.Combine(webRoot, file)))
                {
                    // If a listed file has no matching resource, GetResource returns null and
                    // CopyTo throws.
                    GetResource(GetResourceName(file)).CopyTo(outp);
                }
            }

            return webRoot;
        }

        static string GetResourceName(string id)
        {
            // Turns a relative path into a manifest name. For example, "js/wijmo.chart.min.js"
            // becomes "C1.AspNetCore.Api.Resources.js.wijmo.chart.min.js".
            return prefix + id.Replace("/", ".");
        }

        static Stream GetResource(string name)
        {
            return typeof(WebResources).GetTypeInfo().Assembly.GetManifestResourceStream(name);
        }
    }
}
