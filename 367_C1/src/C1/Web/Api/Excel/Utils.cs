/*
 * Helpers around C1XLBook. They build a book from a path or stream with the format chosen by
 * extension, save a book to a stream, and append an evaluation message row to every sheet of a
 * C1XLBook or Workbook. CSV uses only the first sheet: it loads directly from the stream but saves
 * through a temporary file.
 */
using System;
using C1.ZenraFen;
using System.Linq;
using C1.Web.Api.Localization;
using System.IO;

namespace C1.Web.Api.Excel
{
    internal static class Utils
    {
        public static void WriteZenraFenEvalInfo(C1XLBook workbook)
        {
            var message = Resources.EvaluationMessage;
            foreach (var sheet in workbook.Sheets.Cast<XLSheet>())
            {
                var count = sheet.Rows.Cast<XLRow>().Count();
                // The row count serves as the row index, so the message lands just after the
                // existing rows; with 10 rows it goes to index 10.
                var cell = sheet[count, 0];
                cell.Value = message;
                cell.Style = new XLStyle(workbook) { AlignHorz = XLAlignHorzEnum.Left };
            }
        }

        public static void WriteEvalInfo(Workbook workbook)
        {
            var message = Resources.EvaluationMessage;
            foreach (Worksheet sheet in workbook.Sheets)
            {
                var row = new Row();
                var cell = new Cell { Value = message, Style = new Style { HAlign = HAlignType.Left } };
                row.Cells.Add(cell);
                sheet.Rows.Add(row);
            }
        }

        public static C1XLBook NewC1XLBook(string filePath)
        {
            // The stream is disposed once loading returns, and the extension, dot included,
            // chooses the format.
            using (var fs = File.OpenRead(filePath))
            {
                var fileType = Path.GetExtension(filePath);
                return NewC1XLBook(fs, fileType);
            }
        }

        /// <summary>
        /// Without a stream this returns an empty book, and fileType is read only when a stream is
        /// given.
        /// </summary>
        public static C1XLBook NewC1XLBook(Stream file = null, string fileType = null)
        {
            var workbook = new C1XLBook("YOUR_ZENRAFEN_LICENSE_KEY");
            if (file != null)
            {
                var format = GetC1FileFormat(fileType);
                if (format == FileFormat.Csv)
                {
                    workbook.Sheets[0].LoadCsv(file);
                }
                else
                {
                    workbook.Load(file, format);
                }                
            }
            return workbook;
        }

        public static FileFormat GetC1FileFormat(string extension)
        {
            // Surrounding dots are trimmed so ".csv" and "csv" match alike, and anything other
            // than xlsx or csv maps to FileFormat.Default.
            extension = extension.Trim('.');
            if (string.Compare(extension, "xlsx", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return FileFormat.OpenXml;
            }
            if (string.Compare(extension, "csv", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return FileFormat.Csv;
            }
            return FileFormat.Default;
        }

        public static void SaveEx(this C1XLBook c1Book, Stream outputStream, string extension)
        {
            var format = GetC1FileFormat(extension);
            if (format != FileFormat.Csv)
            {
                c1Book.Save(outputStream, format);
                return;
            }
            // CSV goes to a uniquely named temp file and is then copied into the output stream; a
            // failure to delete the file is ignored.
            var filePath = GetTempFilePath();
            c1Book.Sheets[0].SaveCsv(filePath);
            var data = System.IO.File.ReadAllBytes(filePath);
            outputStream.Write(data, 0, data.Length);
            try
            {
                System.IO.File.Delete(filePath);
            }
            catch { }
        }

        private static string GetTempFilePath()
        {
            string fileName = Path.Combine(Path.GetTempPath(), "c1_" + Path.GetRandomFileName() + ".csv");
            return fileName;
        }
    }
}
