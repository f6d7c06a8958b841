// Written for the UWP workbook's sheet (466_C1XamlExcel/src/XLSheet.cs: the print titles), which names the built-in
// name codes through BuiltInName; it stands in no part. The code is the one XLNamedRange.GetBuiltInName reads.
namespace C1.Xaml.Excel
{
    internal static class BuiltInName
    {
        /// <summary>The rows and columns repeated on each printed page.</summary>
        public const byte Print_Titles = 7;
    }
}
