using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using C1.Zip;
#if WINDOWS_UWP
using Color = Windows.UI.Color;
using Image = C1.Xaml.Imaging.C1Bitmap;
using Point = Windows.Foundation.Point;
using Rectangle = Windows.Foundation.Rect;
#else
using System.Drawing;
#endif
using System.Collections.ObjectModel;
#if !WINDOWS_UWP
using System.Drawing.Imaging;
#endif
using System.Globalization;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    internal class OpenXmlWriter
    {
        /// <summary>
        /// The integer result is 635, the number of EMUs in one twip (12700 EMUs per point, 20
        /// twips per point). Twip measures are multiplied by it for DrawingML; for example, 1440
        /// twips is 914400 EMUs.
        /// </summary>
        internal const int Coefficient = 12700 * 20 / 400;

        #region nested types

        /// <summary>
        /// One relationship target, plus the rectangle of cells it covers on a sheet. Rows and
        /// Columns start at 1, and SaveSheet widens them while scanning cells.
        /// </summary>
        internal class HLinkPosition
        {
            internal readonly string HLink;
            internal readonly int Row;
            internal readonly int Column;
            private int _rows;
            private int _cols;
            
            internal HLinkPosition(string hlink)
                : this(hlink, 0, 0)
            { }
            
            internal HLinkPosition(string hlink, int row, int col)
            {
                HLink = hlink;
                Row = row;
                Column = col;
                Rows = 1;
                Columns = 1;
            }

            internal int Rows
            {
                get { return _rows; }
                set { _rows = value; }
            }

            internal int Columns
            {
                get { return _cols; }
                set { _cols = value; }
            }
        }

        /// <summary>
        /// A collection that stops accepting items once it holds 65530. Further hyperlinks, and any
        /// drawing or comments relationship added after that point, are silently not stored.
        /// </summary>
        internal class HLinkPositionCollection : Collection<HLinkPosition>
        {
            /// <summary>
            /// Inserts item for Microsoft Excel 65530 restricted.
            /// When count item into collection equals 65530 item will not add.
            /// </summary>
            /// <param name="index"></param>
            /// <param name="item"></param>
            protected override void InsertItem(int index, HLinkPosition item)
            {
                if (Count >= 65530)
                {
                    return;
                }
                base.InsertItem(index, item);
            }
        }

        /// <summary>
        /// A run described by a position and an inclusive minimum and maximum. It is used for
        /// column groups and, through Prepare, for rows and their column spans.
        /// </summary>
        internal class Extreme
        {
            private int _min;
            private int _max;
            private int _pos;

            internal int Minimum
            {
                get { return _min; }
                set { _min = value; }
            }

            internal int Maximum
            {
                get { return _max; }
                set { _max = value; }
            }

            internal int Position
            {
                get { return _pos; }
                private set { _pos = value; }
            }

            internal Extreme(int pos, int min, int max)
            {
                Position = pos;
                Minimum = min;
                Maximum = max;
            }
        }

        /// <summary>
        /// Holds the per-sheet layout that SaveSheet reads: the used bounds for the dimension
        /// element, the page breaks, and one Extreme per row to write. Prepares must hold one entry
        /// per sheet, in sheet order, before SaveSheet runs. The constructor of the writer only
        /// reserves capacity.
        /// </summary>
        internal class Prepare
        {
            private int _minRow;
            private int _maxRow;
            private int _minCol;
            private int _maxCol;

            private List<int> _rowBreaks;
            private List<int> _colBreaks;
            /// <summary>
            /// For sheet rows, each Extreme uses Position for the row index and Minimum and Maximum
            /// for its first and last column.
            /// </summary>
            private List<Extreme> _extrimes;

            internal int MinRow
            {
                get { return _minRow; }
                set { _minRow = value; }
            }

            internal int MaxRow
            {
                get { return _maxRow; }
                set { _maxRow = value; }
            }

            internal int MinCol
            {
                get { return _minCol; }
                set { _minCol = value; }
            }

            internal int MaxCol
            {
                get { return _maxCol; }
                set { _maxCol = value; }
            }

            internal List<int> RowBreaks
            {
                get { return _rowBreaks; }
                private set { _rowBreaks = value; }
            }

            internal List<int> ColBreaks
            {
                get { return _colBreaks; }
                private set { _colBreaks = value; }
            }

            internal List<Extreme> Extrimes
            {
                get { return _extrimes; }
                private set { _extrimes = value; }
            }

            /// <summary>
            /// The minimums start at the row and column counts and the maximums at zero, so the
            /// first used cell narrows both.
            /// </summary>
            internal Prepare(XLSheet sheet)
            {
                MaxRow = 0;
                MaxCol = 0;
                MinRow = sheet.Rows.Count;
                MinCol = sheet.Columns.Count;
                RowBreaks = new List<int>();
                ColBreaks = new List<int>();
                Extrimes = new List<Extreme>();
            }

            /// <summary>
            /// When no cell was recorded, the minimums are still above the maximums. Clamping them
            /// gives a one-cell range, so an empty sheet gets dimension A1:A1.
            /// </summary>
            internal void Done()
            {
                if (MinRow > MaxRow)
                {
                    MinRow = MaxRow;
                }
                if (MinCol > MaxCol)
                {
                    MinCol = MaxCol;
                }
            }
        }

        /// <summary>
        /// Supplies the streams for the larger parts. With UseTempStorage, each stream is a new
        /// temporary file that is remembered and deleted on Dispose. Without it, each stream is a
        /// MemoryStream.
        /// </summary>
        internal class Storage : IDisposable
        {
            private C1XLBook _book;
            private List<string> _filesTemp;
            internal Storage(C1XLBook book)
            {
                _book = book;
                if (_book.UseTempStorage)
                {
                    _filesTemp = new List<string>();
                }
            }

            void IDisposable.Dispose()
            {
                if (_filesTemp != null)
                {
                    foreach (string file in _filesTemp)
                    {
                        // The temporary files are removed only when the Storage is disposed, after
                        // all zip entries that read from them have been added.
                        File.Delete(file);
                    }
                    _filesTemp.Clear();
                    _filesTemp = null;
                }
            }

            public Stream CreateStream()
            {
                if (_book.UseTempStorage)
                {
                    string file = Path.GetTempFileName();
                    _filesTemp.Add(file);
                    // FileShare.ReadWrite allows the file to be opened again while this handle is
                    // still open.
                    return new FileStream(file, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                }

                return new MemoryStream();
            }
        }
        #endregion


        #region const
        internal const string _nsMain = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        internal const string _nsRelationships = "http://schemas.openxmlformats.org/package/2006/relationships";
        internal const string _nsOfficeRelationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        internal const string _nsContextType = "http://schemas.openxmlformats.org/package/2006/content-types";
        internal const string _nsMainDrawing = "http://schemas.openxmlformats.org/drawingml/2006/main";
        internal const string _nsSheetDrawing = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
        internal const string _nsExProperties = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";
        internal const string _nsPropsVTypes = "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes";
        internal const string _nsCoreProps = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";
        internal const string _nsDc = "http://purl.org/dc/elements/1.1/";
        internal const string _nsDcTerms = "http://purl.org/dc/terms/";
        internal const string _nsDcMiType = "http://purl.org/dc/dcmitype/";
        internal const string _nsXsi = "http://www.w3.org/2001/XMLSchema-instance";
        internal const string _nsVml = "urn:schemas-microsoft-com:vml";
        internal const string _nsOffice = "urn:schemas-microsoft-com:office:office";
        internal const string _nsExcel = "urn:schemas-microsoft-com:office:excel";
        #endregion

        #region fields
        private Dictionary<string, string> _extToCT;
        private Dictionary<string, List<string>> _filesPerType;
        private Dictionary<int, string> _encoderPerImage;
        private C1ZipFile _zip;
        private C1XLBook _book;
        private string _path;
        private int _idDxf;
        private List<Prepare> _preps;
        #endregion

        public OpenXmlWriter(C1XLBook book)
        {
            _encoderPerImage = new Dictionary<int, string>();
            _filesPerType = new Dictionary<string, List<string>>();
            _extToCT = new Dictionary<string, string>();
            _extToCT.Add("rels", "application/vnd.openxmlformats-package.relationships+xml");
            _extToCT.Add("xml", "application/xml");
            _book = book;
            _path = "xl";
            _filesPerType.Add(_path, new List<string>());
            Prepares = new List<Prepare>(book.Sheets.Count);
        }


        #region internal properties
        internal List<Prepare> Prepares
        {
            get { return _preps; }
            private set { _preps = value; }
        }
        #endregion

        #region public functions

        public void Save(string fileName)
        {
            using (var zipFile = new C1ZipFile(fileName, true)) Save(zipFile);
        }

        public void Save(Stream stream)
        {
            var zipFile = new C1ZipFile(stream, true);
            Save(zipFile);
        }

        public void Save(C1ZipFile zipFile)
        {
            if (_book.Sheets.Count == 0) { C1XLBook.Throw(Strings.CannotSaveEmptyBook, true); }

            bool vml = false;
            bool sharedStringTable = false;
            _zip = zipFile;

            // _rels/.rels
            using (MemoryStream ms = new MemoryStream())
            using (XmlWriter writer = XmlWriter.Create(ms))
            {
                this.SaveMainRelationships(writer);
                writer.Flush();
                // XmlWriter.Create with default settings writes UTF-8 with a 3-byte byte-order
                // mark. Starting the copy at position 3 leaves the mark out of the zip entry. The
                // same offset is used after every XML part below.
                ms.Position = 3;
                zipFile.Entries.Add(ms, "_rels/.rels");
            }

            // docProps/app.xml
            using (MemoryStream ms = new MemoryStream())
            using (XmlWriter writer = XmlWriter.Create(ms))
            {
                this.SaveProperties(writer);
                writer.Flush();
                ms.Position = 3;
                zipFile.Entries.Add(ms, "docProps/app.xml");
            }

            // docProps/core.xml
            using (MemoryStream ms = new MemoryStream())
            using (XmlWriter writer = XmlWriter.Create(ms))
            {
                this.SaveCoreProperties(writer);
                writer.Flush();
                ms.Position = 3;
                zipFile.Entries.Add(ms, "docProps/core.xml");
            }

            // xl/workbook.xml
            using (MemoryStream ms = new MemoryStream())
            using (XmlWriter writer = XmlWriter.Create(ms))
            {
                this.SaveWorkBook(writer);
                writer.Flush();
                ms.Position = 3;
                zipFile.Entries.Add(ms, "xl/workbook.xml");
            }

            // xl/theme/theme1.xml
            using (MemoryStream ms = new MemoryStream())
            using (XmlWriter writer = XmlWriter.Create(ms))
            {
                this.SaveTheme(writer);
                writer.Flush();
                ms.Position = 3;
                zipFile.Entries.Add(ms, "xl/theme/theme1.xml");
            }

            // Worksheet, drawing and comment streams come from Storage. With UseTempStorage they
            // are temporary files that are deleted when this block is disposed. Otherwise they are
            // memory streams.
            using (var storage = new Storage(_book))
            {
                for (int i = 0; i < _book.Sheets.Count; i++)
                {
                    // _path holds the key of the part list that new parts are registered under. It
                    // is switched to the sheet or drawing name while that part is written and
                    // restored at the end of each iteration. GetImagePath and the content types
                    // depend on it being "xl" outside this loop.
                    string fOldPath = this._path;
                    this._path = "sheet" + (i + 1).ToString();
                    XLSheet sheet = _book.Sheets[i];
                    HLinkPositionCollection hyperlinks = null;
                    // workSheet
                    using (Stream stream = storage.CreateStream())
                    using (XmlWriter writer = XmlWriter.Create(stream))
                    {
                        hyperlinks = SaveSheet(writer, sheet);
                        writer.Flush();
                        stream.Position = 3;
                        // Only the worksheet, the DrawingML drawing and the comments parts are
                        // listed under "xl". VML parts rely on the "vml" Default content type.
                        _filesPerType[fOldPath].Add("worksheets/" + this._path + ".xml");
                        zipFile.Entries.Add(stream, "xl" + "/" + "worksheets" + "/" + this._path + ".xml");
                    }

                    if (sheet.Shapes.Count > 0)
                    {
                        string fOldPathSheetRels = this._path;
                        int count = 0;
                        // Drawing numbers run across the whole workbook. Counting the keys that
                        // already start with "drawing" gives the next free number. "vmlDrawing"
                        // keys do not match, because the comparison is case-sensitive.
                        foreach (string key in _filesPerType.Keys)
                        {
                            if (key.StartsWith("drawing"))
                            {
                                count++;
                            }
                        }
                        _path = "drawing" + (count + 1).ToString();
                        _filesPerType.Add(_path, new List<string>());

                        // The drawing relationship is appended after the sheet's external
                        // hyperlinks. SaveSheet numbered the drawing element as the next id after
                        // those links, so the two counts line up.
                        hyperlinks.Add(new HLinkPosition(string.Format("../drawings/{0}.xml", _path)));
                        // xl/drawings/drawing{n}
                        HLinkPositionCollection hyperlinksCanvas = null;
                        using (Stream stream = storage.CreateStream())
                        using (XmlWriter writer = XmlWriter.Create(stream))
                        {
                            hyperlinksCanvas = SaveCanvas(writer, sheet);
                            writer.Flush();
                            stream.Position = 3;
                            _filesPerType[fOldPath].Add("drawings/" + this._path + ".xml");
                            zipFile.Entries.Add(stream, "xl" + "/" + "drawings" + "/" + this._path + ".xml");
                        }

                        // xl/drawings/_rels/drawings{n}.xml.rels
                        if (hyperlinksCanvas != null && hyperlinksCanvas.Count > 0)
                        {
                            using (MemoryStream ms = new MemoryStream())
                            using (XmlWriter writer = XmlWriter.Create(ms))
                            {
                                this.SaveCanvasRelationships(writer, hyperlinksCanvas);
                                writer.Flush();
                                ms.Position = 3;
                                zipFile.Entries.Add(ms, "xl" + "/" + "drawings" + "/" + "_rels" + "/" + this._path + ".xml.rels");
                            }
                        }
                        _path = fOldPathSheetRels;
                    }

                    if (sheet.Comments.Count > 0)
                    {
                        string fOldPathSheetRels = this._path;
                        int count = 0;
                        // VML drawings share one numbering for comment and header/footer drawings,
                        // so a sheet with both uses two consecutive numbers.
                        foreach (string key in _filesPerType.Keys)
                        {
                            if (key.StartsWith("vmlDrawing"))
                            {
                                count++;
                            }
                        }
                        _path = "vmlDrawing" + (count + 1).ToString();
                        _filesPerType.Add(_path, new List<string>());

                        // The comments VML relationship comes after the drawing one, matching the
                        // legacyDrawing id SaveSheet wrote.
                        hyperlinks.Add(new HLinkPosition(string.Format("../drawings/{0}.vml", _path)));
                        // xl/drawings/vmlDrawing{n}
                        HLinkPositionCollection hyperlinksCanvas = null;
                        if (!_extToCT.ContainsKey("vml")) { _extToCT.Add("vml", "application/vnd.openxmlformats-officedocument.vmlDrawing"); }
                        using (Stream stream = storage.CreateStream())
                        using (XmlWriter writer = XmlWriter.Create(stream))
                        {
                            hyperlinksCanvas = SaveCanvasVml(writer, sheet, true);
                            writer.Flush();
                            stream.Position = 3;
                            zipFile.Entries.Add(stream, "xl" + "/" + "drawings" + "/" + _path + ".vml");
                        }

                        // xl/drawings/_rels/vmlDrawing{n}.vml.rels
                        if (hyperlinksCanvas != null && hyperlinksCanvas.Count > 0)
                        {
                            using (MemoryStream ms = new MemoryStream())
                            using (XmlWriter writer = XmlWriter.Create(ms))
                            {
                                this.SaveCanvasRelationships(writer, hyperlinksCanvas);
                                writer.Flush();
                                ms.Position = 3;
                                zipFile.Entries.Add(ms, "xl" + "/" + "drawings" + "/" + "_rels" + "/" + _path + ".vml.rels");
                            }
                        }
                        _path = fOldPathSheetRels;
                    }
                    if (sheet.HasDrawingEx)
                    {
                        string fOldPathSheetRels = this._path;
                        int count = 0;
                        foreach (string key in _filesPerType.Keys)
                        {
                            if (key.StartsWith("vmlDrawing"))
                            {
                                count++;
                            }
                        }
                        _path = "vmlDrawing" + (count + 1).ToString();
                        _filesPerType.Add(_path, new List<string>());

                        // The header/footer VML relationship comes next, matching the
                        // legacyDrawingHF id SaveSheet wrote.
                        hyperlinks.Add(new HLinkPosition(string.Format("../drawings/{0}.vml", _path)));
                        // xl/drawings/vmlDrawing{n}
                        HLinkPositionCollection hyperlinksCanvas = null;
                        if (!_extToCT.ContainsKey("vml")) { _extToCT.Add("vml", "application/vnd.openxmlformats-officedocument.vmlDrawing"); }
                        using (MemoryStream ms = new MemoryStream())
                        using (XmlWriter writer = XmlWriter.Create(ms))
                        {
                            hyperlinksCanvas = SaveCanvasVml(writer, sheet, false);
                            writer.Flush();
                            ms.Position = 3;
                            zipFile.Entries.Add(ms, "xl" + "/" + "drawings" + "/" + _path + ".vml");
                        }

                        // xl/drawings/_rels/vmlDrawing{n}.vml.rels
                        if (hyperlinksCanvas != null && hyperlinksCanvas.Count > 0)
                        {
                            using (MemoryStream ms = new MemoryStream())
                            using (XmlWriter writer = XmlWriter.Create(ms))
                            {
                                this.SaveCanvasRelationships(writer, hyperlinksCanvas);
                                writer.Flush();
                                ms.Position = 3;
                                zipFile.Entries.Add(ms, "xl" + "/" + "drawings" + "/" + "_rels" + "/" + _path + ".vml.rels");
                            }
                        }
                        _path = fOldPathSheetRels;
                    }
                    if (sheet.Comments.Count > 0)
                    {
                        string type = "comments";
                        // The comments part is numbered by sheet position, not by a running count.
                        // A book whose first sheet has no comments therefore starts at comments2.
                        string name = type + (i + 1).ToString();
                        _filesPerType[fOldPath].Add(name + ".xml");
                        // The comments part relationship is added last. SaveSheet writes no
                        // element that refers to it by id, so its position only has to come after
                        // the three drawing entries.
                        hyperlinks.Add(new HLinkPosition(string.Format("../{0}.xml", name)));

                        // xl/ comments{n}.xml
                        using (Stream stream = storage.CreateStream())
                        using (XmlWriter writer = XmlWriter.Create(stream))
                        {
                            this.SaveComments(writer, sheet);
                            writer.Flush();
                            stream.Position = 3;
                            zipFile.Entries.Add(stream, "xl" + "/" + name + ".xml");
                        }
                    }
                    // A hyperlinks collection is returned for every sheet, but a relationships
                    // part is only written when at least one external link or drawing entry is in
                    // it.
                    if (hyperlinks != null && hyperlinks.Count > 0)
                    {
                        // xl/worksheets/_rels/sheets{n}.xml.rels
                        using (MemoryStream ms = new MemoryStream())
                        using (XmlWriter writer = XmlWriter.Create(ms))
                        {
                            this.SaveSheetRelationships(writer, hyperlinks);
                            writer.Flush();
                            ms.Position = 3;
                            zipFile.Entries.Add(ms, "xl" + "/" + "worksheets" + "/" + "_rels" + "/" + this._path + ".xml.rels");
                        }
                    }
                    _path = fOldPath;
                }
            }
            // styles.xml
            using (MemoryStream ms = new MemoryStream())
            using (XmlWriter writer = XmlWriter.Create(ms))
            {
                this.SaveStyleSheet(writer);
                writer.Flush();
                ms.Position = 3;
                zipFile.Entries.Add(ms, "xl/styles.xml");
            }

            // SharedStringTable
            if(_book._sst.Count>0)
            {
                using (MemoryStream ms = new MemoryStream())
                using (XmlWriter writer = XmlWriter.Create(ms))
                {
                    SaveSharedStringTable(writer);
                    writer.Flush();
                    ms.Position = 3;
                    _filesPerType[_path].Add("sharedStrings.xml");
                    zipFile.Entries.Add(ms, "xl" + "/" + "sharedStrings.xml");
                    sharedStringTable = true;
                }
            }
            if (_book.FileFormat == FileFormat.OpenXmlMacro && _book.vbaCodeData != null && _book.vbaCodeData.Length > 0)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(_book.vbaCodeData, 0, _book.vbaCodeData.Length);
                    // The macro project is raw binary with no mark to skip, so it is copied from
                    // position 0.
                    ms.Position = 0;
                    zipFile.Entries.Add(ms, "xl" + "/" + "vbaProject.bin");
                }
                // The "bin" extension only gets a Default type here. The vbaProject.bin part gets
                // its own Override in SaveContentTypes, but only when a project GUID is present.
                if (!_extToCT.ContainsKey("bin")) { _extToCT.Add("bin", "application/vnd.openxmlformats-officedocument.spreadsheetml.printerSettings"); }
            }
            // xl/_rels/workbook.xml.rels
            using (MemoryStream ms = new MemoryStream())
            using (XmlWriter writer = XmlWriter.Create(ms))
            {
                // The workbook relationships are written once the shared string table is known to
                // exist, because its id depends on that.
                this.SaveWorkBookRelations(writer, vml, sharedStringTable);
                writer.Flush();
                ms.Position = 3;
                zipFile.Entries.Add(ms, "xl" + "/" + "_rels" + "/" + "workbook.xml.rels");
            }
            // [Content_Types].xml
            using (MemoryStream ms = new MemoryStream())
            using (XmlWriter writer = XmlWriter.Create(ms))
            {
                // Content types are written last. They read the extension map and the part list
                // filled by every earlier step, and GetFileType looks up entries that must already
                // be in the zip.
                this.SaveContentTypes(writer);
                writer.Flush();
                ms.Position = 3;
                zipFile.Entries.Add(ms, "[Content_Types].xml");
            }
        }
        #endregion

        #region private functions

        private static bool IsEqualStyleFont(XLStyle styleL, XLStyle styleR)
        {
            if (styleL.ForeColor != styleR.ForeColor)
            {
                return false;
            }
            if (styleL.Font == null && styleR.Font == null)
            {
                return true;
            }
            if (styleL.Font != null && styleR.Font != null && styleL._font.Equals(styleR._font))
            {
                return true;
            }
            return false;
        }

        private static bool IsEqualStyleFill(XLStyle styleL, XLStyle styleR)
        {
            if (styleL.BackPattern == styleR.BackPattern &&
                styleL.PatternColor == styleR.PatternColor &&
                styleL.BackColor == styleR.BackColor)
            {
                return true;
            }
            return false;
        }

        private static bool IsEqualStyleBorder(XLStyle styleL, XLStyle styleR)
        {
            if (styleL.BorderLeft == styleR.BorderLeft &&
                styleL.BorderColorLeft == styleR.BorderColorLeft &&
                styleL.BorderRight == styleR.BorderRight &&
                styleL.BorderColorRight == styleR.BorderColorRight &&
                styleL.BorderTop == styleR.BorderTop &&
                styleL.BorderColorTop == styleR.BorderColorTop &&
                styleL.BorderBottom == styleR.BorderBottom &&
                styleL.BorderColorBottom == styleR.BorderColorBottom &&
                styleL.Diagonal == styleR.Diagonal &&
                styleL.DiagonalStyle == styleR.DiagonalStyle &&
                styleL.DiagonalColor == styleR.DiagonalColor)
            {
                return true;
            }
            return false;
        }

        private static string GetUnderlineStyleName(XLUnderlineStyle underline)
        {
            switch (underline)
            {
                case XLUnderlineStyle.None:
                    return "none";
                case XLUnderlineStyle.Double:
                    return "double";
                case XLUnderlineStyle.DoubleAccounting:
                    return "doubleAccounting";
                case XLUnderlineStyle.Single:
                    return "single";
                case XLUnderlineStyle.SingleAccounting:
                    return "singleAccounting";
            }
            return "none";
        }

        private static string GetAlignmentHorzName(XLAlignHorzEnum align)
        {
            switch (align)
            {
                case XLAlignHorzEnum.Undefined: return "none";
                case XLAlignHorzEnum.Left: return "left";
                case XLAlignHorzEnum.Right: return "right";
                case XLAlignHorzEnum.Center: return "center";
                case XLAlignHorzEnum.Justify: return "justify";
                case XLAlignHorzEnum.Fill: return "fill";
                case XLAlignHorzEnum.General: return "general";
                case XLAlignHorzEnum.Selection: return "centerContinuous";
                case XLAlignHorzEnum.Distributed: return "distributed";
            }
            return "none";
        }

        private static string GetAlignmentVertName(XLAlignVertEnum align)
        {
            switch (align)
            {
                case XLAlignVertEnum.Undefined: return "none";
                case XLAlignVertEnum.Top: return "top";
                case XLAlignVertEnum.Bottom: return "bottom";
                case XLAlignVertEnum.Center: return "center";
                case XLAlignVertEnum.Justify: return "justify";
            }
            return "none";
        }
        /// <summary>
        /// Отображает совместимые названия заливок. Имена соответствуют содержимому
        /// картинки-заливки, определенному в MS Excel.
        /// </summary>
        private static string GetPatternName(XLPatternEnum pattern)
        {
            switch (pattern)
            {
                case XLPatternEnum.None:
                    return "none";
                case XLPatternEnum.Solid:
                    return "solid";
                case XLPatternEnum.Gray50:
                    return "mediumGray";
                case XLPatternEnum.Gray75:
                    return "darkGray";
                case XLPatternEnum.Gray25:
                    return "lightGray";
                case XLPatternEnum.HorizontalStripe:
                    return "darkHorizontal";
                case XLPatternEnum.VerticalStripe:
                    return "darkVertical";
                case XLPatternEnum.ReverseDiagonalStripe:
                    return "darkDown";
                case XLPatternEnum.DiagonalStripe:
                    return "darkUp";
                case XLPatternEnum.DiagonalCrosshatch:
                    return "darkGrid";
                case XLPatternEnum.ThickDiagonalCrosshatch:
                    return "darkTrellis";
                case XLPatternEnum.ThinHorizontalStripe:
                    return "lightHorizontal";
                case XLPatternEnum.ThinVerticalStripe:
                    return "lightVertical";
                case XLPatternEnum.ThinReverseDiagonalStripe:
                    return "lightDown";
                case XLPatternEnum.ThinDiagonalStripe:
                    return "lightUp";
                case XLPatternEnum.ThinHorizontalCrosshatch:
                    return "lightGrid";
                case XLPatternEnum.ThinDiagonalCrosshatch:
                    return "lightTrellis";
                case XLPatternEnum.Gray06:
                    return "gray0625";
                case XLPatternEnum.Gray12:
                    return "gray125";
            }
            return "none";
        }

        private static string GetBorderStyle(XLLineStyleEnum style)
        {
            switch (style)
            {
                case XLLineStyleEnum.None: return "none";
                case XLLineStyleEnum.Thin: return "thin";
                case XLLineStyleEnum.Medium: return "medium";
                case XLLineStyleEnum.Dashed: return "dashed";
                case XLLineStyleEnum.Dotted: return "dotted";
                case XLLineStyleEnum.Thick: return "thick";
                case XLLineStyleEnum.Double: return "double";
                case XLLineStyleEnum.Hair: return "hair";
                case XLLineStyleEnum.MediumDashed: return "mediumDashed";
                case XLLineStyleEnum.ThinDashDotted: return "dashDot";
                case XLLineStyleEnum.MediumDashDotted: return "mediumDashDot";
                case XLLineStyleEnum.ThinDashDotDotted: return "dashDotDot";
                case XLLineStyleEnum.MediumDashDotDotted: return "mediumDashDotDot";
                case XLLineStyleEnum.SlantedMediumDashDotted: return "slantDashDot";
                default: return "none";
            }
        }

        private static string GetShapeLineStyleName(XLShapeLineStyleEnum lineStyle)
        {
            switch (lineStyle)
            {
                case XLShapeLineStyleEnum.Simple: return "sng";
                case XLShapeLineStyleEnum.Double: return "dbl";
                case XLShapeLineStyleEnum.ThickThin: return "thickThin";
                case XLShapeLineStyleEnum.ThinThick: return "thinThick";
                case XLShapeLineStyleEnum.Triple: return "tri";
                default: return "";
            }
        }

        private static string GetShapeDashedLineStyleName(XLShapeDashedLineStyleEnum dashStyle)
        {
            switch (dashStyle)
            {
                case XLShapeDashedLineStyleEnum.Solid: return "solid";
                case XLShapeDashedLineStyleEnum.Dash: return "sysDash";
                case XLShapeDashedLineStyleEnum.Dot: return "sysDot";
                case XLShapeDashedLineStyleEnum.DashDot: return "sysDashDot";
                case XLShapeDashedLineStyleEnum.DashDotDot: return "sysDashDotDot";
                case XLShapeDashedLineStyleEnum.SquareDot: return "dot";
                case XLShapeDashedLineStyleEnum.ShortDash: return "dash";
                case XLShapeDashedLineStyleEnum.LongDash: return "lgDash";
                case XLShapeDashedLineStyleEnum.ShortDashDot: return "dashDot";
                case XLShapeDashedLineStyleEnum.LongDashDot: return "lgDashDot";
                case XLShapeDashedLineStyleEnum.LongDashDotDot: return "lgDashDotDot";
                default: return "";
            }
        }

        /// <summary>
        /// Spaces in external targets become %20. Targets that start with '#' are in-document
        /// locations and are left as they are. The target must not be empty.
        /// </summary>
        private string CorrectTarget(string target)
        {
            System.Text.StringBuilder sb = new StringBuilder(target);
            if (sb[0] != '#')
            {
                sb.Replace(" ", "%20");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Works out the relationship type from a target path. The leading "../" segments are
        /// stripped, and the result is looked up among the zip entries already written. If a part
        /// is found, the type is the run of letters just before the first digit or extension. For
        /// example, "../drawings/drawing1.xml" gives "drawing", "../media/image3.png" gives
        /// "image", "worksheets/sheet2.xml" gives "sheet" and "comments1.xml" gives "comments". Any
        /// target not found in the zip is treated as "hyperlink", that is, as an external link.
        /// </summary>
        private string GetFileType(string target)
        {
            string format = target;
            if (target.StartsWith("../") || target.StartsWith(@"..\"))
            {
                format = format.Replace('\\', '/');
                while (format.StartsWith("../"))
                {
                    format = format.Substring(3);
                }
            }

            // Only parts already added to the zip can be recognized. This is why every part is
            // written before the relationships or content types that refer to it.
            bool exists = false;
            foreach (C1ZipEntry zip in _zip.Entries)
            {
                if (zip.FileName.EndsWith(format))
                {
                    exists = true;
                    break;
                }
            }

            if (exists)
            {
                StringBuilder ext = new StringBuilder();
                foreach (char ch in target)
                {
                    // A digit ends the type name. So does a dot that follows collected letters.
                    // Separators reset the collected text, so only the last path segment counts.
                    if (char.IsDigit(ch) || (ch == '.' && ext.Length > 0)) break;
                    if (ch == '.' || ch == '/' || ch == '\\')
                    {
                        ext.Remove(0, ext.Length);
                    }
                    else
                    {
                        ext.Append(ch);
                    }
                }
                return ext.ToString();
            }
            return "hyperlink";
        }

        /// <summary>
        /// The "u" format gives the universal sortable form with a space between date and time and
        /// a trailing Z. Swapping the space for 'T' gives the W3CDTF form that the dcterms elements
        /// declare.
        /// </summary>
        private static string DateToString(DateTime dateTime)
        {
            StringBuilder sb = new StringBuilder(dateTime.ToUniversalTime().ToString("u"));
            sb.Replace(' ', 'T');
            return sb.ToString();
        }

        /// <summary>
        /// Builds an A1-style reference from zero-based indices. The column is converted with
        /// letters as bijective base 26, and the row is written 1-based. For example, column 0 is
        /// A, 25 is Z, 26 is AA and 27 is AB, so (4, 27) gives "AB5".
        /// </summary>
        private static string GetCellValue(int row, int column)
        {
            StringBuilder cell = new StringBuilder();
            int c = column;
            do
            {
                char ch = (char)((char)(c % 26) + (char)65);
                cell.Insert(0, new String(ch, 1));
                c /= 26;
                if (c == 0) break;
                // This decrement makes the letters bijective. Without it, 26 would come out as
                // "BA" instead of "AA".
                c--;
            } while (true);
            cell.Append((row + 1));
            return cell.ToString();
        }

        /// <summary>
        /// A link counts as internal when the text before its last '!' is the name of a sheet in
        /// this book. For example, "a!b!C1" gives the name "a!b", and "'Sheet 1'!A1" gives "Sheet
        /// 1" once the quotes are removed.
        /// </summary>
        private static bool IsInternalLink(string cellAddress, C1XLBook book)
        {
            string[] parts = cellAddress.Split('!');
            if (parts.Length > 1)
            {
                int len = 0;
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    // Adds back the '!' separators between the leading parts, so len is the length
                    // of everything before the last '!'.
                    len += parts[i].Length + (i > 0 ? 1 : 0);
                }
                string name = cellAddress.Substring(0, len);
                if (name.StartsWith("'") && name.EndsWith("'"))
                {
                    name = name.Replace("''", "'");
                    name = name.Trim('\'');
                }              
                if (book.Sheets.Contains(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Built-in names are written with the _xlnm. prefix. Spaces and no-break spaces in user
        /// names become underscores.
        /// </summary>
        private static string NamedRangeToString(XLNamedRange range)
        {
            if (range.IsBuiltInName)
            {
                return string.Format("_xlnm.{0}", XLNamedRange.GetBuiltInName((int)range._builtInName));
            }

            int i = 0;
            StringBuilder sb = new StringBuilder(range.Name);
            for (; i < sb.Length; i++)
            {
                if (sb[i] < ' ')
                {
                    sb.Remove(i, 1);
                    sb.Insert(i, string.Format("\\x{0}", ((int)sb[i]).ToString("X2")));
                }
                else if (sb[i] == ' ' || sb[i] == '\xA0') // no-break space
                {
                    sb[i] = '_';
                }
            }
            return sb.ToString();
        }

        private void SaveMainRelationships(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Relationships", _nsRelationships);
            writer.WriteAttributeString("xmlns", _nsRelationships);
            // Package-level relationships are written in this table order but numbered downward:
            // app.xml gets rId3, core.xml rId2 and workbook.xml rId1.
            string[,] rels = new String[,]{
				{"docProps/app.xml",    "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties"},
				{"docProps/core.xml",   "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties"},
				{"xl/workbook.xml",     "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"}
			};
            int rel_size = rels.GetLength(0);
            for (int i = 0; i < rel_size; i++)
            {
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + (rel_size - i));
                writer.WriteAttributeString("Type", rels[i, 1]);
                writer.WriteAttributeString("Target", rels[i, 0]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        private void SaveProperties(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement(string.Empty, "Properties", _nsExProperties);
            writer.WriteAttributeString("xmlns", _nsExProperties);
            writer.WriteAttributeString("xmlns", "vt", null, _nsPropsVTypes);

            // Application
            writer.WriteStartElement("Application");
            writer.WriteString("VelteNor Excel");
            writer.WriteEndElement();

            // DocSecurity
            writer.WriteStartElement("DocSecurity");
            writer.WriteString("0");
            writer.WriteEndElement();

            // ScaleCrop
            writer.WriteStartElement("ScaleCrop");
            writer.WriteString("false");
            writer.WriteEndElement();

            // HeadingPairs
            writer.WriteStartElement("HeadingPairs");
            writer.WriteStartElement("vector", _nsPropsVTypes);
            writer.WriteAttributeString("size", "2");
            writer.WriteAttributeString("baseType", "variant");

            writer.WriteStartElement("variant", _nsPropsVTypes);
            writer.WriteStartElement("lpstr", _nsPropsVTypes);
            writer.WriteString("Worksheets");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("variant", _nsPropsVTypes);
            writer.WriteStartElement("i4", _nsPropsVTypes);
            writer.WriteString(_book.Sheets.Count.ToString());
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            // TitlesOfParts
            writer.WriteStartElement("TitlesOfParts");
            writer.WriteStartElement("vector", _nsPropsVTypes);
            writer.WriteAttributeString("size", _book.Sheets.Count.ToString());
            writer.WriteAttributeString("baseType", "lpstr");
            foreach (XLSheet sheet in _book.Sheets)
            {
                writer.WriteStartElement("lpstr", _nsPropsVTypes);
                writer.WriteString(sheet.Name);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Company
            writer.WriteStartElement("Company");
            writer.WriteString("VelteNor");
            writer.WriteEndElement();

            // LinksUpToDate
            writer.WriteStartElement("LinksUpToDate");
            writer.WriteString("false");
            writer.WriteEndElement();

            // SharedDoc
            writer.WriteStartElement("SharedDoc");
            writer.WriteString("false");
            writer.WriteEndElement();

            // HyperlinksChanged
            writer.WriteStartElement("HyperlinksChanged");
            writer.WriteString("false");
            writer.WriteEndElement();

            // AppVersion
            writer.WriteStartElement("AppVersion");
            // The assembly full name looks like "Name, Version=a.b.c.d, ...". The version parts
            // are joined as "a.bcd" and formatted with four decimals; for example, Version=4.1.20
            // becomes "4.1200". If the name has a different shape or the text does not parse,
            // "2.0000" is kept.
            string[] info = System.Reflection.Assembly.GetExecutingAssembly().FullName.Split(',');
            string appVersion = "2.0000";
            if (info.Length > 1)
            {
                info = info[1].Trim().Split('=');
                if (info.Length > 1)
                {
                    info = info[1].Trim().Split('.');
                    if (info.Length > 1)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(info[0]).Append('.');
                        for (int i = 1; i < info.Length; i++)
                        {
                            sb.Append(info[i]);
                        }
                        try
                        {
                            appVersion = Convert.ToDecimal(sb.ToString(), System.Globalization.CultureInfo.InvariantCulture).ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                    }

                }
            }
            writer.WriteString(appVersion);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        private void SaveCoreProperties(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement("cp", "coreProperties", _nsCoreProps);
            writer.WriteAttributeString("xmlns", "cp", null, _nsCoreProps);
            writer.WriteAttributeString("xmlns", "dc", null, _nsDc);
            writer.WriteAttributeString("xmlns", "dcterms", null, _nsDcTerms);
            writer.WriteAttributeString("xmlns", "dcmitype", null, _nsDcMiType);
            writer.WriteAttributeString("xmlns", "xsi", null, _nsXsi);

            // Creator
            writer.WriteStartElement("creator", _nsDc);
            writer.WriteString(string.IsNullOrEmpty(_book.Author) ? "ZenraFen" : _book.Author);
            writer.WriteEndElement();

            // LastModifiedBy
            writer.WriteStartElement("lastModifiedBy", _nsCoreProps);
            writer.WriteString(string.IsNullOrEmpty(_book.Author) ? "ZenraFen" : _book.Author);
            writer.WriteEndElement();

            // Created and Modified
            DateTime time = DateTime.Now;
            writer.WriteStartElement("created", _nsDcTerms);
            writer.WriteAttributeString("xsi", "type", _nsXsi, "dcterms:W3CDTF");
            writer.WriteString(DateToString(time));
            writer.WriteEndElement();
            writer.WriteStartElement("modified", _nsDcTerms);
            writer.WriteAttributeString("xsi", "type", _nsXsi, "dcterms:W3CDTF");
            writer.WriteString(DateToString(time));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Each image is stored in the zip only once. Later uses of the same image return the same
        /// media path. Images are keyed by GetHashCode, so two image objects with equal hash codes
        /// share one entry.
        /// </summary>
        private string GetImagePath(Image image, ImageFormat format)
        {
            if (_encoderPerImage.ContainsKey(image.GetHashCode()))
            {
                return _encoderPerImage[image.GetHashCode()];
            }

            string ext = GetExtension(image);
            if (!_extToCT.ContainsKey(ext))
            {
                _extToCT.Add(ext, "image/" + ext);
            }
            // Media files are numbered in the order images are first written, across all sheets.
            // For example, the third distinct image saved as PNG becomes media/image3.png.
            string target = string.Format("media/image{0}.{1}", _encoderPerImage.Count + 1, ext);
            // The media path is registered under the current drawing key, not under "xl".
            // SaveContentTypes therefore does not list it, and the image extension Default covers
            // it instead.
            _filesPerType[_path].Add("../" + target);
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] buffer = ImageToBuffer(image, format);
                ms.Write(buffer, 0, buffer.Length);
                ms.Position = 0;
                _zip.Entries.Add(ms, "xl" + "/" + target);
            }
            _encoderPerImage.Add(image.GetHashCode(), "../" + target);
            return "../" + target;
        }
        private void SaveContentTypes(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Types", _nsContextType);
            writer.WriteAttributeString("xmlns", _nsContextType);
            foreach (string ext in _extToCT.Keys)
            {
                writer.WriteStartElement("Default");
                writer.WriteAttributeString("Extension", ext);
                writer.WriteAttributeString("ContentType", _extToCT[ext]);
                writer.WriteEndElement();
            }
            string prefix = _book.FileFormat == FileFormat.OpenXmlTemplate ? "template" : "sheet";
            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/xl/workbook.xml");
            if (_book.FileFormat == FileFormat.OpenXmlMacro)
            {
                writer.WriteAttributeString("ContentType", "application/vnd.ms-excel." + prefix + ".macroEnabled.main+xml");
            }
            else
            {
                writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml." + prefix + ".main+xml");
            }
            writer.WriteEndElement();

            // The content types are built from the list of parts registered under "xl". Image
            // entries are skipped because their extension already has a Default entry. "sheet" is
            // renamed to "worksheet", and drawing parts use the officedocument prefix instead of
            // spreadsheetml. For example, "sharedStrings.xml" becomes
            // application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml.
            foreach (string name in _filesPerType[_path])
            {
                string type = GetFileType(name);
                if (type.StartsWith("hyperlink") || type.Equals("image")) continue;
                if (type.Equals("sheet")) type = "worksheet";
                writer.WriteStartElement("Override");
                writer.WriteAttributeString("PartName", "/" + _path + "/" + name);
                if (type.Equals("drawing"))
                {
                    writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument." + type + "+xml");
                }
                else
                {
                    writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml." + type + "+xml");
                }
                writer.WriteEndElement();
            }

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/xl/theme/theme1.xml");
            writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.theme+xml");
            writer.WriteEndElement();

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/xl/styles.xml");
            writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml");
            writer.WriteEndElement();

            if (_book.FileFormat == FileFormat.OpenXmlMacro && _book.vbaCodeGuid != Guid.Empty)
            {
                writer.WriteStartElement("Override");
                writer.WriteAttributeString("PartName", "/xl/vbaProject.bin");
                writer.WriteAttributeString("ContentType", "application/vnd.ms-office.vbaProject");
                writer.WriteEndElement();
            }

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/docProps/core.xml");
            writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-package.core-properties+xml");
            writer.WriteEndElement();

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/docProps/app.xml");
            writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.extended-properties+xml");
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        private void SaveTheme(XmlWriter writer)
        {
            #region start document theme
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("a", "theme", _nsMainDrawing);
            writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
            writer.WriteAttributeString("name", "Office Theme");
            #endregion
            writer.WriteStartElement("themeElements", _nsMainDrawing);
            // Positions in the color schema: 0 light 1, 1 dark 1, 2 light 2, 3 dark 2, 4 to 9
            // accents 1 to 6, 10 hyperlink and 11 followed hyperlink.
            Color[] colorMap = _book.GetColorSchema("Office");
            #region start color map element
            writer.WriteStartElement("clrScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");
            #region create color map
            // DARK 1
            writer.WriteStartElement("dk1", _nsMainDrawing);
            writer.WriteStartElement("sysClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "windowText");
            // GetHexColor gives eight hex digits, alpha first. Substring(2) keeps the six RGB
            // digits that srgbClr and sysClr expect.
            writer.WriteAttributeString("lastClr", XLStyle.GetHexColor(colorMap[1]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();
            // LIGHT 1
            writer.WriteStartElement("lt1", _nsMainDrawing);
            writer.WriteStartElement("sysClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "window");
            writer.WriteAttributeString("lastClr", XLStyle.GetHexColor(colorMap[0]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();
            // DARK 2
            writer.WriteStartElement("dk2", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(colorMap[3]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();
            // LIGHT 2
            writer.WriteStartElement("lt2", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(colorMap[2]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();
            // ACCENT 6
            for (int i = 1; i <= 6; i++)
            {
                writer.WriteStartElement("accent" + i.ToString(), _nsMainDrawing);
                writer.WriteStartElement("srgbClr", _nsMainDrawing);
                writer.WriteAttributeString("val", XLStyle.GetHexColor(colorMap[i + 3]).Substring(2));
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // Hyperlink params
            writer.WriteStartElement("hlink", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(colorMap[10]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("folHlink", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(colorMap[11]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();
            #endregion
            writer.WriteEndElement();
            #endregion
            #region start font scheme element
            writer.WriteStartElement("fontScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");
            // Each row gives a script code, the major-font typeface and the minor-font typeface.
            // An empty minor typeface falls back to the major one.
            string[,] fontSchemes = new string[,]{
				{"Grek",string.Empty,string.Empty},
				{"Cyrl",string.Empty,string.Empty},
				{"Jpan","ＭＳ Ｐゴシック",string.Empty},
				{"Hang","맑은 고딕",string.Empty},
				{"Hans","宋体",string.Empty},
				{"Hant","微軟正黑體","新細明體"},
				{"Arab","Times New Roman","Arial"},
				{"Hebr","Times New Roman","Arial"},
				{"Thai","Angsana New","Cordia New"},
				{"Ethi","Nyala",string.Empty},
				{"Beng","Vrinda",string.Empty},
				{"Gujr","Shruti",string.Empty},
				{"Khmr","MoolBoran","DaunPenh"},
				{"Knda","Tunga",string.Empty},
				{"Guru","Raavi",string.Empty},
				{"Cans","Euphemia",string.Empty},
				{"Cher","Plantagenet Cherokee",string.Empty},
				{"Yiii","Microsoft Yi Baiti",string.Empty},
				{"Tibt","Microsoft Himalaya",string.Empty},
				{"Thaa","MV Boli",string.Empty},
				{"Deva","Mangal",string.Empty},
				{"Telu","Gautami",string.Empty},
				{"Taml","Latha",string.Empty},
				{"Syrc","Estrangelo Edessa",string.Empty},
				{"Orya","Kalinga",string.Empty},
				{"Mlym","Kartika",string.Empty},
				{"Laoo","DokChampa",string.Empty},
				{"Sinh","Iskoola Pota",string.Empty},
				{"Mong","Mongolian Baiti",string.Empty},
				{"Viet","Times New Roman","Arial"}
			};
            writer.WriteStartElement("majorFont", _nsMainDrawing);
            #region create font scheme
            writer.WriteStartElement("latin", _nsMainDrawing);
            writer.WriteAttributeString("typeface", "Cambria");
            writer.WriteEndElement();
            writer.WriteStartElement("ea", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();
            writer.WriteStartElement("cs", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();
            for (int i = 0; i < fontSchemes.GetLength(0); i++)
            {
                writer.WriteStartElement("font", _nsMainDrawing);
                writer.WriteAttributeString("script", fontSchemes[i, 0]);
                writer.WriteAttributeString("typeface", fontSchemes[i, 1]);
                writer.WriteEndElement();
            }
            #endregion
            writer.WriteEndElement();
            writer.WriteStartElement("minorFont", _nsMainDrawing);
            #region create font scheme
            writer.WriteStartElement("latin", _nsMainDrawing);
            writer.WriteAttributeString("typeface", "Calibri");
            writer.WriteEndElement();
            writer.WriteStartElement("ea", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();
            writer.WriteStartElement("cs", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();
            for (int i = 0; i < fontSchemes.GetLength(0); i++)
            {
                writer.WriteStartElement("font", _nsMainDrawing);
                writer.WriteAttributeString("script", fontSchemes[i, 0]);
                string fontName = fontSchemes[i, 2];
                if (fontName != string.Empty)
                {
                    writer.WriteAttributeString("typeface", fontName);
                }
                else
                {
                    writer.WriteAttributeString("typeface", fontSchemes[i, 1]);
                }
                writer.WriteEndElement();
            }
            #endregion
            writer.WriteEndElement();
            writer.WriteEndElement();
            #endregion
            #region start format scheme
            writer.WriteStartElement("fmtScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");
            writer.WriteStartElement("fillStyleLst", _nsMainDrawing);
            #region solidFill
            writer.WriteStartElement("solidFill", _nsMainDrawing);
            writer.WriteStartElement("schemeClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "phClr");
            writer.WriteEndElement();
            writer.WriteEndElement();
            #endregion
            // Each row is one gradient stop: position, tint, shade and saturation modulation. An
            // empty cell leaves that child element out.
            string[,] linrs = new string[,]{
				{"0","50000","98000","300000"},
				{"25000","37000","98000","300000"},
				{"100000","5000",string.Empty,"350000"}
			};
            WriteLinearGradFill(writer, linrs, true);
            string[,] redgrs = new string[,]{
				{"0",string.Empty,"75000","160000"},
				{"62000",string.Empty,string.Empty,"125000"},
				{"100000","80000",string.Empty,"140000"}
			};
            WriteLinearGradFill(writer, redgrs, false);
            writer.WriteEndElement();
            #region create line styles
            string[,] lnWidthSts = new string[,]{
				{"6350","solid"},
				{"25400","solid"},
				{"34925","solid"}
			};
            writer.WriteStartElement("lnStyleLst", _nsMainDrawing);
            for (int i = 0; i < redgrs.GetLength(0); i++)
            {
                writer.WriteStartElement("ln", _nsMainDrawing);
                writer.WriteAttributeString("w", lnWidthSts[i, 0]);
                writer.WriteAttributeString("cap", "rnd");
                writer.WriteAttributeString("cmpd", "sng");
                writer.WriteAttributeString("algn", "ctr");
                writer.WriteStartElement("solidFill", _nsMainDrawing);
                writer.WriteStartElement("schemeClr", _nsMainDrawing);
                writer.WriteAttributeString("val", "phClr");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("prstDash", _nsMainDrawing);
                writer.WriteAttributeString("val", lnWidthSts[i, 1]);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            #endregion
            #region create effect styles
            // Each row is one effect style. The columns are blur radius, start alpha, end
            // position, distance, direction, vertical scale, shadow alpha, camera revolution,
            // light rig revolution, contour width, material, bevel width and bevel height. A start
            // alpha makes the effect a reflection instead of an outer shadow. The 3D scene and
            // shape are written only when either revolution column is filled.
            string[,] effects = new string[,]{
				{"63500",string.Empty,string.Empty,"25400","5400000",string.Empty,"43137",string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty},
				{"50800",string.Empty,string.Empty,"38100","5400000",string.Empty,"45882","0","16500000","12700","powder",string.Empty,"50800"},
				{"12700","25000","28000","38100","5400000","-100000",string.Empty,"0","0",string.Empty,string.Empty,"139700","38100"}
			};
            writer.WriteStartElement("effectStyleLst", _nsMainDrawing);
            for (int i = 0; i < effects.GetLength(0); i++)
            {
                writer.WriteStartElement("effectStyle", _nsMainDrawing);
                writer.WriteStartElement("effectLst", _nsMainDrawing);
                string blurRad = effects[i, 0];
                string stA = effects[i, 1];
                string endPos = effects[i, 2];
                string dist = effects[i, 3];
                string dir = effects[i, 4];
                string sy = effects[i, 5];
                writer.WriteStartElement((stA != string.Empty ? "reflection" : "outerShdw"), _nsMainDrawing);
                if (blurRad != string.Empty) writer.WriteAttributeString("blurRad", blurRad);
                if (stA != string.Empty) writer.WriteAttributeString("stA", stA);
                if (endPos != string.Empty) writer.WriteAttributeString("endPos", endPos);
                if (dist != string.Empty) writer.WriteAttributeString("dist", dist);
                if (dir != string.Empty) writer.WriteAttributeString("dir", dir);
                if (sy != string.Empty) writer.WriteAttributeString("sy", sy);
                string alpha = effects[i, 6];
                if (alpha != string.Empty)
                {
                    writer.WriteStartElement("srgbClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", "000000");
                    writer.WriteStartElement("alpha", _nsMainDrawing);
                    writer.WriteAttributeString("val", alpha);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                string rev = effects[i, 7];
                string rev2 = effects[i, 8];
                string contourW = effects[i, 9];
                string prstMaterial = effects[i, 10];
                string bevelTW = effects[i, 11];
                string bevelTH = effects[i, 12];
                if (rev != string.Empty || rev2 != string.Empty)
                {
                    writer.WriteStartElement("scene3d", _nsMainDrawing);
                    if (rev != string.Empty)
                    {
                        writer.WriteStartElement("camera", _nsMainDrawing);
                        writer.WriteAttributeString("prst", "orthographicFront");
                        writer.WriteAttributeString("fov", "0");
                        writer.WriteStartElement("rot", _nsMainDrawing);
                        writer.WriteAttributeString("lat", "0");
                        writer.WriteAttributeString("lon", "0");
                        writer.WriteAttributeString("rev", rev);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    if (rev2 != string.Empty)
                    {
                        writer.WriteStartElement("lightRig", _nsMainDrawing);
                        // A light rig revolution of "0" gives the threePt rig. Any other value
                        // gives the contrasting rig.
                        writer.WriteAttributeString("rig", rev2 != "0" ? "contrasting" : "threePt");
                        writer.WriteAttributeString("dir", "t");
                        writer.WriteStartElement("rot", _nsMainDrawing);
                        writer.WriteAttributeString("lat", "0");
                        writer.WriteAttributeString("lon", "0");
                        writer.WriteAttributeString("rev", rev2);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("sp3d", _nsMainDrawing);
                    if (contourW != string.Empty) writer.WriteAttributeString("contourW", contourW);
                    if (prstMaterial != string.Empty) writer.WriteAttributeString("prstMaterial", prstMaterial);
                    writer.WriteStartElement("bevelT", _nsMainDrawing);
                    if (bevelTW != string.Empty) writer.WriteAttributeString("w", bevelTW);
                    if (bevelTH != string.Empty) writer.WriteAttributeString("h", bevelTH);
                    writer.WriteEndElement();
                    writer.WriteStartElement("contourClr", _nsMainDrawing);
                    writer.WriteStartElement("schemeClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", "phClr");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            #endregion
            writer.WriteStartElement("bgFillStyleLst", _nsMainDrawing);
            #region solidFill
            writer.WriteStartElement("solidFill", _nsMainDrawing);
            writer.WriteStartElement("schemeClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "phClr");
            writer.WriteEndElement();
            writer.WriteEndElement();
            #endregion
            string[,] linr = new string[,]{
				{"0",string.Empty,"75000","250000"},
				{"20000",string.Empty,"85000","175000"},
				{"100000","5000",string.Empty,"350000"}
			};
            WriteLinearGradFill(writer, linr, true);
            string[,] radgr = new string[,]{
				{"0",string.Empty,"50000","145000"},
				{"30000",string.Empty,"65000","155000"},
				{"100000","60000",string.Empty,"170000"}
			};
            WriteLinearGradFill(writer, radgr, true);
            writer.WriteEndElement();
            writer.WriteEndElement();
            #endregion
            writer.WriteEndElement();
            writer.WriteStartElement("objectDefaults", _nsMainDrawing);
            writer.WriteEndElement();
            writer.WriteStartElement("extraClrSchemeLst", _nsMainDrawing);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes a gradient fill from a table of stops. The angle is always 16200000, which is 270
        /// degrees in DrawingML's 60000ths of a degree.
        /// </summary>
        private void WriteLinearGradFill(XmlWriter writer, string[,] props, bool scaled)
        {
            writer.WriteStartElement("gradFill", _nsMainDrawing);
            writer.WriteAttributeString("rotWithShape", "1");
            writer.WriteStartElement("gsLst", _nsMainDrawing);
            for (int i = 0; i < props.GetLength(0); i++)
            {
                writer.WriteStartElement("gs", _nsMainDrawing);
                writer.WriteAttributeString("pos", props[i, 0]);
                writer.WriteStartElement("schemeClr", _nsMainDrawing);
                writer.WriteAttributeString("val", "phClr");
                if (props[i, 1].Length > 0)
                {
                    writer.WriteStartElement("tint", _nsMainDrawing);
                    writer.WriteAttributeString("val", props[i, 1]);
                    writer.WriteEndElement();
                }
                if ((props[i, 2].Length > 0))
                {
                    writer.WriteStartElement("shade", _nsMainDrawing);
                    writer.WriteAttributeString("val", props[i, 2]);
                    writer.WriteEndElement();
                }
                if ((props[i, 3].Length > 0))
                {
                    writer.WriteStartElement("satMod", _nsMainDrawing);
                    writer.WriteAttributeString("val", props[i, 3]);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("lin", _nsMainDrawing);
            writer.WriteAttributeString("ang", "16200000");
            writer.WriteAttributeString("scaled", (scaled ? "1" : "0"));
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        /// <summary>
        /// Writes the style sheet. Font, fill and border ids are positions in the distinct lists
        /// built here. Cell style ids are positions among the styles that are not style XFs, and
        /// SaveSheet builds that same filtered list for its "s" attributes.
        /// </summary>
        private void SaveStyleSheet(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("styleSheet", _nsMain);
            int fmtCount = 0;
            //Saving FORMATS (aka NumberFormats)
            foreach (short numFormat in _book._formats.Keys)
            {
                // Only format ids of 176 and above are written as custom number formats. Lower ids
                // are left out of numFmts.
                if (numFormat >= 176) fmtCount++;
            }
            if (fmtCount > 0)
            {
                writer.WriteStartElement("numFmts");
                writer.WriteAttributeString("count", fmtCount.ToString());
                foreach (short numFormat in _book._formats.Keys)
                {
                    if (numFormat >= 176)
                    {
                        writer.WriteStartElement("numFmt");
                        writer.WriteAttributeString("numFmtId", numFormat.ToString());
                        writer.WriteAttributeString("formatCode", _book._formats[numFormat]);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
            List<XLStyle> styles = new List<XLStyle>();
            List<XLStyle> borders = new List<XLStyle>();
            List<XLStyle> fonts = new List<XLStyle>();
            List<XLStyle> fills = new List<XLStyle>();
            // The first two fills are always a plain "none" fill and the gray125 pattern, so fill
            // ids 0 and 1 are fixed.
            XLStyle styleFill1 = new XLStyle(_book);
            XLStyle styleFill2 = new XLStyle(_book);
            styleFill2.BackPattern = XLPatternEnum.Gray12;
            fills.Add(styleFill1);
            fills.Add(styleFill2);
            XLFont defFont = null;
            //Building distinct FONTS, FILLS, BORDERS and STYLES
            for (int i = 0; i < _book._styles.Count; i++)
            {
                XLStyle xlf = _book._styles[i];
                if (!xlf.IsStyleXF) styles.Add(xlf);
                bool find = false;
                foreach (XLStyle f in fonts)
                {
                    if (IsEqualStyleFont(xlf, f))
                    {
                        find = true;
                        break;
                    }
                }
                // A style without its own font is recorded only after some earlier style has given
                // a font. It then takes that first font as the default when the fonts are written.
                if (xlf.Font != null || defFont != null)
                {
                    if (!find)
                    {
                        if (defFont == null) defFont = xlf._font;
                        fonts.Add(xlf);
                    }
                }
                bool find2 = false;
                foreach (XLStyle f in fills)
                {
                    if (IsEqualStyleFill(xlf, f))
                    {
                        find2 = true;
                        break;
                    }
                }
                // Styles at index 20 or below never add a fill of their own. They get the id of
                // the first equal fill already listed, or 0.
                if (!find2 && i > 20)
                    fills.Add(xlf);
                bool find3 = false;
                foreach (XLStyle f in borders)
                {
                    if (IsEqualStyleBorder(xlf, f))
                    {
                        find3 = true;
                        break;
                    }
                }
                if (!find3)
                {
                    borders.Add(xlf);
                }
            }
            //Saving FONTS
            writer.WriteStartElement("fonts");
            writer.WriteAttributeString("count", fonts.Count.ToString());
            foreach (XLStyle xls in fonts)
            {
                // Each listed font is written from the book's font table entry that equals it. A
                // font with no equal entry there is skipped, which would leave fewer font elements
                // than the count says.
                XLFont xlf = xls._font != null ? xls._font : defFont;
                for (int i = 0; i < _book._fonts.Count; i++)
                {
                    XLFont xlf2 = _book._fonts[i];
                    if (xlf2.Equals(xlf))
                    {
                        WriteFont(writer, xlf2);
                        break;
                    }
                }
            }
            writer.WriteEndElement();
            //Saving FILLS
            writer.WriteStartElement("fills");
            writer.WriteAttributeString("count", fills.Count.ToString());
            foreach (XLStyle xls in fills)
            {
                writer.WriteStartElement("fill");
                writer.WriteStartElement("patternFill");
                writer.WriteAttributeString("patternType", GetPatternName(xls.BackPattern));
                if (!XLStyle.IsTransparent(xls.BackColor))
                {
                    WriteColor(writer, "fgColor", xls.BackColor);
                }
                if (!XLStyle.IsTransparent(xls.PatternColor))
                {
                    WriteColor(writer, "bgColor", xls.PatternColor, false, false);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            //Saving BORDERS
            writer.WriteStartElement("borders");
            writer.WriteAttributeString("count", borders.Count.ToString());
            foreach (XLStyle xls in borders)
            {
                writer.WriteStartElement("border");
                #region set diagonal
                if ((byte)xls.Diagonal != (byte)XLDiagonalFlags.None)
                {
                    switch (xls.Diagonal)
                    {
                        case XLDiagonalFlags.Forward:
                            writer.WriteAttributeString("diagonalDown", "1");
                            break;
                        case XLDiagonalFlags.Backward:
                            writer.WriteAttributeString("diagonalUp", "1");
                            break;
                    }
                }
                #endregion
                #region set left
                writer.WriteStartElement("left");
                if ((byte)xls.BorderLeft != (byte)XLLineStyleEnum.None)
                {
                    writer.WriteAttributeString("style", GetBorderStyle(xls.BorderLeft));
                    if (!XLStyle.IsTransparent(xls.BorderColorLeft))
                    {
                        WriteColor(writer, "color", xls.BorderColorLeft);
                    }
                }
                writer.WriteEndElement();
                #endregion
                #region set right
                writer.WriteStartElement("right");
                if ((byte)xls.BorderRight != (byte)XLLineStyleEnum.None)
                {
                    writer.WriteAttributeString("style", GetBorderStyle(xls.BorderRight));
                    if (!XLStyle.IsTransparent(xls.BorderColorRight))
                    {
                        WriteColor(writer, "color", xls.BorderColorRight);
                    }
                }
                writer.WriteEndElement();
                #endregion
                #region set top
                writer.WriteStartElement("top");
                if ((byte)xls.BorderTop != (byte)XLLineStyleEnum.None)
                {
                    writer.WriteAttributeString("style", GetBorderStyle(xls.BorderTop));
                    if (!XLStyle.IsTransparent(xls.BorderColorTop))
                    {
                        WriteColor(writer, "color", xls.BorderColorTop);
                    }
                }
                writer.WriteEndElement();
                #endregion
                #region set bottom
                writer.WriteStartElement("bottom");
                if ((byte)xls.BorderBottom != (byte)XLLineStyleEnum.None)
                {
                    writer.WriteAttributeString("style", GetBorderStyle(xls.BorderBottom));
                    if (!XLStyle.IsTransparent(xls.BorderColorBottom))
                    {
                        WriteColor(writer, "color", xls.BorderColorBottom);
                    }
                }
                writer.WriteEndElement();
                #endregion
                #region set diagonal
                writer.WriteStartElement("diagonal");
                if ((byte)xls.DiagonalStyle != (byte)XLLineStyleEnum.None)
                {
                    writer.WriteAttributeString("style", GetBorderStyle(xls.DiagonalStyle));
                    if (!XLStyle.IsTransparent(xls.DiagonalColor))
                    {
                        WriteColor(writer, "color", xls.DiagonalColor);
                    }
                }
                writer.WriteEndElement();
                #endregion
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            //Saving sellaRexXfs
            writer.WriteStartElement("sellaRexXfs");
            // The single sellaRexXfs entry is written with xfId -1. This leaves out xfId,
            // applyAlignment, applyProtection and the protection element, which only cell formats
            // carry.
            this.WriteCellXF(writer, new XLStyle(_book), 0, 0, 0, -1);
            writer.WriteEndElement();
            //Saving STYLES
            writer.WriteStartElement("cellXfs");
            writer.WriteAttributeString("count", styles.Count.ToString());
            for (int i = 0; i < styles.Count; i++)
            {
                XLStyle xls = styles[i];
                int fontId = 0;
                // Ids that are not found stay 0, which points at the first font, the "none" fill
                // and the first border.
                for (int k = 0; k < fonts.Count; k++)
                {
                    XLStyle xls2 = fonts[k];
                    if (IsEqualStyleFont(xls, xls2))
                    {
                        fontId = k;
                        break;
                    }
                }
                int fillId = 0;
                for (int k = 0; k < fills.Count; k++)
                {
                    XLStyle xls2 = fills[k];
                    if (IsEqualStyleFill(xls, xls2))
                    {
                        fillId = k;
                        break;
                    }
                }
                int borderId = 0;
                for (int k = 0; k < borders.Count; k++)
                {
                    XLStyle xls2 = borders[k];
                    if (IsEqualStyleBorder(xls, xls2))
                    {
                        borderId = k;
                        break;
                    }
                }
                WriteCellXF(writer, xls, fontId, fillId, borderId, 0);
            }
            writer.WriteEndElement();
            //Saving SellaRexs
            writer.WriteStartElement("sellaRexs");
            writer.WriteAttributeString("count", "1");
            writer.WriteStartElement("sellaRex");
            writer.WriteAttributeString("name", "Normal");
            writer.WriteAttributeString("xfId", "0");
            writer.WriteAttributeString("builtinId", "0");
            writer.WriteEndElement();
            writer.WriteEndElement();
            //Saving Dxfs
            writer.WriteStartElement("dxfs");
            // Differential formats are collected from every sheet in sheet order, one per rule.
            // SaveSheet hands out dxfId from _idDxf in exactly this order. The two loops must walk
            // the sheets, formattings and rules the same way for the ids to match.
            List<XLConditionalFormattingRule> rules = new List<XLConditionalFormattingRule>();
            foreach (object sheet in _book.Sheets)
            {
                if (sheet is XLSheet)
                {
                    foreach (XLConditionalFormatting xlcf in ((XLSheet)sheet).ConditionalFormattings)
                    {
                        rules.AddRange(xlcf.Rules);
                    }
                }
            }
            writer.WriteAttributeString("count", rules.Count.ToString());
            foreach (XLConditionalFormattingRule rule in rules)
            {
                writer.WriteStartElement("dxf");
                if (rule.Font != null)
                {
                    writer.WriteStartElement("font");
                    if (rule.Font.Bold)
                    {
                        writer.WriteStartElement("b");
                        writer.WriteEndElement();
                    }
                    if (rule.Font.Italic)
                    {
                        writer.WriteStartElement("i");
                        writer.WriteEndElement();
                    }
                    if ((byte)rule.Font.Underline != (byte)XLUnderlineStyle.None)
                    {
                        writer.WriteStartElement("u");
                        if (rule.Font.Underline != XLUnderlineStyle.Single)
                        {
                            writer.WriteAttributeString("val", GetUnderlineStyleName(rule.Font.Underline));
                        }
                        writer.WriteEndElement();
                    }
                    if (rule.Font.Strikeout)
                    {
                        writer.WriteStartElement("strike");
                        writer.WriteEndElement();
                    }
                    if (!XLStyle.IsTransparent(rule.Font.FontColor))
                    {
                        WriteColor(writer, "color", rule.Font.FontColor);
                    }
                    writer.WriteEndElement();
                }
                if (rule.Pattern != null)
                {
                    writer.WriteStartElement("fill");
                    writer.WriteStartElement("patternFill");

                    if ((short)rule.Pattern.Pattern != (short)XLPatternEnum.None)
                    {
                        writer.WriteAttributeString("patternType", GetPatternName(rule.Pattern.Pattern));
                    }
                    if (!XLStyle.IsTransparent(rule.Pattern.ForeColor) && !XLStyle.IsAuto(rule.Pattern.ForeColor))
                    {
                        WriteColor(writer, "fgColor", rule.Pattern.ForeColor);
                    }
                    if (!XLStyle.IsTransparent(rule.Pattern.BackColor))
                    {
                        WriteColor(writer, "bgColor", rule.Pattern.BackColor);
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                if (rule.Border != null)
                {
                    writer.WriteStartElement("border");
                    writer.WriteStartElement("left");
                    if ((byte)rule.Border.LeftBorder != (byte)XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetBorderStyle(rule.Border.LeftBorder));
                        WriteColor(writer, "color", rule.Border.LeftColor, true);
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("right");
                    if ((byte)rule.Border.RightBorder != (byte)XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetBorderStyle(rule.Border.RightBorder));
                        WriteColor(writer, "color", rule.Border.RightColor, true);
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("top");
                    if ((byte)rule.Border.TopBorder != (byte)XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetBorderStyle(rule.Border.TopBorder));
                        WriteColor(writer, "color", rule.Border.TopColor, true);
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("bottom");
                    if ((byte)rule.Border.BottomBorder != (byte)XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetBorderStyle(rule.Border.BottomBorder));
                        WriteColor(writer, "color", rule.Border.BottomColor, true);
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("vertical");
                    if ((byte)rule.Border.DiagonalStyle != (byte)XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetBorderStyle(rule.Border.DiagonalStyle));
                        WriteColor(writer, "color", rule.Border.DiagonalColor, true);
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("horizontal");
                    if ((byte)rule.Border.DiagonalStyle != (byte)XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetBorderStyle(rule.Border.DiagonalStyle));
                        WriteColor(writer, "color", rule.Border.DiagonalColor, true);
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("tableStyles");
            writer.WriteAttributeString("count", "0");
            writer.WriteAttributeString("defaultTableStyle", "TableStyleMedium9");
            writer.WriteEndElement();
            // Indexed colors are written only when the palette has more than 8 entries. Otherwise
            // the reader keeps its own indexed colors.
            if (_book.Palette != null && _book.Palette.Length > 8)
            {
                writer.WriteStartElement("colors");
                writer.WriteStartElement("indexedColors");

                for (int i = 0; i < _book.Palette.Length; i++)
                {
                    writer.WriteStartElement("rgbColor");
                    writer.WriteAttributeString("rgb", XLStyle.GetHexColor(_book.Palette[i]));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            //End Of Style Sheet
            writer.WriteEndElement();

            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes one xf element. numFmtId is 0 when the style has no format. The apply flags are
        /// written only for non-zero ids, and alignment only when some value differs from the
        /// defaults: no wrap, no rotation, no indent, no shrink, inherited direction, general
        /// horizontal alignment and bottom vertical alignment.
        /// </summary>
        private void WriteCellXF(XmlWriter writer, XLStyle xls, int fontId, int fillId, int borderId, int xfId)
        {
            writer.WriteStartElement("xf");
            int numId = (xls.Format != string.Empty) ? xls.GetFormatIndex() : 0;
            writer.WriteAttributeString("numFmtId", numId.ToString());
            writer.WriteAttributeString("fontId", fontId.ToString());
            writer.WriteAttributeString("fillId", fillId.ToString());
            writer.WriteAttributeString("borderId", borderId.ToString());
            if (xfId >= 0)
            {
                writer.WriteAttributeString("xfId", xfId.ToString());
            }
            if (fontId != 0) writer.WriteAttributeString("applyFont", "1");
            if (fillId != 0) writer.WriteAttributeString("applyFill", "1");
            if (borderId != 0) writer.WriteAttributeString("applyBorder", "1");
            if (numId != 0) writer.WriteAttributeString("applyNumberFormat", "1");
            bool writeAlignment = !(!xls.WordWrap &&
                xls.Rotation == 0 &&
                xls.Indent == 0 &&
                !xls.ShrinkToFit &&
                (byte)xls.Direction == (byte)XLTextDirectionEnum.Inherit &&
                ((xls.AlignHorz == XLAlignHorzEnum.Undefined || xls.AlignHorz == XLAlignHorzEnum.General) &&
                (xls.AlignVert == XLAlignVertEnum.Undefined || xls.AlignVert == XLAlignVertEnum.Bottom)));
            if (writeAlignment && xfId >= 0)
            {
                writer.WriteAttributeString("applyAlignment", "1");
            }
            if (!xls.Locked && xfId >= 0)
            {
                writer.WriteAttributeString("applyProtection", "1");
            }
            if (writeAlignment)
            {
                writer.WriteStartElement("alignment");
                if (xls.AlignHorz != XLAlignHorzEnum.Undefined && xls.AlignHorz != XLAlignHorzEnum.General)
                {
                    writer.WriteAttributeString("horizontal", GetAlignmentHorzName(xls.AlignHorz));
                }
                if (xls.AlignVert != XLAlignVertEnum.Undefined && xls.AlignVert != XLAlignVertEnum.Bottom)
                {
                    writer.WriteAttributeString("vertical", GetAlignmentVertName(xls.AlignVert));
                }
                // Rotation is left out for Fill and Selection (centerContinuous) horizontal
                // alignment.
                if (xls.Rotation != 0 && xls.AlignHorz != XLAlignHorzEnum.Fill && xls.AlignHorz != XLAlignHorzEnum.Selection)
                {
                    writer.WriteAttributeString("textRotation", xls.Rotation.ToString());
                }
                if (xls.ShrinkToFit)
                {
                    writer.WriteAttributeString("shrinkToFit", "1");
                }
                if ((byte)xls.Direction != (byte)XLTextDirectionEnum.Inherit)
                {
                    writer.WriteAttributeString("readingOrder", ((byte)xls.Direction).ToString());
                }
                if (xls.WordWrap)
                {
                    writer.WriteAttributeString("wrapText", "1");
                }
                if (xls.Indent != 0)
                {
                    writer.WriteAttributeString("indent", xls.Indent.ToString());
                }
                writer.WriteEndElement();
            }
            // Only unlocked cells get a protection element, since locked is the default.
            if (!xls.Locked && xfId >= 0)
            {
                writer.WriteStartElement("protection");
                writer.WriteAttributeString("locked", "0");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private void SaveWorkBook(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "workbook", _nsMain);
            writer.WriteAttributeString("xmlns", _nsMain);
            writer.WriteAttributeString("xmlns", "r", null, _nsOfficeRelationships);
            // File Version
            writer.WriteStartElement("fileVersion");
            writer.WriteAttributeString("appName", "xl");
            writer.WriteAttributeString("lastEdited", "4");
            writer.WriteAttributeString("lowestEdited", "4");
            writer.WriteAttributeString("rupBuild", "4505");
            // The macro project GUID is written in braces, in upper case, and only for
            // macro-enabled books that have one.
            if (_book.FileFormat == FileFormat.OpenXmlMacro && _book.vbaCodeGuid != Guid.Empty) writer.WriteAttributeString("codeName", _book.vbaCodeGuid.ToString("B").ToUpper());
            writer.WriteEndElement();

            writer.WriteStartElement("workbookPr");
            if (_book.FileFormat == FileFormat.OpenXmlMacro && !string.IsNullOrEmpty(_book.vbaCodeName)) writer.WriteAttributeString("codeName", _book.vbaCodeName);
            writer.WriteEndElement();
            writer.WriteStartElement("bookViews");
            writer.WriteStartElement("workbookView");
            writer.WriteAttributeString("xWindow", "100");
            writer.WriteAttributeString("yWindow", "100");
            writer.WriteAttributeString("windowWidth", "9000");
            writer.WriteAttributeString("windowHeight", "8000");
            // firstSheet and activeTab are omitted at 0, which is their default.
            if (_book.Sheets.FirstIndex > 0)
            {
                writer.WriteAttributeString("firstSheet", _book.Sheets.FirstIndex.ToString());
            }
            if (_book.Sheets.SelectedIndex > 0)
            {
                writer.WriteAttributeString("activeTab", _book.Sheets.SelectedIndex.ToString());
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("sheets");
            for (int i = 0; i < _book.Sheets.Count; ++i)
            {
                string r_id = (i + 1).ToString();
                XLSheet sheet = _book.Sheets[i];
                writer.WriteStartElement("sheet");
                writer.WriteAttributeString("name", sheet.Name);
                writer.WriteAttributeString("sheetId", r_id);
                if (!sheet.Visible)
                {
                    writer.WriteAttributeString("state", "hidden");
                }
                // The relationship id is rId plus the 1-based sheet position.
                // SaveWorkBookRelations assigns the same numbers.
                writer.WriteAttributeString("r", "id", _nsOfficeRelationships, "rId" + r_id);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // NamedRanges
            if (_book.NamedRanges.Count > 0)
            {
                writer.WriteStartElement("definedNames");
                foreach (XLNamedRange range in _book.NamedRanges)
                {
                    // Only named ranges that are corrected and carry cell references are written.
                    if (range.Corrected && !range.IsNameOnly)
                    {
                        writer.WriteStartElement("definedName");
                        writer.WriteAttributeString("name", NamedRangeToString(range));
                        if (range.Comment.Length > 0)
                        {
                            writer.WriteAttributeString("comment", range.Comment);
                        }
                        if (range.TabSheet > 0)
                        {
                            // TabSheet is 1-based, with 0 meaning the name belongs to the whole
                            // workbook. localSheetId is 0-based.
                            writer.WriteAttributeString("localSheetId", (range.TabSheet - 1).ToString());
                        }
#if WINDOWS_UWP
                        if ((range.Options & NamedRangeFlags.HiddenName) != 0)
#else
                        if ((range.Options & XLNamedRange.NamedRangeFlags.HiddenName) != 0)
#endif
                        {
                            writer.WriteAttributeString("hidden", "1");
                        }
                        StringBuilder sb = new StringBuilder();
                        foreach (XLCellRange area in range.CellRanges)
                        {
                            if (sb.Length > 0) sb.Append(',');
                            sb.Append(area.ToString());
                        }
                        writer.WriteValue(sb.ToString());
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
            // CalcPr
            string calcMode;
            switch (_book.CalculationMode)
            {
                case CalculationMode.Manual:
                    calcMode = "manual";
                    break;

                case CalculationMode.AutoNoTable:
                    calcMode = "autoNoTable";
                    break;

                case CalculationMode.Auto:
                default:
                    calcMode = "auto";
                    break;
            }
            writer.WriteStartElement("calcPr");
            writer.WriteAttributeString("calcId", "124519");
            writer.WriteAttributeString("calcMode", calcMode);
            writer.WriteEndElement();
            // WebPublishing
            writer.WriteStartElement("webPublishing");
            // The code page comes from the current UI culture of the saving thread, not from the
            // workbook.
            writer.WriteAttributeString("codePage", C1XLBook.GetCodePage(CultureInfo.CurrentUICulture).ToString());
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }


        private void SaveWorkBookRelations(XmlWriter writer, bool vml, bool sharedStringTable)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Relationships", _nsRelationships);
            writer.WriteAttributeString("xmlns", _nsRelationships);

            // Sheet relationships count down: sheet i gets rId(Count - i) and target sheet(Count -
            // i). Every sheetN therefore ends up as rIdN, which is the r:id SaveWorkBook wrote for
            // the Nth sheet. For example, with 3 sheets the loop writes rId3, rId2 and rId1.
            for (int i = 0; i < _book.Sheets.Count; i++)
            {
                string sheetIndexRef = (_book.Sheets.Count - i).ToString();
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + sheetIndexRef);
                writer.WriteAttributeString("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet");
                writer.WriteAttributeString("Target", "worksheets/sheet" + sheetIndexRef + ".xml");
                writer.WriteEndElement();
            }

            string[,] rels = new string[,]{
				{"vbaProject.bin",    "http://schemas.microsoft.com/office/2006/relationships/vbaProject"},
				{"calcChain.xml",     "http://schemas.openxmlformats.org/officeDocument/2006/relationships/calcChain"},
				{"sharedStrings.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings"},
				{"styles.xml",        "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles"},
				{"theme/theme1.xml",  "http://schemas.openxmlformats.org/officeDocument/2006/relationships/theme"}
			};
            int rel_size = rels.GetLength(0);
            // The other relationships count down from above the sheet ids. The counter only drops
            // for rows actually written, so no id is repeated and none falls to the sheet count or
            // below. For example, with 2 sheets, a shared string table and a macro project: id = 2
            // + 5 - 1 - 0 = 6. That gives vbaProject rId6, sharedStrings rId5, styles rId4 and
            // theme rId3.
            int id = _book.Sheets.Count + rel_size - (!vml ? 1 : 0) - (!sharedStringTable ? 1 : 0);
            for (int i = 0; i < rel_size; i++)
            {
                string target = rels[i, 0];
                if (target == "calcChain.xml" && !vml) continue;
                if (target == "vbaProject.bin" && !(_book.FileFormat == FileFormat.OpenXmlMacro && _book.vbaCodeGuid!=Guid.Empty)) continue;
                if (target == "sharedStrings.xml" && !sharedStringTable) continue;
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + id);
                writer.WriteAttributeString("Type", rels[i, 1]);
                writer.WriteAttributeString("Target", this.CorrectTarget(target));
                writer.WriteEndElement();
                id--;
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes one worksheet and returns the relationship targets it refers to: external
        /// hyperlinks first, in rId order. Save appends the drawing entries afterwards in the order
        /// used for the ids at the end of this method.
        /// </summary>
        internal HLinkPositionCollection SaveSheet(XmlWriter writer, XLSheet sheet)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "worksheet", _nsMain);
            writer.WriteAttributeString("xmlns", _nsMain);
            writer.WriteAttributeString("xmlns", "r", null, _nsOfficeRelationships);
            Prepare prep = Prepares[_book.Sheets.IndexOf(sheet)];
            XLPrintSettings ps = sheet.PrintSettings;
            //< sheetPr >
            writer.WriteStartElement("sheetPr");
            // codeName is written only for names of 1 to 32 characters that do not start with a
            // digit and contain no punctuation. In .NET, underscore and hyphen count as
            // punctuation.
            if (sheet.Name.Length > 0 && sheet.Name.Length <= 32)
            {
                int count = 0;
                foreach (char ch in sheet.Name)
                {
                    if ((count == 0 && char.IsDigit(ch)) || char.IsPunctuation(ch)) break;
                    count++;
                }
                if (count == sheet.Name.Length)
                {
                    writer.WriteAttributeString("codeName", sheet.Name);
                }
            }
            if (!XLStyle.IsTransparent(sheet.TabColor))
            {
                WriteColor(writer, "tabColor", sheet.TabColor);
            }
            if (ps.AutoScale)
            {
                writer.WriteStartElement("pageSetUpPr");
                writer.WriteAttributeString("fitToPage", "1");
                writer.WriteEndElement();
            }
            if (!ps.OutlinesBelow || !ps.OutlinesRight)
            {
                writer.WriteStartElement("outlinePr");
                if (!ps.OutlinesBelow)
                {
                    writer.WriteAttributeString("summaryBelow", "0");
                }
                if (!ps.OutlinesRight)
                {
                    writer.WriteAttributeString("summaryRight", "0");
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // Range
            writer.WriteStartElement("dimension");
            writer.WriteAttributeString("ref", GetCellValue(prep.MinRow, prep.MinCol) + ":" + GetCellValue(prep.MaxRow, prep.MaxCol));
            writer.WriteEndElement();
            // SheetViews
            writer.WriteStartElement("sheetViews");
            writer.WriteStartElement("sheetView");
            if (!sheet.ShowGridLines)
                writer.WriteAttributeString("showGridLines", "0");
            if (!sheet.ShowHeaders)
                writer.WriteAttributeString("showRowColHeaders", "0");
            if (sheet.PageBreakPreview)
                writer.WriteAttributeString("view", "pageBreakPreview");
            if (!sheet.ShowZeros)
                writer.WriteAttributeString("showZeros", "0");
            if (sheet.Scale != 100)
                writer.WriteAttributeString("zoomScale", sheet.Scale.ToString());
            if (sheet.Book.Sheets.IndexOf(sheet) == sheet.Book.Sheets.SelectedIndex)
                writer.WriteAttributeString("tabSelected", "1");
            // A grid color turns off the default grid color and refers to the palette index of the
            // color.
            if (!XLStyle.IsTransparent(sheet.GridColor))
            {
                writer.WriteAttributeString("defaultGridColor", "0");
                writer.WriteAttributeString("colorId", sheet.Book.IndexFromColor(sheet.GridColor).ToString());
            }
            writer.WriteAttributeString("workbookViewId", "0");
            if (sheet.Rows.Frozen > 0 || sheet.Columns.Frozen > 0)
            {
                int cols = sheet.Columns.Frozen;
                int rows = sheet.Rows.Frozen;
                int topRow = sheet.TopRow;
                int leftCol = sheet.LeftColumn;
                // When the scroll position lies beyond the frozen rows or columns, the view's
                // top-left cell is placed at the frozen split.
                if (rows < topRow || cols < leftCol)
                {
                    writer.WriteAttributeString("topLeftCell", GetCellValue(rows, cols));
                }
                writer.WriteStartElement("pane");
                if (cols > 0)
                {
                    writer.WriteAttributeString("xSplit", cols.ToString());
                }
                if (rows > 0)
                {
                    writer.WriteAttributeString("ySplit", rows.ToString());
                }
                writer.WriteAttributeString("topLeftCell", GetCellValue(topRow, leftCol));
                switch (sheet.PaneIndex)
                {
                    case XLSheet.PaneIndexEnum.HorizSplit:
                        writer.WriteAttributeString("activePane", "bottomLeft");
                        break;
                    case XLSheet.PaneIndexEnum.VertSplit:
                        writer.WriteAttributeString("activePane", "topRight");
                        break;
                    case XLSheet.PaneIndexEnum.TwoSplit:
                        writer.WriteAttributeString("activePane", "bottomRight");
                        break;
                    case XLSheet.PaneIndexEnum.NoSplit:
                        break;
                }
                writer.WriteAttributeString("state", "frozen");
                writer.WriteEndElement();
            }
            if (sheet.SelectedCells.Count > 0)
            {
                int active_index = sheet.SelectedCells.ActiveIndex;
                string bActiveCell = string.Empty;
                string activeCellTopLeft = string.Empty;
                string activeCellTopRight = string.Empty;
                string activeCellBottomLeft = string.Empty;
                string activeCellBottomRight = string.Empty;
                StringBuilder topLeft = new StringBuilder();
                StringBuilder topRight = new StringBuilder();
                StringBuilder bottomLeft = new StringBuilder();
                StringBuilder bottomRight = new StringBuilder();
                for (int i = 0; i < sheet.SelectedCells.Count; i++)
                {
                    XLCellRange range = sheet.SelectedCells[i];
                    // Selected ranges are grouped by the pane they fall in. Any sheet prefix is
                    // removed. The first cell of the range at ActiveIndex, or else the first range
                    // seen, becomes that pane's active cell. Ranges in one pane are joined with
                    // spaces for sqref.
                    string str = range.ToCellString();
                    int index = str.IndexOf('!');
                    if (index != -1)
                    {
                        str = str.Substring(index + 1);
                    }
                    bActiveCell = str;
                    XLSheet.PaneEnum pane = sheet.GetPane(range);
                    // The last selected range may be moved into the pane that matches the split
                    // type, when that pane has no selection of its own yet.
                    if (!string.IsNullOrEmpty(str) && (i == (sheet.SelectedCells.Count - 1)))
                    {
                        switch (sheet.PaneIndex)
                        {
                            case XLSheet.PaneIndexEnum.HorizSplit:
                                if (!str.Equals(topLeft) && bottomLeft.Length == 0)
                                {
                                    pane = XLSheet.PaneEnum.BottomLeft; 
                                }
                                break;
                            case XLSheet.PaneIndexEnum.VertSplit:
                                if (!str.Equals(topLeft) && topRight.Length == 0)
                                {
                                    pane = XLSheet.PaneEnum.TopRight; 
                                }
                                break;
                            case XLSheet.PaneIndexEnum.TwoSplit:                               
                                if (!str.Equals(activeCellBottomLeft) && bottomRight.Length == 0)
                                {
                                    pane = XLSheet.PaneEnum.BottomRight;
                                }
                                break;
                        }
                    }
                    switch (pane)
                    {
                        case XLSheet.PaneEnum.TopLeft:
                            if ((i == active_index) || (activeCellTopLeft == string.Empty))
                            {
                                activeCellTopLeft = str.Split(':')[0];
                            }
                            if (topLeft.Length > 0)
                            {
                                topLeft.Append(' ');
                            }
                            topLeft.Append(str);
                            break;
                        case XLSheet.PaneEnum.TopRight:
                            if ((i == active_index) || (activeCellTopRight == string.Empty))
                            {
                                activeCellTopRight = str.Split(':')[0];
                            }
                            if (topRight.Length > 0)
                            {
                                topRight.Append(' ');
                            }
                            topRight.Append(str);
                            break;
                        case XLSheet.PaneEnum.BottomLeft:
                            if ((i == active_index) || (activeCellBottomLeft == string.Empty))
                            {
                                activeCellBottomLeft = str.Split(':')[0];
                            }
                            if (bottomLeft.Length > 0)
                            {
                                bottomLeft.Append(' ');
                            }
                            bottomLeft.Append(str);
                            break;
                        case XLSheet.PaneEnum.BottomRight:
                            if ((i == active_index) || (activeCellBottomRight == string.Empty))
                            {
                                activeCellBottomRight = str.Split(':')[0];
                            }
                            if (bottomRight.Length > 0)
                            {
                                bottomRight.Append(' ');
                            }
                            bottomRight.Append(str);
                            break;
                    }
                }
                bool nullInfo = false;
                if (topLeft.Length > 0)
                {
                    writer.WriteStartElement("selection");
                    if (bActiveCell.Equals(topLeft.ToString()))
                    {
                        switch (sheet.PaneIndex)
                        {
                            case XLSheet.PaneIndexEnum.HorizSplit:
                                writer.WriteAttributeString("pane", "bottomLeft");
                                break;
                            case XLSheet.PaneIndexEnum.VertSplit:
                                writer.WriteAttributeString("pane", "topRight");
                                break;
                            case XLSheet.PaneIndexEnum.TwoSplit:
                                break;
                            case XLSheet.PaneIndexEnum.NoSplit:
                                break;
                        }
                        nullInfo = true;
                    }
                    bottomLeft.Remove(0, bottomLeft.Length);
                    if (!string.IsNullOrEmpty(activeCellTopLeft))
                    {
                        if ((sheet.PaneIndex != XLSheet.PaneIndexEnum.NoSplit))
                            writer.WriteAttributeString("activeCell", activeCellTopLeft);
                    }
                    if ((active_index > 0) && (topRight.Length == 0) && (bottomLeft.Length == 0) && (bottomRight.Length == 0))
                    {
                        writer.WriteAttributeString("activeCellId", active_index.ToString());
                    }
                    writer.WriteAttributeString("sqref", topLeft.ToString());
                    writer.WriteEndElement();
                }
                if (!nullInfo)
                {
                    if ((topRight.Length > 0) || (sheet.PaneIndex == XLSheet.PaneIndexEnum.VertSplit) || (sheet.PaneIndex == XLSheet.PaneIndexEnum.NoSplit))
                    {
                        writer.WriteStartElement("selection");
                        writer.WriteAttributeString("pane", "topRight");
                        if (!string.IsNullOrEmpty(activeCellTopRight) && (sheet.PaneIndex == XLSheet.PaneIndexEnum.VertSplit))
                        {
                            writer.WriteAttributeString("activeCell", activeCellTopRight);
                        }
                        else if ((topRight.Length >0) && topRight.ToString().Equals(activeCellTopRight))
                        {
                            writer.WriteAttributeString("activeCell", activeCellTopRight);
                        }
                        if (topRight.Length > 0)
                        {
                            writer.WriteAttributeString("sqref", topRight.ToString());
                        }                       
                        writer.WriteEndElement();
                    }
                }
                if (!nullInfo)
                {
                    if ((bottomLeft.Length > 0) || (sheet.PaneIndex == XLSheet.PaneIndexEnum.HorizSplit) || (sheet.PaneIndex == XLSheet.PaneIndexEnum.NoSplit))
                    {
                        writer.WriteStartElement("selection");
                        writer.WriteAttributeString("pane", "bottomLeft");
                        if (!string.IsNullOrEmpty(activeCellBottomLeft) && (sheet.PaneIndex == XLSheet.PaneIndexEnum.HorizSplit))
                        {
                            writer.WriteAttributeString("activeCell", activeCellBottomLeft);
                        }
                        else if ((bottomLeft.Length > 0 )&& bottomLeft.ToString().Equals(activeCellBottomLeft))
                        {
                            writer.WriteAttributeString("activeCell", activeCellBottomLeft);
                        }
                        if (bottomLeft.Length > 0)
                        {
                            writer.WriteAttributeString("sqref", bottomLeft.ToString());
                        }                      
                        writer.WriteEndElement();
                    }
                }
                if ((bottomRight.Length > 0) || (sheet.PaneIndex == XLSheet.PaneIndexEnum.NoSplit))
                {
                    writer.WriteStartElement("selection");
                    writer.WriteAttributeString("pane", "bottomRight");
                    if (!string.IsNullOrEmpty(activeCellBottomRight))
                    {
                        writer.WriteAttributeString("activeCell", activeCellBottomRight);
                    }
                    if(bottomRight.Length > 0)
                    {
                        writer.WriteAttributeString("sqref", bottomRight.ToString());
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteEndElement(); // </sheetViews>
            // SheetFormatPr
            writer.WriteStartElement("sheetFormatPr");
            // Widths are stored in twips and written in characters. For example, with TwipsPerChar
            // at 256, a default width of 2048 twips is written as 8.
            float f = (float)sheet.DefaultColumnWidth / (float)_book.TwipsPerChar;
            writer.WriteAttributeString("defaultColWidth", f.ToString(CultureInfo.InvariantCulture));
            // Heights are stored in twips and written in points, so 255 twips is 12.75. Any other
            // value, or flag 0x1000, marks the default height as custom.
            float f2 = (float)(sheet.DefaultRowHeight) / 20;
            writer.WriteAttributeString("defaultRowHeight", f2.ToString(CultureInfo.InvariantCulture));
            if ((f2 != 12.75) || ((sheet._defRowHeightFlags & 0x1000) != 0))
            {
                writer.WriteAttributeString("customHeight", "1");
            }
            if(sheet.RowMaxLevel>0)
            {
                writer.WriteAttributeString("outlineLevelRow", sheet.RowMaxLevel.ToString());
            }
            if (sheet.ColumnMaxLevel > 0)
            {
               writer.WriteAttributeString("outlineLevelCol", sheet.ColumnMaxLevel.ToString());
            }
            writer.WriteEndElement();
            // Columns
            List<XLStyle> styles = new List<XLStyle>();
            foreach (XLStyle xls in _book._styles)
            {
                if (!xls.IsStyleXF) styles.Add(xls);
            }
            Extreme extreme = null;
            List<Extreme> extremes = new List<Extreme>();
            // Consecutive columns with the same visibility, width, style object and outline level
            // are merged into one col element. A column with all default values ends the run. For
            // example, columns 2 to 4 at one custom width become min=3 max=5.
            for (int i = 0; i < sheet.Columns.Count; i++)
            {
                XLColumn column = sheet.Columns[i];
                if (extreme != null)
                {
                    XLColumn column_prev = sheet.Columns[extreme.Position];
                    if (column_prev.Visible == column.Visible &&
                        column_prev.Width == column.Width &&
                        column_prev._style == column._style &&
                        column_prev.OutlineLevel == column.OutlineLevel)
                    {
                        extreme.Maximum++;
                        continue;
                    }
                }
                if (column.Visible && column.Width == -1 && column._style == null && column.OutlineLevel == 0)
                {
                    extreme = null;
                    continue;
                }
                extreme = new Extreme(i, i, i);
                extremes.Add(extreme);
            }
            if (extremes.Count > 0)
            {
                writer.WriteStartElement("cols");
                foreach (Extreme ext in extremes)
                {
                    writer.WriteStartElement("col");
                    XLColumn column = sheet.Columns[ext.Position];
                    writer.WriteAttributeString("min", (1 + ext.Minimum).ToString());
                    writer.WriteAttributeString("max", (1 + ext.Maximum).ToString());
                    if (!column.Visible)
                    {
                        // Hidden columns are written with width 0 and marked as a custom width.
                        writer.WriteAttributeString("width", "0");
                        writer.WriteAttributeString("hidden", "1");
                    }
                    else
                    {
                        // A width of -1 means the column uses the sheet default.
                        float width = (float)(column.Width == -1 ? sheet.DefaultColumnWidth : column.Width) / (float)_book.TwipsPerChar;
                        writer.WriteAttributeString("width", width.ToString(CultureInfo.InvariantCulture));
                    }
                    if (column.Style != null)
                    {
                        int styleColumn = styles.IndexOf(column.Style);
                        if (styleColumn != -1)
                        {
                            writer.WriteAttributeString("style", styleColumn.ToString());
                        }
                    }
                    if (column.Width != -1 || !column.Visible)
                    {
                        writer.WriteAttributeString("customWidth", "1");
                    }
                    if (column.OutlineLevel > 0)
                    {
                        writer.WriteAttributeString("outlineLevel", column.OutlineLevel.ToString());
                    }
                    if (column.Collapsed)
                    {
                        writer.WriteAttributeString("collapsed", "1");
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            int rID = 0;
            Dictionary<string, int> hLinksHashTable = new Dictionary<string, int>();
            HLinkPositionCollection hyperlinks = new HLinkPositionCollection();

            // SheetData
            writer.WriteStartElement("sheetData");
            foreach (Extreme extrem in prep.Extrimes)
            {
                int nRow = extrem.Position;
                int firstCol = extrem.Minimum;
                int lastCol = extrem.Maximum;
                // A row whose first and last column are both 0 is given the sheet-wide column span
                // from Prepare.
                if (firstCol == lastCol && lastCol == 0)
                {
                    firstCol = prep.MinCol;
                    lastCol = prep.MaxCol;
                }
                XLRow row = sheet.Rows[nRow];
                writer.WriteStartElement("row");
                writer.WriteAttributeString("r", (nRow + 1).ToString());
                writer.WriteAttributeString("spans", (firstCol + 1) + ":" + (lastCol + 1));
                if (!row.Visible) writer.WriteAttributeString("hidden", "1");
                if (row._style != null)
                {
                    int styleRow = styles.IndexOf(row._style);
                    if (styleRow != -1)
                    {
                        writer.WriteAttributeString("s", styleRow.ToString());
                        writer.WriteAttributeString("customFormat", "1");
                    }
                }
                // Row heights are in twips and written in points. A negative height means the
                // default, and no ht is written.
                if (row.Height >= 0)
                {
                    float f3 = ((float)row.Height) / 20f;
                    writer.WriteAttributeString("ht", f3.ToString(CultureInfo.InvariantCulture));
                    if (row.IsCustomHeight)
                    {
                        writer.WriteAttributeString("customHeight", "1");
                    }
                }
                if (row.IsSubtotal)
                {
                    writer.WriteAttributeString("outlineLevel", row.OutlineLevel.ToString());
                }
                if (row.Collapsed)
                {
                    writer.WriteAttributeString("collapsed", "1");
                }
                for (int j = firstCol; j <= lastCol; j++)
                {
                    XLCell cell = sheet.GetCell(nRow, j);
                    if (cell != null)
                    {
                        // A cell's style falls back to the row style and then to the column style.
                        // A cell is written only when it has a value that is not a picture, a
                        // hyperlink, a formula, or a style of its own that is not a style XF.
                        XLStyle style = cell.Style;
                        if (style == null) style = row._style;
                        if (style == null) style = sheet.Columns[j]._style;
                        if ((cell.Value != null && !(cell.Value is Image || cell.Value is XLPictureShape)) ||
                            cell.Hyperlink != null ||
                            cell._formula != null ||
                            (cell.Style != null && !cell.Style.IsStyleXF))
                        {
                            writer.WriteStartElement("c");
                            writer.WriteAttributeString("r", GetCellValue(nRow, j));
                            if (style != null && !style.IsStyleXF)
                            {
                                int styleCell = styles.IndexOf(style);
                                if (styleCell != -1)
                                {
                                    writer.WriteAttributeString("s", styleCell.ToString());
                                }
                            }
                            if (cell.Value != null || cell._formula != null)
                            {
                                WriteCellValue(writer, cell.Value, cell._formula);
                            }
                            if (cell.Hyperlink != null)
                            {
                                string hlink = cell.Hyperlink.TrimStart('#');
                                // Links are grouped by target after a leading '#', surrounding
                                // spaces, NUL, control characters 1, 8 and 9, and apostrophes are
                                // trimmed. A cell with the same target next to the right or bottom
                                // edge of an existing rectangle widens it. For example, the same
                                // link in B2 and C2 becomes one hyperlink with ref B2:C2.
                                string key = hlink.Trim(' ', '\0', (char)1, (char)8, (char)9, (char)39);
                                if (hLinksHashTable.ContainsKey(key))
                                {
                                    int pos_link = hLinksHashTable[key];
                                    if (pos_link >= 0 && pos_link < hyperlinks.Count)
                                    {
                                        HLinkPosition hLink = hyperlinks[pos_link];
                                        if (hLink.Row <= nRow && nRow <= (hLink.Row + hLink.Rows) &&
                                            hLink.Column <= j && j <= (hLink.Column + hLink.Columns))
                                        {
                                            if (j == (hLink.Column + hLink.Columns))
                                            {
                                                hLink.Columns++;
                                            }
                                            if (nRow == (hLink.Row + hLink.Rows))
                                            {
                                                hLink.Rows++;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A new target stores its index in the collection so later
                                    // cells with the same target can find its rectangle.
                                    hLinksHashTable.Add(key, hyperlinks.Count);
                                    hyperlinks.Add(new HLinkPosition(hlink, nRow, j));
                                }
                            }
                            writer.WriteEndElement();
                        }
                    }
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            if (sheet.Locked)
            {
                writer.WriteStartElement("sheetProtection");
                writer.WriteAttributeString("sheet", "1");
                writer.WriteAttributeString("objects", "1");
                writer.WriteAttributeString("scenarios", "1");
                writer.WriteEndElement();
            }
            if (sheet.MergedCells.Count > 0)
            {
                writer.WriteStartElement("mergeCells");
                writer.WriteAttributeString("count", sheet.MergedCells.Count.ToString());
                foreach (XLCellRange merge in sheet.MergedCells)
                {
                    writer.WriteStartElement("mergeCell");
                    writer.WriteAttributeString("ref", GetCellValue(merge.RowFrom, merge.ColumnFrom) + ":"
                        + GetCellValue(merge.RowTo, merge.ColumnTo));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            if (hyperlinks.Count > 0)
            {
                writer.WriteStartElement("hyperlinks");
                for (int i = 0; i < hyperlinks.Count; i++)
                {
                    HLinkPosition hLink = hyperlinks[i];
                    writer.WriteStartElement("hyperlink");
                    if (hLink.Rows > 1 || hLink.Columns > 1)
                    {
                        writer.WriteAttributeString("ref", string.Format("{0}:{1}",
                                 GetCellValue(hLink.Row, hLink.Column),
                                 GetCellValue(hLink.Row + hLink.Rows - 1, hLink.Column + hLink.Columns - 1)));
                    }
                    else
                    {
                        writer.WriteAttributeString("ref", GetCellValue(hLink.Row, hLink.Column));
                    }
                    if (IsInternalLink(hLink.HLink, sheet.Book))
                    {
                        writer.WriteAttributeString("location", hLink.HLink);
                        // Internal links are written with a location attribute and dropped from
                        // the collection. This keeps the remaining entries at the indices
                        // SaveSheetRelationships turns into rId1, rId2 and so on. The index steps
                        // back so the element now at i is not skipped.
                        hyperlinks.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        // External links take rId numbers in the order they stay in the
                        // collection. rID continues past them for the drawing, legacyDrawing and
                        // legacyDrawingHF elements at the end of the sheet.
                        writer.WriteAttributeString("r", "id", _nsOfficeRelationships, "rId" + (1 + rID));
                        rID++;
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            #region conditional formatting
            if (sheet.ConditionalFormattings.Count > 0)
            {
                // Counts the rules whose priority is not set. Those rules are given priorities
                // counting down from that number as they are written. For example, three unset
                // rules get 3, 2 and 1. The priorities are stored back on the rule objects.
                int inedx = 0;
                foreach (XLConditionalFormatting xlcf in sheet.ConditionalFormattings)
                {
                    foreach (XLConditionalFormattingRule xlrule in xlcf.Rules)
                    {
                        if (xlrule.Priority == 0)
                        {
                            inedx++;
                        }
                    }
                }
                foreach (XLConditionalFormatting xlcf in sheet.ConditionalFormattings)
                {
                    writer.WriteStartElement("conditionalFormatting");
                    writer.WriteAttributeString("sqref", xlcf.Ranges.ToString());
                    foreach (XLConditionalFormattingRule xlrule in xlcf.Rules)
                    {
                        StringBuilder sb = new StringBuilder();
                        // The operator and type are the enum names with the first letter lowered,
                        // so GreaterThan becomes "greaterThan". From ContainsText onward, the type
                        // name is also used as the operator.
                        sb.Append(xlrule.Operator);
                        sb[0] = char.ToLower(sb[0]);
                        string op = sb.ToString();

                        sb = new StringBuilder();
                        sb.Append(xlrule.Type);
                        sb[0] = char.ToLower(sb[0]);
                        string type = sb.ToString();
                        if (xlrule.Type >= XLConditionalFormattingType.ContainsText)
                        {
                            op = type;
                        }

                        if (xlrule.Priority == 0)
                        {
                            xlrule.Priority = inedx;
                            inedx--;
                        }

                        bool isFirst = false;
                        bool isBottom = false;
                        bool isPercent = false;
                        Dictionary<string, string> properties = new Dictionary<string, string>();
                        switch (xlrule.Type)
                        {
                            case XLConditionalFormattingType.Expression:
                                properties.Add("stopIfTrue", "1");
                                break;
                            case XLConditionalFormattingType.ContainsText:
                                properties.Add("text", xlrule.Parameter.ToString());
                                break;
                            case XLConditionalFormattingType.TimePeriod:
                                properties.Add("timePeriod", xlrule.Parameter.ToString());
                                break;
                            case XLConditionalFormattingType.Top10:
                                isFirst = true;
                                break;
                            case XLConditionalFormattingType.Bottom10:
                                type = "top10";
                                isFirst = isBottom = true;
                                break;
                            case XLConditionalFormattingType.Top10Percent:
                                type = "top10";
                                isFirst = isPercent = true;
                                break;
                            case XLConditionalFormattingType.Bottom10Percent:
                                type = "top10";
                                isFirst = isBottom = isPercent = true;
                                break;
                            case XLConditionalFormattingType.BelowAverage:
                                type = "aboveAverage";
                                properties.Add("aboveAverage", "0");
                                break;
                        }
                        if (isPercent)
                        {
                            properties.Add("percent", "1");
                        }
                        if (isBottom)
                        {
                            properties.Add("bottom", "1");
                        }
                        if (isFirst)
                        {
                            // The rank comes from the rule parameter. If the parameter is not an
                            // integer, 10 is used.
                            int rank = -1;
                            if (!int.TryParse(xlrule.Parameter.ToString(), out rank))
                            {
                                rank = 10; // default
                            }
                            properties.Add("rank", rank.ToString());
                        }

                        writer.WriteStartElement("cfRule");
                        writer.WriteAttributeString("type", type);
                        // _idDxf counts rules across all sheets of a save. It follows the order of
                        // the dxfs list built in SaveStyleSheet, and it starts at zero only on a
                        // new writer.
                        writer.WriteAttributeString("dxfId", this._idDxf.ToString());
                        writer.WriteAttributeString("priority", xlrule.Priority.ToString());
                        writer.WriteAttributeString("operator", op);
                        foreach (string key in properties.Keys)
                        {
                            writer.WriteAttributeString(key, properties[key]);
                        }
                        if (!string.IsNullOrEmpty(xlrule.FirstFormula))
                        {
                            writer.WriteStartElement("formula");
                            writer.WriteValue(xlrule.FirstFormula);
                            writer.WriteEndElement();
                        }
                        if (!string.IsNullOrEmpty(xlrule.SecondFormula))
                        {
                            writer.WriteStartElement("formula");
                            writer.WriteValue(xlrule.SecondFormula);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        _idDxf++;
                    }
                    writer.WriteEndElement();
                }
            }
            #endregion            
            if (ps.CenterHorizontal || ps.CenterVertical || ps.PrintGridlines || ps.PrintHeaders)
            {
                writer.WriteStartElement("printOptions");
                if (ps.CenterHorizontal)
                {
                    writer.WriteAttributeString("horizontalCentered", "1");
                }
                if (ps.CenterVertical)
                {
                    writer.WriteAttributeString("verticalCentered", "1");
                }
                if (ps.PrintHeaders)
                {
                    writer.WriteAttributeString("headings", "1");
                }
                if (ps.PrintGridlines)
                {
                    writer.WriteAttributeString("gridLines", "1");
                }
                writer.WriteEndElement();
            }
            writer.WriteStartElement("pageMargins");
            // Negative margins mean the margin is not set, and the defaults in inches are used:
            // 0.75 left and right, 1 top and bottom, 0.5 header and footer.
            double left = (ps.MarginLeft < 0) ? 0.75 : ps.MarginLeft;
            double right = (ps.MarginRight < 0) ? 0.75 : ps.MarginRight;
            double top = (ps.MarginTop < 0) ? 1 : ps.MarginTop;
            double bottom = (ps.MarginBottom < 0) ? 1 : ps.MarginBottom;
            double header = (ps.MarginHeader < 0) ? 0.5 : ps.MarginHeader;
            double footer = (ps.MarginFooter < 0) ? 0.5 : ps.MarginFooter;
            CultureInfo inv = CultureInfo.InvariantCulture;
            writer.WriteAttributeString("left", left.ToString(inv));
            writer.WriteAttributeString("right", right.ToString(inv));
            writer.WriteAttributeString("top", top.ToString(inv));
            writer.WriteAttributeString("bottom", bottom.ToString(inv));
            writer.WriteAttributeString("header", header.ToString(inv));
            writer.WriteAttributeString("footer", footer.ToString(inv));
            writer.WriteEndElement();
            // Print Settings
            if (ps.PrintHeaders || ps.ScalingFactor != 100 || ps.StartPage != 1 ||
#if WINDOWS_UWP
                ps.PaperKind != 1 ||
#else
                ps.PaperKind != System.Drawing.Printing.PaperKind.Letter ||
#endif
                ps.BlackAndWhite || ps.FitPagesAcross != 0 || ps.FitPagesDown != 0 ||
                ps.DraftQuality || ps.Landscape || ps.PrintPagesInRows || ps.Copies > 1)
            {
                writer.WriteStartElement("pageSetup");
                // Letter is the default paper size, so paperSize is left out for it.
#if WINDOWS_UWP
                if (ps.PaperKind != 1) // Letter
#else
                if (ps.PaperKind != System.Drawing.Printing.PaperKind.Letter)
#endif
                {
                    writer.WriteAttributeString("paperSize", ((int)ps.PaperKind).ToString());
                }
                if (ps.ScalingFactor != 100)
                {
                    writer.WriteAttributeString("scale", ps.ScalingFactor.ToString());
                }
                if (ps.StartPage != 1)
                {
                    writer.WriteAttributeString("firstPageNumber", ps.StartPage.ToString());
                }
                // fitToWidth and fitToHeight default to 1, so they are written only with auto
                // scale and another value.
                if (ps.AutoScale && ps.FitPagesAcross != 1)
                {
                    writer.WriteAttributeString("fitToWidth", ps.FitPagesAcross.ToString());
                }
                if (ps.AutoScale && ps.FitPagesDown != 1)
                {
                    writer.WriteAttributeString("fitToHeight", ps.FitPagesDown.ToString());
                }
                writer.WriteAttributeString("orientation", (ps.Landscape) ? "landscape" : "portrait");
                if (ps.BlackAndWhite)
                {
                    writer.WriteAttributeString("blackAndWhite", "1");
                }
                if (ps.DraftQuality)
                {
                    writer.WriteAttributeString("draft", "1");
                }
                if (ps.StartPage != 1)
                {
                    writer.WriteAttributeString("useFirstPageNumber", "1");
                }
                if (ps.PrintPagesInRows)
                {
                    writer.WriteAttributeString("pageOrder", "overThenDown");
                }
                if (ps.Copies > 1)
                {
                    writer.WriteAttributeString("copies", ps.Copies.ToString());
                }
                writer.WriteEndElement();
            }
            // Print Headers and Footers
            if (ps.Header.Length > 0 || ps.Footer.Length > 0 ||
                ps.HeaderEven.Length > 0 || ps.FooterEven.Length > 0 ||
                ps.HeaderFirst.Length > 0 || ps.FooterFirst.Length > 0)
            {
                ps.Correction();
                writer.WriteStartElement("headerFooter");
                if (ps.HeaderEven.Length > 0 || ps.FooterEven.Length > 0)
                {
                    writer.WriteAttributeString("differentOddEven", "1");
                }
                if (ps.HeaderFirst.Length > 0 || ps.FooterFirst.Length > 0)
                {
                    writer.WriteAttributeString("differentFirst", "1");
                }
                writer.WriteAttributeString("scaleWithDoc", (ps.ScaleWithDocument) ? "1" : "0");
                writer.WriteAttributeString("alignWithMargins", (ps.AlignWithMargins) ? "1" : "0");

                if (ps.Header.Length > 0)
                {
                    writer.WriteStartElement("oddHeader");
                    writer.WriteString(ps.Header);
                    writer.WriteEndElement();
                }
                if (ps.Footer.Length > 0)
                {
                    writer.WriteStartElement("oddFooter");
                    writer.WriteString(ps.Footer);
                    writer.WriteEndElement();
                }
                if (ps.HeaderEven.Length > 0)
                {
                    writer.WriteStartElement("evenHeader");
                    writer.WriteString(ps.HeaderEven);
                    writer.WriteEndElement();
                }
                if (ps.FooterEven.Length > 0)
                {
                    writer.WriteStartElement("evenFooter");
                    writer.WriteString(ps.FooterEven);
                    writer.WriteEndElement();
                }
                if (ps.HeaderFirst.Length > 0)
                {
                    writer.WriteStartElement("firstHeader");
                    writer.WriteString(ps.HeaderFirst);
                    writer.WriteEndElement();
                }
                if (ps.FooterFirst.Length > 0)
                {
                    writer.WriteStartElement("firstFooter");
                    writer.WriteString(ps.FooterFirst);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            if (prep.RowBreaks.Count > 0)
            {
                writer.WriteStartElement("rowBreaks");
                writer.WriteAttributeString("count", prep.RowBreaks.Count.ToString());
                writer.WriteAttributeString("manualBreakCount", prep.RowBreaks.Count.ToString());
                for (int i = 0; i < prep.RowBreaks.Count; i++)
                {
                    writer.WriteStartElement("brk");
                    // Break ids are 1-based. max is the last zero-based column index (16383) for
                    // row breaks and the last row index (1048575) for column breaks, so each break
                    // spans the whole grid.
                    writer.WriteAttributeString("id", (prep.RowBreaks[i] + 1).ToString());
                    writer.WriteAttributeString("max", "16383");
                    writer.WriteAttributeString("man", "1");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            if (prep.ColBreaks.Count > 0)
            {
                writer.WriteStartElement("colBreaks");
                writer.WriteAttributeString("count", prep.ColBreaks.Count.ToString());
                writer.WriteAttributeString("manualBreakCount", prep.ColBreaks.Count.ToString());
                for (int i = 0; i < prep.ColBreaks.Count; i++)
                {
                    writer.WriteStartElement("brk");
                    writer.WriteAttributeString("id", (prep.ColBreaks[i] + 1).ToString());
                    writer.WriteAttributeString("max", "1048575");
                    writer.WriteAttributeString("man", "1");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            // These three ids continue the same counter as the external hyperlinks. Save appends
            // the drawing, the comments VML and the header/footer VML relationships to the
            // collection in this same order. If the order changes in one place, it must change in
            // both.
            if(sheet.Shapes.Count>0)
            {
                writer.WriteStartElement("drawing");              
                writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}",1 + rID));
                writer.WriteEndElement();
                rID++;
            }
            if (sheet.Comments.Count > 0)
            {
                writer.WriteStartElement("legacyDrawing");
                writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", 1 + rID));
                writer.WriteEndElement();
                rID++;
            }

            if (sheet.HasDrawingEx)
            {
                writer.WriteStartElement("legacyDrawingHF");
                writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", 1 + rID));
                writer.WriteEndElement();
                rID++;
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            return hyperlinks;
        }


        /// <summary>
        /// Writes the relationships part for one worksheet. Relationship ids are the 1-based
        /// positions in the collection. SaveSheet has already removed internal links and numbered
        /// the external ones the same way, so a hyperlink's r:id in the sheet matches its row here.
        /// The drawing, VML and comments entries that Save appends afterwards follow in the same
        /// order SaveSheet uses for drawing, legacyDrawing and legacyDrawingHF.
        /// </summary>
        internal void SaveSheetRelationships(XmlWriter writer, HLinkPositionCollection hyperlinks)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("Relationships", _nsRelationships);
            for (int i = 0; i < hyperlinks.Count; i++)
            {
                string sHyperlink = hyperlinks[i].HLink;
                int idHyperlink = i + 1;
                string type = GetFileType(sHyperlink);

                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + idHyperlink.ToString());
                writer.WriteAttributeString("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/" + type);
                writer.WriteAttributeString("Target", CorrectTarget(sHyperlink));
                if (type.Equals("hyperlink"))
                {
                    writer.WriteAttributeString("TargetMode", "External");
                }

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes the comments part. Comments without a text box are skipped. Authors are kept once
        /// each, in first-seen order, and each comment refers to its author by position. Text
        /// starting with an RTF header is written as formatted runs.
        /// </summary>
        internal void SaveComments(XmlWriter writer, XLSheet sheet)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("comments", _nsMain);

            List<string> authors = new List<string>();
            List<XLComment> list = new List<XLComment>();
            for (int i = 0; i < sheet.Comments.Count; i++)
            {
                XLComment comment = sheet.Comments[i];
                if (comment.TextBox == null)
                {
                    continue;
                }
                if (!authors.Contains(comment.Author))
                {
                    authors.Add(comment.Author);
                }
                list.Add(comment);
            }

            writer.WriteStartElement("authors");
            for (int i = 0; i < authors.Count; i++)
            {
                writer.WriteStartElement("author");
                writer.WriteValue(authors[i]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("commentList");
            for (int i = 0; i < list.Count; i++)
            {
                string text = list[i].TextBox.Text;
                CellReference cellAddress = new CellReference(list[i].RowIndex, list[i].ColumnIndex);

                writer.WriteStartElement("comment");
                writer.WriteAttributeString("ref", cellAddress.ToString());
                writer.WriteAttributeString("authorId", authors.IndexOf(list[i].Author).ToString());
                writer.WriteStartElement("text");
                if (text.StartsWith(@"{\rtf1"))
                {
                    WriteRun(writer, text);
                }
                else
                {
                    this.SaveString(writer, text, "t");
                }
                writer.WriteEndElement();
                writer.WriteEndElement();

            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        private static string GetExtension(Image img)
        {
            return GetImageName(img.RawFormat);
        }
#if WINDOWS_UWP
        // UWP: the workbook's pictures are C1Bitmaps, whose files are PNG, JPEG, GIF or BMP (466's ImageFormat).
        private static string GetImageName(ImageFormat format)
        {
            switch (GetRawFormat(format))
            {
                case ImageFormat.Png: return "png";
                case ImageFormat.Gif: return "gif";
                case ImageFormat.Jpeg: return "jpeg";
                case ImageFormat.Bmp: return "bmp";
                default: throw new ArgumentException();
            }
        }

        /// <summary>A picture of no known file format is saved as PNG.</summary>
        private static ImageFormat GetRawFormat(ImageFormat format)
        {
            return format == ImageFormat.Unknown ? ImageFormat.Png : format;
        }

        /// <summary>The picture's file in the format asked for (C1Bitmap keeps a loaded file as it is).</summary>
        internal static byte[] ImageToBuffer(Image img, ImageFormat imgFormat)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, img.ToContainerFormat(GetRawFormat(imgFormat)));
                return ms.ToArray();
            }
        }
#else
        private static string GetImageName(ImageFormat format)
        {
            format = GetRawFormat(format);
            if (format == ImageFormat.Icon)
                return "ico";
            else if (format == ImageFormat.MemoryBmp)
                return "png";
            else if (format == ImageFormat.Png)
                return "png";
            else if (format == ImageFormat.Gif)
                return "gif";
            else if (format == ImageFormat.Jpeg)
                return "jpeg";
            else if (format == ImageFormat.Emf)
                return "emf";
            else if (format == ImageFormat.Wmf)
                return "wmf";
            else if (format == ImageFormat.Tiff)
                return "tif";
            else if (format == ImageFormat.Bmp)
                return "bmp";

            else
                throw new ArgumentException();
        }

        /// <summary>
        /// Matches the format by GUID as well as by reference, because an image's RawFormat is a
        /// different ImageFormat instance from the static properties. Icons are mapped to PNG.
        /// </summary>
        private static ImageFormat GetRawFormat(ImageFormat format)
        {
            if (format == ImageFormat.Emf || format.Guid.Equals(ImageFormat.Emf.Guid)) return ImageFormat.Emf;
            else if (format == ImageFormat.Wmf || format.Guid.Equals(ImageFormat.Wmf.Guid)) return ImageFormat.Wmf;
            else if (format == ImageFormat.Jpeg || format.Guid.Equals(ImageFormat.Jpeg.Guid)) return ImageFormat.Jpeg;
            else if (format == ImageFormat.Png || format.Guid.Equals(ImageFormat.Png.Guid)) return ImageFormat.Png;
            else if (format == ImageFormat.Gif || format.Guid.Equals(ImageFormat.Gif.Guid)) return ImageFormat.Gif;
            else if (format == ImageFormat.Bmp || format.Guid.Equals(ImageFormat.Bmp.Guid)) return ImageFormat.Bmp;
            else if (format == ImageFormat.Tiff || format.Guid.Equals(ImageFormat.Tiff.Guid)) return ImageFormat.Tiff;
            else if (format == ImageFormat.MemoryBmp || format.Guid.Equals(ImageFormat.MemoryBmp.Guid)) return ImageFormat.MemoryBmp;
            else if (format == ImageFormat.Icon || format.Guid.Equals(ImageFormat.Icon.Guid)) return ImageFormat.Png;
            return format;
        }

        /// <summary>
        /// Metafiles are copied as EMF through OpaqueCreator. Memory bitmaps have no encoder of
        /// their own, so they are saved as PNG.
        /// </summary>
        internal static byte[] ImageToBuffer(Image img, ImageFormat imgFormat)
        {
            if (imgFormat == ImageFormat.Emf || imgFormat == ImageFormat.Wmf)
            {
                return OpaqueCreator.MetafileToBuffer(img as Metafile);
            }
            using (MemoryStream ms = new MemoryStream())
            {
                if (imgFormat.Guid.Equals(ImageFormat.MemoryBmp.Guid))
                {
                    imgFormat = ImageFormat.Png;
                }
                img.Save(ms, imgFormat);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Replays the metafile into a new EMF recorded against a 1×1 bitmap's device context. The
        /// new metafile writes into the stream. The context is released only after the drawing
        /// graphics are disposed.
        /// </summary>
        internal static byte[] MetafileToBuffer(Metafile mf)
        {
            byte[] buffer;
            using (MemoryStream ms = new MemoryStream())
            {
                using (Bitmap bmp = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    IntPtr hdc = g.GetHdc();
                    try
                    {
                        RectangleF rect = new RectangleF(0f, 0f, mf.Width, mf.Height);
                        using (Metafile emf = new Metafile(ms, hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfOnly))
                        using (Graphics gMeta = Graphics.FromImage(emf))
                        {
                            gMeta.DrawImage(mf, 0f, 0f);
                        }
                    }
                    finally
                    {
                        g.ReleaseHdc(hdc);
                    }
                    ms.Flush();
                }
                buffer = ms.ToArray();
            }
            return buffer;
        }

#endif
        /// <summary>
        /// Writes the DrawingML drawing for the sheet's picture shapes and returns its
        /// relationships. Each picture adds its hyperlink first, if it has one, and then its image,
        /// so the r:id values below are positions in that list.
        /// </summary>
        internal HLinkPositionCollection SaveCanvas(XmlWriter writer, XLSheet sheet)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("xdr", "wsDr", _nsSheetDrawing);
            writer.WriteAttributeString("xmlns", "xdr", null, _nsSheetDrawing);
            writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
            HLinkPositionCollection hyperlinks = new HLinkPositionCollection();
            for (int i = 0; i < sheet.Shapes.Count; i++)
            {
                XLShape xlshape = sheet.Shapes[i];
                XLPictureShape xlpicture = xlshape as XLPictureShape;
                if (xlpicture == null)
                {
                    continue;
                }
                int posHlink = -1;
                if (xlpicture.Hyperlink != string.Empty)
                {
                    posHlink = 1 + hyperlinks.Count;
                    hyperlinks.Add(new HLinkPosition(xlpicture.Hyperlink));
                }
                ImageFormat imgForamt = GetRawFormat(xlpicture.Image.RawFormat);
                string img = this.GetImagePath(xlpicture.Image, imgForamt);
                int idPicture = 1 + hyperlinks.Count;
                hyperlinks.Add(new HLinkPosition(img));
                int maxRows = (sheet.Book != null) ? sheet.Book.MaxRows - 1 : 1048575;
                int maxCols = (sheet.Book != null) ? sheet.Book.MaxColumns - 1 : 18277;
                int width = sheet.GetColumnWidth(xlshape.Column);
                int height = sheet.GetRowHeight(xlshape.Row);
#if WINDOWS_UWP
                int x = (int)xlshape.EndPoint.X + width; // UWP points are in doubles
#else
                int x = xlshape.EndPoint.X + width;
#endif
#if WINDOWS_UWP
                int y = (int)xlshape.EndPoint.Y + height;
#else
                int y = xlshape.EndPoint.Y + height;
#endif
                // Start and end points are in twips from the anchor cell. They are turned into a
                // cell index plus the twips left over inside that cell, capped at the last row and
                // column. The leftover twips are scaled to EMUs. For example, 100 twips is 63500
                // EMUs.
#if WINDOWS_UWP
                int colFrom = Math.Min(sheet.GetColumnForWidth(0, (int)xlshape.StartPoint.X + width, out width), maxCols);
#else
                int colFrom = Math.Min(sheet.GetColumnForWidth(0, xlshape.StartPoint.X + width, out width), maxCols);
#endif
#if WINDOWS_UWP
                int rowFrom = Math.Min(sheet.GetRowForHeight(0, (int)xlshape.StartPoint.Y + height, out height), maxRows);
#else
                int rowFrom = Math.Min(sheet.GetRowForHeight(0, xlshape.StartPoint.Y + height, out height), maxRows);
#endif
                int colFromOff = width;
                int rowFromOff = height;
                int xx = x - sheet.GetColumnWidth(colFrom);
                int yy = y - sheet.GetRowHeight(rowFrom);
                int colTo = Math.Min(sheet.GetColumnForWidth(colFrom, xx, out width), maxCols);
                int rowTo = Math.Min(sheet.GetRowForHeight(rowFrom, yy, out height), maxRows);
                int colToOff = width;
                int rowToOff = height;
                writer.WriteStartElement("twoCellAnchor", _nsSheetDrawing);
                writer.WriteAttributeString("editAs", "oneCell");// oneCell, twoCell, absoluteCell
                writer.WriteStartElement("from", _nsSheetDrawing);
                writer.WriteStartElement("col", _nsSheetDrawing);
                writer.WriteValue(colFrom.ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("colOff", _nsSheetDrawing);
                writer.WriteValue((colFromOff * Coefficient).ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("row", _nsSheetDrawing);
                writer.WriteValue(rowFrom.ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("rowOff", _nsSheetDrawing);
                writer.WriteValue((rowFromOff * Coefficient).ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("to", _nsSheetDrawing);
                writer.WriteStartElement("col", _nsSheetDrawing);
                writer.WriteValue(colTo.ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("colOff", _nsSheetDrawing);
                writer.WriteValue((colToOff * Coefficient).ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("row", _nsSheetDrawing);
                writer.WriteValue(rowTo.ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("rowOff", _nsSheetDrawing);
                writer.WriteValue((rowToOff * Coefficient).ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();
                // отображение изображения
                if (xlshape is XLPictureShape)
                {
                    writer.WriteStartElement("pic", _nsSheetDrawing);
                    #region nvPicPr
                    writer.WriteStartElement("nvPicPr", _nsSheetDrawing);
                    writer.WriteStartElement("cNvPr", _nsSheetDrawing);
                    // Shape ids start above 1024 and follow the image's relationship number.
                    writer.WriteAttributeString("id", (1024 + idPicture).ToString());
                    if (xlpicture.Name != string.Empty)
                    {
                        writer.WriteAttributeString("name", xlpicture.Name);
                    }
                    else
                    {
                        writer.WriteAttributeString("name", string.Format("Picture {0}", idPicture));
                    }
                    if (posHlink != -1)
                    {
                        writer.WriteStartElement("hlinkClick", _nsMainDrawing);
                        writer.WriteAttributeString("xmlns", "r", null, _nsOfficeRelationships);
                        writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", posHlink.ToString()));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("cNvPicPr", _nsSheetDrawing);
                    writer.WriteStartElement("picLocks", _nsMainDrawing);
                    writer.WriteAttributeString("noChangeAspect", "1");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    #endregion
                    writer.WriteStartElement("blipFill", _nsSheetDrawing);
                    writer.WriteStartElement("blip", _nsMainDrawing);
                    writer.WriteAttributeString("xmlns", "r", null, _nsOfficeRelationships);
                    writer.WriteAttributeString("r", "embed", _nsOfficeRelationships, string.Format("rId{0}", idPicture.ToString()));
                    writer.WriteAttributeString("cstate", "print");
                    if (xlpicture.Transparent != Color.Empty)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(xlpicture.Transparent.R.ToString("X2"));
                        sb.Append(xlpicture.Transparent.G.ToString("X2"));
                        sb.Append(xlpicture.Transparent.B.ToString("X2"));
                        writer.WriteStartElement("clrChange", _nsMainDrawing);
                        #region clrFrom 
                        writer.WriteStartElement("clrFrom", _nsMainDrawing);
                        writer.WriteStartElement("srgbClr", _nsMainDrawing);
                        writer.WriteAttributeString("val", sb.ToString());
                        writer.WriteEndElement();//srgbClr
                        writer.WriteEndElement();// clrFrom
                        #endregion
                        #region clrTo
                        writer.WriteStartElement("clrTo", _nsMainDrawing);
                        writer.WriteStartElement("srgbClr", _nsMainDrawing);
                        writer.WriteAttributeString("val", sb.ToString());
                        writer.WriteStartElement("alpha", _nsMainDrawing);
                        writer.WriteAttributeString("val", xlpicture.Transparent.A.ToString());
                        writer.WriteEndElement();//alpha
                        writer.WriteEndElement();//srgbClr
                        writer.WriteEndElement();//clrTo
                        #endregion
                        writer.WriteEndElement();//clrChange               
                    }
                    if (xlpicture.Brightness != 0.5f || xlpicture.Contrast != 0.5f)
                    {
                        writer.WriteStartElement("lum", _nsMainDrawing);
                        if (xlpicture.Brightness != 0.5f)
                        {
                            // The percent values are scaled to thousandths of a percent. For
                            // example, 20 percent becomes 20000.
                            int brightness = (int)Math.Round((xlpicture.BrightnessInPercents * 1000));
                            writer.WriteAttributeString("bright", brightness.ToString());
                        }
                        if (xlpicture.Contrast != 0.5f)
                        {
                            int contrast = (int)Math.Round((xlpicture.ContrastInPercents * 1000));
                            writer.WriteAttributeString("contrast", contrast.ToString());
                        }
                        writer.WriteEndElement();// lum
                    }
                    if (xlpicture.ViewType == XLPictureViewType.GrayScale)
                    {
                        writer.WriteStartElement("grayscl", _nsMainDrawing);
                        writer.WriteEndElement();// grayscl
                    }
                    else if (xlpicture.ViewType == XLPictureViewType.BlackAndWhite)
                    {
                        writer.WriteStartElement("grayscl", _nsMainDrawing);
                        writer.WriteEndElement();// grayscl
                        writer.WriteStartElement("biLevel", _nsMainDrawing);
                        writer.WriteAttributeString("thresh", "50000");
                        writer.WriteEndElement();// biLevel
                    }
                    writer.WriteEndElement();//blip
                    writer.WriteStartElement("srcRect", _nsMainDrawing);
                    if (xlpicture._leftClip > 0)
                    {
                        // Clip fractions are written in thousandths of a percent. For example,
                        // 0.25 becomes 25000.
                        writer.WriteAttributeString("l", ((int)Math.Round((xlpicture._leftClip * 100000))).ToString());
                    }
                    if (xlpicture._topClip>0)
                    {
                        writer.WriteAttributeString("t",((int)Math.Round((xlpicture._topClip * 100000))).ToString());
                    }
                    if (xlpicture._rightClip > 0)
                    {
                        writer.WriteAttributeString("r", ((int)Math.Round((xlpicture._rightClip * 100000))).ToString());
                    }
                    if (xlpicture._bottomClip>0)
                    {
                        writer.WriteAttributeString("b",((int)Math.Round((xlpicture._bottomClip * 100000))).ToString());
                    }
                    writer.WriteEndElement();//srcRect
                    writer.WriteStartElement("stretch", _nsMainDrawing);
                    writer.WriteStartElement("fillRect", _nsMainDrawing);
                    writer.WriteEndElement();// fillRect
                    writer.WriteEndElement();// stretch
                    writer.WriteEndElement();//blipFill                       

                    x = sheet.GetColumnWidth(colFrom) + colFromOff;
                    y = sheet.GetRowHeight(rowFrom) + rowFromOff;
                    width = (sheet.GetColumnWidth(colTo) + colToOff) - x;
                    height = (sheet.GetRowHeight(rowTo) + rowToOff) - y;
                    writer.WriteStartElement("spPr", _nsSheetDrawing);
                    writer.WriteAttributeString("bwMode", "auto");
                    writer.WriteStartElement("xfrm", _nsMainDrawing);
                    if (xlshape.Rotation != 0f)
                    {
                        // Degrees are written in 60000ths. For example, 90 degrees becomes
                        // 5400000.
                        writer.WriteAttributeString("rot", ((int)Math.Round(xlshape.Rotation * 60000)).ToString());
                    }
                    writer.WriteStartElement("off", _nsMainDrawing);
                    writer.WriteAttributeString("x", (x * Coefficient).ToString());
                    writer.WriteAttributeString("y", (y * Coefficient).ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("ext", _nsMainDrawing);
                    writer.WriteAttributeString("cx", (width * Coefficient).ToString());
                    writer.WriteAttributeString("cy", (height * Coefficient).ToString());
                    writer.WriteEndElement();// ext                    
                    writer.WriteEndElement();//xfrm
                    writer.WriteStartElement("prstGeom", _nsMainDrawing);
                    writer.WriteAttributeString("prst", "rect");
                    writer.WriteStartElement("avLst", _nsMainDrawing);
                    writer.WriteEndElement();// avLst
                    writer.WriteEndElement();// prstGeom
                    writer.WriteStartElement("noFill", _nsMainDrawing);
                    writer.WriteEndElement();//noFill
                    if (xlpicture.LineWidth > 0)
                    {
                        writer.WriteStartElement("ln", _nsMainDrawing);
                        // Line width is in twips and is scaled by 635 to EMUs.
                        writer.WriteAttributeString("w", ((int)Math.Round(635 * xlpicture.LineWidth)).ToString());
                        if ((int)xlpicture.LineStyle != (int)XLShapeLineStyleEnum.Simple)
                            writer.WriteAttributeString("cmpd", GetShapeLineStyleName(xlpicture.LineStyle));
                        if (xlpicture.LineColor != Color.Transparent)
                        {
                            writer.WriteStartElement("solidFill", _nsMainDrawing);
                            writer.WriteStartElement("srgbClr", _nsMainDrawing);
                            writer.WriteAttributeString("val", XLStyle.GetHexColor(xlpicture.LineColor).Substring(2));
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        writer.WriteStartElement("prstDash", _nsMainDrawing);
                        writer.WriteAttributeString("val", GetShapeDashedLineStyleName(xlpicture.DashedLineStyle));
                        writer.WriteEndElement();
                        writer.WriteStartElement("miter", _nsMainDrawing);
                        writer.WriteAttributeString("lim", "800000");
                        writer.WriteEndElement();
                        writer.WriteStartElement("headEnd", _nsMainDrawing);
                        writer.WriteEndElement();
                        writer.WriteStartElement("tailEnd", _nsMainDrawing);
                        writer.WriteEndElement();
                        writer.WriteEndElement();//ln
                    }

                    writer.WriteEndElement();//spPr

                    writer.WriteEndElement();//pic
                }
                writer.WriteStartElement("clientData", _nsSheetDrawing);
                writer.WriteEndElement();// clientData
                writer.WriteEndElement();//twoCellAnchor  
            }
            writer.WriteEndElement(); //wsDr

            return hyperlinks;
        }

        internal void SaveCanvasRelationships(XmlWriter writer, HLinkPositionCollection hyperlinks)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("Relationships", _nsRelationships);
            for (int i = 0; i < hyperlinks.Count; i++)
            {
                string sHyperlink = hyperlinks[i].HLink;
                int idHyperlink = i + 1;
                string type = GetFileType(sHyperlink);
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + idHyperlink.ToString());
                writer.WriteAttributeString("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/" + type);
                writer.WriteAttributeString("Target", CorrectTarget(sHyperlink));
                if (type.Equals("hyperlink"))
                {
                    writer.WriteAttributeString("TargetMode", "External");
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes a VML drawing. With notes true, it holds one Note shape per comment. With notes
        /// false, it holds the header and footer pictures that have an image. The output has no XML
        /// declaration, and the root element is a bare "xml" element.
        /// </summary>
        internal HLinkPositionCollection SaveCanvasVml(XmlWriter writer, XLSheet sheet, bool notes)
        {
            writer.WriteStartElement("xml");
            writer.WriteAttributeString("xmlns", "v", null, _nsVml);
            writer.WriteAttributeString("xmlns", "o", null, _nsOffice);
            writer.WriteAttributeString("xmlns", "x", null, _nsExcel);
            writer.WriteRaw(Environment.NewLine);
            List<object> shapes = new List<object>();
            List<XLComment> comments = new List<XLComment>();
            HLinkPositionCollection hyperlinks = new HLinkPositionCollection();
            ShapeType startTypeShape = (notes) ? ShapeType.TextBox : ShapeType.PictureFrame; /* note - 202, picture - 75*/
            int maxObjectId = 1;
            XLPrintSettings ps = sheet.PrintSettings;
            if (!notes && ps != null)
            {
                if (ps.HeaderPictureLeft is XLPictureShape && ((XLPictureShape)ps.HeaderPictureLeft).Image != null)
                {
                    shapes.Add(ps.HeaderPictureLeft);
                }
                if (ps.HeaderPictureCenter is XLPictureShape && ((XLPictureShape)ps.HeaderPictureCenter).Image != null)
                {
                    shapes.Add(ps.HeaderPictureCenter);
                }
                if (ps.HeaderPictureRight is XLPictureShape && ((XLPictureShape)ps.HeaderPictureRight).Image != null)
                {
                    shapes.Add(ps.HeaderPictureRight);
                }
                if (ps.FooterPictureLeft is XLPictureShape && ((XLPictureShape)ps.FooterPictureLeft).Image != null)
                {
                    shapes.Add(ps.FooterPictureLeft);
                }
                if (ps.FooterPictureCenter is XLPictureShape && ((XLPictureShape)ps.FooterPictureCenter).Image != null)
                {
                    shapes.Add(ps.FooterPictureCenter);
                }
                if (ps.FooterPictureRight is XLPictureShape && ((XLPictureShape)ps.FooterPictureRight).Image != null)
                {
                    shapes.Add(ps.FooterPictureRight);
                }
            }
            foreach (XLComment comment in sheet.Comments)
            {
                comments.Add(comment);
                // Tracks an id above every comment's object id, so the picture spids below do not
                // collide with the comment shapes.
                maxObjectId = Math.Max(maxObjectId, comment.ObjectId);
                maxObjectId++;
            }

            writer.WriteStartElement("shapelayout", _nsOffice);
            writer.WriteAttributeString("v", "ext", _nsVml, "edit");
            writer.WriteRaw(Environment.NewLine + " ");
            writer.WriteStartElement("idmap", _nsOffice);
            writer.WriteAttributeString("v", "ext", _nsVml, "edit");
            writer.WriteAttributeString("data", "1");
            writer.WriteEndElement();
            writer.WriteRaw(Environment.NewLine);
            writer.WriteEndElement();
            int width = 21600;
            int height = 21600;
            writer.WriteStartElement("shapetype", _nsVml);
            // The shape type id ends in the numeric ShapeType value. Each shape refers to it with
            // '#'.
            writer.WriteAttributeString("id", "_x0000_t" + (ushort)startTypeShape);
            writer.WriteAttributeString("coordsize", string.Format("{0},{1}", width, height));
            if (shapes.Count > 0)
            {
                writer.WriteAttributeString("o", "spt", _nsOffice, ((ushort)startTypeShape).ToString());
                writer.WriteAttributeString("o", "preferrelative", _nsOffice, "t");
                writer.WriteAttributeString("path", "m@4@5l@4@11@9@11@9@5xe");
                writer.WriteAttributeString("filled", "f");
                writer.WriteAttributeString("stroked", "f");
            }
            else if (comments.Count > 0)
            {
                writer.WriteAttributeString("o", "spt", _nsOffice, ((ushort)startTypeShape).ToString());
                writer.WriteAttributeString("path", string.Format("m,l,{0}r{1},l{0},xe", width, height));
            }
            writer.WriteRaw(Environment.NewLine + " ");
            writer.WriteStartElement("stroke", _nsVml);
            writer.WriteAttributeString("joinstyle", "miter");
            writer.WriteEndElement();
            writer.WriteRaw(Environment.NewLine + " ");
            if (shapes.Count > 0)
            {
#region formulas
                writer.WriteStartElement("formulas", _nsVml);
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "if lineDrawn pixelLineWidth 0");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 1 0");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum 0 0 @1");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @2 1 2");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelWidth", width));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelHeight", height));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 0 1");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @6 1 2");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelWidth", width));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("sum @8 {0} 0", width));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelHeight", height));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("sum @10 {0} 0", height));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + " ");
#endregion
            }
            writer.WriteStartElement("path", _nsVml);
            if (shapes.Count > 0)
            {
                writer.WriteAttributeString("o", "extrusionok", _nsOffice, "f");
            }
            writer.WriteAttributeString("gradientshapeok", "t");
            writer.WriteAttributeString("o", "connecttype", _nsOffice, "rect");
            writer.WriteEndElement();
            writer.WriteRaw(Environment.NewLine + " ");

            if (shapes.Count > 0)
            {
                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine);
            }
            writer.WriteEndElement();

            if (shapes.Count > 0)
            {
                int countShape = 0;
                foreach (XLPictureShape shape in shapes)
                {
                    Rectangle rect = shape.Rectangle;
                    // Picture sizes are in twips and written in points.
                    string sWidth = (rect.Width / 20f).ToString(CultureInfo.InvariantCulture.NumberFormat);
                    string sHeight = (rect.Height / 20f).ToString(CultureInfo.InvariantCulture.NumberFormat);

                    writer.WriteStartElement("shape", _nsVml);
                    writer.WriteAttributeString("id", shape.Name);
                    writer.WriteAttributeString("o", "spid", _nsOffice, "_x0000_s" + (1024 + maxObjectId + countShape).ToString());
                    writer.WriteAttributeString("type", "#_x0000_t" + (ushort)shape.ShapeType);
                    writer.WriteStartAttribute("style");
					writer.WriteRaw(string.Format("position:absolute;margin-left:0;margin-top:0;width:{0}pt;height:{1}pt;", sWidth, sHeight));
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteRaw(string.Format("z-index:{0}", countShape + 1));
                    writer.WriteEndAttribute();

                    if (shape.LineWidth > 0)
                    {
                        string lineWidth = (shape.LineWidth / 20f).ToString(CultureInfo.InvariantCulture.NumberFormat);
                        writer.WriteAttributeString("stroked", "t");
                        writer.WriteAttributeString("strokecolor", XLStyle.GetColorToText(shape.LineColor));
                        writer.WriteAttributeString("strokeweight",
                            string.Format("{0}pt", lineWidth));
                    }
                    writer.WriteRaw(Environment.NewLine + " ");

                    ImageFormat rawFormat = GetRawFormat(shape.Image.RawFormat);
                    string image = this.GetImagePath(shape.Image, rawFormat);
                    int idPicture = 1 + hyperlinks.Count;
                    hyperlinks.Add(new HLinkPosition(image));
                    writer.WriteStartElement("imagedata", _nsVml);
                    writer.WriteAttributeString("o", "relid", _nsOffice, string.Format("rId{0}", idPicture));
                    writer.WriteAttributeString("o", "title", _nsOffice, shape.FileName);
                    writer.WriteEndElement();//imagedata
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("lock", _nsOffice);
                    writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                    writer.WriteAttributeString("rotation", "t");
                    writer.WriteEndElement();//lock
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteEndElement(); //shape 
                    countShape++;
                }
            }
            if (comments.Count > 0)
            {
                foreach (XLComment dwg in comments)
                {
                    // The note size uses the width of its cell's column and the height of its
                    // cell's row, in points.
                    string sWidth = ((float)sheet.GetColumnWidth(dwg.ColumnIndex) / 20).ToString(CultureInfo.InvariantCulture.NumberFormat);
                    string sHeight = ((float)sheet.GetRowHeight(dwg.RowIndex) / 20).ToString(CultureInfo.InvariantCulture.NumberFormat);
                    int rwHeight = sheet.Rows[dwg.RowIndex].Height;
                    int clWidth = sheet.Columns[dwg.ColumnIndex].Width;
                    float rHeight = ((rwHeight < 0) ? sheet.DefaultRowHeight : rwHeight) / 20f;
                    float cWidth = ((clWidth < 0) ? sheet.DefaultColumnWidth : clWidth) / 20f;

                    writer.WriteStartElement("shape", _nsVml);
                    writer.WriteAttributeString("id", "_x0000_s" + (1024 + dwg.ObjectId).ToString());
                    writer.WriteAttributeString("type", "#_x0000_t" + (ushort)dwg.TextBox.ShapeType);
                    writer.WriteStartAttribute("style");
					writer.WriteRaw(string.Format("position:absolute;margin-left:0;margin-top:0;width:{0}pt;height:{1}pt;z-index:1;", sWidth, sHeight));
                    writer.WriteRaw(string.Format("visibility:{0}", dwg.IsShow ? "visible" : "hidden"));
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteEndAttribute();
                    writer.WriteAttributeString("fillcolor", XLStyle.GetColorToText(dwg.TextBox.FillColor));
                    writer.WriteAttributeString("o", "insetmode", _nsOffice, "auto");
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("fill", _nsVml);
                    writer.WriteAttributeString("color2", XLStyle.GetColorToText(dwg.TextBox.FillColor));
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("shadow", _nsVml);
                    writer.WriteAttributeString("on", "t");
                    writer.WriteAttributeString("color", "black");
                    writer.WriteAttributeString("obscured", "t");
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("path", _nsVml);
                    writer.WriteAttributeString("o", "connecttype", _nsOffice, "none");
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("textbox", _nsVml);
                    writer.WriteAttributeString("style", "mso-direction-alt:auto");
                    writer.WriteStartElement("div");
                    writer.WriteAttributeString("style", "text-align:left");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("ClientData", _nsExcel);
                    writer.WriteAttributeString("ObjectType", "Note");
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("MoveWithCells", _nsExcel);
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("SizeWithCells", _nsExcel);
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");

                    Point p1 = dwg.TextBox.StartPoint;
                    Point p2 = dwg.TextBox.EndPoint;
                    int maxRows = (sheet.Book != null) ? sheet.Book.MaxRows - 1 : 32767;
                    int maxCols = (sheet.Book != null) ? sheet.Book.MaxColumns - 1 : 32767;
                    int w = sheet.GetColumnWidth(dwg.TextBox.Column);
                    int h = sheet.GetRowHeight(dwg.TextBox.Row);
#if WINDOWS_UWP
                    int x = (int)p2.X + w; // UWP points are in doubles
#else
                    int x = p2.X + w;
#endif
#if WINDOWS_UWP
                    int y = (int)p2.Y + h;
#else
                    int y = p2.Y + h;
#endif
#if WINDOWS_UWP
                    ushort colFrom = (ushort)Math.Min(sheet.GetColumnForWidth(0, (int)p1.X + w, out w), maxCols);
#else
                    ushort colFrom = (ushort)Math.Min(sheet.GetColumnForWidth(0, p1.X + w, out w), maxCols);
#endif
#if WINDOWS_UWP
                    ushort rowFrom = (ushort)Math.Min(sheet.GetRowForHeight(0, (int)p1.Y + h, out h), maxRows);
#else
                    ushort rowFrom = (ushort)Math.Min(sheet.GetRowForHeight(0, p1.Y + h, out h), maxRows);
#endif
                    ushort colFromOff = (ushort)w;
                    ushort rowFromOff = (ushort)h;
                    ushort colTo = (ushort)Math.Min(sheet.GetColumnForWidth(0, x, out w), maxCols);
                    ushort rowTo = (ushort)Math.Min(sheet.GetRowForHeight(0, y, out h), maxRows);
                    ushort colToOff = (ushort)w;
                    ushort rowToOff = (ushort)h;

                    writer.WriteStartElement("Anchor", _nsExcel);
                    writer.WriteRaw(Environment.NewLine + "  ");
                    // The anchor is column, offset, row, offset, twice. Offsets are in pixels at
                    // 15 twips per pixel; for example, 300 twips becomes 20.
                    writer.WriteValue(string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}",
                        colFrom, (int)Math.Round((colFromOff / 15f)),
                        rowFrom, (int)Math.Round((rowFromOff / 15f)),
                        colTo, (int)Math.Round((colToOff / 15f)),
                        rowTo, (int)Math.Round((rowToOff / 15f))));
                    writer.WriteEndElement();//Anchor
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("AutoFill", _nsExcel);
                    writer.WriteValue(false);
                    writer.WriteEndElement();//AutoFill
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("Row", _nsExcel);
                    writer.WriteValue(dwg.RowIndex);
                    writer.WriteEndElement();//Row
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("Column", _nsExcel);
                    writer.WriteValue(dwg.ColumnIndex);
                    writer.WriteEndElement();//Column
                    writer.WriteRaw(Environment.NewLine + " ");
                    if (dwg.IsShow)
                    {
                        writer.WriteStartElement("Visible", _nsExcel);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();//ClientData
                    writer.WriteRaw(Environment.NewLine);
                    writer.WriteEndElement();//shape
                    writer.WriteRaw(Environment.NewLine);
                }
            }

            writer.WriteEndElement(); //xml
            return hyperlinks;
        }
        /// <summary>
        /// Writes every shared string. count is the total number of uses and uniqueCount the number
        /// of distinct strings, so the "s" index of a cell is a position in this list.
        /// </summary>
        private void SaveSharedStringTable(XmlWriter writer)
        {
            SharedStringTable sst = _book._sst;
            writer.WriteStartDocument(true); // 'true' - standalone       
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("sst", _nsMain);
            writer.WriteAttributeString("count", sst._total.ToString());
            writer.WriteAttributeString("uniqueCount", sst.Count.ToString());
            for (int i = 0; i < sst.Count; i++)
            {
                string s = sst[i];
                writer.WriteStartElement("si");
                if (s.StartsWith(@"{\rtf1"))
                {
                    WriteRun(writer, s);
                }
                else
                {
                    this.SaveString(writer, s, "t", true);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        private void SaveString(XmlWriter writer, string txt, string nm)
        {
            this.SaveString(writer, txt, nm, false);
        }

        /// <summary>
        /// Control characters other than CR and LF are escaped as _xHHHH_ in shared strings; for
        /// example, a tab becomes _x0009_. Elsewhere they become a space. Leading or trailing
        /// whitespace adds xml:space="preserve" so readers keep it.
        /// </summary>
        private void SaveString(XmlWriter writer, string txt, string nm, bool isSharedTable)
        {
            bool changes = false;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < txt.Length; i++)
            {
                char ch = txt[i];
                if (ch < ' ' && ch != '\x0D' && ch != '\x0A')
                {
                    if (isSharedTable)
                    {
                        sb.Append("_x").Append(((int)ch).ToString("X4")).Append('_');
                    }
                    else
                    {
                        sb.Append(' ');
                    }
                    changes = true;
                }
                else
                {
                    sb.Append(ch);
                }
            }
            if (changes)
            {
                txt = sb.ToString();
            }
            writer.WriteStartElement(nm);
            if (txt.Length > 0)
            {
                if (char.IsWhiteSpace(txt, 0) || char.IsWhiteSpace(txt, txt.Length - 1))
                {
                    writer.WriteAttributeString("xml", "space", null, "preserve");
                }
            }
            writer.WriteString(txt);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Splits RTF text into runs at the positions in Runs, each of which maps a start offset to
        /// a font index. Runs in the book's default font get no rPr.
        /// </summary>
        private void WriteRun(XmlWriter writer, string str)
        {
            int id = 0;
            XLRichText richText = new XLRichText(this._book);
            richText.Rtf = str;
            writer.WriteStartElement("r");
            foreach (int pos in richText.Runs.Keys)
            {
                if (pos > id)
                {
                    SaveString(writer, richText.Text.Substring(id, pos - id), "t");
                    id = pos;
                    writer.WriteEndElement();
                    writer.WriteStartElement("r");
                }
                int idFont = richText.Runs[pos];
                XLFont font = this._book._fonts[idFont];
                if (!_book.DefaultFont.Equals(font))
                {
                    WriteFont(writer, font, true);
                }
            }
            this.SaveString(writer, richText.Text.Substring(id), "t");
            writer.WriteEndElement();
        }

        internal static bool IsEqual(Color clr1, Color clr2)
        {
            return (clr1.R == clr2.R && clr1.G == clr2.G && clr1.B == clr2.B);
        }

        internal static bool IsEqual(Color clr, byte r, byte g, byte b)
        {
            return (clr.R == r && clr.G == g && clr.B == b);
        }

        internal void WriteColor(XmlWriter writer, string name, Color clr)
        {
            WriteColor(writer, name, clr, false, true);
        }

        internal void WriteColor(XmlWriter writer, string name, Color clr, bool onlyRgb)
        {
            WriteColor(writer, name, clr, onlyRgb, true);
        }

        /// <summary>
        /// Chooses the color form. With onlyRgb, only auto (index 64 matching its palette color) or
        /// rgb is possible. Otherwise, the order is a theme color with an optional tint, then auto
        /// (index 32767 matching), then an indexed color that matches either palette exactly, and
        /// finally rgb.
        /// </summary>
        internal void WriteColor(XmlWriter writer, string name, Color clr, bool onlyRgb, bool useTheme)
        {
            writer.WriteStartElement(name);
            int index = _book.IndexFromColor(clr);
            if (onlyRgb)
            {
                if (index == 64 && IsEqual(clr, _book.ColorFromIndex(index)))
                {
                    writer.WriteAttributeString("auto", "1");
                }
                else
                {
                    writer.WriteAttributeString("rgb", XLStyle.GetHexColor(clr));
                }
            }
            else
            {
                int theme_index; double tint;
                if (useTheme && index != 64 && _book.IsThemeColor(clr, out theme_index, out tint))
                {
                    writer.WriteAttributeString("theme", theme_index.ToString());
                    if (tint != 0)
                    {
                        writer.WriteAttributeString("tint", tint.ToString(CultureInfo.InvariantCulture.NumberFormat));
                    }
                }
                else if (index == 32767 && IsEqual(clr, _book.ColorFromIndex(index)))
                {
                    writer.WriteAttributeString("auto", "1");
                }
                else if (IsEqual(clr, _book.ColorFromIndex(index)) ||
                    IsEqual(clr, XLStyle.ColorFromIndex(index)))
                {
                    writer.WriteAttributeString("indexed", index.ToString());
                }
                else
                {
                    writer.WriteAttributeString("rgb", XLStyle.GetHexColor(clr));
                }
            }
            writer.WriteEndElement();
        }

        internal void WriteFont(XmlWriter writer, XLFont xlf)
        {
            this.WriteFont(writer, xlf, false);
        }

        private void WriteFont(XmlWriter writer, XLFont xlf, bool isRichText)
        {
            writer.WriteStartElement((isRichText) ? "rPr" : "font");
            if ((byte)xlf.Script != (byte)XLFontScript.None)
            {
                writer.WriteStartElement("vertAlign");
                writer.WriteAttributeString("val", (xlf.Script == XLFontScript.Superscript) ? "superscript" : "subscript");
                writer.WriteEndElement();
            }
            if (xlf.Bold)
            {
                writer.WriteElementString("b", "");
            }
            if (xlf.Italic)
            {
                writer.WriteElementString("i", "");
            }
            string underline = null;
            switch (xlf.Underline)
            {
                case XLUnderlineStyle.Double:
                    underline = "double";
                    break;

                case XLUnderlineStyle.DoubleAccounting:
                    underline = "doubleAccounting";
                    break;

                case XLUnderlineStyle.SingleAccounting:
                    underline = "singleAccounting";
                    break;

                case XLUnderlineStyle.Single:
                    underline = string.Empty;
                    break;
            }
            if (underline != null)
            {
                writer.WriteStartElement("u");
                if (underline.Length > 0) writer.WriteAttributeString("val", underline);
                writer.WriteEndElement();
            }
            if (xlf.Strikeout)
            {
                writer.WriteElementString("strike", "");
            }
            writer.WriteStartElement("sz");
            writer.WriteAttributeString("val", xlf.FontSize.ToString(CultureInfo.InvariantCulture.NumberFormat));
            writer.WriteEndElement();
            // Transparent white and opaque black are left out as the default font color.
            if (xlf.Color != Color.FromArgb(0, 255, 255, 255) && xlf.Color != Color.FromArgb(255, 0, 0, 0))
            {
                WriteColor(writer, "color", xlf.Color);
            }
            writer.WriteStartElement((isRichText) ? "rFont" : "name");
            writer.WriteAttributeString("val", xlf.FontName);
            writer.WriteEndElement();
            if (xlf.CharSet > 0)
            {
                writer.WriteStartElement("charset");
                writer.WriteAttributeString("val", xlf.CharSet.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the cell type, the formula and the value. Strings without a formula refer to the
        /// shared string table. Strings with a formula are written inline as "str". NaN becomes
        /// #N/A, infinity #DIV/0!, and dates their serial numbers.
        /// </summary>
        private void WriteCellValue(XmlWriter writer, object value, BiffFormula formula)
        {
            string t = string.Empty;
            string v = string.Empty;
            if (value is string || value is StringBuilder)
            {
                if (value.ToString().Length > 0)
                {
                    if (formula != null)
                    {
                        v = value.ToString();
                        t = "str";
                    }
                    else
                    {
                        v = _book._sst.IndexOf(value.ToString()).ToString();
                        t = "s";
                    }
                }
            }
            else if (value is byte || value is sbyte ||
                value is short || value is ushort ||
                value is int || value is uint ||
                value is long || value is ulong)
            {
                v = value.ToString();
            }
            else if (value is float || value is double || value is decimal)
            {
                // A float goes through decimal, which keeps about seven significant digits. So
                // 0.1f is written as 0.1 instead of the widened 0.100000001490116.
                // NaN, infinity and floats beyond decimal's range, which decimal cannot hold, go straight to double.
                double d = (value is float && Math.Abs((float)value) < 7.9e28f) ? Convert.ToDouble(Convert.ToDecimal(value)) : Convert.ToDouble(value);
                if (double.IsNaN(d))
                {
                    v = "#N/A";
                    t = "e";
                }
                else if (double.IsInfinity(d))
                {
                    v = "#DIV/0!";
                    t = "e";
                }
                else
                {
                    v = d.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (value is bool)
            {
                v = ((bool)(value)) ? "1" : "0";
                t = "b";
            }
            else if (value is DateTime)
            {
                v = XLCell.ToExcelDate((DateTime)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is Exception)
            {
                v = "#N/A";
                t = "e";
            }
            else if (formula != null)
            {
                if (formula.Value is string)
                {
                    v = string.Empty;
                    t = "str";
                }
                else if (formula.Value is bool)
                {
                    v = string.Empty;
                    t = "b";
                }
                else if (formula.Value is Exception)
                {
                    v = "#N/A";
                    t = "e";
                }
                else if (formula.Value is double && double.IsNaN((double)formula.Value))
                {
                    v = string.Empty;
                    t = "str";
                }
                else
                {
                    v = "0";
                }
            }
            if (formula != null || v != string.Empty || t != string.Empty)
            {
                if (t != string.Empty)
                {
                    writer.WriteAttributeString("t", t);
                }
                if (formula != null)
                {
                    if (!formula.IsTable || formula.IsMainTable)
                    {
                        writer.WriteStartElement("f");
                        // Shared and array formulas carry their text and ref only on the cell that
                        // owns the shared area. Other cells refer to it through si.
                        if (formula.IsShared)
                        {
                            writer.WriteAttributeString("t", formula.IsArray ? "array" : "shared");
                            if (formula.IsParentShared)
                                writer.WriteAttributeString("ref", formula.SharedArea.ToString());
                            // ca asks for recalculation unless the book is in manual mode and the
                            // formula is not flagged to recalculate always.
                            if (((int)_book.CalculationMode) != (int)CalculationMode.Manual || (formula.Options & FormulaFlags.RecalcAlways) != 0)
                                writer.WriteAttributeString("ca", "1");
                            int id = formula.SharedIndex;
                            if (id >= 0)
                                writer.WriteAttributeString("si", id.ToString());
                            if (formula.IsParentShared)
                                writer.WriteValue(formula.SharedText);
                        }
                        else if (formula.IsMainTable)
                        {
                            writer.WriteAttributeString("t", "dataTable");
                            writer.WriteAttributeString("ref", formula.SharedArea.ToString());
                            if (((int)_book.CalculationMode) != (int)CalculationMode.Manual || (formula.Options & FormulaFlags.RecalcAlways) != 0)
                                writer.WriteAttributeString("ca", "1");
                            writer.WriteAttributeString("dt2D", ((formula.Options & FormulaFlags.DT2D) != 0) ? "1" : "0");
                            writer.WriteAttributeString("dtr", ((formula.Options & FormulaFlags.DTR) != 0) ? "1" : "0");
                            string str_row_1 = string.Format("{0}{1}", CellReference.ColumnToString(formula.InputColumn), formula.InputRow + 1);
                            writer.WriteAttributeString("r1", str_row_1);
                            if (formula.SharedRow > 0 || formula.SharedColumn > 0)
                            {
                                string str_row_2 = string.Format("{0}{1}", CellReference.ColumnToString(formula.SharedColumn), formula.SharedRow + 1);
                                writer.WriteAttributeString("r2", str_row_2);
                            }
                        }
                        else
                        {
                            if (((int)_book.CalculationMode) != (int)CalculationMode.Manual || (formula.Options & FormulaFlags.RecalcAlways) != 0)
                                writer.WriteAttributeString("ca", "1");
                            writer.WriteValue(formula.Text);
                        }
                        writer.WriteEndElement(); // f
                    }
                }
                // The value goes through the shared-string escaping, so control characters
                // survive.
                this.SaveString(writer, v, "v", true);
            }
        }
        #endregion
    }
}
