/*
 * Loads an xlsx package into the reader's book asynchronously. The StorageFile and Stream
 * overloads open a C1ZipFile and pass it to the zip-based LoadAsync. That method reads package
 * relations, the workbook XML and an optional VBA project, then, if asked, each sheet in turn.
 * Per-sheet loading reads the sheet's relationships, its XML, its comment parts and the drawing
 * parts named by LoadSheet. The methods share _zipFile, _relations, _relationships and _book. The
 * public LoadSheetAsync overloads reload relations themselves but index into _book.Sheets, so the
 * workbook must already have been loaded.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI;
using Windows.Storage;
using C1.C1Zip;
using C1.Xaml.Excel;

namespace C1.Xaml.Excel
{
    internal partial class OpenXmlReader
    {
        public async Task LoadAsync(StorageFile file, bool fillSheets = true)
        {
            // The file stream is disposed only after the awaited load finishes, so the zip is read
            // while the stream is still open.
            using(var stream = (await file.OpenAsync(FileAccessMode.Read)).AsStream())
            {
                await LoadAsync(stream, fillSheets);
            }
        }
        public async Task LoadAsync(Stream stream, bool fillSheets = true)
        {
            // Unlike the sheet-only Stream overload, this zip is not disposed here, because
            // LoadInternalAsync keeps it in _zipFile.
            var zipFile = new C1ZipFile(stream);
            await LoadAsync(zipFile, fillSheets);
        }
        /// <param name="zipFile">Zip Archive that contains Excel (Xlsx :open XML) files.</param>
        /// <param name="fillSheets">Whether it loads all sheets of worksheets.</param>
        public async Task LoadAsync(C1ZipFile zipFile, bool fillSheets = true)
        {
            var originalCompatibilityMode = _book.CompatibilityMode;
            // The book runs in Excel2007 compatibility while loading, and the finally block
            // restores the caller's mode even if loading throws.
            _book.CompatibilityMode = CompatibilityMode.Excel2007;
            try
            {
                _book.StartLoad();
                await LoadInternalAsync(zipFile, fillSheets);
                // FinishLoad is skipped when sheets were not filled, which matches
                // LoadInternalAsync skipping the sheet loop in that case.
                if(fillSheets)
                {
                    _book.FinishLoad();
                }
            }
            finally
            {
                _book.CompatibilityMode = originalCompatibilityMode;
            }
        }

        /// <param name="zipFile">Zip Archive that contains Excel (Xlsx :open XML) files.</param>
        /// <param name="fillSheets">Whether it loads all sheets of worksheets.</param>
        async Task LoadInternalAsync(C1ZipFile zipFile, bool fillSheets = true)
        {
            // Stored so that other members of the reader can reach the same archive after this
            // call.
            _zipFile = zipFile;
            LoadRelations(zipFile);
            C1ZipEntry entry = zipFile.Entries["xl/workbook.xml"];
            // A package without xl/workbook.xml fails the assert here, before any book data is
            // read.
            XlsxAssert(entry != null);
            using(Stream stream = entry.OpenReader())
            using(XmlReader reader = XmlReader.Create(stream))
            {
                LoadBook(reader);
            }
            if(!string.IsNullOrEmpty(_book.vbaCodeName))
            {
                var vbaProj = "/xl/vbaProject.bin";
                // Relation keys carry a leading slash while zip entry names do not, so
                // Substring(1) turns "/xl/vbaProject.bin" into "xl/vbaProject.bin".
                if(_relations.ContainsKey(vbaProj))
                {
                    entry = zipFile.Entries[vbaProj.Substring(1)];
                    XlsxAssert(entry != null);
                    using(var stream = entry.OpenReader())
                    {
                        var data = new byte[entry.SizeUncompressed];
                        // Read calls are repeated until the whole buffer sized from the
                        // uncompressed length is filled.
                        int total = 0;
                        while(total < data.Length)
                        {
                            int read = stream.Read(data, total, data.Length - total);
                            // A zero or negative read ends the loop early, and any unfilled tail
                            // of the buffer stays zero.
                            if(read <= 0)
                            {
                                break;
                            }
                            total += read;
                        }
                        stream.Flush();
                        _book.vbaCodeData = data;
                    }
                }
                else
                {
                    // If the workbook names a VBA code module but no relation lists the project
                    // part, the code name and GUID are cleared.
                    _book.vbaCodeName = string.Empty;
                    _book.vbaCodeGuid = Guid.Empty;
                }
            }
            if(fillSheets)
            {
                // Sheets.Count is re-read on each pass because LoadSheetAsync can remove sheets.
                // If it truncates at index i, the count drops to i and the loop stops.
                for(Int32 sheetIndex = 0; sheetIndex < _book.Sheets.Count; sheetIndex++)
                {
                    await LoadSheetAsync(zipFile, sheetIndex);
                }
            }
        }

        /// <param name="file">File which contains Zip Archive that contains Excel (Xlsx :open XML) files.</param>
        /// <param name="sheetIndex">Worksheet index</param>
        public async Task LoadSheetAsync(StorageFile file, Int32 sheetIndex)
        {
            using(var randomAccessStream = await file.OpenAsync(FileAccessMode.Read))
            using(var stream = randomAccessStream.AsStream())
            {
                await LoadSheetAsync(stream, sheetIndex);
            }
        }
        /// <param name="stream">Stream which contains Zip Archive that contains Excel (Xlsx :open XML) files.</param>
        /// <param name="sheetIndex">Worksheet index</param>
        public async Task LoadSheetAsync(Stream stream, Int32 sheetIndex)
        {
            using(var zipFile = new C1ZipFile(stream))
            {
                LoadRelations(zipFile);
                await LoadSheetAsync(zipFile, sheetIndex);
            }
        }
        async Task LoadSheetAsync(C1ZipFile zipFile, Int32 sheetIndex)
        {
            //Loads Worksheet
            XLSheet sheet = _book.Sheets[sheetIndex];
            // Falls back to a one-based part name, so index 0 with an empty Code gives "sheet1".
            string sheetName = !string.IsNullOrEmpty(sheet.Code) ? sheet.Code : "sheet" + (sheetIndex + 1);
            //Loads relationship
            C1ZipEntry entry = zipFile.Entries["xl/worksheets/_rels/" + sheetName + ".xml.rels"];
            // A sheet relationships part is optional; without it, no relationships are stored
            // under this sheet name.
            if(entry != null)
            {
                using(var stream = entry.OpenReader())
                using(var reader = XmlReader.Create(stream))
                {
                    LoadRelationships(reader, sheetName);
                }
            }
            entry = zipFile.Entries["xl/worksheets/" + sheetName + ".xml"];
            if(entry == null)
            {
                // A missing sheet part removes this sheet and every later one, so the book keeps
                // only the sheets before it.
                while(sheetIndex < _book.Sheets.Count)
                {
                    _book.Sheets.RemoveAt(sheetIndex);
                }
                return;
            }

            List<string> comments;
            using(var stream = entry.OpenReader())
            using(var reader = XmlReader.Create(stream))
            {
                // LoadSheet returns part names that are later resolved under xl/drawings/ and
                // loaded as drawings.
                comments = LoadSheet(reader, sheet);
            }
            if(_relationships.ContainsKey(sheetName))
            {
                // load comments
                foreach(var s in _relationships[sheetName])
                {
                    // A target such as "../comments1.xml" becomes "xl/comments1.xml", because
                    // Substring(2) keeps "/comments1.xml". Targets whose entry is absent are
                    // skipped.
                    if(s.Value.StartsWith("../comments"))
                    {
                        entry = zipFile.Entries["xl" + s.Value.Substring(2)];
                        if(entry != null)
                        {
                            using(var stream = entry.OpenReader())
                            using(var reader = XmlReader.Create(stream))
                            {
                                LoadComments(reader, sheet);
                            }
                        }
                    }
                }
            }
            foreach(string drawingName in comments)
            {
                entry = zipFile.Entries["xl/drawings/_rels/" + drawingName + ".rels"];
                if(entry != null)
                {
                    using(var stream = entry.OpenReader())
                    using(var reader = XmlReader.Create(stream))
                    {
                        // Drawing relationships are keyed by the name without its extension, so
                        // "vmlDrawing1.vml" is stored as "vmlDrawing1", the same key given to the
                        // canvas loaders below.
                        LoadRelationships(reader, System.IO.Path.GetFileNameWithoutExtension(drawingName));
                    }
                }
                entry = zipFile.Entries["xl/drawings/" + drawingName];
                // Unlike the relationships part, the drawing part itself must exist.
                OpenXmlReader.XlsxAssert(entry != null);
                using(var stream = entry.OpenReader())
                using(var reader = XmlReader.Create(stream))
                {
                    // The extension is lower-cased, so ".VML" also takes the VML path; every other
                    // extension goes to the other canvas loader.
                    String ext = System.IO.Path.GetExtension(drawingName).ToLower();
                    if(ext.Equals(".vml"))
                    {
                        await LoadCanvasVmlAsync(reader, sheet, System.IO.Path.GetFileNameWithoutExtension(drawingName));
                    }
                    else
                    {
                        await LoadCanvasAcync(reader, sheet, System.IO.Path.GetFileNameWithoutExtension(drawingName));
                    }
                }
            }
        }
    }
}
