/*
 * Holds an already-built workbook and writes it synchronously to the given stream, passing along
 * the file extension of the export source's type.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using C1.Util.Licensing;
using C1.Web.Api.Storage;

namespace C1.Web.Api.Excel
{
    internal class ExcelFileResult : ExporterResult
    {
        readonly C1.ZenraFen.C1XLBook _c1book;

        public ExcelFileResult(ExportSource source, C1.ZenraFen.C1XLBook c1book) : base(source)
        {
            _c1book = c1book;
        }

        internal override Task ExportCoreAsync(Stream outputStream)
        {
            Utils.SaveEx(_c1book, outputStream, this.ExportSource.Type.ToFileExtension());
            // The save above finishes before returning, so an already-completed task is handed
            // back.
            return Task.FromResult(0);
        }
    }
}
