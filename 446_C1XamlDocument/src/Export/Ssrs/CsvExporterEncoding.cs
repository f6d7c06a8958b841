/*
 * Lists the text encodings a CSV export can use. UTF8 has the value 0 and is the default.
 */
using C1.Xaml;
using C1.Xaml.Document;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document.Export.Ssrs
{
    public enum CsvExporterEncoding
    {
        UTF8,
        UTF7,
        ASCII,
        Unicode,
    }
}
