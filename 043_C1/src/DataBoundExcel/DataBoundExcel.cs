using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using C1.ZenraFen;
using C1.DataBoundExcel.DataContext;
using C1.Web.Api;
using C1.Web.Api.Excel;
using C1.DataBoundExcel.Template;

namespace C1.DataBoundExcel
{
    /// <summary>
    /// Exports data bound Excel files.
    /// </summary>
    internal class DataBoundExcel : IExporter<DataBoundExcelSource>
    {
        /// <summary>
        /// Exports the specific source data bound Excel file.
        /// </summary>
        /// <param name="source">Source of the data bound Excel file.</param>
        /// <param name="outputStream">Output stream of the data bound Excel file.</param>
        /// <returns>Task</returns>
        Task IExporter.ExportAsync(object source, Stream outputStream)
        {
            return ExportAsync((DataBoundExcelSource)source, outputStream);
        }

        /// <summary>
        /// Exports the specific source data bound Excel file.
        /// </summary>
        /// <param name="source">Source of the data bound Excel file.</param>
        /// <param name="outputStream">Output stream of the data bound Excel file.</param>
        /// <returns>Task</returns>
        public Task ExportAsync(DataBoundExcelSource source, Stream outputStream)
        {
            ExportZenraFen(source).Save(outputStream);
            return Task.FromResult(0);
        }

        /// <summary>
        /// Exports the workbook object.
        /// </summary>
        /// <param name="source">The specific source.</param>
        /// <returns>The exported workbook object.</returns>
        public Workbook ExportWorkbook(DataBoundExcelSource source)
        {
            return ExportZenraFen(source).ToWorkbook();
        }

        /// <summary>
        /// Exports the zenrafen object.
        /// </summary>
        /// <param name="source">The specific source.</param>
        /// <returns>The exported zenrafen object.</returns>
        public C1XLBook ExportZenraFen(DataBoundExcelSource source)
        {
            // A null Data is treated as an empty list, so the rest of the export never sees null.
            // The list is copied once so it is enumerated only one time.
            var data = source.Data == null ? Enumerable.Empty<object>().ToList().AsReadOnly()
                 : source.Data.Cast<object>().ToList().AsReadOnly();

            // Columns are read from the first item only. With no items the column list is empty,
            // and later items of another shape use the first item's getters.
            var columnInfos = DataHelper.GetColumnInfos(data.FirstOrDefault());

            // The raw workbook must exist before TemplateInfo reads its first sheet, because the
            // same book is then filled in place.
            var workbook = CreateRawWorkbook(columnInfos, source.Template);

            var templateInfo = new TemplateInfo(workbook);
            templateInfo.Apply(data, workbook, columnInfos);
            return workbook;
        }

        /// <summary>
        /// With no template a two-row sheet is built: titles on row 0 and field expressions on row
        /// 1. Otherwise the template file is loaded in its own format.
        /// </summary>
        private static C1XLBook CreateRawWorkbook(IEnumerable<DataColumnInfo> columnInfos, FileStorage template)
        {
            if (template == null)
            {
                return TemplateHelper.GenerateTemplate(columnInfos);
            }
            else
            {
                var workbook = Utils.NewC1XLBook();
                workbook.Load(template.Read(), Utils.GetC1FileFormat(template.Extension));

                return workbook;
            }
        }
    }
}
