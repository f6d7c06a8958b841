/*
 * Document cache for C1XLBook workbooks. It loads from and saves to FileStorage, choosing the
 * format from the extension of DocumentPath.
 */
using C1.ZenraFen;
using C1.Web.Api.Excel;
using System.IO;

namespace C1.Web.Api
{
    class ZenraFenDocumentCache : DocumentCacheBase
    {
        public ZenraFenDocumentCache(string path) : base(path)
        {
        }

        protected override object CreateDocument()
        {
            // Runs from the base constructor. The stream is disposed when this returns, so the
            // book must be fully read by then.
            using (Stream stream = FileStorage.Read())
            {
                return Utils.NewC1XLBook(stream, Path.GetExtension(DocumentPath));
            }
        }

        protected override void SaveDocument(Stream stream)
        {
            // Saving holds the book's own lock, so it cannot overlap other code that locks the
            // same instance.
            lock (Instance)
            {
                Utils.SaveEx(Instance as C1XLBook, stream, Path.GetExtension(DocumentPath));
            }
        }
    }
}
