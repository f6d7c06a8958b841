using C1.Web.Api.Configuration;
using C1.Web.Api.Report.Models;
using C1.Web.Api.Report.Localization;
using C1.Web.Api.Document;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using C1.Web.Api.Storage;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Api.Report
{
    /// <summary>
    /// ASP.NET Core controller for handling the reports requests.
    /// </summary>
    public class ReportsController : Microsoft.AspNetCore.Mvc.Controller
    {
        /// <summary>
        /// Gets the report catalog from the specified path.
        /// </summary>
        /// <param name="path">The report path.</param>
        /// <param name="recursive">
        /// true to list the files recursively
        /// (e.g. with value 'true', a request to 'api/documents/reports' will return all files in the subdirectories also);
        /// false to list all the files in the specified directory only.</param>
        /// <returns>Catalog items.</returns>
        [HttpGet]
        [Route("api/reports/{*path}")]
        public IActionResult Get(string path, bool recursive = false)
        {
            string providerName, providerPath;
            // The path is split into a provider name and a path inside that provider.
            var provider = ReportProviderManager.Current.GetProvider(path, out providerName, out providerPath);

            CatalogItem[] items = null;
            // With a provider, only its children are listed.
            if (provider != null)
            {
                items = provider.ListChildren(providerName, providerPath, recursive, Request.GetParams());
            }
            else if (string.IsNullOrEmpty(path))
            {
                // An empty path with no provider lists every provider. A non-empty, unknown path
                // returns null items.
                items = GetAllReports(recursive);
            }

            return JsonFormatter.Instance.Format(items, this);
        }

        private CatalogItem[] GetAllReports(bool recursive)
        {
            var list = new List<CatalogItem>();
            var ps = Request.GetParams();

            // Union removes a name registered both as a report provider and as a storage provider,
            // so each is listed once.
            foreach (var key in ReportProviderManager.Current.Items.Keys.Union(StorageProviderManager.Current.Items.Keys))
            {
                string providerName, providerPath;
                var provider = ReportProviderManager.Current.GetProvider(key, out providerName, out providerPath);
                if (provider != null)
                {
                    CatalogItem[] results = null;
                    try
                    {
                        results = provider.ListChildren(providerName, providerPath, recursive, ps);
                    }
                    catch 
                    {
                        continue;
                    }

                    // Providers with no reports are left out. The others are wrapped in a folder
                    // named by their key.
                    if (results != null && results.Length > 0)
                    {
                        var item = new CatalogItem { Name = key, Path = key, Type = CatalogItemType.Folder };
                        foreach (var result in results)
                        {
                            item.Items.Add(result);
                        }
                        list.Add(item);
                    }
                }
            }

            return list.ToArray();
        }
    }
}
