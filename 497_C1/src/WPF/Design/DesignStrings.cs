using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace C1.WPF.Design
{
    /// <summary>
    /// String class for design metadata.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        /// <summary>
        /// About VelteNor Report for WPF...
        /// </summary>
        public static string About
        {
            get
            {
                // The current method is passed as the lookup key, so renaming a property changes
                // which localized entry it finds; the literal is the fallback text.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About VelteNor Report for WPF...");
            }
        }

        /// <summary>
        /// Edit report...
        /// </summary>
        public static string EditReport
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit report...");
            }
        }

        /// <summary>
        /// FileName:
        /// </summary>
        public static string FileName
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "FileName:");
            }
        }

        /// <summary>
        /// ReportName:
        /// </summary>
        public static string ReportName
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ReportName:");
            }
        }

        /// <summary>
        /// Cannot load report, file "{0}" not found
        /// </summary>
        public static string CanNotLoadReportFileNotFound
        {
            get
            {
                // The {0} placeholder receives the file name, so callers must format this with
                // exactly one argument.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot load report, file \"{0}\" not found");
            }
        }

        /// <summary>
        /// Cannot load report, error: {0}
        /// </summary>
        public static string CanNotLoadReportError
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot load report, error: {0}");
            }
        }

        /// <summary>
        /// Report {0} not found in file {1}.
        /// </summary>
        public static string ReportNotFound
        {
            get
            {
                // {0} is the report name and {1} the file name; swapping argument order swaps them
                // in the message.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Report {0} not found in file {1}.");
            }
        }

        /// <summary>
        /// Please specify a report name to load.
        /// </summary>
        public static string SpecifyReportName
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Please specify a report name to load.");
            }
        }

        /// <summary>
        /// XML Files (*.xml)|*.xml|C1DX Files (*.c1dx)|*.c1dx|C1D Files (*.c1d)|*.c1d|RDL Files (*.rdl)|*.rdl|All files (*.*)|*.*
        /// </summary>
        public static string OpenFileFilter
        {
            get
            {
                // Filter pairs are display text and pattern separated by '|', so the count of '|'
                // must stay odd; here five pairs give nine separators.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "XML Files (*.xml)|*.xml|C1DX Files (*.c1dx)|*.c1dx|C1D Files (*.c1d)|*.c1d|RDL Files (*.rdl)|*.rdl|All files (*.*)|*.*");
            }
        }

        /// <summary>
        /// XML Files (*.xml)|*.xml|All files (*.*)|*.*
        /// </summary>
        public static string OpenXmlFileFilter
        {
            get
            {
                // Used when creating a new report file, which is saved as XML, so only XML is
                // offered.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "XML Files (*.xml)|*.xml|All files (*.*)|*.*");
            }
        }

        /// <summary>
        /// New Report
        /// </summary>
        public static string NewReport
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "New Report");
            }
        }

        /// <summary>
        /// (This will not show if a fully licensed version of VelteNor Reports is used)
        /// </summary>
        public static string UnlicensedWarning
        {
            get
            {
                // Translations must keep the meaning that this text is hidden under a full
                // license.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(This will not show if a fully licensed version of VelteNor Reports is used)");
            }
        }
    }
}
