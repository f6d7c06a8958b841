/*
 * Builds catalog trees for report catalog requests, passing the request's parameters to providers.
 * A path is routed to its report provider through ReportProviderManager; an empty path with no
 * matching provider produces a root folder whose children are the catalogs of all registered
 * report and storage providers.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Web.Api.Report.Models;
using C1.Web.Api.Storage;
using System.Net.Http;

namespace C1.Web.Api.Report
{
    internal class ReportsCatalogRequestContext
    {
        public HttpRequestMessage _request;
        public ReportsCatalogRequestContext(HttpRequestMessage request)
        {
            _request = request;
        }

        private HttpRequestMessage Request
        {
            get
            {
                return _request;
            }
        }

        public CatalogItem GetCatalogInfo(string path, bool recursive = false)
        {
            string key, subPath;
            ReportProvider provider = ReportProviderManager.Current.GetProvider(path, out key, out subPath);

            CatalogItem catalogItem = null;
            // A non-empty path with no provider returns null.
            if (provider != null)
            {
                catalogItem = provider.GetCatalogItem(key, subPath, recursive, Request.GetParams());
            }
            else if (string.IsNullOrEmpty(path))
            {
                catalogItem = GetAllItems(recursive);
            }

            return catalogItem;
        }

        private CatalogItem GetAllItems(bool recursive)
        {
            CatalogItem root = new CatalogItem() { Type = CatalogItemType.Folder, Path = string.Empty, Name = string.Empty };
            IList<CatalogItem> childNodes = root.Items;
            var requestParams = Request.GetParams();
            // Union removes keys registered in both managers, so each name is queried once;
            // storage-only keys get a wrapping FlexReportProvider from GetProvider.
            foreach (var providerName in ReportProviderManager.Current.Items.Keys.Union(StorageProviderManager.Current.Items.Keys))
            {
                string key, subPath;
                ReportProvider provider = ReportProviderManager.Current.GetProvider(providerName, out key, out subPath);
                if (provider == null)
                {
                    continue;
                }

                // A provider whose catalog lookup throws is left out, and the listing continues
                // with the remaining providers.
                try
                {
                    CatalogItem node = provider.GetCatalogItem(key, subPath, recursive, requestParams);
                    if (node != null)
                    {
                        childNodes.Add(node);
                    }
                }
                catch
                {
                }
            }
            return root;
        }
    }
}
