using System.Collections.Specialized;
using System.Net;
using C1.Web.Api.Document;
using C1.Web.Api.Configuration;
using C1.Web.Api.Report.Models;
using C1.Web.Api.Storage;

namespace C1.Web.Api.Report
{
    /// <summary>
    /// <see cref="Manager{ReportProvider}"/> for all report providers.
    /// </summary>
    public sealed class ReportProviderManager : Manager<ReportProvider>
    {
        static readonly ReportProviderManager _current = new ReportProviderManager();

        ReportProviderManager() { }

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static ReportProviderManager Current
        {
            get
            {
                return _current;
            }
        }

#if SSRS // the SSRS client stands only in 446's UWP build
        public ReportProviderManager AddSsrsReportHost(string key, SsrsHost host)
        {
            base.Add(key, new SsrsReportProvider(host));
            return this;
        }

        /// <summary>
        /// The default timeout is 600000 ms, which is ten minutes.
        /// </summary>
        public ReportProviderManager AddSsrsReportHost(string key, string serviceUrl, NetworkCredential credential = null, AuthenticationType authenticationType = AuthenticationType.Ntlm, int timeout = 600000)
        {
            var host = new SsrsHost(serviceUrl) { AuthenticationType = authenticationType, Credential = credential, Timeout = timeout };
            return AddSsrsReportHost(key, host);
        }

#endif
        public ReportProviderManager AddFlexReportStorage(string key, IStorageProvider storage)
        {
            var provider = new FlexReportProvider(storage);
            base.Add(key, provider);
            return this;
        }

        public ReportProviderManager AddFlexReportDiskStorage(string key, string rootPath)
        {
            DiskStorageProvider diskStorage = new DiskStorageProvider(rootPath);
            return AddFlexReportStorage(key, diskStorage);
        }

        internal C1.Web.Api.Report.Models.Report CreateReport(string fullPath, NameValueCollection args)
        {
            string providerName, reportPath;
            var provider = GetProvider(fullPath, out providerName, out reportPath);
            return provider == null ? null : provider.CreateReport(providerName, reportPath, args);
        }

        internal ReportProvider GetProvider(string fullPath, out string key, out string path)
        {
            // "key/rest" splits into key and rest; when key is unregistered but an empty-key
            // provider exists, the whole path goes to that provider.
            PathUtil.SeparatePathByFirst(fullPath, out key, out path);
            if (!base.Contains(key) && base.Contains(string.Empty))
            {
                key = string.Empty;
                path = fullPath;
            }

            if (base.Contains(key))
            {
                return base.Get(key);
            }

            // Without a registered report provider, a storage provider for the path is wrapped in
            // a new FlexReportProvider on each call.
            IStorageProvider provider = StorageProviderManager.Current.GetProvider(fullPath, out key, out path);

            if (provider != null)
            {
                return new FlexReportProvider(provider);
            }

            return null;
        }
    }
}
