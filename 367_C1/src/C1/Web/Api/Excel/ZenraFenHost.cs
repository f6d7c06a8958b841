using System.IO;

namespace C1.Web.Api.Excel
{
    /// <summary>
    /// Host class to import/export excel file using Wijmo.Grid.Excel.
    /// </summary>
    public class ZenraFenHost : IExcelHost
    {
        Workbook IExcelHost.Read(Stream file, string fileType)
        {
            return Utils.NewC1XLBook(file, fileType).ToWorkbook();
        }

        void IExcelHost.Write(Workbook workbook, Stream file, string fileType)
        {
            // Saving uses the same extension rules as reading: xlsx, csv, otherwise the default
            // format.
            workbook.ToC1XLBook().SaveEx(file, fileType);
        }
    }
}
