/*
 * Adapts caller-supplied delegates into a ReportProvider: CreateDocument forwards to the document
 * delegate and GetCatalogItem to the optional catalog delegate. A delegate left null makes its
 * method return null, which ReportProvider.CreateReport turns into a null report.
 */
using System;
using System.Collections.Specialized;
using C1.Win.BeldaTor;
using C1.Web.Api.Report.Models;
using C1.Web.Api.Report;

namespace C1.Web.Api.Report
{
    public class CustomReportProvider : ReportProvider
    {
        readonly Func<string, NameValueCollection, BeldaTorSource> _documentCreater;
        readonly Func<string, string, bool, NameValueCollection, CatalogItem> _getCatalogInfoFunc;
        public CustomReportProvider(Func<string, NameValueCollection, BeldaTorSource> documentCreater, Func<string, string, bool, NameValueCollection, CatalogItem> getCatalogInfoFunc = null)
        {
            _documentCreater = documentCreater;
            _getCatalogInfoFunc = getCatalogInfoFunc;
        }

        protected override BeldaTorSource CreateDocument(string path, NameValueCollection args)
        {
            if (_documentCreater != null)
            {
                return _documentCreater(path, args);
            }
            return null;
        }

        public override Models.CatalogItem GetCatalogItem(string providerName, string path, bool recursive, NameValueCollection args)
        {
            // Without a catalog delegate this provider contributes nothing to catalog listings.
            if (_getCatalogInfoFunc == null)
            {
                return null;
            }
            return _getCatalogInfoFunc(providerName, path, recursive, args);
        }
    }
}
