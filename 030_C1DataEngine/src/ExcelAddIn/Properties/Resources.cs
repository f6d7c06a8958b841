// The add-in's string resources (its Resources.resx and generated class stand in no part): written from the names
// DataModel reads, in their plainest working form.
namespace C1.DataEngine.ExcelAddIn.Properties
{
    internal static class Resources
    {
        internal static string sNoWorkbook
        {
            get { return "workbook"; }
        }

        internal static string sNoDataTables
        {
            get { return "The workbook's data model holds no tables."; }
        }

        internal static string sGettingTables
        {
            get { return "Reading the data model's tables..."; }
        }

        internal static string sExporting
        {
            get { return "Exporting the tables to the data engine..."; }
        }
    }
}
