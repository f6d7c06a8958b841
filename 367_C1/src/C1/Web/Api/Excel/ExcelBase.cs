/*
 * Base for Excel export results built from an ExportSource. XML or JSON types return the Workbook
 * as an object, and other types are returned as a file made by saving the C1XLBook through SaveEx
 * with the source type's extension. A non-empty file name from the source overrides the default
 * name.
 */
using System.IO;
using C1.ZenraFen;

namespace C1.Web.Api.Excel
{
    internal abstract class ExcelBase : Processor
    {
        private readonly ExportSource _source;

        protected abstract C1XLBook GetC1Book();

        protected abstract Workbook GetWorkbook();

        protected ExcelBase(ExportSource request)
        {
            _source = request;
        }

        protected override bool IsRequestObjectResult
        {
            get 
            { 
                return _source.Type == ExportFileType.Xml || _source.Type == ExportFileType.Json; 
            }
        }

        protected override string FileName
        {
            get 
            {
                if (!string.IsNullOrEmpty(_source.FileName))
                {
                    return _source.FileName;
                }
                return base.FileName;
            }
        }

        protected override Stream GetFileStream()
        {
            var c1book = GetC1Book();
            var mem = new MemoryStream();
            c1book.SaveEx(mem, FileExtension);
            return mem;
        }


        protected override string FileExtension
        {
            get
            {
                // Substring(1) drops the leading character, so an extension such as ".xlsx"
                // becomes "xlsx" before GetC1FileFormat sees it.
                return _source.Type.ToFileExtension().Substring(1);
            }
        }

        protected override object GetObject()
        {
            return GetWorkbook();
        }
    }
}
