// Written from its callers (ReportProcessor, ReportCacheProcessor, BaseReportProcessor, Cache, CacheManager,
// ExecutionInfo, ReportsController, ReportProvider; no part holds it): the report model of the service over the
// document engine (443's BeldaTorSource: generation, export providers and filters, text search), with the FlexReport
// engine's report (476's net48 BraneLia) as FlexReport, and the states of its execution.
namespace C1.Web.Api.Report.Models
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using C1.Web.Api.Document.Models;
    using C1.Win.BeldaTor;
    using C1.Win.FlexReport;

    /// <summary>The states of a report's execution (written by name).</summary>
    [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum ExecutingStatus
    {
        Loaded,
        Executing,
        Completed,
        Cancelled,
        Cleared,
        NotFound,
        Exception
    }

    /// <summary>A report of a definition file, read from a provider's storage, rendered and exported.</summary>
    internal class Report : IDisposable
    {
        const string TempFolderName = "C1WebApiReport";

        public Report()
        {
            ErrorList = new List<string>();
        }

        protected Report(BeldaTorSource source, string path)
            : this()
        {
            Source = source;
            Path = path;
        }

        internal BeldaTorSource Source { get; private set; }

        /// <summary>"provider/folder/file.flxr/report".</summary>
        public string Path { get; private set; }

        /// <summary>The report's name: the path's last segment.</summary>
        public string Name
        {
            get
            {
                string file, name;
                PathUtil.SeparatePathByLast(Path, out file, out name);
                return name;
            }
        }

        public string ReportId
        {
            get { return Path; }
        }

        /// <summary>The id of the cache entry that keeps the report.</summary>
        public string ReportGuid { get; set; }

        public ExecutingStatus Status { get; private set; }

        public List<string> ErrorList { get; private set; }

        public double Progress { get; private set; }

        public int CompletedPageCount
        {
            get { return Source.PageCount; }
        }

        public bool HasParameters
        {
            get { return Source.Parameters.Count > 0; }
        }

        /// <summary>The report engine makes no outline of its pages.</summary>
        public bool HasOutlines
        {
            get { return false; }
        }

        public DateTime ExecutionDateTime { get; private set; }

        public C1PageSettings PageSettings
        {
            get { return Source.PageSettings; }
        }

        /// <summary>Checks the service's licence (its detector validates as it is made), then reads the report "name" of the definition file at "path" from its provider.</summary>
        public void Load(string path, string name)
        {
            try
            {
                Activator.CreateInstance(typeof(LicenseDetector));
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            var report = ReportProviderManager.Current.CreateReport(PathUtil.Combine(path, name), null);
            if (report == null)
                throw new NotFoundException();
            Source = report.Source;
            Path = report.Path;
            Status = ExecutingStatus.Loaded;
        }

        /// <summary>Generates the pages; an error is kept in the error list and the status.</summary>
        public void Render()
        {
            Status = ExecutingStatus.Executing;
            ErrorList.Clear();
            Progress = 0;
            try
            {
                lock (Source)
                    Source.Generate();
                Status = ExecutingStatus.Completed;
                Progress = 100;
            }
            catch (OperationCanceledException)
            {
                Status = ExecutingStatus.Cancelled;
            }
            catch (Exception e)
            {
                Status = ExecutingStatus.Exception;
                ErrorList.Add(e.Message);
            }
            ExecutionDateTime = DateTime.Now;
        }

        public void Stop()
        {
            Source.CancelAsync();
            Status = ExecutingStatus.Cancelled;
        }

        public IEnumerable<ExportDescriptor> GetSupportedFormats()
        {
            return Source.SupportedExportProviders.Select(p => p.ToExportDescriptor()).ToList();
        }

        /// <summary>Exports the report (generated first when it is not) through the options' filter into a temporary folder and gives the file written.</summary>
        public Stream Export(ExportFilterOptions options)
        {
            var filter = options.ToExportFilter(TempFolderName);
            var folder = System.IO.Path.GetDirectoryName(filter.FileName);
            try
            {
                lock (Source)
                {
                    if (Status != ExecutingStatus.Completed)
                        Render();
                    Source.Export(filter);
                }
                filter.Dispose();
                var file = File.Exists(filter.FileName) ? filter.FileName : filter.OutputFiles.First();
                return new MemoryStream(File.ReadAllBytes(file));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        public IEnumerable<Parameter> GetParameters()
        {
            return Source.Parameters.Cast<Win.BeldaTor.Parameter>().Select(p => new Parameter
            {
                Name = p.Name,
                DataType = p.DataType,
                Nullable = p.Nullable,
                Value = p.Value,
                Hidden = p.Hidden,
                MultiValue = p.MultiValue,
                Prompt = p.Prompt
            }).ToList();
        }

        /// <summary>Sets the parameters' values by name (a parameter of several values takes them all); gives the parameters.</summary>
        public object SetParameters(IDictionary<string, string[]> values)
        {
            foreach (var pair in values)
            {
                var parameter = Source.Parameters.Cast<Win.BeldaTor.Parameter>()
                    .FirstOrDefault(p => string.Equals(p.Name, pair.Key, StringComparison.OrdinalIgnoreCase));
                if (parameter == null)
                    throw new KeyNotFoundException(pair.Key);
                parameter.Value = parameter.MultiValue ? (object)pair.Value : pair.Value.FirstOrDefault();
            }
            Status = ExecutingStatus.Loaded;
            return GetParameters();
        }

        /// <summary>The report engine makes no outline of its pages.</summary>
        public IEnumerable<OutlineNode> GetOutlines()
        {
            return new List<OutlineNode>();
        }

        /// <summary>The first page of the bookmark; -1 (not found): the report engine keeps no bookmarks on its pages.</summary>
        public int GetBookmark(string name)
        {
            return -1;
        }

        /// <summary>Every place of the text in the rendered pages.</summary>
        public IEnumerable<SearchResult> Search(SearchOptions options)
        {
            lock (Source)
                using (var search = new C1TextSearchManager(Source))
                {
                    search.FindStart(0, true, new C1FindTextParams(options.Text, options.WholeWord, options.MatchCase));
                    return search.FoundPositions
                        .Select(p => new SearchResult { PageIndex = p.GetPage().PageIndex, NearText = p.NearText }).ToList();
                }
        }

        public void Dispose()
        {
            var disposable = Source as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        /// <summary>The catalog at the path: a provider's folder with its definition files and their reports, a file or a report; NotFoundException where there is none.</summary>
        public static CatalogItem GetReportList(string path)
        {
            string key, subPath;
            var provider = ReportProviderManager.Current.GetProvider(path, out key, out subPath);
            var item = provider == null ? null : provider.GetCatalogItem(key, subPath, false);
            if (item == null)
                throw new NotFoundException();
            return item;
        }
    }

    /// <summary>A report of the FlexReport engine.</summary>
    internal class FlexReport : Report
    {
        public FlexReport(BraneLia report, string path)
            : base(report, path)
        {
        }
    }
}
