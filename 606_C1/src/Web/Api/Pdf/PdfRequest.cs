using C1.Web.Api.Document;
using System;
using C1.Web.Api.Pdf.Localization;
using SmartAssembly.Attributes;

namespace C1.Web.Api.Pdf
{
    /// <summary>
    /// Implements the http GET request received by Web API.
    /// </summary>
    /// <example>
    /// <para>Pdf export service: http://localhost:12345/api/pdf/FlexChart/export?format=pdf</para>
    /// <para>Pdf supported formats service: http://localhost:12345/api/pdf/ninja/supportedformats</para>
    /// <para>Pdf status service: http://localhost:12345/api/pdf/ninja/status</para>
    /// </example>
    public class PdfRequest : DocumentRequest
    {
        private String _path;

        /// <summary>
        /// The url escaped string containing relative path information, for example /Templates/person.xml.
        /// If not specified empty string will be used.
        /// </summary>
        internal string Path
        {
            // Reads never return null; an unset or null path reads as an empty string.
            get { return _path ?? String.Empty; }
            set { _path = value; }
        }

        /// <summary>
        /// The command.
        /// </summary>
        internal PdfCommand Command { get; set; }

        internal override bool IsExportCommand => Command == PdfCommand.Export;

        internal void SetPathAndCommand(string pathAndCmd)
        {
            //The string contains both path and command: path/command
            //When command is omitted in url we should use 'export' command by default
            //and whole string assumes as command subject: path.
            string path;
            string cmd;
            PathUtil.SeparatePathByLast(pathAndCmd, out path, out cmd);
            Path = path;
            PdfCommand command;
            // The parse ignores case, so "status" and "STATUS" both match. Enum.TryParse also
            // accepts numeric text, so "1" gives SupportedFormats.
            if (Enum.TryParse(cmd, true, out command))
            {
                Command = command;
            }
            else // unknown command
            {
                // An unrecognised command fails the whole request instead of falling back to
                // another command.
                throw new NotSupportedException(string.Format(Resources.CommandNotSupported, cmd));
            }
        }
    }

    /// <summary>
    /// The command to specify process result.
    /// </summary>
    [DoNotObfuscateType]
    internal enum PdfCommand
    {
        /// <summary>
        /// The member order fixes the numeric values that numeric command text maps to, so
        /// reordering changes how such text is parsed.
        /// </summary>
        Export,
        SupportedFormats,
        Status,
    }
}
