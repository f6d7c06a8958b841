/*
 * ReportProvider for a SQL Server Reporting Services server described by an SsrsHost, with paths
 * made absolute by a leading slash before use. CreateDocument builds a C1SSRSDocumentSource
 * pointing at the server, while GetCatalogItem asks the server for the item type and then builds
 * either a single report node or a folder tree from ListChildren. FaultException from the service
 * is mapped to null, so callers see not found; other exceptions propagate. Catalog paths are
 * prefixed with the provider name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using C1.Web.Api.Document;
using C1.Web.Api.Report;
using C1.Win.BeldaTor;
using C1.Win.C1Ssrs;
using C1.Win.ImportServices.ReportingService4;
using C1.Web.Api.Report.Models;
using CatalogItem = C1.Web.Api.Report.Models.CatalogItem;
using SsrsCatalogItem = C1.Win.ImportServices.ReportingService4.CatalogItem;

namespace C1.Web.Api.Report
{
    /// <summary>
    /// Represents the data provider of Microsoft SQL Server Reporting Services (SSRS) report.
    /// </summary>
    public class SsrsReportProvider : ReportProvider
    {
        /// <summary>
        /// Create SsrsReportProvider instance.
        /// </summary>
        /// <param name="host">Microsoft SQL Server Reporting Services host.</param>
        public SsrsReportProvider(SsrsHost host)
        {
            if (host == null)
            {
                throw new ArgumentNullException("host");
            }

            this.Host = host;
        }

        public SsrsHost Host { get; private set; }

        protected override BeldaTorSource CreateDocument(string path, NameValueCollection args)
        {
            if (Host == null)
            {
                return null;
            }
            // For example "Sales/Monthly" becomes "/Sales/Monthly", since SSRS item paths are
            // rooted at "/".
            string reportPath = path.StartsWith("/") ? path : "/" + path;
            try
            {
                // The connection options copy the host's authentication type, credential and
                // timeout.
                return new C1SSRSDocumentSource()
                {
                    ConnectionOptions = { AuthenticationType = Host.AuthenticationType, Credential = Host.Credential, Timeout = Host.Timeout },
                    DocumentLocation = new SSRSReportLocation(Host.WebServiceUrl, reportPath)
                };
            }
            catch (Exception ex)
            {
                if (IsFaultException(ex))
                {
                    return null;
                }
                throw ex;
            }
        }

        public override CatalogItem GetCatalogItem(string providerName, string path, bool recursive, NameValueCollection args)
        {
            if (Host == null)
            {
                return null;
            }

            // Trailing slashes are removed and a leading one added, so "Sales/" becomes "/Sales"
            // and an empty path or "/" becomes "/", the server root.
            string itemPath = path.TrimEnd('/');
            if (!itemPath.StartsWith("/"))
            {
                itemPath = "/" + itemPath;
            }
            try
            {
                using (var connection = new ServerConnection())
                {
                    connection.SetConnectionOptions(Host.WebServiceUrl, new ConnectionOptions(Host.Credential));
                    var itemType = connection.GetItemType(itemPath, CancellationToken.None);
                    // Any item type other than folder or report gives null.
                    switch (itemType)
                    {
                        case ItemTypeEnum.Folder:
                            return GetFolderNode(providerName, itemPath, recursive);
                        case ItemTypeEnum.Report:
                            return GetReportNode(providerName, itemPath);
                        default:
                            return null;
                    }
                }
            }
            catch (Exception ex)
            {
                if (IsFaultException(ex))
                {
                    return null;
                }
                throw ex;
            }
        }

        private CatalogItem GetReportNode(string providerName, string reportPath)
        {
            var reportUnit = new C1SSRSDocumentSource()
            {
                ConnectionOptions = { AuthenticationType = Host.AuthenticationType, Credential = Host.Credential },
                DocumentLocation = new SSRSReportLocation(Host.WebServiceUrl, reportPath)
            };

            // ValidateParameters runs before the node is built, so a FaultException from it makes
            // GetCatalogItem return null.
            reportUnit.ValidateParameters();
            string folderPath, reportName;
            PathUtil.SeparatePathByLast(reportPath, out folderPath, out reportName);
            return new CatalogItem() { Type = CatalogItemType.Report, Name = reportName, Path = PathUtil.Combine(providerName, reportPath) };
        }

        private CatalogItem GetFolderNode(string providerName, string folderPath, bool recursive)
        {
            using (var connection = new ServerConnection())
            {
                connection.SetConnectionOptions(Host.WebServiceUrl, new ConnectionOptions(Host.Credential));
                // Hidden items and anything other than folders and reports are dropped; items are
                // grouped by type, then sorted by path and name, which fixes the order children
                // are added in.
                var allItems = connection
                    .ListChildren(folderPath, recursive, CancellationToken.None)
                    .Where(item => !item.Hidden && (item.Type == ItemTypeEnum.Folder || item.Type == ItemTypeEnum.Report))
                    .OrderBy(item => item.Type)
                    .ThenBy(item => item.Path)
                    .ThenBy(item => item.Name);

                string parentPath, folderName;
                PathUtil.SeparatePathByLast(folderPath, out parentPath, out folderName);

                CatalogItem root = new CatalogItem()
                {
                    Type = CatalogItemType.Folder,
                    Name = folderName,
                    Path = PathUtil.Combine(providerName, folderPath)
                };

                var rootChildren = root.Items;
                // Levels count slashes: children of "/" look like "/Sales" (one slash) and
                // children of "/Sales" have two, hence GetPathLevel + 1; "/" is special-cased
                // because it already has one slash and would give 2.
                int level = folderPath == "/" ? 1 : GetPathLevel(folderPath) + 1;
                AddItems(rootChildren, allItems, providerName, level);
                return root;
            }
        }

        private void AddItems(IList<CatalogItem> nodes, IEnumerable<SsrsCatalogItem> allItems, string providerName, int level = 1)
        {
            // Only items exactly at this depth become children here; deeper items are reached by
            // the recursion below.
            var nextItems = allItems.Where(item => GetPathLevel(item.Path) == level);

            foreach (var item in nextItems)
            {
                var newPath = PathUtil.Combine(providerName, item.Path);
                if (item.Type == ItemTypeEnum.Folder)
                {
                    // The trailing slash keeps "/Sales" from matching "/SalesArchive/..." in the
                    // StartsWith filters below.
                    var itemPath = item.Path + "/";
                    CatalogItem node = new CatalogItem() { Name = item.Name, Path = newPath, Type = CatalogItemType.Folder };
                    nodes.Add(node);
                    // A folder is expanded only when some report lies somewhere beneath it;
                    // folders with no reports at any depth stay as nodes without children.
                    var matchedItems = allItems.Where(n => n.Type == ItemTypeEnum.Report && n.Path.StartsWith(itemPath));
                    if (matchedItems != null && matchedItems.Any())
                    {
                        // The subtree keeps nested folders as well as reports, and is walked one
                        // level deeper.
                        var childItems = allItems.Where(n => n.Path.StartsWith(itemPath));
                        AddItems(node.Items, childItems, providerName, level + 1);
                    }
                }
                else
                {
                    CatalogItem node = new CatalogItem() { Name = item.Name, Path = newPath, Type = CatalogItemType.Report };
                    nodes.Add(node);
                }
            }
        }

        private static int GetPathLevel(string path)
        {
            // For example "/Sales/Monthly" is at level 2.
            return path.Count(c => c == '/');
        }

        /// <summary>
        /// Both CreateDocument and GetCatalogItem use this to turn service faults into null
        /// results.
        /// </summary>
        internal static bool IsFaultException(Exception ex)
        {
            return ex is System.ServiceModel.FaultException;
        }
    }
}
