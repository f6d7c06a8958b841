/*
 * ReportProvider that reads report definition files from an IStorageProvider. CreateDocument
 * splits a path at its last segment into a file path and a report name, then loads that named
 * report from the file into a BraneLia. GetCatalogItem resolves a path by trying, in order, a
 * directory, a report file, and a single report inside a file, building CatalogItem trees whose
 * paths are prefixed with the provider name. Missing storage entries produce null rather than
 * exceptions.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using C1.Web.Api.Document;
using C1.Web.Api.Report;
using C1.Web.Api.Storage;
using C1.Win.BeldaTor;
using C1.Win.FlexReport;
using C1.Web.Api.Report.Models;

namespace C1.Web.Api.Report
{
    /// <summary>
    /// Represents the data provider of C1 WinForms Report files based on the FlexReport.
    /// </summary>
    public class FlexReportProvider : ReportProvider
    {
        /// <summary>
        /// Creates FlexReportProvider instance.
        /// </summary>
        /// <param name="storage">C1 IO storage provider.</param>
        public FlexReportProvider(IStorageProvider storage)
        {
            if (storage == null)
            {
                throw new ArgumentNullException("storage");
            }

            this.Storage = storage;
        }

        public IStorageProvider Storage { get; private set; }

        protected override BeldaTorSource CreateDocument(string path, NameValueCollection args)
        {
            if (this.Storage == null)
            {
                return null;
            }

            string folderPath, reportName;
            PathUtil.SeparatePathByLast(path, out folderPath, out reportName);

            var fileStorage = this.Storage.GetFileStorage(folderPath, args);
            // A missing file gives null, which ReportRequestContext.TryLoadReport raises as
            // NotFoundException.
            if (fileStorage == null || !fileStorage.Exists)
            {
                return null;
            }

            var report = new BraneLia();

            report.Render();
            // The storage stream stays open only while the named report is read from it.
            using (Stream stream = fileStorage.Read())
            {
                report.Load(stream, reportName);
            }
            return report;
        }

        public override Models.CatalogItem GetCatalogItem(string providerName, string path, bool recursive, NameValueCollection args)
        {
            if (this.Storage == null)
            {
                return null;
            }

            // A trailing slash is dropped so "reports/" and "reports" resolve alike; because of
            // the ?? chain, a path that is a directory is never tried as a file.
            path = path.TrimEnd('/');
            return GetFolderNode(providerName, path, recursive, args)
                ?? GetFileNode(providerName, path, args)
                ?? GetReportNode(providerName, path, args);
        }

        private CatalogItem GetFolderNode(string providerName, string path, bool recursive, NameValueCollection args)
        {
            var dir = this.Storage.GetDirectoryStorage(path, args);
            if (dir == null || !dir.Exists)
            {
                return null;
            }

            // Folder paths are prefixed with the provider name so they can be routed back to this
            // provider.
            string newPath = PathUtil.Combine(providerName, path);

            string parentPath, folderName;
            PathUtil.SeparatePathByLast(path, out parentPath, out folderName);

            CatalogItem folder = new CatalogItem()
            {
                Type = CatalogItemType.Folder,
                Name = folderName,
                Path = newPath
            };

            var items = folder.Items;

            foreach (var d in dir.GetDirectories(false))
            {
                CatalogItem item;
                // In recursive mode each subfolder is expanded through this same method, walking
                // the whole tree; otherwise subfolders are listed as Folder items without
                // children.
                if (recursive)
                {
                    item = GetFolderNode(providerName, PathUtil.Combine(path, d), recursive, args);
                }
                else
                {
                    item = new CatalogItem() { Name = d, Path = PathUtil.Combine(newPath, d), Type = CatalogItemType.Folder };

                }
                items.Add(item);
            }

            // Only .flxr and .xml files are considered, and a file is added only when GetFileNode
            // finds at least one report in it.
            foreach (var f in dir.GetFiles(false, "*.flxr").Union(dir.GetFiles(false, "*.xml")))
            {
                CatalogItem item = GetFileNode(providerName, PathUtil.Combine(path, f), args);
                if (item != null)
                {
                    items.Add(item);
                }
            }

            return folder;
        }

        private CatalogItem GetFileNode(string providerName, string path, NameValueCollection args)
        {
            var file = this.Storage.GetFileStorage(path, args);
            if (file == null || !file.Exists)
            {
                return null;
            }

            using (Stream stream = file.Read())
            {
                // A file with no reports gives null, so it is omitted from folder listings and
                // rejected as a file node.
                var reports = BraneLia.GetReportList(stream);
                if (reports == null || reports.Length == 0)
                {
                    return null;
                }

                string parentPath, fileName;
                PathUtil.SeparatePathByLast(file.Name, out parentPath, out fileName);
                // Each report child's path is the file's path plus the report name, the same
                // layout CreateDocument splits apart.
                var newPath = PathUtil.Combine(providerName, file.Name);
                CatalogItem fileItem = new CatalogItem() { Name = fileName, Path = newPath, Type = CatalogItemType.File };
                foreach (var reportName in reports)
                {
                    var reportPath = PathUtil.Combine(newPath, reportName);
                    CatalogItem item = new CatalogItem() { Name = reportName, Path = reportPath, Type = CatalogItemType.Report };
                    fileItem.Items.Add(item);
                }
                return fileItem;
            }
        }

        private CatalogItem GetReportNode(string providerName, string path, NameValueCollection args)
        {
            string reportName;
            string filePath;
            // Last resort: the final segment is taken as a report name inside the file named by
            // the rest of the path.
            PathUtil.SeparatePathByLast(path, out filePath, out reportName);
            var node = GetFileNode(providerName, filePath, args);
            if (node == null)
            {
                return null;
            }

            // Report names match ignoring case; no match gives null.
            return node.Items.FirstOrDefault(item => string.Equals(item.Name, reportName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
