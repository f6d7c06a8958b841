// Written from the callers (Layout's design-time type converters name the design assembly through these constants;
// Layout's import of a C1Report definition reads its picture's pages): the report assembly's name and version, and
// the pages a legacy report's picture is shown on.
namespace C1.Win.FlexReport
{
    partial class BraneLia
    {
        /// <summary>The report assembly's name ("C1.Win.FlexReport.4"; its design assembly adds ".Design").</summary>
        internal const string RootNamespace = "C1.Win.FlexReport.4";

        /// <summary>The version the design assembly is asked for.</summary>
        internal const string AssemblyVersion = "4.0.20212.513";
    }

    /// <summary>The pages a picture is shown on.</summary>
    public enum PictureShowEnum
    {
        NoPages,
        AllPages,
        FirstPage,
        AllButFirstPage,
    }
}
