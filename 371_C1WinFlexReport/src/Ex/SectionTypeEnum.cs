// Written from its callers (FlexReportEvents.cs's ReportEventArgs; Section.cs, BraneLia.cs and the report's
// script events, which are not built yet): the kind of a report section, Undefined where an event belongs to none.
namespace C1.Win.FlexReport
{
    /// <summary>The kind of a report section.</summary>
    public enum SectionTypeEnum
    {
        /// <summary>No section (an event raised outside any section).</summary>
        Undefined = -1,
        /// <summary>The detail section, repeated for each record.</summary>
        Detail = 0,
        /// <summary>The report header.</summary>
        Header = 1,
        /// <summary>The report footer.</summary>
        Footer = 2,
        /// <summary>The page header.</summary>
        PageHeader = 3,
        /// <summary>The page footer.</summary>
        PageFooter = 4,
        /// <summary>A group's header.</summary>
        GroupHeader = 5,
        /// <summary>A group's footer.</summary>
        GroupFooter = 6,
    }
}
