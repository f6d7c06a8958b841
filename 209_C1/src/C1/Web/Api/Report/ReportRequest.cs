/*
 * Holds a report request parsed from a URL whose trailing part names the command, along with the
 * report path and language. Only the Export command counts as an export.
 */
using C1.Web.Api.Document;
using C1.Web.Api.Report.Localization;
using System;
using System.Globalization;

namespace C1.Web.Api.Report
{
    /// <summary>
    /// Represents a report request.
    /// </summary>
    public class ReportRequest : BaseReportRequest
    {
        // Report path.
        internal string Path { get; set; }

        // Command to request report resource.
        internal ReportCommand Command { get; set; }

        internal CultureInfo Language { get; set; }

        internal void SetPathAndCommand(string pathAndCmd)
        {
            string path, cmd;
            PathUtil.SeparatePathByLast(pathAndCmd, out path, out cmd);
            Path = path;
            ReportCommand command;
            // Parsing ignores case, so "export" and "Export" both match. Numeric text also parses,
            // so "1" gives Export. Any other text throws NotSupportedException with the text in
            // its message.
            if (Enum.TryParse(cmd, true, out command))
            {
                Command = command;
            }
            else
            {
                throw new NotSupportedException(string.Format(Resources.CommandNotSupported, cmd));
            }
        }

        internal override bool IsExportCommand
        {
            get
            {
                return Command == ReportCommand.Export;
            }
        }
    }
}
