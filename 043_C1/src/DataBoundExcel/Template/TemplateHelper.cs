/*
 * Builds a default one-sheet template when none is given. Row 0 holds the column names and row 1
 * holds field references, so row 1 becomes the detail section. For columns Id and Name it writes
 * "Id" and "Name", then "=[Id]" and "=[Name]".
 */
using System.Collections.Generic;
using System.Linq;
using C1.ZenraFen;
using C1.DataBoundExcel.DataContext;
using C1.Web.Api.Excel;

namespace C1.DataBoundExcel.Template
{
    internal static class TemplateHelper
    {
        public static C1XLBook GenerateTemplate(IEnumerable<DataColumnInfo> columnInfos)
        {
            var workbook = Utils.NewC1XLBook();
            // Null or no columns give a new workbook with nothing written to it.
            if (columnInfos == null || !columnInfos.Any())
            {
                return workbook;
            }

            var sheet = workbook.Sheets[0];
            var columnIndex = 0;
            foreach (var columnInfo in columnInfos)
            {
                sheet[0, columnIndex].Value = columnInfo.FieldName;
                sheet[1, columnIndex].Value = GenerateFieldExpression(columnInfo.FieldName);

                columnIndex++;
            }

            return workbook;
        }

        private static string GenerateFieldExpression(string name)
        {
            return string.Format("=[{0}]", name);
        }
    }
}
