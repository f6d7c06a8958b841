// Written from its callers (XLCell, XLColumn, XLFont, XLCellFormat, XLNumberFormat make their elements in the sheet's
// XML namespace): the workbook class of the grid's Excel engine stands in no part. Only the member these callers use is
// here; the engine that loads and saves whole workbooks (ExcelEngine: the template package, Sheet, StyleSheet, Save)
// stays out with the Silverlight grid it fills.
using System.Xml.Linq;

namespace C1.Silverlight.FlexGridExcel
{
    /// <summary>
    /// An xlsx workbook of the grid's Excel engine.
    /// </summary>
    public class XLWorkbook
    {
        /// <summary>
        /// The SpreadsheetML namespace of the worksheet and styles parts, in which cells, columns, fonts, number formats
        /// and cell formats are written.
        /// </summary>
        public static readonly XNamespace SheetNS = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
    }
}
