/*
 * Carries one cache-controller call: the cached report Id, the command to run, and that command's
 * inputs (bookmark name, action string, search options). Only Export counts as an export command.
 * Setting export options also copies any ExportFileName entry into ExportFileName.
 */
using C1.Web.Api.Document.Models;
using System;
using System.Collections.Generic;

namespace C1.Web.Api.Report
{
    internal class ReportCacheRequest : BaseReportRequest
    {
        // id of report in the cache.
        public string Id { get; set; }

        // type of action on cached report.
        public ReportCacheCommand Command { get; set; }

        // bookmark to get page index
        public string Bookmark { get; set; }

        // action string to be executed.
        public string ActionString { get; set; }

        // The search options
        public SearchOptions SearchOptions { get; set; }

        internal override bool IsExportCommand
        {
            get
            {
                return Command == ReportCacheCommand.Export;
            }
        }

        public override IDictionary<string, string> ExportOptions
        {
            get
            {
                return base.ExportOptions;
            }
            set
            {
                base.ExportOptions = value;
                if (value == null)
                    return;
                // The key comparison ignores case, so a key "exportfilename" with value "a.pdf"
                // sets ExportFileName to "a.pdf". The loop stops at the first match, so later keys
                // that differ only in case are skipped.
                foreach (var pair in value)
                {
                    if (string.Equals(pair.Key, "ExportFileName", StringComparison.OrdinalIgnoreCase))
                    {
                        ExportFileName = pair.Value;
                        break;
                    }
                }
            }
        }
    }
}
