/*
 * Loads a PDF from any stream through the Windows.Data.Pdf API and exposes its pages as PdfPage
 * wrappers. ParseBySystemAPI copies the input into an in-memory random-access stream, because
 * PdfDocument loads from that kind of stream. It picks the password overload when a password was
 * given, then prepares every page at once. Dispose empties the shared page list and releases the
 * held stream, so it is the point after which Pages holds nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using Windows.Data.Pdf;

namespace C1.Xaml.PdfViewer
{
    class PdfParser : IDisposable
    {
        internal const string PARENT = "/Parent";
        internal const string SUBTYPE = "/Subtype";
        internal const string MK = "/MK";
        internal const string BC = "/BC";
        internal const string BG = "/BG";
        internal const string WIDGET = "/Widget";
        internal const string HIGHLIGHT = "/Highlight";
        internal const string CARET = "/Caret";
        internal const string TEXT = "/Text";
        internal const string FILEATTACHMENT = "/FileAttachment";
        internal const string FF = "/Ff";
        internal const string SIGNATURE = "/Sig";
        internal const string FontDescriptor = "/FontDescriptor";
        internal const string DescendantFonts = "/DescendantFonts";
        internal const string CIDSystemInfo = "/CIDSystemInfo";
        internal const string Registry = "/Registry";
        internal const string Ordering = "/Ordering";
        internal const string Identity_H = "/Identity-H";
        internal const string Identity_V = "/Identity-V";
        internal const string _90ms_RKSJ_UCS2 = "90ms-RKSJ";
        internal const string UniJIS_UCS2_HW_H = "UniJIS-UCS2-HW-H";

        /// <summary>
        /// ParseBySystemAPI fills this list in document page order. Pages returns this same list,
        /// not a copy, so callers see later additions and the clearing done by Dispose.
        /// </summary>
        internal List<PdfPage> _pages;
        internal int _pageCount;
        internal Renderer render;
        MemoryStream _stream;
        string _password;

        public PdfParser()
            : this(null)
        {

        }

        public PdfParser(string password)
        {
            _pages = new List<PdfPage>();
            _pageCount = 0;
            // A null password later selects the load overload that takes no password.
            this.Password = password;
        }

        /// <summary>
        /// Clears the list but keeps the instance, so Pages stays non-null after disposal. Because
        /// _stream is nulled, a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
            if (_pages != null)
            {
                _pages.Clear();
            }
            _pageCount = 0;
        }

        /// <summary>
        /// The caller's stream is disposed here, so it can't be reused afterwards. Pages are
        /// appended to _pages, not swapped in, so a second call adds a second copy of the
        /// document's pages.
        /// </summary>
        internal async Task ParseBySystemAPI(Stream stream)
        {
            PdfDocument doc;
            var randomAccessStream = new Windows.Storage.Streams.InMemoryRandomAccessStream();
            var outputStream = randomAccessStream.AsStreamForWrite();
            await stream.CopyToAsync(outputStream);
            // Pushes any buffered bytes into the random-access stream before PdfDocument reads it.
            // Without this, the document could load from truncated data.
            outputStream.Flush();
            stream.Dispose();

            // Only null takes the no-password path. An empty string still goes to the password
            // overload.
            if (this.Password != null)
                doc = await PdfDocument.LoadFromStreamAsync(randomAccessStream, this.Password);
            else
                doc = await PdfDocument.LoadFromStreamAsync(randomAccessStream);

            var tasks = new List<Task>();
            for (int i = 0; i < doc.PageCount; i++)
            {
                var p = doc.GetPage((uint)i);
                // Every page's preparation starts before any is awaited, so they run concurrently.
                // Each PdfPage is added right away, so list index matches page index whatever
                // order the preparations finish in.
                tasks.Add(p.PreparePageAsync().AsTask());
                _pages.Add(new PdfPage(p));
            }
            await Task.WhenAll(tasks);
            doc = null;
        }

        public List<PdfPage> Pages
        {
            get
            {
                return _pages;
            }
        }

        internal MemoryStream DocumentStream
        {
            get
            {
                return _stream;
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                _password = value;
            }
        }
    }
}
